/*
 * Shows a call-signature hint as a WPF user control. It renders the callee name, an optional
 * assignment target and the inputs as one line of text, bolds the input at InputtedIndex, and
 * shows the callee's and the current input's descriptions. Setting Core moves every event
 * subscription from the old core, its AssignedObject, NameObject and input items to the new one,
 * and any change among these calls Update to rebuild the text. Tick, TickMax and Rect call
 * UpdateTick instead: Tick and TickMax set the fade, and Rect, an anchor area inside the parent,
 * sets where the control sits on the Canvas and how large it may grow. When StEditor is set,
 * placement also checks whether its completion list is visible.
 */
namespace Draverio.View.Programs.FuncBlocks.Completes.Callings
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using Draverio.Common.UI;
    using Draverio.View.Programs.STs;

    /// <summary>
    /// CallingCompleteView のクラス実装です。
    /// </summary>
    public partial class CallingCompleteView : UserControl
    {
        /// <summary>
        /// CallingCompleteView の新しいインスタンスを作成します。
        /// </summary>
        public CallingCompleteView()
        {
            // Builds the elements defined in XAML, including TL_Struct, TL_Desc and TL_InputDesc,
            // which Update writes into.
            InitializeComponent();
        }
        #region Core

        /// <summary>
        /// Core 依存関係プロパティを表現します。
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            nameof(Core),
            typeof(CallingCompleteCore),
            typeof(CallingCompleteView),
            new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>
        /// Core プロパティの値を設定、または、取得します。
        /// </summary>
        public CallingCompleteCore Core
        {
            get
            {
                return (CallingCompleteCore)this.GetValue(CoreProperty);
            }
            set
            {
                this.SetValue(CoreProperty, value);
            }
        }

        /// <summary>
        /// Core 依存関係プロパティのプロパティ変更ハンドラです。
        /// </summary>
        /// <param name="d">
        /// 依存関係プロパティのオブジェクトを表現します。
        /// </param>
        /// <param name="e">
        /// イベント引数を表現します。
        /// </param>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The registered callback is static, so it passes the change on to the owning
            // instance; any other DependencyObject is ignored.
            if (d is CallingCompleteView)
            {
                ((CallingCompleteView)d).OnCoreChanged(e);
            }
        }

        /// <summary>
        /// Core 依存関係プロパティのプロパティ変更ハンドラです。
        /// </summary>
        /// <param name="e">
        /// イベント引数を表現します。
        /// </param>
        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Detaches every handler from the outgoing core before attaching to the new one, so a
            // replaced core can no longer trigger Update on this view.
            if (e.OldValue is CallingCompleteCore)
            {
                var oldValue = (CallingCompleteCore)(e.OldValue);
                oldValue.PropertyChanging -= this.Core_PropertyChanging;
                oldValue.PropertyChanged -= this.Core_PropertyChanged;
                oldValue.InputObjects.CollectionChanged -= this.Core_InputObjects_CollectionChanged;

                // AssignedObject and NameObject may be null. Later replacements of them are
                // tracked by Core_PropertyChanging and Core_PropertyChanged rather than here.
                if (oldValue.AssignedObject != null)
                {
                    oldValue.AssignedObject.PropertyChanged -= this.Core_AssignedObject_PropertyChanged;
                }

                if (oldValue.NameObject != null)
                {
                    oldValue.NameObject.PropertyChanged -= this.Core_NameObject_PropertyChanged;
                }

                foreach (CallingCompleteItem item in oldValue.InputObjects)
                {
                    item.PropertyChanged -= this.Core_InputObject_PropertyChanged;
                }
            }

            // Attaches the same set of handlers that were removed above. Items already in
            // InputObjects are hooked here; items added later are hooked by
            // Core_InputObjects_CollectionChanged.
            if (e.NewValue is CallingCompleteCore)
            {
                var newValue = (CallingCompleteCore)(e.NewValue);
                newValue.PropertyChanging += this.Core_PropertyChanging;
                newValue.PropertyChanged += this.Core_PropertyChanged;
                newValue.InputObjects.CollectionChanged += this.Core_InputObjects_CollectionChanged;

                if (newValue.AssignedObject != null)
                {
                    newValue.AssignedObject.PropertyChanged += this.Core_AssignedObject_PropertyChanged;
                }

                if (newValue.NameObject != null)
                {
                    newValue.NameObject.PropertyChanged += this.Core_NameObject_PropertyChanged;
                }

                foreach (CallingCompleteItem item in newValue.InputObjects)
                {
                    item.PropertyChanged += this.Core_InputObject_PropertyChanged;
                }
            }

            // Also runs when the new value is null, but Update then returns at once and leaves the
            // previously rendered text in place.
            this.Update();
        }
        #endregion
        #region InputtedIndex

        /// <summary>
        /// InputtedIndex 依存関係プロパティを表現します。
        /// </summary>
        public static readonly DependencyProperty InputtedIndexProperty = DependencyProperty.Register(
            nameof(InputtedIndex),
            typeof(int),
            typeof(CallingCompleteView),
            new PropertyMetadata(-1, OnPropertyChanged_InputtedIndex));

        /// <summary>
        /// InputtedIndex プロパティの値を設定、または、取得します。
        /// </summary>
        public int InputtedIndex
        {
            get
            {
                return (int)this.GetValue(InputtedIndexProperty);
            }
            set
            {
                this.SetValue(InputtedIndexProperty, value);
            }
        }

        /// <summary>
        /// InputtedIndex 依存関係プロパティのプロパティ変更ハンドラです。
        /// </summary>
        /// <param name="d">
        /// 依存関係プロパティのオブジェクトを表現します。
        /// </param>
        /// <param name="e">
        /// イベント引数を表現します。
        /// </param>
        private static void OnPropertyChanged_InputtedIndex(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CallingCompleteView)
            {
                ((CallingCompleteView)d).OnInputtedIndexChanged(e);
            }
        }

        /// <summary>
        /// InputtedIndex 依存関係プロパティのプロパティ変更ハンドラです。
        /// </summary>
        /// <param name="e">
        /// イベント引数を表現します。
        /// </param>
        protected void OnInputtedIndexChanged(DependencyPropertyChangedEventArgs e)
        {
            // The index decides which input is bold and which input description is shown, so the
            // whole text is rebuilt.
            this.Update();
        }
        #endregion
        #region Tick

        /// <summary>
        /// Tick 依存関係プロパティを表現します。
        /// </summary>
        public static readonly DependencyProperty TickProperty = DependencyProperty.Register(
            nameof(Tick),
            typeof(int),
            typeof(CallingCompleteView),
            new PropertyMetadata(0, OnPropertyChanged_Tick));

        /// <summary>
        /// Tick プロパティの値を設定、または、取得します。
        /// </summary>
        public int Tick
        {
            get
            {
                return (int)this.GetValue(TickProperty);
            }
            set
            {
                this.SetValue(TickProperty, value);
            }
        }

        /// <summary>
        /// Tick 依存関係プロパティのプロパティ変更ハンドラです。
        /// </summary>
        /// <param name="d">
        /// 依存関係プロパティのオブジェクトを表現します。
        /// </param>
        /// <param name="e">
        /// イベント引数を表現します。
        /// </param>
        private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CallingCompleteView)
            {
                ((CallingCompleteView)d).OnTickChanged(e);
            }
        }

        /// <summary>
        /// Tick 依存関係プロパティのプロパティ変更ハンドラです。
        /// </summary>
        /// <param name="e">
        /// イベント引数を表現します。
        /// </param>
        protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e)
        {
            // Tick only affects opacity, visibility and placement, so the text is not rebuilt.
            this.UpdateTick();
        }
        #endregion
        #region TickMax

        /// <summary>
        /// TickMax 依存関係プロパティを表現します。
        /// </summary>
        public static readonly DependencyProperty TickMaxProperty = DependencyProperty.Register(
            nameof(TickMax),
            typeof(int),
            typeof(CallingCompleteView),
            new PropertyMetadata(10, OnPropertyChanged_TickMax));

        /// <summary>
        /// TickMax プロパティの値を設定、または、取得します。
        /// </summary>
        public int TickMax
        {
            get
            {
                return (int)this.GetValue(TickMaxProperty);
            }
            set
            {
                this.SetValue(TickMaxProperty, value);
            }
        }

        /// <summary>
        /// TickMax 依存関係プロパティのプロパティ変更ハンドラです。
        /// </summary>
        /// <param name="d">
        /// 依存関係プロパティのオブジェクトを表現します。
        /// </param>
        /// <param name="e">
        /// イベント引数を表現します。
        /// </param>
        private static void OnPropertyChanged_TickMax(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CallingCompleteView)
            {
                ((CallingCompleteView)d).OnTickMaxChanged(e);
            }
        }

        /// <summary>
        /// TickMax 依存関係プロパティのプロパティ変更ハンドラです。
        /// </summary>
        /// <param name="e">
        /// イベント引数を表現します。
        /// </param>
        protected virtual void OnTickMaxChanged(DependencyPropertyChangedEventArgs e)
        {
            // TickMax is the divisor of the opacity ratio, so placement and size are recomputed
            // with it.
            this.UpdateTick();
        }
        #endregion
        #region Rect

        /// <summary>
        /// Rect 依存関係プロパティを表現します。
        /// </summary>
        public static readonly DependencyProperty RectProperty = DependencyProperty.Register(
            nameof(Rect),
            typeof(Rect),
            typeof(CallingCompleteView),
            new PropertyMetadata(default(Rect), OnPropertyChanged_Rect));

        /// <summary>
        /// Rect プロパティの値を設定、または、取得します。
        /// </summary>
        public Rect Rect
        {
            get
            {
                return (Rect)this.GetValue(RectProperty);
            }
            set
            {
                this.SetValue(RectProperty, value);
            }
        }

        /// <summary>
        /// Rect 依存関係プロパティのプロパティ変更ハンドラです。
        /// </summary>
        /// <param name="d">
        /// 依存関係プロパティのオブジェクトを表現します。
        /// </param>
        /// <param name="e">
        /// イベント引数を表現します。
        /// </param>
        private static void OnPropertyChanged_Rect(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CallingCompleteView)
            {
                ((CallingCompleteView)d).OnRectChanged(e);
            }
        }

        /// <summary>
        /// Rect 依存関係プロパティのプロパティ変更ハンドラです。
        /// </summary>
        /// <param name="e">
        /// イベント引数を表現します。
        /// </param>
        protected virtual void OnRectChanged(DependencyPropertyChangedEventArgs e)
        {
            // Rect is the anchor area the control is placed beside, so any change to it moves the
            // control.
            this.UpdateTick();
        }
        #endregion
        #region StEditor

        /// <summary>
        /// 記憶領域の値を直接参照します。
        /// </summary>
        private StEditor steditor;

        /// <summary>
        /// StEditor プロパティの値を設定、または、取得します。
        /// </summary>
        public StEditor StEditor
        {
            get
            {
                return this.steditor;
            }
            set
            {
                // This is a plain field, not a dependency property, so setting it has no effect on
                // placement until the next UpdateTick.
                this.steditor = value;
            }
        }
        #endregion
        /// <summary>
        /// Core の内容に沿って、UI を更新をします。
        /// </summary>
        public void Update()
        {
            var core = this.Core;
            if (core == null)
            {
                return;
            }

            // bIndex and eIndex mark the character range of the input at InputtedIndex. They stay
            // -1 when no input has that index, which selects the plain-text branch below.
            var buffer = new StringBuilder();
            var bIndex = -1;
            var eIndex = -1;

            // With an assignment target, its type and "name := " come before the callee name;
            // without one, the callee's own type is the prefix. Example: AssignedObject Type
            // "INT", Name "r", NameObject Name "F", inputs "a" and "b" give "INT r := F(a,b);".
            if (core.AssignedObject != null)
            {
                if (string.IsNullOrEmpty(core.AssignedObject.Type) == false)
                {
                    buffer.Append(core.AssignedObject.Type);
                    buffer.Append(" ");
                }
                buffer.Append(core.AssignedObject.Name);
                buffer.Append(" := ");
            }
            else if (core.NameObject != null)
            {
                if (string.IsNullOrEmpty(core.NameObject.Type) == false)
                {
                    buffer.Append(core.NameObject.Type);
                    buffer.Append(" ");
                }
            }
            if (core.NameObject != null)
            {
                buffer.Append(core.NameObject.Name);
            }
            buffer.Append("(");

            // Count() is the LINQ extension and is evaluated again on every pass of the loop.
            for (var i = 0; i < core.InputObjects.Count(); i++)
            {
                var item = core.InputObjects[i];

                if (i > 0)
                {
                    buffer.Append(",");
                }

                // The start is taken after the comma is appended, so the separator is never bold;
                // the range covers the item's type and name.
                if (i == this.InputtedIndex)
                {
                    bIndex = buffer.Length;
                }

                if (string.IsNullOrEmpty(item.Type) == false)
                {
                    buffer.Append(item.Type);
                    buffer.Append(" ");
                }

                buffer.Append(item.Name);

                if (i == this.InputtedIndex)
                {
                    eIndex = buffer.Length;
                }
            }

            buffer.Append(");");

            var text = buffer.ToString();

            // Example: "F(a,b);" with InputtedIndex 1 gives bIndex 4 and eIndex 5, so the runs are
            // "F(a,", a bold "b" and ");".
            if (bIndex >= 0 && eIndex >= 0)
            {
                // Text and the existing Inlines are both cleared, so the three runs added next are
                // the block's only content.
                this.TL_Struct.Text = string.Empty;
                this.TL_Struct.Inlines.Clear();
                this.TL_Struct.Inlines.Add(new Run(text.SafeSub(0, bIndex)));
                this.TL_Struct.Inlines.Add(new Run(text.SafeSub(bIndex, eIndex - bIndex)) { FontWeight = FontWeights.Bold });
                this.TL_Struct.Inlines.Add(new Run(text.SafeSub(eIndex)));
            }
            else
            {
                // No input is highlighted, so the whole signature is shown as one plain string.
                this.TL_Struct.Inlines.Clear();
                this.TL_Struct.Text = text;
            }

            // Left empty when there is no NameObject or it has no description.
            this.TL_Desc.Text = core.NameObject?.Description ?? string.Empty;

            // InputtedIndex defaults to -1 and may be larger than the number of inputs, so it is
            // range-checked before indexing.
            if (this.InputtedIndex >= 0 && this.InputtedIndex < core.InputObjects.Count())
            {
                this.TL_InputDesc.Text = core.InputObjects[this.InputtedIndex].Description;
            }
            else
            {
                this.TL_InputDesc.Text = string.Empty;
            }
        }

        /// <summary>
        /// UI を更新をします。
        /// </summary>
        protected void UpdateTick()
        {
            // Opacity is Tick divided by TickMax: Tick 5 with the default TickMax of 10 gives 0.5.
            // A Tick of 0 collapses the control entirely.
            this.Opacity = this.Tick / (double)this.TickMax;
            this.Visibility = this.Tick == 0
                ? Visibility.Collapsed
                : Visibility.Visible;

            // Placement runs only when the parent is a FrameworkElement, and Canvas.SetLeft and
            // SetTop take effect only when that parent is a Canvas.
            if (this.Parent is FrameworkElement)
            {
                var parent = (FrameworkElement)this.Parent;
                // rBorder is the space left of Rect.Right and lBorder the space right of
                // Rect.Left; tBorder is the space above Rect and bBorder the space below it. The
                // control takes the roomier side on each axis. Example: a parent 800 wide with
                // Rect from 600 to 650 gives rBorder 650 and lBorder 200, so the control's right
                // edge is aligned to 650 and MaxWidth becomes 650.
                var rBorder = this.Rect.Right;
                var lBorder = parent.ActualWidth - this.Rect.Left;
                var tBorder = this.Rect.Top;
                var bBorder = parent.ActualHeight - this.Rect.Bottom;
                var mwidth = Math.Max(rBorder, lBorder);
                var mheight = Math.Max(tBorder, bBorder);
                var mleft = rBorder >= lBorder ? this.Rect.Right - this.ActualWidth : this.Rect.Left;
                var mtop = tBorder >= bBorder ? this.Rect.Top - this.ActualHeight : this.Rect.Bottom;

                // 補完に隠れてしまう予測があったので回避。
                // もっと良い方法があったかもしれない。
                // 現状だと左右のMaxWidthが取れない。
                if (this.steditor != null && this.steditor.UI_Complete.IsVisible)
                {
                    // While the completion list is visible, the vertical choice is reversed. The
                    // control sits on the side with less room, and its height is capped to that
                    // smaller space.
                    mheight = Math.Min(tBorder, bBorder);
                    mtop = tBorder < bBorder ? this.Rect.Top - this.ActualHeight : this.Rect.Bottom;
                }

                Canvas.SetLeft(this, mleft);
                Canvas.SetTop(this, mtop);

                this.MaxWidth = mwidth;
                // MaxHeight grows with Opacity, so the control opens vertically as Tick rises
                // toward TickMax. For example, 300 of free height at opacity 0.5 caps the height
                // at 150.
                this.MaxHeight = mheight * this.Opacity;
            }
        }

        /// <summary>
        /// PropertyChanging is raised before the value is replaced, so core.AssignedObject and
        /// core.NameObject here are still the outgoing objects and can be detached.
        /// </summary>
        private void Core_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (!(sender is CallingCompleteCore))
            {
                return;
            }

            var core = (CallingCompleteCore)sender;

            switch (e.PropertyName)
            {
                case nameof(core.AssignedObject):

                    if (core.AssignedObject != null)
                    {
                        core.AssignedObject.PropertyChanged -= this.Core_AssignedObject_PropertyChanged;
                    }

                    break;
                case nameof(core.NameObject):

                    if (core.NameObject != null)
                    {
                        core.NameObject.PropertyChanged -= this.Core_NameObject_PropertyChanged;
                    }

                    break;
            }
        }

        /// <summary>
        /// Pairs with Core_PropertyChanging by hooking the incoming object. It then rebuilds the
        /// text for any change of the core, including properties not listed in the switch.
        /// </summary>
        private void Core_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is CallingCompleteCore))
            {
                return;
            }

            var core = (CallingCompleteCore)sender;

            switch (e.PropertyName)
            {
                case nameof(core.AssignedObject):

                    if (core.AssignedObject != null)
                    {
                        core.AssignedObject.PropertyChanged += this.Core_AssignedObject_PropertyChanged;
                    }

                    break;
                case nameof(core.NameObject):

                    if (core.NameObject != null)
                    {
                        core.NameObject.PropertyChanged += this.Core_NameObject_PropertyChanged;
                    }

                    break;
            }
            this.Update();
        }

        /// <summary>
        /// Any property change on the assigned object redraws the whole signature.
        /// </summary>
        private void Core_AssignedObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Update();
        }

        /// <summary>
        /// Any property change on the callee object, including its description, redraws the whole
        /// display.
        /// </summary>
        private void Core_NameObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Update();
        }

        /// <summary>
        /// Keeps the per-item subscriptions in step with the collection: removed items are unhooked
        /// and added items are hooked before the text is rebuilt.
        /// </summary>
        private void Core_InputObjects_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (CallingCompleteItem item in e.OldItems)
                {
                    item.PropertyChanged -= this.Core_InputObject_PropertyChanged;
                }
            }

            if (e.NewItems != null)
            {
                foreach (CallingCompleteItem item in e.NewItems)
                {
                    item.PropertyChanged += this.Core_InputObject_PropertyChanged;
                }
            }

            this.Update();
        }

        /// <summary>
        /// Any change to a single input item, such as its name or type, rebuilds the full signature
        /// text.
        /// </summary>
        private void Core_InputObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Update();
        }
    }
}
