/*
 * Models one plane contact slot: whether it is used, which pulse and direct inputs and outputs it
 * binds, and how overflow is handled. Choices come from the shared PlaneContactInput,
 * PlaneContactOutput and PlaneContactOverflowInvokeMode lists. Pulse inputs and outputs are
 * limited to addresses 0 to 7, and direct ones to 0 to 31. Settings can be copied from another
 * item, or saved to and loaded from a PlaneContactHeader or a value system at a caller-given
 * offset; loading maps stored addresses and mode numbers back to list entries. Every property
 * setter raises PropertyChanged.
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
    public partial class PlaneContactItem : IPlaneContactItem
    {
        // Fields
        private PlaneContactParams parent;
        /// <summary>
        /// Slot number; used by ToString and, in PlaneContactParams, to compute the value-system
        /// offset.
        /// </summary>
        private int id;
        private bool isused;
        private IPlaneContactInput pulseinput;
        private IPlaneContactInput directinput;
        private IPlaneContactOutput pulseoutput;
        private IPlaneContactOutput directoutput;
        private IPlaneContactOverflowInvokeMode overflowinvoke;

        // Operation
        public PlaneContactItem(PlaneContactParams _parent, int _id)
        {
            this.parent = _parent;
            this.id = _id;
            // Each selection starts at the first list entry: address 0 for the inputs and outputs,
            // and SlowlyStop for overflow. A fresh item therefore has no null selections.
            this.pulseinput = this.PulseInputList.FirstOrDefault();
            this.directinput = this.DirectInputList.FirstOrDefault();
            this.pulseoutput = this.PulseOutputList.FirstOrDefault();
            this.directoutput = this.DirectOutputList.FirstOrDefault();
            this.overflowinvoke = this.OverflowInvokeList.FirstOrDefault();
        }

        // Method
        public override string ToString()
        {
            // Resource text followed by the id, so item 3 shows that text with 3 appended.
            return String.Format(@"{0}{1}", Resources.ContactPlane, this.id);
        }

        // Properties
        public PlaneContactParams Parent => this.parent;
        IPlaneContactParams IPlaneContactItem.Parent => this.Parent;
        public int ID => this.id;
        public bool IsUsed
        {
            get => this.isused;
            set => this._SetIsUsed(value);
        }
        public IPlaneContactInput PulseInput
        {
            get => this.pulseinput;
            set => this._SetPulseInput(value);
        }
        public IPlaneContactInput DirectInput
        {
            get => this.directinput;
            set => this._SetDirectInput(value);
        }
        public IPlaneContactOutput PulseOutput
        {
            get => this.pulseoutput;
            set => this._SetPulseOutput(value);
        }
        public IPlaneContactOutput DirectOutput
        {
            get => this.directoutput;
            set => this._SetDirectOutput(value);
        }
        public IPlaneContactOverflowInvokeMode OverflowInvoke
        {
            get => this.overflowinvoke;
            set => this._SetOverflowInvoke(value);
        }
        public IList<IPlaneContactInput> PulseInputList
        {
            get => this._GetPulseInputList();
        }
        public IList<IPlaneContactInput> DirectInputList
        {
            get => this._GetDirectInputList();
        }
        public IList<IPlaneContactOutput> PulseOutputList
        {
            get => this._GetPulseOutputList();
        }
        public IList<IPlaneContactOutput> DirectOutputList
        {
            get => this._GetDirectOutputList();
        }
        public IList<IPlaneContactOverflowInvokeMode> OverflowInvokeList
        {
            get => this._GetOverflowInvokeList();
        }
    }
    public partial class PlaneContactItem : IPlaneContactItem, System.ComponentModel.INotifyPropertyChanged
    {
        // Privates
        protected void _SetIsUsed(bool value)
        {
            this.isused = value;
            this.IvProp(nameof(this.IsUsed));
        }
        protected void _SetPulseInput(IPlaneContactInput value)
        {
            this.pulseinput = value;
            this.IvProp(nameof(this.PulseInput));
        }
        protected void _SetDirectInput(IPlaneContactInput value)
        {
            this.directinput = value;
            this.IvProp(nameof(this.DirectInput));
        }
        protected void _SetPulseOutput(IPlaneContactOutput value)
        {
            this.pulseoutput = value;
            this.IvProp(nameof(this.PulseOutput));
        }
        protected void _SetDirectOutput(IPlaneContactOutput value)
        {
            this.directoutput = value;
            this.IvProp(nameof(this.DirectOutput));
        }
        protected void _SetOverflowInvoke(IPlaneContactOverflowInvokeMode value)
        {
            this.overflowinvoke = value;
            this.IvProp(nameof(this.OverflowInvoke));
        }
        protected IList<IPlaneContactInput> _GetPulseInputList()
        {
            List<IPlaneContactInput> list = new List<IPlaneContactInput>();
            // A new list is built on every property read, holding PlaneContactInput.List entries 0
            // to 7. The entries are the shared static instances, so later reference and Address
            // comparisons against them still match.
            for(int iPI=0;iPI<8;iPI++)
            {
                list.Add(PlaneContactInput.List[iPI]);
            }
            return list;
        }
        protected IList<IPlaneContactInput> _GetDirectInputList()
        {
            List<IPlaneContactInput> list = new List<IPlaneContactInput>();
            // Direct inputs cover all 32 shared entries, addresses 0 to 31.
            for(int iPI=0;iPI<32;iPI++)
            {
                list.Add(PlaneContactInput.List[iPI]);
            }
            return list;
        }
        protected IList<IPlaneContactOutput> _GetPulseOutputList()
        {
            List<IPlaneContactOutput> list = new List<IPlaneContactOutput>();
            // Pulse outputs are limited to addresses 0 to 7, like pulse inputs.
            for(int iPO=0;iPO<8;iPO++)
            {
                list.Add(PlaneContactOutput.List[iPO]);
            }
            return list;
        }
        protected IList<IPlaneContactOutput> _GetDirectOutputList()
        {
            List<IPlaneContactOutput> list = new List<IPlaneContactOutput>();
            for(int iDO=0;iDO<32;iDO++)
            {
                list.Add(PlaneContactOutput.List[iDO]);
            }
            return list;
        }
        protected IList<IPlaneContactOverflowInvokeMode> _GetOverflowInvokeList()
        {
            // Returns a fresh list over the three shared mode instances, in their declared order.
            return PlaneContactOverflowInvokeMode.List.Cast<IPlaneContactOverflowInvokeMode>().ToList();
        }

        // Save/Load
        public void Load(IPlaneContactItem that)
        {
            // Copies through the setters, so each of the six properties raises PropertyChanged; ID
            // and Parent are unchanged.
            this.IsUsed = that.IsUsed;
            this.PulseInput = that.PulseInput;
            this.DirectInput = that.DirectInput;
            this.PulseOutput = that.PulseOutput;
            this.DirectOutput = that.DirectOutput;
            this.OverflowInvoke = that.OverflowInvoke;
        }
        public void Save(PlaneContactHeader hd)
        {
            hd.dwIsUsed = this.IsUsed ? 1 : 0;
            // Stores the addresses, and the overflow mode's enum as an int, so every selection
            // must be non-null here.
            hd.dwPulseInput = this.PulseInput.Address;
            hd.dwPulseOutput = this.PulseOutput.Address;
            hd.dwDirectInput = this.DirectInput.Address;
            hd.dwDirectOutput = this.DirectOutput.Address;
            hd.dwOverflowInvoke = (int)this.OverflowInvoke.E;
        }
        public void Load(PlaneContactHeader hd)
        {
            this.IsUsed = hd.dwIsUsed > 0;
            // Stored addresses are matched against the allowed list. A stored pulse input of 10
            // has no match in the 0 to 7 range and sets PulseInput to null, while a direct input
            // of 10 is found.
            this.PulseInput = PulseInputList.FirstOrDefault(_pi => _pi.Address == hd.dwPulseInput);
            this.PulseOutput = PulseOutputList.FirstOrDefault(_po => _po.Address == hd.dwPulseOutput);
            this.DirectInput = DirectInputList.FirstOrDefault(_di => _di.Address == hd.dwDirectInput);
            this.DirectOutput = DirectOutputList.FirstOrDefault(_di => _di.Address == hd.dwDirectOutput);
            this.OverflowInvoke = OverflowInvokeList
                .FirstOrDefault(_oi => (int)_oi.E == hd.dwOverflowInvoke);
        }

        // IO
        public void Save(IValSystem vs, int offset)
        {
            // Writes six values at fixed named locations shifted by offset. Load reads the same
            // names with the same offset, so both calls must use the same offset.
            vs.Write(vs["FSD4900"], this.isused ? 1 : 0, offset);
            vs.Write(vs["FSD4902"], this.PulseInput.Address, offset);
            vs.Write(vs["FSD4904"], this.DirectInput.Address, offset);
            vs.Write(vs["FSD4906"], this.PulseOutput.Address, offset);
            vs.Write(vs["FSD4908"], this.DirectOutput.Address, offset);
            vs.Write(vs["FSD4910"], (int)this.OverflowInvoke.E, offset);
        }
        public void Load(IValSystem vs, int offset)
        {
            // All raw values are read first, then resolved against the lists as in the header
            // load, giving null for an address or mode number that is out of range.
            this.IsUsed = vs.Read<int>(vs["FSD4900"], offset) > 0;
            int ipi = vs.Read<int>(vs["FSD4902"], offset);
            int idi = vs.Read<int>(vs["FSD4904"], offset);
            int ipo = vs.Read<int>(vs["FSD4906"], offset);
            int ido = vs.Read<int>(vs["FSD4908"], offset);
            int iof = vs.Read<int>(vs["FSD4910"], offset);
            this.PulseInput = PulseInputList.FirstOrDefault(_pi => _pi.Address == ipi);
            this.PulseOutput = PulseOutputList.FirstOrDefault(_po => _po.Address == ipo);
            this.DirectInput = DirectInputList.FirstOrDefault(_di => _di.Address == idi);
            this.DirectOutput = DirectOutputList.FirstOrDefault(_di => _di.Address == ido);
            this.OverflowInvoke = OverflowInvokeList.FirstOrDefault(_oi => (int)_oi.E == iof);
        }

        // Events
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(String name)
            => this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
    }
}
