/*
 * Starts the project-wide long-running jobs: compare, label replace, label determination, apply
 * all labels, undefined label list, subroutine creation, batch replace and the exports. Most
 * methods build a progress object, store it in the shared `progress` field, and queue sync tasks
 * on App.MC.Pss. The queued tasks carry the work, while some jobs also run loops on Task.Factory
 * threads. A non-null `progress` acts as a busy flag: most entry points return at once when it is
 * set, so these jobs do not overlap. ReplaceLabel and DetermineLabel neither check nor set it;
 * their progress object goes only to the queued task.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.IO;
using Draverio.Common.Mains.Finds;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.Values;
using Draverio.Core;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Modbuses;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Progresses;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Syncs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.STs;
using Draverio.Core.Programs.FuncBlocks;
using System.Runtime.Serialization;
using Draverio.Common.Programs;
using System.Collections.Concurrent;
using System.Windows;
using Draverio.Common.Mains;

namespace Draverio.Core
{
	public partial class Project : IProject, ISerializable
	{
		
		#region メソッド
		///////////////////////////////////////////////////////////////

		/// <summary>
		/// 照合を行います。
		/// </summary>
		public void Compare()
		{
			// Busy guard: another job already owns the progress slot, so this call is dropped
			// rather than queued.
			if (progress != null)
				return;

			// The per-category counts are the totals that each category's Finished value is later
			// raised to. Parameters count as a single unit, so ParamsCount is 1.
			var _progress = new CompareProgress();
			progress = _progress;
			_progress.LadderCount = lads.Count();
			_progress.FuncBlockCount = fbks.Count();
			_progress.ModbusCount = modbus.Count;
			_progress.SDOModbusCount = sdomodbus.Count;
			_progress.ParamsCount = 1;
			// Raised after `progress` is assigned, so listeners receive the new progress object.
			ProgStart?.Invoke(this, new ProjectProgressEventArgs(progress));
			// Handed to the main window dispatcher, so the view calls on the open ladder, GX
			// Works3, STB and FV views run there, ahead of the queued compare tasks.
			App.MW.DispatcherInvoke(() =>
			{
				App.LV.ForEach(_lv => _lv.StbCodeBack());
				App.GXW3LV.ForEach(_gxw3lv => _gxw3lv.StbCodeBack());
				App.STBV.ForEach(_stbv => _stbv.CodeBack());
				App.FV.ForEach(_fv => _fv.CodeBack());
			}
			);
			// One Compare task per ladder, all sharing the current Progress. The four background
			// tasks below run alongside them, and each one calls IvCompareCompleted after marking
			// its own category done. That call can therefore come from several threads, in any
			// order.
			for (int k = 0; k < LadCount; k++)
			{
				var lad = GetLad(k);
				var _ipst = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.Compare);
				_ipst.Lad = lad;
				_ipst.Progress = Progress;
				App.MC.Pss.Add(_ipst);
			}
			Task.Factory.StartNew(() =>
			{
				// ToArray copies the collection first, so changes to fbks during the loop do not
				// disturb the enumeration.
				foreach (var fbk in fbks.ToArray())
					fbk.Compare();
				// Finished is set to the full count only after the whole loop ends. The progress
				// of this category jumps from 0 straight to its total.
				_progress.FuncBlockFinished = _progress.FuncBlockCount;
				IvCompareCompleted();
			});
			Task.Factory.StartNew(() =>
			{
				foreach (var mdbh in modbus.Children.ToArray())
					mdbh.Compare();
				_progress.ModbusFinished = _progress.ModbusCount;
				IvCompareCompleted();
			});
			Task.Factory.StartNew(() =>
			{
				foreach (var mdbh in sdomodbus.Children.ToArray())
					mdbh.Compare();
				_progress.SDOModbusFinished = _progress.SDOModbusCount;
				IvCompareCompleted();
			});
			// Nothing is compared here; this task only marks the single parameters unit finished
			// and reports completion.
			Task.Factory.StartNew(() =>
			{
				_progress.ParamsFinished = _progress.ParamsCount;
				IvCompareCompleted();
			});
		}

		/// <summary>
		/// ラベルの置換を行います。
		/// </summary>
		/// <param name="vi"></param>
		/// <param name="task"></param>
		public void ReplaceLabel(IValInfo vi, IReplaceTask task)
		{
			// Count is the number of networks across all ladders, for example 10 + 5 = 15 for two
			// ladders. A single task on Main carries the whole replacement.
			var _progress = new ReplaceLabelProgress();
			_progress.Task = task;
			_progress.Finished = 0;
			_progress.LabelOnly = true;
			_progress.Count = lads.Sum(_lad => _lad.Count);
			_progress.ValInfo = vi;
			var _ipst = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.ReplaceLabel);
			_ipst.Lad = Main;
			_ipst.Progress = _progress;
			App.MC.Pss.Add(_ipst);
		}

		/// <summary>
		/// 参照設定を決めていないラベルを一括検索します。
		/// </summary>
		/// <param name="task"></param>
		public void DetermineLabel(IDetermineLabelTask task)
		{
			// Same shape as ReplaceLabel: one task on Main, counted over every network in every
			// ladder.
			var _progress = new DetermineLabelProgress();
			_progress.Task = task;
			_progress.Finished = 0;
			_progress.Count = lads.Sum(_lad => _lad.Count);
			var _ipst = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.DetermineLabel);
			_ipst.Lad = Main;
			_ipst.Progress = _progress;
			App.MC.Pss.Add(_ipst);
		}

		/// <summary>
		/// ラベル設定の一括適用を行います。
		/// </summary>
		public void ApplyAllLabel()
		{
			if (progress != null)
				return;

			// Count is filled in after StartProgress, and the queued task reads the current
			// Progress.
			var _progress = new ApplyLabelProgress();
			StartProgress(_progress);
			_progress.Count = lads.Sum(_lad => _lad.Count);
			var _ipst = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.ApplyLabel);
			_ipst.Lad = Main;
			_ipst.Progress = Progress;
			App.MC.Pss.Add(_ipst);
		}

		/// <summary>
		/// 未定義のラベルリストを作成します。
		/// </summary>
		public void CreateUndefinedLabelList()
		{
			if (progress != null)
				return;

			var _progress = new CreateUndefinedLabelListProgress();
			StartProgress(_progress);
			_progress.Count = lads.Sum(_lad => _lad.Count);
			var _ipst = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.CreateUndefinedLabelList);
			_ipst.Lad = Main;
			_ipst.Progress = Progress;
			App.MC.Pss.Add(_ipst);
		}

		/// <summary>
		/// 指定したサブルーチンを作成または再設定します。
		/// </summary>
		/// <param name="creates"></param>
		public void CreateSubRoutines(IList<ILadExSubCreate> creates)
		{
			if (progress != null)
				return;

			// Begins the name-check chain at index 0. Creation happens only after every entry has
			// been checked and every overwrite prompt answered Yes.
			_CreateSubRoutine_CheckName(creates, 0);
		}
		
		//	名前の簡足をを完了する。
		protected void _CreateSubRoutine_CheckName(IList<ILadExSubCreate> creates, int id)
		{
			// All entries have been checked, so the chain ends by creating them.
			if (id >= creates.Count())
			{
				_CreateSubRoutine_Execute(creates);
				return;
			}

			var create = creates[id];
			var name = create.Name;
			int index = 0;
			bool exist = false;

			// Renames a name that clashes with an earlier entry by appending _1, _2 and so on to
			// the original name. Example for A, A, A: the second becomes A_1. The third first
			// clashes with A, becomes A_1, then clashes with the second and becomes A_2.
			do
			{
				exist = false;
				for (int i = 0; i < id; i++)
				{
					if (creates[i].Name.Equals(create.Name))
						exist = true;
					if (exist)
						break;
				}

				if (exist)
					create.Name = string.Format("{0}_{1}", name, ++index);
			}
			while (exist);

			// A name that is already a ladder asks whether to overwrite it. Answering No ends the
			// whole chain, so no entry is created, although the renames above stay on the create
			// objects.
			var lad = lads.FirstOrDefault(_lad => _lad.Name.Equals(create.Name));
			if (lad != null)
			{
				if (App.MW.ShowYesNo(string.Format(Draverio.Common.Properties.Resources.Format_SubroutineExistAndOverride_0Name, lad.Name))
					== Enum_MessageBoxResult.Yes)
				{
					_CreateSubRoutine_CheckName(creates, id + 1);
				}
			}
			else
			{
				_CreateSubRoutine_CheckName(creates, id + 1);
			}
		}

		//	生成します。
		protected void _CreateSubRoutine_Execute(IList<ILadExSubCreate> creates)
		{
			// Checked again because the Yes/No prompts ran between the first check in
			// CreateSubRoutines and this point.
			if (progress != null)
				return;

			var _progress = new CreateSubroutineProgress();
			StartProgress(_progress);
			_progress.Total = creates.Count();
			_progress.IsSuccess = true;

			// An existing ladder (the overwrite case) is reused. Otherwise a new STL ladder is
			// added with Path "DirectoryPath.Name", for example "Sub.X" for DirectoryPath "Sub"
			// and name "X".
			foreach (var create in creates)
			{
				var lad = lads.FirstOrDefault(_lad => _lad.Name.Equals(create.Name));
				if (lad == null)
				{
					lad = new Lad(this, false);
					lad.ProgType = Enum_ProgramType.STL;
					lad.Name = create.Name;
					lad.Path = string.Format("{0}.{1}", create.DirectoryPath, lad.Name);
					AddLad(lad);
				}
				_progress.SubCreates.Add(lad, create);
				// Two tasks are queued per entry in this order: build the subroutine, then change
				// the program type to Lad. Both share the same progress, which maps each ladder to
				// its request through SubCreates.
				var _ipst = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.CreateLadExSubRoutine);
				_ipst.Lad = lad;
				_ipst.Progress = _progress;
				App.MC.Pss.Add(_ipst);
				_ipst = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.Change_ProgramType);
				_ipst.Lad = lad;
				_ipst.NewProgType = Enum_ProgramType.Lad;
				_ipst.Progress = _progress;
				App.MC.Pss.Add(_ipst);
				InvalidateCompile();
			}
		}

		/// <summary>
		/// Findウィンドウまたは一括置換ウィンドウの一括置換機能を行います。
		/// </summary>
		/// <param name="task"></param>
		public void Batch_Replace(IBatchReplaceTask task)
		{
			if (progress != null)
				return;

			// Unlike the label jobs, this one sets `progress` directly and raises ProgStart
			// itself.
			var _progress = new BatchReplaceProgress();
			progress = _progress;
			ProgStart?.Invoke(this, new ProjectProgressEventArgs(progress));
			_progress.Task = task;
			_progress.Finished = 0;
			_progress.ReplaceItemCount = task.ReplaceItemCount;
			_progress.LadCount = 0;
			_progress.LadderCount = 0;
			App.MW.DispatcherInvoke(() =>
			{
				App.LV.ForEach(_lv => _lv.StbCodeBack());
				App.GXW3LV.ForEach(_gxw3lv => _gxw3lv.StbCodeBack());
				App.STBV.ForEach(_stbv => _stbv.CodeBack());
			}
			);
			// With range All, one replace task is queued per ladder. UpdateBatchReplaceList on
			// Main is queued after all of them.
			if (task.Range.E == Enum_FindRange.All)
			{
				var laddersA = lads.ToList();
				_progress.LadderCount = laddersA.Count();
				for (int i = 0; i < LadCount; i++)
				{
					var lad = GetLad(i);
					var _ipst = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.Batch_Replace);
					// LadCount adds up rows, using the height field that matches the program type:
					// Height for Lad, StlNet.Height for STL, FbdNet.Height for FBD. Any other type
					// adds nothing. Example: a Lad ladder with network heights 3 and 2 adds 5.
					for (int j = 0; j < lad.Count; j++)
					{
						var n = lad[j];
						if (lad.ProgType == Enum_ProgramType.Lad)
							_progress.LadCount += n.Height;
						if (lad.ProgType == Enum_ProgramType.STL)
							_progress.LadCount += n.StlNet.Height;
						if (lad.ProgType == Enum_ProgramType.FBD)
							_progress.LadCount += n.FbdNet.Height;
					}
					_ipst.Lad = lad;
					_ipst.Progress = Progress;
					App.MC.Pss.Add(_ipst);
				}
				var _ipst0 = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.UpdateBatchReplaceList);
				_ipst0.Lad = Main;
				_ipst0.Progress = Progress;
				App.MC.Pss.Add(_ipst0);
			}
			else
			{
				// Outside the ladder view, this branch queues nothing.
				if (App.MW.MainViewState == Enum_MainViewState.Ladder)
				{
					var ladderA = App.LV.ActivedItem?.Lad;
					// With no active ladder, the counts are zeroed and no task is queued.
					if (ladderA == null)
					{
						_progress.ReplaceItemCount = 0;
						_progress.Finished = 0;
						return;
					}
					var _ipst = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.Batch_Replace);
					if (task.Range.E == Enum_FindRange.Current)
					{
						// In a cross selection, networks N0 through N1 inclusive are counted.
						// Otherwise the selected rows are counted, for example Y0 = 4 and Y1 = 6
						// give 3.
						if (ladderA.Select.IsCross)
						{
							for (int k = ladderA.Select.N0; k <= ladderA.Select.N1; k++)
							{
								var n = ladderA[k];
								if (ladderA.ProgType == Enum_ProgramType.Lad)
									_progress.LadCount += n.Height;
								if (ladderA.ProgType == Enum_ProgramType.STL)
									_progress.LadCount += n.StlNet.Height;
								if (ladderA.ProgType == Enum_ProgramType.FBD)
									_progress.LadCount += n.FbdNet.Height;
							}
						}
						else _progress.LadCount += ladderA.Select.Y1 - ladderA.Select.Y0 + 1;
					}
					else
					{
						// Any other non-All range counts every network of the active ladder.
						for (int j = 0; j < ladderA.Count; j++)
						{
							var n = ladderA[j];
							if (ladderA.ProgType == Enum_ProgramType.Lad)
								_progress.LadCount += n.Height;
							if (ladderA.ProgType == Enum_ProgramType.STL)
								_progress.LadCount += n.StlNet.Height;
							if (ladderA.ProgType == Enum_ProgramType.FBD)
								_progress.LadCount += n.FbdNet.Height;
						}
					}
					_ipst.Lad = ladderA;
					_ipst.Progress = Progress;
					App.MC.Pss.Add(_ipst);
					var _ipst0 = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.UpdateBatchReplaceList);
					_ipst0.Lad = Main;
					_ipst0.Progress = Progress;
					App.MC.Pss.Add(_ipst0);
				}
			}
		}

		/// <summary>
		/// 出力の準備をします。スレッドは実行されません。
		/// </summary>
		/// <param name="lads"></param>
		/// <param name="filename"></param>
		public void ExportPrepare(IEnumerable<ILad> lads, string filename)
		{
			if (progress != null)
				return;

			try
			{
				// The writer is chosen by a case-insensitive ".json" extension; any other
				// extension writes CSV. The unused writer is set to null so that only one writer
				// is live. If opening fails, the error is shown and the method returns before
				// `progress` is set.
				if (filename.EndsWith(".json", StringComparison.CurrentCultureIgnoreCase))
				{
					csvwriter = null;
					jsonwriter = new StlJsonSaver(filename);
					jsonwriter.GX_Unconv = App.MC.GXUnconvertedData(this);
					jsonwriter.LLM_GoodCut = LLM_GoodCut;
				}
				else
				{
					csvwriter = new CsvWriter(filename);
					jsonwriter = null;
				}
			}
			catch (Exception ex)
			{
				App.MW.ShowError(ex.Message);
				return;
			}
			// The job is tracked as a CompileProgress whose EndToDo is Export. It goes through the
			// sync queue, and no thread is started here.
			var _progress = new CompileProgress();
			_progress.FuncBlockCount += FbkCount;
			_progress.EndToDo = Enum_ProjectProgressEndToDo.Export;
			_progress.IsSuccess = true;
			progendtodo = Enum_ProjectProgressEndToDo.None;
			exportladders = lads.ToList();
			exportprog = new ExportProgress();
			progress = _progress;
			foreach (var lad in exportladders)
			{
				// Each ladder is converted first. Its network count is added to LadNetCount here
				// and again in the export loop. Example: ladders with 10 and 4 networks give a
				// LadNetCount of 28 and an ExportCount of 14.
				var _ipst = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.Convert);
				_ipst.Lad = lad;
				_ipst.Progress = Progress;
				App.MC.Pss.Add(_ipst);
				//	行数を足す
				_progress.LadNetCount += lad.Count;
				exportprog.ExportCount += lad.Count;
			}
			{
				// Lad_ExportCheck is queued both before and after the Export tasks. The Export
				// tasks report to exportprog instead of Progress. FirstOrDefault gives null when
				// the list is empty.
				var _ipst = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.Lad_ExportCheck);
				_ipst.Lad = exportladders.FirstOrDefault();
				_ipst.Progress = Progress;
				App.MC.Pss.Add(_ipst);
				foreach (var lad in exportladders)
				{
					var _ipst1 = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.Export);
					_ipst1.Lad = lad;
					_ipst1.Progress = exportprog;
					App.MC.Pss.Add(_ipst1);
					_progress.LadNetCount += lad.Count;
				}
				var _ipst0 = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.Lad_ExportCheck);
				_ipst0.Lad = exportladders.FirstOrDefault();
				_ipst0.Progress = Progress;
				App.MC.Pss.Add(_ipst0);
			}
		}

		/// <summary>
		/// (スレッド実行可能) 関数ブロックのプログラムを出力します。
		/// </summary>
		/// <param name="fbks"></param>
		/// <param name="dirname"></param>
		public void ExportPrepare(IEnumerable<IFuncBlock> fbks, string dirname)
		{
			if (progress != null)
				return;

			exportfuncblocks = fbks.ToList();
			exportprog = new ExportProgress();
			//	画面操作
			App.MW.DispatcherInvoke(() =>
			{
				App.LV.ForEach(_lv => _lv.StbCodeBack());
				App.GXW3LV.ForEach(_gxw3lv => _gxw3lv.StbCodeBack());
				App.STBV.ForEach(_stbv => _stbv.CodeBack());
				App.FV.ForEach(_fv => _fv.CodeBack());
			}
			);
			// The loop only counts, so ExportCount equals the number of function blocks.
			foreach (var fbk in exportfuncblocks)
			{
				exportprog.ExportCount++;
			}
			// The background task checks the busy flag and the prepared state again, and returns
			// silently if any check fails. The export itself runs ExportStart, one Export per
			// block, then ExportEnd. EndProgress then runs on the dispatcher.
			Task.Factory.StartNew(() =>
			{
				if (progress != null)
					return;
				if (exportprog == null)
					return;
				if (exportfuncblocks == null)
					return;
				ExportStart();
				foreach (var fbk in exportfuncblocks)
				{
					Export(fbk, dirname);
					exportprog.ExportFinished++;
				}
				ExportEnd();
				App.MW.DispatcherInvoke(() =>
				{
					EndProgress();
				});
			});
		}

		/// <summary>
		/// (スレッド実行可能) デバイス一覧(VAL)を出力します。
		/// </summary>
		/// <param name="elemlists"></param>
		/// <param name="filename"></param>
		public void ExportPrepare(IEnumerable<IValElemList> elemlists, string filename)
		{
			if (progress != null)
				return;

			try
			{
				// The CSV file is opened on the calling thread, so an open failure is reported
				// before any background work starts.
				csvwriter = new CsvWriter(filename);
			}
			catch (Exception ex)
			{
				App.MW.ShowError(ex.Message);
				return;
			}
			exportelemlists = elemlists.ToList();
			exportprog = new ExportProgress();
			foreach (var elemlist in exportelemlists)
			{
				exportprog.ExportCount++;
			}
			// The background run also requires csvwriter to be set, then exports each device list
			// between ExportStart and ExportEnd.
			Task.Factory.StartNew(() =>
			{
				if (progress != null)
					return;
				if (csvwriter == null)
					return;
				if (exportprog == null)
					return;
				if (exportelemlists == null)
					return;
				ExportStart();
				foreach (var elemlist in exportelemlists)
				{
					Export(elemlist);
					exportprog.ExportFinished++;
				}
				ExportEnd();
				App.MW.DispatcherInvoke(() =>
				{
					EndProgress();
				});
			});
		}

		/// <summary>
		/// (スレッド実行可能) 初期設定テーブルを出力します。
		/// </summary>
		/// <param name="initlists"></param>
		/// <param name="filename"></param>
		public void ExportPrepare(IEnumerable<IValInitList> initlists, string filename)
		{
			if (progress != null)
				return;

			try
			{
				// Same flow as the device list export, applied to initial-setting tables.
				csvwriter = new CsvWriter(filename);
			}
			catch (Exception ex)
			{
				App.MW.ShowError(ex.Message);
				return;
			}
			exportinitlists = initlists.ToList();
			exportprog = new ExportProgress();
			foreach (var elemlist in exportinitlists)
			{
				exportprog.ExportCount++;
			}
			Task.Factory.StartNew(() =>
			{
				if (progress != null)
					return;
				if (csvwriter == null)
					return;
				if (exportprog == null)
					return;
				if (exportinitlists == null)
					return;
				ExportStart();
				foreach (var elemlist in exportinitlists)
				{
					Export(elemlist);
					exportprog.ExportFinished++;
				}
				ExportEnd();
				App.MW.DispatcherInvoke(() =>
				{
					EndProgress();
				});
			});
		}

		/// <summary>
		/// (スレッド実行可能) モニタテーブルを出力します。
		/// </summary>
		/// <param name="monilists"></param>
		/// <param name="filename"></param>
		public void ExportPrepare(IEnumerable<IValMoniList> monilists, string filename)
		{
			if (progress != null)
				return;

			try
			{
				// Same flow again, applied to monitor tables, with EndProgress run on the
				// dispatcher at the end.
				csvwriter = new CsvWriter(filename);
			}
			catch (Exception ex)
			{
				App.MW.ShowError(ex.Message);
				return;
			}
			exportmonilists = monilists.ToList();
			exportprog = new ExportProgress();
			foreach (var elemlist in exportmonilists)
			{
				exportprog.ExportCount++;
			}
			Task.Factory.StartNew(() =>
			{
				if (progress != null)
					return;
				if (csvwriter == null)
					return;
				if (exportprog == null)
					return;
				if (exportmonilists == null)
					return;
				ExportStart();
				foreach (var elemlist in exportmonilists)
				{
					Export(elemlist);
					exportprog.ExportFinished++;
				}
				ExportEnd();
				App.MW.DispatcherInvoke(() =>
				{
					EndProgress();
				});
			});
		}

		///////////////////////////////////////////////////////////////
		#endregion
		
	}

}
