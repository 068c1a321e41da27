using UnityEngine;

/// <summary>
/// Sounds and music by clip name, as the player's settings allow.
/// </summary>
public static class DalrilinAudio
{
	/// <summary>
	/// Plays a one-shot sound when "Setting Sound" is on.
	/// </summary>
	public static void			Play(string name)
	{
		if (!DalrilinPrefs.B["Setting Sound", false])
			return ;

		AudioSource		source		= _Create(name);

		source.Play();

		Object.Destroy(source.gameObject, source.clip.length);
	}

	/// <summary>
	/// Returns a looping music object, playing when "Setting Music" is on; destroying it stops the
	/// music.
	/// </summary>
	public static GameObject	PlayMusic(string name)
	{
		AudioSource		source		= _Create(name);

		source.loop					= true;

		if (DalrilinPrefs.B["Setting Music", false])
			source.Play();

		return source.gameObject;
	}

	private static AudioSource	_Create(string name)
	{
		AudioSource		source		= new GameObject("Audio " + name).AddComponent<AudioSource>();

		source.clip					= (AudioClip)Resources.Load("Audio/" + name, typeof(AudioClip));

		return source;
	}
}
