/*
 * Finishes mouse gestures on the ladder/FBD editing surface and handles the confirm and cancel
 * events of its selector, instruction-line and value input boxes. OnMouseUp ends the drag mode
 * recorded in MouseStatus, sets MouseData back to hit0 and releases mouse capture. A DrawingLine
 * release also commits the drawn wire or pin insertion through Lad commands. UI_In_MouseFollowed
 * keeps hititem0 pointing at the item under the pointer, and OnMouseUp reads that field together
 * with tablecolumn and the ladscan_hittest fields to decide whether the table or value box opens.
 * The selector handler walks down through menu levels until a concrete unit type is picked and
 * passes it to CmdAdd. UI_LineBox_Yes checks the typed instruction and adds it according to the
 * program type.
 */
using Draverio.Common;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Common.UI;
using Draverio.Common.UI.VirStacks;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Ladders;
using Draverio.View.Mains;
using Draverio.View.Programs.Ladders.Inputs;
using Draverio.View.Programs.Ladders.SpotBoards;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Draverio.View.Programs.Ladders
{
    /// <summary>
    /// LadView.xaml の相互作用ロジック
    /// </summary>
    public partial class LadView : UserControl, ILadView, IMonitorViewport
    {
        /// <summary>
        /// Each case ends the current gesture and returns to Free. Most modes end only on a
        /// left-button release, but DrawingLine and Scrolling end on any button.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            this.IvMouseBase(e);
            switch(this.MouseStatus)
            {
                case Enum_LadViewMouseStatus.Free:
                    break;

                case Enum_LadViewMouseStatus.Down:

                    if(e.ChangedButton == MouseButton.Left)
                    {
                        // The order is: go back to Free, make MouseData the base hit object again,
                        // then release capture so later pointer events stop being routed here.
                        this.MouseStatus = Enum_LadViewMouseStatus.Free;
                        this.MouseData = this.hit0;
                        this.ReleaseMouseCapture();
                        // The table box opens only if the item under the pointer on release equals
                        // hit0, is a Table item with row Y above 1, and a column was resolved
                        // (tablecolumn is not negative). For example, with Y = 1 or tablecolumn =
                        // -1 nothing opens.
                        if(this.hititem0?.Equals(this.MouseData)==true && this.hititem0.E == Enum_ILadScanItem.Table && this.hititem0.Y > 1 && this.tablecolumn >= 0)
                        {
                            this.IsTableBoxOpened = true;
                        }else if(this.hititem0?.Equals(this.MouseData) == true && this.hititem0.E == Enum_ILadScanItem.UnitArgument)
                        {
                            // On a UnitArgument, the value box opens only when one of the two scan
                            // hit tests reported a Value hit. Otherwise the release just ends the
                            // press.
                            if(ladscan_hittest?.E == Enum_LadScanHitTest.Value || ladscan_hittest2?.E == Enum_LadScanHitTest.Value)
                            {
                                // IsInputing is cleared before IsValBoxOpened is set to true.
                                this.UI_ValBox.IsInputing = false;
                                this.IsValBoxOpened = true;
                            }
                        }
                    }
                    break;

                // PrepareEditComment, Announce and Drawing are handled the same way. A right or
                // middle release keeps the mode and the capture.
                case Enum_LadViewMouseStatus.PrepareEditComment:

                    if(e.ChangedButton == MouseButton.Left)
                    {
                        this.MouseStatus = Enum_LadViewMouseStatus.Free;
                        this.MouseData = this.hit0;
                        this.ReleaseMouseCapture();
                    }
                    break;

                case Enum_LadViewMouseStatus.Announce:

                    if(e.ChangedButton == MouseButton.Left)
                    {
                        this.MouseStatus = Enum_LadViewMouseStatus.Free;
                        this.MouseData = this.hit0;
                        this.ReleaseMouseCapture();
                    }
                    break;

                case Enum_LadViewMouseStatus.Drawing:

                    if(e.ChangedButton == MouseButton.Left)
                    {
                        this.MouseStatus = Enum_LadViewMouseStatus.Free;
                        this.MouseData = this.hit0;
                        this.ReleaseMouseCapture();
                    }
                    break;

                case Enum_LadViewMouseStatus.DrawingLine:

                    // The release commits only when MouseData holds a drawing-line object. A
                    // ladder Net is checked before FbdNet, so the FBD branch runs only when Net is
                    // null.
                    if(this.MouseData is ILadDrawingLineObject)
                    {
                        ILadDrawingLineObject obj = (ILadDrawingLineObject)this.MouseData;
                        if(obj.Net != null)
                        {
                            // E picks the routing from (SX,SY) to (TX,TY): CmdLineHV for
                            // HorizontalFirst and CmdLineVH for VerticalFirst.
                            if(obj.E == Enum_LadDrawingLineObject.HorizontalFirst)
                            {
                                this.Lad.CmdLineHV(obj.Net,obj.SX,obj.SY,obj.TX,obj.TY);
                            }

                            if(obj.E == Enum_LadDrawingLineObject.VerticalFirst)
                            {
                                this.Lad.CmdLineVH(obj.Net, obj.SX, obj.SY, obj.TX, obj.TY);
                            }
                        }
                        else if(obj.FbdNet != null)
                        {
                            if(obj.E == Enum_LadDrawingLineObject.HorizontalFirst)
                            {
                                this.Lad.CmdLineHV(obj.FbdNet, obj.SX, obj.SY, obj.TX, obj.TY);
                            }

                            if(obj.E == Enum_LadDrawingLineObject.VerticalFirst)
                            {
                                this.Lad.CmdLineVH(obj.FbdNet, obj.SX, obj.SY, obj.TX, obj.TY);
                            }
                            // Argument insertion before or after a pin exists only for FBD nets.
                            // It uses just the start point (SX,SY).
                            if(obj.E == Enum_LadDrawingLineObject.InsertArgumentBefore)
                            {
                                this.Lad.CmdInsertAB(obj.FbdNet, obj.SX, obj.SY);
                            }
                            if(obj.E == Enum_LadDrawingLineObject.InsertArgumentAfter)
                            {
                                this.Lad.CmdInsertAA(obj.FbdNet, obj.SX, obj.SY);
                            }
                        }

                    }

                    // This reset runs even when nothing was committed, so any button release ends
                    // line drawing.
                    this.MouseStatus = Enum_LadViewMouseStatus.Free;
                    this.MouseData = this.hit0;
                    this.ReleaseMouseCapture();

                    break;

                // Scrolling ends on any button release, with no button check.
                case Enum_LadViewMouseStatus.Scrolling:

                    this.MouseStatus = Enum_LadViewMouseStatus.Free;
                    this.MouseData = this.hit0;
                    this.ReleaseMouseCapture();
                    break;

            }
        }

        /// <summary>
        /// Ctrl+wheel zooms the whole window instead of scrolling. Setting Handled stops the wheel
        /// from reaching the scroll viewer.
        /// </summary>
        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            base.OnPreviewMouseWheel(e);
            ModifierKeys f0 = Keyboard.PrimaryDevice.Modifiers;
            if((f0 & ModifierKeys.Control) != 0)
            {
                e.Handled = true;
                // Dividing by 1000D keeps the division in floating point, because integer division
                // of a typical delta would give 0. Example: Scale 1.0 with Delta 120 gives 1.12.
                // The result is clamped to the range 0.5 to 2.
                double v1 = Math.Min(2,Math.Max(0.5,(App.MW.Scale + (e.Delta / 1000D))));
                App.MW.Scale = v1;
            }
        }

        /// <summary>
        /// hititem0 is refreshed on every follow event, so OnMouseUp sees the last hovered item.
        /// The selection is only extended while a press is active (Down).
        /// </summary>
        private void UI_In_MouseFollowed(object sender, MVirStackMouseFollowEventArgs e)
        {
            object o;
            // The cast with "as" makes hititem0 null when the scanner returns nothing or an object
            // that is not a LadScanItem. The itemtype check below then skips the switch.
            this.hititem0 = ((o = this.LadScanner.GetItem(e.X, e.Y)) as LadScanItem);
            if(this.MouseStatus == Enum_LadViewMouseStatus.Down)
            {
                Enum_ILadScanItem? itemtype = this.hititem0?.E;
                if(itemtype.HasValue)
                {
                    switch(itemtype.Value)
                    {
                        case Enum_ILadScanItem.UnitArgument:
                        case Enum_ILadScanItem.UnitKeyArgument:
                            // Argument cells extend the selection to the exact (X,Y) cell. For
                            // items, only the net is used.
                            this.Lad?.Select?.Shift(this.hititem0.Net,this.hititem0.X,this.hititem0.Y);
                            break;

                        case Enum_ILadScanItem.For:
                            this.Lad?.Select?.Shift(this.hititem0.Net);
                            break;

                        case Enum_ILadScanItem.Table:
                            // Table selection grows only when a column was resolved. A negative
                            // tablecolumn leaves the selection unchanged.
                            if(this.tablecolumn >= 0)
                            {
                                this.Lad?.Select?.TableShift(this.hititem0.Net,this.tablecolumn,this.hititem0.Y);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// A press anywhere in the editor closes the spot board when it is in Replace, AIGen,
        /// DlrSimple, DlrAdvanced or Interaction mode and the press landed outside any
        /// LadSpotBoard. Spot boards in other modes stay open.
        /// </summary>
        private void StEditor_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if(this.IsSpotOpened)
            {
                if ((this.SpotBoardCore?.E == Enum_LadSpotBoardCore.Replace || this.SpotBoardCore?.E == Enum_LadSpotBoardCore.AIGen) || 
                    (this.SpotBoardCore?.E == Enum_LadSpotBoardCore.DlrSimple || this.SpotBoardCore?.E == Enum_LadSpotBoardCore.DlrAdvanced) ||
                    (this.SpotBoardCore?.E == Enum_LadSpotBoardCore.Interaction))
                {
                    // The ancestor search needs a FrameworkElement. If the press originates on any
                    // other kind of element, the board stays open.
                    if(e.OriginalSource is FrameworkElement && ((FrameworkElement)e.OriginalSource).FindAncestor<LadSpotBoard>() == null)
                    {
                        this.SpotBoardCore = null;
                        this.IsSpotOpened = false;
                    }
                }
            }
        }
        public event LadSpotBoardToolButtonClickEventHandler SpotToolClick;
        /// <summary>
        /// Events are ignored while the selector is closed. Concrete unit types are added and close
        /// the selector. Outlines and shapes only move the selector to another list and keep it
        /// open.
        /// </summary>
        private void UI_Selector_Selected(object sender, LadInputSelectEventArgs e)
        {
            if(!this.IsSelectorOpened) return;
            if(e.Data is ILadUnitType)
            {
                ILadUnitType d=(ILadUnitType)e.Data;
                this.CmdAdd(d);
                this.IsSelectorOpened = false;
            }
            else if(e.Data is IFbdUnitType)
            {
                IFbdUnitType d = (IFbdUnitType)e.Data;
                this.CmdAdd(d);
                this.IsSelectorOpened = false;
            }
            else if(e.Data is ILadUnitOutline)
            {
                ILadUnitOutline ilo = (ILadUnitOutline)e.Data;
                // From the Home level, Compare and LogicOperation open the prebuilt sub-lists
                // inputlists[3] and inputlists[2] instead of building a list.
                if(this.UI_Selector.E == Inputs.Enum_LadInput.Home && ilo.E == Enum_ILadUnitOutline.Compare)
                {
                    this.UI_Selector.Enter(Enum_LadInput.Compare, this.inputlists[3]);
                }
                else if(this.UI_Selector.E == Inputs.Enum_LadInput.Home && ilo.E == Enum_ILadUnitOutline.LogicOperation)
                {
                    this.UI_Selector.Enter(Enum_LadInput.Logic, this.inputlists[2]);
                }
                else if(ilo.E == Enum_ILadUnitOutline.Compare || ilo.E == Enum_ILadUnitOutline.LogicOperation)
                {
                    // Below Home, FBD programs get fixed, hand-built lists of FBD unit types.
                    if(this.Lad?.ProgType== Enum_ProgramType.Fbd)
                    {
                        if(ilo.E == Enum_ILadUnitOutline.LogicOperation)
                        {
                            List<IFbdUnitType> list = new List<IFbdUnitType>();
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.AND));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.AND2));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.OR));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.OR2));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.XOR));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.XOR2));
                            this.UI_Selector.Enter(Enum_LadInput.Output, list);
                        }
                        else
                        {
                            List<IFbdUnitType> list = new List<IFbdUnitType>();
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.LDWEQ));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.LDDEQ));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.LDWNE));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.LDDNE));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.LDWG));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.LDDG));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.LDWGE));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.LDDGE));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.LDWL));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.LDDL));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.LDWLE));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.LDDLE));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.NEAR));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.NEAR2));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.OUT));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.OUT2));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.IN));
                            list.Add(FbdUnitType.Get(Enum_ILadUnitType.IN2));
                            this.UI_Selector.Enter(Enum_LadInput.Output, list);
                        }
                    }
                    else
                    {
                        // Ladder programs list the used LadUnitTypes of this outline, leaving out
                        // those whose Shape.E is 0. The null-conditional checks skip entries with
                        // null Outline or Shape.
                        List<ILadUnitType> list0 = (from Draverio.Core.Programs.Ladders.LadUnitType ut in LadUnitType.List where (ut?.IsUsed==true && ut.Outline?.E == ilo.E && ut.Shape?.E != 0) select (ILadUnitType)ut).ToList<ILadUnitType>();
                        this.UI_Selector.Enter(Enum_LadInput.Output,list0);
                    }
                }
                else
                {
                    // Other outlines use the same filter without the shape condition.
                    List<ILadUnitType> list = (from Draverio.Core.Programs.Ladders.LadUnitType ut in LadUnitType.List where (ut?.IsUsed==true && ut.Outline?.E == ilo.E) select (ILadUnitType)ut).ToList<ILadUnitType>();
                    this.UI_Selector.Enter(Enum_LadInput.Output,list);
                }
            }
            else if(e.Data is ILadUnitShape)
            {
                ILadUnitShape ilo = (ILadUnitShape)e.Data;
                // Only OutputRect chosen at the Home or Home_Fbd level opens the outline list
                // inputlists[4]. Any other shape or level leaves the selector unchanged.
                if(this.UI_Selector.E == Inputs.Enum_LadInput.Home && ilo.E == Enum_ILadUnitShape.OutputRect)
                {
                    this.UI_Selector.Enter(Enum_LadInput.OutputOutline, this.inputlists[4]);
                }
                else if(this.UI_Selector.E == Inputs.Enum_LadInput.Home_Fbd && ilo.E == Enum_ILadUnitShape.OutputRect)
                {
                    this.UI_Selector.Enter(Enum_LadInput.OutputOutline, this.inputlists[4]);
                }
            }
        }



        private void UI_Selector_Canceled(object sender, RoutedEventArgs e)
        {
            this.IsSelectorOpened = false;
        }

        private void UI_LineBox_Yes(object sender, RoutedEventArgs e)
        {
            if(!this.IsLineOpened) return;
            // The argument-count check is skipped for the FBD And and Or boxes (which take added pins) and for the unit
            // type codes 507 and 508. Those are the only cases allowed more arguments than
            // UnitType.Count. It runs before the program type is checked, and only when UnitType
            // is not null.
            if((this.UI_Line.FbdUnitType == null || (this.UI_Line.FbdUnitType.E != Enum_IFbdUnitType.And && this.UI_Line.FbdUnitType.E != Enum_IFbdUnitType.Or)) && this.UI_Line.UnitType != null && this.UI_Line.Arguments.Count() > this.UI_Line.UnitType.Count && ((int)this.UI_Line.UnitType.E != 507 && (int)this.UI_Line.UnitType.E != 508))
            {
                App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_ArgumentsOverflow, Enum_MessageBoxIcon.Warning);
                return;
            }
            // Each branch keeps the box open when the typed name resolves to no unit type, so the
            // user can correct it. If ProgType is none of the three handled types, nothing happens
            // and the box stays open.
            if(this.Lad.ProgType == Enum_ProgramType.Ladder)
            {
                if(this.UI_Line.UnitType == null)
                {
                    App.MW.ShowUnder(string.Format(Draverio.Common.Properties.Resources.Format_NotExist_0Instruction, this.UI_Line.UnitTypeName), Enum_MessageBoxIcon.Warning);
                    return;
                }
                ILadUnitType ladUnitType = this.UI_Line.UnitType;
                // KeyId names the argument that picks the concrete variant. For example, KeyId 1
                // with three arguments calls GetReal(Arguments[1]). A negative or out-of-range
                // KeyId keeps the typed unit type as it is.
                int keyId = ladUnitType.KeyId;
                if(keyId >= 0 && keyId < this.UI_Line.Arguments.Count)
                {
                    ladUnitType = ladUnitType.GetReal(this.UI_Line.Arguments[keyId]);
                }
                // Any logical relation other than None uses the relation overload of CmdAdd.
                // Otherwise the rising-edge flag is passed.
                if(this.UI_Line.LogicalRelation != Enum_LogicalRelation.None)
                {
                    this.CmdAdd(ladUnitType,this.UI_Line.Arguments, this.UI_Line.LogicalRelation);
                }
                else
                {
                    this.CmdAdd(ladUnitType,this.UI_Line.Arguments, this.UI_Line.IsRisingEdge);
                }
                this.IsLineOpened = false;
            }
            else if(this.Lad.ProgType == Enum_ProgramType.Stl)
            {
                if(this.UI_Line.StlUnitType == null)
                {
                    App.MW.ShowUnder(string.Format(Draverio.Common.Properties.Resources.Format_NotExist_0Instruction, this.UI_Line.UnitTypeName), Enum_MessageBoxIcon.Warning);
                    return;
                }
                // STL programs take the STL unit type directly, with no KeyId variant lookup.
                this.CmdAdd(this.UI_Line.StlUnitType,this.UI_Line.Arguments, this.UI_Line.IsRisingEdge);
                this.IsLineOpened = false;
            }
            else if(this.Lad.ProgType == Enum_ProgramType.Fbd)
            {
                if(this.UI_Line.FbdUnitType == null)
                {
                    App.MW.ShowUnder(string.Format(Draverio.Common.Properties.Resources.Format_NotExist_0Instruction, this.UI_Line.UnitTypeName), Enum_MessageBoxIcon.Warning);
                    return;
                }
                // FBD programs take the FBD unit type directly, with no KeyId variant lookup.
                this.CmdAdd(this.UI_Line.FbdUnitType,this.UI_Line.Arguments, this.UI_Line.IsRisingEdge);
                this.IsLineOpened = false;
            }
        }

        private void UI_LineBox_No(object sender, RoutedEventArgs e)
        {
            this.IsLineOpened = false;
        }
        private void UI_ValBox_Yes(object sender, RoutedEventArgs e)
        {
            // Confirming passes the global ContinueInputNextArgument setting to ValBoxEnsure.
            this.ValBoxEnsure(App.MC.GS.ContinueInputNextArgument);
        }

        private void UI_ValBox_No(object sender, RoutedEventArgs e)
        {
            // Both pending values are cleared before the box closes, so cancelling discards what
            // was typed.
            this.UI_ValBox.FbdVal = null;
            this.UI_ValBox.LadVal = null;
            this.IsValBoxOpened = false;
        }
    }
}
