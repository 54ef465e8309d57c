/*
 * Holds one Modbus request row: an operation code, a trigger mode, a comment, and five operands
 * kept as parameters of a hidden ladder unit. Those operands are slave port, slave register
 * address, slave register count, master register address and trigger bit, and their text, error
 * and store come from that unit. Changing the code, or whether the trigger mode may be chosen,
 * disposes the hidden unit and builds a new one of the code's unit type, carrying the five texts
 * across and rewiring the trigger bit's change handler. The trigger bit is rechecked whenever its
 * error or the mode changes, and a re-entry flag stops that recheck from recursing into itself.
 * The same state is written to and read from a binary stream, versioned file headers, and a
 * communication project layout that is classic or extended depending on CPU settings. The row also
 * serves a seven-column data grid, copying cells and extending sequences by the step between two
 * rows.
 */
using Draverio.Common;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Files;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI.DataGrids;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadUnits;
using Draverio.Core.Programs.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Modbuses
{
    /// <summary>
    /// Modbus项
    /// </summary>
    public class ModbusItem : IModbusItem, IDisposable, INotifyPropertyChanged, IMDataGridExpanableItem
    {
        /// <summary>
        /// 从See枚举类型到字符类型、字符单位、字节单位转换
        /// </summary>
        /// <param name="bas"></param>
        /// <returns></returns>
        public static Byte GetHandleCode(IValBaseType bas)
        {
            // Maps each of eighteen base types to a one-byte code for the communication layout,
            // and GetBaseType below is its exact inverse. A null type, or any type not listed,
            // falls through to 0, the same code as K, so it reads back as K.
            switch (bas?.E)
            {
                case Enum_IValBaseType.K: return 0;
                case Enum_IValBaseType.EX: return 1;
                case Enum_IValBaseType.EY: return 3;
                case Enum_IValBaseType.M: return 2;
                case Enum_IValBaseType.X: return 4;
                case Enum_IValBaseType.Y: return 5;
                case Enum_IValBaseType.C: return 9;
                case Enum_IValBaseType.CV: return 16;
                case Enum_IValBaseType.T: return 8;
                case Enum_IValBaseType.D: return 6;
                case Enum_IValBaseType.Z: return 7;
                case Enum_IValBaseType.SM: return 17;
                case Enum_IValBaseType.SD: return 18;
                case Enum_IValBaseType.V: return 50;
                case Enum_IValBaseType.E: return 20;        // 浮点格式
                case Enum_IValBaseType.EW: return 21;       // 二进制浮点格式
                case Enum_IValBaseType.BCD: return 51;      // 二进制整数格式
                case Enum_IValBaseType.ASCII: return 52;    // ASCII整数格式（目前用于字符串读）
            }
            return 0;
        }

        /// <summary>
        /// 从字符类型、字符单位、字节单位到See枚举转换
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static Enum_IValBaseType GetBaseType(Byte code)
        {
            // Inverse of GetHandleCode over the same eighteen codes; an unlisted code yields the
            // enum's default value instead of failing.
            switch (code)
            {
                case 0: return Enum_IValBaseType.K;
                case 1: return Enum_IValBaseType.EX;
                case 3: return Enum_IValBaseType.EY;
                case 2: return Enum_IValBaseType.M;
                case 4: return Enum_IValBaseType.X;
                case 5: return Enum_IValBaseType.Y;
                case 9: return Enum_IValBaseType.C;
                case 16: return Enum_IValBaseType.CV;
                case 8: return Enum_IValBaseType.T;
                case 6: return Enum_IValBaseType.D;
                case 7: return Enum_IValBaseType.Z;
                case 17: return Enum_IValBaseType.SM;
                case 18: return Enum_IValBaseType.SD;
                case 50: return Enum_IValBaseType.V;
                case 20: return Enum_IValBaseType.E;
                case 21: return Enum_IValBaseType.EW;
                case 51: return Enum_IValBaseType.BCD;
                case 52: return Enum_IValBaseType.ASCII;
            }
            return default(Enum_IValBaseType);
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_parent"></param>
        public ModbusItem(Modbus _parent)
        {
            Parent = _parent;
            id = 0;
            // This first unit, of type MCB_SMSLAVE1, only ensures that every operand field and the
            // trigger bit exist. The HandleCode assignment further down disposes it and rebuilds
            // the unit from the chosen code's type, using parameters 0 to 4.
            virtualunit = new LadU((LadNet)Parent?.Virtual, LadUnitType.Get(Enum_ILadUnitType.MCB_SMSLAVE1));
            slaveport = (LadVal)virtualunit[1];
            slaveaddress = (LadVal)virtualunit[2];
            slavecount = (LadVal)virtualunit[3];
            masteaddress = (LadVal)virtualunit[4];
            triggerbit = (LadVal)virtualunit[6];
            // Runs while the trigger mode is still null and before the handler is attached. In
            // classic mode it clears any trigger-bit error; otherwise it leaves the bit alone.
            RecheckTriggerBit();
            triggerbit.PropertyChanged += Triggerbit_PropertyChanged;
            // _SetMode ends in RecheckTriggerBit, and _SetHandleCode unhooks triggerbit without a
            // null check. Both need the first unit built above, which is why it comes before
            // either setter.
            TriggerMode = (ModbusTriggerMode)TriggerModeList.FirstOrDefault();
            comment = string.Empty;
            if (virtualunit.Type.E == Enum_ILadUnitType.MCB_SMSLAVE2 || virtualunit.Type.E == Enum_ILadUnitType.MCB_SMSLAVE3)
            {
                slavecount = (LadVal)virtualunit[2];
                masteaddress = (LadVal)virtualunit[3];
            }
            // Takes the first listed code, which triggers the unit rebuild; whatever texts the
            // first unit holds are copied into the new one.
            HandleCode = (ModbusCode)HandleCodeList.FirstOrDefault();
            // The field is written directly, not through IsTriggerModEnable, so the setter's mode
            // reset and unit rebuild do not run during construction.
            if (App.MC.Pro.Device.Cpu.Tranditional && !App.MC.Pro.Device.Cpu.OnlineDownloadInTranditional)
            {
                istriggermodenable = false;
                return;
            }
            istriggermodenable = true;
        }

        /// <summary>
        /// IDispose
        /// </summary>
        public void Dispose()
        {
            // Parent goes through its setter, so listeners see one last Parent change. The handler
            // is removed before the trigger bit is disposed, and the operands are disposed before
            // the unit that owns them.
            Parent = null;
            if (triggerbit != null) triggerbit.PropertyChanged -= Triggerbit_PropertyChanged;
            slaveport?.Dispose();
            slaveaddress?.Dispose();
            slavecount?.Dispose();
            masteaddress?.Dispose();
            triggerbit?.Dispose();
            virtualunit?.Dispose();
            virtualunit = null;
            slaveport = null;
            slaveaddress = null;
            slavecount = null;
            masteaddress = null;
            handlecode = null;
            triggerbit = null;
            triggermode = null;
            comment = string.Empty;
        }

        /// <summary>
        /// 所属Modbus对象
        /// </summary>
        public Modbus Parent
        {
            get { return parent; }
            set { _SetParent(value); }
        }
        private Modbus parent;

        /// <summary>
        /// 项ID
        /// </summary>
        public Int32 ID
        {
            get { return id; }
            set { _SetID(value); }
        }
        /// <summary>
        /// Modbus对象接口形式
        /// </summary>
        IModbus IModbusItem.Parent { get { return Parent; } }
        private int id;

        /// <summary>
        /// 虚拟梯形图单元
        /// </summary>
        public ILadUnit Virtual { get { return virtualunit; } }
        private LadUnit virtualunit;

        /// <summary>
        /// 操作代码
        /// </summary>
        public ModbusCode HandleCode
        {
            get { return handlecode; }
            set { _SetHandleCode(value); }
        }
        IModbusCode IModbusItem.HandleCode
        {
            get { return HandleCode; }
            set { HandleCode = (ModbusCode)value; }
        }
        /// <summary>
        /// 代码列表
        /// </summary>
        public IList<IModbusCode> HandleCodeList { get { return ModbusCode.List; } }
        private ModbusCode handlecode;

        /// <summary>
        /// 从站端口
        /// </summary>
        public ILadVal SlavePort { get { return slaveport; } }
        private LadVal slaveport;

        /// <summary>
        /// 从站寄存器地址
        /// </summary>
        public ILadVal SlaveAddress { get { return slaveaddress; } }
        private LadVal slaveaddress;

        /// <summary>
        /// 从站寄存器个数
        /// </summary>
        public ILadVal SlaveCount { get { return slavecount; } }
        private LadVal slavecount;

        /// <summary>
        /// 主站寄存器地址
        /// </summary>
        public ILadVal MasteAddress { get { return masteaddress; } }
        private LadVal masteaddress;

        /// <summary>
        /// 注解
        /// </summary>
        public String Comment
        {
            get { return comment; }
            set { _SetComment(value); }
        }
        private String comment;

        /// <summary>
        /// 触发模式
        /// </summary>
        public ModbusTriggerMode TriggerMode
        {
            get { return triggermode; }
            set { _SetMode(value); }
        }
        IModbusTriggerMode IModbusItem.TriggerMode
        {
            get { return TriggerMode; }
            set { TriggerMode = (ModbusTriggerMode)value; }
        }
        /// <summary>
        /// 模式列表
        /// </summary>
        public IList<IModbusTriggerMode> TriggerModeList { get { return ModbusTriggerMode.List; } }
        private ModbusTriggerMode triggermode;

        /// <summary>
        /// 触发位
        /// </summary>
        public ILadVal TriggerBit { get { return triggerbit; } }
        private LadVal triggerbit;

        /// <summary>
        /// 触发位间接选项是否可用
        /// </summary>
        public Boolean IsTriggerbitEnable { get { return istriggerbitenable; } set { istriggerbitenable = value; } }
        private Boolean istriggerbitenable;

        /// <summary>
        /// 触发模式间接选项是否可用
        /// </summary>
        public Boolean IsTriggerModEnable { get { return istriggermodenable; } set { _SetIsTriggerModEnable(value); } }
        private Boolean istriggermodenable;

        /// <summary>
        /// 设置ID
        /// </summary>
        /// <param name="value"></param>
        protected void _SetID(Int32 value)
        {
            id = value;
            // The hidden unit's Y follows the ID; both rebuild paths also copy id into the new
            // unit's Y.
            if (virtualunit != null) virtualunit.Y = id;
            IvProp("ID");
        }

        /// <summary>
        /// 设置父对象
        /// </summary>
        /// <param name="value"></param>
        protected void _SetParent(Modbus value)
        {
            parent = value;
            IvProp("Parent");
        }

        /// <summary>
        /// 设置模式
        /// </summary>
        /// <param name="value"></param>
        protected void _SetMode(ModbusTriggerMode value)
        {
            // A traditional CPU without online download allows only the first listed mode, so any
            // requested value is replaced by it. A null value is treated the same way.
            if ((App.MC.Pro.Device.Cpu.Tranditional && !App.MC.Pro.Device.Cpu.OnlineDownloadInTranditional) || value == null)
                triggermode = (ModbusTriggerMode)TriggerModeList.FirstOrDefault();
            else triggermode = value;
            IvProp("TriggerMode");
            // Loop mode does not use the trigger bit, so its editing is turned off.
            if (triggermode.E == Enum_ModbusTriggerMode.Loop)
                IsTriggerbitEnable = false;
            else IsTriggerbitEnable = true;
            IvProp("IsTriggerbitEnable");
            // Rechecked after every mode change, because outside classic mode the handling of the
            // trigger bit's error depends on Loop and Single.
            RecheckTriggerBit();
        }

        /// <summary>
        /// 设置TriggerMode是否可用
        /// </summary>
        /// <param name="value"></param>
        protected void _SetIsTriggerModEnable(Boolean value)
        {
            // The flag is stored and announced before the rebuild. When it is false, the mode
            // falls back to the first listed one through the TriggerMode setter, which also
            // rechecks the trigger bit on the old unit.
            istriggermodenable = value;
            IvProp("IsTriggerModEnable");
            if (!value) TriggerMode = (ModbusTriggerMode)TriggerModeList.FirstOrDefault();

            // The rebuild matches the one in _SetHandleCode: unhook, keep the five texts, dispose,
            // create a unit of the current code's type, restore id and texts, recheck, rehook.
            // HandleCode must already be set, and no HandleCode change is raised here.
            triggerbit.PropertyChanged -= Triggerbit_PropertyChanged;
            var slaveportinit = slaveport?.Text ?? string.Empty;
            var slaveaddressinit = slaveaddress?.Text ?? string.Empty;
            var slavecountinit = slavecount?.Text ?? string.Empty;
            var masteaddressinit = masteaddress?.Text ?? string.Empty;
            var triggerbitinit = triggerbit?.Text ?? string.Empty;
            virtualunit?.Dispose();
            virtualunit = new LadU((LadNet)Parent?.Virtual, LadUnitType.Get(HandleCode.VirtualUnitType));
            slaveport = (LadVal)virtualunit[0];
            slaveaddress = (LadVal)virtualunit[1];
            slavecount = (LadVal)virtualunit[2];
            masteaddress = (LadVal)virtualunit[3];
            triggerbit = (LadVal)virtualunit[4];
            virtualunit.Y = id;
            slaveport.Text = slaveportinit;
            slaveaddress.Text = slaveaddressinit;
            slavecount.Text = slavecountinit;
            masteaddress.Text = masteaddressinit;
            triggerbit.Text = triggerbitinit;
            RecheckTriggerBit();

            triggerbit.PropertyChanged += Triggerbit_PropertyChanged;
            IvProp("Virtual");
            IvProp("SlavePort");
            IvProp("SlaveAddress");
            IvProp("SlaveCount");
            IvProp("MasteAddress");
            IvProp("TriggerBit");
        }

        /// <summary>
        /// 设置代码
        /// </summary>
        /// <param name="value"></param>
        protected void _SetHandleCode(ModbusCode value)
        {
            // The five texts are captured before the old unit is disposed, since the fields will
            // afterwards point at the new unit's parameters. Writing them back keeps the entered
            // operands across a code change. A null code builds a unit of the NULL type.
            var slaveportinit = slaveport?.Text ?? string.Empty;
            var slaveaddressinit = slaveaddress?.Text ?? string.Empty;
            var slavecountinit = slavecount?.Text ?? string.Empty;
            var masteaddressinit = masteaddress?.Text ?? string.Empty;
            var triggerbitinit = triggerbit?.Text ?? string.Empty;
            // Unhooked before disposal so the old trigger bit no longer calls back into this item;
            // triggerbit must be non-null when this runs.
            triggerbit.PropertyChanged -= Triggerbit_PropertyChanged;
            handlecode = value;
            virtualunit?.Dispose();
            virtualunit = new LadU((LadNet)Parent?.Virtual, LadUnitType.Get(value?.VirtualUnitType ?? Enum_ILadUnitType.NULL));
            // In the rebuilt unit the operands are parameters 0 to 4: port, slave address, slave
            // count, master address, trigger bit. The grid columns, the save and load methods, and
            // the other rebuild all work on these five fields.
            slaveport = (LadVal)virtualunit[0];
            slaveaddress = (LadVal)virtualunit[1];
            slavecount = (LadVal)virtualunit[2];
            masteaddress = (LadVal)virtualunit[3];
            triggerbit = (LadVal)virtualunit[4];
            virtualunit.Y = id;
            slaveport.Text = slaveportinit;
            slaveaddress.Text = slaveaddressinit;
            slavecount.Text = slavecountinit;
            masteaddress.Text = masteaddressinit;
            triggerbit.Text = triggerbitinit;
            // The recheck runs before the handler is reattached, so an error set while restoring
            // the trigger bit's text is handled here, not through the handler.
            RecheckTriggerBit();
            triggerbit.PropertyChanged += Triggerbit_PropertyChanged;
            // Every bound property is announced, because each now refers to a new object.
            IvProp("HandleCode");
            IvProp("Virtual");
            IvProp("SlavePort");
            IvProp("SlaveAddress");
            IvProp("SlaveCount");
            IvProp("MasteAddress");
            IvProp("TriggerBit");
        }

        /// <summary>
        /// 设置注解
        /// </summary>
        /// <param name="value"></param>
        protected void _SetComment(String value)
        {
            comment = value;
            IvProp("Comment");
        }

        /// <summary>
        /// Xml存储
        /// </summary>
        /// <param name="xe"></param>
        public void Save(XElement xe) { }

        /// <summary>
        /// Xml加载
        /// </summary>
        /// <param name="xe"></param>
        public void Load(XElement xe) { }

        /// <summary>
        /// 二进制存储
        /// </summary>
        /// <param name="bw"></param>
        public void Save(BinaryWriter bw)
        {
            // Order is code index, mode index, then port, count, slave address, master address,
            // trigger bit and comment. Load(BinaryReader) reads exactly this order, so the two
            // must change together. A null code is written as index 0.
            bw.Write((byte)(handlecode?.SavedIndex ?? 0));
            bw.Write((byte)triggermode.SavedIndex);
            bw.WriteSizedString(slaveport.Text);
            bw.WriteSizedString(slavecount.Text);
            bw.WriteSizedString(slaveaddress.Text);
            bw.WriteSizedString(masteaddress.Text);
            bw.WriteSizedString(triggerbit.Text);
            bw.WriteSizedString(comment);
        }

        /// <summary>
        /// 二进制加载
        /// </summary>
        /// <param name="br"></param>
        public void Load(BinaryReader br)
        {
            // HandleCode is set first because it rebuilds the hidden unit; the texts that follow
            // go through the properties and land in the new unit. An unknown index gives a null
            // code and a NULL-type unit.
            var handlecodeindex = br.ReadByte();
            HandleCode = (ModbusCode)HandleCodeList.FirstOrDefault(_code => _code.SavedIndex == handlecodeindex);
            var modeindex = br.ReadByte();
            // An unknown mode index yields null, which _SetMode turns into the first listed mode.
            TriggerMode = (ModbusTriggerMode)TriggerModeList.FirstOrDefault(_mode => _mode.SavedIndex == modeindex);
            SlavePort.Text = br.ReadSizedString();
            SlaveCount.Text = br.ReadSizedString();
            SlaveAddress.Text = br.ReadSizedString();
            MasteAddress.Text = br.ReadSizedString();
            TriggerBit.Text = br.ReadSizedString();
            Comment = br.ReadSizedString();
        }

        /// <summary>
        /// 自定义MC文件存储Header
        /// </summary>
        /// <param name="header"></param>
        public void Save(ModbusItemHeader header)
        {
            // Every header carries the port and count as numbers and the two register addresses as
            // string slots 0 and 1. A 2.3.24-kind header adds the comment in slot 2. A 3.12.0-kind
            // header adds the mode, plus the port, count and trigger bit as text in slots 3 to 5,
            // so operands that are not plain numbers are also kept.
            header.bHandleCode = (Byte)(handlecode?.SavedIndex ?? 0);
            // The port's integer is narrowed to Int16; a null port or count is stored as 0.
            header.wSlaveID = (Int16)(slaveport?.GetInt() ?? 0);
            header.dwSlaveCount = slavecount?.GetInt() ?? 0;

            FileFormat.AllocHeaderString(header, 0, slaveaddress?.Text);
            FileFormat.AllocHeaderString(header, 1, masteaddress?.Text);
            if (header is ModbusItemHeader_Version_2_3_24 hd2_3_24)
            {
                FileFormat.AllocHeaderString(header, 2, Comment);
            }
            if (header is ModbusItemHeader_Version_3_12_0 hd3_12_0)
            {
                hd3_12_0.TriggerMode = (byte)triggermode.SavedIndex;
                FileFormat.AllocHeaderString(header, 3, slaveport?.Text);
                FileFormat.AllocHeaderString(header, 4, slavecount?.Text);
                FileFormat.AllocHeaderString(header, 5, triggerbit?.Text);
            }
        }

        /// <summary>
        /// 自定义MC文件加载Header
        /// </summary>
        /// <param name="header"></param>
        public void Load(ModbusItemHeader header)
        {
            // Port and count are filled from the numeric fields first. For a 3.12.0 header their
            // text slots then overwrite them, so the text wins when both are present.
            HandleCode = (ModbusCode)HandleCodeList.FirstOrDefault(_code => _code.SavedIndex == header.bHandleCode);
            SlavePort.Text = header.wSlaveID.ToString();
            SlaveCount.Text = header.dwSlaveCount.ToString();
            SlaveAddress.Text = FileFormat.GetString(header.spSlaveRegister);
            MasteAddress.Text = FileFormat.GetString(header.spMasteRegister);

            if (header is ModbusItemHeader_Version_2_3_24 hd2_3_24)
            {
                Comment = FileFormat.GetString(hd2_3_24.spComment);
            }
            if (header is ModbusItemHeader_Version_3_12_0 hd3_12_0)
            {
                TriggerMode = (ModbusTriggerMode)TriggerModeList.FirstOrDefault(_mode => _mode.SavedIndex == hd3_12_0.TriggerMode);
                SlavePort.Text = FileFormat.GetString(hd3_12_0.spSlaveID);
                SlaveCount.Text = FileFormat.GetString(hd3_12_0.spSlaveCount);
                TriggerBit.Text = FileFormat.GetString(hd3_12_0.spTriggerBit);
            }
        }

        /// <summary>
        /// CommProject存储
        /// </summary>
        /// <param name="data"></param>
        public void Save(ICommProjectData data)
        {
            // The classic layout applies to a traditional CPU without online download, or when
            // UseClassicModbus is set. It writes a byte port and a byte code, then shorts for
            // slave address, slave count, master base code and master index, all taken as constant
            // values, with no trigger bit and no flags.
            if ((App.MC.Pro.Device.Cpu.Tranditional && !App.MC.Pro.Device.Cpu.OnlineDownloadInTranditional) || App.MC.GS.UseClassicModbus)
            {
                data.WriteByte((Byte)slaveport.GetInt());
                data.WriteByte(handlecode?.HandleCode ?? 0);
                data.WriteShort((Int16)slaveaddress.GetInt());
                data.WriteShort((Int16)slavecount.GetInt());
                // The master register is sent as the base-type code from GetHandleCode plus its
                // index; with no store, both are 0.
                data.WriteShort(GetHandleCode(masteaddress.Store?.Bas));
                data.WriteShort((Int16)(masteaddress.Store?.Idx ?? 0));
            }
            else
            {
                // In the extended layout, port, slave address and slave count are each written as
                // their constant value, or as their register index when they refer to a register.
                // The flags byte at the end records which: 1 port, 4 slave address, 16 slave
                // count, 64 for the mode with saved index 1. A register slave address in that mode
                // gives 4 + 64 = 68.
                Byte flags = 0;
                data.WriteShort((Int16)(slaveport.IsConst ? slaveport.GetInt() : slaveport.Store.Idx));
                data.WriteByte(handlecode?.HandleCode ?? 0);
                data.WriteShort((Int16)(slaveaddress.IsConst ? slaveaddress.GetInt() : slaveaddress.Store.Idx));
                data.WriteShort((Int16)(slavecount.IsConst ? slavecount.GetInt() : slavecount.Store.Idx));
                data.WriteShort(GetHandleCode(masteaddress.Store?.Bas));
                data.WriteShort((Int16)(masteaddress.Store?.Idx ?? 0));
                // The trigger bit is sent as its index only; Load rebuilds it as an M address.
                data.WriteShort((Int16)(triggerbit.Store?.Idx ?? 0));
                if (!slaveport.IsConst) flags += 1;
                if (!slaveaddress.IsConst) flags += 4;
                if (!slavecount.IsConst) flags += 16;
                if (triggermode.SavedIndex == 1) flags += 64;
                data.WriteByte(flags);
            }
        }

        /// <summary>
        /// CommProject加载
        /// </summary>
        /// <param name="data"></param>
        public void Load(ICommProjectData data)
        {
            // The classic layout is read for a traditional CPU without online download, for a PLC
            // application version below 3.12.0, or when UseClassicModbus is set. Constants come
            // back as texts with a K prefix.
            if ((data.Device.Cpu.Tranditional && !data.Device.Cpu.OnlineDownloadInTranditional) || App.MC.UpRunner.PlcInfo.AppVersion.CompareTo(3,12,0) < 0 || App.MC.GS.UseClassicModbus)
            {
                SlavePort.Text = "K" + data.ReadByte();
                Byte _handlecode = data.ReadByte();
                HandleCode = (ModbusCode)HandleCodeList.FirstOrDefault(_item => _item.HandleCode == _handlecode);
                SlaveAddress.Text = "K" + data.ReadUShort();
                SlaveCount.Text = "K" + data.ReadUShort();
                // The base code is narrowed to a byte before GetBaseType. K and EX indexes go
                // through QConverters.SXY.ToSource, and other bases get the decimal index
                // appended, so base D with index 100 gives D100.
                var bas = GetBaseType((Byte)data.ReadUShort());
                var idx = data.ReadUShort();
                if (bas == Enum_IValBaseType.K || bas == Enum_IValBaseType.EX)
                    MasteAddress.Text = bas.ToString() + QConverters.SXY.ToSource(idx);
                else MasteAddress.Text = bas.ToString() + idx;
            }
            else
            {
                UInt16 slaveport = data.ReadUShort();
                Byte _Handlecode = data.ReadByte();
                UInt16 slaveaddr = data.ReadUShort();
                UInt16 slavecout = data.ReadUShort();
                var bas = GetBaseType((Byte)data.ReadUShort());
                int idx = data.ReadUShort();
                UInt16 triggerbitidx = data.ReadUShort();
                Byte option = data.ReadByte();

                // Flags are decoded from the highest bit down by comparing and subtracting. For
                // 68: 68 ≥ 64 picks the mode with saved index 1 and leaves 4; 4 < 16 makes the
                // count K; 4 ≥ 4 makes the slave address D and leaves 0; 0 is not 1, so the port
                // is K. Register operands always come back with a D prefix.
                if (option >= 64)
                {
                    TriggerMode = (ModbusTriggerMode)TriggerModeList.FirstOrDefault(_mode => _mode.SavedIndex == 1);
                    option -= 64;
                }
                else
                {
                    TriggerMode = (ModbusTriggerMode)TriggerModeList.FirstOrDefault();
                }

                if (option >= 16)
                {
                    SlaveCount.Text = "D" + slavecout;
                    option -= 16;
                }
                else
                {
                    SlaveCount.Text = "K" + slavecout;
                }

                if (option >= 4)
                {
                    SlaveAddress.Text = "D" + slaveaddr;
                    option -= 4;
                }
                else
                {
                    SlaveAddress.Text = "K" + slaveaddr;
                }

                if (option == 1)
                {
                    SlavePort.Text = "D" + slaveport;
                }
                else
                {
                    SlavePort.Text = "K" + slaveport;
                }

                // HandleCode is assigned after the texts in this branch; its rebuild copies all
                // five texts into the new unit, so none are lost.
                TriggerBit.Text = "M" + triggerbitidx;
                HandleCode = (ModbusCode)HandleCodeList.FirstOrDefault(_item => _item.HandleCode == _Handlecode);
                if (bas == Enum_IValBaseType.K || bas == Enum_IValBaseType.EX)
                    MasteAddress.Text = bas.ToString() + QConverters.SXY.ToSource(idx);
                else MasteAddress.Text = bas.ToString() + idx;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged under the given name; every setter and rebuild in this class
        /// reports through it.
        /// </summary>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// 获取before与after之间的差异
        /// </summary>
        /// <param name="column"></param>
        /// <param name="_from"></param>
        /// <param name="_item0"></param>
        /// <param name="_item1"></param>
        /// <param name="v00"></param>
        /// <param name="v01"></param>
        /// <param name="v10"></param>
        /// <param name="v11"></param>
        /// <param name="delta0"></param>
        /// <param name="delta1"></param>
        /// <returns></returns>
        private Boolean _GetDeltas(int column, IMDataGridExpanableItem _from, IMDataGridExpanableItem _item0, IMDataGridExpanableItem _item1,
            out ILadVal v00, out ILadVal v01, out ILadVal v10, out ILadVal v11,
            out IValStoreDelta delta0, out IValStoreDelta delta1)
        {
            // Compares two steps in one column, from _from to this item (delta0) and from _item0
            // to _item1 (delta1). It is true only when both exist and are equal. delta1 is filled
            // for any operand column even when the result is false, and MoveDelta and the multiply
            // overload of GetText rely on it alone.
            delta0 = delta1 = null;
            v00 = v01 = v10 = v11 = null;
            if (column == 1) return false;
            // All three items must be ModbusItem; otherwise every output stays null.
            if ((_from is ModbusItem) == false || (_item0 is ModbusItem) == false || (_item1 is ModbusItem) == false) return false;
            var item0 = (ModbusItem)_from;
            var item1 = (ModbusItem)_item0;
            var item2 = (ModbusItem)_item1;
            switch (column)
            {
                // Columns map to operands as 0 port, 2 slave address, 3 slave count, 4 master
                // address, 6 trigger bit. Column 5 falls to default and, like column 1, has no
                // delta.
                case 0: v00 = item0.slaveport; v01 = this.slaveport; v10 = item1.slaveport; v11 = item2.slaveport; break;
                case 2: v00 = item0.slaveaddress; v01 = this.slaveaddress; v10 = item1.slaveaddress; v11 = item2.slaveaddress; break;
                case 3: v00 = item0.slavecount; v01 = this.slavecount; v10 = item1.slavecount; v11 = item2.slavecount; break;
                case 4: v00 = item0.masteaddress; v01 = this.masteaddress; v10 = item1.masteaddress; v11 = item2.masteaddress; break;
                case 6: v00 = item0.triggerbit; v01 = this.triggerbit; v10 = item1.triggerbit; v11 = item2.triggerbit; break;
                default: return false;
            }
            if (v00?.Store != null && v01?.Store != null) delta0 = v00.Store.GetDelta(v01.Store);
            if (v10?.Store != null && v11?.Store != null) delta1 = v10.Store.GetDelta(v11.Store);
            if (delta0 == null) return false;
            if (delta1 == null) return false;
            return delta0.Equals(delta1);
        }
        /// <summary>
        /// True when this item continues the pattern set by _item0 and _item1, measured from _from.
        /// </summary>
        Boolean IMDataGridExpanableItem.SameDelta(int column, IMDataGridExpanableItem _from, IMDataGridExpanableItem _item0, IMDataGridExpanableItem _item1)
        {
            IValStoreDelta delta0, delta1;
            ILadVal v00, v01, v10, v11;
            return _GetDeltas(column, _from, _item0, _item1, out v00, out v01, out v10, out v11, out delta0, out delta1);
        }
        void IMDataGridExpanableItem.MoveDelta(int column, IMDataGridExpanableItem _from, IMDataGridExpanableItem _item0, IMDataGridExpanableItem _item1)
        {
            IValStoreDelta delta0, delta1;
            ILadVal v00, v01, v10, v11;
            _GetDeltas(column, _from, _item0, _item1, out v00, out v01, out v10, out v11, out delta0, out delta1);

            // Applies the _item0 to _item1 step to _from's operand and writes the result into this
            // item's operand. If _from's operand has no store, this item's text is cleared.
            if (v00 == null || v01 == null || delta1 == null) return;

            if (v00.Store == null)
            {
                v01.Text = string.Empty;
                return;
            }
            var ret0 = App.VS.GetStore(v00.Store, delta1);
            if (ret0 == null) return;

            // A constant float is written as float text, any other constant as an integer, and a
            // register as its address text.
            if (ret0.IsConst && ret0.Dat.E == Enum_IValDataType.FLOAT) v01.Text = ret0.GetFloat().ToString();
            else if (ret0.IsConst) v01.Text = ret0.GetInt().ToString();
            else v01.Text = ret0.Address;
        }
        void IMDataGridExpanableItem.Move(int column, IMDataGridExpanableItem _from)
        {
            // Copies one column from _from unchanged. Operand columns copy text, column 1 copies
            // the code, which rebuilds the unit but keeps this item's texts, and column 5 copies
            // the mode.
            if (_from is ModbusItem == false) return;
            var item = (ModbusItem)_from;
            switch (column)
            {
                case 0: this.slaveport.Text = item.slaveport.Text; break;
                case 1: HandleCode = item.HandleCode; break;
                case 2: this.slaveaddress.Text = item.slaveaddress.Text; break;
                case 3: this.slavecount.Text = item.slavecount.Text; break;
                case 4: this.masteaddress.Text = item.masteaddress.Text; break;
                case 5: TriggerMode = item.TriggerMode; break;
                case 6: this.triggerbit.Text = item.triggerbit.Text; break;
                default: break;
            }
        }
        Boolean IMDataGridExpanableItem.CanIncreace(int column)
        {
            // Code and mode are chosen from lists, so only the five operand columns can be
            // extended as a sequence.
            if (column == 1 || column == 5) return false;
            return true;
        }
        String IMDataGridExpanableItem.GetText(int column)
        {
            switch (column)
            {
                case 0: return this.slaveport.Text;
                // Columns 1 and 5 show the ToString of the code and mode objects, not operand
                // text.
                case 1: return this.HandleCode.ToString();
                case 2: return this.slaveaddress.Text;
                case 3: return this.slavecount.Text;
                case 4: return this.masteaddress.Text;
                case 5: return this.triggermode.ToString();
                case 6: return this.triggerbit.Text;
                default: return string.Empty;
            }
        }
        string IMDataGridExpanableItem.GetText(int column, IMDataGridExpanableItem _from, IMDataGridExpanableItem _item0, IMDataGridExpanableItem _item1, int multiply)
        {
            IValStoreDelta delta0, delta1;
            ILadVal v00, v01, v10, v11;
            // Works like MoveDelta but returns the text instead of writing it, passing multiply to
            // App.VS.GetStore with _from's store and delta1. The result is empty when _from's
            // operand has no store or there is no _item0 to _item1 step.
            _GetDeltas(column, _from, _item0, _item1, out v00, out v01, out v10, out v11, out delta0, out delta1);
            if (v00?.Store == null || delta1 == null) return string.Empty;

            var ret0 = App.VS.GetStore(v00.Store, delta1, multiply);
            if (ret0 == null) return string.Empty;

            if (ret0.IsConst && ret0.Dat.E == Enum_IValDataType.FLOAT) return ret0.GetFloat().ToString();
            else if (ret0.IsConst) return ret0.GetInt().ToString();
            else return ret0.Address;
        }

        /// <summary>
        /// 重新校验triggerbit
        /// </summary>
        public void RecheckTriggerBit()
        {
            // Writing triggerbit.Error or triggerbit.Text below can raise an Error change, which
            // Triggerbit_PropertyChanged turns into another call here. This flag makes that nested
            // call return at once.
            if (doing_RecheckTriggerBit) return;
            doing_RecheckTriggerBit = true;
            try
            {
                var err = triggerbit.Error;
                // With UseClassicModbus, any trigger-bit error is cleared, whatever its kind.
                if (App.MC.GS.UseClassicModbus == true)
                {
                    if (err != null)
                    {
                        switch (err.E)
                        {
                            default:
                                triggerbit.Error = null;
                                break;
                        }
                    }
                }
                else
                {
                    if (err != null)
                    {
                        switch (err.E)
                        {
                            default:
                                // In loop mode the trigger bit is unused, so its error is
                                // cleared.
                                if (triggermode?.E == Enum_ModbusTriggerMode.Loop)
                                    triggerbit.Error = null;
                                break;
                        }
                    }
                    if (err == null || err.E != Enum_IValError.Undefined)
                    {
                        if (triggermode?.E == Enum_ModbusTriggerMode.Single)
                        {
                            // Assigning the text to itself re-runs the Text setter, so the bit is
                            // checked again in single mode. This is skipped when the error is
                            // NonExist.
                            triggerbit.Text = triggerbit.Text;
                        }
                    }
                }
            }
            catch (Exception) { }
            // The catch swallows every exception, so this line is reached on every path and the
            // flag never stays set.
            doing_RecheckTriggerBit = false;
        }
        private Boolean doing_RecheckTriggerBit = false;

        /// <summary>
        /// Modbus重算触发位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Triggerbit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Error changes on the trigger bit trigger a recheck; other properties and
            // senders that are not ILadVal are ignored.
            if (!(sender is ILadVal val)) return;
            switch (e.PropertyName)
            {
                case "Error": RecheckTriggerBit(); break;
            }
        }
    }
}
