using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace CydeVel
{
    public static class WebBrowserHelper
    {
        /// <summary>
        /// The window's Frame renders with the Internet Explorer control, which runs in an old
        /// mode unless this program's .exe is listed for IE11 mode (11001).
        /// </summary>
        public static void FixBrowserVersion()
        {
            string exeName = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION"))
            {
                key.SetValue(exeName, 11001, RegistryValueKind.DWord);
            }
        }
    }
}
