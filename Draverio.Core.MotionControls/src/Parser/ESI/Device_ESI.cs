/*
 * Builds an in-memory description of one device from an XML device element and exposes it through
 * read-only properties. The static Load walks the element's children once. It sends each
 * recognised child name to its own parser and stores the result in a field, then reads the icon
 * from the whole element. The owning file and its vendor come from the file object passed in. The
 * constructor pre-fills every list and sub-object, so a device loaded from sparse XML still has
 * empty lists and default sub-objects instead of null. Clone builds a separate copy, and Dispose
 * clears the lists and releases the slot, mailbox, DC and ESC objects, leaving those four
 * properties null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Draverio.Common.Collection;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    /// <summary>
    /// ESIデバイス
    /// </summary>
    public class Device_ESI : IDevice_ESI, IDisposable, ICloneable
    {
        /// <summary>
        /// ファイル
        /// </summary>
        private IESIFile file;
        /// <summary>
        /// ベンダー
        /// </summary>
        private IVendor_ESI vendor;
        /// <summary>
        /// グループ
        /// </summary>
        private IGroup_ESI group;
        /// <summary>
        /// タイプ
        /// </summary>
        private string type;
        /// <summary>
        /// プロダクトコード
        /// </summary>
        private HexDecValue? productcode;
        /// <summary>
        /// リビジョン番号
        /// </summary>
        private HexDecValue? revisionno;
        /// <summary>
        /// シリアル番号
        /// </summary>
        private HexDecValue? serialno;
        /// <summary>
        /// LRDLWRを使用するか
        /// </summary>
        private bool uselrdlwr;
        /// <summary>
        /// 名称
        /// </summary>
        private List<NameType> names;
        /// <summary>
        /// コメント
        /// </summary>
        private List<NameType> comments;
        /// <summary>
        /// URL
        /// </summary>
        private List<NameType> urls;
        /// <summary>
        /// 情報
        /// </summary>
        private IInfo_Device info;
        /// <summary>
        /// プロファイル
        /// </summary>
        private List<IProfileType> profiles;
        /// <summary>
        /// SM
        /// </summary>
        private List<ISM_Device> sms;
        /// <summary>
        /// 入力PDO
        /// </summary>
        private List<IPdoType> rxpdos;
        /// <summary>
        /// 出力PDO
        /// </summary>
        private List<IPdoType> txpdos;
        /// <summary>
        /// スロット
        /// </summary>
        private ISlotCollection slots;
        /// <summary>
        /// メールボックス
        /// </summary>
        private IMailBox mailbox;
        /// <summary>
        /// DCタイプ
        /// </summary>
        private IDCType dctype;
        /// <summary>
        /// ESCノード
        /// </summary>
        private IESCNode esc;
        /// <summary>
        /// アイコン画像
        /// </summary>
        private System.Windows.Media.ImageSource icon;

        /// <summary>
        /// インスタンスを初期化する
        /// </summary>
        public Device_ESI()
        {
            // インスタンスを初期化する
            this.names = new List<NameType>();
            this.comments = new List<NameType>();
            this.urls = new List<NameType>();
            this.sms = new List<ISM_Device>();
            this.rxpdos = new List<IPdoType>();
            this.txpdos = new List<IPdoType>();
            this.profiles = new List<IProfileType>();
            // Info, vendor, group, slots, mailbox, DC type and ESC node get default objects here.
            // Load replaces each one only when its matching child element appears, so an absent
            // element leaves its default in place. Vendor is the exception: Load always takes it
            // from the file.
            this.info = new Info_Device();
            this.vendor = new Vendor_ESI();
            this.group = new Group_ESI();
            this.slots = new SlotCollection();
            this.mailbox = new MailBox();
            this.dctype = new DCType();
            this.esc = new ESCNode();
        }
        /// <summary>
        /// 破棄
        /// </summary>
        public void Dispose()
        {
            // 子要素の登録を解除する
            this.sms.Dispose();
            // The SM list and both PDO lists get the Dispose call from the shared collection
            // helpers before all lists are cleared. Names, comments, URLs and profiles are only
            // cleared.
            this.rxpdos.Dispose();
            this.txpdos.Dispose();
            this.names.Clear();
            this.comments.Clear();
            this.urls.Clear();
            this.sms.Clear();
            this.rxpdos.Clear();
            this.txpdos.Clear();
            this.profiles.Clear();
            ((IDisposable)this.slots)?.Dispose();
            // The cast runs before the null-conditional call, so a null field skips Dispose. Each
            // field is then set to null, so Slots, MailBox, DCType and ESC all return null after
            // Dispose. Info, Vendor, Group and File are left as they are.
            this.slots = null;
            ((IDisposable)this.mailbox)?.Dispose();
            this.mailbox = null;
            ((IDisposable)this.dctype)?.Dispose();
            this.dctype = null;
            ((IDisposable)this.esc)?.Dispose();
            this.esc = null;
        }
        /// <summary>
        /// ファイル
        /// </summary>
        public IESIFile File { get { return this.file; } }
        /// <summary>
        /// ベンダー
        /// </summary>
        public IVendor_ESI Vendor { get { return this.vendor; } }
        /// <summary>
        /// グループ
        /// </summary>
        public IGroup_ESI Group { get { return this.group; } }
        /// <summary>
        /// 型
        /// </summary>
        public string Type { get { return this.type; } }
        /// <summary>
        /// プロダクトコード
        /// </summary>
        public HexDecValue? ProductCode { get { return this.productcode; } }
        /// <summary>
        /// リビジョン番号
        /// </summary>
        public HexDecValue? RevisionNo { get { return this.revisionno; } }
        /// <summary>
        /// シリアル番号
        /// </summary>
        public HexDecValue? SerialNo { get { return this.serialno; } }
        /// <summary>
        /// LRD/LWR使用状態
        /// </summary>
        public bool UseLrdLwr { get { return this.uselrdlwr; } }

        /// <summary>
        /// 名称リスト
        /// </summary>
        public IList<NameType> Names { get { return this.names; } }

        /// <summary>
        /// コメントリスト
        /// </summary>
        public IList<NameType> Comments { get { return this.comments; } }

        /// <summary>
        /// URLリスト
        /// </summary>
        public IList<NameType> URLs { get { return this.urls; } }

        /// <summary>
        /// 情報
        /// </summary>
        public IInfo_Device Info { get { return this.info; } }

        /// <summary>
        /// プロファイルリスト
        /// </summary>
        public IList<IProfileType> Profiles { get { return this.profiles; } }

        /// <summary>
        /// SMリスト
        /// </summary>
        public IList<ISM_Device> SMs { get { return this.sms; } }

        /// <summary>
        /// 入力PDOリスト
        /// </summary>
        public IList<IPdoType> RxPdos { get { return this.rxpdos; } }

        /// <summary>
        /// 出力PDOリスト
        /// </summary>
        public IList<IPdoType> TxPdos { get { return this.txpdos; } }

        /// <summary>
        /// PDOリスト
        /// </summary>
        public IEnumerable<IPdoType> Pdos { get { if (this.rxpdos != null) foreach (var p in this.rxpdos) yield return p; if (this.txpdos != null) foreach (var p in this.txpdos) yield return p; } }

        /// <summary>
        /// PDOエントリ数
        /// </summary>
        public int PdoEntryCount
        {
            // The count is recomputed on every read, so it reflects PDOs added through RxPdos or
            // TxPdos after loading.
            get
            {
                // 登録されている全PDOのエントリ数を返す
                var r = 0;
                // Pdos yields every RxPdo first and then every TxPdo, and a PDO whose Entries is
                // null adds zero. Example: RxPdos with 3 and 2 entries plus one TxPdo with null
                // Entries gives 3 + 2 + 0 = 5.
                foreach (var p in this.Pdos)
                    r += p.Entries == null ? 0 : p.Entries.Count;
                return r;
            }
        }

        /// <summary>
        /// Slots
        /// </summary>
        public ISlotCollection Slots { get { return this.slots; } }

        /// <summary>
        /// メールボックス
        /// </summary>
        public IMailBox MailBox { get { return this.mailbox; } }

        /// <summary>
        /// DCタイプ
        /// </summary>
        public IDCType DCType { get { return this.dctype; } }

        /// <summary>
        /// ESCノード
        /// </summary>
        public IESCNode ESC { get { return this.esc; } }

        /// <summary>
        /// アイコン
        /// </summary>
        public System.Windows.Media.ImageSource Icon { get { return this.icon; } }


        /// <summary>
        /// デバイスを読み込む
        /// </summary>
        /// <param name="xe">XML要素</param>
        /// <param name="file">ESIファイル</param>
        /// <returns>デバイス</returns>
        public static Device_ESI Load(XElement xe, ESIFile file)
        {
            // インスタンスを初期化する
            var r = new Device_ESI();
            // 親要素を登録する
            r.file = file;
            // ベンダーを登録する
            r.vendor = file.Vendor;

            // 全ての子要素を反復処理する
            foreach (var child in xe.Elements())
            {
                // 子要素の名前を取得する
                var name = child.Name.LocalName;
                // 名前分岐開始
                switch (name)
                {
                    // Type carries both the type text and the identity attributes. Attributes not
                    // listed below are ignored, and any that are absent leave their field null (or
                    // false for UseLrdLwr). If Type appears twice, the later one always overwrites
                    // the type text and any attribute it carries, but an attribute set only by the
                    // earlier one is kept.
                    case "Type":
                        // タイプを読み取る
                        r.type = child.Value;
                        // 全ての属性を反復処理する
                        foreach (var a in child.Attributes())
                        {
                            // 属性の名前を取得する
                            var aname = a.Name.LocalName;
                            // 名前分岐開始
                            switch (aname)
                            {
                                case "ProductCode":
                                    // プロダクトコードを読み取る
                                    r.productcode = HexDecValue.Parse(a.Value);
                                    break;
                                case "RevisionNo":
                                    // リビジョン番号を読み取る
                                    r.revisionno = HexDecValue.Parse(a.Value);
                                    break;
                                case "SerialNo":
                                    // シリアル番号を読み取る
                                    r.serialno = HexDecValue.Parse(a.Value);
                                    break;
                                case "UseLrdLwr":
                                    // LRD/LWR使用状態を読み取る
                                    r.uselrdlwr = ESIParser.ParseStringToBool(a.Value);
                                    break;
                            }
                        }
                        break;
                    // Name, Comment and URL may repeat. Each occurrence is appended in document
                    // order, so index 0 holds the first one in the file.
                    case "Name":
                        // 名称を読み取る
                        r.names.Add(NameType.Load(child));
                        break;
                    case "Comment":
                        // コメントを読み取る
                        r.comments.Add(NameType.Load(child));
                        break;
                    case "URL":
                        // URLを読み取る
                        r.urls.Add(NameType.Load(child));
                        break;
                    // Single-valued children such as Info, GroupType, Slots, Mailbox, Dc and ESC
                    // replace the constructor default. If one of them is repeated, only the last
                    // one read is kept.
                    case "Info":
                        // 情報を読み取る
                        r.info = Info_Device.Load(child);
                        break;
                    // The group comes from ESIParser.FindGroup given the element's text, not from
                    // parsing the element's children.
                    case "GroupType":
                        // グループを読み取る
                        r.group = ESIParser.FindGroup(child.Value);
                        break;
                    case "Profile":
                        // プロファイルを読み取る
                        r.profiles.Add(ProfileType.Load(child));
                        break;
                    // Sm, RxPdo and TxPdo repeat and are appended in order, so list positions
                    // follow the XML order.
                    case "Sm":
                        // SMを読み取る
                        r.sms.Add(SM_Device.Load(child));
                        break;
                    case "RxPdo":
                        // RxPdoを読み取る
                        r.rxpdos.Add(PdoType.Load(child));
                        break;
                    case "TxPdo":
                        // TxPdoを読み取る
                        r.txpdos.Add(PdoType.Load(child));
                        break;
                    case "Slots":
                        // スロットを読み取る
                        r.slots = SlotCollection.Load(child);
                        break;
                    case "Mailbox":
                        // メールボックスを読み取る
                        r.mailbox = Draverio.Core.MotionControls.Parser.ESI.MailBox.Load(child);
                        break;
                    case "Dc":
                        // DCを読み取る
                        r.dctype = Draverio.Core.MotionControls.Parser.ESI.DCType.Load(child);
                        break;
                    // ESC is the last recognised name. Any other child element matches no case and
                    // is skipped without error.
                    case "ESC":
                        // ESCノードを読み取る
                        r.esc = ESCNode.Load(child);
                        break;
                }
            }
            // アイコン画像を得る
            r.icon = ESIParser.TryParseImage(xe);
            // デバイスを返す
            return r;
        }
        /// <summary>
        /// 複製を作成する
        /// </summary>
        /// <returns>複製</returns>
        public Device_ESI Clone()
        {
            // 基本情報のみでインスタンスを初期化する
            var r = new Device_ESI
            {
                type = this.type,
                file = this.file,
                productcode = this.productcode,
                revisionno = this.revisionno,
                serialno = this.serialno,
                uselrdlwr = this.uselrdlwr
            };
            // 全てのリストを複製する
            r.names.AddRange(this.names);
            // Names, comments and URLs go into the copy's own lists, which the constructor
            // created. Adding to or removing from the copy's lists leaves the original's lists
            // alone. The items themselves are added as they are, without cloning each one.
            r.comments.AddRange(this.comments);
            r.urls.AddRange(this.urls);
            // Each sub-object is cloned through ICloneable. A null field gives null, and a Clone
            // result that is not the expected interface also becomes null through as. Vendor is
            // cloned here, whereas Load points it at the file's vendor, and File stays a shared
            // reference.
            r.info = ((ICloneable)this.info)?.Clone() as IInfo_Device;
            r.vendor = ((ICloneable)this.vendor)?.Clone() as IVendor_ESI;
            r.group = ((ICloneable)this.group)?.Clone() as IGroup_ESI;
            // The list-level Clone from the collection helpers supplies the items for profiles,
            // SMs and PDOs. They are appended to the empty lists the constructor made.
            r.profiles.AddRange(this.profiles.Clone());
            r.sms.AddRange(this.sms.Clone());
            r.rxpdos.AddRange(this.rxpdos.Clone());
            r.txpdos.AddRange(this.txpdos.Clone());
            r.slots = ((ICloneable)this.slots)?.Clone() as ISlotCollection;
            r.mailbox = ((ICloneable)this.mailbox)?.Clone() as IMailBox;
            r.dctype = ((ICloneable)this.dctype)?.Clone() as IDCType;
            r.esc = ((ICloneable)this.esc)?.Clone() as IESCNode;
            // 複製を返す
            return r;
        }
        /// <summary>
        /// 複製を作成する
        /// </summary>
        /// <returns>複製</returns>
        object ICloneable.Clone()
        {
            // 複製を返す
            return this.Clone();
        }
    }
}
