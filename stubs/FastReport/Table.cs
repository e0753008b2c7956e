// Stand-in for the FastReport report engine (not available here): table objects. A table prints its
// rows as laid out, or, when ManualBuild is handled, the rows the handler prints with PrintRow and
// PrintColumns, each filled with the parameter values of that moment.
using System.Globalization;

namespace FastReport.Table
{
    /// <summary>
    /// Unlike FastReport, which lays out and draws table cells, this stub draws nothing: a build
    /// only records each printed row's template and its cells' text as Report.CalcText returns it,
    /// and the aggregate functions parse those texts back into numbers.
    /// </summary>
    public class TableColumn : Base
    {
        public TableColumn() => Width = 64;
    }

    public class TableRow : Base
    {
        /// <summary>
        /// AutoSize and MinHeight are parsed but nothing reads them, so rows never fit their
        /// contents as FastReport's auto-sized rows do.
        /// </summary>
        internal bool AutoSize { get; set; }
        internal float MinHeight { get; set; }

        public TableRow() => Height = 18.9f;

        internal IEnumerable<TableCell> Cells => Children.OfType<TableCell>();

        internal override void SetAttribute(string name, string value)
        {
            switch (name)
            {
                case "AutoSize": AutoSize = bool.Parse(value); break;
                case "MinHeight": MinHeight = ToFloat(value); break;
                default: base.SetAttribute(name, value); break;
            }
        }
    }

    public class TableCell : TextObject
    {
        internal int ColSpan { get; set; } = 1;

        public TableObject Table => Parent?.Parent as TableObject;

        internal override void SetAttribute(string name, string value)
        {
            if (name == "ColSpan")
                ColSpan = int.Parse(value);
            else
                base.SetAttribute(name, value);
        }
    }

    public class TableObject : ReportComponentBase
    {
        /// <summary>A printed row: the template row and the text of each of its cells.</summary>
        internal class ResultRow
        {
            public TableRow Row;
            public List<string> Texts;
        }

        private int _rowToPrint;
        internal readonly List<ResultRow> Result = new List<ResultRow>();

        public event EventHandler ManualBuild;

        internal List<TableColumn> Columns => Children.OfType<TableColumn>().ToList();
        internal List<TableRow> Rows => Children.OfType<TableRow>().ToList();

        public void PrintRow(int index) => _rowToPrint = index;

        public void PrintColumns()
        {
            var row = Rows[_rowToPrint];
            if (row.Visible)
                Result.Add(new ResultRow { Row = row, Texts = row.Cells.Select(c => Report.CalcText(c.Text)).ToList() });
        }

        internal void Build()
        {
            Result.Clear();
            if (ManualBuild != null)
            {
                ManualBuild(this, EventArgs.Empty);
                return;
            }
            for (int i = 0; i < Rows.Count; i++)
            {
                PrintRow(i);
                PrintColumns();
            }
        }

        public object Sum(TableCell cell) => Values(cell).Sum();
        public object Min(TableCell cell) => Values(cell).DefaultIfEmpty().Min();
        public object Max(TableCell cell) => Values(cell).DefaultIfEmpty().Max();
        public object Avg(TableCell cell) => Values(cell).DefaultIfEmpty().Average();
        public object Count(TableCell cell) => Values(cell).Count();

        /// <summary>The numbers printed in the cell's column.</summary>
        private IEnumerable<decimal> Values(TableCell cell)
        {
            var column = cell.Parent.Children.IndexOf(cell);
            foreach (var row in Result)
                if (column < row.Texts.Count && decimal.TryParse(row.Texts[column], NumberStyles.Any, CultureInfo.CurrentCulture, out var value))
                    yield return value;
        }
    }
}
