/*
 * Handles drag and drop onto the ladder view, closes its pop-up editors when keyboard focus leaves
 * them, follows changes to the ladder's SFC and program type, and reacts to clicks on the rulers.
 * A drag starts in OnDragEnter, which turns the dragged data into a dragging object, stores it in
 * MouseData and sets MouseStatus to Dragging. OnDragEnter and OnDragOver then call IvDrag, which
 * hit-tests the UI_In and UI_Out surfaces, keeps the results in the hit0/hit1 fields and writes
 * the target net and grid position into that object. OnDrop reads the object back and commits it
 * through Lad.CmdAddU or CmdArg. OnDrop and OnDragLeave both end by setting MouseStatus to Free
 * and MouseData to hit0. Ruler clicks change Lad.Select, focus the view and capture the mouse with
 * MouseStatus NormalRuler.
 */
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.UI.VirStacks;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Values;
using Draverio.Extensions.Interfaces;
using Draverio.View.Programs.FBDs;
using Draverio.View.Programs.Ladders.Draggings;
using Draverio.View.Programs.Ladders.Rulers;
using Draverio.View.Programs.STLs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shell;
using Microsoft.Win32;
using System.IO;

namespace Draverio.View.Programs.Ladders
{
    /// <summary>
    /// LadView.xaml の相互作用ロジック
    /// </summary>
    public partial class LadView : UserControl, ILadView
    {
        #region 関数
        /// <summary>
        /// D&D
        /// </summary>
        /// <param name="e"></param>
        protected void IvDrag(DragEventArgs e)
        {
            // Hit-tests both surfaces at the drag position. The results are kept in fields because
            // OnDragLeave and OnDrop later put hit0 back into MouseData.
            hit0 = UI_In.HitTest(e);
            hit1 = UI_Out.HitTest(e);
            // Each hit's Data is sorted into a ladder, STL or FBD scan item field. A null hit, or
            // Data of another type, leaves that field null.
            hititem0 = (hit0 != null && hit0.Data is LadScanItem ? (LadScanItem)hit0.Data : null);
            hititem1 = (hit1 != null && hit1.Data is LadScanItem ? (LadScanItem)hit1.Data : null);
            hitstlitem0 = (hit0 != null && hit0.Data is StlScanItem ? (StlScanItem)hit0.Data : null);
            hitstlitem1 = (hit1 != null && hit1.Data is StlScanItem ? (StlScanItem)hit1.Data : null);
            hitfbditem0 = (hit0 != null && hit0.Data is FbdScanItem ? (FbdScanItem)hit0.Data : null);
            hitfbditem1 = (hit1 != null && hit1.Data is FbdScanItem ? (FbdScanItem)hit1.Data : null);

            // These type checks are separate ifs, not an else-if chain, so an object that
            // implements more than one dragging interface has every matching section applied.
            if (MouseData is ILadDraggingObject)
            {
                ILadDraggingObject d = (ILadDraggingObject)MouseData;
                // Only a hit of kind Unit is a valid place for a new ladder unit. Any other
                // position clears Net and zeroes X/Y, and OnDrop then adds nothing because it
                // requires a non-null Net.
                if (hititem0 != null && hititem0.E == Enum_ILadScanItem.Unit)
                {
                    d.Net = hititem0.Net;
                    d.X = hititem0.X;
                    d.Y = hititem0.Y;
                }
                else
                {
                    d.Net = null;
                    d.X = d.Y = 0;
                }
            }
            // The STL case follows the same rule, but OnDrop uses only the Y copied here, as the
            // new unit's ID.
            if (MouseData is IStlDraggingObject)
            {
                IStlDraggingObject d = (IStlDraggingObject)MouseData;
                if (hitstlitem0 != null && hitstlitem0.E == Enum_IStlScanItem.Unit)
                {
                    d.Net = hitstlitem0.StlNet;
                    d.X = hitstlitem0.X;
                    d.Y = hitstlitem0.Y;
                }
                else
                {
                    d.Net = null;
                    d.X = d.Y = 0;
                }
            }
            // The FBD case copies the hit cell. OnDrop later shifts Y by the unit's first element
            // before adding it.
            if (MouseData is IFbdDraggingObject)
            {
                IFbdDraggingObject d = (IFbdDraggingObject)MouseData;
                if (hitfbditem0 != null && hitfbditem0.E == Enum_IFbdScanItem.Unit)
                {
                    d.Net = hitfbditem0.FbdNet;
                    d.X = hitfbditem0.X;
                    d.Y = hitfbditem0.Y;
                }
                else
                {
                    d.Net = null;
                    d.X = d.Y = 0;
                }
            }
            // A value drag, which drops an address onto an argument, takes its target from the
            // first surface item it finds, checking ladder, then STL, then FBD.
            if (MouseData is IValDraggingObject)
            {
                IValDraggingObject d = (IValDraggingObject)MouseData;
                if (hititem0 != null)
                {
                    // On a ladder, a target value is used only when the ladder is Editable and the
                    // hit is a Unit cell. It is read from ladscan_hittest and falls back to
                    // ladscan_hittest2 when the first is null or has no Val.
                    ILadVal lastval = (Lad.Status == Enum_LadStatus.Editable && hititem0.E == Enum_ILadScanItem.Unit ? ladscan_hittest?.Val ?? ladscan_hittest2?.Val : null);
                    // A value with no Parent is refused. DropTarget is cleared but DropNet is
                    // kept, and X/Y/XI/YI keep whatever the previous call left in them.
                    if (lastval?.Parent != null)
                    {
                        d.DropTarget = lastval;
                        d.DropNet = hititem0.Net;
                        d.X = hititem0.X;
                        d.Y = hititem0.Y;
                        d.XI = hititem0.XI;
                        d.YI = hititem0.YI;
                    }
                    else
                    {
                        d.DropTarget = null;
                        d.DropNet = hititem0.Net;
                    }
                }
                else
                if (hitstlitem0 != null)
                {
                    // On STL, the target is the hit unit's element at index VI, and only in
                    // Editable status on a Unit item that has a unit.
                    ILadVal lastval = (Lad.Status == Enum_LadStatus.Editable && hitstlitem0.E == Enum_IStlScanItem.Unit && hitstlitem0.Unit != null ? hitstlitem0.Unit[hitstlitem0.VI] : null);
                    d.DropTarget = lastval;
                    // DropNet is the ladder net behind the STL net. XI and YI are zeroed because
                    // STL hits give no sub-cell index here.
                    d.DropNet = hitstlitem0.StlNet.LadNet;
                    d.X = hitstlitem0.X;
                    d.Y = hitstlitem0.Y;
                    d.XI = 0;
                    d.YI = 0;
                }
                else
                if (hitfbditem0 != null)
                {
                    // The FBD case has no Editable check. The target is whatever LadVal the hit
                    // value wraps, and a null value makes OnDrop skip the drop.
                    ILadVal lastval = hitfbditem0.Val?.LadVal;
                    d.DropTarget = lastval;
                    d.DropNet = hitfbditem0.FbdNet.LadNet;
                    d.X = hitfbditem0.X;
                    d.Y = hitfbditem0.Y;
                    d.XI = 0;
                    d.YI = 0;
                }
                else
                {
                    // When no surface item is under the cursor, every field is reset so that a
                    // drop does nothing.
                    d.DropTarget = null;
                    d.DropNet = null;
                    d.X = 0;
                    d.Y = 0;
                    d.XI = 0;
                    d.YI = 0;
                }
            }
        }

        /// <summary>
        /// ドラッグの位置の取得
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);

            // A ValElemItem in the drag data takes priority over project tree data. If it has no
            // Info, the method returns before IvDrag, and MouseStatus and MouseData stay as they
            // were.
            if (e.Data.GetDataPresent(typeof(ValElemItem)))
            {
                ValElemItem v = e.Data.GetData(typeof(ValElemItem)) as ValElemItem;
                if (v.Info == null) return;

                MouseStatus = Enum_LadViewMouseStatus.Dragging;
                // The value info is wrapped by MakeDragObject into the object that IvDrag and
                // OnDrop inspect.
                MouseData = MakeDragObject(v.Info);
            }
            else
            {
                // For any other drag, the data comes from MW.GetProjTreeData. The checks below are
                // independent ifs, so if the data matches several types, the last assignment to
                // MouseData wins.
                object data = MW.GetProjTreeData(e);
                Log.WriteLine("DragEnter Data={0}", data);

                // A ladder unit type creates a new, parentless unit; its X/Y are filled in from
                // the drop position in OnDrop.
                if (data is ILadUnitType)
                {
                    ILadUnitType c = (ILadUnitType)data;
                    // The cast assumes the unit type instance is the concrete LadUnitType class.
                    ILadUnit unit = LadUnit.Create(null, (LadUnitType)c);
                    ILadDraggingObject o = new LadDraggingObject() { Unit = unit };

                    MouseStatus = Enum_LadViewMouseStatus.Dragging;
                    MouseData = o;
                }
                // STL unit types follow the same pattern. They produce an StlDraggingObject, which
                // IvDrag and OnDrop handle through IStlDraggingObject.
                if (data is IStlUnitType)
                {
                    IStlUnitType c = (IStlUnitType)data;
                    IStlUnit unit = StlUnit.Create(null, (StlUnitType)c);
                    IStlDraggingObject o = new StlDraggingObject() { Unit = unit };

                    MouseStatus = Enum_LadViewMouseStatus.Dragging;
                    MouseData = o;
                }
                // FBD unit types likewise produce an FbdDraggingObject that is positioned by FBD
                // hits.
                if (data is IFbdUnitType)
                {
                    IFbdUnitType c = (IFbdUnitType)data;
                    IFbdUnit unit = FbdUnit.Create(null, (FbdUnitType)c);
                    IFbdDraggingObject o = new FbdDraggingObject() { Unit = unit };

                    MouseStatus = Enum_LadViewMouseStatus.Dragging;
                    MouseData = o;
                }
                // Dropping a whole ladder program creates a RawText-type unit whose first element
                // text is the program's ToString, then wraps it with MakeDragObject.
                if (data is ILad)
                {
                    ILadUnitType c = ((ILad)data).GetLadType(LadUnitType.Get(Enum_ILadUnitType.RawText));
                    ILadUnit unit = LadUnit.Create(null, (LadUnitType)c);
                    unit[0].Text = data.ToString();

                    MouseStatus = Enum_LadViewMouseStatus.Dragging;
                    MouseData = MakeDragObject(unit);
                }
                // An ST program does the same with a CommandText unit type, which is obtained from
                // the program's own GetLadType.
                if (data is ISt)
                {
                    ILadUnitType c = ((ISt)data).GetLadType(LadUnitType.Get(Enum_ILadUnitType.CommandText));
                    ILadUnit unit = LadUnit.Create(null, (LadUnitType)c);
                    unit[0].Text = data.ToString();

                    MouseStatus = Enum_LadViewMouseStatus.Dragging;
                    MouseData = MakeDragObject(unit);
                }
                // A function takes its unit type from the function itself and puts the function
                // name into the first element.
                if (data is IFunc)
                {
                    IFunc u = (IFunc)data;
                    ILadUnitType c = u.GetLadType();
                    ILadUnit unit = LadUnit.Create(null, (LadUnitType)c);
                    unit[0].Text = u.Name;

                    MouseStatus = Enum_LadViewMouseStatus.Dragging;
                    MouseData = MakeDragObject(unit);
                }
            }

            // The target is computed at once, so a drop that arrives before any DragOver still has
            // a net and position.
            IvDrag(e);
        }
        /// <summary>
        /// ドラッグの脱出
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDragLeave(DragEventArgs e)
        {
            base.OnDragLeave(e);

            // Leaving the view discards the dragging object by replacing MouseData with the last
            // hit, so a later OnDrop matches none of the dragging interfaces.
            MouseStatus = Enum_LadViewMouseStatus.Free;
            MouseData = hit0;
        }
        /// <summary>
        /// ドラッグの位置の更新
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            
            // Every DragOver recomputes the target from the current cursor position.
            IvDrag(e);
        }
        /// <summary>
        /// ドロップ
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);

            // Unlike IvDrag, this is an else-if chain, so only the first matching kind of dragging
            // object is committed.
            if (MouseData is ILadDraggingObject)
            {
                ILadDraggingObject d = (ILadDraggingObject)MouseData;
                // Net is non-null only when IvDrag found a Unit cell for this kind of object.
                if (d.Unit != null && d.Net != null)
                {
                    // The hit cell becomes the unit's grid position before the add command is
                    // issued.
                    d.Unit.X = d.X;
                    d.Unit.Y = d.Y;
                    Lad.CmdAddU(d.Unit, d.Net);
                }
            }
            else
            if (MouseData is IStlDraggingObject)
            {
                IStlDraggingObject d = (IStlDraggingObject)MouseData;
                if (d.Unit != null && d.Net != null)
                {
                    // STL units are placed by row only: the hit row Y becomes the unit ID.
                    d.Unit.ID = d.Y;
                    Lad.CmdAddU(d.Unit, d.Net);
                }
            }
            else
            if (MouseData is IFbdDraggingObject)
            {
                IFbdDraggingObject d = (IFbdDraggingObject)MouseData;
                if (d.Unit != null && d.Net != null)
                {
                    d.Unit.X = d.X;
                    // Subtracting the first element's Y places element 0 on the hovered row. For
                    // example, with a hit at Y=10 and element 0 at Y=2, the unit gets Y=8.
                    d.Unit.Y = d.Y - d.Unit[0].Y;
                    Lad.CmdAddU(d.Unit, d.Net);
                }
            }
            else
            if (MouseData is IValDraggingObject)
            {
                IValDraggingObject d = (IValDraggingObject)MouseData;
                // Both a target value and a net are required. S7Lad is used when present;
                // otherwise Lad sets the argument to the dragged info's address.
                if (d.DropTarget != null && d.DropNet != null)
                {
                    if (S7Lad != null)
                    {
                        S7Lad.CmdArg(d.DropTarget, d.Info.Address);
                    }
                    else
                    {
                        Lad?.CmdArg(d.DropTarget, d.Info.Address);
                    }
                }
            }

            // The state is reset whether or not anything was added.
            MouseStatus = Enum_LadViewMouseStatus.Free;
            MouseData = hit0;
        }

        /// <summary>
        /// 表がフォーカスを失った
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UI_TableBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The table box closes when focus goes to something that is not a DependencyObject,
            // including null, or to an element outside it. Moving focus between its own children
            // keeps it open.
            if (!(e.NewFocus is DependencyObject) || !UI_TableBox.IsAncestorOf((DependencyObject)e.NewFocus))
            {
                IsTableBoxOpened = false;
            }
        }

        /// <summary>
        /// 引数がフォーカスを失った
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UI_ValBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!(e.NewFocus is DependencyObject) || !UI_ValBox.IsAncestorOf((DependencyObject)e.NewFocus))
            {
                // When the argument box is open and the EnterKeyEnsureInputArgument setting is
                // off, losing focus calls ValBoxEnsure(false) instead of only closing the box.
                if (IsValBoxOpened && !MC.GS.EnterKeyEnsureInputArgument) ValBoxEnsure(false);
                else IsValBoxOpened = false;
            }
        }

        /// <summary>
        /// 命令がフォーカスを失った
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UI_Line_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus is DependencyObject)
            {
                // The instruction line stays open while focus moves into UI_Line or into
                // instselmenu. Focus anywhere else closes it.
                if (!UI_Line.IsAncestorOf((DependencyObject)e.NewFocus) && !instselmenu.IsAncestorOf((DependencyObject)e.NewFocus))
                {
                    IsLineOpened = false;
                }
            }
            else
            {
                // A non-DependencyObject focus target, such as null, always closes the line.
                IsLineOpened = false;
            }
        }

        /// <summary>
        /// タイトルがフォーカスを失った
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UI_TitleBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // A context menu that takes focus closes the title box unless the menu belongs to a
            // TextBox. Focus moving to a ComboBoxItem leaves the box open, and any other focus
            // follows the usual outside-the-box rule.
            if (e.NewFocus is ContextMenu)
            {
                ContextMenu c = (ContextMenu)e.NewFocus;
                if ((!(e.NewFocus is DependencyObject) ||
                    !UI_TitleBox.IsAncestorOf((DependencyObject)e.NewFocus)) &&
                    !(c.PlacementTarget is TextBox))
                {
                    IsTitleBoxOpened = false;
                }
            }
            else
            if (e.NewFocus is ComboBoxItem) ;
            else
            if (!(e.NewFocus is DependencyObject) ||
                !UI_TitleBox.IsAncestorOf((DependencyObject)e.NewFocus))
            {
                IsTitleBoxOpened = false;
            }
        }

        /// <summary>
        /// 注釈がフォーカスを失った
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UI_Comment_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The comment box uses the same rule: it stays open only while focus is inside
            // UI_Comment.
            if (!(e.NewFocus is DependencyObject) || !UI_Comment.IsAncestorOf((DependencyObject)e.NewFocus))
            {
                IsCommentOpened = false;
            }
        }

        /// <summary>
        /// 注釈がコミットされた
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UI_Comment_Commit(object sender, RoutedEventArgs e)
        {
            // Committing the comment closes the editor immediately, without waiting for focus to
            // move.
            IsCommentOpened = false;
        }

        /// <summary>
        /// ラダーロジックの更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLadPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            // Before Sfc is replaced, the handler is detached from the old Sfc's selection so that
            // it stops updating this view. Dispatcher.Invoke runs this synchronously on the UI
            // thread, so the detach finishes before the property changes.
            if(e.PropertyName==nameof(Lad.Sfc))
            {
                this.Dispatcher.Invoke(() =>
                {
                    if (Lad?.Sfc?.Select != null) Lad.Sfc.Select.SelectChanged -= OnSfcSelectedChanged;
                    SfcUnit = Lad?.Sfc?.Select?.Selected;
                    UpdateSfcCover();
                });
            }
        }

        /// <summary>
        /// ラダーロジックの更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLadPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // This pairs with OnLadPropertyChanging: after Sfc changes, the handler is attached to
            // the new selection and SfcUnit and the SFC cover are refreshed.
            switch (e.PropertyName)
            {
                case nameof(Lad.Sfc):
                    this.Dispatcher.Invoke(() =>
                    {
                        if (Lad?.Sfc?.Select != null) Lad.Sfc.Select.SelectChanged += OnSfcSelectedChanged;
                        SfcUnit = Lad?.Sfc?.Select?.Selected;
                        UpdateSfcCover();
                    });
                    break;
                // A change of program type rebuilds the keyboard input bindings on the UI thread.
                case nameof(Lad.ProgType):
                    this.Dispatcher.Invoke(() =>
                    {
                        InitializeInputBindings();
                    });
                    break;
            }
        }

        /// <summary>
        /// SFCのステップが選択されたときが変更されたとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSfcSelectedChanged(object sender, EventArgs e)
        {
            // Selection changes may arrive on another thread, so SfcUnit is updated through the
            // dispatcher.
            this.Dispatcher.Invoke(() =>
            {
                SfcUnit = Lad?.Sfc?.Select?.Selected;
            });
        }
        #endregion 関数
        #region Rulerハンドル
        /// <summary>
        /// Rulerの左右の開閉ボタンの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UI_V_ExpanderClick(object sender, RoutedEventArgs e)
        {
            // The handler ignores senders that are not ruler items. For each core present, it
            // toggles the expanded state of the net behind a net handle and redraws with Update;
            // other handle kinds do nothing.
            if (!(sender is LadRulerItem)) return;
            LadRulerItem ladruler = (LadRulerItem)sender;

            if (ladruler.LadCore != null)
            {
                ILadScanItem s = ladruler.LadCore;
                if (s.Net != null && s.E == Enum_ILadScanItem.LadNetHandle)
                {
                    s.Net.IsExpand = !s.Net.IsExpand;
                    Update();
                }
            }
            if (ladruler.StlCore != null)
            {
                IStlScanItem s = ladruler.StlCore;
                if (s.StlNet?.LadNet != null && s.E == Enum_IStlScanItem.StlNetHandle)
                {
                    s.StlNet.LadNet.IsExpand = !s.StlNet.LadNet.IsExpand;
                    Update();
                }
            }
            if (ladruler.FbdCore != null)
            {
                IFbdScanItem f = ladruler.FbdCore;
                if (f.FbdNet?.LadNet != null && f.E == Enum_IFbdScanItem.FbdNetHandle)
                {
                    f.FbdNet.LadNet.IsExpand = !f.FbdNet.LadNet.IsExpand;
                    Update();
                }
            }
        }

        /// <summary>
        /// Rulerの上下の列ボタンの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UI_H_ButtonMouseDown(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// 列の右クリックを検出する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UI_H_ButtonMouseUp(object sender, MouseButtonEventArgs e)
        {
            // A right click on a column ruler selects that column at row 0 of the currently
            // selected net, falling back to Lad[0], and then opens the column menu.
            if (e.ChangedButton == MouseButton.Right)
            {
                if (!(sender is LadRulerItem)) return;
                LadRulerItem ladruler = (LadRulerItem)sender;

                if (ladruler.LadCore != null)
                {
                    ILadScanItem s = ladruler.LadCore;
                    Lad.Select.Enter(Lad.Select.Net ?? Lad[0], s.X, 0);

                    columnmenu.IsOpen = true;
                }
                if (ladruler.StlCore != null)
                {
                    IStlScanItem s = ladruler.StlCore;
                    Lad.Select.Enter(Lad.Select.Net ?? Lad[0], s.X, 0);

                    columnmenu.IsOpen = true;
                }
                if (ladruler.FbdCore != null)
                {
                    IFbdScanItem f = ladruler.FbdCore;
                    Lad.Select.Enter(Lad.Select.Net ?? Lad[0], f.X, 0);

                    columnmenu.IsOpen = true;
                }
            }
        }
        /// <summary>
        /// Rulerの左右のボタンの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UI_V_ButtonMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A left click on a vertical ruler changes the selection according to the kind of
            // ruler item, then captures the mouse.
            if (e.ChangedButton == MouseButton.Left)
            {
                if (!(sender is LadRulerItem)) return;
                LadRulerItem ladruler = (LadRulerItem)sender;

                if (ladruler.LadCore != null)
                {
                    // The program handle toggles select-all. If the selection is already
                    // MuitiCross from net 0 to Count-1, the saved selection is restored; otherwise
                    // the current selection is saved and all nets are selected.
                    if (ladruler.LadCore.E == Enum_ILadScanItem.LadHandle)
                    {
                        if (Lad != null && Lad.Count > 0)
                        {
                            if (Lad.Select.E == Enum_ILadSelect.MuitiCross && Lad.Select.N0 == 0 && Lad.Select.N1 == Lad.Count - 1)
                            {
                                // A saved selection spanning different nets is restored as a net
                                // range. Within one net, differing cells are restored as a cell
                                // range, and anything else becomes a single cell.
                                if (beforeselectall_n0 != beforeselectall_n1)
                                {
                                    // The saved indices are checked against the current Count so
                                    // that a program that has since shrunk is not indexed out of
                                    // range.
                                    if (beforeselectall_n0 >= 0 && beforeselectall_n1 >= 0 && beforeselectall_n0 < Lad.Count && beforeselectall_n1 < Lad.Count)
                                    {
                                        Lad.Select.Enter(Lad[beforeselectall_n0]);
                                        Lad.Select.Shift(Lad[beforeselectall_n1]);
                                    }
                                }
                                else
                                if (beforeselectall_x0!=beforeselectall_x1||beforeselectall_y0 != beforeselectall_y1)
                                {
                                    if (beforeselectall_n0 >= 0 && beforeselectall_n0 < Lad.Count)
                                    {
                                        Lad.Select.Enter(Lad[beforeselectall_n0], beforeselectall_x0, beforeselectall_y0);
                                        Lad.Select.Shift(Lad[beforeselectall_n0], beforeselectall_x1, beforeselectall_y1);
                                    }
                                }
                                else
                                if(beforeselectall_n0>=0 && beforeselectall_n0 < Lad.Count)
                                {
                                    // Example: with N0=N1=1, X0=X1=2 and Y0=Y1=3 saved, the second
                                    // click on the handle re-enters cell (2,3) of net 1.
                                    Lad.Select.Enter(Lad[beforeselectall_n0], beforeselectall_x0, beforeselectall_y0);
                                }
                            }
                            else
                            {
                                // The pre-select-all selection is saved in fields here so that a
                                // second click on the handle can restore it.
                                beforeselectall_n0 = Lad.Select.N0;
                                beforeselectall_n1 = Lad.Select.N1;
                                beforeselectall_x0 = Lad.Select.X0;
                                beforeselectall_x1 = Lad.Select.X1;
                                beforeselectall_y0 = Lad.Select.Y0;
                                beforeselectall_y1 = Lad.Select.Y1;
                                Lad.Select.Enter(Lad[0]);
                                Lad.Select.Shift(Lad[Lad.Count - 1]);
                            }
                        }
                    }
                    else if (ladruler.LadCore.E == Enum_ILadScanItem.LadNetHandle)
                    {
                        if (ladruler.LadCore.Net != null)
                        {
                            // A net handle selects that whole net.
                            Lad.Select.Enter(ladruler.LadCore.Net);
                        }
                    }
                    else
                    {
                        if (ladruler.LadCore.Net != null)
                        {
                            // With Shift held, the selection is extended to the last column of the
                            // clicked row. Otherwise the whole row is selected, from column 0 to
                            // Width-1.
                            if (Keyboard.PrimaryDevice.Modifiers == ModifierKeys.Shift)
                            {
                                Lad?.Select?.Shift(ladruler.LadCore.Net, ladruler.LadCore.Net.Width - 1, ladruler.LadCore.Y);
                            }
                            else
                            {
                                Lad?.Select?.Enter(ladruler.LadCore.Net, 0, ladruler.LadCore.Y);
                                Lad?.Select?.Shift(ladruler.LadCore.Net, ladruler.LadCore.Net.Width - 1, ladruler.LadCore.Y);
                            }
                        }
                    }

                    // Focus and mouse capture route further keyboard and mouse input to this view,
                    // even outside its bounds. NormalRuler status and the ruler's scan item in
                    // MouseData record the gesture in progress.
                    this.Focus();
                    Keyboard.Focus(this);
                    MouseStatus = Enum_LadViewMouseStatus.NormalRuler;
                    MouseData = ladruler.LadCore;

                    this.CaptureMouse();
                }
                if (ladruler.StlCore != null)
                {
                    // The STL program handle always selects every net; it does not save a previous
                    // selection or toggle it back.
                    if (ladruler.StlCore.E == Enum_IStlScanItem.StlHandle)
                    {
                        if (Lad != null && Lad.Count > 0)
                        {
                            Lad.Select.Enter(Lad[0]);
                            Lad.Select.Shift(Lad[Lad.Count - 1]);
                        }
                    }
                    else if (ladruler.StlCore.E == Enum_IStlScanItem.StlNetHandle)
                    {
                        // STL net handles and rows select through the ladder net behind the STL
                        // net, using the STL net's width for the last column.
                        if (ladruler.StlCore.StlNet != null)
                        {
                            Lad.Select.Enter(ladruler.StlCore.StlNet.LadNet);
                        }
                    }
                    else
                    {
                        if (ladruler.StlCore.StlNet != null)
                        {
                            if (Keyboard.PrimaryDevice.Modifiers == ModifierKeys.Shift)
                            {
                                Lad?.Select?.Shift(ladruler.StlCore.StlNet.LadNet,
                                    ladruler.StlCore.StlNet.Width - 1, ladruler.StlCore.Y);
                            }
                            else
                            {
                                Lad?.Select?.Enter(ladruler.StlCore.StlNet.LadNet, 0, ladruler.StlCore.Y);
                                Lad?.Select?.Shift(ladruler.StlCore.StlNet.LadNet,
                                    ladruler.StlCore.StlNet.Width - 1, ladruler.StlCore.Y);
                            }
                        }
                    }

                    this.Focus();
                    Keyboard.Focus(this);
                    MouseStatus = Enum_LadViewMouseStatus.NormalRuler;
                    MouseData = ladruler.StlCore;

                    this.CaptureMouse();
                }
                if (ladruler.FbdCore != null)
                {
                    // The FBD ruler follows the STL behaviour: select all, select the whole net,
                    // or select a row through the FBD net's LadNet.
                    if (ladruler.FbdCore.E == Enum_IFbdScanItem.FbdHandle)
                    {
                        if (Lad != null && Lad.Count > 0)
                        {
                            Lad.Select.Enter(Lad[0]);
                            Lad.Select.Shift(Lad[Lad.Count - 1]);
                        }
                    }
                    else if (ladruler.FbdCore.E == Enum_IFbdScanItem.FbdNetHandle)
                    {
                        if (ladruler.FbdCore.FbdNet != null)
                        {
                            Lad.Select.Enter(ladruler.FbdCore.FbdNet.LadNet);
                        }
                    }
                    else
                    {
                        if (ladruler.FbdCore.FbdNet != null)
                        {
                            if (Keyboard.PrimaryDevice.Modifiers == ModifierKeys.Shift)
                            {
                                Lad?.Select?.Shift(ladruler.FbdCore.FbdNet.LadNet,
                                    ladruler.FbdCore.FbdNet.Width - 1, ladruler.FbdCore.Y);
                            }
                            else
                            {
                                Lad?.Select?.Enter(ladruler.FbdCore.FbdNet.LadNet, 0, ladruler.FbdCore.Y);
                                Lad?.Select?.Shift(ladruler.FbdCore.FbdNet.LadNet,
                                    ladruler.FbdCore.FbdNet.Width - 1, ladruler.FbdCore.Y);
                            }
                        }
                    }

                    // Focus and capture are set as in the ladder case, with the FBD scan item kept
                    // as MouseData.
                    this.Focus();
                    Keyboard.Focus(this);
                    MouseStatus = Enum_LadViewMouseStatus.NormalRuler;
                    MouseData = ladruler.FbdCore;

                    this.CaptureMouse();
                }
            }
        }
        #endregion Rulerハンドル
    }
}
