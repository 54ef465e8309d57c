/*
 * Wraps one search hit and turns it into display text and a sort key. A hit holds a kind value,
 * the find format that produced it and the matched object. That object can be a ladder, STL or FBD
 * unit, a text segment inside function block, ST or STB code, a unit type name or description
 * segment, or a Modbus item, and every method branches on its runtime type. ToString yields one
 * plain line for unit hits. GetMarks cuts the text into alternating unmatched and matched pieces
 * so the match can be shown apart, and CompareTo orders hits by owning program, then by kind, then
 * by position inside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Draverio;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Mains.Finds;
using Draverio.Common.Programs;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.STs;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// Implements IComparable so a list of hits can be sorted with the ordering defined in
    /// CompareTo.
    /// </summary>
    public class FindResult : IFindResult, IComparable<FindResult>
    {
        /// <summary>
        /// The kind of hit as passed in; it is exposed through E but takes no part in text building
        /// or ordering here.
        /// </summary>
        private Enum_FindResult e;
        private FindFormat format;
        /// <summary>
        /// The matched object; its runtime interface chooses every branch below. Null or an
        /// unrecognised object falls to the default cases: base ToString, an empty mark list and
        /// type index 6.
        /// </summary>
        private Object data;
        /// <summary>
        /// Starts false and changes only through the IsReplace setter.
        /// </summary>
        private Boolean isreplace = false;

        /// <summary>
        /// Stores the three arguments as given, without any checks.
        /// </summary>
        public FindResult(Enum_FindResult _e, FindFormat _format, Object _data)
        {
            e = _e;
            format = _format;
            data = _data;
        }

        /// <summary>
        /// Builds "TypeName val1 val2 ..." for unit hits, with "(P)" right after the type name when
        /// the unit is rising-edge. Any other data falls back to Object.ToString.
        /// </summary>
        public override String ToString()
        {
            StringBuilder builder = new StringBuilder();
            if (data is ILadUnit)
            {
                ILadUnit lad = (ILadUnit)data;
                builder.Append(lad.Type.Name);
                if (lad.IsRisingEdge)
                {
                    builder.Append("(P)");
                }
                for (Int32 i = 0; i < lad.Count; i++)
                {
                    ILadVal val = lad[i];
                    builder.Append(" ");
                    builder.Append(val.ShowName);
                }
                return builder.ToString();
            }
            if (data is IStlUnit)
            {
                IStlUnit stl = (IStlUnit)data;
                builder.Append(stl.Type.Name);
                // STL units have no edge flag of their own, so it is read from the linked ladder
                // unit; a null LadUnit gives no "(P)".
                if (stl.LadUnit?.IsRisingEdge == true)
                {
                    builder.Append("(P)");
                }
                for (Int32 i = 0; i < stl.Count; i++)
                {
                    ILadVal val = stl[i];
                    builder.Append(" ");
                    builder.Append(val.ShowName);
                }
                return builder.ToString();
            }
            if (data is IFbdUnit)
            {
                IFbdUnit fbd = (IFbdUnit)data;
                builder.Append(fbd.Type.Name);
                if (fbd.LadUnit?.IsRisingEdge == true)
                {
                    builder.Append("(P)");
                }
                for (Int32 i = 0; i < fbd.Count; i++)
                {
                    // FBD values are printed through the ShowName of their linked ladder value.
                    IFbdVal val = fbd[i];
                    builder.Append(" ");
                    builder.Append(val.LadVal.ShowName);
                }
                return builder.ToString();
            }
            // An STB segment is shown as the text of the ladder unit owning its STB, not as the
            // code around the match. With no STB or no owner the result is an empty string.
            if (data is IFindSTBSegment)
            {
                ILadUnit lad = ((IFindSTBSegment)data).STB?.Parent;
                if (lad != null)
                {
                    builder.Append(lad.Type.Name);
                    if (lad.IsRisingEdge)
                    {
                        builder.Append("(P)");
                    }
                    for (Int32 i = 0; i < lad.Count; i++)
                    {
                        ILadVal val = lad[i];
                        builder.Append(" ");
                        builder.Append(val.ShowName);
                    }
                }
                return builder.ToString();
            }
            return base.ToString();
        }

        public Enum_FindResult E
        {
            get { return e; }
        }
        public FindFormat Format
        {
            get { return format; }
        }
        public Object Data
        {
            get { return data; }
        }
        public Boolean IsReplace
        {
            get { return isreplace; }
            set { isreplace = value; }
        }

        /// <summary>
        /// Splits the display text into pieces that alternate unmatched, matched, unmatched and end
        /// with an unmatched piece, so joining them gives back the full line. For Modbus items the
        /// list is instead a header row followed by one entry per matching value.
        /// </summary>
        public IList<String> GetMarks()
        {
            List<String> result = new List<String>();
            StringBuilder builder = new StringBuilder();   
            if (data is ILadUnit)
            {
                ILadUnit lad = (ILadUnit)data;
                Int32 index = 0;
                Int32 count = 0;
                // Matches are only located when the format has exactly one item. With several
                // items the whole text goes into a single unmatched piece (the else branch).
                if (format.Items.Count() == 1)
                {
                    FindFormatItem item = format.Items[0];
                    String s = lad.Type.Name;
                    if (lad.IsRisingEdge)
                    {
                        s += "(P)";
                    }
                    // A hit inside the type name, including the "(P)" suffix, yields three pieces:
                    // the text before it, the match, and the rest of the name followed by all
                    // value names. Values are then not checked for further matches.
                    if (item.Assert(s, out index, out count))
                    {
                        result.Add(s.SafeSub(0, index));
                        result.Add(s.SafeSub(index, count));
                        builder.Append(s.SafeSub(index + count));
                        for (Int32 i = 0; i < lad.Count; i++)
                        {
                            ILadVal val = lad[i];
                            builder.Append(" ");
                            builder.Append(val.ShowName);
                        }
                        result.Add(builder.ToString());
                    }
                    else
                    {
                        // Otherwise each value is tested, and the builder collects unmatched text
                        // that is flushed just before every match. Example: type "LD" with values
                        // X0 and Y1, where the item accepts Y1 as a whole value, gives "LD X0 ",
                        // "Y1" and "".
                        builder.Append(s);
                        for (Int32 i = 0; i < lad.Count; i++)
                        {
                            ILadVal val = lad[i];
                            // A whole-value match is tried first; only if it fails is the value's
                            // shown name searched as text.
                            if (item.Assert(val))
                            {
                                builder.Append(" ");
                                result.Add(builder.ToString());
                                result.Add(val.ShowName);
                                builder.Clear();
                            }
                            else if (item.Assert(val.ShowName, out index, out count))
                            {
                                // Only the single range reported by Assert is marked in this name.
                                // The text after it becomes the start of the next unmatched piece.
                                builder.Append(" ");
                                builder.Append(val.ShowName.SafeSub(0, index));
                                result.Add(builder.ToString());
                                result.Add(val.ShowName.SafeSub(index, count));
                                builder.Clear();
                                builder.Append(val.ShowName.SafeSub(index + count));
                            }
                            else
                            {
                                builder.Append(" ");
                                builder.Append(val.ShowName);
                            }
                        }
                        // Always closes with an unmatched piece, which is empty when the last
                        // value matched.
                        result.Add(builder.ToString());
                    }
                }
                else
                {
                    builder.Append(lad.Type.Name);
                    if (lad.IsRisingEdge)
                    {
                        builder.Append("(P)");
                    }
                    for (Int32 i = 0; i < lad.Count; i++)
                    {
                        ILadVal val = lad[i];
                        builder.Append(" ");
                        builder.Append(val.ShowName);
                    }
                    result.Add(builder.ToString());
                }
            }
            else if (data is IStlUnit)
            {
                // Mirrors the ladder branch; the edge flag comes from the linked ladder unit and
                // may be absent.
                IStlUnit stl = (IStlUnit)data;
                Int32 index = 0;
                Int32 count = 0;
                if (format.Items.Count() == 1)
                {
                    FindFormatItem item = format.Items[0];
                    String s = stl.Type.Name;
                    if (stl.LadUnit?.IsRisingEdge == true)
                    {
                        s += "(P)";
                    }
                    if (item.Assert(s, out index, out count))
                    {
                        result.Add(s.SafeSub(0, index));
                        result.Add(s.SafeSub(index, count));
                        builder.Append(s.SafeSub(index + count));
                        for (Int32 i = 0; i < stl.Count; i++)
                        {
                            ILadVal val = stl[i];
                            builder.Append(" ");
                            builder.Append(val.ShowName);
                        }
                        result.Add(builder.ToString());
                    }
                    else
                    {
                        builder.Append(s);
                        for (Int32 i = 0; i < stl.Count; i++)
                        {
                            ILadVal val = stl[i];
                            if (item.Assert(val))
                            {
                                builder.Append(" ");
                                result.Add(builder.ToString());
                                result.Add(val.ShowName);
                                builder.Clear();
                            }
                            else if (item.Assert(val.ShowName, out index, out count))
                            {
                                builder.Append(" ");
                                builder.Append(val.ShowName.SafeSub(0, index));
                                result.Add(builder.ToString());
                                result.Add(val.ShowName.SafeSub(index, count));
                                builder.Clear();
                                builder.Append(val.ShowName.SafeSub(index + count));
                            }
                            else
                            {
                                builder.Append(" ");
                                builder.Append(val.ShowName);
                            }
                        }
                        result.Add(builder.ToString());
                    }
                }
                else
                {
                    builder.Append(stl.Type.Name);
                    if (stl.LadUnit?.IsRisingEdge == true)
                    {
                        builder.Append("(P)");
                    }
                    for (Int32 i = 0; i < stl.Count; i++)
                    {
                        ILadVal val = stl[i];
                        builder.Append(" ");
                        builder.Append(val.ShowName);
                    }
                    result.Add(builder.ToString());
                }
            }
            else if (data is IFbdUnit)
            {
                // Mirrors the ladder branch for FBD values, using each value's own ShowName.
                IFbdUnit fbd = (IFbdUnit)data;
                Int32 index = 0;
                Int32 count = 0;
                if (format.Items.Count() == 1)
                {
                    FindFormatItem item = format.Items[0];
                    String s = fbd.Type.Name;
                    if (fbd.LadUnit?.IsRisingEdge == true)
                    {
                        s += "(P)";
                    }
                    if (item.Assert(s, out index, out count))
                    {
                        result.Add(s.SafeSub(0, index));
                        result.Add(s.SafeSub(index, count));
                        builder.Append(s.SafeSub(index + count));
                        for (Int32 i = 0; i < fbd.Count; i++)
                        {
                            IFbdVal val = fbd[i];
                            builder.Append(" ");
                            builder.Append(val.ShowName);
                        }
                        result.Add(builder.ToString());
                    }
                    else
                    {
                        builder.Append(s);
                        for (Int32 i = 0; i < fbd.Count; i++)
                        {
                            IFbdVal val = fbd[i];
                            if (item.Assert(val))
                            {
                                builder.Append(" ");
                                result.Add(builder.ToString());
                                result.Add(val.ShowName);
                                builder.Clear();
                            }
                            else if (item.Assert(val.ShowName, out index, out count))
                            {
                                builder.Append(" ");
                                builder.Append(val.ShowName.SafeSub(0, index));
                                result.Add(builder.ToString());
                                result.Add(val.ShowName.SafeSub(index, count));
                                builder.Clear();
                                builder.Append(val.ShowName.SafeSub(index + count));
                            }
                            else
                            {
                                builder.Append(" ");
                                builder.Append(val.ShowName);
                            }
                        }
                        result.Add(builder.ToString());
                    }
                }
                else
                {
                    builder.Append(fbd.Type.Name);
                    if (fbd.LadUnit?.IsRisingEdge == true)
                    {
                        builder.Append("(P)");
                    }
                    for (Int32 i = 0; i < fbd.Count; i++)
                    {
                        IFbdVal val = fbd[i];
                        builder.Append(" ");
                        builder.Append(val.ShowName);
                    }
                    result.Add(builder.ToString());
                }
            }
            else if (data is IFindFuncBlockSegment)
            {
                // For code segments the marks cover the whole source line holding the match: text
                // from line start up to the match, the match, and the rest up to line end.
                IFindFuncBlockSegment segment = (IFindFuncBlockSegment)data;
                IFuncBlock block = segment.Fbk;
                Int32 start = segment.Start;
                Int32 end = segment.Start + segment.Count;
                // No owning block or empty code gives an empty list.
                if (block == null || String.IsNullOrEmpty(block.Code))
                {
                    return result;
                }
                // Moves start back to the character just after the previous '\n', or to 0 on the
                // first line.
                for (; (start - 1) >= 0 && block.Code[start - 1] != '\n'; start--)
                {
                }
                // Moves end forward to the first '\r' or '\n' after the match, or to the code
                // length, so a CRLF ending stays out of the last piece.
                for (; end < block.Code.Length &&
                    (block.Code[end] != '\r' && block.Code[end] != '\n'); end++)
                {
                }
                // Example: code "ab\nxyz foo\r\n" with Start 7 and Count 3 gives start 3 and end
                // 10. The pieces are "xyz ", "foo" and an empty rest.
                result.Add(block.Code.SafeSubE(start, (segment.Start - 1)));
                result.Add(block.Code.SafeSub(segment.Start, segment.Count));
                result.Add(block.Code.SafeSubE(segment.Start + segment.Count, (end - 1)));
            }
            else if (data is IFindStSegment)
            {
                // Same line extraction as for function block code, applied to the ST code.
                IFindStSegment segment = (IFindStSegment)data;
                ISt st = segment.St;
                Int32 start = segment.Start;
                Int32 end = segment.Start + segment.Count;
                if (st == null || String.IsNullOrEmpty(st.Code))
                {
                    return result;
                }
                for (; (start - 1) >= 0 && st.Code[start - 1] != '\n'; start--)
                {
                }
                for (; end < st.Code.Length &&
                    (st.Code[end] != '\r' && st.Code[end] != '\n'); end++)
                {
                }
                result.Add(st.Code.SafeSubE(start, (segment.Start - 1)));
                result.Add(st.Code.SafeSub(segment.Start, segment.Count));
                result.Add(st.Code.SafeSubE(segment.Start + segment.Count, (end - 1)));
            }
            else if (data is IFindSTBSegment)
            {
                // Same line extraction again, applied to the STB code.
                IFindSTBSegment segment = (IFindSTBSegment)data;
                ISTB stb = segment.STB;
                Int32 start = segment.Start;
                Int32 end = segment.Start + segment.Count;
                if (stb == null || String.IsNullOrEmpty(stb.Code))
                {
                    return result;
                }
                for (; (start - 1) >= 0 && stb.Code[start - 1] != '\n'; start--)
                {
                }
                for (; end < stb.Code.Length &&
                    (stb.Code[end] != '\r' && stb.Code[end] != '\n'); end++)
                {
                }
                result.Add(stb.Code.SafeSubE(start, (segment.Start - 1)));
                result.Add(stb.Code.SafeSub(segment.Start, segment.Count));
                result.Add(stb.Code.SafeSubE(segment.Start + segment.Count, (end - 1)));
            }
            else if (data is IUnitTypeTextSegment)
            {
                // Unit type hits split either the description or the name. Start and Count index
                // into whichever of the two the segment points at.
                IUnitTypeTextSegment segment = (IUnitTypeTextSegment)data;
                ILadUnitType unit = segment.UnitType;
                Int32 start = segment.Start;
                Int32 end = segment.Start + segment.Count;
                // For a description hit the name and a space lead the first piece. For a name hit,
                // a space and the description trail the last piece, so both read as "Name
                // Description".
                if (segment.IsDescription)
                {
                    result.Add(String.Format("{0} {1}",
                        unit.Name, unit.Description.SafeSub(0, start)));
                    result.Add(unit.Description.SafeSubE(start, end - 1));
                    result.Add(unit.Description.SafeSub(end));
                }
                else
                {
                    result.Add(unit.Name.SafeSub(0, start));
                    result.Add(unit.Name.SafeSubE(start, end - 1));
                    result.Add(String.Format("{0} {1}",
                        unit.Name.SafeSub(end), unit.Description));
                }
            }
            else if (data is IModbusItem)
            {
                // Produces a header built from a resource format and the item ID, then
                // "(TypeFullName:ShowName)" for each virtual value the single format item accepts.
                // With several format items the list stays empty.
                IModbusItem item = (IModbusItem)data;
                if (format.Items.Count() == 1)
                {
                    FindFormatItem vItem = format.Items[0];
                    result.Add(String.Format(
                        Draverio.Common.Properties.Resources.Format_ModbusItem_0Row, item.ID));
                    // A null Virtual list leaves only the header row.
                    if (item.Virtual != null)
                    {
                        for (Int32 i = 0; i < item.Virtual.Count; ++i)
                        {
                            ILadVal val = item.Virtual[i];
                            if (vItem.Assert(val))
                            {
                                result.Add(String.Format("({0}:{1})",
                                    val.Type.FullName, val.ShowName));
                            }
                        }
                    }
                }
            }
            else if (data is ISDOModbusItem)
            {
                // Same output as for IModbusItem, using the SDO header format.
                ISDOModbusItem item = (ISDOModbusItem)data;
                if (format.Items.Count() == 1)
                {
                    FindFormatItem vItem = format.Items[0];
                    result.Add(String.Format(
                        Draverio.Common.Properties.Resources.Format_SDOModbusItem_0Row, item.ID));
                    if (item.Virtual != null)
                    {
                        for (Int32 i = 0; i < item.Virtual.Count; ++i)
                        {
                            ILadVal val = item.Virtual[i];
                            if (vItem.Assert(val))
                            {
                                result.Add(String.Format("({0}:{1})",
                                    val.Type.FullName, val.ShowName));
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Compares root program index first, then kind index, then a kind-specific position. A
        /// null other sorts before this one, and ties at every level return 0.
        /// </summary>
        public Int32 CompareTo(FindResult other)
        {
            if (other == null)
            {
                return 1;
            }
            Int32 cmp = _GetDataRootIndex().CompareTo(other._GetDataRootIndex());
            if (cmp != 0)
            {
                return cmp;
            }
            cmp = _GetDataTypeIndex().CompareTo(other._GetDataTypeIndex());
            if (cmp != 0)
            {
                return cmp;
            }
            // Ladder units: two units with no net are equal whatever their position, and a unit
            // with no net sorts first. Otherwise net ID, then Y, then X decide.
            if (data is ILadUnit && other.data is ILadUnit)
            {
                ILadUnit lad = (ILadUnit)data;
                ILadUnit otherLad = (ILadUnit)other.data;
                if (lad.Parent == null && otherLad.Parent == null)
                {
                    return 0;
                }
                if (lad.Parent == null)
                {
                    return -1;
                }
                if (otherLad.Parent == null)
                {
                    return 1;
                }
                cmp = lad.Parent.ID.CompareTo(otherLad.Parent.ID);
                if (cmp != 0)
                {
                    return cmp;
                }
                cmp = lad.Y.CompareTo(otherLad.Y);
                if (cmp != 0)
                {
                    return cmp;
                }
                cmp = lad.X.CompareTo(otherLad.X);
                if (cmp != 0)
                {
                    return cmp;
                }
            }
            // STL units compare by parent ID, then by their own ID, with the same null-parent
            // rules as ladder units.
            if (data is IStlUnit && other.data is IStlUnit)
            {
                IStlUnit stl = (IStlUnit)data;
                IStlUnit otherStl = (IStlUnit)other.data;
                if (stl.Parent == null && otherStl.Parent == null)
                {
                    return 0;
                }
                if (stl.Parent == null)
                {
                    return -1;
                }
                if (otherStl.Parent == null)
                {
                    return 1;
                }
                cmp = stl.Parent.ID.CompareTo(otherStl.Parent.ID);
                if (cmp != 0)
                {
                    return cmp;
                }
                cmp = stl.ID.CompareTo(otherStl.ID);
                if (cmp != 0)
                {
                    return cmp;
                }
            }
            // FBD units use the same keys and null rules as ladder units: net ID, Y, X.
            if (data is IFbdUnit && other.data is IFbdUnit)
            {
                IFbdUnit fbd = (IFbdUnit)data;
                IFbdUnit otherFbd = (IFbdUnit)other.data;
                if (fbd.Parent == null && otherFbd.Parent == null)
                {
                    return 0;
                }
                if (fbd.Parent == null)
                {
                    return -1;
                }
                if (otherFbd.Parent == null)
                {
                    return 1;
                }
                cmp = fbd.Parent.ID.CompareTo(otherFbd.Parent.ID);
                if (cmp != 0)
                {
                    return cmp;
                }
                cmp = fbd.Y.CompareTo(otherFbd.Y);
                if (cmp != 0)
                {
                    return cmp;
                }
                cmp = fbd.X.CompareTo(otherFbd.X);
                if (cmp != 0)
                {
                    return cmp;
                }
            }
            // STB segments are first placed by the ladder unit owning their STB, using net ID, Y
            // and X, with a missing owner or net sorting first. Every text segment then falls back
            // to Start and Count.
            if (data is IFindTextSegment && other.data is IFindTextSegment)
            {
                IFindTextSegment segment = (IFindTextSegment)data;
                IFindTextSegment otherSegment = (IFindTextSegment)other.data;
                if (segment is IFindSTBSegment && otherSegment is IFindSTBSegment)
                {
                    IFindSTBSegment stb = (IFindSTBSegment)((object)segment);
                    IFindSTBSegment otherStb = (IFindSTBSegment)((object)otherSegment);
                    ILadUnit lad = stb.STB?.Parent;
                    ILadUnit otherLad = otherStb.STB?.Parent;
                    // When neither STB has an owning unit this step is skipped and only Start and
                    // Count decide.
                    if (lad != null || otherLad != null)
                    {
                        if (lad == null)
                        {
                            return -1;
                        }
                        if (otherLad == null)
                        {
                            return 1;
                        }
                        ILadNet net = lad.Parent;
                        ILadNet otherNet = otherLad.Parent;
                        if (net != null || otherNet != null)
                        {
                            if (net == null)
                            {
                                return -1;
                            }
                            if (otherNet == null)
                            {
                                return 1;
                            }
                            cmp = net.ID.CompareTo(otherNet.ID);
                            if (cmp != 0)
                            {
                                return cmp;
                            }
                            cmp = lad.Y.CompareTo(otherLad.Y);
                            if (cmp != 0)
                            {
                                return cmp;
                            }
                            cmp = lad.X.CompareTo(otherLad.X);
                            if (cmp != 0)
                            {
                                return cmp;
                            }
                        }
                    }
                }
                cmp = segment.Start.CompareTo(otherSegment.Start);
                if (cmp != 0)
                {
                    return cmp;
                }
                cmp = segment.Count.CompareTo(otherSegment.Count);
                if (cmp != 0)
                {
                    return cmp;
                }
            }
            // Modbus items compare by their parent's Name with String.CompareTo, which is
            // culture-sensitive, then by ID.
            if (data is IModbusItem && other.data is IModbusItem)
            {
                IModbusItem item = (IModbusItem)data;
                IModbusItem otherItem = (IModbusItem)other.data;
                cmp = item.Parent.Name.CompareTo(otherItem.Parent.Name);
                if (cmp != 0)
                {
                    return cmp;
                }
                cmp = item.ID.CompareTo(otherItem.ID);
                if (cmp != 0)
                {
                    return cmp;
                }
            }
            // Unit type segments: by unit type E, then name hits (IsDescription false) before
            // description hits, then Start and Count.
            if (data is IUnitTypeTextSegment && other.data is IUnitTypeTextSegment)
            {
                IUnitTypeTextSegment segment = (IUnitTypeTextSegment)data;
                IUnitTypeTextSegment otherSegment = (IUnitTypeTextSegment)other.data;
                cmp = segment.UnitType.E.CompareTo(otherSegment.UnitType.E);
                if (cmp != 0)
                {
                    return cmp;
                }
                cmp = segment.IsDescription.CompareTo(otherSegment.IsDescription);
                if (cmp != 0)
                {
                    return cmp;
                }
                cmp = segment.Start.CompareTo(otherSegment.Start);
                if (cmp != 0)
                {
                    return cmp;
                }
                cmp = segment.Count.CompareTo(otherSegment.Count);
                if (cmp != 0)
                {
                    return cmp;
                }
            }
            // Reached when no kind-specific key separates the two, including kinds with no block
            // above.
            return 0;
        }

        /// <summary>
        /// Maps a hit to a key for the program it belongs to. The main ladder gives 0, other
        /// ladders their KeyID cut to the low 30 bits, library function blocks 0x40000000 and other
        /// function blocks their KeyID with the sign bit cleared. Anything else gives 0.
        /// </summary>
        private Int32 _GetDataRootIndex()
        {
            ILad lad = null;
            IFuncBlock block = null;

            // These are separate ifs, so if data implements several of these interfaces the last
            // matching one sets lad or block.
            if (data is ILadUnit)
            {
                // A ladder unit reaches its ladder two Parent steps up, through its net. STL and
                // FBD units go through their parents' Lad property instead.
                lad = ((ILadUnit)data).Parent?.Parent;
            }
            if (data is IStlUnit)
            {
                lad = ((IStlUnit)data).Parent?.Parent?.Lad;
            }
            if (data is IFbdUnit)
            {
                lad = ((IFbdUnit)data).Parent?.Parent?.Lad;
            }
            if (data is IFindFuncBlockSegment)
            {
                block = ((IFindFuncBlockSegment)data).Fbk;
            }
            if (data is IFindStSegment)
            {
                lad = ((IFindStSegment)data).St?.Lad;
            }
            if (data is IFindSTBSegment)
            {
                // An STB segment's ladder is found from the STB through its owning ladder unit and
                // that unit's net.
                lad = ((IFindSTBSegment)data).STB?.Parent?.Parent?.Parent;
            }

            if (lad != null)
            {
                if (lad.IsMain)
                {
                    return 0;
                }
                // The mask keeps the key non-negative and below 0x40000000. For example, KeyID
                // 0x40000005 becomes 5.
                return lad.KeyID & 0x3FFFFFFF;
            }
            if (block != null)
            {
                if (block.IsLib)
                {
                    return 0x40000000;
                }
                // Clearing only the sign bit lets a non-library block's key be 0x40000000 or
                // higher.
                return block.KeyID & Int32.MaxValue;
            }
            // Modbus items, unit type segments, segments with no owner and null data share root 0
            // with the main ladder; the type index separates them next.
            return 0;
        }
        /// <summary>
        /// Fixed rank of each hit kind within one root: ladder, STL, FBD, function block code, ST
        /// code, STB code, Modbus, unit type text. Any other object, including an ISDOModbusItem
        /// that is not also an IModbusItem, shares rank 6 with Modbus items. Since CompareTo has no
        /// key for it, two such objects compare equal.
        /// </summary>
        private Int32 _GetDataTypeIndex()
        {
            if (data is ILadUnit)
            {
                return 0;
            }
            if (data is IStlUnit)
            {
                return 1;
            }
            if (data is IFbdUnit)
            {
                return 2;
            }
            if (data is IFindFuncBlockSegment)
            {
                return 3;
            }
            if (data is IFindStSegment)
            {
                return 4;
            }
            if (data is IFindSTBSegment)
            {
                return 5;
            }
            if (data is IModbusItem)
            {
                return 6;
            }
            if (data is IUnitTypeTextSegment)
            {
                return 7;
            }
            return 6;
        }
    }
}
