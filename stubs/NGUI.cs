// Stands in for NGUI, the engine's UI kit: widgets (UISprite, UILabel), UIButton with EventDelegate, UICamera's tap
// routing, UIScrollView, UICenterOnChild, UIPanel and UIGrid. Only the members the game's scripts call; widgets are plain state.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName;
	public Color color = Color.white;
	public int depth, width, height;
	public float fillAmount = 1;
	public float alpha { get { return color.a; } set { color.a = value; } }
	public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

[Serializable]
public class EventDelegate
{
	public delegate void Callback();
	Callback callback;
	public EventDelegate(Callback call) { callback = call; }
	public void Execute() { if (callback != null) callback(); }
}

public class UIButton : MonoBehaviour
{
	// The button whose onClick is running.
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public bool isEnabled = true;
	public string normalSprite;

	void OnClick()
	{
		current = this;
		for (int i = 0; i < onClick.Count; i++) onClick[i].Execute();
		current = null;
	}
}

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch { public GameObject current; }
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static GameObject selectedObject, genericEventHandler;

	// A tap on go. The generic handler sees the press first and may drop it by clearing selectedObject.
	public static bool Tap(GameObject go)
	{
		UIButton b = go.GetComponent<UIButton>();
		if (!go.activeInHierarchy || b != null && !b.isEnabled) return false;
		currentTouch.current = selectedObject = go;
		if (genericEventHandler != null)
		{
			genericEventHandler.SendMessage("OnPress", true);
			if (selectedObject == null) return false;
		}
		go.SendMessage("OnClick");
		if (genericEventHandler != null) genericEventHandler.SendMessage("OnClick");
		return true;
	}
}

public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset;
	// The clip region in the panel's space: centre (x, y) and size (z, w); a size of 0 clips nothing.
	public Vector4 baseClipRegion;

	// Whether a world point lies inside the clip region, moved by clipOffset.
	public bool IsVisible(Vector3 worldPos)
	{
		if (baseClipRegion.z <= 0 || baseClipRegion.w <= 0) return true;
		Vector3 p = transform.InverseTransformPoint(worldPos);
		return Mathf.Abs(p.x - clipOffset.x - baseClipRegion.x) <= baseClipRegion.z / 2 + 0.01f
			&& Mathf.Abs(p.y - clipOffset.y - baseClipRegion.y) <= baseClipRegion.w / 2 + 0.01f;
	}
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();
	public OnDragNotification onDragStarted, onDragFinished, onStoppedMoving;

	// Moves the view by dx; the clip moves the other way so the panel keeps showing the same screen area.
	internal void Move(float dx)
	{
		transform.localPosition += new Vector3(dx, 0, 0);
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset.x -= dx;
	}

	public void Drag(float dx)
	{
		if (!enabled) return;
		if (onDragStarted != null) onDragStarted();
		Move(dx);
		// A released drag settles on the open child nearest the centre where it was let go.
		UICenterOnChild center = GetComponent<UICenterOnChild>();
		UIPanel panel = GetComponent<UIPanel>();
		Transform nearest = null;
		foreach (Transform t in transform)
			if (t.gameObject.activeSelf && (nearest == null || Offset(t, panel) < Offset(nearest, panel))) nearest = t;
		if (onDragFinished != null) onDragFinished();
		if (center != null && nearest != null) center.CenterOn(nearest);
		if (onStoppedMoving != null) onStoppedMoving();
	}

	float Offset(Transform t, UIPanel panel)
	{
		return Mathf.Abs(transform.InverseTransformPoint(t.position).x - (panel != null ? panel.clipOffset.x : 0));
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnFinished();
	public OnFinished onFinished;
	public GameObject centeredObject;

	// Moves the parent scroll view so the child's x is at the panel's centre (the clip offset).
	public void CenterOn(Transform target)
	{
		UIScrollView view = GetComponentInParent<UIScrollView>();
		UIPanel panel = view.GetComponent<UIPanel>();
		float x = view.transform.InverseTransformPoint(target.position).x;
		view.Move((panel != null ? panel.clipOffset.x : 0) - x);
		centeredObject = target.gameObject;
		if (onFinished != null) onFinished();
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement;
	public float cellWidth = 200, cellHeight = 200;

	// Lays the active children in order in a row (Horizontal) or a column downwards (Vertical).
	public void Reposition()
	{
		int i = 0;
		foreach (Transform c in transform)
		{
			if (!c.gameObject.activeSelf) continue;
			Vector3 p = c.localPosition;
			c.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(i * cellWidth, 0, p.z) : new Vector3(0, -i * cellHeight, p.z);
			i++;
		}
	}
}
