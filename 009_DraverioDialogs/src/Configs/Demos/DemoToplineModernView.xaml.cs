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
        public DemoToplineModernView()
        {
            // Must run before any named element (TL_Title, BD_Topline, UI_MenuBar, UI_TopLeft) is
            // touched. The menu tree is not built here but on first visibility.
            InitializeComponent();
        }

        /// <summary>
        /// False until the panel first becomes visible. It is only ever switched on, never reset.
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
            // Built locally and published only at the end, so UI_MenuBar never receives a partly
            // filled tree from this method.
            var tree = new MenuBarTree();

            // Top-level File group, access key "F".
            var main_file = tree.AddG();
            main_file.Command = App.MC.GetCommand(Enum_MUICommand.Topline_File);
            main_file.AltModeKey = "F";

            // The sub-group under Topline_File_New holds New, the Open/Close group, Save, and the
            // import/export group, in that order.
            var main_file_table_new = main_file.AddG();
            main_file_table_new.Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_New);

            var main_file_new_file = main_file_table_new.AddO();
            // Built-in WPF ApplicationCommands are mixed with app-defined commands in the same
            // tree.
            main_file_new_file.Command = ApplicationCommands.New;
            main_file_new_file.AltModeKey = "N";

            // This group and several others below get no Command of their own; they only collect
            // their children.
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

            // Entries made with AddO can carry their own children. Save holds a second Save entry
            // and Save As. Import, Export and several settings entries below follow the same
            // pattern.
            main_file_save.AddO().Command = ApplicationCommands.Save;
            main_file_save.AddO().Command = ApplicationCommands.SaveAs;

            var main_file_ioeo = main_file_table_new.AddG();

            var main_file_import = main_file_ioeo.AddO();
            main_file_import.Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Import);
            main_file_import.AltModeKey = "I";

            main_file_import.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Import_KOS);
            main_file_import.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Import_KMA);
            main_file_import.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Import_Text);
            main_file_import.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Import_Bitmap);
            main_file_import.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Import_Png);
            main_file_import.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Import_Jpg);
            main_file_import.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Import_Tiff);
            main_file_import.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Import_Ico);

            var main_file_export = main_file_ioeo.AddO();
            main_file_export.Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Export);
            main_file_export.AltModeKey = "E";

            main_file_export.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Export_KMG);
            main_file_export.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Export_Text);
            main_file_export.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Export_Bitmap);
            main_file_export.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Export_Png);
            main_file_export.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Export_Jpg);
            main_file_export.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Export_Tiff);
            main_file_export.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Export_Ico);

            // Exit is added to the same group as Import and Export, after both of them.
            main_file_ioeo.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Exit);

            // This full-screen group hangs under File. It repeats the Enter and Exit commands and
            // the "U" and "D" keys of the full-screen group under View.
            var main_file_fullscreen = main_file.AddG();
            main_file_fullscreen.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_FullScreen);

            var main_file_fullscreen_enter = main_file_fullscreen.AddO();
            main_file_fullscreen_enter.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_FullScreen_Enter);
            main_file_fullscreen_enter.AltModeKey = "U";

            var main_file_fullscreen_exit = main_file_fullscreen.AddO();
            main_file_fullscreen_exit.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_FullScreen_Exit);
            main_file_fullscreen_exit.AltModeKey = "D";

            var main_file_printing = main_file.AddG();
            main_file_printing.Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Printing);

            var main_file_print = main_file_printing.AddO();
            main_file_print.Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Printing);
            main_file_print.AltModeKey = "PR";

            var main_file_preview = main_file_printing.AddG();

            var main_file_print_preview = main_file_preview.AddO();
            main_file_print_preview.Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Printing_Preview);
            main_file_print_preview.AltModeKey = "PV";

            var main_file_print_setting = main_file_preview.AddO();
            main_file_print_setting.Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Printing_Setting);
            main_file_print_setting.AltModeKey = "PS";

            // The project group is a child of File, not a top-level group.
            var main_project = main_file.AddG();
            main_project.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project);

            var main_project_check = main_project.AddO();
            main_project_check.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Check);
            main_project_check.AltModeKey = "PJ";

            var main_project_files = main_project.AddO();
            main_project_files.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Files);
            main_project_files.AltModeKey = "PF";

            // Top-level Edit group, access key "E". The Export entry under File also uses "E", one
            // level down.
            var main_edit = tree.AddG();
            main_edit.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Edit);
            main_edit.AltModeKey = "E";

            var main_edit_cliphistory = main_edit.AddG();
            main_edit_cliphistory.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Edit_ClipHistory);

            var main_edit_cliphistory_undo = main_edit_cliphistory.AddO();
            main_edit_cliphistory_undo.Command = ApplicationCommands.Undo;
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
            main_edit_finder.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Edit_Finder);

            var main_edit_finder_tools = main_edit_finder.AddG();

            var main_edit_finder_tools_find = main_edit_finder_tools.AddO();
            main_edit_finder_tools_find.Command = ApplicationCommands.Find;
            main_edit_finder_tools_find.AltModeKey = "F";

            var main_edit_finder_tools_replace = main_edit_finder_tools.AddO();
            main_edit_finder_tools_replace.Command = ApplicationCommands.Replace;
            main_edit_finder_tools_replace.AltModeKey = "R";

            var main_edit_finder_tools_audit = main_edit_finder_tools.AddO();
            main_edit_finder_tools_audit.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Edit_Finder_Tools_Audit);
            main_edit_finder_tools_audit.AltModeKey = "G";

            // Despite the variable names, this settings group is a child of Edit, and so is the
            // short-key group further down. Neither sits under the project group in File.
            var main_project_setting = main_edit.AddG();
            main_project_setting.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings);

            var main_project_setting_root = main_project_setting.AddO();
            main_project_setting_root.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Root);
            main_project_setting_root.AltModeKey = "IO";

            main_project_setting_root.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Root_Edit);
            main_project_setting_root.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Root_Reset);
            main_project_setting_root.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Root_Reset_All);
            main_project_setting_root.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Root_Reload);

            main_project_setting_root.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Root_Validate);
            main_project_setting_root.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Root_Validate_All);

            main_project_setting_root.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Root_Import);
            main_project_setting_root.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Root_Export);

            var main_project_setting_values = main_project_setting.AddG();

            var main_project_setting_values_value = main_project_setting_values.AddO();
            main_project_setting_values_value.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Values);
            main_project_setting_values_value.AltModeKey = "IR";

            main_project_setting_values_value.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Values_Edit);
            main_project_setting_values_value.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Values_Reset);
            main_project_setting_values_value.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Values_Reset_All);

            var main_project_setting_values_colors = main_project_setting_values.AddO();
            main_project_setting_values_colors.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Colors);
            main_project_setting_values_colors.AltModeKey = "IC";

            main_project_setting_values_colors.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Colors_ReadOnly);
            main_project_setting_values_colors.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Colors_ReadWrite);

            var main_project_setting_values_fonts = main_project_setting_values.AddO();
            main_project_setting_values_fonts.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Fonts);
            main_project_setting_values_fonts.AltModeKey = "IN";

            main_project_setting_values_fonts.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Fonts_Family);
            main_project_setting_values_fonts.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Fonts_Size);
            main_project_setting_values_fonts.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Fonts_Style);

            // This designs group hangs directly under the settings group, as a sibling of the
            // values group rather than inside it.
            var main_project_setting_values_designs = main_project_setting.AddG();

            var main_project_setting_values_designs_view = main_project_setting_values_designs.AddO();
            main_project_setting_values_designs_view.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Designs_Views);
            main_project_setting_values_designs_view.AltModeKey = "IB";

            var main_project_setting_values_designs_options = main_project_setting_values_designs.AddO();
            main_project_setting_values_designs_options.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Designs_Options);
            main_project_setting_values_designs_options.AltModeKey = "IH";

            var main_project_setting_values_designs_dialogs = main_project_setting_values_designs.AddO();
            main_project_setting_values_designs_dialogs.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_Designs_Dialogs);
            main_project_setting_values_designs_dialogs.AltModeKey = "ID";

            var main_project_setting_shortkeys = main_edit.AddG();
            main_project_setting_shortkeys.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_ShortKeys);

            var main_project_setting_shortkeys_commands = main_project_setting_shortkeys.AddO();
            main_project_setting_shortkeys_commands.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_ShortKeys_Commands);
            main_project_setting_shortkeys_commands.AltModeKey = "DO";

            main_project_setting_shortkeys_commands.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_ShortKeys_Commands_File);
            main_project_setting_shortkeys_commands.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_ShortKeys_Commands_Project);
            main_project_setting_shortkeys_commands.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_ShortKeys_Commands_Edit);
            main_project_setting_shortkeys_commands.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_ShortKeys_Commands_View);
            main_project_setting_shortkeys_commands.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_ShortKeys_Commands_Tools);
            main_project_setting_shortkeys_commands.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_ShortKeys_Commands_Game);
            main_project_setting_shortkeys_commands.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_ShortKeys_Commands_Window);
            main_project_setting_shortkeys_commands.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_ShortKeys_Commands_Help);

            var main_project_setting_shortkeys_manager = main_project_setting_shortkeys.AddG();

            var main_project_setting_shortkeys_manager_packets = main_project_setting_shortkeys_manager.AddO();
            main_project_setting_shortkeys_manager_packets.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_ShortKeys_Manager_Packets);
            main_project_setting_shortkeys_manager_packets.AltModeKey = "DR";

            var main_project_setting_shortkeys_manager_configs = main_project_setting_shortkeys_manager.AddO();
            main_project_setting_shortkeys_manager_configs.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_ShortKeys_Manager_Configs);
            main_project_setting_shortkeys_manager_configs.AltModeKey = "DC";

            var main_project_setting_shortkeys_manager_script = main_project_setting_shortkeys_manager.AddO();
            main_project_setting_shortkeys_manager_script.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_ShortKeys_Manager_Script);
            main_project_setting_shortkeys_manager_script.AltModeKey = "DN";

            var main_project_setting_shortkeys_manager_dialog = main_project_setting_shortkeys.AddG();

            var main_project_setting_shortkeys_manager_dialog_components = main_project_setting_shortkeys_manager_dialog.AddO();
            main_project_setting_shortkeys_manager_dialog_components.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_ShortKeys_Manager_Dialog_Components);
            main_project_setting_shortkeys_manager_dialog_components.AltModeKey = "DE";

            var main_project_setting_shortkeys_manager_dialog_halogenes = main_project_setting_shortkeys_manager_dialog.AddO();
            main_project_setting_shortkeys_manager_dialog_halogenes.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Project_Settings_ShortKeys_Manager_Dialog_Halogenes);
            main_project_setting_shortkeys_manager_dialog_halogenes.AltModeKey = "DH";

            // The Canvas top-level group uses "V" as its access key.
            var main_canvas = tree.AddG();
            main_canvas.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas);
            main_canvas.AltModeKey = "V";

            var main_canvas_layer = main_canvas.AddG();
            main_canvas_layer.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Layer);

            var main_canvas_layer_items = main_canvas_layer.AddG();

            var main_canvas_layer_stack = main_canvas_layer_items.AddO();
            main_canvas_layer_stack.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Layer_Stack);
            main_canvas_layer_stack.AltModeKey = "ST";

            var main_canvas_layer_lock = main_canvas_layer_items.AddO();
            main_canvas_layer_lock.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Layer_Lock);
            main_canvas_layer_lock.AltModeKey = "L";

            var main_canvas_layer_fold = main_canvas_layer_items.AddO();
            main_canvas_layer_fold.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Layer_Fold);
            main_canvas_layer_fold.AltModeKey = "F";

            var main_canvas_button = main_canvas.AddG();
            main_canvas_button.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Button);

            var main_canvas_button_settings = main_canvas_button.AddO();
            main_canvas_button_settings.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Button_Settings);
            main_canvas_button_settings.AltModeKey = "C";

            main_canvas_button_settings.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Button_Settings_View);
            main_canvas_button_settings.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Button_Settings_Binding);
            main_canvas_button_settings.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Button_Settings_Parameter);
            main_canvas_button_settings.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Button_Settings_ColorMatrix);
            main_canvas_button_settings.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Button_Settings_ColorAutomatic);
            main_canvas_button_settings.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Button_Settings_Dock);
            main_canvas_button_settings.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Button_Settings_Size);
            main_canvas_button_settings.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Button_Settings_Margin);
            main_canvas_button_settings.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Button_Settings_Align);
            main_canvas_button_settings.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Button_Settings_ReadOnly);
            main_canvas_button_settings.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Button_Settings_Design);

            var main_canvas_ratio = main_canvas.AddG();
            main_canvas_ratio.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Ratio);

            var main_canvas_ratio_info = main_canvas_ratio.AddG();

            var main_canvas_ratio_info_absolute = main_canvas_ratio_info.AddO();
            main_canvas_ratio_info_absolute.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Ratio_Absolute);
            main_canvas_ratio_info_absolute.AltModeKey = "AB";

            var main_canvas_ratio_info_current = main_canvas_ratio_info.AddO();
            main_canvas_ratio_info_current.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Ratio_Current);
            main_canvas_ratio_info_current.AltModeKey = "SY";

            var main_canvas_ratio_info_fit = main_canvas_ratio_info.AddO();
            main_canvas_ratio_info_fit.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Ratio_Fit);
            main_canvas_ratio_info_fit.AltModeKey = "SA";

            var main_canvas_ratio_steps = main_canvas_ratio.AddG();

            var main_canvas_ratio_steps_step = main_canvas_ratio_steps.AddO();
            main_canvas_ratio_steps_step.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Ratio_Step);
            main_canvas_ratio_steps_step.AltModeKey = "SP";

            var main_canvas_ratio_steps_scale = main_canvas_ratio_steps.AddO();
            main_canvas_ratio_steps_scale.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Ratio_Scale);
            main_canvas_ratio_steps_scale.AltModeKey = "SC";

            var main_canvas_ratio_steps_slide = main_canvas_ratio_steps.AddO();
            main_canvas_ratio_steps_slide.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_Ratio_Slide);
            main_canvas_ratio_steps_slide.AltModeKey = "SL";

            var main_canvas_offscroll = main_canvas.AddG();
            main_canvas_offscroll.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_OffScroll);

            var main_canvas_offscroll_items = main_canvas_offscroll.AddG();

            var main_canvas_offscroll_point = main_canvas_offscroll_items.AddO();
            main_canvas_offscroll_point.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_OffScroll_Point);
            main_canvas_offscroll_point.AltModeKey = "PC";

            var main_canvas_offscroll_number = main_canvas_offscroll_items.AddO();
            main_canvas_offscroll_number.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_OffScroll_Number);
            main_canvas_offscroll_number.AltModeKey = "NC";

            var main_canvas_offscroll_element = main_canvas_offscroll_items.AddO();
            main_canvas_offscroll_element.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Canvas_OffScroll_Element);
            main_canvas_offscroll_element.AltModeKey = "EC";

            // The View top-level group uses "T".
            var main_view = tree.AddG();
            main_view.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View);
            main_view.AltModeKey = "T";

            var main_view_pane = main_view.AddG();
            main_view_pane.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_Pane);

            var main_view_pane_menu = main_view_pane.AddO();
            main_view_pane_menu.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_Pane_MainMenu);
            main_view_pane_menu.AltModeKey = "R";

            var main_view_pane_status = main_view_pane.AddO();
            main_view_pane_status.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_Pane_MainStatus);
            main_view_pane_status.AltModeKey = "ST";

            var main_view_pane_compiler = main_view_pane.AddO();
            main_view_pane_compiler.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_Pane_Compiler);
            main_view_pane_compiler.AltModeKey = "CP";

            var main_view_fullscreen = main_view.AddG();
            main_view_fullscreen.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_FullScreen);

            var main_view_fullscreen_enter = main_view_fullscreen.AddO();
            main_view_fullscreen_enter.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_FullScreen_Enter);
            main_view_fullscreen_enter.AltModeKey = "U";

            var main_view_fullscreen_exit = main_view_fullscreen.AddO();
            main_view_fullscreen_exit.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_FullScreen_Exit);
            main_view_fullscreen_exit.AltModeKey = "D";

            var main_view_zoom = main_view.AddG();
            main_view_zoom.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_Zoom);

            var main_view_zoom_in = main_view_zoom.AddO();
            main_view_zoom_in.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_Zoom);
            main_view_zoom_in.AltModeKey = "M";

            var main_view_docking = main_view.AddG();
            main_view_docking.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_Docking);

            var main_view_docking_modes = main_view_docking.AddG();

            var main_view_docking_float = main_view_docking_modes.AddO();
            main_view_docking_float.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_Docking_Float);
            main_view_docking_float.AltModeKey = "FR";

            var main_view_docking_preview = main_view_docking_modes.AddO();
            main_view_docking_preview.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_Docking_Preview);
            main_view_docking_preview.AltModeKey = "PV";

            var main_view_docking_hide = main_view_docking_modes.AddO();
            main_view_docking_hide.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_Docking_Hide);
            main_view_docking_hide.AltModeKey = "HF";

            var main_view_docking_places = main_view_docking.AddG();

            var main_view_docking_side = main_view_docking_places.AddO();
            main_view_docking_side.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_Docking_Side);
            main_view_docking_side.AltModeKey = "SD";

            // The palette pane entry sits in the docking places group, not in the pane group
            // above.
            var main_view_pane_palette = main_view_docking_places.AddO();
            main_view_pane_palette.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_Pane_Palette);
            main_view_pane_palette.AltModeKey = "PL";

            var main_view_color = main_view.AddG();
            main_view_color.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_Color);

            var main_view_color_items = main_view_color.AddG();

            var main_view_color_window = main_view_color_items.AddO();
            main_view_color_window.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_Color_Window);
            main_view_color_window.AltModeKey = "CW";

            var main_view_color_font = main_view_color_items.AddO();
            main_view_color_font.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_Color_Font);
            main_view_color_font.AltModeKey = "CF";

            var main_view_color_user = main_view_color_items.AddO();
            main_view_color_user.Command = App.MC.GetCommand(Enum_MUICommand.Topline_View_Color_User);
            main_view_color_user.AltModeKey = "CU";

            // The Tool top-level group uses "S".
            var main_tool = tree.AddG();
            main_tool.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Tool);
            main_tool.AltModeKey = "S";

            var main_tool_auto = main_tool.AddG();
            main_tool_auto.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Tool_Auto);

            var main_tool_auto_smart = main_tool_auto.AddO();
            main_tool_auto_smart.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Tool_Auto_Smart);
            main_tool_auto_smart.AltModeKey = "S";

            var main_tool_auto_point = main_tool_auto.AddO();
            main_tool_auto_point.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Tool_Auto_Point);
            main_tool_auto_point.AltModeKey = "P";

            var main_tool_auto_auto = main_tool_auto.AddO();
            main_tool_auto_auto.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Tool_Auto_Auto);
            main_tool_auto_auto.AltModeKey = "A";

            var main_tool_option = main_tool.AddG();
            main_tool_option.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Tool_Option);

            var main_tool_option_grid = main_tool_option.AddO();
            main_tool_option_grid.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Tool_Option_Grid);
            main_tool_option_grid.AltModeKey = "OE";

            var main_tool_option_items = main_tool_option.AddG();

            var main_tool_option_guide = main_tool_option_items.AddO();
            main_tool_option_guide.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Tool_Option_Guide);
            main_tool_option_guide.AltModeKey = "GC";

            var main_tool_option_offset = main_tool_option_items.AddO();
            main_tool_option_offset.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Tool_Option_Offset);
            main_tool_option_offset.AltModeKey = "OF";

            var main_tool_option_object = main_tool_option_items.AddO();
            main_tool_option_object.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Tool_Option_Object);
            main_tool_option_object.AltModeKey = "OJ";

            // The refer group hangs directly under Tool, as a sibling of the option group rather
            // than inside it.
            var main_tool_option_refer = main_tool.AddG();
            main_tool_option_refer.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Tool_Option_Refer);

            var main_tool_option_refer_caption = main_tool_option_refer.AddO();
            main_tool_option_refer_caption.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Tool_Option_Refer_Caption);
            main_tool_option_refer_caption.AltModeKey = "BC";

            var main_tool_option_refer_items = main_tool_option_refer.AddG();

            var main_tool_option_refer_background = main_tool_option_refer_items.AddO();
            main_tool_option_refer_background.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Tool_Option_Refer_Background);
            main_tool_option_refer_background.AltModeKey = "BD";

            var main_tool_option_refer_screen = main_tool_option_refer_items.AddO();
            main_tool_option_refer_screen.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Tool_Option_Refer_Screen);
            main_tool_option_refer_screen.AltModeKey = "BA";

            var main_tool_option_refer_unselected = main_tool_option_refer_items.AddO();
            main_tool_option_refer_unselected.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Tool_Option_Refer_UnSelected);
            main_tool_option_refer_unselected.AltModeKey = "BU";

            // The Window top-level group uses "C".
            var main_window = tree.AddG();
            main_window.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Window);
            main_window.AltModeKey = "C";

            var main_window_layout = main_window.AddG();
            main_window_layout.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Window_Layout);

            var main_window_layout_load = main_window_layout.AddO();
            main_window_layout_load.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Window_Layout_Load);
            main_window_layout_load.AltModeKey = "LC";

            var main_window_layout_save = main_window_layout.AddO();
            main_window_layout_save.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Window_Layout_Save);
            main_window_layout_save.AltModeKey = "LE";

            var main_window_layout_reset = main_window_layout.AddO();
            main_window_layout_reset.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Window_Layout_Reset);
            main_window_layout_reset.AltModeKey = "LR";

            var main_window_layout_delete = main_window_layout.AddO();
            main_window_layout_delete.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Window_Layout_Delete);
            main_window_layout_delete.AltModeKey = "LT";

            var main_window_theme = main_window.AddG();
            main_window_theme.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Window_Theme);

            var main_window_theme_mitarix = main_window_theme.AddO();
            main_window_theme_mitarix.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Window_Theme_MITARIX);
            main_window_theme_mitarix.AltModeKey = "MITARIX";

            var main_window_theme_eur = main_window_theme.AddO();
            main_window_theme_eur.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Window_Theme_EUR);
            main_window_theme_eur.AltModeKey = "EUR";

            var main_window_theme_jpn = main_window_theme.AddO();
            main_window_theme_jpn.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Window_Theme_JPN);
            main_window_theme_jpn.AltModeKey = "JPN";

            var main_window_screen = main_window.AddG();
            main_window_screen.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Window_Screen);

            // These two screen entries are added without an access key.
            var main_window_screen_x2 = main_window_screen.AddO();
            main_window_screen_x2.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Window_Screen_X2);

            var main_window_screen_000 = main_window_screen.AddO();
            main_window_screen_000.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Window_Screen_000);

            var main_window_reset = main_window.AddG();
            main_window_reset.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Window_Reset);

            var main_window_reset_all = main_window_reset.AddO();
            main_window_reset_all.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Window_Reset_All);
            main_window_reset_all.AltModeKey = "PS";

            var main_window_reset_target = main_window_reset.AddO();
            main_window_reset_target.Command = App.MC.GetCommand(Enum_MUICommand.Topline_File_Import_Tiff);
            main_window_reset_target.AltModeKey = "II";

            var main_window_arrange = main_window.AddG();
            main_window_arrange.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Window_Arrange);

            var main_window_arrange_cascade = main_window_arrange.AddO();
            main_window_arrange_cascade.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Window_Arrange_Cascade);
            main_window_arrange_cascade.AltModeKey = "SC";

            var main_window_arrange_parallel = main_window_arrange.AddO();
            main_window_arrange_parallel.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Window_Arrange_Parallel);
            main_window_arrange_parallel.AltModeKey = "SP";

            var main_window_arrange_auto = main_window_arrange.AddO();
            main_window_arrange_auto.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Window_Arrange_Auto);
            main_window_arrange_auto.AltModeKey = "SA";

            // The Help top-level group uses "H", and the Help entry inside it uses "H" again one
            // level down.
            var main_help = tree.AddG();
            main_help.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Help);
            main_help.AltModeKey = "H";

            var main_help_website = main_help.AddG();
            main_help_website.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Help_Website);

            var main_help_website_home = main_help_website.AddO();
            main_help_website_home.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Help_Website_Home);
            main_help_website_home.AltModeKey = "W";

            var main_help_about = main_help.AddG();
            main_help_about.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Help_About);

            var main_help_about_help = main_help_about.AddO();
            main_help_about_help.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Help_About_Help);
            main_help_about_help.AltModeKey = "H";

            var main_help_about_appinfo = main_help_about.AddO();
            main_help_about_appinfo.Command = App.MC.GetCommand(Enum_MUICommand.Topline_Help_About_AppInfo);
            main_help_about_appinfo.AltModeKey = "A";

            // The tree is handed to the menu bar in one assignment, only after every node has been
            // added.
            UI_MenuBar.Tree = tree;
        }


        /// <summary>
        /// Applies the title font, then the bar background, then the menu bar and top-left button
        /// settings. cfg must not be null. This can run before the panel is first visible, and so
        /// before this class has assigned UI_MenuBar.Tree. UI_MenuBar.Update is called with the
        /// config in either case.
        /// </summary>
        public void Update(IAppConfig cfg)
        {
            // All six title properties come from this one font entry, so the title never mixes
            // settings from different usages.
            var cfg1 = cfg.GetFont(Enum_FontUsage.TOP_LEFT_Title);

            TL_Title.FontSize = cfg1.FontSize;
            TL_Title.FontFamily = cfg1.Family;
            TL_Title.FontStyle = cfg1.Style;
            TL_Title.FontWeight = cfg1.Weight;
            TL_Title.FontStretch = cfg1.Stretch;
            TL_Title.Foreground = cfg1.Foreground;

            // The unselected status of the TopLine usage gives the resting background of the whole
            // bar. BD_Topline wraps the title, the menu bar and the top-left button.
            var cfg2 = cfg.GetColor(Enum_ColorUsage.TopLine, Enum_ColorStatus.UnSelected);
            BD_Topline.Background = cfg2.Brush;

            // The menu bar receives the same cfg as the title, so both follow one set of settings.
            UI_MenuBar.Update(cfg);
            // Unlike the two steps above, this call takes no config argument and does not see cfg.
            UI_TopLeft.ApplyConfig();
        }

        /// <summary>
        /// IsVisible is a read-only dependency property, so its changes are observed here rather
        /// than set. The base call comes first so the normal change handling for every property
        /// still runs.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // This override sees every dependency property change on the control. Anything other
            // than IsVisible passes through untouched.
            if(e.Property == IsVisibleProperty)
            {
                // Only the change to visible matters, and becoming hidden does nothing. A panel
                // that is never shown never creates the menu tree or makes any of its command
                // lookups.
                if(IsVisible)
                {
                    // Later visibility changes find the flag set and skip the build.
                    // UI_MenuBar.Tree is therefore assigned once per instance, and hiding and
                    // showing the panel again keeps the same tree.
                    if(!ismenubarsetuped)
                    {
                        // The flag is set before InitializeMenuBar runs, so if the build throws,
                        // later visibility changes do not retry it. Negating it inside this branch
                        // always yields true.
                        ismenubarsetuped = !ismenubarsetuped;
                        InitializeMenuBar();
                    }
                }
            }
        }
    }
}
