/*
 * Shows the scan engine's folder-wise duplicate report in a list, sorts it, exports it to CSV, and
 * opens or copies the selected folder. All actions work on the static
 * ScanEngine.advancedDuplicatesReportList. Sorting replaces that list with a new one, so the
 * ListView's ItemsSource is reset after each sort. One sort-order field is shared by both sortable
 * columns and flips on every header click. Export runs in two steps: btnExport_Click chooses the
 * target path and stores it in a field, then ExportAdvDupReport writes the file on a worker thread
 * and reports back through the dispatcher.
 */
using DupInOut.Classes;
using static DupInOut.Classes.Enums;
using DupInOut.Data.Credentials;
using DupInOut.Data.Settings;
using DupInOut.Properties;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;


namespace DupInOut.UI
{
    /// <summary>
    /// Interaction logic for AdvancedReport.xaml
    /// </summary>
    public partial class AdvancedReport : Window
    {
        #region Global Variables

        /// <summary>
        /// Shared by the Folder and DuplicatesCount headers, so a click on either column flips the
        /// order left by the previous click, whichever column that was.
        /// </summary>
        ListSortOrder advancedReportColSortOrder;


        ErrorLogging errorLogging = new ErrorLogging();
        Functions functions = new Functions();
        UIHelper uiHelper = new UIHelper();


        /// <summary>
        /// Set by btnExport_Click before ExportAdvDupReport starts its thread. Read both by that
        /// thread and by the completion callback, which runs later on the UI thread.
        /// </summary>
        string advDupReportExportFileName;

        #endregion Global Variables

        #region Constructor

        public AdvancedReport()
        {
            InitializeComponent();
            uiHelper.OptimizeWindowSize(this, true);
        }

        #endregion Constructor

        #region Dialog Events

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Starting at Ascending means the first header click of either column sorts
            // descending.
            advancedReportColSortOrder = ListSortOrder.Ascending;

            // Load Scan Config records List
            lvAdvancedReport.ItemsSource = null;
            // The view binds straight to the static list object; clearing the source first makes
            // the ListView rebuild its items.
            lvAdvancedReport.ItemsSource = ScanEngine.advancedDuplicatesReportList;
        }

        private void tbDialogTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, so other buttons are ignored here.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Assigning DialogResult closes a window opened with ShowDialog; false marks the
            // dialog as dismissed.
            DialogResult = false;
        }

        private void lvAdvancedReport_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }

        private void lvAdvancedReport_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }

        #endregion Dialog Events

        #region Events

        private void FilePath_Click(object sender, RoutedEventArgs e)
        {
            // Sorts on the text of the folder path.
            SortAdvancedReportListColumns(x => x.Folder);
        }

        private void DuplicatesCount_Click(object sender, RoutedEventArgs e)
        {
            // Sorts on the count as a number, so 10 comes after 9 rather than before it.
            SortAdvancedReportListColumns_Integer(x => x.DuplicatesCount);
        }

        #endregion Events

        #region Button Events

        /// <summary>
        /// Flips the stored order and sorts in that new direction. Example: after loading, a click
        /// on Folder sorts descending and sets Descending; a following click on DuplicatesCount
        /// then sorts ascending.
        /// </summary>
        public void SortAdvancedReportListColumns(Func<MainWindow.AdvancedDuplicatesReportList, string> function)
        {
            try
            {                
                if (advancedReportColSortOrder == ListSortOrder.Ascending)
                {
                    // ToList creates a new list, which is written back to the static field, so
                    // other readers of ScanEngine see the sorted order too.
                    ScanEngine.advancedDuplicatesReportList = ScanEngine.advancedDuplicatesReportList.OrderByDescending(function).ToList();

                    advancedReportColSortOrder = ListSortOrder.Descending;
                }
                else
                {
                    ScanEngine.advancedDuplicatesReportList = ScanEngine.advancedDuplicatesReportList.OrderBy(function).ToList();

                    advancedReportColSortOrder = ListSortOrder.Ascending;
                }

                RefreshAdvancedReportList();
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// Same toggle as the string version, for numeric keys; the key type is the only
        /// difference.
        /// </summary>
        public void SortAdvancedReportListColumns_Integer(Func<MainWindow.AdvancedDuplicatesReportList, long> function)
        {
            try
            {
                if (advancedReportColSortOrder == ListSortOrder.Ascending)
                {
                    ScanEngine.advancedDuplicatesReportList = ScanEngine.advancedDuplicatesReportList.OrderByDescending(function).ToList();

                    advancedReportColSortOrder = ListSortOrder.Descending;
                }
                else
                {
                    ScanEngine.advancedDuplicatesReportList = ScanEngine.advancedDuplicatesReportList.OrderBy(function).ToList();

                    advancedReportColSortOrder = ListSortOrder.Ascending;
                }

                RefreshAdvancedReportList();
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// Clearing and then resetting the source makes the view show the replaced list object.
        /// </summary>
        private void RefreshAdvancedReportList(bool renumber = true)
        {
            try
            {
                lvAdvancedReport.ItemsSource = null;
                lvAdvancedReport.ItemsSource = ScanEngine.advancedDuplicatesReportList;
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        #endregion Button Events

        #region Buttons

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With nothing to export, no file dialog is shown at all.
                if(ScanEngine.advancedDuplicatesReportList == null || !ScanEngine.advancedDuplicatesReportList.Any())
                {
                    return;
                }

                // Captured once so the suggested file name carries the click time; hours and
                // minutes are joined with a dash because colons are not allowed in file names.
                DateTime startTime = DateTime.Now;

                // Initialize and configure SaveFile dialog
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Title = Dictionary.Default.Export_Button;
                saveFileDialog.InitialDirectory = Definitions.DocumentsFolderPath; // Documents folder as default
                saveFileDialog.Filter = $"{Dictionary.Default.CSV_Dropdown}|*.csv|{Dictionary.Default.AllFiles_Dropdown}|*.*";
                saveFileDialog.FileName = $@"Duplicates Report (Folder-wise) {startTime.ToString("M-dd-yyyy HH-mm")}";

                // Show the dialog
                var result = saveFileDialog.ShowDialog();

                // ShowDialog returns a nullable bool; only an explicit false stops the export
                // here.
                if (result == false) return; // User press Cancel

                // Stored for the worker thread, which cannot safely read the dialog.
                advDupReportExportFileName = saveFileDialog.FileName;

                // Removes a file the user chose to overwrite before the new content is written.
                if (File.Exists(advDupReportExportFileName))
                    functions.AwaitFileDeletion(advDupReportExportFileName, 1000); // Wait for up to 1,000 ms

                // Returns once the thread has started, so the file may not be written yet; write
                // errors are handled inside the thread, not by the catch below.
                ExportAdvDupReport();
            }
            catch (Exception ex)
            {
                uiHelper.ShowErrorMessage(this, Dictionary.Default.ExportSearchReport_Error, Dictionary.Default.Error_MsgCaption);
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        private void ExportAdvDupReport()
        {
            try
            {
                // Export on a background thread
                Thread thread = new Thread(() =>
                {
                    // As a background thread it does not keep the process alive if the application
                    // exits during the write.
                    Thread.CurrentThread.IsBackground = true;

                    // Checked again because the static list is read later, on this thread, and may
                    // have changed since the click.
                    if (ScanEngine.advancedDuplicatesReportList == null || !ScanEngine.advancedDuplicatesReportList.Any())
                    {
                        return;
                    }

                    // Setup Column headers
                    string csvData = $"\"{Dictionary.Default.Folder_Column}\",\"{Dictionary.Default.DuplicatesCount_Column}\",\" \"" + Environment.NewLine;

                    // Generate content for each row
                    csvData += string.Join(Environment.NewLine, ScanEngine.advancedDuplicatesReportList
                        .Select(x => string.Format("\"{0}\",\"{1}\",\" \"", x.Folder, x.DuplicatesCount)).ToArray());

                    // Save to file; a failure here is reported on the UI thread, as the outer catch does not see this thread
                    try { File.WriteAllText(advDupReportExportFileName, csvData); }
                    catch (Exception ex)
                    {
                        // Logged from the worker thread before the user is told on the UI thread.
                        errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
                        // WPF windows must be created on the UI thread, so the error box is queued
                        // to the dispatcher.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => uiHelper.ShowErrorMessage(this, Dictionary.Default.ExportSearchReport_Error, Dictionary.Default.Error_MsgCaption)));
                        return;
                    }

                    // Confirm completion and offer to open the exported file
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => // Special case: If this is called in non-ui thread, must use BeginInvoke delegate
                    {
                        // Display message box OK only.
                        var msgBoxOK = new MsgBox_OKOnly(Dictionary.Default.Success_MsgCaption, Dictionary.Default.TaskCompleted_Msg,
                            checkboxContent: Dictionary.Default.ExportDupListOpenFile_Checkbox)
                        { Owner = this };
                        // Modal and owned by this report window; the checkbox state is read only
                        // after it closes.
                        msgBoxOK.ShowDialog();

                        // Open exported file
                        if (msgBoxOK.ConditionalCheckboxStatus && File.Exists(advDupReportExportFileName))
                            Process.Start(advDupReportExportFileName);
                    }));
                });
                // The catch below sees only errors raised while creating or starting the thread.
                thread.Start();
            }
            catch (Exception ex)
            {
                // Reached only if the thread could not be set up.
                uiHelper.ShowErrorMessage(this, Dictionary.Default.ExportSearchReport_Error, Dictionary.Default.Error_MsgCaption);
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        #endregion Buttons

        #region Menu Events

        /// <summary>
        /// Passes the whole list; the selected row is found through each item's IsSelected flag.
        /// </summary>
        private void miOpenFolder_Click(object sender, RoutedEventArgs e)
        {
            OpenFolder(ScanEngine.advancedDuplicatesReportList);
        }

        /// <summary>
        /// Same lookup as Open Folder, but copies the path instead of opening it.
        /// </summary>
        private void miCopyFullPath_Click(object sender, RoutedEventArgs e)
        {
            CopyFullPath(ScanEngine.advancedDuplicatesReportList);
        }

        private void btnOpenAdvReport_Click(object sender, RoutedEventArgs e)
        {
            // Opens the button's drop-down menu, which offers Open Folder and Copy Full Path.
            uiHelper.OpenButtonContextMenu(sender, e);
        }

        #endregion Menu Events

        #region Menu Functions

        /// <summary>
        /// Copies the folder path of the first item flagged IsSelected. If several items are
        /// flagged, the current sort order decides which one is copied.
        /// </summary>
        public void CopyFullPath(List<MainWindow.AdvancedDuplicatesReportList> list)
        {
            try
            {
                // Null or empty input returns quietly, with nothing logged.
                if (list == null || !list.Any()) return;

                var entry = list.FirstOrDefault(i => i.IsSelected);

                if (entry == null) return;// No folder selected;

                // Puts the folder path on the clipboard as text; clipboard errors are caught and
                // logged below.
                Clipboard.SetDataObject(entry.Folder);
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// Opens the first selected item's folder by handing its path to Process.Start.
        /// </summary>
        public void OpenFolder(List<MainWindow.AdvancedDuplicatesReportList> list)
        {
            try
            {
                if (list == null || !list.Any()) return;

                // Uses the same selection rule as CopyFullPath, so both menu items act on the same
                // row.
                var entry = list.FirstOrDefault(i => i.IsSelected);

                if (entry == null) return;// No folder selected;

                // A missing or unreachable folder raises an exception here, which is logged and
                // not shown to the user.
                Process.Start(entry.Folder);
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        #endregion Menu Functions
    }
}
