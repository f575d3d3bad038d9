/*
 * Values shared by the window and MinoTix: the program's and the simulator's folders, and the
 * add-on package found for each simulator version. P3Daddons is the one the MinoTix calls work on.
 */
namespace CydeVel
{
    public static class Variables
    {
        /// <summary>
        /// The program's folder, with no trailing separator.
        /// </summary>
        public static string StartupPath = "";
        /// <summary>
        /// The simulator's main folder, three levels above StartupPath.
        /// </summary>
        public static string SimPath = "";
        public static string P3Dv4addons = "";
        public static string P3Dv5addons = "";
        public static string P3Daddons = "";
        public static bool p3d4found;
        public static bool p3d5found;
    }
}
