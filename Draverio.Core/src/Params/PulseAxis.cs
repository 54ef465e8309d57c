/*
 * Models one pulse axis as a list of axis-level arguments, one per Enum_PulseAxisArg value,
 * followed by four PulseSuit groups. Count and the indexer flatten these into one sequence: axis
 * arguments first, then each suit's arguments in suit order. Load(IPulseAxis) copies values by
 * that position. There are two persistence paths. In file headers, arguments are written as (enum
 * code, value) pairs and suits get their own chained headers. In an IValSystem block, each
 * argument lands at its offset, and optionally in a bit field, inside the region the caller
 * passes.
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
    public class PulseAxis : IPulseAxis, IQList<IPulseArg>, System.ComponentModel.INotifyPropertyChanged
    {
        private PulseParams parent;
        private int id;
        private bool isused;
        private List<PulseSuit> suits;
        private List<PulseAxisArg> args;

        public PulseAxis(PulseParams _parent, int _id)
        {
            parent = _parent;
            id = _id;
            suits = new List<PulseSuit>();
            args = Enum.GetValues(typeof(Enum_PulseAxisArg))
                .Cast<Enum_PulseAxisArg>()
                .Select(e => new PulseAxisArg(this, e))
                .ToList();
            // The constructor creates four suits with IDs 0 to 3; Save(PulseAxisHeader) reads
            // suitheaders[0], so it depends on this list not being empty.
            for (int i = 0; i < 4; i++)
            {
                PulseSuit _suit = new PulseSuit(this, i);
                suits.Add(_suit);
            }
        }
        public override string ToString()
        {
            return string.Format("Y{0} {1}", QConverters.SXY.ToSource(id), Resources.Axis);
        }

        public PulseParams Parent
        {
            get
            {
                return parent;
            }
        }
        IPulseParams IPulseAxis.Parent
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
        public bool IsUsed
        {
            get
            {
                return isused;
            }
            set
            {
                _SetIsUsed(value);
            }
        }
        public IList<PulseSuit> Suits
        {
            get
            {
                return suits;
            }
        }
        IList<IPulseSuit> IPulseAxis.Suits
        {
            get
            {
                return suits.Cast<IPulseSuit>().ToList();
            }
        }
        public IList<PulseAxisArg> Args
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
                int sum = args.Count();
                foreach (PulseSuit suit in suits)
                {
                    sum += suit.Count;
                }
                return sum;
            }
        }
        /// <summary>
        /// Flattened lookup: with A axis arguments and S arguments per suit, index A maps to suit
        /// 0's first argument and index A + S + 1 maps to suit 1's second; negative or past-the-end
        /// indices return null.
        /// </summary>
        public IPulseArg this[int id]
        {
            get
            {
                if (id < 0)
                {
                    return null;
                }
                if (id < args.Count())
                {
                    return args[id];
                }
                id -= args.Count();
                foreach (PulseSuit suit in suits)
                {
                    if (id < suit.Count)
                    {
                        return suit[id];
                    }
                    id -= suit.Count;
                }
                return null;
            }
        }

        protected void _SetIsUsed(bool value)
        {
            isused = value;
            IvProp("IsUsed");
        }

        public void Load(IPulseAxis that)
        {
            IsUsed = that.IsUsed;
            IQList<IPulseArg> thatlist = that;
            // Copies by flattened position, so both sides need the same argument layout; entries
            // past the other list's Count are left untouched, and each value passes through the
            // Data setter, which clamps it.
            for (int i = 0; i < Count; i++)
            {
                if (i < thatlist.Count)
                {
                    this[i].Data = thatlist[i].Data;
                }
            }
        }
        public void Save(PulseAxisHeader hd)
        {
            // Creates one suit header per suit, sized as one four-byte slot plus four bytes for
            // each suit argument.
            LocatedFileHeader[] suitheaders = suits
                .Select(_suit => FileFormat.AllocHeader(FileHeaderTypes.PulseSuit, (1 + _suit.Count) * 4))
                .ToArray();
            hd.dwIsUsed = IsUsed ? 1 : 0;
            hd.dwSuitsCount = suitheaders.Length;
            // Only the first suit header's address is stored; Load reaches the others by stepping
            // HeaderSize from it, so the suit headers are expected to sit back to back.
            hd.lpSuits = suitheaders[0].LPHeader;
            for (int i = 0; i < args.Count(); i++)
            {
                PulseAxisArg _arg = args[i];
                // Each argument takes a pair of slots in dwData: the even slot holds the enum code
                // and the odd slot the value. Pairs that don't fit in dwData are dropped.
                if (i * 2 + 1 < hd.dwData.Length)
                {
                    hd.dwData[i * 2] = (int)_arg.E;
                    hd.dwData[i * 2 + 1] = _arg.Data;
                }
            }
            for (int i = 0; i < suits.Count(); i++)
            {
                PulseSuitHeader suithd = (PulseSuitHeader)suitheaders[i].Header;
                suits[i].Save(suithd);
            }
        }
        public void Load(PulseAxisHeader hd)
        {
            int lpsuit = hd.lpSuits;
            IsUsed = hd.dwIsUsed > 0;
            for (int i = 0; i + 1 < hd.dwData.Length; i += 2)
            {
                // Matching by enum code means the order of the pairs doesn't matter, and codes
                // that no argument has are ignored.
                Enum_PulseAxisArg earg = (Enum_PulseAxisArg)hd.dwData[i];
                int data = hd.dwData[i + 1];
                PulseAxisArg _arg = args
                    .FirstOrDefault(_d => _d.E == earg);
                if (_arg != null)
                {
                    _arg.Data = data;
                }
            }
            // Every stored suit header is read so that lpsuit keeps advancing, but only the first
            // suits.Count of them are applied.
            for (int i = 0; i < hd.dwSuitsCount; i++)
            {
                PulseSuitHeader suithd = (PulseSuitHeader)FileFormat.GetHeader(lpsuit, FileHeaderTypes.PulseSuit);
                lpsuit += suithd.HeaderSize;
                if (i < suits.Count())
                {
                    suits[i].Load(suithd);
                }
            }
        }
        public void Save(IValSystem vs, int offset)
        {
            foreach (PulseAxisArg _arg in args)
            {
                if (_arg.BitCount > 0)
                {
                    uint _value = vs.Read<uint>(vs["FSD5200"], offset + _arg.Offset);
                    // Read-modify-write of a bit field: for example, BitStart 3 and BitCount 4
                    // give the mask 0x78. Those bits are cleared, then the low four bits of Data
                    // are shifted in, and the rest of the word is kept.
                    _value &= ~(((1u << _arg.BitCount) - 1u) << _arg.BitStart);
                    _value |= (((uint)_arg.Data) & ((1u << _arg.BitCount) - 1u)) << _arg.BitStart;
                    vs.Write<uint>(vs["FSD5200"], _value, offset + _arg.Offset);
                }
                else
                {
                    // A BitCount of 0 means the argument owns the whole int at its offset.
                    vs.Write<int>(vs["FSD5200"], _arg.Data, offset + _arg.Offset);
                }
            }
            foreach (PulseSuit _suit in suits)
            {
                // Suits follow the axis arguments in steps of 20, starting 100 past the axis
                // offset; suit 2 of an axis at offset 400 starts at 540.
                _suit.Save(vs, offset + 100 + 20 * _suit.ID);
            }
        }
        public void Load(IValSystem vs, int offset)
        {
            foreach (PulseAxisArg _arg in args)
            {
                if (_arg.BitCount > 0)
                {
                    int _value = vs.Read<int>(vs["FSD5200"], offset + _arg.Offset);
                    // Extracts the field again: the value is shifted right by BitStart and masked
                    // to BitCount bits, so BitStart 3 and BitCount 4 applied to 0x78 yield 15.
                    _arg.Data = (_value >> _arg.BitStart) & ((1 << _arg.BitCount) - 1);
                }
                else
                {
                    _arg.Data = vs.Read<int>(vs["FSD5200"], offset + _arg.Offset);
                }
            }
            foreach (PulseSuit _suit in suits)
            {
                _suit.Load(vs, offset + 100 + 20 * _suit.ID);
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }
}
