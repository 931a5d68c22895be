// Stand-in for the game's Android bridge (the device can't be had here): package name, country,
// and a share sheet that writes what it would share.
using System;
using System.Globalization;
using UnityEngine;

public static class AndroidAPI
{
    public static string getPackageName() { return Application.bundleIdentifier; }
    public static string getCountry() { return RegionInfo.CurrentRegion.TwoLetterISORegionName; }
    public static void Share(string text, string imagePath) { Console.WriteLine("[share] " + text + " [" + imagePath + "]"); }
}
