/*
 * Searches a list of file entries for text in one chosen column and colors the rows it finds,
 * either all at once or one row at a time. FindAll and FindNext both fill the static searchResults
 * list of matching full paths through SearchFunction. SearchFunction tests each entry with
 * IsMatch, which compares the query against the text that GetFieldValue takes from the chosen
 * column. The results and the FindNext position are static, so every Search instance shares them,
 * and ResetSearch starts a fresh cycle. An error in either public method is logged and the search
 * state is cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using DupInOut.Data.Settings;
using DupInOut.UI;
using static DupInOut.MainWindow;
using static DupInOut.Data.Settings.Dictionary;


namespace DupInOut.Classes
{
	public class Search
	{
		private readonly ErrorLogging errorLogging = new ErrorLogging();

		/// <summary>
		/// Holds FullPath values rather than entries, so rows are matched back by path; an entry
		/// whose path appears here gets highlighted.
		/// </summary>
		public static List<string> searchResults = new List<string>();
		/// <summary>
		/// Index into searchResults of the row FindNext shows next; 0 tells FindNext to run the
		/// search again before stepping.
		/// </summary>
		private static int findNextIndex = 0;

		/// <summary>
		/// Resets the cycle, clears every row's colors, then highlights all matches and returns how
		/// many paths matched, or 0 on empty input, no match or an error.
		/// </summary>
		public int FindAll(List<FilesList_Complete> filesList, string query, string field, System.Windows.Window parentWindow, bool matchWholeWord = false, bool matchCase = false)
		{
			try
			{
				ResetSearch();

				if (filesList == null || !filesList.Any() || string.IsNullOrEmpty(query) || string.IsNullOrEmpty(field))
				{
					return 0;
				}

				// Removes highlighting left by an earlier search, so only the new matches stand
				// out.
				filesList.ForEach(x =>
				{
					x.BackColor = Settings.brushDupListCellFindResetBackColor;
					x.ForeColor = Settings.brushDupListCellFindResetForeColor;
				});

				SearchFunction(filesList, query, field, matchWholeWord, matchCase);

				if (!searchResults.Any() || searchResults == null)
				{
					_ = new MsgBox_OKOnly(Default.FindKeywordNotFound_MsgCaption, Default.FindKeywordNotFound_Msg.Replace("#x1", query), (int)MsgBox_OKOnly.msgIcons.Information, "%dictionary_default%", false, "%no_checkbox%", false)
					{
						Owner = parentWindow
					}.ShowDialog();
					return 0;
				}

				// Matching by path means entries sharing a FullPath are all highlighted together.
				foreach (FilesList_Complete file in filesList.Where(x => searchResults.Contains(x.FullPath)))
				{
					file.BackColor = Settings.brushDupListCellMatchFoundBackColor;
					file.ForeColor = Settings.brushDupListCellMatchFoundForeColor;
				}

				return searchResults.Count();
			}
			catch (Exception ex)
			{
				ResetSearch();
				errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
				return 0;
			}
		}

		/// <summary>
		/// Each call highlights and selects one match and then moves the index on, showing a
		/// completion message after the last match.
		/// </summary>
		public void FindNext(ListView listViewControl, List<FilesList_Complete> filesList, string query, string field, System.Windows.Window parentWindow, bool matchWholeWord = false, bool matchCase = false)
		{
			try
			{
				if (filesList == null || !filesList.Any() || string.IsNullOrEmpty(query) || string.IsNullOrEmpty(field))
				{
					ResetSearch();
					return;
				}

				// Query, field and flags are read only at the start of a cycle; later calls step
				// through the paths found then, even if the arguments change.
				if (findNextIndex == 0)
				{
					SearchFunction(filesList, query, field, matchWholeWord, matchCase);
				}

				filesList.ForEach(x =>
				{
					x.BackColor = Settings.brushDupListCellFindResetBackColor;
					x.ForeColor = Settings.brushDupListCellFindResetForeColor;
				});

				int totalResults = searchResults.Count();

				// With 3 results, calls one to three show results 0, 1 and 2. The fourth call
				// finds index 3 >= 3, resets and reports completion, and the fifth call searches
				// anew.
				if (totalResults != 0 && findNextIndex >= totalResults)
				{
					ResetSearch();
					_ = new MsgBox_OKOnly(Default.FindNextFinished_MsgCaption, Default.FindNextFinished_Msg, (int)MsgBox_OKOnly.msgIcons.Done, "%dictionary_default%", false, "%no_checkbox%", false)
					{
						Owner = parentWindow
					}.ShowDialog();
					return;
				}

				// An empty result leaves the index at 0, so the next call searches again.
				if (!searchResults.Any() || searchResults == null)
				{
					_ = new MsgBox_OKOnly(Default.FindKeywordNotFound_MsgCaption, Default.FindKeywordNotFound_Msg.Replace("#x1", query), (int)MsgBox_OKOnly.msgIcons.Information, "%dictionary_default%", false, "%no_checkbox%", false)
					{
						Owner = parentWindow
					}.ShowDialog();
					return;
				}

				FilesList_Complete item = filesList.FirstOrDefault(x => x.FullPath.Equals(searchResults[findNextIndex]));

				item.BackColor = Settings.brushDupListCellMatchFound2BackColor;
				item.ForeColor = Settings.brushDupListCellMatchFound2ForeColor;
				listViewControl.SelectedItem = item;
				if (listViewControl.HasItems)
				{
					listViewControl.ScrollIntoView(listViewControl.SelectedItem);
				}

				// Advanced only after the row is shown, so a failure above leaves the same result
				// to be shown next time.
				findNextIndex++;
			}
			catch (Exception ex)
			{
				ResetSearch();
				errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
			}
		}

		public void ResetSearch()
		{
			findNextIndex = 0;
			searchResults.Clear();
		}

		/// <summary>
		/// Clears and refills the shared list in the order of filesList, so FindNext visits matches
		/// top to bottom.
		/// </summary>
		private void SearchFunction(List<FilesList_Complete> filesList, string query, string field, bool matchWholeWord = false, bool matchCase = false)
		{
			searchResults.Clear();

			List<string> results = filesList.Where(file => IsMatch(file, query, field, matchWholeWord, matchCase))
				.Select(file => file.FullPath)
				.ToList();

			searchResults.AddRange(results);
		}

		/// <summary>
		/// Whole word compares the entire column value: "song" matches "Song" when case is ignored,
		/// but never "My Song". Without it any substring matches. An unknown field yields null, the
		/// comparison then throws, and the calling method's catch resets the search and logs the
		/// error.
		/// </summary>
		private bool IsMatch(FilesList_Complete file, string query, string field, bool matchWholeWord, bool matchCase)
		{
			string value = GetFieldValue(file, field);
			if (matchCase)
			{
				return matchWholeWord ? value == query : value.Contains(query);
			}
			return matchWholeWord ? value.ToLower() == query.ToLower() : value.ToLower().Contains(query.ToLower());
		}

		/// <summary>
		/// Maps a column name to the entry's value, testing names in order. Numeric columns become
		/// text, so a query "128" can match a bitrate of 128. Returns null when no name matches.
		/// </summary>
		private string GetFieldValue(FilesList_Complete file, string field)
		{
			if (field == Default.FullPath_Column)
			{
				return file.FullPath;
			}
			else if (field == Default.FileName_Column)
			{
				return file.FileName;
			}
			else if (field == Default.FilePath_Column)
			{
				return file.FilePath;
			}
			else if (field == Default.FileType_Column)
			{
				return file.Extension;
			}
			else if (field == Default.GroupIndex_Column)
			{
				return file.GroupIndex.ToString();
			}
			else if (field == Default.FileSize_Readable_Column)
			{
				return file.SizeReadable;
			}
			else if (field == Default.FileSize_Bytes_Column)
			{
				return file.SizeInBytes.ToString();
			}
			else if (field == Default.FileHash_Column)
			{
				return file.Hash;
			}
			else if (field == Default.Title_Column)
			{
				return file.Title;
			}
			else if (field == Default.Album_Column)
			{
				return file.Album;
			}
			else if (field == Default.Artist_Column)
			{
				return file.Artist;
			}
			else if (field == Default.Bitrate_Column)
			{
				return file.BitRate.ToString();
			}
			else if (field == Default.Genre_Column)
			{
				return file.Genre;
			}
			else if (field == Default.Track_Column)
			{
				return file.Track;
			}
			else if (field == Default.Year_Column)
			{
				return file.Year;
			}
			else if (field == Default.Duration_Column)
			{
				return file.Duration.ToString();
			}
			else if (field == Default.Resolution_Column)
			{
				return file.Resolution;
			}
			else if (field == Default.BitDepth_Column)
			{
				return file.BitDepth.ToString();
			}
			else if (field == "%drive%")
			{
				return file.Drive;
			}
			else if (field == "%filename_noext%")
			{
				return file.FileNameWithoutExt;
			}

			return null;
		}
	}
}
