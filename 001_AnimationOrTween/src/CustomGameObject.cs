/*
 * Extension helpers that walk a GameObject's children by a slash path and read or overwrite its
 * local transform values one axis at a time. FindComponent is built on FindChild, and both clear
 * methods use GetChilds. The path and child helpers return null, 0 or an empty list for a null
 * obj, but the transform setters expect a non-null obj.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameObject関連拡張機能（静的呼び出しと拡張メソッドの両方で使う）
/// </summary>
public static class CustomGameObject
{
	/// <summary>
	/// "A/B/C" のパスで子を辿る。途中で見つからなければ null
	/// </summary>
	public static GameObject FindChild(this GameObject obj, string path)
	{
		if (obj == null || path == null) return null;
		Transform t = obj.transform;
		// Empty segments are skipped, so "A//B" and a leading or trailing slash act like "A/B",
		// and an empty path returns obj itself.
		foreach (string name in path.Split('/')) {
			if (name.Length == 0) continue;
			Transform next = null;
			// Only direct children are searched at each step, and the first child with a matching
			// name wins, so of two children named "B" the lower index is taken.
			for (int i = 0; i < t.childCount; i++) {
				if (t.GetChild(i).name == name) { next = t.GetChild(i); break; }
			}
			if (next == null) return null;
			t = next;
		}
		return t.gameObject;
	}

	public static T FindComponent<T>(this GameObject obj, string path) where T : Component
	{
		GameObject child = FindChild(obj, path);
		// Returns null both when the path is not found and when the found child has no T.
		return child == null ? null : child.GetComponent<T>();
	}

	/// <summary>
	/// 既に付いていればそれを返し、無ければ追加する
	/// </summary>
	public static T AddComponentSafe<T>(this GameObject obj) where T : Component
	{
		T component = obj.GetComponent<T>();
		// Calling this twice returns the same component rather than adding a second one.
		return component != null ? component : obj.AddComponent<T>();
	}

	public static List<GameObject> GetChilds(this GameObject obj)
	{
		// Children are copied into a new list first, so AllClearChildImmediate can remove them
		// without the transform's child indexes shifting under the loop.
		var list = new List<GameObject>();
		if (obj == null) return list;
		for (int i = 0; i < obj.transform.childCount; i++) {
			list.Add(obj.transform.GetChild(i).gameObject);
		}
		return list;
	}

	public static int GetChildCount(this GameObject obj)
	{
		return obj == null ? 0 : obj.transform.childCount;
	}

	/// <summary>
	/// 子を全て破棄する（破棄はフレーム末）
	/// </summary>
	public static void AllClearChild(this GameObject obj)
	{
		foreach (GameObject child in GetChilds(obj)) {
			Object.Destroy(child);
		}
	}

	/// <summary>
	/// Removes the children at once, so GetChildCount called right after this returns 0.
	/// </summary>
	public static void AllClearChildImmediate(this GameObject obj)
	{
		foreach (GameObject child in GetChilds(obj)) {
			Object.DestroyImmediate(child);
		}
	}

	public static GameObject Parent(this GameObject obj)
	{
		if (obj == null || obj.transform.parent == null) return null;
		return obj.transform.parent.gameObject;
	}

	/// <summary>
	/// ローカルの位置・スケールを保ったまま親を付け替える
	/// </summary>
	public static void SetParent(this GameObject obj, GameObject parent)
	{
		// Passing a null parent moves obj to the scene root.
		obj.transform.SetParent(parent == null ? null : parent.transform, false);
	}

	public static Vector3 LocalPosition(this GameObject obj)
	{
		return obj.transform.localPosition;
	}

	/// <summary>
	/// z defaults to 0, so a call with only x and y also resets any existing depth.
	/// </summary>
	public static void SetPosition(this GameObject obj, float x, float y, float z = 0f)
	{
		obj.transform.localPosition = new Vector3(x, y, z);
	}

	/// <summary>
	/// pos is only read and never written back.
	/// </summary>
	public static void SetPosition(this GameObject obj, ref Vector3 pos)
	{
		obj.transform.localPosition = pos;
	}

	public static void SetPositionX(this GameObject obj, float x)
	{
		// The vector is rebuilt from the current local position because Transform.localPosition
		// returns a copy, and this keeps the other two axes.
		Vector3 pos = obj.transform.localPosition;
		obj.transform.localPosition = new Vector3(x, pos.y, pos.z);
	}

	public static void SetPositionY(this GameObject obj, float y)
	{
		Vector3 pos = obj.transform.localPosition;
		obj.transform.localPosition = new Vector3(pos.x, y, pos.z);
	}

	/// <summary>
	/// Adds the offset in local space, and unlike SetPosition z must be given here.
	/// </summary>
	public static void AddPosition(this GameObject obj, float x, float y, float z)
	{
		obj.transform.localPosition += new Vector3(x, y, z);
	}

	public static Vector3 GetScale(this GameObject obj)
	{
		return obj.transform.localScale;
	}

	public static void SetScale(this GameObject obj, float scale)
	{
		// All three axes get the same value, z included.
		obj.transform.localScale = new Vector3(scale, scale, scale);
	}

	public static void SetScaleX(this GameObject obj, float x)
	{
		Vector3 scale = obj.transform.localScale;
		obj.transform.localScale = new Vector3(x, scale.y, scale.z);
	}

	public static void SetScaleY(this GameObject obj, float y)
	{
		Vector3 scale = obj.transform.localScale;
		obj.transform.localScale = new Vector3(scale.x, y, scale.z);
	}

	/// <summary>
	/// Z軸回転（度）
	/// </summary>
	public static void SetRocation(this GameObject obj, float z)
	{
		// Replaces the whole local rotation, so any x or y rotation is lost, and z=90 gives a
		// quarter turn about the z axis.
		obj.transform.localRotation = Quaternion.Euler(0f, 0f, z);
	}
}
