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
    /// and route commands also need the matching route mode.
    /// </summary>
    public class CADCommander : IMCommander
    {
        /// <summary>
        /// A null command or one not listed below is never executable.
        /// </summary>
        public bool CanExecute(IMCommand cmd)
        {
            var t = cmd?.E;
            if (t != null)
                switch (t.Value)
                {
                    case Enum_MUICommand.Create_CAD:
                    case Enum_MUICommand.Open_CAD:
                    case Enum_MUICommand.Save_CAD:
                    case Enum_MUICommand.SaveAs_CAD:
                    case Enum_MUICommand.Close_CAD:
                    case Enum_MUICommand.CADAddSelected:
                    case Enum_MUICommand.CADAddFinding:
                        return true;

                    case Enum_MUICommand.Layer_Manager:
                    case Enum_MUICommand.Cut_CAD:
                    case Enum_MUICommand.Copy_CAD:
                    case Enum_MUICommand.Paste_CAD:
                    case Enum_MUICommand.Undo_CAD:
                    case Enum_MUICommand.Redo_CAD:
                    case Enum_MUICommand.Select_All:
                    case Enum_MUICommand.Deselect_All:
                    case Enum_MUICommand.Unite_CADObjects:
                    case Enum_MUICommand.Align_CADObjects:
                    case Enum_MUICommand.Move_CADObjects:
                    case Enum_MUICommand.Offset_CADObject:
                    case Enum_MUICommand.AngledOffset_CADObject:
                    case Enum_MUICommand.Rotate_CADObjects:
                    case Enum_MUICommand.Mirror_CADObject:
                    case Enum_MUICommand.Enlarge_CADObject:
                    case Enum_MUICommand.Divide_CADObjects:
                    case Enum_MUICommand.Divide_At:
                    case Enum_MUICommand.HandSelect_StartPoint:
                    case Enum_MUICommand.EditStart:
                    case Enum_MUICommand.EditFinish:
                    case Enum_MUICommand.EditCancel:
                    case Enum_MUICommand.CADAddAuto:
                        return App.CADEditor?.ActivedItem?.Core != null;

                    case Enum_MUICommand.ResetStartPoint:
                    case Enum_MUICommand.MoveStartPointPrevious:
                    case Enum_MUICommand.MoveStartPointNext:
                        return App.CADEditor?.ActivedItem?.Route != null && App.CADEditor.ActivedItem.IsRouteMode;

                    case Enum_MUICommand.CADSelect:
                    case Enum_MUICommand.CADSelectingAdd:
                        return App.CADEditor?.ActivedItem?.Route != null && App.CADEditor.ActivedItem.IsRouteSelectingMode;

                    case Enum_MUICommand.CADMove:
                    case Enum_MUICommand.CADDistance:
                    case Enum_MUICommand.CADConnectedAction:
                        return App.CADEditor?.ActivedItem?.Route != null && App.CADEditor.ActivedItem.IsRouteHandleMode;

                    case Enum_MUICommand.Export_CADObjectsToG:
                    case Enum_MUICommand.Export_CADObjectsToCsv:
                    case Enum_MUICommand.Export_CADObjectsToSSD:
                        // Export is offered only once the route reports Completed; a partial route
                        // cannot be exported.
                        return App.CADEditor?.ActivedItem?.Route?.Completed == true;

                    case Enum_MUICommand.EditReplaceModel:
                        return App.CADEditor?.ActivedItem?.Core != null;
                }
            return false;
        }
        public void Execute(IMCommand cmd)
        {
            var t = cmd?.E;
            if (t != null)
                switch (t.Value)
                {
                    case Enum_MUICommand.Create_CAD:
                        // The new drawing is created inside the callback, so it only appears when
                        // CloseCAD runs that callback for the current drawing.
                        App.MC.CloseCAD(() => 
                        {
                            App.MC.CreateCAD();
                        });
                        break;
                    case Enum_MUICommand.Open_CAD:
                        App.MC.CloseCAD(() => 
                        {
                            var f = App.MC.ShowOpenCADDialog(out var b);
                            // Cancelling the dialog still leaves the previous drawing closed,
                            // because CloseCAD has already run.
                            if (!b) return;
                            App.MC.OpenCAD(f);
                        });
                        break;
                    case Enum_MUICommand.Save_CAD:
                        {
                            // There are three save targets: an image being edited, a ladder item
                            // being edited as a drawing, and a plain file.
                            if (App.MC.EditingImage != null)
                            {
                                var ed = App.CADEditor?.ActivedItem;
                                if (ed == null) break;
                                // Saving back to the image needs a finished route. Enter route
                                // mode first, then finish editing unless the editor is already in
                                // Doing.
                                if (!ed.IsRouteMode)
                                    Execute(App.MC.GetCommand(Enum_MUICommand.EditStart));
                                if (ed.GlobalMode != CADGlobalMode.Doing)
                                    Execute(App.MC.GetCommand(Enum_MUICommand.EditFinish));
                                // The start point must still be picked by hand, so the save cannot
                                // finish now. A one-shot handler completes it when the mode
                                // changes.
                                if (ed.IsHandSelectingStartPoint())
                                {
                                    ed.GlobalModeChanged += CAD_Editor_GlobalModeChanged;
                                    return;
                                }
                                var r = ed.Route;
                                if (r == null) break;
                                // Cleared before closing so that CloseCAD sees the drawing as
                                // unmodified.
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
                                // Only a successful save clears the link and closes the tab; on
                                // failure the drawing stays open for another try.
                                if (App.MC.SaveCADAs(c, l))
                                {
                                    c.IsModified = false;
                                    App.MC.EditingLadExAsCAD = null;
                                    App.MW.MainTab.Item_Remove(c);
                                    App.MC.CloseCAD();
                                }
                            }
                            else if (string.IsNullOrEmpty(App.MC.CAD.Filename))
                                Execute(App.MC.GetCommand(Enum_MUICommand.SaveAs_CAD));
                            else
                                App.MC.SaveCAD(App.MC.CAD.Filename);
                        }
                        break;
                    case Enum_MUICommand.SaveAs_CAD:
                        {
                            var f = App.MC.ShowSaveCADDialog(out var b);
                            if (!b) break;
                            App.MC.SaveCAD(f);
                        }
                        break;
                    case Enum_MUICommand.Close_CAD:
                        App.MC.CloseCAD();
                        break;
                    case Enum_MUICommand.Layer_Manager:
                    case Enum_MUICommand.Cut_CAD:
                    case Enum_MUICommand.Copy_CAD:
                    case Enum_MUICommand.Paste_CAD:
                    case Enum_MUICommand.Undo_CAD:
                    case Enum_MUICommand.Redo_CAD:
                    case Enum_MUICommand.Select_All:
                    case Enum_MUICommand.Deselect_All:
                    case Enum_MUICommand.Unite_CADObjects:
                    case Enum_MUICommand.Align_CADObjects:
                    case Enum_MUICommand.Move_CADObjects:
                    case Enum_MUICommand.Offset_CADObject:
                    case Enum_MUICommand.AngledOffset_CADObject:
                    case Enum_MUICommand.Rotate_CADObjects:
                    case Enum_MUICommand.Mirror_CADObject:
                    case Enum_MUICommand.Enlarge_CADObject:
                    case Enum_MUICommand.Divide_CADObjects:
                    case Enum_MUICommand.Divide_At:
                    case Enum_MUICommand.HandSelect_StartPoint:
                    case Enum_MUICommand.ResetStartPoint:
                    case Enum_MUICommand.MoveStartPointPrevious:
                    case Enum_MUICommand.MoveStartPointNext:
                    case Enum_MUICommand.EditStart:
                    case Enum_MUICommand.EditFinish:
                    case Enum_MUICommand.EditCancel:
                    case Enum_MUICommand.CADSelect:
                    case Enum_MUICommand.CADSelectingAdd:
                    case Enum_MUICommand.CADMove:
                    case Enum_MUICommand.CADDistance:
                    case Enum_MUICommand.CADConnectedAction:
                    case Enum_MUICommand.CADAddAuto:
                        // Execute relies on CanExecute having returned true; ActivedItem is not
                        // null-checked here.
                        App.CADEditor.ActivedItem.StartEditing(cmd);
                        break;
                    case Enum_MUICommand.Export_CADObjectsToG:
                        App.CADEditor.ActivedItem.Route2GCode();
                        break;
                    case Enum_MUICommand.Export_CADObjectsToCsv:
                        App.CADEditor.ActivedItem.Route2Csv();
                        break;
                    case Enum_MUICommand.Export_CADObjectsToSSD:
                        App.CADEditor.ActivedItem.Route2SSD();
                        break;
                    case Enum_MUICommand.EditReplaceModel:
                        App.CADEditor.ActivedItem.OpenLayerManager();
                        break;
                }
        }
        /// <summary>
        /// Finishes a save that was deferred while the start point was being picked by hand.
        /// </summary>
        private void CAD_Editor_GlobalModeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is ICADEditor)) return;
            var ed = (ICADEditor)sender;
            // Unsubscribed before the mode check, so it runs at most once per deferred save. A
            // change to any mode other than Doing ends the pending save without loading the route.
            ed.GlobalModeChanged -= CAD_Editor_GlobalModeChanged;
            if (ed.GlobalMode != CADGlobalMode.Doing) return;
            var r = ed.Route;
            if (r == null) return;
            App.MC.EditingImage?.Load(r);
            App.MC.EditingImage = null;
            App.MW.MainTab.Item_Remove(ed.Core);
            App.MC.CloseCAD();
        }
    }
}
