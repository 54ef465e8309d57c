/*
 * Carries out one queued program task, with the case chosen by its kind E. The cases cover running
 * and undoing commands on the ladder, SFC and POU command stacks, converting between program
 * types, and compile checks that turn nets, SFC charts and the GCC log into error items. Others
 * queue GCC compile, link and objcopy steps on MC.Cpl, or do project save, load, find, replace,
 * import, export, compare and refresh work. Steps of one compile hand state on through the shared
 * project: CheckFuncBlock clears FbkErrorLog and Check waits for text to return, Check sets
 * IsCompileSuccessed for the Generate cases, and EndProgress reads the progress's IsSuccess.
 * Conversion keeps DABookAts ranges on their units by writing each range's index into Tick1, then
 * rebuilding the ranges from those tags. Window work is posted through MW.DispatcherInvoke;
 * startaction runs first, and endaction runs in the outer finally even after an exception has been
 * passed to MW.ShowError.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.STs;
using Draverio.Common.Compile;
using Draverio.Common.Mains;
using Draverio.Common.Mains.ErrorLists;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.STLs;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Progresses;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Core.Programs.SFCs;
using Draverio.Core.Programs.SFCs.Analyses2;
using Draverio.Core.Programs.STs;
using Draverio.Core.Programs.Converts.Logics;
using Draverio.Common.Collection;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.SFCs.Analyses;
using Draverio.Common.Programs.SFCs.Analyses2;
using Draverio.Core.Programs.Ladders.LadExs.DeviceVariables;
using Draverio.Common.Wizard;
using Draverio.Common.Wizard.Tancs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs;
using Draverio.Core.Compile;
using Draverio.Common.Compile.DirectlyAsse;
using System.Linq;
using Draverio.Common.Properties;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.FuncBlocks;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Syncs;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Libraries.Values;
using Draverio.Common.Files;
using Draverio.Common.Programs.Converts.Logics;
using Draverio.Common.Mains.Finds;
using static Draverio.Common.App;

namespace Draverio.Core.Programs.Syncs
{
    /// <summary>
    /// 同步进行任务
    /// </summary>
    public partial class ProgramSyncTask: IProgramSyncTask, IDisposable
    {
      
        /// <summary>
        /// 进行执行
        /// </summary>
        public virtual void Execute()
        {
            // startaction runs before the try block, so an exception it throws is not caught by
            // the handler below. In that case the finally is never entered, so endaction does not
            // run for this task either.
            if (startaction != null)
            {
                startaction.Invoke(this);
            }

        // Every case runs inside this try. An exception from any of them is shown through
        // MW.ShowError on the window's thread, and the finally then syncs the load progress,
        // starts MC.SDP after a Load and runs endaction.
        try{

            // The task kind E selects one case. A kind with no case falls to default and does
            // nothing, but the error-list pruning and the tree refresh after the switch still run
            // for it.
            switch( this.E)
            {
                default: break;

                // Modify runs the queued command on the SFC unit when sfcunit is set, and only
                // otherwise on the program. When cmd is null, or neither target exists, nothing
                // changes.
                case Enum_IProgramSyncTask.Modify:
                if (cmd != null)
                {
                    if (sfcunit != null)
                    {
                        sfcunit.CmdExecute(cmd);
                    }
                    else if ( lad != null) {
                        lad.CmdExecute(cmd);
                    }
                }
                break;

            // Undo and Redo act on the same target as Modify, with the SFC unit first. Each stores
            // the command returned by the stack in cmd, replacing the one the task was created
            // with.
            case Enum_IProgramSyncTask.Undo:
                if (sfcunit != null)
                {
                    cmd = sfcunit.CmdUndo();
                }
                else if (lad != null)
                {
                    cmd = lad.CmdUndo();
                }
                break;

            case Enum_IProgramSyncTask.Redo:
                if (sfcunit != null)
                {
                    cmd = sfcunit.CmdRedo();
                }
                else if (lad != null)
                {
                    cmd = lad.CmdRedo();
                }
                break;

            // The Sfc and CodeSys cases mirror the three cases above, but work on the program's
            // SFC chart (lad.Sfc) and POU (lad.Pou) stacks through sfccmd and poucmd. A program
            // without that part makes the case a no-op.
            case Enum_IProgramSyncTask.SfcModify:
                if (sfccmd != null)
                {
                    if (lad?.Sfc != null)
                    {
                        lad.Sfc.CmdExecute(sfccmd);
                    }
                }
                break;

            case Enum_IProgramSyncTask.SfcUndo:
                if (lad?.Sfc != null)
                {
                    sfccmd = lad.Sfc.CmdUndo();
                }
                break;

            case Enum_IProgramSyncTask.SfcRedo:
                if (lad?.Sfc != null)
                {
                    sfccmd = lad.Sfc.CmdRedo();
                }
                break;

                case Enum_IProgramSyncTask.CodeSysModify:
                if (poucmd != null)
                {
                    if (lad?.Pou != null)
                    {
                        lad.Pou.CmdExecute(poucmd);
                    }
                }
                break;

            case Enum_IProgramSyncTask.CodeSysUndo:
                if (lad?.Pou != null)
                {
                    poucmd = lad.Pou.CmdUndo();
                }
                break;

            case Enum_IProgramSyncTask.CodeSysRedo:
                if (lad?.Pou != null)
                {
                    poucmd = lad.Pou.CmdRedo();
                }
                break;

            // PreviewCheck runs the styling preview and then resets the STL checker.
            // StlChecker.Reset is a static call on the type, so it is not tied to this program; it
            // only runs when lad is set.
            case Enum_IProgramSyncTask.PreviewCheck:
                if (lad != null)
                {
                    _OtherCorpoStylelizePreview();
                    StlChecker.Reset();             

                }
                break;

            // Convert turns every net of the program into its STL form while keeping DABookAts
            // ranges on the same units. The steps run in a fixed order: clear Tick1 everywhere,
            // tag the units inside each range, convert, rebuild the ranges from the tags, then
            // check the STL, check the SFC and scan TECAM orders. Rebuilding before the tags are
            // written, or tagging after conversion, would attach ranges to the wrong units.
            case Enum_IProgramSyncTask.Convert:
            // This inner try keeps a conversion failure away from the outer handler: the message
            // is shown here instead. The finally below runs whether the conversion completed,
            // threw, or left early through the break on a failed net.
            try{

                if (lad != null)
                {
                    // progress is a CompileProgress only during a compile. Otherwise prog is null
                    // and the per-net progress count is skipped.
                    CompileProgress prog = progress as CompileProgress;
                    // flag starts true and each net's _Convert result is ANDed into it. One
                    // failing net therefore marks the whole program as not accepted and stops the
                    // checks that follow.
                    var flag = true;

                    // The ranges are copied to a list because DABookAts is cleared before
                    // conversion and refilled from this list afterwards. The position of a range
                    // in this list is the number written into Tick1.
                    var lisda = lad.DABookAts.ToList();

                    // Every unit of every net first gets Tick1 = -1. Units outside all ranges, and
                    // tags left over from an earlier task, are then ignored when the ranges are
                    // rebuilt.
                    for(int i = 0; i < lad.Count; i++)
                    {
                        var ln = lad[i];// ln LadNet
                        
                        switch(ln.ProgType)
                        {
                            case Enum_ProgramType.Lad:
                                foreach(var lu in ln.GetAll())
                                {
                                    // Ladder units come from GetAll and are reset directly, wire
                                    // pieces included.
                                    lu.Tick1 = -1;
                                }
                            break;
                            // An STL line has no grid cell of its own, so the tag goes on the
                            // ladder unit behind the line. Lines that are null or have no ladder
                            // unit are skipped.
                            case Enum_ProgramType.STL:
                                for(int j = 0; j < ln.StlNet.Count; j++)
                                {
                                    var su = ln.StlNet[j];// su StlUnit
                                    if (su != null && su.LadUnit != null)
                                    {
                                        su.LadUnit.Tick1 = -1;
                                    }
                                }
                            break;
                            // FBD units are reset through their ladder unit too. An FBD unit
                            // without one cannot carry a tag and is left out of range tracking.
                            case Enum_ProgramType.FBD:
                                foreach( var fu in ln.FbdNet.GetAll())
                                {
                                    if (fu.LadUnit != null)
                                    {
                                        fu.LadUnit.Tick1 = -1;
                                    }
                                }
                            break;
                        }
                    }

                    // The range index i becomes the tag. If two ranges overlap, the later range
                    // overwrites the earlier tag, so a unit inside both follows only the later
                    // range.
                    for( int i = 0; i < lisda.Count; i++)
                    {
                        var da = lisda[i];
                        // Nets are walked from N0 through N1. On the first net rows start at Y0,
                        // and on the last net rows stop before Y1. Example: N0 = 2, N1 = 4, Y0 = 3
                        // visits net 2 from row 3 to its full height, all of net 3, then net 4 up to Y1.
                        for( int j = da.N0; j <= da.N1; j++)
                        {
                            var ln = lad[j];
                            if (ln != null)
                            {
                                int k0 = 0;
                                // k1 is an exclusive row bound: the net height for ladder, the
                                // line count for STL and the FBD grid height for FBD. It is
                                // narrowed to Y1 on the range's last net, as k0 is raised to Y0 on
                                // its first.
                                var k1 = ln.Height;

                                switch( ln.ProgType)
                                {
                                    case Enum_ProgramType.STL: 
                                        k1 = ln.StlNet.Count;
                                    break;

                                    case Enum_ProgramType.FBD: 
                                        k1 = ln.FbdNet.Height;
                                    break;
                                }
                
                                if ( j == da.N0)
                                {
                                    k0 = da.Y0;
                                }
                                if ( j == da.N1)
                                {
                                    k1 = da.Y1;
                                }
                    
                                switch( ln.ProgType)
                                {
                                    case Enum_ProgramType.Lad:
                                        // GetR receives k1 - 1 as its last row, which matches the
                                        // STL loop's k < k1. Horizontal and vertical wire pieces
                                        // are left untagged, so they never shape a rebuilt range.
                                        foreach(var lu in ln.GetR(0,ln.Width-1,k0,k1-1))
                                        {
                                            if (lu.IsHLine)
                                            {
                                                continue;
                                            }
                                            if (lu.IsVLine)
                                            {
                                                continue;
                                            }
                                            lu.Tick1 = i;
                                        }
                                    break;
                                    case Enum_ProgramType.STL:
                                        for(int k = k0; k < k1; k++)
                                        {
                                            var su = ln.StlNet[k];// su StlUnit
                                            if (su != null && su.LadUnit != null)
                                            {
                                                su.LadUnit.Tick1 = i;
                                            }
                                        }
                                    break;
                                    case Enum_ProgramType.FBD:
                                        foreach(var fu in ln.FbdNet.GetR(0,ln.Width-1,k0,k1-1))
                                        {
                                            if (fu.LadUnit != null)
                                            {
                                                fu.LadUnit.Tick1 = i;
                                            }
                                        }
                                    break;
                                }
                            }
                        }
                    }

                    // DABookAts is emptied before conversion, so no stored range refers to units
                    // while the nets are rewritten. Ranges are added back from lisda only after
                    // they are rebuilt from the tags.
                    lad.DABookAts.Clear();
                    // The LogicCore is created over this program and disposed when the using block
                    // ends. It exists only while this program's nets are converted.
                    using( ILogicCore lc = new LogicCore(lad))
                    {
                        // The program's command history is reset first. For an FBD program the
                        // preferred positions are then updated; both happen before any net is
                        // converted.
                        lad.CmdReset();
                        if (lad.ProgType == Enum_ProgramType.FBD)
                        {
                            lad.Fbd.UpdatePositionPreferred();
                        }

                        for(int i = 0; i < lad.Count; i++)
                        {
                            var ln = lad[i];
                            // Each net is converted to STL with false as the last argument,
                            // whereas Change_ProgramType passes true. The result is ANDed into
                            // flag, and a compile progress counts one more finished net.
                            flag &= _Convert(lc, ln, Enum_ProgramType.STL, false);
                            if ( prog != null)
                            {
                                prog.LadNetFinished++;
                            }
                        }
                    }
                    
                    // Each range is reset to an empty sentinel: N0 = int.MaxValue, N1 =
                    // int.MinValue, Y0 = int.MaxValue and Y1 = int.MinValue. The first tagged unit
                    // found sets them through Math.Min and Math.Max, and a range no unit carries
                    // keeps N0 > N1.
                    foreach( var da in lisda)
                    {
                        da.N0 = int.MaxValue;
                        da.N1 = int.MinValue;
                        da.Y0 = int.MaxValue;
                        da.Y1 = int.MinValue;
                    }

                    // Ranges are rebuilt from the converted nets. Units whose tag is negative or
                    // not a valid lisda index are skipped. Example: units tagged 0 on net 2 at
                    // rows 3 and 6 give N0 = N1 = 2, Y0 = 3 and Y1 = 7, because Y1 is stored one
                    // past the last row.
                    for(int i = 0; i < lad.Count; i++)
                    {
                        var ln = lad[i];
                        switch( ln.ProgType)
                        {
                            case Enum_ProgramType.Lad:
                                foreach(var lu in ln.GetAll())
                                {
                                    if (lu.Tick1 < 0)
                                    {
                                        continue;
                                    }
                                    if ( lu.Tick1 >= lisda.Count)
                                    {
                                        continue;
                                    }
                                    var da = lisda[lu.Tick1];
                                    da.N0 = Math.Min(da.N0, ln.ID);
                                    da.N1 = Math.Max(da.N1, ln.ID);
                                    // Y0 is only lowered by units on the range's current first
                                    // net, and Y1 is only raised by units on its current last net.
                                    // Rows on nets strictly between them do not change the row
                                    // bounds.
                                    if( ln.ID == da.N0)
                                    {
                                        da.Y0 = Math.Min(da.Y0, lu.Y);
                                    }
                                    if ( ln.ID == da.N1)
                                    {
                                        da.Y1 = Math.Max(da.Y1, lu.Y + 1);
                                    }
                                }
                            break;
                            case Enum_ProgramType.STL:
                                for(int k = 0; k < ln.StlNet.Count; k++)
                                {
                                    // For STL, the row is the STL line's ID, so after conversion a
                                    // range covers the same lines by their position in the text.
                                    // Lines without a ladder unit or without a valid tag do not
                                    // count.
                                    var su = ln.StlNet[k];// su StlUnit
                                    if (su == null)
                                    {
                                        continue;
                                    }
                                    if (su.LadUnit == null)
                                    {
                                        continue;
                                    }
                                    if (su.LadUnit.Tick1 < 0)
                                    {
                                        continue;
                                    }
                                    if ( su.LadUnit.Tick1 >= lisda.Count)
                                    {
                                        continue;
                                    }
                                    var da = lisda[su.LadUnit.Tick1];
                                    da.N0 = Math.Min(da.N0, ln.ID);
                                    da.N1 = Math.Max(da.N1, ln.ID);
                                    if( ln.ID == da.N0)
                                    {
                                        da.Y0 = Math.Min(da.Y0, su.ID);
                                    }
                                    if ( ln.ID == da.N1)
                                    {
                                        da.Y1 = Math.Max(da.Y1, su.ID + 1);
                                    }
                                }
                            break;
                            case Enum_ProgramType.FBD:
                                // FBD units contribute their grid row Y and Y + 1 in the same way
                                // ladder units do, through the tag on their ladder unit.
                                foreach(var fu in ln.FbdNet.GetAll())
                                {
                                    if (fu.LadUnit == null)
                                    {
                                        continue;
                                    }
                                    if (fu.LadUnit == null)
                                    {
                                        continue;
                                    }
                                    if (fu.LadUnit.Tick1 < 0)
                                    {
                                        continue;
                                    }
                                    if ( fu.LadUnit.Tick1 >= lisda.Count)
                                    {
                                        continue;
                                    }
                                    var da = lisda[fu.LadUnit.Tick1];
                                    da.N0 = Math.Min(da.N0, ln.ID);
                                    da.N1 = Math.Max(da.N1, ln.ID);
                                    if( ln.ID == da.N0)
                                    {
                                        da.Y0 = Math.Min(da.Y0, fu.Y);
                                    }
                                    if ( ln.ID == da.N1)
                                    {
                                        da.Y1 = Math.Max(da.Y1, fu.Y + 1);
                                    }
                                }
                            break;
                        }
                    }

                    // Only ranges some unit still carries go back into DABookAts. N0 > N1 means no
                    // unit was found, and a range on a single net with Y0 > Y1 is rejected too.
                    // The order of DABookAts follows lisda, the order before conversion.
                    foreach( var da in lisda)
                    {
                        if (da.N0 > da.N1)
                        {
                            continue;
                        }
                        if ( da.N0 == da.N1)
                        {
                            if (da.Y0 > da.Y1)
                            {
                                continue;
                            }
                        }
                        lad.DABookAts.Add(da);
                    }

                    // The conversion result is stored on the ladder program or on its FBD,
                    // depending on the program type. For any other type, flag only decides whether
                    // the checks below run.
                    if ( lad.ProgType == Enum_ProgramType.Lad)
                    {
                        lad.IsAccepted = flag;
                    }
                    if ( lad.ProgType == Enum_ProgramType.FBD)
                    {
                        lad.Fbd.IsAccepted = flag;
                    }

                    // When any net failed, this break leaves the switch. The STL check, SFC check
                    // and TECAM scan are then skipped, while the finally above still runs
                    // _OtherCorpoStylelize.
                    if (!flag)
                    {
                        break;
                    }

                    // The STL checker runs on the converted program, and its verdict goes to the
                    // program's STL and to every STL net, which also clears their modified flags.
                    // The loop indexes lad.Stl with lad.Count, so the STL view is expected to hold
                    // one net per ladder net.
                    using( IStlChecker sc = new StlChecker( lad.Stl))
                    {
                            lad.Stl.IsModified = false;
                            lad.Stl.IsAccepted = sc.Check();
                            for( int ii = 0; ii < lad.Count; ii++)
                            {
                                var ln = lad.Stl[ii];
                                ln.IsModified = false;
                                ln.IsAccepted = lad.Stl.IsAccepted;                                
                            }
                    }
                
                    // SFC errors come from GetErrors first. Only when it reports none are unit
                    // execution errors added and step stores bound, so structural errors are
                    // reported on their own.
                    if( lad.Sfc != null)
                    {
                        var sfc = lad.Sfc;
                        var lise = sfc.GetErrors();
                        var vs = sfc.Lad.Parent.VS;
                        var siz = lise.Count();
                        if ( siz == 0)
                        {
                            foreach(ISfcUnitExe ue in sfc.GetUnitExes())
                            {
                                // Each SFC unit execution object carrying an Error adds it to the
                                // same list, after the structural check found nothing.
                                if ( ue.Error != null)
                                {
                                    lise.Add(ue.Error);
                                }
                            }

                            foreach(var u in sfc.GetAll())
                            {
                                if ( u == null)
                                {
                                    continue;
                                }
                                // Only Step and Start units get a store. Any other type, or a unit
                                // whose Type is null, is skipped.
                                if (u.Type?.E != Enum_SfcType.Step)
                                {
                                    if (u.Type?.E != Enum_SfcType.Start)
                                    {
                                        continue;
                                    }
                                }
                                // The store name is "S" followed by the unit's Arg0, fetched as a
                                // Bool store from the project's value store. Example: a step whose
                                // Arg0 is 12 is bound to the store named S12.
                                var ivs = vs.GetStore(string.Format("S{0}", u.Arg0), Draverio.Core.Programs.Values.ValDataType.Bool);
                                ((SfcUnit)u).Store = ivs; 
                            }


                        }
                    
                        // Any SFC error, from either source, turns the program's STL acceptance
                        // false even when the STL check passed. The collected list then replaces
                        // sfc.Errors, which the Check task reads later.
                        lad.Stl.IsAccepted &= lise.Count() == 0;
                        sfc.Errors = lise;
                    
                    }
                
                    // TECAM orders are checked across all programs of the project, not just this
                    // one, and only in used nets. The first TECAM unit seen with an order claims
                    // it; each later unit with the same order gets an ExError. Example: orders 1,
                    // 2, 1 in scan order flag only the third unit.
                    List<int> _metas = new List<int>();
                    foreach( Draverio.Common.Programs.Ladders.ILad ld in lad.Parent.Lads)
                    {
                        for( int ii = 0; ii < ld.Stl.Count; ii++)
                        {
                            var sn = ld.Stl[ii];
                            if ( sn.LadNet.IsUsed)
                            {
                                for( int ij = 0; ij < sn.Count; ij++)
                                {
                                    var su = sn[ij];
                                    if (su.Type.E == Enum_IStlUnitType.TECAM)
                                    {
                                        // A TECAM line's ladder unit is expected to carry a
                                        // TECAMDataSet in Ex. A different type makes the cast
                                        // throw, and the catch below shows the message.
                                        var ds = (TECAMDataSet)su.LadUnit.Ex;
                                        if ( _metas == null || !_metas.Contains(ds.Order))
                                        {
                                            _metas.Add(ds.Order);
                                            continue;
                                        }
                                        // The duplicate error replaces any error the unit carried,
                                        // using the resource text as the message with no arguments
                                        // filled in.
                                        su.LadUnit.Error = new LadError( Enum_ILadError.ExError, string.Format( Common.Properties.Resources.TECAMDATASET_OrderDuplicated));
                                    }
                                }
                            }
                        }
                    }
                }

            } catch( Exception exce) {
                        // The message is shown on the window's thread and the exception is not
                        // rethrown. The case then ends normally, and the pruning and tree refresh
                        // after the switch still run.
                        Exception err = exce;
                        MW.DispatcherInvoke(()=>{
                            MW.ShowError(err.Message);
                        });
                }finally{

                    _OtherCorpoStylelize();


                }
                break;

                // CheckFuncBlock writes the function-block C source and queues its build. It
                // clears FbkErrorLog first, keeping the old text in porlogerror, so the waiting
                // Check task cannot read an old log. With a project open, each path below queues a
                // build, writes a marker or restores the old log.
                case Enum_IProgramSyncTask.CheckFuncBlock:
                    var curprog = MC.Pro;

                    if ( curprog != null)
                    {
                        var porlogerror = curprog.FbkErrorLog;
                        curprog.FbkErrorLog = null;
                        // With direct machine binary creation and CALLM unused, the block source
                        // is not built at all unless a library is being created.
                        if (DAS.IsDirectlyCreateMachineBinary())
                        {
                            if (!DAS.UsedCallm)
                            {
                                if ( Common.App.MC.Pro.CreatingLibrary == null)
                                {
                                    // A non-empty marker is written before leaving, so a Check
                                    // task waiting on FbkErrorLog can go on.
                                    curprog.FbkErrorLog = "CALLM not used.";
                                    break;
                                }
                            }
                        }

                        var cpu = curprog.Device.Cpu;
                 
                        // Build files use fixed names under CompileSystem.Dir_Build: downf.c is
                        // written by the project, downf.s and downf.o come from the compiler, and
                        // downf.o.d is the dependency file given to single-step compile tasks.
                        var downfs = string.Format( "{0}\\downf.c", CompileSystem.Dir_Build);
                        var downss = string.Format( "{0}\\downf.s", CompileSystem.Dir_Build);
                        var downos = string.Format( "{0}\\downf.o", CompileSystem.Dir_Build);
                        var downos_d = string.Format( "{0}.d", downos);
                        // The C source is written on every run, but build steps are queued only
                        // while FbkCFile is empty. A set FbkCFile sends control to the last else,
                        // which restores the earlier log instead of queuing a build.
                        curprog.ToFbkCFinal( downfs);
                        if (string.IsNullOrEmpty(curprog.FbkCFile))
                        {
                            curprog.FbkCFile = downfs;
                            // A Linux CPU gets no assembly or object files here. The marker
                            // written in its else branch lets Check go on without a build log.
                            if ( cpu.Platform != Enum_DeviceCpuPlatform.Linux)
                            {
                                curprog.FbkSFile = downss;
                                curprog.FbkOFile = downos;

                                // For HPM devices the build is split into a C-to-assembly task and
                                // an assembly-to-object task, both critical. If either factory
                                // result is not a GccTask, a single critical C-to-object task is
                                // queued instead.
                                if ( curprog.Device.IsHPM)
                                {
                                    var gt1 = MC.Cpl.CreateGccCSTask( Dev, downfs, downss) as GccTask;
                                    var gt2 = MC.Cpl.CreateGccSODTask( Dev, downss, downos, downos_d) as GccTask;
                                    if ( gt1 != null && gt2 != null)
                                    {

                                        gt1.IsCritical = true;
                                        gt2.IsCritical = true;
                                        MC.Cpl.Add( gt1);
                                        MC.Cpl.Add( gt2);
                                    }
                                    else
                                    {
                                        var gt = MC.Cpl.CreateGccCODTask( Dev, downfs, downos, downos_d) as GccTask;
                                        gt.IsCritical = true;
                                        MC.Cpl.Add( gt);
                                    }
                                
                                }
                                else
                                {
                                    // A non-traditional CPU under the relink-EABI strategy, or
                                    // while generating auxiliaries, gets two tasks built from the
                                    // CPU's LadderConfigs. The first compiles downf.c to downf.s
                                    // with GccArg.S; the second assembles downf.s to downf.o. FI
                                    // and FO hold the index of the source and target just added,
                                    // and -1 leaves that side unpaired.
                                    if ( !curprog.Device.Cpu.Tranditional && ( CompileSystem.IsRelinkEabiStrategy || CompileSystem.IsGeneratingAuxiliaries))
                                    {
                                        var gt2302 = MC.Cpl.CreateGccTask(Dev, cpu) as GccTask;
                                        gt2302.IsCritical = true;
                                        foreach( var it in cpu.LadderConfigs)
                                        {
                                            it.Apply( gt2302, false);
                                        }
                    
                                        gt2302.SourceFiles.Add( downfs);
                                        gt2302.TargetFiles.Add( downss);
                                        gt2302.Args.Add( GccArg.S);
                                        gt2302.Args.Add( new GccArg( gt2302, "-c"){ FI = gt2302.SourceFiles.Count() - 1, FO = -1});
                                        gt2302.Args.Add( new GccArg( gt2302, "-o"){ FI = -1, FO = gt2302.TargetFiles.Count() - 1});

                                        MC.Cpl.Add( gt2302);


                                        gt2302 = MC.Cpl.CreateGccTask(Dev, cpu) as GccTask;
                                        gt2302.IsCritical = true;
                                        foreach( var it in cpu.LadderConfigs)
                                        {
                                            it.Apply( gt2302, false);
                                        }
                                        gt2302.SourceFiles.Add( downss);
                                        gt2302.TargetFiles.Add( downos);
                                        gt2302.Args.Add( new GccArg( gt2302, "-c"){ FI = gt2302.SourceFiles.Count() - 1, FO = -1});
                                        gt2302.Args.Add( new GccArg( gt2302, "-o"){ FI = -1, FO = gt2302.TargetFiles.Count() - 1});
                                    
                                        MC.Cpl.Add( gt2302);

                                    }
                                    else
                                    {
                                        // Every other CPU gets one critical C-to-object task that
                                        // also writes the dependency file.
                                        var gt = MC.Cpl.CreateGccCODTask( Dev, downfs, downos, downos_d) as GccTask;
                                        gt.IsCritical = true;
                                        MC.Cpl.Add( gt);
                                    }
                                
                                }

                
                            }                        
                            else
                            {
                                curprog.FbkErrorLog = "Linux";
                            }
                        }
                        else
                        {
                            // FbkCFile was already set, so no build is queued. The log from before
                            // this task is put back for Check to read.
                            curprog.FbkErrorLog = porlogerror;
                        }


                    }

                break;

                // CheckLibraries reconciles each library memory region with what the libraries
                // use. Ranges that are global memory or pulse allocate index are switched to
                // private mode before the share test. Only a region that is itself global memory
                // or a pulse allocate index grows to the shared sum when the sum is larger.
                // Example: shared ranges of 10 and 20 over a region of 16 raise it to 30.
                case Enum_IProgramSyncTask.CheckLibraries:
            
                    var prot =  MC.Pro;

                    // For each library memory region, c sums the counts of every library range
                    // shared (Shared) over that base and block.
                    foreach(var lt in prot.LibMems)
                    {
                        var c = 0;
                        foreach( var lb in prot.Libs)
                        {
                            var vr = lb.GetRange( lt.Bas, lt.Block);
                            if (vr.IsGlobalMemory())
                            {
                    
                                vr.SetPrivateMode();

                            }
                            if( vr.IsPulseAllocateIndex())
                            {
                                vr.SetPrivateMode();
                            }
                            if ( vr.ShareMode.E != Enum_LibValRangeShareMode.Shared)
                            {
                                continue;
                            }
                            c += vr.Count;
                        }

                        // A region is never shrunk here. When the sum is at or below its count, or
                        // the region is of another kind, its count stays as it was.
                        if( c > lt.Count)
                        {
                            if ( lt.IsGlobalMemory())
                            {
                                lt.Count = c;
                            }
                            else if ( lt.IsPulseAllocateIndex())
                            {
                                lt.Count = c;
                            }
                        }

                    }                

                break;

                // CheckMultiReference marks repeated writers of one address with warnings. Only
                // units in used nets count. The first matching unit for an address is left alone,
                // and each later one gets the error unless it already has one; a unit with an
                // existing error still counts toward the total.
                case Enum_IProgramSyncTask.CheckMultiReference:

                    // ErrorTalker may be null, in which case each LadError is made with a null
                    // message through the ?. call.
                    var up = MC.Pro.VS.ErrorTalker;



                    // 线圈的数量不能大于1
                    if ( MC.GS.IsCheckCoil)
                    {
                        // The coil check covers every base type whose default data type is BOOL.
                        // Bases without a default data type are skipped.
                        foreach( var vb in App.VS.GetBaseTypes())
                        {
                            if (vb.DefaultDataType == null)
                            {
                                continue;
                            }
                            if (vb.DefaultDataType.E != Enum_IValDataType.BOOL)
                            {
                                continue;
                            }

                            // Each value info in the base's segment tree lists its references in
                            // LadVals, and c counts those on OUT units only. Example: three OUT
                            // coils on one address leave the first unchanged and mark the second
                            // and third with MultiCoil.
                            var st = App.VS.GetSegTree(vb);
                            foreach( var vi in st.Values)
                            {
                                int c = 0;
                                foreach( var lv in vi.LadVals)
                                {
                                    if (lv.Parent == null)
                                    {
                                        continue;
                                    }
                                    if (lv.Parent.Parent == null)
                                    {
                                        continue;
                                    }
                                    if ( !lv.Parent.Parent.IsUsed)
                                    {
                                        continue;
                                    }
                                    if ( lv.Parent.Type.E != Enum_ILadUnitType.OUT)
                                    {
                                        continue;
                                    }
                                    c += 1;
                                    if ( c <= 1)
                                    {
                                        continue;
                                    }
                                    if( lv.Parent.Error != null)
                                    {
                                        continue;
                                    }
                                    lv.Parent.Error = new LadError( Enum_ILadError.MultiCoil, up?.GetMessage(Enum_ILadError.MultiCoil, lv.Parent, lv));

                                }


                            }
                        }
                    }

                    // The timer check reads the segment tree of base "TV" and counts TON, SMR and
                    // SS units whose reference is their operand with ID 0. A use of the address in
                    // any other operand, or by another unit type, is not counted.
                    if ( MC.GS.IsCheckTimer)
                    {
                        
                        {                        
                            var st = App.VS.GetSegTree(App.VS.GetBase("TV"));
                            foreach( var vi in st.Values)
                            {
                                int c = 0;
                                foreach( var lv in vi.LadVals)
                                {
                                    if (lv.Parent == null)
                                    {
                                        continue;
                                    }
                                    if (lv.Parent.Parent == null)
                                    {
                                        continue;
                                    }
                                    if ( !lv.Parent.Parent.IsUsed)
                                    {
                                        continue;
                                    }

                                    var lt = lv.Parent.Type.E;

                                    if ( lt != Enum_ILadUnitType.TON && lt != Enum_ILadUnitType.SMR && lt != Enum_ILadUnitType.SS)
                                    {
                                        continue;
                                    }
                                    if (lv.ID != 0)
                                    {
                                        continue;
                                    }
                                    c += 1;
                                    if ( c <= 1)
                                    {
                                        continue;
                                    }
                                    if( lv.Parent.Error != null)
                                    {
                                        continue;
                                    }
                                    lv.Parent.Error = new LadError( Enum_ILadError.MultiTimer, up?.GetMessage(Enum_ILadError.MultiTimer, lv.Parent, lv));
                                    continue;
                                }


                            }
                        }
                    }

                    // The counter check reads base "CV" for CTU, CTD, CTUD and CTERC units, on
                    // operand ID 0 as for timers. Repeats get MultiCounter.
                    if ( MC.GS.IsCheckCounter)
                    {
                        
                        {                        
                            var st = App.VS.GetSegTree(App.VS.GetBase("CV"));
                            foreach( var vi in st.Values)
                            {
                                int c = 0;
                                foreach( var lv in vi.LadVals)
                                {
                                    if (lv.Parent == null)
                                    {
                                        continue;
                                    }
                                    if (lv.Parent.Parent == null)
                                    {
                                        continue;
                                    }
                                    if ( !lv.Parent.Parent.IsUsed)
                                    {
                                        continue;
                                    }

                                    var lt = lv.Parent.Type.E;


                                    if ( lt != Enum_ILadUnitType.CTU && lt != Enum_ILadUnitType.CTD && lt != Enum_ILadUnitType.CTUD && lt != Enum_ILadUnitType.CTERC)
                                    {
                                        continue;
                                    }
                                    if (lv.ID != 0)
                                    {
                                        continue;
                                    }
                                    c += 1;
                                    if ( c <= 1)
                                    {
                                        continue;
                                    }
                                    if( lv.Parent.Error != null)
                                    {
                                        continue;
                                    }
                                    lv.Parent.Error = new LadError( Enum_ILadError.MultiCounter, up?.GetMessage(Enum_ILadError.MultiCounter, lv.Parent, lv));


                                }


                            }
                            
                          
                        }

                        {                        
                            // Under the same counter setting, HSCS units on base "X" at operand ID
                            // 0 are checked as well. Their repeats are also marked MultiCounter,
                            // not given a kind of their own.
                            var st = App.VS.GetSegTree(App.VS.GetBase("X"));
                            foreach( var vi in st.Values)
                            {
                                int c = 0;
                                foreach( var lv in vi.LadVals)
                                {
                                    if (lv.Parent == null)
                                    {
                                        continue;
                                    }
                                    if (lv.Parent.Parent == null)
                                    {
                                        continue;
                                    }
                                    if ( !lv.Parent.Parent.IsUsed)
                                    {
                                        continue;
                                    }
                                    if ( lv.Parent.Type.E != Enum_ILadUnitType.HSCS)
                                    {
                                        continue;
                                    }
                                    if ( lv.ID != 0)
                                    {
                                        continue;
                                    }

                                    c += 1;
                                    if ( c <= 1)
                                    {
                                        continue;
                                    }
                                    if( lv.Parent.Error != null)
                                    {
                                        continue;
                                    }
                                        lv.Parent.Error = new LadError( Enum_ILadError.MultiCounter, up?.GetMessage(Enum_ILadError.MultiCounter, lv.Parent, lv));
                                }

                            }    

                        }

                    }
                break;
            

                // Change_ProgramType converts nets to newprogtype with the same range bookkeeping
                // as Convert: reset the tags, tag units by range index, convert, rebuild, and keep
                // ranges that are not empty. It differs in converting only NetRange when one is
                // set, passing true to _Convert and ignoring its result, and styling before the
                // ranges are rebuilt.
                case Enum_IProgramSyncTask.Change_ProgramType:
                    if ( lad != null)
                    {
                        // The styling preview runs before the ranges are copied and the nets
                        // converted, and _OtherCorpoStylelize follows the conversion. This is the
                        // same order the OtherCorpoStylelize case uses.
                        _OtherCorpoStylelizePreview();

                        // 备份映射区域                    
                        var lisda = lad.DABookAts.ToList();

                        for(int i = 0; i < lad.Count; i++)
                        {
                            var ln = lad[i];// ln LadNet
                        
                            switch(ln.ProgType)
                            {
                                case Enum_ProgramType.Lad:
                                    foreach(var lu in ln.GetAll())
                                    {
                                        lu.Tick1 = -1;
                                    }
                                break;
                                case Enum_ProgramType.STL:
                                    for(int j = 0; j < ln.StlNet.Count; j++)
                                    {
                                        var su = ln.StlNet[j];// su StlUnit
                                        if (su != null && su.LadUnit != null)
                                        {
                                            su.LadUnit.Tick1 = -1;
                                        }
                                    }
                                break;
                                case Enum_ProgramType.FBD:
                                    foreach( var fu in ln.FbdNet.GetAll())
                                    {
                                        if (fu.LadUnit != null)
                                        {
                                            fu.LadUnit.Tick1 = -1;
                                        }
                                    }
                                break;
                            }
                        }

                        // 包括什么范围 则备份什么范围
                        for( int i = 0; i < lisda.Count; i++)
                        {
                            var da = lisda[i];
                            for( int j = da.N0; j <= da.N1; j++)
                            {
                                var ln = lad[j];
                                if (ln != null)
                                {
                                    int k0 = 0;
                                    var k1 = ln.Height;

                                    switch( ln.ProgType)
                                    {
                                        case Enum_ProgramType.STL: 
                                            k1 = ln.StlNet.Count;
                                        break;

                                        case Enum_ProgramType.FBD: 
                                            k1 = ln.FbdNet.Height;
                                        break;
                                    }
                
                                    if ( j == da.N0)
                                    {
                                        k0 = da.Y0;
                                    }
                                    if ( j == da.N1)
                                    {
                                        k1 = da.Y1;
                                    }
                    
                                    switch( ln.ProgType)
                                    {
                                        case Enum_ProgramType.Lad:
                                            foreach(var lu in ln.GetR(0,ln.Width-1,k0,k1-1))
                                            {
                                                if (lu.IsHLine)
                                                {
                                                    continue;
                                                }
                                                if (lu.IsVLine)
                                                {
                                                    continue;
                                                }
                                                lu.Tick1 = i;
                                            }
                                        break;
                                        case Enum_ProgramType.STL:
                                            for(int k = k0; k < k1; k++)
                                            {
                                                var su = ln.StlNet[k];// su StlUnit
                                                if (su != null && su.LadUnit != null)
                                                {
                                                    su.LadUnit.Tick1 = i;
                                                }
                                            }
                                        break;
                                        case Enum_ProgramType.FBD:
                                            foreach(var fu in ln.FbdNet.GetR(0,ln.Width-1,k0,k1-1))
                                            {
                                                if (fu.LadUnit != null)
                                                {
                                                    fu.LadUnit.Tick1 = i;
                                                }
                                            }
                                        break;
                                    }
                                }
                            }
                        }

                        // 计算数据范围
                        lad.DABookAts.Clear();
                        using( ILogicCore lc = new LogicCore(lad))
                        {
                            lad.CmdReset();
                            if (lad.ProgType == Enum_ProgramType.FBD)
                            {
                                lad.Fbd.UpdatePositionPreferred();
                            }
                            // NetRange limits conversion to NetCount nets starting at NetStart.
                            // Example: NetStart = 3 and NetCount = 2 convert nets 3 and 4; without
                            // NetRange every net is converted. The tag reset and the range rebuild
                            // still cover all nets.
                            int netstart = 0;
                            int netcount = lad.Count;
                            if ( NetRange != null)
                            {
                                netstart = NetRange.NetStart;
                                netcount = NetRange.NetCount;
                            }
                            for(int i = netstart; i < netstart + netcount; i++)
                            {
                                var ln = lad[i];
                                _Convert(lc, ln, newprogtype, true);
                                
                            }
                        }                 
                        _OtherCorpoStylelize();  


                        foreach( var da in lisda)
                        {
                            da.N0 = int.MaxValue;
                            da.N1 = int.MinValue;
                            da.Y0 = int.MaxValue;
                            da.Y1 = int.MinValue;
                        }

                        // The rebuild works exactly as in Convert. Tags of -1 or past the end of
                        // lisda are skipped, Y0 is taken on the range's first net and Y1, one past
                        // the row, on its last net.
                        for(int i = 0; i < lad.Count; i++)
                        {
                            var ln = lad[i];
                            switch( ln.ProgType)
                            {
                                case Enum_ProgramType.Lad:
                                    foreach(var lu in ln.GetAll())
                                    {
                                        if (lu.Tick1 < 0)
                                        {
                                            continue;
                                        }
                                        if ( lu.Tick1 >= lisda.Count)
                                        {
                                            continue;
                                        }
                                        var da = lisda[lu.Tick1];
                                        da.N0 = Math.Min(da.N0, ln.ID);
                                        da.N1 = Math.Max(da.N1, ln.ID);
                                        if( ln.ID == da.N0)
                                        {
                                            da.Y0 = Math.Min(da.Y0, lu.Y);
                                        }
                                        if ( ln.ID == da.N1)
                                        {
                                            da.Y1 = Math.Max(da.Y1, lu.Y + 1);
                                        }
                                    }
                                break;
                                case Enum_ProgramType.STL:
                                    for(int k = 0; k < ln.StlNet.Count; k++)
                                    {
                                        var su = ln.StlNet[k];// su StlUnit
                                        if (su == null)
                                        {
                                            continue;
                                        }
                                        if (su.LadUnit == null)
                                        {
                                            continue;
                                        }
                                        if (su.LadUnit.Tick1 < 0)
                                        {
                                            continue;
                                        }
                                        if ( su.LadUnit.Tick1 >= lisda.Count)
                                        {
                                            continue;
                                        }
                                        var da = lisda[su.LadUnit.Tick1];
                                        da.N0 = Math.Min(da.N0, ln.ID);
                                        da.N1 = Math.Max(da.N1, ln.ID);
                                        if( ln.ID == da.N0)
                                        {
                                            da.Y0 = Math.Min(da.Y0, su.ID);
                                        }
                                        if ( ln.ID == da.N1)
                                        {
                                            da.Y1 = Math.Max(da.Y1, su.ID + 1);
                                        }
                                    }
                                break;
                                case Enum_ProgramType.FBD:
                                    foreach(var fu in ln.FbdNet.GetAll())
                                    {
                                        if (fu.LadUnit == null)
                                        {
                                            continue;
                                        }
                                        if (fu.LadUnit == null)
                                        {
                                            continue;
                                        }
                                        if (fu.LadUnit.Tick1 < 0)
                                        {
                                            continue;
                                        }
                                        if ( fu.LadUnit.Tick1 >= lisda.Count)
                                        {
                                            continue;
                                        }
                                        var da = lisda[fu.LadUnit.Tick1];
                                        da.N0 = Math.Min(da.N0, ln.ID);
                                        da.N1 = Math.Max(da.N1, ln.ID);
                                        if( ln.ID == da.N0)
                                        {
                                            da.Y0 = Math.Min(da.Y0, fu.Y);
                                        }
                                        if ( ln.ID == da.N1)
                                        {
                                            da.Y1 = Math.Max(da.Y1, fu.Y + 1);
                                        }
                                    }
                                break;
                            }
                        }

                        foreach( var da in lisda)
                        {
                            if (da.N0 > da.N1)
                            {
                                continue;
                            }
                            if ( da.N0 == da.N1)
                            {
                                if (da.Y0 > da.Y1)
                                {
                                    continue;
                                }
                            }
                            lad.DABookAts.Add(da);
                        }

                        // When this task is one of several subroutine conversions, each adds one
                        // to Finished, and the task that reaches Total closes the dialog on the
                        // window's thread. Example: with Total = 3, the third finished task closes
                        // it.
                        if ( progress is CreateSubroutineProgress)
                        {
                            var prog = (CreateSubroutineProgress)progress;
                            prog.Finished += 1;
                            if ( prog.Finished >= prog.Total)
                            {
                                MW.DispatcherInvoke(()=>{
                                    MW.DialogClose();
                                });
                            }
                        }

                        // _UpdateAfterTask is posted after every program type change, whether or
                        // not a subroutine progress is attached.
                        MW.DispatcherInvoke(new Action( _UpdateAfterTask));
                    
                    }

                break;

                // Check gathers every error and warning of the project into items, after
                // CheckFuncBlock has handed over the function-block build log. The sources, in
                // order, are: program nets, SFC errors, the GCC log mapped back into function
                // blocks, attribute and reference checks, relink failures, then Modbus and SDO
                // Modbus entries. The list goes to the window in one call at the end.
                case Enum_IProgramSyncTask.Check:
                
                    var pc = MC.Pro;
                    // pc and cpur are declared in this case and reassigned by the Generate cases
                    // below, since all cases share one switch scope.
                    var cpur = pc?.Device?.Cpu;

                    if ( pc != null)
                    {
                        var mapper = new GccMapper();
                        mapper.LoadMapFromVersion(Common.App.Version_Iap);
                        // This worker polls every 100 ms until FbkErrorLog is non-empty.
                        // CheckFuncBlock clears the log and only puts text back through a build
                        // result or the markers "CALLM not used." and "Linux". A null or empty log
                        // keeps this loop waiting.
                        while ( string.IsNullOrEmpty(pc.FbkErrorLog))
                        {
                            Thread.Sleep(100);
                        }

                        // With a CompileProgress, error gathering is flagged and LadNetFinished
                        // restarts at 0. It then counts used nets again, after Convert counted
                        // them during conversion.
                        var cprog = progress as CompileProgress;
                        var items = new List<IErrorItem>();
                        // errc and warc are the window's factories for error and warning items.
                        // Every item in the list is created through one of them.
                        var errc = MW.GetErrorItemCreator();
                        var warc = MW.GetWarningItemCreator();
                        if ( cprog != null)
                        {
                            cprog.IsGatherError = true;
                            cprog.LadNetFinished = 0;
                        }

                        // All programs of the project are scanned through lad.Parent, so this case
                        // needs a program set on the task.
                        foreach( var ld in lad.Parent.Lads)
                        {
                            for( int i = 0; i < ld.Count; i++)
                            {
                                var ln = ld[i];
                                if ( !ln.IsUsed)
                                {
                                    continue;
                                }
                                // A net-level logic error stands for the whole net. Its units are
                                // not scanned, and because of the continue the net is not counted
                                // as finished in the progress.
                                if ( ln.LogicError != null)
                                {
                                    items.Add( errc.Create( ln.LogicError, ln));
                                    continue;
                                }

                                switch( ln.ProgType)
                                {
                                    case Enum_ProgramType.Lad:
                                        foreach( var lu in ln.GetAll())
                                        {
                                            // A structured-text block unit without its own error
                                            // gets StbError when its ST core or the STL checker
                                            // reported errors. The block then appears in the list
                                            // even though the errors sit inside it.
                                            if ( lu.Error == null && lu.Type.E == Enum_ILadUnitType.STB)
                                            {
                                                var stb = lu.Ex as ISTB;
                                                if ( stb != null)
                                                {
                                                    if ( ((IStCore)stb).Errors.Count() > 0 || stb.StErrors_FromStlChecker.Count() > 0)
                                                    {
                                                        lu.Error = new LadError( Enum_ILadError.StbError);
                                                    }
                                                }
                                            }
                                            if ( lu.Error != null)
                                            {
                                                var le = lu.Error.E;
                                                // The repeated-writer kinds and SAME_ADDRESS_WARNING
                                                // become warnings; every other unit error becomes an
                                                // error. A unit's values are only examined when the
                                                // unit itself has no error.
                                                if ( le == Enum_ILadError.MultiCoil || le == Enum_ILadError.MultiTimer || le == Enum_ILadError.MultiCounter || le == Enum_ILadError.SAME_ADDRESS_WARNING)
                                                {
                                                    items.Add( (IErrorItem)warc.Create( lu));
                                                }
                                                else
                                                {
                                                    items.Add( errc.Create( lu));
                                                }
                                            }
                                            else
                                            {
                                                // Each value with an error adds its own item, so a
                                                // unit with two bad operands yields two items.
                                                for( int j = 0; j < lu.Count; j++)
                                                {
                                                    var lv = lu[j];
                                                    if ( lv.Error != null)
                                                    {
                                                        items.Add( errc.Create( lv));
                                                    }
                                                }
                                            }
                                        }
                                    break;
                                    case Enum_ProgramType.STL:
                                        for( int k = 0; k < ln.StlNet.Count; k++)
                                        {
                                            var su = ln.StlNet[k];
                                            if ( su.LadUnit?.Error == null && su.Type.E == Enum_IStlUnitType.STB)
                                            {
                                                var stb = su.LadUnit.Ex as ISTB;
                                                if ( stb != null)
                                                {
                                                    if ( ((IStCore)stb).Errors.Count() > 0 || stb.StErrors_FromStlChecker.Count() > 0)
                                                    {
                                                        su.LadUnit.Error = new LadError( Enum_ILadError.StbError);
                                                    }
                                                }
                                            }
                                            // For STL lines, an error on the line itself wins over
                                            // its ladder unit's error, and value errors are read
                                            // only when neither one exists. The same warning kinds
                                            // apply as for ladder units.
                                            if ( su.Error != null)
                                            {
                                                items.Add( errc.Create( su));
                                            }
                                            else if ( su.LadUnit?.Error != null)
                                            {
                                                var le = su.LadUnit.Error.E;
                                                if ( le == Enum_ILadError.MultiCoil || le == Enum_ILadError.MultiTimer || le == Enum_ILadError.MultiCounter || le == Enum_ILadError.SAME_ADDRESS_WARNING)
                                                {
                                                    items.Add( (IErrorItem)warc.Create( su));
                                                }
                                                else
                                                {
                                                    items.Add( errc.Create( su));
                                                }
                                            }
                                            else
                                            {
                                                for( int j = 0; j < su.Count; j++)
                                                {
                                                    var lv = su[j];
                                                    if ( lv.Error != null)
                                                    {
                                                        items.Add( errc.Create( lv));
                                                    }
                                                }
                                            }
                                        }
                                    break;
                                    case Enum_ProgramType.FBD:
                                        foreach( var fu in ln.FbdNet.GetAll())
                                        {
                                            if ( fu.LadUnit?.Error == null && fu.LadUnit?.Type?.E == Enum_ILadUnitType.STB)
                                            {
                                                var stb = fu.LadUnit.Ex as ISTB;
                                                if ( stb != null)
                                                {
                                                    if ( ((IStCore)stb).Errors.Count() > 0 || stb.StErrors_FromStlChecker.Count() > 0)
                                                    {
                                                        fu.LadUnit.Error = new LadError( Enum_ILadError.StbError);
                                                    }
                                                }
                                            }
                                            if ( fu.Error != null)
                                            {
                                                items.Add( errc.Create( fu));
                                            }
                                            else if ( fu.LadUnit?.Error != null)
                                            {
                                                var le = fu.LadUnit.Error.E;
                                                if ( le == Enum_ILadError.MultiCoil || le == Enum_ILadError.MultiTimer || le == Enum_ILadError.MultiCounter || le == Enum_ILadError.SAME_ADDRESS_WARNING)
                                                {
                                                    items.Add( (IErrorItem)warc.Create( fu));
                                                }
                                                else
                                                {
                                                    items.Add( errc.Create( fu));
                                                }
                                            }
                                            else
                                            {
                                                for( int j = 0; j < fu.Count; j++)
                                                {
                                                    var fv = fu[j];
                                                    // FBD values are listed only when they have no
                                                    // route, a row of 0 or more and an error. The
                                                    // unit-level precedence matches STL: the FBD unit's
                                                    // error, then its ladder unit's error, then values.
                                                    if ( !fv.HasRoute && fv.Y >= 0 && fv.Error != null)
                                                    {
                                                        items.Add( errc.Create( fv));
                                                    }
                                                }
                                            }
                                        }
                                    break;
                                }

                                if ( cprog != null)
                                {
                                    cprog.LadNetFinished++;
                                }
                            }

                            // Sfc.Errors was filled by Convert, which combines structural and unit
                            // execution errors. Each entry becomes an error item here.
                            if ( ld.Sfc != null)
                            {
                                foreach( var se in ld.Sfc.Errors)
                                {
                                    items.Add( errc.Create( se));
                                }
                            }
                        }

                        // The GCC log is parsed into results and matched to code regions in three
                        // passes that share the cursor ri: prehead blocks, function blocks in C
                        // line order and, after ri is reset, function annotations. Since ri is not
                        // reset between the first two passes, a result consumed by the first is
                        // not seen by the second.
                        if ( !string.IsNullOrEmpty( lad.Parent.FbkErrorLog))
                        {
                            // The GCC task here is created only to parse the log with GetResults;
                            // it is not added to MC.Cpl.
                            var results = (MC.Cpl.CreateGccTask( Dev, cpur) as GccTask).GetResults( lad.Parent.FbkErrorLog).ToList();
                            // Sorting by line lets each pass walk the results once with a forward
                            // cursor.
                            results.Sort( ( r0, r1) => r0.Line.CompareTo( r1.Line));
                            var ri = 0;
                            var linemap = new Dictionary<IFuncBlock, List<int>>();
                            var colmap = new Dictionary<IFuncBlock, List<int>>();
                            for( int i = 0; i < lad.Parent.FbkCount; i++)
                            {
                                var fb = (FuncBlock)lad.Parent.GetFbk(i);
                                var code = fb.Code;
                                var line = 1;
                                var col = 0;
                                var lines = new List<int>();
                                var cols = new List<int>();
                                if ( !string.IsNullOrEmpty( code))
                                {
                                    foreach( var ch in code)
                                    {
                                        lines.Add( line);
                                        cols.Add( col);
                                        if ( ch == '\n')
                                        {
                                            line++;
                                            col = 0;
                                        }
                                        else
                                        {
                                            col++;
                                        }
                                    }
                                }
                                linemap.Add( fb, lines);
                                colmap.Add( fb, cols);
                            }

                            // refs collects every known symbol. It takes the keys of the compiler
                            // mapper's address table, read under a lock on MC.Cpl with the mapper
                            // opened and closed around the read, plus the names of the project's
                            // functions. Empty names are left out.
                            var refs = new HashSet<string>();
                            lock( MC.Cpl)
                            {
                                MC.Cpl.OpenMapper();
                                foreach( var kv in MC.Cpl.Mapper.Addrs)
                                {
                                    if ( !string.IsNullOrEmpty( kv.Key) && !refs.Contains( kv.Key))
                                    {
                                        refs.Add( kv.Key);
                                    }
                                }
                                MC.Cpl.CloseMapper();
                            }
                            foreach( var fc in pc.Funcs)
                            {
                                if ( !string.IsNullOrEmpty( fc.Name) && !refs.Contains( fc.Name))
                                {
                                    refs.Add( fc.Name);
                                }
                            }

                            // filter returns null for a result with no reference, false when the
                            // reference is a known symbol, and true when it is unknown. The passes
                            // drop results that get false and turn results that get true into
                            // errors whatever GCC called them; null keeps GCC's own kind.
                            Func<IGccResult, bool?> filter = ( r) =>
                            {
                                if ( string.IsNullOrEmpty( r.Reference))
                                {
                                    return null;
                                }
                                return !refs.Contains( r.Reference);
                            };

                            for( int i = 0; i < lad.Parent.FbkCount; i++)
                            {
                                var fb = (FuncBlock)lad.Parent.GetFbk(i);
                                if ( fb.Prehead == null)
                                {
                                    continue;
                                }
                                foreach( FuncPreheadBlock ph in fb.Prehead.Items)
                                {
                                    while( ri < results.Count)
                                    {
                                        var r = results[ri];
                                        IErrorItem ei = null;
                                        // A result before the current item is consumed and will
                                        // not be matched by this pass again.
                                        if ( r.Line < ph.LineStart)
                                        {
                                            ri++;
                                            continue;
                                        }
                                        // The first result past the item's last line stops the
                                        // inner loop without being consumed, so the next item
                                        // starts from it.
                                        if ( r.Line >= ph.LineStart + ph.LineCount)
                                        {
                                            break;
                                        }
                                        ri++;
                                        var re = r.E;
                                        var fr = filter( r);
                                        if ( fr.HasValue)
                                        {
                                            if ( !fr.Value)
                                            {
                                                continue;
                                            }
                                            re = Enum_GccResult.Error;
                                        }
                                        switch( re)
                                        {
                                            case Enum_GccResult.Error:
                                                ei = errc.Create( (IFuncBlock)fb, r.Line - ph.LineStart + ph.OriginLineStart, r.Column);
                                            break;
                                            case Enum_GccResult.Warning:
                                                ei = warc.Create( (IFuncBlock)fb, r.Line - ph.LineStart + ph.OriginLineStart, r.Column);
                                            break;
                                        }
                                        if ( ei != null)
                                        {
                                            ei.Message = r.Message;
                                            items.Add( ei);
                                        }
                                    }
                                }
                            }

                            for( int i = 0; i < lad.Parent.FbkCount; i++)
                            {
                                var fb = (FuncBlock)lad.Parent.GetFbkOrderByCLineStart(i);
                                var fbnext = (FuncBlock)lad.Parent.GetFbkOrderByCLineStart(i + 1);
                                var lineend = ( fbnext?.CLineStart ?? int.MaxValue) - 1;
                                while( ri < results.Count)
                                {
                                    var r = results[ri];
                                    IErrorItem ei = null;
                                    if ( r is IGccOverflow)
                                    {
                                        ei = errc.Create( (IFuncBlock)fb, 0, 0);
                                        ei.Message = r.Message;
                                        items.Add( ei);
                                        ri++;
                                        continue;
                                    }
                                    if ( r.Line < fb.CLineStart)
                                    {
                                        ri++;
                                        continue;
                                    }
                                    if ( r.Line > lineend)
                                    {
                                        break;
                                    }
                                    ri++;
                                    var re = r.E;
                                    var fr = filter( r);
                                    if ( fr.HasValue)
                                    {
                                        if ( !fr.Value)
                                        {
                                            continue;
                                        }
                                        re = Enum_GccResult.Error;
                                    }
                                    switch( re)
                                    {
                                        case Enum_GccResult.Error:
                                            ei = errc.Create( (IFuncBlock)fb, r.Line - fb.CLineStart, r.Column);
                                        break;
                                        case Enum_GccResult.Warning:
                                            ei = warc.Create( (IFuncBlock)fb, r.Line - fb.CLineStart, r.Column);
                                        break;
                                    }
                                    if ( ei != null)
                                    {
                                        ei.Message = r.Message;
                                        items.Add( ei);
                                    }
                                }
                            }

                            // Annotation pass: ri restarts at 0 so that results the earlier passes
                            // consumed can match here. Each result inside an annotation's lines is
                            // reported at its function's position in the block code, not at the
                            // GCC line. Annotations without a function or a parent block are
                            // skipped.
                            ri = 0;
                            foreach( var fa in lad.Parent.FuncAnnoList.ToArray())
                            {
                                var fc = fa.Func;
                                if ( fc == null)
                                {
                                    continue;
                                }
                                var fb = fc.Parent;
                                if ( fb == null)
                                {
                                    continue;
                                }
                                while( ri < results.Count)
                                {
                                    var r = results[ri];
                                    IErrorItem ei = null;
                                    if ( r.Line < fa.LineStart)
                                    {
                                        ri++;
                                        continue;
                                    }
                                    if ( r.Line >= fa.LineStart + fa.LineCount)
                                    {
                                        break;
                                    }
                                    ri++;
                                    var re = r.E;
                                    var fr = filter( r);
                                    if ( fr.HasValue)
                                    {
                                        if ( !fr.Value)
                                        {
                                            continue;
                                        }
                                        re = Enum_GccResult.Error;
                                    }
                                    List<int> lines = null;
                                    List<int> cols = null;
                                    var line = 1;
                                    var col = 0;
                                    if ( linemap.TryGetValue( fb, out lines) && colmap.TryGetValue( fb, out cols) && lines != null && cols != null && lines.Count > fc.Index && cols.Count > fc.Index && 0 <= fc.Index)
                                    {
                                        line = lines[fc.Index];
                                        col = cols[fc.Index];
                                    }
                                    switch( re)
                                    {
                                        case Enum_GccResult.Error:
                                            ei = errc.Create( fb, line, col);
                                        break;
                                        case Enum_GccResult.Warning:
                                            ei = warc.Create( fb, line, col);
                                        break;
                                    }
                                    if ( ei != null)
                                    {
                                        ei.Message = r.Message;
                                        items.Add( ei);
                                    }
                                }
                            }

                            // Each attribute a function cannot use gives its own error at the
                            // function's position, with the text from CannotUsedReason. A function
                            // whose index lies outside its block's code reports none.
                            foreach( var fc in lad.Parent.Funcs)
                            {
                                var fb = fc.Parent;
                                if ( fb == null)
                                {
                                    continue;
                                }
                                var unusables = new List<IFuncAttr>();
                                foreach( var at in fc.Attributes)
                                {
                                    if ( !fc.CanUse( at))
                                    {
                                        unusables.Add( at);
                                    }
                                }
                                if ( unusables.Count == 0)
                                {
                                    continue;
                                }
                                List<int> lines = null;
                                List<int> cols = null;
                                if ( linemap.TryGetValue( fb, out lines) && colmap.TryGetValue( fb, out cols) && lines != null && cols != null && lines.Count > fc.Index && cols.Count > fc.Index && 0 <= fc.Index)
                                {
                                    var line = lines[fc.Index];
                                    var col = cols[fc.Index];
                                    foreach( var at in unusables)
                                    {
                                        var ei = errc.Create( fb, line, col);
                                        if ( ei != null)
                                        {
                                            ei.Message = fc.CannotUsedReason( at);
                                            items.Add( ei);
                                        }
                                    }
                                }
                            }

                            for( int i = 0; i < results.Count; i++)
                            {
                                var gccitem = results[i];
                                if ( gccitem.E != Enum_GccResult.UndefinedReference)
                                {
                                    continue;
                                }
                                var fc = lad.Parent.FuncList.FirstOrDefault( x => x.Name == gccitem.Reference);
                                if ( fc != null && !fc.Parent.IsLib && !Project.List_FbkIgnores.Contains( gccitem.Reference))
                                {
                                    var ei = errc.Create( fc.Parent, 0, 1);
                                    ei.Message = gccitem.Message;
                                    items.Add( ei);
                                }
                            }

                            // For each relink failure, every whole-word match of its function name
                            // in any block's code gives an error at that spot; a neighbouring
                            // letter, digit or underscore rules a match out. Example: for foo in
                            // "foo_x(); foo();" only the second foo counts. Blocks with null code
                            // are skipped.
                            foreach( var rf in lad.Parent.RelinkFaileds.ToArray())
                            {
                                var fn = rf.FunctionName;
                                var found = 0;
                                for( int i = 0; i < lad.Parent.FbkCount; i++)
                                {
                                    var fb = (FuncBlock)lad.Parent.GetFbk(i);
                                    var code = fb.Code;
                                    if ( code == null)
                                    {
                                        continue;
                                    }
                                    var at = -1;
                                    while( ( at = code.IndexOf( fn, at + 1)) >= 0)
                                    {
                                        var before = at - 1;
                                        if ( before >= 0 && ( char.IsLetterOrDigit( code[before]) || code[before] == '_'))
                                        {
                                            continue;
                                        }
                                        var after = at + fn.Length;
                                        if ( after < code.Length && ( char.IsLetterOrDigit( code[after]) || code[after] == '_'))
                                        {
                                            continue;
                                        }
                                        List<int> lines = null;
                                        List<int> cols = null;
                                        var line = 1;
                                        var col = 0;
                                        if ( linemap.TryGetValue( fb, out lines) && colmap.TryGetValue( fb, out cols) && lines != null && cols != null && lines.Count > at && cols.Count > at)
                                        {
                                            line = lines[at];
                                            col = cols[at];
                                        }
                                        var ei = errc.Create( rf, (IFuncBlock)fb, line, col);
                                        if ( ei != null)
                                        {
                                            found++;
                                            items.Add( ei);
                                        }
                                    }
                                }
                                // A relink failure whose name matched nowhere, or whose matches
                                // produced no item, is still listed once as a general error.
                                if ( found <= 0)
                                {
                                    var ei = errc.Create( rf);
                                    if ( ei != null)
                                    {
                                        items.Add( ei);
                                    }
                                }
                            }
                        }

                        // A Modbus entry is listed once, however many of its fields are wrong. It
                        // counts as bad when it has no handle code, or when its port, slave
                        // address, slave count, master address or trigger bit carries an error.
                        for( int i = 0; i < MC.Pro.Modbus.Count; i++)
                        {
                            var mb = MC.Pro.Modbus[i];
                            for( int j = 0; j < mb.Count; j++)
                            {
                                var mi = mb[j];
                                var bad = false;
                                if ( mi.HandleCode == null)
                                {
                                    bad = true;
                                }
                                if ( mi.SlavePort.Error != null)
                                {
                                    bad = true;
                                }
                                if ( mi.SlaveAddress.Error != null)
                                {
                                    bad = true;
                                }
                                if ( mi.SlaveCount.Error != null)
                                {
                                    bad = true;
                                }
                                if ( mi.MasteAddress.Error != null)
                                {
                                    bad = true;
                                }
                                if ( mi.TriggerBit.Error != null)
                                {
                                    bad = true;
                                }
                                if ( bad)
                                {
                                    items.Add( errc.Create( mi));
                                }
                            }
                        }

                        // SDO Modbus entries follow the same rule with their own fields: no RW
                        // setting, or an error on node ID, slave address, slave count or master
                        // address.
                        for( int i = 0; i < MC.Pro.SDOModbus.Count; i++)
                        {
                            var mb = MC.Pro.SDOModbus[i];
                            for( int j = 0; j < mb.Count; j++)
                            {
                                var mi = mb[j];
                                var bad = false;
                                if ( mi.RW == null)
                                {
                                    bad = true;
                                }
                                if ( mi.NodeId.Error != null)
                                {
                                    bad = true;
                                }
                                if ( mi.SlaveAddress.Error != null)
                                {
                                    bad = true;
                                }
                                if ( mi.SlaveCount.Error != null)
                                {
                                    bad = true;
                                }
                                if ( mi.MasteAddress.Error != null)
                                {
                                    bad = true;
                                }
                                if ( bad)
                                {
                                    items.Add( errc.Create( mi));
                                }
                            }
                        }

                        MW.ApplyErrorItems( items);

                        if ( cprog != null)
                        {
                            // Warnings do not fail the compile: success means there is no item
                            // that is not an IWarningItem. Example: a list of two warnings and no
                            // errors still succeeds.
                            var success = items.FirstOrDefault( x => !( x is IWarningItem)) == null;
                            // The generate steps queued after this one run only on a success.
                            pc.IsCompileSuccessed = success;
                            if ( success)
                            {
                                // Only after a success does CheckIST run, and a new StateGraph is
                                // built when the project has IST.
                                pc.CheckIST();
                                if ( pc.HasIST)
                                {
                                    pc.SGraph = new StateGraph( pc as Project);
                                }
                            }
                            // IsSuccess is set on the window's thread. The EndProgress task reads
                            // it there to choose which result task to queue.
                            MW.DispatcherInvoke(()=>{
                                cprog.IsSuccess = success;
                            });
                        }
                    }

                break;

                case Enum_IProgramSyncTask.EndProgress:
                    // The last task a compile queues ends its progress on the window's thread,
                    // after the success above, so that the progress end sees it, and queues the
                    // notice of the compile's result: the progress's own, which the ladder check
                    // and the POU check both set.
                    MW.DispatcherInvoke(()=>{ _EndProgress(); });
                    // Only a compile progress produces a result task, queued on MC.Pss for the
                    // same program. Other progress kinds end without one.
                    if ( progress is CompileProgress endprog)
                    {
                        var rtask = MC.Pss.CreateTask( endprog.IsSuccess ? Enum_IProgramSyncTask.ProCompileSuccess : Enum_IProgramSyncTask.ProCompileFailed);
                        rtask.Lad = lad;
                        MC.Pss.Add( rtask);
                    }
                break;

                // Both result kinds do the same thing here: they post _UpdateAfterTask to the
                // window's thread.
                case Enum_IProgramSyncTask.ProCompileSuccess:
                case Enum_IProgramSyncTask.ProCompileFailed:
                    MW.DispatcherInvoke(new Action( _UpdateAfterTask));
                break;

                case Enum_IProgramSyncTask.UpdateFindList:
                    // The find and replace list updates pass their progress to the window. The
                    // progress is null when it has a different type.
                    var findprog = progress as FindProgress;
                    MW.DispatcherInvoke(()=>{ MW.RefreshFindResults(findprog); });
                break;

                case Enum_IProgramSyncTask.UpdateReplaceList:
                    var replprog = progress as ReplaceProgress;
                    MW.DispatcherInvoke(()=>{ MW.RefreshReplaceResults(replprog); });
                break;

                case Enum_IProgramSyncTask.UpdateInteraction:
                    // The interaction list is rebuilt from scratch only while MC.Backwork is
                    // false. It is cleared, every value is visited, the list is sorted by address,
                    // listeners are told, and WaitCompile is lowered. The open project is cast to
                    // Project.
                    if ( !MC.Backwork)
                    {
                        var proia = MC.Pro as Project;
                        var ia = proia.IA;
                        ia.Clear();
                        proia.ForEachLadVal(
                            ( lv)=>{ ia.Visit(lv as LadVal); },
                            ( ln)=>{ });
                        ia.SortByAddress();
                        ia.IvItemsChanged();
                        ia.WaitCompile = false;
                    }
                break;

                // Call sources are rebuilt from scratch. Every program's list is cleared first,
                // including the program of each ST, so a call removed since the last run leaves no
                // entry.
                case Enum_IProgramSyncTask.UpdateCallSourceList:
                    var procs = MC.Pro as Project;
                    foreach( Lad ld in procs.Lads)
                    {
                        ld.CallSourceList.Clear();
                    }
                    foreach( St st in procs.Sts)
                    {
                        ((ISt)st).Lad.CallSourceList.Clear();
                    }
                    // Each unit whose type is a call or attach with a callee adds itself to that
                    // callee's list. A program called from two places ends up with two entries.
                    procs.ForEachLadUnit(
                        ( lu)=>{
                            var ct = lu.Type as ILadUnitTypeCallOrAtch;
                            if ( ct?.Called != null)
                            {
                                ct.Called.CallSourceList.Add(lu);
                            }
                        },
                        ( ln)=>{ });
                    MW.DispatcherInvoke(()=>{ MW.RefreshTreeView(); });
                break;

                // Counter reset code is generated unless the direct machine binary is used without
                // CTD. It needs a CPU, a successful compile, no user binary yet and a non-Linux
                // platform. Direct mode writes downcrst.c through DAS and queues nothing;
                // otherwise the project writes it and a task builds the downcrst.o that the link
                // steps below add.
                case Enum_IProgramSyncTask.GenerateCounterReset:
                    if ( !DAS.IsDirectlyCreateMachineBinary() || DAS.UsedCtd)
                    {
                        pc = MC.Pro;
                        cpur = pc.Device.Cpu;
                        if ( cpur != null && pc.IsCompileSuccessed && string.IsNullOrEmpty(pc.UserBinFile) && cpur.Platform != Enum_DeviceCpuPlatform.Linux)
                        {
                            var crsts = string.Format( "{0}\\downcrst.c", CompileSystem.Dir_Build);
                            var crsto = string.Format( "{0}\\downcrst.o", CompileSystem.Dir_Build);
                            var crsto_d = string.Format( "{0}.d", crsto);
                            if ( DAS.IsDirectlyCreateMachineBinary())
                            {
                                DAS.ToCCounterReset( crsts);
                            }
                            else
                            {
                                pc.ToCCounterReset( crsts);
                                var gt = MC.Cpl.CreateGccCODTask( Dev, crsts, crsto, crsto_d) as GccTask;
                                MC.Cpl.Add( gt);
                            }
                        }
                    }
                break;

                // The fake sbrk and memory protect sources are only written here, by DAS.
                // COMPILE_BIN_USER_EXECONLY assembles or compiles them later when their files
                // exist. Both need a CPU, a successful compile and a non-Linux platform.
                case Enum_IProgramSyncTask.GenerateFakeSbrk:
                    
                    pc =  MC.Pro;
                    cpur = pc.Device.Cpu;
                    if ( cpur != null)
                    {
                        if ( pc.IsCompileSuccessed)
                        {
                            if( cpur.Platform != Enum_DeviceCpuPlatform.Linux)
                            {       
                                {
                                    var fakesbrk = string.Format( "{0}\\fake_sbrk.c", CompileSystem.Dir_Build);
                                    DAS.ToCFakeSbrk( fakesbrk);
                                }
                            }
                        }
                    }

                break;

                case Enum_IProgramSyncTask.GenerateMemoryProtect:                
                    pc =  MC.Pro;
                    cpur = pc.Device.Cpu;
                    if ( cpur != null)
                    {
                        if ( pc.IsCompileSuccessed)
                        {
                            if( cpur.Platform != Enum_DeviceCpuPlatform.Linux)
                            {                                                               
                                {
                                    var mems = string.Format( "{0}\\downc_mempt.s", CompileSystem.Dir_Build);
                                    DAS.ToSMemoryProtect(mems);
                                }
                            }
                        }
                    }

                break;

                // Traditional CPUs get the interrupt shell and the IST callbacks as C from the
                // project, each with a C-to-object task. Other CPUs get both as assembly from DAS,
                // which the user-binary step assembles when the .s files exist. This case needs a
                // CPU and a successful compile but does not check the platform.
                case Enum_IProgramSyncTask.GenerateItrProgramShell:
                
                    pc =  MC.Pro;
                    cpur = pc.Device.Cpu;
                    if ( cpur != null)
                    {
                        if ( pc.IsCompileSuccessed)
                        {
                            {
                                if ( cpur.Tranditional)
                                {

                                    var itrshs = string.Format( "{0}\\downc_itrshell.c", CompileSystem.Dir_Build);
                                    var itrsho = string.Format( "{0}\\downc_itrshell.o", CompileSystem.Dir_Build);
                                    var itrsho_d = string.Format( "{0}.d", itrsho);
                                    pc.ToSItrProgramShell( itrshs, false);
                                    var gt = MC.Cpl.CreateGccCODTask( Dev, itrshs, itrsho, itrsho_d) as GccTask;
                                    MC.Cpl.Add( gt);

                                    itrshs = string.Format( "{0}\\ist_callbacks.c", CompileSystem.Dir_Build);
                                    itrsho = string.Format( "{0}\\ist_callbacks.o", CompileSystem.Dir_Build);
                                    itrsho_d = string.Format( "{0}.d", itrsho);
                                
                                    pc.ToISTAuxFunctions(itrshs);
                                    gt = MC.Cpl.CreateGccCODTask( Dev, itrshs, itrsho, itrsho_d) as GccTask;
                                    MC.Cpl.Add( gt);

                                
                                }else{
                                    var itrshs = string.Format( "{0}\\downc_itrshell.s", CompileSystem.Dir_Build);
                                    DAS.ToSItrProgramShell(itrshs);
                                    
                                    itrshs = string.Format( "{0}\\ist_callbacks.s", CompileSystem.Dir_Build);
                                    DAS.ToISTAuxFunctions(itrshs);
                                
                                }                                                      
                                     
                            }
                        }
                    }

                break;

                // The simulation C file is written once per program. It is skipped when CSimuFile
                // is already set, when the compile failed, or when the program's STL was not
                // accepted. Its name in MC.Sim.BuildPath includes Lad.KeyID.
                case Enum_IProgramSyncTask.GenerateSimu:
                    if ( lad != null)
                    {
                        if ( lad.Parent.IsCompileSuccessed)
                        {
                            if( lad.Stl.IsAccepted)
                            {
                                if( string.IsNullOrEmpty(lad.CSimuFile))
                                {                                                      
                                    var fs = string.Format( "{0}\\simuc_{1}.c", MC.Sim.BuildPath, Lad.KeyID);
                                    lad.Stl.ToCSimu( fs);
                                    lad.CSimuFile = fs;
                                }
                            }
                        }
                    }
                
                break;

                // The simulation interrupt shell is written for the whole project with true as the
                // second argument, where GenerateItrProgramShell passes false.
                case Enum_IProgramSyncTask.GenerateSimuItrProgramShell:

                    if ( lad != null)
                    {
                        if ( lad.Parent.IsCompileSuccessed)
                        {
                                var fs = string.Format( "{0}\\simuitrshell.c", MC.Sim.BuildPath);
                                lad.Parent.ToSItrProgramShell(fs, true);
                        }
                    }

                break;

                // Before monitoring or simulating: the values are read from a device of the
                // project's model, whose ranges the monitor's overflow check reads.
                case Enum_IProgramSyncTask.Sim_Pre:
                    if (lad?.Parent?.VS != null)
                    {
                        lad.Parent.VS.Device_Moni = lad.Parent.Device;
                    }
                break;


                // GenerateBin queues the link of the download binary. It leaves early with no CPU,
                // after a failed compile, when BinFile names a file that exists, or, outside the
                // online-download strategy, when any program has a type other than None. The
                // finally lowers GccWorkingLevel by one on every path, early exits and throws
                // included, then calls MC.IvDownloadDataPrepare.
                case Enum_IProgramSyncTask.GenerateBin:                

                    // The catch passes the exception on to the outer handler, which shows it. The
                    // finally runs before that handler does.
                    try{   

                    pc =  MC.Pro;
                    cpur = pc.Device.Cpu;
                    if ( cpur == null)
                    {
                        break;
                    }
                    
                    if( pc.IsCompileSuccessed == false)
                    {
                        break;
                    }
                    // A BinFile whose file exists is kept as is, while a name whose file has gone
                    // is built again.
                    if ( string.IsNullOrEmpty( pc.BinFile) == false)
                    {
                        if ( File.Exists(pc.BinFile))
                        {
                            break;
                        }
                    }

                    // Example: offline with any program whose type is Lad, this case builds
                    // nothing.
                    if( CompileSystem.IsOnlineDownloadStrategy == false)
                    {
                        var l_LAD = pc.Lads.FirstOrDefault(x=>x.ProgType != Enum_ProgramType.None);
                        if ( l_LAD != null)
                        {
                            break;
                        }
                    }

                    // A CPU with FinalTasks gets one critical tool task per final task, each built
                    // from that task's configs. Otherwise one critical GCC task is built from the
                    // CPU's FinalConfigs.
                    if ( cpur.FinalTasks.Count() > 0)
                    {
                        foreach( var li in cpur.FinalTasks)
                        { 
                            var gt = MC.Cpl.CreateToolTask( Dev, li.Tool) as GccTask;
                            gt.IsCritical = true;
                            foreach( var fi in li.Configs)
                            {
                                // A library config becomes the object input list. It starts with
                                // the downlib object, then either an empty user object compiled
                                // for online download or, offline, the function-block, counter
                                // reset, interrupt shell and IST callback objects plus every
                                // program's object. All of it goes into one input argument from
                                // index c. Example: 2 files already present and 7 added give
                                // Input(2, 7).
                                if (fi.E == Enum_DeviceCpuGccConfig.USER_SOURCE_LIB || fi.E == Enum_DeviceCpuGccConfig.USER_DOWN_LIB)  
                                {
                                    var c = gt.SourceFiles.Count();
                                    var l = cpur.DownlibOFile;
                                    
                                    gt.SourceFiles.Add( l);
                                    // In online download the empty user C file is compiled to an
                                    // object and linked. Its compile task is added to MC.Cpl
                                    // before this link task, which is added after the config loop.
                                    if (CompileSystem.IsOnlineDownloadStrategy)
                                    {
                                        var l1 = string.Format( "{0}\\downc_userempty.c", CompileSystem.Dir_Build);
                                        var l2 = string.Format( "{0}\\downc_userempty.o", CompileSystem.Dir_Build);
                                        var l3 = string.Format( "{0}.d", l2);                                        
                                        var gt2 = MC.Cpl.CreateGccCODTask( Dev, l1, l2, l3) as GccTask;
                                        MC.Cpl.Add( gt2);

                                        gt.SourceFiles.Add( l2);
                                    }

                                    if ( CompileSystem.IsOnlineDownloadStrategy == false)
                                    {
                                        gt.SourceFiles.Add(pc.FbkOFile);
                                    }

                                    if( CompileSystem.IsOnlineDownloadStrategy == false)
                                    {
                                        gt.SourceFiles.Add( string.Format( "{0}\\downcrst.o", CompileSystem.Dir_Build));
                                    }

                                    if ( CompileSystem.IsOnlineDownloadStrategy == false)
                                    {
                                        gt.SourceFiles.Add( string.Format( "{0}\\downc_itrshell.o", CompileSystem.Dir_Build));
                                    }
                                
                                    if ( CompileSystem.IsOnlineDownloadStrategy == false)
                                    {
                                        gt.SourceFiles.Add( string.Format( "{0}\\ist_callbacks.o", CompileSystem.Dir_Build));                            
                                    }
                                    
                                    if( CompileSystem.IsOnlineDownloadStrategy == false)
                                    {
                                       
                                        for( int i = 0; i < pc.LadCount; i ++)
                                        {
                                            var lad = pc.GetLad(i);// o
                                            gt.SourceFiles.Add(lad.OFile);
                                        }
                                    }

                                    gt.AddArg( GccArg.Empty.Clone(gt).Input(c, gt.SourceFiles.Count() - c));
                                }
                                else if ( fi.E == Enum_DeviceCpuGccConfig.USER_SOURCE_CODE)
                                {
                                    // A source config feeds C instead of objects: the downlib
                                    // object, the function-block C file and every program's C
                                    // file, again as one input argument.
                                    var c = gt.SourceFiles.Count();
                                    var l = cpur.DownlibOFile;
                                    gt.SourceFiles.Add( l);

                                    gt.SourceFiles.Add( pc.FbkCFile);
                                
                                    for( int i = 0; i < pc.LadCount; i ++)
                                    {
                                        var lad = pc.GetLad(i);
                                        gt.SourceFiles.Add(lad.CFile);
                                    }

                                    gt.AddArg( GccArg.Empty.Clone(gt).Input(c, gt.SourceFiles.Count() - c));
                                    

                                }
                                else
                                {
                                    fi.Apply( gt, li, false);
                                }
                            }
                            MC.Cpl.Add( gt);
                        }
                    }
                    else
                    {
                        // The link output is named downc.elf, or downc.so on Linux. The name is
                        // not added to the task here; it becomes BinFile on Linux and the input of
                        // objcopy elsewhere.
                        var downs = string.Format( "{0}\\{1}", CompileSystem.Dir_Build, "downc.elf");
                        if ( cpur.Platform == Enum_DeviceCpuPlatform.Linux)
                        {
                            downs = string.Format( "{0}\\{1}", CompileSystem.Dir_Build, "downc.so");
                        }

                        var gt = MC.Cpl.CreateGccTask( Dev, cpur) as GccTask;
                        gt.IsCritical = true;

                        // The configs of the single task are applied in order. The library and
                        // source configs add inputs as above, and every other config applies
                        // itself with false.
                        foreach( var fi in cpur.FinalConfigs)
                        {                    
                            if (fi.E == Enum_DeviceCpuGccConfig.USER_SOURCE_LIB || fi.E == Enum_DeviceCpuGccConfig.USER_DOWN_LIB)
                            {
                                var c = gt.SourceFiles.Count();
                                var l = cpur.DownlibOFile;
                                    
                                gt.SourceFiles.Add( l);
                                if (CompileSystem.IsOnlineDownloadStrategy)
                                {
                                    var l1 = string.Format( "{0}\\downc_userempty.c", CompileSystem.Dir_Build);
                                    var l2 = string.Format( "{0}\\downc_userempty.o", CompileSystem.Dir_Build);
                                    var l3 = string.Format( "{0}.d", l2);                                        
                                    var gt2 = MC.Cpl.CreateGccCODTask( Dev, l1, l2, l3) as GccTask;
                                    MC.Cpl.Add( gt2);

                                    gt.SourceFiles.Add( l2);
                                }

                                if ( CompileSystem.IsOnlineDownloadStrategy == false)
                                {
                                    gt.SourceFiles.Add(pc.FbkOFile);
                                }

                                if( CompileSystem.IsOnlineDownloadStrategy == false)
                                {
                                    gt.SourceFiles.Add( string.Format( "{0}\\downcrst.o", CompileSystem.Dir_Build));
                                }

                                if ( CompileSystem.IsOnlineDownloadStrategy == false)
                                {
                                    gt.SourceFiles.Add( string.Format( "{0}\\downc_itrshell.o", CompileSystem.Dir_Build));
                                }
                                
                                if ( CompileSystem.IsOnlineDownloadStrategy == false)
                                {
                                    gt.SourceFiles.Add( string.Format( "{0}\\ist_callbacks.o", CompileSystem.Dir_Build));                            
                                }
                                
                                if( CompileSystem.IsOnlineDownloadStrategy == false)
                                {
                                       
                                    for( int i = 0; i < pc.LadCount; i ++)
                                    {
                                        var lad = pc.GetLad(i);// o
                                        gt.SourceFiles.Add(lad.OFile);
                                    }
                                }

                                gt.AddArg( GccArg.Empty.Clone(gt).Input(c, gt.SourceFiles.Count() - c));
                            }
                            else if ( fi.E == Enum_DeviceCpuGccConfig.USER_SOURCE_CODE)
                            {
                                var c = gt.SourceFiles.Count();
                                var l = cpur.DownlibOFile;
                                gt.SourceFiles.Add( l);

                                gt.SourceFiles.Add( pc.FbkCFile);
                                
                                for( int i = 0; i < pc.LadCount; i ++)
                                {
                                    var lad = pc.GetLad(i);
                                    gt.SourceFiles.Add(lad.CFile);
                                }

                                gt.AddArg( GccArg.Empty.Clone(gt).Input(c, gt.SourceFiles.Count() - c));

                            }
                            else
                            {
                                fi.Apply( gt, false);
                            }
                        }
                        MC.Cpl.Add( gt);
                        // Linux keeps the shared object as BinFile. Other platforms turn the ELF
                        // into a raw binary with objcopy under a name carrying a fresh random
                        // number, downc_<n>.bin; online download also strips the ladder section
                        // from it.
                        if ( cpur.Platform == Enum_DeviceCpuPlatform.Linux)
                        {
                            pc.BinFile = downs;
                        }
                        else
                        {
                        
                            var rd = new Random();
                            var downo1 = string.Format( "{0}\\downc_{1}.bin", CompileSystem.Dir_Build, rd.Next());
                        
                            pc.BinFile = downo1;

                            // The objcopy task is created directly rather than through MC.Cpl's
                            // factories. -O binary is tied to input 0, and an empty argument
                            // carries output 0.
                            gt = new GccTask( Dev, CompileSystem.Arm_OBJCOPY);
                            gt.SourceFiles.Add( downs);
                            gt.TargetFiles.Add( downo1);
                            gt.AddArg( GccArg.O_Binary.Clone(gt).Input(0));
                            gt.AddArg( GccArg.Empty.Clone(gt).Output(0));
                            if( CompileSystem.IsOnlineDownloadStrategy)
                            {
                                gt.Args.Add( GccArg.RemoveSection_Ladder);
                            }
                            MC.Cpl.Add( gt);
                        }
                    
                    }

                    }catch(Exception ex){

                        throw ex;

                    }finally{

                    if ( MC.Pro != null)
                    {
                        MC.Pro.GccWorkingLevel -= 1;
                    }
                    
                    MC.IvDownloadDataPrepare();


                    }
                break;  

                // GenerateUserBin fills BinFile from the prebuilt runtime in
                // App.Path\Compiler\plc\bin\<version>\<device name> when BinFile is unset or its
                // file is gone. The version is the CPU's AppVersion, or Version_Iap when there is
                // no CPU.
                case Enum_IProgramSyncTask.GenerateUserBin:

                    var appp =  MC.Pro;
                    var mppp = appp?.Device?.Cpu;
                    var paver = mppp != null ? mppp.AppVersion : Common.App.Version_Iap;
                    if ( string.IsNullOrEmpty( appp.BinFile) || File.Exists( appp.BinFile) == false){

                        var r = new Random();
                        var dylplcpath = System.IO.Path.Combine( App.Path, "Compiler", "plc", "bin" ,paver.ToString(), appp.Device.Name);
                        var pathd = System.IO.Path.Combine( dylplcpath, "execute.bin");
                        var pathd1 = string.Format( "{0}\\downc_{1}.bin", CompileSystem.Dir_Build, r.Next());
                        var pathdso = System.IO.Path.Combine( dylplcpath, "execute.elf");

                        bool updated = false;
                        // A prebuilt execute.bin is copied at once only when the CPU property
                        // RefreshExecutableBinary can be read and is false. When the property is
                        // missing or true, control falls through to the ELF path.
                        if ( File.Exists(pathd))
                        {
                            if ( appp.Device?.Cpu?.Properties?.TryGet<bool>("RefreshExecutableBinary", out updated) == true && updated == false)
                            {
                                pathd.CopyAndLog(pathd1);
                                appp.BinFile = pathd1;
                                break;
                            }                        
                        }

                        // Otherwise execute.elf is turned into a raw binary by objcopy under a
                        // fresh random name, or a lone execute.bin is copied. With neither file,
                        // BinFile stays as it was.
                        if ( File.Exists(pathdso)){
                            var gt2301 = new GccTask( Dev, CompileSystem.Arm_OBJCOPY);                            
                            gt2301.SourceFiles.Add( pathdso);
                            gt2301.TargetFiles.Add( pathd1);                     
                            gt2301.AddArg(GccArg.O_Binary);
                            gt2301.AddArg( new GccArg(gt2301, ""){ FI = 0, FO = -1});
                            gt2301.AddArg( new GccArg(gt2301, ""){ FI = -1, FO = 0});
                            MC.Cpl.Add( gt2301);
                            appp.BinFile = pathd1;
                        }
                        else if ( File.Exists(pathd)){
                            pathd.CopyAndLog(pathd1);
                            appp.BinFile = pathd1;
                        }
                    }

                break;
                
                // DAS writes the disassembly and map auxiliary files under fixed names. A busy
                // download runner, and an active super download, are then told to prepare their
                // data again.
                case Enum_IProgramSyncTask.GenerateDisassemblyAuxiliaries: // 生成二进制映射文件
                    {
                        var disasm_aux = string.Format( "{0}\\disasm_aux.bin", CompileSystem.Dir_Build);
                        var map_aux = string.Format( "{0}\\map_aux.bin", CompileSystem.Dir_Build);
                        
                        DAS.CreateDisasmAuxFile( disasm_aux);
                        DAS.CreateMapAuxFile( map_aux);
                        
                        if (MC.DownRunner.IsFree == false)
                        {
                            MC.DownRunner.IvDataPrepare();
                        }

                        if ( MC.DownSuper.IsActive)
                        {
                            MC.DownSuper.IvDataPrepare();
                        }
                    }
                break;

                // COMPILE_BIN_USER_EXECONLY queues the link of the user binary. It needs a CPU, a
                // successful compile and no UserBinFile yet. As in GenerateBin, the finally lowers
                // GccWorkingLevel and prepares download data on every path.
                case Enum_IProgramSyncTask.COMPILE_BIN_USER_EXECONLY:

                try{

                    appp =  MC.Pro;
                    mppp = appp.Device.Cpu;
                    if ( mppp != null)
                    {
                        if ( appp.IsCompileSuccessed)
                        {
                            if ( string.IsNullOrEmpty( appp.UserBinFile))
                            {
                                // In direct mode the machine binary is prepared first. Without
                                // CALLM, the binary is then made by MC.IvFasterCreateExecuteBinary
                                // under a random downuser_<n>.bin name, and no GCC task is queued.
                                if (DAS.IsDirectlyCreateMachineBinary())
                                {
                                    DAS.PrepareMachineBinary();
                                }
                                if( DAS.IsDirectlyCreateMachineBinary() && DAS.UsedCallm == false)
                                {
                                    var r3 = new Random();
                                    var dylplcpath3 = string.Format( "{0}\\downuser_{1}.bin", CompileSystem.Dir_Build, r3.Next());
                                    appp.UserBinFile = dylplcpath3;
                                    MC.IvFasterCreateExecuteBinary();
                                    
                                }else{
                                    

                                    // With FinalTasks, each final task produces the fixed name
                                    // downuser.bin, and UserBinFile is set to it on every pass of
                                    // the loop.
                                    if ( mppp.FinalTasks.Count() > 0)
                                    {
                                        for( int i = 0; i < mppp.FinalTasks.Count(); i++)
                                        { 
                                            var fif = mppp.FinalTasks.ElementAt(i);
                                            var gt = MC.Cpl.CreateToolTask( Dev, fif.Tool) as GccTask;
                                            gt.IsCritical = true;
                                            var outs = string.Format( "{0}\\downuser.bin", CompileSystem.Dir_Build);
                                            appp.UserBinFile = outs;

                                            foreach( var gci in fif.Configs)
                                            {
                                                // For a library config, the object list holds: the
                                                // function-block object unless a library is being
                                                // created or none was built, and the counter reset
                                                // object unless in direct mode. In online download
                                                // without direct mode it adds the memory protect,
                                                // interrupt shell and IST callback objects. Last
                                                // comes every program object that has a name.
                                                if (gci.E == Enum_DeviceCpuGccConfig.USER_SOURCE_LIB || gci.E == Enum_DeviceCpuGccConfig.USER_DOWN_LIB)
                                                {
                                                    var c = gt.SourceFiles.Count();
                                                    if ( MC.Pro.CreatingLibrary == null)
                                                    {
                                                        if( string.IsNullOrEmpty(appp.FbkOFile) == false)
                                                        {
                                                            gt.SourceFiles.Add(appp.FbkOFile);
                                                        }
                                                    }

                                                    if ( DAS.IsDirectlyCreateMachineBinary() == false)
                                                    {
                                                        gt.SourceFiles.Add( string.Format( "{0}\\downcrst.o", CompileSystem.Dir_Build));
                                                    }
                                                    
                                                    if ( CompileSystem.IsOnlineDownloadStrategy)
                                                    {                                
                                                        
                                                        if ( DAS.IsDirectlyCreateMachineBinary() == false)
                                                        {
                                                            // A non-traditional CPU assembles downc_mempt.s
                                                            // first when it exists, using the CPU's
                                                            // LadderConfigs, with -c on the source and -o on the
                                                            // target.
                                                            if ( mppp.Tranditional == false)
                                                            {

                                                                var pathmp1 = string.Format( "{0}\\downc_mempt.s", CompileSystem.Dir_Build);
                                                                var pathmp2 = string.Format( "{0}\\downc_mempt.o", CompileSystem.Dir_Build);
                                                                var pathmp3 = string.Format( "{0}.d", pathmp2);
                                                                if ( File.Exists(pathmp1))
                                                                {
                                                                    var gt2001 = MC.Cpl.CreateGccTask( Dev, mppp) as GccTask;
                                                                    foreach( var it in mppp.LadderConfigs)
                                                                    {
                                                                        it.Apply( gt2001, false);
                                                                    }
                                                                    gt2001.SourceFiles.Add( pathmp1);
                                                                    gt2001.TargetFiles.Add( pathmp2);
                                                                    gt2001.Args.Add( new GccArg( gt2001, "-c"){ FI = gt2001.SourceFiles.Count() - 1, FO = -1});
                                                                    gt2001.Args.Add( new GccArg( gt2001, "-o"){ FI = -1, FO = gt2001.TargetFiles.Count() - 1});
                                                                    MC.Cpl.Add( gt2001);

                                                                }
                                                                gt.SourceFiles.Add( pathmp2);
                                                            }
                                
                                                            var pathitrshs1 = string.Format( "{0}\\downc_itrshell.c", CompileSystem.Dir_Build);
                                                            var pathitrsho2 = string.Format( "{0}\\downc_itrshell.o", CompileSystem.Dir_Build);
                                                            var pathitrsho3 = string.Format( "{0}.d", pathitrsho2);

                                                            // For a non-traditional CPU the interrupt shell
                                                            // source is the .s written by DAS, assembled here
                                                            // when present. A traditional CPU links the object
                                                            // built by GenerateItrProgramShell; the IST
                                                            // callbacks below follow the same rule.
                                                            if ( mppp.Tranditional == false)
                                                            {
                                                                pathitrshs1 = string.Format( "{0}\\downc_itrshell.s", CompileSystem.Dir_Build);                                                                                                                                
                                                                if ( File.Exists(pathitrshs1))
                                                                {
                                                                    var gt2001 = MC.Cpl.CreateGccTask( Dev, mppp) as GccTask;
                                                                    foreach( var it in mppp.LadderConfigs)
                                                                    {
                                                                        it.Apply( gt2001, false);
                                                                    }
                                                                    gt2001.SourceFiles.Add( pathitrshs1);
                                                                    gt2001.TargetFiles.Add( pathitrsho2);
                                                                    gt2001.Args.Add( new GccArg( gt2001, "-c"){ FI = gt2001.SourceFiles.Count() - 1, FO = -1});
                                                                    gt2001.Args.Add( new GccArg( gt2001, "-o"){ FI = -1, FO = gt2001.TargetFiles.Count() - 1});
                                                                    MC.Cpl.Add( gt2001);
                                                                }
                                                                
                                                            }
                                                            gt.SourceFiles.Add( pathitrsho2);

                                                            var pathists1 = string.Format( "{0}\\ist_callbacks.c", CompileSystem.Dir_Build);
                                                            var pathisto2 = string.Format( "{0}\\ist_callbacks.o", CompileSystem.Dir_Build);
                                                            var pathisto3 = string.Format( "{0}.d", pathisto2);

                                                

                                                            if ( mppp.Tranditional == false)
                                                            {
                                                                pathists1 = string.Format( "{0}\\ist_callbacks.s", CompileSystem.Dir_Build);
                                                                if ( File.Exists(pathists1))
                                                                {
                                                                    var gt2001 = MC.Cpl.CreateGccTask( Dev, mppp) as GccTask;
                                                                    foreach( var it in mppp.LadderConfigs)
                                                                    {
                                                                        it.Apply( gt2001, false);
                                                                    }
                                                                    gt2001.SourceFiles.Add( pathists1);
                                                                    gt2001.TargetFiles.Add( pathisto2);
                                                                    gt2001.Args.Add( new GccArg( gt2001, "-c"){ FI = gt2001.SourceFiles.Count() - 1, FO = -1});
                                                                    gt2001.Args.Add( new GccArg( gt2001, "-o"){ FI = -1, FO = gt2001.TargetFiles.Count() - 1});
                                                                    MC.Cpl.Add( gt2001);
                                                                }
                                                            }
                                                            gt.SourceFiles.Add( pathisto2);

                                                            
                                                        }
                                                    }
                                                    // In direct mode the program objects are not linked;
                                                    // otherwise each program with a non-empty OFile is
                                                    // added.
                                                    if( DAS.IsDirectlyCreateMachineBinary() == false)
                                                    {
                                                        for( int i2 = 0; i2 < appp.LadCount; i2 ++)
                                                        {
                                                            var lad = appp.GetLad(i2);// o
                                                            if (string.IsNullOrEmpty(lad.OFile))
                                                            {
                                                                continue;
                                                            }
                                                            gt.SourceFiles.Add(lad.OFile);
                                                        }
                                                    }

                                                    gt.AddArg( GccArg.Empty.Clone(gt).Input(c, gt.SourceFiles.Count() - c));
                                                }
                                                else
                                                {
                                                    // Every other config applies itself with the final
                                                    // task and true, where GenerateBin passes false.
                                                    gci.Apply( gt, fif, true);
                                                }

                                            }
                                            MC.Cpl.Add( gt);                                        

                                        }
                                    }
                                    else
                                    {
                                        // Without FinalTasks, one critical GCC task is built from
                                        // the CPU's FinalConfigs. objcopy then reads downuser.elf
                                        // and keeps only the ladder section in downuser_<n>.bin,
                                        // with a fresh random number. ver, downs and dylplcpath
                                        // are computed here.
                                        var ver = mppp != null ? mppp.AppVersion : Common.App.Version_Iap;
                                        var downs = string.Format( "{0}\\{1}", CompileSystem.Dir_Build, "downuser.elf");
                                        var dylplcpath = System.IO.Path.Combine( App.Path, "Compiler", "plc", "bin" ,ver.ToString(), appp.Device.Name);

                                        var gt = MC.Cpl.CreateGccTask( Dev, mppp) as GccTask;
                                        gt.IsCritical = true;

                
                                        foreach( var fi in mppp.FinalConfigs)
                                        {                    
                                            if (fi.E == Enum_DeviceCpuGccConfig.USER_SOURCE_LIB || fi.E == Enum_DeviceCpuGccConfig.USER_DOWN_LIB)
                                            {
                                                var c = gt.SourceFiles.Count();
                                                if ( MC.Pro.CreatingLibrary == null)
                                                {
                                                    if( string.IsNullOrEmpty(appp.FbkOFile) == false)
                                                    {
                                                        gt.SourceFiles.Add(appp.FbkOFile);
                                                    }
                                                }

                                                if ( DAS.IsDirectlyCreateMachineBinary() == false)
                                                {
                                                    gt.SourceFiles.Add( string.Format( "{0}\\downcrst.o", CompileSystem.Dir_Build));
                                                }                        
                                                // In online download with CALLM used, fake_sbrk.c,
                                                // written by GenerateFakeSbrk, is compiled with the
                                                // CPU's LadderConfigs and linked when the file
                                                // exists.
                                                if( CompileSystem.IsOnlineDownloadStrategy && DAS.UsedCallm)
                                                {

                                                    var path2301 = string.Format( "{0}\\fake_sbrk.c", CompileSystem.Dir_Build);
                                                    var path2302 = string.Format( "{0}\\fake_sbrk.o", CompileSystem.Dir_Build);

                                                    if ( File.Exists(path2301))
                                                    {                                         
                                                        var gt2302 = MC.Cpl.CreateGccTask( Dev, mppp) as GccTask;
                                                        foreach( var it in mppp.LadderConfigs)
                                                        {
                                                            it.Apply( gt2302, false);
                                                        }
                                                        gt2302.SourceFiles.Add( path2301);
                                                        gt2302.TargetFiles.Add( path2302);
                                                        gt2302.Args.Add( new GccArg( gt2302, "-c"){ FI = gt2302.SourceFiles.Count() - 1, FO = -1});
                                                        gt2302.Args.Add( new GccArg( gt2302, "-o"){ FI = -1, FO = gt2302.TargetFiles.Count() - 1});
                                                        MC.Cpl.Add( gt2302);

                                                        gt.SourceFiles.Add(path2302);
                                                    }
                                                }
                                                // The memory protect, interrupt shell and IST
                                                // callback objects are added in online download
                                                // outside direct mode. On non-traditional CPUs each
                                                // .s is assembled first when it exists.
                                                if ( CompileSystem.IsOnlineDownloadStrategy && DAS.IsDirectlyCreateMachineBinary() == false)
                                                {
                                                    if ( mppp.Tranditional == false)
                                                    {
                                                        var path2001 = string.Format( "{0}\\downc_mempt.s", CompileSystem.Dir_Build);
                                                        var path2002 = string.Format( "{0}\\downc_mempt.o", CompileSystem.Dir_Build);
                                                        if ( File.Exists(path2001))
                                                        {
                                                            var gt2002 = MC.Cpl.CreateGccTask( Dev, mppp) as GccTask;
                                                            foreach( var it in mppp.LadderConfigs)
                                                            {
                                                                it.Apply( gt2002, false);
                                                            }
                                                            gt2002.SourceFiles.Add( path2001);
                                                            gt2002.TargetFiles.Add( path2002);
                                                            gt2002.Args.Add( new GccArg( gt2002, "-c"){ FI = gt2002.SourceFiles.Count() - 1, FO = -1});
                                                            gt2002.Args.Add( new GccArg( gt2002, "-o"){ FI = -1, FO = gt2002.TargetFiles.Count() - 1});

                                                            MC.Cpl.Add( gt2002);
                                                        }

                                                        gt.SourceFiles.Add(path2002);
                                                    }
                                                }
                                                if ( CompileSystem.IsOnlineDownloadStrategy && DAS.IsDirectlyCreateMachineBinary() == false)
                                                {
                                                    var path2301 = string.Format( "{0}\\downc_itrshell.c", CompileSystem.Dir_Build);
                                                    var path2302 = string.Format( "{0}\\downc_itrshell.o", CompileSystem.Dir_Build);
                                                    
                                                    if ( mppp.Tranditional == false)
                                                    {
                                                        path2301 = string.Format( "{0}\\downc_itrshell.s", CompileSystem.Dir_Build);
                                                        if ( File.Exists(path2301))
                                                        {
                                                
                                                            var gt2302 = MC.Cpl.CreateGccTask( Dev, mppp) as GccTask;
                                                            foreach( var it in mppp.LadderConfigs)
                                                            {
                                                                it.Apply( gt2302, false);
                                                            }
                                                            gt2302.SourceFiles.Add( path2301);
                                                            gt2302.TargetFiles.Add( path2302);
                                                            gt2302.Args.Add( new GccArg( gt2302, "-c"){ FI = gt2302.SourceFiles.Count() - 1, FO = -1});
                                                            gt2302.Args.Add( new GccArg( gt2302, "-o"){ FI = -1, FO = gt2302.TargetFiles.Count() - 1});
                                                            MC.Cpl.Add( gt2302);
                                                        }
                                                    }

                                                    
                                                    gt.SourceFiles.Add(path2302);
                                                }
                                                if ( CompileSystem.IsOnlineDownloadStrategy && DAS.IsDirectlyCreateMachineBinary() == false)
                                                {
                                                    var path2301 = string.Format( "{0}\\ist_callbacks.c", CompileSystem.Dir_Build);
                                                    var path2302 = string.Format( "{0}\\ist_callbacks.o", CompileSystem.Dir_Build);

                                                    
                                                
                                                    if ( mppp.Tranditional == false)
                                                    {
                                                        path2301 = string.Format( "{0}\\ist_callbacks.s", CompileSystem.Dir_Build);
                                                        if ( File.Exists(path2301))
                                                        {                                                        
                                                            var gt2302 = MC.Cpl.CreateGccTask( Dev, mppp) as GccTask;
                                                            foreach( var it in mppp.LadderConfigs)
                                                            {
                                                                it.Apply( gt2302, false);
                                                            }
                                                            gt2302.SourceFiles.Add( path2301);
                                                            gt2302.TargetFiles.Add( path2302);
                                                            gt2302.Args.Add( new GccArg( gt2302, "-c"){ FI = gt2302.SourceFiles.Count() - 1, FO = -1});
                                                            gt2302.Args.Add( new GccArg( gt2302, "-o"){ FI = -1, FO = gt2302.TargetFiles.Count() - 1});
                                                            MC.Cpl.Add( gt2302);
                                                        }
                                                    }

                                                    gt.SourceFiles.Add(path2302);
                                                }
                                                if( DAS.IsDirectlyCreateMachineBinary() == false)
                                                {
                                       
                                                    for( int i = 0; i < appp.LadCount; i ++)
                                                    {
                                                        var lad = appp.GetLad(i);// o
                                                        if (string.IsNullOrEmpty(lad.OFile))
                                                        {
                                                            continue;
                                                        }
                                                        gt.SourceFiles.Add(lad.OFile);
                                                    }
                                                }

                                                gt.AddArg( GccArg.Empty.Clone(gt).Input(c, gt.SourceFiles.Count() - c));
                                            }
                                            else
                                            {
                                                fi.Apply( gt, true);
                                            }
                                        }
                                        MC.Cpl.Add( gt);

                                        var rd = new Random();

                                    

                                        var otps = string.Format( "{0}\\downuser_{1}.bin", CompileSystem.Dir_Build, rd.Next());
                                        appp.UserBinFile = otps;

                                        gt = new GccTask( Dev, CompileSystem.Arm_OBJCOPY);
                                        gt.SourceFiles.Add( downs);
                                        gt.TargetFiles.Add(otps);
                                        gt.AddArg( GccArg.O_Binary.Clone(gt).Input(0));
                                        gt.AddArg( GccArg.Empty.Clone(gt).Output(0));
                                        gt.Args.Add( GccArg.OnlySection_Ladder);
                                        MC.Cpl.Add( gt);
                                    }
                                }
                            
                            }
                        }
                    }

                }catch(Exception ex){

                    throw ex;

                }finally{

                    if ( MC.Pro != null)
                    {
                        MC.Pro.GccWorkingLevel -= 1;
                    }
                    MC.IvDownloadDataPrepare();

                }
                break;


                
            // DetermineITPR first clears IsITR on every program, then sets it on each program that
            // some CALL line in any STL net calls. Example: when A calls B and nothing calls A, B
            // ends true and A false. Clearing first means a program that is no longer called loses
            // the flag.
            case Enum_IProgramSyncTask.DetermineITPR:

                    if ( lad != null)
                    {
                        // 先决初始化
                        foreach( var ld in lad.Parent.Lads)
                        {
                            ( (Programs.Ladders.Lad) ld).IsITR = false;
                        }
                        foreach( var ld in lad.Parent.Lads)
                        {
                            var stl = ld.Stl;
                            for( int i = 0; i < stl.Count; i ++)
                            {
                                var sln = stl[i];
                                for( int j = 0; j < sln.Count; j ++)
                                {
                                    var su = sln[j];
                                    if ( su?.Type?.E != Enum_IStlUnitType.CALL)
                                    {
                                        continue;
                                    }
                                    
                                    var exa = su.LadUnit?.Type as ILadUnitTypeCallOrAtch;
                                    if ( exa == null)
                                    {
                                        continue;
                                    }
                                    var lday = exa.Called;
                                    if ( lday == null)
                                    {
                                        continue;
                                    }
                                    ( (Programs.Ladders.Lad) lday).IsITR = true;
                                }
                            }
                        }
                    }

                break;


            // Every program compiles its ST blocks and runs the STL checker's block check before
            // the project-wide allocations. These follow in a fixed order: global memory, pulse,
            // Modbus, attach and HSCS IDs, and then the EXW units are gathered.
            case Enum_IProgramSyncTask.AllocPulseUsedId:

                    if ( lad != null)
                    {
                        var mp = lad.Parent;
                        foreach( var ld in mp.Lads)
                        {
                            ld.CompileStbs();
                            using( var ck = new StlChecker(ld.Stl))
                            {
                                ck.Check_STB_AllIn(ld);
                            }
                        }
                        mp.AllocGlobalMemId();
                        mp.AllocPulseUsedId();
                        mp.AllocModbusUsedId();
                        mp.AllocAtchUsedId();
                        mp.AllocHscsUsedId();
                        mp.GatherExwUnits();
                    }

                break;


               // Saving is bracketed by ProjectSaveingBegin and ProjectSaveingEnd, and a
               // ProgramSaveSyncTask saves with its own Attribute. An exception is only logged
               // here, so it never reaches the outer handler, and End still runs.
               case Enum_IProgramSyncTask.Save:
                MW.ProjectSaveingBegin();
                try{


                    if( this is ProgramSaveSyncTask)
                    {
                        lad?.Parent?.Save( ((ProgramSaveSyncTask)this).Attribute);
                    }     
                    else
                    {
                        lad?.Parent?.Save();
                    }
                }catch(Exception ex){
                    App.Log.WriteDate( "保存时出错：{0}", ex.Message);
                    App.Log.WriteLine( ex.StackTrace);
                }
                MW.ProjectSaveingEnd();


                break;

                case Enum_IProgramSyncTask.SaveAuthorize:
                    // The authorisation file is the project saved under the progress's file name,
                    // with its code and authorisations (Project.Save(ProjectHeader)). Save ends
                    // the progress; a save that fails or stops before that ends it here.
                    MW.ProjectSaveingBegin();
                    try
                    {
                        lad?.Parent?.Save(Enum_ProjectSaveAttribute.None);
                    }
                    catch (Exception ex)
                    {
                        App.Log.WriteDate("保存时出错：{0}", ex.Message);
                        App.Log.WriteLine(ex.StackTrace);
                    }
                    if (lad?.Parent?.Progress is SaveAuthorizeProgress)
                        App.MW.DispatcherInvoke(() => ((Project)lad.Parent).EndSaveProgress(Enum_ProjectSaveAttribute.None));
                    MW.ProjectSaveingEnd();
                    break;


                case Enum_IProgramSyncTask.Load: // 执行加载进度
                
                    // Loading is bracketed by ProjectOpeningBegin and ProjectOpeningEnd. With a
                    // TranslatorProgress the source is translated into lad.Parent and Filename is
                    // cleared, so the result has no file name. Otherwise the file is loaded and
                    // LoadSbr follows.
                    MW.ProjectOpeningBegin();
                    if ( lad.Parent.Progress is TranslatorProgress)
                    {
                        var prog = (TranslatorProgress)lad.Parent.Progress;

                        prog.Translator.Translate( lad.Parent, prog);
                        lad.Parent.Filename = null;
                    }
                    else
                    {
                        lad?.Parent?.Load(lad.Parent.Filename);
                        ((Project)lad?.Parent).LoadSbr();
                        // The tree shows the loaded project, then the folder list its file holds
                        // (Save writes it through ProjTreeSaveFile), read while FileFormat still
                        // holds the file. A compare applies it itself (ComparePrepareFinalize).
                        if ( MC.IsComparePrepare == false)
                            MW.DispatcherInvoke(()=>{ MW.RefreshTreeView(); MW.ProjTreeLoadFile();});
                    }

                   

                    MW.DispatcherInvoke(()=>{ MW.RefreshLogicMachineEdit(lad);});

                    // With ApplyProjectIPOnOpen set and no compare in progress, the project's IP
                    // becomes the connection address. If that throws, the old address stays and
                    // the exception is dropped.
                    if ( MC.GS.ApplyProjectIPOnOpen)
                    {
                        if ( MC.IsComparePrepare == false)
                        {
                            try{
                                MC.Com.NetParams.IPAddress = MC.Pro.Para.Net.IPSource;
                            }catch{

                            }
                        }
                    }

                    MW.ProjectOpeningEnd();
                    // After opening, the file is recorded as recent, the DA info view is refreshed
                    // and DADS is cleared. If Load throws, the outer handler resets the backup
                    // flags instead, and the finally still starts MC.SDP.
                    MC.SetRecent();
                    MW.DispatcherInvoke(()=>{ MW.RefreshDAInfoEdit();});

                    DADS.Clear();

                

                break;

                case Enum_IProgramSyncTask.Close: // queued last by CloseProjectSync, so the tasks before it finish first
                    MW.DispatcherInvoke(() => { MC.CloseProjectForce(); });
                break;
                

                // PROJECT_EQUALS loads the password folders during compare preparation. Otherwise
                // it clears MC.Pss, dropping every task still queued. Network parameters are
                // refreshed on the window's thread in both cases.
                case Enum_IProgramSyncTask.PROJECT_EQUALS:
                
                    
                    var pcr = MC.Pro;
                    if ( pcr != null)
                    {
                        if ( MC.IsComparePrepare)
                        {
                            MC.LoadPasswordFolders();
                        }                        
                        else
                        {
                            MC.Pss.Clear();
                        }

                        MW.DispatcherInvoke( ()=>{
                            MC.RefreshNetParams();
                        });
                    }
                break;

               


                // Find covers either the selection or the whole program. A selection across nets
                // searches whole nets N0 to N1; a selection in one net searches its rectangle
                // X0..X1, Y0..Y1; with no selected net nothing is searched. IvFindCompleted is
                // called in every case.
                case Enum_IProgramSyncTask.Find:
                
                
                var findi = progress as FindProgress;
                if ( findi.Task.Range.E == Enum_FindRange.Selection)
                {
                    if ( lad.Select.IsCross)
                    {
                        var n0 = lad.Select.N0;
                        var n1 = lad.Select.N1;
                        for( int i = n0; i <= n1; i ++)
                        {
                            _Find(findi, lad[i]);
                        }
                    }
                    else
                    {
                        if( lad.Select.Net != null)
                        {                            
                            var x0 = lad.Select.X0;
                            var x1 = lad.Select.X1;
                            var y0 = lad.Select.Y0;
                            var y1 = lad.Select.Y1;
                            _Find(findi, lad.Select.Net, x0, x1, y0, y1);
                        }
                    }
                }else{
                    for( int i = 0; i < lad.Count; i ++)
                    {
                        _Find(findi, lad[i]);
                    }
                
                }

                

                ((Project)lad?.Parent)?.IvFindCompleted((Lad)lad);               

                break;                


                #region REPLACE_SINGLE

                // Replace gathers all replacements into one LadCmdGroup, which a single CmdExecute
                // runs at the end. A result whose data is not a ladder, STL or FBD unit, or whose
                // unit belongs to another program, is skipped and does not count in Finished.
                case Enum_IProgramSyncTask.Replace:
                
                var rept = progress as ReplaceProgress;
                var req = rept.Task;                

                var rep_cmds = new LadCmdGroup((Lad)Lad);
                for ( int i = 0; i < req.Count; i ++)
                {
                    var res = req[i];
                    ILadUnit lad_u = null;
                    IFbdUnit fbd_u = null;
                    // STL and FBD results are reduced to their ladder unit, because replacement
                    // works on ladder units only.
                    if ( res?.Data is ILadUnit)
                    {                        
                        lad_u = (ILadUnit) res.Data;
                        
                    }else if ( res?.Data is IStlUnit)
                    {
                        lad_u = ((IStlUnit)res.Data).LadUnit;
                    }else if ( res?.Data is IFbdUnit)
                    {
                        fbd_u = (IFbdUnit)res.Data;
                        lad_u = fbd_u?.LadUnit;
                    }
                    if ( lad_u == null)
                    {
                        continue;
                    }
                    if ( lad_u.Parent.Parent != Lad)
                    {
                        continue;
                    }

                    var texts = new List<string>();
                    // Replace returns the new unit type and fills texts with the new operand
                    // texts. When the type is unchanged, the operand texts are edited in place;
                    // when it differs, the unit is swapped for a new one.
                    var ts = req.FindFormat.Replace( lad_u, req.ReplaceFormat, texts);
                    if( ts.E == lad_u.Type.E)
                    {
                        for ( int j = 0; j < lad_u.Count; j ++)
                        {
                            var lv = lad_u[j];
                            // texts is indexed by operand position. Only operands whose text
                            // actually differs get a LadCmdArg, so an unchanged unit adds nothing
                            // to the group.
                            if (lv.Text.Equals( texts[j]) == false)
                            {
                                var lcarg = new LadCmdArg( (LadUnit)lad_u, j, lv.Text, texts[j]);
                                rep_cmds.Cmds.Add(lcarg); 
                            }                            
                        }
                    }else{
                        
                        var ld = (LadNet)lad_u.Parent;
                        var rlu = LadUnit.Create( ld, (LadUnitType) ts);
                        var cm = new LadCmdU( ld);                        
                        // The new unit takes the old one's position. Texts beyond its operand
                        // count are dropped by the break below.
                        rlu.X = lad_u.X;
                        rlu.Y = lad_u.Y;

                        for( int j = 0; j < texts.Count(); j ++)
                        {
                            if ( j >= rlu.Count)
                            {
                                break;
                            }
                            rlu[j].Text = texts[j];
                        }
                        // Ex is cloned for the new unit and then loaded from the old one, so block
                        // data kept in Ex carries over to the new type. The remove and the add sit
                        // in one LadCmdU.
                        rlu.Ex = lad_u.Ex?.Clone(rlu);
                        if ( rlu.Ex != null)
                        {
                            rlu.Ex.Load(lad_u);
                        }
                        
                        cm.LadRemoves.Add( (LadUnit) lad_u);
                        cm.LadAdds.Add(rlu);

                        rep_cmds.Cmds.Add(cm);
                        
                    }

                    rept.Finished += 1;

                }

                lad.CmdExecute(rep_cmds);

                break;

                #endregion

                #region REPLACE_SINGLE

                case Enum_IProgramSyncTask.ReplaceLabel:
                    // Label replace and label determination are handed whole to the project, with
                    // the find and replace texts and the value info taken from the progress.
                    var repplt = progress as ReplaceLabelProgress;
                    var req4 = repplt.Task;

                    var f1 = req4.FindFormat.Text;
                    var r1 = req4.ReplaceFormat.Text;
                    var val = repplt.ValInfo;
                    
                    lad.Parent.ReplaceLabel( val, f1, r1);

                    break;

                case Enum_IProgramSyncTask.DetermineLabel:
                    var dets = progress as DetermineLabelProgress;
                    var det = dets.Task;
                    lad.Parent.DetermineLabel(det.Label);
                    break;

                #endregion

                
                #region FIND_SINGLE

                
                case Enum_IProgramSyncTask.Compare:                
                {

                    var c = MC.ProComparer;
                    var p = MC.CmpPro;
                    // The counterpart program in the compared project is found with _IsSameProgram. The SFCs
                    // are compared when both sides have one, and the whole programs otherwise.
                    var p1 = p?.Lads?.FirstOrDefault( _IsSameProgram);

                    // IvCompareCompleted is called even when there is no comparer, no compared
                    // project or no counterpart program.
                    if ( c != null)
                    {
                        if ( p != null)
                        {
                            if( p1 != null)
                            {
                                if ( lad.Sfc != null && p1.Sfc != null) {
                                    c.Compare( lad.Sfc, p1.Sfc);
                                }else{
                                    c.Compare( lad, p1);
                                }                                
                            
                            }
                        }
                    }
                    ((Project)lad?.Parent)?.IvCompareCompleted((Lad)lad);
                }

                 break;

                 #endregion


                // The wizard runs only when the progress is an IWizardProgress. Its step view is
                // shown on the window's thread before Run and hidden in the finally, so it also
                // closes when Run throws.
                case Enum_IProgramSyncTask.Wizard:
                if( progress is IWizardProgress)
                {
                    var wizard = (IWizardProgress)progress;

                    // WizardBegin and WizardEnd are called where Execute runs, while showing and
                    // hiding the step view go through the window's thread.
                    MW.WizardBegin();                    
                    MW.DispatcherInvoke(()=>{
                        WizardStepView.ShowStep(wizard);
                    });

                    try{
                    wizard.Runner.Run();
                    }finally{
                    MW.DispatcherInvoke(()=>{ WizardStepView.Hide(); });
                    // The program started the wizard's run as the project's progress; it ends when the run throws too.
                    if (lad?.Parent?.Progress == progress) MW.DispatcherInvoke(() => lad.Parent.EndProgress());
                    }

                    MW.WizardEnd();            
                }

                break;

                // The styling preview runs before the styling step, the same order
                // Change_ProgramType uses.
                case Enum_IProgramSyncTask.OtherCorpoStylelize:
                    _OtherCorpoStylelizePreview();
                    _OtherCorpoStylelize();
                break;

                case Enum_IProgramSyncTask.Import:
                    MC.Pro.Import(lad);                
                break;

                case Enum_IProgramSyncTask.Update_Each_Item_Type:
                    // Queued after the imported programs' Import and Change_ProgramType tasks
                    // (Project.ImportPrepare): the import is over, its reader is closed and its
                    // progress ended.
                    var proimport = (Project)MC.Pro;
                    if (progress != null && proimport?.Progress == progress)
                    {
                        proimport.ImportEnd();
                        MW.DispatcherInvoke(() => proimport.EndProgress());
                    }
                break;

                case Enum_IProgramSyncTask.Export:
                    MC.Pro.Export(lad);
                break;

                case Enum_IProgramSyncTask.Lad_ExportCheck:
                    // Queued after the programs' conversion and again after their Export tasks
                    // (Project.ExportPrepare): the first ends the conversion's progress, whose end
                    // starts the export (MainCore.OnProjectProgressEnd -> Project.ExportStart); the
                    // second ends the export, which closes its file (Project.EndProgress ->
                    // ExportEnd).
                    var proexport = (Project)MC.Pro;
                    if (proexport?.Progress != null && (proexport.Progress == progress || proexport.Progress is ExportProgress))
                        MW.DispatcherInvoke(() => proexport.EndProgress());
                break;

                case Enum_IProgramSyncTask.ImportLibrary:
                    MC.Pro.ImportLibrarySync();
                break;
                case Enum_IProgramSyncTask.ExportLibrary:
                    MC.Pro.ExportLibrary();
                break;

                


                // Removing closes the program's editor on the window's thread.
                case Enum_IProgramSyncTask.REMOVING:
                MW.DispatcherInvoke(()=>{ MW.RemoveLogicMachineEdit(lad); });
                break;

                // ApplyLabel clears the label of every value info reachable from a value's store,
                // and the second callback counts progress. The window refreshes only when the
                // progress is an ApplyLabelProgress.
                case Enum_IProgramSyncTask.ApplyLabel:
                var prog2 = progress as ApplyLabelProgress;
                
                    lad.Parent.ForEachLadVal( 
                        (res) =>{

                            // A value that is not a LadVal, or has no store or no parent info, is
                            // skipped. A label is cleared to an empty string, not to null.
                            var vi = (res as LadVal)?.Store?.Parent;
                            if (vi != null)
                            {
                                vi.Label = "";
                            }

                        },
                        ( la)=>{
                        if (prog2 != null)
                        {
                            
                            prog2.Finished += 1;
                        }

                    });
                if( prog2 != null)
                {
                    MW.DispatcherInvoke(()=>{ MW.RefreshApplylabels();});
                }
                break;

                case Enum_IProgramSyncTask.CreateUndefinedLabelList:

                // The case runs only for this progress type. The window refresh is posted after
                // the whole scan.
                if (progress is CreateUndefinedLabelListProgress)
                {
                    var prog3 = progress as CreateUndefinedLabelListProgress;
                    lad.Parent.ForEachLadVal( 
                        (res) =>{

                            // A value whose text names no defined label puts that text into
                            // the list.
                            if ( res.Error?.E == Enum_IValError.Undefined)
                            {
                                prog3.Results.Add( res.Text);
                            }

                        },
                        ( la)=>{
                        if (prog3 != null)
                        {
                            prog3.Finished += 1;
                        }

                    });

                    MW.DispatcherInvoke(()=>{
                        MW.RefreshCreateUndefinedLabels();
                    });
                }
                break;
                

                // CreateLadExSubRoutine rewrites the program as a single STL net. The existing
                // nets are dropped, the net opens with an LD line on a fixed operand text, and one
                // line follows per initial value. Nothing happens when the progress holds no entry
                // for this program.
                case Enum_IProgramSyncTask.CreateLadExSubRoutine:

                if (progress is CreateSubroutineProgress)
                {
                    var prog4 = (CreateSubroutineProgress)progress;
                    var lh = (Lad)lad;
                    ILadExSubCreate cssm = null;
                    if( prog4.SubCreates.TryGetValue( lad, out cssm))
                    {
                        // 清理其中所有梯形图块
                        var sln = new LadNet(lh);
                        sln.ProgType = Enum_ProgramType.STL;
                        sln.ID = 0;
                        sln.StlNet.Clear();
                        // The new net is created with lh as its parent before the program's nets
                        // are cleared, then becomes its only net with ID 0.
                        lh.Nets.Clear();
                        lh.Nets.Add(sln);
                        var stlut = StlUnitType.Get( Enum_IStlUnitType.LD);
                        var stlue = StlUnit.Create( sln.StlNet, stlut);
                        stlue[0].Text = "M8151";
                        sln.StlNet.Add(stlue);


                        foreach( var ks in cssm.ValueInitializes)
                        {
                            var k = ks.Key;
                            var o = ks.FirstOrDefault();
                            // The instruction follows the value's type: float uses ADDF, int or
                            // uint ADD, bool SET for true and RST for false, and any other type
                            // keeps ADDD. Numeric lines take the value, then the key; SET and RST
                            // take the key and K1. Example: int 5 for key k gives ADD with "5" and
                            // k. A key with no value is skipped.
                            var ee = Enum_ILadUnitType.ADDD;
                            {
                                
                                if ( o != null)
                                {
                                    if( o is float)
                                    {
                                        ee = Enum_ILadUnitType.ADDF;
                                    }
                                    else if ( o is int || o is uint)
                                    {
                                        ee = Enum_ILadUnitType.ADD;
                                    }
                                    else if ( o is bool)
                                    {
                                        ee = ((bool)o) ? Enum_ILadUnitType.SET : Enum_ILadUnitType.RST;
                                    }

                                    var stt = StlUnitType.Get( ee);
                                    var stue1 = StlUnit.Create( sln.StlNet, stt);
                                    if ( ee == Enum_ILadUnitType.SET || ee == Enum_ILadUnitType.RST)
                                    {
                                        stue1[0].Text = k;
                                        stue1[1].Text = "K1";
                                    }else{
                                        stue1[0].Text = o.ToString();
                                        stue1[1].Text = k;
                                    }

                                    
                                    sln.StlNet.Add(stue1);
                                }
                            } 
                        }

                        
                        // The program's values are registered before comments and symbols are set,
                        // and both look keys up with GetInfo. A key that is not found is skipped.
                        lh.Parent.ValInfoRegist(lh);

                        foreach( var ks in cssm.ValueComments)
                        {
                            var k = ks.Key;
                            var c = ks.FirstOrDefault();
                            if (string.IsNullOrEmpty(c) == false)
                            {
                                var vi = lad.Parent.VS.GetInfo(k);
                                if ( vi != null)
                                {
                                    vi.Comment = c;   
                                }
                            }
                        }

                        // Symbols are applied only when IsCreateSymbol is set. Empty symbol texts
                        // are skipped.
                        if ( cssm.IsCreateSymbol)
                        {
                                                        
                            foreach( var ks in cssm.ValueSymbols)
                            {
                                var k = ks.Key;
                                var l = ks.FirstOrDefault();
                                if ( string.IsNullOrEmpty(l) == false)
                                {
                                    
                                    var vi = lad.Parent.VS.GetInfo(k);
                                    if ( vi != null)
                                    {
                                        // Each symbol gets the configured prefix. Example: prefix
                                        // "Sub_" and symbol "Speed" give the label "Sub_Speed".
                                        l = string.Format( "{0}{1}", cssm.SymbolProfix, l);
                                        vi.Label = l;
                                    }
                                }
                            }

                        }

                    }

                }

                break;


                // The check runs on the library of a library progress, and on the project's POU
                // part otherwise. The errors replace the window's list, and success means none
                // were found.
                case Enum_IProgramSyncTask.CodeSys_Check:

                IList<ICsError> errors;
                var codesys_prog = progress as CompileProgress;
                var codesys_prog2 = progress as CompileCodeSysLibraryProgress;                
                var iproject = codesys_prog2?.Library;                
                errors = (iproject ?? MC.Pro.CodeSys).Check();
                MW.ApplyErrorItems( errors);

                if ( codesys_prog != null)
                {
                    codesys_prog.IsSuccess = errors.Count() == 0;
                    // As after the ladder Check, the project keeps the result (Generate USB file reads it).
                    MC.Pro.IsCompileSuccessed = codesys_prog.IsSuccess;
                }

                if ( codesys_prog2 != null)
                {
                    codesys_prog2.IsSuccess = errors.Count() == 0;
                }

                break;


                // The three generate steps run unless a library progress reported failure. With a
                // plain compile progress, or none, codesys_prog3 is null and they run whatever the
                // check found.
                case Enum_IProgramSyncTask.CodeSys_GenerateFile:

                var codesys_prog3 = progress as CompileCodeSysLibraryProgress;
                iproject = codesys_prog3?.Library;
                var cs_proj = iproject ?? MC.Pro.CodeSys;
                if ( codesys_prog3 == null || codesys_prog3.IsSuccess)
                {
                    cs_proj.GenerateFinal();
                }

                break;

                case Enum_IProgramSyncTask.CodeSys_GenerateSimu:

                codesys_prog3 = progress as CompileCodeSysLibraryProgress;
                iproject = codesys_prog3?.Library;
                cs_proj = iproject ?? MC.Pro.CodeSys;
                if (codesys_prog3 == null || codesys_prog3.IsSuccess)
                {
                    cs_proj.GenerateSimu();
                }

                break;

                case Enum_IProgramSyncTask.CodeSys_GenerateBin:

                codesys_prog3 = progress as CompileCodeSysLibraryProgress;
                iproject = codesys_prog3?.Library;
                cs_proj = iproject ?? MC.Pro.CodeSys;
                if (codesys_prog3 == null || codesys_prog3.IsSuccess)
                {
                    cs_proj.GenerateBin();
                    MW.DispatcherInvoke(()=>{
                        MW.RefreshCodeSysLib();
                        MW.RefreshCodeSys();
                    });
                }

                break;


                // After translation, the progress bar is reset to the range 0 to 100, hidden, and
                // given the compiling text at 100.
                case Enum_IProgramSyncTask.CodeSys_LoadLibrary:
                
                    if ( lad.Parent.Progress is TranslatorProgress)
                    {
                        var prog =  (TranslatorProgress) lad.Parent.Progress;     
                        prog.Translator.Translate( lad.Parent, prog);
                    }

                    if( lad.Parent.Progress != null)
                    {
                        MW.DispatcherInvoke(()=>{
                        MW.Pp.Value = 0;
                        MW.Pp.Minimum = 0;
                        MW.Pp.Maximum = 100;
                         
                        MW.Pp.Visibility = Visibility.Hidden;
                        
                        MW.Pp.Text = string.Format( Draverio.Common.Properties.Resources.__COMPILING_, 100);
                    });
                    }
                break;

                

                // The whole refresh runs on the window's thread. Each of the four device variable
                // trees that exists is emptied and refilled from every program's device variables,
                // with null entries skipped.
                case Enum_IProgramSyncTask.TREE_REFRESH:

                MW.DispatcherInvoke(()=>{
                var prt = MC.Pro;
                if ( prt != null)
                {
                    var tree = prt.TreeDeviceVariable;

                    if ( tree != null)
                    {
                        tree.Children.Clear();
                        foreach( var ld in ( (Project) prt).Lads)
                        {
                            var ldvs = ld.ForeachDeviceVariable();
                            foreach( var dvx in ldvs)
                            {
                                if ( dvx == null)
                                {
                                    continue;
                                }
                                dvx.CreateInTree(tree);
                            }
                        }
                    }

                    var tree2 = prt.TreeDeviceVariable2;

                    if ( tree2 != null)
                    {
                        tree2.Children.Clear();
                        foreach( var ld in ( (Project) prt).Lads)
                        {
                            var ldvs = ld.ForeachDeviceVariable();
                            foreach( var dvx in ldvs)
                            {
                                if ( dvx == null)
                                {
                                    continue;
                                }
                                dvx.CreateInTree(tree2);
                            }
                        }
                    }

                    var tree3 = prt.TreeDeviceVariable3;

                    if ( tree3 != null)
                    {
                        tree3.Children.Clear();
                        foreach( var ld in ( (Project) prt).Lads)
                        {
                            var ldvs = ld.ForeachDeviceVariable();
                            foreach( var dvx in ldvs)
                            {
                                if ( dvx == null)
                                {
                                    continue;
                                }
                                dvx.CreateInTree(tree3);
                            }
                        }
                    }

                    var tree4 = prt.TreeDeviceVariable4;

                    if ( tree4 != null)
                    {
                        tree4.Children.Clear();
                        foreach( var ld in ( (Project) prt).Lads)
                        {
                            var ldvs = ld.ForeachDeviceVariable();
                            foreach( var dvx in ldvs)
                            {
                                if ( dvx == null)
                                {
                                    continue;
                                }
                                dvx.CreateInTree(tree4);
                            }
                        }
                    }

                }
                });

                break;

                case Enum_IProgramSyncTask.REFRESH_TREEVIEW:
                    MW.DispatcherInvoke(()=>{ MW.RefreshTreeView(); });
                break;



                // RebuildCallThis finds the programs that call lad and refreshes their editors on
                // the window's thread.
                case Enum_IProgramSyncTask.RebuildCallThis:
                
                    if( lad != null)
                    {
                        // iscallthis and changeds are shared by both callbacks. A unit calling lad
                        // raises the flag; the net callback then records that net's program and
                        // lowers the flag. The HashSet keeps each program once, however many of
                        // its nets call lad.
                        var iscallthis = false;
                        var changeds = new HashSet<ILad>();
                        MC.Pro.ForEachLadUnit(
                            ( lu)=>{
                                var ct = lu.Type as ILadUnitTypeCallOrAtch;
                                if ( ct != null && ct.Called == lad)
                                {
                                    iscallthis = true;
                                }
                            },
                            ( ln)=>{
                                if ( iscallthis)
                                {
                                    changeds.Add(ln.Parent);
                                    iscallthis = false;
                                }
                            });
                        MW.DispatcherInvoke(()=>{
                            foreach( var ld in changeds)
                            {
                                MW.RefreshLogicMachineEdit(ld);
                            }
                        });
                    }

                break;

                case Enum_IProgramSyncTask.DETACH_SHELL_BIN:
                DAS.ClearAttachShells();                
                break;

                case Enum_IProgramSyncTask.GenerateFile:
                    var devcpu = MC.Pro.Device.Cpu;
                    if ( lad != null && devcpu != null)
                    {
                        if ( lad.Parent.IsCompileSuccessed && lad.Stl.IsAccepted && string.IsNullOrEmpty(lad.CFile))
                        {
                            if( devcpu.Platform != Enum_DeviceCpuPlatform.Linux)
                            {
                                var downc = string.Format( "{0}\\downc_{1}.c", CompileSystem.Dir_Build, Lad.KeyID);
                                var downo = string.Format( "{0}\\downc_{1}.o", CompileSystem.Dir_Build, Lad.KeyID);
                                var downo_d = string.Format( "{0}.d", downo);

                                lad.Stl.ToCFinal(downc);
                                lad.CFile = downc;
                                lad.OFile = downo;
                            

                                var gt = MC.Cpl.CreateGccCODTask( Dev, downc, downo, downo_d) as GccTask;
                                MC.Cpl.Add( gt);
                            }
                        }
                    }
                break; // 生成梯形图块二进制文件

                // Under the relink-internal strategy, an existing object is relinked by DAS. On
                // success memory protect is applied and Execute returns, so the pruning and tree
                // refresh after the switch are skipped, though the finally still runs.
                case Enum_IProgramSyncTask.GenerateDirectlyAsse:
                
                    var mpsh = MC.Pro;
                    if ( mpsh != null)
                    {
                        var mpcpu = mpsh.Device.Cpu;
                        if( lad != null && mpcpu != null)
                        {
                            if ( lad.Parent.IsCompileSuccessed)
                            {                     
                                if( CompileSystem.IsRelinkInternalStrategy)
                                {
                                    if ( string.IsNullOrEmpty(lad.OFile) == false)
                                    {
                                        if ( File.Exists(lad.OFile))
                                        {
                                            if ( DAS.DynamicRelink( lad, lad.OFile))
                                            {
                                                DAS.MemoryProtect(lad);
                                                return;
                                            }
                                        }
                                    }
                                }
                                // Otherwise, in direct mode or when no C file exists, DAS writes
                                // downc_<KeyID>.s and applies memory protect, and CFile and OFile
                                // point at the .s and the .o. An assembly task with the CPU's
                                // LadderConfigs is queued only outside direct mode.
                                if ( DAS.IsDirectlyCreateMachineBinary() || string.IsNullOrEmpty(lad.CFile) ){

                                    var downcsh = string.Format( "{0}\\downc_{1}.s", CompileSystem.Dir_Build, Lad.KeyID);
                                    var downcsh_o = string.Format( "{0}\\downc_{1}.o", CompileSystem.Dir_Build, Lad.KeyID);
                            
                                    {
                                        DAS.ToCFinal( lad, downcsh);
                                        DAS.MemoryProtect( lad);

                                        lad.CFile = downcsh;
                                        lad.OFile = downcsh_o;
                              
                                        if ( DAS.IsDirectlyCreateMachineBinary() == false)
                                        {
                                            var gt = MC.Cpl.CreateGccTask( Dev, mpcpu) as GccTask;
                                            foreach( var it in mpcpu.LadderConfigs)
                                            {
                                                it.Apply( gt, false);
                                            }
                                            gt.SourceFiles.Add( downcsh);
                                            gt.TargetFiles.Add( downcsh_o);                                        
                                            gt.Args.Add( new GccArg( gt, "-c"){ FI = gt.SourceFiles.Count() - 1, FO = -1});
                                            gt.Args.Add( new GccArg( gt, "-o"){ FI = -1, FO = gt.TargetFiles.Count() - 1});
                                            MC.Cpl.Add( gt);
                                        }
                                    }                         
                                }                            

                            }
                        }
                    }
                break;



             

                // RemoveDA and ClearDA are the two kinds for which the finally skips syncing a
                // load progress.
                case Enum_IProgramSyncTask.RemoveDA:
                DAS.Remove(lad);                                    
                break; // 从下载缓冲中删除程序块

                case Enum_IProgramSyncTask.ClearDA:
                DAS.Clear();                                    
                break; // 缓冲中全部删除

                // The mapper is opened for the CPU's AppVersion, or for Version_Iap when there is
                // no CPU, around DAS.Initialize, and closed afterwards.
                case Enum_IProgramSyncTask.InitializeDA:
                {
                    var mld_v = Dev?.Cpu;
                    var mld_version = mld_v != null ? mld_v.AppVersion : Common.App.Version_Iap;
                Draverio.Common.App.MC.Cpl.OpenMapper(mld_version);                                        
                App.MC.Cpl.Mapper.LatestProvideLd();
                DAS.Initialize();
                                        
                MC.Cpl.CloseMapper();
                }
                break;

                // Batch replace uses the same selection rules as Find, through _Find_And_Replace.
                case Enum_IProgramSyncTask.Batch_Replace:

                var rt = progress as BatchReplaceProgress;
                if ( rt.Task.Range.E == Enum_FindRange.Selection)
                {
                    if ( lad.Select.IsCross)
                    {
                        var n0 = lad.Select.N0;
                        var n1 = lad.Select.N1;
                        for( int i = n0; i <= n1; i ++)
                        {
                            _Find_And_Replace(rt, lad[i]);
                        }
                    }
                    else
                    {
                        if( lad.Select.Net != null)
                        {                            
                            var x0 = lad.Select.X0;
                            var x1 = lad.Select.X1;
                            var y0 = lad.Select.Y0;
                            var y1 = lad.Select.Y1;
                            _Find_And_Replace(rt, lad.Select.Net, x0, x1, y0, y1);
                        }
                    }
                }else{
                    for( int i = 0; i < lad.Count; i ++)
                    {
                       _Find_And_Replace(rt, lad[i]);
                    }
                
                }

                

                break;

                case Enum_IProgramSyncTask.UpdateBatchReplaceList:
                    ((Project)lad?.Parent)?.IvBatchReplaceCompleted((Lad)lad);
                break;


            }

            // After edits and undo steps the error list is pruned. The test relies on the enum's
            // value order: every kind from Modify through SfcRedo. Only cases that did not return
            // reach this point.
            var e = this.E;

            if ( e >= Enum_IProgramSyncTask.Modify && e <= Enum_IProgramSyncTask.SfcRedo)
            {
                // GetErrorItems returns the window's current list, whose entries may be error
                // items or POU errors.
                var ies = MW.GetErrorItems();
                var ieis = new List<object>();
                foreach( var i in ies)
                {
                    if ( i is IErrorItem)
                    {
                         var eir = (IErrorItem) i;
                        // An error item is dropped once any object it points to has lost its
                        // error; an item whose objects still all carry errors is kept. The list is
                        // applied again only when it shrank. Example: 5 items of which 2 are now
                        // clean leaves 3 to apply.
                        if ((eir.LadUnit != null && eir.LadUnit.Error == null)
                            || (eir.StlUnit != null && eir.StlUnit.Error == null)
                            || (eir.FbdUnit != null && eir.FbdUnit.Error == null)
                            || (eir.LadVal != null && eir.LadVal.Error == null)
                            || (eir.FbdVal != null && eir.FbdVal.Error == null)
                            )
                        {
                            continue;
                        }

                        ieis.Add(eir);
                        continue;
                    }
                    else  if ( i is ICsError)
                    {
                        var csct = (ICsError)i;                        
                        continue;
                    }

                }
                if ( ieis.Count < ies.Count)
                {
                    MW.ApplyErrorItems(ieis);
                }                
            }

            // Every task that reaches this point refreshes the tree view on the window's thread.
            MW.DispatcherInvoke(()=>{
                MW.RefreshTreeView();
            });

        }catch(Exception ex1){
            // The outer handler shows any exception on the window's thread, and MW may be null
            // here. A failed Load also clears the backup flags.
            Exception err = ex1;
            MW?.DispatcherInvoke(()=>{ MW.ShowError(err.Message); });
            
            if ( this.E == Enum_IProgramSyncTask.Load)
            {
                App.MC.IsBackupLoaded = false;
                App.MC.BackupFile = null;
            }
        }finally{

            // Unless the task was RemoveDA or ClearDA, a load or translation progress on the
            // project is synced on the window's thread.
            if( this.E != Enum_IProgramSyncTask.RemoveDA && this.E != Enum_IProgramSyncTask.ClearDA)
            {
            if( lad?.Parent != null)
            {
                if( (lad.Parent.Progress as LoadProgress) != null ||( lad.Parent.Progress as TranslatorProgress) != null)
                {   
                    MW.DispatcherInvoke(()=>{
                        MW.SyncLock(lad.Parent.Progress);
                    }); 
                }
            }
            }
            // Load starts MC.SDP whether it succeeded or not.
            if(this.E == Enum_IProgramSyncTask.Load)
                {
                   MC.SDP.Start();
                }
            // endaction runs last, after any exception has been handled above.
            if( endaction != null)
            {
                endaction.Invoke(this);
            }
        }
        }
        
    }
}
