// Engine stand-in (not the engine): WWW as a real form POST over HttpClient, and PlayerPrefs kept in
// the file PlayerPrefs.txt of the working directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class WWW
	{
		private static readonly HttpClient _http = new HttpClient();

		private readonly Task _task;
		private string _text = string.Empty;
		private string _error;

		public WWW(string url, WWWForm form) { _task = Post(url, form); }

		public bool isDone { get { return _task.IsCompleted; } }

		public string text { get { return isDone ? _text : string.Empty; } }

		/// <summary>A transport failure or an HTTP error status; null otherwise.</summary>
		public string error { get { return isDone ? _error : null; } }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

		private async Task Post(string url, WWWForm form)
		{
			try
			{
				using (HttpResponseMessage response = await _http.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false))
				{
					_text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				_error = e.Message;
			}
		}
	}

	public static class PlayerPrefs
	{
		private const string File = "PlayerPrefs.txt";

		private static Dictionary<string, string> _prefs;

		private static Dictionary<string, string> Prefs
		{
			get
			{
				if (_prefs == null)
					_prefs = !System.IO.File.Exists(File) ? new Dictionary<string, string>() : System.IO.File.ReadAllLines(File)
						.Select(line => line.Split('\t')).ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]));
				return _prefs;
			}
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

		public static int GetInt(string key) { return int.TryParse(GetString(key), out int value) ? value : 0; }

		public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); }

		public static string GetString(string key) { return Prefs.TryGetValue(key, out string value) ? value : string.Empty; }

		public static void SetString(string key, string value) { Prefs[key] = value; }

		public static void Save()
		{
			System.IO.File.WriteAllLines(File, Prefs.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
	}
}
