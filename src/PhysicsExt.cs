using UnityEngine;

public static class PhysicsExt
{
	/// <summary>
	/// The object under the mouse, or null.
	/// </summary>
	public static GameObject	Raycast()
	{
		RaycastHit		hit;

		if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
			return null;

		return hit.transform.gameObject;
	}
}
