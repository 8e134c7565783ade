// Stand-in for Aspose.Cells' Workbook and WorksheetCollection (a paid library): hands the work on to an NPOI
// workbook. A workbook keeps the format it was opened in (.xls or .xlsx, told by content); a new one is .xls
// with one sheet "Sheet1". Save writes the format the file name's extension names, SaveToStream the workbook's
// own format. Combine appends copies of another workbook's sheets.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Aspose.Cells
{
    public class Workbook
    {
        internal IWorkbook Book;
        internal readonly Dictionary<string, ICellStyle> Styles = new Dictionary<string, ICellStyle>();
        private WorksheetCollection worksheets;

        public Workbook()
        {
            Book = new HSSFWorkbook();
            Book.CreateSheet("Sheet1");
        }

        public Workbook(string file)
        {
            Open(file);
        }

        public void Open(string file)
        {
            using (var stream = new MemoryStream(File.ReadAllBytes(file)))
                Book = WorkbookFactory.Create(stream);
            Styles.Clear();
            worksheets = null;
        }

        public WorksheetCollection Worksheets { get { return worksheets ?? (worksheets = new WorksheetCollection(this)); } }

        /// <summary>Appends copies of the other workbook's sheets; a name already taken gets " (2)", " (3)"...</summary>
        public void Combine(Workbook other)
        {
            var styles = new Dictionary<short, ICellStyle>();
            for (int i = 0; i < other.Book.NumberOfSheets; i++)
            {
                ISheet source = other.Book.GetSheetAt(i);
                string name = source.SheetName;
                for (int n = 2; Book.GetSheet(name) != null; n++)
                {
                    string suffix = " (" + n + ")";
                    name = source.SheetName.Substring(0, System.Math.Min(source.SheetName.Length, 31 - suffix.Length)) + suffix;
                }
                SheetCopy.Copy(other.Book, source, Book, Book.CreateSheet(name), styles);
            }
        }

        public void Save(string file)
        {
            string extension = Path.GetExtension(file).ToLowerInvariant();
            bool xlsx = extension == ".xlsx" || extension == ".xlsm";
            IWorkbook book = xlsx == Book is XSSFWorkbook ? Book : SheetCopy.Convert(Book, xlsx);
            using (var stream = new FileStream(file, FileMode.Create, FileAccess.Write))
                book.Write(stream, true);
        }

        public MemoryStream SaveToStream()
        {
            var stream = new MemoryStream();
            Book.Write(stream, true);
            stream.Position = 0;
            return stream;
        }
    }

    public class WorksheetCollection : IEnumerable
    {
        private readonly Workbook workbook;
        private readonly Dictionary<ISheet, Worksheet> wrappers = new Dictionary<ISheet, Worksheet>();

        internal WorksheetCollection(Workbook workbook) { this.workbook = workbook; }

        public int Count { get { return workbook.Book.NumberOfSheets; } }

        public Worksheet this[int index]
        {
            get
            {
                ISheet sheet = workbook.Book.GetSheetAt(index);
                Worksheet worksheet;
                if (!wrappers.TryGetValue(sheet, out worksheet))
                    wrappers[sheet] = worksheet = new Worksheet(workbook, sheet);
                return worksheet;
            }
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }
    }
}
