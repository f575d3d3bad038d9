/*
 * Drives a single setup window over three hidden tabs, indexed 0 activation, 1 thank-you and 2
 * main, plus overlay panels shown on top of them. The constructor checks the simulator path, hands
 * the aircraft folder list to MinoTix, picks the start tab from the registration state and fades
 * the tabs in after an optional background IP lookup. RefreshToggle derives each simulator
 * version's state from its panel.cfg files and the MinoTix entry check, keeping it in two -1/0/1
 * fields. Toggle clicks, hover animations and button labels all read those fields. Before each
 * MinoTix call the code sets the shared Variables.P3Daddons to the chosen version's add-on
 * folder, and those calls take no path argument.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace CydeVel
{
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Stays 0 unless version.txt exists beside the program; getCurrVersionDone compares the
        /// online version against it.
        /// </summary>
        private double version;
        /// <summary>
        /// Aircraft subfolder names, each looked up under SimObjects\Airplanes; a version counts as
        /// installed only when all four panel.cfg files exist.
        /// </summary>
        private List<string> MinoTixFolders = new List<string>();
        /// <summary>
        /// -1 means unknown or not installed, 0 disabled, 1 enabled; only RefreshToggle sets it,
        /// and GetToggleState reads it back for the hover colors.
        /// </summary>
        private int MinoTixV4Enabled = -1;
        private int MinoTixV5Enabled = -1;

        /// <summary>
        /// Each startup step has its own try block, so one failure shows a message and the next
        /// step still runs.
        /// </summary>
        public MainWindow()
        {
            // The folder list is filled before MinoTix.Init, which receives the same list object.
            MinoTixFolders.Add("Aerosoft CRJ-550 Pro");
            MinoTixFolders.Add("Aerosoft CRJ-700 Pro");
            MinoTixFolders.Add("Aerosoft CRJ-900 Pro");
            MinoTixFolders.Add("Aerosoft CRJ-1000 Pro");

            try
            {
                MinoTix.Init(MinoTixFolders);
            }
            catch (Exception ex)
            {
                MessageBox.Show("MinoTix Init Error:\n" + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            try
            {
                // A missing simulator executable ends the process at once, before any window is
                // built; Kill does not return to the code that follows.
                if (!File.Exists(Variables.SimPath + "\\Prepar3D.exe"))
                {
                    MessageBox.Show("P3D path not located properly.\n\nPlease launch MinoTix Manager from Main_Simulator_Folder\\MinoTix2010\\Versions\\CRJ", "Warning!", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    Process.GetCurrentProcess().Kill();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Path check error:\n" + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            try
            {
                // Every named control is created here, so the control code below must run after
                // it; if this step fails, that later code fails too and shows the interface error.
                InitializeComponent();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Init Error:\n" + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            try
            {
                WebBrowserHelper.FixBrowserVersion();
            }
            catch (Exception)
            {
            }

            try
            {
                // Sets the p3d4found and p3d5found flags read just below; a version that isn't
                // found has its toggle button hidden.
                MinoTix.FindAddonPaths();

                if (!Variables.p3d4found)
                {
                    btnToggleMinoTixP3Dv4.Visibility = Visibility.Hidden;
                }
                if (!Variables.p3d5found)
                {
                    btnToggleMinoTixP3Dv5.Visibility = Visibility.Hidden;
                }

                string versionFile = Variables.StartupPath + "\\VersionCheck\\version.txt";
                if (File.Exists(versionFile))
                {
                    // The file's text is trimmed first, so a trailing newline doesn't reach the
                    // parser.
                    version = Helpers.ParseVersionString(File.ReadAllText(versionFile).Trim());
                    lblTitle.Content = "MinoTix - CRJ professional v" + version.ToString();
                }

                // Hide the tab headers
                Style tabStyle = new Style();
                // Collapsing every TabItem header removes the tab strip, so the code can switch
                // tabs only through SelectedIndex.
                tabStyle.Setters.Add(new Setter(UIElement.VisibilityProperty, Visibility.Collapsed));
                tabsCont.ItemContainerStyle = tabStyle;

                // A registered copy opens straight on the main tab (2); otherwise the activation
                // form (0) is shown.
                if (MinoTix.GetRegistration())
                {
                    tabsCont.SelectedIndex = 2;
                }
                else
                {
                    tabsCont.SelectedIndex = 0;
                }

                // The tabs start invisible and transparent, and one of the two fade-in paths below
                // reveals them.
                tabsCont.Visibility = Visibility.Hidden;
                tabsCont.Opacity = 0;
                simVersion.Opacity = 0;
                lblIP.Content = "";

                if (Online.CheckForInternetConnection())
                {
                    // The IP fetch runs on a worker thread, and its completed handler runs back on
                    // the UI thread, which is why only getIPDone touches controls.
                    BackgroundWorker ipWorker = new BackgroundWorker() { WorkerSupportsCancellation = true };
                    ipWorker.DoWork += getIPDoWork;
                    ipWorker.RunWorkerCompleted += getIPDone;
                    ipWorker.RunWorkerAsync();

                    BackgroundWorker versionWorker = new BackgroundWorker() { WorkerSupportsCancellation = true };
                    versionWorker.DoWork += getCurrVersionDoWork;
                    versionWorker.RunWorkerCompleted += getCurrVersionDone;
                    versionWorker.RunWorkerAsync();
                }
                else
                {
                    // Offline there is no wait for a lookup, so the fade starts after a one-second
                    // delay and lasts two seconds.
                    DoubleAnimation fadeIn = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromSeconds(2)));
                    fadeIn.BeginTime = TimeSpan.FromSeconds(1);
                    tabsCont.Visibility = Visibility.Visible;
                    tabsCont.BeginAnimation(UIElement.OpacityProperty, fadeIn);
                    simVersion.BeginAnimation(UIElement.OpacityProperty, fadeIn);
                }

                // Called here before the button templates exist, and again from each toggle
                // button's Loaded event once they do.
                RefreshToggle();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Interface error:\n" + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs on the worker thread and only stores the result in Online.IP; any exception it
        /// throws is passed to getIPDone through the event arguments.
        /// </summary>
        public void getIPDoWork(object sender, DoWorkEventArgs e)
        {
            Online.IP = Online.Get("http://minotix.example/cart/get_ip/get_ip.php");
        }

        public void getIPDone(object sender, RunWorkerCompletedEventArgs e)
        {
            // Reveals the tabs with no delay, since the lookup has already taken its time.
            DoubleAnimation fadeIn = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromSeconds(2)));
            tabsCont.Visibility = Visibility.Visible;
            tabsCont.BeginAnimation(UIElement.OpacityProperty, fadeIn);
            simVersion.BeginAnimation(UIElement.OpacityProperty, fadeIn);
            lblIP.BeginAnimation(UIElement.OpacityProperty, fadeIn);

            // The IP line appears only when the lookup returned some text; otherwise the label
            // stays blank.
            if (Online.IP != string.Empty)
            {
                lblIP.Content = "Your IP address has been logged: " + Online.IP;
            }
            else
            {
                lblIP.Content = "";
            }

            // The IP label stays up for ten seconds, then fades out over two.
            DoubleAnimation fadeOut = new DoubleAnimation(1, 0, new Duration(TimeSpan.FromSeconds(2)));
            fadeOut.BeginTime = TimeSpan.FromSeconds(10);
            lblIP.BeginAnimation(UIElement.OpacityProperty, fadeOut);
        }

        public void getCurrVersionDoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread and stores the parsed remote version in
            // Online.CurrentVersion for getCurrVersionDone.
            Online.CurrentVersion = Helpers.ParseVersionString(Online.Get("http://minotix.example/minotix_ver/crj_update_in_game.txt"));
        }

        public void getCurrVersionDone(object sender, RunWorkerCompletedEventArgs e)
        {
            // The update prompt needs a remote version above the local one, and a zero result is
            // never treated as newer.
            if (Online.CurrentVersion > version && Online.CurrentVersion != 0)
            {
                string message = "An important software update is available for your version of MinoTix CRJ professional.\n\nDo you want to visit the update page?";
                string caption = "Update available";
                if (MessageBox.Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    OpenURL("https://www.minotix.example/cart/pages/Aerosoft-CRJ.html");
                }
            }
        }

        /// <summary>
        /// Fades the box's background and text colors over 0.2 s to the focused look; every text
        /// box in the window shares this handler.
        /// </summary>
        private void textBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            ColorAnimation backgroundAnimation = new ColorAnimation((Color)ColorConverter.ConvertFromString("#7FFFFFFF"), (Color)ColorConverter.ConvertFromString("#BF093B79"), new Duration(TimeSpan.FromSeconds(0.2)));
            ColorAnimation foregroundAnimation = new ColorAnimation((Color)ColorConverter.ConvertFromString("#FF000000"), (Color)ColorConverter.ConvertFromString("#FFFFFFFF"), new Duration(TimeSpan.FromSeconds(0.2)));
            Storyboard.SetTarget(backgroundAnimation, textBox);
            Storyboard.SetTarget(foregroundAnimation, textBox);
            Storyboard.SetTargetProperty(backgroundAnimation, new PropertyPath("Background.Color"));
            Storyboard.SetTargetProperty(foregroundAnimation, new PropertyPath("Foreground.Color"));
            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(backgroundAnimation);
            storyboard.Children.Add(foregroundAnimation);
            storyboard.Begin();
        }

        private void textBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Instead of animating back, it assigns new brushes in the colors set by the TextBox
            // style, and the old, animated brushes are simply dropped.
            TextBox textBox = (TextBox)sender;
            BrushConverter converter = new BrushConverter();
            Brush brush = (Brush)converter.ConvertFrom("#7FFFFFFF");
            brush.Freeze();
            textBox.Background = brush;
            brush = (Brush)converter.ConvertFrom("#FF000000");
            brush.Freeze();
            textBox.Foreground = brush;
        }

        /// <summary>
        /// Rejects only the empty string; any non-empty text, digits and symbols included, returns
        /// true.
        /// </summary>
        private bool isOnlyLetters(string input)
        {
            if (input.Length == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Empty input is false; otherwise every character must pass char.IsDigit, which also
        /// accepts Unicode decimal digits from other scripts.
        /// </summary>
        private bool isOnlyDigits(string input)
        {
            if (input.Length == 0)
            {
                return false;
            }
            foreach (char ch in input)
            {
                if (!char.IsDigit(ch))
                {
                    return false;
                }
            }
            return true;
        }

        private void btnSubmitActivation_Click(object sender, RoutedEventArgs e)
        {
            // Both names must be non-empty; the first failed check shows its message and stops the
            // activation.
            if (!isOnlyLetters(txtFirstName.Text) || !isOnlyLetters(txtLastName.Text))
            {
                MessageBox.Show("Invalid name");
                return;
            }

            string email = txtEmail.Text;
            if (!(email.IndexOf("@") >= 1 && email.LastIndexOf(".") >= 3 && email.LastIndexOf(".") > email.IndexOf("@")))
            {
                MessageBox.Show("Invalid email address");
                return;
            }

            // Any non-empty order number is accepted; its content is not checked.
            if (txtOrderNum.Text.Length <= 0)
            {
                MessageBox.Show("Invalid order number");
                return;
            }

            // Only the last name goes to Register; on success the thank-you tab (1) opens, and on
            // failure the form stays as it is with no message.
            if (MinoTix.Register(txtLastName.Text))
            {
                lblThankYou.Content = "Thank you Captain " + txtLastName.Text + " for your purchase!";
                tabsCont.SelectedIndex = 1;
            }
        }

        private void btnAfterActivationRoger_Click(object sender, RoutedEventArgs e)
        {
            // Returns to the main tab and refreshes, so the toggle buttons show their current
            // states.
            tabsCont.SelectedIndex = 2;
            RefreshToggle();
        }

        private void btnBuyNow_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("https://www.minotix.example/");
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Writes into the Label inside the button template, not into Button.Content. FindName
        /// returns null until the template is applied, and then nothing changes.
        /// </summary>
        private void SetToggleLabel(Button button, string content, string color)
        {
            Label label = (Label)button.Template.FindName("lblBtnContent", button);
            if (label != null)
            {
                label.Content = content;
                label.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
            }
        }

        /// <summary>
        /// Checks v4 and then v5 with the same steps, sharing the found counter and the debug text.
        /// For example, if only three of the four panel.cfg files exist, found is 3 and not 4, so
        /// that version's button is hidden and its state field keeps its old value.
        /// </summary>
        private void RefreshToggle()
        {
            string debugLog = "";

            // Set before the loop so that VerifyEntriesMinoTix below checks the v4 add-on folder.
            Variables.P3Daddons = Variables.P3Dv4addons;
            int found = 0;
            foreach (string folder in MinoTixFolders)
            {
                string panelFile = Variables.P3Dv4addons + "\\SimObjects\\Airplanes\\" + folder + "\\panel\\panel.cfg";
                debugLog = debugLog + panelFile + "\n";
                if (File.Exists(panelFile))
                {
                    found++;
                }
            }
            debugLog = debugLog + "CRJ v4:\t" + found.ToString() + "\n\n";

            if (found == MinoTixFolders.Count)
            {
                if (MinoTix.VerifyEntriesMinoTix())
                {
                    MinoTixV4Enabled = 1;
                    SetToggleLabel(btnToggleMinoTixP3Dv4, "MinoTix CRJ P3D v4 is enabled. Click to disable!", "#AA24DE2C");
                }
                else
                {
                    MinoTixV4Enabled = 0;
                    SetToggleLabel(btnToggleMinoTixP3Dv4, "MinoTix CRJ P3D v4 is disabled. Click to enable!", "#AADE2424");
                }
            }
            else
            {
                btnToggleMinoTixP3Dv4.Visibility = Visibility.Hidden;
            }

            // Switching the shared folder to v5 here means Variables.P3Daddons ends up on v5 after
            // every refresh.
            Variables.P3Daddons = Variables.P3Dv5addons;
            found = 0;
            foreach (string folder in MinoTixFolders)
            {
                string panelFile = Variables.P3Dv5addons + "\\SimObjects\\Airplanes\\" + folder + "\\panel\\panel.cfg";
                debugLog = debugLog + panelFile + "\n";
                if (File.Exists(panelFile))
                {
                    found++;
                }
            }
            debugLog = debugLog + "CRJ v5:\t" + found.ToString() + "\n\n";

            if (found == MinoTixFolders.Count)
            {
                if (MinoTix.VerifyEntriesMinoTix())
                {
                    MinoTixV5Enabled = 1;
                    SetToggleLabel(btnToggleMinoTixP3Dv5, "MinoTix CRJ P3D v5 is enabled. Click to disable!", "#AA24DE2C");
                }
                else
                {
                    MinoTixV5Enabled = 0;
                    SetToggleLabel(btnToggleMinoTixP3Dv5, "MinoTix CRJ P3D v5 is disabled. Click to enable!", "#AADE2424");
                }
            }
            else
            {
                btnToggleMinoTixP3Dv5.Visibility = Visibility.Hidden;
            }

            // Overwrites debug.txt on every refresh with each checked path and the count of
            // panel.cfg files found per version.
            File.WriteAllText(Variables.StartupPath + "\\debug.txt", debugLog);
        }

        private void btnToggleMinoTix_Click(object sender, RoutedEventArgs e)
        {
            // The button Name must match the XAML x:Name exactly; any other name leaves the add-on
            // folder unchanged.
            switch (((Button)sender).Name)
            {
                case "btnToggleMinoTixP3Dv4":
                    Variables.P3Daddons = Variables.P3Dv4addons;
                    break;
                case "btnToggleMinoTixP3Dv5":
                    Variables.P3Daddons = Variables.P3Dv5addons;
                    break;
            }
            // The gauge goes into the clicked version's add-on folder.
            MinoTix.VerifyGaugePresent();

            // When the legacy check reports a match, the click stops here and nothing is written.
            if (MinoTix.CheckLegacy())
            {
                MessageBox.Show("The old, legacy version of MinoTix was detected in your panel.cfg file. Please re-install the aircraft to restore your panel.cfg file to its original condition.\n\nAfter you have done that, try again to enable MinoTix", "Warning!", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Present entries mean the click disables: they are removed and then checked again,
            // and entries still found afterward trigger the permissions warning.
            if (MinoTix.VerifyEntriesMinoTix())
            {
                MinoTix.RemoveEntriesMinoTix();
                if (MinoTix.VerifyEntriesMinoTix())
                {
                    MessageBox.Show("The MinoTix window and gauge entries were not removed from the panel.cfg file. This is most likely due to Windows write permission issues. Please disable User Account Control (UAC) fully and run this Config Manager as Admin. Please consult the MinoTix Support forum for additional assistance.", "Warning!", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            else
            {
                // The process scan only warns. Names are matched by substring, only the first hit
                // shows a message, and enabling goes on either way.
                foreach (Process process in Process.GetProcesses())
                {
                    if (process.ProcessName.IndexOf("ss2svc") >= 0 || process.ProcessName.IndexOf("ss2uilauncher") >= 0)
                    {
                        MessageBox.Show("Caution: Asus Sonic Studio has been detected. This software may render MinoTix's speech recognition system inop.\nPlease visit the MinoTix Support Forum for assistance.", "Warning!", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        break;
                    }
                }

                // Remove runs before Add even though the check found no entries; afterwards the
                // check must succeed, or the permissions warning is shown.
                MinoTix.RemoveEntriesMinoTix();
                MinoTix.AddEntriesMinoTix();
                if (!MinoTix.VerifyEntriesMinoTix())
                {
                    MessageBox.Show("The required MinoTix window and gauge entries were not added to the panel.cfg file. This is most likely due to Windows write permission issues. Please disable User Account Control (UAC) fully and run this Config Manager as Admin. Please consult the MinoTix Support forum for additional assistance.", "Warning!", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }

            // Re-reads both versions, so labels, colors and state fields match what is now on
            // disk.
            RefreshToggle();
        }

        /// <summary>
        /// Maps a toggle button to its state field by Name; any other button gets -1, which the
        /// animation treats as unknown.
        /// </summary>
        private int GetToggleState(Button button)
        {
            switch (button.Name)
            {
                case "btnToggleMinoTixP3Dv4":
                    return MinoTixV4Enabled;
                case "btnToggleMinoTixP3Dv5":
                    return MinoTixV5Enabled;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Animates from the label's current background to the color chosen by state: 1 takes
        /// enabledColor, 0 takes disabledColor, anything else takes unknownColor. It needs the
        /// label to carry a SolidColorBrush, which the template and SetToggleLabel supply.
        /// </summary>
        private void AnimateToggleLabel(Button button, string enabledColor, string disabledColor, string unknownColor)
        {
            Label label = (Label)button.Template.FindName("lblBtnContent", button);
            Storyboard storyboard = new Storyboard();
            int state = GetToggleState(button);

            string targetColor;
            if (state == 1)
            {
                targetColor = enabledColor;
            }
            else if (state == 0)
            {
                targetColor = disabledColor;
            }
            else
            {
                targetColor = unknownColor;
            }

            ColorAnimation animation = new ColorAnimation(((SolidColorBrush)label.Background).Color, (Color)ColorConverter.ConvertFromString(targetColor), new Duration(TimeSpan.FromSeconds(0.2)));

            if (label != null && animation != null)
            {
                Storyboard.SetTarget(animation, label);
                Storyboard.SetTargetProperty(animation, new PropertyPath("Background.Color"));
                storyboard.Children.Add(animation);
            }
            storyboard.Begin();
        }

        private void ToggleButton_MouseEnter(object sender, MouseEventArgs e)
        {
            // On hover each state shows the other state's color, so an enabled button turns the
            // disabled color, previewing what a click would do.
            AnimateToggleLabel((Button)sender, "#AADE2424", "#AA24DE2C", "#AADE2424");
        }

        private void ToggleButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving restores the colors SetToggleLabel used, and an unknown state falls back to
            // the template's translucent white.
            AnimateToggleLabel((Button)sender, "#AA24DE2C", "#AADE2424", "#7FFFFFFF");
        }

        /// <summary>
        /// The animations start from fixed colors, not the current ones, so an interrupted hover
        /// jumps to the start color before fading.
        /// </summary>
        private void AnimateButtonColors(Button button, string foregroundFrom, string foregroundTo, string backgroundFrom, string backgroundTo)
        {
            DependencyObject label = (DependencyObject)button.Template.FindName("lblBtnContent", button);
            Storyboard storyboard = new Storyboard();
            ColorAnimation foregroundAnimation = new ColorAnimation((Color)ColorConverter.ConvertFromString(foregroundFrom), (Color)ColorConverter.ConvertFromString(foregroundTo), new Duration(TimeSpan.FromSeconds(0.2)));
            ColorAnimation backgroundAnimation = new ColorAnimation((Color)ColorConverter.ConvertFromString(backgroundFrom), (Color)ColorConverter.ConvertFromString(backgroundTo), new Duration(TimeSpan.FromSeconds(0.2)));

            if (label != null)
            {
                Storyboard.SetTarget(foregroundAnimation, label);
                Storyboard.SetTargetProperty(foregroundAnimation, new PropertyPath("Foreground.Color"));
                storyboard.Children.Add(foregroundAnimation);
                Storyboard.SetTarget(backgroundAnimation, label);
                Storyboard.SetTargetProperty(backgroundAnimation, new PropertyPath("Background.Color"));
                storyboard.Children.Add(backgroundAnimation);
            }
            storyboard.Begin();
        }

        /// <summary>
        /// For the grid buttons on the main tab: text goes to white and the background darkens;
        /// MouseLeave runs the same change in reverse.
        /// </summary>
        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            AnimateButtonColors((Button)sender, "#FF093B79", "#FFFFFFFF", "#7FFFFFFF", "#BF295C9D");
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            AnimateButtonColors((Button)sender, "#FFFFFFFF", "#FF093B79", "#BF295C9D", "#7FFFFFFF");
        }

        private void AnimateButtonScale(Button button, double from, double to)
        {
            DependencyObject label = (DependencyObject)button.Template.FindName("lblBtnContent", button);
            Storyboard storyboard = new Storyboard();
            DoubleAnimation scaleX = new DoubleAnimation(from, to, new Duration(TimeSpan.FromSeconds(0.1)));
            DoubleAnimation scaleY = new DoubleAnimation(from, to, new Duration(TimeSpan.FromSeconds(0.1)));

            if (label != null)
            {
                Storyboard.SetTarget(scaleX, label);
                Storyboard.SetTarget(scaleY, label);
                // Index 0 addresses the ScaleTransform that the button template puts first in its
                // TransformGroup; reordering that group breaks this path.
                Storyboard.SetTargetProperty(scaleX, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)"));
                Storyboard.SetTargetProperty(scaleY, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)"));
                storyboard.Children.Add(scaleX);
                storyboard.Children.Add(scaleY);
            }
            storyboard.Begin();
        }

        private void TopButton_MouseEnter(object sender, MouseEventArgs e)
        {
            // Grows the button to 110% over 0.1 s around its center, set by RenderTransformOrigin
            // in the template; MouseLeave scales it back.
            AnimateButtonScale((Button)sender, 1, 1.1);
        }

        private void TopButton_MouseLeave(object sender, MouseEventArgs e)
        {
            AnimateButtonScale((Button)sender, 1.1, 1);
        }

        private void btnLogs_Click(object sender, RoutedEventArgs e)
        {
            // Both logs are read from the roaming application-data folder of the current user.
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            string logFile = appData + "\\MinoTix2010\\Versions\\CRJ\\CVR\\MinoTixCVR.log";
            if (File.Exists(logFile))
            {
                // The whole file is read into the box in one call; a missing file shows a
                // not-found line in its place.
                txtLog1.Text = File.ReadAllText(logFile);
            }
            else
            {
                txtLog1.Text = "File MinoTixCVR.log not found";
            }

            logFile = appData + "\\MinoTix2010\\Speech Engine Log\\MinoTixSpeechEngine.log";
            if (File.Exists(logFile))
            {
                txtLog2.Text = File.ReadAllText(logFile);
            }
            else
            {
                txtLog2.Text = "File MinoTixSpeechEngine.log not found";
            }

            // The log panel is declared after the tabs in the same grid, so it draws over them
            // until Close hides it.
            logPanel.Visibility = Visibility.Visible;
        }

        private void OpenURL(string target)
        {
            // With a URL string, Process.Start on .NET Framework opens it through the shell,
            // usually in the default browser.
            Process.Start(target);
        }

        private void btnOPSManual_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("http://www.support.minotix.example/help/manuals/#pageid=aerosoft_crj");
        }

        private void btnNewsletter_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("http://www.minotix.example/cart/pages/Newsletter.html");
        }

        private void btnSocial_Click(object sender, RoutedEventArgs e)
        {
            // Shares this INI path and its two keys with btnSaveSocial_Click, so the panel shows
            // the values that Save writes.
            string iniPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MinoTix2010\\General\\MinoTixGeneral.ini";
            if (File.Exists(iniPath))
            {
                Ini.IniFile generalIni = new Ini.IniFile(iniPath);
                txtFacebookID.Text = generalIni.IniReadValue("MinoTixData", "Reserved1");
                txtTwitterID.Text = generalIni.IniReadValue("MinoTixData", "Reserved2");
                // The social panel is shown only when the INI file exists; otherwise a message
                // appears and the panel stays hidden.
                socialPanel.Visibility = Visibility.Visible;
                return;
            }
            MessageBox.Show("Could not find MinoTix configuration file.");
        }

        private void btnUpdatePage_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("https://www.minotix.example/cart/pages/Aerosoft-CRJ.html");
        }

        private void btnSupportForum_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("https://www.avsim.com/forums/forum/883-minotix-aerosoft-crj-professional/");
        }

        private void btnMap_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other links, the map opens inside the window's Frame overlay rather than
            // an external browser.
            webFrame.Source = new Uri("http://tracker.minotix.example:8080/SimpleTracker/map.do", UriKind.Absolute);
            webPanel.Visibility = Visibility.Visible;
        }

        private void btnTwitter_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("https://twitter.com/MinoTix");
        }

        private void btnFacebook_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("https://www.facebook.com/minotix/");
        }

        private void btnWeb_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("https://www.minotix.example/");
        }

        private void btnCloseWeb_Click(object sender, RoutedEventArgs e)
        {
            // The Close buttons only hide their overlay; the content stays loaded and the next
            // open sets it again.
            webPanel.Visibility = Visibility.Hidden;
        }

        private void btnCloseLog_Click(object sender, RoutedEventArgs e)
        {
            logPanel.Visibility = Visibility.Hidden;
        }

        private void btnCloseSystemCheck_Click(object sender, RoutedEventArgs e)
        {
            systemCheckPanel.Visibility = Visibility.Hidden;
        }

        private void btnCloseSocial_Click(object sender, RoutedEventArgs e)
        {
            socialPanel.Visibility = Visibility.Hidden;
        }

        private void btnCloseAbout_Click(object sender, RoutedEventArgs e)
        {
            aboutPanel.Visibility = Visibility.Hidden;
        }

        private void btnReportPiracy_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("http://www.minotix.example/cart/pages/Report-Piracy.html");
        }

        /// <summary>
        /// Each toggle button fires this once its template is applied, so at startup the refresh
        /// runs once per button, and SetToggleLabel can now find the label.
        /// </summary>
        private void btnToggleMinoTix_Loaded(object sender, RoutedEventArgs e)
        {
            RefreshToggle();
        }

        private void btnAbout_Click(object sender, RoutedEventArgs e)
        {
            aboutPanel.Visibility = Visibility.Visible;
        }

        private void btnSocialStep1_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("http://social.minotix.example/");
        }

        private void btnSaveSocial_Click(object sender, RoutedEventArgs e)
        {
            string iniPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MinoTix2010\\General\\MinoTixGeneral.ini";
            if (File.Exists(iniPath))
            {
                Ini.IniFile generalIni = new Ini.IniFile(iniPath);
                // Writes back the two keys that btnSocial_Click reads; nothing is written when the
                // INI file is missing.
                generalIni.IniWriteValue("MinoTixData", "Reserved1", txtFacebookID.Text);
                generalIni.IniWriteValue("MinoTixData", "Reserved2", txtTwitterID.Text);

                DoubleAnimation fadeOut = new DoubleAnimation(1, 0, new Duration(TimeSpan.FromSeconds(2)));
                fadeOut.BeginTime = TimeSpan.FromSeconds(2);
                // Visibility and opacity are reset first so the saved notice shows on every save,
                // then it fades out over two seconds after a two-second hold.
                lblSocialSettingsSaved.Visibility = Visibility.Visible;
                lblSocialSettingsSaved.Opacity = 1;
                lblSocialSettingsSaved.BeginAnimation(UIElement.OpacityProperty, fadeOut);
                return;
            }
            MessageBox.Show("Could not find MinoTix configuration file.");
        }
    }
}
