/*
 * Represents one monitor-table row, built on ValInitItem, that shows a device store's live value,
 * comment and highlight brush and writes a set value back through App.MC.ComRunner. The base item
 * gets no list; this type keeps its own ValMoniList parent and takes ValSys from it. Changing the
 * store or data type raises notifications for the displayed value, comment and background. Save
 * and Load map the row to a MonitorItemHeader, and Write sends the set value to the device and
 * then unlocks D and R stores.
 */
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using Draverio.Common.Programs.Values;
using Draverio.Common.Files;
using Draverio.Common.Collection;
using System.Windows.Threading;
using System.Windows.Media;
using Draverio.Common.Properties;
using Draverio.Common.UI.Colors;
using Draverio.Common;
using Draverio.Common.Mains.Monitor;
using System.Windows;
using Draverio.Core.Programs.Ladders;

namespace Draverio.Core.Programs.Values
{
    /// <summary>
    /// Monitor以外では、<see cref="MonitorItemHeader"/>を使わない、保存形式使わない。
    /// </summary>
    public class ValMoniItem : ValInitItem, IValMoniItem, IMonitorViewportElement
    {
        private ValMoniList parent;
        private bool isvisible;
        private bool isreadonly;
        private ValMoniString stringaux;

        private int monitick;

        /// <summary>
        /// The base class is given a null list, so list access goes through the parent field here
        /// and through the ValSys override.
        /// </summary>
        public ValMoniItem (ValMoniList _parent) : base (null)
        {
            this.parent = _parent;
            this.stringaux = new ValMoniString(this);
        }

        /************************************************************************************/
        #region " Implements "

        public override void Dispose()
        {
            base.Dispose();
            this.stringaux?.Dispose();
            this.stringaux = null;
            this.parent = null;
        }

        #endregion

        /************************************************************************************/
        #region " Props "

        public new ValMoniList Parent { get { return this.parent; } }
        IValMoniList IValMoniItem.Parent { get { return this.Parent; } }
        public string ShowValue { get { return this._GetShowValue(); } }
        public bool IsVisible { get { return this.isvisible; } set { this._SetIsVisible(value); } }
        /// <summary>
        /// Returns null once the item has no parent list, for example after Dispose.
        /// </summary>
        public override IValSystem ValSys { get { return this.parent?.ValSys; } }
        public bool IsReadOnly { get { return this.isreadonly; } set { this._SetIsReadOnly(value); } }
        public string Comment
        {
            get
            {
                // Word-bit stores use a per-bit comment selected by Arg, and other stores use
                // their owner's single comment. Without a store or owner, the getter returns an
                // empty string and the setter does nothing.
                if(this.Store?.Parent != null)
                {
                    if (this.Store.IsWordBit) return this.Store.Parent.GetCommentWbs(this.Store.Arg);
                    else return this.Store.Parent.Comment;
                }

                return string.Empty;
            }
            set
            {
                if (this.Store?.Parent != null)
                {
                    if (this.Store.IsWordBit) this.Store.Parent.SetCommentWbs(this.Store.Arg, value);
                    else this.Store.Parent.Comment = value;
                }
            }
        }
        public override IEnumerable<IValDataType> DataTypes
        {
            get
            {
                // The order of checks matters: access type comes first, then BOOL devices, then CV
                // with index 200 or more before other CV. For example, CV210 gives ListCV200 and
                // CV10 gives ListCV0.
                if (this.Store == null) return new IValDataType[0]; // EmptyList
                if (this.Store.Acc.E == Enum_IValAccessType.IsWordBit) return ValDataType.ListWordBit;
                if (this.Store.Acc.E == Enum_IValAccessType.IsBitWord) return ValDataType.ListBitWord;
                if (this.Store.Bas.DefaultDataType.E == Enum_IValDataType.BOOL) return ValDataType.ListM;
                if (this.Store.Bas.E == Enum_IValBaseType.CV && this.Store.Idx >= 200) return ValDataType.ListCV200;
                if (this.Store.Bas.E == Enum_IValBaseType.CV) return ValDataType.ListCV0;
                if (this.Store.Bas.E == Enum_IValBaseType.TV) return ValDataType.ListTV;

                return ValDataType.ListMonitorD;
            }
        }
        public ValMoniString StringAux { get { return this.stringaux; } }
        IValMoniString IValMoniItem.StringAux { get { return this.StringAux; } }
        public Brush Background
        {
            get
            {
                ColorUnit v0 = App.RS[Enum_ColorUsage.ElementTable, Enum_ColorStatus.Background];
                ColorUnit vr = App.RS[Enum_ColorUsage.ElementTable, Enum_ColorStatus.BoolOn];
                // The BoolOn brush is used only for a BOOL store whose value is nonzero, and all
                // other cases get the background brush. Either brush is null if its colour entry
                // is missing.
                if (this.Store == null || this.Store.Dat.E != Enum_IValDataType.BOOL)
                {
                    return v0?.Brush;
                }
                if (this.Store.GetInt() == 0) return v0?.Brush;
                else return vr?.Brush;
            }
        }

        #endregion
        #region " ES "

        /// <summary>
        /// PropertyChanging is raised before the field changes and PropertyChanged after it.
        /// </summary>
        protected virtual void _SetIsVisible (bool value)
        {
            this.IvProp0(nameof(this.IsVisible));
            this.isvisible = value;
            this.IvProp1(nameof(this.IsVisible));
        }
        protected virtual void _SetIsReadOnly(bool value)
        {
            this.IvProp0(nameof(this.IsReadOnly));
            this.isreadonly = value;
            this.IvProp1(nameof(this.IsReadOnly));
        }
        protected override void _SetSetValue(string value)
        {
            // The text is stored as it is, without the base processing; Write runs that processing
            // just before sending.
            this.setvalue = value;
            this.IvProp(nameof(this.SetValue));
        }
        protected override void _SetDataType(IValDataType value)
        {
            // IsReadOnly is forced to true around the base call and then restored, raising a
            // changing and changed pair each time, and the shown value and background are then
            // refreshed.
            bool isreadonly = this.IsReadOnly;
            this.IsReadOnly = true;
            base._SetDataType(value);
            this.IsReadOnly = isreadonly;
            this.IvValueChanged();
        }
        protected override void _SetName(string value)
        {
            bool isreadonly = this.IsReadOnly;
            this.IsReadOnly = true;
            base._SetName(value);
            this.IsReadOnly = isreadonly;
        }

        /// <summary>
        /// STRING items show the auxiliary string text, other items show the store's value, and
        /// items with no store show "0".
        /// </summary>
        protected virtual string _GetShowValue()
        {
            IValDataType type = this.DataType;
            if (type?.E == Enum_IValDataType.STRING) return this.StringAux.Text;
            if (this.Store != null) return this.Store.ShowValue;
            return "0";
        }
        /// <summary>
        /// After the store changes, the shown value and comment are refreshed.
        /// </summary>
        protected override void _SetStore(IValStore value)
        {
            base._SetStore(value);
            this.IvProp(nameof(this.ShowValue));
            this.IvProp(nameof(this.Comment));
        }

        #endregion

        /************************************************************************************/
        #region " IvSFile "

        public void Save (MonitorItemHeader header)
        {
            // The name goes into string slot 0 and the data type's enum value into a byte. The
            // store's intra type, intra address and argument are written only when a store exists,
            // each cast to a byte.
            FileFormat.AllocHeaderString(header, 0, this.Name);

            header.bDataType = (byte)(this.DataType?.E ?? 0);

            if (this.Store != null)
            {
                header.bIntraType = (byte)(this.Store.Vzb?.E ?? 0);
                header.bIntraAddr = (byte)(this.Store.Vzi);
                header.bFlag = (byte)(this.Store.Arg);
            }
        }

        public void Load (MonitorItemHeader header)
        {
            this.Name = FileFormat.GetString(header.spName);
            // When Lad.UsedDBCD is false, stored type values of 6 or more are raised by one; for
            // example, a stored 6 loads as enum value 7. The intra fields written by Save are not
            // read back here.
            this.DataType = ValDataType.Get((Enum_IValDataType)(
                header.bDataType + 
                    ((Lad.UsedDBCD == false && header.bDataType >= 6) ? 1 : 0)));
        }

        #endregion
        #region " IMV "

        int IMonitorViewportElement.Tick { get { return this.monitick; } set { this.monitick = value; }  }

        protected override void InvalidateCompile()
        {
            return;
        }

        #endregion

        /************************************************************************************/
        #region " IvRun "

        /// <summary>
        /// 書き込み処理
        /// </summary>
        public void Write()
        {
            // STRING values go to WriteText unchanged. All other values first pass through the
            // base set-value processing, which runs even when there is no store or the item is
            // read-only. Values are sent only when a store exists and the item is not read-only.
            if (this.DataType?.E == Enum_IValDataType.STRING)
            {
                if (this.Store == null) return;
                if (this.IsReadOnly) return;

                App.MC.ComRunner.WriteText(this.Store, this.setvalue);
                return;
            }

            /* 代入文字列を決める Bit,Word */
            base._SetSetValue(this.setvalue);
            if (this.Store == null) return;
            if (this.IsReadOnly) return;

            /* 書き込み処理 */
            App.MC.ComRunner.Write(this.Store, this.setvalue);

            /* ロック解除 */
            if ((this.Store.Bas?.E != Enum_IValBaseType.D || this.Store.IsBitWord) && this.Store.Bas?.E != Enum_IValBaseType.R) return;
            // This is reached only for D stores not accessed as bit-word and for any R store;
            // other stores return before the unlock.
            App.MC.ComRunner.Unlock(this.Store);
        }

        #endregion
        #region " IvEvent "

        public event PropertyChangingEventHandler PropertyChanging;

        #endregion
        #region " IvInvoker "

        protected void IvProp0(string name) { this.PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name)); }
        /// <summary>
        /// The changed notification just forwards to the base IvProp.
        /// </summary>
        protected void IvProp1(string name) { this.IvProp(name); }

        /// <summary>コンパイラ更新時に呼び出されるイベントプロパティ。</summary>
        public void IvValueChanged()
        {
            // Refreshes the two values that depend on the device's current state.
            this.IvProp(nameof(this.ShowValue));
            this.IvProp(nameof(this.Background));
        }

        private void OnViewIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        protected override void OnInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnInfoPropertyChanged(sender, e);
            // A Comment change on the info is raised again on this item, so bound comment cells
            // update.
            if (e.PropertyName == nameof(this.Comment)) this.IvProp(nameof(this.Comment));
        }

        #endregion
    }
}
