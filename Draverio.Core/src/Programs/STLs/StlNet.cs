/*
 * Represents one network of a statement-list program as a list of units, with a parallel list of
 * rows that holds one row per unit. Each unit's ID and each row's ID are kept equal to their
 * position whenever units are added, removed or inserted. The network is tied to a ladder network:
 * it copies that network's ID and stores its flags and comment when saving. It writes and reads
 * its contents either as a binary stream or as V3 file headers. Width is clamped to the parent's
 * bounds and grows as wider units are added, and every property setter raises a changing event
 * before the assignment and a changed event after it.
 */
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Draverio.Core.Programs.STLs
{
    public class StlNet : IStlNet, IQList<IStlUnit>
    {
        #region メンバ

        /// <summary>
        /// The owning Stl supplies the width and height bounds; several operations skip clamping or
        /// return early while it is null.
        /// </summary>
        private Stl parent;

        // ラダーネットワーク
        private LadNet ladnet;

        // FBDネットワーク FBDプログラムが追加で格納される
        private FbdNet fbdnet;

        // ネットワークID
        private int id;

        // 子
        private List<StlUnit> children;

        // 行
        private List<StlRow> rows;

        // 編集したか
        private bool ismodified;

        // コンパイルしたか
        private bool isaccepted;

        // 幅
        private int width;

        // 最後に変更されたプログラムモード
        public Enum_ProgramType lastprogtype;

        /// <summary>
        /// The list is created here and exposed through SR3UpdatedUnits, and the members shown do
        /// not change it.
        /// </summary>
        private List<StlUnit> sr3updatedunits = new List<StlUnit>();

        #endregion // メンバ
        #region 構築と消滅

        /// <summary>
        /// The parent is reached through the ladder network, so it is null when _ladnet or its
        /// parent is null. Resize then leaves width at 0 because the width setter returns early
        /// without a parent.
        /// </summary>
        public StlNet(LadNet _ladnet)
        {
            // 親
            parent = _ladnet?.Parent?.Stl;

            // ラダー
            ladnet = _ladnet;

            // FBD
            fbdnet = null;

            // 子
            children = new List<StlUnit>();

            // 行
            rows = new List<StlRow>();

            // 最後に変更されたプログラムモード
            lastprogtype = Enum_ProgramType.Ladder;

            // サイズ調整
            Resize();
        }

        /// <summary>
        /// Once this runs, children is null, so a later call stops at the early return.
        /// </summary>
        public virtual void Dispose()
        {
            // イベント削除
            PropertyChanging = null;
            PropertyChanged = null;

            if (children == null)
                return;

            foreach (var e in children)
                e?.Dispose();
            children?.Clear();
            rows?.Clear();

            parent = null;
            ladnet = null;      // ラダーネットワーク
            fbdnet = null;      // FBD
            children = null;
            rows = null;
        }

        #endregion // 構築と消滅

        #region プロパティ

        // 親
        public Stl Parent
        {
            get { return parent; }
            set { _SetParent(value); }
        }
        IStl IStlNet.Parent
        {
            get { return Parent; }
            set { Parent = (Stl)value; }
        }

        // ラダーネットワーク
        public LadNet LadNet
        {
            get { return ladnet; }
            set { _SetLadNet(value); }
        }
        ILadNet IStlNet.LadNet
        {
            get { return LadNet; }
            set { LadNet = (LadNet)value; }
        }

        // FBD
        public FbdNet FbdNet
        {
            get { return fbdnet; }
            set { _SetFbdNet(value); }
        }
        IFbdNet IStlNet.FbdNet
        {
            get { return FbdNet; }
            set { FbdNet = (FbdNet)value; }
        }

        // ID
        public int ID
        {
            get { return id; }
            set { _SetID(value); }
        }

        // 子
        public IList<StlUnit> Children
        {
            get { return children; }
        }

        // 行
        public IList<StlRow> Rows
        {
            get { return rows; }
        }

        // 編集したか
        public bool IsModified
        {
            get { return ismodified; }
            set { _SetIsModified(value); }
        }

        // コンパイルしたか
        public bool IsAccepted
        {
            get { return isaccepted; }
            set { _SetIsAccepted(value); }
        }

        // 横幅（列数）
        public int Width
        {
            get { return width; }
            set { _SetWidth(value); }
        }
        // 縦幅（行数）
        public int Height
        {
            // Height is the unit count, and the setter ignores its value; use Resize to add rows.
            get { return Count; }
            set { }
        }

        // 最後に変更されたプログラムタイプ
        public Enum_ProgramType LastProgType
        {
            get { return lastprogtype; }
            set { _SetLastProgType(value); }
        }

        public List<StlUnit> SR3UpdatedUnits { get { return sr3updatedunits; } }

        // 子の数
        public int Count { get { return children.Count(); } }

        // 指定IDのユニットを取得
        public IStlUnit this[int id]
        {
            // Gives null for an id outside 0..Count-1 instead of throwing.
            get
            {
                if (id < 0 || id >= children.Count())
                    return null;
                return children[id];
            }
        }

        #endregion // プロパティ
        #region 内部処理

        // 親 設定
        protected void _SetParent(Stl value)
        {
            IvProp0("Parent");

            parent = value;

            IvProp1("Parent");
        }

        // ラダーネットワーク 設定
        protected void _SetLadNet(LadNet value)
        {
            // Setting a non-null ladder network also copies its ID into ID, which raises the ID
            // change events as well.
            IvProp0("LadNet");

            ladnet = value;

            IvProp1("LadNet");

            if (ladnet != null)
                ID = ladnet.ID;
        }

        // FBD 設定
        protected void _SetFbdNet(Programs.FBDs.FbdNet value)
        {
            IvProp0("FbdNet");

            fbdnet = value;

            IvProp1("FbdNet");
        }

        // ID 設定
        protected void _SetID(int value)
        {
            IvProp0("ID");

            id = value;

            IvProp1("ID");
        }

        // 編集したか 設定
        protected void _SetIsModified(bool value)
        {
            IvProp0("IsModified");

            ismodified = value;

            IvProp1("IsModified");
        }

        // コンパイルしたか 設定
        protected void _SetIsAccepted(bool value)
        {
            IvProp0("IsAccepted");

            isaccepted = value;

            IvProp1("IsAccepted");
        }

        // 横幅 設定
        protected void _SetWidth(int value)
        {
            // Without a parent, the value is dropped and no events are raised.
            if (parent == null)
                return;

            IvProp0("Width");

            parent?.IvNetWidth0(this);

            // サイズの修正
            value = Math.Max(value, parent.MinWidth);
            value = Math.Min(value, parent.MaxWidth);

            width = value;

            IvProp1("Width");

            parent?.IvNetWidth1(this);
        }

        // 最後に変更されたプログラムタイプ 設定
        protected void _SetLastProgType(Enum_ProgramType value)
        {
            IvProp0("LastProgType");

            lastprogtype = value;

            IvProp1("LastProgType");
        }

        #endregion // 内部処理

        #region シリアル化

        // 保存
        public void Save(BinaryWriter bw)
        {
            // The ID written is the ladder network's ID, not this network's own id field.
            Save(bw, ladnet.ID);
        }

        /// <summary>
        /// The record order is the ID, IsUsed, IsExpand, the sized comment, the program type as an
        /// int, the unit count, and then each unit. Load must read the fields in this same order.
        /// </summary>
        public void Save(BinaryWriter bw, int seemid)
        {
            // ラダーの化
            {
                bw.Write(seemid);
                bw.Write(ladnet.IsUsed);
                bw.Write(ladnet.IsExpand);
                bw.WriteSizedString(ladnet.Comment);
            }

            // プログラムタイプ
            bw.Write((int)LastProgType);

            // 配列
            {
                // 要素数
                bw.Write(Count);

                // 要素
                foreach (var unit in children)
                    unit.Save(bw);
            }
        }

        // 読み込み
        public void Load(BinaryReader br)
        {
            // ラダーの化
            {
                // These values go straight into the ladder network, so ladnet must already be set.
                ladnet.ID = br.ReadInt32();
                ladnet.IsUsed = br.ReadBoolean();
                ladnet.IsExpand = br.ReadBoolean();
                ladnet.Comment = br.ReadSizedString();
            }

            // プログラムタイプ
            LastProgType = (Enum_ProgramType)br.ReadInt32();

            // 配列
            {
                // 要素数
                var _count = br.ReadInt32();

                // 格納庫
                children.Clear();
                // Children are cleared without detaching them and without clamping width. Units
                // and rows are rebuilt with IDs equal to their read order.
                rows.Clear();
                for (var id = 0; id < _count; id++)
                {
                    var unit = StlUnit.Create(this, br);
                    unit.ID = id;
                    children.Add(unit);
                    rows.Add(new StlRow(this, id));
                }
            }
        }

        // 保存
        public void Save(StlNetHeader_V3 hd)
        {
            // プログラムタイプ
            hd.dwLastProgType = (int)LastProgType;

            // 配列
            if (ladnet.ProgType != Enum_ProgramType.STL)
            {
                // When the ladder network is not in STL mode, no units are stored, and the count 0
                // with a pointer of -1 marks the list as empty.
                hd.dwCount   = 0;
                hd.lpUnits   = -1;
                return;
            }

            // One header is allocated per unit, in child order, and each is sized by that unit.
            var unit_headers = children.Select(unit => FileFormat.AllocHeader((FileHeaderTypes.StlUnit_V3), unit.GetHeaderSize())).ToArray();
            hd.dwCount = Count;
            // The pointer to the first unit header is kept, or -1 when there are no units.
            hd.lpUnits = unit_headers?.FirstOrDefault()?.LPHeader ?? -1;

            // 要素
            for (var id = 0; id < Count; id++)
            {
                var unit = children[id];
                var unit_header = (StlUnitHeader_V3)unit_headers[id].Header;
                unit.Save(unit_header);
            }
        }

        // 読み込み
        public void Load(StlNetHeader_V3 hd)
        {
            // プログラムタイプ
            LastProgType = (Enum_ProgramType)hd.dwLastProgType;

            // 配列
            var lpheader = hd.lpUnits;

            // 格納庫
            Clear();
            // Headers are read one after another, and each next header is taken HeaderSize bytes
            // past the previous one.
            for (var id = 0; id < hd.dwCount; id++)
            {
                var unit_header = (StlUnitHeader_V3)FileFormat.GetHeader(lpheader, FileHeaderTypes.StlUnit_V3);
                var unit        = StlUnit.Create(this, unit_header);
                // Because Count grows with each Add, the IDs come out 0, 1, 2 and so on.
                unit.ID = Count;
                Add(unit);

                lpheader += unit_header.HeaderSize;
            }
        }

        #endregion // シリアル化

        /// <summary>
        /// Units are detached before the lists are emptied, and the width is reset to the parent's
        /// minimum, so parent must be non-null here.
        /// </summary>
        public void Clear()
        {
            foreach (var unit in children)
                unit.Parent = null;
            children.Clear();
            rows.Clear();

            Width = parent.MinWidth;
        }

        /// <summary>
        /// The new row's ID is the previous row count, and it matches the unit's new ID of Count-1.
        /// </summary>
        public void Add(IStlUnit unit)
        {
            // リストに追加
            (children).Add((StlUnit)unit);
            (rows).Add(new StlRow(this, rows.Count()));

            unit.ID = Count - 1;
            unit.Parent = this;

            // 自動拡張
            var len = (unit?.Count ?? 0) + 1;       // 命令文
            if (unit?.LadUnit?.Ex != null)
                ++len;

            if (Width < len)
                Width = len;
        }

        /// <summary>
        /// The unit's own ID is used as the list position, so it must be current. Afterwards every
        /// remaining unit and row is renumbered to its index.
        /// </summary>
        public void Remove(IStlUnit unit)
        {
            children.RemoveAt(unit.ID);
            rows.RemoveAt(unit.ID);
            unit.Parent = null;

            for (var i = 0; i < Count; i++)
                this[i].ID = rows[i].ID = i;
        }

        public void Insert(IStlUnit unit, int id)
        {
            // Only positions 1..Count are accepted, and Count appends at the end. Any other value
            // leaves the network unchanged.
            if (id <= 0 || id > Count)
                return;

            children.Insert(id, (StlUnit)unit);
            rows.Insert(id, new StlRow(this, id));
            unit.Parent = this;

            // Renumbering shifts every later unit and row up by one, so their IDs keep matching
            // their positions.
            for (var i = 0; i < Count; i++)
                this[i].ID = rows[i].ID = i;
        }

        public void Replace(IStlUnit unit, int id)
        {
            // Only positions 1..Count-1 are accepted. The old unit is detached, and the row's
            // cached comment height is cleared so it is read again from the new unit.
            if (id <= 0 || id >= Count)
                return;

            children[id].Parent = null;
            children[id] = (StlUnit)unit;
            rows[id].InvalidateMeasure();
            unit.ID = id;
            unit.Parent = this;
        }

        // サイズ調整
        public void Resize()
        {
            Resize(Width, Height);
        }
        /// <summary>
        /// Width and height are clamped only when there is a parent.
        /// </summary>
        public void Resize(int _width, int _height)
        {
            // 親のサイズ調整
            if (parent != null)
            {
                _width = Math.Max(_width, parent.MinWidth);
                _width = Math.Min(_width, parent.MaxWidth);

                _height = Math.Max(_height, parent.MinHeight);
                _height = Math.Min(_height, parent.MaxHeight);
            }

            // 横幅が少なくなる結果になる場合があるので最後に設定しなおす
            Width = _width;

            // 自分のサイズ調整
            while (Count < _height)
            {
                var unit = new StlUnit(this, StlUnitType.NULL);
                Add(unit);
            }
        }

        // 指定位置の行情報を返す
        public IStlRow GetRow(int id)
        {
            // Gives null for an id outside the row list instead of throwing.
            if (id < 0 || id >= rows.Count())
                return null;

            return rows[id];
        }

        #region プログラム状態チェック

        // 空かどうか
        public bool IsEmpty()
        {
            // The network counts as empty when every slot is null or a NULL-type unit, which
            // includes a network with no units at all.
            for (var i = 0; i < Count; i++)
            {
                var unit = this[i];
                if (unit == null || unit.Type.E == Enum_IStlUnitType.NULL || unit.Type.E == Enum_IStlUnitType.NULL)
                    continue;

                return false;
            }
            return true;
        }

        #endregion // プログラム状態チェック
        #region 情報伝達

        // ラダープログラムの変更を伝達
        public void Rebuild()
        {
            // Every ladder unit is rebuilt. This network and its parent are then marked as edited
            // and not compiled, so they must be compiled again.
            for (var i = 0; i < Count; i++)
            {
                var unit = this[i];
                if (unit == null || unit.LadUnit == null)
                    continue;

                unit.LadUnit.Rebuild();
            }

            IsModified = true;
            IsAccepted = false;

            if (Parent != null)
            {
                Parent.IsModified = true;
                Parent.IsAccepted = false;
            }
        }

        #endregion // 情報伝達
        #region 製造

        // 指定ラダータイプのブロックセルを生成
        public IStlUnit CreateMapUnit(Enum_IStlUnitType e)
        {
            // 列挙子からクラスを取得
            var type = StlUnitType.Get(e);

            // クラスからインスタンスを製造
            var unit = StlUnit.Create(this, type);

            return unit;
        }

        #endregion // 製造
        #region イベント

        // プロパティ変更通知
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setters call this before assigning a value and call IvProp1 after it.
        /// </summary>
        public void IvProp0(string name)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }

        public void IvProp1(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion // イベント
    }
}
