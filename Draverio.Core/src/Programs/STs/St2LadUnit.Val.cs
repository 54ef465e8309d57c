/*
 * Wraps one operand of a structured-text unit as a ladder value. The operand's expression supplies
 * its display text, and the expression's data context supplies the value store that the flags,
 * getters, comparison and C-address helpers read. Read and write code generation all funnels into
 * _ToCRead, which either names a slot of the generated _buffer array indexed by ID or compiles the
 * expression itself through St2CCode. Final-build variants first pass the parameter through
 * Redist, which applies the CPU's redirect attributes for the parent unit type; simulation
 * variants skip that step. Property setters raise PropertyChanging before and PropertyChanged
 * after storing the new value.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

using Draverio.Common.Mains;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using Draverio.Core;
using Draverio.Core.Compile;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Values;
using static Draverio.Common.App;

namespace Draverio.Core.Programs.STs
{
	//[!struct-exdat_x.v] メモ: St2LadVal
	public class St2LadVal : ILadVal, IDisposable, IMonitorViewportElement, IComparable, INotifyPropertyChanging, INotifyPropertyChanged, IComparable<ILadVal>
	{
		/// <summary>
		/// Owning unit; its type's CTypeSimu and CTypeFinal tables are indexed by ID to pick the
		/// default data type and parameter for code generation.
		/// </summary>
		private St2LadUnit parent;
		/// <summary>
		/// Position of this operand in the parent unit, and also the _buffer slot index in the
		/// generated C code.
		/// </summary>
		private int id;
		private IStExpr expr;
		private LadValType type;
		private IValNetKey netkey;
		private IValError error;
		/// <summary>
		/// When set, overrides the parent type's per-operand parameter in the parameterless and
		/// data-type-only read and write overloads.
		/// </summary>
		private ILadUnitCPara newcpara;
		private FbdVal fbdval;
		private bool isdemo = false;
		/// <summary>
		/// Tick counter exposed only through IMonitorViewportElement.Tick.
		/// </summary>
		private int monitick = 0;


		//[!struct-exdat_x.v] メモ: コンストラクタ
		public St2LadVal(St2LadUnit _parent, int _id)
		{
			Parent = _parent;
			ID = _id;
		}
		public void Dispose()
		{
		}

		public override string ToString()
		{
			return Text;
		}


		public St2LadUnit Parent
		{
			get { return parent; }
			set
			{
				IvProp0("Parent");
				parent = value;
				IvProp1("Parent");
			}
		}
		ILadUnit ILadVal.Parent
		{
			get { return Parent; }
			set { Parent = value as St2LadUnit; }
		}

		public int ID
		{
			get { return id; }
			set
			{
				IvProp0("ID");
				id = value;
				IvProp1("ID");
			}
		}

		/// <summary>
		/// Set by the parent unit from its expression's sub-expressions; it drives Store, Text and
		/// the generated C code.
		/// </summary>
		public IStExpr Expr
		{
			get { return expr; }
			set
			{
				IvProp0("Expr");
				expr = value;
				IvProp1("Expr");
			}
		}

		/// <summary>
		/// Set by the parent unit to the matching slot of its unit type; Type.Dat is the fallback
		/// data type for reads and the data type for parameterless writes.
		/// </summary>
		public LadValType Type
		{
			get { return type; }
			set
			{
				IvProp0("Type");
				type = value;
				IvProp1("Type");
			}
		}
		ILadValType ILadVal.Type
		{
			get { return Type; }
			set { Type = (LadValType)value; }
		}

		public IValNetKey NetKey
		{
			get { return netkey; }
			set
			{
				IvProp0("NetKey");
				netkey = value;
				IvProp1("NetKey");
			}
		}

		/// <summary>
		/// Derived again on every read rather than cached. With no expression it wraps null. A data
		/// context that is a store is used directly, and one that is a value forwards to that
		/// value's store. Otherwise the expression itself is wrapped. The setter is ignored, so
		/// ShowValue and Comment act on whatever this getter yields.
		/// </summary>
		public IValStore Store
		{
			get
			{
				if(Expr == null) return new St2ValStore(null);
				if(Expr.DataContext is IValStore) {
					return (IValStore)Expr.DataContext;
				}
				if(Expr.DataContext is ILadVal) {
					return ((ILadVal)Expr.DataContext).Store;
				}
				return new St2ValStore(Expr);
			}
			set
			{
				//$$$ なにもしない。
			}
		}

		public IValError Error
		{
			get { return error; }
			set
			{
				IvProp0("Error");
				error = value;
				IvProp1("Error");
			}
		}

		/// <summary>
		/// String constants show their string content rather than the expression's ToString form.
		/// An empty string constant falls back to ToString, and a missing expression yields an
		/// empty string. The setter is ignored.
		/// </summary>
		public string Text
		{
			get
			{
				string ret = null;
				if(Expr is IStConst) {
					var l = (IStConst)Expr;
					var t = l.Type;
					if(t?.DataType?.IsString() == true) {
						ret = l.GetString();
						if(!string.IsNullOrEmpty(ret)) return ret;
					}
				}
				ret = Expr?.ToString();
				if(!string.IsNullOrEmpty(ret)) return ret;
				return string.Empty;
			}
			set
			{
				//$$$ なにもしない。
			}
		}

		public string ShowName
		{
			get { return Text; }
		}

		public string ShowValue
		{
			get { return Store?.ShowValue ?? string.Empty; }
			set
			{
				if(Store != null) {
					Store.ShowValue = value;
				}
			}
		}

		public string Comment
		{
			get { return Store?.Comment ?? string.Empty; }
			set
			{
				if(Store != null) {
					Store.Comment = value;
				}
			}
		}

		public string Label
		{
			get
			{
				return string.Empty;
			}
			set
			{
				//$$$ なにもしない。
			}
		}

		public ILadUnitCPara NewCPara
		{
			get { return newcpara; }
			set
			{
				IvProp0("NewCPara");
				newcpara = value;
				IvProp1("NewCPara");
			}
		}

		public FbdVal FbdVal
		{
			get { return fbdval; }
			set { fbdval = value; }
		}
		IFbdVal ILadVal.FbdVal
		{
			get { return FbdVal; }
			set { FbdVal = (FbdVal)value; }
		}

		public bool IsConst
		{
			get { return Expr is IStConst; }
		}

		public bool IsConstString
		{
			get
			{
				if(Expr is IStConst) {
					var t = ((IStConst)Expr).Type;
					if(t == null) return false;
					if(t.DataType?.IsString() == true) {
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// The access-kind flags here and in IsBitWord and IsNull come from the store's Acc; a
		/// missing Acc reads as false.
		/// </summary>
		public bool IsWordBit
		{
			get
			{
				var t = Store;
				if(t == null) return false;
				if(t.Acc?.E == Enum_IValAccessType.IsWordBit) return true;
				return false;
			}
		}

		public bool IsBitWord
		{
			get
			{
				var t = Store;
				if(t == null) return false;
				if(t.Acc?.E == Enum_IValAccessType.IsBitWord) return true;
				return false;
			}
		}

		public bool IsDemo
		{
			get { return isdemo; }
			set
			{
				IvProp0("IsDemo");
				isdemo = value;
				IvProp1("IsDemo");
			}
		}

		public bool IsNull
		{
			get
			{
				var t = Store;
				if(t == null) return false;
				if(t.Acc?.E == Enum_IValAccessType.NullPtr) return true;
				return false;
			}
		}

		public bool IsArgument
		{
			get
			{
				var store = Store;
				if(store == null) return false;
				return store.IsArgument;
			}
		}

		/// <summary>
		/// Values with stores order by store, and a value without a store sorts before one with a
		/// store. Two store-less values order by Text, and a null argument sorts first.
		/// </summary>
		public int CompareTo(ILadVal that)
		{
			if(that == null) return 1;
			if(Store == null && that.Store == null) {
				return Text.CompareTo(that.Text);
			}
			if(Store != null && that.Store == null) {
				return 1;
			}
			if(Store == null && that.Store != null) {
				return -1;
			}
			return Store.CompareTo(that.Store);
		}
		/// <summary>
		/// Same ordering as the typed overload, except that any argument that is not a value,
		/// including null, returns -1.
		/// </summary>
		int IComparable.CompareTo(object other)
		{
			if(!(other is ILadVal)) return -1;
			var that = (ILadVal)other;
			if(Store == null && that.Store == null) {
				return Text.CompareTo(that.Text);
			}
			if(Store != null && that.Store == null) {
				return 1;
			}
			if(Store == null && that.Store != null) {
				return -1;
			}
			return Store.CompareTo(that.Store);
		}


		int IMonitorViewportElement.Tick
		{
			get { return monitick; }
			set { monitick = value; }
		}

		public string ToCRead(IValDataType _newdat, ILadUnitCPara _newcpara, bool _issimu)
		{
			return _ToCRead(_newdat, _newcpara, _issimu);
		}
		/// <summary>
		/// Example: with a Buffer parameter and ID 3 the result is _buffer[3], and BufferPointer
		/// gives &amp;_buffer[3]. The switch matches the whole parameter value, so any other
		/// combination compiles the expression instead.
		/// </summary>
		protected string _ToCRead(IValDataType _newdat, ILadUnitCPara _newcpara, bool _issimu)
		{
			var cpara = _newcpara.E;
			// On HPM devices a FLOAT name operand drops the Buffer flag and is read directly by
			// name, unless the request is a pointer to a constant. Non-name expressions keep the
			// flag, matching the slot assignment emitted by ToCFinalRead_PreviewWork.
			if(MC.Pro.Device.IsHPM && _newdat != null && _newdat.E == Enum_IValDataType.FLOAT) {
				if((_newcpara.E & Enum_ILadUnitCPara.Pointer) == 0 || IsConst == false) {
					if(Expr is IStName) {
						cpara &= ~Enum_ILadUnitCPara.Buffer;
					}
				}
			}

			switch(cpara) {
			case Enum_ILadUnitCPara.Buffer:
			case Enum_ILadUnitCPara.BufferWord:
				return string.Format("_buffer[{0}]", id);
			case Enum_ILadUnitCPara.BufferPointer:
				return string.Format("&_buffer[{0}]", id);
			}

			string ret = _ToCRead_St2CCode(_issimu);
			// The Pointer test uses the caller's original parameter, not the copy whose Buffer
			// flag may have been cleared.
			if((_newcpara.E & Enum_ILadUnitCPara.Pointer) != 0) {
				ret = "&" + ret;
			}
			return ret;
		}

		/// <summary>
		/// Renders the expression as C source by building it into an in-memory stream and decoding
		/// the bytes with the writer's own encoding; a missing expression gives an empty string.
		/// </summary>
		protected string _ToCRead_St2CCode(bool _issimu)
		{
			if(Expr != null) {
				using(var xm = new MemoryStream())
				using(var xs = new StreamWriter(xm))
				using(var cc = new CCodeBuilder(null, xs))
				using(var xb = new St2CCode(cc, _issimu)) {
					bool acs;
					// The access flag reported by Build is not used here.
					xb.Build(Expr, false, out acs);
					// Flushing pushes buffered text into the stream; without it ToArray would
					// return incomplete code.
					cc.Flush();
					return xs.Encoding.GetString(xm.ToArray());
				}
			}
			else {
				return string.Empty;
			}
		}

		/// <summary>
		/// Writes use the same target text as reads. This path never reports a call, so _iscall is
		/// always false.
		/// </summary>
		protected string _ToCWrite(IValDataType _newdat, ILadUnitCPara _newcpara, bool _issimu, out bool _iscall)
		{
			_iscall = false;
			return _ToCRead(_newdat, _newcpara, _issimu);
		}

		/// <summary>
		/// Emits only the opening of a move call, Movdfd( for 4-byte types and Movfd( otherwise,
		/// leaving the caller to append the arguments. The _issimu argument does not affect the
		/// result.
		/// </summary>
		protected string _ToCWriteFD(IValDataType _newdat, bool _issimu)
		{
			var store = Store;
			if(store == null) return string.Empty;
			string fdname = "Movfd";
			if(_newdat.SizeOf == 4) fdname = "Movdfd";
			return string.Format("{0}(", fdname);
		}

		protected string _ToCBase()
		{
			return Store?.ToCBase() ?? "0";
		}

		protected string _ToCSimuEnableBase()
		{
			return Store?.ToCSimuEnableBase() ?? "0";
		}

		protected string _ToCIndex()
		{
			return Store?.ToCIndex() ?? "0";
		}

		protected string _ToCIndexFromBase()
		{
			return Store?.ToCIndexFromBase() ?? "0";
		}

		/// <summary>
		/// BOOL maps to uint32_t in final builds except on RT1061 devices, and to uint8_t in
		/// simulation. Any type not listed falls back to uint16_t.
		/// </summary>
		protected string _ToCDataType(IValDataType _newdat, bool _issimu)
		{
			switch(_newdat.E) {
			case Enum_IValDataType.BOOL:
				if(!_issimu && MC?.Pro?.Device?.IsRT1061 != true) return "uint32_t";
				return "uint8_t";

			case Enum_IValDataType.WORD:
				return "int16_t";
			case Enum_IValDataType.DWORD:
				return "int32_t";

			case Enum_IValDataType.UWORD:
				return "uint16_t";
			case Enum_IValDataType.UDWORD:
				return " uint32_t";

			case Enum_IValDataType.FLOAT:
				return "float";
			}
			return "uint16_t";
		}

		public string ToCSimuType()
		{
			return Expr?.Type?.DataType?.ToCDataType() ?? string.Empty;
		}

		public string ToCFinalType()
		{
			return Expr?.Type?.DataType?.ToCDataType() ?? string.Empty;
		}

		/// <summary>
		/// Uses NewCPara when set. Otherwise it uses the simulation data type for this operand in
		/// the parent type, falling back to this value's own data type.
		/// </summary>
		public string ToCSimuRead()
		{
			if(newcpara != null) return ToCSimuRead(newcpara);
			return ToCSimuRead(parent?.Type?.CTypeSimu[ID]?.DataType ?? Type.Dat);
		}

		/// <summary>
		/// Simulation shares the final-build preparation, so any emitted precompute line is built
		/// with final-build code generation.
		/// </summary>
		public string ToCSimuRead_PreviewWork()
		{
			return ToCFinalRead_PreviewWork();
		}

		public string ToCSimuRead_FinishWork()
		{
			return ToCFinalRead_FinishWork();
		}

		public string ToCSimuRead(ILadUnitCPara _newcpara)
		{
			return _ToCRead(parent?.Type?.CTypeSimu[ID]?.DataType ?? Type.Dat, _newcpara, true);
		}

		public string ToCSimuRead(IValDataType _newdat)
		{
			if(newcpara != null) return ToCSimuRead(_newdat, newcpara);
			// Requires the parent and its type to be set; the parameter comes from the parent's
			// simulation table for this ID.
			return _ToCRead(_newdat, parent.Type.CTypeSimu[ID], true);
		}

		public string ToCSimuRead(IValDataType _newdat, ILadUnitCPara _newcpara)
		{
			return _ToCRead(_newdat, _newcpara, true);
		}

		public string ToCFinalRead()
		{
			if(newcpara != null) return ToCFinalRead(newcpara);
			return ToCFinalRead(parent?.Type?.CTypeFinal[ID]?.DataType ?? Type.Dat);
		}

		/// <summary>
		/// Returns a statement to run before the read. On HPM devices, when the redistributed
		/// parameter asks for a pointer to a FLOAT and the expression is not a plain name, it
		/// stores the computed value in _buffer[ID] so a pointer can be taken to that slot. Data
		/// type and parameter fall back as in the read overloads. In every other case it returns an
		/// empty string.
		/// </summary>
		public string ToCFinalRead_PreviewWork()
		{
			var xdat = parent?.Type?.CTypeFinal[ID]?.DataType;
			var xpara = newcpara;
			if(xdat == null) xdat = Type?.Dat;
			if(xpara == null) xpara = parent?.Type?.CTypeFinal[ID];
			if(xpara != null) xpara = Redist(xpara);

			if(MC.Pro.Device.IsHPM && xpara != null && (xpara.E & Enum_ILadUnitCPara.Pointer) != 0 && xdat != null && xdat.E == Enum_IValDataType.FLOAT) {
				if(!(Expr is IStName)) {
					return string.Format("_buffer[{0}] = {1};", ID, _ToCRead_St2CCode(false));
				}
			}
			return string.Empty;
		}

		public string ToCFinalRead_FinishWork()
		{
			return string.Empty;
		}

		/// <summary>
		/// Final reads pass the parameter through Redist first, so CPU-specific attributes such as
		/// NoPointer apply.
		/// </summary>
		public string ToCFinalRead(ILadUnitCPara _newcpara)
		{
			_newcpara =Redist(_newcpara);
			return _ToCRead(parent?.Type?.CTypeFinal[ID]?.DataType ?? Type.Dat, _newcpara, false);
		}

		public string ToCFinalRead(IValDataType _newdat)
		{
			if(newcpara != null) return ToCFinalRead(_newdat, newcpara);
			return _ToCRead(_newdat, Redist(parent.Type.CTypeFinal[ID]), false);
		}

		public string ToCFinalRead(IValDataType _newdat, ILadUnitCPara _newcpara)
		{
			return _ToCRead(_newdat, Redist(_newcpara), false);
		}

		public string ToCSimuWrite(out bool _iscall)
		{
			if(newcpara != null) return ToCSimuWrite(out _iscall, newcpara);
			// Without NewCPara this delegates to the data-type overload, which takes the parameter
			// from the parent's simulation table.
			return ToCSimuWrite(out _iscall, Type.Dat);
		}

		public string ToCSimuWrite(out bool _iscall, ILadUnitCPara _newcpara)
		{
			return _ToCWrite(Type.Dat, _newcpara, true, out _iscall);
		}

		public string ToCSimuWrite(out bool _iscall, IValDataType _newdat)
		{
			if(newcpara != null) return ToCSimuWrite(out _iscall, _newdat, newcpara);
			return _ToCWrite(_newdat, parent.Type.CTypeSimu[ID], true, out _iscall);
		}

		public string ToCSimuWrite(out bool _iscall, IValDataType _newdat, ILadUnitCPara _newcpara)
		{
			return _ToCWrite(_newdat, _newcpara, true, out _iscall);
		}

		public string ToCSimuWriteFD()
		{
			return _ToCWriteFD(Type.Dat, true);
		}

		public string ToCSimuWriteFD(IValDataType _newdat)
		{
			return _ToCWriteFD(_newdat, true);
		}

		public string ToCFinalWrite(out bool _iscall)
		{
			if(newcpara != null) return ToCFinalWrite(out _iscall, newcpara);
			return ToCFinalWrite(out _iscall, Type.Dat);
		}

		public string ToCFinalWrite(out bool _iscall, ILadUnitCPara _newcpara)
		{
			return _ToCWrite(Type.Dat, Redist(_newcpara), false, out _iscall);
		}

		public string ToCFinalWrite(out bool _iscall, IValDataType _newdat)
		{
			if(newcpara != null) return ToCFinalWrite(out _iscall, _newdat, newcpara);
			return _ToCWrite(_newdat, Redist(parent.Type.CTypeFinal[ID]), false, out _iscall);
		}

		public string ToCFinalWrite(out bool _iscall, IValDataType _newdat, ILadUnitCPara _newcpara)
		{
			return _ToCWrite(_newdat, Redist(_newcpara), false, out _iscall);
		}

		public string ToCFinalWriteFD()
		{
			return _ToCWriteFD(Type.Dat, false);
		}

		public string ToCFinalWriteFD(IValDataType _newdat)
		{
			return _ToCWriteFD(_newdat, false);
		}

		public string ToCIndex()
		{
			return _ToCIndex();
		}

		public string ToCAddress(IValDataType _newdat)
		{
			string tmp = string.Format("{0}[{1}]", _ToCBase(), _ToCIndexFromBase());
			return string.Format("({0}*)(&{1})", _ToCDataType(_newdat, false), tmp);
		}

		/// <summary>
		/// Indexes the simulation enable array with the store's plain index, not the index from
		/// base.
		/// </summary>
		public string ToCSimuEnable()
		{
			return string.Format("{0}[{1}]", _ToCSimuEnableBase(), _ToCIndex());
		}

		/// <summary>
		/// Formats base+index, arg for call arguments; unlike the other helpers this reads
		/// Store.Arg directly.
		/// </summary>
		public string ToCParas()
		{
			return string.Format("{0}+{1}, {2}", _ToCBase(), _ToCIndexFromBase(), Store.Arg);
		}

		/// <summary>
		/// Returns the parameter unchanged whenever the parent type, the CPU, its redirect table or
		/// the attributes for this ID are missing. A NoPointer attribute clears the Pointer flag on
		/// a clone, so the caller's parameter, possibly a shared table entry of the parent type, is
		/// not modified. Other attribute names are ignored.
		/// </summary>
		public ILadUnitCPara Redist(ILadUnitCPara cpara)
		{
			if(cpara == null) return cpara;
			var x = Parent?.Type;
			if(x == null) return cpara;
			IDeviceCpu cpu = MC.Pro?.Device?.Cpu;
			if(cpu == null) return cpara;
			IInstRedist redist = cpu.GetInstRedist(Parent.Type.E);
			if(redist == null) return cpara;
			// 要素のリダイレクト情報を取得
			var attrs = redist.GetAttribute(ID);
			if(attrs == null) return cpara;
			foreach(var attr in attrs) {
				switch(attr) {
				case "NoPointer":
					cpara = cpara.Clone();
					cpara.CancelEnum(Enum_ILadUnitCPara.Pointer);
					break;
				}
			}
			return cpara;
		}

		/// <summary>
		/// Each getter reads through the derived store and returns 0, empty or the given default
		/// when there is none.
		/// </summary>
		public int GetInt()
		{
			var store = Store;
			return store?.GetInt() ?? 0;
		}

		public uint GetUInt()
		{
			var store = Store;
			return store?.GetUInt() ?? 0;
		}

		public float GetFloat()
		{
			var store = Store;
			return store?.GetFloat() ?? 0;
		}

		public string GetText()
		{
			var store = Store;
			return store?.GetText() ?? string.Empty;
		}

		public int GetInt(int defaultvalue)
		{
			var store = Store;
			return store?.GetInt() ?? defaultvalue;
		}

		public uint GetUInt(uint defaultvalue)
		{
			var store = Store;
			return store?.GetUInt() ?? defaultvalue;
		}

		public float GetFloat(float defaultvalue)
		{
			var store = Store;
			return store?.GetFloat() ?? defaultvalue;
		}

		/// <summary>
		/// Computes the operand that follows v1 in a sequence whose previous element is v0, and
		/// assigns its name to Text. For constants the step is v1 minus v0 when v0 is also
		/// constant, else 1. So v0 K2 and v1 K5 give K8, and a hexadecimal-based v1 worth 15 alone
		/// gives H10. Float constants always use the K form.
		/// </summary>
		public void Step(ILadVal v0, ILadVal v1)
		{
			if(v1 == null) return;
			if(v1.Store == null) return;
			if(v1.IsConst) {
				if(v1.Store.Dat?.E == Enum_IValDataType.FLOAT) {
					float i = 1;
					if(v0 != null && v0.IsConst) {
						i = v1.GetFloat() - v0.GetFloat();
					}
					Text = string.Format("K{0}", v1.GetFloat() + i);
				}
				else {
					int i = 1;
					if(v0 != null && v0.IsConst) {
						i = v1.GetInt() - v0.GetInt();
					}
					if(v1.Store.Bas?.E == Enum_IValBaseType.H) {
						Text = string.Format("H{0:X}", v1.GetInt() + i);
					}
					else {
						Text = string.Format("K{0}", v1.GetInt() + i);
					}
				}
			}
			else {
				int i = 1;
				IValStore store = null;
				// Non-constant operands in the same base as v0 advance by the store delta between
				// v0 and v1. Otherwise the next index in v1's base is taken, with every other
				// store attribute kept. If no store results, Text is left untouched.
				if(v0 != null && v0.Store != null && v0.Store.Bas?.E == v1.Store.Bas?.E) {
					store = VS.GetStore(v1.Store, new ValStoreDelta(v0.Store as ValStore, v1.Store as ValStore));
				}
				else {
					store = VS.GetStore(v1.Store.Bas, v1.Store.Idx + i, v1.Store.Vzb, v1.Store.Vzi, v1.Store.Dat, v1.Store.Acc, v1.Store.Arg, v1.Store.IsHighHalf);
				}
				if(store == null) return;
				Text = store.ShowName;
			}
		}


		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raised before a property changes; IvProp1 raises the matching event after the change.
		/// </summary>
		protected void IvProp0(string name)
		{
			PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
		}

		protected void IvProp1(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
	}
}
