/*
 * Gathers the WPF helpers the windows call: integer and size input conversion, folder and file
 * pickers that remember the last chosen folder, message boxes and result notices driven by user
 * settings, background colouring and renumbering of result rows, MRU lists stored as comma-joined
 * settings, taskbar flashing, tray balloons (UIHelper.Notifications.cs), the shell properties
 * sheet, audio playback and image loading. Most features read a switch from
 * Settings.Settings.Default and return early when it is off. An instance holds state shared across
 * calls: recentFolder links successive picker calls, and a single MediaPlayer serves every sound
 * played through that instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using DupInOut.Data.Constants;
using DupInOut.Data.Credentials;
using DupInOut.Data.Settings;
using DupInOut.UI;
using Microsoft.Win32;
using Settings = DupInOut.Data.Settings;

namespace DupInOut.Classes
{
    public partial class UIHelper
    {
        #region Global Declarations

        /// <summary>
        /// Parent folder of the last path chosen in the folder picker. Both pickers read it, but
        /// only InitiateFolderBrowserDialog updates it, so a file chosen in BrowseFileDialog never
        /// changes where the next picker opens.
        /// </summary>
        public string recentFolder;
        private ErrorLogging errorLogging = new ErrorLogging();
        /// <summary>
        /// One player shared by PlayAudio and PauseAudio for the life of this instance.
        /// </summary>
        private MediaPlayer mediaPlayer = new MediaPlayer();

        #endregion Global Declarations

        #region Flash Icon On Taskbar

        /// <summary>
        /// Native taskbar flash; with bInvert true the window's caption and taskbar button switch
        /// their active look once per call.
        /// </summary>
        [DllImport("user32")]
        public static extern int FlashWindow(IntPtr hwnd, bool bInvert);

        #endregion Flash Icon On Taskbar

        #region File Properties dialog

        /// <summary>
        /// Managed mirror of the shell's execute-info structure. The field order and sequential
        /// layout must match the native one. CharSet.Auto must agree with the ShellExecuteEx import
        /// so that strings marshal in the same width on both sides.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHELLEXECUTEINFO
        {
            /// <summary>
            /// Must hold the marshalled size of this struct; ShowFilePropertiesDialog fills it with
            /// Marshal.SizeOf.
            /// </summary>
            public int cbSize;
            public uint fMask;
            public IntPtr hwnd;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpVerb;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpFile;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpParameters;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpDirectory;
            public int nShow;
            public IntPtr hInstApp;
            public IntPtr lpIDList;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpClass;
            public IntPtr hkeyClass;
            public uint dwHotKey;
            public IntPtr hIcon;
            public IntPtr hProcess;
        }

        private const int SW_SHOW = 5;
        /// <summary>
        /// Mask flag that lets ShellExecuteEx run the properties verb on the file instead of
        /// launching it.
        /// </summary>
        private const uint SEE_MASK_INVOKEIDLIST = 12;

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);

        #endregion File Properties dialog

        #region Numberic TextBox Controls Value Validation

        /// <summary>
        /// Returns true only for text that int.TryParse accepts in the current culture. Null,
        /// empty, fractional or out-of-range input such as 2147483648 gives false. The catch turns
        /// any unexpected exception into false as well.
        /// </summary>
        public bool IsNumericTextBoxValueValidInt32(string textBoxControlText)
        {
            try
            {
                if (String.IsNullOrEmpty(textBoxControlText))
                {
                    return false;
                }
                else
                {
                    int result = 0;
                    if (!(int.TryParse(textBoxControlText, out result)))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion Numberic TextBox Controls Value Validation

        #region Convert Segments

        /// <summary>
        /// Maps two combo box selections to a byte count: sizeComboIndex picks one of 13 fixed
        /// amounts and unitComboIndex picks a power of 1024, from bytes up to gigabytes. For
        /// example, indexes 6 and 2 give 25 * 1024 * 1024 = 26,214,400. An unknown size index
        /// leaves the amount at 0 and an unknown unit index returns 0, so both give 0 rather than
        /// an error.
        /// </summary>
        public long ConvertSizeToBytes(int sizeComboIndex, int unitComboIndex)
        {
            long sizeByte = 0;
            switch (sizeComboIndex)
            {
                case 0:
                    sizeByte = 1;
                    break;

                case 1:
                    sizeByte = 2;
                    break;

                case 2:
                    sizeByte = 4;
                    break;

                case 3:
                    sizeByte = 6;
                    break;

                case 4:
                    sizeByte = 8;
                    break;

                case 5:
                    sizeByte = 10;
                    break;

                case 6:
                    sizeByte = 25;
                    break;

                case 7:
                    sizeByte = 50;
                    break;

                case 8:
                    sizeByte = 100;
                    break;

                case 9:
                    sizeByte = 250;
                    break;

                case 10:
                    sizeByte = 500;
                    break;

                case 11:
                    sizeByte = 750;
                    break;

                case 12:
                    sizeByte = 900;
                    break;

                default:
                    break;
            }

            // sizeByte is a long, so even the largest case, 900 GB = 966,367,641,600 bytes, is
            // multiplied without int overflow.
            switch (unitComboIndex)
            {
                case 0:
                    return sizeByte;

                case 1:
                    sizeByte = sizeByte * 1024;
                    return sizeByte;

                case 2:
                    sizeByte = sizeByte * 1024 * 1024;
                    return sizeByte;

                case 3:
                    sizeByte = sizeByte * 1024 * 1024 * 1024;
                    return sizeByte;

                default:
                    break;
            }

            return 0;
        }

        #endregion Convert Segments

        #region Focus Textbox Controls

        /// <summary>
        /// Selecting the text before focusing lets the user overwrite the whole value by typing.
        /// </summary>
        public void FocusTextboxControl(TextBox textbox)
        {
            textbox.SelectAll();
            textbox.Focus();
        }

        #endregion Focus Textbox Controls

        #region Controls Coloring

        /// <summary>
        /// Parses a colour string in any form BrushConverter accepts, such as a named colour or a
        /// #AARRGGBB value. Nothing here catches a conversion failure, so a bad string throws to
        /// the caller.
        /// </summary>
        public Brush GetColor(string settings)
        {
            BrushConverter converter = new BrushConverter();

            return (Brush)converter.ConvertFrom(settings);
        }

        #endregion Controls Coloring

        #region OpenFileDialog

        /// <summary>
        /// Opens the folder picker and returns every selected path, or null when the user cancels
        /// or anything throws. The start folder is recentFolder when MRUs are enabled,
        /// enableRecentFolder is true and that folder still exists; otherwise it comes from
        /// defaultDirectory or the Documents folder.
        /// </summary>
        public string[] InitiateFolderBrowserDialog(string title, string defaultDirectory, bool multiSelect = true, bool enableRecentFolder = true)
        {
            try
            {
                string initialFolder = "";

                if (Settings.Settings.Default.EnableMRUs && enableRecentFolder && !String.IsNullOrEmpty(recentFolder) && Directory.Exists(recentFolder))
                {
                    initialFolder = recentFolder;
                }
                else if (!String.IsNullOrEmpty(defaultDirectory) && Directory.Exists(defaultDirectory))
                {
                    initialFolder = defaultDirectory;
                }
                else
                {
                    initialFolder = Definitions.DocumentsFolderPath;
                }

                FolderSelectDialog dialog = new FolderSelectDialog(multiSelect)
                {
                    Title = title,
                    InitialDirectory = initialFolder
                };

                if (dialog.ShowDialog(IntPtr.Zero))
                {
                    if (enableRecentFolder)
                    {
                        // Stores the parent of the last selected path, so choosing C:\Data\Photos
                        // makes C:\Data the next start folder. A drive root has no parent and
                        // gives null, which the emptiness check in the next call skips.
                        recentFolder = Path.GetDirectoryName(dialog.FileName.Last());
                    }

                    return dialog.FileName;
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        #endregion OpenFileDialog

        #region Settings TreeView Events

        /// <summary>
        /// Click handler that opens the button's own context menu just below it. sender must be a
        /// Button with a ContextMenu assigned; otherwise the as-cast yields null and the first line
        /// throws.
        /// </summary>
        public void OpenButtonContextMenu(object sender, RoutedEventArgs e)
        {
            (sender as Button).ContextMenu.IsEnabled = true;
            (sender as Button).ContextMenu.PlacementTarget = (sender as Button);
            (sender as Button).ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            (sender as Button).ContextMenu.IsOpen = true;
        }

        #endregion Settings TreeView Events

        #region Messaging

        /// <summary>
        /// The %default% sentinel in title, compared without regard to case, is swapped for the
        /// localized error caption. The dialog is modal and owned by parentWindow, so it stays
        /// above that window until closed.
        /// </summary>
        public void ShowErrorMessage(Window parentWindow, string body, string title = ("%default%"))
        {
            if (title.Equals("%default%", StringComparison.OrdinalIgnoreCase)) { title = Dictionary.Default.Error_MsgCaption; }

            // Throughout this class the third argument is MessageBoxIconList.Error for error and
            // failure dialogs and 0 for plain messages.
            MsgBox_OKOnly MsgBox_OKOnly = new MsgBox_OKOnly(title, body, MessageBoxIconList.Error)
            {
                Owner = parentWindow
            };

            MsgBox_OKOnly.ShowDialog();
        }

        public void ShowMessageBox_OKOnly(Window parentWindow, string body, string title)
        {
            MsgBox_OKOnly MsgBox_OKOnly = new MsgBox_OKOnly(title, body, 0)
            {
                Owner = parentWindow
            };

            MsgBox_OKOnly.ShowDialog();
        }

        /// <summary>
        /// Shows how many rows a mark or unmark pass changed, unless the user has turned these
        /// notices off. On a non-zero count the number replaces the #x1 placeholder with digit
        /// grouping, so 12345 appears as 12,345 under an English culture.
        /// </summary>
        public void NotifyMarkUnmarkResults(int foundItems, bool mark, Window parentWindow)
        {
            try
            {
                if (!Settings.Settings.Default.DisplayMarkUnmarkResultsCount) { return; }

                string msg;
                string title;
                int iconType;

                // A zero count means the pass changed nothing, so the failure text and caption are
                // used with the error icon.
                if (foundItems == 0)
                {
                    msg = Dictionary.Default.MarkUnmarkFailed_Msg;
                    title = Dictionary.Default.MarkUnmarkFailed_MsgCaption;
                    iconType = MessageBoxIconList.Error;
                }
                else
                {
                    iconType = 0;

                    if (mark)
                    {
                        msg = Dictionary.Default.MarkFinished_Msg.Replace("#x1", String.Format("{0:n0}", foundItems));
                        title = Dictionary.Default.MarkFinished_MsgCaption;
                    }
                    else
                    {
                        msg = Dictionary.Default.UnmarkFinished_Msg.Replace("#x1", String.Format("{0:n0}", foundItems));
                        title = Dictionary.Default.UnmarkFinished_MsgCaption;
                    }
                }

                MsgBox_OKOnly MsgBox_OKOnly = new MsgBox_OKOnly(title, msg, iconType, "%dictionary_default%", false, Dictionary.Default.NeverRemind_Checkbox, false);

                MsgBox_OKOnly.ShowDialog();

                // Reads the never-remind checkbox after the modal dialog closes. Ticking it clears
                // the setting, so later calls return at the first check.
                if (MsgBox_OKOnly.ConditionalCheckboxStatus)
                {
                    Settings.Settings.Default.DisplayMarkUnmarkResultsCount = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure while building or showing the notice is reported in an error dialog
                // owned by parentWindow, then logged with this class and method name.
                MsgBox_OKOnly MsgBox_OKOnly = new MsgBox_OKOnly(Dictionary.Default.Error_MsgCaption, Dictionary.Default.Task_Failed_Msg, MessageBoxIconList.Error)
                {
                    Owner = parentWindow
                };

                MsgBox_OKOnly.ShowDialog();

                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// Same flow as NotifyMarkUnmarkResults, but for item removal, with its own texts, its own
        /// error message and its own DisplayItemsRemovalResultsCount switch.
        /// </summary>
        public void NotifyItemsRemovalResults(int foundItems, Window parentWindow)
        {
            try
            {
                if (!Settings.Settings.Default.DisplayItemsRemovalResultsCount) { return; }

                string msg;
                string title;
                int iconType;

                if (foundItems == 0)
                {
                    msg = Dictionary.Default.ItemsRemovalFailed_Msg;
                    title = Dictionary.Default.ItemsRemovalFailed_MsgCaption;
                    iconType = MessageBoxIconList.Error;
                }
                else
                {
                    iconType = 0;

                    msg = Dictionary.Default.ItemsRemovalFinished_Msg.Replace("#x1", String.Format("{0:n0}", foundItems));
                    title = Dictionary.Default.ItemsRemovalFinished_MsgCaption;
                }

                MsgBox_OKOnly MsgBox_OKOnly = new MsgBox_OKOnly(title, msg, iconType, "%dictionary_default%", false, Dictionary.Default.NeverRemind_Checkbox, false);

                MsgBox_OKOnly.ShowDialog();

                if (MsgBox_OKOnly.ConditionalCheckboxStatus)
                {
                    Settings.Settings.Default.DisplayItemsRemovalResultsCount = false;
                }
            }
            catch (Exception ex)
            {
                MsgBox_OKOnly MsgBox_OKOnly = new MsgBox_OKOnly(Dictionary.Default.Error_MsgCaption, Dictionary.Default.ItemsRemovalToolFailed_Error, MessageBoxIconList.Error)
                {
                    Owner = parentWindow
                };

                MsgBox_OKOnly.ShowDialog();

                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        #endregion Messaging

        #region Alternate Row Colors

        /// <summary>
        /// Colours result rows so that files sharing a hash form alternating bands. Groups come out
        /// in the order their first member appears in sourceList. The first group is numbered 1 and
        /// gets the group1 colours, the second gets the group2 colours, and so on. With renumber,
        /// each file also gets its GroupIndex and a 1-based FileIndex inside its group: hashes A,
        /// A, B, C give GroupIndex 1, 1, 2, 3 and FileIndex 1, 2, 1, 1.
        /// </summary>
        public void ApplyAlternateColors(List<MainWindow.FilesList_Complete> sourceList, Brush group1BackColor, Brush group1ForeColor, Brush group2BackColor, Brush group2ForeColor, bool renumber = true)
        {
            try
            {
                // The work runs on its own thread and this method returns as soon as that thread
                // starts, so colours and indexes may still be changing afterwards. IsBackground
                // keeps the thread from holding the process open at exit.
                Thread applyAlternateColorsThread = new Thread(() =>
                {
                    Thread.CurrentThread.IsBackground = true;

                    var groupedSource = sourceList.GroupBy(x => (x.Hash));

                    int groupIndex = 0;

                    foreach (var group in groupedSource)
                    {
                        groupIndex++;

                        int fileIndex = 1;

                        foreach (var file in group)
                        {
                            if (renumber)
                            {
                                file.GroupIndex = groupIndex;
                                file.FileIndex = fileIndex;
                            }

                            if (groupIndex % 2 != 0)
                            {
                                file.BackColor = group1BackColor;
                                file.ForeColor = group1ForeColor;
                            }
                            else
                            {
                                file.BackColor = group2BackColor;
                                file.ForeColor = group2ForeColor;
                            }

                            fileIndex++;
                        }
                    }
                });

                applyAlternateColorsThread.Start();
            }

            catch (Exception ex)
            {
                // Only failures in creating or starting the thread reach this catch; the lambda
                // runs later on the other thread.
                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// Same banding as ApplyAlternateColors, but it groups by the GroupIndex already on each
        /// row instead of by hash. Renumbering makes those indexes consecutive, so existing indexes
        /// 3, 3, 7 become 1, 1, 2.
        /// </summary>
        public void ApplyAlternateColors_FolderCompare(List<MainWindow.FilesList_Complete> sourceList, Brush group1BackColor, Brush group1ForeColor, Brush group2BackColor, Brush group2ForeColor, bool renumber = true)
        {
            try
            {
                Thread applyAlternateColorsThread = new Thread(() =>
                {
                    Thread.CurrentThread.IsBackground = true;

                    // GroupBy builds its whole lookup before it yields the first group, so
                    // rewriting GroupIndex inside the loop does not regroup rows already
                    // collected.
                    var groupedSource = sourceList.GroupBy(x => (x.GroupIndex));

                    int groupIndex = 0;

                    foreach (var group in groupedSource)
                    {
                        groupIndex++;

                        int fileIndex = 1;

                        foreach (var file in group)
                        {
                            if (renumber)
                            {
                                file.GroupIndex = groupIndex;
                                file.FileIndex = fileIndex;
                            }

                            if (groupIndex % 2 != 0)
                            {
                                file.BackColor = group1BackColor;
                                file.ForeColor = group1ForeColor;
                            }
                            else
                            {
                                file.BackColor = group2BackColor;
                                file.ForeColor = group2ForeColor;
                            }

                            fileIndex++;
                        }
                    }
                });

                applyAlternateColorsThread.Start();
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// Alternates colours row by row, with no grouping. The counter starts at 0, so the first
        /// row is even and gets the group2 colours, then group1, then group2 again. With renumber,
        /// FileIndex is set 0-based from that counter and GroupIndex is left as it is.
        /// </summary>
        public void ApplyAlternateRowColors(List<MainWindow.FilesList_Complete> sourceList, Brush group1BackColor, Brush group1ForeColor, Brush group2BackColor, Brush group2ForeColor, bool renumber = true)
        {
            try
            {
                Thread applyAlternateColorsThread = new Thread(() =>
                {
                    Thread.CurrentThread.IsBackground = true;

                    int fileIndex = 0;

                    foreach (var file in sourceList)
                    {
                        if (renumber)
                        {
                            file.FileIndex = fileIndex;
                        }

                        if (fileIndex % 2 != 0)
                        {
                            file.BackColor = group1BackColor;
                            file.ForeColor = group1ForeColor;
                        }
                        else
                        {
                            file.BackColor = group2BackColor;
                            file.ForeColor = group2ForeColor;
                        }

                        fileIndex++;
                    }
                });

                applyAlternateColorsThread.Start();
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        #endregion Alternate Row Colors

        #region Most Recently Used Items

        /// <summary>
        /// Adds the combo box's current text to the MRU list unless it is empty or already present
        /// (ignoring case). It then trims and rebinds the combo through LoadComboBoxMRU, keeping
        /// the typed text. New entries go to the end of the list, which is the end that trimming
        /// keeps.
        /// </summary>
        public void SaveComboBoxMRU(List<string> itemsList, ComboBox comboBox)
        {
            if (!Settings.Settings.Default.EnableMRUs) { return; }

            string newValue = comboBox.Text;

            if (String.IsNullOrEmpty(newValue) || itemsList.Any(x => x.Equals(newValue, StringComparison.OrdinalIgnoreCase))) { return; }

            itemsList.Add(newValue);
            itemsList = itemsList.Distinct().ToList();

            LoadComboBoxMRU(itemsList, comboBox, newValue);
        }

        /// <summary>
        /// Trims itemsList in place to Definitions.comboBoxHistoryLimit by removing the oldest
        /// entries at the front; with a limit of 10 and 12 entries, the first 2 go. It then binds
        /// the combo to a distinct copy. Clearing ItemsSource first makes the combo drop its old
        /// items before the new list is set. Setting Text afterwards restores newValue, which by
        /// default empties the box.
        /// </summary>
        public void LoadComboBoxMRU(List<string> itemsList, ComboBox comboBox, string newValue = "")
        {
            if (!Settings.Settings.Default.EnableMRUs) { return; }

            int limit = Definitions.comboBoxHistoryLimit;
            int listCount = itemsList.Count;

            if (listCount > limit)
            {
                itemsList.RemoveRange(0, Math.Min(listCount - limit, listCount));
            }

            comboBox.ItemsSource = null;
            comboBox.ItemsSource = itemsList.Distinct().ToList();
            comboBox.Text = newValue;
        }

        /// <summary>
        /// Stores the list as one comma-joined string under settingName and saves settings at once.
        /// Loading splits on commas, so an entry that itself contains a comma comes back as several
        /// entries.
        /// </summary>
        public void SaveComboBoxMRUToSettings(List<string> itemsList, string settingName)
        {
            if (!Settings.Settings.Default.EnableMRUs) { return; }

            Settings.Settings.Default[settingName] = String.Join(",", itemsList);
            Settings.Settings.Default.Save();
        }

        /// <summary>
        /// Appends the stored entries to itemsList without clearing it first, and drops exact
        /// duplicates only within the stored string. settingName must name an existing setting. An
        /// empty stored value adds nothing.
        /// </summary>
        public void LoadComboBoxMRUFromSettings(List<string> itemsList, string settingName)
        {
            if (!Settings.Settings.Default.EnableMRUs) { return; }

            string source = Settings.Settings.Default[settingName].ToString();

            if (!String.IsNullOrEmpty(source))
            {
                itemsList.AddRange(source.Split(',').Distinct().ToList());
            }
        }

        /// <summary>
        /// Blanks every stored MRU string. Lists already loaded into memory and combos bound to
        /// them keep their items until they are reloaded.
        /// </summary>
        public void ClearMRUs()
        {
            Settings.Settings.Default.Find_MRU = "";
            Settings.Settings.Default.FolderCompare_MRU = "";
            Settings.Settings.Default.MarkByHash_MRU = "";
            Settings.Settings.Default.MarkByName_MRU = "";
            Settings.Settings.Default.MarkByPath_MRU = "";
            Settings.Settings.Default.MoveToFolderTarget_MRU = "";
            Settings.Settings.Default.OrganizeTarget_MRU = "";
            Settings.Settings.Default.RenameFile_MRU = "";
        }

        #endregion Most Recently Used Items

        #region Taskbar Notification

        /// <summary>
        /// Does nothing when the FlashTaskbarIcon setting is off; otherwise flashes the given
        /// window's taskbar button once through its native handle.
        /// </summary>
        public void FlashTaskbarIcon(Window window)
        {
            if (!Settings.Settings.Default.FlashTaskbarIcon) { return; }

            FlashWindow(new WindowInteropHelper(window).Handle, true);
        }

        #endregion Taskbar Notification

        #region OpenFileDialog

        public string BrowseFileDialog(string dialogTitle, string supportedExtensionsList, string defaultExtension, string defaultDirectory = "", bool enableRecentFolder = true)
        {
            try
            {
                string initialFolder;

                if (Settings.Settings.Default.EnableMRUs && enableRecentFolder && !String.IsNullOrEmpty(recentFolder) && Directory.Exists(recentFolder))
                {
                    initialFolder = recentFolder;
                }
                else if (!String.IsNullOrEmpty(defaultDirectory) && Directory.Exists(defaultDirectory))
                {
                    initialFolder = defaultDirectory;
                }
                else
                {
                    initialFolder = Definitions.DocumentsFolderPath;
                }

                OpenFileDialog dialog = new OpenFileDialog
                {
                    DefaultExt = defaultExtension,
                    Filter = supportedExtensionsList,
                    InitialDirectory = initialFolder,
                    Title = dialogTitle
                };

                if (dialog.ShowDialog() == false) { return string.Empty; }

                return dialog.FileName;
            }
            catch
            {
                return string.Empty;
            }
        }

        #endregion OpenFileDialog

        #region Windows Explorer File Properties

        /// <summary>
        /// Opens the shell properties sheet for the given path and returns whether ShellExecuteEx
        /// succeeded. It is static because it uses no instance state.
        /// </summary>
        public static bool ShowFilePropertiesDialog(string Filename)
        {
            SHELLEXECUTEINFO info = new SHELLEXECUTEINFO
            {
                cbSize = Marshal.SizeOf(typeof(SHELLEXECUTEINFO)),
                lpVerb = "properties",
                lpFile = Filename,
                nShow = SW_SHOW,
                fMask = SEE_MASK_INVOKEIDLIST
            };

            return ShellExecuteEx(ref info);
        }

        #endregion Windows Explorer File Properties

        #region Window Optimal Size

        /// <summary>
        /// With ProportionalHeightWidth on, a window that would not fit the screen's work area is
        /// scaled down to it, keeping its designed proportions, and kept inside it; with
        /// changeMinValues its minimum size becomes that size. It runs when the window has been
        /// laid out, as windows sized to their content know their size only then.
        /// </summary>
        public void OptimizeWindowSize(Window window, bool changeMinValues = false)
        {
            if (!Settings.Settings.Default.ProportionalHeightWidth) { return; }

            window.Loaded += (sender, e) =>
            {
                Rect workArea = SystemParameters.WorkArea;
                double scale = Math.Min(1, Math.Min(workArea.Width / window.ActualWidth, workArea.Height / window.ActualHeight));

                if (scale < 1)
                {
                    window.SizeToContent = SizeToContent.Manual;
                    window.Width = window.ActualWidth * scale;
                    window.Height = window.ActualHeight * scale;
                }

                window.Left = Math.Max(workArea.Left, Math.Min(window.Left, workArea.Right - window.Width));
                window.Top = Math.Max(workArea.Top, Math.Min(window.Top, workArea.Bottom - window.Height));

                if (changeMinValues)
                {
                    window.MinWidth = window.Width;
                    window.MinHeight = window.Height;
                }
            };
        }

        #endregion Window Optimal Size

        #region Sounds

        /// <summary>
        /// fullPath must form an absolute URI, because new Uri rejects a relative path; that error,
        /// like any error from the player, is logged instead of thrown. Open replaces any media the
        /// shared player held, so a new sound stops the previous one.
        /// </summary>
        public void PlayAudio(string fullPath)
        {
            try
            {
                mediaPlayer.Open(new Uri(fullPath));
                mediaPlayer.Play();
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        public void PauseAudio(string fullPath)
        {
            try
            {
                if (!mediaPlayer.CanPause) { return; }

                mediaPlayer.Pause();
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        #endregion Sounds

        #region Images

        /// <summary>
        /// Loads an image fully into memory. OnLoad makes EndInit read the whole stream, so the
        /// using block can close the file and it is not held open afterwards. A missing or
        /// unreadable file, or data that is not an image, returns null. A decodePixelWidth above 0
        /// decodes the image at that width, which saves memory for previews.
        /// </summary>
        public BitmapImage GetImage(string filePath, int decodePixelWidth = 0)
        {
            try
            {
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    if (decodePixelWidth > 0) { image.DecodePixelWidth = decodePixelWidth; }
                    image.StreamSource = fs;
                    image.EndInit();

                    return image;
                }
            }
            catch
            {
                return null;
            }
        }
        #endregion Images
    }
}
