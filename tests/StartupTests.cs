using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using CydeVel;
using Xunit;

// The tests share the static Variables and MinoTix state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CydeVel.Tests
{
    public class StartupTests
    {
        /// <summary>
        /// The aircraft folders, as the MainWindow constructor lists them for MinoTix.Init.
        /// </summary>
        public static List<string> Folders()
        {
            return new List<string> { "Aerosoft CRJ-550 Pro", "Aerosoft CRJ-700 Pro", "Aerosoft CRJ-900 Pro", "Aerosoft CRJ-1000 Pro" };
        }

        [Fact]
        public void Init_SetsSimPathThreeLevelsAboveTheProgramFolder()
        {
            MinoTix.Init(Folders());

            // The tests run from tests/bin/Debug/net48, three levels below the test project.
            Assert.True(File.Exists(Path.Combine(Variables.SimPath, "CydeVel.Tests.csproj")));
        }

        [Fact]
        public void FindAddonPaths_FindsThePackageThatHoldsTheAircraft()
        {
            // Under Mono the documents folder is the home folder, so the test adds its packages
            // there and takes them out again.
            string documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            string packageName = "CydeVel test " + Guid.NewGuid();
            List<string> created = new List<string>();
            foreach (string version in new[] { "v4", "v5" })
            {
                string addons = Path.Combine(documents, "Prepar3D " + version + " Add-ons");
                created.Add(Directory.Exists(addons) ? Path.Combine(addons, packageName) : addons);
            }
            Directory.CreateDirectory(Path.Combine(documents, "Prepar3D v4 Add-ons", packageName, "SimObjects", "Airplanes", "Aerosoft CRJ-900 Pro"));
            Directory.CreateDirectory(Path.Combine(documents, "Prepar3D v5 Add-ons", packageName, "SimObjects", "Airplanes", "Another aircraft"));
            try
            {
                MinoTix.Init(Folders());
                MinoTix.FindAddonPaths();

                Assert.True(Variables.p3d4found);
                Assert.EndsWith(packageName, Variables.P3Dv4addons);
                Assert.False(Variables.p3d5found);
                Assert.Equal("", Variables.P3Dv5addons);
            }
            finally
            {
                foreach (string folder in created)
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        [Fact]
        public void ParseVersionString_ReadsDotDecimalsInEveryCultureAndGivesZeroForNoNumber()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(1.5, Helpers.ParseVersionString(" 1.5\r\n"));
                Assert.Equal(0, Helpers.ParseVersionString("<html>Not found</html>"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
