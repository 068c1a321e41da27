/*
 * Events are written to prefs on every Log call. Every BufferTime seconds _Callback copies the
 * whole queue into _pending and posts it through DalrilinNet.Request to "analytics". FixedUpdate
 * polls that WWW, and only a reply that contains the success tag removes the sent entries from the
 * queue. Each skip and each finished request schedules the next callback, so only one send is in
 * flight at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Events are queued in prefs so they survive restarts. The whole queue is sent every BufferTime
/// seconds while a DalrilinID exists.
/// </summary>
public class DalrilinAnalytics : DalrilinBehaviour
{
	[Serializable]
	private class LogEvent
	{
		public string							message;
		public int								timestamp;
		public Dictionary<string, string>		payload;
	}

	public static DalrilinAnalytics		instance;

	public float				BufferTime						= 5.0f;

	private static List<LogEvent>		_log;
	private static List<LogEvent>		_pending;
	private static WWW					_www;

	private void				Start()
	{
		if (instance != null)
		{
			Debug.LogError("More than one 'DalrilinAnalytics' instances are not allowed.");
			return ;
		}

		instance = this;

		// Restores events left from earlier sessions; a missing key gives null, and an empty list
		// is used instead.
		_log		= (List<LogEvent>)DalrilinPrefs.O["DalrilinAnalytics", null];

		if (_log == null)
			_log = new List<LogEvent>();

		_pending		= new List<LogEvent>();

		_ScheduleCallback();
	}

	private void				FixedUpdate()
	{
		if (_www != null && _www.isDone)
		{
			if (_www.error == null)
			{
				//
				// Check if response is well-formed.
				//

				if (_www.text.Contains("<success>ok</success>"))
				{
					// Removes only the events that were sent, so events logged while the request
					// was running stay queued.
					for (int i = 0; i < _pending.Count; i++)
					{
						_log.Remove(_pending[i]);
					}

					DalrilinPrefs.O["DalrilinAnalytics", null] = _log;

					_pending.Clear();

					Debug.Log("DalrilinAnalytics: Logged.");
				}
				else
				{
					Debug.LogError("DalrilinAnalytics: Server error: " + _www.text);
				}
			}
			else
			{
				Debug.LogError("DalrilinAnalytics: Failed to send event data.");
			}

			_www = null;

			// On an error or an unexpected reply, _pending keeps its entries, but the next
			// _Callback clears and rebuilds it from the full log, so every event is sent again.
			_ScheduleCallback();
		}
	}

	/// <summary>
	/// Start must have run first, because _log is created there.
	/// </summary>
	public static void			Log(string message, Dictionary<string, string> payload = null)
	{
		LogEvent	entry			= new LogEvent();

		entry.message				= message;
		entry.timestamp				= DateTimeExt.ToUnixTime(System.DateTime.Now);
		entry.payload				= payload;

		_log.Add(entry);

		DalrilinPrefs.O["DalrilinAnalytics", null]	= _log;
	}

	private static void			_Callback()
	{
		//
		// No analytics or user's offline.
		//

		if (_log.Count <= 0 || DalrilinPrefs.S["DalrilinID", null] == null)
		{
			_ScheduleCallback();

			return;
		}

		DalrilinNet.Request		request			= new DalrilinNet.Request();

		_pending.Clear();

		for (int i = 0; i < _log.Count; i++)
		{
			string	key		= _log[i].message;

			_pending.Add(_log[i]);

			// Example: "win" with no payload becomes e[win]=timestamp; with payload {score: "5"}
			// it becomes e[win][t]=timestamp and e[win][score]=5. Two events that share a message
			// produce the same key twice.
			if (_log[i].payload == null)
			{
				request.Add("e[" + key + "]", _log[i].timestamp);
			}
			else
			{
				request.Add("e[" + key + "][t]", _log[i].timestamp);

				foreach (var field in _log[i].payload)
				{
					request.Add("e[" + key + "][" + field.Key + "]", field.Value);
				}
			}
		}

		_www	= request.Post("analytics");
	}

	private static void			_ScheduleCallback()
	{
		Dalrilin.ExecAfter(instance.BufferTime, _Callback);
	}
}
