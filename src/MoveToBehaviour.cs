using UnityEngine;

/// <summary>
/// Moves an object to a position over some seconds, then removes itself.
/// </summary>
public class MoveToBehaviour : MonoBehaviour
{
	private Vector3				_from;
	private Vector3				_target;
	private float				_seconds;
	private float				_time;

	public static MoveToBehaviour	Attach(GameObject go, Vector3 target, float seconds)
	{
		MoveToBehaviour	mover		= go.AddComponent<MoveToBehaviour>();

		mover._from					= go.transform.position;
		mover._target				= target;
		mover._seconds				= seconds;

		return mover;
	}

	private void				Update()
	{
		_time						+= Time.deltaTime;

		transform.position			= Vector3.Lerp(_from, _target, _seconds > 0 ? _time / _seconds : 1.0f);

		if (_time >= _seconds)
			Destroy(this);
	}
}
