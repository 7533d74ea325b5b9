/*
 * Holds fixed application settings in private static fields. Each is exposed through a get-only
 * static property, so other code can read the values but never change them.
 */
namespace PreciseWind
{
    using System;

    class Config
    {

        private static string appName = "PreciseWind";

        private static string version = "1.3.2";

        private static int tcptimeout = 30;

        private static int windbufferlength = 600;

        /// <summary>
        /// Built once when the class is first used, from the current user's roaming application
        /// data folder plus a fixed subfolder and file name.
        /// </summary>
        private static string configpath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Contoso\\PreciseWind\\PreciseWindConfig.xml";

        /// <summary>
        /// This is a fixed absolute Windows path, not derived from any special folder.
        /// </summary>
        private static string datalogpath = "C:\\WindBlackbox";


        //setter getter for readonly variables

        public static string Datalogpath { get => datalogpath; }

        public static string AppName { get => appName; }

        public static string Version { get => version; }

        public static int Tcptimeout { get => tcptimeout; }

        public static int Windbufferlength { get => windbufferlength; }

        public static string Configpath { get => configpath; }




    }
}
