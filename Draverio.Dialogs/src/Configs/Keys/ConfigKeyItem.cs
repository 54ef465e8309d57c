/*
 * Holds one command row of a key-assignment editor: the command, a pending new key, a remove-key
 * flag and a duplicate flag. Key works out the effective gesture in priority order. Removal comes
 * first, then the pending new key, then the first KeyGesture on the command, then the first
 * KeyGesture on the prototype from App.MC.GetPrototype. KeyText, KeyTextWeight and Foreground are
 * computed from these fields and have no storage of their own. Each setter therefore raises
 * PropertyChanged for every computed property it affects.
 */
using Draverio.Common;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using c = Draverio.Common.Properties.Resources;

namespace Draverio.Dialogs.Configs.Keys
{
    /// <summary>
    /// コンフィグ用のキーの項目
    /// </summary>
    public class ConfigKeyItem : Draverio.Common.Configs.Keys.IConfigKeyItem, INotifyPropertyChanged
    {
        // フィールド

        /// <summary> コマンド </summary>
        private Draverio.Common.UI.IMCommand command;
        /// <summary> 新しく割り当てるキー </summary>
        private KeyGesture newkey;
        /// <summary> キーを削除する </summary>
        private bool isremovekey;

        /// <summary> 重複検知 </summary>
        private bool isduplicate;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ConfigKeyItem(Draverio.Common.UI.IMCommand _command)
        {
            // Each row starts with no pending key, so Key falls back to the command's own gestures
            // until NewKey is set.
            this.command = _command;
            this.newkey = null;
        }
        
        // IConfigKeyItem 実装

        /// <summary> コマンド </summary>
        public Draverio.Common.UI.IMCommand Command
        { get { return this.command; } }
        /// <summary> コマンドの名前 </summary>
        public string Name
        { get { return this._GetName(); } }
        /// <summary> 種類の名前 </summary>
        public string EnumText
        { get { return (this.command == null) ? string.Empty : this.command.E.ToString(); } }
        /// <summary> キー </summary>
        public InputGesture Key
        { get { return this._GetKey(); } }
        /// <summary> キーの表示 </summary>
        public string KeyText
        { get { return this._GetKeyText(); } }
        /// <summary> 新しく割り当てるキー </summary>
        public KeyGesture NewKey
        { get { return this.newkey; } set { this._SetNewKey(value); } }
        /// <summary> キーを削除する </summary>
        public bool IsRemoveKey
        { get { return this.isremovekey; } set { this._SetIsRemoveKey(value); } }
        /// <summary> キーテキストの太さ </summary>
        public FontWeight KeyTextWeight
        { get { return (this.newkey == null) ? FontWeights.Normal : FontWeights.Heavy; } }
        /// <summary> デバッグ用ツールチップ </summary>
        public object DebugToolTip
        { get { return null; } }

        /// <summary> 重複検知 </summary>
        public bool IsDuplicate
        {
            // Whatever sets this flag is outside this class. Here it only drives the row's colour.
            get { return this.isduplicate; }
            set
            {
                this.isduplicate = value;
                // Foreground is computed from isduplicate, so it has to be announced alongside
                // IsDuplicate for a bound view to recolour the row.
                this.IvProp("IsDuplicate");
                this.IvProp("Foreground");
            }
        }

        //----------------------------------------------------------------------

        /// <summary> コマンドの名前 </summary>
        protected string _GetName()
        {
            // With no command, Name and EnumText both give an empty string.
            if (this.command == null) { return string.Empty; }
            // A non-empty FullName wins. Otherwise LangText is used, and if LangText is null then
            // Name is null too.
            if (!string.IsNullOrEmpty(this.command.FullName?.ToString())) { return this.command.FullName.ToString(); }
            return this.command.LangText?.ToString();
        }

        /// <summary> キー </summary>
        protected KeyGesture _GetKey()
        {
            // Removal takes precedence even over a pending new key, which stays stored. Clearing
            // the flag brings that key back.
            if (this.isremovekey) { return null; }

            // 新しいキー
            if (this.newkey != null) { return this.newkey; }

            // Without a command there is nothing left to fall back on.
            if (this.command == null) { return null; }
            {
                // コマンド
                for (int i = 0; i < this.command.InputGestures.Count; i++)
                {
                    // Only KeyGesture entries count, so other InputGesture kinds such as mouse
                    // gestures are skipped. The first match in list order is returned.
                    if (this.command.InputGestures[i] is KeyGesture)
                    {
                        return (KeyGesture)this.command.InputGestures[i];
                    }
                }
                // プロトタイプ
                var proto = Draverio.Common.App.MC.GetPrototype(this.command);
                // A prototype that isn't a RoutedUICommand, including null, gives no key.
                if (proto is RoutedUICommand)
                {
                    var routed = (RoutedUICommand)proto;
                    for (int i = 0; i < routed.InputGestures.Count; i++)
                    {
                        if (routed.InputGestures[i] is KeyGesture)
                        {
                            return (KeyGesture)routed.InputGestures[i];
                        }
                    }
                }
            }

            // Reaching here means no source had a KeyGesture, so KeyText shows the no-key message.
            return null;
        }

        /// <summary> キーの表示 </summary>
        protected string _GetKeyText()
        {
            var key = this._GetKey();
            var builder = new StringBuilder();
            // A null key, whether removed or never assigned, shows the resource text for having no
            // key.
            if (key == null) { return c.Message_NoKey; }
            // Modifiers are written in a fixed order: Win, Ctrl, Shift, Alt. For example, Shift
            // plus Control with Key.S gives "Ctrl+Shift+S", whatever order they were combined in.
            if (key.Modifiers != ModifierKeys.None)
            {
                if ((key.Modifiers & ModifierKeys.Windows) != ModifierKeys.None) { builder.Append("Win+"); }
                if ((key.Modifiers & ModifierKeys.Control) != ModifierKeys.None) { builder.Append("Ctrl+"); }
                if ((key.Modifiers & ModifierKeys.Shift) != ModifierKeys.None) { builder.Append("Shift+"); }
                if ((key.Modifiers & ModifierKeys.Alt) != ModifierKeys.None) { builder.Append("Alt+"); }
            }
            // The Key enum's member name is appended, so Key.D1 shows as "D1" and Key.OemPlus as
            // "OemPlus".
            builder.Append(key.Key);
            return builder.ToString();
        }

        /// <summary> 新しいキー </summary>
        protected void _SetNewKey(KeyGesture value)
        {
            // Key, KeyText and KeyTextWeight are all computed from newkey, so each is announced
            // for bound views to re-read.
            this.newkey = value;
            this.IvProp("NewKey");
            this.IvProp("Key");
            this.IvProp("KeyText");
            this.IvProp("KeyTextWeight");
        }

        /// <summary> キーを削除する </summary>
        protected void _SetIsRemoveKey(bool value)
        {
            // NewKey itself is left unchanged. Only the effective key and its display are
            // announced.
            this.isremovekey = value;
            this.IvProp("Key");
            this.IvProp("KeyText");
            this.IvProp("KeyTextWeight");
        }

        //--------------------------------------------------------------------------

        /// <summary> 色 </summary>
        public Brush Foreground
        {
            get
            {
                // Red marks a row flagged as a duplicate. All other rows are black.
                if (this.isduplicate) { return Brushes.Red; }
                return Brushes.Black;
            }
        }
        
        //==========================================================================

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary> プロパティ変更通知 </summary>
        protected void IvProp(string name)
        {
            // Raises PropertyChanged for one property name, and only while a handler is attached.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        //==========================================================================
    }
}
