using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.Ladders;
using Draverio.Core.Programs.Ladders;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.FBDs
{
    /// <summary>
    /// The compiled form of a function block network: a Collection of Rectangle blocks, one for
    /// each box of the network that holds a ladder unit, in the order the network lays them out
    /// (top to bottom, then left to right). Each box is built as its ladder unit with the rung
    /// value on; its code span is kept for the disassembler, which lays the boxes back out one
    /// under another.
    /// </summary>
    public class DAFbdBlock
    {
        private DALad parent;
        private IFbdNet fbdnet;
        private Enum_DAFbdBlock e = Enum_DAFbdBlock.Empty;
        private Enum_DAFbdBlock_Flags flags;
        private int x0, x1, y0, y1;
        private List<DAFbdBlock> items = new List<DAFbdBlock>();
        private IFbdUnit one;
        private DALadDisasmUnit daunit;
        private int thumbindex = -1, thumbcount;

        public static DAFbdBlock Build(DALad _parent, IFbdNet _net)
        {
            var _ = new DAFbdBlock { parent = _parent, fbdnet = _net, e = Enum_DAFbdBlock.Collection };
            if (_net == null)
                return _;
            _.x1 = _net.Width - 1;
            _.y1 = _net.Height - 1;
            foreach (IFbdUnit u in _net.GetAll().Where(u => u?.LadUnit != null).OrderBy(u => u.Y).ThenBy(u => u.X))
            {
                _.items.Add(new DAFbdBlock
                {
                    parent = _parent,
                    fbdnet = _net,
                    e = Enum_DAFbdBlock.Rectangle,
                    one = u,
                    daunit = new DALadDisasmUnit(u.LadUnit),
                    x0 = u.X,
                    x1 = u.X + u.Width - 1,
                    y0 = u.Y,
                    y1 = u.Y + u.Height - 1,
                });
            }
            _.UpdateFlags();
            return _;
        }

        public DALad Parent { get { return parent; } }
        public IFbdNet FbdNet { get { return fbdnet; } set { fbdnet = value; } }
        public Enum_DAFbdBlock E { get { return e; } }
        public Enum_DAFbdBlock_Flags Flags { get { return flags; } }
        public int X0 { get { return x0; } set { x0 = value; } }
        public int X1 { get { return x1; } set { x1 = value; } }
        public int Y0 { get { return y0; } set { y0 = value; } }
        public int Y1 { get { return y1; } set { y1 = value; } }
        public IList<DAFbdBlock> Items { get { return items; } }
        public IFbdUnit One { get { return one; } }
        public DALadDisasmUnit DAUnit { get { return daunit; } }
        public int ThumbIndex { get { return thumbindex; } }
        public int ThumbCount { get { return thumbcount; } }

        /// <summary>
        /// A box is input or output logic by its ladder unit's shape; a collection has the flags
        /// of all its boxes.
        /// </summary>
        public void UpdateFlags()
        {
            flags = Enum_DAFbdBlock_Flags.None;
            if (e == Enum_DAFbdBlock.Collection)
            {
                foreach (var i in items)
                {
                    i.UpdateFlags();
                    flags |= i.flags;
                }
                return;
            }
            ILadUnit unit = one?.LadUnit;
            if (unit?.Type?.Shape == null)
                return;
            switch (unit.Type.Shape.E)
            {
                case Enum_ILadUnitShape.Input:
                case Enum_ILadUnitShape.InputOutput:
                    flags |= Enum_DAFbdBlock_Flags.InputLogic;
                    break;
                case Enum_ILadUnitShape.Output:
                case Enum_ILadUnitShape.OutputRect:
                    flags |= Enum_DAFbdBlock_Flags.OutputLogic;
                    if (unit.IsRisingEdge)
                        flags |= Enum_DAFbdBlock_Flags.OutputWithRisingEdge;
                    break;
            }
        }

        /// <summary>
        /// Each box is built with the rung value on, between BuildThumbBegin and BuildThumbEnd;
        /// conv Not inverts the result a box leaves in the register.
        /// </summary>
        public void BuildThumb(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, Enum_FbdValConv conv, DAFbdBlock caller)
        {
            thumbindex = exectx.ThumbIndex;
            switch (e)
            {
                case Enum_DAFbdBlock.Collection:
                    foreach (var i in items)
                    {
                        DALadExeTask t = exetask.Clone();
                        t.TrueLabel = null;
                        t.FalseLabel = null;
                        exetask.AsStartRegister(list, exectx);
                        i.BuildThumb(list, exectx, t, conv, this);
                    }
                    break;
                case Enum_DAFbdBlock.Rectangle:
                    {
                        ILadUnit unit = one.LadUnit;
                        DAThumb on = new DAThumb(Enum_DAThumb.MOV);
                        on.Operands.Add("r" + exetask.RID);
                        on.Operands.Add("#1");
                        exectx.Add(list, on);
                        DALadBlock.BuildThumbBegin(list, exectx, exetask, unit, unit.Type.E);
                        daunit.Spi = exectx.Spi;
                        daunit.ThumbIndex = exectx.ThumbIndex;
                        DALadBlock.BuildThumb(list, exectx, exetask, unit, unit.Type.E);
                        daunit.ThumbCount = exectx.ThumbIndex - daunit.ThumbIndex;
                        DALadBlock.BuildThumbEnd(list, exectx, exetask, unit, unit.Type.E);
                        if ((conv & Enum_FbdValConv.Not) != 0)
                            exectx.INV_bool(list, "r" + exetask.RID, "r" + exetask.RID, true);
                    }
                    break;
            }
            thumbcount = exectx.ThumbIndex - thumbindex;
        }

        public void ThumbReindex(DALadExeContext exectx)
        {
            if (daunit != null)
            {
                int s = daunit.ThumbIndex;
                int end = daunit.ThumbIndex + daunit.ThumbCount;
                s = s < 0 ? s : s >= exectx.ThumbReindics.Count ? exectx.ThumbIndex : exectx.ThumbReindics[s];
                end = end < 0 ? end : end >= exectx.ThumbReindics.Count ? exectx.ThumbIndex : exectx.ThumbReindics[end];
                daunit.ThumbIndex = s;
                daunit.ThumbCount = end - s;
            }
            foreach (var i in items)
                i.ThumbReindex(exectx);
        }

        public void ThumbIndexMove(int delta)
        {
            if (daunit != null)
                daunit.ThumbIndex += delta;
            foreach (var i in items)
                i.ThumbIndexMove(delta);
        }

        /// <summary>
        /// The boxes keep their edges in the network's own global slots, so the block adds none.
        /// </summary>
        public int GetGlobalMemorySize()
        {
            return 0;
        }

        /// <summary>
        /// Layout: a collection writes tag 1, its count and each box; a box writes tag 0 and its
        /// unit's record; an empty block writes tag 2.
        /// </summary>
        public void WriteDisasmData(DADMemoryStream ms, DALadExeContext exectx)
        {
            switch (e)
            {
                case Enum_DAFbdBlock.Collection:
                    ms.WriteByte(1);
                    ms.WriteNumber(items.Count);
                    foreach (var i in items)
                        i.WriteDisasmData(ms, exectx);
                    break;
                case Enum_DAFbdBlock.Rectangle:
                    ms.WriteByte(0);
                    daunit.Write(ms, exectx);
                    break;
                default:
                    ms.WriteByte(2);
                    break;
            }
        }

        /// <summary>
        /// Reads what WriteDisasmData wrote; each box read back is set into the network.
        /// </summary>
        public void BuildFromDisasmData(DADMemoryStream ms, DALadExeContext exectx, DADEntry entry, DADAmulate amulate)
        {
            switch (ms.ReadByte())
            {
                case 0:
                    {
                        daunit = new DALadDisasmUnit(null);
                        daunit.Read(ms, exectx, entry, amulate, fbdnet?.LadNet as LadNet, ms.ReadByte());
                        one = daunit.One?.FbdUnit;
                        e = one == null ? Enum_DAFbdBlock.Empty : Enum_DAFbdBlock.Rectangle;
                        if (one != null)
                            fbdnet.SetU(one);
                    }
                    break;
                case 1:
                    {
                        e = Enum_DAFbdBlock.Collection;
                        int count = ms.ReadNumber();
                        while (count-- > 0)
                        {
                            var x = new DAFbdBlock { parent = parent, fbdnet = fbdnet };
                            x.BuildFromDisasmData(ms, exectx, entry, amulate);
                            items.Add(x);
                        }
                    }
                    break;
                default:
                    e = Enum_DAFbdBlock.Empty;
                    break;
            }
        }

        /// <summary>
        /// Lays the boxes read back one under another from (X0, Y0), each at the left edge.
        /// </summary>
        public void Arrange(IFbdNet net)
        {
            int y = y0;
            foreach (var b in Boxes())
            {
                b.one.X = x0;
                b.one.Y = y;
                y += System.Math.Max(1, b.one.Height);
            }
            net?.Resize();
        }

        IEnumerable<DAFbdBlock> Boxes()
        {
            if (one != null)
                yield return this;
            foreach (var i in items)
                foreach (var b in i.Boxes())
                    yield return b;
        }
    }
}
