/*
 * Shows saved duplicate-scan activity histories and lets the user browse, filter and partly undo
 * them. Window_Loaded lists every history file in the history folder and derives each entry's
 * title and compare method from its file name. Choosing an entry, or an autoload path passed to
 * the constructor, sets the selected path and method and calls LoadActivity, which parses the file
 * into activityList and switches to the second tab. FilterActivity and btnUndo_Click both work
 * from activityList, so LoadActivity must have run first; the Back button returns to the history
 * list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DupInOut.Classes;
using static DupInOut.Classes.Enums;
using DupInOut.Data.Credentials;

namespace DupInOut.UI
{
    public partial class Activity : Window
    {
        
        /// <summary>
        /// The "fix" brush pair colours rows whose history shows an action and the "keep" pair
        /// colours all other rows. A non-empty autoloadActivityFullPath makes the window open that
        /// history directly once loaded, and autoloadActivityDupFinderCompareMethod then chooses
        /// which columns are shown.
        /// </summary>
        public Activity(Brush fixItemsBackColor, Brush fixItemsForeColor, Brush retainItemsBackColor, Brush retainItemsForeColor, string autoloadActivityFullPath = "", DupFinderCompareMethod autoloadActivityDupFinderCompareMethod = DupFinderCompareMethod.FileHash)
        {
            InitializeComponent();
            // Field initializers run before the constructor body, so uiHelper is already created
            // here.
            uiHelper.OptimizeWindowSize(this, true);

            // Only stored here; Window_Loaded applies them after the history list has been filled,
            // so the list behind the Back button is populated even when the window opens straight
            // into one activity.
            _autoloadActivityFullPath = autoloadActivityFullPath;
            _autoloadActivityDupFinderCompareMethod = autoloadActivityDupFinderCompareMethod;

            brushDupListItemsToFix_BackColor = fixItemsBackColor;
            brushDupListItemsToFix_ForeColor = fixItemsForeColor;

            brushDupListItemsToKeep_BackColor = retainItemsBackColor;
            brushDupListItemsToKeep_ForeColor = retainItemsForeColor;
        }

        /// <summary>
        /// Rows parsed from the currently open history file; null until LoadActivity first runs and
        /// replaced with a new list on every load. FilterActivity and the undo handler both read
        /// it.
        /// </summary>
        List<DupFile> activityList;

        Brush brushDupListItemsToFix_BackColor;
        Brush brushDupListItemsToFix_ForeColor;

        Brush brushDupListItemsToKeep_BackColor;
        Brush brushDupListItemsToKeep_ForeColor;

        string _autoloadActivityFullPath;
        DupFinderCompareMethod _autoloadActivityDupFinderCompareMethod;

        //-------------------------->
        public class DupFile
        {
            /// <summary>
            /// One row of a history file; every property except the two brushes keeps the raw text
            /// from its '$'-separated position, so values are shown as written, not parsed.
            /// </summary>
            public string FileName { get; set; }
            public string FilePath { get; set; }
            public string GroupIndex { get; set; }
            public string SizeReadable { get; set; }
            /// <summary>
            /// LoadActivity fills SizeInBytes from field 3 and SizeReadable from field 4, the
            /// reverse of the property order here.
            /// </summary>
            public string SizeInBytes { get; set; }
            public string Extension { get; set; }
            public string LastWriteTime { get; set; }
            public string CreationTime { get; set; }
            public string Hash { get; set; }
            public string Album { get; set; }
            public string Artist { get; set; }
            public string BitRate { get; set; }
            public string Duration { get; set; }
            public string Genre { get; set; }
            public string Title { get; set; }
            public string Track { get; set; }
            public string Year { get; set; }
            public string Resolution { get; set; }
            public string BitDepth { get; set; }
            /// <summary>
            /// Holds the localized label rather than the code from the file, so filtering and undo
            /// compare against the same dictionary labels that LoadActivity assigns.
            /// </summary>
            public string ActionTaken { get; set; }
            public string ActionDetails { get; set; }
            public string ActionDateTime { get; set; }
            /// <summary>
            /// Chosen per row by LoadActivity; FilterActivity overwrites them on the same objects
            /// that activityList holds.
            /// </summary>
            public Brush BackColor { get; set; }
            public Brush ForeColor { get; set; }
        }
        /// <summary>
        /// One entry in the history list, built only from a history file's name.
        /// </summary>
        public class ActivityLog
        {
            public string Title { get; set; }
            public string FullPath { get; set; }
            /// <summary>
            /// Read from the name suffix by IdentifyActivityDupFinderCompareMethod and later passed
            /// on to choose the visible columns.
            /// </summary>
            public DupFinderCompareMethod DupFinderCompareMethod { get; set; }
        }
        ErrorLogging errorLogging = new ErrorLogging();
        Functions functions = new Functions();
        UIHelper uiHelper = new UIHelper();
        //<--------------------------

        // On From Loaded
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Kept disabled until an activity has been loaded, since filtering needs activityList.
            cbActivityFilter.IsEnabled = false;
            //<-----
            DirectoryInfo historyFolder = new DirectoryInfo(Definitions.ActivityHistory_FolderName);
            // GetFiles throws if the history folder does not exist, and this handler has no try
            // block around it.
            FileInfo[] historyFiles = historyFolder.GetFiles("*" + Definitions.activityFileExt);
            List<ActivityLog> activityLogs = new List<ActivityLog>();
            foreach (var item in historyFiles)
            {
                string fileNameWithoutExt = Path.GetFileNameWithoutExtension(item.Name);
                // The title drops the last four characters of the name, and the compare method is
                // read from the first three of those four. For example, a name ending in "_02"
                // plus one more character gives a title without that tail and MusicSearch. A name
                // shorter than four characters makes Remove throw.
                activityLogs.Add(new ActivityLog { FullPath = item.FullName, Title = fileNameWithoutExt.Remove((fileNameWithoutExt.Length-4)), DupFinderCompareMethod = IdentifyActivityDupFinderCompareMethod(fileNameWithoutExt) });
            }
            //<-----
            lvActivities.ItemsSource = null;
            //<-----
            lvActivities.ItemsSource = activityLogs;
            //<-----
            if (string.IsNullOrEmpty(_autoloadActivityFullPath))
                return;
            // The autoload values go into the same two fields that lvActivities_SelectionChanged
            // sets, so LoadActivity treats them like a list selection.
            selectedActivityFullPath = _autoloadActivityFullPath;
            selectedActivityDupFinderCompareMethod = _autoloadActivityDupFinderCompareMethod;
            LoadActivity();
        }

        //btnBack
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Tab 0 holds the history list and tab 1 the parsed rows.
            tcPage.SelectedIndex = 0;

            lvDuplicateFiles.ItemsSource = null;

            // Clearing the selection lets the user pick the same history again, since selecting
            // the already-selected item raises no SelectionChanged; the event raised by clearing
            // returns early in lvActivities_SelectionChanged.
            lvActivities.SelectedItem = null;

            btnBack.IsEnabled = false;
            cbActivityFilter.IsEnabled = false;
        }

        // btnClose
        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog and hands false to the
            // caller.
            this.DialogResult = false;
        }

        //lvActivities
        string selectedActivityFullPath;
        /// <summary>
        /// Inputs of LoadActivity, set just before each call either from the list selection or from
        /// the autoload values.
        /// </summary>
        DupFinderCompareMethod selectedActivityDupFinderCompareMethod;
        private void lvActivities_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lvActivities == null)
                return;
            // Returns when the selection was cleared, as btnBack_Click does.
            if (lvActivities.SelectedItem == null)
                return;
            ActivityLog selectedItem = (sender as ListView).SelectedItem as ActivityLog;
            selectedActivityFullPath = selectedItem.FullPath;
            selectedActivityDupFinderCompareMethod = selectedItem.DupFinderCompareMethod;
            LoadActivity();
        }
        
        /// <summary>
        /// Parses the file at selectedActivityFullPath line by line, splitting each non-empty line
        /// on '$'. Fields 0–18 fill the file and media columns, and field 19 holds an action code
        /// that picks the label, the colours and whether detail and time come from fields 20 and 21
        /// or time alone from 20. On success it binds the rows, sets the columns for
        /// selectedActivityDupFinderCompareMethod and switches to tab 1 with the filter at index 0.
        /// Any exception, such as a line with too few fields, is logged and leaves the window on
        /// its current tab.
        /// </summary>
        private void LoadActivity ()
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                //------------------------------------
                activityList = new List<DupFile>();
                if (!File.Exists(selectedActivityFullPath))
                {
                    Mouse.OverrideCursor = null;
                    return;
                }
                //<-----
                string file;
                // The using covers the whole while loop, so the reader is closed when reading ends
                // or an exception leaves the loop.
                using (StreamReader sr = new StreamReader(selectedActivityFullPath))
                while ((file = sr.ReadLine()) != null)
                {
                    // Blank lines are skipped; every other line needs at least 20 fields, and 21
                    // or 22 for codes that read fields 20 and 21.
                    if (!string.IsNullOrEmpty(file))
                    {
                        string fileAction = string.Empty;
                        string actionDetails = string.Empty;
                        string actionTime = string.Empty;

                        // These defaults stay for "0", "d" and any unknown code; an unknown code
                        // also keeps an empty action label and empty detail and time.
                        Brush backColor = brushDupListItemsToKeep_BackColor;
                        Brush foreColor = brushDupListItemsToKeep_ForeColor;

                        if (file.Split('$')[19] == "0" || file.Split('$')[19] == "d")
                        {
                            fileAction = Data.Settings.Dictionary.Default.NoActionTaken_Label;
                            actionDetails = string.Empty;
                            actionTime = string.Empty;
                        }
                        else if (file.Split('$')[19] == "RENPRE")
                        {
                            fileAction = Data.Settings.Dictionary.Default.RenPreActionTaken_Label;
                            // For renames field 20 is the new file name in the same folder, which
                            // btnUndo_Click combines with FilePath to find the file.
                            actionDetails = file.Split('$')[20];
                            actionTime = file.Split('$')[21];
                            //--
                            backColor = brushDupListItemsToFix_BackColor;
                            foreColor = brushDupListItemsToFix_ForeColor;
                        }
                        else if (file.Split('$')[19] == "RENPOS")
                        {
                            fileAction = Data.Settings.Dictionary.Default.RenPosActionTaken_Label;
                            actionDetails = file.Split('$')[20];
                            actionTime = file.Split('$')[21];
                            //--
                            backColor = brushDupListItemsToFix_BackColor;
                            foreColor = brushDupListItemsToFix_ForeColor;
                        }
                        else if (file.Split('$')[19] == "DEL")
                        {
                            // DEL stores no detail, so its time is in field 20 rather than 21; BIN
                            // below uses the same layout.
                            fileAction = Data.Settings.Dictionary.Default.DelActionTaken_Label;
                            actionDetails = string.Empty;
                            actionTime = file.Split('$')[20];
                            //--
                            backColor = brushDupListItemsToFix_BackColor;
                            foreColor = brushDupListItemsToFix_ForeColor;
                        }
                        else if (file.Split('$')[19] == "MOV")
                        {
                            fileAction = Data.Settings.Dictionary.Default.MovActionTaken_Label;
                            // For moves field 20 is the destination folder, which btnUndo_Click
                            // joins with FileName to find the file.
                            actionDetails = file.Split('$')[20];
                            actionTime = file.Split('$')[21];
                            //--
                            backColor = brushDupListItemsToFix_BackColor;
                            foreColor = brushDupListItemsToFix_ForeColor;
                        }
                        else if (file.Split('$')[19] == "ERR")
                        {
                            // ERR rows get the fix colours here as well; the Failed filter later
                            // gives them the keep colours.
                            fileAction = Data.Settings.Dictionary.Default.ActionTakenFailed_Label;
                            actionDetails = file.Split('$')[20];
                            actionTime = file.Split('$')[21];
                            //--
                            backColor = brushDupListItemsToFix_BackColor;
                            foreColor = brushDupListItemsToFix_ForeColor;
                        }
                        else if (file.Split('$')[19] == "LNK")
                        {
                            fileAction = Data.Settings.Dictionary.Default.ShortcutActionTaken_Label;
                            actionDetails = file.Split('$')[20];
                            actionTime = file.Split('$')[21];
                            //--
                            backColor = brushDupListItemsToFix_BackColor;
                            foreColor = brushDupListItemsToFix_ForeColor;
                        }
                        else if (file.Split('$')[19] == "BIN")
                        {
                            fileAction = Data.Settings.Dictionary.Default.MoveToRecycleBin_ContextMenu;
                            actionDetails = string.Empty;
                            actionTime = file.Split('$')[20];
                            //--
                            backColor = brushDupListItemsToFix_BackColor;
                            foreColor = brushDupListItemsToFix_ForeColor;
                        }
                        else if (file.Split('$')[19] == "HLNK")
                        {
                            fileAction = Data.Settings.Dictionary.Default.ShortcutsHardLinkActionTaken_Label;
                            actionDetails = file.Split('$')[20];
                            actionTime = file.Split('$')[21];
                            //--
                            backColor = brushDupListItemsToFix_BackColor;
                            foreColor = brushDupListItemsToFix_ForeColor;
                        }

                        //<-------
                        activityList.Add(
                        new DupFile()
                        {
                            FileName = file.Split('$')[0],
                            FilePath = file.Split('$')[1],
                            GroupIndex = file.Split('$')[2],
                            SizeInBytes = file.Split('$')[3],
                            SizeReadable = file.Split('$')[4],
                            Extension = file.Split('$')[5],
                            LastWriteTime = file.Split('$')[6],
                            CreationTime = file.Split('$')[7],
                            Hash = file.Split('$')[8],

                            Album = file.Split('$')[9],
                            Artist = file.Split('$')[10],
                            BitRate = file.Split('$')[11],
                            Duration = file.Split('$')[12],
                            Genre = file.Split('$')[13],
                            Title = file.Split('$')[14],
                            Track = file.Split('$')[15],
                            Year = file.Split('$')[16],

                            Resolution = file.Split('$')[17],
                            BitDepth = file.Split('$')[18],

                            ActionTaken = fileAction,
                            ActionDetails = actionDetails,
                            ActionDateTime = actionTime,

                            BackColor = backColor,
                            ForeColor = foreColor

                        });
                    }
                }
                //<-----
                lvDuplicateFiles.ItemsSource = null;
                lvDuplicateFiles.ItemsSource = activityList;
                //<-----
                ChangeDupFinderCompareMode_AfterScan(selectedActivityDupFinderCompareMethod);
                //Add Scrolling (v1.1.2.2)
                if (lvDuplicateFiles.HasItems)
                    lvDuplicateFiles.ScrollIntoView(lvDuplicateFiles.Items[0]);
                //------------------------------------
                tcPage.SelectedIndex = 1;
                btnBack.IsEnabled = true;
                // If the filter held another index, this change raises
                // cbActivityFilter_SelectionChanged, which runs FilterActivity(All) and so
                // LoadActivity once more; when the index is already 0 no event is raised.
                cbActivityFilter.SelectedIndex = 0;
                cbActivityFilter.IsEnabled = true;
                //------------------------------------
                Mouse.OverrideCursor = null;
            }
            catch (Exception ex)
            {
                Mouse.OverrideCursor = null;
                // Logs the exception with this class name and the current method name obtained
                // through reflection.
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// DragMove is only valid while the left mouse button is down, hence the button check.
        /// </summary>
        private void tbDialogTitle_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        /// <summary>
        /// "All" reloads the file through LoadActivity, which also rebuilds the original row
        /// colours; the other filters copy rows of activityList whose action label matches into a
        /// new list and show it. The filtered rows are the same objects as in activityList, so
        /// giving them the keep colours recolours them there too until the next load.
        /// </summary>
        private void FilterActivity (ActivityFilter filterType)
        {
            try
            {
                // Nothing has been loaded yet, or the history had no rows, so there is nothing to
                // filter.
                if (activityList == null || !activityList.Any())
                    return;
                //-------------------
                Mouse.OverrideCursor = Cursors.Wait;
                //-------------------
                btnBack.IsEnabled = false;
                // Both controls stay disabled while the filter runs and are enabled again at the
                // end or by LoadActivity.
                cbActivityFilter.IsEnabled = false;
                //-------------------
                List<DupFile> filteredItem = new List<DupFile>();
                //-------------------
                if (filterType == ActivityFilter.All)
                {
                    // LoadActivity re-enables the controls itself and sets the combo box to index
                    // 0, which already matches "All", so no further selection event follows.
                    LoadActivity();
                }
                else if (filterType == ActivityFilter.Fixed)
                {
                    // Fixed covers every success label LoadActivity assigns; failed and no-action
                    // rows are left out, and rows with an unknown code, whose label is empty,
                    // appear only under All.
                    filteredItem = activityList.Where(x => x.ActionTaken == Data.Settings.Dictionary.Default.RenPreActionTaken_Label ||
                    x.ActionTaken == Data.Settings.Dictionary.Default.RenPosActionTaken_Label ||
                    x.ActionTaken == Data.Settings.Dictionary.Default.DelActionTaken_Label ||
                    x.ActionTaken == Data.Settings.Dictionary.Default.MovActionTaken_Label ||
                    x.ActionTaken == Data.Settings.Dictionary.Default.ShortcutActionTaken_Label ||
                    x.ActionTaken == Data.Settings.Dictionary.Default.MoveToRecycleBin_ContextMenu ||
                    x.ActionTaken == Data.Settings.Dictionary.Default.ShortcutsHardLinkActionTaken_Label).ToList();
                }
                else if (filterType == ActivityFilter.NotFixed)
                {
                    filteredItem = activityList.Where(x => x.ActionTaken == Data.Settings.Dictionary.Default.NoActionTaken_Label).ToList();
                }
                else if (filterType == ActivityFilter.Failed)
                {
                    filteredItem = activityList.Where(x => x.ActionTaken == Data.Settings.Dictionary.Default.ActionTakenFailed_Label).ToList();
                }
                if (filterType != ActivityFilter.All)
                {
                    //Change Color
                    filteredItem.ForEach(x => x.BackColor = brushDupListItemsToKeep_BackColor);
                    // Filtered views show every row in the keep colours, so the fix colours appear
                    // only in the full list.
                    filteredItem.ForEach(x => x.ForeColor = brushDupListItemsToKeep_ForeColor);
                    //<-----
                    lvDuplicateFiles.ItemsSource = null;
                    lvDuplicateFiles.ItemsSource = filteredItem;
                }
                //Add Scrolling (v1.1.2.2)
                if (lvDuplicateFiles.HasItems)
                    lvDuplicateFiles.ScrollIntoView(lvDuplicateFiles.Items[0]);
                //-------------------
                btnBack.IsEnabled = true;
                cbActivityFilter.IsEnabled = true;
                //-------------------
                Mouse.OverrideCursor = null;
            }
            catch (Exception ex)
            {
                Mouse.OverrideCursor = null;
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// Indexes 0 to 3 map to All, Fixed, NotFixed and Failed in that order, and any other index
        /// does nothing; items are matched by position, so the combo box item order must follow
        /// this.
        /// </summary>
        private void cbActivityFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (cbActivityFilter == null)
                    return;

                if (cbActivityFilter.SelectedItem == null)
                    return;
                //--
                if (cbActivityFilter.SelectedIndex == 0)
                {
                    FilterActivity(ActivityFilter.All);
                }
                else if (cbActivityFilter.SelectedIndex == 1)
                {
                    FilterActivity(ActivityFilter.Fixed);
                }
                else if (cbActivityFilter.SelectedIndex == 2)
                {
                    FilterActivity(ActivityFilter.NotFixed);
                } 
                else if (cbActivityFilter.SelectedIndex == 3)
                {
                    FilterActivity(ActivityFilter.Failed);
                }




            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        //Scan Mode
        //<----------------------
        private void ChangeDupFinderCompareMode_AfterScan(DupFinderCompareMethod dupFinderCompareMethod)
        {
            // Width 0 hides a column. FileHash hides all ten media columns, MusicSearch shows the
            // eight music columns at their saved widths, and ImageSearch shows only bit depth and
            // resolution; any other value leaves the widths unchanged.
            if (dupFinderCompareMethod == DupFinderCompareMethod.FileHash)
            {
                gridViewAlbum.Width = 0;
                gridViewArtist.Width = 0;
                gridViewBitDepth.Width = 0;
                gridViewBitrate.Width = 0;
                gridViewDuration.Width = 0;
                gridViewGenre.Width = 0;
                gridViewResolution.Width = 0;
                gridViewTitle.Width = 0;
                gridViewTrack.Width = 0;
                gridViewYear.Width = 0;
            }
            else if (dupFinderCompareMethod == DupFinderCompareMethod.MusicSearch)
            {
                gridViewAlbum.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_AlbumColumnWidth;
                gridViewArtist.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_ArtistColumnWidth;
                gridViewBitDepth.Width = 0;
                gridViewBitrate.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_BitrateColumnWidth;
                gridViewDuration.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_DurationColumnWidth;
                gridViewGenre.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_GenreColumnWidth;
                gridViewResolution.Width = 0;
                gridViewTitle.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_TitleColumnWidth;
                gridViewTrack.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_TrackColumnWidth;
                gridViewYear.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_YearColumnWidth;
            }
            else if (dupFinderCompareMethod == DupFinderCompareMethod.ImageSearch)
            {
                gridViewAlbum.Width = 0;
                gridViewArtist.Width = 0;
                gridViewBitDepth.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_BitDepthColumnWidth;
                gridViewBitrate.Width = 0;
                gridViewDuration.Width = 0;
                gridViewGenre.Width = 0;
                gridViewResolution.Width = Data.Settings.Settings.Default.MainUI_DuplicatesList_ResolutionColumnWidth;
                gridViewTitle.Width = 0;
                gridViewTrack.Width = 0;
                gridViewYear.Width = 0;
            }
        }
        //<----------------------

        private DupFinderCompareMethod IdentifyActivityDupFinderCompareMethod (string fileNameWithoutExt)
        {
            // Defaults to FileHash, so a suffix other than "_01", "_02" or "_03" falls back to it.
            // The test reads three characters starting four from the end; for "Scan_03x" (length
            // 8), Substring(4, 3) is "_03", giving ImageSearch.
            DupFinderCompareMethod dupFinderCompareMethod = DupFinderCompareMethod.FileHash;
            if (fileNameWithoutExt.Substring((fileNameWithoutExt.Length-4), 3) == "_01")
            {
                dupFinderCompareMethod = DupFinderCompareMethod.FileHash;
            }
            else if (fileNameWithoutExt.Substring((fileNameWithoutExt.Length-4), 3) == "_02")
            {
                dupFinderCompareMethod = DupFinderCompareMethod.MusicSearch;
            }
            else if (fileNameWithoutExt.Substring((fileNameWithoutExt.Length - 4), 3) == "_03")
            {
                dupFinderCompareMethod = DupFinderCompareMethod.ImageSearch;
            }
            return dupFinderCompareMethod;
        }

        // Puts renamed and moved files back where the history says they were
        private void btnUndo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Acts on the whole loaded history, whatever filter is currently shown.
                if (activityList == null || !activityList.Any())
                    return;
                //-------------------
                int undoneItems = 0;
                List<string> notUndoneItems = new List<string>();
                //-------------------
                foreach (DupFile item in activityList)
                {
                    // The path the file had when the history was written.
                    string originalFullPath = Path.Combine(item.FilePath, item.FileName);
                    string currentFullPath = null;

                    // Renames stay in FilePath under the new name from ActionDetails, while moves
                    // keep FileName in the folder from ActionDetails.
                    if (item.ActionTaken == Data.Settings.Dictionary.Default.RenPreActionTaken_Label || item.ActionTaken == Data.Settings.Dictionary.Default.RenPosActionTaken_Label)
                        currentFullPath = Path.Combine(item.FilePath, item.ActionDetails);
                    else if (item.ActionTaken == Data.Settings.Dictionary.Default.MovActionTaken_Label)
                        currentFullPath = Path.Combine(item.ActionDetails, item.FileName);
                    else if (item.ActionTaken == Data.Settings.Dictionary.Default.NoActionTaken_Label || item.ActionTaken == Data.Settings.Dictionary.Default.ActionTakenFailed_Label)
                        continue;
                    //-- Deleted, recycled and linked files cannot come back
                    if (currentFullPath == null || !File.Exists(currentFullPath) || File.Exists(originalFullPath))
                    {
                        // Reached when the action has no way back (currentFullPath is null, which
                        // includes rows with an unknown code), when the file is no longer at its
                        // recorded new place, or when something already sits at the original path,
                        // where File.Move would throw rather than overwrite.
                        notUndoneItems.Add(originalFullPath);
                        continue;
                    }
                    //-------------------
                    try
                    {
                        // Recreates the original folder if it has been removed since; does nothing
                        // when it exists.
                        Directory.CreateDirectory(item.FilePath);
                        File.Move(currentFullPath, originalFullPath);
                        undoneItems++;
                    }
                    catch (Exception)
                    {
                        // The inner try keeps one failed move from stopping the remaining items;
                        // each failure is reported by its original path.
                        notUndoneItems.Add(originalFullPath);
                    }
                }
                //-------------------
                string msg = Data.Settings.Dictionary.Default.UndoFinished_Msg.Replace("#x1", undoneItems.ToString("n0"));
                // "#x1" in the message is replaced by the count formatted with "n0", e.g. 1234
                // becomes "1,234" under an English culture; paths that could not be restored are
                // appended one per line.
                if (notUndoneItems.Any())
                    msg += Environment.NewLine + Environment.NewLine + Data.Settings.Dictionary.Default.UndoNotPossible_Msg + Environment.NewLine + string.Join(Environment.NewLine, notUndoneItems);
                // The Success caption is used even when the message lists items that were not
                // undone.
                uiHelper.ShowMessageBox_OKOnly(this, msg, Data.Settings.Dictionary.Default.Success_MsgCaption);
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }
    }
}
