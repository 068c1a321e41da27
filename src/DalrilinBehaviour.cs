using UnityEngine;

/// <summary>
/// Base of the game-logic behaviours, which pause together.
/// </summary>
public class DalrilinBehaviour : MonoBehaviour
{
	/// <summary>
	/// Disables every live DalrilinBehaviour, so none of them updates until ResumeAll.
	/// </summary>
	public static void			PauseAll()
	{
		_SetAll(false);
	}

	public static void			ResumeAll()
	{
		_SetAll(true);
	}

	private static void			_SetAll(bool enabled)
	{
		foreach (DalrilinBehaviour behaviour in FindObjectsOfType(typeof(DalrilinBehaviour)))
		{
			behaviour.enabled	= enabled;
		}
	}
}
