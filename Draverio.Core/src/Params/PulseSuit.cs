/*
 * Groups the arguments of one suit under an axis, one PulseSuitArg per Enum_PulseSuitArg value,
 * and exposes them by index. In file headers the values are stored by position in dwData, so the
 * order of the enum's members decides which slot each value uses. In an IValSystem, each argument
 * is written as a whole int at the suit's base offset plus its own Offset.
 */
using Draverio.Common.Collection;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Params
{
    public class PulseSuit : IPulseSuit, IQList<IPulseSuitArg>
    {
        private PulseAxis parent;
        private int id;
        private List<PulseSuitArg> args;

        public PulseSuit(PulseAxis _parent, int _id)
        {
            parent = _parent;
            id = _id;
            args = Enum.GetValues(typeof(Enum_PulseSuitArg))
                .Cast<Enum_PulseSuitArg>()
                .Select(e => new PulseSuitArg(this, e))
                .ToList();
        }

        public PulseAxis Parent
        {
            get
            {
                return parent;
            }
        }
        IPulseAxis IPulseSuit.Parent
        {
            get
            {
                return Parent;
            }
        }
        public int ID
        {
            get
            {
                return id;
            }
        }
        public IList<PulseSuitArg> Args
        {
            get
            {
                return args;
            }
        }

        public int Count
        {
            get
            {
                return args.Count();
            }
        }
        /// <summary>
        /// Returns null, rather than throwing, for any index outside 0..Count-1.
        /// </summary>
        public IPulseSuitArg this[int id]
        {
            get
            {
                if (id < 0 || id >= Count)
                {
                    return null;
                }
                return args[id];
            }
        }

        public void Save(PulseSuitHeader hd)
        {
            // Slots beyond a shorter dwData are skipped on both save and load, and those values
            // are left unchanged.
            for (int i = 0; i < Count; i++)
            {
                if (i < hd.dwData.Length)
                {
                    hd.dwData[i] = this[i].Data;
                }
            }
        }
        public void Load(PulseSuitHeader hd)
        {
            for (int i = 0; i < Count; i++)
            {
                if (i < hd.dwData.Length)
                {
                    this[i].Data = hd.dwData[i];
                }
            }
        }
        public void Save(IValSystem vs, int offset)
        {
            foreach (PulseSuitArg e in args)
            {
                // No bit fields here, because every suit argument occupies a full int; for
                // example, Loop of suit 1 under axis 0 lands at 0 + 100 + 20 + 4 = 124.
                vs.Write<int>(vs["FSD5200"], e.Data, offset + e.Offset);
            }
        }
        public void Load(IValSystem vs, int offset)
        {
            foreach (PulseSuitArg e in args)
            {
                e.Data = vs.Read<int>(vs["FSD5200"], offset + e.Offset);
            }
        }
    }
}
