/*
 * Holds one table row made of frequency, number, condition, jump and end values plus a selected
 * wait event, and copies that row to and from four forms: a binary stream, a TBLElementHeader,
 * ICommProjectData and a named LadExTree. The values are created through the root unit reached via
 * the parent TBL. Choosing a wait event also changes the condition value's type. Each Save has a
 * matching Load that must read the fields in the same order. The stream form puts jump before end,
 * while the comm form puts end before jump.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Files;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Mains.Monitor;
using System.IO;

namespace Draverio.Core.Programs.Ladders.LadExs.TBLs
{
    public class TBLItem : INotifyPropertyChanged
    {
        private TBL parent;
        private ILadVal freq;
        private ILadVal number;
        private ILadVal condition;
        private ILadVal jump;
        private ILadVal end;
        private TBLWaitEvent waitevent;

        /// <summary>
        /// The values exist only when the parent has a Parent. Otherwise they stay null, and the
        /// Load methods and the header and comm Save methods use them without null checks.
        /// WaitEvent is assigned after condition is created so that its type is applied.
        /// </summary>
        public TBLItem(TBL _parent)
        {
            parent = _parent;
            freq = Root?.CreateVal(TBL.ValType_Frequency);
            number = Root?.CreateVal(TBL.ValType_Number);
            condition = Root?.CreateVal(TBL.ValType_Condition_WaitSignal);
            jump = Root?.CreateVal(TBL.ValType_Jump);
            end = Root?.CreateVal(TBL.ValType_End);
            WaitEvent = TBL.WaitEvents.FirstOrDefault();
        }
        public TBL Parent { get => parent; }
        public ILadUnit Root { get => parent?.Parent; }
        public ILadVal Freq { get => freq; }
        public ILadVal Number { get => number; }
        public ILadVal Condition { get => condition; }
        public ILadVal Jump { get => jump; }
        public ILadVal End { get => end; }
        public IList<TBLWaitEvent> WaitEventList { get => TBL.WaitEvents; }
        public TBLWaitEvent WaitEvent { get => waitevent; set => _SetWaitEvent(value); }

        /// <summary>
        /// The notification fires before the retype. A null condition, a null event or an enum
        /// value not in the switch leaves the condition type unchanged.
        /// </summary>
        protected void _SetWaitEvent(TBLWaitEvent value)
        {
            waitevent = value;
            IvProp("WaitEvent");
            switch (condition == null ? null : waitevent?.E)
            {
                case Enum_TBLWaitEvent.Wait:
                    condition.Type = TBL.ValType_Condition_WaitSignal;
                    break;
                case Enum_TBLWaitEvent.Finish:
                    condition.Type = TBL.ValType_Condition_PulseFinish;
                    break;
                case Enum_TBLWaitEvent.ATC:
                    condition.Type = TBL.ValType_Condition_ATCTime;
                    break;
            }
        }

        /// <summary>
        /// The constructor gives the clone its own new values under _parent, and Load then copies
        /// only their text.
        /// </summary>
        public TBLItem Clone(TBL _parent)
        {
            TBLItem ans = new TBLItem(_parent);
            ans.Load(this);
            return ans;
        }

        public void Load(TBLItem that)
        {
            // The wait event is set before the condition text, so the text is assigned to a
            // condition that already has its final type.
            WaitEvent = that.WaitEvent;
            freq.Text = that.Freq.Text;
            number.Text = that.Number.Text;
            condition.Text = that.Condition.Text;
            jump.Text = that.Jump.Text;
            end.Text = that.End.Text;
        }

        /// <summary>
        /// Numeric fields are written as ints from Store, or 0 when there is no store. Condition
        /// and end are written as sized strings.
        /// </summary>
        public void Save(BinaryWriter bw)
        {
            bw.Write(freq?.Store?.GetInt() ?? 0);
            bw.Write(number?.Store?.GetInt() ?? 0);
            bw.Write((int)waitevent.E);
            bw.WriteSizedString(condition.Text);
            bw.Write(jump?.Store?.GetInt() ?? 0);
            bw.WriteSizedString(end.Text);
        }

        public void Load(BinaryReader br)
        {
            // The ints come back as text with a K prefix, so 100 is read back as "K100".
            freq.Text = "K" + br.ReadInt32().ToString();
            number.Text = "K" + br.ReadInt32().ToString();
            Enum_TBLWaitEvent ewait = (Enum_TBLWaitEvent)br.ReadInt32();
            // An unknown code gives a null WaitEvent, and the condition type stays as it was.
            WaitEvent = WaitEventList.FirstOrDefault((_wait) => _wait.E == ewait);
            condition.Text = br.ReadSizedString();
            jump.Text = "K" + br.ReadInt32().ToString();
            end.Text = br.ReadSizedString();
        }

        /// <summary>
        /// String slot 0 holds the condition and slot 1 holds the end. The wait event is narrowed
        /// to a byte.
        /// </summary>
        public void Save(TBLElementHeader header)
        {
            header.dwFrequency = freq.Store?.GetInt() ?? 0;
            header.dwNumber = number.Store?.GetInt() ?? 0;
            header.bWaitEvent = (byte)waitevent.E;
            header.AllocHeaderString(0, condition.Text);
            header.dwJump = jump.Store?.GetInt() ?? 0;
            header.AllocHeaderString(1, end.Text);
        }

        public void Load(TBLElementHeader header)
        {
            // For example, a dwFrequency of 25 becomes "K25".
            freq.Text = String.Format("K{0:D}", header.dwFrequency);
            number.Text = String.Format("K{0:D}", header.dwNumber);
            WaitEvent = WaitEventList.FirstOrDefault((_waitevent) => (int)_waitevent.E == header.bWaitEvent);
            condition.Text = header.spCondition.GetString();
            jump.Text = String.Format("K{0:D}", header.dwJump);
            end.Text = header.spEnd.GetString();
        }

        /// <summary>
        /// The wait event and the jump are each narrowed to ushort. Load(ICommProjectData) reads
        /// the fields back in this same order.
        /// </summary>
        public void Save(ICommProjectData data)
        {
            data.WriteInt(Freq.GetInt());
            data.WriteInt(Number.GetInt());
            data.WriteUShort((ushort)WaitEvent.E);
            data.WriteValue(Condition);
            data.WriteValue(End);
            data.WriteUShort((ushort)Jump.GetInt());
        }

        public void Load(ICommProjectData data)
        {
            Freq.Text = "K" + data.ReadInt().ToString();
            Number.Text = "K" + data.ReadInt().ToString();
            ushort waiteventindex = data.ReadUShort();
            // No match sets WaitEvent to null.
            WaitEvent = WaitEventList.FirstOrDefault(_waitevent => (ushort)_waitevent.E == waiteventindex);
            data.ReadValue(Condition);
            data.ReadValue(End);
            Jump.Text = "K" + data.ReadUShort().ToString();
        }

        /// <summary>
        /// These node names must match the cases in Load(ILadExTree). The wait event is stored by
        /// its ToString text.
        /// </summary>
        public LadExTree GetTree()
        {
            return new LadExTree("Item")
            {
                Children =
                {
                    new LadExTree("Freq",Freq),
                    new LadExTree("Number",Number),
                    new LadExTree("WaitEvent",WaitEvent.ToString()),
                    new LadExTree("Condition",Condition),
                    new LadExTree("End",End),
                    new LadExTree("Jump",Jump)
                }
            };
        }

        /// <summary>
        /// Nodes are matched by name, so their order does not matter. Null nodes and unknown names
        /// are skipped, and a repeated name overwrites the earlier value.
        /// </summary>
        public void Load(ILadExTree tree)
        {
            for (int i = 0; i < tree.Count; i++)
            {
                ILadExTree node = tree[i];
                if (node == null)
                {
                    continue;
                }
                switch (node.Name)
                {
                    case "Freq": Freq.Text = node.Data.ToString(); break;
                    case "Number": Number.Text = node.Data.ToString(); break;
                    // The match compares ToString text, so a name with no match sets WaitEvent to
                    // null.
                    case "WaitEvent": WaitEvent = WaitEventList.FirstOrDefault(_waitevent => _waitevent.ToString().Equals(node.Data.ToString()));break;
                    case "Condition": Condition.Text = node.Data.ToString(); break;
                    case "End": End.Text = node.Data.ToString(); break;
                    case "Jump": Jump.Text = node.Data.ToString(); break;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached.
        /// </summary>
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}
