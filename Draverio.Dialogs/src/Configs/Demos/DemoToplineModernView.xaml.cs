/*
 * Drives a WPF preview of a top line bar made of a title text, a background border, a command menu
 * bar and a top-left element, all reached through named XAML fields. The menu structure is not
 * built in the constructor. It is built the first time the control becomes visible:
 * OnPropertyChanged watches IsVisible, flips a one-way flag and calls InitializeMenuBar. That
 * method assembles a whole MenuBarTree and hands it to UI_MenuBar in one assignment. Update is a
 * separate path that copies topline font and color settings from an IAppConfig onto the title and
 * border, then passes the config on to the menu bar and the top-left element.
 */
using Draverio.Common;
using Draverio.Common.Configs;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using Draverio.Dialogs.Configs.Demos.ToplineModerns.MenuBars;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draverio.Dialogs.Configs.Demos
{
    /// <summary>
    /// Logique d'interaction pour DemoToplineModernView.xaml
    /// </summary>
    public partial class DemoToplineModernView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML and fills the named fields TL_Title, BD_Topline,
        /// UI_MenuBar and UI_TopLeft. Nothing else is set up here, so the menu tree stays unbuilt
        /// until the control is first shown.
        /// </summary>
        public DemoToplineModernView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts false and is set to true once, right before the first menu build. Showing, hiding
        /// and showing the control again therefore does not rebuild or replace the tree, and
        /// nothing in this class sets the flag back.
        /// </summary>
        private bool ismenubarsetuped;
        /// <summary>
        /// Builds the whole command menu in one pass. Top-level groups are added to tree in this
        /// order: File, Edit, Canvas, View, Tool, Window, Help. Access keys set through AltModeKey
        /// may be several characters long ("CL", "MITARIX"). The same key is used in different
        /// branches, for example "F" for the File group and for layer fold. Nodes created without
        /// an AltModeKey, such as the plain entries under Import or Export, get none here.
        /// </summary>
        private void InitializeMenuBar()
        {
            var tree = new MenuBarTree();

            // Each AddG or AddO call is made on the node that should own the result and returns a
            // node whose Command and AltModeKey are then set. The nesting of the menu follows
            // which variable each call is made on.
            var main_file = tree.AddG();
            // Commands specific to this application come from App.MC.GetCommand keyed by
            // Enum_MUICommand. Common ones such as New, Open or Cut use WPF's built-in
            // ApplicationCommands.
            main_file.Command = App.MC.GetCommand(Enum_MUICommand.G_File);
            main_file.AltModeKey = "F";

            // The sub-group under GI_FileBase holds New, the Open/Close group, Save, and the
            // import/export group, in that order.
            var main_file_table_new = main_file.AddG();
            main_file_table_new.Command = App.MC.GetCommand(Enum_MUICommand.GI_FileBase);

            var main_file_new_file = main_file_table_new.AddO();
            main_file_new_file.Command = ApplicationCommands.New;
            main_file_new_file.AltModeKey = "N";

            // This node and main_file_ioeo below are given neither a Command nor an AltModeKey. In
            // this method they only hold the entries added to them.
            var main_file_open_close = main_file_table_new.AddG();

            var main_file_open = main_file_open_close.AddO();
            main_file_open.Command = ApplicationCommands.Open;
            main_file_open.AltModeKey = "O";

            var main_file_close = main_file_open_close.AddO();
            main_file_close.Command = ApplicationCommands.Close;
            main_file_close.AltModeKey = "CL";

            var main_file_save = main_file_table_new.AddO();
            main_file_save.Command = ApplicationCommands.Save;
            main_file_save.AltModeKey = "S";

            // Save is an entry with key "S" and, together with SaveAs, also a child of that same
            // entry, so the Save command is attached twice in this branch.
            main_file_save.AddO().Command = ApplicationCommands.Save;
            main_file_save.AddO().Command = ApplicationCommands.SaveAs;

            var main_file_ioeo = main_file_table_new.AddG();

            var main_file_import = main_file_ioeo.AddO();
            main_file_import.Command = App.MC.GetCommand(Enum_MUICommand.GI_Import);
            main_file_import.AltModeKey = "I";

            main_file_import.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ImportProject);
            main_file_import.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ImportProgram);
            main_file_import.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ImportElemList);
            main_file_import.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ImportImage);

            var main_file_export = main_file_ioeo.AddO();
            main_file_export.Command = App.MC.GetCommand(Enum_MUICommand.GI_Export);
            main_file_export.AltModeKey = "E";

            main_file_export.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ExportProgram);
            main_file_export.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ExportElemList);

            // This full-screen group hangs under File, like the one under View.
            var main_file_fullscreen = main_file.AddG();
            // FullScreen is attached here and again under View (main_view_fullscreen). Each time
            // it goes on a node that gets no children and no access key.
            main_file_fullscreen.Command = App.MC.GetCommand(Enum_MUICommand.FullScreen);

            var main_file_printing = main_file.AddG();
            // The Print group and its first child carry the same Print command. Only the child has
            // an access key, "PR".
            main_file_printing.Command = App.MC.GetCommand(Enum_MUICommand.Print);

            var main_file_print = main_file_printing.AddO();
            main_file_print.Command = App.MC.GetCommand(Enum_MUICommand.Print);
            main_file_print.AltModeKey = "PR";

            var main_file_preview = main_file_printing.AddG();

            var main_file_print_preview = main_file_preview.AddO();
            main_file_print_preview.Command = App.MC.GetCommand(Enum_MUICommand.PrintPreview);
            main_file_print_preview.AltModeKey = "PV";

            var main_file_print_setting = main_file_preview.AddO();
            main_file_print_setting.Command = App.MC.GetCommand(Enum_MUICommand.PageSetting);
            main_file_print_setting.AltModeKey = "PS";

            // This group is added to main_file, not to a separate top-level node, so GI_Opeartion
            // and its Compile entry with key "PJ" appear inside the File branch.
            var main_project = main_file.AddG();
            main_project.Command = App.MC.GetCommand(Enum_MUICommand.GI_Opeartion);

            var main_project_check = main_project.AddO();
            main_project_check.Command = App.MC.GetCommand(Enum_MUICommand.Compile);
            main_project_check.AltModeKey = "PJ";

            // Edit takes "E", the same key as the Export entry inside File.
            var main_edit = tree.AddG();
            main_edit.Command = App.MC.GetCommand(Enum_MUICommand.G_Edit);
            main_edit.AltModeKey = "E";

            var main_edit_cliphistory = main_edit.AddG();
            main_edit_cliphistory.Command = App.MC.GetCommand(Enum_MUICommand.GI_Clipboard);

            var main_edit_cliphistory_undo = main_edit_cliphistory.AddO();
            main_edit_cliphistory_undo.Command = ApplicationCommands.Undo;
            // Redo's key "ZR" begins with Undo's key "Z", and both sit in the same clipboard
            // group.
            main_edit_cliphistory_undo.AltModeKey = "Z";

            var main_edit_cliphistory_redo = main_edit_cliphistory.AddO();
            main_edit_cliphistory_redo.Command = ApplicationCommands.Redo;
            main_edit_cliphistory_redo.AltModeKey = "ZR";

            var main_edit_cliphistory_ccp = main_edit_cliphistory.AddG();

            var main_edit_cliphistory_ccp_cut = main_edit_cliphistory_ccp.AddO();
            main_edit_cliphistory_ccp_cut.Command = ApplicationCommands.Cut;
            main_edit_cliphistory_ccp_cut.AltModeKey = "X";

            var main_edit_cliphistory_ccp_copy = main_edit_cliphistory_ccp.AddO();
            main_edit_cliphistory_ccp_copy.Command = ApplicationCommands.Copy;
            main_edit_cliphistory_ccp_copy.AltModeKey = "C";

            var main_edit_cliphistory_ccp_paste = main_edit_cliphistory_ccp.AddO();
            main_edit_cliphistory_ccp_paste.Command = ApplicationCommands.Paste;
            main_edit_cliphistory_ccp_paste.AltModeKey = "P";

            var main_edit_finder = main_edit.AddG();
            main_edit_finder.Command = App.MC.GetCommand(Enum_MUICommand.GI_Find);

            var main_edit_finder_tools = main_edit_finder.AddG();

            var main_edit_finder_tools_find = main_edit_finder_tools.AddO();
            main_edit_finder_tools_find.Command = ApplicationCommands.Find;
            main_edit_finder_tools_find.AltModeKey = "F";

            var main_edit_finder_tools_replace = main_edit_finder_tools.AddO();
            main_edit_finder_tools_replace.Command = ApplicationCommands.Replace;
            main_edit_finder_tools_replace.AltModeKey = "R";

            // main_project_setting is added to main_edit, so AppSetting ("IO") and PlcSetting
            // ("IR") end up in the Edit branch. PlcSetting sits one level deeper, inside a nested
            // node with no command.
            var main_project_setting = main_edit.AddG();
            main_project_setting.Command = App.MC.GetCommand(Enum_MUICommand.GI_Setting);

            var main_project_setting_root = main_project_setting.AddO();
            main_project_setting_root.Command = App.MC.GetCommand(Enum_MUICommand.AppSetting);
            main_project_setting_root.AltModeKey = "IO";

            var main_project_setting_values = main_project_setting.AddG();

            var main_project_setting_values_value = main_project_setting_values.AddO();
            main_project_setting_values_value.Command = App.MC.GetCommand(Enum_MUICommand.PlcSetting);
            main_project_setting_values_value.AltModeKey = "IR";

            // The canvas group carries G_CAD_Edit with key "V", while the View group below takes
            // "T".
            var main_canvas = tree.AddG();
            main_canvas.Command = App.MC.GetCommand(Enum_MUICommand.G_CAD_Edit);
            main_canvas.AltModeKey = "V";

            var main_canvas_layer = main_canvas.AddG();
            main_canvas_layer.Command = App.MC.GetCommand(Enum_MUICommand.GI_CAD_Layer);

            var main_canvas_layer_items = main_canvas_layer.AddG();

            var main_canvas_layer_stack = main_canvas_layer_items.AddO();
            main_canvas_layer_stack.Command = App.MC.GetCommand(Enum_MUICommand.CAD_OpenLayerManager);
            // "ST" is also the key of ShowMoniList in the View pane group.
            main_canvas_layer_stack.AltModeKey = "ST";

            var main_canvas_ratio = main_canvas.AddG();
            main_canvas_ratio.Command = App.MC.GetCommand(Enum_MUICommand.GI_Scale);

            var main_canvas_ratio_steps = main_canvas_ratio.AddG();

            // ScaleUp and ScaleDown get "SP" and "SC" here. ScaleUp appears again under View with
            // key "M", where its parent group also carries ScaleUp.
            var main_canvas_ratio_steps_step = main_canvas_ratio_steps.AddO();
            main_canvas_ratio_steps_step.Command = App.MC.GetCommand(Enum_MUICommand.ScaleUp);
            main_canvas_ratio_steps_step.AltModeKey = "SP";

            var main_canvas_ratio_steps_scale = main_canvas_ratio_steps.AddO();
            main_canvas_ratio_steps_scale.Command = App.MC.GetCommand(Enum_MUICommand.ScaleDown);
            main_canvas_ratio_steps_scale.AltModeKey = "SC";

            var main_view = tree.AddG();
            main_view.Command = App.MC.GetCommand(Enum_MUICommand.G_View);
            main_view.AltModeKey = "T";

            var main_view_pane = main_view.AddG();
            main_view_pane.Command = App.MC.GetCommand(Enum_MUICommand.GI_ViewWindow);

            var main_view_pane_menu = main_view_pane.AddO();
            main_view_pane_menu.Command = App.MC.GetCommand(Enum_MUICommand.ShowProjTree);
            main_view_pane_menu.AltModeKey = "R";

            var main_view_pane_status = main_view_pane.AddO();
            main_view_pane_status.Command = App.MC.GetCommand(Enum_MUICommand.ShowMoniList);
            main_view_pane_status.AltModeKey = "ST";

            var main_view_pane_compiler = main_view_pane.AddO();
            main_view_pane_compiler.Command = App.MC.GetCommand(Enum_MUICommand.ShowErrorList);
            main_view_pane_compiler.AltModeKey = "CP";

            var main_view_fullscreen = main_view.AddG();
            main_view_fullscreen.Command = App.MC.GetCommand(Enum_MUICommand.FullScreen);

            var main_view_zoom = main_view.AddG();
            main_view_zoom.Command = App.MC.GetCommand(Enum_MUICommand.ScaleUp);

            var main_view_zoom_in = main_view_zoom.AddO();
            main_view_zoom_in.Command = App.MC.GetCommand(Enum_MUICommand.ScaleUp);
            main_view_zoom_in.AltModeKey = "M";

            var main_view_docking = main_view.AddG();
            main_view_docking.Command = App.MC.GetCommand(Enum_MUICommand.GI_ViewComponent);

            var main_view_docking_modes = main_view_docking.AddG();

            // The docking modes and docking places are two command-less subgroups under
            // GI_ViewComponent. "PV" for Dock_AutoHide repeats the print preview key under File.
            var main_view_docking_float = main_view_docking_modes.AddO();
            main_view_docking_float.Command = App.MC.GetCommand(Enum_MUICommand.Dock_Float);
            main_view_docking_float.AltModeKey = "FR";

            var main_view_docking_preview = main_view_docking_modes.AddO();
            main_view_docking_preview.Command = App.MC.GetCommand(Enum_MUICommand.Dock_AutoHide);
            main_view_docking_preview.AltModeKey = "PV";

            var main_view_docking_hide = main_view_docking_modes.AddO();
            main_view_docking_hide.Command = App.MC.GetCommand(Enum_MUICommand.Dock_Hide);
            main_view_docking_hide.AltModeKey = "HF";

            var main_view_docking_places = main_view_docking.AddG();

            var main_view_docking_side = main_view_docking_places.AddO();
            main_view_docking_side.Command = App.MC.GetCommand(Enum_MUICommand.Dock_Pinned);
            main_view_docking_side.AltModeKey = "SD";

            // ShowElemList is placed among the docking places next to Dock_Pinned, not in the pane
            // group with the other Show commands.
            var main_view_pane_palette = main_view_docking_places.AddO();
            main_view_pane_palette.Command = App.MC.GetCommand(Enum_MUICommand.ShowElemList);
            main_view_pane_palette.AltModeKey = "PL";

            // The tool group gets a command and key "S" but no children in this method.
            var main_tool = tree.AddG();
            main_tool.Command = App.MC.GetCommand(Enum_MUICommand.G_Tool);
            main_tool.AltModeKey = "S";

            // This node carries G_Config with key "C". Its only subgroup holds three style
            // commands whose keys are three or more letters long.
            var main_window = tree.AddG();
            main_window.Command = App.MC.GetCommand(Enum_MUICommand.G_Config);
            main_window.AltModeKey = "C";

            var main_window_theme = main_window.AddG();
            main_window_theme.Command = App.MC.GetCommand(Enum_MUICommand.GI_CompanyStyle);

            var main_window_theme_mitarix = main_window_theme.AddO();
            main_window_theme_mitarix.Command = App.MC.GetCommand(Enum_MUICommand.CompanyStyle_Norrotor);
            main_window_theme_mitarix.AltModeKey = "MITARIX";

            var main_window_theme_eur = main_window_theme.AddO();
            main_window_theme_eur.Command = App.MC.GetCommand(Enum_MUICommand.CompanyStyle_Siemens);
            main_window_theme_eur.AltModeKey = "EUR";

            var main_window_theme_jpn = main_window_theme.AddO();
            main_window_theme_jpn.Command = App.MC.GetCommand(Enum_MUICommand.CompanyStyle_MITSUBISHI);
            main_window_theme_jpn.AltModeKey = "JPN";

            var main_help = tree.AddG();
            main_help.Command = App.MC.GetCommand(Enum_MUICommand.G_Help);
            main_help.AltModeKey = "H";

            var main_help_website = main_help.AddG();
            main_help_website.Command = App.MC.GetCommand(Enum_MUICommand.GI_Web);

            var main_help_website_home = main_help_website.AddO();
            main_help_website_home.Command = App.MC.GetCommand(Enum_MUICommand.Webside);
            main_help_website_home.AltModeKey = "W";

            var main_help_about = main_help.AddG();
            main_help_about.Command = App.MC.GetCommand(Enum_MUICommand.GI_Help);

            var main_help_about_help = main_help_about.AddO();
            main_help_about_help.Command = App.MC.GetCommand(Enum_MUICommand.Help);
            // The Help entry reuses "H", the key of its own top-level Help group.
            main_help_about_help.AltModeKey = "H";

            var main_help_about_appinfo = main_help_about.AddO();
            main_help_about_appinfo.Command = App.MC.GetCommand(Enum_MUICommand.About);
            main_help_about_appinfo.AltModeKey = "A";

            // The tree is handed over only after every node is filled, so UI_MenuBar receives it
            // complete in a single assignment.
            UI_MenuBar.Tree = tree;
        }


        /// <summary>
        /// Applies the topline look from cfg. It does not itself read or set the menu tree, so it
        /// can run before the first show; in that case the menu bar is updated without a tree set
        /// by this class.
        /// </summary>
        public void Update(IAppConfig cfg)
        {
            // One font entry for Enum_FontUsage.Topline supplies all six text properties of
            // TL_Title, so size, family, style, weight, stretch and brush change together here.
            var font = cfg.GetFont(Enum_FontUsage.Topline);

            TL_Title.FontSize = font.FontSize;
            TL_Title.FontFamily = font.Family;
            TL_Title.FontStyle = font.Style;
            TL_Title.FontWeight = font.Weight;
            TL_Title.FontStretch = font.Stretch;
            TL_Title.Foreground = font.Foreground;

            // Only the Normal status color is read; the border gets no other state color in this
            // class.
            var color = cfg.GetColor(Enum_ColorUsage.Topline, Enum_ColorStatus.Normal);
            BD_Topline.Background = color.Brush;

            // Child elements are updated last. The menu bar receives the same cfg, while
            // UI_TopLeft.ApplyConfig is called without it.
            UI_MenuBar.Update(cfg);
            UI_TopLeft.ApplyConfig();
        }

        /// <summary>
        /// base.OnPropertyChanged runs first, so the normal dependency-property handling happens
        /// before the menu check.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // IsVisible is WPF's computed visibility, which is true only while the element is
            // shown within a visible tree. A control that is created but never shown therefore
            // never builds its menu.
            if(e.Property == IsVisibleProperty)
            {
                if(IsVisible)
                {
                    if(!ismenubarsetuped)
                    {
                        // The flag is flipped before InitializeMenuBar runs, so a build that
                        // throws is not tried again on a later show. Starting from false, the
                        // negation simply sets it to true.
                        ismenubarsetuped = !ismenubarsetuped;
                        InitializeMenuBar();
                    }
                }
            }
        }
    }
}
