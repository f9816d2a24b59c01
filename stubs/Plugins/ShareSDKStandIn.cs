// Stand-in for the WeChat and QQ share SDKs (outside services): keeps and prints each share it is given.
using System;
using System.Collections.Generic;

public static class ShareSDKStandIn
{
    /// <summary>Every share so far, as "target|imagePath|title".</summary>
    public static List<string> Shared = new List<string>();

    public static void Share(string target, string imagePath, string title)
    {
        string entry = target + "|" + imagePath + "|" + title;
        Shared.Add(entry);
        Console.WriteLine("Shared to " + entry);
    }
}
