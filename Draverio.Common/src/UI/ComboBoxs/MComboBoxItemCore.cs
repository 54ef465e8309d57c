/*
 * Wraps an arbitrary object as a combo box entry. When the object implements IMComboBoxItemCore,
 * the name, comment, selection and text matching go to it. Otherwise the entry falls back to the
 * object's ToString and to matching on that text. The constructor subscribes to the object's
 * change events and Dispose removes that subscription. MComboBoxHit records where typed text
 * matched an entry, and MComboBoxError holds one error enum value.
 */
using Draverio.UDVs.Interfaces;

using System;
using System.ComponentModel;

namespace Draverio.Common.UI.ComboBoxs
{
    /// <summary>
    /// 選單內容
    /// </summary>
    public class MComboBoxItemCore : IMComboBoxItemCore, INotifyPropertyChanged
    {
        /// <summary>
        /// When the wrapped object raises change events, this wrapper stays subscribed to them
        /// until Dispose runs.
        /// </summary>
        public MComboBoxItemCore(MComboBox _parent, object _obj)
        {
            parent = _parent;
            obj = _obj;
            if (obj is INotifyPropertyChanged)
            {
                ((INotifyPropertyChanged)obj).PropertyChanged += OnPropertyChanged;
            }
        }
        public void Dispose()
        {
            if (obj is INotifyPropertyChanged)
            {
                ((INotifyPropertyChanged)obj).PropertyChanged -= OnPropertyChanged;
            }
            parent = null;
            obj = null;
        }
        private MComboBox parent;
        public MComboBox Parent { get { return parent; } }
        private object obj;
        public object Obj { get { return obj; } }
        /// <summary>
        /// Null when the wrapped object is not an IMComboBoxItemCore; the members below then treat
        /// it as a plain object.
        /// </summary>
        public IMComboBoxItemCore Core
        {
            get
            {
                if (!(obj is IMComboBoxItemCore)) return null;
                return (IMComboBoxItemCore)obj;
            }
        }
        public string Name
        {
            get
            {
                // Falls back to the object's ToString, then to an empty string when there is no
                // object, so Name is never null.
                string c = Core?.Name;
                if (c == null) c = this.obj?.ToString() ?? string.Empty;
                return c;
            }
        }
        public string Comment { get { return Core?.Comment ?? string.Empty; } }
        private bool isselected;
        public bool IsSelected { get { return isselected; } set { _SetIsSelected(value); } }
        /// <summary>
        /// The flag is kept locally so it still works for plain objects, and it is copied to Core
        /// when there is one.
        /// </summary>
        protected void _SetIsSelected(bool value)
        {
            this.isselected = value;
            if (this.Core != null) this.Core.IsSelected = value;
            IvProp("IsSelected");
        }

        public IMComboBoxHit Hit(string text)
        {
            // In text-only mode the match is a culture-aware, case-insensitive substring search in
            // Name. For example, Name "Apple" with text "ap" gives Start 0, Count 2 and RemainText
            // "ple". Text "pl" gives Start 1 and an empty RemainText, because a remainder is only
            // produced for prefix matches. Otherwise matching goes to Core, and the result is null
            // without one.
            if (parent?.IsHitTextOnly ?? false)
            {
                int index = this.Name.IndexOf(text, StringComparison.CurrentCultureIgnoreCase);
                if (index < 0) return null;
                return new MComboBoxHit(this)
                {
                    Start = index,
                    Count = text.Length,
                    RemainText =
                        index == 0 && text.Length < this.Name.Length ?
                            this.Name.Substring(text.Length) : string.Empty
                };
            }
            return Core?.Hit(text);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Only Name and Comment are forwarded as this wrapper's own changes; other property names
        /// are ignored.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Name":
                {
                    IvProp("Name");
                    break;
                }
                case "Comment":
                {
                    IvProp("Comment");
                    break;
                }
            }
        }
    }
    /// <summary>
    /// 命中結果
    /// </summary>
    public class MComboBoxHit : IMComboBoxHit, INotifyPropertyChanged, IDisposable
    {
        public MComboBoxHit(IMComboBoxItemCore _parent)
        {
            parent = _parent;
        }
        public void Dispose()
        {
            this.RemainText = string.Empty;
            this.parent = null;
        }
        private IMComboBoxItemCore parent;
        public IMComboBoxItemCore Parent { get { return parent; } }
        private int start;
        public int Start { get { return start; } set { start = value; IvProp("Start"); } }
        private int count;
        public int Count { get { return count; } set { count = value; IvProp("Count"); } }
        private string remaintext;
        public string RemainText { get { return remaintext; } set { remaintext = value; IvProp("RemainText"); } }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
    /// <summary>
    /// 控件錯誤
    /// </summary>
    public class MComboBoxError
    {
        private Enum_MComboBoxError e;
        public MComboBoxError(Enum_MComboBoxError _e)
        {
            this.e = _e;
        }
        public Enum_MComboBoxError E { get { return e; } }
    }
}
