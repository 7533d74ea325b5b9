namespace PreciseWind;

static class Program
{
    /// <summary>
    ///  The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
        // To customize application configuration such as set high DPI settings or default font,
        // see https://aka.ms/applicationconfiguration.
        ApplicationConfiguration.Initialize();
        // The connection classes find the log box through Application.OpenForms["MainForm"], so
        // this form must keep that name.
        Application.Run(new MainForm());
    }    
}
