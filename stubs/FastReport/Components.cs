// Stand-in for the FastReport report engine (not available here): the report objects - pages, bands,
// text, picture, line, container, table and barcode objects and the report parameters - with only
// the members the DANFE reports use. Objects are read from the layout XML by Report.LoadFromString.
using System.Drawing;
using System.Globalization;

namespace FastReport
{
    public struct Variant
    {
        public object Value;
    }

    public enum TextQuality { Default, Regular, ClearType, AntiAlias }

    public enum HorzAlign { Left, Center, Right, Justify }

    public class TextOutline
    {
        public bool Enabled { get; set; }
    }

    public class Watermark
    {
        public bool Enabled { get; set; }
        public string Text { get; set; }
    }

    /// <summary>Any object of a report: a name, a place inside its parent and child objects.</summary>
    public abstract class Base
    {
        internal readonly List<Base> Children = new List<Base>();
        private object[] _saved;

        public string Name { get; set; }
        public Base Parent { get; internal set; }
        public bool Visible { get; set; } = true;
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }

        public Report Report
        {
            get
            {
                var item = this;
                while (item != null && !(item is Report))
                    item = item.Parent;
                return item as Report;
            }
        }

        public IEnumerable<Base> AllObjects
        {
            get
            {
                foreach (var child in Children)
                {
                    yield return child;
                    foreach (var inner in child.AllObjects)
                        yield return inner;
                }
            }
        }

        internal static float ToFloat(string value) => float.Parse(value, CultureInfo.InvariantCulture);

        internal virtual void SetAttribute(string name, string value)
        {
            switch (name)
            {
                case "Name": Name = value; break;
                case "Left": Left = ToFloat(value); break;
                case "Top": Top = ToFloat(value); break;
                case "Width": Width = ToFloat(value); break;
                case "Height": Height = ToFloat(value); break;
                case "Visible": Visible = bool.Parse(value); break;
            }
        }

        /// <summary>What a print may change on the object and is put back after it.</summary>
        internal virtual object[] GetState() => new object[] { Visible, Left, Top, Width, Height };

        internal virtual void SetState(object[] state)
        {
            Visible = (bool)state[0];
            Left = (float)state[1];
            Top = (float)state[2];
            Width = (float)state[3];
            Height = (float)state[4];
        }

        internal void SaveState() => _saved = GetState();

        internal void RestoreState()
        {
            if (_saved != null)
                SetState(_saved);
        }
    }

    /// <summary>An object printed inside a band, with the events raised while it is filled.</summary>
    public class ReportComponentBase : Base
    {
        public event EventHandler BeforePrint;
        public event EventHandler AfterData;

        /// <summary>
        /// Border.Lines is kept as the layout's raw text here. FastReport instead reads it into the
        /// Lines flags (BorderLines) of the component's Border object.
        /// </summary>
        internal string BorderLines { get; set; }

        internal void OnBeforePrint() => BeforePrint?.Invoke(this, EventArgs.Empty);
        internal void OnAfterData() => AfterData?.Invoke(this, EventArgs.Empty);

        internal override void SetAttribute(string name, string value)
        {
            if (name == "Border.Lines")
                BorderLines = value;
            else
                base.SetAttribute(name, value);
        }
    }

    public class BandBase : ReportComponentBase
    {
        internal IEnumerable<BandBase> Bands => Children.OfType<BandBase>();
        internal IEnumerable<ReportComponentBase> Objects => Children.OfType<ReportComponentBase>().Where(c => !(c is BandBase));
    }

    public class DataBand : BandBase
    {
        /// <summary>
        /// Only the data source's name is kept. FastReport's DataBand holds the data source object
        /// itself in its DataSource property.
        /// </summary>
        internal string DataSourceName { get; set; }

        internal override void SetAttribute(string name, string value)
        {
            if (name == "DataSource")
                DataSourceName = value;
            else
                base.SetAttribute(name, value);
        }
    }

    public class PageHeaderBand : BandBase { }

    public class PageFooterBand : BandBase { }

    public class ChildBand : BandBase { }

    public class ReportPage : Base
    {
        public event EventHandler StartPage;

        public Watermark Watermark { get; } = new Watermark();
        internal float PaperWidth { get; set; } = 210;
        internal float PaperHeight { get; set; } = 297;
        internal float LeftMargin { get; set; } = 10;
        internal float TopMargin { get; set; } = 10;
        internal float RightMargin { get; set; } = 10;
        internal float BottomMargin { get; set; } = 10;
        internal bool UnlimitedHeight { get; set; }

        internal void OnStartPage() => StartPage?.Invoke(this, EventArgs.Empty);

        internal override void SetAttribute(string name, string value)
        {
            switch (name)
            {
                case "PaperWidth": PaperWidth = ToFloat(value); break;
                case "PaperHeight": PaperHeight = ToFloat(value); break;
                case "LeftMargin": LeftMargin = ToFloat(value); break;
                case "TopMargin": TopMargin = ToFloat(value); break;
                case "RightMargin": RightMargin = ToFloat(value); break;
                case "BottomMargin": BottomMargin = ToFloat(value); break;
                case "UnlimitedHeight": UnlimitedHeight = bool.Parse(value); break;
                case "Watermark.Enabled": Watermark.Enabled = bool.Parse(value); break;
                case "Watermark.Text": Watermark.Text = value; break;
                default: base.SetAttribute(name, value); break;
            }
        }
    }

    public class TextObject : ReportComponentBase
    {
        public string Text { get; set; }
        public Font Font { get; set; } = new Font("Arial", 10);
        public TextOutline TextOutline { get; set; } = new TextOutline();
        internal HorzAlign HorzAlign { get; set; }
        internal bool CanGrow { get; set; }

        internal override void SetAttribute(string name, string value)
        {
            switch (name)
            {
                case "Text": Text = value; break;
                case "Font": Font = ParseFont(value); break;
                case "HorzAlign": HorzAlign = Enum.Parse<HorzAlign>(value); break;
                case "CanGrow": CanGrow = bool.Parse(value); break;
                case "TextOutline.Enabled": TextOutline.Enabled = bool.Parse(value); break;
                default: base.SetAttribute(name, value); break;
            }
        }

        internal override object[] GetState() => base.GetState().Append(Text).ToArray();

        internal override void SetState(object[] state)
        {
            base.SetState(state);
            Text = (string)state[5];
        }

        /// <summary>"Arial, 7pt, style=Bold, Italic" as the layouts write fonts.</summary>
        internal static Font ParseFont(string value)
        {
            var parts = value.Split(',').Select(p => p.Trim()).ToArray();
            var size = float.Parse(parts[1].Replace("pt", ""), CultureInfo.InvariantCulture);
            var style = FontStyle.Regular;
            foreach (var part in parts.Skip(2))
                style |= Enum.Parse<FontStyle>(part.Replace("style=", ""));
            return new Font(parts[0], size, style);
        }
    }

    public class PictureObject : ReportComponentBase
    {
        public Image Image { get; set; }

        internal override void SetAttribute(string name, string value)
        {
            if (name != "Image")
            {
                base.SetAttribute(name, value);
                return;
            }
            // An image that cannot be read is left out of the print.
            try
            {
                Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(value)));
            }
            catch (Exception)
            {
                Image = null;
            }
        }
    }

    public class LineObject : ReportComponentBase { }

    public class ContainerObject : ReportComponentBase { }
}

namespace FastReport.Data
{
    public class Parameter
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class ParameterCollection : List<Parameter>
    {
        public Parameter FindByName(string name) => this.FirstOrDefault(p => p.Name == name);
    }
}

namespace FastReport.Barcode
{
    /// <summary>Printed as a framed box holding its data, not as bars.</summary>
    public class BarcodeObject : ReportComponentBase
    {
        public string Text { get; set; }
        internal bool ShowText { get; set; } = true;
        internal string Data { get; set; }

        internal override void SetAttribute(string name, string value)
        {
            switch (name)
            {
                case "Text": Text = value; break;
                case "ShowText": ShowText = bool.Parse(value); break;
                default: base.SetAttribute(name, value); break;
            }
        }
    }
}

namespace FastReport.Engine
{
    public class ReportEngine
    {
        public Report Report { get; }

        internal ReportEngine(Report report) => Report = report;
    }
}

namespace FastReport.Utils
{
    /// <summary>Millimetres to the report's pixel unit (96 per inch).</summary>
    public static class Units
    {
        public const float Millimeters = 3.78f;
    }
}
