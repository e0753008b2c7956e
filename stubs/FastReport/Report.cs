// Stand-in for the FastReport report engine (not available here): the report itself. LoadFromString
// reads the layout XML into pages, bands and objects, InternalInit binds the report class's public
// fields to them by name, and Prepare prints the pages: StartPage, then the page header, the page
// footer and the bands in layout order, each band raising BeforePrint, filling its objects'
// [parameter] and [table.column] texts, raising AfterData and, when still visible, placing them.
// Data bands with a DataSource repeat over that table's rows.
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using FastReport.Barcode;
using FastReport.Data;
using FastReport.Engine;
using FastReport.Export;
using FastReport.Table;
using FastReport.Utils;

namespace FastReport
{
    public class Report : Base
    {
        private static readonly Dictionary<string, Func<Base>> Types = new Dictionary<string, Func<Base>>
        {
            ["ReportPage"] = () => new ReportPage(),
            ["PageHeaderBand"] = () => new PageHeaderBand(),
            ["PageFooterBand"] = () => new PageFooterBand(),
            ["DataBand"] = () => new DataBand(),
            ["ChildBand"] = () => new ChildBand(),
            ["TextObject"] = () => new TextObject(),
            ["PictureObject"] = () => new PictureObject(),
            ["LineObject"] = () => new LineObject(),
            ["ContainerObject"] = () => new ContainerObject(),
            ["BarcodeObject"] = () => new BarcodeObject(),
            ["TableObject"] = () => new TableObject(),
            ["TableColumn"] = () => new TableColumn(),
            ["TableRow"] = () => new TableRow(),
            ["TableCell"] = () => new TableCell(),
        };

        private readonly List<DataSet> _data = new List<DataSet>();
        private readonly Dictionary<DataTable, int> _currentRows = new Dictionary<DataTable, int>();
        private ReportPage _page;
        private PreparedPage _current;
        private float _y;
        private bool _canBreak;
        private List<PreparedObject> _footerItems;
        private float _footerHeight;

        public ParameterCollection Parameters { get; } = new ParameterCollection();
        public PreparedPages PreparedPages { get; } = new PreparedPages();
        public bool Compressed { get; set; }
        public TextQuality TextQuality { get; set; }

        public void LoadFromString(string layout)
        {
            Children.Clear();
            Parameters.Clear();
            var root = XDocument.Parse(layout.TrimStart('\uFEFF')).Root;
            // Only the Name attribute of each dictionary parameter is read, so every parameter
            // starts with no value until code sets one. FastReport also loads a parameter's data
            // type and expression.
            foreach (var parameter in root.Element("Dictionary")?.Elements("Parameter") ?? Enumerable.Empty<XElement>())
                Parameters.Add(new Parameter { Name = (string)parameter.Attribute("Name") });
            foreach (var page in root.Elements("ReportPage"))
                Load(page, this);
        }

        private static void Load(XElement element, Base parent)
        {
            // An element whose name is not in the table is skipped together with everything under
            // it. FastReport creates any object type it knows.
            if (!Types.TryGetValue(element.Name.LocalName, out var create))
                return;
            var item = create();
            foreach (var attribute in element.Attributes())
                item.SetAttribute(attribute.Name.LocalName, attribute.Value);
            item.Parent = parent;
            parent.Children.Add(item);
            foreach (var child in element.Elements())
                Load(child, item);
        }

        /// <summary>Sets each public field named after a layout object to that object.</summary>
        protected void InternalInit()
        {
            var objects = new Dictionary<string, Base>();
            foreach (var item in AllObjects.Where(o => o.Name != null))
                objects.TryAdd(item.Name, item);
            foreach (var field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.FieldType == typeof(ReportEngine))
                    field.SetValue(this, new ReportEngine(this));
                else if (field.Name == "Report" && field.FieldType.IsInstanceOfType(this))
                    field.SetValue(this, this);
                else if (objects.TryGetValue(field.Name, out var item) && field.FieldType.IsInstanceOfType(item))
                    field.SetValue(this, item);
            }
        }

        /// <summary>Expressions that are neither a parameter nor a data column; none by default.</summary>
        protected virtual object CalcExpression(string expression, Variant Value) => null;

        public void RegisterData(DataSet data)
        {
            if (!_data.Contains(data))
                _data.Add(data);
        }

        public object GetColumnValue(string complexName)
        {
            var table = FindColumn(complexName, out var column);
            if (table == null || table.Rows.Count == 0)
                return null;
            var value = table.Rows[_currentRows.TryGetValue(table, out var index) ? index : 0][column];
            return value is DBNull ? null : value;
        }

        private DataTable FindTable(string name)
        {
            name = name.Substring(name.LastIndexOf('.') + 1);
            return Enumerable.Reverse(_data).SelectMany(d => d.Tables.Cast<DataTable>()).FirstOrDefault(t => t.TableName == name);
        }

        private DataTable FindColumn(string complexName, out string column)
        {
            var dot = complexName.LastIndexOf('.');
            column = complexName.Substring(dot + 1);
            var name = dot > 0 ? complexName.Substring(0, dot) : null;
            var columnName = column;
            return name == null ? null : Enumerable.Reverse(_data).SelectMany(d => d.Tables.Cast<DataTable>())
                .FirstOrDefault(t => t.TableName == name && t.Columns.Contains(columnName));
        }

        /// <summary>Replaces each [expression] of a layout text with its value.</summary>
        internal string CalcText(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            return Regex.Replace(text, @"\[([^\[\]]+)\]", m => Convert.ToString(Evaluate(m.Groups[1].Value.Trim()), CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// Only a parameter name, a table.column name, Page# or TotalPages# gets a value here, and
        /// anything else goes to CalcExpression. FastReport compiles report expressions as C# code
        /// instead.
        /// </summary>
        private object Evaluate(string expression)
        {
            var parameter = Parameters.FindByName(expression);
            if (parameter != null)
                return parameter.Value;
            // Both Page# and TotalPages# give the number of pages prepared so far. In FastReport,
            // Page# is the current page number and TotalPages# is the final page count.
            if (expression == "Page#" || expression == "TotalPages#")
                return PreparedPages.Count;
            if (FindColumn(expression, out _) != null)
                return GetColumnValue(expression);
            return CalcExpression(expression, new Variant());
        }

        public bool Prepare() => Prepare(false);

        /// <summary>Prints every page; with append the pages are added to those already prepared.</summary>
        public bool Prepare(bool append)
        {
            if (!append)
                PreparedPages.Pages.Clear();
            foreach (var page in Children.OfType<ReportPage>())
            {
                _page = page;
                StartPage();
                foreach (var band in page.Children.OfType<BandBase>().Where(b => !(b is PageHeaderBand || b is PageFooterBand)))
                    RunBand(band);
                EndPage();
            }
            return true;
        }

        public void Export(ExportBase export, Stream stream) => export.Export(this, stream);

        private void StartPage()
        {
            _current = new PreparedPage { Width = _page.PaperWidth * Units.Millimeters, Height = _page.PaperHeight * Units.Millimeters };
            PreparedPages.Pages.Add(_current);
            _y = _page.TopMargin * Units.Millimeters;
            _canBreak = false;
            _page.OnStartPage();
            if (_page.Watermark.Enabled)
                _current.Watermark = _page.Watermark.Text;
            foreach (var header in _page.Children.OfType<PageHeaderBand>())
                RunBand(header);
            _footerItems = null;
            _footerHeight = 0;
            // The page footer is filled here at the start of the page, so its texts show the
            // values as they stand before any data band on the page runs. FastReport fills the
            // page footer when the page ends.
            foreach (var footer in _page.Children.OfType<PageFooterBand>())
            {
                SaveState(footer);
                _footerItems = FillBand(footer, out _footerHeight);
                RestoreState(footer);
            }
            _canBreak = true;
        }

        private void EndPage()
        {
            if (_footerItems != null)
            {
                var top = _page.UnlimitedHeight ? _y : _current.Height - _page.BottomMargin * Units.Millimeters - _footerHeight;
                Place(_footerItems, top);
                _y = top + _footerHeight;
            }
            if (_page.UnlimitedHeight)
                _current.Height = _y + _page.BottomMargin * Units.Millimeters;
        }

        private void RunBand(BandBase band)
        {
            var table = band is DataBand data && data.DataSourceName != null ? FindTable(data.DataSourceName) : null;
            var rows = table?.Rows.Count ?? 1;
            for (int i = 0; i < rows; i++)
            {
                if (table != null)
                    _currentRows[table] = i;
                SaveState(band);
                var items = FillBand(band, out var height);
                if (items != null)
                {
                    if (_canBreak && !_page.UnlimitedHeight && _y + height > _current.Height - _page.BottomMargin * Units.Millimeters - _footerHeight)
                    {
                        EndPage();
                        StartPage();
                    }
                    Place(items, _y);
                    _y += height;
                    foreach (var child in band.Bands.ToList())
                        RunBand(child);
                }
                RestoreState(band);
            }
            if (table != null)
                _currentRows.Remove(table);
        }

        private static IEnumerable<Base> BandObjects(BandBase band) =>
            band.Objects.SelectMany(o => new Base[] { o }.Concat(o.AllObjects));

        private static void SaveState(BandBase band)
        {
            band.SaveState();
            foreach (var item in BandObjects(band))
                item.SaveState();
        }

        private static void RestoreState(BandBase band)
        {
            band.RestoreState();
            foreach (var item in BandObjects(band))
                item.RestoreState();
        }

        private void Place(List<PreparedObject> items, float top)
        {
            foreach (var item in items)
            {
                item.Bounds.Offset(_page.LeftMargin * Units.Millimeters, top);
                _current.Items.Add(item);
            }
        }

        /// <summary>Raises the band's events, fills its objects and lays them out from the band's top.</summary>
        private List<PreparedObject> FillBand(BandBase band, out float height)
        {
            height = 0;
            band.OnBeforePrint();
            if (!band.Visible)
                return null;
            foreach (var item in band.Objects)
                GetData(item);
            band.OnAfterData();
            if (!band.Visible)
                return null;
            var items = new List<PreparedObject>();
            height = band.Height;
            // An object that grows pushes down the objects under it by as much.
            var placed = new List<(ReportComponentBase Item, float Shift, float Growth)>();
            foreach (var item in band.Objects.OrderBy(o => o.Top))
            {
                var shift = placed.Where(p => p.Item.Top + p.Item.Height <= item.Top && p.Item.Left < item.Left + item.Width && item.Left < p.Item.Left + p.Item.Width)
                    .Select(p => p.Shift + p.Growth).DefaultIfEmpty(0).Max();
                var bottom = Layout(item, 0, shift, items);
                if (item.Visible)
                    placed.Add((item, shift, bottom - item.Top - item.Height));
                height = Math.Max(height, bottom + shift);
            }
            if (band.BorderLines != null)
                items.Add(new PreparedObject { Kind = PreparedKind.Border, Bounds = new RectangleF(0, 0, band.Width, height), Border = band.BorderLines });
            return items;
        }

        private void GetData(ReportComponentBase item)
        {
            item.OnBeforePrint();
            switch (item)
            {
                case TableObject table:
                    table.Build();
                    break;
                case TextObject text:
                    text.Text = CalcText(text.Text);
                    break;
                case BarcodeObject barcode:
                    barcode.Data = CalcText(barcode.Text);
                    break;
                case ContainerObject container:
                    foreach (var child in container.Children.OfType<ReportComponentBase>())
                        GetData(child);
                    break;
            }
            item.OnAfterData();
        }

        /// <summary>Adds the printed form of an object; returns its bottom inside the parent.</summary>
        private static float Layout(ReportComponentBase item, float x, float y, List<PreparedObject> items)
        {
            if (!item.Visible)
                return 0;
            var bounds = new RectangleF(x + item.Left, y + item.Top, item.Width, item.Height);
            switch (item)
            {
                case TableObject table:
                    bounds.Height = LayoutTable(table, bounds, items);
                    break;
                case TextObject text:
                    var lines = TextMeasure.Wrap(text.Text, text.Font, bounds.Width);
                    if (text.CanGrow)
                        bounds.Height = Math.Max(bounds.Height, lines.Count * TextMeasure.LineHeight(text.Font));
                    items.Add(new PreparedObject { Kind = PreparedKind.Text, Bounds = bounds, Lines = lines, Font = text.Font, Align = text.HorzAlign });
                    break;
                case PictureObject picture when picture.Image != null:
                    items.Add(new PreparedObject { Kind = PreparedKind.Picture, Bounds = bounds, Image = picture.Image });
                    break;
                case LineObject:
                    items.Add(new PreparedObject { Kind = PreparedKind.Line, Bounds = bounds });
                    break;
                // A barcode is printed here only as a frame, with its data as small text when
                // ShowText is set. FastReport draws the bars themselves.
                case BarcodeObject barcode:
                    var font = new Font("Arial", 6);
                    items.Add(new PreparedObject { Kind = PreparedKind.Border, Bounds = bounds, Border = "All" });
                    if (barcode.ShowText)
                        items.Add(new PreparedObject { Kind = PreparedKind.Text, Bounds = bounds, Lines = TextMeasure.Wrap(barcode.Data, font, bounds.Width), Font = font, Align = HorzAlign.Center });
                    break;
                case ContainerObject container:
                    foreach (var child in container.Children.OfType<ReportComponentBase>())
                        bounds.Height = Math.Max(bounds.Height, Layout(child, bounds.X, bounds.Y, items));
                    break;
            }
            if (item.BorderLines != null)
                items.Add(new PreparedObject { Kind = PreparedKind.Border, Bounds = bounds, Border = item.BorderLines });
            return bounds.Bottom - y;
        }

        private static float LayoutTable(TableObject table, RectangleF bounds, List<PreparedObject> items)
        {
            var columns = table.Columns;
            var top = bounds.Y;
            foreach (var row in table.Result)
            {
                var cells = row.Row.Cells.ToList();
                var parts = new List<PreparedObject>();
                var height = row.Row.AutoSize ? row.Row.MinHeight : row.Row.Height;
                float left = bounds.X;
                for (int i = 0, column = 0; i < cells.Count && column < columns.Count; i++)
                {
                    var cell = cells[i];
                    var width = columns.Skip(column).Take(cell.ColSpan).Sum(c => c.Width);
                    var lines = TextMeasure.Wrap(row.Texts[i], cell.Font, width);
                    height = Math.Max(height, lines.Count * TextMeasure.LineHeight(cell.Font));
                    parts.Add(new PreparedObject { Kind = PreparedKind.Text, Bounds = new RectangleF(left, top, width, 0), Lines = lines, Font = cell.Font, Align = cell.HorzAlign, Border = cell.BorderLines });
                    left += width;
                    column += cell.ColSpan;
                }
                foreach (var part in parts)
                {
                    part.Bounds.Height = height;
                    items.Add(part);
                    if (part.Border != null)
                        items.Add(new PreparedObject { Kind = PreparedKind.Border, Bounds = part.Bounds, Border = part.Border });
                }
                top += height;
            }
            return top - bounds.Y;
        }
    }

    public class PreparedPages
    {
        internal readonly List<PreparedPage> Pages = new List<PreparedPage>();

        public int Count => Pages.Count;
    }

    internal class PreparedPage
    {
        public float Width;
        public float Height;
        public string Watermark;
        public readonly List<PreparedObject> Items = new List<PreparedObject>();
    }

    internal enum PreparedKind { Text, Picture, Line, Border }

    /// <summary>An object as printed: its place on the page (96 per inch) and what it shows.</summary>
    internal class PreparedObject
    {
        public PreparedKind Kind;
        public RectangleF Bounds;
        public List<string> Lines;
        public Font Font;
        public HorzAlign Align;
        public Image Image;
        public string Border;
    }

    internal static class TextMeasure
    {
        private static readonly Graphics Graphics = Graphics.FromImage(new Bitmap(1, 1));

        public static float LineHeight(Font font) => font.GetHeight(96f);

        public static float Width(string text, Font font)
        {
            lock (Graphics)
                return Graphics.MeasureString(text, font, PointF.Empty, StringFormat.GenericTypographic).Width;
        }

        /// <summary>Breaks the text at its line breaks and between words that pass the width.</summary>
        public static List<string> Wrap(string text, Font font, float width)
        {
            var lines = new List<string>();
            if (string.IsNullOrEmpty(text))
                return lines;
            foreach (var paragraph in text.Replace("\r\n", "\n").Split('\n'))
            {
                var line = "";
                foreach (var word in paragraph.Split(' '))
                {
                    var candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && Width(candidate, font) > width)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else
                        line = candidate;
                }
                lines.Add(line);
            }
            return lines;
        }
    }
}
