/*
 * Models one numbered plane system of a Project: two PlaneAxis objects, an enable flag, a unit, an
 * overflow mode and an HMI address, with each setter raising PropertyChanged. Setting Unit also
 * makes both axes retype their lim, clm and itv values, so the axes must exist before Unit is
 * first set. Settings round-trip through a PolylineSystemHeader with two linked axis headers, and
 * through an ICommProjectData stream framed by a marker. They can also be copied from another
 * IPlaneSystem, which Clone uses. Assert checks the HMI address and then each axis.
 */
using Draverio.Common;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Files;
using Draverio.Common.Langs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Planes;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Values;
using Draverio.Core.STs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Planes
{
    public class PlaneSystem : IPlaneSystem
    {
        /// <summary>
        /// Shorthand for an In type named A that can be read but not written, with no full name or
        /// description.
        /// </summary>
        public static ILadValType CreateValType(Enum_IValDataType edata, params string[] instances)
        {
            return CreateValType(Enum_ILadValType.In, edata, instances, "A", null, null, true, false);
        }

        public static ILadValType CreateValType(Enum_ILadValType e, Enum_IValDataType edata, string[] instances, string name, LangText fullname, LangText description, bool canread, bool canwrite)
        {
            // InvalidateInstances is called only after the initializer has set every property,
            // including the instance inputs.
            LadValType lvt = new LadValType(e, "A")
            {
                Dat = ValDataType.Get(edata),
                Name = name,
                FullName = fullname,
                Description = description,
                CanRead = canread,
                CanWrite = canwrite,
                InstanceInputs = { instances },
            };
            lvt.InvalidateInstances();
            return lvt;
        }

        public static ILadVal CreateVal(ILadValType valtype)
        {
            // Because of the cast, valtype must be a LadValType, as CreateValType returns. Any
            // other ILadValType throws InvalidCastException.
            return new LadVal(null, -1) { Type = (LadValType)valtype };
        }

        /// <summary>
        /// The first constructor call creates this, and every plane system's Hmi value then shares
        /// it.
        /// </summary>
        public static ILadValType ValType_Hmi;

        private Project parent;
        private int id;
        private int plsid;
        private bool isenabled;
        private IPlaneUnit unit;
        private IPlaneOverflow overflow;
        private PlaneAxis x, y;
        private bool ishmi;
        private ILadVal hmi;
        

        public PlaneSystem(Project _parent, int _id)
        {
            if (ValType_Hmi == null) { ValType_Hmi = CreateValType(Enum_IValDataType.UWORD, "D0"); }
            id = _id;
            plsid = -1;
            hmi = CreateVal(ValType_Hmi);
            // The axes are built before Unit is set, because the Unit setter calls IvUnit on both
            // axes and would throw on a null one.
            x = new PlaneAxis(this);
            y = new PlaneAxis(this);
            Parent = _parent;
            Unit = UnitList.FirstOrDefault();
            Overflow = OverflowList.FirstOrDefault();
            // Each system takes a consecutive pair of pulse outputs, with direction outputs 12
            // indices higher. For id 1, X gets indices 0 and 12 and Y gets 1 and 13. For id 2 the
            // indices are 2, 14, 3 and 15. SXY turns each index into the text after Y.
            x.Pls.Text = string.Format("Y{0}", QConverters.SXY.ToSource(id * 2 - 2));
            x.Dir.Text = string.Format("Y{0}", QConverters.SXY.ToSource(id * 2 + 10));
            y.Pls.Text = string.Format("Y{0}", QConverters.SXY.ToSource(id * 2 - 1));
            y.Dir.Text = string.Format("Y{0}", QConverters.SXY.ToSource(id * 2 + 11));
            hmi.Text = "D0";
        }

        /// <summary>
        /// With the axes nulled, the Unit setter and Save, Load and Assert can no longer be used on
        /// this system.
        /// </summary>
        public void Dispose()
        {
            x?.Dispose();
            y?.Dispose();
            Parent = null;
            hmi = null;
            x = null;
            y = null;
        }

        public override string ToString()
        {
            return string.Format(Draverio.Common.Properties.Resources.Format_PlaneSystem_0Id, id);
        }

        public Project Parent { get { return parent; } set { _SetParent(value); } }
        IProject IPlaneSystem.Parent { get { return Parent; } }
        public int ID { get { return id; } set { _SetID(value); } }
        public int PlsId { get { return plsid; } set { _SetPlsId(value); } }
        public bool IsEnabled { get { return isenabled; } set { _SetIsEnabled(value); } }
        public IList<IPlaneUnit> UnitList { get { return PlaneUnit.List; } }
        public IList<IPlaneOverflow> OverflowList { get { return PlaneOverflow.List; } }
        public IPlaneUnit Unit { get { return unit; } set { _SetUnit(value); } }
        public IPlaneOverflow Overflow { get { return overflow; } set { _SetOverflow(value); } }
        public PlaneAxis X { get { return x; } }
        IPlaneAxis IPlaneSystem.X { get { return X; } }
        public PlaneAxis Y { get { return y; } }
        IPlaneAxis IPlaneSystem.Y { get { return Y; } }
        public bool IsHmi { get { return ishmi; } set { _SetIsHmi(value); } }
        public ILadVal Hmi { get { return hmi; } }

        protected void _SetParent(Project value) { parent = value; IvProp("Parent"); }
        protected void _SetID(int value) { id = value; IvProp("ID"); }
        protected void _SetPlsId(int value) { plsid = value; IvProp("PlsId"); }
        protected void _SetIsEnabled(bool value) { isenabled = value; IvProp("IsEnabled"); }
        /// <summary>
        /// Both axes are retyped after the change event, so PropertyChanged handlers for Unit still
        /// see the old axis types.
        /// </summary>
        protected void _SetUnit(IPlaneUnit value)
        { unit = value; IvProp("Unit"); x.IvUnit(); y.IvUnit(); }
        protected void _SetOverflow(IPlaneOverflow value) { overflow = value; IvProp("Overflow"); }
        protected void _SetIsHmi(bool value) { ishmi = value; IvProp("IsHmi"); }

        public void Save(XElement xe)
        {
        }

        public void Load(XElement xe)
        {
        }

        public void Save(BinaryWriter bw)
        {
        }

        public void Load(BinaryReader br)
        {
        }

        public void Save(PolylineSystemHeader header)
        {
            // id and the unit and overflow codes are cut to a byte, keeping only the low 8 bits,
            // so an id of 257 is stored as 1.
            header.bID = (byte)id;
            header.bIsEnable = (byte)(isenabled ? 1 : 0);
            header.bUnit = (byte)unit.E;
            header.bOverflow = (byte)overflow.E;
            header.bIsHMIEnabled = (byte)(ishmi ? 1 : 0);
            FileFormat.AllocHeaderString(header, 0, hmi.Text);
            // Allocates a new header for each axis and stores its location in lpAxisX or lpAxisY,
            // which is how Load finds the headers again.
            LocatedFileHeader xhead = FileFormat.AllocHeader(FileHeaderTypes.Axis, -1);
            LocatedFileHeader yhead = FileFormat.AllocHeader(FileHeaderTypes.Axis, -1);
            PolylineAxisHeader xPHheader = (PolylineAxisHeader)xhead.Header;
            PolylineAxisHeader yPHheader = (PolylineAxisHeader)yhead.Header;
            header.lpAxisX = xhead.LPHeader;
            header.lpAxisY = yhead.LPHeader;
            x.Save(xPHheader);
            y.Save(yPHheader);
        }

        public void Load(PolylineSystemHeader header)
        {
            id = header.bID;
            isenabled = header.bIsEnable == 1;
            // Indexes UnitList by the stored byte. This matches the written E only when the enum
            // values run 0, 1, 2 in order, since the list follows Enum.GetValues. An out-of-range
            // byte throws ArgumentOutOfRangeException. Overflow is assigned to the field directly,
            // so it raises no PropertyChanged.
            Unit = UnitList[header.bUnit];
            overflow = OverflowList[header.bOverflow];
            ishmi = header.bIsHMIEnabled == 1;
            hmi.Text = FileFormat.GetString(header.spHMIAddress);
            PolylineAxisHeader xPHheader = (PolylineAxisHeader)FileFormat.GetHeader(header.lpAxisX, FileHeaderTypes.Axis);
            PolylineAxisHeader yPHheader = (PolylineAxisHeader)FileFormat.GetHeader(header.lpAxisY, FileHeaderTypes.Axis);
            x.Load(xPHheader);
            y.Load(yPHheader);
        }

        public void Save(Draverio.Common.Comm.Datas.ICommProjectData data)
        {
            // Layout: the 0xdf marker as a short, plsid, id as a byte, the enabled flag, the unit
            // byte, X's six values, Y's six values, the overflow byte, a zero short, the HMI flag
            // and the HMI value. Load reads the same sequence.
            data.WriteShort(0xdf);
            data.WriteInt(plsid);
            data.WriteByte((byte)id);
            data.WriteBool(isenabled);
            data.WriteByte((byte)unit.E);
            x.Save(data);
            y.Save(data);
            data.WriteByte((byte)overflow.E);
            data.WriteShort(0);
            data.WriteBool(ishmi);
            data.WriteValue(hmi);
        }

        public void Load(Draverio.Common.Comm.Datas.ICommProjectData data)
        {
            // If the marker is anything other than 0xdf, this system stays unchanged and the rest
            // of its data is left unread.
            if (data.ReadUShort() == 0xdf)
            {
                // The stored plsid is read past without being applied, so PlsId keeps its current
                // value.
                data.ReadInt();
                ID = data.ReadByte();
                IsEnabled = data.ReadBool();
                byte bunit = data.ReadByte();
                // Matches by enum value rather than list index. An unknown byte gives a null Unit,
                // which makes IvUnit choose the pulse types.
                Unit = UnitList.FirstOrDefault(_unit => (byte)_unit.E == bunit);
                x.Load(data);
                y.Load(data);
                byte boverflow = data.ReadByte();
                Overflow = OverflowList.FirstOrDefault(_overflow => (byte)_overflow.E == boverflow);
                data.ReadShort();
                IsHmi = data.ReadBool();
                data.ReadValue(Hmi);
            }
        }

        /// <summary>
        /// Load overwrites the constructor's id-based addresses, so the copy carries this system's
        /// texts and flags under the same parent.
        /// </summary>
        public IPlaneSystem Clone()
        {
            PlaneSystem _sys = new PlaneSystem(parent, id);
            _sys.Load(this);
            return (_sys);
        }

        /// <summary>
        /// 使用另一个定位器来设置本定位器。
        /// </summary>
        /// <param name="_that">另一个定位器。</param>
        public void Load(IPlaneSystem _that)
        {
            IsEnabled = _that.IsEnabled;
            // Unit is set before the axes load, so their limit types already follow the copied
            // unit when the texts arrive.
            Unit = _that.Unit;
            Overflow = _that.Overflow;
            ID = _that.ID;
            PlsId = _that.PlsId;
            IsHmi = _that.IsHmi;
            Hmi.Text = _that.Hmi.Text;
            x.Load(_that.X);
            y.Load(_that.Y);
        }

        public bool Assert(out string text)
        {
            if (hmi.Error != null) { text = hmi.Error.ToString(); return (false); }
            if (!x.Assert(out text)) { return (false); }
            if (!y.Assert(out text)) { return (false); }
            text = null;
            return (true);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(name)); } }
    }
}
