// STAND-IN: not Outlook. A small in-memory replacement for Outlook's interop assembly, used where
// Outlook is not installed (the build takes it off Windows). It holds only the members that
// src/ calls. Its calendar lives in memory and starts empty, with no categories, as a new
// Outlook profile does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders
    {
        olFolderCalendar
    }

    public enum OlCategoryColor
    {
        olCategoryColorNone,
        olCategoryColorRed,
        olCategoryColorOrange,
        olCategoryColorPeach,
        olCategoryColorYellow,
        olCategoryColorGreen,
        olCategoryColorTeal,
        olCategoryColorOlive,
        olCategoryColorBlue,
        olCategoryColorPurple,
        olCategoryColorMaroon,
        olCategoryColorSteel,
        olCategoryColorDarkSteel,
        olCategoryColorGray,
        olCategoryColorDarkGray,
        olCategoryColorBlack,
        olCategoryColorDarkRed,
        olCategoryColorDarkOrange,
        olCategoryColorDarkPeach,
        olCategoryColorDarkYellow,
        olCategoryColorDarkGreen,
        olCategoryColorDarkTeal,
        olCategoryColorDarkOlive,
        olCategoryColorDarkBlue,
        olCategoryColorDarkPurple,
        olCategoryColorDarkMaroon
    }

    public class Application
    {
        // One profile for the process, so a new Application sees the same calendar.
        private static readonly NameSpace profile = new NameSpace();

        public NameSpace GetNamespace(string type)
        {
            return profile;
        }
    }

    public class NameSpace
    {
        private readonly MAPIFolder calendar = new MAPIFolder();

        public Categories Categories { get; } = new Categories();

        public MAPIFolder GetDefaultFolder(OlDefaultFolders folderType)
        {
            return calendar;
        }
    }

    public class Categories : IEnumerable
    {
        private readonly List<Category> categories = new List<Category>();

        public IEnumerator GetEnumerator()
        {
            return categories.GetEnumerator();
        }
    }

    public class Category
    {
        public string Name { get; set; }
        public OlCategoryColor Color { get; set; }
    }

    public class MAPIFolder
    {
        private readonly List<AppointmentItem> appointments = new List<AppointmentItem>();

        // Each read hands out a new collection over the folder's items, as Outlook does.
        public Items Items => new Items(appointments);
    }

    public class Items : IEnumerable
    {
        private List<AppointmentItem> items;

        internal Items(IEnumerable<AppointmentItem> items)
        {
            this.items = items.ToList();
        }

        // Kept for the caller; the stand-in's items have no recurrences to expand.
        public bool IncludeRecurrences { get; set; }

        // The program sorts by "Start" alone, the one key this stand-in orders by.
        public void Sort(string Property)
        {
            items = items.OrderBy(i => i.Start).ToList();
        }

        /// <summary>
        /// Keeps the items whose Start lies between the two quoted dates of a filter such as
        /// "[Start] >= 'from' AND [Start] <= 'to'", the dates in the current culture.
        /// </summary>
        public Items Restrict(string Filter)
        {
            var dates = Regex.Matches(Filter, "'([^']*)'").Cast<Match>()
                .Select(m => DateTime.Parse(m.Groups[1].Value, CultureInfo.CurrentCulture)).ToList();

            return new Items(items.Where(i => i.Start >= dates[0] && i.Start <= dates[1]));
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class AppointmentItem
    {
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Subject { get; set; }
        public string Location { get; set; }
        public string Body { get; set; }
        public string Categories { get; set; }
        public bool AllDayEvent { get; set; }
        public Inspector GetInspector { get; } = new Inspector();
    }

    /// <summary>
    /// The window that would show an item; the stand-in has no window to bring forward.
    /// </summary>
    public class Inspector
    {
        public void Activate()
        {
        }
    }
}
