// Stand-in for the maker's native CMS and ad plug-in: no ads are shown; messages are printed and remembered.
using System;

public class ZenvirixCMS
{
    public static ZenvirixCMS Instance { get; } = new ZenvirixCMS();

    public bool fakeLoadingReady;
}

public static class ZenvirixCMSBinding
{
    public static string lastMessage { get; private set; }

    public static void sendMessage(string message)
    {
        lastMessage = message;
        Console.WriteLine("CMS message: " + message);
    }
}
