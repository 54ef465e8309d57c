/*
 * Holds an occupancy level per address for one base type, and combines several such tables into
 * one read-only flat view. A table's upper limit comes from its base type: EStart+ECount when
 * HasEx is set, otherwise Start+Count. The combined view chains these sizes in the order the parts
 * were given.
 */
namespace Draverio.Core.Programs.Values
{
    using System.Linq;
    using System.Collections.Generic;
    using Draverio.Common;
    using Draverio.Common.Programs.Values;
    using Draverio.Common.Collection;

    public class InteractionOccupied : IInteractionOccupied
    {
        private IValBaseType valtype;
        /// <summary>
        /// Grows only as far as the highest written address plus one, so it can be shorter than
        /// Count.
        /// </summary>
        private List<Enum_InteractionOccupied> occupieds;

        public InteractionOccupied(IValBaseType _valtype)
        {
            this.valtype = _valtype;
            this.occupieds = new List<Enum_InteractionOccupied>();
        }

        public void Dispose()
        {
            this.occupieds?.Clear();
            this.valtype = null;
            this.occupieds = null;
        }

        public IValBaseType ValType => this.valtype;

        /// <summary>
        /// For example, Start 0 with Count 100 gives 100; with HasEx set, EStart 1000 with ECount
        /// 24 gives 1024.
        /// </summary>
        public int Count
        {
            get
            {
                if (this.valtype == null)
                    return 0;
                if (this.valtype.HasEx)
                    return this.valtype.EStart + this.valtype.ECount;
                else
                    return this.valtype.Start + this.valtype.Count;
            }
        }

        public Enum_InteractionOccupied this[int address]
        {
            // Addresses never written read as None.
            get => address < 0 || address >= this.occupieds.Count() ? Enum_InteractionOccupied.None : this.occupieds[address];
            set 
            {
                // Writes beyond the type's range are dropped silently. Gaps below the address are
                // padded with None.
                if (this.valtype == null) return;
                if (this.valtype.HasEx && address >= this.valtype.EStart + this.valtype.ECount) return;
                if (!this.valtype.HasEx && address >= this.valtype.Start + this.valtype.Count) return;
                while (this.occupieds.Count() <= address) this.occupieds.Add(Enum_InteractionOccupied.None);
                this.occupieds[address] = value;
            }
        }
    }

    /// <summary>
    /// Treats the parts, in their order, as one flat address space. For example, with parts of
    /// Count 100 and 50, address 120 reads the second part at 20. Addresses outside every part read
    /// Disable, and writes are ignored.
    /// </summary>
    public class InteractionOccupiedAll : IInteractionOccupied
    {
        private List<InteractionOccupied> parts;

        public InteractionOccupiedAll(IEnumerable<InteractionOccupied> _parts)
        {
            // ToList copies the parts once, so the view does not follow later changes to the
            // source sequence.
            this.parts = _parts.ToList();
        }

        /// <summary>
        /// Only the list is cleared; the parts themselves are not disposed here.
        /// </summary>
        public void Dispose() => this.parts.Clear();

        public List<InteractionOccupied> Parts => this.parts;

        IValBaseType IInteractionOccupied.ValType => ValBaseType.NULL;

        /// <summary>
        /// The sum is recomputed on every access.
        /// </summary>
        public int Count => this.parts.Sum(_part => _part.Count);

        public Enum_InteractionOccupied this[int address]
        {
            get
            {
                if (address < 0) return Enum_InteractionOccupied.Disable;
                foreach (var part in this.parts)
                {
                    // An address inside a part that was never written still reads None from that
                    // part.
                    if (address < part.Count)
                        return part[address];
                    address -= part.Count;
                }
                return Enum_InteractionOccupied.Disable;
            }
            set { }
        }
    }
}
