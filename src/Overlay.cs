using UnityEngine;

/// <summary>
/// Full-screen fade, kept across scenes. FadeTo(level) fades out, loads the level and fades in.
/// </summary>
public class Overlay : MonoBehaviour
{
	public float				Speed							= 2.0f;

	private float				_alpha;
	private float				_target;
	private string				_level;

	public static Overlay		Find(string path)
	{
		return GameObject.Find(path).GetComponent<Overlay>();
	}

	private void				Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	//
	// Properties.
	//

	public float				Alpha
	{
		get { return _alpha; }
		set
		{
			_alpha				= value;

			GetComponent<exSprite>().SetAlpha(value);
		}
	}

	//
	// Fades.
	//

	public void					FadeTo(float alpha)
	{
		_target					= alpha;
	}

	/// <summary>
	/// The last level asked for is the one that loads.
	/// </summary>
	public void					FadeTo(string level)
	{
		_level					= level;
		_target					= 1.0f;
	}

	private void				Update()
	{
		Alpha					= Mathf.MoveTowards(_alpha, _target, Speed * Time.deltaTime);

		if (_level != null && _alpha >= 1.0f)
		{
			Application.LoadLevel(_level);

			_level				= null;
			_target				= 0.0f;
		}
	}
}
