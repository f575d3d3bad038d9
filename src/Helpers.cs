using System.Globalization;

namespace CydeVel
{
    public static class Helpers
    {
        /// <summary>
        /// Reads a version such as "1.5", white space around it allowed, with "." as the decimal
        /// separator in every culture; text that is no number gives 0.
        /// </summary>
        public static double ParseVersionString(string text)
        {
            double version;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out version))
            {
                return version;
            }
            return 0;
        }
    }
}
