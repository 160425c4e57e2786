using System.Collections.Generic;
using static DupInOut.Classes.Functions;
using static DupInOut.MainWindow;

namespace DupInOut.Classes
{
    public static class ScanEngine
    {
        #region General
        // DupInOut
        public static List<FilesList_Complete> duplicatesList = new List<FilesList_Complete>();
        public static List<FilesList_Complete> excludedDuplicatesList = new List<FilesList_Complete>();
        public static List<AdvancedDuplicatesReportList> advancedDuplicatesReportList = new List<AdvancedDuplicatesReportList>();

        #endregion

        #region Folder Compare
        // FolderCompare
        public static List<FilesList_Complete> identicalFiles_FolderCompare = new List<FilesList_Complete>();
        public static List<FilesList_Complete> differentFiles_FolderCompare = new List<FilesList_Complete>();
        public static List<FilesList_Complete> folder1AdditionalFiles_FolderCompare = new List<FilesList_Complete>();
        public static List<FilesList_Complete> folder2AdditionalFiles_FolderCompare = new List<FilesList_Complete>();
        public static List<FilesList_Complete> folderCompareActionList = new List<FilesList_Complete>();
        public static List<FilesList_Complete> folderCompareNoActionList = new List<FilesList_Complete>();
        #endregion

    }
}
