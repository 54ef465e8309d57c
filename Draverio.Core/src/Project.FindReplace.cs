/*
 * Invalidates compiled output and runs project-wide find and replace for a Project.
 * InvalidateCompile clears the compiled block files and calls InvalidateCompileFace to drop the
 * binaries and compile flags. It then notifies every ladder, queues an OtherChanged sync task on
 * Main and refreshes the ladder views. Find and Replace share the progress field: each returns at
 * once while it is non-null, and otherwise installs a new progress object and raises ProgStart.
 * Find fills in the expected work count, then hands ladders to sync tasks queued on App.MC.Pss and
 * scans text and Modbus sources on background tasks that end with IvFindCompleted. Replace groups
 * the found results by the program that owns them, edits Modbus values in place and rewrites each
 * program, then queues ladder replace tasks followed by an UpdateReplaceList task.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.IO;
using Draverio.Common.Mains.Finds;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Syncs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Syncs;
using Draverio.Core.Progresses;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Draverio.Core
{
	/// <summary>
	/// 工程
	/// </summary>
	public partial class Project : IProject
	{
        /// <summary>
        /// 无效化编译
        /// </summary>
        public void InvalidateCompile()
        {
            // The face-level cleanup runs first, so the binaries, compile flags and download
            // caches are already cleared before the block files and ladders are touched.
            InvalidateCompileFace();

            // SafeDelete is called on the file first; only after that is the reference nulled,
            // since a nulled reference could no longer name the file to delete.
            FbkCFile.SafeDelete();

            FbkOFile.SafeDelete();

            FbkCFile = null;

            FbkOFile = null;

            // ToArray iterates over a copy, so the loop is unaffected if a ladder's IvOtherChanged
            // changes the lads collection.
            foreach( Lad lad in lads.ToArray() )
            {
                lad.IvOtherChanged();
            }

            // A single OtherChanged sync task is queued against Main rather than one per ladder;
            // each ladder has already been told through IvOtherChanged.
            App.MC.Pss.Add( new ProgramSyncTask( Enum_IProgramSyncTask.OtherChanged ) { Lad = Main } );

            // The ladder views are redrawn through the main window's dispatcher because they
            // belong to the UI, while this method may be called from elsewhere.
            App.MW.DispatcherInvoke( new Action( () =>
            {
                App.LV.ForEach( _lv => _lv.Update() );
            } ) );
        }

        /// <summary>
        /// 無效化編輯，不涉及有關通訊層的效果
        /// </summary>
        public void InvalidateCompileFace()
		{
            // With MitarixDrawStartInfo set, only download.bin in its compile path is deleted. BinFile
            // and UserBinFile stay on disk, but their references are still cleared below.
            if( App.MitarixDrawStartInfo == null )
            {
                BinFile.SafeDelete();

                UserBinFile.SafeDelete();
            }
            else
            {
                Path.Combine( App.MitarixDrawStartInfo.CompilePath, "download.bin" ).SafeDelete();
            }

			// Both success flags are cleared and WaitCompile is set, so the project reads as
			// needing a fresh compile until a later compile sets them again.
			IsCompileSuccessed = false;

			IsCompiledFile2Hmi = false;

			ia.WaitCompile = true;

			BinFile = null;

			UserBinFile = null;

            // The DADS cache and the DAS direct-creation flag are reset together with the
            // binaries, so neither keeps state from the compile that was just discarded.
            App.DADS.Clear();

            App.DAS.IsDirectlyCreateMachineBinaryDoneClear();
        }

        /// <summary>
        /// 查找替換任務
        /// </summary>
        /// <param name="task"></param>
        public void Find( IFindTask task )
        {
            //前提是没有任务运行才能启动新任务
            if( progress != null )
            {
                // A second request is dropped silently rather than queued. Callers must wait until
                // progress has been cleared elsewhere before they can start another find or
                // replace.
                return;
            }

            FindProgress pg = new FindProgress();

            // The progress object is stored before ProgStart is raised, so handlers that read the
            // project's progress see the new FindProgress.
            this.progress = pg;

            if( this.ProgStart != null )
                ProgStart( this, new ProjectProgressEventArgs( progress ) );

            pg.Task = task;

            // Count is the total number of work units the search expects: characters of code,
            // Modbus entries, instruction types and net heights. Finished is advanced as those
            // units are processed.
            pg.Count = 0;
            pg.Finished = 0;

            // Each open ladder, GX Works3 ladder, function block, ST and ST block view is asked to
            // run its code-back step through the dispatcher before any code lengths are read
            // below.
            App.MW.DispatcherInvoke( new Action( () =>
            {
                App.LV.ForEach( _lv => _lv.StbCodeBack() );

                App.GXW3LV.ForEach( _gxw3lv => _gxw3lv.StbCodeBack() );

                App.FV.ForEach( _fv => _fv.CodeBack() );

                App.STV.ForEach( _stv => _stv.CodeBack() );

                App.STBV.ForEach( _stbv => _stbv.CodeBack() );
            } ) );

            if( task.Range.E == Enum_FindRange.All )
            {
                // These locals shadow the fields with list snapshots, so the counts and the
                // background function block loop work on the same set of blocks.
                var lads = this.lads.ToList();
                var fbks = this.fbks.ToList();

                pg.LadderCount = lads.Count();
                pg.FuncBlockCount = fbks.Count();
                pg.ModbusCount = this.modbus.Children.Count();
                pg.SDOModbusCount = this.sdomodbus.Children.Count();
                pg.InstructionCount = LadUnitType.List.Count();

                // Example of the total: function blocks with code lengths 100 and 50, Modbus
                // children with Count 4 and 6, and 20 instruction types give 150 + 10 + 20 = 180.
                // Ladder net heights are then added in the loop below.
                pg.Count += fbks.Sum( fbk => fbk.Code.Length );

                if( this.modbus.Children.Count > 0 )
                {
                    pg.Count += this.modbus.Children.Sum( _mbs => _mbs.Count );
                }

                if( this.sdomodbus.Children.Count > 0 )
                {
                    pg.Count += this.sdomodbus.Children.Sum( _mbs => _mbs.Count );
                }

                pg.Count += pg.InstructionCount;

                // This loop uses LadCount and GetLad rather than the lads snapshot. Each ladder
                // gets its own Find sync task, so the ladder search itself runs in the sync queue,
                // not in this method.
                for( int l = 0 ; l < this.LadCount ; l++ )
                {
                    ILad lad = this.GetLad( l );

                    IProgramSyncTask ptask = App.MC.Pss.CreateTask( Enum_IProgramSyncTask.Find );

                    //什麼命令都不加
                    for( int i = 0 ; i < lad.Count ; i++ )
                    {
                        ILadNet net = lad[ i ];

                        // Only the height that matches the ladder's program type is counted. A
                        // Ladder net adds its own Height, while STL and FBD programs add the
                        // height of their StlNet or FbdNet.
                        if( lad.ProgType == Enum_ProgramType.Ladder )
                        {
                            pg.Count += net.Height;
                        }

                        if( lad.ProgType == Enum_ProgramType.Stl )
                        {
                            pg.Count += net.StlNet.Height;
                        }

                        if( lad.ProgType == Enum_ProgramType.Fbd )
                        {
                            pg.Count += net.FbdNet.Height;
                        }
                    }

                    ptask.Lad = lad;
                    ptask.Progress = this.Progress;

                    App.MC.Pss.Add( ptask );
                }

                // The four source groups are searched on separate concurrent tasks that all write
                // to the same pg. Each task calls IvFindCompleted once its own group is done, so
                // in this branch it is called four times.
                Task.Factory.StartNew( new Action( () =>
               {
                   foreach( Core.Programs.FuncBlocks.FuncBlock fbk in fbks.ToArray() )
                   {
                       fbk.Find( task );
                   }

                   // Function blocks and instructions set their Finished counter in one step after
                   // the loop. The two Modbus tasks increment theirs once per child.
                   pg.FuncBlockFinished = pg.FuncBlockCount;

                   IvFindCompleted();
               } ) );

                Task.Factory.StartNew( new Action( () =>
                {
                    foreach( Core.Programs.Modbuses.Modbus mbs in this.modbus.Children.ToArray() )
                    {
                        mbs.Find( task );

                        pg.ModbusFinished++;
                    }

                    IvFindCompleted();
                } ) );

                Task.Factory.StartNew( new Action( () =>
                {
                    foreach( Core.Programs.Modbuses.SDOModbus mbs in this.sdomodbus.Children.ToArray() )
                    {
                        mbs.Find( task );

                        pg.SDOModbusFinished++;
                    }

                    IvFindCompleted();
                } ) );

                Task.Factory.StartNew( new Action( () =>
               {
                   foreach( LadUnitType ut in LadUnitType.List )
                   {
                       ut.Find( task );
                   }

                   pg.InstructionFinished = pg.InstructionCount;

                   IvFindCompleted();
               } ) );
            }
            else if( App.MW.MainViewState == Enum_MainViewState.Ladder )
            {
                // In the ladder view only the active ladder is searched. With no active ladder,
                // the counters are zeroed and the search completes at once without queuing a task.
                ILad lad = App.LV.ActivedItem?.Lad;

                if( lad == null )
                {
                    pg.LadderCount = 0;

                    pg.LadderFinished = 0;

                    IvFindCompleted();

                    return;
                }

                IProgramSyncTask ptask = App.MC.Pss.CreateTask( Enum_IProgramSyncTask.Find );

                pg.LadderCount = 1;
                pg.FuncBlockCount = 0;

                if( task.Range.E == Enum_FindRange.Selection )
                {
                    // A cross selection spans whole nets from N0 to N1 inclusive, and their
                    // heights are summed by program type just as in a full-ladder search.
                    if( lad.Select.IsCross )
                    {
                        for( int i = lad.Select.N0 ; i <= lad.Select.N1 ; i++ )
                        {
                            ILadNet net = lad[ i ];

                            if( lad.ProgType == Enum_ProgramType.Ladder )
                            {
                                pg.Count += net.Height;
                            }

                            if( lad.ProgType == Enum_ProgramType.Stl )
                            {
                                pg.Count += net.StlNet.Height;
                            }

                            if( lad.ProgType == Enum_ProgramType.Fbd )
                            {
                                pg.Count += net.FbdNet.Height;
                            }
                        }
                    }
                    else
                    {
                        // Otherwise the selection is a row range inside one net and counts one
                        // unit per row. For example, Y0 = 3 and Y1 = 7 give 7 - 3 + 1 = 5.
                        pg.Count += lad.Select.Y1 - lad.Select.Y0 + 1;
                    }
                }
                else
                {
                    // When the range is not Selection, the whole active ladder is counted net by
                    // net.
                    for( int i = 0 ; i < lad.Count ; i++ )
                    {
                        ILadNet net = lad[ i ];

                        if( lad.ProgType == Enum_ProgramType.Ladder )
                        {
                            pg.Count += net.Height;
                        }

                        if( lad.ProgType == Enum_ProgramType.Stl )
                        {
                            pg.Count += net.StlNet.Height;
                        }

                        if( lad.ProgType == Enum_ProgramType.Fbd )
                        {
                            pg.Count += net.FbdNet.Height;
                        }
                    }
                }

                ptask.Lad = lad;
                ptask.Progress = this.Progress;

                App.MC.Pss.Add( ptask );
            }
            else if( App.MW.MainViewState == Enum_MainViewState.Funcblock )
            {
                // The cast requires the active view's block to be the Core FuncBlock type. The
                // null-conditional yields null when no view is active, and that ends the search
                // immediately.
                Core.Programs.FuncBlocks.FuncBlock fbk = (Core.Programs.FuncBlocks.FuncBlock)App.FV.ActivedItem?.Fbk;

                if( fbk == null )
                {
                    pg.FuncBlockCount = 0;

                    pg.FuncBlockFinished = 0;

                    IvFindCompleted();

                    return;
                }

                pg.LadderCount = 0;
                pg.FuncBlockCount = 1;
                pg.Count += fbk.Code.Length;

                Task.Factory.StartNew( new Action( () =>
                {
                    fbk.Find( task );

                    pg.FuncBlockFinished = pg.FuncBlockCount;

                    IvFindCompleted();
                } ) );
            }
            else if( App.MW.MainViewState == Enum_MainViewState.Modbus )
            {
                // Only a selected item that is a Core Modbus passes the as cast. Anything else, or
                // no active view, counts as nothing to search.
                Core.Programs.Modbuses.Modbus modbus = App.MV.ActivedItem?.SelectedItem as Core.Programs.Modbuses.Modbus;

                if( modbus == null )
                {
                    pg.ModbusCount = 0;

                    pg.ModbusFinished = 0;

                    IvFindCompleted();

                    return;
                }

                pg.ModbusCount = 1;

                // A Modbus source contributes its Count entries to the expected total, matching
                // the Modbus entry counts added in the whole-project branch.
                pg.Count += modbus.Count;

                Task.Factory.StartNew( new Action( () =>
                 {
                     modbus.Find( task );

                     pg.ModbusFinished = pg.ModbusCount;

                     IvFindCompleted();
                 } ) );
            }
            else if( App.MW.MainViewState == Enum_MainViewState.SDOModbus )
            {
                // The same flow as the Modbus branch, but it reads the SDO Modbus view and updates
                // the SDOModbus counters.
                Core.Programs.Modbuses.SDOModbus modbus = App.SDO_MV.ActivedItem?.SelectedItem as Core.Programs.Modbuses.SDOModbus;

                if( modbus == null )
                {
                    pg.SDOModbusCount = 0;

                    pg.SDOModbusFinished = 0;

                    IvFindCompleted();

                    return;
                }

                pg.SDOModbusCount = 1;

                pg.Count += modbus.Count;

                Task.Factory.StartNew( new Action( () =>
                {
                    modbus.Find( task );

                    pg.SDOModbusFinished = pg.SDOModbusCount;

                    IvFindCompleted();
                } ) );
            }
            else if( App.MW.MainViewState == Enum_MainViewState.St )
            {
                // ST programs are tracked on the function block counters: FuncBlockCount becomes 1
                // and the total grows by the code length.
                Core.Programs.STs.St st = App.STV.ActivedItem?.Core as Core.Programs.STs.St;

                if( st == null )
                {
                    IvFindCompleted();

                    return;
                }

                pg.LadderCount = 0;
                pg.FuncBlockCount = 1;
                pg.Count += st.Code.Length;

                Task.Factory.StartNew( new Action( () =>
               {
                   st.Find( task );

                   pg.FuncBlockFinished = pg.FuncBlockCount;

                   IvFindCompleted();
               } ) );
            }
            else if( App.MW.MainViewState == Enum_MainViewState.STBlock )
            {

                // ST blocks follow the ST path. Their code length is added to Count and completion
                // is reported through FuncBlockFinished.
                ISTB stb = App.STBV.ActivedItem?.Core;

                if( stb == null )
                {
                    IvFindCompleted();

                    return;
                }

                pg.LadderCount = 0;
                pg.FuncBlockCount = 1;
                pg.Count += stb.Code.Length;

                Task.Factory.StartNew( new Action( () =>
                {
                    stb.Find( task );

                    pg.FuncBlockFinished = pg.FuncBlockCount;

                    IvFindCompleted();
                } ) );
            }
            else if( App.MW.MainViewState == Enum_MainViewState.GCode )
            {
                IGCodeTextEditor gv = App.GCV.ActivedItem;

                // Both the editor and its program must exist, because results are reported against
                // the program while the text comes from the editor.
                if( gv == null )
                {
                    IvFindCompleted();

                    return;
                }

                IGProgram gprog = gv.Core;

                if( gprog == null )
                {
                    IvFindCompleted();

                    return;
                }

                // The editor text is read once here, before the task starts, and the background
                // loop scans that string.
                string text = gv.Text;

                pg.FuncBlockCount = 1;
                pg.Count += text.Length;

                Task.Factory.StartNew( new Action( () =>
                {
                    IFindFormat format = task.Format;

                    if( format != null )
                    {
                        // Every character position is tested with Assert, and a match is reported
                        // as its start index and length. Finished rises once per position, so it
                        // ends equal to the text.Length added to Count. For example, text "G0"
                        // gives two Assert calls and Finished 2.
                        for( int i = 0 ; i < text.Length ; i++ )
                        {
                            int length;

                            if( format.Assert( text , i , out length ) )
                            {
                                task.Report( gprog , i , length );
                            }

                            if( pg != null )
                            {
                                pg.Finished++;
                            }
                        }
                    }

                    pg.FuncBlockFinished = pg.FuncBlockCount;

                    IvFindCompleted();
                } ) );
            }
            else
            {
                // For any other view state, nothing is searchable. All counters are zeroed and
                // completion is signalled at once.
                pg.LadderCount = 0;
                pg.LadderFinished = 0;

                pg.FuncBlockCount = 0;
                pg.FuncBlockFinished = 0;

                pg.ModbusCount = 0;
                pg.ModbusFinished = 0;

                pg.SDOModbusCount = 0;
                pg.SDOModbusFinished = 0;

                pg.InstructionCount = 0;
                pg.InstructionFinished = 0;

                IvFindCompleted();
            }
        }

        /// <summary>
        /// 替換
        /// </summary>
        /// <param name="task"></param>
        public void Replace( IReplaceTask task )
        {
            //前提是没有任务运行才能启动新任务
            if( progress != null )
            {
                // The same single-operation guard as Find: a replace is ignored while a find or
                // replace is still in progress.
                return;
            }

            ReplaceProgress pg = new ReplaceProgress();

            this.progress = pg;

            if( this.ProgStart != null )
                ProgStart( this, new ProjectProgressEventArgs( progress ) );

            pg.Task = task;

            pg.Finished = 0;
            // Progress is measured in find results, not characters. Count is the number of results
            // in the task.
            pg.Count = task.Count;

            // These lists gather each distinct owning program once, using Contains, in the order
            // each was first seen. The programs are rewritten only after the whole result list has
            // been grouped.
            List<ILad> lads = new List<ILad>();
            List<IFuncBlock> fbks = new List<IFuncBlock>();
            List<ISt> sts = new List<ISt>();
            List<ISTB> stbs = new List<ISTB>();

            for( int i = 0 ; i < task.Count ; i++ )
            {
                IFindResult fr = task[ i ];

                if( fr == null )
                {
                    continue;
                }

                if( fr.Data is ILadUnit )
                {
                    // A ladder unit reaches its ladder through two Parent steps. STL and FBD units
                    // instead take the Lad of their parent's parent. A missing link skips the
                    // result.
                    ILad lad = ( (ILadUnit)fr.Data )?.Parent?.Parent;

                    if( lad == null || lads.Contains( lad ) )
                    {
                        // The continue skips the rest of the type checks for this result, so a
                        // result whose owner is null or already listed adds nothing further.
                        continue;
                    }

                    lads.Add( lad );
                }

                if( fr.Data is IStlUnit )
                {
                    ILad lad = ( (IStlUnit)fr.Data )?.Parent?.Parent?.Lad;

                    if( lad == null || lads.Contains( lad ) )
                    {
                        continue;
                    }

                    lads.Add( lad );
                }

                if( fr.Data is IFbdUnit )
                {
                    ILad lad = ( (IFbdUnit)fr.Data )?.Parent?.Parent?.Lad;

                    if( lad == null || lads.Contains( lad ) )
                    {
                        continue;
                    }

                    lads.Add( lad );
                }

                if( fr.Data is IFindFuncBlockSegment )
                {
                    IFuncBlock fbk = ( (IFindFuncBlockSegment)fr.Data ).Fbk;

                    if( fbk == null || fbks.Contains( fbk ) )
                    {
                        continue;
                    }

                    fbks.Add( fbk );
                }

                if( fr.Data is IFindStSegment )
                {
                    ISt fbk = ( (IFindStSegment)fr.Data ).St;

                    if( fbk == null || sts.Contains( fbk ) )
                    {
                        continue;
                    }

                    sts.Add( fbk );
                }

                if( fr.Data is IFindSTBSegment )
                {
                    ISTB fbk = ( (IFindSTBSegment)fr.Data ).STB;

                    if( fbk == null || stbs.Contains( fbk ) )
                    {
                        continue;
                    }

                    stbs.Add( fbk );
                }

                // Modbus items are not grouped. They are rewritten right away: FindFormat.Replace
                // writes the new texts into vms, and each non-null value takes the text at the
                // same index.
                if( fr.Data is IModbusItem )
                {
                    IModbusItem mbsitm = (IModbusItem)fr.Data;

                    if( mbsitm.Virtual != null )
                    {
                        List<string> vms = new List<string>();

                        task.FindFormat.Replace( mbsitm.Virtual, task.ReplaceFormat, vms );

                        for( int j = 0 ; j < mbsitm.Virtual.Count ; j++ )
                        {
                            // The copy stops at the shorter of the two lists. For example, 3
                            // values with 2 replacement texts update values 0 and 1 and leave
                            // value 2 as it was.
                            if( j >= vms.Count )
                            {
                                break;
                            }

                            ILadVal value = mbsitm.Virtual[ j ];

                            if( value != null )
                            {
                                value.Text = vms[ j ];
                            }
                        }
                    }
                }

                // SDO Modbus items are handled exactly like Modbus items, with the replacement
                // applied to their Virtual values immediately.
                if( fr.Data is ISDOModbusItem )
                {
                    ISDOModbusItem mbsitm = (ISDOModbusItem)fr.Data;

                    if( mbsitm.Virtual != null )
                    {
                        List<string> vms = new List<string>();

                        task.FindFormat.Replace( mbsitm.Virtual, task.ReplaceFormat, vms );

                        for( int j = 0 ; j < mbsitm.Virtual.Count ; j++ )
                        {
                            if( j >= vms.Count )
                            {
                                break;
                            }

                            ILadVal value = mbsitm.Virtual[ j ];

                            if( value != null )
                            {
                                value.Text = vms[ j ];
                            }
                        }
                    }
                }
            }

            // For each collected block, the full result list is scanned again to pick out the
            // segments that belong to it, and the block rewrites them in one Replace call.
            for( int i = 0 ; i < fbks.Count() ; i++ )
            {
                Core.Programs.FuncBlocks.FuncBlock fbk = (Core.Programs.FuncBlocks.FuncBlock)fbks[ i ];

                List<IFindFuncBlockSegment> fbkfrs = new List<IFindFuncBlockSegment>();

                // Library blocks are collected but not rewritten here. They stay in fbks and are
                // still included in the notice sent at the end.
                if( !fbk.IsLib )
                {
                    for( int j = 0 ; j < task.Count ; j++ )
                    {
                        IFindResult fr = task[ j ];

                        if( fr?.Data is IFindFuncBlockSegment )
                        {
                            IFindFuncBlockSegment fbkfr = (IFindFuncBlockSegment)fr.Data;

                            if( fbkfr.Fbk == fbk )
                            {
                                fbkfrs.Add( fbkfr );
                            }
                        }
                    }

                    fbk.Replace( task, fbkfrs );
                }
            }

            for( int i = 0 ; i < sts.Count() ; i++ )
            {
                Core.Programs.STs.St st = (Core.Programs.STs.St)sts[ i ];

                List<IFindStSegment> fbkfrs = new List<IFindStSegment>();

                for( int j = 0 ; j < task.Count ; j++ )
                {
                    IFindResult fr = task[ j ];

                    if( fr?.Data is IFindStSegment )
                    {
                        IFindStSegment fbkfr = (IFindStSegment)fr.Data;

                        if( fbkfr.St == st )
                        {
                            fbkfrs.Add( fbkfr );
                        }
                    }
                }

                // The ST segments are cast to the shared IFindTextSegment type that St.Replace
                // accepts.
                st.Replace( task, fbkfrs.Cast<IFindTextSegment>().ToList() );
            }

            for( int i = 0 ; i < stbs.Count() ; i++ )
            {
                // The cast requires every collected ST block to be the Core STB type, so the text
                // replacement can be applied to it.
                Core.Programs.Ladders.LadExs.STBs.STB stb = (Core.Programs.Ladders.LadExs.STBs.STB)stbs[ i ];

                List<IFindSTBSegment> fbkfrs = new List<IFindSTBSegment>();

                for( int j = 0 ; j < task.Count ; j++ )
                {
                    IFindResult fr = task[ j ];

                    if( fr?.Data is IFindSTBSegment )
                    {
                        IFindSTBSegment fbkfr = (IFindSTBSegment)fr.Data;

                        if( fbkfr.STB == stb )
                        {
                            fbkfrs.Add( fbkfr );
                        }
                    }
                }

                stb.Replace( task, fbkfrs.Cast<IFindTextSegment>().ToList() );
            }

            // Ladder, STL and FBD replacements are not done here. One Replace sync task is queued
            // per distinct ladder.
            for( int i = 0 ; i < lads.Count() ; i++ )
            {
                IProgramSyncTask ptask = App.MC.Pss.CreateTask( Enum_IProgramSyncTask.Replace );

                ptask.Lad = lads[ i ];
                ptask.Progress = this.Progress;

                App.MC.Pss.Add( ptask );
            }

            {
                // The UpdateReplaceList task is added after every ladder Replace task, so in queue
                // order it follows them. It targets Main.
                IProgramSyncTask ptask = App.MC.Pss.CreateTask( Enum_IProgramSyncTask.UpdateReplaceList );

                ptask.Lad = Main;
                ptask.Progress = this.Progress;

                App.MC.Pss.Add( ptask );
            }

            // The modification notice is sent only when at least one function block had a replace
            // result.
            if( fbks.Count() > 0 )
            {
                App.MC.Pro.NoticeModifyFbk( fbks );
            }
        }
    }
}
