/*
 * Reads a watch path, a blocklist URL and an interval from config.txt, downloads the extension
 * blocklist, and watches the path and its subdirectories for created and renamed files. CheckFile
 * reports blocklisted names to the console and to the shared writer sw. ReadConfig must run before
 * CreateMonitor, which needs pathToWatch.
 */
using System;
using System.IO;
using System.Net;

public partial class Watcher
{
    private static string pathToWatch;
    private static string[] blackList = new string[0];

    private static void ReadConfig()
    {
        string[] lines = File.ReadAllLines("config.txt");
        // Lines are read by position, so a file with fewer than three lines throws, and int.Parse
        // throws on a non-number.
        pathToWatch = lines[0];
        urlUpdateExtensions = lines[1];
        timeToUpdate = int.Parse(lines[2]);
        UpdateBlackList();
    }

    private static void CreateMonitor()
    {
        watcher = new FileSystemWatcher(pathToWatch);
        watcher.IncludeSubdirectories = true;
        watcher.Created += OnCreated;
        watcher.Renamed += OnRenamed;
        watcher.EnableRaisingEvents = true;
    }

    private static void UpdateBlackList()
    {
        string text = new WebClient().DownloadString(urlUpdateExtensions);
        // Splitting on both CR and LF and dropping empty entries handles CRLF and LF lists alike.
        blackList = text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
    }

    private static void CheckFile(string name, string fullPath)
    {
        // Path.GetExtension keeps the dot, and the match is exact and case-sensitive: "a.LOCKED"
        // gives ".LOCKED", which an entry ".locked" does not match.
        if (Array.IndexOf(blackList, Path.GetExtension(name)) >= 0)
        {
            string message = "Ransomware detectado: " + fullPath;
            Console.WriteLine(message);
            sw.WriteLine(message);
            sw.Flush();
        }
    }
}
