/*
 * Models one argument of a ladder routine as a local value in the ARG memory area, holding its
 * access direction, argument data type, special-use kind and realization count. Each setter wraps
 * its field write in IvProp0 and IvProp1 calls that name the property. Setting ArgDat also sets
 * Dat, IsRealize and SpUse, and setting Acc recomputes CanRead and CanWrite. Settings are saved to
 * and loaded from either a binary stream or a header record, and both pack the argument type into
 * one 32-bit word. The ToC* methods build the C text for the argument, GetDeterminedStore maps it
 * onto the caller's real store, and ConvertFromST builds it from a structured-text variable.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.STs;
using Draverio.Common.Mains;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs;
using Draverio.Core.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.STs;

namespace Draverio.Core.Programs.Ladders
{
	public class LadArgVal : LadLocalVal, ILadArgVal
	{
		//変数情報

		private int id;										//参照ID
		private ILadArgAccess acc;							//入出力アクセス方法
		private ILadArgDataType argdat;						//引数データ型

		private Enum_LadArgSpecialUse spuse;				//特殊用途フラグ
		private bool isrealize;								//データ実体有りフラグ
		/// <summary>
		/// Starts at 1, and the constructor sets it to 1 again through the setter.
		/// </summary>
		private int realizecount = 1;						//データ実体数

		public LadArgVal(Lad _parent) : base(_parent)
		{
			this.Bas = ValBaseType.Get(Enum_IValBaseType.ARG);//メモリ域選択
			this.Idx = 0;									//メモリインデックス

			// Dat is assigned here but is overwritten three lines below, because setting ArgDat
			// copies its Dat, IsArray and SpUse into this object.
			this.Dat = DatList.FirstOrDefault();			//基本データ型設定(Word、Doubleword、Real、Boolean)
			this.Acc = AccList.FirstOrDefault();			//アクセス指定(入、出、入出)

			this.ArgDat = ArgDatList.FirstOrDefault();		//データ型を設定
			// These two resets run after ArgDat, so the final values are None and false whatever
			// the first ArgDatList entry holds.
			this.SpUse = Enum_LadArgSpecialUse.None;		//特殊用途フラグ
			this.IsRealize = false;							//データ実体有りフラグ
			this.RealizeCount = 1;							//データ実体数
		}

		//参照ID
		public int ID
		{
			get { return this.id; }
			set { this._SetId(value); }
		}
		//入出力アクセス方法
		public ILadArgAccess Acc
		{
			get { return this.acc; }
			set { this._SetAcc(value); }
		}
		//引数データ型
		public ILadArgDataType ArgDat
		{
			get { return this.argdat; }
			set { this._SetArgDat(value); }
		}

		//特殊用途フラグ
		public Enum_LadArgSpecialUse SpUse
		{
			get { return this.spuse; }
			set { this._SetSpUse(value); }
		}
		//データ実体有りフラグ
		public bool IsRealize
		{
			get { return this.isrealize; }
			set { this._SetIsRealize(value); }
		}
		//データ実体数
		public int RealizeCount
		{
			get { return this.realizecount; }
			set { this._SetRealizeCount(value); }
		}
		//データ実体数の最大値
		public int RealizeCountMaximum
		{
			// This is a fixed bound that is only reported to callers. The setter in this class
			// does not check RealizeCount against it.
			get { return 8000; }
		}

		//値が確定しているならtrue
		public override bool IsValueDetermined
		{
			// GetDeterminedStore needs the same call source and returns null when it is missing.
			get { return this.LadParent?.CallSource != null; }
		}

		//入出力アクセス方法一覧
		public IList<ILadArgAccess> AccList
		{
			get { return LadArgAccess.List; }
		}
		//データ型一覧
		public IList<IValDataType> DatList
		{
			get { return DatList_Arg; }
		}
		//引数データ型一覧
		public IList<ILadArgDataType> ArgDatList
		{
			get { return ArgDatList_Arg; }
		}

		//参照IDをセットする
		protected void _SetId(int value)
		{
			this.IvProp0("ID");

			this.id = value;

			this.IvProp1("ID");
		}
		//入出力アクセス方法を設定
		protected void _SetAcc(ILadArgAccess value)
		{
			this.IvProp0("Acc");

			this.acc = value;

			this.IvProp1("Acc");

			// Only OUT blocks reading and only IN blocks writing. INOUT, or a null access, leaves
			// both CanRead and CanWrite true.
			this.CanRead = (acc == null || acc.E != Enum_ILadArgAccess.OUT);
			this.CanWrite = (acc == null || acc.E != Enum_ILadArgAccess.IN);
		}
		//引数データ型を設定
		protected void _SetArgDat(ILadArgDataType value)
		{
			this.IvProp0("ArgDat");

			this.argdat = value;

			this.IvProp1("ArgDat");

			// A null ArgDat leaves Dat, IsRealize and SpUse as they were. This is what the Load
			// methods fall back on when no list entry matches.
			if (ArgDat != null)
			{
				this.Dat = ArgDat.Dat;
				this.IsRealize = ArgDat.IsArray;
				this.SpUse = ArgDat.SpUse;
			}
		}
		//特殊用途フラグを設定
		protected void _SetSpUse(Enum_LadArgSpecialUse value)
		{
			this.IvProp0("SpUse");

			this.spuse = value;

			this.IvProp1("SpUse");
		}
		//データ実体有りフラグを設定
		protected void _SetIsRealize(bool value)
		{
			this.IvProp0("IsRealize");

			this.isrealize = value;

			this.IvProp1("IsRealize");
		}
		//データ実体数を設定
		protected void _SetRealizeCount(int value)
		{
			this.IvProp0("RealizeCount");

			this.realizecount = value;

			this.IvProp1("RealizeCount");
		}
		//呼び出しローカル変数名を設定
		protected override void _SetName(string value)
		{
			if (LadParent != null)
			{
				string _value = value;
				int _i = 0;
				// Steps through suffixes until no other argument of the parent has the name. The
				// loop also stops when the match is this argument itself. For example, if "x" and
				// "x_1" both belong to other arguments, the name becomes "x_2". Without a parent,
				// no check is made.
				for (ILadArgVal lav = LadParent.GetArg(value) ; lav != null && lav != this ; lav = LadParent.GetArg(value))
				{
					value = string.Format("{0}_{1}", _value, ++_i);
				}
			}

			base._SetName(value);
		}
		//設定を書き込む
		public void Save(BinaryWriter bw)
		{
			// Packs the type into one word: the low byte is the data type enum, bit 8 is the array
			// flag, and the bits from 9 up hold the special use. The field argdat must be non-null
			// here, because it is dereferenced without a check.
			uint dwArgDataTypeE = 0;
			dwArgDataTypeE |= (byte) this.argdat.Dat.E;
			dwArgDataTypeE |= (uint) this.argdat.SpUse << 9;
			if (this.argdat.IsArray)
			{
				dwArgDataTypeE |= 0x0100;
			}

			// The write order is Dat byte, Acc enum byte, packed word, RealizeCount, name,
			// comment. Load reads the fields back in exactly this order. A null name or comment is
			// written as an empty string.
			bw.Write((byte) this.Dat.E);
			bw.Write((byte) this.Acc.E);
			bw.Write(dwArgDataTypeE);
			bw.Write(this.RealizeCount);
			bw.WriteSizedString(this.Name ?? string.Empty);
			bw.WriteSizedString(this.Comment ?? string.Empty);
		}
		//設定を読み込む
		public void Load(BinaryReader br)
		{
			byte bValueType = br.ReadByte();
			byte bIOAccess = br.ReadByte();
			uint dwArgDataTypeE = br.ReadUInt32();
			RealizeCount = br.ReadInt32();
			this.Name = br.ReadSizedString();
			this.Comment = br.ReadSizedString();

			Enum_IValDataType evaldat = (Enum_IValDataType) (byte) dwArgDataTypeE;
			Enum_LadArgSpecialUse spuse = (Enum_LadArgSpecialUse) (int) (dwArgDataTypeE >> 9);
			bool isarray = (dwArgDataTypeE & 0x0100) != 0;

			// An unknown byte falls back to the first list entry. Dat is set before ArgDat on
			// purpose: a matching ArgDat then overwrites it.
			this.Dat = DatList.FirstOrDefault(_dat => (byte) _dat.E == bValueType) ?? DatList.FirstOrDefault();
			this.Acc = AccList.FirstOrDefault(_acc => (byte) _acc.E == bIOAccess) ?? AccList.FirstOrDefault();
			// A special use takes precedence, and the lookup then uses SpUse alone. Otherwise the
			// entry must match both the data type and the array flag. If nothing matches, ArgDat
			// becomes null and the values read above stay in place.
			if (spuse != Enum_LadArgSpecialUse.None)
			{
				this.ArgDat = ArgDatList.FirstOrDefault(_argdat => _argdat.SpUse == spuse);
			}
			else
			{
				this.ArgDat = ArgDatList.FirstOrDefault(_argdat => _argdat.Dat?.E == evaldat && _argdat.IsArray == isarray);
			}
		}
		//設定を書き込む
		public void Save(LadderDiagramArgumentHeader header)
		{
			header.bValueType = (byte) this.Dat.E;
			// Unlike the stream form, which writes Acc.E, the header stores the position of Acc in
			// AccList. Load(header) reads it back as an index.
			header.bIOAccess = (byte) this.AccList.IndexOf(this.Acc);
			FileFormat.AllocHeaderString(header, 0, this.Name);
			FileFormat.AllocHeaderString(header, 1, this.Comment);

			// Only this header version carries the packed type word and the realization count.
			if (header is LadderDiagramArgumentHeader_V3_0_30)
			{
				LadderDiagramArgumentHeader_V3_0_30 hv = (LadderDiagramArgumentHeader_V3_0_30) header;

				uint dwArgDataTypeE = 0;
				dwArgDataTypeE |= (byte) this.argdat.Dat.E;
				dwArgDataTypeE |= (uint) this.argdat.SpUse << 9;
				if (this.argdat.IsArray)
				{
					dwArgDataTypeE |= 0x0100;
				}

				hv.dwArgDataType = dwArgDataTypeE;
				hv.dwRealizeCount = (uint) this.RealizeCount;
			}
		}
		//設定を読み込む
		public void Load(LadderDiagramArgumentHeader header)
		{
			this.Dat = DatList.FirstOrDefault(_dat => (byte) _dat.E == header.bValueType) ?? DatList.FirstOrDefault();
			// An index past the end of the list falls back to the first access entry.
			this.Acc = (header.bIOAccess < AccList.Count ? AccList[header.bIOAccess] : AccList.FirstOrDefault());
			this.Name = FileFormat.GetString(header.spName);
			this.Comment = FileFormat.GetString(header.spComment);
			if (header is LadderDiagramArgumentHeader_V3_0_30)
			{
				LadderDiagramArgumentHeader_V3_0_30 hv = (LadderDiagramArgumentHeader_V3_0_30) header;
				uint dwArgDataTypeE = hv.dwArgDataType;
				Enum_IValDataType evaldat = (Enum_IValDataType) (byte) dwArgDataTypeE;
				Enum_LadArgSpecialUse spuse = (Enum_LadArgSpecialUse) (int) (dwArgDataTypeE >> 9);
				bool isarray = (dwArgDataTypeE & 0x0100) != 0;

				if (spuse != Enum_LadArgSpecialUse.None)
				{
					this.ArgDat = ArgDatList.FirstOrDefault(_argdat => _argdat.SpUse == spuse);
				}
				else
				{
					this.ArgDat = ArgDatList.FirstOrDefault(_argdat => _argdat.Dat?.E == evaldat && _argdat.IsArray == isarray);
				}

				this.RealizeCount = (int) hv.dwRealizeCount;
			}
			else
			{
				// Older headers carry no argument type. ArgDat is therefore taken as the non-array
				// entry for Dat (BOOL if Dat is null), and RealizeCount is reset to 1.
				Enum_IValDataType evaldat = this.Dat?.E ?? Enum_IValDataType.BOOL;
				this.ArgDat = ArgDatList.FirstOrDefault(_argdat => _argdat.Dat?.E == evaldat && _argdat.IsArray == false);
				this.RealizeCount = 1;
			}
		}

		//C言語での型名を返す
		public string ToCType()
		{
			string vtname = "uint8_t";
			// A special-use argument is always typed uint16_t, whatever its Dat or access.
			if (this.SpUse != Enum_LadArgSpecialUse.None)
			{
				return "uint16_t";
			}
			// A null Dat or an unlisted type keeps the uint8_t default. The unsigned WORD and
			// DWORD types map to the same signed C types.
			switch (this.Dat?.E)
			{
				case Enum_IValDataType.BOOL:
					vtname = "uint8_t";
					break;
				case Enum_IValDataType.WORD:
				case Enum_IValDataType.UWORD:
					vtname = "int16_t";
					break;
				case Enum_IValDataType.DWORD:
				case Enum_IValDataType.UDWORD:
					vtname = "int32_t";
					break;
				case Enum_IValDataType.FLOAT:
					vtname = "float";
					break;
			}
			// Arguments that are not IN-only, or that are realized, are passed by pointer. A BOOL
			// pointer becomes uint32_t* unless the device reports IsRT1061 true. For example, OUT
			// WORD gives "int16_t*".
			if (this.Acc.E != Enum_ILadArgAccess.IN || this.IsRealize)
			{
				if (this.Dat?.E == Enum_IValDataType.BOOL && this.Parent?.Device?.IsRT1061 != true)
				{
					vtname = "uint32_t*";
				}
				else
				{
					vtname = vtname + "*";
				}
			}
			return vtname;
		}
		//Call引数名
		public string ToCCallName()
		{
			// Both names come from ID alone, so two arguments with equal IDs produce the same C
			// name.
			return string.Format("__call_arg_{0}", this.id);
		}
		//ラダー引数名
		public string ToCFuncNameRaw()
		{
			return string.Format("__func_arg_{0}", this.id);
		}
		//ラダー引数名
		public string ToCFuncName()
		{
			string varname = this.ToCFuncNameRaw();
			// Mirrors the pointer rule in ToCType. With ID 3 and OUT access the result is
			// "*__func_arg_3". A special-use argument always gets the bare name.
			if (this.SpUse == Enum_LadArgSpecialUse.None)
			{
				if (this.acc.E != Enum_ILadArgAccess.IN || this.IsRealize)
				{
					varname = "*" + varname;
				}
			}
			return varname;
		}
		//引数配列要素名
		public string ToCArrayElement(IValBaseType vzb, int vzi)
		{
			string argname = this.ToCFuncNameRaw();
			// K and H give a constant index, so ID 3 with K and 5 gives "__func_arg_3[5]". W, V
			// and Z index through that area's Word array, using the string form of vzb. Any other
			// or null area gives element 0.
			switch (vzb?.E)
			{
				case Enum_IValBaseType.K:
				case Enum_IValBaseType.H:
					return string.Format("{0}[{1}]", argname, vzi);

				case Enum_IValBaseType.W:
				case Enum_IValBaseType.V:
				case Enum_IValBaseType.Z:
					return string.Format("{0}[{1}Word[{2}]]", argname, vzb, vzi);
			}
			return string.Format("{0}[0]", argname);
		}
		//Call記法を返す
		public ILadUnitCPara ToCCallerPara()
		{
			LadUnitCPara cpara = new LadUnitCPara(Enum_ILadUnitCPara.Constant);
			// The flags start as Constant. Special is added for special-use arguments, and Auto
			// for arguments passed by pointer under the same rule as ToCType.
			if (this.SpUse != Enum_LadArgSpecialUse.None)
			{
				cpara.E |= Enum_ILadUnitCPara.Special;
			}
			else if (this.Acc.E != Enum_ILadArgAccess.IN || this.IsRealize)
			{
				cpara.E |= Enum_ILadUnitCPara.Auto;
			}
			return cpara;
		}
		//特殊データの参照記法を返す
		public string ToCSpRead(IValDataType dat, ILadUnitCPara cpara, bool issimu)
		{
			// The Special flag yields the bare parameter name. The Auto flag yields the address of
			// an element, and no flag yields the element itself. BOOL selects the bit array: TBit
			// for the axis group and CBit for the PLD group. For example, PLD with WORD data, the
			// Auto flag and ID 2 gives "&CVWord[__func_arg_2]".
			switch (this.SpUse)
			{
				case Enum_LadArgSpecialUse.Axis:
				case Enum_LadArgSpecialUse.MCC:
				case Enum_LadArgSpecialUse.AxesServo:
					if (cpara != null && (cpara.E & Enum_ILadUnitCPara.Special) != 0)
					{
						return this.ToCFuncName();
					}
					if (cpara != null && (cpara.E & Enum_ILadUnitCPara.Auto) != 0)
					{
						if (dat != null && dat.E == Enum_IValDataType.BOOL)
						{
							return string.Format("&TBit[{0}]", this.ToCFuncName());
						}
						return string.Format("&TVWord[{0}]", this.ToCFuncName());
					}
					if (dat != null && dat.E == Enum_IValDataType.BOOL)
					{
						return string.Format("TBit[{0}]", this.ToCFuncName());
					}
					return string.Format("TVWord[{0}]", this.ToCFuncName());
				case Enum_LadArgSpecialUse.PLD:
				case Enum_LadArgSpecialUse.PLDPlus:
					if (cpara != null && (cpara.E & Enum_ILadUnitCPara.Special) != 0)
					{
						return this.ToCFuncName();
					}
					if (cpara != null && (cpara.E & Enum_ILadUnitCPara.Auto) != 0)
					{
						if (dat != null && dat.E == Enum_IValDataType.BOOL)
						{
							return string.Format("&CBit[{0}]", this.ToCFuncName());
						}
						if (this.SpUse == Enum_LadArgSpecialUse.PLD)
						{
							return string.Format("&CVWord[{0}]", this.ToCFuncName());
						}
						// PLDPlus non-BOOL data indexes CVDoubleWord at the parameter value minus
						// 200.
						return string.Format("&CVDoubleWord[{0}-200]", this.ToCFuncName());
					}
					if (dat != null && dat.E == Enum_IValDataType.BOOL)
					{
						return string.Format("CBit[{0}]", this.ToCFuncName());
					}
					if (this.SpUse == Enum_LadArgSpecialUse.PLD)
					{
						return string.Format("CVWord[{0}]", this.ToCFuncName());
					}
					return string.Format("CVDoubleWord[{0}-200]", this.ToCFuncName());
			}
			// Arguments without a special use have no special-area form and give "0".
			return "0";
		}
		//特殊データの代入記法を返す
		public string ToCSpWrite(IValDataType dat, ILadUnitCPara cpara, bool issimu, out bool iscall)
		{
			// Writing uses the same expression as reading, and iscall is false on every path.
			switch (this.SpUse)
			{
				case Enum_LadArgSpecialUse.Axis:
				case Enum_LadArgSpecialUse.MCC:
				case Enum_LadArgSpecialUse.AxesServo:
				case Enum_LadArgSpecialUse.PLD:
				case Enum_LadArgSpecialUse.PLDPlus:
					iscall = false;
					return this.ToCSpRead(dat, cpara, issimu);
			}
			iscall = false;
			return "0";
		}
		//データ長を返す
		public int GetDataSize()
		{
			// The size is 2 bytes for a special use, 4 for a realized argument, and otherwise the
			// size of Dat. Dat must be non-null in that last case.
			if (this.SpUse != Enum_LadArgSpecialUse.None)
			{
				return 2;
			}
			if (this.IsRealize)
			{
				return 4;
			}
			return this.Dat.SizeOf;
		}
		//値を設定できるならtrueを返す
		public override bool CanStore(IValBaseType vzb, int vzi, IValDataType dat, IValAccessType acc, int arg, bool ishighhalf)
		{
			// lasterror is cleared first so that it reflects only this call. The Write flag is
			// checked before Read, so an access with both flags is judged by the Write rule alone.
			// Only BOOL array arguments accept writes.
			lasterror = null;
			if (acc != null)
			{
				if ((acc.E & Enum_IValAccessType.Write) != 0)
				{
					if (this.ArgDat?.IsArray == true && this.ArgDat.Dat?.E == Enum_IValDataType.BOOL)
					{
						lasterror = null; return true;
					}
					lasterror = new ValError(Enum_IValError.CannotWrite,
						this.Parent?.ErrorTalker?.GetMessage(Enum_IValError.CannotWrite, this, vzb, vzi, dat, acc, arg, ishighhalf));
					return false;
				}
				// A Read flag without Write is rejected as IllegalUsage. The message comes from
				// the parent's ErrorTalker and is null when none is present.
				if ((acc.E & Enum_IValAccessType.Read) != 0)
				{
					lasterror = new ValError(Enum_IValError.IllegalUsage,
						this.Parent?.ErrorTalker?.GetMessage(Enum_IValError.IllegalUsage, this, vzb, vzi, dat, acc, arg, ishighhalf));
					return false;
				}
			}
			// Reached when acc is null or has neither flag. Axis, MCC, AxesServo and PLD accept
			// BOOL and 16-bit types, PLDPlus accepts BOOL and 32-bit types, and anything else is
			// left to the base class.
			switch (this.SpUse)
			{
				case Enum_LadArgSpecialUse.Axis:
				case Enum_LadArgSpecialUse.MCC:
				case Enum_LadArgSpecialUse.AxesServo:
				case Enum_LadArgSpecialUse.PLD:
					switch (dat?.E)
					{
						case Enum_IValDataType.BOOL:
						case Enum_IValDataType.WORD:
						case Enum_IValDataType.UWORD:
						case Enum_IValDataType.BCD:
						case Enum_IValDataType.HEX:
							return true;
					}
					break;
				case Enum_LadArgSpecialUse.PLDPlus:
					switch (dat?.E)
					{
						case Enum_IValDataType.BOOL:
						case Enum_IValDataType.DWORD:
						case Enum_IValDataType.UDWORD:
						case Enum_IValDataType.DBCD:
						case Enum_IValDataType.DHEX:
							return true;
					}
					break;
			}
			return base.CanStore(vzb, vzi, dat, acc, arg, ishighhalf);
		}
		//値の確定した設定を返す
		public override IValStore GetDeterminedStore(IValStore store)
		{
			// Returns null when the store, the call source, the parent value system or a matching
			// call item is missing.
			if (store == null)
			{
				return null;
			}

			ILadUnit ladu = this.LadParent?.CallSource;
			if (ladu == null)
			{
				return null;
			}

			IValSystem valsys = this.Parent;
			if (valsys == null)
			{
				return null;
			}

			ILadVal lv = null;
			// Takes the first item of the calling unit whose type is bound to this argument. That
			// item's store is the caller's actual operand.
			for (int i = 0 ; i < ladu.Count ; ++i)
			{
				ILadVal _lv = ladu[i];
				if (_lv != null && _lv.Type is ILadValTypeToLadArg && ((ILadValTypeToLadArg) _lv.Type).Arg == this)
				{
					lv = _lv; break;
				}
			}
			if (lv == null)
			{
				return null;
			}

			int offset = 0;
			// Only realized arguments accessed by index get an offset. K gives the constant Vzi
			// directly. Other areas have their register read as a short, so a K-indexed access
			// with 3 gives an offset of 3.
			if (this.IsRealize && store.IsArrayIndex)
			{
				if (store.Vzb.E == Enum_IValBaseType.K)
				{
					offset = store.Vzi;
				}
				else
				{
					IValInfo info = valsys.GetInfo(store.Vzb, store.Vzi);
					if (info != null)
					{
						offset = valsys.Read<short>(info);
					}
				}
			}

			// Special uses redirect to the same Idx and index in T or TV (axis group) or C or CV
			// (PLD group), using the requested data type. If the caller's store is already in that
			// area, control falls through to the offset handling.
			switch (this.SpUse)
			{
				//ビット情報の特別処理//
				case Enum_LadArgSpecialUse.Axis:
				case Enum_LadArgSpecialUse.MCC:
				case Enum_LadArgSpecialUse.AxesServo:
					if (store.Dat?.E == Enum_IValDataType.BOOL)
					{
						if (lv.Store?.Bas?.E != Enum_IValBaseType.T)
						{
							return valsys.GetStore(ValBaseType.Get(Enum_IValBaseType.T), lv.Store.Idx, lv.Store.Vzb, lv.Store.Vzi,
								store.Dat,
								lv.Store.Acc, lv.Store.Arg, lv.Store.IsHighHalf);
						}
					}
					else
					{
						if (lv.Store?.Bas?.E != Enum_IValBaseType.TV)
						{
							return valsys.GetStore(ValBaseType.Get(Enum_IValBaseType.TV), lv.Store.Idx, lv.Store.Vzb, lv.Store.Vzi,
								store.Dat,
								lv.Store.Acc, lv.Store.Arg, lv.Store.IsHighHalf);
						}
					}
					break;

				case Enum_LadArgSpecialUse.PLD:
				case Enum_LadArgSpecialUse.PLDPlus:
					if (store.Dat?.E == Enum_IValDataType.BOOL)
					{
						if (lv.Store?.Bas?.E != Enum_IValBaseType.C)
						{
							return valsys.GetStore(ValBaseType.Get(Enum_IValBaseType.C), lv.Store.Idx, lv.Store.Vzb, lv.Store.Vzi,
								store.Dat,
								lv.Store.Acc, lv.Store.Arg, lv.Store.IsHighHalf);
						}
					}
					else
					{
						if (lv.Store?.Bas?.E != Enum_IValBaseType.CV)
						{
							return valsys.GetStore(ValBaseType.Get(Enum_IValBaseType.CV), lv.Store.Idx, lv.Store.Vzb, lv.Store.Vzi,
								store.Dat,
								lv.Store.Acc, lv.Store.Arg, lv.Store.IsHighHalf);
						}
					}
					break;
			}

			// With no offset, the caller's store is used as it is.
			if (offset == 0)
			{
				return lv.Store;
			}

			// Data wider than 2 bytes steps two units per element in an area whose default type is
			// not DWORD, except in CV from index 200 up. For example, Idx 10 with 4-byte data and
			// offset 3 gives 10 + 2 * 3 = 16.
			int indexunit = 1;
			if (store.Dat.SizeOf > 2)
			{
				if (lv.Store.Bas.DefaultDataType.E != Enum_IValDataType.DWORD)
				{
					if (lv.Store.Bas.E != Enum_IValBaseType.CV || lv.Store.Idx < 200)
					{
						indexunit = 2;
					}
				}
			}

			// The result keeps the caller's data type, access and index register, and only Idx is
			// moved.
			return valsys.GetStore(lv.Store.Bas, lv.Store.Idx + indexunit * offset, lv.Store.Vzb, lv.Store.Vzi,
				lv.Store.Dat,
				lv.Store.Acc, lv.Store.Arg, lv.Store.IsHighHalf);
		}

		//データ型一覧
		public static readonly IList<IValDataType> DatList_Arg = new ValDataType[]
		{
			ValDataType.Bool,
			ValDataType.Word,
			ValDataType.DWord,
			ValDataType.Float,
		};
		//引数データ型一覧
		public static readonly IList<ILadArgDataType> ArgDatList_Arg = new LadArgDataType[]
		{
			new LadArgDataType(ValDataType.Bool, false),
			new LadArgDataType(ValDataType.Word, false),
			new LadArgDataType(ValDataType.DWord, false),
			new LadArgDataType(ValDataType.Float, false),

			new LadArgDataType(ValDataType.Bool, true),
			new LadArgDataType(ValDataType.Word, true),
			new LadArgDataType(ValDataType.DWord, true),
			new LadArgDataType(ValDataType.Float, true),

			new LadArgDataType(Enum_LadArgSpecialUse.Axis),
			new LadArgDataType(Enum_LadArgSpecialUse.MCC),
			new LadArgDataType(Enum_LadArgSpecialUse.AxesServo),
			new LadArgDataType(Enum_LadArgSpecialUse.PLD),
			new LadArgDataType(Enum_LadArgSpecialUse.PLDPlus),
		};

		//STの変数から初期化
		public void ConvertFromST(IStBlockVariable bvar)
		{
			LadArgAccess acc = null;
			// Only the In, Out and InOut attributes map to an access. A null variable also ends up
			// at the throw below, before Core is dereferenced.
			switch (bvar?.Core?.MainAttribute)
			{
				case Enum_CsVar.In:
					acc = LadArgAccess.IN; break;
				case Enum_CsVar.Out:
					acc = LadArgAccess.OUT; break;
				case Enum_CsVar.InOut:
					acc = LadArgAccess.INOUT; break;
			}
			if (acc == null)
			{
				throw new Exception(string.Format("定义域不能作为参数交换({0})", bvar?.Core?.MainAttribute));
			}

			ILadArgDataType argdat = null;
			IStDataType dat = null;
			bool st_array = false;
			int bytecount = 1;
			// For an array, the element type decides the argument type and TotalElements becomes
			// RealizeCount. A scalar keeps a count of 1.
			if (bvar.Core.DataType is IStDataTypeArray)
			{
				IStDataTypeArray dta = (IStDataTypeArray) bvar.Core.DataType;
				st_array = true;
				dat = dta.Of;
				bytecount = dta.TotalElements;
			}
			else
			{
				dat = bvar.Core.DataType;
			}
			// The type name is matched after trimming and uppercasing. INT, UINT and WORD share
			// the WORD entry, and DINT, UDINT and DWORD share the DWORD entry. Any other name
			// throws.
			switch (dat?.Text?.Trim()?.ToUpper())
			{
				case "BOOL":
					argdat = ArgDatList_Arg.FirstOrDefault(_dat => _dat.Dat.E == Enum_IValDataType.BOOL && _dat.IsArray == st_array);
					break;
				case "INT":
				case "UINT":
				case "WORD":
					argdat = ArgDatList_Arg.FirstOrDefault(_dat => _dat.Dat.E == Enum_IValDataType.WORD && _dat.IsArray == st_array);
					break;
				case "DINT":
				case "UDINT":
				case "DWORD":
					argdat = ArgDatList_Arg.FirstOrDefault(_dat => _dat.Dat.E == Enum_IValDataType.DWORD && _dat.IsArray == st_array);
					break;
				case "REAL":
					argdat = ArgDatList_Arg.FirstOrDefault(_dat => _dat.Dat.E == Enum_IValDataType.FLOAT && _dat.IsArray == st_array);
					break;
			}
			if (argdat == null)
			{
				throw new Exception(string.Format("数据类型不能作为参数交换({0})", bvar?.Core?.DataType));
			}
			// Name is set first so its de-duplication runs. ArgDat is set after Acc, and it sets
			// Dat, IsRealize and SpUse in turn.
			this.Name = bvar.Name;
			this.Acc = acc;
			this.ArgDat = argdat;
			this.RealizeCount = bytecount;
		}
	}
}
