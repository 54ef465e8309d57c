/*
 * Describes an ESC as a type object plus a fixed table of 310 register entries, each built from a
 * start address, a width and an access flag, with every entry marked ReadWrite. The constructor
 * settles the type first, then calls the virtual _Init, which builds the table from literal
 * entries and three address-generating loops; Type and Registers only read the result afterwards.
 * The static Normal instance runs this path once, at type initialization, and every user of Normal
 * shares that one object and its list. Entries are added in ascending address order, and that is
 * the order Registers enumerates.
 */
using System;
using System.Collections.Generic;

using Draverio.Common;

namespace Draverio.Core.MotionControls.Parser.ESI
{
	/// <summary>
	/// ESCの設定を表すクラスです。
	/// </summary>
	public class ESCChip
	{
		/// <summary>
		/// 通常のESCのオブジェクトを表します。
		/// </summary>
		public static readonly ESCChip Normal = new ESCChip( ESC.ESCType.Get( Common.MotionControls.Parser.ESI.ESC.Enum_ESCType.Normal ) );


		/// <summary>
		/// Set only in the constructor and never null after it, because a null argument is replaced
		/// by the Normal type lookup; no member reassigns it later.
		/// </summary>
		private ESC.ESCType _type;						// ESCの種類を表すオブジェクト
		/// <summary>
		/// Entries in insertion order, which runs from address 0 up to 0x0FFE. Only _Init assigns
		/// this field, and each call makes a fresh list, so a second call replaces the table
		/// instead of appending to it. Because the field is private, a derived class cannot build
		/// its own list here and depends on the base _Init to fill it.
		/// </summary>
		private List<Common.MotionControls.Parser.ESI.ESC.ESCRegister>	_registers;


		/// <summary>
		/// ESCの設定を表すクラスを作成します。
		/// </summary>
		/// <param name="type">ESCの種類</param>
		public ESCChip( ESC.ESCType type )
		{
			// Null falls back to the same Enum_ESCType.Normal lookup that the static Normal
			// instance uses, so new ESCChip(null) gets the Normal type rather than keeping a null
			// that Type would later return. The type must be set before _Init runs.
			_type	= type ?? ESC.ESCType.Get( Common.MotionControls.Parser.ESI.ESC.Enum_ESCType.Normal );
			// _Init is virtual and called from the constructor, so an override runs before any
			// constructor body of the derived class and cannot rely on the derived class's own
			// fields. An override that does not call base._Init() leaves _registers null, and
			// Registers then returns null.
			_Init();
		}

		/// <summary>
		/// ESCの種類を取得します。
		/// </summary>
		public ESC.ESCType Type
		{
			// Returns the value fixed in the constructor and never null. With a null argument, it
			// is the object from the Normal lookup.
			get{ return _type; }
		}

		/// <summary>
		/// ESCのレジスタの一覧を取得します。
		/// </summary>
		public IEnumerable<Common.MotionControls.Parser.ESI.ESC.ESCRegister> Registers
		{
			// Returns the list field itself as IEnumerable, not a copy, so it enumerates the 310
			// entries in the ascending order _Init added them. It holds whatever list the latest
			// _Init call assigned.
			get{ return _registers; }
		}

		/// <summary>
		/// 設定の初期化
		/// </summary>
		protected virtual void _Init()
		{
			// A new list is created on every call, so the table always starts empty and ends with
			// exactly the entries below: 58 literal entries, 64 from the first loop, 48 from the
			// second, 76 more literal entries and 64 from the last loop, which is 310 in all.
			_registers = new List<Common.MotionControls.Parser.ESI.ESC.ESCRegister>();
			// The first argument is the start address, the second the width. Within contiguous
			// runs, each width equals the step to the next address. Here 0 and 1 are width 1, 2 is
			// width 2 and reaches 3, then 4 to 7 are width 1 and 8 is width 2, so the run covers
			// 0x00 to 0x09 without gaps.
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0			, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 1			, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 2			, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 4			, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 5			, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 6			, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 7			, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 8			, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			// Entries need not touch each other. After the run ending at 0x09, the next entries
			// are 0x0010 and 0x0012, each two wide and covering 0x0010 to 0x0013, followed by
			// single bytes at 0x0020, 0x0021, 0x0030, 0x0031 and 0x0040.
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0010	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0012	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0020	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0021	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0030	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0031	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0040	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			// Width 4 at 0x0100 covers 0x0100 to 0x0103. The next entry starts at 0x0108, so
			// addresses 0x0104 to 0x0107 belong to no entry in this table.
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0100	, 4		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0108	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0110	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0120	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0130	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0134	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0140	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0150	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0151	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0152	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			// Within 0x0200 to 0x0223 the entries are spaced apart. For example, 0x0204 with width
			// 4 ends at 0x0207, and the next entry starts at 0x0210.
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0200	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0204	, 4		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0210	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0220	, 4		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			// This run is contiguous from 0x0300 to 0x030D. Six two-wide entries step by 2 from
			// 0x0300 to 0x030A and end at 0x030B, then single bytes follow at 0x030C and 0x030D.
			// The next entries, at 0x0310 and 0x0312, leave 0x030E and 0x030F out.
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0300	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0302	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0304	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0306	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0308	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x030A	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x030C	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x030D	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0310	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0312	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			// Two-wide entries at 0x0400, 0x0410 and 0x0420 stand apart, while 0x0440 (width 2),
			// 0x0442 and 0x0443 together cover 0x0440 to 0x0443 with no gap.
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0400	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0410	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0420	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0440	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0442	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0443	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			// From here to 0x051A the entries are contiguous. Each start address equals the
			// previous start plus its width, for example 0x0504 + 4 = 0x0508 and 0x0508 + 8 =
			// 0x0510. The last entry, 0x051A with width 2, ends at 0x051B, so the run covers 28
			// bytes.
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0500	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0501	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0502	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0504	, 4		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			// Width 8 is the largest in the table, and no other entry uses it.
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0508	, 8		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0510	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0512	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0513	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0514	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0516	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0517	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0518	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x051A	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			// Eight blocks spaced 0x10 apart, each with eight entries at fixed offsets 0x0 to 0xC,
			// give 64 entries. For i = 3 the block is 0x0630 (width 4), 0x0634, 0x0636, 0x0637,
			// 0x0638, 0x063A, 0x063B and 0x063C. The widths cover offsets 0x0 to 0xC, so offsets
			// 0xD to 0xF of each block stay unlisted. The last block is 0x0670 to 0x067C.
			int address = 0x0600;
			for ( int i = 0; i < 8; i++ )
			{
				// The int sum is cast to ushort. The largest value here, 0x0600 + 0x70 + 0xC =
				// 0x067C, fits, so the cast never wraps. A larger base or count would need its
				// range checked against 0xFFFF.
				_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( (ushort)( address + 0x10 * i + 0x0 )	, 4	, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
				_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( (ushort)( address + 0x10 * i + 0x4 )	, 2	, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
				_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( (ushort)( address + 0x10 * i + 0x6 )	, 1	, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
				_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( (ushort)( address + 0x10 * i + 0x7 )	, 1	, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
				_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( (ushort)( address + 0x10 * i + 0x8 )	, 2	, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
				_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( (ushort)( address + 0x10 * i + 0xA )	, 1	, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
				_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( (ushort)( address + 0x10 * i + 0xB )	, 1	, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
				_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( (ushort)( address + 0x10 * i + 0xC )	, 1	, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			}
			// Eight blocks spaced 8 apart, with six entries each, give 48 entries. The widths 2,
			// 2, 1, 1, 1, 1 add up to exactly 8, so the blocks join into one contiguous run from
			// 0x0800 to 0x083F. For i = 7 the entries are 0x0838, 0x083A, 0x083C, 0x083D, 0x083E
			// and 0x083F.
			address = 0x0800;
			for ( int i = 0; i < 8; i++ )
			{
				// The stride equals the sum of the widths in one block. Changing any width here
				// without changing the 0x8 stride would make neighboring blocks overlap or leave
				// gaps between them.
				_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( (ushort)( address + 0x8 * i + 0x0 )	, 2	, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
				_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( (ushort)( address + 0x8 * i + 0x2 )	, 2	, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
				_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( (ushort)( address + 0x8 * i + 0x4 )	, 1	, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
				_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( (ushort)( address + 0x8 * i + 0x5 )	, 1	, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
				_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( (ushort)( address + 0x8 * i + 0x6 )	, 1	, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
				_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( (ushort)( address + 0x8 * i + 0x7 )	, 1	, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			}
			// This run is contiguous from 0x0900 to 0x0934. Four entries of width 4 reach 0x090F,
			// twelve of width 2 run from 0x0910 to 0x0927, two of width 4 cover 0x0928 to 0x092F,
			// and then two of width 2 and one single byte at 0x0934 close it.
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0900	, 4		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0904	, 4		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0908	, 4		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x090C	, 4		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0910	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0912	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0914	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0916	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0918	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x091A	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x091C	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x091E	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0920	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0922	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0924	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0926	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0928	, 4		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x092C	, 4		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0930	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0932	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0934	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			// 0x0980, 0x0981 and 0x0982 (width 2) cover 0x0980 to 0x0983. The next entry starts at
			// 0x098E, so 0x0984 to 0x098D are not in the table.
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0980	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0981	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0982	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x098E	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x098F	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0990	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0992	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0994	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0996	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0998	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x099A	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x099C	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x099E	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			// The two entries of width 4 at 0x09A0 and 0x09A4 continue the run from 0x098E through
			// 0x09A7, then single bytes follow at 0x09A8 and 0x09A9.
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09A0	, 4		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09A4	, 4		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09A8	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09A9	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			// After 0x09A9 the table resumes at 0x09AE, leaving 0x09AA to 0x09AD out. From 0x09AE,
			// two single bytes and sixteen two-wide entries run without a gap to 0x09CF.
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09AE	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09AF	, 1		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09B0	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09B2	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09B4	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09B6	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09B8	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09BA	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09BC	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09BE	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09C0	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09C2	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09C4	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09C6	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09C8	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09CA	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09CC	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09CE	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			// 0x09F0 with width 4 ends at 0x09F3, and the next entry starts at 0x09F8, so 0x09F4
			// to 0x09F7 are skipped. 0x09F8 and 0x09FC then cover 0x09F8 to 0x09FF.
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09F0	, 4		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09F8	, 4		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x09FC	, 4		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			// Eight two-wide entries step by 2 and cover 0x0E00 to 0x0E0F without gaps.
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0E00	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0E02	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0E04	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0E06	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0E08	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0E0A	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0E0C	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0E0E	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			// 0x0F00 with width 4 is followed by eight two-wide entries starting at 0x0F10, which
			// leaves 0x0F04 to 0x0F0F unlisted. The two-wide entries run to 0x0F1F.
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0F00	, 4		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0F10	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0F12	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0F14	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0F16	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0F18	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0F1A	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0F1C	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( 0x0F1E	, 2		, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			// 64 two-wide entries step by 2 from 0x0F80. For i = 63 the address is 0x0F80 + 126 =
			// 0x0FFE, so this last run covers 0x0F80 to 0x0FFF and the table ends there.
			address = 0x0F80;
			for ( int i = 0; i < 64; i++ )
			{
				// i * 2 matches the width of 2, so the entries touch without overlapping. The cast
				// to ushort stays in range because the largest value is 0x0FFE.
				_registers.Add( new Common.MotionControls.Parser.ESI.ESC.ESCRegister( (ushort)( address + i * 2 )	, 2	, Common.MotionControls.Parser.ESI.Base.Access_Flag.ReadWrite ) );
			}
		}

	}
}
