/*
 * Holds the property surface of the partial Project class: accessors for its subsystems, file
 * paths, compile flags and ladder, plane, block and axis collections, plus the setters behind
 * them. Most setters bracket the field write with IvProp0 and IvProp1 calls that carry the
 * property name. Path setters for compile outputs delete the file at the old path before storing
 * the new one. Setting the device pushes it into the value systems, compile strategy flags and
 * registered counselors, then resets compilation and derives Cpu, which in turn may queue a gcc
 * build of the download library. Indexed getters return null instead of throwing when the index is
 * out of range, and adding or removing a ladder invalidates the compile state.
 */
using System;
using System.IO;
using System.Linq;
using Draverio.Core.Compile;
using Draverio.Core.Programs.Devices;
using Draverio.Core.Programs.FuncBlocks;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Values;
using Draverio.Common.Compile;
using Draverio.Common.Compile.DirectlyAsse;
using Draverio.Core.Progresses;
using Draverio.Core.Programs.Errors;
using Draverio.Core.Programs.Strings;
using Draverio.Core.Programs.Itrps;
using Draverio.Core.Programs.Modbuses;
using Draverio.Common.AIO;
using Draverio.Core.Programs.Planes;
using System.ComponentModel;
using System.Collections.Generic;
using Draverio.Core.Params;
using Draverio.Common.Collection;
using Draverio.Core.Programs.PlsBlocks;
using Draverio.Common.Files;
using Draverio.Common.IO;
using Draverio.Common;
using Draverio.Common.Files.SR3;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Libraries.Values;
using System.Runtime.Serialization;
using Draverio.Common.Programs.CodeSys;
using Draverio.Core.CodeSys;
using Draverio.Core.GitLikes;
using Draverio.Common.LLM.Stls;
using Draverio.Common.LLM.Values;
using Draverio.Common.LLM.Ladders;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Strings;
using Draverio.Common.Programs.Errors;
using Draverio.Common.Programs.Itrps;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.Planes;
using Draverio.Common.Programs.PlsBlocks;
using Draverio.Common.Programs.Devices;
using Draverio.Core.Programs.STs;

namespace Draverio.Core
{
    /// <summary>
	/// 工作区
	/// <para>这表示“工作区”，包含了能编译和运行的所有信息</para>
	/// </summary>
	public partial class Project:IProject,ISerializable,INotifyPropertyChanging,INotifyPropertyChanged,IDisposable
	{
		/// <summary>
		/// 宏定义和引用的实体
		/// </summary>
		public IList<IFuncAnnounceBlock> FuncAnnoList {get{return funcannolist;}}

		public IList<ISysFuncRelinkFailed> RelinkFaileds {get{return relinkfaileds;}}

		#region IProject 成员

		/// <summary>
		/// 函数脚本库的缓存路径
		/// </summary>
		public string FbkCFile
		{
			get
			{
				return fbkcfile;
			}
			set
			{
				// Goes through _SetFbkCFile, which deletes the file at the current path before
				// storing the new one, so the old cached C file is removed on every assignment.
				_SetFbkCFile(value);
			}
		}

		/// <summary>
		/// c 文件的汇编缓存路径
		/// </summary>
		public string FbkSFile
		{
			get
			{
				return fbksfile;
			}
			set
			{
				// Like FbkCFile, assigning deletes the file at the previous assembly path first.
				_SetFbkSFile(value);
			}
		}

		/// <summary>
		/// c 文件汇编后形成的 O 文件 
		/// </summary>
		public string FbkOFile
		{
			get
			{
				return fbkofile;
			}
			set
			{
				// Assigning deletes the previously recorded object file before the new path is
				// stored.
				_SetFbkOFile(value);
			}
		}

		public  string FbkCSimu
		{
			get
			{
				return fbkcsimu;
			}
			set
			{
				// Assigning deletes the file at the previous simulation path before the new one is
				// stored.
				_SetFbkCSimu(value);
			}
		}

		/// <summary>
		/// 编译过程中的错误文件输出地方
		/// </summary>
		public string FbkErrorLog
		{
			get
			{
				return fbkerrorlog;
			}
			set
			{
				// Unlike the other Fbk paths, this setter keeps the old error log file on disk and
				// only replaces the path.
				_SetFbkErrorLog(value);
			}
		}

		/// <summary>
		/// 所有函数功能块中的函数
		/// </summary>
		public System.Collections.Generic.IEnumerable<IFunc> Funcs
		{
			get
			{
				// Flattens every function block in fbks into one lazy sequence; nothing runs until
				// it is enumerated, and each enumeration walks fbks again from the start.
				foreach (var i in fbks)
				{
					foreach (var j in i)
					{
						yield return j;
					}
				}
			}
		}

		/// <summary>
		/// 有没有编译 FBK C 文件
		/// </summary>
		public  bool IsFbkModified {get{return isfbkmodified;} set{_SetIsFbkModified(value);}}

		/// <summary>
		/// 额外的模块
		/// </summary>
		public Programs.FuncBlocks.FuncBlock Extralib
		{
			get
			{
				// The block is built on first access and cached in extrablock; later reads return
				// that same instance without reading the file again.
				if (extrablock != null)
				{
					return extrablock;
				}
				_Set_ExtraLib();
				return extrablock;
			}
		}

		// implment
		IFuncBlock IProject.Extralib
		{
			get
			{
				// Hands out the same cached block as the public Extralib property, typed as
				// IFuncBlock.
				return this.Extralib;
			}
		}

		/// <summary>
		/// 设置额外的库
		/// </summary>
		void _Set_ExtraLib ()
		{
			/// 创建并设置额外的模块
			var _extraLib = new Programs.FuncBlocks.FuncBlock(this);
			// extrablock is assigned before the source file is opened and read.
			extrablock = _extraLib;
			// Reads Extralib.c from the simug folder under App.Path; the path is joined with a
			// backslash separator.
			using (var stream = new StreamReader(string.Format(@"{0}\simug\Extralib.c", App.Path)))
			{
				_extraLib.Name = "ExtraBlock";
				// Depends on this.lib being set before Extralib is first read, because the block's
				// Path is taken from that library's name.
				_extraLib.Path = this.lib.Name;
				_extraLib.Code = stream.ReadToEnd();
			}
		}

		/// <summary>
		/// 创建宏列表
		/// <para>如果没有创建，则生成一个</para>
		/// </summary>
		public void CreateMacroListIfNotExists ()
		{
			// Returns early when any block already carries IsMacroList, so repeated calls add at
			// most one macro list; the check is on that flag, not on the name.
			if (fbks.Any(_fbk => _fbk.IsMacroList)) return;
			FuncBlock _macro = new FuncBlock(this);
			_macro.Name = "#MACRO_LIST";
			// Path equals Name, so the macro list has no parent folder.
			_macro.Path = _macro.Name;
			// The default code is made entirely of comment lines showing what may go here:
			// includes and macro definitions only.
			_macro.Code =
				"// 此部分只能引用头文件或者宏定义，例如：\r\n" +
				"// Here is only allowed to include header file, or macro define, for example : \r\n" +
				"// \r\n" +
				"// #include <math.h>\r\n" +
				"// #define In0 XBit[0]\r\n" +
				"// #define PulseCount0 *((DWORD)(DWord+8140))\r\n" +
				"// #define FOR(i,min,max) {int i; for (i = min; i <= max; i++) { \r\n" +
				"// #define END_FOR } } \r\n" +
				"// \r\n" +
				"// 以上部分会作用于所有的函数功能块。\r\n" +
				"// The content above will be effected in all of the function blocks. \r\n" +
				"// \r\n" +
				"// 请不要在此进行代码实现。\r\n" +
				"// DO NOT write your program here. \r\n";
		    // The macro list is appended after all existing blocks.
		    fbks.Add(_macro);
		}

		/// <summary>
		/// 工程里的结构化文本
		/// </summary>
		public IList<St> Sts {get{return sts;}}

		/// <summary>
		/// 变址寄存器的工作区
		/// </summary>
		public Programs.Values.ValSystem VS {get{return vs;}}

		/// <summary>
		/// The explicit IProject members return the same instances as the typed public properties,
		/// only exposed through the interfaces.
		/// </summary>
		IValSystem IProject.VS {get{return vs;}}

		/// <summary>
		/// 软元件存储器的工作区
		/// </summary>
		public Programs.Values.ValElemSystem VES {get{return ves;}}

		IValElemSystem IProject.VES {get{return VES;}}

		/// <summary>
		/// 初始化寄存器的工作区
		/// </summary>
		public Programs.Values.ValInitSystem VIS {get{return vis;}}

		IValInitSystem IProject.VIS {get{return VIS;}}

		/// <summary>
		/// 监视寄存器的工作区
		/// </summary>
		public Programs.Values.ValMoniSystem VMS {get{return vms;}}

		IValMoniSystem IProject.VMS {get{return VMS;}}

		/// <summary>
		/// 转移的工作区
		/// </summary>
		public Programs.Values.ValPathSystem VPS {get{return vps;}}

		IValPathSystem IProject.VPS {get{return vps;}}

		/// <summary>
		/// 板卡变量的工作区
		/// </summary>
		public Programs.Values.ValBoardSystem VBS {get{return vbs;}}

		IValBoardSystem IProject.VBS {get{return VBS;}}

		/// <summary>
		/// 字符串的应用情况
		/// </summary>
		public Programs.Strings.StringSystem SS {get{return ss;}}

		IStringSystem IProject.SS {get{return SS;}}

		/// <summary>
		/// 追捕错误的描述
		/// </summary>
		public ErrorWatchSystem EWS {get{return ews;}}

		IErrorWatchSystem IProject.EWS {get{return ews;}}

		/// <summary>
		/// 中断起始侦测系统
		/// </summary>
		public Programs.Itrps.ItrpCellSystem ICS {get{return ics;}}

		IItrpCellSystem IProject.ICS {get{return ics;}}

		/// <summary>
		/// 交互系统
		/// </summary>
		public Programs.Values.Interaction IA {get{return ia;}}

		IInteraction IProject.IA {get{return IA;}}

		/// <summary>
		/// 设备变量树
		/// </summary>
		public Common.UI.TreeViews.MTreeCore TreeDeviceVariable {get;set;}

		public Common.UI.TreeViews.MTreeCore TreeDeviceVariable2 {get;set;}

		public Common.UI.TreeViews.MTreeCore TreeDeviceVariable3 {get;set;}

		public Common.UI.TreeViews.MTreeCore TreeDeviceVariable4 {get;set;}

		/// <summary>
		/// 通讯调试器
		/// </summary>
		public Programs.Modbuses.CommDebugger CDBG {get{return cdbg;}}

		ICommDebugger IProject.CDBG {get{return CDBG;}}

		#endregion IProject 成员

		/// <summary>
		/// 获取规划数量
		/// </summary>
		/// <value>The count of the plane.</value>
		public int PlaneCount {get{return this.planes.Count();}}

		/// <summary>
		/// 获取当前所有的规划
		/// </summary>
		/// <value>The planes.</value>
		public IEnumerable<IPlaneSystem> Planes {get {return this.planes;}}

		/// <summary>
		/// 获取对应id的规划
		/// </summary>
		/// <returns>The plane.</returns>
		/// <param name="id">Identifier.</param>
		public IPlaneSystem GetPlane(int id)
		{
			// Out-of-range ids give null instead of throwing; with three planes, id 2 returns the
			// last plane and id 3 returns null.
			if(id < 0 || id >= PlaneCount) return null;
			return this.planes[id];
		}

		/// <summary>
		/// 获取规划模块数量
		/// </summary>
		/// <value>The count of the pbk.</value>
		public int PbkCount {get {return this.pbks.Count();}}

		/// <summary>
		/// 获取当前所有的规划模块
		/// </summary>
		/// <value>The pbks.</value>
		public IEnumerable<IPlsBlockImage> Pbks {get {return this.pbks.Cast<IPlsBlockImage>();}}

		/// <summary>
		/// 获取对应名称的规划模块
		/// </summary>
		/// <returns>The pbk.</returns>
		/// <param name="id">Identifier.</param>
		public IPlsBlockImage GetPbk(int id)
		{
			// Same bounds rule as GetPlane: any id below 0 or at or above PbkCount gives null.
			if(id < 0 || id >= PbkCount) return null;
			return this.pbks[id];
		}

		/// <summary>
		/// 添加PBK
		/// </summary>
		/// <param name="_filename">Filename.</param>
		public void AddPbk(string _filename)
		{
		    // Builds a new image from the file name with this project as its owner, then registers
		    // it through the interface overload.
		    AddPbk(new PlsBlockImage(this, _filename));
		}

		/// <summary>
		/// 添加PBK
		/// </summary>
		/// <param name="_pbk">Pbk.</param>
		public void AddPbk(IPlsBlockImage _pbk)
		{
		    // The cast requires a PlsBlockImage; any other IPlsBlockImage implementation throws
		    // InvalidCastException here.
		    pbks.Add(((PlsBlockImage)_pbk));
		}

		/// <summary>
		/// 移除PBK
		/// </summary>
		/// <param name="_pbk">Pbk.</param>
		public void RemovePbk(IPlsBlockImage _pbk)
		{
		    // Uses the same cast as AddPbk, so only PlsBlockImage instances can be passed.
		    pbks.Remove(((PlsBlockImage)_pbk));
		}

	    /// <summary>
		/// 编译规划模块时等待搜索结果的列表
		/// </summary>
		public List<ILadUnit> PendingBLOCKCalls 
		{
			// The getter returns the list itself, so callers modify the shared list; the setter
			// replaces the reference.
			get {return pendingblockcalls;}
			set {pendingblockcalls = value;}
		}

		/// <summary>
		/// 所有虚拟轴
		/// </summary>
		public IEnumerable<IPlsVirtualAxis> Pvas {get{return this.pvas.Cast<IPlsVirtualAxis>();}}

		/// <summary>
		/// 位置控制虚拟轴配置数量
		/// </summary>
		/// <value>The count of the pvas.</value>
		public int PvasCount {get{return this.pvas.Count();}}

		/// <summary>
		/// Rebuilds the axis list from scratch, discarding any existing axes.
		/// </summary>
		public void InitializePlsVirtualAxis()
		{
			pvas.Clear();
			// Always creates four axes, numbered 1 to 4, while they are stored at indexes 0 to 3.
			for(int i = 0; i < 4; i++)
			{
				pvas.Add(new PlsVirtualAxis(this, i + 1));
			}
		}

		public IPlsVirtualAxis GetPlsVirtualAxis(int axisNum)
		{
			// axisNum is a zero-based index, not the axis number: GetPlsVirtualAxis(0) returns the
			// axis built with number 1, and GetPlsVirtualAxis(4) returns null after
			// initialization.
			if(axisNum < 0 || axisNum >= PvasCount)
			{
				return null;
			}
			return pvas[axisNum];
		}


		/// <summary>
		/// 己方库
		/// </summary>
		public IList<ILibrary> Libs {get{return libs;}}

		/// <summary>
		/// 己方库
		/// </summary>
		IEnumerable<ILibrary> IProject.Libs {get{return this.libs;}}

		/// <summary>
		/// 所有库
		/// </summary>
		public IList<ILibValRange> LibMems {get {return libmems;}}

		/// <summary>
		/// 当前创造的文件
		/// <para>强制保存之前的文件</para>
		/// </summary>
		public ILibrary PresavedLibrary {get {return presavedlibrary;}}

		/// <summary>
		/// 编译系统正在工作
		/// </summary>
		public bool IsGccWorking{get {return gccworkinglevel > 0;}}

		/// <summary>
		/// Gccs the working level.
		/// </summary>
		/// <value>The gcc working level.</value>
		public int GccWorkingLevel  {get {return gccworkinglevel;} set{_SetGccWorkingLevel(value);}}

		/// <summary>
		/// The is compile successed.
		/// </summary>
		public bool IsCompileSuccessed {get {return iscompilesuccessed;} set{_SetIsCompileSuccessed(value);}}

		/// <summary>
		/// 编译要求已经从hmi发送
		/// </summary>
		public bool IsCompileCommand4Hmi {get {return iscompilecommand4hmi;} set {_SetIsCompileCommand4Hmi(value);}}

		/// <summary>
		/// 下载要求已经从hmi发送
		/// </summary>
		public bool IsDownloadCommand4Hmi {get {return isdownloadcommand4hmi;} set {_SetIsDownloadCommand4Hmi(value);}}

		/// <summary>
		/// 编译后的文件已经发往hmi
		/// </summary>
		public bool IsCompiledFile2Hmi {get {return iscompiledfile2hmi;} set {_SetIsCompiledFile2Hmi(value);}}

		/// <summary>
		/// 编译后的自增id数量
		/// </summary>
		public int BPIDCount {get {return bpidcount;} set {bpidcount = value;}}

		/// <summary>
		/// 编译的二进制
		/// </summary>
		public string BinFile {get {return binfile;} set {_SetBinFile(value);}}

		/// <summary>
		/// 用户使用的二进制文件
		/// </summary>
		public string UserBinFile {get {return userbinfile;} set {_SetUserBinFile(value);}}

		/// <summary>
		/// 当前创造的文件
		/// </summary>
		public ILibrary CreatingLibrary {get {return creatinglibrary;} set {_SetCreatingLibrary(value);}}

		/// <summary>
		/// the SR3 file loader
		/// </summary>
		public ISR3Loader SR3Loader {set {this.sr3loader = value;} get{return this.sr3loader;}}

		/// <summary>
		/// the SR3 file saver
		/// </summary>
		public ISR3Saver SR3Saver {set {this.sr3saver = value;} get{return this.sr3saver;}}

		/// <summary>
		/// the CODESYS converter
		/// </summary>
		public CodeSysProject CodeSys {get{return codesys;} set{_SetCodeSys(value);}}

		/// <summary>
		/// The setter casts to CodeSysProject, so other ICodeSysProject implementations throw
		/// InvalidCastException; null passes the cast and clears the converter.
		/// </summary>
		ICodeSysProject IProject.CodeSys {get{return this.CodeSys;} set{this.CodeSys = (CodeSysProject)value;}}

		/// <summary>
		/// 工程guid
		/// </summary>
		/// <value>The guid.</value>
		public Guid Guid {get {return this.guid;}}

        /// <summary>
        /// 提交点
        /// </summary>
        public List<SubmitPoint> Submits {get {return this.submits;}}

        /// <summary>
		/// 许可证属性
		/// </summary>
		public Dictionary<string, string> LicenseAttributes {get {return this.licenseattributes;}}

        #region AI
        /// <summary>
        /// JSON格式定位interface
        /// </summary>
        public ILLM_StlLocateJSON JSON_Locator_Interf { get; set; }
        /// <summary>
        /// 线性化ST检查
        /// </summary>
        public ILLM_StlChecker LLM_StlChecker { get; set; }
        /// <summary>
        /// 线性化ST修复
        /// </summary>
        public ILLM_StlFixer LLM_StlFixer { get; set; }
        /// <summary>
        /// 变量名映射
        /// </summary>
        public ILLM_ValRemapper LLM_ValRemapper { get; set; }
        /// <summary>
        /// 梯形图质量改善器
        /// </summary>
        public ILLM_LadGoodCut LLM_GoodCut { get; set; }
        #endregion

        /// <summary>
        /// 设置名称
        /// </summary>
		protected void _SetName(string value)
		{
			// Most setters follow this shape: IvProp0 with the property name, the field write,
			// then IvProp1 with the same name, so both calls must use the same string.
			IvProp0("Name");
			this.name = value;
			IvProp1("Name");
		}

        /// <summary>
		/// 设置文件名
		/// </summary>
		protected void _SetFilename(string value)
		{
			IvProp0("Filename");
			this.filename = value;
			IvProp1("Filename");
			// A non-empty file name also renames the project: a file name of work/Pump.dprj sets
			// Name to Pump. A null or empty file name leaves Name unchanged.
			if(!string.IsNullOrEmpty(filename))
			{
				this.Name = Path.GetFileNameWithoutExtension(filename);
			}
		}

		/// <summary>
		///  设置备份应用程序路径
		/// </summary>
		protected void _SetBackupFilename(string value)
		{
			IvProp0("BackupFilename");
			this.backupfilename = value;
			IvProp1("BackupFilename");
		}

		/// <summary>
		/// 设置ssii文件的关联路径
		/// </summary>
		protected void _SetSSIIFilename(string value)
		{
			IvProp0("SSIIFilename");
			ssiifilename = value;
			IvProp1("SSIIFilename");
		}

		/// <summary>
		/// 设置md5密码
		/// </summary>
		protected void _SetMD5Password(MD5String value)
		{
			IvProp0("MD5Password");
			this.md5password = value;
			IvProp1("MD5Password");
		}

		/// <summary>
		/// 保护确认功能是否使用
		/// </summary>
		protected void _SetIsPasswordEnable(bool value)
		{
			IvProp0("IsPasswordEnable");
			this.ispasswordenable = value;
			IvProp1("IsPasswordEnable");
		}

		/// <summary>
		/// 设置验证码
		/// </summary>
		protected void _SetPCKeyCode(string value)
		{
			IvProp0("PCKeyCode");
			pckeycode = value;
			IvProp1("PCKeyCode");
		}

		/// <summary>
		/// 设置开启
		/// </summary>
		protected void _SetIsPCKeyCodeEnable(bool value)
		{
			IvProp0("IsPCKeyCodeEnable");
			ispckeycodeenable = value;
			IvProp1("IsPCKeyCodeEnable");
		}

		/// <summary>
		/// 保护main.prog文件夹是否使用
		/// </summary>
		protected void _SetMainProgramFolderPassword(MD5String value)
		{
			IvProp0("MainProgramFolderPassword");
			this.mainprogramfolderpassword = value;
			IvProp1("MainProgramFolderPassword");
		}

		/// <summary>
		/// 设置不允许main.prog保存
		/// </summary>
		protected void _SetIsMainProgramFolderPasswordEnabled(bool value)
		{
			IvProp0("IsMainProgramFolderPasswordEnabled");
			ismainprogramfolderpasswordenabled = value;
			IvProp1("IsMainProgramFolderPasswordEnabled");
		}
		/// <summary>
		/// 阻止路径已经被输入密码
		/// </summary>
		/// <param name="value">If set to <c>true</c> value.</param>
		protected void _SetIsMainProgramFolderPasswordAccepted(bool value)
		{
			IvProp0("IsMainProgramFolderPasswordAccepted");
			ismainprogramfolderpasswordaccepted = value;
			IvProp1("IsMainProgramFolderPasswordAccepted");
		}

		/// <summary>
		/// 设置控制器
		/// </summary>
		protected void _SetDevice(Programs.Devices.Device value)
		{
		    // The previous device is captured first; counselors receive it, and the reference
		    // check further down compares against it.
		    var _oldDevice = this.device;
			IvProp0("Device");
			this.device = value;
			IvProp1("Device");
			// A null device skips all propagation, but still reaches the change block below, so
			// clearing the device also resets compilation and Cpu.
			if(value != null)
			{
			    // Pushes the new device into the value system, the parameters, and the static type
			    // tables of ValBaseType and LadUnitType, then updates the element system.
			    vs.Device = value;
				para.NewDevice = value;
				ValBaseType.SetDevice(value);
				LadUnitType.SetDevice(value);
				ves.Sys.Update();
                plcperformance.ResetGetters();
				// The project tree reset is dispatched through the main window so that it runs on
				// the UI thread.
				App.MW.DispatcherInvoke(() => App.MW.ResetProjTree(true));
				// Faster compile needs the global setting and a CPU that is not Tranditional; when
				// Cpu is null, the null-conditional comparison yields true, so the global setting
				// alone decides.
				var _fasterCompile = App.MC.GS.FasterCompile && value.Cpu?.Tranditional != true;
				App.DAS.SetDirectlyCreateMachineBinary(_fasterCompile);
				// Online download is on for non-traditional or null CPUs; a traditional CPU
				// enables it only with OnlineDownloadInTranditional set, so Tranditional true with
				// that flag false gives false.
				Core.Compile.CompileSystem.IsOnlineDownloadStrategy
				    = value.Cpu?.Tranditional != true || (value.Cpu?.OnlineDownloadInTranditional ?? false);
				// Counselors run last, after the device has been propagated, and receive both the
				// old and the new device.
				foreach (var i in this.DeviceChangeCounselors)
				{
				    i.ExecuteAfterChanged(_oldDevice, value);
				}
			}
			// This is a reference comparison: assigning the same device again reruns the
			// propagation above but skips this reset.
			if(!ReferenceEquals(_oldDevice, this.device))
			{
				// Clears App.MC.Cpl and ends the current progress only when it is a
				// CompileProgress, so other kinds of progress keep running.
				App.MC.Cpl.Clear();
				if (this.progress is CompileProgress)
				    this.EndProgress();
			    this.InvalidateCompile();
			    // The as-cast gives null when the device is null or its Cpu is not a DeviceCpu,
			    // which clears Cpu.
			    this.Cpu = this.device?.Cpu as DeviceCpu;
			    // The motion-control hardware modules follow the device (its LocalModule properties).
			    if (this.device != null) mc?.HWC?.InitializeModules();
			}
		}

		/// <summary>
		/// 设置所属CPU
		/// </summary>
		protected void _SetCpu(DeviceCpu value)
		{
			// Assigning the same instance again returns before notifying and before source
			// generation.
			if(ReferenceEquals(cpu, value))
			{
				return;
			}
			IvProp0("Cpu");
			this.cpu = value;
			IvProp1("Cpu");
			// A null CPU is stored and notified, but nothing is generated or built for it.
			if(cpu == null)
			{
				return;
			}
			// Help-only mode and the help project store the CPU but skip source generation and the
			// download library build.
			if(App.MC.IsHelpOnly)
			{
				return;
			}
			if(this == App.MC.HelpPro)
			{
				return;
			}
			
			// When DoubleFlash is present, it sets the static OptimizeFlashFixed used by
			// CompileSystem; when it is absent, the previous value stays.
			if (cpu.Properties.TryGet("DoubleFlash", out bool optimize))
				Core.Compile.CompileSystem.OptimizeFlashFixed = optimize;
			this.cpu.GenerateSource();
			var _downlibOFile = string.Empty;
			// DownlibOFile is resolved under the downg folder of App.Path; a value of x.o becomes
			// App.Path/downg/x.o, with dependency file x.o.d.
			if (cpu.Properties.TryGet("DownlibOFile", out _downlibOFile))
			{
				_downlibOFile = Path.Combine(App.Path, "downg", _downlibOFile);
				cpu.DownlibOFile = _downlibOFile;
				// When the object file is missing, a gcc task that compiles downlib.c from the
				// build directory is queued on App.MC.Cpl; the method returns without waiting for
				// it.
				if (!File.Exists(_downlibOFile))
				{
					var _cFile = $@"{CompileSystem.Dir_Build}\downlib.c";
					var _oFile = _downlibOFile;
					var _dFile = _oFile + ".d";
					var task = App.MC.Cpl.CreateGccCODTask(Device, _cFile, _oFile, _dFile) as GccTask;
					App.MC.Cpl.Add(task);
				}
			}
		}

		/// <summary>
		/// 设置工程参数
		/// </summary>
		protected void _SetPara(ProjectParams value)
		{
			IvProp0("Para");
			this.para = value;
			IvProp1("Para");
		}

		/// <summary>
		/// 设置工程状态
		/// </summary>
		protected void _SetProjectStatus(Enum_ProjectStatus value)
		{
			IvProp0("ProjectStatus");
			this.projectstatus = value;
			IvProp1("ProjectStatus");
		}

		/// <summary>
		/// 设置加载属性
		/// </summary>
		protected void _SetLoadAttribute(Enum_ProjectLoadAttribute value)
		{
			IvProp0("LoadAttribute");
			this.loadattribute = value;
			IvProp1("LoadAttribute");
		}

		/// <summary>
		/// 设置保存属性
		/// </summary>
		protected void _SetSaveAttribute(Enum_ProjectSaveAttribute value)
		{
			IvProp0("SaveAttribute");
			this.saveattribute = value;
			IvProp1("SaveAttribute");
		}

		/// <summary>
		/// 设置工程文件的头
		/// </summary>
		protected void _SetFormattedFileHeader(ProjectHeader value)
		{
			IvProp0("FormattedFileHeader");
			this.formattedfileheader = value;
			IvProp1("FormattedFileHeader");
		}

		/// <summary>
		/// 工作区的修改情况
		/// </summary>
		protected void _SetIsModified(bool value)
		{
		    // Returning on an unchanged value means repeated assignments send no notifications and
		    // no HMI message.
		    if (this.ismodified == value)
		        return;
			IvProp0("IsModified");
			this.ismodified = value;
			IvProp1("IsModified");
			// ProjectModified is sent only when the flag turns true and NoticeModified2Hmi is set.
			if (this.IsModified && this.NoticeModified2Hmi)
			{
				App.MC.SDP.Send(MitarixDrawPipeEvent.ProjectModified);
			}
		}

		/// <summary>
		/// 对codesys转换后的参数
		/// </summary>
		protected void _SetCodeSys(CodeSysProject value)
		{
			IvProp0("CodeSys");
			this.codesys = value;
			IvProp1("CodeSys");
		}

		/// <summary>
		/// 设置梯图输出横线
		/// </summary>
		protected void _SetLadOutputX(int value)
		{
			IvProp0("LadOutputX");
			this.ladoutputx = value;
			IvProp1("LadOutputX");
		}

		/// <summary>
		/// sets梯图显示模式
		/// </summary>
		protected void _SetShowMode(Enum_ShowMode value)
		{
			IvProp0("ShowMode");
			this.showmode = value;
			IvProp1("ShowMode");
			// Toggle commands are refreshed on the UI thread after the mode changes.
			App.MW.DispatcherInvoke(() => App.MC.InvalidateToggleCommands());
		}

		/// <summary>
		/// 梯图显示注释模式
		/// </summary>
		protected void _SetShowValueMode(Enum_ShowValueMode value)
		{
			IvProp0("ShowValueMode");
			this.showvaluemode = value;
			IvProp1("ShowValueMode");
			// Same UI-thread refresh as for ShowMode.
			App.MW.DispatcherInvoke(() => App.MC.InvalidateToggleCommands());
		}

		/// <summary>
		/// 设置梯图模式
		/// </summary>
		protected void _SetStatus(Enum_LadStatus value)
		{
			IvProp0("Status");
			this.status = value;
			IvProp1("Status");
		}

		/// <summary>
		/// 设置程序的哈希码
		/// </summary>
		protected void _SetProgramHashCode(byte[] value)
		{
			IvProp0("ProgramHashCode");
			this.programhashcode = value;
			IvProp1("ProgramHashCode");
		}

		/// <summary>
		/// 设置主梯形图
		/// </summary>
		protected void _SetMain(Lad value)
		{
			IvProp0("Main");
			this.main = value;
			IvProp1("Main");
		}

		/// <summary>
		/// 设置生成库
		/// </summary>
		protected void _SetLib(FuncBlock value)
		{
			IvProp0("Library");
			this.lib = value;
			IvProp1("Library");
		}

		/// <summary>
		/// 设置版本
		/// </summary>
		protected void _SetVersion(Draverio.Common.Version value)
		{
			IvProp0("Version");
			this.version = value;
			IvProp1("Version");
		}

		/// <summary>
		/// 设置小版本
		/// </summary>
		protected void _SetMinorVersion(Draverio.Common.Version value)
		{
			IvProp0("MinorVersion");
			this.minorversion = value;
			IvProp1("MinorVersion");
		}

		/// <summary>
		/// 设置IAP版本
		/// </summary>
		protected void _SetIapVersion(Draverio.Common.Version value)
		{
			IvProp0("IapVersion");
			this.iapversion = value;
			IvProp1("IapVersion");
		}

		/// <summary>
		/// 设置禁止编译的原因
		/// </summary>
		protected void _SetVersionBarrierReason(string value)
		{
			IvProp0("VersionBarrierReason");
			this.versionbarrierreason = value;
			IvProp1("VersionBarrierReason");
		}

		/// <summary>
		/// sets gcc编译的工作现场
		/// </summary>
		protected void _SetGccWorkingLevel(int value)
		{
			IvProp0("GccWorkingLevel");
			this.gccworkinglevel = value;
			IvProp1("GccWorkingLevel");
		}

		/// <summary>
		/// 设置编译是否成功
		/// </summary>
		protected void _SetIsCompileSuccessed(bool value)
		{
			IvProp0("IsCompileSuccessed");
			this.iscompilesuccessed = value;
			IvProp1("IsCompileSuccessed");
		}

		/// <summary>
		/// implment
		/// </summary>
		protected void _SetIsCompileCommand4Hmi(bool value)
		{
			this.IvProp0("IsCompileCommand4Hmi");
			this.iscompilecommand4hmi = value;
			this.IvProp1("IsCompileCommand4Hmi");
		}

		/// <summary>
		/// implment
		/// </summary>
		protected void _SetIsDownloadCommand4Hmi(bool value)
		{
			this.IvProp0("IsDownloadCommand4Hmi");
			this.isdownloadcommand4hmi = value;
			this.IvProp1("IsDownloadCommand4Hmi");
		}

		/// <summary>
		/// implment
		/// </summary>
		protected void _SetIsCompiledFile2Hmi(bool value)
		{
			this.IvProp0("IsCompiledFile2Hmi");
			this.iscompiledfile2hmi = value;
			this.IvProp1("IsCompiledFile2Hmi");
		}

		/// <summary>
		/// implment
		/// </summary>
		protected void _SetFbkCFile(string value)
		{
			// The file at the current path is deleted even when the new value is the same path, so
			// reassigning the same path removes that file.
			FileExtensions.SafeDelete(this.fbkcfile);
			this.IvProp0("FbkCFile");
			this.fbkcfile = value;
			this.IvProp1("FbkCFile");
		}

		/// <summary>
		/// implment
		/// </summary>
		protected void _SetFbkSFile(string value)
		{
			FileExtensions.SafeDelete(this.fbksfile);
			this.IvProp0("FbkSFile");
			this.fbksfile = value;
			this.IvProp1("FbkSFile");
		}

		/// <summary>
		/// 设置函数模块的文件名称{主编译器编译的O文件}
		/// </summary>
		protected void _SetFbkOFile(string value)
		{
			FileExtensions.SafeDelete(this.fbkofile);
			this.IvProp0("FbkOFile");
			this.fbkofile = value;
			this.IvProp1("FbkOFile");
		}

		/// <summary>
		/// 设置函数模块的文件名称{模拟编译器编译的O文件}
		/// </summary>
		protected void _SetFbkCSimu(string value)
		{
			FileExtensions.SafeDelete(this.fbkcsimu);
			this.IvProp0("FbkCSimu");
			this.fbkcsimu = value;
			this.IvProp1("FbkCSimu");
		}

		/// <summary>
		/// 设置二进制文件
		/// </summary>
		protected void _SetBinFile(string value)
		{
			// The old binary is deleted only when no MitarixDrawStartInfo is present. Otherwise the
			// file on disk is kept and only the path is replaced.
			if(App.MitarixDrawStartInfo == null)
			{
				// Depends on App.MitarixDrawStartInfo being null; otherwise the file on disk is
				// kept and only the path changes.
				FileExtensions.SafeDelete(this.binfile);
			}
			this.IvProp0("BinFile");
			this.binfile = value;
			this.IvProp1("BinFile");
		}

		/// <summary>
		/// 设置用户
		/// </summary>
		protected void _SetUserBinFile(string value)
		{
			// Follows the same rule as _SetBinFile.
			if(App.MitarixDrawStartInfo == null)
			{
				FileExtensions.SafeDelete(this.userbinfile);
			}
			this.IvProp0("UserBinFile");
			this.userbinfile = value;
			this.IvProp1("UserBinFile");
		}

		/// <summary>
		/// 设置工程或者库
		/// </summary>
		protected void _SetCreatingLibrary(ILibrary value)
		{
			this.IvProp0("CreatingLibrary");
			this.creatinglibrary = value;
			this.IvProp1("CreatingLibrary");
			// Every ladder regenerates its C name after the new value is stored, so the
			// regeneration sees the updated creating library.
			foreach (var i in lads)
			{
				i.GenCName();
			}
		}

		/// <summary>
		/// 获取和设置编译错误的临时文件
		/// </summary>
		protected void _SetFbkErrorLog(string value)
		{
			this.IvProp0("FbkErrorLog");
			this.fbkerrorlog = value;
			this.IvProp1("FbkErrorLog");
		}

		/// <summary>
		/// 工作区是否修改
		/// </summary>
		protected void _SetIsFbkModified(bool value)
		{
			this.IvProp0("IsFbkModified");
			this.isfbkmodified = value;
			this.IvProp1("IsFbkModified");
		}

		/// <summary>
		/// 注册设备变更的顾问
		/// <para>顾问在设备替换之后会被执行</para>
		/// </summary>
		public void Add(IDeviceChangeCounselor counselor)
		{
		    // Locks on the list itself so that registering and removing counselors from several
		    // threads does not interleave.
		    lock (devchangecouns)
		    {
		        devchangecouns.Add(counselor);
		    }
		}

		/// <summary>
		/// 移除设备变更的顾问
		/// </summary>
		public void Remove(IDeviceChangeCounselor counselor)
		{
		    lock (devchangecouns)
		    {
		        devchangecouns.Remove(counselor);
		    }
		}

	    #region 梯形图

		/// <summary>
		/// 当前项目下梯形图数量
		/// </summary>
		public int LadCount { get { return lads.Count(); }}

		/// <summary>
		/// 获得对应序号的梯形图
		/// </summary>
		/// <param name="id">序号</param>
		/// <returns>对应序号的梯形图</returns>
		public ILad GetLad(int id)
		{
			// Out-of-range ids return null rather than throwing.
			if (id < 0 || id >= lads.Count()) return null;
			return lads[id];
		}

		/// <summary>
		/// 获得梯形图
		/// </summary>
		/// <param name="name">名称</param>
		/// <returns>对应的名称的梯形图</returns>
		public ILad GetLad(string name)
		{
			Lad _lad = null;
			// Null or empty names return null before the dictionary is queried.
			if(string.IsNullOrEmpty(name)){return null;}
			if(!laddict.TryGetValue(name, out _lad)){return null;}
			return _lad;
		}

		/// <summary>
		/// 梯形图
		/// </summary>
		IEnumerable<ILad> IProject.Lads
		{
			get {return this.lads.Cast<ILad>();}
		}

	    /// <summary>
		/// 添加空的梯型图
		/// </summary>
		public ILad AddLad()
		{
			return AddLad(string.Empty);
		}

		/// <summary>
		/// 在同一的路径下添加梯型图
		/// <para>path可以为空</para>
		/// </summary>
		public ILad AddLad(string path)
		{
			var _lad = new Lad(this, false);
			// The new ladder's default name is made unique against the ladders already present
			// through GetUniqueName.
			_lad.Name = this.lads.GetUniqueName(_lad.Name, _lad2 => _lad2.Name, _lad);
			// With the ladder name N, an empty path gives N, Motors. gives Motors.N, and Motors
			// gives Motors.N.
			if (string.IsNullOrEmpty(path))
			{
				_lad.Path = _lad.Name;
			}
			else if (path.EndsWith("."))
			{
				_lad.Path = $"{path}{_lad.Name}";
			}
			else
			{
				_lad.Path = $"{path}.{_lad.Name}";
			}
			// Added through AddLad(ILad), so the compile state is invalidated.
			AddLad(_lad);
			return _lad;
		}

		/// <summary>
		/// implment 添加梯形图
		/// </summary>
		public void AddLad(ILad lad)
		{
		    // The cast requires a Lad; any other ILad implementation throws InvalidCastException.
		    lads.Add((Lad)lad);
		    this.InvalidateCompile();
		}

		/// <summary>
		/// 移除一个梯图
		/// </summary>
		public void RemoveLad(ILad lad)
		{
		    // Value info is unregistered while the ladder is still in the list; the ladder is
		    // removed afterwards, then compilation is invalidated.
		    ValInfoUnregist((Lad)lad);
		    lads.Remove((Lad)lad);
		    this.InvalidateCompile();
		}

		/// <summary>
		/// 刷新布局
		/// </summary>
		public void InvalidateLadMeasure ()
		{
			// For each ladder, visits every network index j in both the ladder view and Fbd[j],
			// skipping null networks and null elements.
			for (int i = 0;  i < this.LadCount; i++)
			{
				var _lad = this.GetLad(i);
				for (int j = 0; j < _lad.Count; j++)
				{
					var _ld = _lad[j];
					var _fbd = _lad.Fbd[j];
					if (_ld != null)
					{
						for (int k = 0; k < _ld.Count; k++)
						{
							_ld[k]?.InvalidateMeasure();
						}
					}
					if (_fbd != null)
					{
						for (int k = 0; k < _fbd.Count; k++)
						{
							_fbd[k]?.InvalidateMeasure();
						}
					}
				}
			}
		}

	    /// <summary>
	    /// 梯图修改之后的执行的动作
	    /// </summary>
	    /// <param name="lad">梯形图</param>
	    public void NoticeModifyLad(ILad lad)
	    {
            // Marks the project modified, nulls the hash, invalidates the compile face and then
            // recomputes the hash, so a hash from before the edit is not kept.
            this.IsModified = true;
            this.ProgramHashCode = null;
            this.InvalidateCompileFace();
            this.UpdateProgramHashCode();
            App.MW.UnderlineMessage = Draverio.Common.Properties.Resources.Message_ModifiedLadder;
        }
        #endregion
    }
}
