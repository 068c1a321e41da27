/*
 * Extension shortcuts over a GameObject's transform and components, called as go.Method(...).
 */
using UnityEngine;

public static class GameObjectExt
{
	/// <summary>
	/// A child by relative path ("a/b"), inactive ones included; null when there is none.
	/// </summary>
	public static GameObject	FindChild(this GameObject go, string path)
	{
		Transform		child		= go.transform.Find(path);

		return child == null ? null : child.gameObject;
	}

	public static GameObject	GetChild(this GameObject go, int index)
	{
		// Unity's GetChild throws when the index is out of range, and this passes that on.
		return go.transform.GetChild(index).gameObject;
	}

	public static GameObject	Clone(this GameObject go)
	{
		return (GameObject)Object.Instantiate(go);
	}

	public static void			SetSprite(this GameObject go, string name, bool commit = true)
	{
		exSprite		sprite		= go.GetComponent<exSprite>();

		sprite.spriteName			= name;

		if (commit)
			sprite.Commit();
	}

	public static void			DestroyAfter(this GameObject go, float seconds)
	{
		Object.Destroy(go, seconds);
	}

	public static void			SetParent(this GameObject go, GameObject parent)
	{
		// Setting transform.parent keeps the world position, so the object does not jump.
		go.transform.parent			= parent.transform;
	}

	public static void			SetY(this GameObject go, float y)
	{
		Vector3			position	= go.transform.position;

		// position is a copy of the struct, so the change only takes effect once it is written
		// back.
		position.y					= y;
		go.transform.position		= position;
	}

	public static void			SetZ(this GameObject go, float z)
	{
		Vector3			position	= go.transform.position;

		position.z					= z;
		go.transform.position		= position;
	}
}
