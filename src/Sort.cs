/*
 * Declares only inspector-editable flags, counts and padding values; nothing in this class reads
 * them.
 */
using UnityEngine;

public class Sort : MonoBehaviour {
	#region SerializeField
	[SerializeField] bool debug;
	[SerializeField] bool notActive, sort, rename, shuffle;
	[SerializeField] int childCount, row = 5; 
	[SerializeField] int r, c; 
	[SerializeField] float paddingX = 2.0f, paddingY = 2.0f;
	#endregion
}
