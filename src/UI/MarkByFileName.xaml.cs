/*
 * Lets the user type a file name, or pick one from a recent-entries combo box, and then mark,
 * unmark or exclude every entry in ScanEngine.duplicatesList whose file name matches it. Each
 * action button first checks that the input is not empty, then records which action was chosen and
 * hands off to Proceed. Proceed picks a match predicate: a whole-name match that ignores case, or
 * a substring match when ExactMatch is off. It passes that predicate to the shared Queries
 * helpers, which work on the shared duplicates lists. The recent-entries list is persisted only
 * when at least one entry was affected, and that also closes the dialog with a true result.
 */
using DupInOut.Classes;
using static DupInOut.Classes.Enums;
using DupInOut.Data.Constants;
using DupInOut.Data.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace DupInOut.UI
{
    /// <summary>
    /// Interaction logic for MarkByFileName.xaml
    /// </summary>

    public partial class MarkByFileName : Window
    {
        #region ==================================================== VARIABLES ====================================================

        // Public Booleans

        public bool DoMark;
        /// <summary>
        /// Set by each action button just before Proceed runs. It selects the marking branch or the
        /// exclusion branch there.
        /// </summary>
        public MarkUnmarkToolDialogResponse selectedAction;

        /// <summary>
        /// Read each time Proceed builds its predicates. When true, the whole file name must match,
        /// ignoring case. When false, a substring match is enough.
        /// </summary>
        public bool ExactMatch
        {
            get
            {
                return (bool)chkExactMatch.IsChecked;
            }
        }

        /// <summary>
        /// Raw combo box text, not trimmed. It is used as the search term in every predicate that
        /// Proceed builds.
        /// </summary>
        public string FileName
        {
            get
            {
                return cbMarkByFileName.Text;
            }
        }

        // Private Classes

        private Functions functions = new Functions();
        private Queries queries = new Queries();
        private UIHelper uiHelper = new UIHelper();

        // Private Lists

        private List<string> MarkByName_MRU = new List<string>();

        #endregion

        public MarkByFileName()
        {
            InitializeComponent();
            uiHelper.OptimizeWindowSize(this, true);
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The saved list has to be loaded into MarkByName_MRU first, because the combo box is
            // then filled from that same list.
            uiHelper.LoadComboBoxMRUFromSettings(MarkByName_MRU, "MarkByName_MRU");
            uiHelper.LoadComboBoxMRU(MarkByName_MRU, cbMarkByFileName, "");
            FocusInputControl();
        }
        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Setting DialogResult closes the window and makes ShowDialog return false to its
            // caller.
            DialogResult = false;
        }
        private void btnMarkAll_Click(object sender, RoutedEventArgs e)
        {
            // Empty input shows an error and keeps the dialog open, so DoMark and selectedAction
            // stay unchanged.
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

            // DoMark is left as it was, because the exclusion branch of Proceed never reads it.
            selectedAction = MarkUnmarkToolDialogResponse.Exclude;
            Proceed();
        }
        private bool CheckForValidInput()
        {
            // Only null or empty text is rejected. Whitespace-only text passes and reaches the
            // match predicates.
            if (String.IsNullOrEmpty(cbMarkByFileName.Text))
            {
                new MsgBox_OKOnly(Dictionary.Default.Error_MsgCaption,
                                       Dictionary.Default.InvalidFileName_Error,
                                       MessageBoxIconList.Error)
                { Owner = this }.ShowDialog();

                FocusInputControl();
                return false;
            }
            else { return true; }
        }
        private void FocusInputControl()
        {
            cbMarkByFileName.Focus();
        }
        private void tbDialogTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is only called for the left button, because it needs that button to be held
            // down.
            if (e.ChangedButton == MouseButton.Left) { this.DragMove(); }
        }

        // FUNCTIONS

        private void Proceed()
        {
            int duplicateFileInstances = 0;

            // With no scan results there is nothing to match, so the error is shown and nothing is
            // changed or saved.
            if (ScanEngine.duplicatesList == null || !ScanEngine.duplicatesList.Any())
            {
                new MsgBox_OKOnly(Dictionary.Default.Error_MsgCaption,
                                       Dictionary.Default.NoFilesForMarking_Error,
                                       MessageBoxIconList.Error)
                { Owner = this }.ShowDialog();

                return;
            }

            // The typed name is added to the in-memory recent list before any work is done. The
            // list is written to settings further down only if the action affected something.
            uiHelper.SaveComboBoxMRU(MarkByName_MRU, cbMarkByFileName);

            if (selectedAction == MarkUnmarkToolDialogResponse.MarkUnmark)
            {
                if (ExactMatch)
                {
                    // LinqAlgorithm receives three predicates built from the same test: match,
                    // non-match, and non-match that is still unchecked. It also receives DoMark,
                    // and it returns the count used below.
                    duplicateFileInstances = queries.LinqAlgorithm(ScanEngine.duplicatesList, x => x.FileName.Equals(FileName, StringComparison.OrdinalIgnoreCase),
                                                                                               x => !x.FileName.Equals(FileName, StringComparison.OrdinalIgnoreCase),
                                                                                               x => !x.FileName.Equals(FileName, StringComparison.OrdinalIgnoreCase) && x.IsChecked == false, DoMark);
                }
                else if (!ExactMatch)
                {
                    // Substring form, for example "img" matches both "IMG_001.jpg" and
                    // "backup_img.png" because case is ignored.
                    duplicateFileInstances = queries.LinqAlgorithm(ScanEngine.duplicatesList, x => functions.Contains(x.FileName, FileName, StringComparison.OrdinalIgnoreCase),
                                                                                               x => !functions.Contains(x.FileName, FileName, StringComparison.OrdinalIgnoreCase),
                                                                                               x => !functions.Contains(x.FileName, FileName, StringComparison.OrdinalIgnoreCase) && x.IsChecked == false, DoMark);
                }

                // A positive count saves the recent list and closes the dialog with a true result.
                // A zero count leaves the window open so the user can change the name.
                if (duplicateFileInstances > 0)
                {
                    uiHelper.SaveComboBoxMRUToSettings(MarkByName_MRU, "MarkByName_MRU");
                    DialogResult = true;
                }
                // The user is told the outcome in both cases, including a zero count.
                uiHelper.NotifyMarkUnmarkResults(duplicateFileInstances, DoMark, this);
            }
            else if (selectedAction == MarkUnmarkToolDialogResponse.Exclude)
            {
                if (ExactMatch)
                {
                    // The same name test, but here the matching entries are handed to
                    // TransferItemsWithCondition together with excludedDuplicatesList. Its return
                    // value is the count of entries affected.
                    duplicateFileInstances = queries.TransferItemsWithCondition(ScanEngine.duplicatesList,
                                                                                ScanEngine.excludedDuplicatesList,
                                                                                x => x.FileName.Equals(FileName, StringComparison.OrdinalIgnoreCase));
                }
                else if (!ExactMatch)
                {
                    duplicateFileInstances = queries.TransferItemsWithCondition(ScanEngine.duplicatesList,
                                                                                ScanEngine.excludedDuplicatesList,
                                                                                x => functions.Contains(x.FileName, FileName, StringComparison.OrdinalIgnoreCase));
                }

                if (duplicateFileInstances > 0)
                {
                    uiHelper.SaveComboBoxMRUToSettings(MarkByName_MRU, "MarkByName_MRU");
                    DialogResult = true;
                }
                // Reports how many entries were removed, even when none were.
                uiHelper.NotifyItemsRemovalResults(duplicateFileInstances, this);
            }
        }
    }
}
