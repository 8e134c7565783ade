// Stand-in for Stimulsoft.Report.StiReport (Stimulsoft Reports), a report engine that can't be had here.
// It keeps its template pages, rendered pages, bookmarks and dictionary, and saves and loads them in the
// stand-in's own XML form (StiDocumentSerializer). Render is plain: each template page becomes one
// rendered page, with no data and no scripts. Export writes that same XML form, not PDF, Excel or Word;
// printing and the preview window need the real engine and say so.
using System;
using System.Collections.Generic;
using System.IO;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Dictionary;
using Stimulsoft.Report.Engine;
using Stimulsoft.Report.Export;

namespace Stimulsoft.Report
{
    public enum StiReportUnitType
    {
        Centimeters,
    }

    public enum StiReportCacheMode
    {
        Off,
        On,
    }

    public enum StiExportFormat
    {
        Pdf,
        Excel,
        Excel2007,
        ExcelXmlTable,
        Word2007,
    }

    public class StiReport : IDisposable
    {
        public StiReport()
        {
            Pages = new StiPagesCollection(this);
            RenderedPages = new StiPagesCollection(this);
            Dictionary = new StiDictionary(this);
            DataStore = new StiDataCollection();
            BusinessObjectsStore = new StiDataCollection();
            Bookmark = new StiBookmark();
            ReportUnit = StiReportUnitType.Centimeters;
            Pages.Add(new StiPage { Name = "Page1" });
        }

        public string ReportName { get; set; }

        /// <summary>Any object the program keeps with the report.</summary>
        public object Tag { get; set; }
        public StiReportUnitType ReportUnit { get; set; }
        public StiReportCacheMode ReportCacheMode { get; set; }

        /// <summary>The template pages.</summary>
        public StiPagesCollection Pages { get; private set; }

        /// <summary>The pages of the rendered document.</summary>
        public StiPagesCollection RenderedPages { get; private set; }

        public StiDictionary Dictionary { get; private set; }

        /// <summary>Data registered with the report.</summary>
        public StiDataCollection DataStore { get; }

        /// <summary>Objects registered as business objects, before the dictionary is synchronized.</summary>
        public StiDataCollection BusinessObjectsStore { get; }

        /// <summary>The root of the rendered document's bookmarks.</summary>
        public StiBookmark Bookmark { get; set; }

        /// <summary>The compiled form of the report; the stand-in compiles nothing, so it stays null.</summary>
        public StiReport CompiledReport { get; private set; }

        public bool IsCompiled { get { return CompiledReport != null; } }

        /// <summary>Registers an object whose properties the report reads as business objects.</summary>
        public void RegBusinessObject(string name, object value)
        {
            BusinessObjectsStore.Add(new StiData(name, value));
        }

        /// <summary>Plain rendering: the rendered document is a copy of each template page.</summary>
        public void Render(bool showProgress)
        {
            RenderedPages.Clear();
            foreach (StiPage page in Pages)
            {
                var rendered = (StiPage)page.Clone();
                if (rendered.ExcelSheet != null && rendered.ExcelSheetValue == null)
                    rendered.ExcelSheetValue = rendered.ExcelSheet.Value;
                RenderedPages.Add(rendered);
            }
        }

        /// <summary>Renders as <see cref="Render"/> does; the WPF engine draws nothing more here.</summary>
        public void RenderWithWpf(bool showProgress)
        {
            Render(showProgress);
        }

        /// <summary>Loads the template pages of a file written by <see cref="SaveDocument(string)"/>.</summary>
        public void Load(string path)
        {
            StiReport loaded = StiDocumentSerializer.Read(File.ReadAllBytes(path));
            Pages = loaded.Pages.MoveTo(this);
            ReportUnit = loaded.ReportUnit;
            ReportName = loaded.ReportName;
        }

        public void LoadDocument(string path)
        {
            LoadDocument(File.ReadAllBytes(path));
        }

        /// <summary>Loads the rendered pages and bookmarks of a file written by <see cref="SaveDocument(string)"/>.</summary>
        public void LoadDocument(byte[] bytes)
        {
            StiReport loaded = StiDocumentSerializer.Read(bytes);
            RenderedPages = loaded.RenderedPages.MoveTo(this);
            Bookmark = loaded.Bookmark;
            ReportUnit = loaded.ReportUnit;
            ReportName = loaded.ReportName;
        }

        /// <summary>Writes the template and the rendered document in the stand-in's XML form.</summary>
        public void SaveDocument(string path)
        {
            File.WriteAllBytes(path, SaveDocumentToByteArray());
        }

        public byte[] SaveDocumentToByteArray()
        {
            return StiDocumentSerializer.Write(this);
        }

        /// <summary>Writes the report as it stands to <paramref name="path"/> in the stand-in's XML form, whatever the format.</summary>
        public void ExportDocument(StiExportFormat format, string path)
        {
            ExportDocument(format, path, null);
        }

        public void ExportDocument(StiExportFormat format, string path, StiExportSettings settings)
        {
            SaveDocument(path);
        }

        public void Print(bool showPrintDialog)
        {
            throw new NotSupportedException("Printing needs the Stimulsoft report engine, which this stand-in does not include.");
        }

        public void PrintWithWpf(bool showPrintDialog)
        {
            throw new NotSupportedException("Printing needs the Stimulsoft report engine, which this stand-in does not include.");
        }

        public void Show()
        {
            throw new NotSupportedException("The preview window needs the Stimulsoft report engine, which this stand-in does not include.");
        }

        public void ShowWithWpf()
        {
            throw new NotSupportedException("The preview window needs the Stimulsoft report engine, which this stand-in does not include.");
        }

        public void Design()
        {
            throw new NotSupportedException("The report designer needs the Stimulsoft report engine, which this stand-in does not include.");
        }

        /// <summary>Lets go of the pages and the registered data.</summary>
        public void Dispose()
        {
            Pages.Clear();
            RenderedPages.Clear();
            DataStore.Clear();
            BusinessObjectsStore.Clear();
            Dictionary.DataStore.Clear();
        }
    }

    /// <summary>The pages of a report, in order.</summary>
    public class StiPagesCollection : IEnumerable<StiPage>
    {
        private readonly List<StiPage> pages = new List<StiPage>();

        public StiPagesCollection(StiReport report)
        {
            Report = report;
        }

        public StiReport Report { get; }

        public int Count { get { return pages.Count; } }

        public StiPage this[int index] { get { return pages[index]; } }

        /// <summary>The pages as an array, in order.</summary>
        public StiPage[] Items { get { return pages.ToArray(); } }

        public void Add(StiPage page)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            pages.Add(page);
        }

        public void AddRange(IEnumerable<StiPage> items)
        {
            foreach (StiPage page in new List<StiPage>(items))
                Add(page);
        }

        public void Clear()
        {
            pages.Clear();
        }

        public IEnumerator<StiPage> GetEnumerator()
        {
            return pages.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal StiPagesCollection MoveTo(StiReport report)
        {
            var moved = new StiPagesCollection(report);
            moved.pages.AddRange(pages);
            return moved;
        }
    }
}
