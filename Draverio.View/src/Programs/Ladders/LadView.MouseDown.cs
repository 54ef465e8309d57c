/*
 * Routes every mouse press in the program editor, for ladder, statement list and function block
 * diagram programs alike. A press first goes to whichever inline popup is open (input selector,
 * line box, value box, title box, comment box, bool button or certain spot boards): a press
 * outside it closes it, a press inside leaves it open, and either way handling stops there. With
 * no popup open, MouseStatus and the hit fields (hititem0, hitstlitem0, hitfbditem0,
 * ladscan_hittest, tablecolumn, drawinglineprepare and the table edge flags) decide what happens.
 * A press can open an editor or dialog, start line drawing, start a selection, or start a table
 * column resize; the last three set MouseStatus and MouseData and capture the mouse. These hit
 * fields are only read here, so they hold whatever the last hit test left in them. At the end the
 * control's ContextMenu is chosen from fbdargprepare, symbolprepare and the program status.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Draverio.Common;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Values;
using Draverio.View.Programs.FBDs;
using Draverio.View.Programs.Ladders.Comments;
using Draverio.View.Programs.Ladders.Inputs;
using Draverio.View.Programs.Ladders.SpotBoards;
using Draverio.View.Programs.Ladders.Values;
using Draverio.View.Programs.STLs;
using static Draverio.Common.App;

#endregion

namespace Draverio.View.Programs.Ladders
{
    /// <summary>
    ///     关于回路编辑界面的类，覆盖鼠标事件
    /// </summary>
    public partial class LadView : UserControl, ILadView
    {
        /// <summary>
        ///     鼠标按下事件
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // The base handler runs first, then IvMouseBase. Both come before any early return, so
            // they see every press, including one that only dismisses a popup.
            base.OnMouseDown(e);
            IvMouseBase(e);
            // Marks this view active before any branch can return. Even a press that only closes a
            // popup still makes this view the active item.
            LV.ActivedItem = this;
            // The popup checks run in a fixed order and each one returns. A click outside an open
            // popup closes it but does not also select or start editing what lies under the
            // pointer, so a second press is needed for that.
            if (IsSelectorOpened)
            {
                // Only a FrameworkElement source is tested. A press whose source is some other
                // kind of element, such as a text content element, leaves the popup open but still
                // returns.
                if (e.OriginalSource is FrameworkElement element)
                {
                    // FindAncestor looks for the selector among the clicked element and its
                    // ancestors. A null result is taken as a press outside the selector, and only
                    // that closes it.
                    var ui = element.FindAncestor<LadInputSelector>();
                    if (ui == null)
                    {
                        IsSelectorOpened = false;
                    }
                }

                return;
            }

            // Same rule as the selector, applied to the text line box: a press inside keeps it
            // open, a press outside closes it, and neither case goes further.
            if (IsLineOpened)
            {
                if (e.OriginalSource is FrameworkElement element)
                {
                    var ui = element.FindAncestor<LadTextLineBox>();
                    if (ui == null)
                    {
                        IsLineOpened = false;
                    }
                }

                return;
            }

            // The value box is the only popup whose outside click can do more than hide it,
            // depending on the EnterKeyEnsureInputArgument setting.
            if (IsValBoxOpened)
            {
                if (e.OriginalSource is FrameworkElement element)
                {
                    var ui = element.FindAncestor<LadTextBox>();
                    if (ui == null)
                    {
                        // With the setting off, a click away goes through ValBoxEnsure(false)
                        // instead of clearing the flag directly. With it on, the box is only
                        // closed here.
                        if (!MC.GS.EnterKeyEnsureInputArgument)
                        {
                            ValBoxEnsure(false);
                        }
                        else
                        {
                            IsValBoxOpened = false;
                        }
                    }
                }

                return;
            }

            // Title box: an outside press closes it. Its DataContext is left as the program or
            // network it was bound to when it opened.
            if (IsTitleBoxOpened)
            {
                if (e.OriginalSource is FrameworkElement element)
                {
                    var ui = element.FindAncestor<LadTitleBox>();
                    if (ui == null)
                    {
                        IsTitleBoxOpened = false;
                    }
                }

                return;
            }

            // Comment box, opened from the PrepareEditComment case further down: an outside press
            // closes it.
            if (IsCommentOpened)
            {
                if (e.OriginalSource is FrameworkElement element)
                {
                    var ui = element.FindAncestor<LadCommentTextBox>();
                    if (ui == null)
                    {
                        IsCommentOpened = false;
                    }
                }

                return;
            }

            // Bool button, opened on a monitored BOOL value: an outside press closes it.
            if (IsBoolOpened)
            {
                if (e.OriginalSource is FrameworkElement element)
                {
                    var ui = element.FindAncestor<LadBoolButton>();
                    if (ui == null)
                    {
                        IsBoolOpened = false;
                    }
                }

                return;
            }

            if (IsSpotOpened)
            {
                // The spot board blocks other handling only for these kinds. For any other kind
                // the press falls through to normal handling and the board stays open.
                // These are the kinds that close on a click, as in the grid ladder view.
                if (SpotBoardCore?.E == Enum_LadSpotBoardCore.Replace
                    || SpotBoardCore?.E == Enum_LadSpotBoardCore.AIGen
                    || SpotBoardCore?.E == Enum_LadSpotBoardCore.DlrSimple
                    || SpotBoardCore?.E == Enum_LadSpotBoardCore.DlrAdvanced
                    || SpotBoardCore?.E == Enum_LadSpotBoardCore.Interaction)
                {
                    if (e.OriginalSource is FrameworkElement element)
                    {
                        var ui = element.FindAncestor<LadSpotBoard>();
                        if (ui == null)
                        {
                            // The board's core is cleared together with the open flag, so a later
                            // open starts without the previous board kind.
                            SpotBoardCore = null;
                            IsSpotOpened = false;
                        }
                    }

                    return;
                }
            }

            // Only the Free and PrepareEditComment states react to a press here. In any other
            // state the press only reaches the context-menu choice at the end.
            switch (MouseStatus)
            {
                case Enum_LadViewMouseStatus.Free:
                    // Hit results are tried in the order ladder, statement list, function block
                    // diagram. Only the first non-null one is acted on.
                    if (e.ChangedButton == MouseButton.Left)
                    {
                        if (hititem0 != null) 
                        {
                            switch (hititem0.E)
                            {
                                case Enum_ILadScanItem.ProgramTitle:
                                case Enum_ILadScanItem.NetworkTitle:
                                {
                                    // In the ladder branch a title opens for editing only in Edit
                                    // status. The statement list and diagram branches below open
                                    // their title box in any status.
                                    if (Lad.Status == Enum_LadStatus.Edit)
                                    {
                                        if (hititem0.E == Enum_ILadScanItem.ProgramTitle)
                                        {
                                            // A program title binds the box to the whole program
                                            // and a network title binds it to that network, so one
                                            // title box serves both.
                                            UI_TitleBox.DataContext = hititem0.Lad;
                                        }

                                        if (hititem0.E == Enum_ILadScanItem.NetworkTitle)
                                        {
                                            UI_TitleBox.DataContext = hititem0.Net;
                                        }

                                        IsTitleBoxOpened = true;
                                    }
                                }
                                    break;
                                case Enum_ILadScanItem.Unit:
                                case Enum_ILadScanItem.NetOutputContent:
                                {
                                    // Editing here is allowed in Edit status, or in Monitor status
                                    // when the CanEditWhileMonitor setting is on.
                                    if (Lad.Status == Enum_LadStatus.Edit
                                        || (Lad.Status == Enum_LadStatus.Monitor && MC.GS.CanEditWhileMonitor))
                                    {
                                        // A pending line-drawing point takes priority over
                                        // double-click and selection. The press starts DrawingLine
                                        // with that point as MouseData. Focus and capture let
                                        // keyboard and later mouse events reach this view even
                                        // when the pointer leaves it.
                                        if (drawinglineprepare != null)
                                        {
                                            Focus();
                                            Keyboard.Focus(this);
                                            MouseStatus = Enum_LadViewMouseStatus.DrawingLine;
                                            MouseData = drawinglineprepare;
                                            CaptureMouse();
                                            break;
                                        }
                                        if (e.ClickCount >= 2 && hititem0.E == Enum_ILadScanItem.Unit)
                                            {
                                                // Double-click opens an editor whether or not the
                                                // hit test names a part of the unit (a hit on no part
                                                // gives no hit-test result).
                                                {
                                                    // The unit's cell is selected before any editor
                                                    // opens, so the editor and the selection refer to
                                                    // the same unit.
                                                    Lad?.Select?.Enter(hititem0.Net, hititem0.X, hititem0.Y);
                                                    // With ElderAppEditStyle on, a unit with no type, or
                                                    // whose type code is one of the two values tested,
                                                    // opens the text line box. Any other unit opens its
                                                    // value dialog in Monitor status and its unit dialog
                                                    // otherwise. With the style off, the input selector
                                                    // opens.
                                                    if (MC.GS.ElderAppEditStyle)
                                                    {
                                                        if (hititem0.Unit is not { Type: { } t }
                                                            || (int)t.E == 506
                                                            || (int)t.E == 505)
                                                        {
                                                            IsLineOpened = true;
                                                            break;
                                                        }

                                                        if (Lad.Status == Enum_LadStatus.Monitor)
                                                        {
                                                            MC.ModifyValue(hititem0.Unit);
                                                            break;
                                                        }

                                                        MC.ModifyUnit(hititem0.Unit);
                                                    }
                                                    else
                                                    {
                                                        IsSelectorOpened = true;
                                                    }

                                                    // Every double-click path ends in break, so a
                                                    // double-click on a unit never goes on to start a
                                                    // selection.
                                                    break;
                                                }
                                            }
                                    }

                                    // A single click on a monitored BOOL operand is handled here
                                    // unless both CanEditWhileMonitor and
                                    // MouseLeftEditWhileMonitor are on. Example: CanEdit on and
                                    // MouseLeft off opens the monitor edit dialog. CanEdit off
                                    // opens the bool button. Both on skip this block, and the
                                    // value box further down opens instead.
                                    if (Lad.Status == Enum_LadStatus.Monitor)
                                    {
                                        if (!MC.GS.CanEditWhileMonitor || !MC.GS.MouseLeftEditWhileMonitor)
                                        {
                                            if (hititem0.E == Enum_ILadScanItem.Unit && (ladscan_hittest?.E == Enum_LadScanHitTest.Value
                                                                                              || ladscan_hittest2?.E == Enum_LadScanHitTest.Value))
                                            {
                                                // The primary hit test is preferred and the
                                                // secondary one is the fallback, so a value found by
                                                // either counts.
                                                var val = ladscan_hittest?.Val ?? ladscan_hittest2?.Val;
                                                // A non-BOOL value does not stop here. It falls
                                                // through to the double-click and value-box checks
                                                // below.
                                                if (val is { Type.Dat.E: Enum_IValDataType.BOOL })
                                                {
                                                    if (Lad.Status == Enum_LadStatus.Monitor && MC.GS.CanEditWhileMonitor)
                                                    {
                                                        monieditselector.IsEditBoolean = true;
                                                        monieditselector.LadVal = val;
                                                        monieditselector.HitItem = hititem0;
                                                        MW.DialogEnter(monieditselector);
                                                        break;
                                                    }
                                                    Lad?.Select?.Enter(hititem0.Net, hititem0.X, hititem0.Y);
                                                    UI_BoolButton.LadVal = val;
                                                    IsBoolOpened = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }


                                    // In Monitor status, a double-click on a unit with at least
                                    // one operand opens its value dialog. With CanEditWhileMonitor
                                    // on, a double-click on a unit has already ended in the edit
                                    // block above.
                                    if (Lad.Status == Enum_LadStatus.Monitor
                                        && e.ClickCount >= 2 && hititem0.E == Enum_ILadScanItem.Unit && hititem0.Unit is { Count: > 0})
                                    {
                                        MC.ModifyValue(hititem0.Unit);
                                        break;
                                    }

                                    // A hit on the unit's extra area opens the Ex editor in any
                                    // status. It comes before the value checks, so it wins over
                                    // them.
                                    if (hititem0.E == Enum_ILadScanItem.Unit && ladscan_hittest?.E == Enum_LadScanHitTest.UnitExtra)
                                    {
                                        MC.ModifyEx(hititem0.Unit);
                                        break;
                                    }


                                    // A single click on an operand opens an editor in Edit or
                                    // Monitor status. A null value falls through to plain
                                    // selection.
                                    if (Lad.Status != Enum_LadStatus.None && hititem0.E == Enum_ILadScanItem.Unit)
                                    {
                                        if (ladscan_hittest?.E == Enum_LadScanHitTest.Value
                                            || ladscan_hittest2?.E == Enum_LadScanHitTest.Value)
                                        {
                                            var val = ladscan_hittest?.Val ?? ladscan_hittest2?.Val;
                                            if (val != null)
                                            {
                                                // While monitoring with editing allowed,
                                                // MouseLeftEditWhileMonitor picks between the inline
                                                // value box in edit mode (IsMonitor false) and the
                                                // monitor edit dialog for non-boolean editing.
                                                if (Lad.Status == Enum_LadStatus.Monitor && MC.GS.CanEditWhileMonitor)
                                                {
                                                    if (MC.GS.MouseLeftEditWhileMonitor)
                                                    {
                                                        Lad?.Select?.Enter(hititem0.Net, hititem0.X,
                                                            hititem0.Y);
                                                        UI_ValBox.IsMonitor = false;
                                                        UI_ValBox.LadVal = val;
                                                        UI_ValBox.IsInputing = false;
                                                        IsValBoxOpened = true;
                                                        break;
                                                    }

                                                    monieditselector.IsEditBoolean = false;
                                                    monieditselector.LadVal = val;
                                                    monieditselector.HitItem = hititem0;
                                                    MW.DialogEnter(monieditselector);
                                                    break;
                                                }

                                                // When MonitorUnfinishedString returns true, the
                                                // press is consumed: nothing opens and the selection
                                                // is not changed.
                                                if (MonitorUnfinishedString(val))
                                                {
                                                    break;
                                                }

                                                Lad?.Select?.Enter(hititem0.Net, hititem0.X, hititem0.Y);
                                                // Outside the monitor-edit case, the box is told
                                                // whether the program is being monitored. IsInputing
                                                // starts false on every open.
                                                UI_ValBox.IsMonitor = Lad.Status == Enum_LadStatus.Monitor;
                                                UI_ValBox.LadVal = val;
                                                UI_ValBox.IsInputing = false;
                                                IsValBoxOpened = true;
                                                break;
                                            }
                                        }
                                    }


                                    // Only exact modifier states count. No modifier starts a new
                                    // selection and Shift alone extends it. Ctrl or Ctrl+Shift
                                    // leave the selection as it is, yet the view still enters the
                                    // Selecting state below.
                                    switch (Keyboard.PrimaryDevice.Modifiers)
                                    {
                                        case ModifierKeys.None:
                                            Lad?.Select?.Enter(hititem0.Net, hititem0.X, hititem0.Y);
                                            break;
                                        case ModifierKeys.Shift:
                                            Lad?.Select?.Shift(hititem0.Net, hititem0.X, hititem0.Y);
                                            break;
                                    }

                                    // Entering Selecting with the hit item as MouseData, and
                                    // capturing the mouse, keeps the drag's starting item for the
                                    // mouse events that follow the press, even off the control.
                                    Focus();
                                    Keyboard.Focus(this);
                                    MouseStatus = Enum_LadViewMouseStatus.Selecting;
                                    MouseData = hititem0;
                                    CaptureMouse();
                                    break;
                                }
                                // A press on a network's end area selects, or with Shift extends
                                // to, the whole network instead of a single cell.
                                case Enum_ILadScanItem.NetEnd:
                                {
                                    switch (Keyboard.PrimaryDevice.Modifiers)
                                    {
                                        case ModifierKeys.None:
                                            Lad?.Select?.Enter(hititem0.Net);
                                            break;
                                        case ModifierKeys.Shift:
                                            Lad?.Select?.Shift(hititem0.Net);
                                            break;
                                    }

                                    Focus();
                                    Keyboard.Focus(this);
                                    MouseStatus = Enum_LadViewMouseStatus.Selecting;
                                    MouseData = hititem0;
                                    CaptureMouse();
                                }
                                    break;
                                case Enum_ILadScanItem.Table:
                                {
                                    // Left edge of a column resizes the column to its left, and
                                    // the first column's left edge has nothing to resize. A
                                    // negative tablecolumn means the last column. Example: with 4
                                    // columns, tablecolumn -1 resizes column 3 and tablecolumn 2
                                    // resizes column 1.
                                    if (istablehitleftside)
                                    {
                                        if (tablecolumn == 0)
                                            break;

                                        MouseStatus = Enum_LadViewMouseStatus.TableResizing;
                                        // TableResizeContext keeps the column index and the press
                                        // position, to measure the drag against.
                                        MouseData = new TableResizeContext(tablecolumn < 0
                                            ? Lad.TableColumnCount - 1
                                            : tablecolumn - 1, e.GetPosition(this));
                                        CaptureMouse();
                                    }
                                    else if (istablehitrightside)
                                    {
                                        // The right edge resizes the hit column itself, and only
                                        // when its index is within 0 to TableColumnCount - 1.
                                        if (tablecolumn < 0 || tablecolumn >= Lad.TableColumnCount)
                                            break;

                                        MouseStatus = Enum_LadViewMouseStatus.TableResizing;
                                        MouseData = new TableResizeContext(tablecolumn, e.GetPosition(this));
                                        CaptureMouse();
                                    }
                                    else
                                    {
                                        #region 标题与备注

                                        // A double-click on a table row opens the label dialog for
                                        // that row: create when the row has no Info yet, edit
                                        // otherwise. The code then still goes on to select the
                                        // cell.
                                        var netlatitem = hititem0.Net.GetTable(hititem0.Y);
                                        if (netlatitem != null && e.ClickCount >= 2)
                                        {
                                            if (netlatitem.Info == null)
                                            {
                                                MC.ShowLadNetLabelCreateDialog(netlatitem);
                                            }
                                            else
                                            {
                                                MC.ShowLadNetLabelEditDialog(netlatitem);
                                            }
                                        }

                                        #endregion

                                        // A press outside any column or row only handles the label
                                        // dialog and selects nothing.
                                        if (tablecolumn < 0 || hititem0.Y < 0)
                                            break;

                                        // Table cells are selected by TableEnter, with no Shift
                                        // extension, unlike unit cells.
                                        Lad?.Select?.TableEnter(hititem0.Net, tablecolumn, hititem0.Y);
                                        MouseStatus = Enum_LadViewMouseStatus.Selecting;
                                        MouseData = hititem0;
                                        CaptureMouse();
                                    }
                                }
                                    break;
                            }
                        }
                        else if (hitstlitem0 != null)
                        {
                            switch (hitstlitem0.E)
                            {
                                case Enum_IStlScanItem.ProgramTitle:
                                case Enum_IStlScanItem.NetworkTitle:
                                {
                                    // Statement-list titles map back to the ladder program or
                                    // ladder network they belong to, so the same title box edits
                                    // them.
                                    if (hitstlitem0.E == Enum_IStlScanItem.ProgramTitle)
                                    {
                                        UI_TitleBox.DataContext = hitstlitem0.Stl.Lad;
                                    }

                                    if (hitstlitem0.E == Enum_IStlScanItem.NetworkTitle)
                                    {
                                        UI_TitleBox.DataContext = hitstlitem0.StlNet.LadNet;
                                    }

                                    IsTitleBoxOpened = true;
                                }
                                    break;
                                case Enum_IStlScanItem.Unit:
                                case Enum_IStlScanItem.StlUeiLine:
                                {
                                    // A double-click on a statement line that is not on an operand
                                    // (VI below zero) opens the text line box in any status.
                                    if (e.ClickCount >= 2
                                        && hitstlitem0.E == Enum_IStlScanItem.Unit && hitstlitem0.VI < 0)
                                    {
                                        IsLineOpened = true;
                                        break;
                                    }

                                    // A VI at or past Unit.Count means the press is after the last
                                    // operand. In Edit status that opens the Ex editor of the
                                    // ladder unit (the statement list has no end command to leave out).
                                    if (Lad.Status == Enum_LadStatus.Edit
                                        && hitstlitem0.E == Enum_IStlScanItem.Unit && hitstlitem0.Unit != null
                                        && hitstlitem0.VI >= hitstlitem0.Unit.Count)
                                    {
                                        MC.ModifyEx(hitstlitem0.Unit.LadUnit);
                                        break;
                                    }

                                    // Operand presses read the value by its index VI in the
                                    // statement unit. Unlike the ladder branch, Monitor with
                                    // CanEditWhileMonitor goes straight to the monitor edit
                                    // dialog, with no check of MouseLeftEditWhileMonitor.
                                    if (Lad.Status != Enum_LadStatus.None
                                        && hitstlitem0.E == Enum_IStlScanItem.Unit
                                        && hitstlitem0.Unit != null && hitstlitem0.VI >= 0)
                                    {
                                        var val = hitstlitem0.Unit[hitstlitem0.VI];
                                        if (val != null)
                                        {
                                            if (Lad.Status == Enum_LadStatus.Monitor &&
                                                MC.GS.CanEditWhileMonitor)
                                            {
                                                monieditselector.IsEditBoolean = false;
                                                monieditselector.LadVal = val;
                                                monieditselector.HitItem = hitstlitem0;
                                                MW.DialogEnter(monieditselector);
                                                break;
                                            }

                                            if (MonitorUnfinishedString(val))
                                            {
                                                break;
                                            }

                                            // Selection always uses the ladder network behind the
                                            // statement network, so both views share one selection
                                            // model.
                                            Lad?.Select?.Enter(hitstlitem0.StlNet.LadNet, hitstlitem0.X, hitstlitem0.Y);

                                            UI_ValBox.IsMonitor = Lad.Status == Enum_LadStatus.Monitor;
                                            UI_ValBox.LadVal = val;
                                            UI_ValBox.IsInputing = false;
                                            IsValBoxOpened = true;
                                            break;
                                        }
                                    }

                                    switch (Keyboard.PrimaryDevice.Modifiers)
                                    {
                                        case ModifierKeys.None:
                                            Lad?.Select?.Enter(hitstlitem0.StlNet.LadNet, hitstlitem0.X, hitstlitem0.Y);
                                            break;
                                        case ModifierKeys.Shift:
                                            Lad?.Select?.Shift(hitstlitem0.StlNet.LadNet, hitstlitem0.X, hitstlitem0.Y);
                                            break;
                                    }

                                    Focus();
                                    Keyboard.Focus(this);
                                    MouseStatus = Enum_LadViewMouseStatus.Selecting;
                                    MouseData = hitstlitem0;
                                    CaptureMouse();
                                    break;
                                }
                                case Enum_IStlScanItem.Table:
                                {
                                    // Column resizing and row labels follow the same rules as the
                                    // ladder table case, through the ladder network behind the
                                    // statement network.
                                    if (istablehitleftside)
                                    {
                                        if (tablecolumn == 0)
                                            break;

                                        MouseStatus = Enum_LadViewMouseStatus.TableResizing;
                                        MouseData = new TableResizeContext(tablecolumn < 0
                                            ? Lad.TableColumnCount - 1
                                            : tablecolumn - 1, e.GetPosition(this));
                                        CaptureMouse();
                                    }
                                    else if (istablehitrightside)
                                    {
                                        if (tablecolumn < 0 || tablecolumn >= Lad.TableColumnCount)
                                            break;

                                        MouseStatus = Enum_LadViewMouseStatus.TableResizing;
                                        MouseData = new TableResizeContext(tablecolumn, e.GetPosition(this));
                                        CaptureMouse();
                                    }
                                    else
                                    {
                                        #region 标题与备注

                                        var netlatitem = hitstlitem0.StlNet.LadNet.GetTable(hitstlitem0.Y);
                                        if (netlatitem != null && e.ClickCount >= 2)
                                        {
                                            if (netlatitem.Info == null)
                                            {
                                                MC.ShowLadNetLabelCreateDialog(netlatitem);
                                            }
                                            else
                                            {
                                                MC.ShowLadNetLabelEditDialog(netlatitem);
                                            }
                                        }

                                        #endregion

                                        if (tablecolumn < 0 || hitstlitem0.Y < 0)
                                            break;

                                        Lad?.Select?.TableEnter(hitstlitem0.StlNet.LadNet, tablecolumn, hitstlitem0.Y);
                                        MouseStatus = Enum_LadViewMouseStatus.Selecting;
                                        MouseData = hitstlitem0;
                                        CaptureMouse();
                                    }
                                }
                                    break;
                            }
                        }
                        else if (hitfbditem0 != null)
                        {
                            switch (hitfbditem0.E)
                            {
                                case Enum_IFbdScanItem.ProgramTitle:
                                case Enum_IFbdScanItem.NetworkTitle:
                                {
                                    if (hitfbditem0.E == Enum_IFbdScanItem.ProgramTitle)
                                    {
                                        UI_TitleBox.DataContext = hitfbditem0.Fbd.Lad;
                                    }

                                    if (hitfbditem0.E == Enum_IFbdScanItem.NetworkTitle)
                                    {
                                        UI_TitleBox.DataContext = hitfbditem0.FbdNet.LadNet;
                                    }

                                    IsTitleBoxOpened = true;
                                }
                                    break;
                                case Enum_IFbdScanItem.VAL:
                                case Enum_IFbdScanItem.OUT:
                                {
                                    // Diagram pins follow the ladder rule for who may edit: Edit
                                    // status, or Monitor status with CanEditWhileMonitor on.
                                    if (Lad.Status == Enum_LadStatus.Edit
                                        || (Lad.Status == Enum_LadStatus.Monitor && MC.GS.CanEditWhileMonitor))
                                    {
                                        if (drawinglineprepare != null)
                                        {
                                            Focus();
                                            Keyboard.Focus(this);
                                            MouseStatus = Enum_LadViewMouseStatus.DrawingLine;
                                            MouseData = drawinglineprepare;
                                            CaptureMouse();
                                            break;
                                        }

                                        // 点2下弹出元件菜单
                                        if (e.ClickCount >= 2
                                            && hitfbditem0.E == Enum_IFbdScanItem.VAL)
                                        {
                                            // A double-click on an empty pin, or on one that
                                            // carries a route, opens the input selector. A
                                            // double-click on an unrouted value goes on to the
                                            // value handling below.
                                            if (hitfbditem0.Val == null || hitfbditem0.Val.HasRoute)
                                            {
                                                IsSelectorOpened = true;
                                                break;
                                            }
                                        }
                                    }

                                    #region 监控状态点击开关

                                    // Clicking an unrouted pin value while monitoring opens the
                                    // monitor edit dialog for boolean editing when monitor editing
                                    // is on, for any data type. Otherwise only a BOOL value opens
                                    // the bool button, and other types fall through.
                                    if (Lad.Status == Enum_LadStatus.Monitor 
                                    && hitfbditem0.E == Enum_IFbdScanItem.VAL
                                    && hitfbditem0.Val != null
                                    && hitfbditem0.Val.HasRoute == false)
                                    {
                                        var val = hitfbditem0.Val;
                                        if(Lad.Status == Enum_LadStatus.Monitor 
                                        && MC.GS.CanEditWhileMonitor)
                                        {
                                            monieditselector.IsEditBoolean = true;
                                            monieditselector.FbdVal = val;
                                            monieditselector.HitItem = hitfbditem0;
                                            MW.DialogEnter(monieditselector);
                                            break;
                                        }

                                        if(val is { Type.Dat.E: Enum_IValDataType.BOOL })
                                        {
                                            Lad?.Select?.Enter(hitfbditem0.FbdNet.LadNet, hitfbditem0.X, hitfbditem0.Y);
                                            UI_BoolButton.FbdVal = val;
                                            IsBoolOpened = true;
                                            break;
                                        }
                                    }

                                    #endregion

                                    #region FbdEx的回路块

                                    if (Lad.Status == Enum_LadStatus.Edit)
                                    {
                                        // In Edit status, a pin that belongs to a ladder Ex block
                                        // opens the Ex editor of that block's parent instead of a
                                        // value editor.
                                        if (hitfbditem0.GetLadEx() is { } ladex)
                                        {
                                            MC.ModifyEx(ladex.Parent);
                                            break;
                                        }
                                    }

                                    #endregion

                                    #region 参数块
                                    // By this point, a monitored value that is BOOL, and any
                                    // monitored value when CanEditWhileMonitor is on, has already
                                    // been handled above. What reaches the value box here is
                                    // mostly Edit status, or monitoring of non-BOOL values without
                                    // monitor editing.
                                    if (Lad.Status != Enum_LadStatus.None
                                        && hitfbditem0.E == Enum_IFbdScanItem.VAL
                                        && hitfbditem0.Val != null
                                        && hitfbditem0.Val.HasRoute == false)
                                    {
                                        var val = hitfbditem0.Val;
                                        if (Lad.Status == Enum_LadStatus.Monitor && MC.GS.CanEditWhileMonitor)
                                        {
                                            if (MC.GS.MouseLeftEditWhileMonitor)
                                            {
                                                Lad?.Select?.Enter(hitfbditem0.FbdNet.LadNet, hitfbditem0.X,
                                                    hitfbditem0.Y);
                                                UI_ValBox.IsMonitor = false;
                                                UI_ValBox.FbdVal = val;
                                                UI_ValBox.IsInputing = false;
                                                IsValBoxOpened = true;
                                                break;
                                            }

                                            monieditselector.IsEditBoolean = true;
                                            monieditselector.FbdVal = val;
                                            monieditselector.HitItem = hitfbditem0;
                                            MW.DialogEnter(monieditselector);
                                            break;
                                        }

                                        // The unfinished-string check takes the ladder value
                                        // behind the pin. The box itself gets the pin value
                                        // through FbdVal.
                                        if (MonitorUnfinishedString(val.LadVal))
                                        {
                                            break;
                                        }

                                        Lad?.Select?.Enter(hitfbditem0.FbdNet.LadNet, hitfbditem0.X, hitfbditem0.Y);
                                        UI_ValBox.IsMonitor = Lad.Status == Enum_LadStatus.Monitor;
                                        UI_ValBox.FbdVal = val;
                                        UI_ValBox.IsInputing = false;
                                        IsValBoxOpened = true;
                                        break;
                                    }
                                    #endregion
                                    // Same modifier rule as the ladder branch: no modifier starts
                                    // a selection, Shift extends it, and other combinations leave
                                    // it unchanged before Selecting begins.
                                    switch (Keyboard.PrimaryDevice.Modifiers)
                                    {
                                        case ModifierKeys.None:
                                            Lad?.Select?.Enter(hitfbditem0.FbdNet.LadNet, hitfbditem0.X, hitfbditem0.Y);
                                            break;
                                        case ModifierKeys.Shift:
                                            Lad?.Select?.Shift(hitfbditem0.FbdNet.LadNet, hitfbditem0.X, hitfbditem0.Y);
                                            break;
                                    }

                                    Focus();
                                    Keyboard.Focus(this);
                                    MouseStatus = Enum_LadViewMouseStatus.Selecting;
                                    MouseData = hitfbditem0;
                                    CaptureMouse();
                                    break;
                                }
                                case Enum_IFbdScanItem.Table:
                                {
                                    #region 表格

                                    // Table presses in the diagram view share the ladder rules for
                                    // column resizing, row label dialogs and cell selection.
                                    if (istablehitleftside)
                                    {
                                        if (tablecolumn == 0)
                                            break;

                                        MouseStatus = Enum_LadViewMouseStatus.TableResizing;
                                        MouseData = new TableResizeContext(tablecolumn < 0
                                            ? Lad.TableColumnCount - 1
                                            : tablecolumn - 1, e.GetPosition(this));
                                        CaptureMouse();
                                    }
                                    else if (istablehitrightside)
                                    {
                                        if (tablecolumn < 0 || tablecolumn >= Lad.TableColumnCount)
                                            break;

                                        MouseStatus = Enum_LadViewMouseStatus.TableResizing;
                                        MouseData = new TableResizeContext(tablecolumn, e.GetPosition(this));
                                        CaptureMouse();
                                    }
                                    else
                                    {
                                        #region 标题与备注

                                        var netlatitem = hitfbditem0.FbdNet.LadNet.GetTable(hitfbditem0.Y);
                                        if (netlatitem != null && e.ClickCount >= 2)
                                        {
                                            if (netlatitem.Info == null)
                                            {
                                                MC.ShowLadNetLabelCreateDialog(netlatitem);
                                            }
                                            else
                                            {
                                                MC.ShowLadNetLabelEditDialog(netlatitem);
                                            }
                                        }

                                        #endregion

                                        if (tablecolumn < 0 || hitfbditem0.Y < 0)
                                            break;

                                        Lad?.Select?.TableEnter(hitfbditem0.FbdNet.LadNet, tablecolumn, hitfbditem0.Y);
                                        MouseStatus = Enum_LadViewMouseStatus.Selecting;
                                        MouseData = hitfbditem0;
                                        CaptureMouse();
                                    }

                                    #endregion
                                }
                                    break;
                            }
                        }
                    }
                    else if (e.ChangedButton == MouseButton.Right)
                    {
                        // Cleared on every right press in Free status, so a symbol from an earlier
                        // press cannot choose the argument menu. It is set again only when the
                        // press lands on an operand value. A right press changes neither the
                        // selection nor MouseStatus.
                        symbolprepare = null;
                        if (hititem0 != null)
                        {
                            if (hititem0.E == Enum_ILadScanItem.Unit)
                            {
                                if (Lad.Status != Enum_LadStatus.None
                                    && hititem0.E == Enum_ILadScanItem.Unit)
                                {
                                    if (ladscan_hittest?.E == Enum_LadScanHitTest.Value
                                        || ladscan_hittest2?.E == Enum_LadScanHitTest.Value)
                                    {
                                        // The same primary-then-secondary hit-test order as a left
                                        // click decides which value the menu will act on.
                                        var val = ladscan_hittest?.Val ?? ladscan_hittest2?.Val;
                                        symbolprepare = val;
                                    }
                                }
                            }
                        }
                        else if (hitstlitem0 != null)
                        {
                            if (hitstlitem0.E == Enum_IStlScanItem.Unit && hitstlitem0.E == Enum_IStlScanItem.Unit && hitstlitem0.Unit != null && hitstlitem0.VI >= 0)
                            {
                                // The operand is read by its index VI, which has to be zero or
                                // more.
                                var val = hitstlitem0.Unit[hitstlitem0.VI];
                                symbolprepare = val;
                            }
                        }
                        else if (hitfbditem0 != null)
                        {
                            if (hitfbditem0.E == Enum_IFbdScanItem.VAL)
                            {
                                if (hitfbditem0.E == Enum_IFbdScanItem.VAL && hitfbditem0.Val != null
                                    && !hitfbditem0.Val.HasRoute)
                                {
                                    var val = hitfbditem0.Val;
                                    // The menu works on the ladder value behind the pin. A routed
                                    // pin or an empty pin leaves symbolprepare null.
                                    symbolprepare = val?.LadVal;
                                }
                            }
                        }
                    }

                    break;
                // A left press while a comment is armed opens the comment box bound to the
                // comment's value and returns the view to Free. If the hit has no value, the state
                // stays PrepareEditComment. A right press does nothing in this state.
                case Enum_LadViewMouseStatus.PrepareEditComment:
                    if (e.ChangedButton == MouseButton.Left)
                    {
                        if (MouseData is LadCommentHit ladcommentdata)
                        {
                            var val = ladcommentdata.Val;
                            var con = val?.Parent;
                            if (val != null)
                            {
                                MouseStatus = Enum_LadViewMouseStatus.Free;
                                // MouseData is switched back to the current ladder hit item at the
                                // same time as MouseStatus returns to Free.
                                MouseData = hititem0;
                                UI_Comment.DataContext = val;
                                IsCommentOpened = true;
                            }
                        }

                        if (MouseData is StlCommentHit stlcommentdata)
                        {
                            var val = stlcommentdata.Val;
                            var con = val?.Parent;
                            if (val != null)
                            {
                                MouseStatus = Enum_LadViewMouseStatus.Free;
                                MouseData = hititem0;
                                UI_Comment.DataContext = val;
                                IsCommentOpened = true;
                            }
                        }

                        if (MouseData is FbdCommentHit fbdcommentdata)
                        {
                            var val = fbdcommentdata.Val;
                            var con = val?.Parent;
                            if (val != null)
                            {
                                MouseStatus = Enum_LadViewMouseStatus.Free;
                                MouseData = hititem0;
                                UI_Comment.DataContext = val;
                                IsCommentOpened = true;
                            }
                        }
                    }

                    break;
            }

            // Copied on every press that gets this far, whatever the button, so the menu choice
            // always sees the current line-drawing hit.
            fbdargprepare = drawinglineprepare;
            // Menus are chosen by priority: the diagram argument menu, then the symbol menu for a
            // value, then the monitor menu, then the edit menu. Example: a right click on a value
            // in Monitor status sets symbolprepare, so the symbol menu wins over the monitor menu.
            if (Lad?.ProgType == Enum_ProgramType.FBD && fbdargprepare != null)
            {
                ContextMenu = fbdargmenu;
                return;
            }

            // Left presses and non-Free states do not reset symbolprepare, so after those it keeps
            // the value from the last right press.
            if (symbolprepare != null)
            {
                ContextMenu = argtextmenu;
                return;
            }

            if (Lad?.Status == Enum_LadStatus.Monitor)
            {
                ContextMenu = monitormenu;
                return;
            }

            // Presses that returned early from a popup check never reach here, so the control
            // keeps the menu chosen by an earlier press.
            ContextMenu = editmenu;
        }
    }
}
