/*
 * Shows and edits the properties of the single object selected in the enclosing CADEditor. On load
 * it finds that editor and watches its selection, so Core becomes the only selected object, or
 * null when zero or several are selected. Each change of Core moves the PropertyChanged
 * subscription to the new object and calls Update. Update rebuilds SP_Base with one typed box per
 * table property and SP_Argument with an argument editor or an add button. Each box's Submitted
 * event reaches OnSubmitted, which executes the box's command on its CAD's stack.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Maths.Geometries;
using Draverio.Core.CAD.Arguments;
using Draverio.View.CAD.Arguments;
using Draverio.View.CAD.Tables;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.CAD
{
    /// <summary>
    /// CADTable.xaml の相互作用ロジック
    /// </summary>
    public partial class CADTable : UserControl
    {
        public static readonly DependencyProperty CADProperty =
            DependencyProperty.Register(nameof(CAD),
            typeof(ICAD), typeof(CADTable),
            new PropertyMetadata(null, OnPropertyChanged_CAD));
        public ICAD CAD { get => (ICAD)GetValue(CADProperty);
            set => SetValue(CADProperty, value); }
        private static void OnPropertyChanged_CAD(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADTable ctl) ctl.OnCADChanged(e);
        }
        protected virtual void OnCADChanged(DependencyPropertyChangedEventArgs e) { }

        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(nameof(Core),
            typeof(ICADObject), typeof(CADTable),
            new PropertyMetadata(null, OnPropertyChanged_Core));
        public ICADObject Core { get => (ICADObject)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value); }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADTable ctl) ctl.OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // OnLayerChanged returns early while this flag is set, so copying the new object's
            // layer below is not handled as a layer edit.
            core_changing = true;
            // The handler moves from the old object to the new one, so only the current object's
            // changes trigger Update.
            if (e.OldValue is ICADObject) ((ICADObject)e.OldValue).PropertyChanged -= OnCorePropertyChanged;
            if (e.NewValue is ICADObject) ((ICADObject)e.NewValue).PropertyChanged += OnCorePropertyChanged;
            Update();
            Layer = Core?.Layer;
            core_changing = false;
        }

        public static readonly DependencyProperty LayerProperty =
            DependencyProperty.Register(nameof(Layer),
            typeof(ICADLayer), typeof(CADTable),
            new PropertyMetadata(null, OnPropertyChanged_Layer));
        public ICADLayer Layer { get => (ICADLayer)GetValue(LayerProperty);
            set => SetValue(LayerProperty, value); }
        private static void OnPropertyChanged_Layer(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADTable ctl) ctl.OnLayerChanged(e);
        }
        protected virtual void OnLayerChanged(DependencyPropertyChangedEventArgs e)
        {
            if (core_changing) return;
        }

        /// <summary>
        /// Subscriptions to the editor's selection and to Core are made in OnLoaded and removed in
        /// OnUnloaded, so they last only while the control is loaded.
        /// </summary>
        public CADTable()
        {
            this.InitializeComponent();

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Ancestor CADEditor found on load and cleared on unload; while it is null, Update adds no
        /// property rows.
        /// </summary>
        private CADEditor editor;
        private bool core_changing = false;

        /// <summary>
        /// Rebuilds both sections from Core. For example, a shape whose table properties are a
        /// PointF and a bool leaves SP_Base holding DP_Layer, a CADPointBox and a CADBoolBox.
        /// </summary>
        public void Update()
        {
            // Submitted handlers are removed from the current rows before they are cleared, so a
            // row that is added again, such as DP_Layer, cannot end up with two handlers.
            ListenSubmittedEnd();

            SP_Base.Children.Clear();
            SP_Base.Children.Add(DP_Layer);

            // With no Core both sections collapse, and SP_Base keeps only DP_Layer.
            EP_Base.Visibility = Core != null ? Visibility.Visible : Visibility.Collapsed;
            EP_Argument.Visibility = Core != null ? Visibility.Visible : Visibility.Collapsed;

            if (Core != null)
            {
                var shape = Core;
                if (editor != null)
                foreach (var prop in shape.GetTableProperties(editor.Core))
                {
                    // These checks are separate ifs, so a property that matches several of these
                    // types gets one box per match, and a property that matches none gets no row.
                    if (prop is ICADChangeProperty<PointF>)
                    {
                        var cprop = (ICADChangeProperty<PointF>)prop;
                        var tbl = new CADPointBox();
                        tbl.Core = cprop;
                        SP_Base.Children.Add(tbl);
                    }
                    if (prop is ICADChangeProperty<float>)
                    {
                        var cprop = (ICADChangeProperty<float>)prop;
                        var tbl = new CADFloatBox();
                        tbl.Core = cprop;
                        SP_Base.Children.Add(tbl);
                    }
                    if (prop is ICADChangeProperty<int>)
                    {
                        var cprop = (ICADChangeProperty<int>)prop;
                        var tbl = new CADIntBox();
                        tbl.Core = cprop;
                        SP_Base.Children.Add(tbl);
                    }
                    if (prop is ICADChangeProperty<bool>)
                    {
                        var cprop = (ICADChangeProperty<bool>)prop;
                        var tbl = new CADBoolBox();
                        tbl.Core = cprop;
                        SP_Base.Children.Add(tbl);
                    }

                    if (prop is ICADChangeProperty<string>)
                    {
                        var cprop = (ICADChangeProperty<string>)prop;
                        var tbl = new CADTextBox();
                        tbl.Core = cprop;
                        SP_Base.Children.Add(tbl);
                    }
                }

                EP_Base.Header = shape.Name;

                if (Core.Argument != null)
                {
                    UIElement editor = null;
                    // Editors are cached per runtime argument type and reused. Only non-null
                    // results are stored, so an argument type with no editor is looked up again on
                    // every Update.
                    if(!a2editors.TryGetValue(Core.Argument.GetType(), out editor))
                    {
                        editor = GetEditor(Core.Argument);
                        if (editor != null) a2editors.Add(Core.Argument.GetType(), editor);
                    }

                    EP_Argument.Header = Core.Argument.ToString();

                    // The cached element is removed from the panel before it is added again,
                    // because a WPF element can belong to only one parent.
                    SP_Argument.Children.Clear();
                    if (editor != null)
                    {
                        // Only an HMIPLINEPanel receives the argument through BindEditor; other
                        // editors are added as they are.
                        BindEditor(editor, Core.Argument);
                        SP_Argument.Children.Add(editor);
                    }
                }
                else
                {
                    // Without an argument, the section shows a resource title and the button that
                    // creates one.
                    EP_Argument.Header = Draverio.Common.Properties.Resources.CADTable_Argument;
                    SP_Argument.Children.Clear();
                    SP_Argument.Children.Add(BN_AddArgument);
                }
            }

            // New rows are hooked only after the panel is rebuilt, pairing with ListenSubmittedEnd
            // at the start.
            ListenSubmittedBegin();
        }

        /// <summary>
        /// One editor instance per argument type, kept for the lifetime of this control.
        /// </summary>
        Dictionary<Type, UIElement> a2editors = new Dictionary<Type, UIElement>();

        private UIElement GetEditor(ICADObjectArgument arg)
        {
            if (arg is HMIPLINEArgument) return new HMIPLINEPanel();
            if (arg is HMIBLOCKArgument) return new HMIBLOCKPanel();
            return null;
        }
        private void BindEditor(UIElement editor,ICADObjectArgument arg)
        {
            if(editor is HMIPLINEPanel)
            {
                ((HMIPLINEPanel)editor).Core = arg as HMIPLINEArgument;
            }
        }
        private void UnbindEditor(UIElement editor, ICADObjectArgument arg)
        {
            if (editor is HMIPLINEPanel)
            {
                ((HMIPLINEPanel)editor).Core = null;
            }
        }

        /// <summary>
        /// Only rows in SP_Base are hooked; the argument editors in SP_Argument are not.
        /// </summary>
        protected void ListenSubmittedBegin()
        {
            foreach (UIElement e in SP_Base.Children)
            {
                if (e is ICADSubmittedControl)
                {
                    ((ICADSubmittedControl)e).Submitted += OnSubmitted;
                }
            }
        }
        protected void ListenSubmittedEnd()
        {
            foreach (UIElement e in SP_Base.Children) 
            {
                if (e is ICADSubmittedControl)
                {
                    ((ICADSubmittedControl)e).Submitted -= OnSubmitted;
                }
            }
        }

        /// <summary>
        /// The -= before += keeps a single handler if OnCoreChanged already hooked Core before
        /// loading. Update runs after the editor is found, because building property rows needs
        /// editor.Core.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            editor = this.FindAncestor<CADEditor>();
            if (editor?.select != null) editor.select.CollectionChanged += OnSelectionChanged;
            if (Core != null)
            {
                Core.PropertyChanged -= OnCorePropertyChanged;
                Core.PropertyChanged += OnCorePropertyChanged;
            }
            Update();
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (editor?.select != null) editor.select.CollectionChanged -= OnSelectionChanged;
            if (Core != null) Core.PropertyChanged -= OnCorePropertyChanged;
            editor = null;
        }

        /// <summary>
        /// Example: selecting two shapes gives Count 2, so Core becomes null and both sections
        /// collapse.
        /// </summary>
        private void OnSelectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var cad = editor?.select;
            this.Core = (cad != null && cad.Count == 1) ? cad[0] : null;
        }

        /// <summary>
        /// Any property change on the shape rebuilds the whole panel, recreating every box.
        /// </summary>
        private void OnCorePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// The box has already written its new value into its command. Here the command runs
        /// through its CAD's StackExecute, and a command with no CAD is dropped.
        /// </summary>
        private void OnSubmitted(object sender, RoutedEventArgs e)
        {
            if (!(sender is ICADSubmittedControl)) return;
            var cmd = ((ICADSubmittedControl)sender).Command;
            if (cmd != null)
            {
                cmd.CAD?.StackExecute(cmd);
            }
        }

        /// <summary>
        /// A single dialog instance is reused for every click.
        /// </summary>
        AddArgumentDialog addargdialog = new AddArgumentDialog();
        /// <summary>
        /// BN_AddArgument is placed by Update only for a Core without an argument. After OK, the
        /// selected type name picks a handle. Any other name leaves arg null, and nothing changes.
        /// </summary>
        private void BN_AddArgument_Click(object sender, RoutedEventArgs e)
        {
            var ctx = Draverio.Common.App.MW.DialogEnter(addargdialog);
            if(ctx?.MessageBoxResult == Draverio.Common.MessageBoxs.Enum_MessageBoxResult.OK)
            {
                ICADArgument arg = null;
                switch(addargdialog.SelectedType)
                {
                    case "HMIPLINE": arg = new HMIPLINEHandle(); break;
                    case "HMIBLOCK": arg = new HMIBLOCKHandle(); break;
                }
                if(arg != null)
                {
                    this.Core.Argument = arg.CreateObjectArgument();
                    // Rebuilds the argument section so the editor for the new argument appears.
                    Update();
                }
            }
        }
    }
}
