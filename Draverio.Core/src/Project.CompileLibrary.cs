/*
 * Assigns ids to HSCS Set operations, keeps a stack of nested progress objects, builds a 16-byte
 * time-stamped program hash, and offers the compile entry points, which each build an attribute
 * mask for CompileEx. It also copies build outputs for an HMI start, imports and exports
 * libraries, and right-aligns ladder output units. StartProgress pushes the current progress onto
 * progressstack, and EndProgress or EndSaveProgress pops it back; ending the progress that equals
 * exportprog also runs ExportEnd. CompileForLibrary sets CreatingLibrary before compiling, and
 * ExportLibrary reads that library and then clears it. ImportLibrary only queues a sync task, and
 * ImportLibrarySync does the loading.
 */
namespace Draverio.Core
{
	using Draverio.Common;
	using Draverio.Common.Collection;
	using Draverio.Common.Files;
	using Draverio.Common.MessageBoxs;
	using Draverio.Common.Programs;
	using Draverio.Common.Programs.FuncBlocks;
	using Draverio.Common.Programs.Ladders;
	using Draverio.Common.Programs.Syncs;
	using Draverio.Common.Properties;
	using Draverio.Core.Compile;
	using Draverio.Core.Libraries.FuncBlocks;
	using Draverio.Core.Libraries.Ladders;
	using Draverio.Core.Programs;
	using Draverio.Core.Programs.Devices;
	using Draverio.Core.Programs.FuncBlocks;
	using Draverio.Core.Programs.Ladders;
	using Draverio.Core.Progresses;
	using System;
	using System.Linq;
	using System.Text;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.IO;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;
	public partial class Project : IProject, ISerializable, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable
	{
		#region 功能
		/// <summary>
		/// Makes two passes over every used network of every ladder and looks only at HSCS items
		/// whose Operation is Set; items with a null Operation are skipped. The first pass gives
		/// the heap every id already held. The second pass calls Alloc for items whose UseId is
		/// negative. The heap is disposed when the using block ends.
		/// </summary>
		public void AllocHscsUsedId()
		{
			using (var freeid = new FragmentHeap())
			{
				for (Int32 i1 = 0; (i1 < this.LadCount); i1++)
				{
					var lad = this.GetLad(i1);
					for (Int32 i2 = 0; (i2 < lad.Count); i2++)
					{
						var net = lad[i2];
						if (net != null && net.IsUsed)
						{
							var laduntis = net.GetAll();
							foreach (var unit in laduntis)
							{
								var hscs = (unit.Ex as Draverio.Core.Programs.Ladders.LadExs.HSCSs.HSCS);
								if (hscs != null)
								{
									foreach (var item in hscs.Items)
									{
										var o = item.Operation;
										if (o == null || o.E != (Draverio.Core.Programs.Ladders.LadExs.HSCSs.Enum_HSCSOperation.Set))
											continue;
										// For example, an item with UseId 3 is added to the heap
										// as a block one wide at 3 before any Alloc call is made.
										if (item.UseId >= 0)
											freeid.Add(item, item.UseId, 1);
									}
								}
							}
						}
					}
				}
				// This pass starts only after the first pass is complete, so held ids on later
				// networks are already in the heap before any allocation happens.
				for (Int32 i1 = 0; (i1 < this.LadCount); i1++)
				{
					var lad = this.GetLad(i1);
					for (Int32 i2 = 0; (i2 < lad.Count); i2++)
					{
						var net = lad[i2];
						if (net != null && net.IsUsed)
						{
							var laduntis = net.GetAll();
							foreach (var unit in laduntis)
							{
								var hscs = (unit.Ex as Draverio.Core.Programs.Ladders.LadExs.HSCSs.HSCS);
								if (hscs != null)
								{
									foreach (var item in hscs.Items)
									{
										var o = item.Operation;
										if (o == null || o.E != (Draverio.Core.Programs.Ladders.LadExs.HSCSs.Enum_HSCSOperation.Set))
											continue;
										if (item.UseId < 0)
											item.UseId = freeid.Alloc(item, 1);
									}
								}
							}
						}
					}
				}
			}
		}
		#region ProgressControl
		/// <summary>
		/// Progress objects nest: a progress that is still open is saved on the stack, and the
		/// matching EndProgress restores it.
		/// </summary>
		public void StartProgress(IProjectProgress _progress)
		{
			if ((this.progress != null))
				this.progressstack.Push(this.progress);
			this.progress = _progress;
			if ((this.ProgStart != null))
				this.ProgStart(this, new ProjectProgressEventArgs(this.progress));
		}
		/// <summary>
		/// Restores the progress saved below the ending one, or null if the stack is empty. ProgEnd
		/// receives the progress that just ended, not the one restored.
		/// </summary>
		public void EndProgress()
		{
			var oldprogress = this.progress;
			if ((this.progressstack.Count() > 0))
				this.progress = this.progressstack.Pop();
			else
				this.progress = null;
			if ((oldprogress == this.exportprog))
				this.ExportEnd();
			if ((this.ProgEnd != null))
				this.ProgEnd(this, new ProjectProgressEventArgs(oldprogress));
		}
		/// <summary>
		/// Works like EndProgress, but returns without popping when NOPROGRESS is set, so the stack
		/// is not touched. The event args also carry the save attribute.
		/// </summary>
		public void EndSaveProgress(Enum_ProjectSaveAttribute attribute)
		{
			if ((attribute & Enum_ProjectSaveAttribute.NOPROGRESS) != 0)
				return;
			var oldprogress = this.progress;
			if ((this.progressstack.Count() > 0))
				this.progress = this.progressstack.Pop();
			else
				this.progress = null;
			if ((oldprogress == this.exportprog))
				this.ExportEnd();
			if ((this.ProgEnd != null))
				this.ProgEnd(this, new ProjectSaveProgressEventArgs(oldprogress, attribute));
		}
		#endregion
		#region HashCode
		/// <summary>
		/// Layout: a 2-byte year, then one byte each for month, day, hour, minute and second, then
		/// a 2-byte millisecond value, which is 9 bytes. One device byte follows, for 10 bytes, and
		/// zeros pad it to 16. BinaryWriter writes the 2-byte values in little-endian order.
		/// </summary>
		public void UpdateProgramHashCode()
		{
			var datetime = DateTime.Now;
			var hashStream = new MemoryStream();
			var hashWriter = new BinaryWriter(hashStream);
			hashWriter.Write(((UInt16)(datetime.Year)));
			hashWriter.Write(((Byte)(datetime.Month)));
			hashWriter.Write(((Byte)(datetime.Day)));
			hashWriter.Write(((Byte)(datetime.Hour)));
			hashWriter.Write(((Byte)(datetime.Minute)));
			hashWriter.Write(((Byte)(datetime.Second)));
			hashWriter.Write(((UInt16)(datetime.Millisecond)));
			// The device byte is the device's index among its parent's children plus one, so the
			// third child writes 3. A device with no parent writes 0. The Byte cast keeps only the
			// low 8 bits of the value.
			if (this.Device != null && this.Device.Parent != null)
				hashWriter.Write(((Byte)(this.Device.Parent.Children.IndexOf(this.Device) + 1)));
			else
				hashWriter.Write(((Byte)(0)));
			// Pads the hash up to a fixed 16 bytes.
			while ((hashStream.Length < 16))
				hashWriter.Write(((Byte)(0)));
			hashWriter.Close();
			this.ProgramHashCode = hashStream.ToArray();
		}
		public String GetDeviceLibraryName()
		{
			return this.device.Name;
		}
		#endregion
		#region Compile
		/// <summary>
		/// The default mask is Build|PreCompile|PLAINONLINE, plus SaveBefore when the
		/// AutoSaveBeforeCompile setting is on. For a Tranditional CPU, PLAINONLINE is dropped, and
		/// PreCompile is dropped as well unless OnlineDownloadInTranditional is true.
		/// </summary>
		public void Compile()
		{
			Enum_ProjectCompileAttribute attribute = 0;
			attribute |= Enum_ProjectCompileAttribute.Build;
			attribute |= Enum_ProjectCompileAttribute.PreCompile;
			attribute |= Enum_ProjectCompileAttribute.PLAINONLINE;
			if (App.MC.GS.AutoSaveBeforeCompile)
				attribute |= Enum_ProjectCompileAttribute.SaveBefore;
			if (this.Device != null && this.Device.Cpu?.Tranditional == true)
			{
				attribute &= ~Enum_ProjectCompileAttribute.PLAINONLINE;
				if (this.Device == null || this.Device.Cpu?.OnlineDownloadInTranditional != true)
					attribute &= ~Enum_ProjectCompileAttribute.PreCompile;
			}
			this.CompileEx(attribute);
		}
		/// <summary>
		/// Builds the same mask as Compile, except that SaveBefore is never set.
		/// </summary>
		public void CompileWithoutAutoSave()
		{
			Enum_ProjectCompileAttribute attribute = 0;
			attribute |= Enum_ProjectCompileAttribute.Build;
			attribute |= Enum_ProjectCompileAttribute.PreCompile;
			attribute |= Enum_ProjectCompileAttribute.PLAINONLINE;
			if (this.Device != null && this.Device.Cpu?.Tranditional == true)
			{
				attribute &= ~Enum_ProjectCompileAttribute.PLAINONLINE;
				if (this.Device == null || this.Device.Cpu?.OnlineDownloadInTranditional != true)
					attribute &= ~Enum_ProjectCompileAttribute.PreCompile;
			}
			this.CompileEx(attribute);
		}
		/// <summary>
		/// Passes ONLINETEST alone, without Build, PreCompile or PLAINONLINE.
		/// </summary>
		public void CompileForDebugger()
		{
			this.CompileEx(Enum_ProjectCompileAttribute.ONLINETEST);
		}
		/// <summary>
		/// Entry names come from the library name, with each char written as 4 hex digits: "AB"
		/// gives "00410042", so CallmEntryName is "00410042_callm". In the namespace, dots become
		/// underscores: "My.Lib" gives the prefix "My_Lib_". A null library does nothing.
		/// </summary>
		public void CompileForLibrary(ILibrary library)
		{
			if ((library == null))
				return;
			StringBuilder strlib = new StringBuilder();
			StringBuilder strns = new StringBuilder();
			foreach (char ch in library.Name)
				strlib.Append(string.Format("{0:X4}", ((Int32)(ch))));
			foreach (char ch in library.Namespace)
				strns.Append(((ch == '.') ? '_' : ch));
			library.LadderEntryNameProfix = (strns + "_");
			library.CallmEntryName = (strlib + "_callm");
			library.Callm8EntryName = (strlib + "_callm8");
			// ExportLibrary reads CreatingLibrary later to know which library it should fill.
			this.CreatingLibrary = library;
			this.InvalidateCompile();
			this.Compile();
		}
		/// <summary>
		/// Returns true only after every copy and CreateFile succeed. Each early return leaves the
		/// result false, and so does an exception, which is logged. IsCompiledFile2Hmi is set to
		/// true even when the method returns early.
		/// </summary>
		public Boolean CompileForHmi()
		{
			var isCompiledFile2Hmi = false;
			try
			{
				this.IsCompiledFile2Hmi = true;
				if (App.MitarixDrawStartInfo == null)
					return isCompiledFile2Hmi;
				if (String.IsNullOrEmpty(this.UserBinFile))
					return isCompiledFile2Hmi;
				if (!File.Exists(this.UserBinFile))
					return isCompiledFile2Hmi;
				if (!Directory.Exists(App.MitarixDrawStartInfo.CompilePath))
					Directory.CreateDirectory(App.MitarixDrawStartInfo.CompilePath);
				var deviceexec = Path.Combine(App.MitarixDrawStartInfo.CompilePath, "deviceexec.bin");
				var executefile = Path.Combine(App.MitarixDrawStartInfo.CompilePath, "execute.bin");
				var downloadfile = Path.Combine(App.MitarixDrawStartInfo.CompilePath, "download.bin");
				var disasmaux = Path.Combine(App.MitarixDrawStartInfo.CompilePath, "disasm_aux.bin");
				// The two aux files are read from the build directory and copied next to the other
				// HMI outputs.
				var disasmauxSource = String.Format(@"{0}\disasm_aux.bin", CompileSystem.Dir_Build);
				var mapaux = Path.Combine(App.MitarixDrawStartInfo.CompilePath, "map_aux.bin");
				var mapauxsource = String.Format(@"{0}\map_aux.bin", CompileSystem.Dir_Build);
				App.Log.WriteLine("Compile for HMI : BinFile={0}", this.BinFile);
				// BinFile is copied only if it is set and exists; UserBinFile was already checked
				// above. Each copy is skipped when the source and target paths match, compared
				// case-insensitively, so a file is never copied onto itself.
				if (!String.IsNullOrEmpty(this.BinFile) && File.Exists(this.BinFile))
					if (!deviceexec.Equals(this.BinFile, StringComparison.CurrentCultureIgnoreCase))
						this.BinFile.CopyAndLog(deviceexec);
				if (!executefile.Equals(this.UserBinFile, StringComparison.CurrentCultureIgnoreCase))
					this.UserBinFile.CopyAndLog(executefile);
				if (!disasmaux.Equals(disasmauxSource, StringComparison.CurrentCultureIgnoreCase))
					disasmauxSource.CopyAndLog(disasmaux);
				if (!mapaux.Equals(mapauxsource, StringComparison.CurrentCultureIgnoreCase))
					mapauxsource.CopyAndLog(mapaux);
				if (!App.MC.DownRunner.CreateFile(downloadfile))
					return isCompiledFile2Hmi;
				// In STEP_RUN or DISCRETE_RUN, the copied execute.bin becomes UserBinFile, and a
				// download of it starts over the PROGRAM_FILE way. Any other code reports success
				// if this was an HMI compile command, saves the function map and calls
				// ShutdownIfBackwork.
				if (App.MitarixDrawStartInfo.Code == MitarixDrawCode.STEP_RUN || App.MitarixDrawStartInfo.Code == MitarixDrawCode.DISCRETE_RUN)
				{
					this.UserBinFile = executefile;
					App.MC.Com.UICore.Way = Draverio.Common.Comm.Enum_CommWay.PROGRAM_FILE;
					App.MC.Com.Way = App.MC.Com.Ways.FirstOrDefault(_way => _way.E == Draverio.Common.Comm.Enum_CommWay.PROGRAM_FILE);
					App.MC.Com.UICore.DownloadConfig &= ~Draverio.Common.Comm.Downloads.Enum_DownloadConfig.DOWNLOAD_DISCRETURE_INFORMATION_CREATE;
					App.MC.DownRunner.EnumTarget = Draverio.Common.Comm.Downloads.Enum_DownloadTarget.SOAR_EXEC;
					App.MC.DownRunner.Start();
				}
				else
				{
					if (this.IsCompileCommand4Hmi)
						App.MC.SDP.Send(Draverio.Common.AIO.MitarixDrawPipeEvent.CompileSuccess);
					var sFuncMapFile = String.Format(@"{0}\dafuncs.map", App.Path);
					App.DAS.FuncMap.SaveFile(sFuncMapFile);
					App.ShutdownIfBackwork();
				}
				isCompiledFile2Hmi = true;
				return isCompiledFile2Hmi;
			}
			catch (Exception exc)
			{
				App.Log.WriteLine(exc.Message);
				App.Log.WriteLine(exc.StackTrace);
				return false;
			}
			finally
			{
				// On failure with start info present, sends a failure event only for an HMI
				// compile command: FROM_GOBACK_STEP_RUN in step-run mode, CompileFailed otherwise.
				// It then calls ShutdownIfBackwork. The command flag is reset on every path.
				if (App.MitarixDrawStartInfo != null && !isCompiledFile2Hmi)
				{
					if (this.IsCompileCommand4Hmi)
					{
						if (App.MitarixDrawStartInfo.Code == MitarixDrawCode.STEP_RUN)
							App.MC.SDP.Send(Draverio.Common.AIO.MitarixDrawPipeEvent.FROM_GOBACK_STEP_RUN);
						else
							App.MC.SDP.Send(Draverio.Common.AIO.MitarixDrawPipeEvent.CompileFailed);
					}
					App.ShutdownIfBackwork();
				}
				this.IsCompileCommand4Hmi = false;
			}
		}
		#endregion
		#region Library
		/// <summary>
		/// Starts the progress on the UI dispatcher, then queues an ImportLibrary sync task that
		/// carries the main ladder and the same progress object.
		/// </summary>
		public void ImportLibrary(String filename)
		{
			var _progress = new LibraryImportProgress();
			_progress.Filename = filename;
			App.MW.DispatcherInvoke(delegate
			{
				this.StartProgress(_progress);
			});
			var code_import = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.ImportLibrary);
			code_import.Lad = this.Main;
			code_import.Progress = _progress;
			App.MC.Pss.Add(code_import);
		}
		/// <summary>
		/// Returns at once, without ending any progress, unless the current Progress is a
		/// LibraryImportProgress. Only the file header is loaded. A file in any other format
		/// throws, and the message is shown on the UI. On any error the library is left out, and
		/// EndProgress is still dispatched.
		/// </summary>
		public void ImportLibrarySync()
		{
			var prog = (this.Progress as LibraryImportProgress);
			if ((prog == null))
				return;
			var filename = prog.Filename;
			Library lib = null;
			try
			{
				FileFormat.LoadReset(FileFormat.Flags.ONLY_HEADER);
				if ((FileFormat.LoadFile(ref filename) && FileFormat.IsCalnoRioIIFormattedFile))
				{
					var header = ((LibraryHeader)(FileFormat.GetHeader(FileFormat.FileHeader.lpProject, FileHeaderTypes.LIBRARY)));
					lib = new Library(this);
					lib.Load(header);
				}
				else
				{
					throw new Exception(Resources.Message_IsNotValidLibraryFile);
				}
			}
			catch (Exception exce)
			{
				App.MW.DispatcherInvoke(delegate
				{
					App.MW.ShowUnder(exce.Message, Enum_MessageBoxIcon.IMG_ERROR);
				});
				lib = null;
			}
			if ((lib != null))
				this.libs.Add(lib);
			App.MW.DispatcherInvoke(this.EndProgress);
		}
		/// <summary>
		/// Requires CreatingLibrary to be a Library, which CompileForLibrary sets. Each ladder and
		/// each function block that is not already from a library is copied into it. The library
		/// then loads machine data, is saved, and CreatingLibrary is cleared.
		/// </summary>
		public void ExportLibrary()
		{
			var lib = (this.CreatingLibrary as Library);
			if ((lib == null))
				return;
			UInt32 libstartaddress = 0x08060800;
			UInt32 cpustartaddress;
			// The CPU property ClearEdgeAddress, if present, replaces the default start address.
			if (App.MC.Pro.Device.Cpu.Properties.TryGet<UInt32>("ClearEdgeAddress", out cpustartaddress))
				libstartaddress = cpustartaddress;
			lib.StartAddress = libstartaddress;
			lib.Lads.Clear();
			foreach (var lad in this.lads)
			{
				var libLad = new LibLad(lib);
				libLad.IsMain = lad.IsMain;
				libLad.Name = lad.Name;
				libLad.Path = lad.Path;
				libLad.Comment = lad.Comment;
				libLad.InitEntryName = lad.CInit;
				libLad.DataEntryName = lad.CName;
				var initentry = App.DADS.GetEntry(lad.CInit);
				var dataentry = App.DADS.GetEntry(lad.CName);
				var initthumbs = App.DAS.GetInitLibThumbInfoList(lad);
				var thumbs = App.DAS.GetLibThumbInfoList(lad);
				if ((initentry != null))
				{
					// Entry addresses are stored relative to the library start: an entry at
					// StartAddress + 0x200 is stored as 0x200.
					libLad.InitAddress = ((Int32)(initentry.Address - lib.StartAddress));
					libLad.InitOccupied = ((Int32)(initentry.Size));
				}
				if ((dataentry != null))
				{
					libLad.DataAddress = ((Int32)(dataentry.Address - lib.StartAddress));
					libLad.DataOccupied = ((Int32)(dataentry.Size));
				}
				if ((initthumbs != null))
				{
					libLad.InitThumbInfos.Clear();
					foreach (var iti in initthumbs)
						libLad.InitThumbInfos.Add(iti);
				}
				if ((thumbs != null))
				{
					libLad.ThumbInfos.Clear();
					foreach (var ti in thumbs)
						libLad.ThumbInfos.Add(ti);
				}
				libLad.Args.Clear();
				foreach (var arg in lad.Args)
				{
					var libarg = new LibLadArg(libLad);
					libarg.Name = arg.Name;
					libarg.Dat = arg.Dat;
					libarg.Acc = arg.Acc;
					libLad.Args.Add(libarg);
				}
				lib.Lads.Add(libLad);
				// If more than one ladder is marked main, the last one becomes lib.Main.
				if (libLad.IsMain)
					lib.Main = libLad;
			}
			// Copies a function argument's C name, type, pointer data, data type and access into a
			// new LibFuncArg owned by the given LibFunc.
			Func<LibFunc, IFuncArg, LibFuncArg> ctoa = delegate(LibFunc libfunc, IFuncArg arg)
			{
				return new LibFuncArg(libfunc) { CName = arg.CName, CType = arg.CType, IsPtr = arg.IsPtr, PtrCount = arg.PtrCount, DataType = arg.DataType, Access = arg.Access };
			};
			lib.Fbks.Clear();
			foreach (var fbk in this.fbks)
			{
				// Blocks that already came from a library are not exported again. For each block
				// that is exported, the whole funclist is scanned for functions whose Parent is
				// that block.
				if ((fbk.IsLib == true))
					continue;
				var libfbk = new LibFuncBlock(lib);
				libfbk.Name = fbk.Name;
				libfbk.Path = fbk.Path;
				libfbk.Comment = String.Empty;
				libfbk.CallmEntryName = lib.CallmEntryName;
				libfbk.Callm8EntryName = lib.Callm8EntryName;
				foreach (var func in this.funclist)
				{
					if (func.Parent == fbk)
					{
						var libfunc = new LibFunc(libfbk);
						libfunc.Name = func.Name;
						libfunc.Comment = func.Comment;
						libfunc.CID = func.CID;
						libfunc.ReturnType = ctoa(libfunc, func.ReturnType);
						libfunc.Args.Clear();
						for (Int32 i1 = 0; i1 < func.Count; i1++)
						{
							var argument = func[i1];
							var libfuncarg = ctoa(libfunc, argument);
							libfunc.Args.Add(libfuncarg);
						}
						libfbk.Funcs.Add(libfunc);
					}
				}
				lib.Fbks.Add(libfbk);
			}
			// Relies records the name of every library imported into the project.
			lib.Relies.Clear();
			foreach (var _lib in this.libs)
				lib.Relies.Add(_lib.Name);
			lib.LoadMachineData(this.UserBinFile);
			lib.LoadFuncBlockData(this.FbkOFile);
			lib.Save();
			this.CreatingLibrary = null;
			App.MW.DispatcherInvoke(delegate
			{
				App.MW.ShowUnder(String.Format(Resources.Format_CreateLibrary_0Filename, lib.Filename));
			});
		}
		#endregion
		#region Export
		/// <summary>
		/// The first pass finds the largest X among output units of LADDER programs, starting from
		/// 9, so the result is at least 9. The second pass moves each output unit left of that
		/// column onto it, then calls SetH on its row from the old X to column_max - 1. For
		/// example, outputs at 6 and 11 give column_max 11: the unit at 6 moves by 5, SetH(y, 6,
		/// 10) is called, and G_Save_LineWidth becomes 12. Both network callbacks do nothing.
		/// </summary>
		protected void OutputUnitsAlignmentRight()
		{
			Int32 column_max = 9;
			ForEachLadUnit(delegate(ILadUnit _unit)
			{
				if ((_unit.Parent == null))
					return;
				if (_unit.Parent.ProgType != Enum_ProgramType.LADDER)
					return;
				if (_unit.IsOutput == false)
					return;
				column_max = Math.Max(column_max, _unit.X);
			}, delegate(ILadNet _net)
			{
			});
			ForEachLadUnit(delegate(ILadUnit _unit)
			{
				if ((_unit.Parent == null))
					return;
				if (_unit.Parent.ProgType != Enum_ProgramType.LADDER)
					return;
				if (_unit.IsOutput == false)
					return;
				if (_unit.X >= column_max)
					return;
				var parent = _unit.Parent;
				var oldx = _unit.X;
				parent.Move(new ILadUnit[] { _unit }, column_max - _unit.X, 0);
				parent.SetH(_unit.Y, oldx, column_max - 1);
			}, delegate(ILadNet _net)
			{
			});
			LadNet.G_Save_LineWidth = (column_max + 1);
		}
		#endregion
		#endregion
	}
}
