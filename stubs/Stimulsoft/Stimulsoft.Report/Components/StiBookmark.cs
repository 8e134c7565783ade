// Stand-in for Stimulsoft.Report.Components.StiBookmark (Stimulsoft Reports): the bookmark tree of a
// rendered report.
using System.Collections.Generic;
using System.Linq;

namespace Stimulsoft.Report.Components
{
    public class StiBookmarksCollection : List<StiBookmark>
    {
    }

    public class StiBookmark
    {
        public StiBookmark() : this(string.Empty) { }

        public StiBookmark(string text)
        {
            Text = text;
            Bookmarks = new StiBookmarksCollection();
        }

        public string Text { get; set; }

        public StiBookmarksCollection Bookmarks { get; }

        /// <summary>The first child bookmark with that text, or null.</summary>
        public StiBookmark this[string text]
        {
            get { return Bookmarks.FirstOrDefault(b => b.Text == text); }
        }

        /// <summary>Adds a child bookmark with that text and gives it back.</summary>
        public StiBookmark Add(string text)
        {
            var bookmark = new StiBookmark(text);
            Bookmarks.Add(bookmark);
            return bookmark;
        }
    }
}
