/*
 * Places the first 2 × column children on an evenly spaced grid sized by fixWidth and fixHight.
 */
using UnityEngine;

public class PazzleGrid : MonoBehaviour {

	[SerializeField]
	bool vFlag;
	[SerializeField]
	int column, fixChildCount;
	[SerializeField]
	Transform TOPRIGHT, BOTTOMLEFT;
	[SerializeField]
	float fixWidth, fixHight;

	void setPosition() {
		int count = 0;
		float x, y;
		for(int i = 0; i < 2; i++) {
			for(int j = 0; j < column; j++) {
				// For column 4, x lands at -3, -1, 1 and 3 quarters of fixWidth, and the two rows
				// sit at -fixHight/2 and fixHight/2.
				x = Mathf.Lerp(-fixWidth, fixWidth, j / 4.0f);
				y = Mathf.Lerp(-fixHight, fixHight, i / 2.0f);
				transform.GetChild(count++).setLocalPositionXY(x + fixWidth / 4.0f, y + fixHight / 2.0f);
			}
		}
	}
}
