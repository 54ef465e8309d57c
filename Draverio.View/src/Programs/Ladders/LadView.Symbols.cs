/*
 * Commits the value box, runs the symbol and FBD-argument commands, and handles the events of the
 * line box, spot board, unit-type menu and network selector for the ladder view; warning CS0067,
 * raised for events that are never invoked, is turned off for this file. ValBoxEnsure takes the
 * open value box's text and either writes it to the running controller in monitor mode or passes
 * it as an edit to the program, together with the value that input should move to next. The symbol
 * and FBD-argument groups each have three methods: one tells which commands the group owns, one
 * decides whether a command may run, and one runs it. Both groups work on a value prepared
 * beforehand in symbolprepare or fbdargprepare, so that field has to be set before they are asked.
 * The network selector keeps a pending LLM task with its data or import file until a network is
 * picked or the selector is closed.
 */
#pragma warning disable 0067

namespace Draverio.View.Programs.Ladders
{
    using Draverio.Common;
    using static Draverio.Common.App;
    using Draverio.Common.Collection;
    using Draverio.Common.Mains.HelpTrees;
    using Draverio.Common.Mains.Monitor;
    using Draverio.Common.Programs;
    using Draverio.Common.Programs.FBDs;
    using Draverio.Common.Programs.Ladders;
    using Draverio.Common.Programs.Ladders.SpotBoards;
    using Draverio.Common.Programs.Smart7;
    using Draverio.Common.Programs.Syncs;
    using Draverio.Common.Programs.Values;
    using Draverio.Common.UI;
    using Draverio.Core;
    using Draverio.Core.Programs;
    using Draverio.Core.Programs.Ladders;
    using Draverio.LLM.Gens;
    using Draverio.MarkDown.Core;
    using Draverio.View.Programs.FBDs;
    using Draverio.View.Programs.Ladders.Drawings;
    using Draverio.View.Programs.Ladders.SpotBoards;
    using Draverio.View.Programs.Ladders.Values;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Lad显示用的通用页面
    /// 提供对Lad可以相关操作的接口, 以与如何使用该页面的解耦.
    /// (结合Ladder和Fbd的UI功能)
    /// </summary>
    public partial class LadView : UserControl, ILadView, IMonitorViewport
    {
        /// <summary>
        /// Commits the open value box. The box's LadVal, FbdVal and text are read into locals first
        /// because the box is cleared before they are used. When continueinput is set, a
        /// LadContinueValueInput naming the value after the edited one is built and handed to the
        /// edit command. It stays null when the edited value is last in its queue or not found,
        /// when the box is in monitor mode, or when the program type is none of Ladder, Stl and
        /// Fbd.
        /// </summary>
        private void ValBoxEnsure(bool continueinput)
        {
            // Nothing to commit when the box is closed.
            if (!this.IsValBoxOpened)
            {
                return;
            }

            ILadVal lval = this.UI_ValBox.LadVal;
            IFbdVal fval = this.UI_ValBox.FbdVal;
            string text = this.UI_ValBox.Text;
            LadContinueValueInput cargl = null;
            //
            if (lval == null)
            {
                // Without a ladder value there is nothing to write to. This return comes before
                // the box is cleared, so IsValBoxOpened and the box's values are left as they
                // were.
                return;
            }
            // The box is emptied and marked closed before the write below, so the write runs with
            // the box already closed.
            this.UI_ValBox.FbdVal = null;
            this.UI_ValBox.LadVal = null;
            this.IsValBoxOpened = false;
            //
            if (continueinput)
            {
                // Both parents are read with ?. because only the queue for the current program
                // type needs its own unit, and the other may be null.
                ILadUnit lunit = lval?.Parent;
                IFbdUnit funit = fval?.Parent;
                //
                switch (this.Lad?.ProgType)
                {
                    // Ladder
                    case Enum_ProgramType.Ladder:
                        // In monitor mode the box writes a live value, not an edit, so there is no
                        // next field to move on to.
                        if (this.UI_ValBox.IsMonitor)
                        {
                            break;
                        }
                        if (lunit == null)
                        {
                            break;
                        }
                        // When MC.S7Pro is set, the queue is ordered by placement and value type
                        // instead of plain unit order. For example, values stored as [Out, In, En]
                        // with none placed on top give the queue [In, En, Out], so editing En
                        // moves on to Out.
                        if(MC.S7Pro != null)
                        {
                            // For this controller family the continuation queue is built in three
                            // passes. Top-placed values come first in unit order, then the inputs (En, In,
                            // InPtr), then the outputs (Eno, Out, InOut). A value of any other type is not
                            // queued, so IndexOf gives -1 and input stops after this field.
                            List<ILadVal> lq = new List<ILadVal>();
                            for (int i = 0; i < lunit.Count; i++)
                            {
                                ILadVal va = lunit[i];
                                if (va.Type.IsPlaceTop)
                                {
                                    lq.Add(va);
                                }
                            }
                            for (int i = 0; i < lunit.Count; i++)
                            {
                                ILadVal va = lunit[i];
                                if (!va.Type.IsPlaceTop)
                                {
                                    if (va.Type.E == Enum_ILadValType.En)
                                    {
                                        lq.Add(va);
                                    }
                                    if (va.Type.E == Enum_ILadValType.In)
                                    {
                                        lq.Add(va);
                                    }
                                    if (va.Type.E == Enum_ILadValType.InPtr)
                                    {
                                        lq.Add(va);
                                    }
                                }
                            }
                            for (int i = 0; i < lunit.Count; i++)
                            {
                                ILadVal va = lunit[i];
                                if (!va.Type.IsPlaceTop)
                                {
                                    if (va.Type.E == Enum_ILadValType.Eno)
                                    {
                                        lq.Add(va);
                                    }
                                    if (va.Type.E == Enum_ILadValType.Out)
                                    {
                                        lq.Add(va);
                                    }
                                    if (va.Type.E == Enum_ILadValType.InOut)
                                    {
                                        lq.Add(va);
                                    }
                                }
                            }
                            // This gives -1 when the edited value's type was not queued, which
                            // ends input.
                            int index = lq.IndexOf(lval);
                            // A next value exists only when the edited one is not last. For
                            // example, with four queued values, editing index 2 targets index 3,
                            // while editing index 3 gives no continuation.
                            if (index >= 0 && index + 1 < lq.Count())
                            {
                                ILadVal next = lq[index + 1];
                                // The continuation identifies the net by its ID, the unit by its
                                // X/Y cell and the next value by its ID.
                                cargl = new LadContinueValueInput(
                                    lunit.Parent.ID, lunit.X, lunit.Y, next.ID);
                            }
                            break;
                        }
                        // For other controllers every value of the unit is queued in unit order,
                        // so input moves to the value stored next.
                        List<ILadVal> ladq = new List<ILadVal>();
                        for (int i = 0; i < lunit.Count; i++)
                        {
                            ILadVal va = lunit[i];
                            ladq.Add(va);
                        }
                        int i0 = ladq.IndexOf(lval);
                        if (i0 >= 0 && i0 + 1 < ladq.Count())
                        {
                            ILadVal next = ladq[i0 + 1];
                            cargl = new LadContinueValueInput(
                                lunit.Parent.ID, lunit.X, lunit.Y, next.ID);
                        }
                        break;

                    // IL
                    case Enum_ProgramType.Stl:
                        // Statement-list units follow the same plain unit order as the default
                        // ladder path.
                        if (this.UI_ValBox.IsMonitor)
                        {
                            break;
                        }
                        if (lunit == null)
                        {
                            break;
                        }
                        List<ILadVal> ilq = new List<ILadVal>();
                        for (int i = 0; i < lunit.Count; i++)
                        {
                            ILadVal va = lunit[i];
                            ilq.Add(va);

                        }
                        int iindex = ilq.IndexOf(lval);
                        if (iindex >= 0 && iindex + 1 < ilq.Count())
                        {
                            ILadVal next = ilq[iindex + 1];
                            cargl = new LadContinueValueInput(
                                lunit.Parent.ID, lunit.X, lunit.Y, next.ID);
                        }
                        break;

                    // Fbd
                    case Enum_ProgramType.Fbd:
                        if (this.UI_ValBox.IsMonitor)
                        {
                            break;
                        }
                        // An FBD continuation needs both the FBD unit and the edited FBD value,
                        // because the queue holds FBD values.
                        if (funit == null)
                        {
                            break;
                        }
                        if (fval == null)
                        {
                            break;
                        }
                        // The queue holds IsInside values first, then left-side values, then
                        // right-side values, with each pass in unit order. For example, a unit
                        // with one inside value, left values En, In1, In2 and right values Eno,
                        // Out, with both EN and ENO hidden, queues [inside, In1, In2, Out].
                        List<IFbdVal> fq = new List<IFbdVal>();
                        for (int i = 0; i < funit.Count; i++)
                        {
                            IFbdVal va = funit[i];
                            if (va.IsInside)
                            {
                                fq.Add(va);
                            }
                        }
                        for (int i = 0; i < funit.Count; i++)
                        {
                            IFbdVal va = funit[i];
                            // A hidden EN is not offered for input.
                            if (va.Type.E == Enum_IFbdValType.En && !funit.IsShowEN)
                            {
                                continue;
                            }
                            if (va.IsLeft)
                            {
                                fq.Add(va);
                            }
                        }
                        for (int i = 0; i < funit.Count; i++)
                        {
                            IFbdVal va = funit[i];
                            // A hidden ENO is skipped in the same way.
                            if (va.Type.E == Enum_IFbdValType.Eno && !funit.IsShowENO)
                            {
                                continue;
                            }
                            if (va.IsRight)
                            {
                                fq.Add(va);
                            }
                        }
                        // This gives -1 when the edited value was filtered out, for example a
                        // hidden EN, and input stops.
                        int findex = fq.IndexOf(fval);
                        if (findex >= 0 && findex + 1 < fq.Count())
                        {
                            IFbdVal next = fq[findex + 1];
                            // The position comes from the FBD unit, but the net ID comes from the
                            // parent of the ladder value's unit.
                            cargl = new LadContinueValueInput(
                                lunit.Parent.ID, funit.X, funit.Y, next.ID);
                        }
                        break;
                }
            }
            // Monitor mode sends the text straight to the controller through MC.ComRunner. Values
            // typed ShowAsString go through WriteText, and all others go through Write.
            if (this.UI_ValBox.IsMonitor)
            {
                if (lval.Type?.Ex == Enum_ILadValTypeEx.ShowAsString)
                {
                    MC.ComRunner.WriteText(lval.Store, text);
                }
                else
                {
                    MC.ComRunner.Write(lval.Store, text);
                }
            }
            else
            {
                // Edits go to S7Lad when it is set, and to Lad otherwise. cargl, which may be
                // null, is passed along with the value and the text.
                if(this.S7Lad != null)
                {
                    this.S7Lad?.CmdArg(lval, text, null, cargl);
                }
                else
                {
                    this.Lad?.CmdArg(lval, text, null, cargl);
                }
            }
        }

        #region Events

        /// <summary>
        /// With ElderAppEditStyle on and a Ladder program, a choice in the line box pops the
        /// instruction menu at the mouse over UI_Line and returns, leaving the line box open. In
        /// every other case the type selector replaces the line box.
        /// </summary>
        private void UI_LineBox_Select(object sender, RoutedEventArgs e)
        {
            if (MC.GS.ElderAppEditStyle)
            {
                // 且是梯形图?
                if (Lad?.ProgType == Enum_ProgramType.Ladder)
                {
                    this.instselmenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse;
                    this.instselmenu.PlacementTarget = this.UI_Line;
                    this.instselmenu.IsOpen = true;
                    return;
                }
            }
            this.IsSelectorOpened = true;
            this.IsLineOpened = false;
        }

        /// <summary>
        /// Opens the help for the line box's unit type. HelpUrl is joined under the application
        /// path: into Documents\Inst when LS.Lang is 1, and into Documents_Eng\Inst for any other
        /// language. For example, a HelpUrl of A.htm with language 1 gives
        /// {App.Path}\Documents\Inst\A.htm.
        /// </summary>
        private void UI_LineBox_Help(object sender, RoutedEventArgs e)
        {
            string path = this.UI_Line.UnitType.HelpUrl;
            // The first open help page is reused, and the home page is fetched only when none
            // exists. The page is shown before the path is entered into it.
            IHelpPage par = MW.MainTab.Help_First();
            //
            if (LS.Lang == 1)
            {
                path = string.Format(
                    "{0}\\Documents\\Inst\\{1}",
                    Draverio.Common.App.Path, path);
            }
            else
            {
                path = string.Format(
                    "{0}\\Documents_Eng\\Inst\\{1}",
                    Draverio.Common.App.Path, path);
            }
            //
            if (par == null)
            {
                par = MW.GetHelpHomePage();
            }
            MW.MainTab.Item_Show(par);
            MW.MainTab.Help_Enter(path);
            //
            this.IsLineOpened = false;
        }

        /// <summary>
        /// Scrolls back to the place stored in the spot board core, passing its net, cell, E, title
        /// and message on unchanged. Does nothing when no core is held.
        /// </summary>
        private void UI_SpotBoard_ScrollCenter(object sender, RoutedEventArgs e)
        {
            if (this.SpotBoardCore == null)
            {
                return;
            }
            this.ScrollCenterAndSpot(
                this.SpotBoardCore.Net,
                this.SpotBoardCore.X,
                this.SpotBoardCore.Y,
                this.SpotBoardCore.E,
                this.SpotBoardCore.Title,
                this.SpotBoardCore.Message);
        }

        /// <summary>
        /// Forwards tool-button clicks to SpotToolClick, but only while the spot board is open and
        /// the event has a handler.
        /// </summary>
        private void UI_SpotBoard_ToolClick(object sender, LadSpotBoardToolButtonClickEventArgs e)
        {
            if (!this.IsSpotOpened || this.SpotToolClick == null)
            {
                return;
            }
            this.SpotToolClick(this, e);
        }

        /// <summary>
        /// Creates a unit of the type carried by the clicked menu item's header and places it at
        /// the selection's X0/Y0 cell in the selected net, then hands it to MC.ModifyUnit. A sender
        /// that is not a MenuItem with a UnitTypeSelectItem header, or a selection with no net,
        /// leaves the program unchanged.
        /// </summary>
        private void MI_Type_Click(object sender, RoutedEventArgs e)
        {
            if (this.Lad == null)
            {
                return;
            }
            Lad lad = this.Lad as Lad;

            if (!(sender is MenuItem))
            {
                return;
            }
            MenuItem mi = (MenuItem)sender;
            if (!(mi.Header is UnitTypeSelectItem))
            {
                return;
            }
            UnitTypeSelectItem ut = (UnitTypeSelectItem)mi.Header;
            //
            LadNet net = lad.Select.Net;
            int x = lad.Select.X0;
            int y = lad.Select.Y0;
            if (net == null)
            {
                return;
            }
            // The unit's position is set after creation and before it is passed to MC.ModifyUnit.
            LadUnit lu = LadUnit.Create(net, ut.UnitType as LadUnitType);
            //
            lu.X = x;
            lu.Y = y;
            MC.ModifyUnit(lu);
        }

        #endregion

        #region Events->UI_NetSelector

        /// <summary>
        /// Completes a pending LLM request once a network is picked. The chosen network is attached
        /// to the QA's current task when that task generates or modifies IL; any other task is
        /// replaced by a new LLM_GenerateILProgram for the network. The task then runs with
        /// netsel_todo_data if present, and otherwise with the import file.
        /// </summary>
        private void UI_NetSelector_Select(object sender, LadNetSelectEventArgs e)
        {
            if (this.netsel_todo != null)
            {
                if (this.netsel_todo_data != null || this.netsel_todo_import_file != null)
                {
                    //
                    if (e.Network != null)
                    {
                        LLM_ChatsQA chatsQA = this.netsel_todo.QA;
                        if (chatsQA == null)
                        {
                            // A missing QA or task returns early without calling
                            // UI_NetSelector_Close, so the selector and its pending fields stay as
                            // they are.
                            return;
                        }
                        LLM_WhatCanIDo todo = chatsQA.Todo;
                        if (todo == null)
                        {
                            return;
                        }

                        if (todo is LLM_GenerateILProgram)
                        {
                            ((todo) as LLM_GenerateILProgram).Network = e.Network;
                        }
                        else if (todo is LLM_ModifyILProgram)
                        {
                            ((todo) as LLM_ModifyILProgram).Network = e.Network;
                        }
                        else
                        {
                            // The new task is stored back on the QA so that the QA keeps the task
                            // that is run.
                            chatsQA.Todo = (todo = new LLM_GenerateILProgram(e.Network));
                        }
                        //
                        if (this.netsel_todo_data != null)
                        {
                            this.netsel_todo.Do(this.netsel_todo_data);
                        }
                        else if (this.netsel_todo_import_file != null)
                        {
                            this.netsel_todo.Do(this.netsel_todo_import_file);
                        }
                    }
                }
            }
            // Every path except the two early returns ends here, so the selector closes whether or
            // not a task ran.
            this.UI_NetSelector_Close();
        }

        private void UI_NetSelector_Cancel(object sender, RoutedEventArgs e)
        {
            this.UI_NetSelector_Close();
        }

        /// <summary>
        /// Clears the pending task, its data and its import file, and hides the selector. Because
        /// UI_NetSelector_Select acts only while netsel_todo is set, an old request cannot run
        /// again on a later pick.
        /// </summary>
        private void UI_NetSelector_Close()
        {
            this.netsel_todo = null;
            this.netsel_todo_data = null;
            this.netsel_todo_import_file = null;
            this.IsNetSelectorOpened = false;
        }


        #endregion

        #region Symbol

        /// <summary>
        /// Tells which commands belong to the symbol group; a null command gives false.
        /// </summary>
        private bool IsSymbolCommand(IMCommand cmd)
        {
            switch (cmd?.E)
            {
                case Enum_MUICommand.SymbolCreate:
                case Enum_MUICommand.SymbolModify:
                case Enum_MUICommand.SymbolSwitchOn:
                case Enum_MUICommand.SymbolSwitchOff:
                case Enum_MUICommand.SymbolChangeValue:
                case Enum_MUICommand.SymbolUnforce:
                case Enum_MUICommand.SymbolWriteMemoryLock:
                case Enum_MUICommand.SymbolUnforceAll:
                    return true;

                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Decides symbol commands from the value in symbolprepare and from the program. Create
        /// applies only to a value with no Store, and Modify only to one with a Store. The live
        /// commands also need the program to be Running; switching needs a BOOL store, and
        /// unforcing a single value also needs base type X or Y. WriteMemoryLock is allowed
        /// whenever a prepared value and a program exist.
        /// </summary>
        private bool SymbolCommandCanExecute(IMCommand cmd)
        {
            if (this.symbolprepare == null)
            {
                return false;
            }
            //
            if(this.Lad == null)
            {
                return false;
            }

            switch (cmd?.E)
            {
                case Enum_MUICommand.SymbolCreate:
                    return this.symbolprepare.Store == null;

                case Enum_MUICommand.SymbolModify:
                    return this.symbolprepare.Store != null;

                case Enum_MUICommand.SymbolWriteMemoryLock:
                    return true;

                case Enum_MUICommand.SymbolChangeValue:
                    return (this.symbolprepare.Store != null)
                        && this.Lad.Status == Enum_LadStatus.Running;

                case Enum_MUICommand.SymbolSwitchOn:
                case Enum_MUICommand.SymbolSwitchOff:
                    return (this.symbolprepare.Store != null) 
                        && this.Lad.Status == Enum_LadStatus.Running
                        && this.symbolprepare.Store.Dat.E == Enum_IValDataType.BOOL;

                case Enum_MUICommand.SymbolUnforce:
                    return (this.symbolprepare.Store != null) 
                        && this.Lad.Status == Enum_LadStatus.Running
                        && this.symbolprepare.Store.Dat.E == Enum_IValDataType.BOOL
                        && (
                            this.symbolprepare.Store.Bas.E == Enum_IValBaseType.X ||
                            this.symbolprepare.Store.Bas.E == Enum_IValBaseType.Y
                           );

                case Enum_MUICommand.SymbolUnforceAll:
                    return (this.symbolprepare.Store != null)
                        && this.Lad.Status == Enum_LadStatus.Running;

                default:
                    break;
            }
            //
            return false;
        }

        /// <summary>
        /// Runs a symbol command on symbolprepare. Beyond null guards on the store and on the
        /// value's unit and net, the conditions of SymbolCommandCanExecute are not checked again
        /// here, so callers test that method first.
        /// </summary>
        private void SymbolCommandExecute(IMCommand cmd)
        {
            if (this.symbolprepare == null)
            {
                return;
            }
            ILadVal lval = this.symbolprepare;
            ILadUnit lunit = lval?.Parent;
            ILadNet lnet = lunit?.Parent;

            switch (cmd?.E)
            {
                case Enum_MUICommand.SymbolCreate:
                    MC.ShowSymbolCreateDialog(this.symbolprepare);
                    break;

                case Enum_MUICommand.SymbolModify:
                    MC.ShowSymbolEditDialog(this.symbolprepare);
                    break;

                case Enum_MUICommand.SymbolChangeValue:
                    if (lunit == null || lnet == null || lval.Store == null)
                    {
                        break;
                    }
                    // A BOOL value is changed through the bool button, after its unit's cell is
                    // selected. Any other type opens the value box in monitor mode, and
                    // ValBoxEnsure then commits it as a write to the controller instead of an
                    // edit.
                    if(lval.Store.Dat.E == Enum_IValDataType.BOOL)
                    {
                        this.Lad?.Select?.Enter(lnet, lunit.X, lunit.Y);
                        this.UI_BoolButton.LadVal = lval;
                        this.IsBoolOpened = true;
                    }
                    else
                    {
                        // When MonitorUnfinishedString returns true, the value box is not opened.
                        if (this.MonitorUnfinishedString(lval))
                        {
                            break;
                        }
                        this.Lad?.Select?.Enter(lnet, lunit.X, lunit.Y);
                        this.UI_ValBox.IsMonitor = true;
                        this.UI_ValBox.LadVal = lval;
                        this.UI_ValBox.IsInputing = false;
                        this.IsValBoxOpened = true;
                    }
                    break;

                case Enum_MUICommand.SymbolSwitchOn:
                    if (lval.Store == null)
                    {
                        break;
                    }
                    // Writes the boolean straight to the store; On and Off differ only in the
                    // value written.
                    MC.ComRunner.Write(lval.Store, true);
                    break;

                case Enum_MUICommand.SymbolSwitchOff:
                    if (lval.Store == null)
                    {
                        break;
                    }
                    MC.ComRunner.Write(lval.Store, false);
                    break;

                case Enum_MUICommand.SymbolUnforce:
                    // Releases the lock on this value's store; UnforceAll below releases every
                    // lock through a single call.
                    MC.ComRunner.Unlock(lval.Store);
                    break;

                case Enum_MUICommand.SymbolUnforceAll:
                    MC.ComRunner.UnlockAll();
                    break;
            }
        }

        #endregion

        #region FbdArgument

        /// <summary>
        /// Tells which commands belong to the FBD argument group; a null command gives false.
        /// </summary>
        private bool IsFbdArgumentCommand(IMCommand cmd)
        {
            switch (cmd?.E)
            {
                case Enum_MUICommand.FbdConvertImme:
                case Enum_MUICommand.FbdConvertNot:
                case Enum_MUICommand.FbdConvertFallingEdge:
                case Enum_MUICommand.FbdConvertRisingEdge:
                case Enum_MUICommand.FbdArgumentInsertInCurBase:
                case Enum_MUICommand.FbdArgumentInsertInNewBase:
                case Enum_MUICommand.FbdArgumentInsertInNewArg:
                case Enum_MUICommand.FbdRemoveArgument:
                    return true;

                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Decides FBD pin commands from the spot prepared in fbdargprepare. With no prepared net,
        /// only InsertInCurBase can run, and only when the currently selected FBD unit is a base
        /// unit.
        /// </summary>
        private bool FbdArgumentCommandCanExecute(IMCommand cmd)
        {
            if (this.fbdargprepare?.FbdNet == null)
            {
                if (cmd?.E == Enum_MUICommand.FbdArgumentInsertInCurBase)
                {
                    IFbdUnit selunit = this.Lad?.Select?.SelectedFbd;
                    if (selunit == null)
                    {
                        return false;
                    }
                    if (!selunit.IsBase)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
            IFbdNet net = this.fbdargprepare?.FbdNet;
            if (net == null || this.fbdargprepare == null)
            {
                return false;
            }
            // The spot (SX, SY) lies between columns x and x+1. The unit at x+1 is asked first for
            // its value at column x; if it has none, the unit at x is asked for its value at
            // column x+1. The value found first is the one the rules below judge.
            int x = this.fbdargprepare.SX;
            int y = this.fbdargprepare.SY;
            IFbdUnit bunit = net.GetU(x, y);
            IFbdUnit runit = net.GetU(x + 1, y);
            IFbdVal left = bunit?.GetValue(x + 1, y);
            IFbdVal right = runit?.GetValue(x, y);
            IFbdVal fbdv = right ?? left;
            if (fbdv == null)
            {
                return false;
            }
            switch (cmd?.E)
            {
                    // Imme is refused for a routed value.
                    case Enum_MUICommand.FbdConvertImme:
                        if (fbdv.HasRoute)
                        {
                            return false;
                        }
                        return true;
                    // Not is refused on a right-side value of a base unit and on any routed
                    // right-side value. Left-side values always pass.
                    case Enum_MUICommand.FbdConvertNot:
                        if (fbdv.IsRight && fbdv.Parent.IsBase)
                        {
                            return false;
                        }
                        if (fbdv.IsRight && fbdv.HasRoute)
                        {
                            return false;
                        }
                        return true;
                    // Edge conversions apply only to left-side values.
                    case Enum_MUICommand.FbdConvertFallingEdge:
                    case Enum_MUICommand.FbdConvertRisingEdge:
                        if (!fbdv.IsLeft)
                        {
                            return false;
                        }
                        return true;
                    // Insertions need a left-side value on a base unit.
                    case Enum_MUICommand.FbdArgumentInsertInCurBase:
                    case Enum_MUICommand.FbdArgumentInsertInNewBase:
                    case Enum_MUICommand.FbdArgumentInsertInNewArg:
                        if (!fbdv.IsLeft)
                        {
                            return false;
                        }
                        if (!fbdv.Parent.IsBase)
                        {
                            return false;
                        }
                        return true;
                    // Removal needs a left-side, unrouted value on a base unit that has more than
                    // three values. For example, a base unit with Count 4 allows it, and one with
                    // Count 3 refuses it.
                    case Enum_MUICommand.FbdRemoveArgument:
                        if (!fbdv.IsLeft)
                        {
                            return false;
                        }
                        if(fbdv.HasRoute)
                        {
                            return false;
                        }
                        if (!fbdv.Parent.IsBase)
                        {
                            return false;
                        }
                        if (fbdv.Parent.Count <= 3)
                        {
                            return false;
                        }
                        return true;
            }
            return false;
        }

        /// <summary>
        /// Applies an FBD pin command. It finds the value from fbdargprepare in the same way as
        /// FbdArgumentCommandCanExecute, so both methods agree on which value is meant; the rules
        /// of that method are not checked again here.
        /// </summary>
        private void FbdArgumentCommandExecute(IMCommand cmd)
        {
            if (this.fbdargprepare?.FbdNet == null)
            {
                if (cmd?.E == Enum_MUICommand.FbdArgumentInsertInCurBase)
                {
                    // With no prepared net, the argument goes into the selected base unit, which
                    // is addressed by its parent net and its own cell.
                    IFbdUnit selunit = this.Lad.Select.SelectedFbd;
                    if (selunit == null)
                    {
                        return;
                    }
                    if (!selunit.IsBase)
                    {
                        return;
                    }
                    this.Lad.CmdInsertAE(selunit.Parent, selunit.X, selunit.Y);
                }
                return;
            }
            IFbdNet net = this.fbdargprepare.FbdNet;
            int x = this.fbdargprepare.SX;
            int y = this.fbdargprepare.SY;
            IFbdUnit bunit = net.GetU(x, y);
            IFbdUnit runit = net.GetU(x + 1, y);
            IFbdVal left = bunit?.GetValue(x + 1, y);
            IFbdVal right = runit?.GetValue(x, y);
            IFbdVal fbdv = right ?? left;
            ILad lad = this.Lad;
            if (lad == null)
            {
                return;
            }
            if (fbdv == null)
            {
                return;
            }
            switch (cmd?.E)
            {
                    case Enum_MUICommand.FbdConvertImme:
                        // Imme is toggled with XOR, and both edge flags are cleared. For example,
                        // Conv = Not | RisingEdge becomes Not | RisingEdge | Imme after the XOR,
                        // and Not | Imme after the mask.
                        lad.CmdConv(fbdv, (fbdv.Conv ^ Enum_FbdValConv.Imme) & ~(Enum_FbdValConv.FallingEdge | Enum_FbdValConv.RisingEdge));
                        break;
                    case Enum_MUICommand.FbdConvertNot:
                        // Not is toggled the same way, and the edges are cleared too.
                        lad.CmdConv(fbdv, (fbdv.Conv ^ Enum_FbdValConv.Not) & ~(Enum_FbdValConv.FallingEdge | Enum_FbdValConv.RisingEdge));
                        break;
                    case Enum_MUICommand.FbdConvertFallingEdge:
                        // An edge replaces the whole conversion. A value that is exactly
                        // FallingEdge goes back to None, and any other value, including
                        // combinations with Not or Imme, becomes FallingEdge alone.
                        lad.CmdConv(fbdv, fbdv.Conv == Enum_FbdValConv.FallingEdge?Enum_FbdValConv.None:Enum_FbdValConv.FallingEdge);
                        break;
                    case Enum_MUICommand.FbdConvertRisingEdge:
                        lad.CmdConv(fbdv, fbdv.Conv == Enum_FbdValConv.RisingEdge ? Enum_FbdValConv.None : Enum_FbdValConv.RisingEdge);
                        break;
                    case Enum_MUICommand.FbdArgumentInsertInCurBase:
                        // The insertion goes into the value's own unit, which is addressed by that
                        // unit's net and cell.
                        lad.CmdInsertAE(fbdv.Parent.Parent, fbdv.Parent.X, fbdv.Parent.Y);
                        break;
                    case Enum_MUICommand.FbdArgumentInsertInNewArg:
                        // New-argument, new-base and removal commands are addressed by the spot
                        // cell (x, y) in the prepared net, not by the value's unit.
                        lad.CmdInsertAB(net, x , y);
                        break;
                    case Enum_MUICommand.FbdArgumentInsertInNewBase:
                        lad.CmdInsertAA(net, x, y);
                        break;
                    case Enum_MUICommand.FbdRemoveArgument:
                        lad.CmdRemoveA(net, x, y);
                        break;
            }
        }

        #endregion
    }
}
