/// <summary>
/// Entry point that returns Watcher.run's result as the process exit code.
/// </summary>
public class Program
{
    public static int Main()
    {
        return Watcher.run();
    }
}
