/*
 * Hosts the text entry for one ladder line: typing in TX_Text is copied into Text, and the change
 * callbacks of Text and UnitType run UpdateTextList. UpdateTextList splits the text into tokens in
 * TextList and rebuilds UnitNameMatchList, the unit names that start with a single typed token.
 * OnPreviewKeyDown intercepts keys: Up and Down move the selection in UI_Popup's list, Return
 * inserts the selected match or raises Yes, and Escape closes the candidates or raises No.
 * UpdateLocation places the box on a Canvas beside PlacementRectange, on the side that leaves more
 * room in the parent, and runs again whenever the rectangle or the box's size changes. Keyboard
 * focus that reaches the control is passed on to TX_Text, and hiding the box clears Text.
 */
using Draverio.Common;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.View.GXWorks3.Units;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Draverio.View.GXWorks3.Lines
{
    /// <summary>
    /// GXW3LadTextLineBox.xaml の相互作用ロジック
    /// </summary>
    public partial class GXW3LadTextLineBox : System.Windows.Controls.UserControl
    {
        public GXW3LadTextLineBox()
        {
            InitializeComponent();
        }

        #region PlacementRectange

        /// <summary>
        /// Every change of the rectangle repositions the box at once through UpdateLocation; the
        /// default is default(Rect), a zero-sized rectangle at the origin.
        /// </summary>
        public static readonly DependencyProperty PlacementRectangeProperty = DependencyProperty.Register(
            nameof(PlacementRectange), typeof(Rect), typeof(GXW3LadTextLineBox), new PropertyMetadata(default(Rect), OnPropertyChanged_PlacementRectange));

        public Rect PlacementRectange
        {
            get { return (Rect)GetValue(PlacementRectangeProperty); }
            set { SetValue(PlacementRectangeProperty, value); }
        }

        static void OnPropertyChanged_PlacementRectange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3LadTextLineBox ths)
            {
                ths.OnPlacementRectangeChanged(e);
            }
        }

        protected virtual void OnPlacementRectangeChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateLocation();
        }
        #endregion
        #region ContiuneInputUnit

        /// <summary>
        /// The change hook OnContiuneInputUnitChanged does nothing here, so the value only matters
        /// to code that reads it or overrides the hook.
        /// </summary>
        public static readonly DependencyProperty ContiuneInputUnitProperty = DependencyProperty.Register(
            nameof(ContiuneInputUnit), typeof(bool), typeof(GXW3LadTextLineBox), new PropertyMetadata(false, OnPropertyChanged_ContiuneInputUnit));

        public bool ContiuneInputUnit
        {
            get { return (bool)GetValue(ContiuneInputUnitProperty); }
            set { SetValue(ContiuneInputUnitProperty, value); }
        }

        static void OnPropertyChanged_ContiuneInputUnit(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3LadTextLineBox ths)
            {
                ths.OnContiuneInputUnitChanged(e);
            }
        }


        protected virtual void OnContiuneInputUnitChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region ContinueInputComment

        /// <summary>
        /// Like ContiuneInputUnit, the value is only stored; OnContinueInputCommentChanged is
        /// empty.
        /// </summary>
        public static readonly DependencyProperty ContinueInputCommentProperty = DependencyProperty.Register(
            nameof(ContinueInputComment), typeof(bool), typeof(GXW3LadTextLineBox), new PropertyMetadata(false, OnPropertyChanged_ContinueInputComment));

        public bool ContinueInputComment
        {
            get { return (bool)GetValue(ContinueInputCommentProperty); }
            set { SetValue(ContinueInputCommentProperty, value); }
        }

        static void OnPropertyChanged_ContinueInputComment(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3LadTextLineBox ths)
            {
                ths.OnContinueInputCommentChanged(e);
            }
        }

        protected virtual void OnContinueInputCommentChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region UnitTypeList

        /// <summary>
        /// The default list in the metadata is one instance, shared by every GXW3LadTextLineBox
        /// that never sets this property.
        /// </summary>
        public static readonly DependencyProperty UnitTypeListProperty = DependencyProperty.Register(
            nameof(UnitTypeList), typeof(IList<GXW3LadTextLineUnitType>), typeof(GXW3LadTextLineBox), new PropertyMetadata(new List<GXW3LadTextLineUnitType>(), OnPropertyChanged_UnitTypeList));

        public IList<GXW3LadTextLineUnitType> UnitTypeList
        {
            get { return (IList<GXW3LadTextLineUnitType>)GetValue(UnitTypeListProperty); }
            set { SetValue(UnitTypeListProperty, value); }
        }

        static void OnPropertyChanged_UnitTypeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3LadTextLineBox ths)
            {
                ths.OnUnitTypeListChanged(e);
            }
        }

        /// <summary>
        /// Picks the first entry as UnitType, or null when the list is null or empty; a different
        /// value then re-tokenizes Text through OnUnitTypeChanged.
        /// </summary>
        protected virtual void OnUnitTypeListChanged(DependencyPropertyChangedEventArgs e)
        {
            UnitType = this.UnitTypeList?.FirstOrDefault();
        }
        #endregion
        #region UnitType

        public static readonly DependencyProperty UnitTypeProperty = DependencyProperty.Register(
            nameof(UnitType), typeof(GXW3LadTextLineUnitType), typeof(GXW3LadTextLineBox), new PropertyMetadata(null, OnPropertyChanged_UnitType));

        public GXW3LadTextLineUnitType UnitType
        {
            get { return (GXW3LadTextLineUnitType)GetValue(UnitTypeProperty); }
            set { SetValue(UnitTypeProperty, value); }
        }

        static void OnPropertyChanged_UnitType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3LadTextLineBox ths)
            {
                ths.OnUnitTypeChanged(e);
            }
        }

        /// <summary>
        /// UnitType feeds UpdateTextList twice: its converted name becomes the first token, and a
        /// type other than NULL suppresses the unit name candidates, so both are recomputed here.
        /// </summary>
        protected virtual void OnUnitTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTextList();
        }
        #endregion
        #region UnitNameList

        /// <summary>
        /// Source of the candidates: UpdateTextList filters it by prefix, and OnPreviewKeyDown uses
        /// its Count as the bound for Down. The default list is shared as with UnitTypeList.
        /// </summary>
        public static readonly DependencyProperty UnitNameListProperty = DependencyProperty.Register(
            nameof(UnitNameList), typeof(IList<GXW3UnitFormat>), typeof(GXW3LadTextLineBox), new PropertyMetadata(new List<GXW3UnitFormat>(), OnPropertyChanged_UnitNameList));

        public IList<GXW3UnitFormat> UnitNameList
        {
            get { return (IList<GXW3UnitFormat>)GetValue(UnitNameListProperty); }
            set { SetValue(UnitNameListProperty, value); }
        }

        static void OnPropertyChanged_UnitNameList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3LadTextLineBox ths)
            {
                ths.OnUnitNameListChanged(e);
            }
        }

        protected virtual void OnUnitNameListChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region UnitName

        public static readonly DependencyProperty UnitNameProperty = DependencyProperty.Register(
            nameof(UnitName), typeof(GXW3UnitFormat), typeof(GXW3LadTextLineBox), new PropertyMetadata(null, OnPropertyChanged_UnitName));

        public GXW3UnitFormat UnitName
        {
            get { return (GXW3UnitFormat)GetValue(UnitNameProperty); }
            set { SetValue(UnitNameProperty, value); }
        }

        static void OnPropertyChanged_UnitName(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3LadTextLineBox ths)
            {
                ths.OnUnitNameChanged(e);
            }
        }

        protected virtual void OnUnitNameChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region UnitNameMatchList

        /// <summary>
        /// Assigned a new list on each UpdateTextList run and on Escape and never changed in place,
        /// so each update raises a property change. An empty list is what Escape treats as the
        /// candidate list being closed.
        /// </summary>
        public static readonly DependencyProperty UnitNameMatchListProperty = DependencyProperty.Register(
            nameof(UnitNameMatchList), typeof(IList<GXW3LadTextLineUnitMatch>), typeof(GXW3LadTextLineBox), new PropertyMetadata(new List<GXW3LadTextLineUnitMatch>(), OnPropertyChanged_UnitNameMatchList));

        public IList<GXW3LadTextLineUnitMatch> UnitNameMatchList
        {
            get { return (IList<GXW3LadTextLineUnitMatch>)GetValue(UnitNameMatchListProperty); }
            set { SetValue(UnitNameMatchListProperty, value); }
        }

        static void OnPropertyChanged_UnitNameMatchList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3LadTextLineBox ths)
            {
                ths.OnUnitNameMatchListChanged(e);
            }
        }

        protected virtual void OnUnitNameMatchListChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region UnitNameMatch

        /// <summary>
        /// The chosen candidate: Return and UI_Popup_Decided act only when it is non-null, and the
        /// arrow keys scroll it into view after moving UI_Popup's list selection.
        /// </summary>
        public static readonly DependencyProperty UnitNameMatchProperty = DependencyProperty.Register(
            nameof(UnitNameMatch), typeof(GXW3LadTextLineUnitMatch), typeof(GXW3LadTextLineBox), new PropertyMetadata(null, OnPropertyChanged_UnitNameMatch));

        public GXW3LadTextLineUnitMatch UnitNameMatch
        {
            get { return (GXW3LadTextLineUnitMatch)GetValue(UnitNameMatchProperty); }
            set { SetValue(UnitNameMatchProperty, value); }
        }

        static void OnPropertyChanged_UnitNameMatch(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3LadTextLineBox ths)
            {
                ths.OnUnitNameMatchChanged(e);
            }
        }

        protected virtual void OnUnitNameMatchChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region Text

        /// <summary>
        /// Mirrors TX_Text through TX_Text_TextChanged; every change re-runs UpdateTextList.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(GXW3LadTextLineBox), new PropertyMetadata(string.Empty, OnPropertyChanged_Text));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        static void OnPropertyChanged_Text(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3LadTextLineBox ths)
            {
                ths.OnTextChanged(e);
            }
        }

        protected virtual void OnTextChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTextList();
        }
        #endregion
        #region TextList

        /// <summary>
        /// Output of UpdateTextList, one string per token; null until UpdateTextList first runs.
        /// </summary>
        public static readonly DependencyProperty TextListProperty = DependencyProperty.Register(
            nameof(TextList), typeof(IList<string>), typeof(GXW3LadTextLineBox), new PropertyMetadata(default(IList<string>), OnPropertyChanged_TextList));

        public IList<string> TextList
        {
            get { return (IList<string>)GetValue(TextListProperty); }
            set { SetValue(TextListProperty, value); }
        }

        static void OnPropertyChanged_TextList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3LadTextLineBox ths)
            {
                ths.OnTextListChanged(e);
            }
        }

        protected virtual void OnTextListChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        public void UpdateLocation()
        {
            // Without a FrameworkElement parent there is no size to compare, so the box goes just
            // below the rectangle, aligned with its left edge.
            if (!(this.Parent is FrameworkElement parent))
            {
                Canvas.SetLeft(this, this.PlacementRectange.Left);
                Canvas.SetTop(this, this.PlacementRectange.Bottom);
                return;
            }

            // right and bottom are the distances from the rectangle's left and bottom edges to the
            // parent's right and bottom edges.
            var right = parent.ActualWidth - this.PlacementRectange.Left;
            var bottom = parent.ActualHeight - this.PlacementRectange.Bottom;
            // The box stays left-aligned with the rectangle when at least half the parent's width
            // lies to the right of the rectangle's left edge; otherwise it is right-aligned with
            // it. Example: parent width 800, Left 500, Right 560, box width 200 gives 300 < 400,
            // so the box's left is 560 - 200 = 360.
            if (right >= parent.ActualWidth / 2.0)
            {
                Canvas.SetLeft(this, this.PlacementRectange.Left);
            }
            else
            {
                // ActualWidth is 0 before the first layout pass; OnRenderSizeChanged calls this
                // method again once the real size is known.
                Canvas.SetLeft(this, this.PlacementRectange.Right - this.ActualWidth);
            }
            // The same test is made vertically. The box goes below the rectangle when at least
            // half the parent's height lies under its bottom, otherwise above it with its own
            // height subtracted. UI_Popup is docked to the matching side, bottom or top.
            if (bottom >= parent.ActualHeight / 2.0)
            {
                Canvas.SetTop(this, this.PlacementRectange.Bottom);
                DockPanel.SetDock(this.UI_Popup, System.Windows.Controls.Dock.Bottom);
            }
            else
            {
                Canvas.SetTop(this, this.PlacementRectange.Top - this.ActualHeight);
                DockPanel.SetDock(this.UI_Popup, System.Windows.Controls.Dock.Top);
            }
        }

        /// \~japanense
        /// <summary>
        /// 入力されたテキストの文字ごとの情報を更新する.
        /// </summary>
        public void UpdateTextList()
        {
            // Splits Text into tokens. Separators (char.IsSeparator, which includes the ordinary
            // space but not tab) end a token, and a pair of double quotes groups separators into
            // one token that keeps its quotes. A backslash escapes the next non-separator
            // character, with n and t turned into newline and tab. Example: Text LD "a b" c\tx
            // gives LD, "a b" and c, tab, x.
            var result = new List<string>();
            var buffer = new StringBuilder();
            // islevel1 is true between an opening and a closing quote; issplit is true right after
            // a backslash that has not yet been used.
            var islevel1 = false;
            var issplit = false;
            // Checked once before the loop. For an empty Text, LastOrDefault returns '\0', which
            // is not a separator.
            var last_sep = char.IsSeparator(this.Text.LastOrDefault());
            var unittype = this.UnitType?.ToLadUnitType();
            // A unit type that converts to a non-null value puts its Name in front of the typed
            // tokens, so the result.Count test below includes it.
            if (unittype != null) result.Add(unittype.Name);

            foreach (var c in this.Text)
            {
                var submit = false;
                // Remembers whether a quote was open before this character, so the submit step for
                // a closing quote still knows the token was quoted.
                var _islevel1 = islevel1;

                // A backslash right after another backslash fails this test and is appended as a
                // literal backslash by the next branch.
                if ((c == '\\') && !issplit)
                {
                    issplit = true;
                }
                else if (!char.IsSeparator(c) && issplit)
                {
                    // Only n and t are translated; any other escaped character, such as a quote,
                    // is appended as itself and loses its special meaning.
                    switch (c)
                    {
                        case 'n': buffer.Append('\n'); break;
                        case 't': buffer.Append('\t'); break;
                        default: buffer.Append(c); break;
                    }

                    issplit = false;
                }
                // "を検出
                else if ((c == '"') && !islevel1)
                {
                    // The opening quote itself is not added to buffer.
                    islevel1 = true;
                }
                else if ((c == '"') && islevel1)
                {
                    // A closing quote ends the token even when it is empty; the submit step wraps
                    // the token back in quotes, so "" becomes a token of two quote characters.
                    islevel1 = false;
                    submit = true;
                }
                else if (char.IsSeparator(c) && !islevel1)
                {
                    // A backslash directly before a separator outside quotes escapes nothing, so
                    // it is kept as a literal backslash at the end of the token.
                    if (issplit) buffer.Append('\\');
                    submit = true;
                    issplit = false;
                }
                // ノーマル
                else
                {
                    // Ordinary characters, and separators inside quotes, are collected into the
                    // current token.
                    buffer.Append(c);
                }

                if (submit)
                {
                    // Outside quotes, empty buffers are dropped, so runs of separators never yield
                    // empty tokens.
                    if (_islevel1) result.Add($"\"{buffer}\"");
                    else if (buffer.Length > 0) result.Add(buffer.ToString());
                    buffer.Clear();
                }
            }

            // Text left at the end is added as it is; a quote that was never closed yields its
            // contents without quotes, e.g. "ab gives ab.
            if (buffer.Length > 0)
            {
                result.Add(buffer.ToString());
            }

            this.TextList = result;

            // Candidates are offered only while exactly one token is being typed. A trailing
            // separator means that token is finished, and zero tokens or several tokens leave
            // nothing to complete.
            if (last_sep || (result.Count() != 1))
            {
                this.UnitNameMatchList = new List<GXW3LadTextLineUnitMatch>();
            }
            else if (this.UnitType != null && this.UnitType.E != Enum_GXW3LadTextLineUnitType.NULL)
            {
                // A set unit type other than NULL also suppresses candidates.
                this.UnitNameMatchList = new List<GXW3LadTextLineUnitMatch>();
            }
            else
            {
                // Keeps the unit names that start with the token, ignoring case under the current
                // culture, and pairs each with the token so the item view can mark the matched
                // prefix; e.g. the token ab keeps AB and Abc but not BA.
                this.UnitNameMatchList = 
                    this.UnitNameList.Where(_unitname => _unitname.Name.StartsWith(result[0], StringComparison.CurrentCultureIgnoreCase))
                        .Select(_unitname => new GXW3LadTextLineUnitMatch(_unitname, result[0])).ToList();
            }
        }

        /// \~japanense
        /// <summary>
        ///  テキストをすべて選択する.
        /// </summary>
        public void SelectAll()
        {
            this.TX_Text.SelectAll();
        }

        public void SelectRange(int start, int count)
        {
            // Start is set first, so SelectionLength then counts from that start.
            this.TX_Text.SelectionStart = start;
            this.TX_Text.SelectionLength = count;
        }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        public event RoutedEventHandler Extension;


        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // The click is re-raised as Yes with this control, not the button, as sender; No and
            // Extension work the same way.
            this.Yes?.Invoke(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }
        private void BN_Extension_Click(object sender, RoutedEventArgs e)
        {
            this.Extension?.Invoke(this, e);
        }

        private void TX_Text_Loaded(object sender, RoutedEventArgs e)
        {
            // Gives the text box keyboard focus as soon as it loads, so typing can start without a
            // click.
            Keyboard.Focus(this.TX_Text);
        }

        private void TX_Text_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Copying into the Text property runs UpdateTextList through its change callback;
            // setting an equal string raises no change.
            this.Text = this.TX_Text.Text;
        }

        private void UI_Popup_Decided(object sender, RoutedEventArgs e)
        {
            // Without a selected candidate there is nothing to insert.
            if (this.UnitNameMatch == null) return;

            // The trailing space makes the last character a separator, so the UpdateTextList run
            // started by this change empties UnitNameMatchList and the next token starts fresh;
            // the caret is then moved past that space.
            this.Text = this.UnitNameMatch.UnitName.Name + " ";
            this.TX_Text.CaretIndex = this.Text.Length;
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
        }
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            // Focus that lands on the control itself, including the Keyboard.Focus(this) call made
            // when it becomes visible, is passed on to TX_Text.
            Keyboard.Focus(this.TX_Text);
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // On becoming visible, focus goes to the control and on to TX_Text through
            // OnGotKeyboardFocus, with the caret after the last character.
            if ((e.Property == UserControl.IsVisibleProperty) && !((bool)e.OldValue) && ((bool)e.NewValue))
            {
                Keyboard.Focus(this);
                this.TX_Text.CaretIndex = this.Text.Length;
            }
            // On becoming hidden, Text is cleared, which also re-runs UpdateTextList, so the next
            // showing starts empty.
            if ((e.Property == UserControl.IsVisibleProperty) && ((bool)e.OldValue) && !((bool)e.NewValue))
            {
                this.Text = string.Empty;
            }

        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Runs again after a size change because the right-aligned and above positions
            // subtract ActualWidth or ActualHeight.
            this.UpdateLocation();
        }

        /// \~japanense
        /// <summary>
        /// キー入力を <see cref="TextBox"/> へリダイレクトする.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            // Each of these keys sets Handled so that TX_Text never sees it; other keys pass
            // through to the text box.
            switch (e.Key)
            {
                case Key.Up:
                    e.Handled = true;
                    // Stops at the first item; with no selection (-1), Up does nothing.
                    if (this.UI_Popup.UI_ListBox.SelectedIndex <= 0) break;
                    this.UI_Popup.UI_ListBox.SelectedIndex--;
                    this.UI_Popup.UI_ListBox.ScrollIntoView(this.UnitNameMatch);
                    break;
                case Key.Down:
                    e.Handled = true;
                    // Down is bounded by UnitNameList.Count; from no selection it moves to index 0
                    // when that bound allows.
                    if (this.UI_Popup.UI_ListBox.SelectedIndex + 1 >= this.UnitNameList.Count) break;

                    this.UI_Popup.UI_ListBox.SelectedIndex++;
                    this.UI_Popup.UI_ListBox.ScrollIntoView(this.UnitNameMatch);
                    break;
                case Key.Return:
                    e.Handled = true;
                    // 確定する.
                    if (this.UnitNameMatch != null)
                    {
                        // With a candidate selected, Return inserts it exactly as the popup's
                        // Decided event does; otherwise it submits the line through Yes.
                        this.UI_Popup_Decided(this.UI_Popup, e);
                    }
                    // 入力する.
                    else
                    {
                        this.Yes?.Invoke(this, e);
                    }
                    break;
                // エスケープ
                case Key.Escape:
                    e.Handled = true;

                    // 入力ウィンドウを開いているだけであれば入力ウィンドウを閉じる.
                    if (this.UnitNameMatchList.Count > 0)
                    {
                        this.UnitNameMatchList = new List<GXW3LadTextLineUnitMatch>();
                        break;
                    }
                    // そうなければ消去する.
                    else
                    {
                        this.No?.Invoke(this, e);
                    }
                    break;
            }
        }
    }
}
