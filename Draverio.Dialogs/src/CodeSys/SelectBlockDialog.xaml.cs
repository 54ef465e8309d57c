using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.CodeSys.Views;
using Draverio.Common.UI.TreeViews;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.CodeSys
{
    /// <summary>
    /// Picks a block (operator, function, function block or program) or, with IsUsedSelectType,
    /// a data type (base type or function block) for the CodeSys editors. The program hands in
    /// the operator and base type lists, the tree item creator and the project, then calls Update
    /// before showing it; the chosen object goes to the matching ToDo on confirm.
    /// </summary>
    public partial class SelectBlockDialog : UserControl, IDialog
    {
        public SelectBlockDialog()
        {
            this.InitializeComponent();
        }

        public IList<ICsOperatorType> OperatorTypeList { get; set; }
        public IList<ICsDataType> DataTypeList { get; set; }
        public IPousTreeItemCreator TreeCreator { get; set; }
        public bool IsUsedSelectType { get; set; }
        public ICodeSysProject Project { get; set; }
        public Action<IPou> SelectedPouToDo { get; set; }
        public Action<ICsOperatorType> SelectedOpToDo { get; set; }
        public Action<ICsDataType> SelectedDtToDo { get; set; }

        public object Title { get => Common.Properties.Resources.SelectBlockDialog_SelectType; }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        /// <summary>
        /// Rebuilds the tree from the lists and the project's POUs for the current mode.
        /// </summary>
        public void Update()
        {
            MTreeCore root = this.UI_Tree.Core;
            this.UI_Tree.IsFreeze = true;
            root.Clear();
            if (this.TreeCreator != null)
            {
                IEnumerable<IPou> pous = this.Project?.Pous ?? Enumerable.Empty<IPou>();
                if (this.IsUsedSelectType)
                {
                    this.AddFolder(root, Common.Properties.Resources.SelectBlockDialog_BaseType, Enum_PousTreeItem.DataType, this.DataTypeList);
                    this.AddFolder(root, Common.Properties.Resources.SelectBlockDialog_FunctionBlock, pous.Where(_pou => _pou.E == Enum_Pou.FunctionBlock));
                }
                else
                {
                    this.AddFolder(root, Common.Properties.Resources.SelectBlockDialog_Operator, Enum_PousTreeItem.Operator, this.OperatorTypeList);
                    this.AddFolder(root, Common.Properties.Resources.SelectBlockDialog_Function, pous.Where(_pou => _pou.E == Enum_Pou.Function));
                    this.AddFolder(root, Common.Properties.Resources.SelectBlockDialog_FunctionBlock, pous.Where(_pou => _pou.E == Enum_Pou.FunctionBlock));
                    this.AddFolder(root, Common.Properties.Resources.SelectBlockDialog_Program, pous.Where(_pou => _pou.E == Enum_Pou.Program));
                }
            }
            this.UI_Tree.IsFreeze = false;
        }

        private void AddFolder<T>(MTreeCore root, string name, Enum_PousTreeItem e, IEnumerable<T> items)
        {
            MTreeCore folder = root.Add(this.TreeCreator.Create(Enum_PousTreeItem.Folder, name));
            foreach (T item in items ?? Enumerable.Empty<T>())
                folder.Add(this.TreeCreator.Create(e, item));
        }

        private void AddFolder(MTreeCore root, string name, IEnumerable<IPou> pous)
        {
            MTreeCore folder = root.Add(this.TreeCreator.Create(Enum_PousTreeItem.Folder, name));
            foreach (IPou pou in pous)
            {
                // A POU shows under its language; the tree item kinds carry the same names.
                Enum_PousTreeItem e;
                if (!Enum.TryParse(pou.ProgStyle.ToString(), out e)) e = Enum_PousTreeItem.ST;
                folder.Add(this.TreeCreator.Create(e, pou));
            }
        }

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            object data = (this.UI_Tree.SelectedItem?.Data as IPousTreeItem)?.Data;
            if (data is IPou pou) this.SelectedPouToDo?.Invoke(pou);
            else if (data is ICsOperatorType op) this.SelectedOpToDo?.Invoke(op);
            else if (data is ICsDataType dt) this.SelectedDtToDo?.Invoke(dt);
            else return;
            this.Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }
    }
}
