/*
 * Wraps PlayerPrefs in four shared indexer objects, B, I, S and O, for bools, ints, strings and
 * serialized objects. In each type the two-argument indexer does the work: a read returns the
 * default when the key is absent, and each write is followed by PlayerPrefs.Save. The one-argument
 * indexers pass false, 0 or null, and a default given on a set is ignored.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Typed access to PlayerPrefs: DalrilinPrefs.I["key", default] reads, and a set is saved at once.
/// </summary>
public static class DalrilinPrefs
{
	public class				Bools
	{
		public bool				this[string key]				{ get { return this[key, false]; } set { this[key, false] = value; } }

		public bool				this[string key, bool def]
		{
			// A bool is stored as the int 1 or 0; any nonzero int under the key also reads as
			// true.
			get { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) != 0 : def; }
			set { PlayerPrefs.SetInt(key, value ? 1 : 0); PlayerPrefs.Save(); }
		}
	}

	public class				Ints
	{
		public int				this[string key]				{ get { return this[key, 0]; } set { this[key, 0] = value; } }

		public int				this[string key, int def]
		{
			get { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : def; }
			set { PlayerPrefs.SetInt(key, value); PlayerPrefs.Save(); }
		}
	}

	public class				Strings
	{
		public string			this[string key]				{ get { return this[key, null]; } set { this[key, null] = value; } }

		public string			this[string key, string def]
		{
			get { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : def; }
			set { PlayerPrefs.SetString(key, value); PlayerPrefs.Save(); }
		}
	}

	/// <summary>
	/// A [Serializable] object graph, kept as Base64 of its binary serialization.
	/// </summary>
	public class				Objects
	{
		public object			this[string key]				{ get { return this[key, null]; } set { this[key, null] = value; } }

		public object			this[string key, object def]
		{
			get
			{
				// A missing key returns def without decoding anything.
				if (!PlayerPrefs.HasKey(key))
					return def;

				using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(PlayerPrefs.GetString(key))))
				{
					return new BinaryFormatter().Deserialize(stream);
				}
			}
			set
			{
				using (MemoryStream stream = new MemoryStream())
				{
					new BinaryFormatter().Serialize(stream, value);

					// The bytes are kept as a Base64 string because PlayerPrefs holds only ints,
					// floats and strings.
					PlayerPrefs.SetString(key, Convert.ToBase64String(stream.ToArray()));
					PlayerPrefs.Save();
				}
			}
		}
	}

	/// <summary>
	/// These instances hold no state; all of it lives in PlayerPrefs.
	/// </summary>
	public static Bools			B								= new Bools();
	public static Ints			I								= new Ints();
	public static Strings		S								= new Strings();
	public static Objects		O								= new Objects();
}
