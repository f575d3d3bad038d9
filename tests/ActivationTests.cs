/*
 * Tests registration through MinoTix.Register and GetRegistration, and IniFile's single-value
 * reads and writes, against a general INI file in a temporary application-data folder. The
 * constructor creates the MinoTix2010/General folders and points XDG_CONFIG_HOME at them, and
 * Dispose restores the earlier value and deletes the folder. Each test writes the INI file itself
 * where it needs one.
 */
using System;
using System.IO;
using CydeVel;
using Ini;
using Xunit;

namespace CydeVel.Tests
{
    /// <summary>
    /// Under Mono the application-data folder follows XDG_CONFIG_HOME, which each test points at
    /// a folder of its own.
    /// </summary>
    public class ActivationTests : IDisposable
    {
        /// <summary>
        /// The GUID gives each test instance its own folder, so no test sees another's INI file.
        /// </summary>
        private readonly string appData = Path.Combine(Path.GetTempPath(), "CydeVel appdata " + Guid.NewGuid());
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the value from before
        /// the constructor replaces it.
        /// </summary>
        private readonly string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public ActivationTests()
        {
            // Only the folders are created and not the INI file, so a test that writes none finds
            // it missing.
            Directory.CreateDirectory(Path.Combine(appData, "MinoTix2010", "General"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            Directory.Delete(appData, true);
        }

        private string IniPath()
        {
            // The same path that MinoTix builds from the application-data folder.
            return Path.Combine(appData, "MinoTix2010", "General", "MinoTixGeneral.ini");
        }

        [Fact]
        public void Register_StoresTheNameThatGetRegistrationFinds()
        {
            // The section exists but has no Registration key, so GetRegistration is false until
            // Register adds one.
            File.WriteAllText(IniPath(), "[MinoTixData]\r\nReserved1=facebook\r\n");
            Assert.False(MinoTix.GetRegistration());

            Assert.True(MinoTix.Register("Smith"));
            Assert.True(MinoTix.GetRegistration());
            Assert.Equal("Smith", new IniFile(IniPath()).IniReadValue("MinoTixData", "Registration"));
        }

        [Fact]
        public void Register_FailsWithoutTheIniFile()
        {
            // Register returns before writing, so IniWriteValue never creates the file.
            Assert.False(MinoTix.Register("Smith"));
            Assert.False(MinoTix.GetRegistration());
            Assert.False(File.Exists(IniPath()));
        }

        [Fact]
        public void IniFile_ReadsAndWritesSingleValuesAndKeepsEveryOtherLine()
        {
            File.WriteAllLines(IniPath(), new[] { "; general settings", "[MinoTixData]", "Reserved1=old", "reserved2 = twitter", "", "[Other]", "Reserved3=3" });
            IniFile ini = new IniFile(IniPath());

            // Section and key names compare without regard to case, and the value is trimmed of
            // its spaces.
            Assert.Equal("twitter", ini.IniReadValue("MINOTIXDATA", "Reserved2"));
            // Reserved3 exists only under [Other], and FindKey matches keys only inside the
            // section it was asked for.
            Assert.Equal("", ini.IniReadValue("MinoTixData", "Reserved3"));
            Assert.Equal("", ini.IniReadValue("Missing", "Reserved1"));

            ini.IniWriteValue("minotixdata", "Reserved1", "new");
            // The key is absent, so it is inserted at sectionEnd, just after "reserved2 = twitter"
            // and before the blank line.
            ini.IniWriteValue("MinoTixData", "Registration", "Smith");
            // The section is absent, so its header and key go at the end of the file.
            ini.IniWriteValue("Social", "Reserved1", "facebook");
            Assert.Equal(new[] { "; general settings", "[MinoTixData]", "Reserved1=new", "reserved2 = twitter", "Registration=Smith", "", "[Other]", "Reserved3=3", "[Social]", "Reserved1=facebook" }, File.ReadAllLines(IniPath()));
        }
    }
}
