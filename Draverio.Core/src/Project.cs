/*
 * Holds the state of one project as a partial class: the main program and the other ladder
 * programs, function blocks, ST programs, plane systems, pulse blocks, virtual axes, libraries and
 * breakpoints. Alongside these it holds the value, string, error-watch, interrupt, Modbus and
 * parameter subsystems, and each of them receives this project in its constructor. The constructor
 * builds every collection and subsystem, hooks collection-change handlers and the global-settings
 * change events, sets the default device, and then asks MCCreator for the motion-control part.
 * Dispose undoes those hooks and releases the subsystems, and it can be called more than once.
 * Most property setters hand off to _Set methods kept in other parts of the class, and the busy
 * flags are read from the type of the current progress object. Encrypt and Decrypt turn a byte
 * array into a self-describing Rijndael blob with a 256-bit key, and back again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Compile;
using Draverio.Common.Files;
using Draverio.Common.Files.SR3;
using Draverio.Common.IO;
using Draverio.Common.LLM.Stls;
using Draverio.Common.Libraries.Ladders;
using Draverio.Common.Libraries.Values;
using Draverio.Common.Params;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.SFCs.Analyses2;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using Draverio.Common.Simulate.Breakpoints;
using Draverio.Core.Params;
using Draverio.Core.Progresses;
using Draverio.Core.Programs.Devices;
using Draverio.Core.Programs.Errors;
using Draverio.Core.Programs.FuncBlocks;
using Draverio.Core.Programs.Itrps;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Modbuses;
using Draverio.Core.Programs.PlsBlocks;
using Draverio.Core.Programs.Planes;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.STs;
using Draverio.Core.Programs.Strings;
using Draverio.Core.Programs.Values;
using Version = Draverio.Common.Version;

namespace Draverio.Core
{
	/*
	 * ----------------------------------------------------------------------
	 * PROJECT
	 * ----------------------------------------------------------------------
	 */

	[Serializable]
	public partial class Project : IProject, ISerializable, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable
	{
		// ==================================================
		// ENCRYPT AND DECYPT

		private static SymmetricAlgorithm CreateRijndaelAlgorithm(
			byte[] secret, byte[] salt)
		{
			// Derives the key from secret and salt with PasswordDeriveBytes using SHA256 and 1000
			// iterations. The 32 bytes taken from it give the 256-bit key set below. Block size
			// and cipher mode stay at Rijndael's defaults, which are 128-bit blocks and CBC, so
			// callers must supply a 16-byte IV.
			var pdb = new PasswordDeriveBytes(secret, salt, "SHA256", 1000);
			var alg = Rijndael.Create();
			alg.KeySize = 256;
			alg.Key = pdb.GetBytes(32);
			// PKCS7 pads every message up to the next 16-byte boundary and always adds at least
			// one byte. So 20 bytes of plain text become 32 bytes of cipher text, and 32 bytes
			// become 48.
			alg.Padding = PaddingMode.PKCS7;
			return alg;
		}

		public byte[] Encrypt(byte[] data)
		{
			// The output layout is the IV (16 bytes), then the salt (16), then the secret (32),
			// followed by the cipher text. Decrypt reads the same 64-byte header back in the same
			// order, so the two methods must change together. All three values are fresh random
			// bytes on each call, so encrypting the same data twice gives different output.
			var ivdata = new byte[16];
			var paltdata = new byte[16];
			var secretdata = new byte[32];
			var r = RandomNumberGenerator.Create();
			r.GetBytes(ivdata);
			r.GetBytes(paltdata);
			r.GetBytes(secretdata);
			var alg = CreateRijndaelAlgorithm(secretdata, paltdata);
			alg.IV = ivdata;
			var enc = alg.CreateEncryptor();
			var unencstream = new MemoryStream(data);
			// The CryptoStream wraps the plain-text stream in Read mode, so each Read on it
			// returns encrypted bytes. The final padded block comes out once the source is used
			// up, and a Read that returns 0 ends the loop below.
			var encstream = new CryptoStream(unencstream, enc, CryptoStreamMode.Read);
			var stream = new MemoryStream();
			// The 64 KiB buffer only limits how much is copied per pass; input of any length is
			// handled by looping.
			var temp = new byte[0x10000];
			// The header is written before any cipher text is read out. Empty input therefore
			// gives an 80-byte result: 64 header bytes plus one 16-byte block that is all padding.
			stream.Write(ivdata, 0, ivdata.Length);
			stream.Write(paltdata, 0, paltdata.Length);
			stream.Write(secretdata, 0, secretdata.Length);
			while (true)
			{
				var size = encstream.Read(temp, 0, temp.Length);
				if (size == 0)
					break;
				stream.Write(temp, 0, size);
			}
			encstream.Close();
			unencstream.Close();
			var result = stream.ToArray();
			stream.Close();
			return result;
		}

		public byte[] Decrypt(byte[] data)
		{
			// Expects the layout produced by Encrypt. The first 64 bytes are read as IV, salt and
			// secret, the key is rebuilt from the last two exactly as Encrypt built it, and the
			// rest of the stream is decrypted from the current position onward.
			var ivdata = new byte[16];
			var paltdata = new byte[16];
			var secretdata = new byte[32];
			var encstream = new MemoryStream(data);
			encstream.Read(ivdata, 0, ivdata.Length);
			encstream.Read(paltdata, 0, paltdata.Length);
			encstream.Read(secretdata, 0, secretdata.Length);
			var alg = CreateRijndaelAlgorithm(secretdata, paltdata);
			alg.IV = ivdata;
			var dec = alg.CreateDecryptor();
			// Reading through the decryptor strips the PKCS7 padding from the last block. Cipher
			// text that does not decrypt to valid padding, such as data not made by Encrypt, makes
			// Read throw a CryptographicException.
			var cripstream = new CryptoStream(encstream, dec, CryptoStreamMode.Read);
			var stream = new MemoryStream();
			var temp = new byte[0x10000];
			while (true)
			{
				var size = cripstream.Read(temp, 0, temp.Length);
				if (size == 0)
					break;
				stream.Write(temp, 0, size);
			}
			cripstream.Close();
			encstream.Close();
			var result = stream.ToArray();
			stream.Close();
			return result;
		}

		public Project()
		{
			// Performs initialisations
			noticemodified2hmi = false;
			// HMI notification was switched off just above and stays off until the last statement
			// of the constructor. So the property setters used during construction, such as
			// Device, run with it off.
			name = Resources.NewProject;
			// The field is assigned directly here and again through the property further down. It
			// is null if the device list is empty.
			device = Device.List.FirstOrDefault();
			lads = new ObservableCollection<Lad>();
			laddict = new Dictionary<string, Lad>();
			fbks = new ObservableCollection<FuncBlock>();
			sts = new ObservableCollection<St>();
			planes = new ObservableCollection<PlaneSystem>();
			pbks = new ObservableCollection<PlsBlockImage>();
			pvas = new ObservableCollection<PlsVirtualAxis>();
			libs = new ObservableCollection<ILibrary>();
			libladdict = new Dictionary<string, ILibLad>();
			libmems = new List<ILibValRange>();
			breakpoints = new ObservableCollection<ISimulateBreakpoint>();
			ladoutputx = 8;
			// vs is built before cdbg and plcperformance below, which take it instead of the
			// project. Moving those two above this statement would hand them null.
			vs = new ValSystem(this);
			ves = new ValElemSystem(this);
			vis = new ValInitSystem(this);
			vms = new ValMoniSystem(this);
			vps = new ValPathSystem(this);
			vbs = new ValBoardSystem(this);
			modbus = new ModbusSystem(this);
			sdomodbus = new SDOModbusSystem(this);
			para = new ProjectParams(this);
			ss = new StringSystem(this);
			ews = new ErrorWatchSystem(this);
			ics = new ItrpCellSystem(this);
			ia = new Interaction(this);
			cdbg = new CommDebugger(vs);
			funclist = new List<IFunc>();
			// A new project starts with no project status and in the editable state.
			projectstatus = Enum_ProjectStatus.None;
			status = Enum_LadStatus.Editable;
			progressstack = new Stack<IProjectProgress>();
			// Copies the current global show modes as the project's starting values.
			showmode = App.MC.GS.ShowMode;
			showvaluemode = App.MC.GS.ShowValueMode;
			ispasswordenable = false;
			// Starts with an empty MD5 password and password protection turned off.
			md5password = new MD5String();
			isdisposed = false;
			// Sets event handlers
			lads.CollectionChanged += OnLadChanged;
			fbks.CollectionChanged += OnFbkChanged;
			pbks.CollectionChanged += OnPbkChanged;
			libs.CollectionChanged += OnLibChanged;
			sts.CollectionChanged += OnStChanged;
			// main is made after the collection handlers are attached and is added to lads below.
			// So OnLadChanged runs for it just as it would for any lad added later.
			main = new Lad(this, true);
			plcperformance = new PlcPerformance(vs);
			exwunits = new List<ILadUnit>();
			exrunits = new List<ILadUnit>();
			presavedlibrary = new Library(this);
			// A new project is stamped with the running application's version and IAP version.
			version = App.Version_App;
			iapversion = App.Version_Iap;
			// Sixteen zero bytes until _SetProgramHashCode stores another value.
			programhashcode = new byte[16];
			// Adds main program as a lad
			lads.Add(main);
			// Initializes library directories
			InitializeLibrary();
			// Sets the status change event monitor
			App.MC.GS.PropertyChanging += OnGlobalSettingPropertyChanging;
			// The global settings object keeps a reference to this project through these two
			// handlers until Dispose removes them. Until then, the project stays reachable from
			// those settings.
			App.MC.GS.PropertyChanged += OnGlobalSettingPropertyChanged;
			// Sets the default device
			Device = null;
			// The field already holds the first device from the direct assignment above. Assigning
			// null and then the device again sends the choice through _SetDevice as a move from no
			// device to the default one.
			Device = Device.List.FirstOrDefault();
			// The motion-control part, with the device set (its hardware modules follow it)
			mc = MCCreator?.Invoke(this);
			// Ends initialisations
			noticemodified2hmi = true; // Start to notice modified to hmi.
		}

		private bool isdisposed;

		public bool IsDisposed
		{
			get
			{
				return isdisposed;
			}
		}

		/// <summary>
		/// Teardown order: compiled state, event lists, planes and Modbus first, then the program
		/// collections, then the value subsystems, the motion-control part, the interaction and the
		/// debugger, and last the global-settings hooks.
		/// </summary>
		public void Dispose()
		{
			if (isdisposed)
				return;
			// The flag is set before any teardown step, so a second call returns at once, and so
			// does any call reached from inside the steps below.
			isdisposed = true;
			// Runs while every collection still holds its contents.
			InvalidateCompile();
			// After this, any PropertyChanging or PropertyChanged the project raises during
			// teardown reaches no listener.
			PropertyChanging = null;
			PropertyChanged = null;
			foreach (var v in planes)
				v.Dispose();
			modbus?.Dispose();
			sdomodbus?.Dispose();
			if (lads != null)
			{
				// Lads and the set of main program
				foreach (var v in lads)
				{
					// Detaches this project's property handlers from each lad and drops its
					// dictionary entry under the lad's name.
					v.PropertyChanging -= OnLadPropertyChanging;
					v.PropertyChanged -= OnLadPropertyChanged;
					laddict.RemoveIfIs(v.Name, v);
				}
				// Each CollectionChanged handler is removed before its collection is cleared. This
				// keeps the reset notice from Clear from running OnLadChanged, OnFbkChanged and
				// the rest on a half torn-down project.
				lads.CollectionChanged -= OnLadChanged;
				lads.Dispose();
				lads.Clear();
			}
			if (fbks != null)
			{
				// Function block
				fbks.CollectionChanged -= OnFbkChanged;
				fbks.Dispose();
				fbks.Clear();
			}
			if (pbks != null)
			{
				// PLS block
				pbks.CollectionChanged -= OnPbkChanged;
				pbks.Dispose();
				pbks.Clear();
			}
			if (libs != null)
			{
				// Library
				foreach (var v in libs)
				{
					foreach (var v2 in v.Lads)
					{
						libladdict.RemoveIfIs(v2.Name, v2);
						// Each library lad is removed from libladdict under two keys: its bare
						// name and its namespace-qualified name. For example, namespace A and lad
						// B give the keys B and A.B.
						libladdict.RemoveIfIs(string.Format("{0}.{1}", v.Namespace, v2.Name), v2);
					}
				}
				libs.CollectionChanged -= OnLibChanged;
				libs.Clear();
			}
			if (sts != null)
			{
				// ST
				sts.CollectionChanged -= OnStChanged;
				sts.Dispose();
				sts.Clear();
			}
			// The planes were each disposed near the top of Dispose; here the emptied list is
			// cleared.
			planes?.Clear();
			// Value subsystems are disposed with null checks, so a partly built project can still
			// be disposed.
			ves?.Dispose();
			vis?.Dispose();
			vms?.Dispose();
			vbs?.Dispose();
			vps?.Dispose();
			vs?.Dispose();
			((IDisposable)mc)?.Dispose();
			ia?.Dispose();
			cdbg?.Dispose();
			// Sets the status change event monitor
			App.MC.GS.PropertyChanging -= OnGlobalSettingPropertyChanging;
			App.MC.GS.PropertyChanged -= OnGlobalSettingPropertyChanged;
		}

		/// <summary>
		/// The project shows as its name wherever it is turned into text.
		/// </summary>
		public override string ToString()
		{
			return name;
		}

		// P1
		// System parameters
		// ==================================================
		// MODBUS

		private ModbusSystem modbus;

		public ModbusSystem Modbus
		{
			get
			{
				return modbus;
			}
		}

		/// <summary>
		/// The explicit IProject members return the same objects as the public properties, only
		/// typed as interfaces. The same pattern repeats for SDOModbus, Para, Device, Main and Lib.
		/// </summary>
		IModbusSystem IProject.Modbus
		{
			get
			{
				return Modbus;
			}
		}

		private SDOModbusSystem sdomodbus;

		public SDOModbusSystem SDOModbus
		{
			get
			{
				return sdomodbus;
			}
		}

		ISDOModbusSystem IProject.SDOModbus
		{
			get
			{
				return SDOModbus;
			}
		}

		// ==================================================
		// NAME

		private string name;

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				// All name changes go through _SetName, which keeps the checks and notifications
				// in one place.
				_SetName(value);
			}
		}

		// ==================================================
		// FILENAME

		private string filename;

		public string Filename
		{
			get
			{
				return filename;
			}
			set
			{
				_SetFilename(value);
			}
		}

		// ==================================================
		// BACKUPFILENAME

		public string BackupFilename
		{
			get
			{
				return backupfilename;
			}
			set
			{
				_SetBackupFilename(value);
			}
		}

		private string backupfilename;

		public string SSIIFilename
		{
			get
			{
				return ssiifilename;
			}
			set
			{
				_SetSSIIFilename(value);
			}
		}

		private string ssiifilename;

		// ==================================================
		// PARA

		private ProjectParams para;

		public ProjectParams Para
		{
			get
			{
				return para;
			}
			set
			{
				_SetPara(value);
			}
		}

		IProjectParams IProject.Para
		{
			get
			{
				return Para;
			}
		}

		// ==================================================
		// PROJECTSTATUS

		public Enum_ProjectStatus ProjectStatus
		{
			get
			{
				return projectstatus;
			}
			set
			{
				_SetProjectStatus(value);
			}
		}

		private Enum_ProjectStatus projectstatus;

		// ==================================================
		// LOADATTRIBUTE

		public Enum_ProjectLoadAttribute LoadAttribute
		{
			get
			{
				return loadattribute;
			}
			set
			{
				_SetLoadAttribute(value);
			}
		}

		private Enum_ProjectLoadAttribute loadattribute;

		// ==================================================
		// SAVEATTRIBUTE

		public Enum_ProjectSaveAttribute SaveAttribute
		{
			get
			{
				return saveattribute;
			}
			set
			{
				_SetSaveAttribute(value);
			}
		}

		private Enum_ProjectSaveAttribute saveattribute;

		// ==================================================
		// FORMATTEDFILEHEADER

		public ProjectHeader FormattedFileHeader
		{
			get
			{
				return formattedfileheader;
			}
			set
			{
				_SetFormattedFileHeader(value);
			}
		}

		private ProjectHeader formattedfileheader;

		// ==================================================
		// PROGRESS

		public IProjectProgress Progress
		{
			// Read-only from outside. The busy flags below (IsLoading, IsSaveing, IsCompiling,
			// IsDownloading, IsUploading) are all answered from this single field by testing its
			// type.
			get
			{
				return progress;
			}
		}

		private IProjectProgress progress;

		private Stack<IProjectProgress> progressstack;

		// ==================================================
		// PLCPERFORMANCE

		public IPlcPerformance PlcPerformance
		{
			get
			{
				return plcperformance;
			}
		}

		private IPlcPerformance plcperformance;

		// ==================================================
		// MC

		public IProjectMC MC
		{
			get
			{
				return mc;
			}
		}

		private IProjectMC mc;

		/// <summary>
		/// Makes a project's motion-control part (024 ProjectMC, which sits above this part). The
		/// program sets it once at start, before it makes a project; every project, new or read
		/// from a file (before its motion data is loaded), then gets its part.
		/// </summary>
		public static Func<Project, IProjectMC> MCCreator;

		// ==================================================
		// PROGSTART
		public event ProjectProgressEventHandler ProgStart;

		// ==================================================
		// PROGEND

		public event ProjectProgressEventHandler ProgEnd;

		public Enum_ProjectProgressEndToDo ProgEndToDo
		{
			get
			{
				return progendtodo;
			}
			set
			{
				// Plain storage with no change notice, unlike most setters in this class.
				progendtodo = value;
			}
		}

		private Enum_ProjectProgressEndToDo progendtodo;

		// ==================================================
		// PROGENDNEXT

		public Action ProgEndNext
		{
			get
			{
				return progendnext;
			}
			set
			{
				progendnext = value;
			}
		}

		private Action progendnext;

		// ==================================================

		public bool IsToDumpNew
		{
			get
			{
				return istodumpnew;
			}
			set
			{
				istodumpnew = value;
			}
		}

		private bool istodumpnew;

		// ==================================================
		// SFC

		public IStateGraph SGraph
		{
			get
			{
				return sgraph;
			}
			set
			{
				// Unlike most properties here, the setter has no _Set method; IvProp0 and IvProp1
				// are called around the assignment with the same property name.
				IvProp0("SGraph");
				sgraph = value;
				IvProp1("SGraph");
			}
		}

		private IStateGraph sgraph;

		// ==================================================
		// ISMODIFIED

		public bool IsModified
		{
			get
			{
				return ismodified;
			}
			set
			{
				_SetIsModified(value);
			}
		}

		private bool ismodified;

		// ==================================================
		// NOTICEMODIFIED2HMI

		public bool NoticeModified2Hmi
		{
			get
			{
				return noticemodified2hmi;
			}
			set
			{
				noticemodified2hmi = value;
			}
		}

		/// <summary>
		/// The initializer runs before the constructor body. The constructor sets this false while
		/// it builds the project and sets it back to true as its last step.
		/// </summary>
		private bool noticemodified2hmi = true;

		// ==================================================
		// IsLoading

		public bool IsLoading
		{
			get
			{
				// True only while the current progress object is a LoadProgress; it is false when
				// progress is null.
				return progress is LoadProgress;
			}
		}

		// ==================================================
		// IsSaveing

		public bool IsSaveing
		{
			get
			{
				return progress is SaveProgress;
			}
		}

		// ==================================================
		// IsCompiling

		public bool IsCompiling
		{
			get
			{
				return progress is CompileProgress;
			}
		}

		// ==================================================
		// IsDownloading

		public bool IsDownloading
		{
			get
			{
				return progress is DownloadProgress;
			}
		}

		// ==================================================
		// IsUploading

		public bool IsUploading
		{
			get
			{
				return progress is UploadProgress;
			}
		}

		public bool IsSecurityPreloading
		{
			get
			{
				return issecuritypreloading;
			}
		}

		/// <summary>
		/// No setter in this part; it only changes from inside the class.
		/// </summary>
		private bool issecuritypreloading;

		// ==================================================
		// MD5PASSWORD

		public MD5String MD5Password
		{
			get
			{
				return md5password;
			}
			set
			{
				_SetMD5Password(value);
			}
		}

		private MD5String md5password;

		// ==================================================
		// ISPASSWORDENABLE

		public bool IsPasswordEnable
		{
			get
			{
				return ispasswordenable;
			}
			set
			{
				_SetIsPasswordEnable(value);
			}
		}

		private bool ispasswordenable;

		// ==================================================
		// PCKEYCODE

		public string PCKeyCode
		{
			get
			{
				return pckeycode;
			}
			set
			{
				_SetPCKeyCode(value);
			}
		}

		private string pckeycode;

		// ==================================================
		// ISPCKEYCODEENABLE

		public bool IsPCKeyCodeEnable
		{
			get
			{
				return ispckeycodeenable;
			}
			set
			{
				_SetIsPCKeyCodeEnable(value);
			}
		}

		private bool ispckeycodeenable;

		// ==================================================
		// MAINPROGRAMFOLDERPASSWORD

		public MD5String MainProgramFolderPassword
		{
			get
			{
				return mainprogramfolderpassword;
			}
			set
			{
				_SetMainProgramFolderPassword(value);
			}
		}

		private MD5String mainprogramfolderpassword;

		// ==================================================
		// ISMAINPROGRAMFOLDERPASSWORDENABLED

		public bool IsMainProgramFolderPasswordEnabled
		{
			get
			{
				return ismainprogramfolderpasswordenabled;
			}
			set
			{
				_SetIsMainProgramFolderPasswordEnabled(value);
			}
		}

		private bool ismainprogramfolderpasswordenabled;

		// ==================================================
		// ISMAINPROGRAMFOLDERPASSWORDACCEPTED

		public bool IsMainProgramFolderPasswordAccepted
		{
			get
			{
				return ismainprogramfolderpasswordaccepted;
			}
			set
			{
				_SetIsMainProgramFolderPasswordAccepted(value);
			}
		}

		/// <summary>
		/// Starts true, while the other password flags start false.
		/// </summary>
		private bool ismainprogramfolderpasswordaccepted = true;

		// ==================================================
		// VERSION

		public Version Version
		{
			get
			{
				return version;
			}
			set
			{
				_SetVersion(value);
			}
		}

		private Version version;

		// ==================================================
		// MINORVERSION

		public Version MinorVersion
		{
			get
			{
				return minorversion;
			}
			set
			{
				_SetMinorVersion(value);
			}
		}

		private Version minorversion;

		// ==================================================
		// VERSIONBARRIERREASON

		public string VersionBarrierReason
		{
			get
			{
				return versionbarrierreason;
			}
			set
			{
				_SetVersionBarrierReason(value);
			}
		}

		private string versionbarrierreason;

		// ==================================================
		// IAPVERSION

		public Version IapVersion
		{
			get
			{
				return iapversion;
			}
			set
			{
				_SetIapVersion(value);
			}
		}

		private Version iapversion;

		// ==================================================
		// DEVICE

		public Device Device
		{
			get
			{
				return device;
			}
			set
			{
				_SetDevice(value);
			}
		}

		IDevice IProject.Device
		{
			get
			{
				return Device;
			}
			set
			{
				// A null value passes the cast, while an IDevice that is not a Device throws
				// InvalidCastException.
				Device = (Device)value;
			}
		}

		private Device device;

		// ==================================================
		// CPU

		public DeviceCpu Cpu
		{
			get
			{
				return cpu;
			}
			set
			{
				_SetCpu(value);
			}
		}

		private DeviceCpu cpu;

		// ==================================================

		private HashSet<IDeviceChangeCounselor> devchangecouns =
			new HashSet<IDeviceChangeCounselor>()
		{
			/* MODBUS */
			new ModbusTriggerFeatureCounselor(),
			/* SDO */
			new SDOModbusCounselor(),
		};

		public IEnumerable<IDeviceChangeCounselor> DeviceChangeCounselors
		{
			get
			{
				// The fixed counselors are copied under a lock on their set, so the returned list
				// is a separate snapshot. Changing the list does not change the set.
				var ret = new List<IDeviceChangeCounselor>();
				lock (devchangecouns)
					ret.AddRange(devchangecouns);
				// Walks every ladder unit and adds counselors found on it. A unit whose Ex
				// implements the interface adds that object. A TCP_CONNECT unit adds a new wrapper
				// on every read, so one unit can add two entries. Nets are visited but add
				// nothing.
				ForEachLadUnit(delegate (ILadUnit unit)
				{
					if (unit?.Ex is IDeviceChangeCounselor)
						ret.Add((IDeviceChangeCounselor)unit.Ex);
					if (unit?.Type?.E == Enum_ILadUnitType.TCP_CONNECT)
						ret.Add(new TCP_CONNECT_ChangeCounselor(unit));
				},
				delegate (ILadNet net)
				{
				});
				return ret;
			}
		}
		// ==================================================
		// LADS

		public IList<Lad> Lads
		{
			get
			{
				return lads;
			}
		}

		private ObservableCollection<Lad> lads;
		/// <summary>
		/// Name-keyed lookup for lads, kept alongside the observable list; Dispose removes each
		/// lad's entry when tearing down.
		/// </summary>
		private Dictionary<string, Lad> laddict;

		// ==================================================
		// MAIN

		public Lad Main
		{
			get
			{
				return main;
			}
			set
			{
				_SetMain(value);
			}
		}

		ILad IProject.Main
		{
			get
			{
				return Main;
			}
		}

		/// <summary>
		/// Created in the constructor as the first entry of lads.
		/// </summary>
		private Lad main;

		// ==================================================
		// LADOUTPUTX

		public int LadOutputX
		{
			get
			{
				return ladoutputx;
			}
			set
			{
				_SetLadOutputX(value);
			}
		}

		/// <summary>
		/// Starts at 8 in the constructor; changes go through _SetLadOutputX.
		/// </summary>
		private int ladoutputx;

		// ==================================================
		// SHOWMODE

		public Enum_ShowMode ShowMode
		{
			get
			{
				return showmode;
			}
			set
			{
				_SetShowMode(value);
			}
		}

		private Enum_ShowMode showmode;

		// ==================================================
		// SHOWVALUEMODE

		public Enum_ShowValueMode ShowValueMode
		{
			get
			{
				return showvaluemode;
			}
			set
			{
				_SetShowValueMode(value);
			}
		}

		private Enum_ShowValueMode showvaluemode;

		// ==================================================
		// STATUS

		public Enum_LadStatus Status
		{
			get
			{
				return status;
			}
			set
			{
				_SetStatus(value);
			}
		}

		private Enum_LadStatus status;

		// ==================================================
		// BREAKPOINTS

		public IList<ISimulateBreakpoint> Breakpoints
		{
			get
			{
				return breakpoints;
			}
		}

		private ObservableCollection<ISimulateBreakpoint> breakpoints;

		// ==================================================
		// PROGRAMHASHCODE

		public byte[] ProgramHashCode
		{
			get
			{
				return programhashcode;
			}
			set
			{
				_SetProgramHashCode(value);
			}
		}

		/// <summary>
		/// Never null after construction, since the constructor sets it to a 16-byte array.
		/// </summary>
		private byte[] programhashcode;

		// ==================================================
		// HASIST

		public bool HasIST
		{
			get
			{
				return hasist;
			}
		}

		private bool hasist;

		// P2
		// Function block
		// ==================================================
		// FBKS

		public IList<FuncBlock> Fbks
		{
			get
			{
				return fbks;
			}
		}

		private ObservableCollection<FuncBlock> fbks;

		// ==================================================
		// LIB

		public FuncBlock Lib
		{
			get
			{
				return lib;
			}
			set
			{
				_SetLib(value);
			}
		}

		IFuncBlock IProject.Lib
		{
			get
			{
				return Lib;
			}
		}

		private FuncBlock lib;

		// ==================================================
		// NOLIB

		public bool NoLib
		{
			get
			{
				return nolib;
			}
		}

		private bool nolib;

		// ==================================================
		// FUNCLIST

		public IList<IFunc> FuncList
		{
			get
			{
				return funclist;
			}
		}

		/// <summary>
		/// Starts empty in the constructor.
		/// </summary>
		private List<IFunc> funclist;

		// ==================================================

		private List<IFuncAnnounceBlock> funcannolist =
			new List<IFuncAnnounceBlock>();

		/// <summary>
		/// Starts as an empty list at field initialization, before the constructor body runs.
		/// </summary>
		private List<ISysFuncRelinkFailed> relinkfaileds =
			new List<ISysFuncRelinkFailed>();

		// ==================================================
		// FBKCFILE

		private string fbkcfile;

		// ==================================================
		// FBKSFILE

		private string fbksfile;

		// ==================================================
		// FBKOFILE

		private string fbkofile;

		// ==================================================
		// FBKCSIMU

		private string fbkcsimu;

		// ==================================================
		// FBKERRORLOG

		private string fbkerrorlog;

		// ==================================================
		// ISFBKMODIFIED

		private bool isfbkmodified;

		// ==================================================

		private FuncBlock extrablock;

		// ==================================================
		// ST

		private ObservableCollection<St> sts;
		/// <summary>
		/// Shared value system: the debugger and the PLC performance object are built on it rather
		/// than on the project, and it is disposed after the other value subsystems.
		/// </summary>
		private ValSystem vs;
		private ValElemSystem ves;
		private ValInitSystem vis;
		private ValMoniSystem vms;
		private ValPathSystem vps;
		private ValBoardSystem vbs;
		private StringSystem ss;
		private ErrorWatchSystem ews;
		private ItrpCellSystem ics;
		private Interaction ia;
		private CommDebugger cdbg;
		private List<GitLikes.SubmitPoint> submits =
			new List<GitLikes.SubmitPoint>();
		ObservableCollection<PlaneSystem> planes;
		ObservableCollection<PlsBlockImage> pbks;
		private List<ILadUnit> pendingblockcalls;
		ObservableCollection<PlsVirtualAxis> pvas;
		ObservableCollection<ILibrary> libs;
		Dictionary<string, ILibLad> libladdict;
		List<ILibValRange> libmems;
		ILibrary presavedlibrary;
		/// <summary>
		/// Public getter with a private setter; the list starts empty and callers can add to it but
		/// cannot replace it.
		/// </summary>
		public IList<ILLM_StlLocateJSON> JSON_Locator_List { get; private set; } =
			new List<ILLM_StlLocateJSON>();
		private int gccworkinglevel;
		private bool iscompilesuccessed;
		private bool iscompilecommand4hmi;
		private bool isdownloadcommand4hmi;
		private bool iscompiledfile2hmi;
		private int bpidcount;
		private string binfile;
		private string userbinfile;
		/// <summary>
		/// Starts empty at field initialization.
		/// </summary>
		private Dictionary<string, string> licenseattributes =
			new Dictionary<string, string>();

		// P3
		// Save load
		// ==================================================
		// CREATINGLIBRARY

		private ILibrary creatinglibrary;

		// ==================================================
		// EXPORTLADDERS

		private List<ILad> exportladders;

		// ==================================================
		// IMPORTLADDERS

		private List<ILad> importladders;

		// ==================================================
		// EXPORTFUNCBLOCKS

		private List<IFuncBlock> exportfuncblocks;

		// ==================================================
		// IMPORTFUNCBLOCKS

		private List<IFuncBlock> importfuncblocks;

		// ==================================================
		// EXPORTELEMLISTS

		private List<IValElemList> exportelemlists;

		// ==================================================
		// IMPORTELEMLISTS

		private List<IValElemList> importelemlists;

		// ==================================================
		// EXPORTINITLISTS

		private List<IValInitList> exportinitlists;

		// ==================================================
		// IMPORTINITLISTS

		private List<IValInitList> importinitlists;

		// ==================================================
		// EXPORTMONILISTS

		private List<IValMoniList> exportmonilists;

		// ==================================================
		// IMPORTMONILISTS

		private List<IValMoniList> importmonilists;

		// ==================================================
		// EXPORTPATHLISTS

		private List<IValPathItem> exportpathlists;

		// ==================================================
		// IMPORTPATHLISTS

		private List<IValPathItem> importpathlists;

		// ==================================================
		// EXPORTPROG

		private ExportProgress exportprog;

		// ==================================================
		// IMPORTPROG

		private ImportProgress importprog;

		// ==================================================
		// CSVWRITER

		private CsvWriter csvwriter;
		/// <summary>
		/// Reader and writer fields for CSV, STL JSON and SR3 files are held by the project
		/// alongside the export and import lists above.
		/// </summary>
		private CsvReader csvreader;
		private StlJsonSaver jsonwriter;
		private StlJsonLoader jsonreader;
		private ISR3Loader sr3loader;
		private ISR3Saver sr3saver;

		// P4
		// ==================================================
		// CODESYS
		// ==================================================
		// CODESYS

		CodeSys.CodeSysProject codesys;

		// ==================================================
		// 序列化
		// ==================================================
		Guid guid;

		/// <summary>
		/// Holds the serialization info used with the ISerializable interface this class
		/// implements.
		/// </summary>
		private SerializationInfo _serialinfo;

		/// <summary>
		/// Both lists start empty in the constructor.
		/// </summary>
		private List<ILadUnit> exwunits;
		private List<ILadUnit> exrunits;
	}
}
