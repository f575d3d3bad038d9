/*
 * Tests the panel.cfg methods of MinoTix on a copy of the add-on package kept in stubs/. Each test
 * copies that tree into a temporary folder, calls Init with the four aircraft folders and sets
 * Variables.P3Daddons to the copy, and Dispose deletes it. The tests check that enabling and then
 * disabling returns every file byte for byte, that the checks react to changed or missing files,
 * and that the gauge is copied only when absent.
 */
using System;
using System.IO;
using CydeVel;
using Xunit;

namespace CydeVel.Tests
{
    /// <summary>
    /// Each test works on its own copy of the stand-in add-on package in stubs/.
    /// </summary>
    public class ToggleTests : IDisposable
    {
        private readonly string package = Path.Combine(Path.GetTempPath(), "CydeVel package " + Guid.NewGuid());

        public ToggleTests()
        {
            // Four levels above tests/bin/Debug/net48 is the folder that holds tests and stubs.
            string stubPackage = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "Prepar3D v4 Add-ons", "Aerosoft CRJ Pro"));
            foreach (string file in Directory.GetFiles(stubPackage, "*", SearchOption.AllDirectories))
            {
                // Cutting off the source prefix leaves the relative path with its leading
                // separator.
                string copy = package + file.Substring(stubPackage.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            // Init replaces the folder list, so P3Daddons is set after it, and PanelFiles builds
            // every path from both.
            MinoTix.Init(StartupTests.Folders());
            Variables.P3Daddons = package;
        }

        public void Dispose()
        {
            Directory.Delete(package, true);
        }

        private string PanelFile(int aircraft)
        {
            return Path.Combine(package, "SimObjects", "Airplanes", StartupTests.Folders()[aircraft], "panel", "panel.cfg");
        }

        private byte[][] PanelBytes()
        {
            return Array.ConvertAll(new[] { 0, 1, 2, 3 }, aircraft => File.ReadAllBytes(PanelFile(aircraft)));
        }

        [Fact]
        public void Toggle_EnablesThenDisablesAndGivesBackEachFile()
        {
            byte[][] before = PanelBytes();

            // Enable, as btnToggleMinoTix_Click does when the entries are not there.
            Assert.False(MinoTix.CheckLegacy());
            Assert.False(MinoTix.VerifyEntriesMinoTix());
            // There are no entries yet, so this writes nothing and the files stay as they were.
            MinoTix.RemoveEntriesMinoTix();
            MinoTix.AddEntriesMinoTix();
            Assert.True(MinoTix.VerifyEntriesMinoTix());
            string enabled = File.ReadAllText(PanelFile(0));
            // Window00 is in use, so the numbering loop stops at 01; the title goes after the last
            // non-blank text of [Window Titles], ahead of its blank line.
            Assert.Contains("Window00=Main Panel\r\nWindow01=MinoTix\r\n\r\n[Window00]", enabled);
            Assert.EndsWith("\r\n\r\n[Window01]\r\nsize_mm=1,1\r\nwindow_size=0.001,0.001\r\nposition=0\r\nvisible=1\r\ngauge00=MinoTix!MinoTix, 0,0,1,1\r\n", enabled);

            // Disable, as the click does when the entries are there.
            Assert.False(MinoTix.CheckLegacy());
            MinoTix.RemoveEntriesMinoTix();
            Assert.False(MinoTix.VerifyEntriesMinoTix());
            // Latin-1 maps byte to character and back, and both patterns remove exactly the
            // inserted text with the line break before it, so every file matches its original
            // bytes.
            Assert.Equal(before, PanelBytes());
        }

        [Fact]
        public void VerifyEntries_IsFalseWhenOneFileLacksThemOrIsMissing()
        {
            MinoTix.AddEntriesMinoTix();
            string enabled = File.ReadAllText(PanelFile(1));

            // Without the title line TitleEntry no longer matches.
            File.WriteAllText(PanelFile(1), enabled.Replace("\r\nWindow01=MinoTix", ""));
            Assert.False(MinoTix.VerifyEntriesMinoTix());
            // Without the gauge line WindowEntry no longer matches.
            File.WriteAllText(PanelFile(1), enabled.Replace("gauge00=MinoTix!MinoTix, 0,0,1,1", ""));
            Assert.False(MinoTix.VerifyEntriesMinoTix());

            File.WriteAllText(PanelFile(1), enabled);
            Assert.True(MinoTix.VerifyEntriesMinoTix());
            // AddEntriesMinoTix skips a missing file, but verification counts it as a failure.
            File.Delete(PanelFile(3));
            Assert.False(MinoTix.VerifyEntriesMinoTix());
        }

        [Fact]
        public void CheckLegacy_FindsMinoTixOnlyOutsideItsOwnEntries()
        {
            MinoTix.AddEntriesMinoTix();
            // WithoutEntries removes MinoTix's own entries before the search, so they never count.
            Assert.False(MinoTix.CheckLegacy());

            // An older version put its gauge into the aircraft's own window.
            string legacy = File.ReadAllText(PanelFile(2)).Replace("gauge00=CRJ!Main_Panel, 0,0,1024,768", "gauge00=CRJ!Main_Panel, 0,0,1024,768\r\ngauge01=MinoTix!MinoTix, 0,0,1,1");
            // The added gauge line lies inside Window00, which neither pattern matches, so
            // "MinoTix" remains after WithoutEntries.
            File.WriteAllText(PanelFile(2), legacy);
            Assert.True(MinoTix.CheckLegacy());
        }

        [Fact]
        public void VerifyGaugePresent_CopiesTheGaugeOnlyWhenItIsMissing()
        {
            // The program folder sits inside the package, so Dispose deletes it too.
            Variables.StartupPath = Path.Combine(package, "program");
            Directory.CreateDirectory(Variables.StartupPath);
            File.WriteAllText(Path.Combine(Variables.StartupPath, "MinoTix.dll"), "gauge");

            MinoTix.VerifyGaugePresent();
            Assert.Equal("gauge", File.ReadAllText(Path.Combine(package, "Gauges", "MinoTix.dll")));

            File.WriteAllText(Path.Combine(Variables.StartupPath, "MinoTix.dll"), "newer gauge");
            MinoTix.VerifyGaugePresent();
            // The gauge is already present, so the newer source is not copied over it.
            Assert.Equal("gauge", File.ReadAllText(Path.Combine(package, "Gauges", "MinoTix.dll")));
        }
    }
}
