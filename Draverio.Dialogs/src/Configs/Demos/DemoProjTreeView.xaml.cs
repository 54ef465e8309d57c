/*
 * Fills the UI_Tree control with a fixed sample project and restyles it from the application
 * settings. The constructor loads the XAML and then builds the tree once. Update can be called any
 * number of times afterwards; each call reapplies the fonts, replaces the brush list and forces a
 * redraw.
 */
using Draverio.Common.UI;
using System.Windows.Controls;
using Draverio.Common;
using System.Collections.Generic;
using System.Windows.Media;
using Draverio.Common.Configs;
using Draverio.Common.Configs.Demos;
using Draverio.Common.UI.TreeViews;
using Colors = Draverio.Common.UI.Colors;

namespace Draverio.Dialogs.Configs.Demos
{
    /// <summary>
    /// DemoProjTreeView.xaml 的交互逻辑
    /// </summary>
    public partial class DemoProjTreeView : UserControl
    {
        public DemoProjTreeView()
        {
            InitializeComponent();
            InitializeTree();
        }

        protected void InitializeTree()
        {
            // The three MTreeCore locals keep the current project, folder and node levels, so each
            // new item can be added under the right one.
            var core = this.UI_Tree.Core;
            var i_project = default(MTreeCore);
            var i_folder = default(MTreeCore);
            var i_node = default(MTreeCore);
            var p_project = default(DemoProjTreeItem);
            // IsFreeze stays true for every Add below and is cleared only after the last node is
            // added.
            this.UI_Tree.IsFreeze = true;
            p_project = new DemoProjTreeItem(Enum_DemoProjTreeItem.Folder, Enum_DemoProjTreeFolder.Project, null, "Project");
            i_project = core.Add(p_project);
            // Each item's parent is set to the Data of the node it is added under, so its Path
            // matches its position in the tree. The cast assumes that Data returns the
            // DemoProjTreeItem that was passed to Add.
            p_project = new DemoProjTreeItem(Enum_DemoProjTreeItem.Folder, Enum_DemoProjTreeFolder.Program, (DemoProjTreeItem)i_project.Data, "Program");
            i_folder = i_project.Add(p_project);
            p_project = new DemoProjTreeItem(Enum_DemoProjTreeItem.Folder, Enum_DemoProjTreeFolder.Main, (DemoProjTreeItem)i_folder.Data, "Main");
            i_node = i_folder.Add(p_project);
            // The Main folder and its program leaf share the name "Main"; they differ only in F
            // and E. Their paths are Project.Program.Main and Project.Program.Main.Main.
            p_project = new DemoProjTreeItem(Enum_DemoProjTreeItem.MainProgram, Enum_DemoProjTreeFolder.None, (DemoProjTreeItem)i_node.Data, "Main");
            i_node.Add(p_project);
            p_project = new DemoProjTreeItem(Enum_DemoProjTreeItem.Folder, Enum_DemoProjTreeFolder.Sub, (DemoProjTreeItem)i_folder.Data, "Sub");
            // i_node is reused for each subfolder, while i_folder stays on Program, so Sub and
            // FuncBlock become siblings of Main.
            i_node = i_folder.Add(p_project);
            p_project = new DemoProjTreeItem(Enum_DemoProjTreeItem.Program, Enum_DemoProjTreeFolder.None, (DemoProjTreeItem)i_node.Data, "Sub1");
            i_node.Add(p_project);
            p_project = new DemoProjTreeItem(Enum_DemoProjTreeItem.Program, Enum_DemoProjTreeFolder.None, (DemoProjTreeItem)i_node.Data, "Sub2");
            i_node.Add(p_project);
            p_project = new DemoProjTreeItem(Enum_DemoProjTreeItem.Program, Enum_DemoProjTreeFolder.None, (DemoProjTreeItem)i_node.Data, "Sub3");
            i_node.Add(p_project);
            p_project = new DemoProjTreeItem(Enum_DemoProjTreeItem.Folder, Enum_DemoProjTreeFolder.FuncBlock, (DemoProjTreeItem)i_folder.Data, "FuncBlock");
            i_node = i_folder.Add(p_project);
            p_project = new DemoProjTreeItem(Enum_DemoProjTreeItem.FuncBlock, Enum_DemoProjTreeFolder.None, (DemoProjTreeItem)i_node.Data, "Fbk1");
            i_node.Add(p_project);
            p_project = new DemoProjTreeItem(Enum_DemoProjTreeItem.FuncBlock, Enum_DemoProjTreeFolder.None, (DemoProjTreeItem)i_node.Data, "Fbk2");
            i_node.Add(p_project);
            p_project = new DemoProjTreeItem(Enum_DemoProjTreeItem.FuncBlock, Enum_DemoProjTreeFolder.None, (DemoProjTreeItem)i_node.Data, "Fbk3");
            i_node.Add(p_project);
            this.UI_Tree.IsFreeze = false;
        }

        /// <summary>
        /// 更新示例窗口的配置。
        /// 会自动刷新。
        /// </summary>
        /// <param name="cfg">指定配置。</param>
        internal void Update(IAppConfig cfg)
        {
            // If no TreeView font is found, font is null. The foreground brush is then null, and
            // the font properties below keep their old values.
            var font = cfg.GetFont(Common.UI.Fonts.Enum_FontUsage.TreeView);
            // The brush list is built in a fixed order: null, the font foreground, selected in
            // Normal and Selected state, unfocused selected in Normal and Selected state, the
            // grid, then selected in Selected state again. Entries 3 and 7 come from the same
            // lookup. Because of the ?. operator, any entry can be null when its color is missing.
            var lstBrush = new List<Brush>();
            lstBrush.Add(null);
            lstBrush.Add(font?.Foreground);
            lstBrush.Add(cfg.GetColor(Common.UI.Colors.Enum_ColorUsage.ProjTree_Selected, Common.UI.Colors.Enum_ColorStatus.Normal)?.Brush);
            lstBrush.Add(cfg.GetColor(Common.UI.Colors.Enum_ColorUsage.ProjTree_Selected, Common.UI.Colors.Enum_ColorStatus.Selected)?.Brush);
            lstBrush.Add(cfg.GetColor(Common.UI.Colors.Enum_ColorUsage.ProjTree_Selected_Unfocused, Common.UI.Colors.Enum_ColorStatus.Normal)?.Brush);
            lstBrush.Add(cfg.GetColor(Common.UI.Colors.Enum_ColorUsage.ProjTree_Selected_Unfocused, Common.UI.Colors.Enum_ColorStatus.Selected)?.Brush);
            lstBrush.Add(cfg.GetColor(Common.UI.Colors.Enum_ColorUsage.ProjTree, Common.UI.Colors.Enum_ColorStatus.Grid)?.Brush);
            lstBrush.Add(cfg.GetColor(Common.UI.Colors.Enum_ColorUsage.ProjTree_Selected, Common.UI.Colors.Enum_ColorStatus.Selected)?.Brush);
            if (font != null)
            {
                this.UI_Tree.FontSize = font.FontSize;
                this.UI_Tree.FontFamily = font.Family;
                this.UI_Tree.FontStyle = font.Style;
                this.UI_Tree.FontStretch = font.Stretch;
                this.UI_Tree.FontWeight = font.Weight;
            }
            // A missing Normal tree color makes the background null.
            this.UI_Tree.Background = cfg.GetColor(Common.UI.Colors.Enum_ColorUsage.ProjTree, Common.UI.Colors.Enum_ColorStatus.Normal)?.Brush;
            this.UI_Tree.BrushList = lstBrush;
            // A redraw is forced so that the new brush list shows right away.
            this.UI_Tree.InvalidateVisual();
        }
    }
}
