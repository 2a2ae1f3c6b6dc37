using System;
using System.IO;
using System.Security.Permissions;
using System.Runtime.InteropServices;

public partial class Watcher
{
    private static string lastBinaryName;
    private static string[,] lastBinaries = new string[5, 2];

    private static int index = 0;
    private static int timeToUpdate = 60;
    private static bool HasBinary = false;
    private static FileStream fs;
    private static StreamWriter sw;
    private static string urlUpdateExtensions;

    static private FileSystemWatcher watcher;

    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public static int run()
    {
        // File.Create overwrites any earlier log.txt in the working directory, so each run starts
        // a fresh log.
        fs = File.Create("log.txt");
        sw = new StreamWriter(fs);
        sw.WriteLine("LOG DalraVia - Anti Ransomware Tool");
        sw.WriteLine("-------------------------------");
        sw.Flush();
        ReadConfig();

        CreateMonitor();

        Console.WriteLine("Monitorizando...");

        while (true)
        {
            // timeToUpdate is in minutes: the default 60 gives 60 × 60000 = 3,600,000 ms, one hour
            // between blacklist updates, and the loop never exits.
            System.Threading.Thread.Sleep(timeToUpdate * 60000);
            UpdateBlackList();
        }
    }

    private static void OnCreated(object sender, FileSystemEventArgs e)
    {
        CheckFile(e.Name, e.FullPath);
    }

    /// <summary>
    /// For a rename, Name and FullPath carry the new name, so renamed files go through the same
    /// CheckFile path as created ones.
    /// </summary>
    private static void OnRenamed(object sender, RenamedEventArgs e)
    {
        CheckFile(e.Name, e.FullPath);
    }

    [DllImport("kernel32", CharSet = CharSet.Ansi)]
    private unsafe static extern uint GetFileAttributesA(sbyte* lpFileName);

    /// <summary>
    /// szPath must point to a null-terminated ANSI string.
    /// </summary>
    private static unsafe bool FileExists(sbyte* szPath)
    {
        int result;
        uint attributes = Watcher.GetFileAttributesA(szPath);
        // uint.MaxValue is the Win32 failure value, so a path that is missing or a directory
        // yields false.
        if (attributes != uint.MaxValue && (attributes & (uint)FileAttributes.Directory) == 0u)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result != 0;
    }
}
