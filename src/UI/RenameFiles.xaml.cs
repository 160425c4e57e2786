/*
 * Modal dialog asking for text to add to file names and whether it goes before or after the name.
 * Window_Loaded fills the combo box from the saved recent list and checks the prefix button. That
 * button's handler swaps in the default prefix, sets the pattern and refreshes the preview line.
 * Typing or switching buttons updates the preview. OK rejects empty text and unsupported file-name
 * characters, saves the text to the recent list, and the caller then reads Pattern and RenameText.
 */
using DupInOut.Classes;
using DupInOut.Data.Constants;
using DupInOut.Data.Credentials;
using DupInOut.Data.Settings;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DupInOut.UI
{
    public partial class RenameFiles : Window
    {
        /// <summary>
        /// Set only by the radio-button Checked handlers; Window_Loaded checks the prefix button,
        /// so this holds Prefix before OK can be pressed.
        /// </summary>
        private Enums.RenamePattern renamePattern;
        ErrorLogging errorLogging = new ErrorLogging();
        Functions functions = new Functions();
        UIHelper uiHelper = new UIHelper();
        List<string> RenameFile_MRU = new List<string>();

        public RenameFiles()
        {
            InitializeComponent();
            uiHelper.OptimizeWindowSize(this, true);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            uiHelper.LoadComboBoxMRUFromSettings(RenameFile_MRU, "RenameFile_MRU");
            uiHelper.LoadComboBoxMRU(RenameFile_MRU, cbRenameText, "");
            // Checking this runs rbPrefix_Checked, which replaces any text shown from the recent
            // list with the DefaultPrefix setting.
            rbPrefix.IsChecked = true;
            FocusInputControl();
        }

        public Enums.RenamePattern Pattern { get { return renamePattern; } }
        public string RenameText { get { return cbRenameText.Text; } }

        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            DialogResult = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (CheckForValidInput() == false)
                return;
            // Runs after the empty check; the error message lists the unsupported characters,
            // comma-joined, in place of #x1.
            if (functions.UnsupportedCharsFoundInFileName(cbRenameText.Text))
            {
                uiHelper.ShowErrorMessage(this, Dictionary.Default.Rename_SanitizeFileName_Msg.Replace("#x1", string.Join(",", Definitions.unsupportedFileNameChars)), Dictionary.Default.Error_MsgCaption);
                return;
            }

            // Saved only once both checks have passed.
            uiHelper.SaveComboBoxMRU(RenameFile_MRU, cbRenameText);
            uiHelper.SaveComboBoxMRUToSettings(RenameFile_MRU, "RenameFile_MRU");

            DialogResult = true;
        }

        private bool CheckForValidInput()
        {
            if (string.IsNullOrEmpty(cbRenameText.Text))
            {
                new MsgBox_OKOnly(Dictionary.Default.Error_MsgCaption, Dictionary.Default.InvalidRenameText_Error, MessageBoxIconList.Error) { Owner = this }.ShowDialog();
                FocusInputControl();
                return false;
            }

            return true;
        }

        private void FocusInputControl()
        {
            cbRenameText.Focus();
        }

        private void rbPostfix_Checked(object sender, RoutedEventArgs e)
        {
            // The null check covers the handler firing while InitializeComponent is still building
            // the window, before the other button's field is assigned.
            if (rbPrefix != null)
                rbPrefix.IsChecked = false;

            // Assigning the text also raises TextChanged, so the preview is refreshed there as
            // well.
            cbRenameText.Text = Settings.Default.DefaultPostfix;
            UpdateDemo();
            renamePattern = Enums.RenamePattern.Postfix;
        }

        private void rbPrefix_Checked(object sender, RoutedEventArgs e)
        {
            if (rbPostfix != null)
                rbPostfix.IsChecked = false;

            cbRenameText.Text = Settings.Default.DefaultPrefix;
            UpdateDemo();
            renamePattern = Enums.RenamePattern.Prefix;
        }

        private void tbDialogTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        private void cbRenameText_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateDemo();
        }

        private void UpdateDemo()
        {
            try
            {
                // TextChanged and Checked can fire during InitializeComponent before these fields
                // are assigned, so the preview waits until all of them exist.
                if (tbDemo == null || rbPrefix == null || rbPostfix == null || cbRenameText == null)
                    return;

                // Example: prefix text old_ gives old_filename.txt in the preview, and postfix
                // text _v2 gives filename_v2.txt. With neither button checked, the preview is left
                // as it was.
                if (rbPrefix.IsChecked.GetValueOrDefault())
                {
                    tbDemo.Text = Dictionary.Default.Demo_Label.Replace("#x1", cbRenameText.Text + "filename.txt");
                }
                else if (rbPostfix.IsChecked.GetValueOrDefault())
                {
                    tbDemo.Text = Dictionary.Default.Demo_Label.Replace("#x1", "filename" + cbRenameText.Text + ".txt");
                }
            }
            catch (Exception ex)
            {
                // Preview failures are only logged; no message box is shown.
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodInfo.GetCurrentMethod().Name.ToString());
            }
        }
    }
}
