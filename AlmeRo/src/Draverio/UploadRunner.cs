using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Draverio.Comm;
using Draverio.Comm.Commands;
using Draverio.Comm.Commands.Catchs;
using Draverio.Comm.Commands.Downloads;
using Draverio.Comm.Commands.Tools;
using Draverio.Comm.Commands.Uploads;
using Draverio.Comm.Datas;
using Draverio.Comm.Uploads;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Catchs;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Comm.Uploads;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Properties;
using Draverio.Core.Programs.Devices;
using Draverio.Dialogs.Progresses;
using Version = Draverio.Common.Version;

namespace Draverio
{
	/// <summary>
	/// Reads from the controller what the Tool menu asks for: its versions (Information) or its
	/// crash records (Hardfault), or, for the upload dialog, its project (PLC). E gives the stage:
	/// CommStart (the comm test, whose reply is PlcInfo), then LoadInformation or LoadHardfault,
	/// or UploadProject (the project block read in packets, after Quest_UploadPassword when the
	/// PLC has an upload password) and SetupProject (the project opened as an upload), then Free
	/// again.
	/// </summary>
	public class UploadRunner : IUploadRunner, IDisposable
	{
		private bool isdisposed;
		private Enum_IUploadRunner e;
		private ICommSystem com;
		private UploadProgress progress;
		private CommProjectData data;
		private CommTestPackage plcinfo;
		private ProgressScheduleDialog schedialog;
		private Enum_UploadTarget enumtarget;
		private bool autodetectwhilecommfailed;
		private AutoResetEvent ev;
		private bool passwordaccepted;

		public UploadRunner(ICommSystem _com, ProgressScheduleDialog _schedialog)
		{
			e = Enum_IUploadRunner.Free;
			com = _com;
			progress = new UploadProgress();
			data = new CommProjectData();
			schedialog = _schedialog;
			enumtarget = Enum_UploadTarget.Information;
			autodetectwhilecommfailed = false;
			ev = new AutoResetEvent(false);
			com.Event += OnComEvent;
		}

		public void Dispose()
		{
			if (isdisposed) return;
			isdisposed = true;
			com?.AbortForReason("释放上传执行者(UploadRunner)。");
			data?.Reset();
			data = null;
			com = null;
			schedialog = null;
		}

		#region 属性

		public Enum_IUploadRunner E { get { return e; } }
		public ICommSystem Com { get { return com; } }
		public UploadProgress Progress { get { return progress; } }
		IUploadProgress IUploadRunner.Progress { get { return Progress; } }
		public CommProjectData Data { get { return data; } }
		ICommProjectData IUploadRunner.Data { get { return Data; } }
		/// <summary>
		/// The comm test's reply; null until the controller has answered once.
		/// </summary>
		public CommTestPackage PlcInfo { get { return plcinfo; } }
		IPlcInfo IUploadRunner.PlcInfo { get { return PlcInfo; } }
		public bool IsFree { get { return e == Enum_IUploadRunner.Free; } }
		public ProgressScheduleDialog ScheduleDialog { get { return schedialog; } }
		public Enum_UploadTarget EnumTarget { get { return enumtarget; } set { enumtarget = value; } }
		/// <summary>
		/// Kept for the callers that set it; a failed connection ends the upload with the comm
		/// failure message.
		/// </summary>
		public bool AutoDetectWhileCommFailed { get { return autodetectwhilecommfailed; } set { autodetectwhilecommfailed = value; } }

		public event EventHandler Succeed;
		public event CommActionEventHandler Failed;

		#endregion

		#region 主要操作

		public void Reset()
		{
			e = Enum_IUploadRunner.Free;
			progress.E = Enum_IUploadProgress.None;
			progress.IsActive = false;
			progress.IsScrolling = false;
			progress.Message = string.Empty;
			progress.Value = 0;
		}

		/// <summary>
		/// Connects (two attempts, an earlier session being aborted first) and sends the comm test.
		/// Returns null when the runner is busy.
		/// </summary>
		public Task<ICommError> Start()
		{
			if (IsFree == false)
				return null;
			e = Enum_IUploadRunner.CommStart;
			progress.E = Enum_IUploadProgress.Running;
			progress.IsActive = true;
			progress.IsScrolling = true;
			progress.Message = Resources.Message_Uploading;
			return Task.Factory.StartNew(() =>
			{
				try
				{
					for (int i = 0; i < 2; i++)
					{
						if (com.IsAlive)
						{
							com.AbortForReason($"上传器开始任务({EnumTarget})前，关闭上次通信。");
							for (int j = 0; j < 50 && com.IsAlive; j++)
								Thread.Sleep(100);
						}
						com.Clear();
						com.UIApply();
						com.StartForReason($"上传器开始任务({EnumTarget})。");
						if (com.IsConnected == true)
							break;
						Thread.Sleep(500);
					}
					if (com.IsConnected == false)
					{
						IvFail(null, Resources.Message_CommFailed);
						return com.LastError;
					}
					if (com.Core.IsConnected2HMI)
						com.Add(new CommAction(new SwitchUsb2PlcPackage()));
					var action = new CommAction(new CommTestPackage());
					action.Retry = 5;
					com.Add(action);
					return null;
				}
				catch (Exception)
				{
					IvFail(null, Resources.Message_CommFailed);
					return new CommError(Enum_CommError.Failed);
				}
			});
		}

		// 不置回Free以外的状态：结束通信并复位。
		public void Close()
		{
			if (((MainCore)App.MC).comrunner.E != Enum_ICommRunner.Monitor)
				com?.AbortForReason(EnumTarget == Enum_UploadTarget.Hardfault ? "读取死机记录结束。" : "读取PLC信息结束。");
			Reset();
		}

		public Version GetPlcAppVersion() { return plcinfo?.AppVersion; }
		public Version GetPlcIapVersion() { return plcinfo?.IapVersion; }
		public int GetPlcDevVersion() { return plcinfo?.DevVersion ?? 0; }

		#endregion

		#region 通信事件

		private void OnComEvent(object sender, CommActionEventArgs e)
		{
			if (IsFree)
				return;
			var package = e.Action?.Package;
			switch (E)
			{
				case Enum_IUploadRunner.CommStart:
					if (package is CommTestPackage test)
					{
						if (e.E == Enum_CommActionEvent.ActionSuc)
						{
							plcinfo = test;
							if (EnumTarget == Enum_UploadTarget.PLC && plcinfo.HasUploadPassword)
								IvPassword();
							else if (EnumTarget == Enum_UploadTarget.PLC)
								IvUploadSelected();
							else if (EnumTarget == Enum_UploadTarget.Hardfault)
							{
								this.e = Enum_IUploadRunner.LoadHardfault;
								com.Add(new CommAction(new CatchHardfaultPackage() { DeviceIdenCode = plcinfo.DeviceIdenCode }));
							}
							else
							{
								this.e = Enum_IUploadRunner.LoadInformation;
								com.Add(new CommAction(new CatchInformationPackage()));
							}
						}
						else if (e.E == Enum_CommActionEvent.ReTryTimeOut)
							IvFail(e, Resources.Message_CommFailed);
					}
					break;
				case Enum_IUploadRunner.LoadInformation:
					if (package is CatchInformationPackage info)
					{
						if (e.E == Enum_CommActionEvent.ActionSuc)
							IvSuccess(Resources.Message_CatchInformationSuccess, () =>
							{
								var mc = (MainCore)App.MC;
								mc.plcinfodialog.List = new QListFace<IPlcCatchItem>(info.Catched);
								App.MW.DialogEnter(mc.plcinfodialog);
							});
						else if (e.E == Enum_CommActionEvent.ReTryTimeOut)
							IvFail(e, Resources.Message_CatchInformationFailed);
					}
					break;
				case Enum_IUploadRunner.LoadHardfault:
					if (package is CatchHardfaultPackage hardfault)
					{
						if (e.E == Enum_CommActionEvent.ActionSuc)
							IvSuccess(Resources.Message_CatchHardfaultSuccess, () =>
							{
								var mc = (MainCore)App.MC;
								mc.plchardfaultdialog.HardfaultList = hardfault.Hardfaults.Cast<IPlcCatchHardfault>().ToList();
								App.MW.DialogEnter(mc.plchardfaultdialog);
							});
						else if (e.E == Enum_CommActionEvent.ReTryTimeOut)
							IvFail(e, Resources.Message_CatchHardfaultFailed);
					}
					break;
				case Enum_IUploadRunner.Quest_UploadPassword:
					if (package is UploadPasswordPackage)
					{
						// Accepted, or refused (RC_ERR_INVALID_PARA, which the reply parser gives as
						// BadPara, taken once), the waiting check is woken with the answer.
						if (e.E == Enum_CommActionEvent.ActionSuc)
							passwordaccepted = true;
						else if (e.E == Enum_CommActionEvent.ReTryTimeOut ||
							(e.E == Enum_CommActionEvent.RecvAfter && e.Error?.E == Enum_CommError.BadPara))
						{
							e.Handle = Enum_CommEventHandle.NextRetry;
							passwordaccepted = false;
						}
						else
							return;
						ev.Set();
					}
					break;
				case Enum_IUploadRunner.UploadProject:
				case Enum_IUploadRunner.UploadConfig:
					if (e.E == Enum_CommActionEvent.ReTryTimeOut)
						IvFail(e, Resources.Message_UploadFailed);
					else if (e.E == Enum_CommActionEvent.ActionSuc && package is UploadPackageBegin begin)
					{
						// The reply gives the block's size: it is read in packets of 1024 bytes,
						// each stored at its place in Data, and the upload is closed.
						for (int i = 0; i * 1024 < begin.Count; i++)
							com.Add(new CommAction(new UploadPackagePort() { DataType = begin.DataType, Data = data, PackNum = i, Start = i * 1024, Count = Math.Min(1024, begin.Count - i * 1024) }));
						com.Add(new CommAction(new UploadPackageEnd() { DataType = begin.DataType, Data = data, Dev = begin.Dev }));
					}
					else if (e.E == Enum_CommActionEvent.ActionSuc && package is UploadPackageEnd)
					{
						if (E == Enum_IUploadRunner.UploadConfig) IvSetupConfig();
						else IvSetupProject();
					}
					break;
			}
		}

		/// <summary>
		/// The upload password stage, as the download runner's: the schedule dialog asks for the
		/// password, which the PLC checks (UploadPasswordPackage, its MD5); accepted, the dialog
		/// closes and the project is read, the dialog closed first ends the upload. It runs on a
		/// worker, since the check blocks on ev until OnComEvent has the reply.
		/// </summary>
		internal void IvPassword()
		{
			this.e = Enum_IUploadRunner.Quest_UploadPassword;
			Func<string, bool> access = password =>
			{
				if (string.IsNullOrEmpty(password) || password.Length > 24)
					return false;
				var package = new UploadPasswordPackage() { Password = password, Password_MD5 = new MD5String(password).Data };
				passwordaccepted = false;
				com.Add(new CommAction(package));
				ev.WaitOne();
				return passwordaccepted;
			};
			Task.Factory.StartNew(() =>
			{
				schedialog.Clear();
				App.MW.DispatcherInvoke(() => schedialog.Schedule = Enum_Schedule.Upload);
				App.MW.DialogEnterAsync(schedialog);
				if (schedialog.AppendPassword(Resources.Message_InputUploadPassword, Resources.Message_PasswordError, Resources.Message_PasswordAccept, access))
				{
					App.MW.CloseDownLoadDialog();
					IvUploadSelected();
				}
				else
					IvFail(null, Resources.Message_UploadFailed);
			});
		}

		/// <summary>
		/// The upload dialog's choices (com.UICore.UploadSelect): the program (its All box) reads
		/// the project block, which carries the comments, initial values and settings as the
		/// download wrote them; the settings alone read the config block onto the open project.
		/// Comment and Initialize have no block of their own.
		/// </summary>
		internal void IvUploadSelected()
		{
			var select = com.UICore.UploadSelect;
			if ((select & Enum_UploadSelect.Program) == 0 && (select & Enum_UploadSelect.Setting) != 0 && App.MC.Pro != null)
			{
				IvUploadBegin(Enum_IUploadRunner.UploadConfig, Enum_ICommProjectDataType.Config);
				progress.Message = Resources.Message_UploadingConfig;
			}
			else
				IvUploadBegin(Enum_IUploadRunner.UploadProject, Enum_ICommProjectDataType.ProjectFile);
		}

		/// <summary>
		/// Opens the upload of one of the project's blocks on the model the PLC reported; an
		/// unknown model ends the upload.
		/// </summary>
		internal void IvUploadBegin(Enum_IUploadRunner stage, Enum_ICommProjectDataType type)
		{
			var dev = Device.Get(plcinfo.DeviceIdenCode);
			if (dev == null)
			{
				IvFail(null, string.Format("{0} (0x{1:X4})", Resources.Message_UploadFailed, plcinfo.DeviceIdenCode));
				return;
			}
			this.e = stage;
			progress.Message = Resources.Message_UploadingProject;
			data = new CommProjectData() { Device = dev };
			com.Add(new CommAction(new UploadPackageBegin() { DataType = data.GetType(type), Data = data, Dev = dev }));
		}

		/// <summary>
		/// The project file, taken back from the block as the download wrote it
		/// (CommProjectData.GetProjectFile), is written to a file of its own, which opens as the
		/// upload (MainCore.OpenUpload); a compare from upload then compares it with the project
		/// that was open.
		/// </summary>
		internal void IvSetupProject()
		{
			this.e = Enum_IUploadRunner.SetupProject;
			// A project downloaded as "cannot upload" leaves only LoadProject's placeholder.
			if (data.IsProjectCannotUpload())
			{
				IvFail(null, Resources.UploadRunner_CannotUpload);
				return;
			}
			var file = data.GetProjectFile();
			if (file == null)
			{
				IvFail(null, Resources.Message_UploadFailed);
				return;
			}
			var filename = Path.GetTempFileName();
			File.WriteAllBytes(filename, file);
			IvSuccess(Resources.Message_UploadSuccess, () =>
			{
				var mc = (MainCore)App.MC;
				if (mc.IsCompareUpload)
				{
					mc.IsCompareUpload = false;
					mc.IsComparePrepare = true;
				}
				mc.OpenUpload(filename);
			});
		}

		/// <summary>
		/// The config block read back (as CommProjectData.LoadConfig wrote it) gives the open
		/// project its settings (ProjectParams.Load).
		/// </summary>
		internal void IvSetupConfig()
		{
			this.e = Enum_IUploadRunner.SetupConfig;
			try { App.MC.Pro.Para.Load(data); }
			catch (Exception) { IvFail(null, Resources.Message_UploadFailed); return; }
			IvSuccess(Resources.Message_UploadSuccess, () => { });
		}

		/// <summary>
		/// Ends the session, then on the UI thread shows what was read and raises Succeed.
		/// </summary>
		internal void IvSuccess(string message, Action show)
		{
			Close();
			App.MW.DispatcherInvoke(() =>
			{
				App.MW.UnderlineMessage = message;
				show();
				Succeed?.Invoke(this, EventArgs.Empty);
				CommandManager.InvalidateRequerySuggested();
			});
		}

		/// <summary>
		/// Cancels the rest of the comm queue, ends the session and tells the user.
		/// </summary>
		internal void IvFail(CommActionEventArgs e, string message)
		{
			if (e != null)
				e.Handle = Enum_CommEventHandle.Cancel;
			Close();
			App.MW.DispatcherInvoke(() =>
			{
				App.MW.UnderlineMessage = message;
				App.MW.ShowUnder(message, Enum_MessageBoxIcon.Failed);
				Failed?.Invoke(this, e);
				CommandManager.InvalidateRequerySuggested();
			});
		}
		#endregion
	}
}
