/*
 * This dialog shows the changelog and, on confirmation, downloads an installer and runs it. OK
 * disables the controls, applies the skip-reminder choice, and starts an asynchronous download
 * whose completion handler saves settings and verifies the file's signature. On success the
 * handler launches the installer silently and shuts the application down. On any failure, both the
 * synchronous path and the completion handler restore the prompt UI. Cancel and Close both go
 * through DeclineUpdate.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Net;
using System.Reflection;
using System.Windows.Input;
using System.Diagnostics;
using DupInOut.Data.Credentials;
using DupInOut.Classes;
using DupInOut.Data.Settings;

namespace DupInOut.UI
{
    public partial class Updater : Window
    {
        private ErrorLogging errorLogging = new ErrorLogging();
        private UIHelper uiHelper = new UIHelper();
        private UpdateChecker updateChecker = new UpdateChecker();
        /// <summary>
        /// This caches the interval read at load. Every later check against 15 uses this copy, even
        /// after SkipUpdateReminder raises the stored setting.
        /// </summary>
        private int updatechkInterval;

        public Updater()
        {
            this.InitializeComponent();
            this.uiHelper.OptimizeWindowSize(this, true);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.tbFeatures.Text = UpdateChecker.changelog;
            this.updatechkInterval = Settings.Default.UpdateCheckupInterval;

            // The skip option is offered only while the interval is below 15, and the rollback
            // paths repeat this same test.
            if (this.updatechkInterval < 15)
            { this.chkSkipUpdateReminder.Visibility = Visibility.Visible; }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DeclineUpdate();
        }

        private void btnClose_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DeclineUpdate();
        }

        /// <summary>
        /// Cancel and Close both still honour the skip checkbox before the dialog closes with
        /// false.
        /// </summary>
        private void DeclineUpdate()
        {
            this.SkipUpdateReminder();
            this.DialogResult = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // For an activated key that contains both "give" and "away" in any letter case,
                // the user must confirm the update in an extra warning box before it proceeds.
                if (ActivationValidation.isActivated == true)
                {
                    if (ActivationValidation.activatedKey.IndexOf("give", StringComparison.OrdinalIgnoreCase) >= 0
                    && ActivationValidation.activatedKey.IndexOf("away", StringComparison.OrdinalIgnoreCase) >= 0)
                    { var rst = new MsgBox_OKCancel(Dictionary.Default.Warning_MsgCaption, Dictionary.Default.GiveawayUpdateWarn_Msg,
                            0, Dictionary.Default.Yes_Button, Dictionary.Default.No_Button, "%no_checkbox%", false) { Owner = this }.ShowDialog();
                        // A false result from the box declines the whole update, just as Cancel
                        // does.
                        if (rst == false) { this.DeclineUpdate(); return; }
                    }
                }
                
                //---- Update UI ----
                this.btnOK.IsEnabled = false;
                this.btnCancel.IsEnabled = false;
                this.tbFeatures.Visibility = Visibility.Hidden;
                this.chkSkipUpdateReminder.Visibility = Visibility.Hidden;
                this.tbUpdatePrompt.Text = Dictionary.Default.UpdateInstallStatus_Label;
                // The skip choice is applied before the download starts, so it is kept even if the
                // download later fails. It is saved in the completion handler.
                this.SkipUpdateReminder();
                Uri updateUri = new Uri(UpdateChecker.updateSourceLink);

                // When this setting is on, TLS 1.2 is forced for the process-wide
                // ServicePointManager before the request is made.
                if (Settings.Default.AutoResolveSSLTLSSecureChannelErrors == true)
                {
                    ServicePointManager.Expect100Continue = true;
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                }
                using (var webClient = new WebClient())
                {
                    // This returns at once, and completion arrives later through
                    // webClient_DownloadFileCompleted, which finishes the flow.
                    webClient.DownloadFileAsync(updateUri, Definitions.UpdateDownloadTarget_FullPath);
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(webClient_DownloadFileCompleted);
                }
            }
            catch (Exception ex)
            { this.errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
              // Only synchronous failures reach this block, for example a bad update link in the
              // Uri constructor. Download errors are reported by the completion handler instead.
              this.uiHelper.ShowErrorMessage(this, Dictionary.Default.UpdateFailed_Msg.Replace("#x1", ex.Message), "%default%");
            //---- Roll back UI ----
              this.btnOK.IsEnabled = true;
              this.btnCancel.IsEnabled = true;
              this.tbFeatures.Visibility = Visibility.Visible;
              if (this.updatechkInterval < 15) { this.chkSkipUpdateReminder.Visibility = Visibility.Visible; }
              this.tbUpdatePrompt.Text = Dictionary.Default.UpdatePrompt_Label;
            }
        }

        private void SkipUpdateReminder()
        {
            // The interval is only ever raised here, to 15, and only when it was below 15 and the
            // box is ticked.
            if (this.updatechkInterval < 15) // < 2 weeks
            { if (this.chkSkipUpdateReminder.IsChecked == true) { Settings.Default.UpdateCheckupInterval = 15; } } // 2 weeks
        }

        private void tbDialogTitle_MouseDown(object sender, MouseButtonEventArgs e)
        { if (e.ChangedButton == MouseButton.Left) { this.DragMove(); } }

        private void webClient_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Settings are saved on every completion, whether it succeeded or failed, which
            // persists any change made by SkipUpdateReminder.
            Settings.Default.Save(); // (Save user settings)

            Exception error = e.Error;
            if (error == null)
            {
                // The downloaded installer runs only if its Authenticode signature holds
                try { Functions.VerifyFileSignature(Definitions.UpdateDownloadTarget_FullPath); }
                catch (Exception ex)
                { this.errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
                  // A failed signature check is folded into the same error variable, so it takes
                  // the same rollback path as a failed download.
                  error = ex; }
            }
            // The rollback re-enables the buttons and restores the changelog and prompt text so
            // the user can retry or cancel.
            if (error != null)
            { this.uiHelper.ShowErrorMessage(this, Dictionary.Default.UpdateFailed_Msg.Replace("#x1", error.Message), Dictionary.Default.UpdateFailed_MsgCaption);
            //---- Roll back UI ----
              this.btnOK.IsEnabled = true;
              this.btnCancel.IsEnabled = true;
              this.tbFeatures.Visibility = Visibility.Visible;
              if (this.updatechkInterval < 15) { this.chkSkipUpdateReminder.Visibility = Visibility.Visible; }
              this.tbUpdatePrompt.Text = Dictionary.Default.UpdatePrompt_Label;
              return; }
            // Process.Start does not wait for the installer, so the application exits immediately
            // after launching it with the " /SILENT" argument.
            Process.Start(Definitions.UpdateDownloadTarget_FullPath, " /SILENT");
            Application.Current.Shutdown();
        }
    }
}
