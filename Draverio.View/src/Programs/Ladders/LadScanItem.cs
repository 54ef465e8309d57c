/*
 * Represents one drawing position in a ladder diagram: a kind (E), the ladder and network it
 * belongs to, a cell column X and row Y, and a sub-row YI inside the cell. From these it resolves
 * the row, unit and vertical lines at that spot, the drawing size through GetSize, and the text to
 * show for a unit or value. It also works out what a click there hits. Hit testing has two
 * layouts. In the ordinary one a cell has three sub-rows, or a function block spreads its values
 * over its cells in reading order. When App.MC.S7Pro is non-null, a function block instead shows
 * its name, an optional top value, pins and values three per row: inputs on the left (GetHitTest)
 * and outputs on the right (GetHitTest2).
 */
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Smart7;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Values;
using Draverio.View.Mains;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Draverio.View.Programs.Ladders
{
    /// <summary>
    /// 梯形图扫描组件元素
    /// </summary>
    public class LadScanItem : ILadScanItem
    {
        /// <summary>
        /// 素材
        /// </summary>
        private Enum_ILadScanItem e;
        /// <summary>
        /// 梯形图
        /// </summary>
        private ILad lad;
        /// <summary>
        /// 梯级
        /// </summary>
        private ILadNet net;
        /// <summary>
        /// 横坐标
        /// </summary>
        private int x;
        /// <summary>
        /// 纵坐标
        /// </summary>
        private int y;
        /// <summary>
        /// 编辑状态坐标
        /// </summary>
        private int yi;
        /// <summary>
        /// 执行构建
        /// </summary>
        public LadScanItem(Enum_ILadScanItem _e, ILad _lad)
        {
            // An item built from a ladder alone has no network, so Row, Unit, VLine and VLineUp
            // all give null until Net is set.
            this.e = _e;
            this.lad = _lad;
            this.net = null;
            this.x = 0;
            this.y = 0;
            this.yi = 0;
        }
        /// <summary>
        /// 执行构建
        /// </summary>
        public LadScanItem(Enum_ILadScanItem _e, ILadNet _net)
        {
            this.e = _e;
            this.lad = _net.Parent;
            this.net = _net;
            this.x = 0;
            // A UnitGrid item built from a network alone starts at Y = net.Count instead of 0;
            // every other kind starts at row 0, and X and YI start at 0.
            this.y = _e == Enum_ILadScanItem.UnitGrid ? net.Count : 0;
            this.yi = 0;
        }
        /// <summary>
        /// 执行构建
        /// </summary>
        public LadScanItem(Enum_ILadScanItem _e, ILadNet _net, int _x, int _y, int _yi)
        {
            // Full position: _yi is the sub-row inside the cell, read back through YI and used by
            // HI, VI, GetSize and the hit tests.
            this.e = _e;
            this.lad = _net.Parent;
            this.net = _net;
            this.x = _x;
            this.y = _y;
            this.yi = _yi;
        }
        /// <summary>
        /// 素材
        /// </summary>
        public Enum_ILadScanItem E { get { return this.e; } set { this.e = value; } }
        /// <summary>
        /// 梯形图
        /// </summary>
        public ILad Lad { get { return this.lad; } set { this.lad = value; } }
        /// <summary>
        /// 梯级
        /// </summary>
        public ILadNet Net { get { return this.net; } set { this.net = value; } }
        /// <summary>
        /// 横坐标
        /// </summary>
        public int X { get { return this.x; } set { this.x = value; } }
        /// <summary>
        /// 纵坐标
        /// </summary>
        public int Y { get { return this.y; } set { this.y = value; } }
        /// <summary>
        /// 行列
        /// </summary>
        public ILadRow Row
        {
            get
            {
                // Only UnitGrid and Comment items address a row; titles, end and table items
                // always give null here, which in turn makes Unit and VLine null and HI fall back
                // to one sub-row.
                if(this.E != Enum_ILadScanItem.UnitGrid && this.E != Enum_ILadScanItem.Comment) return null;
                if(this.net == null) return null;
                return this.net[this.y];
            }
        }
        /// <summary>
        /// 单元
        /// </summary>
        public ILadUnit Unit
        {
            get
            {
                if(this.Row == null) return null;
                // The unit in column X of the current row; null whenever Row is null.
                return this.Row[this.x];
            }
        }
        /// <summary>
        /// 间线
        /// </summary>
        public ILadUnit VLine
        {
            get
            {
                // Vertical line at column X of the current row, or null when there is no row.
                return this.Row?.GetV(this.x);
            }
        }
        /// <summary>
        /// 间线
        /// </summary>
        public ILadUnit VLineUp
        {
            get
            {
                // Asks the network for the vertical line at column X one row up: with Row.ID 3 it
                // asks for row 2, and with no row it uses net.Count - 1. A null net makes the
                // whole expression null before net.Count is read.
                return this.net?.GetV(this.x, (this.Row?.ID ?? this.net.Count) - 1);
            }
        }
        /// <summary>
        /// 画宽
        /// </summary>
        public int WI { get { return 1; } }
        /// <summary>
        /// 画高
        /// </summary>
        public int HI
        {
            get
            {
                // HI is the number of drawing sub-rows: an End item gets one per network comment
                // line (at least one), a cell with a row gets three (YI 0, 1 and 2), and anything
                // else gets one.
                if(this.E == Enum_ILadScanItem.End)
                {
                    if(this.net != null && this.net.CommentLines.Count > 0) return this.net.CommentLines.Count;
                    return 1;
                }
                if(this.Row != null) return 3;
                return 1;
            }
        }
        /// <summary>
        /// 画x
        /// </summary>
        public int XI { get { return 0; } }
        /// <summary>
        /// 画y
        /// </summary>
        public int YI { get { return this.yi; } set { this.yi = value; } }
        /// <summary>
        /// 质子序
        /// </summary>
        protected int VI
        {
            get
            {
                // VI maps the current sub-row to an index into the unit's values, or -1 when the
                // spot shows no value; GetHitTest uses it for the ordinary layout.
                if(this.e != Enum_ILadScanItem.UnitGrid) return -1;
                ILadUnit unit = this.Unit;
                if(unit == null) return -1;
                switch(unit.Type.Shape.E)
                {
                    case Enum_ILadUnitShape.Value:
                    case Enum_ILadUnitShape.Special:
                        // Value and Special cells: sub-row 0 shows value 0 and sub-row 2 shows
                        // value 1, each only when the unit has that many values.
                        if(this.yi == 0 && unit.Count > 0) return 0;
                        if(this.yi == 2 && unit.Count > 1) return 1;
                        break;
                    case Enum_ILadUnitShape.FuncUse:
                        // With App.MC.S7Pro set, function-block values are placed by GetHitTest's
                        // own pin layout instead, so no index is given here.
                        if(App.MC.S7Pro != null) return -1;
                        // Slot number in reading order across the block: yi times Width plus the
                        // column offset from the block's left edge, minus one so the top-left slot
                        // is left for the name. Example: Width 3, unit.X 5, x 6, yi 1 gives 3 + 1
                        // - 1 = 3; at x 5, yi 0 it gives -1.
                        var i = this.yi * unit.Width + (this.x - unit.X) - 1;
                        var c = unit.Count;
                        if(i < 0) return -1;
                        // A value whose Type.LadViewIndex equals the slot wins, so values can be
                        // placed out of their list order.
                        for(var j = 0;j < c;j++)
                        {
                            if(unit[j].Type.LadViewIndex == i) return j;
                        }
                        // If the value at index i carries its own LadViewIndex (already known to
                        // differ from i), slot i stays empty rather than showing that value twice.
                        if(i >= 0 && i < c && unit[i].Type.LadViewIndex >= 0) return -1;
                        // When unit.Ex is non-null, one extra slot at index Count is allowed;
                        // GetHitTest turns it into the UnitExtra hit.
                        if(unit.Ex != null) c++;
                        if(i < 0 || i >= c) return -1;
                        return i;
                }
                return -1;
            }
        }
        /// <summary>
        /// 克隆
        /// </summary>
        public LadScanItem Clone()
        {
            // The copy is built through the ladder constructor, then net and the coordinates are
            // set directly, so it keeps the same network, X, Y and YI.
            return new LadScanItem(this.e, this.lad)
            {
                net = this.net,
                x = this.x,
                y = this.y,
                yi = this.yi,
            };
        }
        /// <summary>
        /// 克隆
        /// </summary>
        ILadScanItem ILadScanItem.Clone()
        {
            return this.Clone();
        }
        /// <summary>
        /// 获取画大小
        /// </summary>
        public Size GetSize(bool isout)
        {
            ILadNet net = this.Net;
            ILadRow row = this.Row;
            double w = 0;
            double h = 0;
            switch(this.e)
            {
                case Enum_ILadScanItem.NetworkTitle:
                case Enum_ILadScanItem.End:
                case Enum_ILadScanItem.TableBckGrid:
                    // For every kind, isout selects the full ladder width (lad.ActualWidth)
                    // instead of one unit width; only the height depends on the kind.
                    w = isout ? this.lad.ActualWidth : LadViewItem.UnitWidth;
                    // A network title takes the ladder's height, and stays 0 when there is no
                    // ladder.
                    if(this.e == Enum_ILadScanItem.NetworkTitle && this.lad != null)
                        h = this.lad.ActualHeight;
                    // End item: when comment line heights exist, YI picks one of them and an
                    // out-of-range YI gives height 0; when there are none, the whole network
                    // height is used. This matches HI, which gives End one sub-row per comment
                    // line.
                    if(this.e == Enum_ILadScanItem.End && net != null)
                    {
                        if(net.CommentLineHeights.Count > 0)
                        {
                            if(this.yi < 0) h = 0;
                            else if(this.yi >= net.CommentLineHeights.Count) h = 0;
                            else h = net.CommentLineHeights[this.yi];
                        }
                        else
                            h = net.ActualHeight;
                    }
                    if(this.e == Enum_ILadScanItem.TableBckGrid)
                        h = LadViewItem.UnitHeight;
                    break;

                // A grid cell is one fixed unit cell; HI splits it into three sub-rows.
                case Enum_ILadScanItem.UnitGrid:
                    w = isout ? this.lad.ActualWidth : LadViewItem.UnitWidth;
                    h = LadViewItem.UnitHeight;
                    break;

                case Enum_ILadScanItem.Comment:
                    w = isout ? this.lad.ActualWidth : LadViewItem.UnitWidth;
                    // A comment row takes the row's comment height, or 0 when there is no row.
                    h = row == null ? 0 : row.CommentHeight;
                    break;
                case Enum_ILadScanItem.TableBck:
                    w = isout ? this.lad.ActualWidth : LadViewItem.UnitWidth;
                    // TableMargin is added for a negative Y or for the last table row: with
                    // TableCount 3, Y 2 gets the margin and Y 0 and 1 do not.
                    h = LadViewItem.TableHeight + (this.Y < 0 || this.Y >= net.TableCount - 1 ? LadViewItem.TableMargin : 0);
                    break;
            }
            // Kinds not handled in the switch give a size of 0 by 0.
            return new Size(w, h);
        }
        /// <summary>
        /// 获取文本
        /// </summary>
        public string GetText(int id)
        {
            // With App.MC.S7Pro set, a cell beside a function block that starts on an earlier row
            // shows that block's value id. The unit at X-1 is checked first, then X+1, and the
            // text comes in compact form through GetZipText at level 2.
            if(App.MC.S7Pro != null)
            {
                ILadUnit unitU = this.Row == null ? null : this.Row[this.x - 1];
                ILadUnit unitD = this.Row == null ? null : this.Row[this.x + 1];
                if(unitU != null && unitU.Type?.Shape?.E == Enum_ILadUnitShape.FuncUse && unitU.Y < this.Y)
                {
                    ILadVal val = unitU[id];
                    return this.GetZipText(val, 2);
                }
                if(unitD != null && unitD.Type?.Shape?.E == Enum_ILadUnitShape.FuncUse && unitD.Y < this.Y)
                {
                    ILadVal val = unitD[id];
                    return this.GetZipText(val, 2);
                }
            }
            // Otherwise the text is the full form of value id of this cell's unit; in S7Pro mode a
            // function block's own cells show no value text.
            if(this.Unit != null && id >= 0 && id < this.Unit.Count)
            {
                if(App.MC.S7Pro != null && this.Unit.Type.Shape.E == Enum_ILadUnitShape.FuncUse)
                    return null;
                ILadVal val = this.Unit[id];
                return this.GetText(val);
            }
            // Ids past the last value show the extra-marker resource when unit.Ex is non-null; any
            // other case gives null, meaning nothing to draw.
            if(this.Unit?.Ex != null && id >= this.Unit.Count)
            {
                return Resources.LadEx_More;
            }
            return null;
        }
        /// <summary>
        /// 获取值文本
        /// </summary>
        public string GetText(ILadVal val)
        {
            // A null value gives an empty string, not null.
            if(val == null) return string.Empty;
            ILadUnit unit = val.Parent;
            // Starts from the value's own text, or a fixed placeholder literal when it has none; a
            // bound Store replaces it with the store's ShowName.
            string text = string.IsNullOrEmpty(val?.Text) ? "??.?" : val.Text;
            string showvalue = null;
            if(val?.Store != null)
            {
                text = val.Store.ShowName;
                // A live value is added only in Monitor status and only for non-constant stores.
                // An undetermined local value shows the unknown-value resource, a ShowAsString
                // value shows the quoted text from GetShowString, and any other shows the store's
                // ShowValue.
                if(App.MC?.Pro?.Status == Enum_LadStatus.Monitor && !val.Store.IsConst)
                {
                    if(val.Store.Parent is ILadLocalVal && !((ILadLocalVal)val.Store.Parent).IsValueDetermined)
                        showvalue = Resources.UnknownValue;
                    else if(val.Type?.Ex == Enum_ILadValTypeEx.ShowAsString)
                        showvalue = this.GetShowString(val);
                    else
                        showvalue = val.Store.ShowValue;
                }
            }
            if(!string.IsNullOrEmpty(showvalue))
            {
                // In S7Pro mode a function-block value that is not a top value shows only the live
                // value; otherwise name and value are joined, so name N with value 5 gives N=5.
                if(App.MC.S7Pro != null && unit.Type.Shape.E == Enum_ILadUnitShape.FuncUse && !val.Type.IsPlaceTop)
                {
                    // SFC PLC 程序界面时显示为：(例)K80
                    text = showvalue;
                }
                else
                {
                    text = string.Format("{0}={1}", text, showvalue);
                }
            }
            else if(val?.Type != null && unit.Type.Shape.E == Enum_ILadUnitShape.FuncUse && App.MC.S7Pro == null)
            {
                // Without a live value, function-block values outside S7Pro mode are prefixed with
                // the value type's FullName and a colon.
                text = string.Format("{0}:{1}", val.Type.FullName, text);
            }
            return text;
        }
        /// <summary>
        /// 获取单元文本
        /// </summary>
        public string GetText(ILadUnit unit)
        {
            if(unit == null) return string.Empty;
            // The unit label is its type name, with (P) added for rising-edge units.
            string text = unit.Type.Name;
            if(unit.IsRisingEdge) text += "(P)";
            switch(unit.Type.E)
            {
                case Enum_ILadUnitType.SAdd:
                case Enum_ILadUnitType.DSAdd:
                case Enum_ILadUnitType.SRel:
                    // For SAdd, DSAdd and SRel units the first value's store adds a time-base
                    // suffix. It comes from SpUse when the store belongs to an ILadArgVal (other
                    // SpUse values add nothing), otherwise from the store index.
                    if(unit[0]?.Store != null)
                    {
                        if(unit[0].Store.Parent is ILadArgVal)
                        {
                            switch(((ILadArgVal)unit[0].Store.Parent).SpUse)
                            {
                                case Enum_LadArgSpecialUse.Timer100ms:
                                    text += "(100ms)";
                                    break;
                                case Enum_LadArgSpecialUse.Timer10ms:
                                    text += "(10ms)";
                                    break;
                                case Enum_LadArgSpecialUse.Timer1ms:
                                    text += "(1ms)";
                                    break;
                            }
                        }
                        else
                        {
                            // Index ranges: below 200 gives (100ms), 200 to 249 gives (10ms), and
                            // 250 or more gives (1ms); for example, index 230 gives (10ms).
                            if(unit[0].Store.Idx < 200)
                                text += "(100ms)";
                            else if(unit[0].Store.Idx < 250)
                                text += "(10ms)";
                            else
                                text += "(1ms)";

                        }
                    }
                    break;
            }
            return text;
        }
        /// <summary>
        /// 获取值文本
        /// </summary>
        public string GetZipText(int id, int lv)
        {
            // Same selection as GetText(int id), with a level added: level 2 or more returns null
            // at once. Lower levels go on to GetZipText(ILadVal, lv), while the neighbour branches
            // below still pass level 2.
            if(lv >= 2) return null;
            if(App.MC.S7Pro != null)
            {
                ILadUnit unitU = this.Row == null ? null : this.Row[this.x - 1];
                ILadUnit unitD = this.Row == null ? null : this.Row[this.x + 1];
                if(unitU != null && unitU.Type?.Shape?.E == Enum_ILadUnitShape.FuncUse && unitU.Y < this.Y)
                {
                    ILadVal val = unitU[id];
                    return this.GetZipText(val, 2);
                }
                if(unitD != null && unitD.Type?.Shape?.E == Enum_ILadUnitShape.FuncUse && unitD.Y < this.Y)
                {
                    ILadVal val = unitD[id];
                    return this.GetZipText(val, 2);
                }
            }
            // This cell's own unit: in S7Pro mode a function block returns null, otherwise value
            // id is shown at the caller's level.
            if(this.Unit != null && id >= 0 && id < this.Unit.Count)
            {
                if(App.MC.S7Pro != null && this.Unit.Type.Shape.E == Enum_ILadUnitShape.FuncUse)
                    return null;
                ILadVal val = this.Unit[id];
                return this.GetZipText(val, lv);
            }
            if(this.Unit?.Ex != null && id >= this.Unit.Count)
            {
                return Resources.LadEx_More;
            }
            return null;
        }
        /// <summary>
        /// 获取值文本
        /// </summary>
        public string GetZipText(ILadVal val, int lv)
        {
            // Builds the name and live value the same way as GetText(ILadVal); only the step that
            // combines them differs.
            if(val == null) return string.Empty;
            ILadUnit unit = val.Parent;
            string text = string.IsNullOrEmpty(val?.Text) ? "??.?" : val.Text;
            string showvalue = null;
            if(val?.Store != null)
            {
                text = val.Store.ShowName;
                if(App.MC?.Pro?.Status == Enum_LadStatus.Monitor && !val.Store.IsConst)
                {
                    if(val.Store.Parent is ILadLocalVal && !((ILadLocalVal)val.Store.Parent).IsValueDetermined)
                        showvalue = Resources.UnknownValue;
                    else if(val.Type?.Ex == Enum_ILadValTypeEx.ShowAsString)
                        showvalue = this.GetShowString(val);
                    else
                        showvalue = val.Store.ShowValue;
                }
            }
            if(!string.IsNullOrEmpty(showvalue))
            {
                // Level 0 gives the full name=value form.
                if(lv == 0)
                {
                    text = string.Format("{0}={1}", text, showvalue);
                }
                else
                {
                    // 触点和线圈
                    if(unit.Type.Shape.E == Enum_ILadUnitShape.Value && val.Type.Dat.E == Enum_IValDataType.BOOL)
                    {

                    }
                    else if(unit.Type.Shape.E == Enum_ILadUnitShape.Special && val.Type.Dat.E == Enum_IValDataType.BOOL)
                    {

                    }
                    else
                    {
                        text = showvalue;
                    }
                }
            }
            else if(val?.Type != null && unit.Type.Shape.E == Enum_ILadUnitShape.FuncUse && App.MC.S7Pro == null && lv == 0)
            {
                // The type prefix here uses Type.Name rather than FullName, and only at level 0.
                text = string.Format("{0}:{1}", val.Type.Name, text);
            }
            return text;
        }
        /// <summary>
        /// 获取标签文本
        /// </summary>
        public string GetLabel(ILadVal val)
        {
            // Pin label text: the value's ShowName while monitoring, otherwise its type name.
            if(App.MC?.Pro?.Status == Enum_LadStatus.Monitor)
                return val.ShowName;
            return val.Type.Name;
        }
        /// <summary>
        /// 获取错误信息
        /// </summary>
        public IValError GetError(int id)
        {
            // Error of value id of this cell's unit; null when there is no unit or id is out of
            // range.
            if(this.Unit != null && id >= 0 && id < this.Unit.Count)
                return this.Unit[id]?.Error;
            return null;
        }
        /// <summary>
        /// 获取值
        /// </summary>
        public ILadVal GetLadVal(int id)
        {
            // Same choice as GetText(int id): in S7Pro mode the neighbouring function block's
            // value first, else this unit's own value, with S7Pro function-block cells returning
            // null. Unlike GetText, there is no extra-marker case.
            if(App.MC.S7Pro != null)
            {
                ILadUnit unitU = this.Row == null ? null : this.Row[this.x - 1];
                ILadUnit unitD = this.Row == null ? null : this.Row[this.x + 1];
                if(unitU != null && unitU.Type?.Shape?.E == Enum_ILadUnitShape.FuncUse && unitU.Y < this.Y)
                {
                    return unitU[id];
                }
                if(unitD != null && unitD.Type?.Shape?.E == Enum_ILadUnitShape.FuncUse && unitD.Y < this.Y)
                {
                    return unitD[id];
                }
            }
            if(this.Unit != null && id >= 0 && id < this.Unit.Count)
            {
                if(App.MC.S7Pro != null && this.Unit.Type.Shape.E == Enum_ILadUnitShape.FuncUse)
                    return null;
                return this.Unit[id];
            }
            return null;
        }

        /// <summary>
        /// 获取文本
        /// </summary>
        protected string GetShowString(ILadVal val)
        {
            LadViewString str = null;
            // The per-value string is read under a lock on LadViewString.Instances itself. A
            // missing entry shows as an empty pair of double quotes; otherwise the text is wrapped
            // in double quotes.
            lock(LadViewString.Instances)
            {
                LadViewString.Instances.TryGetValue(val, out str);
            }
            if(str == null) return "\"\"";
            return string.Format("\"{0}\"", str.Text);
        }
        /// <summary>
        /// 获取点击标签
        /// </summary>
        public LadScanHitTest GetHitTest()
        {
            // Resolves what a click at X, Y and YI hits. The unit in this cell is checked first,
            // and the ordinary layout applies unless the unit is a function block and App.MC.S7Pro
            // is set.
            ILadUnit unit = this.Unit;
            int vi = this.VI;
            if(unit != null)
            {
                if(unit.Type.Shape.E != Enum_ILadUnitShape.FuncUse || App.MC.S7Pro == null)
                {
                    switch(unit.Type.Shape.E)
                    {
                        // Comment-shaped units react only on the middle sub-row; other sub-rows
                        // fall through to the code after the unit checks.
                        case Enum_ILadUnitShape.Comment:
                            if(this.yi == 1)
                                return new LadScanHitTest(Enum_LadScanHitTest.LogicCenter, unit, string.Empty, TextAlignment.Center);
                            break;
                        case Enum_ILadUnitShape.Value:
                        case Enum_ILadUnitShape.Special:
                        case Enum_ILadUnitShape.Other:
                            // Three sub-rows: 1 is the centre text, 0 the first value and 2 the
                            // second. A missing value turns the click into a plain Unit hit, and
                            // any other YI falls through.
                            switch(this.yi)
                            {
                                case 1:
                                    return new LadScanHitTest(Enum_LadScanHitTest.LogicCenter, unit, unit.GetCenterString(), TextAlignment.Center);
                                case 0:
                                    if(unit.Count > 0)
                                        return new LadScanHitTest(Enum_LadScanHitTest.Value, unit[0], this.GetText(unit[0]), TextAlignment.Center);
                                    return new LadScanHitTest(Enum_LadScanHitTest.Unit, unit, string.Empty, TextAlignment.Center);
                                case 2:
                                    if(unit.Count > 1)
                                        return new LadScanHitTest(Enum_LadScanHitTest.Value, unit[1], this.GetText(unit[1]), TextAlignment.Center);
                                    return new LadScanHitTest(Enum_LadScanHitTest.Unit, unit, string.Empty, TextAlignment.Center);
                            }

                            break;
                        case Enum_ILadUnitShape.FuncUse:
                            // Ordinary function-block layout: unit comments are not clickable, and
                            // the block origin at YI 0 is the name. Other slots use VI, and slot
                            // Count is the extra marker when unit.Ex is non-null.
                            if(unit.Type.E == Enum_ILadUnitType.UNITCOMMENT)
                                return null;
                            if(this.X == unit.X && this.Y == unit.Y && this.YI == 0)
                                return new LadScanHitTest(Enum_LadScanHitTest.UnitName, unit, this.GetText(unit), TextAlignment.Left);
                            else if(vi >= 0 && vi < unit.Count)
                                return new LadScanHitTest(Enum_LadScanHitTest.Value, unit[vi], this.GetText(unit[vi]), TextAlignment.Left);
                            else if(unit.Ex != null && vi == unit.Count)
                                return new LadScanHitTest(Enum_LadScanHitTest.UnitExtra, unit, Resources.LadEx_More, TextAlignment.Left);
                            else
                                return new LadScanHitTest(Enum_LadScanHitTest.Unit, unit, string.Empty, TextAlignment.Center);
                    }
                }
                else
                {
                    // S7Pro function-block layout: a top value, if any, sits on sub-row 0 of the
                    // block's origin cell.
                    ILadVal vlst = this.GetS7Top(unit);
                    if(this.x == unit.X && this.y == unit.Y && this.yi == 0 && vlst != null)
                        return new LadScanHitTest(Enum_LadScanHitTest.Value, vlst, this.GetText(vlst), TextAlignment.Center);
                    List<ILadEA> eas = new List<ILadEA>();
                    List<ILadVal> vs = new List<ILadVal>();
                    // GetS7Left always succeeds here because the unit is a function block; it
                    // fills eas with left-side pins and vs with input values.
                    if(this.GetS7Left(unit, eas, vs))
                    {
                        int maxy = 0;
                        // The name sits on the block's first row: on sub-row 0, or on sub-row 2
                        // when a top value already uses sub-row 0.
                        if(this.Y == unit.Y && vlst == null && this.YI == 0)
                            return new LadScanHitTest(Enum_LadScanHitTest.UnitName, unit, this.GetText(unit), TextAlignment.Center);
                        if(this.Y == unit.Y && vlst != null && this.YI == 2)
                            return new LadScanHitTest(Enum_LadScanHitTest.UnitName, unit, this.GetText(unit), TextAlignment.Center);
                        // Each left pin owns row unit.Y + ea.Y: its middle sub-row is a label with
                        // the pin's type name, and the others hit the unit. maxy keeps the lowest
                        // pin offset seen.
                        foreach(ILadEA ea in eas)
                        {
                            maxy = Math.Max(maxy, ea.Y);
                            if(this.Y == unit.Y + ea.Y)
                            {
                                if(this.YI == 1) return new LadScanHitTest(Enum_LadScanHitTest.Label, (ILadVal)null, ea.Type.Name, TextAlignment.Left);
                                return new LadScanHitTest(Enum_LadScanHitTest.Unit, unit, string.Empty, TextAlignment.Center);
                            }
                        }
                        // A block with no pins gets a default EN label on its first row.
                        if(this.Y == unit.Y && unit.CountEA == 0)
                        {
                            if(this.YI == 1) return new LadScanHitTest(Enum_LadScanHitTest.Label, (ILadVal)null, "EN", TextAlignment.Left);
                            return new LadScanHitTest(Enum_LadScanHitTest.Unit, unit, string.Empty, TextAlignment.Left);
                        }
                        // Input values follow on the rows below the last pin, three per row by
                        // sub-row. Example: unit.Y 4, maxy 1, Y 6, YI 2 gives (6-4-1-1)*3+2 = 2,
                        // so vs[2]. Index vs.Count is the extra marker when unit.Ex is non-null.
                        vi = (this.Y - unit.Y - maxy - 1) * 3 + this.YI;
                        if(vi >= 0 && vi < vs.Count())
                            return new LadScanHitTest(Enum_LadScanHitTest.Label, vs[vi], this.GetLabel(vs[vi]), TextAlignment.Left);
                        else if(unit.Ex != null && vi == vs.Count)
                            return new LadScanHitTest(Enum_LadScanHitTest.UnitExtra, unit, Resources.LadEx_More, TextAlignment.Left);
                        else
                            return new LadScanHitTest(Enum_LadScanHitTest.Unit, unit, string.Empty, TextAlignment.Left);
                    }
                }
            }
            // Reached when there is no unit or the ordinary cases did not return. In S7Pro mode
            // the unit one column to the left on the same row is tried; if it is a function block,
            // this cell shows its right-side pins and output values.
            if(App.MC.S7Pro != null)
            {
                var netu = this.net == null ? null : this.net.GetU(this.X - 1, this.Y);
                List<ILadEA> eas = new List<ILadEA>();
                List<ILadVal> vs = new List<ILadVal>();
                if(this.GetS7Right(netu, eas, vs))
                {
                    int maxy = 0;
                    foreach(ILadEA ea in eas)
                    {
                        maxy = Math.Max(maxy, ea.Y);
                        // A right pin's row gives a LinkPin hit on its middle sub-row and nothing
                        // on the others; a block with no pins does the same on its first row.
                        if(this.Y == netu.Y + ea.Y)
                        {
                            if(this.YI == 1) return new LadScanHitTest(Enum_LadScanHitTest.LinkPin, (ILadVal)null, string.Empty, TextAlignment.Left);
                            return null;
                        }
                    }
                    if(this.Y == netu.Y && netu.CountEA == 0)
                    {
                        if(this.YI == 1) return new LadScanHitTest(Enum_LadScanHitTest.LinkPin, (ILadVal)null, string.Empty, TextAlignment.Left);
                        return null;
                    }
                    // Output values are indexed with the same three-per-row formula as inputs and
                    // come back as Value hits with full text.
                    vi = (this.Y - netu.Y - maxy - 1) * 3 + this.YI;
                    if(vi >= 0 && vi < vs.Count())
                        return new LadScanHitTest(Enum_LadScanHitTest.Value, vs[vi], this.GetText(vs[vi]), TextAlignment.Left);
                    else
                        return null;
                }
            }
            return null;
        }
        /// <summary>
        /// 获取切换
        /// </summary>
        public LadScanHitTest GetMouseHitTest()
        {
            // When App.MC.GS.ElderAppEditStyle is set, a Value hit is replaced by a Unit hit on
            // lht.Unit, with the unit's label text and the same alignment; other hits pass through
            // unchanged.
            LadScanHitTest lht = this.GetHitTest();
            if(lht != null && lht.E == Enum_LadScanHitTest.Value && App.MC.GS.ElderAppEditStyle)
                return new LadScanHitTest(Enum_LadScanHitTest.Unit, lht.Unit, this.GetText(lht.Unit), lht.TextAlign);
            return lht;
        }
        /// <summary>
        /// 获取点击标签（文本链接）
        /// 兼容SFC：文本链接（第一条和第二条）
        /// SFC PLC程序界面时右侧点击能读取到文本链接
        /// </summary>
        public LadScanHitTest GetHitTest2()
        {
            // Right-hand counterpart of GetHitTest, only in S7Pro mode (null otherwise), with
            // right-aligned labels.
            if(App.MC.S7Pro == null) return null;
            ILadUnit unit = this.Unit;
            if(unit != null)
            {
                List<ILadEA> eas = new List<ILadEA>();
                List<ILadVal> vs = new List<ILadVal>();
                // On a function block's own cell, right pins label their rows and a block with no
                // pins shows ENO on its first row. Output values follow three per row, and any
                // other spot on the block is a Unit hit.
                if(this.GetS7Right(unit, eas, vs))
                {
                    int maxy = 0;
                    foreach(ILadEA ea in eas)
                    {
                        maxy = Math.Max(maxy, ea.Y);
                        if(this.Y == unit.Y + ea.Y)
                        {
                            if(this.YI == 1) return new LadScanHitTest(Enum_LadScanHitTest.Label, (ILadVal)null, ea.Type.Name, TextAlignment.Right);
                            return new LadScanHitTest(Enum_LadScanHitTest.Unit, unit, string.Empty, TextAlignment.Center);
                        }
                    }
                    if(this.Y == unit.Y && unit.CountEA == 0)
                    {
                        if(this.YI == 1) return new LadScanHitTest(Enum_LadScanHitTest.Label, (ILadVal)null, "ENO", TextAlignment.Right);
                        return new LadScanHitTest(Enum_LadScanHitTest.Unit, unit, string.Empty, TextAlignment.Right);
                    }
                    // Same index formula as in GetHitTest: rows below the last pin offset, three
                    // values per row.
                    int vi = (this.Y - unit.Y - maxy - 1) * 3 + this.YI;
                    if(vi >= 0 && vi < vs.Count())
                        return new LadScanHitTest(Enum_LadScanHitTest.Label, vs[vi], this.GetLabel(vs[vi]), TextAlignment.Right);
                    return new LadScanHitTest(Enum_LadScanHitTest.Unit, unit, string.Empty, TextAlignment.Right);
                }
            }
            // Otherwise, including when this cell's unit is not a function block, the unit one
            // column to the right is tried. If it is a function block, this cell is its left link
            // area: LinkPin hits on pin rows and Value hits for its inputs.
            if(this.net != null)
            {
                var netu = this.net.GetU(this.X + 1, this.Y);
                List<ILadEA> eas = new List<ILadEA>();
                List<ILadVal> vs = new List<ILadVal>();
                if(this.GetS7Left(netu, eas, vs))
                {
                    int maxy = 0;
                    foreach(ILadEA ea in eas)
                    {
                        maxy = Math.Max(maxy, ea.Y);
                        if(this.Y == netu.Y + ea.Y)
                        {
                            if(this.YI == 1) return new LadScanHitTest(Enum_LadScanHitTest.LinkPin, (ILadVal)null, string.Empty, TextAlignment.Right);
                            return null;
                        }
                    }
                    if(this.Y == netu.Y && netu.CountEA == 0)
                    {
                        if(this.YI == 1) return new LadScanHitTest(Enum_LadScanHitTest.LinkPin, (ILadVal)null, string.Empty, TextAlignment.Right);
                        return null;
                    }
                    int vi = (this.Y - netu.Y - maxy - 1) * 3 + this.YI;
                    if(vi >= 0 && vi < vs.Count())
                        return new LadScanHitTest(Enum_LadScanHitTest.Value, vs[vi], this.GetText(vs[vi]), TextAlignment.Right);
                    return null;
                }
            }
            return null;
        }
        /// <summary>
        /// 获取切换（文本链接）
        /// </summary>
        public LadScanHitTest GetMouseHitTest2()
        {
            // Same ElderAppEditStyle conversion as GetMouseHitTest, applied to the right-hand hit.
            LadScanHitTest lht = this.GetHitTest2();
            if(lht != null && lht.E == Enum_LadScanHitTest.Value && App.MC.GS.ElderAppEditStyle)
                return new LadScanHitTest(Enum_LadScanHitTest.Unit, lht.Unit, this.GetText(lht.Unit), lht.TextAlign);
            return lht;
        }
        /// <summary>
        /// 获取指令名称的连接位置
        /// </summary>
        public bool GetS7Left(ILadUnit unit, IList<ILadEA> eas, IList<ILadVal> vs)
        {
            // Returns false without touching the lists unless unit is a function block; otherwise
            // both lists are cleared and refilled, so reused lists are fine.
            if(unit == null) return false;
            if(unit.Type.Shape.E != Enum_ILadUnitShape.FuncUse) return false;
            eas.Clear();
            vs.Clear();
            // Pins whose Dir is Left, in the unit's own order; the hit tests read their Y offsets.
            for(int i = 0;i < unit.CountEA;i++)
            {
                ILadEA ea = unit.GetEA(i);
                if(ea.Dir == Enum_LadEADirection.Left)
                    eas.Add(ea);
            }
            // Input-side values are types In, InPtr and En that are not top values, kept in unit
            // order; that order is what the three-per-row index counts through.
            for(int i = 0;i < unit.Count;i++)
            {
                ILadVal val = unit[i];
                if(!val.Type.IsPlaceTop)
                {
                    if(val.Type.E == Enum_ILadValType.In || val.Type.E == Enum_ILadValType.InPtr || val.Type.E == Enum_ILadValType.En)
                        vs.Add(val);
                }
            }
            return true;
        }
        /// <summary>
        /// 获取指令名称的连接位置
        /// </summary>
        public bool GetS7Right(ILadUnit unit, IList<ILadEA> eas, IList<ILadVal> vs)
        {
            // Mirror of GetS7Left: false for no unit or a non-function block, else lists cleared
            // and refilled.
            if(unit == null) return false;
            if(unit.Type.Shape.E != Enum_ILadUnitShape.FuncUse) return false;
            eas.Clear();
            vs.Clear();
            // Pins whose Dir is Right, then output-side values of types Out, InOut and Eno that
            // are not top values, both in unit order.
            for(int i = 0;i < unit.CountEA;i++)
            {
                ILadEA ea = unit.GetEA(i);
                if(ea.Dir == Enum_LadEADirection.Right)
                    eas.Add(ea);
            }
            for(int i = 0;i < unit.Count;i++)
            {
                ILadVal val = unit[i];
                if(!val.Type.IsPlaceTop)
                {
                    if(val.Type.E == Enum_ILadValType.Out || val.Type.E == Enum_ILadValType.InOut || val.Type.E == Enum_ILadValType.Eno)
                        vs.Add(val);
                }
            }
            return true;
        }
        /// <summary>
        /// 获取指令名称的连接位置
        /// </summary>
        public ILadVal GetS7Top(ILadUnit unit)
        {
            // First value flagged IsPlaceTop, or null for no unit, a non-function block or no
            // flagged value. GetHitTest shows it on the origin's sub-row 0 and then moves the name
            // to sub-row 2.
            if(unit == null) return null;
            if(unit.Type.Shape.E != Enum_ILadUnitShape.FuncUse) return null;
            for(int i = 0;i < unit.Count;i++)
            {
                ILadVal val = unit[i];
                if(val.Type.IsPlaceTop)
                {
                    return val;
                }
            }
            return null;
        }
    }
}
