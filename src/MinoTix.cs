/*
 * MinoTix's own work on the simulator: the add-on package that holds the aircraft for each
 * simulator version, the registration in the general INI file, and MinoTix's window and gauge
 * entries in the panel.cfg of each aircraft. The panel.cfg methods take no path: they work on
 * Variables.P3Daddons and the aircraft folders that Init received.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace CydeVel
{
    public static class MinoTix
    {
        private const string GaugeLine = "gauge00=MinoTix!MinoTix, 0,0,1,1";
        /// <summary>
        /// The lines of the window section that AddEntriesMinoTix writes below its header.
        /// </summary>
        private static readonly string[] WindowLines = { "size_mm=1,1", "window_size=0.001,0.001", "position=0", "visible=1", GaugeLine };
        /// <summary>
        /// The title line that AddEntriesMinoTix writes, with the line break before it.
        /// </summary>
        private static readonly Regex TitleEntry = new Regex("\\r?\\nWindow\\d\\d=MinoTix[ \\t]*(?=\\r?\\n|$)", RegexOptions.IgnoreCase);
        /// <summary>
        /// The window section that AddEntriesMinoTix writes, from the line break before its header
        /// through the line break after its gauge line.
        /// </summary>
        private static readonly Regex WindowEntry = new Regex("\\r?\\n\\[Window\\d\\d\\]\\r?\\n" + string.Join("\\r?\\n", Array.ConvertAll(WindowLines, Regex.Escape)) + "(\\r?\\n|$)", RegexOptions.IgnoreCase);

        /// <summary>
        /// Latin-1 maps each byte to one character and back, so a panel.cfg is written back byte
        /// for byte as it was, whatever its encoding.
        /// </summary>
        private static readonly Encoding PanelEncoding = Encoding.GetEncoding(28591);

        private static List<string> aircraftFolders = new List<string>();

        /// <summary>
        /// Keeps the window's folder list object itself and sets the program's and the
        /// simulator's folders.
        /// </summary>
        public static void Init(List<string> folders)
        {
            aircraftFolders = folders;
            Variables.StartupPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            Variables.SimPath = Path.GetFullPath(Path.Combine(Variables.StartupPath, "..", "..", ".."));
        }

        public static void FindAddonPaths()
        {
            string documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            Variables.P3Dv4addons = FindAddonPath(documents + "\\Prepar3D v4 Add-ons");
            Variables.p3d4found = Variables.P3Dv4addons != "";
            Variables.P3Dv5addons = FindAddonPath(documents + "\\Prepar3D v5 Add-ons");
            Variables.p3d5found = Variables.P3Dv5addons != "";
        }

        /// <summary>
        /// The first package folder that holds one of the aircraft, or "".
        /// </summary>
        private static string FindAddonPath(string addonsFolder)
        {
            if (Directory.Exists(addonsFolder))
            {
                foreach (string package in Directory.GetDirectories(addonsFolder))
                {
                    foreach (string folder in aircraftFolders)
                    {
                        if (Directory.Exists(package + "\\SimObjects\\Airplanes\\" + folder))
                        {
                            return package;
                        }
                    }
                }
            }
            return "";
        }

        private static string GeneralIniPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MinoTix2010\\General\\MinoTixGeneral.ini";
        }

        /// <summary>
        /// Stores the name as the registration; false when the general INI file is missing.
        /// </summary>
        public static bool Register(string name)
        {
            if (!File.Exists(GeneralIniPath()))
            {
                return false;
            }
            new Ini.IniFile(GeneralIniPath()).IniWriteValue("MinoTixData", "Registration", name);
            return GetRegistration();
        }

        public static bool GetRegistration()
        {
            return File.Exists(GeneralIniPath()) && new Ini.IniFile(GeneralIniPath()).IniReadValue("MinoTixData", "Registration") != "";
        }

        private static List<string> PanelFiles()
        {
            List<string> panelFiles = new List<string>();
            foreach (string folder in aircraftFolders)
            {
                panelFiles.Add(Variables.P3Daddons + "\\SimObjects\\Airplanes\\" + folder + "\\panel\\panel.cfg");
            }
            return panelFiles;
        }

        private static string ReadPanelFile(string panelFile)
        {
            return PanelEncoding.GetString(File.ReadAllBytes(panelFile));
        }

        private static void WritePanelFile(string panelFile, string text)
        {
            File.WriteAllBytes(panelFile, PanelEncoding.GetBytes(text));
        }

        private static string WithoutEntries(string text)
        {
            return WindowEntry.Replace(TitleEntry.Replace(text, ""), "");
        }

        /// <summary>
        /// True only when every panel.cfg exists and holds MinoTix's title line and window.
        /// </summary>
        public static bool VerifyEntriesMinoTix()
        {
            foreach (string panelFile in PanelFiles())
            {
                if (!File.Exists(panelFile))
                {
                    return false;
                }
                string text = ReadPanelFile(panelFile);
                if (!TitleEntry.IsMatch(text) || !WindowEntry.IsMatch(text))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Gives MinoTix a window of its own, numbered with the first window number free in the
        /// file: a title line at the end of [Window Titles] and a section at the end of the file.
        /// </summary>
        public static void AddEntriesMinoTix()
        {
            foreach (string panelFile in PanelFiles())
            {
                if (!File.Exists(panelFile))
                {
                    continue;
                }
                string text = ReadPanelFile(panelFile);
                int number = 0;
                while (Regex.IsMatch(text, "^\\s*(\\[Window" + number.ToString("00") + "\\]|Window" + number.ToString("00") + "\\s*=)", RegexOptions.IgnoreCase | RegexOptions.Multiline))
                {
                    number++;
                }
                string window = "Window" + number.ToString("00");
                Match titles = Regex.Match(text, "^\\[Window Titles\\][^\\[]*", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                if (titles.Success)
                {
                    text = text.Insert(titles.Index + titles.Value.TrimEnd().Length, "\r\n" + window + "=MinoTix");
                }
                WritePanelFile(panelFile, text + "\r\n[" + window + "]\r\n" + string.Join("\r\n", WindowLines) + "\r\n");
            }
        }

        /// <summary>
        /// Takes out what AddEntriesMinoTix wrote, so that the file is as it was before.
        /// </summary>
        public static void RemoveEntriesMinoTix()
        {
            foreach (string panelFile in PanelFiles())
            {
                if (!File.Exists(panelFile))
                {
                    continue;
                }
                string text = ReadPanelFile(panelFile);
                string without = WithoutEntries(text);
                if (without != text)
                {
                    WritePanelFile(panelFile, without);
                }
            }
        }

        /// <summary>
        /// True when a panel.cfg mentions MinoTix outside the entries that AddEntriesMinoTix
        /// writes, as an older version did inside the aircraft's own windows.
        /// </summary>
        public static bool CheckLegacy()
        {
            foreach (string panelFile in PanelFiles())
            {
                if (File.Exists(panelFile) && WithoutEntries(ReadPanelFile(panelFile)).IndexOf("MinoTix", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the gauge file from the program's folder into the add-on package's Gauges
        /// folder when it is missing there.
        /// </summary>
        public static void VerifyGaugePresent()
        {
            string gauge = Variables.P3Daddons + "\\Gauges\\MinoTix.dll";
            string source = Variables.StartupPath + "\\MinoTix.dll";
            if (Directory.Exists(Variables.P3Daddons) && !File.Exists(gauge) && File.Exists(source))
            {
                Directory.CreateDirectory(Variables.P3Daddons + "\\Gauges");
                File.Copy(source, gauge);
            }
        }
    }
}
