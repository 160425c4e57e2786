/*
 * Modal dialog that collects a target folder, an overwrite flag and which files to use (selected
 * or checked), exposing them through public members that the caller reads after DialogResult
 * becomes true. The constructor sets the initial selection and overwrite state and stores the
 * default folder, which Window_Loaded writes into the combo box after loading the
 * most-recently-used list from settings. OK first checks that the folder text is not empty, and
 * only then saves the list back to settings and closes with true, while Close just closes with
 * false.
 */
using DupInOut.Classes;
using static DupInOut.Classes.Enums;
using DupInOut.Data.Constants;
using DupInOut.Data.Credentials;
using DupInOut.Data.Settings;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace DupInOut.UI
{
    /// <summary>
    /// Interaction logic for CopyToFolder_FolderCompare.xaml
    /// </summary>
    public partial class CopyToFolder_FolderCompare : Window
    {
        /// <summary>
        /// Public field the caller reads after the dialog closes; ChangeSelectionType keeps it in
        /// step with the two toggle buttons.
        /// </summary>
        public SelectionType selectionType;

        public string TargetDirectory
        {
            get { return cbTargetDirectory.Text; }
        }

        public bool OverwriteFiles
        {
            // IsChecked is a nullable bool, so an indeterminate (null) state counts as false.
            get { return cbOverwriteFiles.IsChecked == true; }
        }

        private ErrorLogging errorLogging = new ErrorLogging();
        private Functions functions = new Functions();
        private UIHelper uiHelper = new UIHelper();

        private string directory;

        /// <summary>
        /// Shared by Window_Loaded, which fills it from the settings key, and btnOK_Click, which
        /// saves it back under the same key.
        /// </summary>
        private List<string> CopyToFolderTarget_MRU = new List<string>();

        public CopyToFolder_FolderCompare(SelectionType filesSelectionType, string defaultDirectory, bool overwriteRule)
        {
            InitializeComponent();

            uiHelper.OptimizeWindowSize(this, true);

            // Any value other than SelectedFiles, including CheckedFiles, maps to index 1.
            if (filesSelectionType == SelectionType.SelectedFiles)
            {
                ChangeSelectionType(0);
            }
            else
            {
                ChangeSelectionType(1);
            }

            // Only stored here; it reaches the combo box in Window_Loaded, once the controls and
            // MRU items are in place.
            this.directory      = defaultDirectory;

            cbOverwriteFiles.IsChecked = overwriteRule;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            uiHelper.LoadComboBoxMRUFromSettings(CopyToFolderTarget_MRU, "CopyToFolderFolderCompareDlgTarget_MRU");

            uiHelper.LoadComboBoxMRU(CopyToFolderTarget_MRU, cbTargetDirectory, "");

            // Assigned after the MRU load, so the last value written to the box is the caller's
            // default folder.
            cbTargetDirectory.Text    = this.directory;

            FocusInputControl();
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The array returned by the folder browser is joined into one string; an empty
                // result leaves the current text unchanged.
                string result = functions.ConvertStringArrayToString(uiHelper.InitiateFolderBrowserDialog(Dictionary.Default.FolderBrowser_DlgCaption, Definitions.DocumentsFolderPath, false, true));

                if (string.IsNullOrEmpty(result))
                {
                    return;
                }

                cbTargetDirectory.Text = result;
            }
            catch (Exception ex)
            {
                MsgBox_OKOnly msgBox = new MsgBox_OKOnly(
                Dictionary.Default.Error_MsgCaption, Dictionary.Default.BrowseFolder_Error,
                MessageBoxIconList.Error,
                "%dictionary_default%", false, "%no_checkbox%", false) { Owner = this };
                msgBox.ShowDialog();

                // The log entry names this class and the Browse handler as its source.
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it, and false tells
            // the caller to ignore the inputs.
            DialogResult = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The MRU list is saved only when the folder text passes validation, so a rejected OK
            // changes no settings.
            if (!CheckForValidInput()) { return; }

            uiHelper.SaveComboBoxMRU(CopyToFolderTarget_MRU, cbTargetDirectory);

            uiHelper.SaveComboBoxMRUToSettings(CopyToFolderTarget_MRU, "CopyToFolderFolderCompareDlgTarget_MRU");

            DialogResult = true;
        }

        private bool CheckForValidInput()
        {
            // Check for a valid directory
            if (string.IsNullOrEmpty(cbTargetDirectory.Text))
            {
                // Only null or empty text is rejected; after the message, focus returns to the
                // combo box so the user can correct it.
                MsgBox_OKOnly msgBox = new MsgBox_OKOnly(
               Dictionary.Default.Error_MsgCaption, Dictionary.Default.InvalidDir_Error,
               MessageBoxIconList.Error,
               "%dictionary_default%", false, "%no_checkbox%", false) { Owner = this };
                msgBox.ShowDialog();
                FocusInputControl();
                return false;
            }

            return true;
        }

        private void FocusInputControl()
        {
            cbTargetDirectory.Focus();
        }

        private void tbDialogTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is only valid while the left mouse button is down, hence the check.
            if (e.ChangedButton == MouseButton.Left) { DragMove(); }
        }

        private void tbCopySelectedFiles_Click(object sender, RoutedEventArgs e)
        {
            ChangeSelectionType(0);
        }

        private void tbCopyCheckedFiles_Click(object sender, RoutedEventArgs e)
        {
            ChangeSelectionType(1);
        }

        /// <summary>
        /// Index 0 selects SelectedFiles and 1 selects CheckedFiles, unchecking the other toggle so
        /// that exactly one stays checked; any other index changes nothing.
        /// </summary>
        private void ChangeSelectionType(int selectionIndex)
        {
            // SelectedFiles
            if (selectionIndex == 0)
            {
                selectionType               = SelectionType.SelectedFiles;
                tbCopyCheckedFiles.IsChecked = false;
                tbCopySelectedFiles.IsChecked = true;
            }
            // CheckedFiles
            else if (selectionIndex == 1)
            {
                selectionType               = SelectionType.CheckedFiles;
                tbCopySelectedFiles.IsChecked = false;
                tbCopyCheckedFiles.IsChecked = true;
            }
        }
    }
}
