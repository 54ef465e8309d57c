/*
 * A WPF editor panel that shows and changes the layout and colors of one IUDVObject assigned to
 * Core. Assigning Core copies the element's size, margins and alignment into this control's
 * dependency properties, and each of their change handlers writes back into Core, so later edits
 * flow straight to the element. Foreground and background go either to the element or to the style
 * chosen as EditingStyle, depending on whether the element's Styles are enabled. Three private
 * flags stop loading from writing values back or from equalizing margins. The current style's
 * index in StyleList is reported to the enclosing UDVObjectDialog whenever the control is loaded
 * and visible.
 */
using Draverio.Common.Collection;
using Draverio.Common.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVComVisual.xaml の相互作用ロジック
    /// </summary>
    public partial class UDVComVisual : UserControl
    {
        /// <summary>
        /// Loaded and Unloaded are hooked here so the editor can look up the enclosing
        /// UDVObjectDialog it reports to and let go of it again.
        /// </summary>
        public UDVComVisual()
        {
            InitializeComponent();

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        #region Core

        /// <summary>
        /// WPFのコントロールとしてのオブジェクト
        /// </summary>
        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// The default is null, so the change callback first runs when an element is assigned;
        /// until then the other properties keep their registered defaults.
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register
            (
                "Core",
                typeof(IUDVObject),
                typeof(UDVComVisual),
                new PropertyMetadata
                (
                    null,
                    OnPropertyChanged_Core
                )
            );

        /// <summary>
        /// Every static callback in this class follows this shape: it forwards to the instance's
        /// virtual On...Changed method, which a derived editor can override.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVComVisual)
                ((UDVComVisual)(d)).OnCoreChanged(e);
        }

        /// <summary>
        /// By the time this runs, Core already holds the new value, so the handlers triggered below
        /// see the new element through Core. The old element's Styles handlers are removed first;
        /// otherwise style events from an element no longer being edited would still reload this
        /// editor's colors or replace its StyleList. A null new value only detaches, and the values
        /// shown stay as they were.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IUDVObject)
            {
                IUDVObject i = e.OldValue as IUDVObject;

                // Styles may be null; then there is nothing to detach here, and nothing to attach
                // for a new element.
                if (i.Styles != null)
                {
                    i.Styles.PropertyChanged -= OnStylesPropertyChanged;
                    i.Styles.CollectionChanged -= OnStylesCollectionChanged;
                }
            }

            if (e.NewValue is IUDVObject)
            {
                IUDVObject i = e.NewValue as IUDVObject;
                
                if (i.Styles != null)
                {
                    // Both events matter. A property change can switch the brushes between element
                    // and style, and a collection change rebuilds the style list.
                    i.Styles.PropertyChanged += OnStylesPropertyChanged;
                    i.Styles.CollectionChanged += OnStylesCollectionChanged;
                }

                // Each of these assignments fires its own change handler, which writes the same
                // value back into the new Core, because Core is already set at this point. While
                // they load, UniformMargin copies no side to the others, so the element keeps its
                // own margins.
                ObjectWidth = i.Rect.Width;
                ObjectHeight = i.Rect.Height;
                // Read by the four margin handlers and by OnIsMultiStylesChanged.
                // OnUniformMarginChanged does not read it.
                _ignore_uniformmargin = true;
                MarginLeft = i.Margin.Left;
                MarginRight = i.Margin.Right;
                MarginTop = i.Margin.Top;
                MarginBottom = i.Margin.Bottom;
                ObjectVerticalAlignment = i.VerticalAlignment;
                ObjectHorizontalAlignment = i.HorizontalAlignment;

                // 選択スタイルコレクションを作る
                StyleList = new QListFace<IUDVStyle>(i.Styles);
                // The flag is cleared only after StyleList is assigned. That assignment sets
                // IsMultiStyles and EditingStyle through their handlers, and
                // OnIsMultiStylesChanged would otherwise equalize the margins just loaded. Setting
                // StyleList also makes its first style the EditingStyle, which reloads the colors
                // and notifies the dialog.
                _ignore_uniformmargin = false;

                // Each panel is shown only for the element kinds it applies to, and an element of
                // none of these kinds hides all four. A button shows both SP_Button and
                // SP_ButtonBorder, while a combo box shows only SP_Button.
                SP_Border.Visibility = (i is IUDVContentControl || i is IUDVPanel || i is IUDVTextBox) ? Visibility.Visible : Visibility.Collapsed;
                SP_Button.Visibility = (i is IUDVButton || i is IUDVComboBox) ? Visibility.Visible : Visibility.Collapsed;
                SP_Pages.Visibility = (i is IUDVPagesPanel) ? Visibility.Visible : Visibility.Collapsed;
                SP_ButtonBorder.Visibility = (i is IUDVButton) ? Visibility.Visible : Visibility.Collapsed;

                // Called even though setting EditingStyle may already have done this. The
                // EditingStyle callback does not run when the value stays the same, for example
                // null for both the old and the new element, yet the brushes must still come from
                // the new element.
                UpdateFromObjectOrItsStyle();
            }
        }

        #endregion

        #region StyleList & EditingStyle

        /// <summary>
        /// オブジェクトの使用できるスタイル一覧
        /// </summary>
        public IList<IUDVStyle> StyleList
        {
            get { return (IList<IUDVStyle>)GetValue(StyleListProperty); }
            set { SetValue(StyleListProperty, value); }
        }
        /// <summary>
        /// オブジェクトの使用できるスタイル一覧
        /// </summary>
        public static readonly DependencyProperty StyleListProperty =
            DependencyProperty.Register
            (
                "StyleList",
                typeof(IList<IUDVStyle>),
                typeof(UDVComVisual),
                new PropertyMetadata
                (
                    new List<IUDVStyle>(),
                    OnPropertyChanged_StyleList
                )
            );

        private static void OnPropertyChanged_StyleList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVComVisual)
                ((UDVComVisual)(d)).OnStyleListChanged(e);
        }

        /// <summary>
        /// IsMultiStyles becomes true as soon as the list holds one style, not only several. A null
        /// or empty list gives false and a null EditingStyle.
        /// </summary>
        protected virtual void OnStyleListChanged(DependencyPropertyChangedEventArgs e)
        {
            IsMultiStyles = StyleList != null && StyleList.Count > 0;

            // The first style becomes the one being edited each time the list is replaced, so any
            // rebuilt list resets the selection.
            EditingStyle = StyleList?.FirstOrDefault();
        }

        /// <summary>
        /// 複数のスタイルが使用できるのか
        /// </summary>
        public bool IsMultiStyles
        {
            get { return (bool)GetValue(IsMultiStylesProperty); }
            set { SetValue(IsMultiStylesProperty, value); }
        }
        /// <summary>
        /// 複数のスタイルが使用できるのか
        /// </summary>
        public static readonly DependencyProperty IsMultiStylesProperty =
            DependencyProperty.Register
            (
                "IsMultiStyles",
                typeof(bool),
                typeof(UDVComVisual),
                new PropertyMetadata
                (
                    false,
                    OnPropertyChanged_IsMultiStyles
                )
            );

        private static void OnPropertyChanged_IsMultiStyles(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVComVisual)
                ((UDVComVisual)(d)).OnIsMultiStylesChanged(e);
        }

        protected virtual void OnIsMultiStylesChanged(DependencyPropertyChangedEventArgs e)
        {
            // Becoming true makes all four margins equal to the left one only while UniformMargin
            // is on and no new element is loading, so that the rule of that option still holds.
            if (IsMultiStyles && UniformMargin && !_ignore_uniformmargin)
            {
                // The chained assignment reads MarginLeft once and then sets MarginBottom,
                // MarginTop and MarginRight in that order, each setter running its own handler.
                MarginRight = MarginTop = MarginBottom = MarginLeft;
            }
        }

        /// <summary>
        /// 編集中のスタイル
        /// </summary>
        public IUDVStyle EditingStyle
        {
            get { return (IUDVStyle)GetValue(EditingStyleProperty); }
            set { SetValue(EditingStyleProperty, value); }
        }
        /// <summary>
        /// 編集中のスタイル
        /// </summary>
        public static readonly DependencyProperty EditingStyleProperty =
            DependencyProperty.Register
            (
                "EditingStyle",
                typeof(IUDVStyle),
                typeof(UDVComVisual),
                new PropertyMetadata
                (
                    null,
                    OnPropertyChanged_EditingStyle
                )
            );

        private static void OnPropertyChanged_EditingStyle(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVComVisual)
                ((UDVComVisual)(d)).OnEditingStyleChanged(e);
        }

        /// <summary>
        /// Colors are reloaded before the dialog is given the new index, so the brushes shown
        /// always belong to the style that is now selected.
        /// </summary>
        protected virtual void OnEditingStyleChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateFromObjectOrItsStyle();

            ControlDialogCondition();
        }

        #endregion

        #region ObjectWidth

        /// <summary>
        /// オブジェクトの横サイズ
        /// </summary>
        public double ObjectWidth
        {
            get { return (double)GetValue(ObjectWidthProperty); }
            set { SetValue(ObjectWidthProperty, value); }
        }
        /// <summary>
        /// オブジェクトの横サイズ
        /// </summary>
        public static readonly DependencyProperty ObjectWidthProperty =
            DependencyProperty.Register
            (
                "ObjectWidth",
                typeof(double),
                typeof(UDVComVisual),
                new PropertyMetadata
                (
                    100.0,
                    OnPropertyChanged_ObjectWidth
                )
            );

        private static void OnPropertyChanged_ObjectWidth(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVComVisual)
                ((UDVComVisual)(d)).OnObjectWidthChanged(e);
        }

        /// <summary>
        /// Only the width is written into Core; its position and height are kept. While Core is
        /// null the value is just held, and it is overwritten when the next element is assigned.
        /// </summary>
        protected virtual void OnObjectWidthChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Core != null)
            {
                // Rect is a struct, so it is copied out, changed and assigned back. Changing only
                // the copy would leave Core as it was.
                Rect r = Core.Rect;
                r.Width = ObjectWidth;
                Core.Rect = r;
            }
        }

        #endregion

        #region ObjectHeight

        /// <summary>
        /// オブジェクトの縦サイズ
        /// </summary>
        public double ObjectHeight
        {
            get { return (double)GetValue(ObjectHeightProperty); }
            set { SetValue(ObjectHeightProperty, value); }
        }
        /// <summary>
        /// オブジェクトの縦サイズ
        /// </summary>
        public static readonly DependencyProperty ObjectHeightProperty =
            DependencyProperty.Register
            (
                "ObjectHeight",
                typeof(double),
                typeof(UDVComVisual),
                new PropertyMetadata
                (
                    100.0,
                    OnPropertyChanged_ObjectHeight
                )
            );

        private static void OnPropertyChanged_ObjectHeight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVComVisual)
                ((UDVComVisual)(d)).OnObjectHeightChanged(e);
        }

        /// <summary>
        /// Mirrors the width handler for the height, with the same copy and write-back of the Rect
        /// struct.
        /// </summary>
        protected virtual void OnObjectHeightChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Core != null)
            {
                Rect r = Core.Rect;
                r.Height = ObjectHeight;
                Core.Rect = r;
            }
        }

        #endregion

        #region MarginLeft

        /// <summary>
        /// オブジェクトの基本余白の左
        /// </summary>
        public double MarginLeft
        {
            get { return (double)GetValue(MarginLeftProperty); }
            set { SetValue(MarginLeftProperty, value); }
        }
        /// <summary>
        /// オブジェクトの基本余白の左
        /// </summary>
        public static readonly DependencyProperty MarginLeftProperty =
            DependencyProperty.Register
            (
                "MarginLeft",
                typeof(double),
                typeof(UDVComVisual),
                new PropertyMetadata
                (
                    100.0,
                    OnPropertyChanged_MarginLeft
                )
            );

        private static void OnPropertyChanged_MarginLeft(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVComVisual)
                ((UDVComVisual)(d)).OnMarginLeftChanged(e);
        }

        /// <summary>
        /// Each of the four margin handlers takes the same two steps. First it writes its own side
        /// into Core. Then, when UniformMargin is on and no element is loading, it copies that side
        /// to the other three.
        /// </summary>
        protected virtual void OnMarginLeftChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Core != null)
            {
                // Thickness is a struct, so it is copied, changed on one side and assigned back as
                // a whole.
                Thickness t = Core.Margin;
                t.Left = MarginLeft;
                Core.Margin = t;
            }

            if (UniformMargin && !_ignore_uniformmargin)
            {
                // Example with UniformMargin on and the left margin set to 8. MarginBottom becomes
                // 8, and its handler writes Core's bottom and sets the top to 8, whose handler
                // does the same for the right. Each changed side reaches Core once. The recursion
                // ends because a dependency property raises no change callback when it is given
                // the value it already holds.
                MarginRight = MarginTop = MarginBottom = MarginLeft;
            }
        }

        #endregion

        #region MarginRight

        /// <summary>
        /// オブジェクトの基本余白の右
        /// </summary>
        public double MarginRight
        {
            get { return (double)GetValue(MarginRightProperty); }
            set { SetValue(MarginRightProperty, value); }
        }
        /// <summary>
        /// オブジェクトの基本余白の右
        /// </summary>
        public static readonly DependencyProperty MarginRightProperty =
            DependencyProperty.Register
            (
                "MarginRight",
                typeof(double),
                typeof(UDVComVisual),
                new PropertyMetadata
                (
                    100.0,
                    OnPropertyChanged_MarginRight
                )
            );

        
        private static void OnPropertyChanged_MarginRight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVComVisual)
                ((UDVComVisual)(d)).OnMarginRightChanged(e);
        }

        /// <summary>
        /// Under UniformMargin the right side overwrites the three others here. The same holds for
        /// each side's handler, so whichever side was edited last decides all four.
        /// </summary>
        protected virtual void OnMarginRightChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Core != null)
            {
                Thickness t = Core.Margin;
                t.Right = MarginRight;
                Core.Margin = t;
            }

            if (UniformMargin && !_ignore_uniformmargin)
            {
                MarginLeft = MarginTop = MarginBottom = MarginRight;
            }
        }

        #endregion

        #region MarginTop

        /// <summary>
        /// オブジェクトの基本余白の上
        /// </summary>
        public double MarginTop
        {
            get { return (double)GetValue(MarginTopProperty); }
            set { SetValue(MarginTopProperty, value); }
        }
        /// <summary>
        /// オブジェクトの基本余白の上
        /// </summary>
        public static readonly DependencyProperty MarginTopProperty =
            DependencyProperty.Register
            (
                "MarginTop",
                typeof(double),
                typeof(UDVComVisual),
                new PropertyMetadata
                (
                    100.0,
                    OnPropertyChanged_MarginTop
                )
            );

        private static void OnPropertyChanged_MarginTop(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVComVisual)
                ((UDVComVisual)(d)).OnMarginTopChanged(e);
        }

        protected virtual void OnMarginTopChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Core != null)
            {
                Thickness t = Core.Margin;
                t.Top = MarginTop;
                Core.Margin = t;
            }

            if (UniformMargin && !_ignore_uniformmargin)
            {
                MarginLeft = MarginRight = MarginBottom = MarginTop;
            }
        }

        #endregion

        #region MarginBottom

        /// <summary>
        /// オブジェクトの基本余白の下
        /// </summary>
        public double MarginBottom
        {
            get { return (double)GetValue(MarginBottomProperty); }
            set { SetValue(MarginBottomProperty, value); }
        }
        /// <summary>
        /// オブジェクトの基本余白の下
        /// </summary>
        public static readonly DependencyProperty MarginBottomProperty =
            DependencyProperty.Register
            (
                "MarginBottom",
                typeof(double),
                typeof(UDVComVisual),
                new PropertyMetadata
                (
                    100.0,
                    OnPropertyChanged_MarginBottom
                )
            );
        
        private static void OnPropertyChanged_MarginBottom(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVComVisual)
                ((UDVComVisual)(d)).OnMarginBottomChanged(e);
        }

        protected virtual void OnMarginBottomChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Core != null)
            {
                Thickness t = Core.Margin;
                t.Bottom = MarginBottom;
                Core.Margin = t;
            }

            if (UniformMargin && !_ignore_uniformmargin)
            {
                MarginLeft = MarginRight = MarginTop = MarginBottom;
            }
        }

        #endregion

        #region UniformMargin

        /// <summary>
        /// Set while OnCoreChanged loads a new element's values, which UniformMargin must not change.
        /// </summary>
        private bool _ignore_uniformmargin;

        /// <summary>
        /// オブジェクトの基本余白を一致させるか
        /// </summary>
        public bool UniformMargin
        {
            get { return (bool)GetValue(UniformMarginProperty); }
            set { SetValue(UniformMarginProperty, value); }
        }
        /// <summary>
        /// オブジェクトの基本余白を一致させるか
        /// </summary>
        public static readonly DependencyProperty UniformMarginProperty =
            DependencyProperty.Register
            (
                "UniformMargin",
                typeof(bool),
                typeof(UDVComVisual),
                new PropertyMetadata
                (
                    false,
                    OnPropertyChanged_UniformMargin
                )
            );
        
        private static void OnPropertyChanged_UniformMargin(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVComVisual)
                ((UDVComVisual)(d)).OnUniformMarginChanged(e);
        }

        /// <summary>
        /// Turning the option on makes the left margin win. For example, left 4 and right 10 become
        /// 4 on every side. Turning it off changes no margin.
        /// </summary>
        protected virtual void OnUniformMarginChanged(DependencyPropertyChangedEventArgs e)
        {
            if (UniformMargin)
            {
                MarginRight = MarginTop = MarginBottom = MarginLeft;
            }
        }

        #endregion

        #region ObjectVerticalAlignmentList

        /// <summary>
        /// オブジェクトのVerticalAlignment一覧
        /// </summary>
        public IList<VerticalAlignment> ObjectVerticalAlignmentList
        {
            get { return (IList<VerticalAlignment>)GetValue(ObjectVerticalAlignmentListProperty); }
            set { SetValue(ObjectVerticalAlignmentListProperty, value); }
        }
        /// <summary>
        /// オブジェクトのVerticalAlignment一覧
        /// </summary>
        public static readonly DependencyProperty ObjectVerticalAlignmentListProperty =
            DependencyProperty.Register
            (
                "ObjectVerticalAlignmentList",
                typeof(IList<VerticalAlignment>),
                typeof(UDVComVisual),
                new PropertyMetadata
                (
                    new List<VerticalAlignment>()
                    {
                        VerticalAlignment.Center,
                        VerticalAlignment.Stretch,
                        VerticalAlignment.Top,
                        VerticalAlignment.Bottom,
                    },
                    OnPropertyChanged_ObjectVerticalAlignmentList
                )
            );
        
        private static void OnPropertyChanged_ObjectVerticalAlignmentList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVComVisual)
                ((UDVComVisual)(d)).OnObjectVerticalAlignmentListChanged(e);
        }

        protected virtual void OnObjectVerticalAlignmentListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region ObjectVerticalAlignment

        /// <summary>
        /// オブジェクトのVerticalAlignment
        /// </summary>
        public VerticalAlignment ObjectVerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(ObjectVerticalAlignmentProperty); }
            set { SetValue(ObjectVerticalAlignmentProperty, value); }
        }
        /// <summary>
        /// オブジェクトのVerticalAlignment
        /// </summary>
        public static readonly DependencyProperty ObjectVerticalAlignmentProperty =
            DependencyProperty.Register
            (
                "ObjectVerticalAlignment",
                typeof(VerticalAlignment),
                typeof(UDVComVisual),
                new PropertyMetadata
                (
                    VerticalAlignment.Center,
                    OnPropertyChanged_ObjectVerticalAlignment
                )
            );
        
        private static void OnPropertyChanged_ObjectVerticalAlignment(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVComVisual)
                ((UDVComVisual)(d)).OnObjectVerticalAlignmentChanged(e);
        }

        /// <summary>
        /// Alignment is written straight into Core. Unlike the brushes, it never goes to a style.
        /// </summary>
        protected virtual void OnObjectVerticalAlignmentChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Core != null)
            {
                Core.VerticalAlignment = ObjectVerticalAlignment;
            }
        }

        #endregion

        #region ObjectHorizontalAlignmentList

        /// <summary>
        /// オブジェクトのHorizontalAlignment一覧
        /// </summary>
        public IList<HorizontalAlignment> ObjectHorizontalAlignmentList
        {
            get { return (IList<HorizontalAlignment>)GetValue(ObjectHorizontalAlignmentListProperty); }
            set { SetValue(ObjectHorizontalAlignmentListProperty, value); }
        }
        /// <summary>
        /// オブジェクトのHorizontalAlignment一覧
        /// </summary>
        public static readonly DependencyProperty ObjectHorizontalAlignmentListProperty =
            DependencyProperty.Register
            (
                "ObjectHorizontalAlignmentList",
                typeof(IList<HorizontalAlignment>),
                typeof(UDVComVisual),
                new PropertyMetadata
                (
                    new List<HorizontalAlignment>()
                    {
                        HorizontalAlignment.Center,
                        HorizontalAlignment.Stretch,
                        HorizontalAlignment.Left,
                        HorizontalAlignment.Right,
                    },
                    OnPropertyChanged_ObjectHorizontalAlignmentList
                )
            );
        
        private static void OnPropertyChanged_ObjectHorizontalAlignmentList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVComVisual)
                ((UDVComVisual)(d)).OnObjectHorizontalAlignmentListChanged(e);
        }

        protected virtual void OnObjectHorizontalAlignmentListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region ObjectHorizontalAlignment

        /// <summary>
        /// オブジェクトのHorizontalAlignment
        /// </summary>
        public HorizontalAlignment ObjectHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(ObjectHorizontalAlignmentProperty); }
            set { SetValue(ObjectHorizontalAlignmentProperty, value); }
        }
        /// <summary>
        /// オブジェクトのHorizontalAlignment
        /// </summary>
        public static readonly DependencyProperty ObjectHorizontalAlignmentProperty =
            DependencyProperty.Register
            (
                "ObjectHorizontalAlignment",
                typeof(HorizontalAlignment),
                typeof(UDVComVisual),
                new PropertyMetadata
                (
                    HorizontalAlignment.Center,
                    OnPropertyChanged_ObjectHorizontalAlignment
                )
            );
        
        private static void OnPropertyChanged_ObjectHorizontalAlignment(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVComVisual)
                ((UDVComVisual)(d)).OnObjectHorizontalAlignmentChanged(e);
        }

        /// <summary>
        /// Like the vertical one, this goes directly into Core and is skipped while no element is
        /// assigned.
        /// </summary>
        protected virtual void OnObjectHorizontalAlignmentChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Core != null)
            {
                Core.HorizontalAlignment = ObjectHorizontalAlignment;
            }
        }

        #endregion
        
        #region ObjectForeground

        /// <summary>
        /// オブジェクトのForeground
        /// </summary>
        public Brush ObjectForeground
        {
            get { return (Brush)GetValue(ObjectForegroundProperty); }
            set { SetValue(ObjectForegroundProperty, value); }
        }
        /// <summary>
        /// オブジェクトのForeground
        /// </summary>
        public static readonly DependencyProperty ObjectForegroundProperty =
            DependencyProperty.Register
            (
                "ObjectForeground",
                typeof(Brush),
                typeof(UDVComVisual),
                new PropertyMetadata
                (
                    null,
                    OnPropertyChanged_ObjectForeground
                )
            );
        
        private static void OnPropertyChanged_ObjectForeground(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVComVisual)
                ((UDVComVisual)(d)).OnObjectForegroundChanged(e);
        }

        /// <summary>
        /// Set by UpdateFromObjectOrItsStyle while it loads the brush, so that loading does not
        /// write the same brush back into Core or into the style.
        /// </summary>
        private bool _ignore_foregroundchanged;
        protected virtual void OnObjectForegroundChanged(DependencyPropertyChangedEventArgs e)
        {
            if (_ignore_foregroundchanged) return;

            // Only an explicit false sends the brush to the element itself. When Core or its
            // Styles is null, the lifted comparison is false as well, so the brush goes to
            // EditingStyle, or nowhere if that is null.
            if (Core?.Styles?.IsEnabled == false)
            {
                Core.Foreground = ObjectForeground;
            }
            else if (EditingStyle != null)
            {
                // With styles enabled, the editing style's brush changes and the element's own
                // Foreground is left as it is.
                EditingStyle.Foreground = ObjectForeground;
            }
        }

        #endregion

        #region ObjectBackground

        /// <summary>
        /// オブジェクトのBackground
        /// </summary>
        public Brush ObjectBackground
        {
            get { return (Brush)GetValue(ObjectBackgroundProperty); }
            set { SetValue(ObjectBackgroundProperty, value); }
        }
        /// <summary>
        /// オブジェクトのBackground
        /// </summary>
        public static readonly DependencyProperty ObjectBackgroundProperty =
            DependencyProperty.Register
            (
                "ObjectBackground",
                typeof(Brush),
                typeof(UDVComVisual),
                new PropertyMetadata
                (
                    null,
                    OnPropertyChanged_ObjectBackground
                )
            );
        
        private static void OnPropertyChanged_ObjectBackground(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVComVisual)
                ((UDVComVisual)(d)).OnObjectBackgroundChanged(e);
        }

        /// <summary>
        /// Plays the same role for the background as _ignore_foregroundchanged does for the
        /// foreground.
        /// </summary>
        private bool _ignore_backgroundchanged;
        protected virtual void OnObjectBackgroundChanged(DependencyPropertyChangedEventArgs e)
        {
            if (_ignore_backgroundchanged) return;

            // Routed exactly like the foreground: an explicit false for IsEnabled writes the
            // element, and otherwise the editing style gets the brush, if there is one.
            if (Core?.Styles?.IsEnabled == false)
            {
                Core.Background = ObjectBackground;
            }
            else if (EditingStyle != null)
            {
                EditingStyle.Background = ObjectBackground;
            }
        }

        #endregion

        /// <summary>
        /// オブジェクトまたは編集中のスタイルから色を読み込む
        /// </summary>
        protected void UpdateFromObjectOrItsStyle()
        {
            // The read tests for != true. A null Core or null Styles therefore reads from the
            // element, which gives null when Core is null. Only enabled styles read from
            // EditingStyle.
            _ignore_backgroundchanged = true;
            if (Core?.Styles?.IsEnabled != true)
            {
                ObjectBackground = Core?.Background;
            }
            else
            {
                // A style without its own background falls back to the element's. Example: styles
                // are enabled, EditingStyle.Background is null and Core.Background is a red brush.
                // The editor shows red, and because the flag is set, nothing is written into the
                // style.
                ObjectBackground = EditingStyle?.Background ?? Core?.Background;
            }
            // Each flag is cleared right after its own assignment, so a later edit of that brush
            // is routed to the element or style as usual.
            _ignore_backgroundchanged = false;

            _ignore_foregroundchanged = true;
            if (Core?.Styles?.IsEnabled != true)
            {
                ObjectForeground = Core?.Foreground;
            }
            else
            {
                ObjectForeground = EditingStyle?.Foreground ?? Core?.Foreground;
            }
            _ignore_foregroundchanged = false;
        }

        /// <summary>
        /// エディタダイアログの条件
        /// </summary>
        protected void ControlDialogCondition()
        {
            // Returns early while there is no dialog (before Loaded or after Unloaded), while the
            // control is hidden, or when there is no style list or editing style. The Loaded
            // handler, the IsVisible check and each EditingStyle change call again once these
            // conditions can have changed.
            if (dialog == null) return;
            if (!this.IsVisible) return;
            if (StyleList == null) return;
            if (EditingStyle == null) return;

            // IndexOf gives 0 when EditingStyle came from StyleList.FirstOrDefault, and -1 for a
            // style not in the list. The value is passed on as it is.
            int index = StyleList.IndexOf(EditingStyle);

            dialog.ControlCondition(index);
        }

        #region private

        /// <summary>
        /// Set on Loaded and cleared on Unloaded, so this control refers to the enclosing dialog
        /// only while it is loaded.
        /// </summary>
        private UDVObjectDialog dialog;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Looked up again on each Loaded, because Unloaded clears it.
            dialog = this.FindAncestor<UDVObjectDialog>();

            ControlDialogCondition();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Cleared so that an unloaded editor no longer calls into the dialog through this
            // field.
            dialog = null;
        }

        /// <summary>
        /// IsVisible has no callback of this control's own, so its changes are caught here. A
        /// control that becomes visible reports its style index, which it skipped while hidden.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == IsVisibleProperty)
            {
                ControlDialogCondition();
            }
        }

        /// <summary>
        /// Only IsEnabled is acted on, because it decides whether the brushes are read from the
        /// element or from the editing style.
        /// </summary>
        private void OnStylesPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("IsEnabled"))
            {
                UpdateFromObjectOrItsStyle();
            }
        }

        /// <summary>
        /// Any change to the current element's Styles rebuilds StyleList. Through
        /// OnStyleListChanged this selects the first style again and, if EditingStyle changes,
        /// reloads the colors and notifies the dialog. Unlike OnCoreChanged, _ignore_uniformmargin
        /// is not set here, so the equalizing in OnIsMultiStylesChanged can apply.
        /// </summary>
        private void OnStylesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            StyleList = new QListFace<IUDVStyle>(Core.Styles);
        }

        #endregion
    }
}
