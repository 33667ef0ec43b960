// Stand-in for the Google Play OBB downloader plug-in (GooglePlayDownloader), a device stand-in. The host sets the
// device with the stand-in's own static fields: isAndroid (RunningOnAndroid), expansionPath (the expansion
// folder; null = no storage), and reads fetchRequests (how many times FetchOBB was called).
using System.IO;
using System.Linq;

public static class GooglePlayDownloader
{
    public static bool isAndroid;
    public static string expansionPath;
    public static int fetchRequests;

    public static bool RunningOnAndroid()
    {
        return isAndroid;
    }

    public static string GetExpansionFilePath()
    {
        return expansionPath;
    }

    /// <summary>Path of a main.*.obb file in expPath, or null.</summary>
    public static string GetMainOBBPath(string expPath)
    {
        return FindObb(expPath, "main.*.obb");
    }

    /// <summary>Path of a patch.*.obb file in expPath, or null.</summary>
    public static string GetPatchOBBPath(string expPath)
    {
        return FindObb(expPath, "patch.*.obb");
    }

    /// <summary>Only records the request; the host puts the file in place.</summary>
    public static void FetchOBB()
    {
        fetchRequests++;
    }

    private static string FindObb(string expPath, string pattern)
    {
        if (expPath == null || !Directory.Exists(expPath))
        {
            return null;
        }
        return Directory.GetFiles(expPath, pattern).OrderBy(f => f).FirstOrDefault();
    }
}
