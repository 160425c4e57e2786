using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using DupInOut.Data.Credentials;

namespace DupInOut
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Global Declarations

        /// <summary>
        /// The Skins folder beside the program; Skins_VM lists the skin files in it.
        /// </summary>
        public static string skinFilesDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Definitions.SkinFiles_FolderName);

        #endregion Global Declarations

        public MainWindow(object sender, StartupEventArgs e)
        {
            InitializeComponent();
        }

        #region List Rows

        /// <summary>
        /// Base of the list rows: raises PropertyChanged for the values the lists show and the
        /// colours UIHelper sets from a background thread.
        /// </summary>
        public class NotifyingRow : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            protected void SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// A file of the duplicates, excluded and folder-compare lists.
        /// </summary>
        public class FilesList_Complete : NotifyingRow
        {
            private bool isChecked, isSelected;
            private Brush backColor, foreColor;
            private string fileName;
            private int groupIndex, fileIndex;

            public bool IsChecked { get { return isChecked; } set { SetField(ref isChecked, value); } }
            public bool IsSelected { get { return isSelected; } set { SetField(ref isSelected, value); } }
            public Brush BackColor { get { return backColor; } set { SetField(ref backColor, value); } }
            public Brush ForeColor { get { return foreColor; } set { SetField(ref foreColor, value); } }
            public string FileName { get { return fileName; } set { SetField(ref fileName, value); } }
            public int GroupIndex { get { return groupIndex; } set { SetField(ref groupIndex, value); } }
            public int FileIndex { get { return fileIndex; } set { SetField(ref fileIndex, value); } }

            public string FullPath { get; set; }
            public string FilePath { get; set; }
            public string FileNameWithoutExt { get; set; }
            public string Extension { get; set; }
            public string Drive { get; set; }
            public long SizeInBytes { get; set; }
            public string SizeReadable { get; set; }
            public string Hash { get; set; }
            public DateTime CreationTime { get; set; }
            public DateTime LastWriteTime { get; set; }
            public DateTime DateModified { get { return LastWriteTime; } }
            public DateTime DateCreated { get { return CreationTime; } }
            public string ActionLog { get; set; }

            // Music tags
            public string Title { get; set; }
            public string Artist { get; set; }
            public string Album { get; set; }
            public string Genre { get; set; }
            public string Track { get; set; }
            public string Year { get; set; }
            public int BitRate { get; set; }
            public TimeSpan Duration { get; set; }
            public long Duration_MS { get; set; }

            // Image details
            public string Resolution { get; set; }
            public int BitDepth { get; set; }
            public long PixelsCount { get; set; }
        }

        /// <summary>
        /// A folder of the advanced report and how many duplicates lie in it.
        /// </summary>
        public class AdvancedDuplicatesReportList : NotifyingRow
        {
            private bool isSelected;

            public string Folder { get; set; }
            public long DuplicatesCount { get; set; }
            public bool IsSelected { get { return isSelected; } set { SetField(ref isSelected, value); } }
        }

        /// <summary>
        /// A file-type filter: its name, Include or Exclude, and its extensions.
        /// </summary>
        public class FiltersList
        {
            public string FilterName { get; set; }
            public string SelectedAction { get; set; }
            public string Extensions { get; set; }
        }

        #endregion List Rows
    }
}
