// Stand-in for the local-notification service: prints what it is asked to schedule and cancel.
using System;

public static class LocalNotifications
{
	public static void Schedule(int id, TimeSpan delay, string text)
	{
		Console.WriteLine("notification " + id + " in " + (int)delay.TotalSeconds + " s: " + text);
	}

	public static void Cancel(int id)
	{
		Console.WriteLine("notification " + id + " cancelled");
	}
}
