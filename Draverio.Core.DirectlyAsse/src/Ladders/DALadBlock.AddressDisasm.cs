/*
 * Converts ladder blocks between their nested tree form, the Thumb instruction lists generated for
 * them, and a compact byte stream used to rebuild the tree. BuildThumbAddress and
 * BuildThumbArrayIndex append instructions through the shared DALadExeContext, which also hands
 * out and takes back scratch registers and collects memory protection tasks. ThumbReindex and
 * ThumbIndexMove keep each block's instruction range in step as the emitted list is renumbered or
 * shifted. WriteDisasmData and Disasm must stay mirror images: a header byte whose high nibble
 * picks And, Or, Branch or Collection and whose low nibble holds a small count, or an escape code
 * followed by a full count, then the children in a fixed order.
 */
using Draverio.Common;
using Draverio.Common.Compile.DirectlyAsse.Values;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.FBDs;
using Draverio.Core.DirectlyAsse.Protects;
using Draverio.Core.DirectlyAsse.STLs;
using Draverio.Core.DirectlyAsse.STs;
using Draverio.Core.DirectlyAsse.Values;
using Draverio.Core.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.Ladders
{
  /// <summary>
  /// 直接编译-梯形图程序块
  /// </summary>
  public partial class DALadBlock
  {
    /// <summary>
    /// 构造Thumb-地址
    /// </summary>
    public static void BuildThumbAddress( IList<DAThumb> list, DALadExeContext exectx, ILadVal val, int rid, string violentlabel = null )
    {
      var device = App.MC.Pro.Device;
      // Register name the result address is loaded into, e.g. rid 2 gives "r2".
      var r = string.Format( "r{0}", rid );
      DAValueAddress addr;
      // Cases are tried in order: ST expression values, argument stores, local stores, constant
      // strings, other constants, then mapped device memory.
      if( val is DAStVirtualLadVal ) // 动态表达式地址
      {
        var sval = (DAStVirtualLadVal)val;
        if( sval is DAStExprVal ) // 虚拟地址
        {
          var daval = (DAStExprVal)sval;
          var s = "DINT";
          // Chooses the load width: FLOAT values are loaded as REAL, every other type as DINT.
          if( val != null && val.Type?.Dat?.E == Enum_IValDataType.FLOAT )
            s = "REAL";
          daval.StBlock.RegisterLoadAddress( list, exectx, daval.ExeTask, s );
          // When the ST block can redirect the result straight into the requested register, the
          // address is already in place and the method returns early.
          if( daval.StBlock.RegisterRedirectRi( list, exectx, daval.ExeTask, rid ) )
            return;
        }
        // Otherwise the expression's value sits in its own register, so a MOV copies it only when
        // that register differs from the requested one.
        if( rid != sval.RID )
          exectx.Add( list, new DAThumb( Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None )
          { Operands = { r, "r" + sval.RID } } );
      }
      else if( val?.Store?.Parent is ILadArgVal ) // 动态参数地址
      {
        var lval = val.Store.Parent as ILadArgVal;
        var ad = new DALoadArgumentAddress( r, lval, exectx.Spi ) { Store = val.Store };
        // An auxiliary register is taken when the argument has a special use, or when it is
        // realized and the store is array-indexed.
        if( lval.SpUse != Enum_LadArgSpecialUse.None || lval.IsRealize && val.Store.IsArrayIndex )
          ad.AuxRegister = exectx.UsingRegisterBegin_FreeFirst( list );
        exectx.Add( list, ad );
        // Releases the auxiliary register only after the load instruction is added, so the
        // register stays reserved while the load uses it.
        if( !string.IsNullOrEmpty( ad.AuxRegister ) )
          exectx.UsingRegisterEnd( list, ad.AuxRegister );
      }
      else if( val?.Store?.Parent is ILadLocalVal ) // 动态局部变量地址
      {
        var lval = val.Store.Parent as ILadLocalVal;
        exectx.Add( list, new DALoadLocalAddress( r, lval, exectx.Spi ) );
      }
      else if( val.IsConstString ) // 常量字符串
      {
        var text = val.GetText();
        // The string text is emitted in quotes as the operand and the instruction loads its
        // address, not its characters.
        exectx.Add( list, new DAThumb( Enum_DAThumb.MOV_STRING_ADDRESS, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None )
        { Operands = { r, string.Format( "\"{0}\"", text ) } } );
      }
      else if( val.IsConst ) // 常量
      {
        // The constant's binary form becomes a "#" immediate whose address the MOV_CONST_ADDRESS
        // instruction loads.
        var kval = val.Store.GetBinary();
        exectx.Add( list, new DAThumb( Enum_DAThumb.MOV_CONST_ADDRESS, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None )
        { Operands = { r, string.Format( "#{0}", kval ) } } );
      }
      else
      {
        var dmap = App.DAS.ValueMap;
        // A value with no store falls back to base type X for the lookup; the next check still
        // treats a missing store as unmapped.
        addr = dmap.GetAddress( val?.Store?.Bas?.E ?? Enum_IValBaseType.X ) as DAValueAddress;
        // An unmapped base type or a missing store yields address 0 in the target register instead
        // of an exception.
        if( val?.Store == null || addr == null )
        {
          exectx.Add( list, new DAThumb( Enum_DAThumb.MOV, Enum_DAThumb_Size.S, Enum_DAThumb_Condition.None )
          { Operands = { r, "#0" } } );
        }
        else
        {
          addr.BuildThumbAddress( list, exectx, val, r );

          // 加入内存访问保护
          if( !string.IsNullOrEmpty( violentlabel ) )
          {
            var mptask = default( MemoryProtectTask );
            // A scratch register is requested only from free registers; if none is free the task
            // records -1 as its temporary register.
            var raux = exectx.UsingRegisterBegin_FreeOnly( list );
            mptask.Range = val.Store.Bas.E;
            mptask.RiAddress = rid;
            // The register number is parsed from the scratch register name after SafeSub(1).
            mptask.RiTempory = string.IsNullOrEmpty( raux ) ? -1 : int.Parse( raux.SafeSub( 1 ) );
            // CAN module output is flagged only when the device exists, has a CAN module and the
            // store's base type is YCAN.
            mptask.IsCANModuleOutput = device != null && device.CANModule && val.Store.Bas.E == Enum_IValBaseType.YCAN;
            // Plain fixed addresses are marked so the check can skip the address assertion;
            // indexed or Vz stores keep it.
            mptask.IsNotAssertAddress = !val.Store.IsVz && !val.Store.IsArrayIndex;
            // Equal tasks are listed once, so many accesses to the same range share one check
            // routine.
            if( !exectx.MpTasks.Contains( mptask ) )
              exectx.MpTasks.Add( mptask );
            // Calls the check routine named by the task's text; the CBZ below then branches to the
            // violation label when the address register is zero after the call.
            exectx.Add( list, new DAThumb( Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None )
            { Operands = { mptask.ToString() } } );
            // The scratch register is handed back before the CBZ, which only reads the address
            // register.
            if( !string.IsNullOrEmpty( raux ) )
              exectx.UsingRegisterEnd( list, raux );
            exectx.Add( list, new DAThumb( Enum_DAThumb.CBZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None )
            { Operands = { "r" + rid, violentlabel } } );
          }
        }
      }
    }
    /// <summary>
    /// 构造Thumb-地址到index切片
    /// </summary>
    public static void BuildThumbAddressSi( IList<DAThumb> list, DALadExeContext exectx, ILadVal val, int rid, int sid )
    {
      // Loads the address into register rid first, then BuildThumbR2S moves it from that register
      // into slot sid.
      BuildThumbAddress( list, exectx, val, rid );
      BuildThumbR2S( list, exectx, rid, sid );
    }

    /// <summary>
    /// 构造Thumb-地址索引过程
    /// </summary>
    public static void BuildThumbArrayIndex( IList<DAThumb> list, DALadExeContext exectx, IValStore store, string adr, string aux )
    {
      // Size is the byte span of one element and scales the index into a byte offset.
      var size = DAValueAddress.GetAddressSpan( store.Dat );
      DAThumb th;
      // Base type M means the index is a constant: Vzi is used directly instead of being read from
      // memory.
      if( store.Vzb.E == Enum_IValBaseType.M ) // 非数组索引
      {
        th = new DAThumb( Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None );
        th.Operands.Add( aux );
        // Constant byte offset is size times Vzi, e.g. size 4 and Vzi 3 give "#12" added to the
        // address register.
        th.Operands.Add( string.Format( "#{0}", size * store.Vzi ) );
        exectx.Add( list, th );
        th = new DAThumb( Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None );
        th.Operands.Add( adr );
        th.Operands.Add( aux );
        exectx.Add( list, th );
      }
      else
      {
        var vb = store.Vzb;
        var map = App.DAS.ValueMap;
        var vaddr = map.GetAddress( vb.E );
        // With no mapped address for the index area no instruction is emitted, so the address
        // register is left without any offset.
        if( vaddr == null ) return;
        var vloc = vaddr.Address;
        // Index registers are 16-bit words, so entry Vzi lies at base + Vzi*2; e.g. base 4096 and
        // Vzi 5 give 4106.
        vloc += (uint)( store.Vzi * 2 );
        th = new DAThumb( Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None );
        th.Operands.Add( aux );
        th.Operands.Add( string.Format( "#{0}", vloc ) );
        exectx.Add( list, th );
        // Loads the index value as a halfword from that address into the auxiliary register.
        th = new DAThumb( Enum_DAThumb.LDR, Enum_DAThumb_Size.H, Enum_DAThumb_Condition.None );
        th.Operands.Add( aux );
        th.Operands.Add( string.Format( "[{0}]", aux ) );
        exectx.Add( list, th );
        // Scales the index to bytes by shifting: size 4 shifts by 2, any other size above 1 by 1,
        // and size 1 needs no shift.
        if( size > 1 )
        {
          th = new DAThumb( Enum_DAThumb.LSL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None );
          th.Operands.Add( aux );
          th.Operands.Add( aux );
          th.Operands.Add( string.Format( "#{0}", size == 4 ? 2 : 1 ) );
          exectx.Add( list, th );
        }
        th = new DAThumb( Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None );
        th.Operands.Add( adr );
        th.Operands.Add( aux );
        exectx.Add( list, th );
      }
    }

    #region ThumbReindex(DALadExeContext exectx) 索引重排
    /// <summary>
    /// 索引重排
    /// </summary>
    /// <param name="exectx"></param>
    public void ThumbReindex( DALadExeContext exectx )
    {
      var a = thumbindex;
      var b = thumbindex + thumbcount;
      // Maps the start through the reindex table: negative values stay as they are and positions
      // past the table's end map to the context's current ThumbIndex.
      a = a < 0 ? a : a >= exectx.ThumbReindics.Count() ? exectx.ThumbIndex : exectx.ThumbReindics[a];
      // The end position is mapped the same way so the count can be recomputed from mapped ends.
      b = b < 0 ? b : b >= exectx.ThumbReindics.Count() ? exectx.ThumbIndex : exectx.ThumbReindics[b];
      thumbindex = a;
      // E.g. index 3, count 2, table[3]=5 and table[5]=9 give index 5 and count 4.
      thumbcount = b - a;
      // The disassembly unit mirrors this block's range, so it is updated to match.
      if( daunit != null )
      {
        daunit.ThumbIndex = thumbindex;
        daunit.ThumbCount = thumbcount;
      }
      // Children and STL or FBD sub-blocks remap their own ranges against the same table.
      foreach( var i in items )
        i.ThumbReindex( exectx );
      stlblock?.ThumbReindex( exectx );
      fbdblock?.ThumbReindex( exectx );
    }
    /// <summary>
    /// 索引移动
    /// </summary>
    /// <param name="delta"></param>
    public void ThumbIndexMove( int delta )
    {
      // Shifts this block and every nested range by the same delta, keeping their relative
      // positions.
      thumbindex += delta;
      if( daunit != null )
        daunit.ThumbIndex += delta;
      foreach( var i in items )
        i.ThumbIndexMove( delta );
      stlblock?.ThumbIndexMove( delta );
      fbdblock?.ThumbIndexMove( delta );
    }
    #endregion
    #region GetGlobalMemorySize()
    /// <summary>
    /// 获得全局内存大小（字节数）
    /// </summary>
    /// <returns></returns>
    public int GetGlobalMemorySize()
    {
      // STL and FBD networks keep their memory needs in their own sub-blocks; a missing sub-block
      // counts as 0.
      if( net.ProgType == Enum_ProgramType.STL )
        return stlblock?.GetGlobalMemorySize() ?? 0;
      if( net.ProgType == Enum_ProgramType.FBD )
        return fbdblock?.GetGlobalMemorySize() ?? 0;

      var num = 0;
      if( items != null )
      {
        foreach( var i in items )
          num += i.GetGlobalMemorySize();
      }
      if( e == Enum_DALadBlock.Branch )
      {
        // 除去第一条并联指令，后面存在上升沿输出的支路
        var kn = 0;
        // Starts at 1 so the first branch is skipped, and one extra byte is added however many
        // later branches qualify, e.g. two qualifying branches still add 1.
        for( int i = 1; i < items.Count(); i++ )
          if( (items[i].Flags & Enum_DALadBlock_Flags.OutputWithRisingEdge) != 0 &&
            (items[i].Flags & Enum_DALadBlock_Flags.InputLogic) == 0 )
            kn++;
        if( kn > 0 )
          num++;
      }
      return num;
    }
    #endregion
    #region WriteDisasmData(DADMemoryStream ms, DALadExeContext exectx) 写入键值对应的字节数组
    /// <summary>
    /// 写入键值对应的字节数组
    /// </summary>
    /// <param name="ms"></param>
    /// <param name="exectx"></param>
    public void WriteDisasmData( DADMemoryStream ms, DALadExeContext exectx )
    {
      // STL and FBD networks serialize through their own sub-blocks and write no ladder header.
      if( net.ProgType == Enum_ProgramType.STL )
      {
        stlblock?.WriteDisasmData( ms, exectx );
        return;
      }
      if( net.ProgType == Enum_ProgramType.FBD )
      {
        fbdblock?.WriteDisasmData( ms, exectx );
        return;
      }
      switch( e )
      {
        case Enum_DALadBlock.Empty:
          // An empty block is written as code 0 followed by three zero numbers; Disasm passes code
          // 0 to DisasmOne.
          ms.WriteByte( 0 );
          ms.WriteNumber( 0 );
          ms.WriteNumber( 0 );
          ms.WriteNumber( 0 );
          break;
        case Enum_DALadBlock.One:
          daunit.Write( ms, exectx );
          break;
        case Enum_DALadBlock.Collection:
          // Up to 15 children fit in the header's low nibble, e.g. 7 children give 0x47; more use
          // escape code 0x04 then the full count.
          if( items.Count() <= 0x0f )
            ms.WriteByte( (byte)( 0x40 + items.Count() ) );
          else
          {
            ms.WriteByte( 0x00 + 0x04 );
            ms.WriteNumber( items.Count() );
          }
          foreach( var i in items )
            i.WriteDisasmData( ms, exectx );
          break;
        case Enum_DALadBlock.And:
          // The compact form stores count minus 2, covering 2 to 17 children, e.g. 5 children give
          // 0x13 and Disasm reads (0x13 & 0x0f) + 2 = 5; larger counts use escape 0x01.
          if( items.Count() <= 0x0f + 0x02 )
            ms.WriteByte( (byte)( 0x10 + items.Count() - 0x02 ) );
          else
          {
            ms.WriteByte( 0x00 + 0x01 );
            ms.WriteNumber( items.Count() );
          }
          foreach( var i in items )
            i.WriteDisasmData( ms, exectx );
          break;
        case Enum_DALadBlock.Or:
          {
            var hasex = false;
            var flags = new List<byte>();
            // One flag byte per eight children, e.g. 10 children need 2 bytes.
            while( flags.Count() * 8 < items.Count() )
              flags.Add( 0x00 );
            for( int i = 0; i < items.Count(); i++ )
            {
              var item = items[i];
              // A child is flagged if it has the GlobalSave, OutputLogic or InputConvert flag;
              // child i sets bit i%8 of byte i/8, e.g. child 9 sets bit 1 of byte 1.
              if( ( item.flags & Enum_DALadBlock_Flags.GlobalSave ) != 0 ||
                ( item.flags & Enum_DALadBlock_Flags.OutputLogic ) != 0 ||
                ( item.flags & Enum_DALadBlock_Flags.InputConvert ) != 0 )
              {
                var fi = i / 8;
                var fr = i % 8;
                hasex = true;
                flags[fi] = (byte)( flags[fi] | ( 1 << fr ) );
              }
            }

            // The compact header carries no flag bytes, so it is used only when no child is
            // flagged; otherwise escape 0x02, the count and every flag byte are written.
            if( items.Count() <= 0x0f + 0x02 && !hasex )
              ms.WriteByte( (byte)( 0x20 + items.Count() - 0x02 ) );
            else
            {
              ms.WriteByte( 0x00 + 0x02 );
              ms.WriteNumber( items.Count() );
              foreach( var f in flags )
                ms.WriteByte( f );
            }
            // Flagged children are written first in index order, then the unflagged ones, and
            // DisasmOr reads them back in the same order.
            for( int fi = 0; fi < flags.Count(); fi++ )
            {
              var fd = flags[fi];
              for( int fr = 0; fr < 8; fr++ )
              {
                if( ( ( fd >> fr ) & 1 ) != 0 )
                {
                  var i = ( fi << 3 ) + fr;
                  if( i >= 0 && i < items.Count() )
                    items[i].WriteDisasmData( ms, exectx );
                }
              }
            }
            for( int i = 0; i < items.Count(); i++ )
            {
              var item = items[i];
              var fi = i >> 3;
              var fr = i & 7;
              if( fi < 0 || fi >= flags.Count() ||
                ( ( flags[fi] >> fr ) & 1 ) == 0 )
                item.WriteDisasmData( ms, exectx );
            }
          }
          break;
        case Enum_DALadBlock.Ex:
          {
            var item = items.LastOrDefault();
            // Code 6 starts this layout, followed by a type byte for the last item's unit; types
            // not listed write no type byte.
            ms.WriteByte( 6 );
            switch( item.one.Type.E )
            {
              case Enum_ILadUnitType.MIS_STT: ms.WriteByte( 32 ); break;
              case Enum_ILadUnitType.MIS_STT_EXS: ms.WriteByte( 33 ); break;
              case Enum_ILadUnitType.MIS_CAN: ms.WriteByte( 34 ); break;
              case Enum_ILadUnitType.MIS_485: ms.WriteByte( 35 ); break;
              case Enum_ILadUnitType.MIS_232: ms.WriteByte( 36 ); break;
            }
            // The last item's unit operand texts are written, then the remaining items, all but
            // the last, follow with their count.
            ms.WriteNumber( item.one.Count );
            for( int i = 0; i < item.one.Count; i++ )
            {
              var val = item.one[i];
              ms.WriteString( val.Text );
            }
            ms.WriteNumber( items.Count() - 1 );
            for( int i = 0; i < items.Count() - 1; i++ )
              items[i].WriteDisasmData( ms, exectx );
          }
          break;
        case Enum_DALadBlock.Branch:
          // Branch uses the same count-minus-2 nibble as And under high nibble 0x30, and escape
          // 0x03 for more than 17 children.
          if( items.Count() <= 0x0f + 0x02 )
            ms.WriteByte( (byte)( 0x30 + items.Count() - 0x02 ) );
          else
          {
            ms.WriteByte( 0x00 + 0x03 );
            ms.WriteNumber( items.Count() );
          }
          foreach( var i in items )
            i.WriteDisasmData( ms, exectx );
          break;
      }
    }
    #endregion
    #region BuildFromDisasmData(DADMemoryStream ms, DALadExeContext exectx, DADEntry entry, DADAmulate amulate, LadNet net)
    public void BuildFromDisasmData( DADMemoryStream ms, DALadExeContext exectx, DADEntry entry, DADAmulate amulate, LadNet net )
    {
      if( net.ProgType == Enum_ProgramType.STL )
      {
        // STL and FBD sub-blocks are bound to the network's own STL or FBD data before they read
        // the stream.
        stlblock.StlNet = net.StlNet;
        stlblock.BuildFromDisasmData( ms, exectx, entry, amulate );
        return;
      }
      if( net.ProgType == Enum_ProgramType.FBD )
      {
        fbdblock.FbdNet = net.FbdNet;
        // The FBD sub-block starts at origin (0, 1) and is laid out once its contents are read.
        fbdblock.X0 = 0;
        fbdblock.Y0 = 1;
        fbdblock.BuildFromDisasmData( ms, exectx, entry, amulate );
        fbdblock.Arrange( fbdblock.FbdNet );
        return;
      }
      // Ladder content is read first, then ArrangePrepare runs before Arrange.
      Disasm( ms, exectx, entry, amulate, net );
      ArrangePrepare();
      Arrange();
    }
    #endregion
    #region Disasm(DADMemoryStream ms, DALadExeContext exectx, DADEntry entry, DADAmulate amulate, LadNet net) 执行反汇编
    /// <summary>
    /// 执行反汇编
    /// </summary>
    /// <param name="ms"></param>
    /// <param name="exectx"></param>
    /// <param name="entry"></param>
    /// <param name="amulate"></param>
    /// <param name="net"></param>
    public void Disasm( DADMemoryStream ms, DALadExeContext exectx, DADEntry entry, DADAmulate amulate, LadNet net )
    {
      var code = ms.ReadByte();
      // The high nibble selects the block kind; codes 0x00 to 0x0f are special codes, escape codes
      // or single units.
      switch( code & 0xf0 )
      {
        case 0x00:
          switch( code )
          {
            case 0x00: DisasmOne( ms, exectx, entry, amulate, net, code ); break;
            // Escape codes 0x01 to 0x04 are followed by a full count, matching what
            // WriteDisasmData writes for large blocks.
            case 0x01: DisasmAnd( ms, exectx, entry, amulate, ms.ReadNumber(), net ); break;
            case 0x02: DisasmOr( ms, exectx, entry, amulate, ms.ReadNumber(), net, false ); break;
            case 0x03: DisasmBranch( ms, exectx, entry, amulate, ms.ReadNumber(), net ); break;
            case 0x04: DisasmCollection( ms, exectx, entry, amulate, ms.ReadNumber(), net ); break;
            case 0x05: DisasmOne( ms, exectx, entry, amulate, net, code ); break;
            case 0x06: DisasmEx( ms, exectx, entry, amulate, net ); break;
            default:
              // Code 0x07 reads nothing; 0x08 to 0x0f go to DisasmOne along with the code.
              if( code >= 0x08 ) DisasmOne( ms, exectx, entry, amulate, net, code ); // 预留
              break;
          }
          break;
        case 0x10: DisasmAnd( ms, exectx, entry, amulate, ( code & 0x0f ) + 0x02, net ); break;
        // Only the compact Or form passes simplify true, meaning no flag bytes follow the header.
        case 0x20: DisasmOr( ms, exectx, entry, amulate, ( code & 0x0f ) + 0x02, net, true ); break;
        case 0x30: DisasmBranch( ms, exectx, entry, amulate, ( code & 0x0f ) + 0x02, net ); break;
        // Collection counts are stored as is, without the offset of 2 used by And, Or and Branch.
        case 0x40: DisasmCollection( ms, exectx, entry, amulate, code & 0x0f, net ); break;
        default:
          // Every code from 0x50 up is a single unit and the code is passed on to be read there.
          DisasmOne( ms, exectx, entry, amulate, net, code );
          break;
      }
    }
    #endregion
    #region DisasmOne/DisasmCollection/DisasmAnd/DisasmOr 执行反汇编-单体与结构
    /// <summary>
    /// 执行反汇编-单体执行单元
    /// </summary>
    /// <param name="ms"></param>
    /// <param name="exectx"></param>
    /// <param name="entry"></param>
    /// <param name="amulate"></param>
    /// <param name="net"></param>
    /// <param name="code"></param>
    public void DisasmOne( DADMemoryStream ms, DALadExeContext exectx, DADEntry entry, DADAmulate amulate, LadNet net, byte code )
    {
      // An existing unit is reused; one is created only the first time.
      if( daunit == null )
        daunit = new DALadDisasmUnit( null );
      daunit.Read( ms, exectx, entry, amulate, net, code );
      // The block takes its instruction range and unit from what the disassembly unit read.
      thumbindex = daunit.ThumbIndex;
      thumbcount = daunit.ThumbCount;
      one = daunit.One;
      this.net = net;
      // No unit read means the block is Empty, matching how WriteDisasmData writes an Empty block.
      e = one == null ? Enum_DALadBlock.Empty : Enum_DALadBlock.One;
    }
    /// <summary>
    /// 执行反汇编-集成结构
    /// </summary>
    /// <param name="ms"></param>
    /// <param name="exectx"></param>
    /// <param name="entry"></param>
    /// <param name="amulate"></param>
    /// <param name="count"></param>
    /// <param name="net"></param>
    public void DisasmCollection( DADMemoryStream ms, DALadExeContext exectx, DADEntry entry, DADAmulate amulate, int count, LadNet net )
    {
      for( int i = 0; i < count; i++ )
      {
        var blk = new DALadBlock();
        // Children get this block's parent, not this block, as their parent.
        blk.parent = parent;
        blk.Disasm( ms, exectx, entry, amulate, net );
        // Children are appended to the existing list in stream order.
        items.Add( blk );
      }
      e = Enum_DALadBlock.Collection;
      this.net = net;
    }
    /// <summary>
    /// 执行反汇编-串联结构
    /// </summary>
    /// <param name="ms"></param>
    /// <param name="exectx"></param>
    /// <param name="entry"></param>
    /// <param name="amulate"></param>
    /// <param name="count"></param>
    /// <param name="net"></param>
    public void DisasmAnd( DADMemoryStream ms, DALadExeContext exectx, DADEntry entry, DADAmulate amulate, int count, LadNet net )
    {
      for( int i = 0; i < count; i++ )
      {
        var blk = new DALadBlock();
        blk.parent = parent;
        blk.Disasm( ms, exectx, entry, amulate, net );
        items.Add( blk );
      }
      // Reads the same way as DisasmCollection and differs only in the resulting block kind.
      e = Enum_DALadBlock.And;
      this.net = net;
    }
    /// <summary>
    /// 执行反汇编-并联结构
    /// </summary>
    /// <param name="ms"></param>
    /// <param name="exectx"></param>
    /// <param name="entry"></param>
    /// <param name="amulate"></param>
    /// <param name="count"></param>
    /// <param name="net"></param>
    /// <param name="simplify"></param>
    public void DisasmOr( DADMemoryStream ms, DALadExeContext exectx, DADEntry entry, DADAmulate amulate, int count, LadNet net, bool simplify )
    {
      var flags = new List<byte>();
      // Only the escaped form carries flag bytes, one per eight children; in the compact form the
      // list stays empty.
      if( !simplify )
        while( flags.Count() * 8 < count )
          flags.Add( ms.ReadByte() );
      // All children are created first so flagged ones can be filled at their own positions before
      // the rest are read.
      for( int i = 0; i < count; i++ )
      {
        var blk = new DALadBlock();
        blk.parent = parent;
        items.Add( blk );
      }
      // Flagged children are read first in index order, matching the order WriteDisasmData wrote
      // them.
      for( int i = 0; i < flags.Count(); i++ )
      {
        var fd = flags[i];
        for( int j = 0; j < 8; j++ )
        {
          if( ( ( fd >> j ) & 1 ) != 0 )
          {
            var k = ( i << 3 ) + j;
            if( k >= 0 && k < items.Count() )
              items[k].Disasm( ms, exectx, entry, amulate, net );
          }
        }
      }
      for( int i = 0; i < count; i++ )
      {
        var blk = items[i];
        var fi = i >> 3;
        var fr = i & 7;
        // Children with no flag byte, or whose bit is clear, are read next, so with an empty flag
        // list every child is read in order.
        if( fi < 0 || fi >= flags.Count() ||
          ( ( flags[fi] >> fr ) & 1 ) == 0 )
          blk.Disasm( ms, exectx, entry, amulate, net );
      }
      e = Enum_DALadBlock.Or;
      this.net = net;
    }
    #endregion
  }
}
