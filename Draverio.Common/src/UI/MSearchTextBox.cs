/*
 * A search box control that raises FindRequest with the typed text when Enter is pressed, when the
 * find button is clicked, when a recent word is picked, or after the text has stopped changing for
 * a few seconds. A one-second DispatcherTimer exists only while the control is visible.
 * TextChanged only sets a flag, and the timer counts quiet ticks before it calls PostFindRequest.
 * PostFindRequest also moves the text to the front of a recent-word list kept per SourceKey in a
 * static dictionary that every instance shares, and SaveRecents and LoadRecents carry that
 * dictionary to and from XML. The file also holds the event argument type and two tab controls
 * whose templates come from resources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Draverio.Common.UI
{
    public partial class MSearchTextBox : UserControl
    {
        /// <summary>
        /// Chooses which recent-word list in the shared dictionary this instance reads and writes.
        /// When it is empty, PostFindRequest records nothing and LX_Recent shows an empty array.
        /// </summary>
        public static readonly DependencyProperty
            SourceKeyProperty = DependencyProperty.Register("SourceKey", typeof(string), typeof(MSearchTextBox), new PropertyMetadata(string.Empty, OnPropertyChanged_SourceKey));
        public string SourceKey
        {
            get { return (string)GetValue(SourceKeyProperty); }
            set { SetValue(SourceKeyProperty, value); }
        }
        private static void OnPropertyChanged_SourceKey(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MSearchTextBox) { (d as MSearchTextBox).OnSourceKeyChanged(e); }
        }
        protected virtual void OnSourceKeyChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty
            EmptyToolTipProperty = DependencyProperty.Register("EmptyToolTip", typeof(string), typeof(MSearchTextBox), new PropertyMetadata(string.Empty, OnPropertyChanged_EmptyToolTip));
        public string EmptyToolTip
        {
            get { return (string)GetValue(EmptyToolTipProperty); }
            set { SetValue(EmptyToolTipProperty, value); }
        }
        private static void OnPropertyChanged_EmptyToolTip(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MSearchTextBox) { (d as MSearchTextBox).OnEmptyToolTipChanged(e); }
        }
        protected virtual void OnEmptyToolTipChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        
        /// <summary>
        /// Cleared by BN_FindClose_Click after it empties the input; nothing else in this class
        /// sets it.
        /// </summary>
        public static readonly DependencyProperty
            IsFindingProperty = DependencyProperty.Register("IsFinding", typeof(bool), typeof(MSearchTextBox), new PropertyMetadata(false, OnPropertyChanged_IsFinding));
        public bool IsFinding
        { 
            get { return (bool)GetValue(IsFindingProperty); }
            set { SetValue(IsFindingProperty, value); }
        }
        private static void OnPropertyChanged_IsFinding(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MSearchTextBox) { (d as MSearchTextBox).OnIsFindingChanged(e); }
        }
        protected virtual void OnIsFindingChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Set true by the recent button, and set false after a request is posted or when focus
        /// moves outside the control and its popup.
        /// </summary>
        public static readonly DependencyProperty
            IsDropDownOpenProperty = DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(MSearchTextBox), new PropertyMetadata(false, OnPropertyChanged_IsDropDownOpen));
        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }
        private static void OnPropertyChanged_IsDropDownOpen(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MSearchTextBox) { (d as MSearchTextBox).OnIsDropDownOpenChanged(e); }
        }
        protected virtual void OnIsDropDownOpenChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        
        // ------------------------------------------------------------
        // 静的プロパティ
        // ------------------------------------------------------------
        private static readonly Dictionary<string, IList<string>> _g_recentwords = new Dictionary<string, IList<string>>();

        /// <summary>
        /// Appends one "List" element per key with its "Key" value, then one "Word" child per word
        /// in list order, so the most recent word comes first. It does not clear xe beforehand.
        /// </summary>
        public static void SaveRecents(XElement xe)
        {
            foreach (KeyValuePair<string, IList<string>> xkv in _g_recentwords)
            {
                XElement xlist = xe.AddC("List");
                xlist.SetV("Key", xkv.Key);
                foreach (string xword in xkv.Value)
                {
                    xlist.AddC("Word").SetValue(xword);
                }
            }
        }
        
        // ------------------------------------------------------------
        // 静的メソッド
        // ------------------------------------------------------------
        public static void LoadRecents(XElement xe)
        {
            // Loading replaces all history rather than merging into it. Words go into a
            // List<string> so that PostFindRequest can later Remove and Insert on them.
            _g_recentwords.Clear();
            foreach (XElement xlist in xe.Elements("List"))
            {
                string xkey = xlist.GetV("Key");
                List<String> ms = new List<String>();
                foreach (XElement xword in xlist.Elements("Word"))
                {
                    ms.Add(xword.Value);
                }
                // If a key appears twice in the XML, the first list wins and later ones are
                // dropped.
                if (!_g_recentwords.ContainsKey(xkey))
                {
                    _g_recentwords.Add(xkey, ms);
                }
            }
        }
        
        // ------------------------------------------------------------
        // メンバ変数
        // ------------------------------------------------------------
        private DispatcherTimer findtimer;
        /// <summary>
        /// Set by TextChanged and consumed by the next timer tick, which uses it to restart the
        /// quiet-tick count.
        /// </summary>
        private bool istextchanged;
        /// <summary>
        /// Becomes true once a request has been posted for the current text, which stops the timer
        /// from counting until the text changes again.
        /// </summary>
        private bool istextfound;
        private int textchangedtick;
        
        // ------------------------------------------------------------
        // メソッド
        // ------------------------------------------------------------
        public MSearchTextBox()
        {
            InitializeComponent();
        }

        public event FindRequestEventHandler FindRequest;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == UIElement.IsVisibleProperty)
            {
                if (!(bool)e.OldValue && (bool)e.NewValue)
                {
                    // The timer is created on each hidden-to-visible transition and released on
                    // the reverse, so a hidden control does not poll.
                    this.findtimer = App.MW.CreateDispatcherTimer(DispatcherPriority.Normal);
                    this.findtimer.Interval = TimeSpan.FromSeconds(1);
                    this.findtimer.Tick += this.FindTimer_Tick;
                    this.findtimer.Start();
                }
                if ((bool)e.OldValue && !(bool)e.NewValue)
                {
                    App.MW.DisposeDispatcherTimer(this.findtimer);
                    this.findtimer.Tick -= this.FindTimer_Tick;
                    this.findtimer = null;
                }
            }
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            try
            {
                // A null focus target or one that is not a DependencyObject means focus left the
                // control, so the drop-down closes and its selection is cleared.
                if (!(e.NewFocus is DependencyObject))
                {
                    this.IsDropDownOpen = false;
                    this.LX_Recent.SelectedItem = null;
                    return;
                }
                DependencyObject xdp = e.NewFocus as DependencyObject;
                // GD_Popup is checked separately because popup content lives in its own visual
                // tree, not under this control.
                if (!this.IsAncestorOf(xdp) && !this.GD_Popup.IsAncestorOf(xdp))
                {
                    this.IsDropDownOpen = false;
                    this.LX_Recent.SelectedItem = null;
                }
            }
            catch (Exception)
            {
                // Any exception from the ancestor checks, such as a focus target that is not a
                // visual, is treated as focus leaving.
                this.IsDropDownOpen = false;
                this.LX_Recent.SelectedItem = null;
            }

        }
        protected void PostFindRequest()
        {
            // The flags are set before the empty-text check, so even an empty post stops the timer
            // from counting again.
            this.istextfound = true;
            this.istextchanged = false;
            if (string.IsNullOrEmpty(this.TX_Input.Text)) { return; }
            this.FindRequest?.Invoke(this, new FindRequestEventArgs(this.TX_Input.Text));
            this.IsDropDownOpen = false;
            // 再構築
            if (string.IsNullOrEmpty(this.SourceKey)) { return; }
            IList<string> xlist = null;
            // The list is created on the first post for a SourceKey and then stays in the shared
            // dictionary.
            if (!_g_recentwords.TryGetValue(this.SourceKey, out xlist))
            {
                xlist = new List<string>();
                _g_recentwords.Add(this.SourceKey, xlist);
            }
            // Removing before inserting moves a repeated word to the front instead of duplicating
            // it. For example, ["a","b","c"] searched with "b" becomes ["b","a","c"].
            xlist.Remove(this.TX_Input.Text);
            xlist.Insert(0, this.TX_Input.Text);
            // Trims from the end so that only the 20 most recent words remain.
            while (xlist.Count() > 20)
            {
                xlist.RemoveAt(xlist.Count() - 1);
            }
        }
        
        // ------------------------------------------------------------
        // イベント
        // ------------------------------------------------------------
        private void FindTimer_Tick(object sender, EventArgs e)
        {
            // After the last keystroke, the first tick only resets the state. The following ticks
            // raise the count to 1, 2 and 3, and the third of them posts. A request therefore
            // fires about three to four seconds after typing stops.
            if (this.istextchanged)
            {
                this.istextfound = false;
                this.istextchanged = false;
                this.textchangedtick = 0;
                return;
            }
            if (this.istextfound) { return; }
            this.textchangedtick += 1;
            if (this.textchangedtick >= 3)
            {
                this.PostFindRequest();
            }
        }
        private void TX_Input_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.istextchanged = true;
        }
        private void TX_Input_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Marked handled so the TextBox does not process Return itself.
                e.Handled = true;
                this.PostFindRequest();
            }
        }
        private void BN_Find_Click(object sender, RoutedEventArgs e)
        {
            this.PostFindRequest();
        }
        private void BN_FindClose_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the text raises TextChanged, so the timer resets. Its later post then finds
            // empty text and raises no event.
            this.TX_Input.Text = string.Empty;
            this.IsFinding = false;
        }
        private void BN_FindRecent_Click(object sender, RoutedEventArgs e)
        {
            this.IsDropDownOpen = true;
        }
        private void LX_Recent_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IList<string> xlist = null;
            // ItemsSource is reassigned each time the list becomes visible. A List<string> sends
            // no change notifications, so this reassignment is what picks up words added since the
            // list was last shown.
            if (this.LX_Recent.IsVisible &&
                !string.IsNullOrEmpty(this.SourceKey) &&
                _g_recentwords.TryGetValue(this.SourceKey, out xlist))
            {
                this.LX_Recent.ItemsSource = xlist;
            }
            else
            {
                this.LX_Recent.ItemsSource = new string[0];
            }
        }
        private void LX_Recent_Item_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.LX_Recent_Item_IvFindRequest(sender);
        }
        private void LX_Recent_Item_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.LX_Recent_Item_IvFindRequest(sender);
            }
        }
        /// <summary>
        /// Both mouse and Return on an item come through here. Only a ListBoxItem sender is acted
        /// on.
        /// </summary>
        private void LX_Recent_Item_IvFindRequest(object sender)
        {
            if (!(sender is ListBoxItem)) { return; }
            ListBoxItem xlbi = sender as ListBoxItem;
            // The item's DataContext is the recent word. Setting the text raises TextChanged, but
            // PostFindRequest clears istextchanged right afterwards, so the timer does not post
            // the same text again.
            this.TX_Input.Text = xlbi.DataContext?.ToString() ?? string.Empty;
            this.PostFindRequest();
        }
    }
    
    public class FindRequestEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the text that was in the input when the request was posted.
        /// </summary>
        public FindRequestEventArgs(string _text)
        {
            this.Text = _text;
        }
        public string Text { get; private set; }
    }
    
    public class MTabLeftList : TabControl
    {
        public MTabLeftList()
        {
            // FindResource throws if no resource with this key can be reached from the control, so
            // the template must be defined in the application's resources.
            this.Template = (ControlTemplate)this.FindResource("Template_MTabLeftList");
        }
    }
    public class MTabLeftListItem : TabItem
    {
        public MTabLeftListItem()
        {
            // Uses the same lookup as MTabLeftList, with the item's own template key.
            this.Template = (ControlTemplate)this.FindResource("Template_MTabLeftListItem");
        }
    }
}
