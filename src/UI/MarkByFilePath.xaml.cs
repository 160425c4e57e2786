/*
 * Lets the user enter or browse to a folder, then mark, unmark or exclude every entry in
 * ScanEngine.duplicatesList located in that folder. With IncludeSubFolders on, entries anywhere
 * below the folder also count. The button handlers validate that the path is not empty, record the
 * chosen action and DoMark, and call Proceed. Proceed builds the location predicate and sends it
 * to the shared Queries helpers. The folder test uses IsBelowDirectory on each entry's full path
 * for the subfolder case, and a case-insensitive comparison of the entry's folder path otherwise.
 * The recent-paths list is persisted, and the dialog closed with a true result, only when at least
 * one entry was affected. Browse errors are shown to the user and written to the log file.
 */
using DupInOut.Classes;
using static DupInOut.Classes.Enums;
using DupInOut.Data.Constants;
using DupInOut.Data.Credentials;
using DupInOut.Data.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace DupInOut.UI
{
    /// <summary>
    /// Interaction logic for MarkByFilePath.xaml
    /// </summary>

    public partial class MarkByFilePath : Window
    {
        #region ==================================================== VARIABLES ====================================================

        // Public Booleans

        public bool DoMark;
        /// <summary>
        /// Set by each action button before Proceed runs. It decides whether entries are marked or
        /// unmarked, or whether they are excluded.
        /// </summary>
        public MarkUnmarkToolDialogResponse selectedAction;

        /// <summary>
        /// When true, entries anywhere below the chosen folder match. When false, only entries
        /// whose folder path equals it, ignoring case, match.
        /// </summary>
        public bool IncludeSubFolders
        {
            get
            {
                return (bool)chkIncludeSubFolders.IsChecked;
            }
        }

        /// <summary>
        /// Raw combo box text. It may or may not end in a backslash, and Proceed strips a single
        /// trailing one for the exact-folder comparison.
        /// </summary>
        public string FilePath
        {
            get
            {
                return cbMarkByFilePath.Text;
            }
        }

        // Private Classes

        private ErrorLogging errorLogging = new ErrorLogging();
        private Functions functions = new Functions();
        private Queries queries = new Queries();
        private UIHelper uiHelper = new UIHelper();

        // Private Lists

        private List<string> MarkByPath_MRU = new List<string>();

        #endregion

        public MarkByFilePath()
        {
            InitializeComponent();
            uiHelper.OptimizeWindowSize(this, true);
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Loads the saved paths into MarkByPath_MRU before that list fills the combo box, so
            // the order matters.
            uiHelper.LoadComboBoxMRUFromSettings(MarkByPath_MRU, "MarkByPath_MRU");
            uiHelper.LoadComboBoxMRU(MarkByPath_MRU, cbMarkByFilePath, "");
            FocusInputControl();
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The dialog allows a single selection. ConvertStringArrayToString turns its array
                // result into one string, and null or empty is treated as a cancelled dialog.
                string selectedFolder = functions.ConvertStringArrayToString
                    (uiHelper.InitiateFolderBrowserDialog(Dictionary.Default.FolderBrowser_DlgCaption, Definitions.DocumentsFolderPath, multiSelect: false, enableRecentFolder: true));

                // On cancel, the current text is left as it was instead of being cleared.
                if (String.IsNullOrEmpty(selectedFolder))
                {
                    return;
                }
                cbMarkByFilePath.Text = selectedFolder;
            }
            catch (Exception ex) // Generic error message
            {
                new MsgBox_OKOnly(Dictionary.Default.Error_MsgCaption,
                                       Dictionary.Default.BrowseFolder_Error,
                                       MessageBoxIconList.Error)
                { Owner = this }.ShowDialog();

                // Logs the exception together with this class's full name and the handler's name,
                // after the user has seen the error box.
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodInfo.GetCurrentMethod().Name.ToString());
            }
        }
        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Closes the window and makes ShowDialog return false.
            DialogResult = false;
        }
        private void btnMarkAll_Click(object sender, RoutedEventArgs e)
        {
            // Empty input stops here, before selectedAction or DoMark change.
            if (!CheckForValidInput()) { return; }

            selectedAction = MarkUnmarkToolDialogResponse.MarkUnmark;
            DoMark = true;
            Proceed();
        }
        private void btnUnmarkAll_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckForValidInput()) { return; }

            selectedAction = MarkUnmarkToolDialogResponse.MarkUnmark;
            DoMark = false;
            Proceed();
        }
        private void btnExclude_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckForValidInput()) { return; }

            // DoMark keeps its previous value, because the exclusion branch does not use it.
            selectedAction = MarkUnmarkToolDialogResponse.Exclude;
            Proceed();
        }
        private bool CheckForValidInput()
        {
            // This guard also protects the Substring and Remove calls in Proceed. They index
            // Length - 1, which would fail on an empty string.
            if (String.IsNullOrEmpty(cbMarkByFilePath.Text))
            {
                new MsgBox_OKOnly(Dictionary.Default.Error_MsgCaption,
                                       Dictionary.Default.InvalidDir_Error,
                                       MessageBoxIconList.Error)
                { Owner = this }.ShowDialog();

                FocusInputControl();
                return false;
            }
            else { return true; }
        }
        private void FocusInputControl()
        {
            cbMarkByFilePath.Focus();
        }
        private void tbDialogTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held, so other buttons are ignored.
            if (e.ChangedButton == MouseButton.Left) { this.DragMove(); }
        }

        private void Proceed()
        {
            // Nothing can be matched without scan results, so the error is shown and neither the
            // recent list nor any entry changes.
            if (ScanEngine.duplicatesList == null || !ScanEngine.duplicatesList.Any())
            {
                new MsgBox_OKOnly(Dictionary.Default.Error_MsgCaption,
                                       Dictionary.Default.NoFilesForMarking_Error,
                                       MessageBoxIconList.Error)
                { Owner = this }.ShowDialog();

                return;
            }

            // The path is added to the in-memory recent list first. It is persisted only after a
            // successful action further down.
            uiHelper.SaveComboBoxMRU(MarkByPath_MRU, cbMarkByFilePath);

            int duplicateFileInstances = 0;

            if (selectedAction == MarkUnmarkToolDialogResponse.MarkUnmark)
            {
                if (IncludeSubFolders)
                {
                    // The three predicates share one folder test: inside the folder, outside it,
                    // and outside it while unchecked. IsBelowDirectory is given the entry's full
                    // path, the typed folder and a backslash separator.
                    duplicateFileInstances = queries.LinqAlgorithm(ScanEngine.duplicatesList, x => functions.IsBelowDirectory(x.FullPath, FilePath, "\\"),
                                                                                               x => !functions.IsBelowDirectory(x.FullPath, FilePath, "\\"),
                                                                                               x => !functions.IsBelowDirectory(x.FullPath, FilePath, "\\") && x.IsChecked == false, DoMark);
                }
                else if (!IncludeSubFolders)
                {
                    // Entry folder paths are compared without a trailing separator. For example
                    // "C:\Photos\" becomes "C:\Photos", and only one backslash is removed.
                    string fileFilterPath = FilePath;
                    if (FilePath.Substring(FilePath.Length - 1) == "\\")
                    {
                        fileFilterPath = FilePath.Remove(FilePath.Length - 1, 1);
                    }

                    // Equality with the entry's FilePath, ignoring case, so files in subfolders of
                    // the typed folder never match here.
                    duplicateFileInstances = queries.LinqAlgorithm(ScanEngine.duplicatesList, x => x.FilePath.Equals(fileFilterPath, StringComparison.OrdinalIgnoreCase),
                                                                                               x => !x.FilePath.Equals(fileFilterPath, StringComparison.OrdinalIgnoreCase),
                                                                                               x => !x.FilePath.Equals(fileFilterPath, StringComparison.OrdinalIgnoreCase) && x.IsChecked == false, DoMark);
                }

                // A positive count saves the recent paths and sets DialogResult to true, which
                // closes the window. A zero count keeps the dialog open for another try.
                if (duplicateFileInstances > 0)
                {
                    uiHelper.SaveComboBoxMRUToSettings(MarkByPath_MRU, "MarkByPath_MRU");
                    DialogResult = true;
                }
                // Reports the count and whether it was a mark or an unmark, including the zero
                // case.
                uiHelper.NotifyMarkUnmarkResults(duplicateFileInstances, DoMark, this);
            }
            else if (selectedAction == MarkUnmarkToolDialogResponse.Exclude)
            {
                if (IncludeSubFolders)
                {
                    // Entries matching the subfolder-inclusive test are handed, with
                    // excludedDuplicatesList, to TransferItemsWithCondition, which returns the
                    // count affected.
                    duplicateFileInstances = queries.TransferItemsWithCondition(ScanEngine.duplicatesList,
                                                                                ScanEngine.excludedDuplicatesList,
                                                                                x => functions.IsBelowDirectory(x.FullPath, FilePath, "\\"));
                }
                else if (!IncludeSubFolders)
                {
                    // Same single trailing-backslash trim as in the marking branch, so both
                    // branches compare folders the same way.
                    string fileFilterPath = FilePath;
                    if (FilePath.Substring(FilePath.Length - 1) == "\\")
                    {
                        fileFilterPath = FilePath.Remove(FilePath.Length - 1, 1);
                    }

                    // Only entries whose folder path equals the trimmed path, ignoring case, are
                    // passed on for exclusion.
                    duplicateFileInstances = queries.TransferItemsWithCondition(ScanEngine.duplicatesList,
                                                                                ScanEngine.excludedDuplicatesList,
                                                                                x => x.FilePath.Equals(fileFilterPath, StringComparison.OrdinalIgnoreCase));
                }

                // As in the marking branch, success both persists the recent paths and closes the
                // window.
                if (duplicateFileInstances > 0)
                {
                    uiHelper.SaveComboBoxMRUToSettings(MarkByPath_MRU, "MarkByPath_MRU");
                    DialogResult = true;
                }
                // The user sees the removal count whether or not anything was excluded.
                uiHelper.NotifyItemsRemovalResults(duplicateFileInstances, this);
            }
        }
    }
}
