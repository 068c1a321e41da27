using UnityEngine;
using System.Collections;

/// <summary>
/// The framework's singleton, kept across scenes. It runs the coroutines of static code and knows
/// whether this run is the first play on this device.
/// </summary>
public class Dalrilin : MonoBehaviour
{
	public static Dalrilin			instance;

	private static bool				_firstPlayKnown;
	private static bool				_firstPlay;

	private void				Awake()
	{
		if (instance != null)
		{
			Debug.Log("More than one Dalrilin instances not allowed.");

			Destroy(gameObject);

			return ;
		}

		instance				= this;

		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// True for the whole first run on this device, whichever script asks first.
	/// </summary>
	public static bool			IsFirstPlay()
	{
		if (!_firstPlayKnown)
		{
			_firstPlay			= !DalrilinPrefs.B["Dalrilin:Played", false];
			_firstPlayKnown		= true;

			DalrilinPrefs.B["Dalrilin:Played", false] = true;
		}

		return _firstPlay;
	}

	/// <summary>
	/// Calls callback once the given number of seconds have passed.
	/// </summary>
	public static void			ExecAfter(float seconds, Callback callback)
	{
		instance.StartCoroutine(_ExecAfter(Time.time + seconds, callback));
	}

	private static IEnumerator	_ExecAfter(float time, Callback callback)
	{
		while (Time.time < time)
			yield return null;

		callback();
	}
}
