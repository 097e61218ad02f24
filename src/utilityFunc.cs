using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Small helpers shared by the scripts. The shuffles draw from UnityEngine.Random, so a seeded
/// Random gives the same order again.
/// </summary>
public static class utilityFunc
{
	/// <summary>
	/// True when the two points are the same within a small tolerance (squared distance below
	/// 0.0001).
	/// </summary>
	public static bool V3Equal(Vector3 a, Vector3 b)
	{
		return (a - b).sqrMagnitude < 0.0001f;
	}

	/// <summary>
	/// Turns a button on or off: its collider (taps), its UIButton and its look (grey when off).
	/// </summary>
	public static void btnEnableStaus(GameObject btn, bool isEnable)
	{
		if (btn == null)
			return;
		BoxCollider col = btn.GetComponent<BoxCollider>();
		if (col != null)
			col.enabled = isEnable;
		UIButton uiBtn = btn.GetComponent<UIButton>();
		if (uiBtn != null)
			uiBtn.isEnabled = isEnable;
		setColorRecursively(btn.transform, isEnable ? Color.white : new Color(0.5f, 0.5f, 0.5f), true);
	}

	public static void deleteAllChild(Transform parent)
	{
		foreach (Transform child in parent)
		{
			child.parent = null;
			Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Moves the main camera sideways (keeping its rotation and its distance along the view) so
	/// that it looks straight at target.
	/// </summary>
	public static void mainCameraFocusOn(Vector3 target)
	{
		Camera cam = Camera.main;
		if (cam == null)
			return;
		Vector3 camPos = cam.transform.position;
		Vector3 forward = cam.transform.forward;
		Vector3 toTarget = target - camPos;
		cam.transform.position = camPos + toTarget - forward * Vector3.Dot(toTarget, forward);
	}

	public static void mainCameraFocusOn(Transform target)
	{
		mainCameraFocusOn(target.position);
	}

	/// <summary>
	/// Shuffles arr in place and returns it.
	/// </summary>
	public static int[] randomIntArray(int[] arr)
	{
		for (int i = arr.Length - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			int tmp = arr[i];
			arr[i] = arr[j];
			arr[j] = tmp;
		}
		return arr;
	}

	public static void randomIntArrayList(ref ArrayList list)
	{
		shuffle(list, 0);
	}

	public static void randomIntList(ref List<int> list)
	{
		shuffle(list, 0);
	}

	/// <summary>
	/// Shuffles the items from index startIdx to the end; the ones before stay where they are.
	/// </summary>
	public static void randomObjecArrayList<T>(ref ArrayList list, int startIdx)
	{
		shuffle(list, startIdx);
	}

	/// <summary>
	/// Shuffles the items from index startIdx to the end; the ones before stay where they are.
	/// </summary>
	public static void randomObjecArrayList<T>(ref List<T> list, int startIdx = 0)
	{
		shuffle(list, startIdx);
	}

	static void shuffle(IList list, int startIdx)
	{
		if (startIdx < 0)
			startIdx = 0;
		for (int i = list.Count - 1; i > startIdx; i--)
		{
			int j = Random.Range(startIdx, i + 1);
			object tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
	}

	/// <summary>
	/// Tints every NGUI widget under root (root included) with color, keeping each widget's
	/// alpha. With isIncludeLabel false the labels keep their colour and only the sprites and
	/// textures are tinted.
	/// </summary>
	public static void setColorRecursively(Transform root, Color color, bool isIncludeLabel)
	{
		if (root == null)
			return;
		foreach (UIWidget w in root.GetComponents<UIWidget>())
		{
			if (!isIncludeLabel && w is UILabel)
				continue;
			Color c = color;
			c.a = w.color.a;
			w.color = c;
		}
		foreach (Transform child in root)
		{
			setColorRecursively(child, color, isIncludeLabel);
		}
	}

	/// <summary>
	/// The screen rectangle that the box covers as seen by cam.
	/// </summary>
	public static Rect toScreenSpace(Bounds bounds, Camera cam)
	{
		Vector3 c = bounds.center;
		Vector3 e = bounds.extents;
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
		for (int i = 0; i < 8; i++)
		{
			Vector3 corner = new Vector3(
				c.x + ((i & 1) == 0 ? -e.x : e.x),
				c.y + ((i & 2) == 0 ? -e.y : e.y),
				c.z + ((i & 4) == 0 ? -e.z : e.z));
			Vector3 p = cam.WorldToScreenPoint(corner);
			minX = Mathf.Min(minX, p.x);
			minY = Mathf.Min(minY, p.y);
			maxX = Mathf.Max(maxX, p.x);
			maxY = Mathf.Max(maxY, p.y);
		}
		return new Rect(minX, minY, maxX - minX, maxY - minY);
	}

	/// <summary>
	/// The point of the UI (seen by uiCamera) that lies over the world position pos as the main
	/// camera sees it.
	/// </summary>
	public static Vector3 translate3DPosToUI(Vector3 pos, Camera uiCamera)
	{
		Vector3 vp = Camera.main.WorldToViewportPoint(pos);
		Vector3 ui = uiCamera.ViewportToWorldPoint(vp);
		ui.z = 0f;
		return ui;
	}
}
