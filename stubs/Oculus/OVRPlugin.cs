// Stand-in for the Oculus Integration's OVRPlugin (engine plug-in, not available here): the headset's product name, set by the host.
public static class OVRPlugin
{
    public static string productName = "";
}
