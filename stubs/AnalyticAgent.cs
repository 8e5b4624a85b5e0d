// Stand-in for the analytics plug-in (AnalyticAgent): each session start, end and event is printed.
using System;

public static class AnalyticAgent
{
    public static void StartSession(string apiKey) { Console.WriteLine("[analytics] session start"); }
    public static void EndSession() { Console.WriteLine("[analytics] session end"); }
    public static void LogEvent(string eventName) { Console.WriteLine("[analytics] " + eventName); }
    public static void LogEvent(string eventName, string parameter) { Console.WriteLine("[analytics] " + eventName + " " + parameter); }
}
