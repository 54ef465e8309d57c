/*
 * Holds the relink table for one project: 48 X channels, 48 Y channels and 48 input-logic entries
 * that belong to the X channels only. Settings move through it in three ways: copied by position
 * from another IIORelinkParams, read from and written to a file header of int arrays, and read
 * from and written to the value system under the entries FSD4400, FSD4550 and FSD4700. Every load
 * path checks lengths and ranges and leaves an entry as it was when the source has no usable
 * value.
 */
using Draverio.Common.Params;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Params
{
    public class IORelinkParams
        : IIORelinkParams
    {
        private ProjectParams parent;
        private List<IORelinkItem> xs;
        private List<IORelinkItem> ys;
        /// <summary>
        /// One entry per X channel, so inputlogics[i] belongs to the same channel as xs[i].
        /// </summary>
        private List<IOLogic> inputlogics;

        public IORelinkParams(ProjectParams _parent)
        {
            parent = _parent;

            xs = new List<IORelinkItem>();
            ys = new List<IORelinkItem>();
            inputlogics = new List<IOLogic>();

            // The X and Y bases come from the value system of the project's parent, so that value
            // system must exist before this object is constructed.
            IValBaseType xb = parent.Parent.VS.GetBase("X");
            // The count is fixed at 48; each item starts with its target set to its own index.
            for (int index = 0; index < 48; index++)
            {
                IORelinkItem item = new IORelinkItem(this, xb, index, index);
                xs.Add(item);
                IOLogic inputlogic = new IOLogic(xb, index);
                inputlogics.Add(inputlogic);
            }

            IValBaseType yb = parent.Parent.VS.GetBase("Y");
            for (int index = 0; index < 48; index++)
            {
                IORelinkItem item = new IORelinkItem(this, yb, index, index);
                ys.Add(item);
            }
        }

        public ProjectParams Parent { get { return parent; } }
        IProjectParams IIORelinkParams.Parent { get { return Parent; } }
        public IList<IORelinkItem> Xs { get { return xs; } }
        /// <summary>
        /// The explicit interface members return a new list on each call; adding or removing
        /// entries in it does not change xs, but the items inside are the same objects.
        /// </summary>
        IList<IIORelinkItem> IIORelinkParams.Xs { get { return xs.Cast<IIORelinkItem>().ToList(); } }
        public IList<IORelinkItem> Ys { get { return ys; } }
        IList<IIORelinkItem> IIORelinkParams.Ys { get { return ys.Cast<IIORelinkItem>().ToList(); } }
        public IList<IOLogic> InputLogics { get { return inputlogics; } }
        IList<IIOLogic> IIORelinkParams.InputLogics { get { return inputlogics.Cast<IIOLogic>().ToList(); } }

        /// <summary>
        /// Copies entry by entry at the same position; when that holds fewer entries, the remaining
        /// entries here keep their current settings.
        /// </summary>
        public void Load(IIORelinkParams that)
        {
            for (int index = 0; index < xs.Count(); index++)
            {
                if (index < that.Xs.Count())
                {
                    xs[index].Load(that.Xs[index]);
                }
            }
            for (int index = 0; index < ys.Count(); index++)
            {
                if (index < that.Ys.Count())
                {
                    ys[index].Load(that.Ys[index]);
                }
            }
            for (int index = 0; index < InputLogics.Count(); index++)
            {
                if (index < that.InputLogics.Count())
                {
                    inputlogics[index].Load(that.InputLogics[index]);
                }
            }
        }

        /// <summary>
        /// Each header slot gets the target address of the item at the same index; items past the
        /// end of a header array are not written.
        /// </summary>
        public void Save(Common.Files.IORelinkParamsHeader hd)
        {
            for (int index = 0; index < xs.Count(); index++)
            {
                if (index < hd.dwXRelinks.Length)
                {
                    hd.dwXRelinks[index] = xs[index].TargetAddress;
                }
            }
            for (int index = 0; index < ys.Count(); index++)
            {
                if (index < hd.dwYRelinks.Length)
                {
                    hd.dwYRelinks[index] = ys[index].TargetAddress;
                }
            }
            for (int index = 0; index < InputLogics.Count(); index++)
            {
                // An input logic with no Reverse selected leaves its header slot with whatever
                // value it already held.
                if (index < hd.dwXLogics.Length && inputlogics[index].Reverse != null)
                {
                    hd.dwXLogics[index] = (int)inputlogics[index].Reverse.E;
                }
            }
        }

        /// <summary>
        /// A stored relink value k links item i to xs[k]; for example, dwXRelinks[3] = 7 sets
        /// xs[3].TargetItem to xs[7] and its TargetAddress to 7. A value below 0 or at or above the
        /// list count leaves the item unchanged.
        /// </summary>
        public void Load(Common.Files.IORelinkParamsHeader hd)
        {
            for (int index = 0; index < xs.Count(); index++)
            {
                if (index < hd.dwXRelinks.Length && hd.dwXRelinks[index] >= 0 && hd.dwXRelinks[index] < xs.Count())
                {
                    xs[index].TargetItem = xs[hd.dwXRelinks[index]];
                }
            }
            for (int index = 0; index < ys.Count(); index++)
            {
                if (index < hd.dwYRelinks.Length && hd.dwYRelinks[index] >= 0 && hd.dwYRelinks[index] < ys.Count())
                {
                    ys[index].TargetItem = ys[hd.dwYRelinks[index]];
                }
            }
            for (int index = 0; index < InputLogics.Count(); index++)
            {
                if (index < hd.dwXLogics.Length)
                {
                    // Unlike the relinks, a logic value that matches no entry in ReverseList sets
                    // Reverse to null instead of keeping the old choice.
                    inputlogics[index].Reverse = inputlogics[index].ReverseList.FirstOrDefault(_rev => (int)_rev.E == hd.dwXLogics[index]);
                }
            }
        }

        /// <summary>
        /// Writes X relinks, then input logics, then Y relinks. For each one the address text from
        /// SXY.ToSource is parsed as a short, and the source address is passed as the second
        /// argument.
        /// </summary>
        public void Save(Common.Programs.Values.IValSystem vs)
        {
            foreach (IORelinkItem item in Xs)
            {
                vs.Write<short>(vs["FSD4400"], short.Parse(Common.Converters.Objects.QConverters.SXY.ToSource(item.TargetAddress)), short.Parse(Common.Converters.Objects.QConverters.SXY.ToSource(item.SourceAddress)));
            }
            foreach (IOLogic item in InputLogics)
            {
                // Entries with no Reverse are skipped, so the value-system entry for that channel
                // is not written.
                if (item.Reverse == null) continue;
                vs.Write<short>(vs["FSD4550"], (short)item.Reverse.E, short.Parse(Common.Converters.Objects.QConverters.SXY.ToSource(item.IOAddress)));
            }
            foreach (IORelinkItem item in Ys)
            {
                vs.Write<short>(vs["FSD4700"], short.Parse(Common.Converters.Objects.QConverters.SXY.ToSource(item.TargetAddress)), short.Parse(Common.Converters.Objects.QConverters.SXY.ToSource(item.SourceAddress)));
            }
        }

        /// <summary>
        /// The reverse of Save(vs). Each stored value is turned back into an address with
        /// SXY.ToTarget and matched against the source addresses in TargetList. When nothing
        /// matches, TargetItem becomes null, which makes the channel map onto itself.
        /// </summary>
        public void Load(Common.Programs.Values.IValSystem vs)
        {
            foreach (IORelinkItem item in Xs)
            {
                short addr = vs.Read<short>(vs["FSD4400"], short.Parse(Common.Converters.Objects.QConverters.SXY.ToSource(item.SourceAddress)));
                addr = (short)Common.Converters.Objects.QConverters.SXY.ToTarget(addr.ToString());
                item.TargetItem = item.TargetList.FirstOrDefault((_item) => _item.SourceAddress == addr);
            }
            foreach (IOLogic item in InputLogics)
            {
                short data = vs.Read<short>(vs["FSD4550"], short.Parse(Common.Converters.Objects.QConverters.SXY.ToSource(item.IOAddress)));
                // A stored value that matches no logic sets Reverse to null, and a later Save(vs)
                // then skips that channel.
                item.Reverse = item.ReverseList.FirstOrDefault((_logic)=>(short)_logic.E==data);
            }
            foreach (IORelinkItem item in Ys)
            {
                short addr = vs.Read<short>(vs["FSD4700"], short.Parse(Common.Converters.Objects.QConverters.SXY.ToSource(item.SourceAddress)));
                addr = (short)Common.Converters.Objects.QConverters.SXY.ToTarget(addr.ToString());
                item.TargetItem = item.TargetList.FirstOrDefault((_item) => _item.SourceAddress == addr);
            }
        }
    }
}
