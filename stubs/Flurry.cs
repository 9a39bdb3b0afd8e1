// Stand-in for the Flurry analytics plug-in: keeps its session state and the events it is asked to log.
using System.Collections.Generic;

public class FlurryPlugin
{
    static FlurryPlugin instance;
    public string ApiKey;
    public bool sessionOpen;
    public readonly List<string> events = new List<string>();

    public static FlurryPlugin getInstance() { return instance ?? (instance = new FlurryPlugin()); }

    public void start() { sessionOpen = true; }
    public void end() { sessionOpen = false; }
    public void log(string eventName) { events.Add(eventName); }
}
