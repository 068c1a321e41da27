using System;

public static class DateTimeExt
{
	private static DateTime		_epoch							= new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Whole seconds since 1970-01-01 UTC.
	/// </summary>
	public static int			ToUnixTime(DateTime time)
	{
		return (int)(time.ToUniversalTime() - _epoch).TotalSeconds;
	}
}
