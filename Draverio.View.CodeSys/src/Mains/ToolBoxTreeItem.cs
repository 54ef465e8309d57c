using Draverio.Common;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Views;
using Draverio.Common.UI;
using Draverio.Common.UI.TreeViews;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.View.CodeSys.Mains
{
    /// <summary>
    /// An entry of the CODESYS toolbox (CsToolBoxTreeView). Data is a group name (string), a
    /// command (IMCommand), an operator (ICsOperator) or a POU (IPou). The header is the text the
    /// POU editor matches when the entry is dropped on it: a command's ".ToolBox" text, an
    /// operator as "NAME(n)", a POU's name. Selecting an entry in a CFC POU hands its command to
    /// the toolbox's CfcCommand, which the CFC editor places on the next click.
    /// </summary>
    public class ToolBoxTreeItem : IToolBoxTreeItem
    {
        private readonly CsToolBoxTreeView owner;
        private object data;
        private MTreeCore view;

        public ToolBoxTreeItem(CsToolBoxTreeView _owner)
        {
            this.owner = _owner;
        }

        public object Data
        {
            get { return this.data; }
            set { this.data = value; this.IvProp(nameof(Data)); this.IvProp("Header"); }
        }

        public MTreeCore View
        {
            get { return this.view; }
            set { this.view = value; this.IvProp(nameof(View)); }
        }

        public IMCommand Command => this.data as IMCommand;

        public IPou Pou => this.data as IPou;

        object IMTreeCoreData.Header
        {
            get
            {
                if (this.data is IMCommand cmd)
                {
                    string text = cmd.LangText == null ? null : App.LS[$"{cmd.LangText.GetPath()}.ToolBox"]?.ToString();
                    return string.IsNullOrEmpty(text) ? cmd.LangText?.ToString() ?? cmd.E.ToString() : text;
                }
                if (this.data is ICsOperator opr)
                    return opr.InputCount > opr.Type.DefaultInputCount ? $"{opr.Type.Name}({opr.InputCount})" : opr.Type.Name;
                if (this.data is IPou pou)
                    return pou.Name;
                return this.data;
            }
        }

        ImageSource IMTreeCoreData.Icon => this.Command?.GetIcon();

        object IMTreeCoreData.ToolTipPreview => null;

        object IMTreeCoreData.ToolTip => this.Command?.ToolTip;

        bool IMTreeCoreData.CanSelectWith(IMTreeCoreData that) => false;

        /// <summary>
        /// Group names stay; the entries under them are dragged onto the POU editor.
        /// </summary>
        bool IMTreeCoreData.CanDrag() => !(this.data is string);

        bool IMTreeCoreData.CanDrop(IMTreeCoreData that) => false;

        bool IMTreeCoreData.CanDrop(string filename) => false;

        bool IMTreeCoreData.CanDropRange(IEnumerable<IMTreeCoreData> thats) => false;

        void IMTreeCoreData.Drop(IMTreeCoreData that) { }

        void IMTreeCoreData.Drop(string filename) { }

        void IMTreeCoreData.DropRange(IEnumerable<IMTreeCoreData> thats) { }

        bool IMTreeCoreData.CanContextMenu() => false;

        IList<ICommand> IMTreeCoreData.GetCommands() => new List<ICommand>();

        public void IvSelect()
        {
            if (this.Command != null && this.owner?.Pou?.ProgStyle == Enum_PouProgStyle.CFC)
                this.owner.CfcCommand = this.Command;
        }

        public void IvDoubleClick() { }

        public void IvKeyEnter() { }

        public void IvRename(string newname) { }

        /// <summary>
        /// Entries keep the order they were added in.
        /// </summary>
        int IComparable<IMTreeCoreData>.CompareTo(IMTreeCoreData other) => 0;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
