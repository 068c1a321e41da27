using System;
using System.Security.Cryptography;
using System.Text;

public static class StringExt
{
	/// <summary>
	/// SHA1 of the UTF-8 bytes, as lower-case hex.
	/// </summary>
	public static string		ToSHA1(this string s)
	{
		return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
	}

	public static string		ToBase64(this string s)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
	}
}
