/*
 * Describes a grid layout panel: each grid keeps lists of row and column sizes plus line and
 * alternating-colour styling, while each child's row, column and spans live in static tables
 * shared by all grids and keyed by the child. Count and size changes raise RowSizeChanged or
 * ColumnSizeChanged with the affected index, and placing a child fires span listeners registered
 * for it. Counter tallies style values in a UDVFileStored, Save writes only values that differ
 * from the tally's most common one, and Load starts from those common values before applying
 * attributes and definitions. CreateReplace snapshots a child's placement into a UDVGridReplace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.ComponentModel;

using System.Xml.Linq;

using System.Windows;
using System.Windows.Media;

using Draverio.Common.UDVs.Objects;

namespace Draverio.UDVs.Objects
{
    public class UDVGrid : UDVPanel, IUDVGrid
    {
        /// <summary>
        /// Maps each child to (row, row span), with the next table doing the same for columns; the
        /// tables are static, so a child has one placement that every UDVGrid instance reads and
        /// writes alike.
        /// </summary>
        static Dictionary<IUDVObject, Tuple<int, int>> rowspans = new Dictionary<IUDVObject, Tuple<int, int>>();
        static Dictionary<IUDVObject, Tuple<int, int>> columnspans = new Dictionary<IUDVObject, Tuple<int, int>>();

        /// <summary>
        /// Listeners are created per object on first subscription and stay in the table even after
        /// all their handlers are removed.
        /// </summary>
        static Dictionary<IUDVObject, UDVPropertyChangedListener> rowspanhandlers = 
            new Dictionary<IUDVObject, UDVPropertyChangedListener>();
        static Dictionary<IUDVObject, UDVPropertyChangedListener> columnspanhandlers = 
            new Dictionary<IUDVObject, UDVPropertyChangedListener>();

        /// <summary>
        /// Several handlers may stack on one object; adding the same handler twice makes it run
        /// twice per change, as with any multicast delegate.
        /// </summary>
        public static void AddRowSpanListener(IUDVObject obj, PropertyChangedEventHandler handler)
        {
            UDVPropertyChangedListener listener;
            if (!rowspanhandlers.TryGetValue(obj, out listener))
            {
                listener = new UDVPropertyChangedListener();
                rowspanhandlers.Add(obj, listener);
            }
            listener.PropertyChanged += handler;
        }

        /// <summary>
        /// Does nothing if the object never had a listener.
        /// </summary>
        public static void RemoveRowSpanListener(IUDVObject obj, PropertyChangedEventHandler handler)
        {
            UDVPropertyChangedListener listener;
            if (!rowspanhandlers.TryGetValue(obj, out listener))
            {
                return;
            }
            listener.PropertyChanged -= handler;
        }

        /// <summary>
        /// Called by SetRow after the table is updated, so a handler that reads GetRow sees the new
        /// value; objects with no listener are skipped.
        /// </summary>
        protected static void GlobalInvokeRowSpanChanged(IUDVObject obj)
        {
            UDVPropertyChangedListener listener;
            if (!rowspanhandlers.TryGetValue(obj, out listener)) 
            {
                return;
            }
            listener.Invoke(obj, new PropertyChangedEventArgs("RowSpan"));
        }

        public static void AddColumnSpanListener(IUDVObject obj, PropertyChangedEventHandler handler)
        {
            UDVPropertyChangedListener listener;
            if (!columnspanhandlers.TryGetValue(obj, out listener))
            {
                listener = new UDVPropertyChangedListener();
                columnspanhandlers.Add(obj, listener);
            }
            listener.PropertyChanged += handler;
        }

        public static void RemoveColumnSpanListener(IUDVObject obj, PropertyChangedEventHandler handler)
        {
            UDVPropertyChangedListener listener;
            if (!columnspanhandlers.TryGetValue(obj, out listener))
            {
                return;
            }
            listener.PropertyChanged -= handler;
        }

        /// <summary>
        /// Same as the row version, but the event carries the property name ColumnSpan.
        /// </summary>
        protected static void GlobalInvokeColumnSpanChanged(IUDVObject obj)
        {
            UDVPropertyChangedListener listener;
            if (!columnspanhandlers.TryGetValue(obj, out listener))
            {
                return;
            }
            listener.Invoke(obj, new PropertyChangedEventArgs("ColumnSpan"));
        }

        /// <summary>
        /// One GridLength per row; the list's length is the row count, so RowCount, SetRowSize and
        /// the XML Load all change the count through this list.
        /// </summary>
        private List<GridLength> rowsizes = new List<GridLength>();
        private List<GridLength> columnsizes = new List<GridLength>();

        private bool isalternativedrawing = false;
        private Brush alternativebrush = Brushes.White;

        private bool showgridlines = false;

        private Brush gridlinebrush = Brushes.Black;
        private int gridlinethickness = 1;
        private bool isgridlinedashed = false;
        /// <summary>
        /// Default dash pattern, which GridLineDashSpanString shows as {2,2}.
        /// </summary>
        private double[] gridlinedashspans = new double[] { 2, 2 };

        public UDVGrid()
            : base()
        {

            // Nothing can have subscribed yet, so the size events raised here reach no handler;
            // the grid starts with two 1* rows and two 1* columns.
            RowCount = 2; ColumnCount = 2;
        }

        /// <summary>
        /// Base disposal runs first; afterward RowCount and ColumnCount read 0, and no size events
        /// are raised for the cleared entries.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            rowsizes.Clear();
            columnsizes.Clear();
        }

        /// <summary>可以手动设置行数</summary>
        public int RowCount
        {
            get { return rowsizes.Count(); }
            // Negative values are ignored. Shrinking removes rows from the end and raises
            // RowSizeChanged with the removed index and a null size; growing appends 1* rows and
            // raises it with the new index. Example: going from 3 to 1 raises events for indices 2
            // then 1; going from 1 to 3 raises 1 then 2, each with 1*.
            set
            {
                if (value < 0) { return; }
                while (rowsizes.Count() > value)
                {
                    rowsizes.RemoveAt(rowsizes.Count() - 1);
                    RowSizeChanged?.Invoke(this, new UDVGridSizeChangedEventArgs(rowsizes.Count(), null));
                }
                while (rowsizes.Count() < value)
                {
                    rowsizes.Add(new GridLength(1.0, GridUnitType.Star));
                    RowSizeChanged?.Invoke(this, new UDVGridSizeChangedEventArgs(rowsizes.Count() - 1, rowsizes.LastOrDefault()));
                }
            }
        }

        /// <summary>可以手动设置列数</summary>
        public int ColumnCount
        {
            get { return columnsizes.Count(); }
            // Same rules as RowCount, applied to the column list and ColumnSizeChanged.
            set
            {
                if (value < 0) { return; }
                while (columnsizes.Count() > value)
                {
                    columnsizes.RemoveAt(columnsizes.Count() - 1);
                    ColumnSizeChanged?.Invoke(this, new UDVGridSizeChangedEventArgs(columnsizes.Count(), null));
                }
                while (columnsizes.Count() < value)
                {
                    columnsizes.Add(new GridLength(1.0, GridUnitType.Star));
                    ColumnSizeChanged?.Invoke(this, new UDVGridSizeChangedEventArgs(columnsizes.Count() - 1, columnsizes.LastOrDefault()));
                }
            }
        }

        /// <summary>是否采用交替颜色</summary>
        public bool IsAlternativeDrawing
        {
            get { return isalternativedrawing; }
            // IvProp0 and IvProp1 bracket the assignment, and each styling property below follows
            // the same pattern.
            set { IvProp0("IsAlternativeDrawing"); isalternativedrawing = value; IvProp1("IsAlternativeDrawing"); }
        }

        /// <summary>交替颜色画笔</summary>
        public Brush AlternativeBrush
        {
            get { return alternativebrush; }
            set { IvProp0("AlternativeBrush"); alternativebrush = value; IvProp1("AlternativeBrush"); }
        }

        /// <summary>是否显示网格线</summary>
        public bool ShowGridLines
        {
            get { return showgridlines; }
            set { IvProp0("ShowGridLines"); showgridlines = value; IvProp1("ShowGridLines"); }
        }

        /// <summary>网格线颜色画笔</summary>
        public Brush GridLineBrush
        {
            get { return gridlinebrush; }
            set { IvProp0("GridLineBrush"); gridlinebrush = value; IvProp1("GridLineBrush"); }
        }

        /// <summary>网格线厚度</summary>
        public int GridLineThickness
        {
            get { return gridlinethickness; }
            set { IvProp0("GridLineThickness"); gridlinethickness = value; IvProp1("GridLineThickness"); }
        }

        /// <summary>网格线是否采用虚线</summary>
        public bool IsGridLineDashed
        {
            get { return isgridlinedashed; }
            set { IvProp0("IsGridLineDashed"); isgridlinedashed = value; IvProp1("IsGridLineDashed"); }
        }

        /// <summary>网格线虚线尺寸</summary>
        public double[] GridLineDashSpans
        {
            get { return gridlinedashspans; }
            // Notifies both this property and GridLineDashSpanString, because the string form is
            // computed from this array; the array is stored as given, not copied.
            set
            {
                IvProp0("GridLineDashSpans");
                IvProp0("GridLineDashSpanString");
                gridlinedashspans = value;
                IvProp1("GridLineDashSpans");
                IvProp1("GridLineDashSpanString");
            }
        }

        /// <summary>网格线虚线尺寸（字符串版本）</summary>
        public string GridLineDashSpanString
        {
            // Wraps the comma-joined values in braces, giving {2,2} for the default and {} for a
            // null or empty array; each number is formatted by StringBuilder.Append, so the
            // current culture applies.
            get
            {
                StringBuilder stb = new StringBuilder();
                stb.Append("{");
                if (gridlinedashspans != null)
                {
                    for (int i = 0; i < gridlinedashspans.Length; i++)
                    {
                        if (i > 0)
                        {
                            stb.Append(",");
                        }
                        stb.Append(gridlinedashspans[i]);
                    }
                }
                stb.Append("}");
                return stb.ToString();
            }

            set
            {
                // Null or empty text, or text not wrapped in braces, yields an empty array.
                if (string.IsNullOrEmpty(value)) { GridLineDashSpans = new double[0]; return; }
                string s = value.Trim();
                if (!s.StartsWith("{") || !s.EndsWith("}")) { GridLineDashSpans = new double[0]; return; }
                s = s.SafeSub(1, s.Length - 2);
                // The inner text is split on commas and each trimmed piece is parsed; a piece that
                // fails to parse becomes 0, because TryParse writes 0 on failure. Example: "{4,
                // 2}" gives [4, 2], while "{4, x}" gives [4, 0].
                string[] lists = s.Split(new char[] { ',' });
                double[] vs = new double[lists.Length];
                for (int i = 0; i < lists.Length; i++)
                {
                    double.TryParse(lists[i].Trim(), out vs[i]);
                }
                // Goes through GridLineDashSpans so both change notifications fire.
                GridLineDashSpans = vs;
            }
        }

        public override string ToString()
        {
            // Fixed display name that does not depend on the grid's state.
            return "网格布局版";
        }

        /// <summary>返回指定子元素的列和列跨度</summary>
        public Tuple<int, int> GetColumn(IUDVObject obj)
        {
            // Looks up the child's (column, span) in the shared table; for an object with no
            // entry, TryGetValue sets result to null, and SaveAttached and CreateReplace check for
            // that null.
            Tuple<int, int> result = new Tuple<int, int>(0, 1);
            columnspans.TryGetValue(obj, out result);
            return result;
        }

        /// <summary>返回列大小</summary>
        public GridLength GetColumnSize(int column)
        {
            // Indices outside the list read as Auto instead of throwing, so callers may ask about
            // columns beyond ColumnCount.
            if (column < 0) { return GridLength.Auto; }
            if (column >= columnsizes.Count()) { return GridLength.Auto; }
            return columnsizes[column];
        }

        /// <summary>返回指定子元素的行和行跨度</summary>
        public Tuple<int, int> GetRow(IUDVObject obj)
        {
            // Same lookup as GetColumn, against the row table.
            Tuple<int, int> result = new Tuple<int, int>(0, 1);
            rowspans.TryGetValue(obj, out result);
            return result;
        }

        /// <summary>返回行大小</summary>
        public GridLength GetRowSize(int row)
        {
            if (row < 0) { return GridLength.Auto; }
            if (row >= rowsizes.Count()) { return GridLength.Auto; }
            return rowsizes[row];
        }

        /// <summary>设置指定子元素的列</summary>
        public void SetColumn(IUDVObject obj, Tuple<int, int> columnandspan)
        {
            // Replaces or adds the entry, then notifies span listeners registered for this child;
            // the tuple is stored as given and read back as (column, span).
            if (columnspans.ContainsKey(obj)) { columnspans[obj] = columnandspan; }
            else { columnspans.Add(obj, columnandspan); }
            GlobalInvokeColumnSpanChanged(obj);
        }

        /// <summary>设置列大小</summary>
        public void SetColumnSize(int column, GridLength size)
        {
            // Pads with Auto columns up to the index, raising ColumnSizeChanged for each one
            // added, then sets the size and raises the event once more. Example: with 2 columns,
            // SetColumnSize(4, x) adds indices 2, 3 and 4 as Auto (three events), then sets index
            // 4 to x (a fourth event).
            while (columnsizes.Count() <= column)
            {
                columnsizes.Add(GridLength.Auto);
                ColumnSizeChanged?.Invoke(this, new UDVGridSizeChangedEventArgs(columnsizes.Count() - 1, this.columnsizes.LastOrDefault()));
            }
            columnsizes[column] = size;
            ColumnSizeChanged?.Invoke(this, new UDVGridSizeChangedEventArgs(column, size));
        }

        /// <summary>设置指定子元素的行</summary>
        public void SetRow(IUDVObject obj, Tuple<int, int> rowandspan)
        {
            if (rowspans.ContainsKey(obj)) { rowspans[obj] = rowandspan; }
            else { rowspans.Add(obj, rowandspan); }
            GlobalInvokeRowSpanChanged(obj);
        }

        /// <summary>设置行大小</summary>
        public void SetRowSize(int row, GridLength size)
        {
            // Same padding rule as SetColumnSize; padded rows are Auto, while rows added through
            // RowCount are 1*.
            while (rowsizes.Count() <= row)
            {
                rowsizes.Add(GridLength.Auto);
                RowSizeChanged?.Invoke(this, new UDVGridSizeChangedEventArgs(rowsizes.Count() - 1, this.rowsizes.LastOrDefault()));
            }
            rowsizes[row] = size;
            RowSizeChanged?.Invoke(this, new UDVGridSizeChangedEventArgs(row, size));
        }

        public override IUDVObject Create()
        {
            // Returns a new grid with default settings, not a copy of this one.
            return new UDVGrid();
        }

        public override void LoadCommon(IUDVObject _that)
        {
            base.LoadCommon(_that);
            // Only another grid has styling and sizes to copy; anything else gets just the base
            // copy.
            if (!(_that is UDVGrid)) { return; }
            UDVGrid o = (UDVGrid)_that;

            this.IsAlternativeDrawing = o.IsAlternativeDrawing;
            this.AlternativeBrush = o.AlternativeBrush;

            this.ShowGridLines = o.ShowGridLines;
            this.GridLineBrush = o.GridLineBrush;
            this.GridLineThickness = o.GridLineThickness;
            this.IsGridLineDashed = o.IsGridLineDashed;
            // The array is assigned, not copied, so both grids then refer to the same array
            // instance.
            this.GridLineDashSpans = o.GridLineDashSpans;

            // Counts are set first so every index already exists when SetRowSize and SetColumnSize
            // overwrite it with the source's size, raising one event per change.
            this.RowCount = o.RowCount;
            this.ColumnCount = o.ColumnCount;
            for (int i = 0; i < this.RowCount; i++)
            {
                GridLength l = o.GetRowSize(i);
                this.SetRowSize(i, l);
            }
            for (int i = 0; i < this.ColumnCount; i++)
            {
                GridLength l = o.GetColumnSize(i);
                this.SetColumnSize(i, l);
            }
        }

        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            if (!(_that is UDVGrid)) { return; }
            UDVGrid o = (UDVGrid)_that;
            // Pairs children by position: child i of the source gives its row and column placement
            // to child i of this grid, so both must hold their children in the same order.
            for (int i = 0; i < this.Count; i++)
            {
                UDVObject c = o.children[i], d = this.children[i];
                SetRow(d, o.GetRow(c));
                SetColumn(d, o.GetColumn(c));
            }
        }

        public override void Counter(UDVs.Files.UDVFileStored fs)
        {
            // Adds this grid's styling values to the file-wide tally; brushes are wrapped in
            // UDVEquatableBrush so they compare by value, and the dash pattern is tallied as its
            // string form, matching how Save compares them.
            base.Counter(fs);
            fs.PropCountUp("UDVGrid.IsAlternativeDrawing", IsAlternativeDrawing);
            fs.PropCountUp("UDVGrid.AlternativeBrush", new Medias.UDVEquatableBrush(AlternativeBrush));

            fs.PropCountUp("UDVGrid.ShowGridLines", ShowGridLines);
            fs.PropCountUp("UDVGrid.GridLineBrush", new Medias.UDVEquatableBrush(GridLineBrush));
            fs.PropCountUp("UDVGrid.GridLineThickness", GridLineThickness);
            fs.PropCountUp("UDVGrid.IsGridLineDashed", IsGridLineDashed);
            fs.PropCountUp("UDVGrid.GridLineDashSpans", GridLineDashSpanString);
        }

        public override void Save(UDVs.Files.UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            Common.Converters.Objects.QConverter_Brush c = new Common.Converters.Objects.QConverter_Brush();
            // Each styling attribute is written only when it differs from the tally's most common
            // value, the value Load starts from before reading attributes.
            if (this.IsAlternativeDrawing != fs.PropMostlyOften<bool>("UDVGrid.IsAlternativeDrawing"))
            {
                xe.SetB("IsAlternativeDrawing", this.IsAlternativeDrawing);
            }
            if (!new Medias.UDVEquatableBrush(this.AlternativeBrush).Equals(
                fs.PropMostlyOften<Medias.UDVEquatableBrush>("UDVGrid.AlternativeBrush")))
            {
                xe.SetV("AlternativeBrush", c.ToTarget(AlternativeBrush));
            }
            if (this.ShowGridLines != fs.PropMostlyOften<bool>("UDVGrid.ShowGridLines"))
            {
                xe.SetB("ShowGridLines", this.ShowGridLines);
            }
            if (!new Medias.UDVEquatableBrush(this.GridLineBrush).Equals(
                fs.PropMostlyOften<Medias.UDVEquatableBrush>("UDVGrid.GridLineBrush")))
            {
                xe.SetV("GridLineBrush", c.ToTarget(GridLineBrush));
            }
            if (this.GridLineThickness != fs.PropMostlyOften<int>("UDVGrid.GridLineThickness"))
            {
                xe.SetV("GridLineThickness", GridLineThickness.ToString());
            }
            if (this.IsGridLineDashed != fs.PropMostlyOften<bool>("UDVGrid.IsGridLineDashed"))
            {
                xe.SetB("IsGridLineDashed", this.IsGridLineDashed);
            }
            // Compares the string forms, so two arrays with equal values count as equal.
            if (!GridLineDashSpanString.Equals(fs.PropMostlyOften<string>("UDVGrid.GridLineDashSpans")))
            {
                xe.SetV("GridLineDashSpans", GridLineDashSpanString);
            }

            // Row and column definitions are always written, one child element per entry in list
            // order, even when they match the defaults.
            XElement rows = xe.AddC("UDVGrid.RowDefinitions");
            XElement columns = xe.AddC("UDVGrid.ColumnDefinitions");
            foreach (GridLength r in rowsizes)
            {
                XElement e = rows.AddC("RowDefinition");
                e.SetV("Type", r.GridUnitType.ToString());
                // Size is written with the invariant culture; the load side also reads a size an
                // older save wrote with the current culture.
                e.SetV("Size", r.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            foreach (GridLength l in columnsizes)
            {
                XElement e = columns.AddC("ColumnDefinition");
                e.SetV("Type", l.GridUnitType.ToString());
                e.SetV("Size", l.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        public override void Load(UDVs.Files.UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            Common.Converters.Objects.QConverter_Brush c = new Common.Converters.Objects.QConverter_Brush();
            // Every styling property first takes the tally's most common value, so an attribute
            // missing from the element keeps that value.
            IsAlternativeDrawing = fs.PropMostlyOften<bool>("UDVGrid.IsAlternativeDrawing");
            AlternativeBrush = fs.PropMostlyOften<Medias.UDVEquatableBrush>("UDVGrid.AlternativeBrush").Brush;
            ShowGridLines = fs.PropMostlyOften<bool>("UDVGrid.ShowGridLines");
            GridLineBrush = fs.PropMostlyOften<Medias.UDVEquatableBrush>("UDVGrid.GridLineBrush").Brush;
            GridLineThickness = fs.PropMostlyOften<int>("UDVGrid.GridLineThickness");
            IsGridLineDashed = fs.PropMostlyOften<bool>("UDVGrid.IsGridLineDashed");
            GridLineDashSpanString = fs.PropMostlyOften<string>("UDVGrid.GridLineDashSpans");
            foreach (XAttribute ax in xe.Attributes())
            {
                switch (ax.Name.LocalName)
                {
                    case "IsAlternativeDrawing":
                        try
                        {
                            // A malformed boolean is ignored and leaves the value taken from the
                            // tally; the integer and dash cases below follow the same rule.
                            IsAlternativeDrawing = bool.Parse(ax.Value);
                        }
                        catch (Exception) { }
                        break;
                    case "AlternativeBrush":
                        // Brush text goes to the converter with no try block around it, unlike the
                        // other attributes.
                        AlternativeBrush = c.ToSource(ax.Value);
                        break;
                    case "ShowGridLines":
                        try
                        {
                            ShowGridLines = bool.Parse(ax.Value);
                        }
                        catch (Exception) { }
                        break;
                    case "GridLineBrush":
                        GridLineBrush = c.ToSource(ax.Value);
                        break;
                    case "GridLineThickness":
                        try
                        {
                            GridLineThickness = int.Parse(ax.Value);
                        }
                        catch (Exception) { }
                        break;
                    case "IsGridLineDashed":
                        try
                        {
                            IsGridLineDashed = bool.Parse(ax.Value);
                        }
                        catch (Exception) { }
                        break;
                    case "GridLineDashSpans":
                        try
                        {
                            GridLineDashSpanString = ax.Value;
                        }
                        catch (Exception) { }
                        break;
                    default:
                        break;
                }
            }
            foreach (XElement ex in xe.Elements())
            {
                switch (ex.Name.LocalName)
                {
                    case "UDVGrid.RowDefinitions":
                        // Rebuilds the row list from the definition elements in order, without
                        // raising RowSizeChanged; if this element is absent, the rows from
                        // construction or an earlier load remain.
                        rowsizes.Clear();
                        foreach (XElement ey in ex.Elements())
                        {
                            GridUnitType gu = GridUnitType.Auto;
                            double size = 1;
                            // A Type that fails to parse yields Auto, the default value of
                            // GridUnitType.
                            Enum.TryParse<GridUnitType>(ey.GetV("Type"), out gu);
                            // Size is tried with the invariant culture first, then with the
                            // current culture; if both fail, size ends up 0.
                            if (!double.TryParse(ey.GetV("Size"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out size))
                                double.TryParse(ey.GetV("Size"), out size);
                            GridLength l = new GridLength(size, gu);
                            rowsizes.Add(l);
                        }
                        break;
                    case "UDVGrid.ColumnDefinitions":
                        // Same as the row definitions, for the column list.
                        columnsizes.Clear();
                        foreach (XElement ey in ex.Elements())
                        {
                            GridUnitType gu = GridUnitType.Auto;
                            double size = 1;
                            Enum.TryParse<GridUnitType>(ey.GetV("Type"), out gu);
                            if (!double.TryParse(ey.GetV("Size"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out size))
                                double.TryParse(ey.GetV("Size"), out size);
                            GridLength l = new GridLength(size, gu);
                            columnsizes.Add(l);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        protected override void SaveAttached(UDVObject child, XElement xe)
        {
            base.SaveAttached(child, xe);
            // Placement is written only for a child that has an entry in the shared tables; a null
            // lookup writes nothing.
            Tuple<int, int> row = GetRow(child), col = GetColumn(child);
            if (row != null)
            {
                xe.SetI("UDVGrid.Row", row.Item1);
                xe.SetI("UDVGrid.RowSpan", row.Item2);
            }

            if (col != null)
            {
                xe.SetI("UDVGrid.Column", col.Item1);
                xe.SetI("UDVGrid.ColumnSpan", col.Item2);
            }
        }

        protected override void LoadAttached(UDVObject child, XElement xe)
        {
            base.LoadAttached(child, xe);
            // Each value stays null unless its attribute is present and parses as an integer.
            int? row = null, rowspan = null, column = null, colspan = null;
            foreach (XAttribute xa in xe.Attributes())
            {
                switch (xa.Name.LocalName)
                {
                    case "UDVGrid.Row":
                        try
                        {
                            row = int.Parse(xa.Value);
                        }
                        catch (Exception) { }
                        break;
                    case "UDVGrid.RowSpan":
                        try
                        {
                            rowspan = int.Parse(xa.Value);
                        }
                        catch (Exception) { }
                        break;
                    case "UDVGrid.Column":
                        try
                        {
                            column = int.Parse(xa.Value);
                        }
                        catch (Exception) { }
                        break;
                    case "UDVGrid.ColumnSpan":
                        try
                        {
                            colspan = int.Parse(xa.Value);
                        }
                        catch (Exception) { }
                        break;
                    default:
                        break;
                }
            }
            // A row placement is applied only when both Row and RowSpan parsed; a lone or
            // malformed one leaves the child's stored placement unchanged, and columns follow the
            // same rule.
            if (row.HasValue && rowspan.HasValue)
            {
                Tuple<int, int> r = Tuple.Create(row.Value, rowspan.Value);
                this.SetRow(child, r);
            }
            if (column.HasValue && colspan.HasValue)
            {
                Tuple<int, int> c = Tuple.Create(column.Value, colspan.Value);
                this.SetColumn(child, c);
            }
        }

        public override UDVPanelReplace CreateReplace(UDVObject child)
        {
            UDVGridReplace replace = new UDVGridReplace(child);
            Tuple<int, int> row = GetRow(child), col = GetColumn(child);
            // Old and new values both start at the current placement, with (0, 1) used for a child
            // that has no entry, so applying either side restores the current placement until the
            // New values are changed.
            replace.OldRow = replace.NewRow = row?.Item1 ?? 0;
            replace.OldRowSpan = replace.NewRowSpan = row?.Item2 ?? 1;
            replace.OldColumn = replace.NewColumn = col?.Item1 ?? 0;
            replace.OldColumnSpan = replace.NewColumnSpan = col?.Item2 ?? 1;
            return replace;
        }

        #region IUDVGrid
        /// <summary>
        /// Raised with the affected index and the new size, or with a null size when an entry is
        /// removed.
        /// </summary>
        public event UDVGridSizeChangedEventHandler RowSizeChanged;
        public event UDVGridSizeChangedEventHandler ColumnSizeChanged;
        #endregion
    };
}
