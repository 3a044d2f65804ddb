/*
 * The one place that reads the local clock, returning DateTime.Now.
 */
using System;

public static class DateTimeController
{
	public static DateTime GetCurrentTime()
	{
		return DateTime.Now;
	}
}
