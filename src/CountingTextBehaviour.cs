using UnityEngine;

/// <summary>
/// Counts an object's text up from one number towards another, then removes itself.
/// </summary>
public class CountingTextBehaviour : MonoBehaviour
{
	private float				_delay;
	private string				_suffix;
	private int					_from;
	private int					_to;
	private float				_seconds;
	private float				_time;

	/// <summary>
	/// After delay, counts value + suffix from 'from' over 'seconds'. 'to' is exclusive: the count
	/// ends on to - 1, or on 'from' when to is not above it.
	/// </summary>
	public static CountingTextBehaviour	Attach(GameObject go, float delay, string suffix, int from, int to, float seconds)
	{
		CountingTextBehaviour	counter	= go.AddComponent<CountingTextBehaviour>();

		counter._delay				= delay;
		counter._suffix				= suffix;
		counter._from				= from;
		counter._to					= to;
		counter._seconds			= seconds;

		return counter;
	}

	private void				Update()
	{
		_time						+= Time.deltaTime;

		if (_time < _delay)
			return ;

		float			part		= _seconds > 0 ? (_time - _delay) / _seconds : 1.0f;
		int				value		= Mathf.Min(_from + (int)((_to - _from) * part), _to - 1);

		if (value < _from)
			value					= _from;

		exSpriteFont	font		= GetComponent<exSpriteFont>();

		font.text					= value + _suffix;
		font.Commit();

		if (part >= 1.0f)
			Destroy(this);
	}
}
