/*
 * Represents one EtherCAT slave in a bus configuration and fills its state from an ESI device
 * description. Assigning Device first detaches the old description: this resets the cached
 * identity fields and empties the sync manager, PDO, object item, CoE command and mode
 * collections. It then rebuilds them from the new description, creating sync managers first so
 * that each PDO can be bound to the sync manager at the position its Sm value names. Object items
 * come from the offline dictionaries of the first profile and of each module, and array or record
 * objects are expanded into one entry per sub-index. Setters store the value and call IvProp with
 * the property name, and custom serialization writes the cached values under fixed keys in
 * GetObjectData and reads them back in OnDeserialized.
 */
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.MotionControls.Bus.Wrappers;
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using Draverio.Common.MotionControls.Parser.ESI.ESC;
using Draverio.Core.MotionControls.Bus.Wrappers;
using Draverio.Core.MotionControls.Hardwares;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Media.Imaging;

namespace Draverio.Core.MotionControls.Bus
{
    /// <summary>
    /// EtherCat 從屬元件
    /// </summary>
    [Serializable]
    public class EtherCatSlave : SlaveConfig, IEtherCatSlave
    {
        #region 欄位
        /// <summary>
        /// 裝置
        /// </summary>
        private IDevice_ESI device;

        /// <summary>
        /// IO對應
        /// </summary>
        protected IIOMapped mapped;

        /// <summary>
        /// 命令方向: true為維持pdo的命令寫法
        /// </summary>
        protected bool cmddir;

        /// <summary>
        /// 類型
        /// </summary>
        private string type;

        /// <summary>
        /// 說明
        /// </summary>
        private string comment;

        /// <summary>
        /// 網址
        /// </summary>
        private string url;

        /// <summary>
        /// 廠商識別碼
        /// </summary>
        private HexDecValue vid;

        /// <summary>
        /// 產品碼
        /// </summary>
        private HexDecValue? productcode;

        /// <summary>
        /// 修訂編號
        /// </summary>
        private HexDecValue? revisionno;

        /// <summary>
        /// 序號
        /// </summary>
        private HexDecValue? serialno;

        /// <summary>
        /// 是否啟動監控
        /// </summary>
        private bool monitorenable;

        /// <summary>
        /// 同步管理
        /// </summary>
        private List<ISmWrapper> sms;

        /// <summary>
        /// Pdo物件
        /// </summary>
        private List<IPdoWrapper> pdos;

        /// <summary>
        /// 物件項目
        /// </summary>
        private List<IObjectItemWrapper> objectitems;

        /// <summary>
        /// CoE指令
        /// </summary>
        private ObservableCollection<ICoEInitCmdWrapper> coecmds;

        /// <summary>
        /// ESC寄存器
        /// </summary>
        private List<IESCRegisterWrapper> escregisters;

        /// <summary>
        /// 可用操作模式
        /// </summary>
        private List<IOpModeWrapper> modes = new List<IOpModeWrapper>();

        /// <summary>
        /// 已選取操作模式
        /// </summary>
        private IOpModeWrapper selectedmode;

        /// <summary>
        /// 是否上傳中
        /// </summary>
        private bool isuploading;

        /// <summary>
        /// 等值
        /// </summary>
        protected double equivalency = 0.0005;
        #endregion

        #region 建構 & 解構
        /// <summary>
        /// 建構式
        /// </summary>
        /// <param name="_parent">本機配置</param>
        /// <param name="_master">主站配置</param>
        public EtherCatSlave(LocalBusConfig _parent, MasterConfig _master)
            : base(_parent, _master)
        {
            // Start with empty collections so the properties return non-null lists before any
            // device is attached; _DetachDevice and _AttachDevice later clear or replace these
            // instances.
            this.sms = new List<ISmWrapper>();
            this.pdos = new List<IPdoWrapper>();
            this.objectitems = new List<IObjectItemWrapper>();
            this.coecmds = new ObservableCollection<ICoEInitCmdWrapper>();
            this.escregisters = new List<IESCRegisterWrapper>();
            this.modes = new List<IOpModeWrapper>();

            // 1 / 2000.0 is 0.0005, the same value the field initializer gives; the 2000.0 literal
            // keeps this a floating-point division, where 1 / 2000 would be integer division
            // giving 0.
            this.equivalency =1 / 2000.0;
        }
        #endregion

        #region 函式
        /// <summary>
        /// 解構
        /// </summary>
        public override void Dispose()
        {
            // Going through the Device setter runs _DetachDevice, which disposes and empties the
            // wrapper collections; with null, _AttachDevice returns at once, so nothing is
            // rebuilt.
            this.Device = null;
            base.Dispose();
        }

        /// <summary>
        /// 轉換為字串以顯示
        /// </summary>
        /// <returns>轉換結果</returns>
        public override string ToString()
        {
            // Type is null until a device is attached and again after Device is set to null, so
            // ToString can return null then.
            return this.Type;
        }
        #endregion

        #region 屬性
        /// <summary>
        /// 連接埠類型
        /// </summary>
        public override IPortType PortType
        {
            get
            {
                // The enum value is cast to int and used as an index into PortType.List, so the
                // list order must match the enum numbering.
                return Draverio.Core.MotionControls.Bus.PortType.List[(int)Draverio.Core.MotionControls.Bus.PortType.PortTypeEnum.EtherCAT];
            }
        }

        /// <summary>
        /// 裝置
        /// </summary>
        public IDevice_ESI Device
        {
            get
            {
                return this.device;
            }
            set
            {
                // _SetDevice replaces every value derived from the previous device; assigning the
                // same instance again still detaches and rebuilds everything.
                this._SetDevice(value);
            }
        }

        /// <summary>
        /// IO對應
        /// </summary>
        public IIOMapped Mapped
        {
            get
            {
                return this.mapped;
            }
            set
            {
                // The new value can be dropped without notice: _SetMapped returns unchanged when
                // IOMA already reports it as assigned.
                this._SetMapped(value);
            }
        }

        /// <summary>
        /// 等值
        /// </summary>
        public double Equivalency
        {
            get
            {
                return this.equivalency;
            }
            set
            {
                this._SetEquivalency(value);
            }
        }

        /// <summary>
        /// 命令方向
        /// </summary>
        public bool CmdDir
        {
            get
            {
                return this.cmddir;
            }
            set
            {
                this._SetCmdDir(value);
            }
        }

        /// <summary>
        /// 同步管理
        /// </summary>
        public IList<ISmWrapper> Sms
        {
            get
            {
                // The live list is returned, so callers that add or remove items change the
                // slave's own sync managers, which PDOs were bound to by their position in this
                // list.
                return this.sms;
            }
        }

        /// <summary>
        /// Pdo物件
        /// </summary>
        public IList<IPdoWrapper> Pdos
        {
            get
            {
                return this.pdos;
            }
        }

        /// <summary>
        /// 物件項目
        /// </summary>
        public IList<IObjectItemWrapper> ObjectItems
        {
            get
            {
                return this.objectitems;
            }
        }

        /// <summary>
        /// CoE指令
        /// </summary>
        public IList<ICoEInitCmdWrapper> CoECmds
        {
            get
            {
                // _AttachDevice clears and refills this same ObservableCollection instance, while
                // OnDeserialized replaces it with the stored one.
                return this.coecmds;
            }
        }

        /// <summary>
        /// ESC寄存器
        /// </summary>
        public IList<IESCRegisterWrapper> ESCRegisters
        {
            get
            {
                return this.escregisters;
            }
        }

        /// <summary>
        /// 可用操作模式
        /// </summary>
        public IList<IOpModeWrapper> Modes
        {
            get
            {
                // Filled from the device's DC operation modes; SelectedMode is set to the first of
                // them on attach.
                return this.modes;
            }
        }

        /// <summary>
        /// 已選取操作模式
        /// </summary>
        public IOpModeWrapper SelectedMode
        {
            get
            {
                return this.selectedmode;
            }
            set
            {
                this._SetSelectedMode(value);
            }
        }

        /// <summary>
        /// 取得所有Pdo項目
        /// </summary>
        public IEnumerable<IPdoEntryWrapper> PdoEntries
        {
            get
            {
                // Lazy iterator: entries are produced only while a caller enumerates, over the
                // pdos list as it is at that moment; changing Pdos during that enumeration makes
                // List<T> throw InvalidOperationException.
                foreach (var pdo in this.pdos)
                {
                    // PDOs without a sync manager assignment contribute no entries.
                    if (!pdo.Sm.HasValue)
                        continue;

                    foreach (var entry in pdo.Entries)
                    {
                        yield return entry;
                    }
                }
            }
        }

        /// <summary>
        /// 類別
        /// </summary>
        public string Type
        {
            get
            {
                return this.type;
            }
        }

        /// <summary>
        /// 說明
        /// </summary>
        public string Comment
        {
            get
            {
                return this.comment;
            }
            set
            {
                this._SetComment(value);
            }
        }

        /// <summary>
        /// 網址
        /// </summary>
        public string URL
        {
            get
            {
                return this.url;
            }
        }

        /// <summary>
        /// 廠商識別碼
        /// </summary>
        public HexDecValue VID
        {
            get
            {
                return this.vid;
            }
        }

        /// <summary>
        /// 產品碼
        /// </summary>
        public HexDecValue? ProductCode
        {
            get
            {
                return this.productcode;
            }
        }

        /// <summary>
        /// 修訂編號
        /// </summary>
        public HexDecValue? RevisionNo
        {
            get
            {
                return this.revisionno;
            }
        }

        /// <summary>
        /// 序號
        /// </summary>
        public HexDecValue? SerialNo
        {
            get
            {
                return this.serialno;
            }
        }

        /// <summary>
        /// 是否啟動監控
        /// </summary>
        public bool MonitorEnable
        {
            get
            {
                return this.monitorenable;
            }
            set
            {
                this._SetMonitorEnable(value);
            }
        }

        /// <summary>
        /// 是否上傳中
        /// </summary>
        public bool IsUploading
        {
            get
            {
                return this.isuploading;
            }
            set
            {
                // Unlike the other setters this one does not call IvProp; _AttachDevice reads the
                // flag and, while it is true, copies no CoE init commands into CoECmds.
                this.isuploading = value;
            }
        }
        #endregion

        #region 私有函式
        /// <summary>
        /// 設定裝置
        /// </summary>
        /// <param name="value">欲設定的值</param>
        protected void _SetDevice(IDevice_ESI value)
        {
            // Detach runs before the field changes so it clears what was derived from the old
            // device; attach then reads the new one.
            this._DetachDevice();
            this.device = value;
            this._AttachDevice();
        }

        /// <summary>
        /// 設定IO對應
        /// </summary>
        /// <param name="value">欲設定的值</param>
        protected void _SetMapped(IIOMapped value)
        {
            // The assignment registry is reached through Parent.Parent, which must be set before
            // Mapped is assigned.
            IIOMappedAssigned ioa = Parent.Parent.IOMA;

            // 若是已被分配
            if (ioa.IsAssigned(value))
                return;

            // ExchangeModel receives the old mapping and the new one; it runs before this.mapped
            // changes, so the previous value is still available to pass.
            ioa.ExchangeModel(this.mapped, value);

            this.mapped = value;
            // IvProp is called only after the field holds the new value.
            this.IvProp("Mapped");
        }

        /// <summary>
        /// 設定等值
        /// </summary>
        /// <param name="value">欲設定的值</param>
        protected void _SetEquivalency(double value)
        {
            // Stored without any range check; zero or negative values are accepted as they are.
            this.equivalency = value;
            this.IvProp("Equivalency");
        }

        /// <summary>
        /// 設定命令方向
        /// </summary>
        /// <param name="value">欲設定的值</param>
        protected void _SetCmdDir(bool value)
        {
            this.cmddir = value;
            this.IvProp("CmdDir");
        }

        /// <summary>
        /// 設定已選取模式
        /// </summary>
        /// <param name="value">欲設定的值</param>
        protected void _SetSelectedMode(IOpModeWrapper value)
        {
            this.selectedmode = value;
            this.IvProp("SelectedMode");
        }

        /// <summary>
        /// 設定說明
        /// </summary>
        /// <param name="value">欲設定的值</param>
        protected void _SetComment(string value)
        {
            this.comment = value;
            this.IvProp("Comment");
        }

        /// <summary>
        /// 設定啟動監控
        /// </summary>
        /// <param name="value">欲設定的值</param>
        protected void _SetMonitorEnable(bool value)
        {
            this.monitorenable = value;
            this.IvProp("MonitorEnable");
        }
        
        /// <summary>
        /// 卸除裝置
        /// </summary>
        protected void _DetachDevice()
        {
            // Identity and descriptive fields are reset to null; vid, a non-nullable HexDecValue,
            // is left as it is and keeps the last attached device's vendor ID.
            this.type = null;
            this.productcode = null;
            this.revisionno = null;
            this.serialno = null;

            this.comment = null;
            this.url = null;

            (this.sms as IEnumerable<ISmWrapper>)?.Dispose();
            (this.pdos as IEnumerable<IPdoWrapper>)?.Dispose();
            (this.objectitems as IEnumerable<IObjectItemWrapper>)?.Dispose();
            (this.coecmds as IEnumerable<ICoEInitCmdWrapper>)?.Dispose();
            (this.escregisters as IEnumerable<IESCRegisterWrapper>)?.Dispose();

            // The collections are emptied after the Dispose extension has been applied to them;
            // modes is cleared without being passed to Dispose, and selectedmode is not changed
            // here.
            this.sms?.Clear();
            this.pdos?.Clear();
            this.objectitems?.Clear();
            this.coecmds?.Clear();
            this.escregisters?.Clear();
            this.modes?.Clear();
        }

        /// <summary>
        /// 附加裝置
        /// </summary>
        protected void _AttachDevice()
        {
            // With no device, everything stays as _DetachDevice left it: empty collections and
            // null identity fields.
            if (this.device == null)
                return;

            this.type = this.device.Type;
            this.vid = this.device.Vendor.ID;
            this.productcode = this.device.ProductCode;
            this.revisionno = this.device.RevisionNo;
            this.serialno = this.device.SerialNo;

            // Only the first comment and first URL are used; when the device has none, the null
            // values set by _DetachDevice remain.
            if (this.device.Comments?.Count > 0)
                this.comment = this.device.Comments[0].Content;
            if (this.device.URLs?.Count > 0)
                this.url = this.device.URLs[0].Content;

            // sms, pdos and modes get new list instances here, whereas objectitems and coecmds
            // keep the instances that _DetachDevice emptied and are appended to.
            this.sms = new List<ISmWrapper>();
            this.pdos = new List<IPdoWrapper>();
            this.modes = new List<IOpModeWrapper>();

            if (this.device.DCType != null && this.device.DCType.Modes != null)
            {
                foreach (IOpModeType modetype in this.device.DCType.Modes)
                {
                    this.modes.Add(new OpModeWrapper(modetype));
                }
            }

            // FirstOrDefault leaves SelectedMode null when the device lists no DC modes.
            this.selectedmode = this.modes.FirstOrDefault();

            {// 同步管理
                // index counts sync managers in document order, so each SmWrapper's index equals
                // its position in sms; the PDO lookups below rely on that.
                int index = 0;
                if (this.device.SMs != null)
                {
                    foreach (ISM_Device sm in this.device.SMs)
                    {
                        // A missing DefaultSize becomes 0.
                        this.sms.Add(new SmWrapper(sm.Value, index++, (int)(sm.DefaultSize ?? 0)));
                    }
                }

                // 接收 & 傳輸
                foreach (IPdoType pdo in this.device.Pdos)
                {
                    // pdo.Sm is used as a position in sms, so a value at or beyond sms.Count
                    // throws ArgumentOutOfRangeException; PDOs without Sm get a null sync manager
                    // and are later skipped by PdoEntries.
                    this.pdos.Add(new PdoWrapper(this, pdo, pdo.Sm.HasValue ? this.sms[pdo.Sm.Value] : null));
                }

                if (this.objectitems == null)
                    this.objectitems = new List<IObjectItemWrapper>();

                // 從屬偵側資訊
                if (this.device.Profiles?.Count > 0)
                {
                    // Only the first profile is read, and only when it has an offline dictionary.
                    var profile = this.device.Profiles.First();
                    if (profile.OfflineDictionary != null)
                        this.objectitems.AddRange(this._GenerateObjectItems(profile));
                }

                // 附加模組
                if (this.device.File.Modules != null)
                {
                    // Module object items and PDOs are appended after the device's own; module
                    // PDOs use the same sms positions and also carry the module type.
                    foreach (IModule module in this.device.File.Modules)
                    {
                        // 物件詞庫
                        if (module.Profile != null && module.Profile.OfflineDictionary != null)
                            this.objectitems.AddRange(this._GenerateObjectItems(module.Profile));

                        // 接收傳輸
                        foreach (var pdo in module.Pdos)
                            this.pdos.Add(new PdoWrapper(this, pdo, pdo.Sm.HasValue ? this.sms[pdo.Sm.Value] : null, module.Type));
                    }
                }

                // Cleared even while uploading, so when IsUploading is true CoECmds ends up empty
                // after an attach.
                this.coecmds.Clear();
                // 若是不是上傳中 將詞庫中的CoEInit的指令添加
                if (!this.IsUploading)
                {
                    // Every CoE init command from the mailbox is wrapped, in its original order.
                    int length = this.device.MailBox.CoE.Count;
                    for (int cmdindex = 0; cmdindex < length; cmdindex++)
                    {
                        this.coecmds.Add(new CoEInitCmdWrapper(this.device.MailBox.CoE[cmdindex]));
                    }
                }

                // ESC registers come from the ESCChip.Normal register set and not from the device,
                // so every attached slave gets the same register list.
                this.escregisters = new List<IESCRegisterWrapper>();

                foreach (ESCRegister res in Draverio.Core.MotionControls.Parser.ESI.ESCChip.Normal.Registers)
                {
                    this.escregisters.Add(new ESCRegisterWrapper(res));
                }

            }
        }

        /// <summary>
        /// 產生物件項目
        /// </summary>
        /// <param name="profile">從屬偵側資訊</param>
        /// <returns></returns>
        private IEnumerable<ObjectItemWrapper> _GenerateObjectItems(IProfileType profile)
        {
            // The result is built eagerly into a list, so lookups and conversions run during
            // attach rather than on later enumeration.
            List<ObjectItemWrapper> list = new List<ObjectItemWrapper>();

            foreach (var obj in profile.OfflineDictionary.Objects)
            {
                // 具有陣列性質
                if (obj.Info?.SubItems != null)
                {
                    // Objects with sub-item info are resolved through their data type; if that
                    // type is not found in the dictionary, or it has no SubItems, the object
                    // contributes no entries.
                    IDataType supertype = profile.OfflineDictionary.GetDataType(obj.Type);
                    if (supertype == null)
                        continue;
                    IDataType subtype = null;
                    // subcount is the next position in supertype.SubItems, realcount the number of
                    // elements produced so far for the current array sub-item, and subitem the
                    // type sub-item currently being filled.
                    int subcount = 0;
                    int realcount = 0;

                    Nullable<DataTypeSubItem> subitem;
                    subitem = null;

                    if (supertype.SubItems != null)
                    {
                        // Each info sub-item is paired with the current type sub-item. Example:
                        // type sub-items [X with SubIdx 0, Y an array of 3 elements] and four info
                        // sub-items give SubIndex 0 typed as X, then SubIndex 1, 2 and 3 typed as
                        // Y's base type, after which Y is finished.
                        for (int index = 0; index < obj.Info.SubItems.Count; index++)
                        {
                            IObjectInfoSubItem objinfosubitem = obj.Info.SubItems[index];

                            // 若是目前沒有子項目
                            if (!subitem.HasValue)
                            {
                                // 沒有子項目了
                                if (subcount >= supertype.SubItems.Count)
                                    continue;
                                // The continue above skips info sub-items beyond the type's own
                                // sub-items; otherwise the next type sub-item becomes current.
                                subitem = supertype.SubItems[subcount++];
                            }

                            // 只有子項目
                            if (subitem.Value.SubIdx.HasValue)
                            {
                                // A sub-item with an explicit SubIdx maps to exactly one entry,
                                // typed by the type sub-item, given that SubIdx and named from the
                                // info sub-item.
                                var temp1 = new ObjectItemWrapper(obj.Index, objinfosubitem.Name, subitem.Value.Type, obj.Access, obj.Category, obj.PdoMapping);
                                temp1.SubIndex = subitem.Value.SubIdx.Value;

                                if (objinfosubitem.Info?.DefaultData != null)
                                {
                                    temp1.Data = objinfosubitem.Info.DefaultData.Value.Data;
                                }

                                list.Add(temp1);
                                // Clearing subitem makes the next info sub-item take the next type
                                // sub-item.
                                subitem = null;
                            }
                            else // 陣列類型
                            {
                                // 表示是目前沒有子類型
                                if (subtype == null)
                                {
                                    // The element type is looked up once per array and reused
                                    // until the element count is reached.
                                    subtype = profile.OfflineDictionary.GetDataType(subitem.Value.Type);
                                }

                                {
                                    var temp2 = new ObjectItemWrapper(obj.Index, objinfosubitem.Name, subtype.BaseType, obj.Access, obj.Category, obj.PdoMapping);
                                    // Array entries take the loop position as their sub-index, so
                                    // the order of the info list decides the sub-indexes.
                                    temp2.SubIndex = (uint)index;

                                    if (objinfosubitem.Info?.DefaultData != null)
                                    {
                                        temp2.Data = objinfosubitem.Info.DefaultData.Value.Data;
                                    }

                                    list.Add(temp2);
                                }

                                // Only the first entry of ArrayInfos sets the element count;
                                // reaching it resets all three counters so the next type sub-item
                                // can start.
                                if (++realcount >= subtype.ArrayInfos[0].Elements)
                                {
                                    subitem = null;
                                    subtype = null;
                                    realcount = 0;
                                }
                            }
                        }
                    }
                }
                else // 只有純資料類型
                {
                    // A plain object becomes one entry named by the first element of Names, typed
                    // by obj.Type, with no sub-index set here.
                    var temp3 = new ObjectItemWrapper(obj.Index, obj.Names.First().Content, obj.Type, obj.Access, obj.Category, obj.PdoMapping);
                    if (obj.Info?.DefaultData != null)
                    {
                        temp3.Data = obj.Info.DefaultData.Value.Data;
                    }
                    list.Add(temp3);
                }
            }

            return list;
        }
        #endregion

        #region ISerializable 成員

        /// <summary>
        /// 當反序列化完成後執行
        /// </summary>
        public override void OnDeserialized()
        {
            // When _serialinfo is null nothing is restored, not even by the base class.
            var info = this._serialinfo;
            if (info == null)
                return;

            base.OnDeserialized();

            // The Icon key exists only when GetObjectData wrote HasIcon as true, so it is read
            // only in that case.
            if (info.GetBoolean("HasIcon"))
            {
                this.Icon = FileHelper.ByteArrayToBitmap((byte[])info.GetValue("Icon", typeof(byte[])));
            }

            // Each key here must match the one written in GetObjectData; SerializationInfo throws
            // SerializationException for a key it does not hold.
            this.type = info.GetString("Type");
            this.comment = info.GetString("Comment");
            this.url = info.GetString("URL");

            this.vid = (HexDecValue)info.GetValue("VID", typeof(HexDecValue));
            this.productcode = (HexDecValue?)info.GetValue("ProductCode", typeof(HexDecValue?));
            this.revisionno = (HexDecValue?)info.GetValue("RevisionNo", typeof(HexDecValue?));
            this.serialno = (HexDecValue?)info.GetValue("SerialNo", typeof(HexDecValue?));

            this.equivalency = info.GetDouble("Equivalency");
            this.cmddir = info.GetBoolean("CmdDir");
            // The stored mapping is cast to the concrete IOMapped type and set directly, bypassing
            // _SetMapped and the IOMA check.
            this.mapped = (IOMapped)info.GetValue("MappedModel", typeof(IOMapped));

            // Each wrapper list is read back and every element is cast to its concrete wrapper
            // type to run its own OnDeserialized; an element of another implementation would throw
            // InvalidCastException.
            this.sms = (List<ISmWrapper>)info.GetValue("SMS", typeof(List<ISmWrapper>));
            this.sms.ForEach(sm => ((SmWrapper)sm).OnDeserialized());
            this.pdos = (List<IPdoWrapper>)info.GetValue("Pdos", typeof(List<IPdoWrapper>));
            // Each PdoWrapper gets this slave as Parent before its OnDeserialized runs.
            this.pdos.ForEach(pdo => { ((PdoWrapper)pdo).Parent = this; ((PdoWrapper)pdo).OnDeserialized(); });
            this.objectitems = (List<IObjectItemWrapper>)info.GetValue("ObjectItems", typeof(List<IObjectItemWrapper>));
            // ObjectItems alone falls back to an empty list when the stored value is null.
            if (this.objectitems == null)
                this.objectitems = new List<IObjectItemWrapper>();
            this.objectitems.ForEach(obj => ((ObjectItemWrapper)obj).OnDeserialized());

            this.coecmds = (ObservableCollection<ICoEInitCmdWrapper>)info.GetValue("CoeCmds", typeof(ObservableCollection<ICoEInitCmdWrapper>));
            foreach (var cmd in this.coecmds)
            {
                ((CoEInitCmdWrapper)cmd).OnDeserialized();
            }

            // Modes get no per-element post-processing; SelectedMode, MonitorEnable and
            // IsUploading are not saved, so they keep their defaults (null and false) after
            // loading.
            this.modes = (List<IOpModeWrapper>)info.GetValue("Modes", typeof(List<IOpModeWrapper>));

            this.escregisters = (List<IESCRegisterWrapper>)info.GetValue("ESCRegisters", typeof(List<IESCRegisterWrapper>));
            this.escregisters.ForEach(res => ((ESCRegisterWrapper)res).OnDeserialized());
        }

        /// <summary>
        /// 建構式 : 給反序列化使用
        /// </summary>
        /// <param name="info">儲存資訊</param>
        /// <param name="context">來源資訊</param>
        [System.Security.Permissions.SecurityPermission(
                System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        protected EtherCatSlave(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// 取得物件資料 : 序列化使用
        /// </summary>
        /// <param name="info">儲存資訊</param>
        /// <param name="context">來源資訊</param>
        [System.Security.Permissions.SecurityPermission(
                System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, matching OnDeserialized, which restores the base before
            // reading these keys.
            base.GetObjectData(info, context);

            // HasIcon is always written so the reader knows whether the Icon key follows; the icon
            // itself is stored as a byte array.
            info.AddValue("HasIcon", this.Icon != null);
            if (this.Icon != null)
            {
                info.AddValue("Icon", (this.Icon as BitmapImage).BitmapToByteArray(), typeof(byte[]));
            }

            // Only the values cached from the device are saved and never the device object, so a
            // reloaded slave has Device null while Type, VID and the collections are filled.
            info.AddValue("Type", this.type);
            info.AddValue("Comment", this.comment);
            info.AddValue("URL", this.url);

            info.AddValue("VID", this.vid);
            info.AddValue("ProductCode", this.productcode);
            info.AddValue("RevisionNo", this.revisionno);
            info.AddValue("SerialNo", this.serialno);

            info.AddValue("Equivalency", this.equivalency);
            info.AddValue("CmdDir", this.cmddir);

            // The key is MappedModel, not Mapped; OnDeserialized reads the same name.
            info.AddValue("MappedModel", this.mapped);

            // The collections are stored with explicit declared types, the same types
            // OnDeserialized passes to GetValue when reading them back.
            info.AddValue("SMS", this.sms, typeof(List<ISmWrapper>));
            info.AddValue("Pdos", this.pdos, typeof(List<IPdoWrapper>));
            info.AddValue("ObjectItems", this.objectitems, typeof(List<IObjectItemWrapper>));
            info.AddValue("CoeCmds", this.coecmds, typeof(ObservableCollection<ICoEInitCmdWrapper>));
            info.AddValue("Modes", this.modes, typeof(List<IOpModeWrapper>));
            info.AddValue("ESCRegisters", this.escregisters, typeof(List<IESCRegisterWrapper>));
        }
        #endregion
    }
}
