namespace PreciseWind
{
    /// <summary>
    /// Stands in for the class that the Windows Forms generator writes for newer .NET; net48
    /// generates none.
    /// </summary>
    internal static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
