/*
 * Request builds a query string that starts with the app ID and device ID, and its Add overloads
 * append escaped key/value pairs. Post appends a Unix time and a SHA1 token, Base64-encodes the
 * whole string into one "request" form field and posts it to dorvoLia plus the given path. The
 * text, xml and error properties read the WWW that Post stores, so Post must be called first. A
 * DalrilinNet component must have run Awake before any Request is built.
 */
using UnityEngine;
using System;
using System.Xml;

public class DalrilinNet : MonoBehaviour
{
	/// <summary>
	/// Builds a URL-encoded query string. DalrilinNet.instance must exist before construction.
	/// </summary>
	public class				Request
	{
		private WWW						_www;
		private string					_request;
		
		//
		// Constructor.
		//

		public Request()
		{
			_request					= "appID=" + WWW.EscapeURL(instance.ApplicationID);
			_request					+= "&udid=" + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier);
		}
		
		//
		// Add values.
		//

		public void					Add(string key, bool value)
		{
			// Booleans are sent as 1 or 0.
			_request					+= "&" + WWW.EscapeURL(key) + "=" + (value ? "1" : "0");
		}
		
		public void					Add(string key, int value)
		{
			_request					+= "&" + WWW.EscapeURL(key) + "=" + value;
		}
		
		public void					Add(string key, float value)
		{
			// InvariantCulture keeps a dot as the decimal separator, so 1.5 is sent as "1.5" in
			// every locale.
			_request					+= "&" + WWW.EscapeURL(key) + "=" + WWW.EscapeURL(value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
		
		public void					Add(string key, string value)
		{
			_request					+= "&" + WWW.EscapeURL(key) + "=" + WWW.EscapeURL(value);
		}

		//
		// POST!
		//

		public WWW					Post(string where)
		{
			int		time		= DateTimeExt.ToUnixTime(DateTime.Now);
			// The token hashes ApplicationID, SecretKey, device ID and the time as decimal digits,
			// joined with no separators, so the server can check it against the time sent with it.
			string	sha1		= (instance.ApplicationID + instance.SecretKey + SystemInfo.deviceUniqueIdentifier + time).ToSHA1();

			//
			// Add security.
			//

			_request				+= "&time=" + time;
			_request				+= "&accessToken=" + sha1;

			//
			// Encode data into Base64.
			//

			WWWForm		form		= new WWWForm();

			form.AddField("request", _request.ToBase64());

			//
			// Fire!
			//

			_www					= new WWW(instance.dorvoLia + where, form);

			return _www;
		}
		
		//
		// Properties.
		//
		
		public string				text
		{
			get { return _www.text; }
		}

		public XmlElement			xml
		{
			get
			{
				XmlDocument		xmlDoc = new XmlDocument();

				// Without a resolver, external DTDs and entities are not fetched while parsing.
				xmlDoc.XmlResolver = null;

				try
				{
					xmlDoc.LoadXml(_www.text);
				}
				catch
				{
					Debug.LogError("Error: " + _www.text);
				}

				// After a parse failure, DocumentElement is null. The XML is parsed again on every
				// access.
				return xmlDoc.DocumentElement;
			}
		}

		public string				error
		{
			get
			{
				//
				// Check HTTP status from server.
				//
				
				if (_www.error != null)
					return _www.error;
				
				//
				// Check if response is well-formed.
				//
				
				if (xml == null)
					return "Malformed response.";

				// A reply whose root holds only one <error> child counts as a failure, and its
				// text becomes the message.
				if (xml.ChildNodes.Count == 1 && xml.ChildNodes[0].Name == "error")
					return xml.ChildNodes[0].InnerText;
				
				return null;
			}
		}
	}

	public static DalrilinNet		instance;

	public string				ApplicationID;
	public string				SecretKey;
	public string				dorvoLia						= "http://api.dorvoLia.example/";
	
	private void				Awake()
	{
		// A second copy removes only this component and leaves the first as instance.
		if (instance != null)
		{
			Debug.Log("More than one DalrilinNet instances not allowed.");

			Destroy(this);

			return ;
		}

		instance				= this;
	}
}
