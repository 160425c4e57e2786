/*
 * Shows the static ScanEngine.excludedDuplicatesList in a dialog, lets the user check items by
 * folder, drive, hash group, extension or all at once, and passes the checked ones to
 * ScanEngine.duplicatesList through TransferItemsWithCondition. Every action reads and writes that
 * shared static list, taking the acting item as the first one whose IsSelected is true, so flags
 * set here stay on the items after the window closes. Column header clicks re-sort the static list
 * and rebind the ListView, with one direction toggle shared by all columns. The compare method
 * given to the constructor decides which metadata columns get a width and which collapse to zero.
 * A DialogResult of true means a transfer ran, and totalItemsToRestore then holds what that call
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using static DupInOut.Classes.Enums;
using DupInOut.Data.Constants;

namespace DupInOut.UI
{
    /// <summary>
    /// Interaction logic for ExcludedFiles.xaml
    /// </summary>
    public partial class ExcludedFiles : Window
    {
        #region INITIALIZATION

        /// <summary>
        /// Count handed back to the duplicates list; the constructor sets it to 0 and only
        /// btnMoveToDuplicatesList_Click changes it, so a caller reading it after the dialog closes
        /// with false sees 0.
        /// </summary>
        public int totalItemsToRestore = 0;

        /// <summary>
        /// One toggle shared by every column: clicking Name sorts ascending, and a following click
        /// on Size sorts descending, because the field flipped on the first click.
        /// </summary>
        ListSortOrder excludedListSortOrder = ListSortOrder.Ascending;

        /// <summary>
        /// Every handler's catch block sends its exception here with the class and method name, so
        /// failures are logged rather than thrown out of the event.
        /// </summary>
        Classes.ErrorLogging errorLogging = new Classes.ErrorLogging();
        /// <summary>
        /// Supplies IsBelowDirectory, the test that the folder and drive mark tools use.
        /// </summary>
        private readonly Classes.Functions functions = new Classes.Functions();
        /// <summary>
        /// Supplies TransferItemsWithCondition, used once, when checked items are handed back.
        /// </summary>
        private readonly Classes.Queries queries = new Classes.Queries();

        /// <summary>
        /// Sizes the window, opens the Mark Tools context menu and reports how many items a mark or
        /// unmark touched.
        /// </summary>
        Classes.UIHelper uiHelper = new Classes.UIHelper();

        #endregion INITIALIZATION

        /// <summary>
        /// The compare method is only passed on to ChangeDupFinderCompareMode_AfterScan to set
        /// column widths; the list itself always comes from ScanEngine, not from a parameter.
        /// </summary>
        public ExcludedFiles(DupFinderCompareMethod dupFinderCompareMethod)
        {
            // InitializeComponent must come first, as every named control used below,
            // lvExcludedFiles and the grid view columns, exists only after it runs.
            InitializeComponent();

            // Runs before the list is bound; the second argument is passed as true.
            uiHelper.OptimizeWindowSize(this, true);


            // reset checkbox
            Classes.ScanEngine.excludedDuplicatesList.ForEach(o => o.IsChecked = false);

            // reset selection
            Classes.ScanEngine.excludedDuplicatesList.ForEach(o => o.IsSelected = false);

            // Update the ListView.
            lvExcludedFiles.ItemsSource = null;
            // Clearing ItemsSource first makes WPF drop and rebuild the items even when the same
            // list object is assigned again, so the reset flags above show at once.
            lvExcludedFiles.ItemsSource = Classes.ScanEngine.excludedDuplicatesList;

            // Resets the count each time a dialog is built, so a value from an earlier restore is
            // never reported again.
            totalItemsToRestore = 0;

            // Runs last, after the list is bound, so the column widths apply to a view that
            // already has its items.
            ChangeDupFinderCompareMode_AfterScan(dupFinderCompareMethod);

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }


        #region DIALOG WINDOW

        /// <summary>
        /// Lets the borderless title bar move the window; the left-button check matters because
        /// DragMove throws InvalidOperationException when the primary button is not down.
        /// </summary>
        private void tbDialogTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        /// <summary>
        /// Setting DialogResult on a window opened with ShowDialog closes it, and false tells the
        /// caller nothing was restored.
        /// </summary>
        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            DialogResult = false;
        }

        #endregion DIALOG WINDOW

        #region LIST COLUMNS & LIST ACTIONS

        private void lvExcludedFiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Space toggles the check box of the first selected item, so the key works even when a
        /// multi-selection is active but acts on one item only.
        /// </summary>
        private void lvExcludedFiles_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // An empty or null list leaves the key alone, letting the ListView handle it
                // normally.
                if (Classes.ScanEngine.excludedDuplicatesList == null || !Classes.ScanEngine.excludedDuplicatesList.Any())
                    return;

                MainWindow.FilesList_Complete singleItem = Classes.ScanEngine.excludedDuplicatesList.Where(i => i.IsSelected == true).FirstOrDefault();

                if (singleItem == null)
                    return;

                if (e.Key == Key.Space)
                {
                    singleItem.IsChecked = !singleItem.IsChecked;

                    // Marking the key handled stops the ListView or other handlers from acting on
                    // the same Space press.
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                // Any failure is only logged here, with no message box, unlike the mark and unmark
                // handlers.
                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// The menu items handled below live in this button's context menu, which UIHelper opens on
        /// click.
        /// </summary>
        private void btnMarkTools_Click(object sender, RoutedEventArgs e)
        {
            uiHelper.OpenButtonContextMenu(sender, e);
        }

        /// <summary>
        /// Hands every checked item to the duplicates list, then closes the dialog with true; with
        /// no checked item it returns at once and the dialog stays open.
        /// </summary>
        private void btnMoveToDuplicatesList_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Three guards: a null list, an empty list, or no checked item all leave the
                // dialog open and totalItemsToRestore at 0.
                if (Classes.ScanEngine.excludedDuplicatesList == null || !Classes.ScanEngine.excludedDuplicatesList.Any() || (Classes.ScanEngine.excludedDuplicatesList.Where(x => x.IsChecked).Count() == 0))
                    return;

                // Tags each checked item with ActionLog "RESTORE", because the transfer below
                // selects by that tag and not by IsChecked, which is cleared next.
                Classes.ScanEngine.excludedDuplicatesList.Where(x => x.IsChecked).ToList().ForEach(i =>
                {
                    i.ActionLog = "RESTORE"; // marque for restoration
                });

                // Clearing checks on the whole excluded list before the transfer means moved items
                // arrive in the duplicates list unchecked too.
                Classes.ScanEngine.excludedDuplicatesList.ForEach(x => x.IsChecked = false);

                // Both lists and the RESTORE predicate go to TransferItemsWithCondition, and its
                // returned count becomes the value a caller reads after the dialog closes.
                totalItemsToRestore = queries.TransferItemsWithCondition(Classes.ScanEngine.excludedDuplicatesList, Classes.ScanEngine.duplicatesList, x => x.ActionLog == "RESTORE");
                // Removes the RESTORE tag from items now in the duplicates list, so the tag lives
                // only for the length of this transfer.
                Classes.ScanEngine.duplicatesList.Where(x => x.ActionLog == "RESTORE").ToList().ForEach(x => x.ActionLog = null);

                // Reached only when the transfer did not throw; on an exception the catch logs it
                // and the dialog stays open.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }


        /// <summary>
        /// Checks every excluded item for which IsBelowDirectory, given the item's FullPath, the
        /// selected item's FilePath and a backslash separator, returns true.
        /// </summary>
        private void miMarkFromThisFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The same guards open each mark and unmark handler: a null or empty list, or no
                // selected item, ends the handler with nothing changed and no notice shown.
                if (Classes.ScanEngine.excludedDuplicatesList == null || !Classes.ScanEngine.excludedDuplicatesList.Any())
                    return;

                MainWindow.FilesList_Complete singleItem = Classes.ScanEngine.excludedDuplicatesList.Where(i => i.IsSelected == true).FirstOrDefault();

                if (singleItem == null)
                    return;

                int items = 0;
                // A deferred query: Count runs the predicate once and ToList runs it again; both
                // give the same set, because the predicate reads only paths and setting IsChecked
                // does not change them.
                var foundMatch = Classes.ScanEngine.excludedDuplicatesList.Where(x => functions.IsBelowDirectory(x.FullPath, singleItem.FilePath, @"\"));
                items = foundMatch.Count();

                foundMatch.ToList().ForEach(x => x.IsChecked = true);

                // Reports the number of items the query matched, including those that were checked
                // already.
                uiHelper.NotifyMarkUnmarkResults(items, true, this);
            }
            catch (Exception ex)
            {
                // On any exception the user sees an error box owned by this dialog, shown modally,
                // before the exception is logged.
                new MsgBox_OKOnly(Data.Settings.Dictionary.Default.Error_MsgCaption, Data.Settings.Dictionary.Default.Task_Failed_Msg, MessageBoxIconList.Error, "%dictionary_default%", false, "%no_checkbox%", false) { Owner = this }.ShowDialog();

                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// Checks every item under the drive root of the selected item, found by the same
        /// IsBelowDirectory test but with the root in place of the folder.
        /// </summary>
        private void miMarkFromThisDrive_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Classes.ScanEngine.excludedDuplicatesList == null || !Classes.ScanEngine.excludedDuplicatesList.Any())
                    return;

                MainWindow.FilesList_Complete singleItem = Classes.ScanEngine.excludedDuplicatesList.Where(i => i.IsSelected == true).FirstOrDefault();
                if (singleItem == null)
                    return;

                int items = 0;
                // FileInfo turns the possibly relative FilePath into a full path so GetPathRoot
                // can read its root; for a path such as C:\Music\a, pathRoot becomes C:\.
                var pathInfo = new System.IO.FileInfo(singleItem.FilePath);
                string pathRoot = System.IO.Path.GetPathRoot(pathInfo.FullName);

                // Each item's FullPath is tested against that one root, computed once outside the
                // lambda rather than per item.
                var foundMatch = Classes.ScanEngine.excludedDuplicatesList.Where(x => functions.IsBelowDirectory(x.FullPath, pathRoot, @"\"));
                items = foundMatch.Count();

                foundMatch.ToList().ForEach(x => x.IsChecked = true);

                uiHelper.NotifyMarkUnmarkResults(items, true, this);
            }
            catch (Exception ex)
            {
                new MsgBox_OKOnly(Data.Settings.Dictionary.Default.Error_MsgCaption, Data.Settings.Dictionary.Default.Task_Failed_Msg, MessageBoxIconList.Error, "%dictionary_default%", false, "%no_checkbox%", false) { Owner = this }.ShowDialog();

                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// Checks every item whose Hash equals the selected item's Hash, ignoring case, which
        /// groups the copies of one file.
        /// </summary>
        private void miMarkAllInGroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Classes.ScanEngine.excludedDuplicatesList == null || !Classes.ScanEngine.excludedDuplicatesList.Any())
                    return;

                MainWindow.FilesList_Complete singleItem = Classes.ScanEngine.excludedDuplicatesList.Where(i => i.IsSelected == true).FirstOrDefault();
                if (singleItem == null)
                    return;

                int items = 0;
                // OrdinalIgnoreCase makes hashes written in upper and lower case count as equal,
                // so AB12 and ab12 fall in one group.
                var foundMatch = Classes.ScanEngine.excludedDuplicatesList.Where(x => x.Hash.Equals(singleItem.Hash, StringComparison.OrdinalIgnoreCase));
                items = foundMatch.Count();

                foundMatch.ToList().ForEach(x => x.IsChecked = true);

                uiHelper.NotifyMarkUnmarkResults(items, true, this);
            }
            catch (Exception ex)
            {
                new MsgBox_OKOnly(Data.Settings.Dictionary.Default.Error_MsgCaption, Data.Settings.Dictionary.Default.Task_Failed_Msg, MessageBoxIconList.Error, "%dictionary_default%", false, "%no_checkbox%", false) { Owner = this }.ShowDialog();

                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// Checks every item whose Extension equals the selected item's, ignoring case, so .JPG and
        /// .jpg match each other.
        /// </summary>
        private void miMarkAllWithThisExt_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Classes.ScanEngine.excludedDuplicatesList == null || !Classes.ScanEngine.excludedDuplicatesList.Any())
                    return;

                MainWindow.FilesList_Complete singleItem = Classes.ScanEngine.excludedDuplicatesList.Where(i => i.IsSelected == true).FirstOrDefault();
                if (singleItem == null)
                    return;

                int items = 0;
                var foundMatch = Classes.ScanEngine.excludedDuplicatesList.Where(x => x.Extension.Equals(singleItem.Extension, StringComparison.OrdinalIgnoreCase));
                items = foundMatch.Count();

                foundMatch.ToList().ForEach(x => x.IsChecked = true);

                uiHelper.NotifyMarkUnmarkResults(items, true, this);
            }
            catch (Exception ex)
            {
                new MsgBox_OKOnly(Data.Settings.Dictionary.Default.Error_MsgCaption, Data.Settings.Dictionary.Default.Task_Failed_Msg, MessageBoxIconList.Error, "%dictionary_default%", false, "%no_checkbox%", false) { Owner = this }.ShowDialog();

                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// The inverse of the folder tool: checks every item for which IsBelowDirectory returns
        /// false for the selected item's FilePath.
        /// </summary>
        private void miMarkExceptFromThisFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Classes.ScanEngine.excludedDuplicatesList == null || !Classes.ScanEngine.excludedDuplicatesList.Any())
                    return;

                MainWindow.FilesList_Complete singleItem = Classes.ScanEngine.excludedDuplicatesList.Where(i => i.IsSelected == true).FirstOrDefault();

                if (singleItem == null)
                    return;

                int items = 0;
                // Items checked earlier that do lie below the folder are not unchecked here; this
                // handler only ever sets IsChecked to true.
                var foundMatch = Classes.ScanEngine.excludedDuplicatesList.Where(x => !functions.IsBelowDirectory(x.FullPath, singleItem.FilePath, @"\"));
                items = foundMatch.Count();

                foundMatch.ToList().ForEach(x => x.IsChecked = true);

                // The count passed on is the number of items outside the folder, not the number of
                // checked items in the list.
                uiHelper.NotifyMarkUnmarkResults(items, true, this);
            }
            catch (Exception ex)
            {
                new MsgBox_OKOnly(Data.Settings.Dictionary.Default.Error_MsgCaption, Data.Settings.Dictionary.Default.Task_Failed_Msg, MessageBoxIconList.Error, "%dictionary_default%", false, "%no_checkbox%", false) { Owner = this }.ShowDialog();

                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// The inverse of the drive tool: checks every item that IsBelowDirectory does not place
        /// under the selected item's drive root.
        /// </summary>
        private void miMarkExceptFromThisDrive_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Classes.ScanEngine.excludedDuplicatesList == null || !Classes.ScanEngine.excludedDuplicatesList.Any())
                    return;

                MainWindow.FilesList_Complete singleItem = Classes.ScanEngine.excludedDuplicatesList.Where(i => i.IsSelected == true).FirstOrDefault();
                if (singleItem == null)
                    return;

                int items = 0;
                var pathInfo = new System.IO.FileInfo(singleItem.FilePath);
                string pathRoot = System.IO.Path.GetPathRoot(pathInfo.FullName);
                // With the selected item on C:\, items whose paths lie under D:\ or other roots
                // match this negated test.
                var foundMatch = Classes.ScanEngine.excludedDuplicatesList.Where(x => !functions.IsBelowDirectory(x.FullPath, pathRoot, @"\"));
                items = foundMatch.Count();

                foundMatch.ToList().ForEach(x => x.IsChecked = true);

                uiHelper.NotifyMarkUnmarkResults(items, true, this);
            }
            catch (Exception ex)
            {
                new MsgBox_OKOnly(Data.Settings.Dictionary.Default.Error_MsgCaption, Data.Settings.Dictionary.Default.Task_Failed_Msg, MessageBoxIconList.Error, "%dictionary_default%", false, "%no_checkbox%", false) { Owner = this }.ShowDialog();

                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }


        /// <summary>
        /// Unchecks the items that miMarkFromThisFolder_Click would check, using the same test, and
        /// reports with false so the notice speaks of unmarking.
        /// </summary>
        private void miUnmarkFromThisFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Classes.ScanEngine.excludedDuplicatesList == null || !Classes.ScanEngine.excludedDuplicatesList.Any())
                    return;

                MainWindow.FilesList_Complete singleItem = Classes.ScanEngine.excludedDuplicatesList.Where(i => i.IsSelected == true).FirstOrDefault();

                if (singleItem == null)
                    return;

                int items = 0;
                var foundMatch = Classes.ScanEngine.excludedDuplicatesList.Where(x => functions.IsBelowDirectory(x.FullPath, singleItem.FilePath, @"\"));
                items = foundMatch.Count();

                foundMatch.ToList().ForEach(x => x.IsChecked = false);

                uiHelper.NotifyMarkUnmarkResults(items, false, this);
            }
            catch (Exception ex)
            {
                new MsgBox_OKOnly(Data.Settings.Dictionary.Default.Error_MsgCaption, Data.Settings.Dictionary.Default.Task_Failed_Msg, MessageBoxIconList.Error, "%dictionary_default%", false, "%no_checkbox%", false) { Owner = this }.ShowDialog();

                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// Unchecks every item that IsBelowDirectory places under the selected item's drive root;
        /// other items keep their state.
        /// </summary>
        private void miUnmarkFromThisDrive_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Classes.ScanEngine.excludedDuplicatesList == null || !Classes.ScanEngine.excludedDuplicatesList.Any())
                    return;

                MainWindow.FilesList_Complete singleItem = Classes.ScanEngine.excludedDuplicatesList.Where(i => i.IsSelected == true).FirstOrDefault();
                if (singleItem == null)
                    return;

                int items = 0;
                // Same root lookup as the mark variant, so a mark and an unmark of one drive act
                // on the same set of items.
                var pathInfo = new System.IO.FileInfo(singleItem.FilePath);
                string pathRoot = System.IO.Path.GetPathRoot(pathInfo.FullName);

                var foundMatch = Classes.ScanEngine.excludedDuplicatesList.Where(x => functions.IsBelowDirectory(x.FullPath, pathRoot, @"\"));
                items = foundMatch.Count();

                foundMatch.ToList().ForEach(x => x.IsChecked = false);

                uiHelper.NotifyMarkUnmarkResults(items, false, this);
            }
            catch (Exception ex)
            {
                new MsgBox_OKOnly(Data.Settings.Dictionary.Default.Error_MsgCaption, Data.Settings.Dictionary.Default.Task_Failed_Msg, MessageBoxIconList.Error, "%dictionary_default%", false, "%no_checkbox%", false) { Owner = this }.ShowDialog();

                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// Unchecks every item sharing the selected item's Hash, compared ignoring case as in the
        /// mark variant.
        /// </summary>
        private void miUnmarkFromThisGroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Classes.ScanEngine.excludedDuplicatesList == null || !Classes.ScanEngine.excludedDuplicatesList.Any())
                    return;

                MainWindow.FilesList_Complete singleItem = Classes.ScanEngine.excludedDuplicatesList.Where(i => i.IsSelected == true).FirstOrDefault();
                if (singleItem == null)
                    return;

                int items = 0;
                var foundMatch = Classes.ScanEngine.excludedDuplicatesList.Where(x => x.Hash.Equals(singleItem.Hash, StringComparison.OrdinalIgnoreCase));
                items = foundMatch.Count();

                foundMatch.ToList().ForEach(x => x.IsChecked = false);

                uiHelper.NotifyMarkUnmarkResults(items, false, this);
            }
            catch (Exception ex)
            {
                new MsgBox_OKOnly(Data.Settings.Dictionary.Default.Error_MsgCaption, Data.Settings.Dictionary.Default.Task_Failed_Msg, MessageBoxIconList.Error, "%dictionary_default%", false, "%no_checkbox%", false) { Owner = this }.ShowDialog();

                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// Unchecks every item whose Extension equals the selected item's, ignoring case.
        /// </summary>
        private void miUnmarkWithThisExt_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Classes.ScanEngine.excludedDuplicatesList == null || !Classes.ScanEngine.excludedDuplicatesList.Any())
                    return;

                MainWindow.FilesList_Complete singleItem = Classes.ScanEngine.excludedDuplicatesList.Where(i => i.IsSelected == true).FirstOrDefault();
                if (singleItem == null)
                    return;

                int items = 0;
                var foundMatch = Classes.ScanEngine.excludedDuplicatesList.Where(x => x.Extension.Equals(singleItem.Extension, StringComparison.OrdinalIgnoreCase));
                items = foundMatch.Count();

                foundMatch.ToList().ForEach(x => x.IsChecked = false);

                uiHelper.NotifyMarkUnmarkResults(items, false, this);
            }
            catch (Exception ex)
            {
                new MsgBox_OKOnly(Data.Settings.Dictionary.Default.Error_MsgCaption, Data.Settings.Dictionary.Default.Task_Failed_Msg, MessageBoxIconList.Error, "%dictionary_default%", false, "%no_checkbox%", false) { Owner = this }.ShowDialog();

                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// Menu entry that checks every item; the work and its guards are in
        /// ChangeAllItemsCheckStatus.
        /// </summary>
        private void miMarkAll_Click(object sender, RoutedEventArgs e)
        {
            ChangeAllItemsCheckStatus(true);
        }

        /// <summary>
        /// Menu entry that clears every check through the same method with false.
        /// </summary>
        private void miUnmarkAll_Click(object sender, RoutedEventArgs e)
        {
            ChangeAllItemsCheckStatus(false);
        }

        /// <summary>
        /// Flips every item's check state through InvertMark.
        /// </summary>
        private void miInvertSelection_Click(object sender, RoutedEventArgs e)
        {
            InvertMark();
        }


        /// <summary>
        /// Public, with mark defaulting to true; an empty or null list returns without a notice,
        /// and unlike the menu tools no count is reported.
        /// </summary>
        public void ChangeAllItemsCheckStatus(bool mark = true)
        {
            try
            {
                if (Classes.ScanEngine.excludedDuplicatesList == null || !Classes.ScanEngine.excludedDuplicatesList.Any())
                    return;

                // Iterates a copy made by ToList, so the loop runs over a snapshot of the list
                // taken at the call.
                Classes.ScanEngine.excludedDuplicatesList.ToList().ForEach(x => x.IsChecked = mark);

            }
            catch (Exception ex)
            {
                new MsgBox_OKOnly(Data.Settings.Dictionary.Default.Error_MsgCaption, Data.Settings.Dictionary.Default.Task_Failed_Msg, MessageBoxIconList.Error, "%dictionary_default%", false, "%no_checkbox%", false) { Owner = this }.ShowDialog();

                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// Flips each item's check: with 3 checked and 2 unchecked, the result is 2 checked and 3
        /// unchecked.
        /// </summary>
        public void InvertMark()
        {
            try
            {
                if (Classes.ScanEngine.excludedDuplicatesList == null || !Classes.ScanEngine.excludedDuplicatesList.Any())
                    return;

                // Both groups are copied with ToList before any flag changes; with deferred
                // queries, items unchecked by the first loop would then match the second query and
                // be checked again.
                var itemsTrue = Classes.ScanEngine.excludedDuplicatesList.Where(x => x.IsChecked == true).ToList();
                // Uses != true rather than == false, so it takes every item not in the first
                // group.
                var itemsFalse = Classes.ScanEngine.excludedDuplicatesList.Where(x => x.IsChecked != true).ToList();

                foreach (var item in itemsTrue)
                {
                    item.IsChecked = false;
                }

                foreach (var item in itemsFalse)
                {
                    item.IsChecked = true;
                }

            }
            catch (Exception ex)
            {
                new MsgBox_OKOnly(Data.Settings.Dictionary.Default.Error_MsgCaption, Data.Settings.Dictionary.Default.Task_Failed_Msg, MessageBoxIconList.Error, "%dictionary_default%", false, "%no_checkbox%", false) { Owner = this }.ShowDialog();

                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }


        /// <summary>
        /// Sorts by Ticks, giving a long key that orders the times as numbers.
        /// </summary>
        private void gridViewFileCreationTime_Click(object sender, RoutedEventArgs e)
        {
            SortDuplicateListColumns_Integer(x => x.CreationTime.Ticks);
        }

        private void gridViewFileHash_Click(object sender, RoutedEventArgs e)
        {
            SortDuplicateListColumns(x => x.Hash);
        }

        private void gridViewFileLastWriteTime_Click(object sender, RoutedEventArgs e)
        {
            SortDuplicateListColumns_Integer(x => x.LastWriteTime.Ticks);
        }

        private void gridViewFileName_Click(object sender, RoutedEventArgs e)
        {
            SortDuplicateListColumns(x => x.FileName);
        }

        private void gridViewFilePath_Click(object sender, RoutedEventArgs e)
        {
            SortDuplicateListColumns(x => x.FilePath);
        }

        private void gridViewFileSize_Click(object sender, RoutedEventArgs e)
        {
            // Both size headers sort by SizeInBytes, so they share one ordering and the shared
            // direction toggle.
            SortDuplicateListColumns_Integer(x => x.SizeInBytes);
        }

        private void gridViewFileSizeInBytes_Click(object sender, RoutedEventArgs e)
        {
            SortDuplicateListColumns_Integer(x => x.SizeInBytes);
        }

        private void gridViewFileType_Click(object sender, RoutedEventArgs e)
        {
            SortDuplicateListColumns(x => x.Extension);
        }

        private void gridViewGroupIndex_Click(object sender, RoutedEventArgs e)
        {
            // GroupIndex is sorted as text, so 10 comes before 2 in ascending order.
            SortDuplicateListColumns(x => x.GroupIndex.ToString());
        }

        private void gridViewTitle_Click(object sender, RoutedEventArgs e)
        {
            SortDuplicateListColumns(x => x.Title);
        }

        private void gridViewAlbum_Click(object sender, RoutedEventArgs e)
        {
            SortDuplicateListColumns(x => x.Album);
        }

        private void gridViewArtist_Click(object sender, RoutedEventArgs e)
        {
            SortDuplicateListColumns(x => x.Artist);
        }

        private void gridViewGenre_Click(object sender, RoutedEventArgs e)
        {
            SortDuplicateListColumns(x => x.Genre);
        }

        private void gridViewTrack_Click(object sender, RoutedEventArgs e)
        {
            // Spaces become zeros before parsing, so a track of " 7" reads as 07, that is 7; a
            // value uint.Parse cannot read throws inside SortExcludedList, where the catch logs it
            // and leaves the list and direction unchanged.
            SortDuplicateListColumns_Integer(x => uint.Parse(x.Track.Replace(" ", "0")));
        }

        private void gridViewYear_Click(object sender, RoutedEventArgs e)
        {
            // Same space-to-zero parse as the track column, applied to the year text.
            SortDuplicateListColumns_Integer(x => uint.Parse(x.Year.Replace(" ", "0")));
        }

        private void gridViewBitrate_Click(object sender, RoutedEventArgs e)
        {
            SortDuplicateListColumns_Integer(x => x.BitRate);
        }
        private void gridViewDuration_Click(object sender, RoutedEventArgs e)
        {
            SortDuplicateListColumns_Integer(x => x.Duration_MS);
        }

        private void gridViewImgResolution_Click(object sender, RoutedEventArgs e)
        {
            // Sorts by PixelsCount, one number for an image's resolution, rather than by the shown
            // width and height.
            SortDuplicateListColumns_Integer(x => x.PixelsCount);
        }

        private void gridViewImgBitDepth_Click(object sender, RoutedEventArgs e)
        {
            SortDuplicateListColumns_Integer(x => x.BitDepth);
        }

        /// <summary>
        /// Wrapper for text keys; the generic SortExcludedList does the work, so this only fixes
        /// the key type for string columns.
        /// </summary>
        public void SortDuplicateListColumns(Func<MainWindow.FilesList_Complete, string> function)
        {
            SortExcludedList(function);
        }

        /// <summary>
        /// Wrapper for numeric keys; uint values from the track and year lambdas widen to long
        /// here.
        /// </summary>
        public void SortDuplicateListColumns_Integer(Func<MainWindow.FilesList_Complete, long> function)
        {
            SortExcludedList(function);
        }

        // Sorts by the column, turning the order at each click
        private void SortExcludedList<TKey>(Func<MainWindow.FilesList_Complete, TKey> function)
        {
            // OrderBy is deferred, but ToList forces the key lambda to run inside this try, so a
            // failing key is caught before the list or toggle changes.
            try
            {
                if (excludedListSortOrder == ListSortOrder.Ascending)
                {
                    // Replaces the static list with a new sorted List, so other code holding the
                    // old list object keeps the old order.
                    Classes.ScanEngine.excludedDuplicatesList = Classes.ScanEngine.excludedDuplicatesList.OrderBy(function).ToList();
                    excludedListSortOrder = ListSortOrder.Descending;
                }
                else
                {
                    // OrderByDescending is a stable sort, so items with equal keys keep their
                    // current relative order.
                    Classes.ScanEngine.excludedDuplicatesList = Classes.ScanEngine.excludedDuplicatesList.OrderByDescending(function).ToList();
                    excludedListSortOrder = ListSortOrder.Ascending;
                }

                // Rebinding points the view at the new list object; without it the ListView would
                // keep showing the replaced list.
                lvExcludedFiles.ItemsSource = null;
                lvExcludedFiles.ItemsSource = Classes.ScanEngine.excludedDuplicatesList;
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        #endregion LIST COLUMNS & LIST ACTIONS

        #region OTHER

        /// <summary>
        /// Sets each optional column from the compare method: FileHash hides every metadata column,
        /// MusicSearch shows the audio ones, ImageSearch shows the image ones, and any other value
        /// leaves the widths as the XAML sets them.
        /// </summary>
        private void ChangeDupFinderCompareMode_AfterScan(DupFinderCompareMethod dupFinderCompareMethod)
        {
            #region STANDARD SEARCH MODE

            if (dupFinderCompareMethod == DupFinderCompareMethod.FileHash)
            {
                // A GridViewColumn with Width 0 takes no room, which is how these columns are
                // hidden while still bound.
                gridViewAlbum.Width = 0;
                gridViewArtist.Width = 0;
                gridViewBitrate.Width = 0;
                gridViewDuration.Width = 0;
                gridViewGenre.Width = 0;
                gridViewImgBitDepth.Width = 0;
                gridViewImgPreview.Width = 0;
                gridViewImgResolution.Width = 0;
                gridViewTitle.Width = 0;
                gridViewTrack.Width = 0;
                gridViewYear.Width = 0;


                // The thumbnail slider and its label matter only for image previews, so they are
                // collapsed in this mode.
                sldDupImgPreviewThumbSize.Visibility = Visibility.Collapsed;
                tbPreview2.Visibility = Visibility.Collapsed;
            }

            #endregion STANDARD SEARCH MODE

            #region MUSIC SEARCH MODE

            else if (dupFinderCompareMethod == DupFinderCompareMethod.MusicSearch)
            {
                // Music widths come from the duplicates list's settings, so this dialog matches
                // the main list's column layout.
                gridViewAlbum.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_AlbumColumnWidth;
                gridViewArtist.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_ArtistColumnWidth;
                gridViewBitrate.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_BitrateColumnWidth;
                gridViewDuration.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_DurationColumnWidth;
                gridViewGenre.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_GenreColumnWidth;
                gridViewImgBitDepth.Width = 0;
                gridViewImgPreview.Width = 0;
                gridViewImgResolution.Width = 0;
                gridViewTitle.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_TitleColumnWidth;
                gridViewTrack.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_TrackColumnWidth;
                gridViewYear.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_YearColumnWidth;


                sldDupImgPreviewThumbSize.Visibility = Visibility.Collapsed;
                tbPreview2.Visibility = Visibility.Collapsed;
            }


            #endregion MUSIC SEARCH MODE

            #region IMAGE SEARCH MODE

            else if (dupFinderCompareMethod == DupFinderCompareMethod.ImageSearch)
            {
                gridViewAlbum.Width = 0;
                gridViewArtist.Width = 0;
                gridViewBitrate.Width = 0;
                gridViewDuration.Width = 0;
                gridViewGenre.Width = 0;
                gridViewImgBitDepth.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_BitDepthColumnWidth;
                // Unlike the other image columns, the preview width comes from an ExcludedList
                // setting, the same one the slider writes.
                gridViewImgPreview.Width = Data.Settings.Settings.Default.MainUI_ExcludedList_ImagePreviewColumnWidth;
                gridViewImgResolution.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_ResolutionColumnWidth;
                gridViewTitle.Width = 0;
                gridViewTrack.Width = 0;
                gridViewYear.Width = 0;

                sldDupImgPreviewThumbSize.Visibility = Visibility.Visible;
                tbPreview2.Visibility = Visibility.Visible;
                // Setting the slider's value can raise its ValueChanged event; the IsLoaded check
                // there keeps that event from rewriting settings while the constructor runs.
                sldDupImgPreviewThumbSize.Value = Data.Settings.Settings.Default.MainUI_ExcludedList_ImagePreviewColumnWidth;
            }

            #endregion IMAGE SEARCH MODE

        }



        private void sldDupImgPreviewThumbSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Minimum moves the value while the XAML loads, before any setting is read
            if (!IsLoaded) { return; }

            // The slider gives a double; the cast drops the fraction, so 120.8 becomes 120 for
            // both the setting and the column.
            int value = (int)sldDupImgPreviewThumbSize.Value;

            // Storing the width here makes the next ImageSearch dialog open at this size, since
            // ChangeDupFinderCompareMode_AfterScan reads the same setting.
            Data.Settings.Settings.Default.MainUI_ExcludedList_ImagePreviewColumnWidth = value;
            gridViewImgPreview.Width = value;

            // The decode width follows the slider only while the setting is not 421; when it holds
            // 421 it stays unchanged, whatever the slider shows.
            if (Data.Settings.Settings.Default.DecodePixelWidth_ImgPreviewOptimize != 421)
            {
                Data.Settings.Settings.Default.DecodePixelWidth_ImgPreviewOptimize = value;
            }
        }

        #endregion OTHER
    }
}
