// Stand-in for the iOS native plug-in and Game Center: they keep what they are asked.
public class IOSNative
{
    static IOSNative native;
    public static int stateChecks;
    public bool initialized;

    public static IOSNative instance { get { return native ?? (native = new IOSNative()); } }
    public static void CheckState() { stateChecks++; }
    public void Init() { initialized = true; }
}

public static class GameCenterManager
{
    public static bool initialized;
    public static void init() { initialized = true; }
}
