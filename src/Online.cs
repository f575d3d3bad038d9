using System;
using System.Net;

namespace CydeVel
{
    public static class Online
    {
        /// <summary>
        /// The caller's address as the web site sees it; set by the IP worker.
        /// </summary>
        public static string IP = "";
        /// <summary>
        /// The newest version on the web site; set by the update-check worker.
        /// </summary>
        public static double CurrentVersion;

        /// <summary>
        /// The response body as text, or "" when the request fails.
        /// </summary>
        public static string Get(string url)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    return client.DownloadString(url);
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static bool CheckForInternetConnection()
        {
            try
            {
                using (WebClient client = new WebClient())
                using (client.OpenRead("http://minotix.example/"))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
