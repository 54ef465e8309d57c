/*
 * Fills a menu bar tree with two top-level groups: the CAD edit tab, whose AltModeKey is E, and
 * the route tab, whose AltModeKey is R. Each group is made of sub-groups of command nodes. Every
 * group and node takes its command from App.MC.GetCommand by enum value, so the order of the enum
 * arguments is the order in which the nodes are added. The private Add helper does the repeated
 * work: it can give a sub-group its own command, then adds one AddO node for each listed command.
 */
using Draverio.Common;
using Draverio.Common.UI;

namespace Draverio.View.Mains.MenuBars.Builders
{
    /// <summary>
    /// The CAD editor's edit and route tabs: the commands that CADCommander handles (clipboard,
    /// undo and selection; drawing; transforms and arrays; the route modes and the exports).
    /// </summary>
    public class CADEditMenuBarBuilder : MenuBarBuilder
    {
        public override void Build(MenuBarTree root)
        {
            // The first top-level group, the edit tab, with G_CAD_Edit as its command. It gets
            // three sub-groups in this order: clipboard and selection, creation, adjustment.
            var g_edit = root.AddG();
            g_edit.Command = App.MC.GetCommand(Enum_MUICommand.G_CAD_Edit);
            g_edit.AltModeKey = "E";
            // Passing null as the group command leaves this first sub-group without a command of
            // its own. Only its nodes, Undo_CAD through CAD_Quit, carry commands.
            Add(g_edit.AddG(), null,
                Enum_MUICommand.Undo_CAD, Enum_MUICommand.Redo_CAD, Enum_MUICommand.Cut_CAD, Enum_MUICommand.Copy_CAD,
                Enum_MUICommand.Paste_CAD, Enum_MUICommand.Select_All, Enum_MUICommand.Deselect_All, Enum_MUICommand.CAD_Quit);
            // The creation sub-group, headed by GI_CAD_Create. Its drawing commands appear in the
            // order written here, lines first and text and image last.
            Add(g_edit.AddG(), Enum_MUICommand.GI_CAD_Create,
                Enum_MUICommand.CAD_CreateLine, Enum_MUICommand.CAD_CreateParallelLines, Enum_MUICommand.CAD_CreateSequenceLine,
                Enum_MUICommand.CAD_CreatePolygon, Enum_MUICommand.CAD_CreatePolygonFromCenter, Enum_MUICommand.CAD_CreatePolygonFromEdge,
                Enum_MUICommand.CAD_CreateCircle, Enum_MUICommand.CAD_CreateCircleFromRadius, Enum_MUICommand.CAD_CreateCircleFromDiameter,
                Enum_MUICommand.CAD_CreateCircleFrom2Points, Enum_MUICommand.CAD_CreateCircleFrom3Points,
                Enum_MUICommand.CAD_CreateCircleArc, Enum_MUICommand.CAD_CreateCircleArcFrom3Points,
                Enum_MUICommand.CAD_CreateCircleArcFromSCE, Enum_MUICommand.CAD_CreateCircleArcFromSCA, Enum_MUICommand.CAD_CreateCircleArcFromSCL,
                Enum_MUICommand.CAD_CreateCircleArcFromSEA, Enum_MUICommand.CAD_CreateCircleArcFromSED, Enum_MUICommand.CAD_CreateCircleArcFromSER,
                Enum_MUICommand.CAD_CreateCircleArcFromCSE, Enum_MUICommand.CAD_CreateCircleArcFromCSA, Enum_MUICommand.CAD_CreateCircleArcFromCSL,
                Enum_MUICommand.CAD_CreateEllipse, Enum_MUICommand.CAD_CreateEllipseFromCenter, Enum_MUICommand.CAD_CreateEllipseFromAxis,
                Enum_MUICommand.CAD_CreateEllipseArc, Enum_MUICommand.CAD_CreateCurve, Enum_MUICommand.CAD_CreateBSplineControl,
                Enum_MUICommand.CAD_CreateBSplineFit, Enum_MUICommand.CAD_CreateBezier, Enum_MUICommand.CAD_CreateFormulaCurve,
                Enum_MUICommand.CAD_CreateText, Enum_MUICommand.CAD_CreateImage);
            // The adjustment sub-group under GI_CAD_Adjust: nine commands, from CAD_Move to
            // CAD_CycleArmy.
            Add(g_edit.AddG(), Enum_MUICommand.GI_CAD_Adjust,
                Enum_MUICommand.CAD_Move, Enum_MUICommand.CAD_MoveFromPoint, Enum_MUICommand.CAD_Rotate, Enum_MUICommand.CAD_Mirror,
                Enum_MUICommand.CAD_Scale, Enum_MUICommand.CAD_Army, Enum_MUICommand.CAD_MatrixArmy, Enum_MUICommand.CAD_RouteArmy,
                Enum_MUICommand.CAD_CycleArmy);

            // The second top-level group, the route tab, with G_CAD_PathMode as its command. It
            // gets two sub-groups: sorting, then output.
            var g_path = root.AddG();
            g_path.Command = App.MC.GetCommand(Enum_MUICommand.G_CAD_PathMode);
            g_path.AltModeKey = "R";
            // The sorting sub-group holds the start point pick and the auto, select and handle
            // sort commands, each followed by its follow-up commands.
            Add(g_path.AddG(), Enum_MUICommand.GI_CAD_PathSort,
                Enum_MUICommand.RouteStartPointSelect, Enum_MUICommand.CAD_AutoSort, Enum_MUICommand.CAD_SelectSort,
                Enum_MUICommand.CAD_SelectSort_Sort, Enum_MUICommand.CAD_HandleSort, Enum_MUICommand.CAD_HandleSort_Clip,
                Enum_MUICommand.CAD_HandleSort_ResetStart);
            // The output sub-group under GI_CAD_PathSuperior, with CAD_BuildGCode, CAD_BuildCsv
            // and CAD_BuildSSD.
            Add(g_path.AddG(), Enum_MUICommand.GI_CAD_PathSuperior,
                Enum_MUICommand.CAD_BuildGCode, Enum_MUICommand.CAD_BuildCsv, Enum_MUICommand.CAD_BuildSSD);
        }

        /// <summary>The group's command (none for the first edit group) and a button for each of the commands.</summary>
        private static void Add(MenuBarTree group, Enum_MUICommand? groupcommand, params Enum_MUICommand[] commands)
        {
            // The group command is a nullable enum so the first edit sub-group can go without one.
            // When it has a value, GetCommand(groupcommand.Value) becomes the sub-group's command.
            if (groupcommand != null)
                group.Command = App.MC.GetCommand(groupcommand.Value);
            // Adds one AddO node per command, in argument order. An empty commands array leaves
            // the group with no nodes.
            foreach (var command in commands)
                group.AddO().Command = App.MC.GetCommand(command);
        }
    }
}
