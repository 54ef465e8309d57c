/*
 * Edits the content and layout of one selected UDV object, held in Core, from a panel inside a
 * UDVObjectDialog. When Core changes, the control subscribes to its PropertyChanged event, and
 * Update chooses what is edited: the text or image itself, a content control's content, or the
 * Value of a trigger from a triggers group. It then loads padding, alignment and combo box text
 * colour into the dependency properties, and resets the content-type choices. Property callbacks
 * form a chain: EditingTrigger sets EditingContent, EditingContent sets ContentType, and a
 * ContentType with no matching content creates a new UDVText or UDVImage. Every new EditingContent
 * is written back to the trigger or content control. The isloadinglayout and isloadingfont flags
 * stop values that are being loaded from being saved back at once.
 */
using Draverio.Common.Collection;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVContentSetting.xaml 的交互逻辑
    /// </summary>
    public partial class UDVContentSetting : UserControl, IComponentConnector
    {
        /// <summary>
        /// 构造函数。
        /// </summary>
        public UDVContentSetting()
        {
            // InitializeComponent must run before ContentType is set below, because
            // OnContentTypeChanged reads the named elements UI_Text and UI_Image.
            InitializeComponent();
            // Loaded finds the enclosing dialog and Unloaded drops it, so ControlDialogCondition
            // only reaches a dialog while this control is in the tree.
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
            // The default ContentTypeList has one entry per Enum_UDVContentType value. If its
            // first entry is Text or Image, OnContentTypeChanged creates a fresh editing object
            // during construction. No Core is set yet, so that object is not written anywhere.
            ContentType = ContentTypeList.FirstOrDefault();
        }



        /// <summary>
        /// 对话框。
        /// </summary>
        private UDVObjectDialog dialog;
        /// <summary>
        /// 正在加载布局参数。
        /// </summary>
        private bool isloadinglayout;
        /// <summary>
        /// 正在加载字体参数。
        /// </summary>
        private bool isloadingfont;



        /// <summary>
        /// 核心对象。
        /// </summary>
        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        /// <summary>
        /// 依赖属性：Core
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(nameof(Core), typeof(IUDVObject), typeof(UDVContentSetting),
                new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// 处理依赖项属性已更改事件的实现。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Each dependency property in this class uses this pattern: a static callback checks
            // the sender type and forwards to a protected virtual instance handler, which a
            // subclass can override.
            if (d is UDVContentSetting control)
                control.OnCoreChanged(e);
        }
        /// <summary>
        /// 依赖属性回调：Core
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old object is detached before the new one is attached, so only the current Core
            // drives OnCorePropertyChanged. Without this, edits to a previously shown object would
            // still rerun Update here.
            if (e.OldValue is IUDVObject oldvalue)
                oldvalue.PropertyChanged -= OnCorePropertyChanged;
            // After this, Update runs before the layout and font loads, and the content-type list
            // is reset last. The Visibility chosen below overrides the one Update set. A GIF image
            // or media object is tested first, so it stays collapsed even if it also matches a
            // later interface. A null Core reaches the final else and is collapsed.
            if (e.NewValue is IUDVObject newvalue)
                newvalue.PropertyChanged += OnCorePropertyChanged;
            // 更新事务。
            Update();
            // 加载布局参数。
            LoadContentLayout();
            // 加载字体参数。
            LoadCommonFont();
            // 组件显示效果。
            if (Core is IUDVGifImage)
                Visibility = System.Windows.Visibility.Collapsed;
            else if (Core is IUDVMedia)
                Visibility = System.Windows.Visibility.Collapsed;
            else if (Core is IUDVText || Core is IUDVImage || Core is IUDVContentControl || Core is IUDVComboBox)
                Visibility = System.Windows.Visibility.Visible;
            else Visibility = System.Windows.Visibility.Collapsed;
            // 根据组件类型确定可选的内容类型。
            if (Core is IUDVText)
            {
                // A text object is edited in place. The list offers only Text, and EditingContent
                // is Core itself, so OnContentTypeListChanged selects Text and nothing new is
                // created.
                ContentTypeList = new List<UDVContentType>()
                {
                    new UDVContentType(Enum_UDVContentType.Text),
                };
                // The selector is hidden whenever only one content type is offered, since there is
                // nothing to choose.
                SP_ContentType.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (Core is IUDVImage)
            {
                // An image object is edited in place. It gets an Image-only list, which matches
                // its own kind.
                ContentTypeList = new List<UDVContentType>()
                {
                    new UDVContentType(Enum_UDVContentType.Image),
                };
                SP_ContentType.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (Core != null && (Core.Flags & Enum_UDVFlag.ImageOnly) != 0)
            {
                // An object with the ImageOnly flag gets only Image. Example: a content control
                // flagged ImageOnly whose content is a text finds no Text entry in
                // OnContentTypeListChanged, so it falls back to Image. OnContentTypeChanged then
                // writes a new UDVImage into the control in place of the text. The null check is
                // needed because this branch is reached while Core is being cleared.
                ContentTypeList = new List<UDVContentType>()
                {
                    new UDVContentType(Enum_UDVContentType.Image),
                };
                // The selector is hidden because only one content type is offered.
                SP_ContentType.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                // Text comes first, so a content control that allows both kinds defaults to text
                // when its current content is neither kind.
                ContentTypeList = new List<UDVContentType>()
                {
                    new UDVContentType(Enum_UDVContentType.Text),
                    new UDVContentType(Enum_UDVContentType.Image),
                };
                // When the current content is neither text nor image, the fallback to Text makes
                // OnContentTypeChanged build a new UDVText and store it as the control's Content,
                // if the selected entry actually changes.
                SP_ContentType.Visibility = System.Windows.Visibility.Visible;
            }
        }



        /// <summary>
        /// 是否作为内容的持有者。
        /// </summary>
        public bool IsContentTriggersGroup
        {
            // Only Update assigns this value: true when the edited content comes from a triggers
            // group, false in the other branches that set it.
            get { return (bool)GetValue(IsContentTriggersGroupProperty); }
            protected set { SetValue(IsContentTriggersGroupProperty, value); }
        }

        /// <summary>
        /// 依赖属性：IsContentTriggersGroup
        /// </summary>
        public static readonly DependencyProperty IsContentTriggersGroupProperty =
            DependencyProperty.Register(nameof(IsContentTriggersGroup), typeof(bool), typeof(UDVContentSetting),
                new PropertyMetadata(false, OnPropertyChanged_IsContentTriggersGroup));
        /// <summary>
        /// 处理依赖项属性已更改事件的实现。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_IsContentTriggersGroup(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVContentSetting control)
                control.OnIsContentTriggersGroupChanged(e);
        }
        /// <summary>
        /// 依赖属性回调：IsContentTriggersGroup
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnIsContentTriggersGroupChanged(DependencyPropertyChangedEventArgs e)
        {
        }



        /// <summary>
        /// 触发器列表。
        /// </summary>
        public IList<IUDVTrigger> TriggerList
        {
            // The default list is one instance kept in the property metadata and shared by every
            // instance that has not assigned its own. This class never adds to it.
            get { return (IList<IUDVTrigger>)GetValue(TriggerListProperty); }
            set { SetValue(TriggerListProperty, value); }
        }

        /// <summary>
        /// 依赖属性：TriggerList
        /// </summary>
        public static readonly DependencyProperty TriggerListProperty =
            DependencyProperty.Register(nameof(TriggerList), typeof(IList<IUDVTrigger>), typeof(UDVContentSetting),
                new PropertyMetadata(new List<IUDVTrigger>(), OnPropertyChanged_TriggerList));
        /// <summary>
        /// 处理依赖项属性已更改事件的实现。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_TriggerList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVContentSetting control)
                control.OnTriggerListChanged(e);
        }
        /// <summary>
        /// 依赖属性回调：TriggerList
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnTriggerListChanged(DependencyPropertyChangedEventArgs e)
        {
            // Selecting a list also selects its first trigger. An empty list gives a null
            // EditingTrigger, which leaves EditingContent unchanged. This is why Update assigns
            // EditingContent itself after an empty TriggerList.
            EditingTrigger = TriggerList?.FirstOrDefault();
        }

        /// <summary>
        /// 被编辑的触发器。
        /// </summary>
        public IUDVTrigger EditingTrigger
        {
            get { return (IUDVTrigger)GetValue(EditingTriggerProperty); }
            set { SetValue(EditingTriggerProperty, value); }
        }

        /// <summary>
        /// 依赖属性：EditingTrigger
        /// </summary>
        public static readonly DependencyProperty EditingTriggerProperty =
            DependencyProperty.Register(nameof(EditingTrigger), typeof(IUDVTrigger), typeof(UDVContentSetting),
                new PropertyMetadata(null, OnPropertyChanged_EditingTrigger));
        /// <summary>
        /// 处理依赖项属性已更改事件的实现。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_EditingTrigger(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVContentSetting control)
                control.OnEditingTriggerChanged(e);
        }
        /// <summary>
        /// 依赖属性回调：EditingTrigger
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnEditingTriggerChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only a non-null trigger replaces EditingContent. Clearing the trigger keeps whatever
            // content was shown.
            if (EditingTrigger != null)
                EditingContent = EditingTrigger.Value;
            // The dialog is told the index of the newly selected trigger, so its condition view
            // follows the selection.
            ControlDialogCondition();
        }
        /// <summary>
        /// 被编辑的内容。
        /// </summary>
        public IUDVObject EditingContent
        {
            // Setting this property starts OnEditingContentChanged, which picks the content type,
            // writes the object back to its owner and switches the layout rows.
            get { return (IUDVObject)GetValue(EditingContentProperty); }
            set { SetValue(EditingContentProperty, value); }
        }

        /// <summary>
        /// 依赖属性：EditingContent
        /// </summary>
        public static readonly DependencyProperty EditingContentProperty =
            DependencyProperty.Register(nameof(EditingContent), typeof(IUDVObject), typeof(UDVContentSetting),
                new PropertyMetadata(null, OnPropertyChanged_EditingContent));
        /// <summary>
        /// 处理依赖项属性已更改事件的实现。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_EditingContent(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Forwards to OnEditingContentChanged.
            if (d is UDVContentSetting control)
                control.OnEditingContentChanged(e);
        }
        /// <summary>
        /// 依赖属性回调：EditingContent
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnEditingContentChanged(DependencyPropertyChangedEventArgs e)
        {
            // 自动确定内容类型。
            if (EditingContent is IUDVText)
                ContentType = ContentTypeList.FirstOrDefault(_ct => _ct.E == Enum_UDVContentType.Text);
            else if (EditingContent is IUDVImage)
                ContentType = ContentTypeList.FirstOrDefault(_ct => _ct.E == Enum_UDVContentType.Image);
            // 写回被编辑内容。
            if (EditingTrigger != null)
            {
                // ContentType has just been set from the content's own kind, so
                // OnContentTypeChanged finds a match and creates nothing. If the current list has
                // no entry of that kind, ContentType becomes null and both editors are hidden. The
                // reference check skips the write when the trigger already holds this object, as
                // when the content was read from it.
                if (EditingTrigger.Value != EditingContent)
                    EditingTrigger.Value = EditingContent;
            }
            else if (Core is IUDVContentControl core)
            {
                // Without a trigger, the content goes into a content control's Content. With any
                // other Core, nothing is written back, because a text or image Core is itself the
                // edited object.
                if (core.Content != EditingContent)
                    core.Content = EditingContent;
            }
            // 对于文本组件视为容器件。
            if (EditingContent == Core && EditingContent is IUDVText)
            {
                // A text Core is edited in place, so padding and content alignment do not apply
                // and only text alignment is shown. LoadLayout and SaveLayout use the same
                // Core-is-text test.
                SP_HorizontalPadding.Visibility = System.Windows.Visibility.Collapsed;
                SP_VerticalPadding.Visibility = System.Windows.Visibility.Collapsed;
                SP_ContentAlignment.Visibility = System.Windows.Visibility.Collapsed;
                SP_TextAlignment.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // Edited content placed inside another object uses margin and alignment, while
                // text alignment is hidden.
                SP_HorizontalPadding.Visibility = System.Windows.Visibility.Visible;
                SP_VerticalPadding.Visibility = System.Windows.Visibility.Visible;
                SP_ContentAlignment.Visibility = System.Windows.Visibility.Visible;
                SP_TextAlignment.Visibility = System.Windows.Visibility.Collapsed;
            }
        }



        /// <summary>
        /// 内容类型列表。
        /// </summary>
        public IList<UDVContentType> ContentTypeList
        {
            get { return (IList<UDVContentType>)GetValue(ContentTypeListProperty); }
            set { SetValue(ContentTypeListProperty, value); }
        }

        /// <summary>
        /// 依赖属性：ContentTypeList
        /// </summary>
        public static readonly DependencyProperty ContentTypeListProperty =
            DependencyProperty.Register(nameof(ContentTypeList), typeof(IList<UDVContentType>), typeof(UDVContentSetting),
                new PropertyMetadata(Enum.GetValues(typeof(Enum_UDVContentType)).Cast<Enum_UDVContentType>().Select(e => new UDVContentType(e)).ToArray()
                    , OnPropertyChanged_ContentTypeList));
        /// <summary>
        /// 处理依赖项属性已更改事件的实现。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_ContentTypeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVContentSetting control)
                control.OnContentTypeListChanged(e);
        }
        /// <summary>
        /// 依赖属性回调：ContentTypeList
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnContentTypeListChanged(DependencyPropertyChangedEventArgs e)
        {
            // This keeps the kind of the current content when the new list offers it, and
            // otherwise falls back to the first entry. Example: with list {Text, Image} and an
            // image as EditingContent, Image is selected. With list {Image} and a text as
            // EditingContent, Image is selected by fallback. An empty list gives null.
            ContentType = ContentTypeList.FirstOrDefault(_ct =>
                    (_ct.E == Enum_UDVContentType.Text && EditingContent is IUDVText)
                    || (_ct.E == Enum_UDVContentType.Image && EditingContent is IUDVImage))
                ?? ContentTypeList.FirstOrDefault();
        }
        /// <summary>
        /// 内容类型。
        /// </summary>
        public UDVContentType ContentType
        {
            get { return (UDVContentType)GetValue(ContentTypeProperty); }
            set { SetValue(ContentTypeProperty, value); }
        }

        /// <summary>
        /// 依赖属性：ContentType
        /// </summary>
        public static readonly DependencyProperty ContentTypeProperty =
            DependencyProperty.Register(nameof(ContentType), typeof(UDVContentType), typeof(UDVContentSetting),
                new PropertyMetadata(null, OnPropertyChanged_ContentType));
        /// <summary>
        /// 处理依赖项属性已更改事件的实现。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_ContentType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Forwards to OnContentTypeChanged.
            if (d is UDVContentSetting control)
                control.OnContentTypeChanged(e);
        }
        /// <summary>
        /// 依赖属性回调：ContentType
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnContentTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            // The null-conditional gives null when no type is selected, so both editors are
            // collapsed.
            UI_Text.Visibility = ContentType?.E == Enum_UDVContentType.Text ? Visibility.Visible : Visibility.Collapsed;
            UI_Image.Visibility = ContentType?.E == Enum_UDVContentType.Image ? Visibility.Visible : Visibility.Collapsed;
            // A null ContentType matches no case, so no content is created.
            switch (ContentType?.E)
            {
                case Enum_UDVContentType.Text:
                    {
                        // Content of the chosen kind is kept, so selecting the current type again
                        // does not throw the user's text away.
                        if (EditingContent is IUDVText) break;
                        // The new object is assigned to EditingContent, whose callback writes it
                        // into the trigger or content control in place of the previous content.
                        var _editingcontent = new UDVText() { SizeToContent = true };
                        EditingContent = _editingcontent;
                    }
                    break;
                case Enum_UDVContentType.Image:
                    {
                        // Content of the chosen kind is kept, so selecting the current type again
                        // does not throw the user's image away.
                        if (EditingContent is IUDVImage) break;
                        // As with text, the new image replaces the owner's previous content
                        // through OnEditingContentChanged.
                        var _editingcontent = new UDVImage() { SizeToContent = true };
                        EditingContent = _editingcontent;
                    }
                    break;
            }
        }



        /// <summary>
        /// 水平补空白。
        /// </summary>
        public double PaddingLeft
        {
            get { return (double)GetValue(PaddingLeftProperty); }
            set { SetValue(PaddingLeftProperty, value); }
        }

        /// <summary>
        /// 依赖属性：PaddingLeft
        /// </summary>
        public static readonly DependencyProperty PaddingLeftProperty =
            DependencyProperty.Register(nameof(PaddingLeft), typeof(double), typeof(UDVContentSetting),
                new PropertyMetadata(0d, OnPropertyChanged_PaddingLeft));
        /// <summary>
        /// 处理依赖项属性已更改事件的实现。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_PaddingLeft(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVContentSetting control)
                control.OnPaddingLeftChanged(e);
        }
        /// <summary>
        /// 依赖属性回调：PaddingLeft
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPaddingLeftChanged(DependencyPropertyChangedEventArgs e)
        {
            // LoadLayout sets the four paddings one at a time with this flag raised. Without the
            // guard, loading PaddingLeft would save at once and write the other three sides, still
            // holding the previous object's values, onto the new target.
            if (isloadinglayout) return;
            // 保存参数。
            SaveContentLayout();
        }

        /// <summary>
        /// 水平补空白。
        /// </summary>
        public double PaddingRight
        {
            get { return (double)GetValue(PaddingRightProperty); }
            set { SetValue(PaddingRightProperty, value); }
        }

        /// <summary>
        /// 依赖属性：PaddingRight
        /// </summary>
        public static readonly DependencyProperty PaddingRightProperty =
            DependencyProperty.Register(nameof(PaddingRight), typeof(double), typeof(UDVContentSetting),
                new PropertyMetadata(0d, OnPropertyChanged_PaddingRight));
        /// <summary>
        /// 处理依赖项属性已更改事件的实现。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_PaddingRight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVContentSetting control)
                control.OnPaddingRightChanged(e);
        }
        /// <summary>
        /// 依赖属性回调：PaddingRight
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPaddingRightChanged(DependencyPropertyChangedEventArgs e)
        {
            // Same guard as PaddingLeft. Any single side change rewrites the whole Margin in
            // SaveLayout.
            if (isloadinglayout) return;
            // 保存参数。
            SaveContentLayout();
        }

        /// <summary>
        /// 垂直补空白。
        /// </summary>
        public double PaddingTop
        {
            get { return (double)GetValue(PaddingTopProperty); }
            set { SetValue(PaddingTopProperty, value); }
        }

        /// <summary>
        /// 依赖属性：PaddingTop
        /// </summary>
        public static readonly DependencyProperty PaddingTopProperty =
            DependencyProperty.Register(nameof(PaddingTop), typeof(double), typeof(UDVContentSetting),
                new PropertyMetadata(0d, OnPropertyChanged_PaddingTop));
        /// <summary>
        /// 处理依赖项属性已更改事件的实现。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_PaddingTop(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVContentSetting control)
                control.OnPaddingTopChanged(e);
        }
        /// <summary>
        /// 依赖属性回调：PaddingTop
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPaddingTopChanged(DependencyPropertyChangedEventArgs e)
        {
            // Same guard as PaddingLeft. Any single side change rewrites the whole Margin in
            // SaveLayout.
            if (isloadinglayout) return;
            // 保存参数。
            SaveContentLayout();
        }

        /// <summary>
        /// 垂直补空白。
        /// </summary>
        public double PaddingBottom
        {
            get { return (double)GetValue(PaddingBottomProperty); }
            set { SetValue(PaddingBottomProperty, value); }
        }

        /// <summary>
        /// 依赖属性：PaddingBottom
        /// </summary>
        public static readonly DependencyProperty PaddingBottomProperty =
            DependencyProperty.Register(nameof(PaddingBottom), typeof(double), typeof(UDVContentSetting),
                new PropertyMetadata(0d, OnPropertyChanged_PaddingBottom));
        /// <summary>
        /// 处理依赖项属性已更改事件的实现。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_PaddingBottom(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVContentSetting control)
                control.OnPaddingBottomChanged(e);
        }
        /// <summary>
        /// 依赖属性回调：PaddingBottom
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPaddingBottomChanged(DependencyPropertyChangedEventArgs e)
        {
            // Same guard as PaddingLeft. Any single side change rewrites the whole Margin in
            // SaveLayout.
            if (isloadinglayout) return;
            // 保存参数。
            SaveContentLayout();
        }

        /// <summary>
        /// 统一的补空白。
        /// </summary>
        public bool UniformPadding
        {
            get { return (bool)GetValue(UniformPaddingProperty); }
            set { SetValue(UniformPaddingProperty, value); }
        }

        /// <summary>
        /// 依赖属性：UniformPadding
        /// </summary>
        public static readonly DependencyProperty UniformPaddingProperty =
            DependencyProperty.Register(nameof(UniformPadding), typeof(bool), typeof(UDVContentSetting),
                new PropertyMetadata(false, OnPropertyChanged_UniformPadding));
        /// <summary>
        /// 处理依赖项属性已更改事件的实现。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_UniformPadding(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVContentSetting control)
                control.OnUniformPaddingChanged(e);
        }
        /// <summary>
        /// 依赖属性回调：UniformPadding
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnUniformPaddingChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// 垂直对齐选项列表。
        /// </summary>
        public IList<VerticalAlignment> ContentVerticalAlignmentList
        {
            // The default option order puts Center first, matching the property's default value.
            get { return (IList<VerticalAlignment>)GetValue(ContentVerticalAlignmentListProperty); }
            set { SetValue(ContentVerticalAlignmentListProperty, value); }
        }

        /// <summary>
        /// 依赖属性：ContentVerticalAlignmentList
        /// </summary>
        public static readonly DependencyProperty ContentVerticalAlignmentListProperty =
            DependencyProperty.Register(nameof(ContentVerticalAlignmentList), typeof(IList<VerticalAlignment>), typeof(UDVContentSetting),
                new PropertyMetadata(new List<VerticalAlignment>
                { VerticalAlignment.Center, VerticalAlignment.Stretch, VerticalAlignment.Top, VerticalAlignment.Bottom }, OnPropertyChanged_ContentVerticalAlignmentList));
        /// <summary>
        /// 处理依赖项属性已更改事件的实现。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_ContentVerticalAlignmentList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVContentSetting control)
                control.OnContentVerticalAlignmentListChanged(e);
        }
        /// <summary>
        /// 依赖属性回调：ContentVerticalAlignmentList
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnContentVerticalAlignmentListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 垂直对齐。
        /// </summary>
        public VerticalAlignment ContentVerticalAlignment
        {
            // Center is the default until LoadLayout reads a value from the edited object.
            get { return (VerticalAlignment)GetValue(ContentVerticalAlignmentProperty); }
            set { SetValue(ContentVerticalAlignmentProperty, value); }
        }

        /// <summary>
        /// 依赖属性：ContentVerticalAlignment
        /// </summary>
        public static readonly DependencyProperty ContentVerticalAlignmentProperty =
            DependencyProperty.Register(nameof(ContentVerticalAlignment), typeof(VerticalAlignment), typeof(UDVContentSetting),
                new PropertyMetadata(VerticalAlignment.Center, OnPropertyChanged_ContentVerticalAlignment));
        /// <summary>
        /// 处理依赖项属性已更改事件的实现。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_ContentVerticalAlignment(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVContentSetting control)
                control.OnContentVerticalAlignmentChanged(e);
        }
        /// <summary>
        /// 依赖属性回调：ContentVerticalAlignment
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnContentVerticalAlignmentChanged(DependencyPropertyChangedEventArgs e)
        {
            // Skipped while loading. Otherwise the alignment is saved along with the margins.
            if (isloadinglayout) return;
            // 保存参数。
            SaveContentLayout();
        }

        /// <summary>
        /// 水平对齐方式选项列表。
        /// </summary>
        public IList<HorizontalAlignment> ContentHorizontalAlignmentList
        {
            get { return (IList<HorizontalAlignment>)GetValue(ContentHorizontalAlignmentListProperty); }
            set { SetValue(ContentHorizontalAlignmentListProperty, value); }
        }

        /// <summary>
        /// 依赖属性：ContentHorizontalAlignmentList
        /// </summary>
        public static readonly DependencyProperty ContentHorizontalAlignmentListProperty =
            DependencyProperty.Register(nameof(ContentHorizontalAlignmentList), typeof(IList<HorizontalAlignment>), typeof(UDVContentSetting),
                new PropertyMetadata(new List<HorizontalAlignment>
                { HorizontalAlignment.Center, HorizontalAlignment.Stretch, HorizontalAlignment.Left, HorizontalAlignment.Right }, OnPropertyChanged_ContentHorizontalAlignmentList));
        /// <summary>
        /// 处理依赖项属性已更改事件的实现。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_ContentHorizontalAlignmentList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVContentSetting control)
                control.OnContentHorizontalAlignmentListChanged(e);
        }
        /// <summary>
        /// 依赖属性回调：ContentHorizontalAlignmentList
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnContentHorizontalAlignmentListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 水平对齐方式。
        /// </summary>
        public HorizontalAlignment ContentHorizontalAlignment
        {
            // Center is the default until LoadLayout reads a value from the edited object.
            get { return (HorizontalAlignment)GetValue(ContentHorizontalAlignmentProperty); }
            set { SetValue(ContentHorizontalAlignmentProperty, value); }
        }

        /// <summary>
        /// 依赖属性：ContentHorizontalAlignment
        /// </summary>
        public static readonly DependencyProperty ContentHorizontalAlignmentProperty =
            DependencyProperty.Register(nameof(ContentHorizontalAlignment), typeof(HorizontalAlignment), typeof(UDVContentSetting),
                new PropertyMetadata(HorizontalAlignment.Center, OnPropertyChanged_ContentHorizontalAlignment));
        /// <summary>
        /// 处理依赖项属性已更改事件的实现。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_ContentHorizontalAlignment(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVContentSetting control)
                control.OnContentHorizontalAlignmentChanged(e);
        }
        /// <summary>
        /// 依赖属性回调：ContentHorizontalAlignment
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnContentHorizontalAlignmentChanged(DependencyPropertyChangedEventArgs e)
        {
            // Skipped while loading. Otherwise the alignment is saved along with the margins.
            if (isloadinglayout) return;
            // 保存参数。
            SaveContentLayout();
        }



        /// <summary>
        /// 文本对齐方式选项列表。
        /// </summary>
        public IList<HorizontalAlignment> TextAlignmentList
        {
            get { return (IList<HorizontalAlignment>)GetValue(TextAlignmentListProperty); }
            set { SetValue(TextAlignmentListProperty, value); }
        }

        /// <summary>
        /// 依赖属性：TextAlignmentList
        /// </summary>
        public static readonly DependencyProperty TextAlignmentListProperty =
            DependencyProperty.Register(nameof(TextAlignmentList), typeof(IList<TextAlignment>), typeof(UDVContentSetting),
                new PropertyMetadata(new List<TextAlignment> { TextAlignment.Left, TextAlignment.Center, TextAlignment.Right }, OnPropertyChanged_TextAlignmentList));
        /// <summary>
        /// 处理依赖项属性已更改事件的实现。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_TextAlignmentList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVContentSetting control)
                control.OnTextAlignmentListChanged(e);
        }
        /// <summary>
        /// 依赖属性回调：TextAlignmentList
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnTextAlignmentListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 文本对齐方式。
        /// </summary>
        public TextAlignment TextAlignment
        {
            // Left is the default. LoadLayout takes the value from a text Core, and sets Left for
            // every other target.
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        /// <summary>
        /// 依赖属性：TextAlignment
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.Register(nameof(TextAlignment), typeof(TextAlignment), typeof(UDVContentSetting),
                new PropertyMetadata(TextAlignment.Left, OnPropertyChanged_TextAlignment));
        /// <summary>
        /// 处理依赖项属性已更改事件的实现。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_TextAlignment(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVContentSetting control)
                control.OnTextAlignmentChanged(e);
        }
        /// <summary>
        /// 依赖属性回调：TextAlignment
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnTextAlignmentChanged(DependencyPropertyChangedEventArgs e)
        {
            // Skipped while loading. For a text Core this is the only value SaveLayout writes
            // back.
            if (isloadinglayout) return;
            // 保存参数。
            SaveContentLayout();
        }

        /// <summary>
        /// 文本颜色。
        /// </summary>
        public Brush TextForeground
        {
            // Used only for combo boxes: it is loaded from and saved to the combo box's
            // TextTemplate.
            get { return (Brush)GetValue(TextForegroundProperty); }
            set { SetValue(TextForegroundProperty, value); }
        }

        /// <summary>
        /// 依赖属性：TextForeground
        /// </summary>
        public static readonly DependencyProperty TextForegroundProperty =
            DependencyProperty.Register(nameof(TextForeground), typeof(Brush), typeof(UDVContentSetting),
                new PropertyMetadata(null, OnPropertyChanged_TextForeground));
        /// <summary>
        /// 处理依赖项属性已更改事件的实现。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_TextForeground(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVContentSetting control)
                control.OnTextForegroundChanged(e);
        }
        /// <summary>
        /// 依赖属性回调：TextForeground
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnTextForegroundChanged(DependencyPropertyChangedEventArgs e)
        {
            // LoadCommonFont raises isloadingfont, so a colour read from the template is not
            // written straight back into it.
            if (isloadingfont) return;
            // 保存参数。
            SaveCommonFont();
        }



        /// <summary>
        /// 更新事务。
        /// </summary>
        public void Update()
        {
            // The branches are tested in order, so an object matching several interfaces is
            // handled by the first one.
            if (Core is IUDVContentControl core)
            {
                // A content control always shows the content editor.
                Visibility = System.Windows.Visibility.Visible;
                UI_ContentShow.Visibility = System.Windows.Visibility.Visible;
                // When the content is a triggers group, the group is wrapped as the trigger list.
                // Through OnTriggerListChanged and OnEditingTriggerChanged, its first trigger
                // becomes EditingTrigger and that trigger's Value becomes EditingContent.
                if (core.Content is IUDVTriggersGroup _core)
                {
                    // 更新内容过滤组。
                    TriggerList = new QListFace<IUDVTrigger>(_core);
                    // The condition selector is shown only for a triggers group, where there are
                    // several triggers to pick from.
                    SP_ConditionSelect.Visibility = System.Windows.Visibility.Visible;
                    IsContentTriggersGroup = true;
                }
                else
                {
                    // 更新内容。
                    TriggerList = new List<IUDVTrigger>();
                    // TriggerList is emptied first so that EditingTrigger is already null.
                    // OnEditingContentChanged then writes back into core.Content, not into a
                    // trigger from the previous object.
                    EditingContent = core.Content;
                    SP_ConditionSelect.Visibility = System.Windows.Visibility.Collapsed;
                    IsContentTriggersGroup = false;
                }
            }
            else if (Core is IUDVText core_text)
            {
                // A text Core edits itself. The trigger list is cleared first for the same reason
                // as in the content-control branch.
                UI_ContentShow.Visibility = System.Windows.Visibility.Visible;
                Visibility = System.Windows.Visibility.Visible;
                // Emptying the trigger list first leaves EditingTrigger null, so nothing is
                // written into a trigger from the previous object.
                TriggerList = new List<IUDVTrigger>();
                EditingContent = core_text;
                SP_ConditionSelect.Visibility = System.Windows.Visibility.Collapsed;
                IsContentTriggersGroup = false;
            }
            else if (Core is IUDVImage core_image)
            {
                // 更新内容。
                UI_ContentShow.Visibility = System.Windows.Visibility.Visible;
                // Visibility is not set here. OnCoreChanged sets it after Update returns.
                SP_ConditionSelect.Visibility = System.Windows.Visibility.Collapsed;
                TriggerList = new List<IUDVTrigger>();
                // The image itself is edited, so the write-back step has no owner to update.
                EditingContent = core_image;
                IsContentTriggersGroup = false;
            }
            else if (Core is IUDVComboBox)
            {
                // A combo box keeps its panel visible for layout and font settings, but hides the
                // content editor. TriggerList and EditingContent are left as they were.
                Visibility = System.Windows.Visibility.Visible;
                UI_ContentShow.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                // Any other object gets no editor: the panel is hidden and the edited content is
                // cleared.
                Visibility = System.Windows.Visibility.Collapsed;
                TriggerList = new List<IUDVTrigger>();
                EditingContent = null;
                SP_ConditionSelect.Visibility = System.Windows.Visibility.Collapsed;
                IsContentTriggersGroup = false;
            }
            // The text source can be edited only for a text box that is not read-only. Every other
            // Core gets a read-only source. OnCorePropertyChanged reruns Update when IsReadOnly
            // changes.
            if (Core is IUDVTextBox textbox && !textbox.IsReadOnly)
                UI_Text.IsSourceReadOnly = false;
            else UI_Text.IsSourceReadOnly = true;
        }
        /// <summary>
        /// 加载布局参数。
        /// </summary>
        protected void LoadLayout(IUDVObject con)
        {
            // A null target leaves the current panel values in place.
            if (con == null) return;
            // The flag is raised for the whole batch, so the change callbacks below do not call
            // SaveContentLayout.
            isloadinglayout = true;
            // A text Core edited in place has no surrounding layout, so fixed neutral values are
            // shown. They are not saved back, because SaveLayout writes only TextAlignment to such
            // a target.
            if (con == Core && con is IUDVText con_text)
            {
                PaddingLeft = 0;
                PaddingRight = 0;
                PaddingTop = 0;
                PaddingBottom = 0;
                ContentVerticalAlignment = VerticalAlignment.Top;
                ContentHorizontalAlignment = HorizontalAlignment.Left;
                TextAlignment = con_text.TextAlignment;
            }
            else
            {
                // The Margin of the target is spread into the four padding properties. For
                // example, Margin (4,2,4,2) gives Left 4, Top 2, Right 4 and Bottom 2.
                PaddingLeft = con.Margin.Left;
                PaddingRight = con.Margin.Right;
                PaddingTop = con.Margin.Top;
                PaddingBottom = con.Margin.Bottom;
                ContentVerticalAlignment = con.VerticalAlignment;
                ContentHorizontalAlignment = con.HorizontalAlignment;
                // Text alignment does not apply to a nested target, so it is reset to Left.
                TextAlignment = TextAlignment.Left;
            }
            // Once loading ends, later edits are saved again.
            isloadinglayout = false;
        }
        /// <summary>
        /// 保存布局参数。
        /// </summary>
        protected void SaveLayout(IUDVObject con)
        {
            // A null target, such as a content control with no content, saves nothing.
            if (con == null) return;
            // The same in-place test as in LoadLayout: a text Core keeps only its text alignment.
            if (con == Core && con is IUDVText text_con)
                text_con.TextAlignment = TextAlignment;
            else
            {
                // The Thickness constructor takes left, top, right, bottom. For example, paddings
                // Left 4, Top 2, Right 4, Bottom 2 give Thickness(4, 2, 4, 2).
                con.Margin = new Thickness(PaddingLeft, PaddingTop, PaddingRight, PaddingBottom);
                con.VerticalAlignment = ContentVerticalAlignment;
                con.HorizontalAlignment = ContentHorizontalAlignment;
            }
        }
        /// <summary>
        /// 加载布局参数。
        /// </summary>
        public void LoadContentLayout()
        {
            // The layout target depends on the kind of Core: a content control's content, the
            // TextLayout of a combo box or text box, or a text Core itself.
            if (Core is IUDVContentControl core)
            {
                var con = core.Content;
                LoadLayout(con);
            }
            else if (Core is IUDVComboBox combobox)
            {
                // A missing TextLayout makes LoadLayout return, so the previous panel values stay
                // on screen.
                var con = combobox.TextLayout;
                LoadLayout(con);
            }
            else if (Core is IUDVTextBox textbox)
            {
                // A missing TextLayout makes LoadLayout return, so the previous panel values stay
                // on screen.
                var con = textbox.TextLayout;
                LoadLayout(con);
            }
            else if (Core is IUDVText text)
            {
                // A text Core is its own layout target, which LoadLayout detects by comparing it
                // with Core.
                var con = text;
                LoadLayout(con);
            }
        }
        /// <summary>
        /// 保存布局参数。
        /// </summary>
        public void SaveContentLayout()
        {
            // Uses the same target choice and branch order as LoadContentLayout.
            if (Core is IUDVContentControl core)
            {
                // A content control without content saves nothing, because SaveLayout returns on
                // null.
                var con = core.Content;
                SaveLayout(con);
            }
            else if (Core is IUDVComboBox combobox)
            {
                var con = combobox.TextLayout;
                // A missing TextLayout is created on first save, so a combo box that had none
                // still gets the edited layout.
                if (con == null)
                    combobox.TextLayout = con = new UDVText();
                SaveLayout(con);
            }
            else if (Core is IUDVTextBox textbox)
            {
                var con = textbox.TextLayout;
                // A missing TextLayout is created on first save, as for the combo box.
                if (con == null)
                    textbox.TextLayout = con = new UDVText();
                SaveLayout(con);
            }
            else if (Core is IUDVText text)
            {
                // The text Core itself is passed, so SaveLayout takes its in-place branch.
                var con = text;
                SaveLayout(con);
            }
        }
        /// <summary>
        /// 加载通用字体样式。
        /// </summary>
        public void LoadCommonFont()
        {
            // Only combo boxes have a shared text template here. For any other Core,
            // TextForeground keeps its previous value.
            if (Core is IUDVComboBox combobox)
            {
                var template = combobox.TextTemplate;
                // A combo box without a template leaves the current colour shown.
                if (template == null) return;
                // The guard flag stops OnTextForegroundChanged from saving the colour that is
                // being loaded.
                isloadingfont = true;
                TextForeground = template.Foreground;
                isloadingfont = false;
            }
        }
        /// <summary>
        /// 保存通用字体样式。
        /// </summary>
        public void SaveCommonFont()
        {
            // The colour is saved only for a combo box.
            if (Core is IUDVComboBox combobox)
            {
                var template = combobox.TextTemplate;
                // A missing template is created on first save, so the colour has somewhere to be
                // stored.
                if (template == null)
                    combobox.TextTemplate = template = new UDVTextItem();
                template.Foreground = TextForeground;
            }
        }



        /// <summary>
        /// 控制对话框条件。
        /// </summary>
        protected void ControlDialogCondition()
        {
            // Calls made before Loaded, after Unloaded or while hidden are ignored. OnLoaded and
            // the IsVisible handler call this again once the control can act.
            if (dialog == null) return;
            if (!IsVisible) return;
            if (TriggerList == null) return;
            // With no trigger list or selected trigger there is no condition to show.
            if (EditingTrigger == null) return;
            // 根据选中的条件切换界面。
            int triggerindex = TriggerList.IndexOf(EditingTrigger);
            dialog.ControlCondition(triggerindex);
        }



        #region 派生操作

        /// <summary>
        /// 事件响应：控件的加载。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Looks up the enclosing UDVObjectDialog. If none is found, dialog stays null and
            // ControlDialogCondition does nothing.
            dialog = this.FindAncestor<UDVObjectDialog>();
            ControlDialogCondition();
        }
        /// <summary>
        /// 事件响应：控件的卸载。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Dropping the reference means later trigger changes cannot drive a dialog this
            // control is no longer part of.
            dialog = null;
        }
        /// <summary>
        /// 事件响应：属性更改事件。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The base call keeps the standard property-change handling before this extra check.
            base.OnPropertyChanged(e);
            // Becoming visible syncs the dialog's condition view, which was skipped while the
            // control was hidden.
            if (e.Property == IsVisibleProperty)
            {
                // 可见性改变时切换布局。
                if (IsVisible)
                    ControlDialogCondition();
                // Hiding the panel writes the current padding and alignment to the target once
                // more.
                if (!IsVisible)
                    // 保存参数。
                    SaveContentLayout();
            }
        }
        /// <summary>
        /// 事件响应：核心对象的属性更改。
        /// </summary>
        /// <param name="e"></param>
        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Content and IsReadOnly changes on Core are handled. Other property names are
            // ignored.
            switch (e.PropertyName)
            {
                // Replaced content is re-read by Update. The panel's current layout values are
                // then saved onto the new content instead of loaded from it, so the new content
                // takes the layout shown.
                case nameof(IUDVContentControl.Content):
                    {
                        // 更新对象。
                        Update();
                        // 保存参数。
                        SaveContentLayout();
                    }
                    break;
                // The read-only state affects only UI_Text.IsSourceReadOnly, which Update
                // recomputes.
                case nameof(IUDVTextBox.IsReadOnly):
                    {
                        // 更新对象。
                        Update();
                    }
                    break;
            }
        }



        /// <summary>
        /// 响应事件：字体对话框。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BN_Font_Click(object sender, RoutedEventArgs e)
        {
            // Only a combo box's text template can be styled here. Without one, the click does
            // nothing.
            IUDVTextItem textstyle = null;
            if (Core is IUDVComboBox combobox)
                textstyle = combobox.TextTemplate;
            if (textstyle == null) return;
            // 设置字体样式。
            using (var fd = new System.Windows.Forms.FontDialog())
            {
                // The style flags are mapped one by one. For example, Italic|Bold becomes
                // System.Drawing Italic|Bold, and Normal stays Regular.
                var _style = System.Drawing.FontStyle.Regular;
                // 请求样式。
                if ((textstyle.FontStyle & UDVFontStyle.Italic) != 0)
                    _style |= System.Drawing.FontStyle.Italic;
                if ((textstyle.FontStyle & UDVFontStyle.Bold) != 0)
                    _style |= System.Drawing.FontStyle.Bold;
                // The family name and size are passed through without unit conversion. The same
                // size number comes back from fd.Font.Size below.
                var initfont = new System.Drawing.Font(textstyle.FontFamily.ToString(), (float)textstyle.FontSize, _style);
                fd.Font = initfont;
                // The dialog is given a fixed colour, and no colour is read back after it closes.
                fd.Color = System.Drawing.Color.Black;
                // Only OK applies the result. Cancel leaves the template unchanged.
                if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // 返回样式。
                    var result_fontstyle = UDVFontStyle.Normal;
                    // Only italic and bold are mapped back. Other System.Drawing style bits are
                    // dropped.
                    if ((fd.Font.Style & System.Drawing.FontStyle.Italic) != 0)
                        result_fontstyle |= UDVFontStyle.Italic;
                    if ((fd.Font.Style & System.Drawing.FontStyle.Bold) != 0)
                        result_fontstyle |= UDVFontStyle.Bold;
                    // A WPF FontFamily is created from the family name the dialog returns.
                    textstyle.FontFamily = new FontFamily(fd.Font.FontFamily.Name);
                    textstyle.FontStyle = result_fontstyle;
                    textstyle.FontSize = fd.Font.Size;
                }
            }
        }

        #endregion
    }
}
