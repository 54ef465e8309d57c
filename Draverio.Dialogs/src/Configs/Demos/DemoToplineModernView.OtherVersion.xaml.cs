/*
 * Code-behind for a demo top bar that shows a styled title, a coloured border and a menu bar
 * driven by a command tree. Update copies the title font and the Body2 normal colour from an
 * IAppConfig onto the named elements. It then passes the same config on to the menu bar and asks
 * the top-left element to apply its own config. The menu tree is not built in the constructor:
 * OnPropertyChanged waits until the control first becomes visible, sets the ismenubarsetuped flag
 * and calls InitializeMenuBar once. InitializeMenuBar builds seven top-level branches through
 * nested AddG and AddO calls, attaches commands and AltModeKey strings, and finally assigns the
 * tree to UI_MenuBar.
 */
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UI.Colors;
using Draverio.Common.Configs;
using MenuBarTree = Draverio.Dialogs.Configs.Demos.ToplineModerns.MenuBars.MenuBarTree;
using Draverio.Dialogs.Configs.Demos.ToplineModerns.MenuBars;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Draverio.Dialogs.Configs.Demos
{
    /// <summary>
    /// Interaction logic for DemoToplineModernView.xaml
    /// </summary>
    public partial class DemoToplineModernView : UserControl
    {
        /// <summary>
        /// Guards the one-time menu build in OnPropertyChanged. It is only ever set to true, so
        /// hiding and showing the control again neither rebuilds nor duplicates the tree.
        /// </summary>
        private bool ismenubarsetuped = false;

        /// <summary>
        /// Only loads the markup-defined content. The menu tree waits for the first visibility
        /// change, so a control that is constructed but never shown makes no App.MC.GetCommand
        /// calls.
        /// </summary>
        public DemoToplineModernView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Builds the whole menu tree in one pass. Each AddG or AddO call returns a new node
        /// attached to the node it was called on, so the variable a call is made on decides the
        /// parent. The digits in a variable name follow that nesting. Nodes from AddG that get no
        /// Command, such as m011, only hold children.
        /// </summary>
        private void InitializeMenuBar()
        {
            // A fresh tree is made on every call and reaches UI_MenuBar only at the end, so a
            // partly built tree is never assigned.
            var tree = new MenuBarTree();

            // First top-level branch. Its key "F" is used again in separate branches, under
            // EditFind and under ListSet, so nothing in this method keeps keys unique across the
            // tree.
            var m00 = tree.AddG(); m00.Command = App.MC.GetCommand(Enum_MUICommand.FileMune); m00.AltModeKey = "F";
            var m01 = m00.AddG(); m01.Command = App.MC.GetCommand(Enum_MUICommand.FileNew);
            // Entries backed by ApplicationCommands are WPF routed commands, which only run where
            // a command binding along the element route handles them. The other entries get their
            // command from App.MC.GetCommand by Enum_MUICommand value.
            var m010 = m01.AddO(); m010.Command = m010.Command = ApplicationCommands.New; m010.AltModeKey = "N";
            var m011 = m01.AddG();
            var m0110 = m011.AddO(); m0110.Command = ApplicationCommands.Open; m0110.AltModeKey = "O";
            var m0111 = m011.AddO(); m0111.Command = ApplicationCommands.Close; m0111.AltModeKey = "CL";
            // An AddO node can itself take AddO children. Save carries the key "S" and holds two
            // child entries, Save again and SaveAs, neither of which has an AltModeKey.
            var m012 = m01.AddO(); m012.Command = ApplicationCommands.Save; m012.AltModeKey = "S";
            m012.AddO().Command = ApplicationCommands.Save;
            m012.AddO().Command = ApplicationCommands.SaveAs;
            var m013 = m01.AddG();
            // Import gets nine child formats and Export, below, gets seven. Only the parent
            // entries take an AltModeKey; their children have none.
            var m0130 = m013.AddO(); m0130.Command = App.MC.GetCommand(Enum_MUICommand.FileImport); m0130.AltModeKey = "I";
            m0130.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileImport_XML);
            m0130.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileImport_CSV);
            m0130.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileImport_TXT);
            m0130.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileImport_SVG);
            m0130.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileImport_HTML);
            m0130.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileImport_DOCX);
            m0130.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileImport_XLSX);
            m0130.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileImport_PPTX);
            m0130.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileImport_PDF);
            var m0131 = m013.AddO(); m0131.Command = App.MC.GetCommand(Enum_MUICommand.FileExport); m0131.AltModeKey = "E";
            m0131.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileExport_CSV);
            m0131.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileExport_TXT);
            m0131.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileExport_SVG);
            m0131.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileExport_HTML);
            m0131.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileExport_DOCX);
            m0131.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileExport_XLSX);
            m0131.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileExport_PPTX);
            // FileProperty is added straight to m013 after the Import and Export entries, as a
            // third child of the same keyless node, and gets no key.
            m013.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileProperty);
            var m02 = m00.AddG(); m02.Command = App.MC.GetCommand(Enum_MUICommand.FileRecent);
            var m020 = m02.AddO(); m020.Command = App.MC.GetCommand(Enum_MUICommand.FileRecent_Pin); m020.AltModeKey = "U";
            var m021 = m02.AddO(); m021.Command = App.MC.GetCommand(Enum_MUICommand.FileRecent_Delete); m021.AltModeKey = "D";
            // The same command value can sit on a branch node and on its first child. FilePrint
            // does this here, and ToolMacro does the same in the Tool branch.
            var m03 = m00.AddG(); m03.Command = App.MC.GetCommand(Enum_MUICommand.FilePrint);
            var m030 = m03.AddO(); m030.Command = App.MC.GetCommand(Enum_MUICommand.FilePrint); m030.AltModeKey = "PR";
            var m031 = m03.AddG();
            var m0310 = m031.AddO(); m0310.Command = App.MC.GetCommand(Enum_MUICommand.FilePrintView); m0310.AltModeKey = "PV";
            var m0311 = m031.AddO(); m0311.Command = App.MC.GetCommand(Enum_MUICommand.FilePrintSetting); m0311.AltModeKey = "PS";
            var m04 = m00.AddG(); m04.Command = App.MC.GetCommand(Enum_MUICommand.FileOpinion);
            var m040 = m04.AddO(); m040.Command = App.MC.GetCommand(Enum_MUICommand.FileOpinion_Submit); m040.AltModeKey = "PJ";
            var m041 = m04.AddO(); m041.Command = App.MC.GetCommand(Enum_MUICommand.FileOpinion_Feedback); m041.AltModeKey = "PF";
            // Second top-level branch. From here on, top-level variables carry a trailing
            // underscore and their digits restart, so m01_ and m01 are unrelated nodes: m01 is a
            // child of m00, while m01_ hangs directly off the tree.
            var m01_ = tree.AddG(); m01_.Command = App.MC.GetCommand(Enum_MUICommand.EditMenu); m01_.AltModeKey = "E";
            var m010_ = m01_.AddG(); m010_.Command = App.MC.GetCommand(Enum_MUICommand.EditQueue);
            var m0100_ = m010_.AddO(); m0100_.Command = ApplicationCommands.Undo; m0100_.AltModeKey = "Z";
            var m0101_ = m010_.AddO(); m0101_.Command = ApplicationCommands.Redo; m0101_.AltModeKey = "ZR";
            var m011_ = m010_.AddG();
            var m0110_ = m011_.AddO(); m0110_.Command = ApplicationCommands.Cut; m0110_.AltModeKey = "X";
            var m0111_ = m011_.AddO(); m0111_.Command = ApplicationCommands.Copy; m0111_.AltModeKey = "C";
            var m0112_ = m011_.AddO(); m0112_.Command = ApplicationCommands.Paste; m0112_.AltModeKey = "P";
            var m012_ = m01_.AddG(); m012_.Command = App.MC.GetCommand(Enum_MUICommand.EditFind);
            var m0120_ = m012_.AddG();
            var m01200_ = m0120_.AddO(); m01200_.Command = ApplicationCommands.Find; m01200_.AltModeKey = "F";
            var m01201_ = m0120_.AddO(); m01201_.Command = ApplicationCommands.Replace; m01201_.AltModeKey = "R";
            var m01202_ = m0120_.AddO(); m01202_.Command = App.MC.GetCommand(Enum_MUICommand.EditGoto); m01202_.AltModeKey = "G";
            var m013_ = m01_.AddG(); m013_.Command = App.MC.GetCommand(Enum_MUICommand.EditInsert);
            // The object entry holds eight keyless child kinds. The link, command and note entries
            // in the next group each hold their own keyless children.
            var m0130_ = m013_.AddO(); m0130_.Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Object); m0130_.AltModeKey = "IO";
            m0130_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Object_Data);
            m0130_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Object_Shape);
            m0130_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Object_Instance);
            m0130_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Object_Panel);
            m0130_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Object_Preview);
            m0130_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Object_Diagram);
            m0130_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Object_Field);
            m0130_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Object_Chart);
            var m0131_ = m013_.AddG();
            var m01310_ = m0131_.AddO(); m01310_.Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Link); m01310_.AltModeKey = "IR";
            m01310_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Link_LinkData);
            m01310_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Link_LinkShape);
            m01310_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Link_LinkInstance);
            var m01311_ = m0131_.AddO(); m01311_.Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Command); m01311_.AltModeKey = "IC";
            m01311_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Command_Script);
            m01311_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Command_SoutSetting);
            var m01312_ = m0131_.AddO(); m01312_.Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Note); m01312_.AltModeKey = "IN";
            m01312_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Note_Add);
            m01312_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Note_Edit);
            m01312_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_Note_Remove);
            var m0132_ = m013_.AddG();
            var m01320_ = m0132_.AddO(); m01320_.Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_BreakPoint); m01320_.AltModeKey = "IB";
            var m01321_ = m0132_.AddO(); m01321_.Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_BreakPoint_Hit); m01321_.AltModeKey = "IH";
            var m01322_ = m0132_.AddO(); m01322_.Command = App.MC.GetCommand(Enum_MUICommand.EditInsert_BreakPoint_Day); m01322_.AltModeKey = "ID";
            // Delete mirrors the Insert layout, with an object entry of eight kinds and then two
            // groups. Its link, command and note entries have no children, though, and its
            // breakpoint group has two entries instead of three.
            var m014_ = m01_.AddG(); m014_.Command = App.MC.GetCommand(Enum_MUICommand.EditDelete);
            var m0140_ = m014_.AddO(); m0140_.Command = App.MC.GetCommand(Enum_MUICommand.EditDelete_Object); m0140_.AltModeKey = "DO";
            m0140_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditDelete_Object_Data);
            m0140_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditDelete_Object_Shape);
            m0140_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditDelete_Object_Instance);
            m0140_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditDelete_Object_Panel);
            m0140_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditDelete_Object_Preview);
            m0140_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditDelete_Object_Diagram);
            m0140_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditDelete_Object_Field);
            m0140_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.EditDelete_Object_Chart);
            var m0141_ = m014_.AddG();
            var m01410_ = m0141_.AddO(); m01410_.Command = App.MC.GetCommand(Enum_MUICommand.EditDelete_Link); m01410_.AltModeKey = "DR";
            var m01411_ = m0141_.AddO(); m01411_.Command = App.MC.GetCommand(Enum_MUICommand.EditDelete_Command); m01411_.AltModeKey = "DC";
            var m01412_ = m0141_.AddO(); m01412_.Command = App.MC.GetCommand(Enum_MUICommand.EditDelete_Note); m01412_.AltModeKey = "DN";
            var m0142_ = m014_.AddG();
            var m01420_ = m0142_.AddO(); m01420_.Command = App.MC.GetCommand(Enum_MUICommand.EditDelete_BreakPoint); m01420_.AltModeKey = "DE";
            var m01421_ = m0142_.AddO(); m01421_.Command = App.MC.GetCommand(Enum_MUICommand.EditDelete_BreakPoint_Hit); m01421_.AltModeKey = "DH";
            // Keys are literal strings set per node and are not derived from the command, as this
            // List branch with "V" shows.
            var m02_ = tree.AddG(); m02_.Command = App.MC.GetCommand(Enum_MUICommand.ListMenu); m02_.AltModeKey = "V";
            var m020_ = m02_.AddG(); m020_.Command = App.MC.GetCommand(Enum_MUICommand.ListSet);
            var m0200_ = m020_.AddG();
            var m02000_ = m0200_.AddO(); m02000_.Command = App.MC.GetCommand(Enum_MUICommand.ListSet_Start); m02000_.AltModeKey = "ST";
            var m02001_ = m0200_.AddO(); m02001_.Command = App.MC.GetCommand(Enum_MUICommand.ListSet_Layer); m02001_.AltModeKey = "L";
            var m02002_ = m0200_.AddO(); m02002_.Command = App.MC.GetCommand(Enum_MUICommand.ListSet_Frame); m02002_.AltModeKey = "F";
            var m021_ = m02_.AddG(); m021_.Command = App.MC.GetCommand(Enum_MUICommand.ListWindow);
            // LayerWindow is the only keyed entry in this group. It holds eleven keyless window
            // entries.
            var m0210_ = m021_.AddO(); m0210_.Command = App.MC.GetCommand(Enum_MUICommand.ListWindow_LayerWindow); m0210_.AltModeKey = "C";
            m0210_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ListWindow_HierarchyWindow);
            m0210_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ListWindow_Variables);
            m0210_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ListWindow_Properties);
            m0210_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ListWindow_Library);
            m0210_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ListWindow_Console);
            m0210_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ListWindow_Timeline);
            m0210_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ListWindow_Preview);
            m0210_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ListWindow_MatrixInformation);
            m0210_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ListWindow_GradeInformation);
            m0210_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ListWindow_Toolkit);
            m0210_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ListWindow_LayerPropertyList);
            // The Layout and Panel groups wrap their entries in a keyless inner AddG node, the
            // same pattern as m011 and m013 in the File branch.
            var m022_ = m02_.AddG(); m022_.Command = App.MC.GetCommand(Enum_MUICommand.ListLayout);
            var m0220_ = m022_.AddG();
            var m02200_ = m0220_.AddO(); m02200_.Command = App.MC.GetCommand(Enum_MUICommand.ListLayout_AutoBalance); m02200_.AltModeKey = "AB";
            var m02201_ = m0220_.AddO(); m02201_.Command = App.MC.GetCommand(Enum_MUICommand.ListLayout_Symmetry); m02201_.AltModeKey = "SY";
            var m02202_ = m0220_.AddO(); m02202_.Command = App.MC.GetCommand(Enum_MUICommand.ListLayout_StackAll); m02202_.AltModeKey = "SA";
            var m0221_ = m022_.AddG();
            var m02210_ = m0221_.AddO(); m02210_.Command = App.MC.GetCommand(Enum_MUICommand.ListLayout_Split); m02210_.AltModeKey = "SP";
            var m02211_ = m0221_.AddO(); m02211_.Command = App.MC.GetCommand(Enum_MUICommand.ListLayout_Scale); m02211_.AltModeKey = "SC";
            var m02212_ = m0221_.AddO(); m02212_.Command = App.MC.GetCommand(Enum_MUICommand.ListLayout_Slide); m02212_.AltModeKey = "SL";
            var m023_ = m02_.AddG(); m023_.Command = App.MC.GetCommand(Enum_MUICommand.ListPanel);
            var m0230_ = m023_.AddG();
            var m02300_ = m0230_.AddO(); m02300_.Command = App.MC.GetCommand(Enum_MUICommand.ListPanel_Pin); m02300_.AltModeKey = "PC";
            var m02301_ = m0230_.AddO(); m02301_.Command = App.MC.GetCommand(Enum_MUICommand.ListPanel_New); m02301_.AltModeKey = "NC";
            var m02302_ = m0230_.AddO(); m02302_.Command = App.MC.GetCommand(Enum_MUICommand.ListPanel_Expand); m02302_.AltModeKey = "EC";
            // Tool branch. It reuses FileRecent with its Pin and Delete children and the same "U"
            // and "D" keys from the File branch, and its Custom group takes three ListWindow
            // values. These are new nodes, so editing one copy leaves the other unchanged.
            var mt_ = tree.AddG(); mt_.Command = App.MC.GetCommand(Enum_MUICommand.ToolMenu); mt_.AltModeKey = "T";
            var mt0_ = mt_.AddG(); mt0_.Command = App.MC.GetCommand(Enum_MUICommand.ToolRun);
            var mt00_ = mt0_.AddO(); mt00_.Command = App.MC.GetCommand(Enum_MUICommand.ToolRun_Run); mt00_.AltModeKey = "R";
            var mt01_ = mt0_.AddO(); mt01_.Command = App.MC.GetCommand(Enum_MUICommand.ToolRun_Stop); mt01_.AltModeKey = "ST";
            var mt02_ = mt0_.AddO(); mt02_.Command = App.MC.GetCommand(Enum_MUICommand.ToolRun_Compile); mt02_.AltModeKey = "CP";
            var mt1_ = mt_.AddG(); mt1_.Command = App.MC.GetCommand(Enum_MUICommand.FileRecent);
            var mt10_ = mt1_.AddO(); mt10_.Command = App.MC.GetCommand(Enum_MUICommand.FileRecent_Pin); mt10_.AltModeKey = "U";
            var mt11_ = mt1_.AddO(); mt11_.Command = App.MC.GetCommand(Enum_MUICommand.FileRecent_Delete); mt11_.AltModeKey = "D";
            var mt2_ = mt_.AddG(); mt2_.Command = App.MC.GetCommand(Enum_MUICommand.ToolMacro);
            var mt20_ = mt2_.AddO(); mt20_.Command = App.MC.GetCommand(Enum_MUICommand.ToolMacro); mt20_.AltModeKey = "M";
            var mt3_ = mt_.AddG(); mt3_.Command = App.MC.GetCommand(Enum_MUICommand.ToolOption);
            var mt30_ = mt3_.AddG();
            var mt300_ = mt30_.AddO(); mt300_.Command = App.MC.GetCommand(Enum_MUICommand.ToolOption_FrameRate); mt300_.AltModeKey = "FR";
            var mt301_ = mt30_.AddO(); mt301_.Command = App.MC.GetCommand(Enum_MUICommand.ToolOption_Preview); mt301_.AltModeKey = "PV";
            var mt302_ = mt30_.AddO(); mt302_.Command = App.MC.GetCommand(Enum_MUICommand.ToolOption_HighFidelity); mt302_.AltModeKey = "HF";
            var mt31_ = mt3_.AddG();
            var mt310_ = mt31_.AddO(); mt310_.Command = App.MC.GetCommand(Enum_MUICommand.ToolOption_SetDefault); mt310_.AltModeKey = "SD";
            // ToolRun_Pipeline, a Run value, is placed here in the Option group beside SetDefault
            // and not under ToolRun, so changes to the Run group above do not touch it.
            var mt311_ = mt31_.AddO(); mt311_.Command = App.MC.GetCommand(Enum_MUICommand.ToolRun_Pipeline); mt311_.AltModeKey = "PL";
            var mt4_ = mt_.AddG(); mt4_.Command = App.MC.GetCommand(Enum_MUICommand.ToolCustom);
            var mt40_ = mt4_.AddG();
            var mt400_ = mt40_.AddO(); mt400_.Command = App.MC.GetCommand(Enum_MUICommand.ListWindow_CustomWindow); mt400_.AltModeKey = "CW";
            var mt401_ = mt40_.AddO(); mt401_.Command = App.MC.GetCommand(Enum_MUICommand.ListWindow_ClearAllFields); mt401_.AltModeKey = "CF";
            var mt402_ = mt40_.AddO(); mt402_.Command = App.MC.GetCommand(Enum_MUICommand.ListWindow_Update); mt402_.AltModeKey = "CU";
            // Script branch, added after Tool, so creation order differs from the variable digits:
            // mt_ comes between m02_ and m03_.
            var m03_ = tree.AddG(); m03_.Command = App.MC.GetCommand(Enum_MUICommand.ScriptMenu); m03_.AltModeKey = "S";
            var m030_ = m03_.AddG(); m030_.Command = App.MC.GetCommand(Enum_MUICommand.ScriptResource);
            var m0300_ = m030_.AddO(); m0300_.Command = App.MC.GetCommand(Enum_MUICommand.ScriptResource_Editor); m0300_.AltModeKey = "S";
            var m0301_ = m030_.AddO(); m0301_.Command = App.MC.GetCommand(Enum_MUICommand.ScriptResource_Command); m0301_.AltModeKey = "P";
            var m0302_ = m030_.AddO(); m0302_.Command = App.MC.GetCommand(Enum_MUICommand.ScriptResource_Lisp); m0302_.AltModeKey = "A";
            var m031_ = m03_.AddG(); m031_.Command = App.MC.GetCommand(Enum_MUICommand.ScriptBasicCommands);
            var m0310_ = m031_.AddO(); m0310_.Command = App.MC.GetCommand(Enum_MUICommand.ScriptBasicCommands_CurrentProject); m0310_.AltModeKey = "OE";
            var m0311_ = m031_.AddG();
            var m03110_ = m0311_.AddO(); m03110_.Command = App.MC.GetCommand(Enum_MUICommand.ScriptBasicCommands_Released); m03110_.AltModeKey = "GC";
            var m03111_ = m0311_.AddO(); m03111_.Command = App.MC.GetCommand(Enum_MUICommand.ScriptBasicCommands_Original); m03111_.AltModeKey = "OF";
            var m03112_ = m0311_.AddO(); m03112_.Command = App.MC.GetCommand(Enum_MUICommand.ScriptBasicCommands_OtherProject); m03112_.AltModeKey = "OJ";
            var m032_ = m03_.AddG(); m032_.Command = App.MC.GetCommand(Enum_MUICommand.ScriptBreakPoint);
            var m0320_ = m032_.AddO(); m0320_.Command = App.MC.GetCommand(Enum_MUICommand.ScriptBreakPoint_CheckAll); m0320_.AltModeKey = "BC";
            var m0321_ = m032_.AddG();
            var m03210_ = m0321_.AddO(); m03210_.Command = App.MC.GetCommand(Enum_MUICommand.ScriptBreakPoint_DeleteCurrentAll); m03210_.AltModeKey = "BD";
            var m03211_ = m0321_.AddO(); m03211_.Command = App.MC.GetCommand(Enum_MUICommand.ScriptBreakPoint_DeleteStopedAll); m03211_.AltModeKey = "BA";
            var m03212_ = m0321_.AddO(); m03212_.Command = App.MC.GetCommand(Enum_MUICommand.ScriptBreakPoint_DeleteUnStopedAll); m03212_.AltModeKey = "BU";
            // Develop branch. The Encoding group's two entries have no keys, and the Publish group
            // reuses FileImport_PPTX from the File Import list, here with its own key "II".
            var m04_ = tree.AddG(); m04_.Command = App.MC.GetCommand(Enum_MUICommand.DevelopMenu); m04_.AltModeKey = "C";
            var m040_ = m04_.AddG(); m040_.Command = App.MC.GetCommand(Enum_MUICommand.DevelopLocales);
            var m0400_ = m040_.AddO(); m0400_.Command = App.MC.GetCommand(Enum_MUICommand.DevelopLocales_Import); m0400_.AltModeKey = "LC";
            var m0401_ = m040_.AddO(); m0401_.Command = App.MC.GetCommand(Enum_MUICommand.DevelopLocales_Export); m0401_.AltModeKey = "LE";
            var m0402_ = m040_.AddO(); m0402_.Command = App.MC.GetCommand(Enum_MUICommand.DevelopLocales_AutoImport); m0402_.AltModeKey = "LR";
            var m0403_ = m040_.AddO(); m0403_.Command = App.MC.GetCommand(Enum_MUICommand.DevelopLocales_AutoTranslate); m0403_.AltModeKey = "LT";
            var m041_ = m04_.AddG(); m041_.Command = App.MC.GetCommand(Enum_MUICommand.DevelopPPT);
            // Keys are not limited to one or two letters; this entry and the next two use longer
            // strings.
            var m0410_ = m041_.AddO(); m0410_.Command = App.MC.GetCommand(Enum_MUICommand.DevelopPPT_SampleAV); m0410_.AltModeKey = "MITARIX";
            var m0411_ = m041_.AddO(); m0411_.Command = App.MC.GetCommand(Enum_MUICommand.DevelopPPT_AuthoringEurasia); m0411_.AltModeKey = "EUR";
            var m0412_ = m041_.AddO(); m0412_.Command = App.MC.GetCommand(Enum_MUICommand.DevelopPPT_AuthoringJapan); m0412_.AltModeKey = "JPN";
            var m042_ = m04_.AddG(); m042_.Command = App.MC.GetCommand(Enum_MUICommand.DevelopEncoding);
            m042_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.DevelopEncoding_SJIS);
            m042_.AddO().Command = App.MC.GetCommand(Enum_MUICommand.DevelopEncoding_BOMUTF);
            var m043_ = m04_.AddG(); m043_.Command = App.MC.GetCommand(Enum_MUICommand.DevelopPublish);
            var m0430_ = m043_.AddO(); m0430_.Command = App.MC.GetCommand(Enum_MUICommand.DevelopPublish_Settings); m0430_.AltModeKey = "PS";
            var m0431_ = m043_.AddO(); m0431_.Command = App.MC.GetCommand(Enum_MUICommand.FileImport_PPTX); m0431_.AltModeKey = "II";
            var m044_ = m04_.AddG(); m044_.Command = App.MC.GetCommand(Enum_MUICommand.DevelopFileExt);
            var m0440_ = m044_.AddO(); m0440_.Command = App.MC.GetCommand(Enum_MUICommand.DevelopFileExt_PS1); m0440_.AltModeKey = "SC";
            var m0441_ = m044_.AddO(); m0441_.Command = App.MC.GetCommand(Enum_MUICommand.DevelopFileExt_PS); m0441_.AltModeKey = "SP";
            var m0442_ = m044_.AddO(); m0442_.Command = App.MC.GetCommand(Enum_MUICommand.DevelopFileExt_CMD); m0442_.AltModeKey = "SA";
            // Last top-level branch. In creation order the tree ends with seven top-level nodes:
            // File, Edit, List, Tool, Script, Develop and Help.
            var m05_ = tree.AddG(); m05_.Command = App.MC.GetCommand(Enum_MUICommand.HelpMenu); m05_.AltModeKey = "H";
            var m050_ = m05_.AddG(); m050_.Command = App.MC.GetCommand(Enum_MUICommand.HelpHelp);
            var m0500_ = m050_.AddO(); m0500_.Command = App.MC.GetCommand(Enum_MUICommand.HelpHelp_Contents); m0500_.AltModeKey = "W";
            var m051_ = m05_.AddG(); m051_.Command = App.MC.GetCommand(Enum_MUICommand.HelpInformation);
            var m0510_ = m051_.AddO(); m0510_.Command = App.MC.GetCommand(Enum_MUICommand.HelpInformation_Release); m0510_.AltModeKey = "H";
            var m0511_ = m051_.AddO(); m0511_.Command = App.MC.GetCommand(Enum_MUICommand.HelpManual_HowTo); m0511_.AltModeKey = "A";

            // The finished tree is handed to the menu bar in one assignment, its only assignment
            // in this class. Because the caller runs this method at most once, the menu bar
            // receives a single tree for the control's lifetime.
            this.UI_MenuBar.Tree = tree;
        }

        /// <summary>
        /// Applies an app configuration to the bar. It never checks ismenubarsetuped, so it can run
        /// before or after the menu tree exists. Calling it again with a new config reapplies every
        /// property set here, so config changes show through repeated calls.
        /// </summary>
        public void Update(IAppConfig cfg)
        {
            // Size, family, style, weight, stretch and foreground all come from the one Title
            // entry. Only the title element is styled directly here; the menu bar gets cfg below.
            var fontu1 = cfg.GetFont(Enum_FontUsage.Title);
            this.TL_Title.FontSize = fontu1.FontSize;
            this.TL_Title.FontFamily = fontu1.Family;
            this.TL_Title.FontStyle = fontu1.Style;
            this.TL_Title.FontWeight = fontu1.Weight;
            this.TL_Title.FontStretch = fontu1.Stretch;
            this.TL_Title.Foreground = fontu1.Foreground;

            // Only the Normal status of Body2 is read, and no other status is applied to the
            // border here.
            var coloru1 = cfg.GetColor(Enum_ColorUsage.Body2, Enum_ColorStatus.Normal);
            this.BD_Topline.Background = coloru1.Brush;

            // The menu bar receives the same config object. ApplyConfig takes no argument, so cfg
            // itself is not passed to UI_TopLeft.
            this.UI_MenuBar.Update(cfg);
            this.UI_TopLeft.ApplyConfig();
        }

        /// <summary>
        /// Runs for every dependency property change on the control, so the check below narrows it
        /// to IsVisible turning true while the tree has not yet been built.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Base handling runs first so the control's usual reaction to the change is not
            // skipped or delayed by the menu build.
            base.OnPropertyChanged(e);
            // Testing e.Property alone would also match the control being hidden, hence the
            // IsVisible test. IsVisible is true only when the control and its ancestors are shown
            // and it is in a displayed visual tree.
            if (e.Property == UIElement.IsVisibleProperty && this.IsVisible && !this.ismenubarsetuped)
            {
                // The flag is set before the build, so if InitializeMenuBar throws, later
                // visibility changes do not try again.
                this.ismenubarsetuped = true;
                this.InitializeMenuBar();
            }
        }
    }
}
