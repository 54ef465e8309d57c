/*
 * A dockable panel that edits the argument entries of an ILad in a grid-based editor, UI_Excel.
 * New LadArgVal entries go in at the selected row or at the end, selected rows can be removed, and
 * each edit is followed by IvListChanged so the grid refreshes. On its first load the panel builds
 * a toolbar with the add and remove commands from App.MC. IvLang raises PropertyChanged for Header
 * so listeners re-read the resource text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;
using Draverio.Common.UI.ToolBars;
using Draverio.Core.Programs.Ladders;
using Draverio.Dock;
using Draverio.Simulate;
using Draverio.View.Mains.ValLists;

namespace Draverio.View.Mains.Ladders
{
    /// <summary>
    /// LadArgsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LadArgsWindow : UserControl, IMDockContent, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Set once in the static constructor and frozen, so every instance shares it.
        /// </summary>
        public static System.Windows.Media.ImageSource DockIcon;
        /// <summary>
        /// The icon is loaded once for all instances and frozen so it can be shared, including
        /// across threads. The image must be a resource of the Draverio.View assembly.
        /// </summary>
        static LadArgsWindow()
        {
            DockIcon = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Icon/LadArgs.png"));
            DockIcon.Freeze();
        }


        /// <summary>
        /// The ladder whose arguments are edited; Create and RemoveSelection do nothing while it is
        /// null.
        /// </summary>
        public static readonly DependencyProperty CoreProperty
            = DependencyProperty.Register("Core", typeof(ILad), typeof(LadArgsWindow),
            new PropertyMetadata(null, OnPropertyChanged_Core));


        public LadArgsWindow()
        {
            InitializeComponent();
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
        }

        object IMDockContent.Header => Common.Properties.Resources.Window_Arguments;
        System.Windows.Media.ImageSource? IMDockContent.Icon => DockIcon;


        public ILad? Core
        {
            get => (ILad?)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }

        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadArgsWindow m)
            {
                m.OnCoreChanged(e);
            }
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {

        }


        public void ApplyConfig()
        {
            DataGridConfigurator dc = new DataGridConfigurator();
            dc.ApplyConfig(this.UI_Excel.UI_DataGrid);
        }


        /// <summary>
        /// Rows that are not ILadArgVal are skipped; the result is a new list, empty when nothing
        /// is selected.
        /// </summary>
        public IEnumerable<ILadArgVal> GetSelectedItems()
        {
            List<ILadArgVal> list = new List<ILadArgVal>();
            foreach (object obj in this.UI_Excel.UI_DataGrid.SelectedItems)
            {
                if (obj is ILadArgVal ladvar)
                {
                    list.Add(ladvar);
                }
            }
            return list;
        }

        public void Create()
        {
            if (this.Core == null) return;
            // The cast to the concrete Lad throws InvalidCastException if Core is any other ILad
            // implementation.
            ILadArgVal args = new LadArgVal((Lad)this.Core);
            // Accepts indices from 0 to Count, so Count itself appends. A negative SelectedRow,
            // for example when there is no selection, falls through to Add.
            if (this.UI_Excel.UI_DataGrid.SelectedRow >= 0 && this.UI_Excel.UI_DataGrid.SelectedRow <= this.UI_Excel.EditList.Count)
            {
                this.UI_Excel.EditList.Insert(this.UI_Excel.UI_DataGrid.SelectedRow, args);
            }
            else
            {
                this.UI_Excel.EditList.Add(args);
            }
            this.UI_Excel.IvListChanged();
        }

        public void RemoveSelection()
        {
            if (this.Core == null) return;
            var args = this.GetSelectedItems().ToList();
            // An empty selection returns before IvListChanged, so the grid is not refreshed for
            // nothing.
            if (args.Count() == 0) return;
            this.UI_Excel.EditList.RemoveRange(args);
            this.UI_Excel.IvListChanged();
        }



        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        public void IvLang()
        {
            this.IvProp("Header");
        }




        /// <summary>
        /// Loaded can be raised more than once, for example when a docked panel is moved, so the
        /// tree is built only while none is set yet.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (this.UI_ToolBar.Tree == null)
            {
                MToolBarTree tree = new MToolBarTree();
                MToolBarTree g = tree.AddG();
                g.AddO().Command = App.MC.GetCommand(Enum_MUICommand.LadArgAdd);
                g.AddO().Command = App.MC.GetCommand(Enum_MUICommand.LadArgRemove);
                this.UI_ToolBar.Tree = tree;
            }
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
