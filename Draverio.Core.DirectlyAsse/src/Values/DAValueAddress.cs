/*
 * Maps a variable's base type and index to a target memory address, and emits Thumb instruction
 * sequences that load, store or take the address of such a variable. Each instance holds two base
 * addresses for one base type: one for normal indices and one for the extended range, which
 * includes ROM indices from 200 up. Byte spans per element depend on the base type and on whether
 * the project device reports IsRT1061. The Build methods append instructions through
 * DALadExeContext, which hands out scratch registers and labels and collects memory protect tasks.
 * Indexed and some RAM accesses go through a memory protect call before the access, and bit
 * accesses on some devices call runtime helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;
using Draverio.Common.Compile.DirectlyAsse.Values;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Ladders;
using Draverio.Core.DirectlyAsse.Protects;

namespace Draverio.Core.DirectlyAsse.Values
{
	/// <summary>
	/// Address layout for one base type; instances are looked up through App.DAS.ValueMap, as
	/// BuildThumbAddress does for the index base type.
	/// </summary>
	public class DAValueAddress : IDAValueAddress
	{

		/// <summary>
		/// Base type whose span and extended range drive every address computed here.
		/// </summary>
		private IValBaseType bas;
		/// <summary>
		/// Base address for indices outside the extended range; stays 0 until set, so GetAddress
		/// results are offsets from zero before then.
		/// </summary>
		private uint address;
		/// <summary>
		/// Base address for the extended range and for ROM indices of 200 and above.
		/// </summary>
		private uint addressex;

		public DAValueAddress(IValBaseType _bas)
		{
			this.bas = _bas;
			this.address = 0;
			this.addressex = 0;
		}
		
		public IValBaseType Bas
		{
			get => this.bas;
		}

		public uint Address
		{
			get => this.address;
			set => this.address = value;
		}


		public uint AddressEx
		{
			get => this.addressex;
			set => this.addressex = value;
		}

		/// <summary>
		/// Element size in bytes for a data type: BOOL takes 1 byte on an IsRT1061 device and 4
		/// elsewhere (also when no project or device is open), and every other type uses its
		/// SizeOf.
		/// </summary>
		public static UInt32 GetAddressSpan(IValDataType dat)
		{
			IDevice device = App.MC.Pro?.Device;

			if (dat?.E == Enum_IValDataType.BOOL)
			{
				if (device != null && device.IsRT1061 == true) return 1;
				return 4;
			}
			return (UInt32)dat.SizeOf;
		}

		/// <summary>
		/// Element size by base type: the word-register and RB kinds take 1 or 4 bytes by device,
		/// ROM takes 4 from index 200 up and 2 below, and all other kinds, and a null base type,
		/// take 2.
		/// </summary>
		public static UInt32 GetAddressSpan(IValBaseType bas, Int32 idx)
		{
			IDevice device = App.MC.Pro?.Device;
			switch (bas?.E)
			{
				case Enum_IValBaseType.INW: case Enum_IValBaseType.OTW: case Enum_IValBaseType.DTW:
				case Enum_IValBaseType.RB_BOOL:
				case Enum_IValBaseType.RB_INT32: case Enum_IValBaseType.RB_FLOAT:
				{
					if (device != null && device.IsRT1061 == true) return 1;
					return 4;
				}
				case Enum_IValBaseType.ROM: if (idx >= 200) return 4; return 2;
			}
			return 2;
		}


		public UInt32 GetSpan(Int32 idx)
		{
			return DAValueAddress.GetAddressSpan(this.bas, idx);
		}

		/// <summary>
		/// Span is taken from the value's store, so a null value ends in the store overload with
		/// null and gets the default span of 2.
		/// </summary>
		public UInt32 GetSpan(ILadVal val)
		{
			return this.GetSpan(val?.Store);
		}

		/// <summary>
		/// Same rules as GetAddressSpan(IValBaseType, Int32), but with the base type and index read
		/// from the store instead of from this instance.
		/// </summary>
		public UInt32 GetSpan(IValStore store)
		{
			IDevice device = App.MC.Pro?.Device;

			switch (store?.Bas?.E)
			{
				case Enum_IValBaseType.INW: case Enum_IValBaseType.OTW: case Enum_IValBaseType.DTW:
				case Enum_IValBaseType.RB_BOOL:
				case Enum_IValBaseType.RB_INT32: case Enum_IValBaseType.RB_FLOAT:
				{
					if (device != null && device.IsRT1061 == true) return 1;
					return 4;
				}
				case Enum_IValBaseType.ROM: if (store.Idx >= 200) return 4; return 2;
			}
			return 2;
		}

		/// <summary>
		/// Example for ROM with address 0x1000 and addressex 0x2000, when idx is not in the
		/// extended range: idx 10 has span 2 and gives 0x1000 + 2*10 = 0x1014, while idx 205 has
		/// span 4 and gives 0x2000 + 4*5 = 0x2014.
		/// </summary>
		public UInt32 GetAddress(Int32 idx)
		{
			if (this.bas.ContainEx(idx)) return (UInt32)(this.addressex + this.GetSpan(idx) * (idx - this.bas.EStart));
			if (this.bas.E == Enum_IValBaseType.ROM && idx >= 200) return (UInt32)(this.addressex + this.GetSpan(idx) * (idx - 200));
			return (UInt32)(this.address + this.GetSpan(idx) * idx);
		}

		public UInt32 GetAddress(ILadVal val)
		{
			return this.GetAddress(val?.Store);
		}
		
		/// <summary>
		/// Uses the store's own base type and index rather than this instance's, then adds a
		/// constant array offset of span*Vzi when the index base type is RB_UINT32; other index
		/// kinds are left to runtime code in BuildThumbAddress.
		/// </summary>
		public UInt32 GetAddress(IValStore store)
		{
			IValBaseType bas = store?.Bas;
			UInt32 val = 0x00U;
			UInt32 span = this.GetSpan(store);
			if (bas.ContainEx(store.Idx))
			{
				val = (UInt32)(this.addressex + (span) * (store.Idx - bas.EStart));
			}
			else if (store.Bas.E == Enum_IValBaseType.ROM && store.Idx >= 200)
			{
				val = (UInt32)(this.addressex + (span) * (store.Idx - 200));
			}
			else
			{
				val = (UInt32)(this.address + (span) * (store.Idx));
			}

			if (store.IsArrayIndex && store.Vzb.E == Enum_IValBaseType.RB_UINT32)
			{
				val += (UInt32)(span * store.Vzi);
			}
			return val;
		}

		public UInt32 GetBitBeltAddress(ILadVal val)
		{
			return this.GetBitBeltAddress(val?.Store);
		}

		/// <summary>
		/// Converts an address in the 1 MB window from 0x20000000 into the matching word in the
		/// window from 0x22000000 for bit Arg. Example: 0x20000010 with Arg 3 gives 0x10&lt;&lt;5 =
		/// 0x200, plus 3*4 = 0x20C, so 0x2200020C; addresses outside the window pass through
		/// unchanged.
		/// </summary>
		public UInt32 GetBitBeltAddress(IValStore store)
		{
			UInt32 address = this.GetAddress(store);
			const UInt32 beltAddress = 0x20000000;
			const UInt32 bitCount = 0x100000;

			// belt bit address convert
			if (address >= beltAddress && address < beltAddress + bitCount)
			{
				address -= beltAddress;
				address <<= 5;
				// Arg*32/8 equals Arg*4, so each bit of the byte gets its own 4-byte word.
				address += (UInt32)(store.Arg * 32 / 8);
				address += 0x22000000;
			}
			return address;
		}

		public UInt32 GetBitBeltSourceAddress(ILadVal val)
		{
			return this.GetBitBeltSourceAddress(val?.Store);
		}

		/// <summary>
		/// Reverse of GetBitBeltAddress for addresses in the 32 MB window from 0x22000000: the
		/// shift drops the bit offset, so 0x2200020C gives 0x20C&gt;&gt;5 = 0x10 and then
		/// 0x20000010.
		/// </summary>
		public UInt32 GetBitBeltSourceAddress(IValStore store)
		{
			UInt32 address = this.GetAddress(store);
			const UInt32 beltAddress = 0x22000000;
			const UInt32 bitCount = 0x02000000;

			// belt bit address convert
			if (address >= beltAddress && address < beltAddress + bitCount)
			{
				address -= beltAddress;
				address >>= 5;
				address += 0x20000000;
			}
			return address;
		}


		/// <summary>
		/// Emits VMOV s1, r1 so the core register's bits are copied into the single-precision
		/// register; BuildThumbS2R emits the opposite direction.
		/// </summary>
		public void BuildThumbR2S(IList<DAThumb> list, DALadExeContext exectx, string r1, string s1)
		{
			var thumb = new DAThumb(Enum_DAThumb.VMOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			thumb.Operands.Add(s1);
			thumb.Operands.Add(r1);
			exectx.Add(list, thumb);
		}
		public void BuildThumbS2R(IList<DAThumb> list, DALadExeContext exectx, string s1, string r1)
		{
			var thumb = new DAThumb(Enum_DAThumb.VMOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			thumb.Operands.Add(r1);
			thumb.Operands.Add(s1);
			exectx.Add(list, thumb);
		}

		public void BuildThumbAddress(IList<DAThumb> list, DALadExeContext exectx, ILadVal val, string r1)
		{
			this.BuildThumbAddress(list, exectx, val?.Store, r1);
		}

		/// <summary>
		/// Leaves in r1 the address of the store: a MOV of the constant from GetAddress, plus a
		/// runtime index offset for indexed stores. It allocates and frees one scratch register, so
		/// callers must not hold r1's value across the call.
		/// </summary>
		public void BuildThumbAddress(IList<DAThumb> list, DALadExeContext exectx, IValStore store, string r1)
		{
			DALibThumbInfoRelink tiReg = null;
			ILibrary library = App.MC.Pro.CreatingLibrary;

			if (library != null)
			{
				tiReg = DALibThumbInfoRelink.CreateAddress(library, store);
			}

			// A store with no index base type falls back to the VZ layout; vba supplies the
			// address of the index registers read at run time.
			DAValueAddress vba = App.DAS.ValueMap.GetAddress(store?.Vzb?.E ?? Enum_IValBaseType.VZ) as DAValueAddress;
			DAThumb thumb = null;

			/* load base address */
			thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			thumb.Operands.Add(r1);
			thumb.Operands.Add(string.Format("#{0}", this.GetAddress(store)));
			thumb.Comment = string.Format("Load base address of {0}", store.Address);
			// Relink info for library builds is registered just before the instruction that holds
			// the address, the same order used by every direct access in this class.
			if (tiReg != null) exectx.AddTiRelink(tiReg);
			exectx.Add(list, thumb);

			/* load z index */
			if (store != null)
			{
				// Array indices of type RB_UINT32 were already folded into GetAddress as a
				// constant, so only Vz and other array index kinds reach this block; if the index
				// base type has no DAValueAddress, no offset is added.
				if (store.IsVz || (store.IsArrayIndex && store.Vzb.E != Enum_IValBaseType.RB_UINT32))
				{
					if (vba != null)
					{
						string r2 = exectx.UsingRegisterBegin_FreeFirst(list);
						UInt32 span = this.GetSpan(store);

						/* load z index in constant */
						if (store.Vzb.E == Enum_IValBaseType.RB_UINT32)
						{
							thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
							thumb.Operands.Add(r2);
							thumb.Operands.Add(string.Format("#{0}", store.Vzi * span));
							exectx.Add(list, thumb);
						}
						else
						{
							// Reads the index register as a signed halfword at vba.Address +
							// Vzi*2, since index registers are 2 bytes apart.
							DALoadMemory dlm = new DALoadMemory(r2, (UInt32)(vba.Address + store.Vzi * 2), Enum_DAThumb_Size.SH, Enum_DAThumb_Condition.None);
							dlm.Comment = string.Format("Load {0}{1}", store.Vzb, store.Vzi);
							exectx.Add(list, dlm);

							// Scales the index to bytes: span 8 shifts by 3, 4 by 2, any other
							// span above 1 by 1; a span of 1 needs no shift. Example: index 5 with
							// span 4 becomes 20.
							if (span > 0x01)
							{
								thumb = new DAThumb(Enum_DAThumb.LSL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
								thumb.Operands.Add(r2);
								thumb.Operands.Add(r2);
								thumb.Operands.Add("#" + (span == 8 ? 3 : span == 4 ? 2 : 1).ToString());
								exectx.Add(list, thumb);
							}
						}
						thumb = new DAThumb(Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						thumb.Operands.Add(r1);
						thumb.Operands.Add(r1);
						thumb.Operands.Add(r2);
						thumb.Comment = string.Format("Add {0}{1} from base address", store.Vzb, store.Vzi);
						exectx.Add(list, thumb);

						exectx.UsingRegisterEnd(list, r2);
					}
				}
			}
		}


		public void BuildThumbLoad(IList<DAThumb> list, DALadExeContext exectx, ILadVal val, string r1)
		{
			this.BuildThumbLoad(list, exectx, val?.Store, r1);
		}

		/// <summary>
		/// Loads the value of the store into rv according to its access kind; a null store or
		/// access kinds other than the three handled emit nothing.
		/// </summary>
		public void BuildThumbLoad(IList<DAThumb> list, DALadExeContext exectx, IValStore store, string rv)
		{
			DALibThumbInfoRelink tiReg = null;
			ILibrary library = App.MC.Pro.CreatingLibrary;
			IDevice device = App.MC.Pro.Device;
			if(device != null)
			{
				Object x = device.CANModule;
			}

			if (library != null)
			{
				tiReg = DALibThumbInfoRelink.CreateAddress(library, store);
			}

			switch (store?.Acc?.E)
			{
				/* normal access */
				case Enum_IValAccessType.Normal:
				{
					/* small size */
					Enum_DAThumb_Size loadSize = Enum_DAThumb_Size.Default;
					// BOOL loads a byte only on IsRT1061 devices and otherwise a full word; WORD
					// is sign-extended and the other word kinds load an unsigned halfword.
					switch (store.Dat.E)
					{
						case Enum_IValDataType.BOOL: if (device != null && device.IsRT1061) { loadSize = Enum_DAThumb_Size.B; } break;
						case Enum_IValDataType.WORD: loadSize = Enum_DAThumb_Size.SH; break;
						case Enum_IValDataType.UWORD: case Enum_IValDataType.DWORD: case Enum_IValDataType.UDWORD: loadSize = Enum_DAThumb_Size.H; break;
					}

					// Indexed address path: the address is computed at run time, checked by a
					// memory protect call, and loaded only if the check leaves rv nonzero.
					if (store.IsVz || (store.IsArrayIndex && store.Vzb.E != Enum_IValBaseType.RB_UINT32))
					{
						this.BuildThumbAddress(list, exectx, store, rv);

						/* read memory protect */
						MemoryProtectTask task = new MemoryProtectTask();
						// r2 may be empty when no register is free; the task then records -1 and
						// no register is released afterwards.
						string r2 = exectx.UsingRegisterBegin_FreeOnly(list);
						// UsedLabels is increased after use, so each exit label is unique within
						// the context.
						string labelExit = string.Format(".L{0}", exectx.UsedLabels++);
						task.Range = store.Bas.E;
						// The register number is the text SafeSub(1) returns for the register
						// name, parsed as an integer, so rv must be a name of the form r plus a
						// number.
						task.RiAddress = int.Parse(rv.SafeSub(1));
						task.RiTempory = string.IsNullOrEmpty(r2) ? -1 : int.Parse(r2.SafeSub(1));
						task.IsCANModuleOutput = false;
						task.IsNotAssertAddress = false;
						// The task is added only when MpTasks.Contains reports it absent, while
						// the BL to it is emitted at every access.
						if (exectx.MpTasks.Contains(task) == false)
						{
							exectx.MpTasks.Add(task);
						}
						/* insert call memory protect */
						DAThumb thumb = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						thumb.Operands.Add(task.ToString());
						exectx.Add(list, thumb);
						/* exit memory protect */
						if (string.IsNullOrEmpty(r2) == false)
						{
							exectx.UsingRegisterEnd(list, r2);
						}


						/* check non z index */
						thumb = new DAThumb(Enum_DAThumb.CBZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						thumb.Operands.Add(rv);
						thumb.Operands.Add(labelExit);
						exectx.Add(list, thumb);

						/* load normal access */
						thumb = new DAThumb(Enum_DAThumb.LDR, loadSize, Enum_DAThumb_Condition.None);
						thumb.Operands.Add(rv);
						thumb.Operands.Add(string.Format("[{0}]", rv));
						thumb.Comment = string.Format("Load {0}", store.Address);
						exectx.Add(list, thumb);


						/* make an exit position */
						thumb = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						thumb.Operands.Add(labelExit);
						exectx.Add(list, thumb);
					}
					else
					{
						// Fixed address: a single memory load with the address known at compile
						// time.
						DALoadMemory dlm = new DALoadMemory(rv, this.GetAddress(store), loadSize, Enum_DAThumb_Condition.None);
						dlm.Comment = string.Format("Load {0}", store.Address);
						if (tiReg != null) exectx.AddTiRelink(tiReg);
						exectx.Add(list, dlm);
					}
					break;
				}
				/* belt bit access */
				case Enum_IValAccessType.IsBitWord:
					// Without bit belt support the halfword is loaded and shifted right by Arg,
					// then masked with 1, so rv ends as 0 or 1. Example: Arg 3 and value 0b1000
					// gives 1.
					if (device.CanBitBelt() == false)
					{
						DALoadMemory dlm = new DALoadMemory(rv, this.GetAddress(store), Enum_DAThumb_Size.H, Enum_DAThumb_Condition.None);
						dlm.Comment = string.Format("Load {0}", store.Address);
						if (tiReg != null) exectx.AddTiRelink(tiReg);
						exectx.Add(list, dlm);

						if (store.Arg > 0)
						{
							DAThumb dt = new DAThumb(Enum_DAThumb.LSR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
							dt.Operands.Add(rv);
							dt.Operands.Add(rv);
							dt.Operands.Add("#" + store.Arg);
							exectx.Add(list, dt);
						}

						DAThumb dl = new DAThumb(Enum_DAThumb.AND, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						dl.Operands.Add(rv);
						dl.Operands.Add(rv);
						dl.Operands.Add("#1");
						exectx.Add(list, dl);
					}
					else
					{
						// With bit belt support one word at the converted address holds the bit,
						// so no shift or mask is emitted.
						DALoadMemory dlm = new DALoadMemory(rv, this.GetBitBeltAddress(store), Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						dlm.Comment = string.Format("Load {0}", store.Address);
						if (tiReg != null) exectx.AddTiRelink(tiReg);
						exectx.Add(list, dlm);
					}
					break;
				/* single word bit access */
				case Enum_IValAccessType.IsWordBit:
				{
					// The helper takes the address in the first input argument register and the
					// bit number in the second; the code reads the result from the first.
					Int32 a1 = exectx.InputArgs.RI(0x00);
					Int32 a2 = exectx.InputArgs.RI(0x01);
					String r1 = "r" + a1;
					String r2 = "r" + a2;

					String fn = "_get_bword";
					// Data types wider than 2 bytes use the double-word helper.
					if (store.Dat.SizeOf > 2) fn = "_get_bdword";

					// A register is reserved only when it differs from rv, so a result register
					// that is also an argument register is not reserved.
					if (rv.Equals(r1) == false)
					{
						exectx.UsingRegisterBegin(list, r1);
					}

					{
						this.BuildThumbAddress(list, exectx, store, r1);
					}
					if (rv.Equals(r2) == false)
					{
						exectx.UsingRegisterBegin(list, r2);
					}

					DAThumb thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.S, Enum_DAThumb_Condition.None);
					thumb.Operands.Add(r2);
					thumb.Operands.Add("#" + store.Arg);
					exectx.Add(list, thumb);

					thumb = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					thumb.Operands.Add(fn);
					if (library != null)
					{
						exectx.AddTiRelink(DALibThumbInfoRelink.CreateCall(fn));
					}
					exectx.Add(list, thumb);

					if (rv.Equals(r2) == false)
					{
						exectx.UsingRegisterEnd(list, r2);
					}

					// Copies the helper's result from r1 into rv and then releases r1, so the
					// release cannot touch rv.
					if (rv.Equals(r1) == false)
					{
						thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						thumb.Operands.Add(rv);
						thumb.Operands.Add(r1);
						exectx.Add(list, thumb);

						exectx.UsingRegisterEnd(list, r1);
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Loads the value into the single-precision register s1, using ra as the core register.
		/// Only a direct Normal access with an even index uses one DALoadMemorySi; odd indices,
		/// indexed stores and other access kinds load into ra through BuildThumbLoad and then move
		/// it with VMOV.
		/// </summary>
		public void BuildThumbLoadSi(IList<DAThumb> list, DALadExeContext exectx, ILadVal val, String ra, String s1)
		{
			DALibThumbInfoRelink tiReg = null;
			ILibrary library = App.MC.Pro.CreatingLibrary;

			if (library != null)
			{
				tiReg = DALibThumbInfoRelink.CreateAddress(library, val);
			}


			if (val?.Store?.Acc?.E == Enum_IValAccessType.Normal)
			{
				/* small size */
				Enum_DAThumb_Size loadSize = Enum_DAThumb_Size.Default;
				switch (val.Store.Dat.E)
				{
					// Unlike BuildThumbLoad, BOOL here always uses a byte load, whatever the
					// device.
					case Enum_IValDataType.BOOL: loadSize = Enum_DAThumb_Size.B; break;
					case Enum_IValDataType.WORD: loadSize = Enum_DAThumb_Size.SH; break;
					case Enum_IValDataType.UWORD: case Enum_IValDataType.DWORD: case Enum_IValDataType.UDWORD: loadSize = Enum_DAThumb_Size.H; break;
				}

				if (val.Store.IsVz || (val.Store.IsArrayIndex && val.Store.Vzb.E != Enum_IValBaseType.RB_UINT32))
				{
					this.BuildThumbLoad(list, exectx, val, ra);
					this.BuildThumbR2S(list, exectx, ra, s1);
				}
				else
				{
					if ((val.Store.Idx & 1) != 0)
					{
						this.BuildThumbLoad(list, exectx, val, ra);
						this.BuildThumbR2S(list, exectx, ra, s1);
					}
					else
					{
						/* load normal access */
						DALoadMemorySi dla = new DALoadMemorySi(ra, this.GetAddress(val), loadSize, Enum_DAThumb_Condition.None);
						dla.LoadRegister = s1;
						dla.Comment = string.Format("Load {0}", val.Text);
						if (tiReg != null) exectx.AddTiRelink(tiReg);
						exectx.Add(list, dla);
					}
				}
			}
			else
			{
				this.BuildThumbLoad(list, exectx, val, ra);
				this.BuildThumbR2S(list, exectx, ra, s1);
			}
		}

		public void BuildThumbSave(IList<DAThumb> list, DALadExeContext exectx, ILadVal val, String r1, String rv, Boolean rv_protect = true)
		{
			this.BuildThumbSave(list, exectx, val?.Store, r1, rv, rv_protect);
		}

		/// <summary>
		/// Stores rv into the store's memory, using ra for the address. rv_protect decides whether
		/// the bit paths also reserve an argument register that is the same as rv.
		/// </summary>
		public void BuildThumbSave(IList<DAThumb> list, DALadExeContext exectx, IValStore store, String ra, String rv, Boolean rv_protect = true)
		{
			DALibThumbInfoRelink tiReg = null;
			ILibrary library = App.MC.Pro.CreatingLibrary;

			if (library != null)
			{
				tiReg = DALibThumbInfoRelink.CreateAddress(library, store);
			}

			IDevice device = App.MC.Pro.Device;

			switch (store?.Acc?.E)
			{
				/* normal access */
				case Enum_IValAccessType.Normal:
				{
					/* small size */
					Enum_DAThumb_Size loadSize = Enum_DAThumb_Size.Default;
					// Stores have no sign, so all four word kinds store a halfword; BOOL stores a
					// byte only on IsRT1061 devices and otherwise a full word.
					switch (store.Dat.E)
					{
						case Enum_IValDataType.BOOL: if (device.IsRT1061) { loadSize = Enum_DAThumb_Size.B; } break;
						case Enum_IValDataType.WORD: case Enum_IValDataType.UWORD: case Enum_IValDataType.DWORD: case Enum_IValDataType.UDWORD: loadSize = Enum_DAThumb_Size.H; break;
					}

					// RAM on a device with CANModule set also takes the checked path, even with a
					// fixed index.
					if (store.IsVz || 
						(store.IsArrayIndex && store.Vzb.E != Enum_IValBaseType.RB_UINT32) ||
						(store.Bas.E == Enum_IValBaseType.RAM && device != null && device.CANModule == true))
					{
						this.BuildThumbAddress(list, exectx, store, ra);

						/* read memory protect */
						MemoryProtectTask task = new MemoryProtectTask();
						string r2 = exectx.UsingRegisterBegin_FreeOnly(list);
						string labelExit = string.Format(".L{0}", exectx.UsedLabels++);
						task.Range = store.Bas.E;
						task.RiAddress = int.Parse(ra.SafeSub(1));
						task.RiTempory = string.IsNullOrEmpty(r2) ? -1 : int.Parse(r2.SafeSub(1));
						// Marks the task for the CAN RAM case; IsNotAssertAddress is true only
						// when the store is neither Vz nor an array index, which means that case
						// alone chose this path.
						task.IsCANModuleOutput = device != null && device.CANModule == true && store.Bas.E == Enum_IValBaseType.RAM;
						task.IsNotAssertAddress = store.IsVz == false && store.IsArrayIndex == false;
						if (exectx.MpTasks.Contains(task) == false)
						{
							exectx.MpTasks.Add(task);
						}
						/* insert call memory protect */
						DAThumb thumb = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						thumb.Operands.Add(task.ToString());
						exectx.Add(list, thumb);
						/* exit memory protect */
						if (string.IsNullOrEmpty(r2) == false)
						{
							exectx.UsingRegisterEnd(list, r2);
						}


						/* check non z index */
						thumb = new DAThumb(Enum_DAThumb.CBZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						thumb.Operands.Add(ra);
						thumb.Operands.Add(labelExit);
						exectx.Add(list, thumb);

						/* save normal access */
						thumb = new DAThumb(Enum_DAThumb.STR, loadSize, Enum_DAThumb_Condition.None);
						thumb.Operands.Add(rv);
						thumb.Operands.Add(string.Format("[{0}]", ra));
						thumb.Comment = string.Format("Save {0}", store.Address);
						exectx.Add(list, thumb);


						/* make an exit position */
						thumb = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						thumb.Operands.Add(labelExit);
						exectx.Add(list, thumb);
					}
					else
					{
						// Direct store: the constant address goes in ra and the value comes from
						// ValueRegistor.
						DASaveMemory dsm = new DASaveMemory(ra, this.GetAddress(store), loadSize, Enum_DAThumb_Condition.None);
						dsm.ValueRegistor = rv;
						dsm.Comment = string.Format("Save {0}", store.Address);
						if (tiReg != null) exectx.AddTiRelink(tiReg);
						exectx.Add(list, dsm);
					}
					break;
				}
				/* belt bit access */
				case Enum_IValAccessType.IsBitWord:
					// Without bit belt support, _set_wbit gets the address in the first argument
					// register, the bit number in the second and 1 in the third, while the value
					// is copied into the fourth.
					if (device.CanBitBelt() == false)
					{
						Int32 a1 = exectx.InputArgs.RI(0x00);
						Int32 a2 = exectx.InputArgs.RI(0x01);
						Int32 a3 = exectx.InputArgs.RI(0x02);
						Int32 a4 = exectx.InputArgs.RI(0x03);

						String r1 = "r" + a1;
						String r2 = "r" + a2;
						String r3 = "r" + a3;
						String r4 = "r" + a4;

						DAThumb thumb = null;
						// The value is copied into r4 before BuildThumbAddress writes r1, so a
						// value held in r1 is not lost.
						if (rv.Equals(r4) == false)
						{
							exectx.UsingRegisterBegin(list, r4);
							thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
							thumb.Operands.Add(r4);
							thumb.Operands.Add(rv);
							exectx.Add(list, thumb);
						}

						if (r2.Equals(r1) == false)
						{
							if (rv_protect || rv.Equals(r1) == false)
							{
								exectx.UsingRegisterBegin(list, r1);
							}
						}
						this.BuildThumbAddress(list, exectx, store, r1);

						if (ra.Equals(r2) == false)
						{
							if (rv_protect || rv.Equals(r2) == false)
							{
								exectx.UsingRegisterBegin(list, r2);
							}
						}
						DAThumb thumb1 = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.S, Enum_DAThumb_Condition.None);
						thumb1.Operands.Add(r2);
						thumb1.Operands.Add("#" + store.Arg);
						exectx.Add(list, thumb1);

						if (r2.Equals(r3) == false)
						{
							if (rv_protect || rv.Equals(r3) == false)
							{
								exectx.UsingRegisterBegin(list, r3);
							}
						}
						DAThumb thumb2 = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.S, Enum_DAThumb_Condition.None);
						thumb2.Operands.Add(r3);
						thumb2.Operands.Add("#1");
						exectx.Add(list, thumb2);

						thumb = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						thumb.Operands.Add("_set_wbit");
						if (library != null)
						{
							exectx.AddTiRelink(DALibThumbInfoRelink.CreateCall("_set_wbit"));
						}
						exectx.Add(list, thumb);

						// Releases mirror the reservations above in reverse order and under the
						// same conditions, so each register reserved is released exactly once.
						if (r2.Equals(r3) == false)
						{
							if (rv_protect || rv.Equals(r3) == false)
							{
								exectx.UsingRegisterEnd(list, r3);
							}
						}
						if (ra.Equals(r2) == false)
						{
							if (rv_protect || rv.Equals(r2) == false)
							{
								exectx.UsingRegisterEnd(list, r2);
							}
						}
						if (r2.Equals(r1) == false)
						{
							if (rv_protect || rv.Equals(r1) == false)
							{
								exectx.UsingRegisterEnd(list, r1);
							}
						}

						if (rv.Equals(r4) == false)
						{
							exectx.UsingRegisterEnd(list, r4);
						}
					}
					else
					{
						// With bit belt support one byte store at the converted address writes the
						// bit.
						DASaveMemory dsm = new DASaveMemory(ra, this.GetBitBeltAddress(store), Enum_DAThumb_Size.B, Enum_DAThumb_Condition.None);
						dsm.ValueRegistor = rv;
						dsm.Comment = string.Format("Save {0}", store.Address);
						if (tiReg != null) exectx.AddTiRelink(tiReg);
						exectx.Add(list, dsm);
					}
					break;
				/* single word bit access */
				case Enum_IValAccessType.IsWordBit:
				{
					// The word-bit setter gets the address in the first argument register, the bit
					// number in the second and the value in the third; wider data types use
					// _set_bdword.
					Int32 a1 = exectx.InputArgs.RI(0x00);
					Int32 a2 = exectx.InputArgs.RI(0x01);
					Int32 a3 = exectx.InputArgs.RI(0x02);
					String r1 = "r" + a1;
					String r2 = "r" + a2;
					String r3 = "r" + a3;

					String fn = "_set_bword";
					DAThumb thumb = null;
					if (store.Dat.SizeOf > 2) fn = "_set_bdword";

					// The value is moved into r3 before any address work so later use of r1 and r2
					// cannot overwrite it.
					if (rv.Equals(r3) == false)
					{
						exectx.UsingRegisterBegin(list, r3);
						thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						thumb.Operands.Add(r3);
						thumb.Operands.Add(rv);
						exectx.Add(list, thumb);
					}

					if (ra.Equals(r1) == false)
					{
						if (rv_protect || rv.Equals(r1) == false)
						{
							exectx.UsingRegisterBegin(list, r1);
						}
					}
					{
						this.BuildThumbAddress(list, exectx, store, r1);
					}
					if (ra.Equals(r2) == false)
					{
						if (rv_protect || rv.Equals(r2) == false)
						{
							exectx.UsingRegisterBegin(list, r2);
						}
					}

					thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.S, Enum_DAThumb_Condition.None);
					thumb.Operands.Add(r2);
					thumb.Operands.Add("#" + store.Arg);
					exectx.Add(list, thumb);

					thumb = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					thumb.Operands.Add(fn);
					if (library != null)
					{
						exectx.AddTiRelink(DALibThumbInfoRelink.CreateCall(fn));
					}
					exectx.Add(list, thumb);

					if (ra.Equals(r2) == false)
					{
						if (rv_protect || rv.Equals(r2) == false)
						{
							exectx.UsingRegisterEnd(list, r2);
						}
					}
					if (ra.Equals(r1) == false)
					{
						if (rv_protect || rv.Equals(r1) == false)
						{
							exectx.UsingRegisterEnd(list, r1);
						}
					}

					// r3 is released last, matching its reservation as the first register taken.
					if (rv.Equals(r3) == false)
					{
						exectx.UsingRegisterEnd(list, r3);
					}
					break;
				}
			}
		}
	}
}
