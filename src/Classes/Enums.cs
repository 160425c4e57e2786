/*
 * Groups the program's named option sets as enums nested in one class; each enum numbers its
 * members from 0 in declaration order.
 */
namespace DupInOut.Classes
{
    public class Enums
    {
        /// <summary>
        /// Members run from smallest to largest unit, so the implicit values 0 to 4 rise with unit
        /// size.
        /// </summary>
        public enum FileSize
        {
            Bytes,
            KB,
            MB,
            GB,
            TB
        }

        public enum LicenseType
        {
            NotActivated,
            Regular,
            Trial
        }

        /// <summary>
        /// WriteApplicationLog ranks these against the numeric errorLoggingLevel setting: 1 keeps
        /// Basic only, 2 keeps Basic and Moderate, 3 keeps all but Intense, and NoLogging entries
        /// are always dropped; reordering the members breaks that pairing.
        /// </summary>
        public enum LoggingLevel
        {
            NoLogging,
            Basic,
            Moderate,
            AboveModerate,
            Intense
        }

        public enum DateTimeCompareResult
        {
            Equal,
            EarlierThan,
            LaterThan
        }

        public enum DateTimeCompareParameter
        {
            Day,
            Month,
            Year
        }

        public enum ListExportFormat
        {
            CSV,
            HTML
        }

        public enum DupFinderCompareMethod
        {
            FileHash,
            MusicSearch,
            ImageSearch
        }

        public enum ImageSimilarityThreshold
        {
            Level1,
            Level2,
            Level3
        }

        /// <summary>
        /// Has the same members as FolderCompareAction, but the two are distinct types and need a
        /// cast to convert.
        /// </summary>
        public enum OrganizerAction
        {
            Copy,
            Move
        }

        public enum OrganizerDatePattern
        {
            CreationDate,
            LastWriteDate
        }

        public enum ActivityFilter
        {
            All,
            Fixed,
            NotFixed,
            Failed
        }

        public enum RenamePattern
        {
            Prefix,
            Postfix
        }

        public enum SelectionType
        {
            SelectedFiles,
            CheckedFiles
        }

        public enum PowerOptions
        {
            DoNothing,
            Shutdown,
            Sleep
        }

        /// <summary>
        /// In WriteApplicationLog, NotApplicable writes the text with no timestamp, while Info,
        /// Warning and Error add a timestamp and a [Info], [Warn] or [Error] tag.
        /// </summary>
        public enum LogType
        {
            NotApplicable,
            Info,
            Warning,
            Error
        }

        public enum FileTypeFilterAction
        {
            Add,
            Edit,
            Remove,
            SortFilterNameCol,
            SortSelectedActionCol,
            SortExtensionsCol,
            RestoreDefaults,
            CheckActionMismatch
        }

        /// <summary>
        /// NotSorted comes last, so its value is 2 after Ascending 0 and Descending 1.
        /// </summary>
        public enum ListSortOrder
        {
            Ascending,
            Descending,
            NotSorted
        }

        public enum FolderCompareAction
        {
            Copy,
            Move
        }

        public enum FolderCompareCriteria
        {
            NameSizeDate,
            Content
        }

        public enum FolderCompareDepth
        {
            Toplevel,
            Subfolders
        }

        public enum PreviewFileType
        {
            Audio,
            Video
        }

        public enum MarkUnmarkToolDialogResponse
        {
            MarkUnmark,
            Exclude
        }
    }
}
