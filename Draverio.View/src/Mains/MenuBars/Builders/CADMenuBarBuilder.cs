/*
 * Builds the CAD menu under a root node: a group keyed "C" holding a View group and then an Edit
 * group. Every node's command is looked up with App.MC.GetCommand. Nested option sets are made
 * with AddS(Enum_MenuBarTreeStatus.OneWithLastChildOccupied), which gets a command for the set
 * itself and then a run of AddO children. No AltModeKey is set below the top group. Build keeps no
 * state and only appends to the root it receives.
 */
using Draverio.Common;

namespace Draverio.View.Mains.MenuBars.Builders
{
    /// <summary>
    /// CAD菜单栏建构器
    /// </summary>
    public class CADMenuBarBuilder : MenuBarBuilder
    {
        /// <summary>
        /// 构建
        /// </summary>
        /// <param name="root">根目录</param>
        public override void Build(MenuBarTree root)
        {
            var g_C = root.AddG();
            g_C.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD);
            g_C.AltModeKey = "C";

            var g_View = g_C.AddG();
            g_View.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View);

            // Every AddS call in this method passes the same status value. Here the set's command
            // is Zoom, and its first child repeats that Zoom command before Pan.
            var gg_View_Zoom = g_View.AddS(Enum_MenuBarTreeStatus.OneWithLastChildOccupied);
            gg_View_Zoom.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Zoom);
            gg_View_Zoom.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Zoom);            
            gg_View_Zoom.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Pan);

            // Screen arrange is a plain item added between the Zoom and Layout sets, not a set of
            // its own.
            var o_View_ScreenArrange = g_View.AddO();
            o_View_ScreenArrange.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_ScreenArrange);


            var gg_View_Layout = g_View.AddS(Enum_MenuBarTreeStatus.OneWithLastChildOccupied);
            gg_View_Layout.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Layout);
            gg_View_Layout.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Axis);
            gg_View_Layout.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Grid);


            var gg_View_Element = g_View.AddS(Enum_MenuBarTreeStatus.OneWithLastChildOccupied);
            gg_View_Element.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Element);
            gg_View_Element.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Element_32);
            gg_View_Element.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Element_Line);
            gg_View_Element.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Element_Point);


            // The variable is named for assets, but the set is built from the Aims commands: the
            // set command plus four children, AimA, AimP, AimPA and AimPT.
            var gg_View_Assets = g_View.AddS(Enum_MenuBarTreeStatus.OneWithLastChildOccupied);
            gg_View_Assets.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Aims);
            gg_View_Assets.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Aims_AimA);
            gg_View_Assets.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Aims_AimP);
            gg_View_Assets.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Aims_AimPA);
            gg_View_Assets.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Aims_AimPT);


            // The Tolerance set has three tolerance commands followed by Comparison as its fourth
            // and last child.
            var gg_View_Tolerance = g_View.AddS(Enum_MenuBarTreeStatus.OneWithLastChildOccupied);
            gg_View_Tolerance.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Tolerance);
            gg_View_Tolerance.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Tolerance_TolW);
            gg_View_Tolerance.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Tolerance_TolM);
            gg_View_Tolerance.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Tolerance_TolP);
            gg_View_Tolerance.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Tolerance_Comparison);


            // This set, under the Groups command, holds ten children: the five group commands G9
            // to G13 first, then the five layer commands L0 to L4.
            var gg_View_Group = g_View.AddS(Enum_MenuBarTreeStatus.OneWithLastChildOccupied);
            gg_View_Group.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Groups);
            gg_View_Group.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Groups_G9);
            gg_View_Group.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Groups_G10);
            gg_View_Group.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Groups_G11);
            gg_View_Group.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Groups_G12);
            gg_View_Group.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Groups_G13);
            gg_View_Group.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Layer_L0);
            gg_View_Group.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Layer_L1);
            gg_View_Group.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Layer_L2);
            gg_View_Group.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Layer_L3);
            gg_View_Group.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Layer_L4);


            // The two fill commands are plain items added after all View sets, so they end the
            // View group.
            g_View.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_FillBlack);
            g_View.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_FillWhite);

            // The Edit group is the second child of the top group and is built only after the
            // whole View group is complete.
            var g_edit = g_C.AddG();
            g_edit.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_Edit);


            // Though named for the View, this node is an AddO item of the Edit group that itself
            // takes two AddO children, Arc2Line and Line2Arc.
            var o_View_Converting = g_edit.AddO();
            o_View_Converting.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_Edit_Converting);
            o_View_Converting.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_Edit_Arc2Line);
            o_View_Converting.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_Edit_Line2Arc);

            g_edit.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_Edit_DivisionCenterPoint);
            // Symmetric and Matrix_Remove use MenuBar_CAD_View_* commands but are placed in the
            // Edit group.
            g_edit.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Symmetric);
            g_edit.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Matrix_Remove);

            // The Matrix set holds PosA, PosP and TrolA. TrolP is not part of it; it is added
            // afterwards as a separate plain item of the Edit group.
            var gg_Edit_Matrix = g_edit.AddS(Enum_MenuBarTreeStatus.OneWithLastChildOccupied);
            gg_Edit_Matrix.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Matrix);
            gg_Edit_Matrix.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Matrix_PosA);
            gg_Edit_Matrix.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Matrix_PosP);
            gg_Edit_Matrix.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Matrix_TrolA);

            g_edit.AddO().Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CAD_View_Matrix_TrolP);
            
        }
    }
}
