using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using static DupInOut.Classes.ScanEngine;
using static DupInOut.MainWindow;

namespace DupInOut.Classes
{
    public class Queries
    {
        // find next list
        public List<string> findNextList;

        // instantiate error logging
        private ErrorLogging errorLogging = new ErrorLogging();

        // instantiate functions class
        private Functions functions = new Functions();

        /// All LINQ queries here, return value is count of query items
        public int LinqAlgorithm(List<FilesList_Complete> list, Func<FilesList_Complete, bool> matchFoundFunction, Func<FilesList_Complete, bool> matchNotFoundFunction, Func<FilesList_Complete, bool> uncheckedMatchNotFoundFunction, bool mark)
        {
            try
            {
                if (list == null || !list.Any()) { return 0; }
                int totalItems = 0;

                if (mark)
                {
                    // Checked all except 0, mark all found and all but first not found (if found count 0)

                    // group results by hash
                    list.GroupBy(g => g.Hash)

                        // LAMBDA: only if mathing hash with found matchFoundFunction and with not found matchNotFoundFunction and count of uncheckedMatchNotFoundFunction is 0
                        .Where(g => g.Any(matchFoundFunction) && g.Any(matchNotFoundFunction) && g.Count(uncheckedMatchNotFoundFunction) == 0)

                        // do the following with groupped results by hash
                        .Select(g =>
                        {
                            // first occurence of not found
                            var keptItem = g.First(matchNotFoundFunction);

                            // set non found result to Checked false
                            keptItem.IsChecked = false;

                            // get list of found matchFoundFunction
                            var items = g.Where(matchFoundFunction)

                            // set found to Checked true
                            .Select(y => { y.IsChecked = true; return y; })
                            .ToList();

                            // add previous not found item to end of list
                            items.Add(keptItem);

                            // count successful, the unchecked kept item aside
                            totalItems += items.Count() - 1;

                            // return group
                            return items;

                            // execute query and return to list
                        }).ToList();



                    // group results by hash
                    list.GroupBy(g => g.Hash)

                        // LAMBDA: only if mathing hash with found; has matching not found but not the unselected match
                        .Where(g => g.Any(matchFoundFunction) && g.Any(matchNotFoundFunction) && g.Count(uncheckedMatchNotFoundFunction) > 0)

                        // do the following with groupped results by hash
                        .Select(g =>
                        {
                            // get list of found matchFoundFunction
                            var items = g.Where(matchFoundFunction)

                            // set found to Checked true
                            .Select(y => { y.IsChecked = true; return y; })
                            .ToList();

                            // count successful
                            totalItems += items.Count();

                            // return group
                            return items;

                            // execute query and return to list
                        }).ToList();



                    // group results by hash
                    list.GroupBy(g => g.Hash)

                    // LAMBDA: only if mathing hash with found and with no matching not found
                    .Where(g => g.Any(matchFoundFunction) && !g.Any(matchNotFoundFunction))

                    // do the following with groupped results by hash
                    .Select(g =>
                    {
                    // get list of found matchFoundFunction
                    var items = g.Where(matchFoundFunction)

                    // set found to Checked true
                    .Select(y => { y.IsChecked = true; return y; })
                    .ToList();

                    // count successful
                    totalItems += items.Count();

                    // first occurence of found
                    var keptItem = g.First(matchFoundFunction);

                    // set found result to Checked false
                    keptItem.IsChecked = false;

                    // remove from list
                    totalItems -= 1;

                    // add previous found item to end of list
                    items.Add(keptItem);

                    // return group
                    return items;

                    // execute query and return to list
                    }).ToList();




                }
                else if (!mark)
                {
                    // Checked all except 0, mark all found (non selected each hash pair)
                    list.Where(matchFoundFunction).ToList().ForEach(f => f.IsChecked = false);
                    totalItems = list.Where(matchFoundFunction).Count();
                }

                return totalItems;
            }
            catch (Exception exc)
            {
                // write to logfile
                errorLogging.WriteToLogFile(exc, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());

                // return number of items
                return 0;
            }
        }

        // find
        public int FindAlgorithm(List<FilesList_Complete> list, Func<FilesList_Complete, bool> matchFoundFunction, Brush highlightBackColor, Brush highlightForeColor, Brush findResetBackColor, Brush findResetForeColor)
        {
            try
            {
                // Find all items in list with condition
                var items = list.Where(matchFoundFunction).ToList();

                // reset colors
                foreach (var entry in list)
                {
                    // set initial colors
                    entry.BackColor = findResetBackColor;
                    entry.ForeColor = findResetForeColor;
                }

                // highlight items with select condition
                foreach (var entry in items)
                {
                    // highlighted colors
                    entry.BackColor = highlightBackColor;
                    entry.ForeColor = highlightForeColor;
                }

                // return number of items
                return items.Count();

            }
            catch (Exception exc)
            {
                // write to logfile
                errorLogging.WriteToLogFile(exc, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());

                // return number of items
                return 0;
            }
        }

        // find next
        public IEnumerable<IGrouping<int, FilesList_Complete>> FindNextAlgorithm(List<FilesList_Complete> list, Func<FilesList_Complete, bool> matchFoundFunction)
        {
            try
            {
                findNextList = new List<string>();

                // Find all items in list with condition
                var items = list.Where(matchFoundFunction).ToList();

                // populate item list
                findNextList.AddRange(items.Select(item => item.FullPath));

                // apply function WHERE the following are true
                return list.GroupBy(x => x.GroupIndex).Where(g => g.Any(x => x.FilePath == ""));


            }
            catch (Exception exc)
            {
                // write to logfile
                errorLogging.WriteToLogFile(exc, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());

                return null;
            }
        }

        // option : export or save exclusion list
        public int TransferItemsWithCondition(List<FilesList_Complete> sourceList, List<FilesList_Complete> targetList, Func<FilesList_Complete, bool> matchFoundFunction)
        {
            try
            {
                if (sourceList == null || !sourceList.Any()) return 0;

                // Extract items matching the condition from sourceList
                var matchingItems = sourceList.Where(matchFoundFunction).ToList();

                // Add matching items to targetList
                targetList.AddRange(matchingItems);

                // Remove matching items from sourceList
                List<FilesList_Complete> tmpList = new List<FilesList_Complete>(sourceList);

                sourceList.Clear();

                sourceList.AddRange(tmpList.Except(matchingItems));

                return matchingItems.Count();
            }
            catch (Exception exc)
            {
                // write to logfile
                errorLogging.WriteToLogFile(exc, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());

                // return number of items
                return 0;
            }
        }
    }
}
