/*
 * Decides whether each CAD menu command may run, and runs it against the drawing that is active in
 * the editor. CanExecute applies one precondition per group of commands: none for file commands,
 * an active item with a Core for editing steps, a route in the right mode for sorting, a completed
 * route for exports. Execute sends file commands to the app-wide controller App.MC, forwards
 * clipboard and undo commands to the drawing through ToCADCommand, and hands every other listed
 * command to StartEditing on the active item. Save writes to one of three targets, and the image
 * target can wait for the editor to return to Normal mode before CAD_Editor_GlobalModeChanged
 * finishes the save.
 */
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Routes;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.PlsBlocks;
using Draverio.Common.UI;
using System.Windows;

namespace Draverio.View.CAD
{
    /// <summary>
    /// Gates and dispatches the drawing editor's commands. Most of them need an active editor item,
    /// and route commands also need the matching route mode. A command that reaches no editing
    /// step and no branch here (Unite, Align, Offset, Divide, the start-point moves, the combines,
    /// CADAdd*) is not executable.
    /// </summary>
    public class CADCommander : IMCommander
    {
        public bool CanExecute(IMCommand cmd)
        {
            // A null command, or one whose E is null, leaves t null and falls through to false.
            var t = cmd?.E;
            if (t != null)
                switch (t.Value)
                {
                    case Enum_MUICommand.CAD_New:
                    case Enum_MUICommand.CAD_Open:
                    case Enum_MUICommand.CAD_Save:
                    case Enum_MUICommand.CAD_SaveAs:
                    case Enum_MUICommand.CAD_Close:
                        // File commands are allowed even when no editor or drawing is open.
                        return true;

                    case Enum_MUICommand.Cut_CAD:
                    case Enum_MUICommand.Copy_CAD:
                    case Enum_MUICommand.Paste_CAD:
                    case Enum_MUICommand.Undo_CAD:
                    case Enum_MUICommand.Redo_CAD:
                        // The drawing runs its own clipboard and stack (CAD.CanExecute/Execute).
                        return App.CADEditor?.ActivedItem?.Core?.CanExecute(App.MC.GetCommand(ToCADCommand(t.Value))) == true;

                    case Enum_MUICommand.Select_All:
                    case Enum_MUICommand.Deselect_All:
                    case Enum_MUICommand.CAD_Move:
                    case Enum_MUICommand.CAD_Rotate:
                    case Enum_MUICommand.CAD_Mirror:
                    case Enum_MUICommand.CAD_Scale:
                    case Enum_MUICommand.RouteStartPointSelect:
                    case Enum_MUICommand.CAD_AutoSort:
                    case Enum_MUICommand.CAD_Quit:
                    // The drawing and array commands run as editing steps of the editor (CADEditingStep.FirstStep).
                    case Enum_MUICommand.CAD_CreateLine:
                    case Enum_MUICommand.CAD_CreateParallelLines:
                    case Enum_MUICommand.CAD_CreateSequenceLine:
                    case Enum_MUICommand.CAD_CreatePolygon:
                    case Enum_MUICommand.CAD_CreatePolygonFromCenter:
                    case Enum_MUICommand.CAD_CreatePolygonFromEdge:
                    case Enum_MUICommand.CAD_CreateEllipse:
                    case Enum_MUICommand.CAD_CreateEllipseFromCenter:
                    case Enum_MUICommand.CAD_CreateEllipseFromAxis:
                    case Enum_MUICommand.CAD_CreateEllipseArc:
                    case Enum_MUICommand.CAD_CreateCurve:
                    case Enum_MUICommand.CAD_CreateBSplineControl:
                    case Enum_MUICommand.CAD_CreateBSplineFit:
                    case Enum_MUICommand.CAD_CreateBezier:
                    case Enum_MUICommand.CAD_CreateFormulaCurve:
                    case Enum_MUICommand.CAD_CreateCircle:
                    case Enum_MUICommand.CAD_CreateCircleFromRadius:
                    case Enum_MUICommand.CAD_CreateCircleFromDiameter:
                    case Enum_MUICommand.CAD_CreateCircleFrom2Points:
                    case Enum_MUICommand.CAD_CreateCircleFrom3Points:
                    case Enum_MUICommand.CAD_CreateCircleArc:
                    case Enum_MUICommand.CAD_CreateCircleArcFrom3Points:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSCE:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSCA:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSCL:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSEA:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSED:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSER:
                    case Enum_MUICommand.CAD_CreateCircleArcFromCSE:
                    case Enum_MUICommand.CAD_CreateCircleArcFromCSA:
                    case Enum_MUICommand.CAD_CreateCircleArcFromCSL:
                    case Enum_MUICommand.CAD_CreateText:
                    case Enum_MUICommand.CAD_CreateImage:
                    case Enum_MUICommand.CAD_MoveFromPoint:
                    case Enum_MUICommand.CAD_Army:
                    case Enum_MUICommand.CAD_MatrixArmy:
                    case Enum_MUICommand.CAD_RouteArmy:
                    case Enum_MUICommand.CAD_CycleArmy:
                        // Only an active item with a drawing Core is required here; the current
                        // selection is not checked.
                        return App.CADEditor?.ActivedItem?.Core != null;

                    case Enum_MUICommand.CAD_HandleSort_ResetStart:
                    case Enum_MUICommand.CAD_SelectSort:
                    case Enum_MUICommand.CAD_HandleSort:
                        // The && short-circuits, so ActivedItem is known to be non-null by the
                        // time IsRouteMode is read.
                        return App.CADEditor?.ActivedItem?.Route != null && App.CADEditor.ActivedItem.IsRouteMode;

                    case Enum_MUICommand.CAD_SelectSort_Sort:
                        // Sorting the selection needs the narrower route-selecting mode, not just
                        // route mode.
                        return App.CADEditor?.ActivedItem?.Route != null && App.CADEditor.ActivedItem.IsRouteSelectingMode;

                    case Enum_MUICommand.CAD_HandleSort_Clip:
                        // Clipping needs route handle mode as well as a route.
                        return App.CADEditor?.ActivedItem?.Route != null && App.CADEditor.ActivedItem.IsRouteHandleMode;

                    case Enum_MUICommand.CAD_BuildGCode:
                    case Enum_MUICommand.CAD_BuildCsv:
                    case Enum_MUICommand.CAD_BuildSSD:
                        // Every export needs a route whose Completed flag is true; a null editor,
                        // item or route gives false.
                        return App.CADEditor?.ActivedItem?.Route?.Completed == true;

                    case Enum_MUICommand.CAD_OpenLayerManager:
                        return App.CADEditor?.ActivedItem?.Core != null;
                }
            // Any command not listed above returns false here, even when Execute has a case for
            // it.
            return false;
        }
        /// <summary>
        /// Execute does not repeat CanExecute's checks, and most cases dereference
        /// App.CADEditor.ActivedItem without ?., so they depend on CanExecute having passed first.
        /// </summary>
        public void Execute(IMCommand cmd)
        {
            var t = cmd?.E;
            if (t != null)
                switch (t.Value)
                {
                    case Enum_MUICommand.CAD_New:
                        // Creating the drawing is passed to CloseCAD as a callback rather than
                        // done after the call.
                        App.MC.CloseCAD(() => 
                        {
                            App.MC.CreateCAD();
                        });
                        break;
                    case Enum_MUICommand.CAD_Open:
                        App.MC.CloseCAD(() => 
                        {
                            var f = App.MC.ShowOpenCADDialog(out var b);
                            // A cancelled dialog (b false) returns from the callback without
                            // opening a file.
                            if (!b) return;
                            App.MC.OpenCAD(f);
                        });
                        break;
                    case Enum_MUICommand.CAD_Save:
                        {
                            // The save targets are tried in order: an image being edited, then
                            // EditingLadExAsCAD, then the drawing's own file name.
                            if (App.MC.EditingImage != null)
                            {
                                var ed = App.CADEditor?.ActivedItem;
                                // break leaves the switch without saving when no item is active.
                                if (ed == null) break;
                                // Saving back to the image needs a finished route. Enter route
                                // mode first, then sort the route unless the editor has already
                                // left every mode (Normal).
                                if (!ed.IsRouteMode)
                                    Execute(App.MC.GetCommand(Enum_MUICommand.RouteStartPointSelect));
                                // Both calls recurse into Execute and reach StartEditing on this
                                // same item.
                                if (ed.GlobalMode != CADGlobalMode.Normal)
                                    Execute(App.MC.GetCommand(Enum_MUICommand.CAD_AutoSort));
                                // While the user is still picking the start point, the save is
                                // postponed: the handler is attached and Execute returns, and the
                                // handler completes the save when the mode changes.
                                if (ed.IsHandSelectingStartPoint())
                                {
                                    ed.GlobalModeChanged += CAD_Editor_GlobalModeChanged;
                                    return;
                                }
                                var r = ed.Route;
                                if (r == null) break;
                                // The route is loaded into the image and the image link is
                                // cleared, so a later Save takes one of the other targets; then
                                // the drawing's tab is removed and the drawing closed.
                                ed.Core.IsModified = false;
                                App.MC.EditingImage.Load(r);
                                App.MC.EditingImage = null;
                                App.MW.MainTab.Item_Remove(ed.Core);
                                App.MC.CloseCAD();
                            }
                            else if (App.MC.EditingLadExAsCAD != null)
                            {
                                var l = App.MC.EditingLadExAsCAD;
                                var ed = App.CADEditor?.ActivedItem;
                                if (ed == null) break;
                                var c = ed.Core;
                                if (c == null) break;
                                // Only when SaveCADAs returns true is the drawing closed; on false
                                // it stays open and EditingLadExAsCAD is kept, so the next Save
                                // tries the same target again.
                                if (App.MC.SaveCADAs(c, l))
                                {
                                    c.IsModified = false;
                                    App.MC.EditingLadExAsCAD = null;
                                    App.MW.MainTab.Item_Remove(c);
                                    App.MC.CloseCAD();
                                }
                            }
                            else if (string.IsNullOrEmpty(App.MC.CAD.Filename))
                                Execute(App.MC.GetCommand(Enum_MUICommand.CAD_SaveAs));
                            else
                                App.MC.SaveCAD(App.MC.CAD.Filename);
                        }
                        break;
                    case Enum_MUICommand.CAD_SaveAs:
                        {
                            var f = App.MC.ShowSaveCADDialog(out var b);
                            // A cancelled dialog leaves the drawing unsaved.
                            if (!b) break;
                            App.MC.SaveCAD(f);
                        }
                        break;
                    case Enum_MUICommand.CAD_Close:
                        App.MC.CloseCAD();
                        break;
                    case Enum_MUICommand.Cut_CAD:
                    case Enum_MUICommand.Copy_CAD:
                    case Enum_MUICommand.Paste_CAD:
                    case Enum_MUICommand.Undo_CAD:
                    case Enum_MUICommand.Redo_CAD:
                        // The same mapping as in CanExecute, so the drawing runs the command it
                        // has just reported on.
                        App.CADEditor.ActivedItem.Core.Execute(App.MC.GetCommand(ToCADCommand(t.Value)));
                        break;
                    case Enum_MUICommand.Select_All:
                        {
                            var ed = App.CADEditor.ActivedItem;
                            // Clearing first means no earlier selection remains beyond what
                            // AddMultiply adds from Core.Objects.
                            ed.Select.Clear();
                            ed.Select.AddMultiply(ed.Core.Objects);
                        }
                        break;
                    case Enum_MUICommand.Deselect_All:
                        App.CADEditor.ActivedItem.Select.Clear();
                        break;
                    // Every case from here down to CAD_CycleArmy passes the original cmd object,
                    // not just its E value, to StartEditing.
                    case Enum_MUICommand.Unite_CADObjects:
                    case Enum_MUICommand.Align_CADObjects:
                    case Enum_MUICommand.CAD_Move:
                    case Enum_MUICommand.Offset_CADObject:
                    case Enum_MUICommand.AngledOffset_CADObject:
                    case Enum_MUICommand.CAD_Rotate:
                    case Enum_MUICommand.CAD_Mirror:
                    case Enum_MUICommand.CAD_Scale:
                    case Enum_MUICommand.Divide_CADObjects:
                    case Enum_MUICommand.Divide_At:
                    case Enum_MUICommand.HandSelect_StartPoint:
                    case Enum_MUICommand.CAD_HandleSort_ResetStart:
                    case Enum_MUICommand.MoveStartPointPrevious:
                    case Enum_MUICommand.MoveStartPointNext:
                    case Enum_MUICommand.CAD_SelectSort:
                    case Enum_MUICommand.CAD_HandleSort:
                    case Enum_MUICommand.RouteStartPointSelect:
                    case Enum_MUICommand.CAD_AutoSort:
                    case Enum_MUICommand.CAD_Quit:
                    case Enum_MUICommand.CAD_SelectSort_Sort:
                    case Enum_MUICommand.CAD_SelectSort_Combine:
                    case Enum_MUICommand.CADMove:
                    case Enum_MUICommand.CAD_HandleSort_Clip:
                    case Enum_MUICommand.CAD_HandleSort_Combine:
                    case Enum_MUICommand.CADAddAuto:
                    // The drawing and array commands run as editing steps of the editor (CADEditingStep.FirstStep).
                    case Enum_MUICommand.CAD_CreateLine:
                    case Enum_MUICommand.CAD_CreateParallelLines:
                    case Enum_MUICommand.CAD_CreateSequenceLine:
                    case Enum_MUICommand.CAD_CreatePolygon:
                    case Enum_MUICommand.CAD_CreatePolygonFromCenter:
                    case Enum_MUICommand.CAD_CreatePolygonFromEdge:
                    case Enum_MUICommand.CAD_CreateEllipse:
                    case Enum_MUICommand.CAD_CreateEllipseFromCenter:
                    case Enum_MUICommand.CAD_CreateEllipseFromAxis:
                    case Enum_MUICommand.CAD_CreateEllipseArc:
                    case Enum_MUICommand.CAD_CreateCurve:
                    case Enum_MUICommand.CAD_CreateBSplineControl:
                    case Enum_MUICommand.CAD_CreateBSplineFit:
                    case Enum_MUICommand.CAD_CreateBezier:
                    case Enum_MUICommand.CAD_CreateFormulaCurve:
                    case Enum_MUICommand.CAD_CreateCircle:
                    case Enum_MUICommand.CAD_CreateCircleFromRadius:
                    case Enum_MUICommand.CAD_CreateCircleFromDiameter:
                    case Enum_MUICommand.CAD_CreateCircleFrom2Points:
                    case Enum_MUICommand.CAD_CreateCircleFrom3Points:
                    case Enum_MUICommand.CAD_CreateCircleArc:
                    case Enum_MUICommand.CAD_CreateCircleArcFrom3Points:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSCE:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSCA:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSCL:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSEA:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSED:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSER:
                    case Enum_MUICommand.CAD_CreateCircleArcFromCSE:
                    case Enum_MUICommand.CAD_CreateCircleArcFromCSA:
                    case Enum_MUICommand.CAD_CreateCircleArcFromCSL:
                    case Enum_MUICommand.CAD_CreateText:
                    case Enum_MUICommand.CAD_CreateImage:
                    case Enum_MUICommand.CAD_MoveFromPoint:
                    case Enum_MUICommand.CAD_Army:
                    case Enum_MUICommand.CAD_MatrixArmy:
                    case Enum_MUICommand.CAD_RouteArmy:
                    case Enum_MUICommand.CAD_CycleArmy:
                        App.CADEditor.ActivedItem.StartEditing(cmd);
                        break;
                    case Enum_MUICommand.CAD_BuildGCode:
                        // Each export runs on the active item's route, which CanExecute has
                        // required to be Completed.
                        App.CADEditor.ActivedItem.Route2GCode();
                        break;
                    case Enum_MUICommand.CAD_BuildCsv:
                        App.CADEditor.ActivedItem.Route2Csv();
                        break;
                    case Enum_MUICommand.CAD_BuildSSD:
                        App.CADEditor.ActivedItem.Route2SSD();
                        break;
                    case Enum_MUICommand.CAD_OpenLayerManager:
                        // This has the same gate as the editing steps: an active item with a Core.
                        App.CADEditor.ActivedItem.OpenLayerManager();
                        break;
                }
        }
        /// <summary>
        /// The drawing's own command (CAD.Execute) for an editor command of the CAD menu.
        /// </summary>
        private static Enum_MUICommand ToCADCommand(Enum_MUICommand e)
        {
            // Both callers use this only for the five clipboard and undo commands, so the default
            // branch is reached only by Redo_CAD.
            switch (e)
            {
                case Enum_MUICommand.Cut_CAD: return Enum_MUICommand.Cut;
                case Enum_MUICommand.Copy_CAD: return Enum_MUICommand.Copy;
                case Enum_MUICommand.Paste_CAD: return Enum_MUICommand.Paste;
                case Enum_MUICommand.Undo_CAD: return Enum_MUICommand.Undo;
                default: return Enum_MUICommand.Redo;
            }
        }
        private void CAD_Editor_GlobalModeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Events from senders that are not an ICADEditor are ignored, and the handler stays
            // attached.
            if (!(sender is ICADEditor)) return;
            var ed = (ICADEditor)sender;
            // Unsubscribed before the mode check, so it runs at most once per deferred save. A
            // change to any mode other than Normal ends the pending save without loading the route.
            ed.GlobalModeChanged -= CAD_Editor_GlobalModeChanged;
            if (ed.GlobalMode != CADGlobalMode.Normal) return;
            var r = ed.Route;
            // A null route also ends the pending save, after the handler has been detached, and
            // EditingImage stays set.
            if (r == null) return;
            ed.Core.IsModified = false;
            // If EditingImage was cleared in the meantime, the route is not loaded, but the
            // drawing is still closed.
            App.MC.EditingImage?.Load(r);
            App.MC.EditingImage = null;
            App.MW.MainTab.Item_Remove(ed.Core);
            App.MC.CloseCAD();
        }
    }
}
