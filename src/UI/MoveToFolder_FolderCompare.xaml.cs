/*
 * Modal dialog that collects a target folder and an overwrite choice for moving files, and lets
 * the user switch between moving the selected files or the checked files. The caller passes the
 * starting selection type, default folder and overwrite flag, and the constructor applies them.
 * Window_Loaded fills the folder combo box from the saved recent-folder list and then shows the
 * default folder. Once OK passes validation, the folder is pushed into that list and saved back to
 * settings, and the caller reads selectionType, TargetDirectory and OverwriteFiles.
 */
using DupInOut.Classes;
using DupInOut.Data.Constants;
using DupInOut.Data.Settings;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace DupInOut.UI
{
    public partial class MoveToFolder_FolderCompare : Window
    {
        /// <summary>
        /// Public so the caller can read, after the dialog closes, which set of files to move; only
        /// ChangeSelectionType assigns it.
        /// </summary>
        public Enums.SelectionType selectionType;
        private string directory;
        ErrorLogging errorLogging = new ErrorLogging();
        Functions functions = new Functions();
        UIHelper uiHelper = new UIHelper();
        /// <summary>
        /// Recent-folder list, loaded from and saved back to the
        /// MoveToFolderFolderCompareDlgTarget_MRU setting.
        /// </summary>
        List<string> MoveToFolderTarget_MRU = new List<string>();

        public MoveToFolder_FolderCompare(Enums.SelectionType filesSelectionType, string defaultDirectory, bool overwriteRule)
        {
            InitializeComponent();
            uiHelper.OptimizeWindowSize(this, true);

            // Set the file selection type based on the passed parameters and check the matching tbMoveSelectedFiles/tbMoveCheckedFiles toggle button, so the user is aware of
            // which files they are about to move.
            if (filesSelectionType == Enums.SelectionType.SelectedFiles)
                ChangeSelectionType(0);
            else
                ChangeSelectionType(1);

            directory = defaultDirectory;
            cbOverwriteFiles.IsChecked = overwriteRule;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            uiHelper.LoadComboBoxMRUFromSettings(MoveToFolderTarget_MRU, "MoveToFolderFolderCompareDlgTarget_MRU");
            uiHelper.LoadComboBoxMRU(MoveToFolderTarget_MRU, cbTargetDirectory, "");
            // Set after the recent list is loaded, so the box opens showing the caller's default
            // folder.
            cbTargetDirectory.Text = directory;
            FocusInputControl();
        }

        public string TargetDirectory { get { return cbTargetDirectory.Text; } }
        /// <summary>
        /// IsChecked is nullable; comparing it with true turns an unset state into false.
        /// </summary>
        public bool OverwriteFiles { get { return cbOverwriteFiles.IsChecked == true; } }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Let the user pick the target folder, starting in the documents folder
                string folderBrowserDialogTargetDir = functions.ConvertStringArrayToString(uiHelper.InitiateFolderBrowserDialog(Dictionary.Default.FolderBrowser_DlgCaption, Data.Credentials.Definitions.DocumentsFolderPath, false, true));
                // An empty result means no folder was picked, so the current text is kept.
                if (string.IsNullOrEmpty(folderBrowserDialogTargetDir))
                    return;
                cbTargetDirectory.Text = folderBrowserDialogTargetDir;
            }
            catch (Exception ex)
            {
                new MsgBox_OKOnly(Dictionary.Default.Error_MsgCaption, Dictionary.Default.BrowseFolder_Error, MessageBoxIconList.Error) { Owner = this }.ShowDialog();

                // Logged with the class and method name after the user has seen the error box.
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodInfo.GetCurrentMethod().Name.ToString());
            }
        }

        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Setting DialogResult closes the modal window; PreviewMouseDown reacts to any mouse
            // button before a click completes.
            DialogResult = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (CheckForValidInput() == false)
                return;

            // The recent list is updated only after validation succeeds, so rejected input is
            // never saved.
            uiHelper.SaveComboBoxMRU(MoveToFolderTarget_MRU, cbTargetDirectory);
            uiHelper.SaveComboBoxMRUToSettings(MoveToFolderTarget_MRU, "MoveToFolderFolderCompareDlgTarget_MRU");

            DialogResult = true;
        }

        private bool CheckForValidInput()
        {
            // Only emptiness is checked here: the folder isn't tested for existence, and text made
            // only of spaces passes.
            if (string.IsNullOrEmpty(cbTargetDirectory.Text))
            {
                new MsgBox_OKOnly(Dictionary.Default.Error_MsgCaption, Dictionary.Default.InvalidDir_Error, MessageBoxIconList.Error) { Owner = this }.ShowDialog();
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
            // DragMove needs the left button held down, so other buttons are ignored.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        private void tbMoveSelectedFiles_Click(object sender, RoutedEventArgs e)
        {
            ChangeSelectionType(0);
        }

        private void tbMoveCheckedFiles_Click(object sender, RoutedEventArgs e)
        {
            ChangeSelectionType(1);
        }

        /// <summary>
        /// Index 0 selects SelectedFiles and 1 selects CheckedFiles; any other value changes
        /// nothing. Both toggle states are set each time, which also re-checks a button clicked
        /// while it was already active, so exactly one stays checked.
        /// </summary>
        private void ChangeSelectionType(int selectionIndex)
        {
            // Selected Files
            if (selectionIndex == 0)
            {
                selectionType = Enums.SelectionType.SelectedFiles;
                tbMoveCheckedFiles.IsChecked = false;
                tbMoveSelectedFiles.IsChecked = true;
            }

            // Checked Files
            if (selectionIndex == 1)
            {
                selectionType = Enums.SelectionType.CheckedFiles;
                tbMoveSelectedFiles.IsChecked = false;
                tbMoveCheckedFiles.IsChecked = true;
            }
        }
    }
}
