/*
 * Shared helpers for the application: a value wrapper that maps an element-initialization mode to
 * resource text, progress event arguments, a log that writes to a timestamped file and optionally
 * to a console, a named-pipe server that collects one client's text in the background, a
 * parent-process lookup through a Toolhelp snapshot, and a name-keyed property store.
 * MPropertiesCollection.Load turns XML child elements into typed values and stores them through
 * Set. MProperty.TryGetValue later converts those values between numeric types when they are read.
 * Load reports parse failures through App.Log. NamedPipe signals the end of its background work
 * through the Completed event, after which GetText holds the received text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Diagnostics;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Draverio.UDVs;
using Draverio.Extensions;
using ns = Draverio.Common;
using Draverio.Common.Properties;


namespace Draverio.Common
{
	/// <summary>
	/// Element 的初始化模式
	/// </summary>
	public struct ElementInitializeMode
	{
		private Enum_ElementInitializeMode e;

		public ElementInitializeMode(Enum_ElementInitializeMode _e)
		{
			e = _e;
		}

		public Enum_ElementInitializeMode E
		{
			get
			{ return e; }
		}

		/// <summary>
		/// Returns the longer resource text for Communication or Program, and an empty string for
		/// any other enum value, so callers can show it without a null check.
		/// </summary>
		public string Description
		{
			get
			{
				switch (e)
				{
					case Enum_ElementInitializeMode.Communication:
						return ns::Properties.Resources.AboutElementInitializeInCommunication;
					case Enum_ElementInitializeMode.Program:
						return ns::Properties.Resources.AboutElementInitializeInProgram;
					default:
						return string.Empty;
				}
			}
		}

		/// <summary>
		/// Gives the short resource name for the two known modes and the literal &lt;None&gt; for
		/// anything else, including values cast from integers outside the enum.
		/// </summary>
		public override string ToString()
		{
			switch (e)
			{
				case Enum_ElementInitializeMode.Communication:
					return ns::Properties.Resources.ElementInitializeInCommunication;
				case Enum_ElementInitializeMode.Program:
					return ns::Properties.Resources.ElementInitializeInProgram;
				default:
					return "<None>";
			}
		}
	}

	/// <summary>
	/// Carries the IProjectProgress passed to the constructor to event handlers and exposes it
	/// read-only.
	/// </summary>
	public class ProjectProgressEventArgs : EventArgs
	{
		private IProjectProgress progress;

		public ProjectProgressEventArgs(IProjectProgress _progress)
		{
			progress = _progress;
		}

		public IProjectProgress Progress
		{
			get { return progress; }
		}
	}

	/// <summary>
	/// Adds the Enum_ProjectSaveAttribute of a save to the progress argument; the attribute is
	/// fixed at construction.
	/// </summary>
	public class ProjectSaveProgressEventArgs : ProjectProgressEventArgs
	{
		private Enum_ProjectSaveAttribute attribute;

		public ProjectSaveProgressEventArgs(IProjectProgress _progress, Enum_ProjectSaveAttribute _attribute) : base(_progress)
		{ attribute = _attribute; }

		public Enum_ProjectSaveAttribute Attribute
		{ get { return attribute; } }
	}

	/// <summary>
	/// Writes log text to a file under App.Path\Logs and, after OpenConsole, also to a console
	/// window. Every write method takes writelock around the file writer, while console output
	/// happens outside that lock.
	/// </summary>
	public class LogSystem : IDisposable
	{
		[DllImport("kernel32.dll")]
		extern static bool AllocConsole();

		[DllImport("kernel32.dll")]
		extern static bool FreeConsole();

		public LogSystem()
		{
			// The file name packs the current local time as a four-digit year followed by
			// two-digit month, day, hour, minute and second, so logs started in different seconds
			// get different names.
			string path = string.Format("{0}\\Logs\\Log_{1:d4}{2:d2}{3:d2}{4:d2}{5:d2}{6:d2}.txt", App.Path, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
			string directoryname = System.IO.Path.GetDirectoryName(path);
			// A failure to create the Logs folder is swallowed here; it then shows up as
			// File.Create failing in the loop below.
			try
			{
				if (!Directory.Exists(directoryname))
				{
					Directory.CreateDirectory(directoryname);
				}
			}
			catch (Exception )
			{

			}
			// Tries up to 15 times to create the file, rebuilding the path from the clock after
			// each failure. If every attempt fails, writer stays null and later writes reach only
			// the console, if one is open.
			int trytime = 0;
			do
			{
				Stream stream = null;
				try
				{
					stream = File.Create(path);
					// Stream.Synchronized wraps the file stream so its operations are serialized;
					// the StreamWriter itself is still guarded by writelock.
					stream = Stream.Synchronized(stream);
					writer = new StreamWriter(stream);
				}
				catch (Exception )
				{
					// Closes a stream that was opened before a later step threw, so the next
					// attempt does not keep a handle on the old file.
					if (stream != null) { stream.Close(); }
					path = string.Format("{0}\\Logs\\Log_{1:d4}{2:d2}{3:d2}{4:d2}{5:d2}{6:d2}.txt", App.Path, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
					trytime++;
				}
			}
			while ((writer == null && trytime < 15));
			isconsoleopened = false;
		}

		/// <summary>
		/// Allocates a console for the process; from then on every Write and WriteLine also goes to
		/// Console. Dispose releases it through FreeConsole.
		/// </summary>
		public void OpenConsole() {
			AllocConsole();
			isconsoleopened = true;
		}

		/// <summary>
		/// Frees the console only if this instance opened it, then closes the file writer; after
		/// this every write method skips the file.
		/// </summary>
		public void Dispose()
		{
			if (isconsoleopened) {
				FreeConsole();
				isconsoleopened = false;
			}
			Close();
		}

		private StreamWriter writer;
		private bool isconsoleopened;

		/// <summary>
		/// Lock object shared by all writer accesses so that text from different threads does not
		/// interleave inside the StreamWriter.
		/// </summary>
		private object writelock = "写入锁";

		/// <summary>
		/// A second call finds writer null and does nothing more.
		/// </summary>
		public void Close() {
			lock (writelock)
			{
				if (writer != null) { writer.Close(); }
			}
			writer = null;
		}

		public void WriteLine() {
			lock (writelock)
			{
				if (writer != null) { writer.WriteLine(); }
			}
			if(isconsoleopened) { Console.WriteLine(); }
		}

		public void Write(string text) {
			lock (writelock)
			{
				if (writer != null) { writer.Write(text); }
			}
			if (isconsoleopened) { Console.Write(text); }
		}

		public void WriteLine(string text) {
			lock (writelock)
			{
				if (writer != null) { writer.WriteLine(text); }
			}
			if (isconsoleopened) { Console.WriteLine(text); }
		}

		/// <summary>
		/// Prefixes text with the short date, short time, seconds and milliseconds separated by
		/// colons. The last two are not padded, so second 5 and millisecond 42 appear as :5:42].
		/// </summary>
		public void WriteDate(string text) {
			WriteLine(string.Format("[{0}:{1}:{2}:{3}]{4}",
				DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString(),
				DateTime.Now.Second, DateTime.Now.Millisecond, text));
		}

		/// <summary>
		/// Uses composite formatting, so args fill {0}, {1} and so on in format, for both the file
		/// and the console.
		/// </summary>
		public void Write(string format, params object[] args)
		{
			lock (writelock)
			{
				if (writer != null) { writer.Write(format, args); }
			}
			if (isconsoleopened) { Console.Write(format, args); }
		}
		public void WriteLine(string format, params object[] args)
		{
			lock (writelock)
			{
				if (writer != null) { writer.WriteLine(format, args); }
			}
			if (isconsoleopened) { Console.WriteLine(format, args); }
		}
		/// <summary>
		/// Formats the message from format and args first, then adds the same timestamp prefix as
		/// the single-string overload.
		/// </summary>
		public void WriteDate(string format, params object[] args)
		{
			WriteLine(string.Format("[{0}:{1}:{2}:{3}]{4}",
				DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString(),
				DateTime.Now.Second, DateTime.Now.Millisecond, string.Format(format, args)));
		}
	}

	/// <summary>
	/// Server end of a Windows named pipe that accepts one client, reads everything it sends and
	/// keeps the result as text. OpenAsync does the work on a pool task and raises Completed when
	/// finished.
	/// </summary>
	public class NamedPipe {

		private MemoryStream data;
		private string name;

		[DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
		public static extern IntPtr CreateNamedPipe(string lpName, OpenMode dwOpenMode, PipeMode dwPipeMode, uint nMaxInstance, uint nOutBufferSize,
			uint nInBufferSize, uint nDefaultTimeOut, IntPtr lpSceurityAttributes);

		[DllImport("kernel32.dll")]
		public static extern bool ConnectNamedPipe(IntPtr handle, IntPtr lpOverlapped);

		[DllImport("kernel32.dll")]
		public static extern bool DisconnectNamedPipe(IntPtr handle);

		[DllImport("kernel32.dll")]
		private static extern bool CloseHandle(IntPtr handle);

		/// <summary>
		/// Win32 error code set when a message-mode read fills the buffer before the message ends;
		/// the read loop treats it as a reason to keep reading.
		/// </summary>
		private const int ERROR_MORE_DATA = 234;

		[DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		public static extern bool ReadFile(IntPtr hFile, byte[] lpBuffer, int nNumberOfBytesToRead, ref int lpNumberOfBytesRead, IntPtr lpOverlapped);

		[DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
		public static extern int WriteFile(IntPtr hFile, string lpBuffer, int nNumberOfBytesToWrite, ref int lpNumberOfBytesWrite, IntPtr lpOverlapped);

		/// <summary>
		/// Win32 open-mode flags for CreateNamedPipe; they are combined with bitwise OR.
		/// </summary>
		public enum OpenMode : uint
		{
			PIPE_ACCESS_INBOUND = 0x00000001,
			PIPE_ACCESS_OUTBOUND = 0x00000002,
			PIPE_ACCESS_DUPLEX = 0x00000003,
			FILE_FLAG_FIRST_PIPE_INSTANCE = 0x00080000,
			FILE_FLAG_WRITE_THROUGH = 0x80000000,
			FILE_FLAG_OVERLAPPED = 0x40000000,
			WRITE_DAC = 0x00040000,
			WRITE_OWNER = 0x00080000,
			ACCESS_SYSTEM_SECURITY = 0x01000000
		}

		/// <summary>
		/// Pipe-type, read-mode and wait flags. Several are zero, so naming them in an OR changes
		/// nothing; PIPE_TYPE_MESSAGE | PIPE_READMODE_MESSAGE as used below is 0x6.
		/// </summary>
		public enum PipeMode : uint
		{
			PIPE_TYPE_BYTE = 0x00000000,
			PIPE_TYPE_MESSAGE = 0x00000004,
			PIPE_READMODE_BYTE = 0x00000000,
			PIPE_READMODE_MESSAGE = 0x00000002,
			PIPE_WAIT = 0x00000000,
			PIPE_NOWAIT = 0x00000001,
			PIPE_ACCEPT_REMOTE_CLIENTS = 0x00000000,
			PIPE_REJECT_REMOTE_CLIENTS = 0x00000008
		}

		public NamedPipe(string _name) {
			name = _name;
		}


		/// <summary>
		/// Handle of the pipe while a session runs; it is reset to IntPtr.Zero before each
		/// OpenAsync and after the handle is closed.
		/// </summary>
		IntPtr pipe = IntPtr.Zero;
		/// <summary>
		/// Read buffer reused for every ReadFile call, which caps each chunk at 1024 bytes.
		/// </summary>
		private byte[] buff = new byte[1024];
		/// <summary>
		/// Received text, rebuilt by each OpenAsync. Read it through GetText once Completed fires,
		/// because until then the worker task may still be appending.
		/// </summary>
		private StringBuilder sb = new StringBuilder();

		[HandleProcessCorruptedStateExceptions]
		public void OpenAsync() {
			data = new MemoryStream();
			sb.Clear();
			pipe = IntPtr.Zero;
			Task.Factory.StartNew(() => {
				try
				{
					Console.WriteLine("Create NamedPipe {0}", GetVirtualFileName());
					// Duplex message-mode pipe allowing up to 16 instances, with 64 KB input and
					// output buffers and a 5000 ms default timeout.
					pipe = CreateNamedPipe(
						GetVirtualFileName(),
						OpenMode.PIPE_ACCESS_DUPLEX,
						PipeMode.PIPE_TYPE_MESSAGE | PipeMode.PIPE_READMODE_MESSAGE,
						16,
						1024 * 64,
						1024 * 64,
						5000,
						IntPtr.Zero);

				}
				catch (Exception e)
				{
					Console.WriteLine(e.Message);
					Console.WriteLine(e.StackTrace);
				}
				try
				{
					// If creation left a zero handle, no client is awaited; the decode step below
					// then runs on an empty stream and leaves sb empty.
					if (pipe != IntPtr.Zero)
					{
						if (ConnectNamedPipe(pipe, IntPtr.Zero))
						{
							int nbytes = 0;
							// Reads 1024 bytes at a time until ReadFile returns false with an
							// error other than more-data, which happens when the client closes or
							// a read fails. The error code is logged below.
							while (ReadFile(pipe, buff, buff.Length, ref nbytes, IntPtr.Zero) || Marshal.GetLastWin32Error() == ERROR_MORE_DATA)
							{
								Console.WriteLine("Named pipe read {0} byte(s)", nbytes);
								// Only nbytes bytes are copied, because the last chunk of a
								// message usually fills just part of buff.
								data.Write(buff, 0, nbytes);
							}
							Console.WriteLine("Named pipe read end, error={0}", Marshal.GetLastWin32Error());
							DisconnectNamedPipe(pipe);
						}
					}
					// Rewinds data so StreamReader starts from the first received byte.
					data.Position = 0;
					StreamReader streamReader = new StreamReader(data);
					// Bytes are decoded as UTF-8 unless a byte order mark says otherwise. Each
					// line is appended with a single \n, so CRLF input comes out as LF and the
					// text ends with a newline; for example, a\r\nb gives a\nb\n.
					while (!streamReader.EndOfStream)
					{
						string line = streamReader.ReadLine();
						sb.Append(line);
						sb.Append("\n");
					}
					data.Close();
					data = null;
				}
				catch (Exception e)
				{
					Console.WriteLine(e.Message);
					Console.WriteLine(e.StackTrace);
				}
				finally
				{
					// IntPtr(-1) is the invalid-handle value CreateNamedPipe returns on failure,
					// so only a real handle is closed.
					if (pipe != IntPtr.Zero && pipe != new IntPtr(-1))
					{
						CloseHandle(pipe);
						pipe = IntPtr.Zero;
					}
					// Completed is raised on the worker thread whether or not a client connected
					// and whether or not an exception was caught.
					if (Completed != null)
					{
						Completed(this, new EventArgs());
					}
				}
			});
		}

		/// <summary>
		/// Builds the local pipe path; a name of Pipe1 gives \\.\PIPE\Pipe1.
		/// </summary>
		public string GetVirtualFileName() {
			return string.Format(@"\\.\PIPE\{0}", name);
		}

		public string GetText() {
			return sb.ToString();
		}

		public event EventHandler Completed;
		
	}

	/// <summary>
	/// Finds a process's parent by walking a Toolhelp snapshot of all processes. Lookup failures
	/// are reported as id 0, or as null by the Process-returning form.
	/// </summary>
	public class ProcessExtensions
	{
		[DllImport("kernel32.dll")]
		public static extern IntPtr CreateToolhelp32Snapshot(int th32cs, int p);

		[DllImport("kernel32.dll")]
		public static extern bool Process32First(IntPtr phandle, IntPtr pentry);

		[DllImport("kernel32.dll")]
		public static extern bool Process32Next(IntPtr phandle, IntPtr pentry);

		public const int TH32CS_SNAPPROCESS = 0x00000002;
		public const int PROCESSENTRY32W_MAX_PATH = 260;

		/// <summary>
		/// Managed layout of a snapshot entry. The API expects dwSize to be set to this layout's
		/// marshalled size before the first call, and szExeFile is marshalled inline as a fixed
		/// 260-element array.
		/// </summary>
		public struct tagPROCESSENTRY32
		{
			public int dwSize;
			public int cntUsage;
			public int th32ProcessID;
			public IntPtr th32DefaultHeapID;
			public int th32ModuleID;
			public int cntThreads;
			public int th32ParentProcessID;
			public int pcPriClassBase;
			public int dwFlags;
			[MarshalAs(UnmanagedType.ByValArray,SizeConst = PROCESSENTRY32W_MAX_PATH)]
			public char[] szExeFile;//文件名字是szExeFile
		}


		public static int GetParentProcessId() {
			return GetParentProcessId(Process.GetCurrentProcess());
		}

		/// <summary>
		/// Walks the snapshot from Process32First through Process32Next, copying each entry out of
		/// unmanaged memory, and returns th32ParentProcessID of the entry whose id matches
		/// process.Id. Returns 0 when the snapshot handle is zero, when no entry matches, or when
		/// marshalling throws.
		/// </summary>
		public static int GetParentProcessId(Process process) {
			tagPROCESSENTRY32 entry = new tagPROCESSENTRY32();
			//获取内存中该结构体的大小，Marshal类为我们提供了SizeOf方法
			entry.dwSize = Marshal.SizeOf(entry);
			//CreateToolhelp32Snapshot用于生成此时进程、堆、模块或线程的快照，此处只生成进程的快照
			IntPtr hToolhelp32Snapshot = CreateToolhelp32Snapshot(TH32CS_SNAPPROCESS, 0);
			if (hToolhelp32Snapshot.ToInt32() == 0)
			{
				return 0;
			}
			//为结构体指针申请实际内存空间，以便指针所指向的内存区域可以处理entry
			IntPtr ptr = Marshal.AllocHGlobal(entry.dwSize);
			try
			{
				//内存区域托管类型转换
				Marshal.StructureToPtr(entry, ptr, true);
				bool continueLoop = Process32First(hToolhelp32Snapshot, ptr);
				while (continueLoop)
				{
					// The API fills the unmanaged buffer in place, so the entry must be read back
					// from ptr on every step.
					entry = Marshal.PtrToStructure<tagPROCESSENTRY32>(ptr);
					if (process.Id == entry.th32ProcessID)
					{
						return entry.th32ParentProcessID;
					}
					continueLoop = Process32Next(hToolhelp32Snapshot, ptr);
				}
				return 0;
			}
			catch (  Exception  )
			{
				return 0;
			}
			finally
			{
				// Frees the unmanaged buffer on every exit, including the early return on a match.
				Marshal.FreeHGlobal(ptr);
			}
		}

		/// <summary>
		/// Returns null when GetProcessById throws, for example when no running process has the
		/// parent's id any more.
		/// </summary>
		public static Process GetParentProcess() {
			try
			{
				return Process.GetProcessById(GetParentProcessId());
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Returns an empty string, never null, when the parent cannot be found.
		/// </summary>
		public static string GetParentProcessName()
		{ return GetParentProcess()?.ProcessName ?? string.Empty;
		}

		/// <summary>
		/// Compares ids only; if the child's parent cannot be found, its parent id reads as 0 and
		/// is compared like any other id.
		/// </summary>
		public static bool IsParentOf(Process parent, Process process) {
			return parent.Id == GetParentProcessId(process);
		}
	}

	/// <summary>
	/// 提供用于存储和访问属性的合集
	/// </summary>
	public class MPropertiesCollection
	{
		/// <summary>
		/// Holds one MProperty per name; keys use the dictionary's default ordinal, case-sensitive
		/// string comparison.
		/// </summary>
		Dictionary<string, MProperty> properties = new Dictionary<string, MProperty>();

		/// <summary>
		/// 清空属性集
		/// </summary>
		public void Clear()
		{
			properties.Clear();
		}

		/// <summary>
		/// 设置属性值
		/// <para>如果已存在该属性则重写，特性不会更改，如果不存在则添加</para>
		/// </summary>
		/// <param name="name">属性名</param>
		/// <param name="value">属性值</param>
		public void Set(string name, object value)
		{
			// An existing property keeps its object and only its Value changes, so subscribers to
			// that MProperty see the update; a new name gets a fresh MProperty.
			MProperty p = null;
			if (properties.TryGetValue(name, out p))
			{
				p.Value = value;
			}
			else { properties.Add(name, new MProperty(name, value)); }
		}
		/// <summary>
		/// 试图获取属性值
		/// </summary>
		/// <param name="name">属性名</param>
		/// <param name="outvalue">属性值</param>
		/// <returns>是否获取成功</returns>
		public bool TryGet<T>(string name, out T outvalue) {
			// Fails with default(T) when the name is absent or when MProperty.TryGetValue cannot
			// convert the stored value to T.
			MProperty p = null;
			outvalue = default(T);
			return properties.TryGetValue(name, out p) && p.TryGetValue(out outvalue);
		}
		/// <summary>
		/// 从Xml中加载设置
		/// </summary>
		/// <param name="xe">Xml元素</param>
		public void Load(XElement xe)
		{
			// Each child element becomes one property named after its local name; a later element
			// with the same name overwrites an earlier one through Set.
			foreach (var item in xe.Elements())
			{
				string name = item.Name.LocalName;
				string value = item.Value;
				string type = item.GetV("Type");
				string format = item.GetV("Format");
				// Starts as the raw text, so an unknown Type or a failed parse leaves the string
				// itself stored.
				object outvalue = value;
				try
				{
					// Type is matched case-insensitively by upper-casing it; for the integer
					// types, a Format of Hex in any case selects hexadecimal parsing.
					switch (type.ToUpper()) {
						case "BOOL":
							outvalue = bool.Parse(value);break;
						case "SBYTE":
							outvalue = sbyte.Parse(value);break;
						case "BYTE":
							outvalue = byte.Parse(value);break;
						case "SHORT":
							// In the hex case, a value starting with 0x in any case goes through
							// SafeSub(2) before parsing; otherwise the whole value is parsed as
							// hex. Hex parsing reads the bit pattern, so FFFF gives -1 for SHORT
							// but 65535 for USHORT.
							outvalue = format.Equals("Hex", StringComparison.CurrentCultureIgnoreCase) ? (value.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase) ? short.Parse(value.SafeSub(2), System.Globalization.NumberStyles.HexNumber) : short.Parse(value, System.Globalization.NumberStyles.HexNumber)) : short.Parse(value);
							break;
						case "USHORT":
							outvalue = format.Equals("Hex", StringComparison.CurrentCultureIgnoreCase) ? (value.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase) ? ushort.Parse(value.SafeSub(2), System.Globalization.NumberStyles.HexNumber) : ushort.Parse(value, System.Globalization.NumberStyles.HexNumber)) : ushort.Parse(value);
							break;
						case "INT":
							outvalue = format.Equals("Hex", StringComparison.CurrentCultureIgnoreCase) ? (value.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase) ? int.Parse(value.SafeSub(2), System.Globalization.NumberStyles.HexNumber) : int.Parse(value, System.Globalization.NumberStyles.HexNumber)) : int.Parse(value);
							break;
						case "UINT":
							outvalue = format.Equals("Hex", StringComparison.CurrentCultureIgnoreCase) ? (value.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase) ? uint.Parse(value.SafeSub(2), System.Globalization.NumberStyles.HexNumber) : uint.Parse(value, System.Globalization.NumberStyles.HexNumber)) : uint.Parse(value);
							break;
						case "LONG":
							outvalue = format.Equals("Hex", StringComparison.CurrentCultureIgnoreCase) ? (value.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase) ? long.Parse(value.SafeSub(2), System.Globalization.NumberStyles.HexNumber) : long.Parse(value, System.Globalization.NumberStyles.HexNumber)) : long.Parse(value);
							break;
						case "ULONG":
							outvalue = format.Equals("Hex", StringComparison.CurrentCultureIgnoreCase) ? (value.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase) ? ulong.Parse(value.SafeSub(2), System.Globalization.NumberStyles.HexNumber) : ulong.Parse(value, System.Globalization.NumberStyles.HexNumber)) : ulong.Parse(value);
							break;
						case "FLOAT":
							// float.Parse and double.Parse use the current culture, so the
							// accepted decimal separator depends on the machine's settings.
							outvalue = float.Parse(value);break;
						case "DOUBLE":
							outvalue = double.Parse(value);break;
					}
				}
				catch (Exception ex) { App.Log.WriteLine("{0} {1} {2} {3}", name, value, type, ex.Message); }

				// Set is reached for every child, so a parse error never skips a property.
				Set(name, outvalue);
			}
		}
	}

	/// <summary>
	/// Named, mutable value that raises changing and changed notifications for Value and offers
	/// typed reads that convert between numeric types.
	/// </summary>
	public class MProperty : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private string name;
		private object value;

		public MProperty(string _name, object _value)
		{
			name = _name;
			value = _value;
		}


		public string Name
		{
			get { return name; }
		}

		public object Value
		{
			get { return value; }
			set { _SetValue(value); }
		}

		/// <summary>
		/// Raises PropertyChanging before the store and PropertyChanged after it on every call,
		/// even when the new value equals the old one.
		/// </summary>
		protected void _SetValue(object value) {
			IvProp0("Value");
			this.value = value;
			IvProp1("Value");
		}

		/// <summary>
		/// A boxed value only unboxes to its exact type, so for an integer T this tries each of the
		/// eight integer types in turn as the stored type and then casts to T. For example, a
		/// stored int 300 read as byte yields 44 in an unchecked context. For float or double it
		/// tries a stored float, then a stored double. Integers and floating values are never
		/// converted into each other.
		/// </summary>
		public bool TryGetValue<T>(out T outvalue) {
			if (typeof(T) == typeof(sbyte) || typeof(T) == typeof(byte) || typeof(T) == typeof(short) || typeof(T) == typeof(ushort)
					|| typeof(T) == typeof(int) || typeof(T) == typeof(uint) || typeof(T) == typeof(long) || typeof(T) == typeof(ulong))
			{
				sbyte i0 = 0; if (this.TryGetValueDirectly(out i0))
				{
					if (typeof(T) == typeof(sbyte)) { outvalue = (T)(object)(i0); return true; }
					if (typeof(T) == typeof(byte)) { outvalue = (T)(object)(byte)(i0); return true; }
					if (typeof(T) == typeof(short)) { outvalue = (T)(object)(short)(i0); return true; }
					if (typeof(T) == typeof(ushort)) { outvalue = (T)(object)(ushort)(i0); return true; }
					if (typeof(T) == typeof(int)) { outvalue = (T)(object)(int)(i0); return true; }
					if (typeof(T) == typeof(uint)) { outvalue = (T)(object)(uint)(i0); return true; }
					if (typeof(T) == typeof(long)) { outvalue = (T)(object)(long)(i0); return true; }
					if (typeof(T) == typeof(ulong)) { outvalue = (T)(object)(ulong)(i0); return true; }
					outvalue = default(T); return false;
				}
				byte i1 = 0; if (this.TryGetValueDirectly(out i1))
				{
					if (typeof(T) == typeof(sbyte)) { outvalue = (T)(object)(sbyte)(i1); return true; }
					if (typeof(T) == typeof(byte)) { outvalue = (T)(object)(i1); return true; }
					if (typeof(T) == typeof(short)) { outvalue = (T)(object)(short)(i1); return true; }
					if (typeof(T) == typeof(ushort)) { outvalue = (T)(object)(ushort)(i1); return true; }
					if (typeof(T) == typeof(int)) { outvalue = (T)(object)(int)(i1); return true; }
					if (typeof(T) == typeof(uint)) { outvalue = (T)(object)(uint)(i1); return true; }
					if (typeof(T) == typeof(long)) { outvalue = (T)(object)(long)(i1); return true; }
					if (typeof(T) == typeof(ulong)) { outvalue = (T)(object)(ulong)(i1); return true; }
					outvalue = default(T); return false;
				}
				short i2 = 0; if (this.TryGetValueDirectly(out i2))
				{
					if (typeof(T) == typeof(sbyte)) { outvalue = (T)(object)(sbyte)(i2); return true; }
					if (typeof(T) == typeof(byte)) { outvalue = (T)(object)(byte)(i2); return true; }
					if (typeof(T) == typeof(short)) { outvalue = (T)(object)(i2); return true; }
					if (typeof(T) == typeof(ushort)) { outvalue = (T)(object)(ushort)(i2); return true; }
					if (typeof(T) == typeof(int)) { outvalue = (T)(object)(int)(i2); return true; }
					if (typeof(T) == typeof(uint)) { outvalue = (T)(object)(uint)(i2); return true; }
					if (typeof(T) == typeof(long)) { outvalue = (T)(object)(long)(i2); return true; }
					if (typeof(T) == typeof(ulong)) { outvalue = (T)(object)(ulong)(i2); return true; }
					outvalue = default(T); return false;
				}
				ushort i3 = 0; if (this.TryGetValueDirectly(out i3))
				{
					if (typeof(T) == typeof(sbyte)) { outvalue = (T)(object)(sbyte)(i3); return true; }
					if (typeof(T) == typeof(byte)) { outvalue = (T)(object)(byte)(i3); return true; }
					if (typeof(T) == typeof(short)) { outvalue = (T)(object)(short)(i3); return true; }
					if (typeof(T) == typeof(ushort)) { outvalue = (T)(object)(i3); return true; }
					if (typeof(T) == typeof(int)) { outvalue = (T)(object)(int)(i3); return true; }
					if (typeof(T) == typeof(uint)) { outvalue = (T)(object)(uint)(i3); return true; }
					if (typeof(T) == typeof(long)) { outvalue = (T)(object)(long)(i3); return true; }
					if (typeof(T) == typeof(ulong)) { outvalue = (T)(object)(ulong)(i3); return true; }
					outvalue = default(T); return false;
				}
				int i4 = 0; if (this.TryGetValueDirectly(out i4))
				{
					if (typeof(T) == typeof(sbyte)) { outvalue = (T)(object)(sbyte)(i4); return true; }
					if (typeof(T) == typeof(byte)) { outvalue = (T)(object)(byte)(i4); return true; }
					if (typeof(T) == typeof(short)) { outvalue = (T)(object)(short)(i4); return true; }
					if (typeof(T) == typeof(ushort)) { outvalue = (T)(object)(ushort)(i4); return true; }
					if (typeof(T) == typeof(int)) { outvalue = (T)(object)(i4); return true; }
					if (typeof(T) == typeof(uint)) { outvalue = (T)(object)(uint)(i4); return true; }
					if (typeof(T) == typeof(long)) { outvalue = (T)(object)(long)(i4); return true; }
					if (typeof(T) == typeof(ulong)) { outvalue = (T)(object)(ulong)(i4); return true; }
					outvalue = default(T); return false;
				}
				uint i5 = 0; if (this.TryGetValueDirectly(out i5))
				{
					if (typeof(T) == typeof(sbyte)) { outvalue = (T)(object)(sbyte)(i5); return true; }
					if (typeof(T) == typeof(byte)) { outvalue = (T)(object)(byte)(i5); return true; }
					if (typeof(T) == typeof(short)) { outvalue = (T)(object)(short)(i5); return true; }
					if (typeof(T) == typeof(ushort)) { outvalue = (T)(object)(ushort)(i5); return true; }
					if (typeof(T) == typeof(int)) { outvalue = (T)(object)(int)(i5); return true; }
					if (typeof(T) == typeof(uint)) { outvalue = (T)(object)(i5); return true; }
					if (typeof(T) == typeof(long)) { outvalue = (T)(object)(long)(i5); return true; }
					if (typeof(T) == typeof(ulong)) { outvalue = (T)(object)(ulong)(i5); return true; }
					outvalue = default(T); return false;
				}
				long i6 = 0; if (this.TryGetValueDirectly(out i6))
				{
					if (typeof(T) == typeof(sbyte)) { outvalue = (T)(object)(sbyte)(i6); return true; }
					if (typeof(T) == typeof(byte)) { outvalue = (T)(object)(byte)(i6); return true; }
					if (typeof(T) == typeof(short)) { outvalue = (T)(object)(short)(i6); return true; }
					if (typeof(T) == typeof(ushort)) { outvalue = (T)(object)(ushort)(i6); return true; }
					if (typeof(T) == typeof(int)) { outvalue = (T)(object)(int)(i6); return true; }
					if (typeof(T) == typeof(uint)) { outvalue = (T)(object)(uint)(i6); return true; }
					if (typeof(T) == typeof(long)) { outvalue = (T)(object)(i6); return true; }
					if (typeof(T) == typeof(ulong)) { outvalue = (T)(object)(ulong)(i6); return true; }
					outvalue = default(T); return false;
				}
				ulong i7 = 0; if (this.TryGetValueDirectly(out i7))
				{
					if (typeof(T) == typeof(sbyte)) { outvalue = (T)(object)(sbyte)(i7); return true; }
					if (typeof(T) == typeof(byte)) { outvalue = (T)(object)(byte)(i7); return true; }
					if (typeof(T) == typeof(short)) { outvalue = (T)(object)(short)(i7); return true; }
					if (typeof(T) == typeof(ushort)) { outvalue = (T)(object)(ushort)(i7); return true; }
					if (typeof(T) == typeof(int)) { outvalue = (T)(object)(int)(i7); return true; }
					if (typeof(T) == typeof(uint)) { outvalue = (T)(object)(uint)(i7); return true; }
					if (typeof(T) == typeof(long)) { outvalue = (T)(object)(long)(i7); return true; }
					if (typeof(T) == typeof(ulong)) { outvalue = (T)(object)(i7); return true; }
					outvalue = default(T); return false;
				}
			}
			if (typeof(T) == typeof(float) || typeof(T) == typeof(double))
			{
				float i8 = 0; if (this.TryGetValueDirectly(out i8))
				{
					if (typeof(T) == typeof(float)) { outvalue = (T)(object)(float)(i8); return true; }
					if (typeof(T) == typeof(double)) { outvalue = (T)(object)(double)(i8); return true; }
				}
				double i9 = 0; if (this.TryGetValueDirectly(out i9))
				{
					if (typeof(T) == typeof(float)) { outvalue = (T)(object)(float)(i9); return true; }
					if (typeof(T) == typeof(double)) { outvalue = (T)(object)(double)(i9); return true; }
				}
			}
			// Reached for non-numeric T and when no numeric branch matched; only an exact type
			// match succeeds here.
			return this.TryGetValueDirectly(out outvalue);
		}

		/// <summary>
		/// Uses the is test, so a null value fails for every T, while a non-null value also
		/// succeeds for any base type or interface it has, such as object.
		/// </summary>
		public bool TryGetValueDirectly<T>(out T outvalue) {
			if (value is T) { outvalue = (T)value; return true; }
			outvalue = default(T);
			return false;
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Each notifier raises its event only when there is at least one subscriber.
		/// </summary>
		protected void IvProp0(string propname) {
			if (PropertyChanging != null) { PropertyChanging(this, new PropertyChangingEventArgs(propname)); }
		}

		protected void IvProp1(string propname)
		{
			if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(propname)); }
		}
	}
}
