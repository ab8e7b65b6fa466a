using UnityEngine;

/// <summary>
/// Short helpers that set one part of a Transform's position, rotation or scale.
/// </summary>
public static class TransformExtensions {

	#region Scale
	public static void setScaleXYZ(this Transform t, float s) {
		t.localScale = new Vector3(s, s, s);
	}

	public static void setScaleXY(this Transform t, float s) {
		t.localScale = new Vector3(s, s, t.localScale.z);
	}

	/// <summary>
	/// Takes the signs (a flip) of scale's x and y and keeps this scale's size.
	/// </summary>
	public static void setScaleSXY(this Transform t, Vector3 scale) {
		Vector3 v = t.localScale;
		t.localScale = new Vector3(Mathf.Sign(scale.x) * Mathf.Abs(v.x), Mathf.Sign(scale.y) * Mathf.Abs(v.y), v.z);
	}

	/// <summary>
	/// Takes the signs (a flip) of scale's x and y with the size s.
	/// </summary>
	public static void setScaleSXY(this Transform t, Vector3 scale, float s) {
		t.localScale = new Vector3(Mathf.Sign(scale.x) * s, Mathf.Sign(scale.y) * s, t.localScale.z);
	}

	/// <summary>
	/// The scale s with this scale's x and y signs, so a flipped piece stays flipped when tweened.
	/// </summary>
	public static Vector3 getScaleRXY(this Transform t, float s) {
		return new Vector3(Mathf.Sign(t.localScale.x) * s, Mathf.Sign(t.localScale.y) * s, s);
	}
	#endregion

	#region Position
	public static void setPositionXY(this Transform t, float x, float y) {
		t.position = new Vector3(x, y, t.position.z);
	}

	public static void setPositionXY(this Transform t, Vector3 v) {
		t.setPositionXY(v.x, v.y);
	}

	public static void setPositionXYZ(this Transform t, float x, float y, float z) {
		t.position = new Vector3(x, y, z);
	}

	public static void setPositionZ(this Transform t, float z) {
		Vector3 v = t.position;
		t.position = new Vector3(v.x, v.y, z);
	}

	public static void setLocalPositionX(this Transform t, float x) {
		Vector3 v = t.localPosition;
		t.localPosition = new Vector3(x, v.y, v.z);
	}

	public static void setLocalPositionY(this Transform t, float y) {
		Vector3 v = t.localPosition;
		t.localPosition = new Vector3(v.x, y, v.z);
	}

	public static void setLocalPositionXY(this Transform t, float x, float y) {
		t.localPosition = new Vector3(x, y, t.localPosition.z);
	}

	public static void setLocalPositionXYZ(this Transform t, float s) {
		t.localPosition = new Vector3(s, s, s);
	}

	public static void addLocalPositionY(this Transform t, float y) {
		t.setLocalPositionY(t.localPosition.y + y);
	}
	#endregion

	#region Rotate
	public static void setRotateXYZ(this Transform t, Vector3 angles) {
		t.eulerAngles = angles;
	}

	public static void setRotateZ(this Transform t, float z) {
		Vector3 v = t.eulerAngles;
		t.eulerAngles = new Vector3(v.x, v.y, z);
	}

	/// <summary>
	/// Turned round the y axis (faces the other way) or not.
	/// </summary>
	public static void setTurnRotateY(this Transform t, bool turn) {
		Vector3 v = t.eulerAngles;
		t.eulerAngles = new Vector3(v.x, turn ? 180f : 0f, v.z);
	}

	/// <summary>
	/// Upside down (y scale negative) or upright.
	/// </summary>
	public static void setDirectionY(this Transform t, bool flip) {
		Vector3 v = t.localScale;
		t.localScale = new Vector3(v.x, flip ? -Mathf.Abs(v.y) : Mathf.Abs(v.y), v.z);
	}
	#endregion
}
