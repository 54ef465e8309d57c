/*
 * Holds one row of a CAM comparison table: a word-typed target constant, a bit-typed address and a
 * comparison mode, all owned by a parent CAM whose own parent creates the value objects. The row
 * is copied in and out through four paired Save/Load formats (binary stream, file element header,
 * project comm data and a named tree), plus a copy from another row. Each pair writes and reads
 * target, address and mode in the same order. The Mode setter raises PropertyChanged, but the
 * binary-stream and tree loaders assign the field directly and raise nothing.
 */
using Draverio.Common;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;


namespace Draverio.Core.Programs.Ladders.LadExs.CAMs
{
    using Draverio.Common.Files;
    using Draverio.Common.Comm.Datas;

    // 比較方法テーブルのアイテム
    public class CAMItem : IDisposable, INotifyPropertyChanged
    {
        // 値の型（共有）
        public static ILadValType ValType_Target;
        /// <summary>
        /// These types are created once, by the first item built while a root is reachable, and
        /// every later item shares them.
        /// </summary>
        public static ILadValType ValType_Address;

        CAM parent;                                   // 親
        ILadVal target;                               // ターゲット
        ILadVal address;                              // アドレス
        CAMMode mode;                                 // 比較方法

        public CAMItem(CAM _parent)
        {
            parent = _parent;

            // 未作成の場合, 初期化する
            if (ValType_Target == null) ValType_Target = Root?.CreateValType(Enum_IValDataType.WORD, "K0");
            if (ValType_Address == null) ValType_Address = Root?.CreateValType(Enum_IValDataType.BOOL, "Y0", "M0");

            // When Root is null, that is when there is no parent or the parent has no parent, both
            // types and both values stay null.
            target = Root?.CreateVal(ValType_Target);
            address = Root?.CreateVal(ValType_Address);

            // The default mode is the first entry of the shared CAMMode list.
            mode = ModeList.FirstOrDefault();
        }

        // 破棄処理
        public void Dispose()
        {
            // Only the parent link is cleared, so Root also returns null afterwards.
            parent = null;
        }

        // 親
        public CAM Parent { get { return parent; } }

        // ルート
        public ILadUnit Root { get { return Parent?.Parent; } }

        // ターゲット
        public ILadVal Target { get { return target; } }

        // アドレス
        public ILadVal Address { get { return address; } }
        
        // 比較方法
        public CAMMode Mode { get { return mode; } set { _SetMode(value); } }

        // 比較方法のリスト
        public IList<CAMMode> ModeList { get { return CAMMode.List; } }

        protected virtual void _SetMode(CAMMode value)
        {
            mode = value;
            IvProp("Mode");
        }

        // 書き込む
        public void Save(BinaryWriter bw)
        {
            // Writes 0 when the target has no stored value. The order is target, address, mode,
            // and Load(BinaryReader) must read them in that order.
            bw.Write(target.Store?.GetInt() ?? 0);              // ターゲット定数
            bw.WriteSizedString(address.Text);                  // アドレス
            bw.Write((int)mode.E);                              // 比較方法
        }

        // 読み込む
        public void Load(BinaryReader br)
        {
            // The constant is rebuilt as text with a K prefix; for example, 5 read back becomes
            // "K5".
            target.Text = "K" + br.ReadInt32();                 // ターゲット定数
            address.Text = br.ReadSizedString();                // アドレス

            // 比較方法を探す
            Enum_CAMMode emode = (Enum_CAMMode)br.ReadInt32();
            // This assigns the field, so no PropertyChanged is raised. A number with no matching
            // entry gives null.
            mode = ModeList.FirstOrDefault(_mode => _mode.E == emode);
        }
        public void Save(CAMElementHeader header)
        {
            header.dwTarget = (target.Store?.GetInt() ?? 0);               // ターゲット定数

            // 構築する
            FileFormat.AllocHeaderString(header, 0, address.Text);

            // The mode is narrowed to a byte here, and Load(CAMElementHeader) compares it back
            // against each entry cast to int.
            header.bMode = (byte)mode.E;                  // 比較方法
        }
        /// <summary>
        /// Loading goes through the Mode setter, so listeners are notified of the loaded mode.
        /// </summary>
        public void Load(CAMElementHeader header)
        {
            target.Text = string.Format("K{0}", header.dwTarget);       // ターゲット定数
            address.Text = header.spAddress.GetString();                // アドレス

            // 比較方法を探す
            Mode = ModeList.FirstOrDefault(_mode => (int)_mode.E == header.bMode);
        }

        // 複製する
        public CAMItem Clone(CAM _parent)
        {
            // The copy is built under the given parent, which may differ from this item's parent,
            // and then takes its text and mode from this item.
            CAMItem result = new CAMItem(_parent);
            result.Load(this);
            return result;
        }
        public void Load(CAMItem that)
        {
            target.Text = that.Target.Text;             // ターゲット
            address.Text = that.Address.Text;           // アドレス
            Mode = that.Mode;                           // 比較方法
        }

        // 書き込む
        public void Save(ICommProjectData data)
        {
            data.WriteInt(target.GetInt());             // ターゲット定数
            data.WriteValue(address);                   // アドレス
            // The mode goes out as one byte, and Load(ICommProjectData) matches that byte against
            // each entry cast to byte.
            data.WriteByte((byte)mode.E);               // 比較方法
        }

        // 読み込む
        public void Load(ICommProjectData data)
        {
            target.Text = "K" + data.ReadInt();         // ターゲット定数
            data.ReadValue(address);                    // アドレス

            // 比較方法を探す
            byte modebyte = data.ReadByte();
            Mode = ModeList.FirstOrDefault(_mode => (byte)_mode.E == modebyte);
        }
        public LadExTree GetTree()
        {
            LadExTree result = new LadExTree("Item", null);
            result.Children.Add(new LadExTree("Target", target.Text));
            result.Children.Add(new LadExTree("Address", address.Text));
            // The mode is stored as its display text, and Load(ILadExTree) matches against that
            // same text.
            result.Children.Add(new LadExTree("Mode", mode.ToString()));

            return result;
        }
        public void Load(ILadExTree tree)
        {
            for (int i = 0; i < tree.Count; ++i)
            {
                var child = tree[i];
                switch (child.Name)
                {
                    case "Target": target.Text = child.Data.ToString(); break;
                    case "Address": address.Text = child.Data.ToString(); break;
                    // Matching is by display text, so a saved mode is found only when the resource
                    // strings agree. Unknown child names are ignored, and a missing child keeps
                    // the current value.
                    case "Mode": mode = ModeList.FirstOrDefault(_mode => _mode.ToString().Equals(child.Data.ToString())); break;
                }
            }
        }

        // プロパティ変更
        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
