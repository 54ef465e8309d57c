/*
 * Maps UI commands to the CAD editor. CanExecute decides whether a command is available from the
 * state of the active editor item, and Execute carries the command out. System commands go to
 * Common.App.MC, while edit and route commands are handed to the active item's StartEditing.
 * SaveCAD takes one of three paths: finishing an image's route, writing into a LadEx, or saving an
 * ordinary file. The image path may have to wait for the editor's GlobalModeChanged event, and
 * then CAD_Editor_GlobalModeChanged finishes the save.
 */
namespace Draverio.View.CAD
{

    using System;
    using System.Windows;

    using Common;
    using Common.UI;
    using Common.CAD;
    using Common.CAD.Routes;
    using Common.Programs.PlsBlocks;
    using Common.Programs.Ladders;

    public class CADCommander : IMCommander
    {
        
        public bool CanExecute(IMCommand cmd) {
            // A null command makes the switch value null, which lands in default and returns
            // false.
            switch (cmd?.E) {

                #region System

                // File-level commands are available whether or not an editor is open.
                case Enum_MUICommand.ResetCAD:
                case Enum_MUICommand.NewCAD:
                case Enum_MUICommand.OpenCAD:
                case Enum_MUICommand.SaveCAD:
                case Enum_MUICommand.SaveCADAs:
                case Enum_MUICommand.CloseCAD:
                    return true;

                    #endregion

                #region Edit

                case Enum_MUICommand.Undo:
                case Enum_MUICommand.Redo:
                case Enum_MUICommand.Cut:
                case Enum_MUICommand.Copy:
                case Enum_MUICommand.Paste:
                case Enum_MUICommand.Remove:
                case Enum_MUICommand.SelectAll:

                case Enum_MUICommand.CreateLine:
                case Enum_MUICommand.CreateArc:
                case Enum_MUICommand.CreateCircle:
                case Enum_MUICommand.CreateSquare:
                case Enum_MUICommand.CreateText:
                case Enum_MUICommand.CreateRouter:

                case Enum_MUICommand.AppendLine:
                case Enum_MUICommand.AppendArc:
                case Enum_MUICommand.AppendRound:

                case Enum_MUICommand.LineToArc:
                case Enum_MUICommand.ArcToLine:

                case Enum_MUICommand.Plus:
                case Enum_MUICommand.Multiply:
                case Enum_MUICommand.Divide:
                case Enum_MUICommand.Intersect:

                case Enum_MUICommand.FillColor:

                case Enum_MUICommand.EditLayerManager:
                    // Editing, creating and layer commands need an active item with a loaded core.
                    return Common.App.CADEditor?.ActivedItem?.Core != null;

                // RouteStart is never reported as executable here. Execute does not consult
                // CanExecute, though, so SaveCAD can still run it directly.
                case Enum_MUICommand.RouteStart:
                    return false;

                case Enum_MUICommand.RouteToolStart:
                case Enum_MUICommand.RouteToolSelecting:
                case Enum_MUICommand.RouteEnd:
                    // The second operand repeats the chain without null checks. It is only reached
                    // when the first operand found a route, because && short-circuits.
                    return Common.App.CADEditor?.ActivedItem?.Route != null
                        && Common.App.CADEditor.ActivedItem.IsRouteMode;

                case Enum_MUICommand.RouteBack:
                case Enum_MUICommand.RouteNext:
                    return Common.App.CADEditor?.ActivedItem?.Route != null
                        && Common.App.CADEditor.ActivedItem.IsRouteSelectingMode;

                case Enum_MUICommand.RouteResetStart:
                case Enum_MUICommand.RouteReset:
                    // `?? false` turns a missing editor, item or route into false instead of null.
                    return (Common.App.CADEditor?.ActivedItem?.Route?.Completed ?? false)
                        && Common.App.CADEditor.ActivedItem.IsRouteModeCompleted;

                case Enum_MUICommand.RouteHandleStart:
                case Enum_MUICommand.RouteHandleCompleted:
                case Enum_MUICommand.RouteHandleEnd:
                    return Common.App.CADEditor?.ActivedItem?.Route != null
                        && Common.App.CADEditor.ActivedItem.IsRouteHandleMode;

                case Enum_MUICommand.Route2GCode:
                case Enum_MUICommand.Route2Csv:
                case Enum_MUICommand.Route2SSD:
                    // Exports need the same state as a reset: a completed route and completed
                    // route mode.
                    return (Common.App.CADEditor?.ActivedItem?.Route?.Completed ?? false)
                        && Common.App.CADEditor.ActivedItem.IsRouteModeCompleted;

                #endregion

                case Enum_MUICommand.ReverseMode:
                    return Common.App.CADEditor?.ActivedItem?.Core != null;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Execute does no availability check of its own. The edit and route cases dereference
        /// ActivedItem directly, so they expect CanExecute to have returned true first.
        /// </summary>
        public void Execute(IMCommand cmd) {
            switch (cmd?.E) {

                #region System

                case Enum_MUICommand.NewCAD:
                    // The new document is created inside CloseCAD's continuation, so closing
                    // always comes first.
                    Common.App.MC.CloseCAD(() =>
                    {
                        Common.App.MC.CreateCAD();
                    });
                    break;

                case Enum_MUICommand.OpenCAD:
                    Common.App.MC.CloseCAD(() =>
                    {
                        bool ok = false;
                        // When the dialog is cancelled, ok is false and no file is opened after
                        // the close.
                        String fn = Common.App.MC.ShowOpenCADDialog(out ok);
                        if (!ok) { return; }
                        Common.App.MC.OpenCAD(fn);
                    });

                    break;

                case Enum_MUICommand.SaveCAD: {
                        #region Image or LadEx

                        // Image path: route mode is forced on, any running global mode is ended,
                        // and then the route is loaded into the image before the CAD is closed.
                        if(Common.App.MC.EditingImage != null) {
                            ICADEditor e = Common.App.CADEditor?.ActivedItem;
                            if(e == null) { break; }
                            if(!e.IsRouteMode) {
                                // These nested Execute calls run the same forwarding to
                                // StartEditing as the toolbar commands.
                                this.Execute(Common.App.MC.GetCommand(Enum_MUICommand.RouteStart));
                            }
                            if(e.GlobalMode != Common.CAD.CADGlobalMode.None) {
                                this.Execute(Common.App.MC.GetCommand(Enum_MUICommand.RouteEnd));
                            }
                            // While the user is still choosing the start point by hand, the save
                            // cannot finish now. It is deferred to the GlobalModeChanged handler,
                            // which repeats the remaining steps.
                            if(e.IsHandSelectingStartPoint()) {
                                e.GlobalModeChanged += CAD_Editor_GlobalModeChanged;
                                break;
                            }
                            ICADRoute r = e.Route;
                            if(r ==null) { break; }
                            // The modified flag is cleared before the CAD is closed, so it is no
                            // longer marked as having unsaved changes.
                            e.Core.IsModified = false;
                            Common.App.MC.EditingImage.Load(r);
                            // Clearing EditingImage makes the next SaveCAD take the LadEx or file
                            // path instead.
                            Common.App.MC.EditingImage = null;
                            Common.App.MW.MainTab.Item_Remove(e.Core);
                            Common.App.MC.CloseCAD();
                            break;
                                            
                        }
                        // LadEx path: the CAD is written into the LadEx through SaveCADAs(cad, l).
                        // If that returns false, the break leaves the editor, tab and LadEx link
                        // as they were.
                        if(Common.App.MC.EditingLadExAsCAD!=null) {
                            ILadEx l = Common.App.MC.EditingLadExAsCAD;
                            ICADEditor e = Common.App.CADEditor?.ActivedItem;
                            if(e == null) { break; }
                            ICAD cad = e.Core;
                            if(cad == null || !Common.App.MC.SaveCADAs(cad, l)) { break; }
                            cad.IsModified = false;
                            Common.App.MC.EditingLadExAsCAD = null;
                            Common.App.MW.MainTab.Item_Remove(cad);
                            Common.App.MC.CloseCAD();
                            break;
                        }

                        #endregion

                        // A document without a filename goes through Save As, which asks for a
                        // name.
                        if (String.IsNullOrEmpty(Common.App.MC.CAD.Filename)) {
                            this.Execute(Common.App.MC.GetCommand(Enum_MUICommand.SaveCADAs));
                        } else {
                            Common.App.MC.SaveCAD(Common.App.MC.CAD.Filename);
                        }
                    }
                    break;
                // A cancelled dialog skips the save entirely.
                case Enum_MUICommand.SaveCADAs: {
                        bool ok = false;
                        String fn = Common.App.MC.ShowSaveCADDialog(out ok);
                        if (!ok) { break; }
                        Common.App.MC.SaveCAD(fn);
                    }
                    break;
                case Enum_MUICommand.CloseCAD:
                    Common.App.MC.CloseCAD();
                    break;

                #endregion

                #region Edit

                case Enum_MUICommand.Undo:
                case Enum_MUICommand.Redo:
                case Enum_MUICommand.Cut:
                case Enum_MUICommand.Copy:
                case Enum_MUICommand.Paste:
                case Enum_MUICommand.Remove:
                case Enum_MUICommand.SelectAll:
                case Enum_MUICommand.CreateLine:
                case Enum_MUICommand.CreateArc:
                case Enum_MUICommand.CreateCircle:
                case Enum_MUICommand.CreateSquare:
                case Enum_MUICommand.CreateText:
                case Enum_MUICommand.CreateRouter:

                case Enum_MUICommand.AppendLine:
                case Enum_MUICommand.AppendArc:
                case Enum_MUICommand.AppendRound:

                case Enum_MUICommand.LineToArc:
                case Enum_MUICommand.ArcToLine:

                case Enum_MUICommand.Plus:
                case Enum_MUICommand.Multiply:
                case Enum_MUICommand.Divide:
                case Enum_MUICommand.Intersect:

                case Enum_MUICommand.FillColor:

                case Enum_MUICommand.RouteStart:
                case Enum_MUICommand.RouteToolStart:
                case Enum_MUICommand.RouteToolSelecting:
                case Enum_MUICommand.RouteBack:
                case Enum_MUICommand.RouteNext:
                case Enum_MUICommand.RouteEnd:
                case Enum_MUICommand.RouteResetStart:
                case Enum_MUICommand.RouteReset:
                case Enum_MUICommand.RouteHandleStart:
                case Enum_MUICommand.RouteHandleCompleted:
                case Enum_MUICommand.RouteHandleEnd:

                case Enum_MUICommand.ReverseMode:
                    // The command itself is passed on, and the editor decides what each of these
                    // edit and route commands does.
                    Common.App.CADEditor.ActivedItem.StartEditing(cmd);
                    break;

                case Enum_MUICommand.Route2GCode:
                    Common.App.CADEditor.ActivedItem.Route2GCode();
                    break;
                case Enum_MUICommand.Route2Csv:
                    Common.App.CADEditor.ActivedItem.Route2Csv();
                    break;
                case Enum_MUICommand.Route2SSD:
                    Common.App.CADEditor.ActivedItem.Route2SSD();
                    break;

                case Enum_MUICommand.EditLayerManager:
                    Common.App.CADEditor.ActivedItem.OpenLayerManager();
                    break;

                    #endregion
            }
        }

        #region Subroutine

        /// <summary>
        /// Finishes a save that was deferred on the image path. The handler unsubscribes before it
        /// checks the mode, so it runs once per subscription. If the mode is not yet None at that
        /// moment, the handler returns without loading the route.
        /// </summary>
        private void CAD_Editor_GlobalModeChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if (!(sender is ICADEditor)) { return; }

            ICADEditor edit = (ICADEditor)sender;
            edit.GlobalModeChanged -= CAD_Editor_GlobalModeChanged;
            if (edit.GlobalMode != Common.CAD.CADGlobalMode.None) { return; }
            ICADRoute r = edit.Route;
            if (r == null) { return; }
            edit.Core.IsModified = false;
            // The null-conditional means the route is simply not loaded if EditingImage has
            // already been cleared.
            Common.App.MC.EditingImage?.Load(r);
            Common.App.MC.EditingImage = null;
            Common.App.MW.MainTab.Item_Remove(edit.Core);
            Common.App.MC.CloseCAD();
        }

        #endregion

    }
}
