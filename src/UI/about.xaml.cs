/*
 * Fills and drives the About window: on load it writes the version, description, last update check
 * and license status into the XAML text blocks. It shows the license state at once, or, while the
 * application is still loading, polls once a second until loading ends. Most link handlers close
 * the window first, then hand a page address or file path to the shell and log any exception. The
 * update check runs on a background thread and sends every UI change back through the Dispatcher.
 * License state comes from static fields on ActivationValidation, and the Settings alias points at
 * DupInOut.Data.Settings, not at the Properties settings class.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DupInOut.Classes;
using DupInOut.Data.Credentials;
using DupInOut.Data.Settings;
using Microsoft.Win32;
using Settings = DupInOut.Data.Settings;

namespace DupInOut.UI
{
    #region --- CLASS ---
    public partial class About : Window
    {
        /// <summary>
        /// Each window gets its own helper instances; the license status itself is read from static
        /// members of ActivationValidation, not from this instance.
        /// </summary>
        ActivationValidation activationValidation = new ActivationValidation();
        ErrorLogging errorLogging = new ErrorLogging();
        Functions functions = new Functions();
        UIHelper uiHelper = new UIHelper();
        UpdateChecker updateChecker = new UpdateChecker();
        /// <summary>
        /// Created only when the window opens while the application is still loading; otherwise it
        /// stays null and is never touched.
        /// </summary>
        private DispatcherTimer dispatcherTimer;

        // --- CONSTRUCTOR ---
        public About()
        {
            InitializeComponent();

            // Runs after InitializeComponent so that the named elements from the XAML already
            // exist when the window is sized.
            uiHelper.OptimizeWindowSize(this, true);
        }
        #endregion
        #region --- EVENT HANDLERS ---
        /// <summary>
        /// Fills the static texts, then decides how the license row is shown: while
        /// ApplicationLoading is true it shows a retrieving message and starts the polling timer,
        /// and otherwise it fills the license row at once.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // About Window Specific Code
            tbCopyright.Text = "© Copyright Syrodex M. All rights reserved." + Environment.NewLine + Environment.NewLine + "This computer program is protected by copyright law and is a duly registered copyrighted work. Unauthorized reproduction or distribution of the Software, or any portion of it, is strongly prohibited.";
            lblCredits.Text = "Legal Disclaimer: Third-party libraries";
            tbScrollingText.Text = " " + Environment.NewLine + Environment.NewLine + " " + Environment.NewLine + " " + Environment.NewLine;

            // Localized labels carry "#x1" style placeholders that are swapped for live values
            // with plain string Replace.
            tbVersionInfo.Text = Dictionary.Default.VersionInfo_Label.Replace("#x1", Definitions.AppVersionReadable);
            tbProgramDesc.Text = Dictionary.Default.ProgramDesc_Label;
            // The timestamp is formatted with Definitions.DateTimeCulture, so it looks the same
            // whatever the user's regional settings are.
            tbUpdateHistory.Text = Dictionary.Default.LastUpdateChecked_Label.Replace("#x1", Settings.Settings.Default.LastUpdateChecked.ToString(Definitions.DateTimeCulture));

            if (Settings.Settings.Default.ApplicationLoading == true)
            {
                Settings.Settings.Default.AboutDlg_BuyKeyRowID = 28;
                tbLicenseStatus.Text = Dictionary.Default.LicStatusRetrieving;
                // Both license links stay hidden until UpdateLicenseText decides which one
                // applies, so neither can be clicked while the status is unknown.
                lblBuyLicKey.Visibility = Visibility.Hidden;
                lblExportLicKey.Visibility = Visibility.Hidden;

                // A DispatcherTimer ticks on the UI thread, so the tick handler can change the
                // text blocks directly.
                dispatcherTimer = new DispatcherTimer();
                dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
                dispatcherTimer.Start();
            }
            else
                UpdateLicenseText();
        }
        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }
        private void lblCheckForUpdates_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Runs the update check off the UI thread so the window stays responsive; every UI
                // change inside goes through Dispatcher.BeginInvoke.
                Thread thread = new Thread(delegate ()
                {
                    // A background thread does not keep the process alive if the application exits
                    // during the check.
                    Thread.CurrentThread.IsBackground = true;

                    this.Dispatcher.BeginInvoke(new Action(() => Mouse.OverrideCursor = Cursors.Wait), null);

                    // Each branch clears the wait cursor before opening its dialog, so the cursor
                    // does not stay as an hourglass while a modal window is up.
                    if (updateChecker.CheckForUpdates(true) == true)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Mouse.OverrideCursor = null;

                            // A window closed while the check ran can no longer own a dialog
                            Updater Updater = new Updater { Owner = IsVisible ? this : Application.Current.MainWindow };
                            Updater.ShowDialog();
                        }), null);
                    }
                    else
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Mouse.OverrideCursor = null;

                            MsgBox_OKOnly msgBox_OKOnly = new MsgBox_OKOnly(Dictionary.Default.UpdatesNotAvailable_MsgCaption, Dictionary.Default.UpdatesNotAvailable_Msg, 0, "%dictionary_default%", false, "%no_checkbox%", false) { Owner = IsVisible ? this : Application.Current.MainWindow };
                            msgBox_OKOnly.ShowDialog();
                        }), null);
                    }

                    // Rereads LastUpdateChecked after the check, so the label shows any value
                    // stored while the check ran.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        tbUpdateHistory.Text = Dictionary.Default.LastUpdateChecked_Label.Replace("#x1", Settings.Settings.Default.LastUpdateChecked.ToString(Definitions.DateTimeCulture));
                    }), null);
                });
                thread.Start();
            }
            catch (Exception ex)
            {
                // Clears the wait cursor so a failure to start the thread does not leave the
                // hourglass showing.
                Mouse.OverrideCursor = null;
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }
        private void lblTranslate_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The window closes before the link is opened; if Process.Start then throws, the
                // error is only logged and the window stays closed.
                Close();
                Process.Start(Definitions.DwnldLangPacksPageLink);
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }
        private void lblBuyLicKey_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Close();
                activationValidation.BuyLicenseOnline();
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }
        private void lblChangelog_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Close();
                Process.Start(Definitions.ChangelogPageLink);
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }
        private void lblFeedback_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Close();
                Process.Start(Definitions.FeedbackPageLink);
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }
        private void lblLogFile_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // When the log folder does not exist, the click does nothing and the window stays
                // open.
                if (System.IO.Directory.Exists(Definitions.LogFilePath) == false) return;

                Close();
                Process.Start(Definitions.LogFilePath);
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }
        private void lblHelp_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Close();
                Process.Start(Definitions.HelpTutorialsPageLink);
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }
        private void lblSupport_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Close();
                Process.Start(Definitions.SupportLink);
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }
        private void lblCredits_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Close();
                Process.Start(System.IO.Path.Combine(AppContext.BaseDirectory, "LEGAL_DISCLAIMER.txt"));
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }
        private void lblExportLicKey_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Offers LicenseInfo.txt in the Documents folder; cancelling the dialog returns
                // without writing anything.
                var saveFileDialog = new SaveFileDialog();
                saveFileDialog.Title = Dictionary.Default.ExportLicKey_DlgCaption;
                saveFileDialog.InitialDirectory = Definitions.DocumentsFolderPath;
                saveFileDialog.Filter = Dictionary.Default.TXT_Full_Dropdown + "|*.txt|" + Dictionary.Default.AllFiles_Dropdown + "|*.*";
                saveFileDialog.FileName = "LicenseInfo.txt";
                if (saveFileDialog.ShowDialog() == false) return;

                // The StreamWriter constructor creates the chosen file or overwrites it, and the
                // using block disposes it even if a write fails.
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(saveFileDialog.FileName))
                {
                    writer.WriteLine(@"DupInOut Duplicate Finder");
                    writer.WriteLine(@"Version: " + Definitions.AppVersionReadable);
                    writer.WriteLine(string.Empty);

                    // Writes the activated key in the same dashed form the status label shows.
                    writer.WriteLine(@"License Key: " + functions.AddDashesToProductKey(ActivationValidation.activatedKey));
                    writer.Close();
                }               
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Polls once a second and does nothing until loading ends; the first tick after that
            // fills the license row and stops the timer, so it runs only once.
            if (Settings.Settings.Default.ApplicationLoading == false)
            {
                UpdateLicenseText();
                dispatcherTimer.Stop();
            }
        }
        #endregion
        #region --- FUNCTIONS ---
        /// <summary>
        /// Sets the license text, the two link visibilities and AboutDlg_BuyKeyRowID from the
        /// static activation state; every branch sets all four, so calling it again leaves no
        /// earlier state behind.
        /// </summary>
        private void UpdateLicenseText()
        {
            // An activated regular license shows its dashed key and offers export instead of
            // purchase.
            if (ActivationValidation.isActivated == true && ActivationValidation.licenseType == Enums.LicenseType.Regular)
            {
                Settings.Settings.Default.AboutDlg_BuyKeyRowID = 28;
                tbLicenseStatus.Text = Dictionary.Default.LicStatusActivated.Replace("#x1", functions.AddDashesToProductKey(ActivationValidation.activatedKey));
                lblBuyLicKey.Visibility = Visibility.Hidden;
                lblExportLicKey.Visibility = Visibility.Visible;
            }
            else if (ActivationValidation.isActivated == true && ActivationValidation.licenseType == Enums.LicenseType.Trial)
            {
                Settings.Settings.Default.AboutDlg_BuyKeyRowID = 28;
                // Trial text fills "#x1" with the remaining days and "#x2" with the trial limit,
                // for example 5 and 30 give five days left out of thirty.
                tbLicenseStatus.Text = Dictionary.Default.LicStatusTrial_Label.Replace("#x1", ActivationValidation.trialRemainingDays.ToString()).Replace("#x2", Definitions.TrialLimit.ToString());
                lblExportLicKey.Visibility = Visibility.Hidden;
                lblBuyLicKey.Visibility = Visibility.Visible;
            }
            else // If application not activated at all, then this will show:
            {
                // Reached when the product is not activated, and also when it is activated with a
                // license type other than Regular or Trial.
                Settings.Settings.Default.AboutDlg_BuyKeyRowID = 22;
                tbLicenseStatus.Text = Dictionary.Default.LicStatusNoLicFound;
                lblExportLicKey.Visibility = Visibility.Hidden;
                lblBuyLicKey.Visibility = Visibility.Visible;
            }
        }
        #endregion
    }
}
