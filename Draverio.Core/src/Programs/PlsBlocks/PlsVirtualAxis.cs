/*
 * Holds the setup of one virtual pulse axis as a set of ladder value addresses, eleven in all: two
 * M bits and nine D registers, plus an axis number, an enable flag, an id and a sub name. The axis
 * is persisted in two ways. To a file header it is written as address text in numbered slots. To a
 * comm data stream it is written as the marker 251 followed by bare register indices, and the M or
 * D prefix is restored from each field's position on load. GetItems wraps the nine D values as
 * PlsVirtualAxisItem objects with default numbers. GetCreates turns those items into a
 * PlsVirtualAxisSetSubCreate whose lookups are keyed by address. Property setters raise
 * PropertyChanged, while the Load methods mostly write fields directly and raise nothing.
 */
using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Properties;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Planes;
using Draverio.Common.Programs.PlsBlocks;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Planes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace Draverio.Core.Programs.PlsBlocks
{
    public class PlsVirtualAxis : IPlsVirtualAxis , IDisposable , INotifyPropertyChanged
    {
        /// <summary>
        /// Value types shared by every instance; each axis builds its own ILadVal objects from
        /// these in the constructor.
        /// </summary>
        public static ILadValType ValType_enRegOffset;
        public static ILadValType ValType_startFreq;
        public static ILadValType ValType_targeFreq;
        public static ILadValType ValType_curFreq;
        public static ILadValType ValType_maxFreq;
        public static ILadValType ValType_accTime;
        public static ILadValType ValType_dccTime;
        public static ILadValType ValType_curPos;
        public static ILadValType ValType_stepLen;
        public static ILadValType ValType_initPosOffset;
        public static ILadValType ValType_manDec;

        /// <summary>
        /// Runs before any instance is built, so every shared type is non-null with a placeholder
        /// address by the time the constructor's null checks run; those fallback branches apply
        /// only if a field has been set back to null elsewhere.
        /// </summary>
        static PlsVirtualAxis()
        {
            ValType_enRegOffset = PlaneSystem.CreateValType(Enum_IValDataType.WORD, "M0");
            ValType_startFreq = PlaneSystem.CreateValType(Enum_IValDataType.DWORD, "D0");
            ValType_targeFreq = PlaneSystem.CreateValType(Enum_IValDataType.DWORD, "D0");
            ValType_curFreq = PlaneSystem.CreateValType(Enum_IValDataType.DWORD, "D0");
            ValType_maxFreq = PlaneSystem.CreateValType(Enum_IValDataType.DWORD, "D0");
            ValType_accTime = PlaneSystem.CreateValType(Enum_IValDataType.DWORD, "D0");
            ValType_dccTime = PlaneSystem.CreateValType(Enum_IValDataType.DWORD, "D0");
            ValType_curPos = PlaneSystem.CreateValType(Enum_IValDataType.DWORD, "D0");
            ValType_stepLen = PlaneSystem.CreateValType(Enum_IValDataType.DWORD, "D0");
            ValType_initPosOffset = PlaneSystem.CreateValType(Enum_IValDataType.DWORD, "D0");
            ValType_manDec = PlaneSystem.CreateValType(Enum_IValDataType.WORD, "M0");
        }

        /// <summary>
        /// Builds eleven fresh ILadVal objects and gives them default addresses: M0 and M1 for the
        /// two bit values, and D10000 to D10016 in steps of 2 for the nine register values. The id
        /// starts at -1 until something sets PlsId.
        /// </summary>
        public PlsVirtualAxis(Project _parent, int _axisnum)
        {
            if (ValType_enRegOffset == null)
                ValType_enRegOffset = PlaneSystem.CreateValType(Enum_IValDataType.WORD, "M0");
            if (ValType_startFreq == null)
                ValType_startFreq = PlaneSystem.CreateValType(Enum_IValDataType.DWORD, "D10000");
            if (ValType_targeFreq == null)
                ValType_targeFreq = PlaneSystem.CreateValType(Enum_IValDataType.DWORD, "D10002");
            if (ValType_curFreq == null)
                ValType_curFreq = PlaneSystem.CreateValType(Enum_IValDataType.DWORD, "D10004");
            if (ValType_maxFreq == null)
                ValType_maxFreq = PlaneSystem.CreateValType(Enum_IValDataType.DWORD, "D10006");
            if (ValType_accTime == null)
                ValType_accTime = PlaneSystem.CreateValType(Enum_IValDataType.DWORD, "D10008");
            if (ValType_dccTime == null)
                ValType_dccTime = PlaneSystem.CreateValType(Enum_IValDataType.DWORD, "D10010");
            if (ValType_curPos == null)
                ValType_curPos = PlaneSystem.CreateValType(Enum_IValDataType.DWORD, "D10012");
            if (ValType_stepLen == null)
                ValType_stepLen = PlaneSystem.CreateValType(Enum_IValDataType.DWORD, "D10014");
            if (ValType_initPosOffset == null)
                ValType_initPosOffset = PlaneSystem.CreateValType(Enum_IValDataType.DWORD, "D10016");
            if (ValType_manDec == null)
                ValType_manDec = PlaneSystem.CreateValType(Enum_IValDataType.WORD, "M1");
            this.parent = _parent;
            this.axisnum = _axisnum;
            this.plsid = -1;
            this.enregoffset = PlaneSystem.CreateVal(ValType_enRegOffset);
            this.startfreq = PlaneSystem.CreateVal(ValType_startFreq);
            this.targefreq = PlaneSystem.CreateVal(ValType_targeFreq);
            this.curfreq = PlaneSystem.CreateVal(ValType_curFreq);
            this.maxfreq = PlaneSystem.CreateVal(ValType_maxFreq);
            this.acctime = PlaneSystem.CreateVal(ValType_accTime);
            this.dcctime = PlaneSystem.CreateVal(ValType_dccTime);
            this.curpos = PlaneSystem.CreateVal(ValType_curPos);
            this.steplen = PlaneSystem.CreateVal(ValType_stepLen);
            this.initposoffset = PlaneSystem.CreateVal(ValType_initPosOffset);
            this.mandec = PlaneSystem.CreateVal(ValType_manDec);
            // The address text set here, rather than the shared value type, is what Save, Assert
            // and the items later read.
            this.enregoffset.Text = "M0";
            this.startfreq.Text = "D10000";
            this.targefreq.Text = "D10002";
            this.curfreq.Text = "D10004";
            this.maxfreq.Text = "D10006";
            this.acctime.Text = "D10008";
            this.dcctime.Text = "D10010";
            this.curpos.Text = "D10012";
            this.steplen.Text = "D10014";
            this.initposoffset.Text = "D10016";
            this.mandec.Text = "M1";
        }

        /// <summary>
        /// Parent is cleared through its setter, so listeners receive a "Parent" change; every
        /// value field is then nulled, and Save, Load, Assert and GetItems would throw on this
        /// object afterwards.
        /// </summary>
        public void Dispose()
        {
            this.Parent = null;
            this.enregoffset = null;
            this.startfreq = null;
            this.targefreq = null;
            this.curfreq = null;
            this.maxfreq = null;
            this.acctime = null;
            this.dcctime = null;
            this.curpos = null;
            this.steplen = null;
            this.initposoffset = null;
            this.mandec = null;
        }

        public override string ToString()
        {
            return string.Format(Resources.Format_VirtualAxis_0Id, this.axisnum);
        }

        /// <summary>
        /// Each settable property goes through a _Set method that raises PropertyChanged; note that
        /// SubName announces its change under the name "Name".
        /// </summary>
        public Project Parent { get { return parent; } set { this._SetParent(value); } }
        IProject IPlsVirtualAxis.Parent { get { return Parent; } }
        public int PlsId { get { return plsid; } set { this._SetPlsId(value); } }
        public string SubName { get { return subname; } set { this._SetName(value); } }
        public bool IsEnable { get { return isenable; } set { this.Set_IsEnable(value); } }
        public int axisNum { get { return axisnum; } set { Set_axisnum(value); } }
        public ILadVal enRegOffset { get { return enregoffset; } }
        public ILadVal startFreq { get { return startfreq; } }
        public ILadVal targeFreq { get { return targefreq; } }
        public ILadVal curFreq { get { return curfreq; } }
        public ILadVal maxFreq { get { return maxfreq; } }
        public ILadVal accTime { get { return acctime; } }
        public ILadVal dccTime { get { return dcctime; } }
        public ILadVal curPos { get { return curpos; } }
        public ILadVal stepLen { get { return steplen; } }
        public ILadVal initPosOffset { get { return initposoffset; } }
        public ILadVal manDec { get { return mandec; } }
        /// <summary>
        /// Rebuilt through GetItems on every read, so Data edits made on one returned list are not
        /// seen by the next read.
        /// </summary>
        public IList<IPlsVirtualAxisItem> Items { get { return GetItems().Cast<IPlsVirtualAxisItem>().ToList(); } }
        private Project parent;
        private int plsid;
        private string subname;
        private bool isenable;
        private int axisnum;
        private ILadVal enregoffset;
        private ILadVal startfreq;
        private ILadVal targefreq;
        private ILadVal curfreq;
        private ILadVal maxfreq;
        private ILadVal acctime;
        private ILadVal dcctime;
        private ILadVal curpos;
        private ILadVal steplen;
        private ILadVal initposoffset;
        private ILadVal mandec;

        protected void _SetParent(Project value) { parent = value; IvPorp("Parent"); }
        protected void _SetPlsId(int value) { plsid = value; IvPorp("PlsId"); }
        protected void _SetName(string value) { subname = value; IvPorp("Name"); }
        protected void Set_IsEnable(bool value) { this.isenable = value; IvPorp("IsEnable"); }
        protected void Set_axisnum(int value) { this.axisnum = value; IvPorp("axisNum"); }
        /// <summary>
        /// Only the nine D values become items, so enRegOffset and manDec are never offered here.
        /// The third argument is the item's starting Data, e.g. 200 for start frequency and 700 for
        /// both ramp times.
        /// </summary>
        public List<PlsVirtualAxisItem> GetItems()
        {
            return new List<PlsVirtualAxisItem>()
            {
                new PlsVirtualAxisItem(this, this.startfreq, 200, Resources.PlsVirtualAxisDialog_startFreq),
                new PlsVirtualAxisItem(this, this.targefreq, 100000, Resources.PlsVirtualAxisDialog_targeFreq),
                new PlsVirtualAxisItem(this, this.curfreq, 0, Resources.PlsVirtualAxisDialog_curFreq),
                new PlsVirtualAxisItem(this, this.maxfreq, 200000, Resources.PlsVirtualAxisDialog_maxFreq),
                new PlsVirtualAxisItem(this, this.acctime, 700, Resources.PlsVirtualAxisDialog_accTime),
                new PlsVirtualAxisItem(this, this.dcctime, 700, Resources.PlsVirtualAxisDialog_dccTime),
                new PlsVirtualAxisItem(this, this.curpos, 0, Resources.PlsVirtualAxisDialog_curPos),
                new PlsVirtualAxisItem(this, this.steplen, 1, Resources.PlsVirtualAxisDialog_stepLen),
                new PlsVirtualAxisItem(this, this.initposoffset, 1000000, Resources.PlsVirtualAxisDialog_initPosOffset)
            };
        }


        /// <summary>
        /// Writes the address text of all eleven values into header slots 0 to 10, in an order
        /// unlike the field order. The header Load reads these back from named fields such as
        /// spCurPos, so slot n here and the matching named field have to agree, e.g. slot 1 holds
        /// curPos.
        /// </summary>
        public void Save(PlsVirtualAxisHeader header)
        {
            // The byte cast keeps only the low 8 bits, so an axis number of 256 is stored as 0.
            header.bAxisNum = (byte)this.axisnum;
            header.bIsEnable = (byte)(this.isenable ? 1 : 0);
            FileFormat.AllocHeaderString(header, 0, this.enregoffset.Text);
            FileFormat.AllocHeaderString(header, 1, this.curpos.Text);
            FileFormat.AllocHeaderString(header, 2, this.targefreq.Text);
            FileFormat.AllocHeaderString(header, 3, this.initposoffset.Text);
            FileFormat.AllocHeaderString(header, 4, this.steplen.Text);
            FileFormat.AllocHeaderString(header, 5, this.acctime.Text);
            FileFormat.AllocHeaderString(header, 6, this.dcctime.Text);
            FileFormat.AllocHeaderString(header, 7, this.curfreq.Text);
            FileFormat.AllocHeaderString(header, 8, this.mandec.Text);
            FileFormat.AllocHeaderString(header, 9, this.startfreq.Text);
            FileFormat.AllocHeaderString(header, 10, this.maxfreq.Text);
        }
        /// <summary>
        /// Writes the fields directly, so no PropertyChanged is raised for the axis number, the
        /// enable flag or any address.
        /// </summary>
        public void Load(PlsVirtualAxisHeader header)
        {
            this.axisnum = header.bAxisNum;
            this.isenable = header.bIsEnable > 0;
            this.enregoffset.Text = FileFormat.GetString(header.spEnRegOffset);
            this.curpos.Text = FileFormat.GetString(header.spCurPos);
            this.targefreq.Text = FileFormat.GetString(header.spTargeFreq);
            this.initposoffset.Text = FileFormat.GetString(header.spInitPosOffset);
            this.steplen.Text = FileFormat.GetString(header.spStepLen);
            this.acctime.Text = FileFormat.GetString(header.spAccTime);
            this.dcctime.Text = FileFormat.GetString(header.spDccTime);
            this.curfreq.Text = FileFormat.GetString(header.spCurFreq);
            this.mandec.Text = FileFormat.GetString(header.spManDec);
            this.startfreq.Text = FileFormat.GetString(header.spStartFreq);
            this.maxfreq.Text = FileFormat.GetString(header.spMaxFreq);
        }
        /// <summary>
        /// Writes the marker 251, then the id, the axis number as a byte, and each value's Store
        /// index with no prefix letter. The two M values are written as shorts and the others as
        /// ints; this order must match the comm Load exactly.
        /// </summary>
        public void Save(ICommProjectData data)
        {
            data.WriteUShort(251);
            data.WriteInt(this.plsid);
            data.WriteByte((byte)this.axisnum);
            // The short cast keeps only the low 16 bits, so an M index above 32767 does not read
            // back as the same number.
            data.WriteShort((short)this.enregoffset.Store.Idx);
            data.WriteInt(this.curpos.Store.Idx);
            data.WriteInt(this.targefreq.Store.Idx);
            data.WriteInt(this.initposoffset.Store.Idx);
            data.WriteInt(this.steplen.Store.Idx);
            data.WriteInt(this.acctime.Store.Idx);
            data.WriteInt(this.dcctime.Store.Idx);
            data.WriteInt(this.curfreq.Store.Idx);
            data.WriteShort((short)this.mandec.Store.Idx);
            data.WriteInt(this.startfreq.Store.Idx);
            data.WriteInt(this.maxfreq.Store.Idx);
        }
        /// <summary>
        /// Reads in the same order Save(ICommProjectData) writes. If the marker is not 251 it
        /// returns with every field unchanged, though the two marker bytes have already been
        /// consumed from the stream.
        /// </summary>
        public void Load(ICommProjectData data)
        {
            if (data.ReadUShort() != 251)
                return;

            this.plsid = data.ReadInt();
            // Goes through the property, so unlike the header Load this raises an "axisNum"
            // change.
            this.axisNum = data.ReadByte();
            // The prefix comes from position, not from the data: a stored 0 becomes "M0", and a
            // stored 10004 in the curFreq slot becomes "D10004".
            this.enregoffset.Text = "M" + data.ReadShort();
            this.curpos.Text = "D" + data.ReadInt();
            this.targeFreq.Text = "D" + data.ReadInt();
            this.initposoffset.Text = "D" + data.ReadInt();
            this.steplen.Text = "D" + data.ReadInt();
            this.acctime.Text = "D" + data.ReadInt();
            this.dcctime.Text = "D" + data.ReadInt();
            this.curfreq.Text = "D" + data.ReadInt();
            this.mandec.Text = "M" + data.ReadShort();
            this.startfreq.Text = "D" + data.ReadInt();
            this.maxfreq.Text = "D" + data.ReadInt();
            // The stream carries no enable flag, so an axis loaded this way is always marked
            // enabled.
            this.isenable = true;
        }
        /// <summary>
        /// The constructor gives the copy its own ILadVal objects, and Load then copies only their
        /// address text, so editing the clone leaves this axis alone. SubName is not copied.
        /// </summary>
        public IPlsVirtualAxis Clone()
        {
            var _result = new PlsVirtualAxis(this.parent, this.axisnum);
            _result.Load(this);
            return _result;
        }

        /// <summary>
        /// Copies the flag, the number, the id and all eleven address texts from any
        /// IPlsVirtualAxis. Only PlsId goes through its setter and raises an event.
        /// </summary>
        public void Load(IPlsVirtualAxis _that)
        {
            this.isenable = _that.IsEnable;
            this.axisnum = _that.axisNum;
            this.PlsId = _that.PlsId;
            this.enregoffset.Text = _that.enRegOffset.Text;
            this.startfreq.Text = _that.startFreq.Text;
            this.targefreq.Text = _that.targeFreq.Text;
            this.curfreq.Text = _that.curFreq.Text;
            this.maxfreq.Text = _that.maxFreq.Text;
            this.acctime.Text = _that.accTime.Text;
            this.dcctime.Text = _that.dccTime.Text;
            this.curpos.Text = _that.curPos.Text;
            this.steplen.Text = _that.stepLen.Text;
            this.initposoffset.Text = _that.initPosOffset.Text;
            this.mandec.Text = _that.manDec.Text;
        }

        /// <summary>
        /// Checks the values in a fixed order and reports only the first one whose Error is set, as
        /// its ToString text. When every value passes, error is the empty string and the result is
        /// true.
        /// </summary>
        public bool Assert(out string error)
        {
            if (this.enregoffset.Error != null)
            {
                error = this.enregoffset.Error.ToString();
                return (false);
            }
            if (this.startfreq.Error != null)
            {
                error = this.startfreq.Error.ToString();
                return (false);
            }
            if (this.targefreq.Error != null)
            {
                error = this.targefreq.Error.ToString();
                return (false);
            }
            if (this.maxfreq.Error != null)
            {
                error = this.maxfreq.Error.ToString();
                return (false);
            }
            if (this.curfreq.Error != null)
            {
                error = this.curfreq.Error.ToString();
                return (false);
            }
            if (this.acctime.Error != null)
            {
                error = this.acctime.Error.ToString();
                return (false);
            }
            if (this.dcctime.Error != null)
            {
                error = this.dcctime.Error.ToString();
                return (false);
            }
            if (this.curpos.Error != null)
            {
                error = this.curpos.Error.ToString();
                return (false);
            }
            if (this.steplen.Error != null)
            {
                error = this.steplen.Error.ToString();
                return (false);
            }
            if (this.initposoffset.Error != null)
            {
                error = this.initposoffset.Error.ToString();
                return (false);
            }
            if (this.mandec.Error != null)
            {
                error = this.mandec.Error.ToString();
                return (false);
            }
            error = string.Empty;
            return (true);
        }

        /// <summary>
        /// Yields exactly one creator, built from a snapshot of the current items.
        /// </summary>
        public IEnumerable<ILadExSubCreate> GetCreates()
        {
            yield return new PlsVirtualAxisSetSubCreate(this);
            yield break;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is checked for null before it is invoked, so raising a change with no
        /// subscribers does nothing.
        /// </summary>
        protected void IvPorp(string name)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
    /// <summary>
    /// Snapshots an axis's items at construction into per-address lookups for comments, symbols,
    /// initial values and read-only values, plus a hex dictionary. Later edits to the axis or its
    /// items do not reach these collections.
    /// </summary>
    public class PlsVirtualAxisSetSubCreate : ILadExSubCreate, INotifyPropertyChanged
    {
        private PlsVirtualAxis parent;
        private string name;
        private bool iscreatesymbol;
        private string symbolprofix;
        private ILookup<string, string> valuecomments;
        private ILookup<string, string> valuesymbols;
        private ILookup<string, object> valueinitializes;
        private ILookup<string, object> valuereadonlys;
        private IDictionary<string, bool> valuehexs;

        public PlsVirtualAxisSetSubCreate(PlsVirtualAxis _parent)
        {
            parent = _parent;
            // The symbol prefix defaults to "Sub", and symbol creation starts off as false.
            symbolprofix = "Sub";
            // Comments and symbols both map an address to the item's display name. If two items
            // share an address, for example curFreq and maxFreq both set to D10004, the lookup
            // groups both names under that one key.
            valuecomments = parent.Items.ToLookup(_item => _item.Address, _item => _item.Name);
            valuesymbols = parent.Items.ToLookup(_item => _item.Address, _item => _item.Name);
            // Initial values come from each item's Data at the moment of construction, e.g. 100000
            // under the target frequency's address.
            valueinitializes = parent.Items.ToLookup(_item => _item.Address, _item => _item.GetInitialValue());
            valuereadonlys = parent.Items.ToLookup(_item => _item.Address, _item => _item.GetReadonlyValue());
            // Only items whose IsHex returns true are added, and PlsVirtualAxisItem always returns
            // false, so this dictionary is empty.
            valuehexs = parent.Items.Where(_item => _item.IsHex()).ToDictionary(_item => _item.Address, _item => true);
            // Copied once from the axis, so it is null if SubName was never set, and later renames
            // of the axis do not follow.
            this.name = _parent.SubName;
        }

        public PlsVirtualAxis Parent { get { return parent; } }
        public string Name { get { return name; } set { this._SetName(value); } }
        public bool IsCreateSymbol { get { return iscreatesymbol; } set { _SetIsCreateSymbol(value); } }
        public string SymbolProfix { get { return symbolprofix; } set { _SetSymbolProfix(value); } }
        public string DefaultName { get { return Resources.PlsVirtualAxis_0Id_Initialize; } }
        public string DirectoryPath { get { return Resources.PlsVirtualAxis_DirectoryPath; } }
        public string Description { get { return Resources.PlsVirtualAxis_Initialize_Description; } }
        public ILookup<string, string> ValueComments { get { return this.valuecomments; } }
        public ILookup<string, string> ValueSymbols { get { return this.valuesymbols; } }
        public ILookup<string, object> ValueInitializes { get { return this.valueinitializes; } }
        public ILookup<string, object> ValueReadonlys { get { return this.valuereadonlys; } }
        public IDictionary<string, bool> ValueHexs { get { return this.valuehexs; } }

        protected void _SetName(string value) { name = value; IvProp("Name"); }
        protected void _SetSymbolProfix(string value) { symbolprofix = value; IvProp("SymbolProfix"); }
        protected void _SetIsCreateSymbol(bool value) { iscreatesymbol = value; IvProp("IsCreateSymbol"); }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
    /// <summary>
    /// Wraps one ILadVal for editing with a starting number. The edit style is chosen from the
    /// value's base type: an M value becomes a Bool item with the texts False and True, and any
    /// other type becomes an Int item with an empty text list.
    /// </summary>
    public class PlsVirtualAxisItem : IPlsVirtualAxisItem
    {
        private PlsVirtualAxis parent;
        private ILadVal ladval;
        private Enum_PlsVirtualAxisItemEditStyle editstyle;
        private bool isd;
        private string name;
        private int data;
        private IList<string> textlist;

        public PlsVirtualAxisItem(PlsVirtualAxis _parent, ILadVal _ladval, int _data, string _name)
        {
            this.parent = _parent;
            this.ladval = _ladval;
            this.name = _name;
            this.data = _data;
            this.textlist = new string[] { };
            if (this.ladval.Store.Bas.E == Enum_IValBaseType.M)
            {
                this.editstyle = Enum_PlsVirtualAxisItemEditStyle.Bool;
                this.textlist = new string[] { "False", "True" };
                this.isd = false;
            }
            else
            {
                this.editstyle = Enum_PlsVirtualAxisItemEditStyle.Int;
                this.isd = true;
            }
        }

        public PlsVirtualAxis Parent { get { return parent; } }
        public ILadVal Ladval { get { return ladval; } }
        public Enum_PlsVirtualAxisItemEditStyle EditStyle { get { return editstyle; } }
        public bool IsD { get { return isd; } }
        public string Name { get { return name; } }
        /// <summary>
        /// Rebuilt on each read from the value's Store index, with the prefix taken from isd, e.g.
        /// index 10002 on a non-M value gives "D10002".
        /// </summary>
        public string Address { get { return isd ? string.Format("D{0}", ladval.Store.Idx) : string.Format("M{0}", ladval.Store.Idx); } }
        public int Data { get { return data; } set { _SetData(value); } }
        public IList<string> TextList { get { return this.textlist; } }
        /// <summary>
        /// Uses Data as an index into TextList, so it yields a text only for a Bool item with Data
        /// 0 (False) or 1 (True). An Int item's list is empty and has no entry for any index.
        /// </summary>
        public string Text { get { return this.TextList[this.data]; } }
        public int Maxinum { get { return int.MaxValue; } }
        public int Mininum { get { return 0; } } 
        /// <summary>
        /// Int items return Data as a boxed int, and Bool items return whether Data is positive,
        /// e.g. 1 gives true and 0 gives false.
        /// </summary>
        public object GetInitialValue()
        {
            if (this.editstyle == Enum_PlsVirtualAxisItemEditStyle.Int)
                return this.data;
            else
                return this.data > 0;
        }
        /// <summary>
        /// Every item returns null for read-only and false for hex, which is why the creator's
        /// read-only lookup holds only nulls and its hex dictionary stays empty.
        /// </summary>
        public object GetReadonlyValue() { return null; }
        public bool IsHex() { return false; }

        /// <summary>
        /// Clamps the value to the range 0 to int.MaxValue, so -5 is stored as 0, and the upper
        /// bound never changes an int. It then raises changes for Data, Float and Text.
        /// </summary>
        protected void _SetData(int value)
        {
            value = Math.Max(value, this.Mininum);
            value = Math.Min(value, this.Maxinum);
            data = value; IvProp("Data"); IvProp("Float"); IvProp("Text");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal void IvProp(string name)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
