/*
 * Lets the user pick a file-size condition in up to seven combo boxes, then mark, unmark or
 * exclude the entries of the scanner's shared duplicates list that meet it. The first combo
 * chooses the mode: empty files, a single size compared three ways, or a size range. Its
 * SelectionChanged handler shows only the combos that mode reads. Each action button validates the
 * input, stores the chosen action and mark flag in fields, then calls Proceed. Proceed reads the
 * combo indices through the SizeComboNIndex properties, builds size predicates and hands them to
 * the Queries helper. A true dialog result is set only when at least one entry was processed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DupInOut.Data.Constants;

namespace DupInOut.UI
{
    /// <summary>
    /// Interaction logic for MarkByFileSize.xaml
    /// </summary>
    public partial class MarkByFileSize : Window
    {
        #region Class variables declaration & initialization
        /// <summary>
        /// Supplies the list operations that Proceed feeds with its size predicates, one instance
        /// per dialog.
        /// </summary>
        Classes.Queries queries = new Classes.Queries();
        //-----------------------
        Classes.UIHelper uiHelper = new Classes.UIHelper();
        //-----------------------
        public bool DoMark = false;
        /// <summary>
        /// Set by each action button before Proceed, which branches on it. MarkUnmark covers both
        /// marking and unmarking, with DoMark telling them apart.
        /// </summary>
        public Classes.Enums.MarkUnmarkToolDialogResponse selectedAction;
        //-----------------------
        public int SizeCombo1Index
        {
            // Each SizeComboNIndex property returns the raw SelectedIndex, which is -1 when
            // nothing is selected. Proceed reads the combos only through these properties.
            get { return cbSizeCombo1.SelectedIndex; }
        }
        //-----------------------
        public int SizeCombo2Index
        {
            get { return cbSizeCombo2.SelectedIndex; }
        }
        //-----------------------
        public int SizeCombo3Index
        {
            get { return cbSizeCombo3.SelectedIndex; }
        }
        //-----------------------
        public int SizeCombo4Index
        {
            get { return cbSizeCombo4.SelectedIndex; }
        }
        //-----------------------
        public int SizeCombo5Index
        {
            get { return cbSizeCombo5.SelectedIndex; }
        }
        //-----------------------
        public int SizeCombo6Index
        {
            get { return cbSizeCombo6.SelectedIndex; }
        }
        //-----------------------
        public int SizeCombo7Index
        {
            get { return cbSizeCombo7.SelectedIndex; }
        }
        #endregion

        #region Constructor
        public MarkByFileSize()
        {
            InitializeComponent();
            uiHelper.OptimizeWindowSize(this, changeMinValues: true);
        }
        #endregion

        #region Events
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Puts keyboard focus on the mode combo so the user can start choosing at once. The
            // same call is repeated after a failed validation.
            FocusInputControl();
        }
        //-----------------------
        private void btnClose_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it, so the close
            // button ends the dialog with a false result and no list change. PreviewMouseDown acts
            // on the press itself rather than waiting for a click.
            DialogResult = false;
        }
        //-----------------------
        private void btnMarkAll_Click(object sender, RoutedEventArgs e)
        {
            // Every action button validates first. If the check fails, an error has already been
            // shown and the dialog stays open with no field changed.
            if (!CheckForValidInput()) { return; }
            //-----------------------
            selectedAction = Classes.Enums.MarkUnmarkToolDialogResponse.MarkUnmark;
            // DoMark true selects marking. The unmark button uses the same action with false, so
            // both share one path in Proceed.
            DoMark = true;
            Proceed();
        }
        //-----------------------
        private void btnUnmarkAll_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckForValidInput()) { return; }
            //-----------------------
            selectedAction = Classes.Enums.MarkUnmarkToolDialogResponse.MarkUnmark;
            DoMark = false;
            Proceed();
        }
        //-----------------------
        private void btnExclude_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckForValidInput()) { return; }
            //-----------------------
            selectedAction = Classes.Enums.MarkUnmarkToolDialogResponse.Exclude;
            Proceed();
        }
        //-----------------------
        private void cbSizeCombo1_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while InitializeComponent is still building the window,
            // before the later combos are assigned, so the handler returns until they exist.
            if (cbSizeCombo1 == null || cbSizeCombo2 == null || cbSizeCombo3 == null || cbSizeCombo4 == null) { return; }
            if (cbSizeCombo1.SelectedItem == null) { return; }
            //-----------------------
            if (cbSizeCombo1.SelectedIndex == 0)
            {
                // Index 0 (empty files) needs no size input, so every size combo and both range
                // text elements are hidden.
                cbSizeCombo2.Visibility = Visibility.Hidden;
                cbSizeCombo3.Visibility = Visibility.Hidden;
                cbSizeCombo4.Visibility = Visibility.Hidden;
                cbSizeCombo5.Visibility = Visibility.Hidden;
                cbSizeCombo6.Visibility = Visibility.Hidden;
                cbSizeCombo7.Visibility = Visibility.Hidden;
                tbMinRange.Visibility = Visibility.Hidden;
                tbMaxRange.Visibility = Visibility.Hidden;
                //-----------------------
                return;
            }
            else if (cbSizeCombo1.SelectedIndex == 1 || cbSizeCombo1.SelectedIndex == 2 || cbSizeCombo1.SelectedIndex == 3)
            {
                // Indices 1 to 3 compare against one size, read from combos 2 and 3 only, so the
                // range controls are hidden.
                tbMinRange.Visibility = Visibility.Hidden;
                tbMaxRange.Visibility = Visibility.Hidden;
                cbSizeCombo4.Visibility = Visibility.Hidden;
                cbSizeCombo5.Visibility = Visibility.Hidden;
                cbSizeCombo6.Visibility = Visibility.Hidden;
                cbSizeCombo7.Visibility = Visibility.Hidden;
                cbSizeCombo2.Visibility = Visibility.Visible;
                cbSizeCombo3.Visibility = Visibility.Visible;
                //-----------------------
                return;
            }
            else if (cbSizeCombo1.SelectedIndex == 4)
            {
                // Index 4 is the range mode: combos 4 and 5 give the lower bound and combos 6 and
                // 7 the upper bound, as Proceed reads them.
                cbSizeCombo2.Visibility = Visibility.Hidden;
                cbSizeCombo3.Visibility = Visibility.Hidden;
                cbSizeCombo4.Visibility = Visibility.Visible;
                cbSizeCombo5.Visibility = Visibility.Visible;
                cbSizeCombo6.Visibility = Visibility.Visible;
                cbSizeCombo7.Visibility = Visibility.Visible;
                tbMinRange.Visibility = Visibility.Visible;
                tbMaxRange.Visibility = Visibility.Visible;
            }
        }
        //-----------------------
        private bool CheckForValidInput()
        {
            // Only combos 1 to 4 are checked, whatever the mode. Combos 5 to 7 may be unselected
            // without failing here, and an unselected combo 2 or 3 fails the check even in modes
            // that hide it.
            if (cbSizeCombo1.SelectedItem == null || cbSizeCombo2.SelectedItem == null || cbSizeCombo3.SelectedItem == null || cbSizeCombo4.SelectedItem == null)
            {
                //-----------------------
                MsgBox_OKOnly msgBox = new MsgBox_OKOnly(
                        Data.Settings.Dictionary.Default.Error_MsgCaption,
                        Data.Settings.Dictionary.Default.InvalidFileSize_Error,
                        MessageBoxIconList.Error,
                        "%dictionary_default%",
                        false,
                        "%no_checkbox%",
                        false
                    )
                { Owner = this };
                // The message box is modal, so focus returns to the mode combo only after the user
                // dismisses the error.
                msgBox.ShowDialog();
                //-----------------------
                FocusInputControl();
                //-----------------------
                return false;
            }
            //-----------------------
            return true;
        }
        //-----------------------
        private void FocusInputControl()
        {
            this.cbSizeCombo1.Focus();
        }
        //-----------------------
        private void tbDialogTitle_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Lets the title element drag the window. DragMove is called only for the left button
            // because it requires that button to be held down.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            { this.DragMove(); }
        }
        //-----------------------
        void Proceed()
        {
            List<MainWindow.FilesList_Complete> duplicatesList;
            // The static list is handed by reference to the Queries helpers, so any change they
            // make is visible to other readers of the same field.
            duplicatesList = Classes.ScanEngine.duplicatesList;
            //-----------------------
            if (duplicatesList == null || !duplicatesList.Any())
            {
                // A null or empty list stops here with an error before any size is converted, and
                // the dialog stays open.
                new MsgBox_OKOnly(
                    Data.Settings.Dictionary.Default.Error_MsgCaption,
                    Data.Settings.Dictionary.Default.NoFilesForMarking_Error,
                    MessageBoxIconList.Error,
                    "%dictionary_default%",
                    false,
                    "%no_checkbox%",
                    false
                )
                { Owner = this }.ShowDialog();
                //-----------------------
                return;
            }
            //-----------------------
            int totalItemsProcessed = 0;
            //-----------------------
            if (selectedAction == Classes.Enums.MarkUnmarkToolDialogResponse.MarkUnmark)
            {
                //empty files
                if (SizeCombo1Index == 0)
                {
                    // Each marking call gets three predicates, plus the DoMark flag: entries
                    // meeting the condition, entries not meeting it, and entries not meeting it
                    // that are unchecked. The returned count drives the dialog result below. For
                    // empty files the condition is a size of exactly 0 bytes.
                    totalItemsProcessed = queries.LinqAlgorithm(
                            list: duplicatesList,
                            matchFoundFunction: x => x.SizeInBytes == 0,
                            matchNotFoundFunction: x => x.SizeInBytes != 0,
                            uncheckedMatchNotFoundFunction: x => (x.SizeInBytes != 0 && !x.IsChecked),
                            mark: DoMark
                        );
                    //-----------------------
                }
                //EQUAL TO, GREATER THAN, SMALLER THAN a specific (user chosen) size
                else if (SizeCombo1Index == 1 || SizeCombo1Index == 2 || SizeCombo1Index == 3)
                {
                    // The helper turns the indices of combos 2 and 3 into a byte count. A result
                    // of 0 makes Proceed return silently, with no message and the dialog still
                    // open.
                    long sizeInBytes = uiHelper.ConvertSizeToBytes(SizeCombo2Index, SizeCombo3Index);
                    //-----------------------
                    if (sizeInBytes == 0) { return; }
                    //-----------------------
                    if (SizeCombo1Index == 1)
                    {
                        // Index 1 matches only entries whose size equals the converted value
                        // exactly.
                        totalItemsProcessed = queries.LinqAlgorithm(
                            list: duplicatesList,
                            matchFoundFunction: x => x.SizeInBytes == sizeInBytes,
                            matchNotFoundFunction: x => x.SizeInBytes != sizeInBytes,
                            uncheckedMatchNotFoundFunction: x => (x.SizeInBytes != sizeInBytes && !x.IsChecked),
                            mark: DoMark
                        );
                    }
                    //-----------------------
                    else if (SizeCombo1Index == 2)
                    {
                        // Index 2 matches sizes at or below the value. With 1024, entries of 1024
                        // and 500 bytes match, while 1025 goes to the non-match predicates.
                        totalItemsProcessed = queries.LinqAlgorithm(
                            list: duplicatesList,
                            matchFoundFunction: x => x.SizeInBytes <= sizeInBytes,
                            matchNotFoundFunction: x => x.SizeInBytes > sizeInBytes,
                            uncheckedMatchNotFoundFunction: x => (x.SizeInBytes > sizeInBytes && !x.IsChecked),
                            mark: DoMark
                        );
                    }
                    //-----------------------
                    else if (SizeCombo1Index == 3)
                    {
                        // Index 3 is the mirror: sizes at or above the value match. The non-match
                        // predicates use strict less-than, so every entry falls in exactly one
                        // set.
                        totalItemsProcessed = queries.LinqAlgorithm(
                            list: duplicatesList,
                            matchFoundFunction: x => x.SizeInBytes >= sizeInBytes,
                            matchNotFoundFunction: x => x.SizeInBytes < sizeInBytes,
                            uncheckedMatchNotFoundFunction: x => (x.SizeInBytes < sizeInBytes && !x.IsChecked),
                            mark: DoMark
                        );
                    }
                }
                //BETWEEN, user chosen size range
                else if (SizeCombo1Index == 4)
                {
                    // Each bound is converted separately from its own pair of combos. If either
                    // bound is 0, Proceed ends silently.
                    long minSizeInBytes = uiHelper.ConvertSizeToBytes(SizeCombo4Index, SizeCombo5Index);
                    long maxSizeInBytes = uiHelper.ConvertSizeToBytes(SizeCombo6Index, SizeCombo7Index);
                    //-----------------------
                    if (minSizeInBytes == 0 || maxSizeInBytes == 0) { return; }
                    // A reversed range also returns without a message, while equal bounds pass and
                    // match only that exact size. Both bounds are inclusive: with 1000 and 5000,
                    // entries of 1000 and 5000 bytes match, but 999 and 5001 do not.
                    if (minSizeInBytes > maxSizeInBytes) { return; }
                    //-----------------------
                    totalItemsProcessed = queries.LinqAlgorithm(
                            list: duplicatesList,
                            matchFoundFunction: x => (x.SizeInBytes >= minSizeInBytes && x.SizeInBytes <= maxSizeInBytes),
                            matchNotFoundFunction: x => (x.SizeInBytes < minSizeInBytes || x.SizeInBytes > maxSizeInBytes),
                            uncheckedMatchNotFoundFunction: x => ((x.SizeInBytes < minSizeInBytes || x.SizeInBytes > maxSizeInBytes) && !x.IsChecked),
                            mark: DoMark
                        );
                }
                //-----------------------
                if (totalItemsProcessed > 0)
                {
                    // Only a nonzero count sets a true result, which closes the dialog. With 0 it
                    // stays open for another try, and the notification below runs in both cases.
                    DialogResult = true;
                }
                //-----------------------
                uiHelper.NotifyMarkUnmarkResults(totalItemsProcessed, DoMark, this);
                //-----------------------
                return;
            }
            //-----------------------
            //-----------------------
            else if (selectedAction == Classes.Enums.MarkUnmarkToolDialogResponse.Exclude)
            {
                //empty files
                if (SizeCombo1Index == 0)
                {
                    // Exclusion passes the source list, the scanner's static excluded list and a
                    // single predicate, the matching condition. The conditions are the same as in
                    // the marking path, and the returned count decides the dialog result the same
                    // way.
                    totalItemsProcessed = queries.TransferItemsWithCondition(duplicatesList, Classes.ScanEngine.excludedDuplicatesList, x => x.SizeInBytes == 0);
                }
                //EQUAL TO, GREATER THAN, SMALLER THAN a specific (user chosen) size
                else if (SizeCombo1Index == 1 || SizeCombo1Index == 2 || SizeCombo1Index == 3)
                {
                    long sizeInBytes = uiHelper.ConvertSizeToBytes(SizeCombo2Index, SizeCombo3Index);
                    //-----------------------
                    if (sizeInBytes == 0) { return; }
                    //-----------------------
                    if (SizeCombo1Index == 1)
                    {
                        // Indices 1, 2 and 3 again mean equal to, at or below, and at or above the
                        // converted size.
                        totalItemsProcessed = queries.TransferItemsWithCondition(duplicatesList, Classes.ScanEngine.excludedDuplicatesList, x => x.SizeInBytes == sizeInBytes);
                    }
                    //-----------------------
                    else if (SizeCombo1Index == 2)
                    {
                        totalItemsProcessed = queries.TransferItemsWithCondition(duplicatesList, Classes.ScanEngine.excludedDuplicatesList, x => x.SizeInBytes <= sizeInBytes);
                    }
                    //-----------------------
                    else if (SizeCombo1Index == 3)
                    {
                        totalItemsProcessed = queries.TransferItemsWithCondition(duplicatesList, Classes.ScanEngine.excludedDuplicatesList, x => x.SizeInBytes >= sizeInBytes);
                    }
                }
                //BETWEEN, user chosen size range
                else if (SizeCombo1Index == 4)
                {
                    // Range bounds follow the marking rules: a zero or reversed bound returns
                    // silently, and both ends are inclusive.
                    long minSizeInBytes = uiHelper.ConvertSizeToBytes(SizeCombo4Index, SizeCombo5Index);
                    long maxSizeInBytes = uiHelper.ConvertSizeToBytes(SizeCombo6Index, SizeCombo7Index);
                    //-----------------------
                    if (minSizeInBytes == 0 || maxSizeInBytes == 0) { return; }
                    if (minSizeInBytes > maxSizeInBytes) { return; }
                    //-----------------------
                    totalItemsProcessed = queries.TransferItemsWithCondition(
                            duplicatesList,
                            Classes.ScanEngine.excludedDuplicatesList,
                            x => (x.SizeInBytes >= minSizeInBytes && x.SizeInBytes <= maxSizeInBytes)
                        );
                }
                //-----------------------
                if (totalItemsProcessed > 0)
                {
                    // As in marking, only a nonzero count closes the dialog. The removal
                    // notification receives the count either way.
                    DialogResult = true;
                }
                //-----------------------
                uiHelper.NotifyItemsRemovalResults(totalItemsProcessed, this);
            }
        }
        #endregion
    }
}
