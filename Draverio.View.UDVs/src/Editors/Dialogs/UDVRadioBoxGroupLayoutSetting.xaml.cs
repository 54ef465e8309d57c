/*
 * Edits the item layout of a radio box group: content alignment and margins. Core tracks the group
 * and listens to its PropertyChanged, reloading the four editable properties on any change. Each
 * of those properties writes the whole layout back through SaveCore when it changes. LoadCore
 * assigns the same properties, which would call SaveCore midway, so two flags stop either routine
 * from starting while the other, or itself, is running. Margins are edited as integer totals that
 * are twice the per-side Thickness values.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.UDVs.Objects;
using Draverio.Common;
using Draverio.UDVs.Objects;
using Draverio.UDVs;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVRadioBoxGroupLayoutSetting.xaml 的交互逻辑
    /// </summary>
    public partial class UDVRadioBoxGroupLayoutSetting : UserControl
    {
        public UDVRadioBoxGroupLayoutSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True only while LoadCore runs. Without it, assigning ContentHorizontalAlignment first
        /// would call SaveCore, which would write the new alignment together with the old vertical
        /// alignment and margins.
        /// </summary>
        private bool isloadingcore = false;
        /// <summary>
        /// True only while SaveCore runs. If writing the layout raises Core's PropertyChanged, the
        /// resulting LoadCore returns at once instead of reading half-written values.
        /// </summary>
        private bool issaveingcore = false;

        #region Core

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register
        (
            name: "Core",
            propertyType: typeof(IUDVObject),
            ownerType: typeof(UDVRadioBoxGroupLayoutSetting),
            typeMetadata: new PropertyMetadata(null, OnPropertyChanged_Core)
        );
        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRadioBoxGroupLayoutSetting)
                (d as UDVRadioBoxGroupLayoutSetting).OnCoreChanged(e);
        }
        /// <summary>
        /// The handler moves from the old object to the new one, so only the current Core triggers
        /// reloads. Core already equals e.NewValue here. When Core is not a group, LoadCore changes
        /// nothing and the four properties keep their previous values.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IUDVObject)
            {
                (e.OldValue as IUDVObject).PropertyChanged -= OnCorePropertyChanged;
            }
            if (e.NewValue is IUDVObject)
            {
                (e.NewValue as IUDVObject).PropertyChanged += OnCorePropertyChanged;
            }

            if (Core is IUDVRadioBoxGroup)
                Visibility = Visibility.Visible;
            else
                Visibility = Visibility.Collapsed;
            LoadCore();
        }

        #endregion

        #region HorizontalMargin

        /// <summary>
        /// Holds the total horizontal spacing. SaveCore splits it evenly between the left and right
        /// sides. The default is 0.
        /// </summary>
        public static readonly DependencyProperty HorizontalMarginProperty = DependencyProperty.Register
        (
            name: "HorizontalMargin",
            propertyType: typeof(int),
            ownerType: typeof(UDVRadioBoxGroupLayoutSetting),
            typeMetadata: new PropertyMetadata(0, OnPropertyChanged_HorizontalMargin)
        );
        public int HorizontalMargin
        {
            get { return (int)GetValue(HorizontalMarginProperty); }
            set { SetValue(HorizontalMarginProperty, value); }
        }
        private static void OnPropertyChanged_HorizontalMargin(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRadioBoxGroupLayoutSetting)
                (d as UDVRadioBoxGroupLayoutSetting).OnHorizontalMarginChanged(e);
        }
        /// <summary>
        /// Skipped while LoadCore is assigning this property. Otherwise every change writes the
        /// full layout.
        /// </summary>
        protected virtual void OnHorizontalMarginChanged(DependencyPropertyChangedEventArgs e)
        {
            SaveCore();
        }

        #endregion
        #region VerticalMargin

        /// <summary>
        /// Holds the total vertical spacing. SaveCore splits it evenly between the top and bottom
        /// sides.
        /// </summary>
        public static readonly DependencyProperty VerticalMarginProperty = DependencyProperty.Register
        (
            name: "VerticalMargin",
            propertyType: typeof(int),
            ownerType: typeof(UDVRadioBoxGroupLayoutSetting),
            typeMetadata: new PropertyMetadata(0, OnPropertyChanged_VerticalMargin)
        );
        public int VerticalMargin
        {
            get { return (int)GetValue(VerticalMarginProperty); }
            set { SetValue(VerticalMarginProperty, value); }
        }
        private static void OnPropertyChanged_VerticalMargin(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRadioBoxGroupLayoutSetting)
                (d as UDVRadioBoxGroupLayoutSetting).OnVerticalMarginChanged(e);
        }
        protected virtual void OnVerticalMarginChanged(DependencyPropertyChangedEventArgs e)
        {
            SaveCore();
        }

        #endregion

        #region ContentVerticalAlignmentList

        /// <summary>
        /// Supplies the selectable vertical alignments. Its change callback is empty, so changing
        /// it never touches Core. The default list is one instance shared by every control that
        /// doesn't set its own.
        /// </summary>
        public static readonly DependencyProperty ContentVerticalAlignmentListProperty = DependencyProperty.Register
        (
            name: "ContentVerticalAlignmentList",
            propertyType: typeof(IList<VerticalAlignment>),
            ownerType: typeof(UDVRadioBoxGroupLayoutSetting),
            typeMetadata: new PropertyMetadata
            (
                defaultValue: new List<VerticalAlignment>
                {
                    VerticalAlignment.Center,
                    VerticalAlignment.Stretch,
                    VerticalAlignment.Top,
                    VerticalAlignment.Bottom,
                },
                propertyChangedCallback: OnPropertyChanged_ContentVerticalAlignmentList
            )
        );
        public IList<VerticalAlignment> ContentVerticalAlignmentList
        {
            get { return (IList<VerticalAlignment>)GetValue(ContentVerticalAlignmentListProperty); }
            set { SetValue(ContentVerticalAlignmentListProperty, value); }
        }
        private static void OnPropertyChanged_ContentVerticalAlignmentList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRadioBoxGroupLayoutSetting)
                (d as UDVRadioBoxGroupLayoutSetting).OnContentVerticalAlignmentListChanged(e);
        }
        protected virtual void OnContentVerticalAlignmentListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion
        #region ContentVerticalAlignment

        /// <summary>
        /// Written to the layout's VerticalAlignment by SaveCore. The default is Center.
        /// </summary>
        public static readonly DependencyProperty ContentVerticalAlignmentProperty = DependencyProperty.Register
        (
            name: "ContentVerticalAlignment",
            propertyType: typeof(VerticalAlignment),
            ownerType: typeof(UDVRadioBoxGroupLayoutSetting),
            typeMetadata: new PropertyMetadata
            (
                defaultValue: VerticalAlignment.Center,
                propertyChangedCallback: OnPropertyChanged_ContentVerticalAlignment
            )
        );
        public VerticalAlignment ContentVerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(ContentVerticalAlignmentProperty); }
            set { SetValue(ContentVerticalAlignmentProperty, value); }
        }
        private static void OnPropertyChanged_ContentVerticalAlignment(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRadioBoxGroupLayoutSetting)
                (d as UDVRadioBoxGroupLayoutSetting).OnContentVerticalAlignmentChanged(e);
        }
        protected virtual void OnContentVerticalAlignmentChanged(DependencyPropertyChangedEventArgs e)
        {
            SaveCore();
        }

        #endregion

        #region ContentHorizontalAlignmentList

        /// <summary>
        /// Supplies the selectable horizontal alignments. It has no effect on Core, and the default
        /// list is shared in the same way as the vertical one.
        /// </summary>
        public static readonly DependencyProperty ContentHorizontalAlignmentListProperty = DependencyProperty.Register
        (
            name: "ContentHorizontalAlignmentList",
            propertyType: typeof(IList<HorizontalAlignment>),
            ownerType: typeof(UDVRadioBoxGroupLayoutSetting),
            typeMetadata: new PropertyMetadata
            (
                defaultValue: new List<HorizontalAlignment>
                {
                    HorizontalAlignment.Center,
                    HorizontalAlignment.Stretch,
                    HorizontalAlignment.Left,
                    HorizontalAlignment.Right,
                },
                propertyChangedCallback: OnPropertyChanged_ContentHorizontalAlignmentList
            )
        );
        public IList<HorizontalAlignment> ContentHorizontalAlignmentList
        {
            get { return (IList<HorizontalAlignment>)GetValue(ContentHorizontalAlignmentListProperty); }
            set { SetValue(ContentHorizontalAlignmentListProperty, value); }
        }
        private static void OnPropertyChanged_ContentHorizontalAlignmentList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRadioBoxGroupLayoutSetting)
                (d as UDVRadioBoxGroupLayoutSetting).OnContentHorizontalAlignmentListChanged(e);
        }
        protected virtual void OnContentHorizontalAlignmentListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion
        #region ContentHorizontalAlignment

        /// <summary>
        /// Written to the layout's HorizontalAlignment by SaveCore. The default is Center.
        /// </summary>
        public static readonly DependencyProperty ContentHorizontalAlignmentProperty = DependencyProperty.Register
        (
            name: "ContentHorizontalAlignment",
            propertyType: typeof(HorizontalAlignment),
            ownerType: typeof(UDVRadioBoxGroupLayoutSetting),
            typeMetadata: new PropertyMetadata
            (
                defaultValue: HorizontalAlignment.Center,
                propertyChangedCallback: OnPropertyChanged_ContentHorizontalAlignment
            )
        );
        public HorizontalAlignment ContentHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(ContentHorizontalAlignmentProperty); }
            set { SetValue(ContentHorizontalAlignmentProperty, value); }
        }
        private static void OnPropertyChanged_ContentHorizontalAlignment(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRadioBoxGroupLayoutSetting)
                (d as UDVRadioBoxGroupLayoutSetting).OnContentHorizontalAlignmentChanged(e);
        }
        protected virtual void OnContentHorizontalAlignmentChanged(DependencyPropertyChangedEventArgs e)
        {
            SaveCore();
        }

        #endregion
        #region Core

        /// <summary>
        /// Copies the group's ItemLayout into the four editable properties. It returns early if a
        /// load or save is already running. When Core is not a group or ItemLayout is null, nothing
        /// is assigned.
        /// </summary>
        public void LoadCore()
        {
            if (isloadingcore == true) return;
            if (issaveingcore == true) return;
            isloadingcore = true;

            if (Core is IUDVRadioBoxGroup)
            {
                var core = (Core as IUDVRadioBoxGroup).ItemLayout;
                if (core != null)
                {
                    ContentHorizontalAlignment = core.HorizontalAlignment;
                    ContentVerticalAlignment = core.VerticalAlignment;
                    // Only Left and Top are read, and each is doubled and then truncated by the
                    // cast. For example, Left 2.5 gives 5, but Left 2.25 gives 4.5 and then 4.
                    // Right and Bottom are ignored, so an uneven margin becomes even on the next
                    // save.
                    HorizontalMargin = (int)(core.Margin.Left * 2);
                    VerticalMargin = (int)(core.Margin.Top * 2);
                }
            }

            isloadingcore = false;
        }
        /// <summary>
        /// Writes all four properties into the group's ItemLayout at once, so a change to any one
        /// of them also rewrites the other three. It returns early during a load or another save.
        /// </summary>
        public void SaveCore()
        {
            if (isloadingcore == true) return;
            if (issaveingcore == true) return;
            issaveingcore = true;

            if (Core is IUDVRadioBoxGroup)
            {
                var source = Core as IUDVRadioBoxGroup;
                var layout = source.ItemLayout;
                // A group without a layout gets a new UDVRadioBox attached before the values are
                // written, so saving never leaves ItemLayout null.
                if(layout == null)
                {
                    layout = new UDVRadioBox();
                    source.ItemLayout = layout;
                }

                layout.HorizontalAlignment = ContentHorizontalAlignment;
                layout.VerticalAlignment = ContentVerticalAlignment;
                // Dividing by 2.0 keeps odd totals exact. For example, HorizontalMargin 5 gives
                // 2.5 on the left and right, where integer division would give 2.
                layout.Margin = new Thickness(HorizontalMargin / 2.0, VerticalMargin / 2.0, HorizontalMargin / 2.0, VerticalMargin / 2.0);
            }

            issaveingcore = false;
        }

        /// <summary>
        /// Reloads on every property change, whatever the property name, so edits made to Core
        /// elsewhere appear in this editor.
        /// </summary>
        void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            LoadCore();
        }

        #endregion
    }
}
