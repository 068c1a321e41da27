/*
 * Mirrors every Unity log message onto a scene object named "Console", kept across scene loads,
 * and shows a stack trace only for exceptions.
 */
using UnityEngine;
using System;

internal class DalrilinLog : MonoBehaviour
{
	private exSpriteFont	_console		= null;

	private void			Awake()
	{
		_console			= GameObject.Find("Console").GetComponent<exSpriteFont>();
		_console.text		= string.Empty;

		DontDestroyOnLoad(_console.gameObject);

		Application.RegisterLogCallback(_Callback);
	}

	private void			_Callback(string text, string trace, LogType type)
	{
		string		str			= _console.text;

		// Drops whole lines from the front until at most 1024 characters remain, then appends the
		// new message.
		while (str.Length > 1024)
		{
			int		index		= str.IndexOf('\n');

			str					= str.Remove(0, index + 1);
		}

		str					+= text + "\n";

		if (type == LogType.Exception)
			str				+= " ** TRACE ** " + trace + "\n";

		_console.text		= str;
	}
}
