/*
 * Drives a WPF licensing dialog that shows the current license state and lets the user activate
 * with a typed or pasted product key or with an offline license file. On load it either fills the
 * dialog at once from the static ActivationValidation state, or locks the buttons and polls once a
 * second until the ApplicationLoading setting clears. A regular activation closes the dialog
 * immediately, while trial and expired states show the machine fingerprint and pick a tab.
 * Activation calls OnlineLicenseValidation on a background thread and sends cursor, lock and
 * result handling back through the Dispatcher. The offline path decodes and checks a file, puts
 * its key in the textbox and reuses that same activation routine, passing the file's fingerprint
 * field.
 */
using DupInOut.Classes;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Application = System.Windows.Application;
using Clipboard = System.Windows.Clipboard;
using DataFormats = System.Windows.DataFormats;
using MessageBox = System.Windows.MessageBox;

namespace DupInOut.UI
{
    /// <summary>
    /// Interaction logic for LicensePrompt.xaml
    /// </summary>
    public partial class LicensePrompt : Window
    {
        public LicensePrompt()
        {
            // Field initializers run before this constructor body, so uiHelper already exists
            // here; InitializeComponent must come first because the named controls only exist
            // after it.
            InitializeComponent();

            // Optimize Window Size
            uiHelper.OptimizeWindowSize(this, true);
        }

        /// <summary>
        /// This instance is used only for calls; results such as isActivated, licenseType and
        /// activationError are read from static members of ActivationValidation.
        /// </summary>
        ActivationValidation activationValidation = new ActivationValidation();
        Base64 base64 = new Base64();
        ErrorLogging errorLogging = new ErrorLogging();
        Functions functions = new Functions();
        UIHelper uiHelper = new UIHelper();

        // Variables
        DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Stays null until UpdateLicenseText runs its trial or expired branch; while it is null or
        /// empty, the copy-to-clipboard handler does nothing.
        /// </summary>
        string modifiedMachineFingerprint = null;

        #region Window Controllers        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // While the application is still loading, the license state is not read yet, so the
            // buttons stay locked and the timer tick calls UpdateLicenseText later.
            if (Data.Settings.Settings.Default.ApplicationLoading)
            {
                // Select First Tab
                tcMain.SelectedIndex = 0;
                LockUI();

                // Check every second whether the application is done loading
                dispatcherTimer = new DispatcherTimer();
                dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                // A DispatcherTimer raises Tick on the UI thread, so the handler can touch
                // controls directly.
                dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
                dispatcherTimer.Start();
            }
            else
            {
                // Update Licensing Text
                UpdateLicenseText();
            }

        }
        private void btnBuy_Click(object sender, RoutedEventArgs e)
        {
            activationValidation.BuyLicenseOnline();
        }

        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog; false tells the caller
            // the prompt was dismissed.
            this.DialogResult = false;
        }

        private void btnDemoTrial_Click(object sender, RoutedEventArgs e)
        {
            // Closes with a true result only when activation has already succeeded; otherwise the
            // click has no effect.
            if (ActivationValidation.isActivated)
            {
                this.DialogResult = true;
            }
        }

        void ExitIfActivated()
        {
            if (ActivationValidation.isActivated)
            {
                DialogResult = true;
            }
        }

        void tbDialogTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }
        #endregion

        #region Functions

        private void btnActivate_Click(object sender, RoutedEventArgs e)
        {
            // This fixed key constant does not start activation; it reveals the offline option and
            // switches to the third tab (index 2).
            if (tbLicenseCode.Text == "00000000000000000")
            {
                DisplayOfflineActivationOptions();
                tcMain.SelectedIndex = 2;
                return;
            }

            StartActivation();
        }

        /// <summary>
        /// offlineLicenseData is passed straight through as the second argument of
        /// OnlineLicenseValidation, and isTrialKey only chooses which of the result branches below
        /// runs.
        /// </summary>
        private void StartActivation(string offlineLicenseData = "", bool isTrialKey = false)
        {
            try
            {
                // Dashes are removed and the text trimmed, then AddDashesToProductKey formats it
                // again, so keys typed with or without dashes reach validation in one form.
                string enteredKey = tbLicenseCode.Text.Replace("-", string.Empty).Trim();

                // Execute all other Processes
                new Thread(() =>
                {

                    // Background thread
                    Thread.CurrentThread.IsBackground = true;

                    // BeginInvoke queues the lock without waiting, then this thread blocks in the
                    // validation call while the UI stays responsive.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        this.LockUI(true);
                    }));

                    // Activate
                    activationValidation.OnlineLicenseValidation(functions.AddDashesToProductKey(enteredKey), offlineLicenseData);

                    // Mouse Cursor
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The four branches below cover every combination of isTrialKey and
                        // isActivated, so exactly one result action is queued after validation
                        // returns.
                        Mouse.OverrideCursor = null;
                        this.LockUI(false);
                    }));

                    // Activation Failed
                    if (!isTrialKey && !ActivationValidation.isActivated)
                    {
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            ShowInvalidKeyError();
                        }));

                    }
                    // Activation Succeeded
                    else if (!isTrialKey && ActivationValidation.isActivated)
                    {
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // The success message is modal inside the dispatcher callback, so
                            // ExitIfActivated closes the prompt only after the user dismisses it.
                            MsgBox_OKOnly msgBox = new MsgBox_OKOnly(Data.Settings.Dictionary.Default.ActivationSucceed_MsgCaption, Data.Settings.Dictionary.Default.ActivationSucceed_Msg, iconIndex: 0, button1Content: "%dictionary_default%") { Owner = this };
                            msgBox.ShowDialog();

                            // Automatically exit so user won't have to click close
                            ExitIfActivated();
                        }));

                    }
                    // Trial Key Failed
                    else if (isTrialKey && !ActivationValidation.isActivated)
                    {
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            ShowInvalidTrialKeyError();
                        }));

                    }
                    // Trial Key Succeed
                    else if (isTrialKey && ActivationValidation.isActivated)
                    {
                        // Register Trial
                        activationValidation.RegisterTrial();

                        // RegisterTrial has already run on the background thread before this close
                        // is queued.
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            ExitIfActivated();
                        }));
                    }

                }).Start();
            }
            catch (Exception ex)
            {
                // Only exceptions raised on the calling thread, such as reading the textbox or
                // starting the thread, reach this handler; exceptions inside the thread's lambda
                // are not caught by it.
                Mouse.OverrideCursor = null;
                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        void ShowInvalidKeyError()
        {
            // Display offline activation options for this activation error
            if (ActivationValidation.activationError.Equals("OLVx06", StringComparison.OrdinalIgnoreCase))
            {
                // Only the activation error code compared here, ignoring case, switches to the
                // offline tab before the failure message appears.
                DisplayOfflineActivationOptions();
                tcMain.SelectedIndex = 2;
            }

            // Display activation failure
            MsgBox_OKOnly msgBox = new MsgBox_OKOnly(Data.Settings.Dictionary.Default.ActivationFailed_MsgCaption, ActivationValidation.friendlyActivationError, iconIndex: 1, button1Content: "%dictionary_default%") { Owner = this };
            // The message text comes from friendlyActivationError, which the validation call sets.
            msgBox.ShowDialog();

            // Focus returns to the key box only after the modal message is closed.
            FocusInputControl();
        }

        void ShowInvalidTrialKeyError()
        {
            // Same flow as ShowInvalidKeyError, but with the trial caption and without the
            // offline-tab switch.
            MsgBox_OKOnly msgBox = new MsgBox_OKOnly(Data.Settings.Dictionary.Default.ActivationFailedTrialMode_MsgCaption, ActivationValidation.friendlyActivationError, iconIndex: 1, button1Content: "%dictionary_default%") { Owner = this };
            msgBox.ShowDialog();

            FocusInputControl();
        }

        void FocusInputControl()
        {
            uiHelper.FocusTextboxControl(tbLicenseCode);
        }
        private void tbCopyFromClipboard_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clear Textbox
            tbLicenseCode.Text = string.Empty;

            // Check Data From Clipboard
            string clipboardData = Clipboard.GetText().Trim();

            // Limit to the length of a Product Key
            if (clipboardData.Length > 17)
            {
                // The clipboard text is trimmed first, then cut to 17 characters; for example, a
                // 20-character copied string keeps its first 17. Setting Text fires TextChanged,
                // which re-checks the Activate button.
                tbLicenseCode.Text = clipboardData.Substring(0, 17);
            }
            else
            {
                tbLicenseCode.Text = clipboardData;
            }

            FocusInputControl();
        }
        private void tbCopyToClipboard_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Copies the fingerprint as displayed, with commas already replaced by colons.
            string copiedFingerprint = modifiedMachineFingerprint;
            if(string.IsNullOrEmpty(copiedFingerprint)){
                return;
            }

            Clipboard.SetDataObject(copiedFingerprint);
        }

        /// <summary>
        /// Runs every second until the loading flag turns false, so UpdateLicenseText is called
        /// from here once before the timer stops.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Update Licenc once the application is done loading
            if (Data.Settings.Settings.Default.ApplicationLoading == false)
            {
                // Update Licensing Text
                UpdateLicenseText();

                // Stop timer
                dispatcherTimer.Stop();
            }
        }


        /// <summary>
        /// LockUI(false) enables Activate unconditionally, so the key-length check must run after
        /// it to disable the button again for a short key.
        /// </summary>
        void UpdateLicenseText()
        {
            // Unlock UI
            LockUI(false);
            DisableActivateBtnIfEmptyKey();

            // Regular User
            if (ActivationValidation.isActivated && ActivationValidation.licenseType == Enums.LicenseType.Regular)
            {
                tbDialogHeader.Text = Data.Settings.Dictionary.Default.LicensePromptRetrieving_DlgCaption;


                // The #x1 placeholder in the status text is replaced by the dashed activated key,
                // and the message is shown before DialogResult closes the prompt.
                uiHelper.ShowMessageBox_OKOnly(this, Data.Settings.Dictionary.Default.LicStatusActivated.Replace("#x1", functions.AddDashesToProductKey(ActivationValidation.activatedKey)), Data.Settings.Dictionary.Default.LicensePromptRetrieving_DlgCaption);

                // Close Dialog
                DialogResult = true;

                return;
            }
            // Trial - Allow it to continue
            else if (ActivationValidation.isActivated && ActivationValidation.licenseType == Enums.LicenseType.Trial)
            {
                tbDialogHeader.Text = Data.Settings.Dictionary.Default.LicensePrompt_DlgCaption;
                // For example, with 5 remaining days and a TrialLimit of 14, #x1 becomes 5 and #x2
                // becomes 14 in the heading.
                tbHeader.Text = Data.Settings.Dictionary.Default.TrialLimitHeading_Label.Replace("#x1", ActivationValidation.trialRemainingDays.ToString()).Replace("#x2", Data.Credentials.Definitions.TrialLimit.ToString());
                tbDescription.Text = Data.Settings.Dictionary.Default.TrialLimit_Label.Replace("#x1", ActivationValidation.trialExpiryDate.ToString(Data.Credentials.Definitions.DateTimeCulture));

                btnDemoTrial.IsEnabled = true;
                // Commas in the fingerprint become colons; the field keeps this form for the
                // clipboard button.
                modifiedMachineFingerprint = ActivationValidation.thisMachineFingerprint.Replace(",", ":");
                tbMachineFingerprint.Text = modifiedMachineFingerprint;

                // Display Optional Activation Options
                if (Data.Settings.Settings.Default.OfflineActivationOptionVisible)
                {
                    DisplayOfflineActivationOptions();
                }

                // Index 1 is the tab this branch and the expired branch both select.
                tcMain.SelectedIndex = 1;

                return;
            }
            // Trial Expired
            else
            {
                // This branch also runs whenever isActivated is false, whatever licenseType holds.
                tbDialogHeader.Text = Data.Settings.Dictionary.Default.LicensePrompt_DlgCaption;
                tbHeader.Text = Data.Settings.Dictionary.Default.TrialExpiredHeading_Label;
                tbDescription.Text = Data.Settings.Dictionary.Default.TrialExpired_Label.Replace("#x2", Data.Credentials.Definitions.TrialLimit.ToString());

                modifiedMachineFingerprint = ActivationValidation.thisMachineFingerprint.Replace(",", ":");
                tbMachineFingerprint.Text = modifiedMachineFingerprint;

                this.btnDemoTrial.IsEnabled = false;

                // Display Optional Activation Options
                if (Data.Settings.Settings.Default.OfflineActivationOptionVisible)
                {
                    DisplayOfflineActivationOptions();
                }

                tcMain.SelectedIndex = 1;
            }
        }

        private void tbAnotherMethod_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            tcMain.SelectedIndex = 2;
        }

        private void tbAnotherMethod2_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            tcMain.SelectedIndex = 1;
        }


        /// <summary>
        /// Calling LockUI() with no argument locks; every listed button gets the opposite of
        /// doLock, including Activate, whatever key is entered.
        /// </summary>
        void LockUI(bool doLock = true)
        {
            // Lock and Unlock
            btnActivate.IsEnabled = !doLock;
            btnBrowseOfflineLicFile.IsEnabled = !doLock;
            btnBuy.IsEnabled = !doLock;
            btnCancel.IsEnabled = !doLock;
            btnClose.IsEnabled = !doLock;
            btnDemoTrial.IsEnabled = !doLock;
            btnOfflineActivate.IsEnabled = !doLock;
        }

        private void btnBrowseOfflineLicFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Configure open file dialog box
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Title = Data.Settings.Dictionary.Default.OpenOfflineLicDataFile_DlgCaption;
                // The filter is label|pattern pairs: the first entry limits the list to .dat
                // files, the second shows all files.
                dlg.InitialDirectory = Data.Credentials.Definitions.DocumentsFolderPath;
                dlg.Filter = Data.Settings.Dictionary.Default.DAT_Short_Dropdown + "|*.dat|" + Data.Settings.Dictionary.Default.AllFiles_Dropdown + "|*.*";

                // Show open file dialog box
                bool? result = dlg.ShowDialog();

                // Process open file dialog box results
                if (result != false)
                {
                    // Open document
                    string filename = dlg.FileName;
                    // Only a cancelled dialog (false) leaves the path box unchanged.
                    tbOfflineLicFilePath.Text = filename;
                }

            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        private void btnOfflineActivate_Click(object sender, RoutedEventArgs e)
        {
            string offlineLicFile = tbOfflineLicFilePath.Text;
            // The path is read from the textbox, so a typed path is used as well as one picked by
            // the browse dialog.
            this.OfflineActivate(offlineLicFile);
        }

        void DisplayOfflineActivationOptions()
        {
            tbAnotherMethod.Visibility = Visibility.Visible;
            // Setting this flag makes later trial or expired runs of UpdateLicenseText show the
            // offline option as well.
            Data.Settings.Settings.Default.OfflineActivationOptionVisible = true;
        }

        void OfflineActivate(string offlineLicFile, bool isTrialKey = false)
        {
            try
            {
                // Invalid File
                if (string.IsNullOrEmpty(offlineLicFile) || !File.Exists(offlineLicFile))
                {
                    // An empty path or a missing file returns without any message.
                    return;
                }

                // Validate Header
                string rawLicenseData = base64.Decode(File.ReadAllText(offlineLicFile));
                // The decoded text is split on commas into header, product key, fingerprint and
                // expiry; a file with too few fields throws on indexing and ends in the
                // corrupted-file message.
                string header = rawLicenseData.Split(',')[0];
                if (!header.Equals("DIO_OFFLIC=1.1.3.3", StringComparison.OrdinalIgnoreCase))
                {
                    throw new Exception();
                }

                // Get License Values
                string productKey = rawLicenseData.Split(',')[1];
                // The fingerprint field becomes the offlineLicenseData argument of
                // StartActivation.
                string machineFingerPrint = rawLicenseData.Split(',')[2];
                string licenseExpirationDate = rawLicenseData.Split(',')[3];

                // Validate Expiry Date
                if (functions.IsValidDate(licenseExpirationDate, Data.Credentials.Definitions.DateTimeCulture))
                {
                    // The expiry is compared only when IsValidDate accepts it in the configured
                    // culture.
                    DateTime convertedLicenseExpirationDate = Convert.ToDateTime(licenseExpirationDate, Data.Credentials.Definitions.DateTimeCulture);

                    // A current time later than the expiry throws, and the catch below reports the
                    // file as corrupted.
                    DateTime todayUtc = Convert.ToDateTime(DateTime.Now, Data.Credentials.Definitions.DateTimeCulture);

                    if (todayUtc > convertedLicenseExpirationDate)
                    {
                        throw new Exception();
                    }
                }

                // Set License Key
                tbLicenseCode.Text = productKey;

                // Start Activation
                this.StartActivation(machineFingerPrint, isTrialKey);
            }
            catch (Exception ex)
            {
                // Every failure in this method, whether a bad header, missing fields or an expired
                // date, shows the same corrupted-file message and is then logged.
                MsgBox_OKOnly msgBox = new MsgBox_OKOnly(Data.Settings.Dictionary.Default.ActivationFailed_MsgCaption, Data.Settings.Dictionary.Default.OfflineLicFileCorrupted_Error, iconIndex: 1, button1Content: "%dictionary_default%") { Owner = this };
                msgBox.ShowDialog();

                // Log exception
                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        private void tbLicenseCode_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            DisableActivateBtnIfEmptyKey();
        }

        void DisableActivateBtnIfEmptyKey()
        {
            // Activate is enabled only at 15 or more characters; for example, 14 characters keep
            // it disabled and 15 enable it.
            if (string.IsNullOrEmpty(tbLicenseCode.Text) || tbLicenseCode.Text.Length < 15)
            {
                btnActivate.IsEnabled = false;
            }
            else
            {
                btnActivate.IsEnabled = true;
            }
        }
        #endregion
    }
}
