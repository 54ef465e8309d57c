/*
 * Generates ARM Thumb bounds-check routines, one for each queued memory protection task, either as
 * GNU assembler text written to a file or as instruction lists handed to the machine coder. Each
 * routine compares the register named by the task's RiAddress against the [start, end) span of the
 * task's value area. That span is read from a word table placed after the code, and if the address
 * falls inside it the routine returns with the address unchanged. Otherwise it may try a second
 * span; if that also fails, it sets two flag bytes in the M area, stores a code in an SM cell and
 * zeroes the address register. Tasks are collected in Tasks first, and which generator yields
 * results depends on whether a fresh DALadExeContext exposes an OtherASM backend.
 */
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;
using Draverio.Common;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Ladders;
using Draverio.Core.DirectlyAsse.Machines;
using Draverio.Core.DirectlyAsse.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Draverio.Core.DirectlyAsse.Protects
{
    /// <summary>
    /// Holds the tasks to protect and keeps no other state; device, address map and attributes are
    /// read from App on every call, so those must be set up before any generation method runs.
    /// </summary>
    public class MemoryProtectSystem
    {
        // 任务列表
        private HashSet<MemoryProtectTask> tasks;

        public MemoryProtectSystem( )
        {
            // Entries that are equal by the task type's own equality collapse into one, so each
            // distinct task yields exactly one routine.
            this.tasks = new HashSet<MemoryProtectTask>( );
        }

        /// <summary>
        /// 任务列表.
        /// </summary>
        public ISet<MemoryProtectTask> Tasks
        {
            get
            {
                // Returns the live set rather than a copy, so callers add and remove tasks
                // directly and the next generation run sees those changes.
                return this.tasks;
            }
        }

        /// <summary>
        /// 写入存储保护.
        /// </summary>
        public void WriteFile(string filename)
        {
            // The cast throws if App.DAS holds another type; the address map and attribute
            // directives come from this object.
            var das = ( DASystem ) App.DAS;
            string dir = Path.GetDirectoryName( filename );
            if( !Directory.Exists( dir ) )
                Directory.CreateDirectory( dir );
            // Append is false, so an existing file at this path is replaced.
            StreamWriter sw = new StreamWriter( filename, false );
            var device = App.MC.Pro.Device;
            sw.WriteLine( ".syntax unified" );
            // Target attribute directives from the system are copied verbatim between the two
            // syntax lines.
            foreach( var v in das.SAttrs )
                sw.WriteLine( v );
            sw.WriteLine( ".syntax unified" );
            sw.WriteLine( ".file   \"{0}\"", filename );
            foreach( var v in tasks ) {
                // The task's own value area supplies the span being checked, while the M and SM
                // areas hold the fixed flag and code cells written on failure.
                var vaData = das.ValueMap.Addresses[v.Range];
                var vaFlag = das.ValueMap.Addresses[ Enum_IValBaseType.M ];
                var vaBoard = das.ValueMap.Addresses[ Enum_IValBaseType.SM ];
                // The task's Range needs a matching entry in device.Vals, because val is used
                // directly on the next line.
                var val = device.Vals.FirstOrDefault( _val => _val.E == v.Range );
                int nDataSize = val.DefaultDataType.SizeOf;
                int nVBSizeOf = 2;
                // Flags are bytes on RT1061 and 4-byte cells elsewhere, so flag 8173 lies at
                // M+8173 on RT1061 and at M+32692 otherwise.
                int nFlagSizeOf = device.IsRT1061 ? 1 : 4;
                // Register names come from the task, e.g. RiAddress 3 gives r3; every path
                // overwrites the temporary register, and the failure path also overwrites the
                // address register.
                var strAddress = "r" + v.RiAddress;
                var strTemporary = "r" + v.RiTempory;
                // Outside RT1061 a WORD element takes 4 bytes instead of its declared size, so 100
                // WORD values give an end of start+400.
                if( !device.IsRT1061 && val.DefaultDataType.E == Draverio.Common.Programs.Values.Enum_IValDataType.WORD )
                    nDataSize = 4;
                // The task's ToString text becomes the section, symbol and label prefix, so it has
                // to be a valid assembler name that differs from task to task.
                sw.WriteLine( ".section .text.{0},\"ax\",%progbits", v ); // 节
                sw.WriteLine( ".align 2" ); // 对齐
                sw.WriteLine( ".global {0}", v ); // 全局
                sw.WriteLine( ".thumb" ); // thumb
                sw.WriteLine( ".thumb_func" ); // thumb 函数
                sw.WriteLine( ".type {0}, %function", v ); // 函数
                sw.WriteLine( "{0}:", v ); // 标记
                // The comparisons are signed: below word 0 or at or above word 1 branches out, and
                // start <= address < end returns at once.
                sw.WriteLine( "ldr {1}, .{0}_Words", v, strTemporary ); // 检查 首
                sw.WriteLine( "cmp {0},{1}", strAddress, strTemporary );
                sw.WriteLine( "blt .{0}_OutOfRange", v );
                sw.WriteLine( "ldr {1}, .{0}_Words+4", v, strTemporary ); // 检查 尾
                sw.WriteLine( "cmp {0},{1}", strAddress, strTemporary );
                sw.WriteLine( "bge .{0}_OutOfRange", v );
                sw.WriteLine( "bx lr" ); // 返回
                sw.WriteLine( ".{0}_OutOfRange:", v );
                // Offsets +20 and +24 are table entries 5 and 6, which are emitted only in this
                // branch and the TS branch, matching the conditional words at the end.
                if( val.HasEx ) { // 标记非扩展检查
                    sw.WriteLine( "ldr {1}, .{0}_Words+20", v, strTemporary );
                    sw.WriteLine( "cmp {0},{1}", strAddress, strTemporary );
                    sw.WriteLine( "blt .{0}_OutOfExRange", v );
                    sw.WriteLine( "ldr {1}, .{0}_Words+24", v, strTemporary );
                    sw.WriteLine( "cmp {0},{1}", strAddress, strTemporary );
                    sw.WriteLine( "bge .{0}_OutOfExRange", v );
                    sw.WriteLine( "bx lr" );
                    sw.WriteLine( ".{0}_OutOfExRange:", v );
                } else if( v.Range == Enum_IValBaseType.TS ) { // 32开关检查
                    sw.WriteLine( "ldr {1}, .{0}_Words+20", v, strTemporary );
                    sw.WriteLine( "cmp {0},{1}", strAddress, strTemporary );
                    sw.WriteLine( "blt .{0}_OutOf32Range", v );
                    sw.WriteLine( "ldr {1}, .{0}_Words+24", v, strTemporary );
                    sw.WriteLine( "cmp {0},{1}", strAddress, strTemporary );
                    sw.WriteLine( "bge .{0}_OutOf32Range", v );
                    sw.WriteLine( "bx lr" );
                    sw.WriteLine( ".{0}_OutOf32Range:", v );
                }
                // Reached when no span matched: byte 1 goes to flags 8173 and 8174, halfword 123
                // to SM cell 8176, and the address register is then set to 0 for the caller.
                sw.WriteLine( "ldr {1}, .{0}_Words+8", v, strAddress ); // 选中变址标记开关
                sw.WriteLine( "movs {0},#1", strTemporary );
                sw.WriteLine( "strb {0},[{1}]", strTemporary, strAddress );
                sw.WriteLine( "ldr {1}, .{0}_Words+12", v, strAddress ); // 选中变址标记开关
                sw.WriteLine( "movs {0},#1", strTemporary );
                sw.WriteLine( "strb {0},[{1}]", strTemporary, strAddress );
                sw.WriteLine( "ldr {1}, .{0}_Words+16", v, strAddress ); // #123 变址虚拟开关
                sw.WriteLine( "movs {0},#123", strTemporary );
                sw.WriteLine( "strh {0},[{1}]", strTemporary, strAddress );
                sw.WriteLine( "movs {0},#0", strAddress ); // 标记 *address = 0
                sw.WriteLine( "bx lr" ); // 返回
                sw.WriteLine( ".align 2" ); // 对齐
                // Layout: word 0 start, word 1 end, words 2 and 3 flag addresses, word 4 the SM
                // cell, then optional words 5 and 6 for the second span; the preceding .align 2
                // keeps these ldr literals word aligned.
                sw.WriteLine( ".{0}_Words:", v ); // 字表开始
                sw.WriteLine( ".word {0}", vaData.Address );
                sw.WriteLine( ".word {0}", vaData.Address + val.Count * nDataSize );
                sw.WriteLine( ".word {0}", vaFlag.Address + 8173 * nFlagSizeOf );
                sw.WriteLine( ".word {0}", vaFlag.Address + 8174 * nFlagSizeOf );
                // SM cells are 2 bytes, so cell 8176 lies 16352 bytes past the SM base.
                sw.WriteLine( ".word {0}", vaBoard.Address + 8176 * nVBSizeOf );
                if( val.HasEx ) {
                    sw.WriteLine( ".word {0}", vaData.AddressEx );
                    sw.WriteLine( ".word {0}", vaData.AddressEx + val.ECount * nDataSize );
                } else if( v.Range == Enum_IValBaseType.TS ) {
                    sw.WriteLine( ".word {0}", vaData.AddressEx );
                    sw.WriteLine( ".word {0}", vaData.AddressEx + 224 );
                }
                // The size directive covers the code and the word table, measured from the
                // function label.
                sw.WriteLine( ".size\t{0}, .-{0}", v ); // 函数
            }
            sw.Close( );
        }

        /// <summary>
        /// 取机器码
        /// </summary>
        public IList<DAMachineCodeProgram> GetMachinePrograms( )
        {
            var rst = new List<DAMachineCodeProgram>( );
            var dmc = new DAMachineCoder( );
            var das = ( DASystem ) App.DAS;
            var device = App.MC.Pro.Device;
            // A fresh context decides the backend: when it exposes OtherASM this method returns an
            // empty list, and GetMachinePrograms_OtherASM produces the routines instead.
            var context = new DALadExeContext( );
            if( context.OtherASM != null )
                return rst;
            foreach( var v in tasks ) {
                // Each task gets its own instruction list, and dat is reused as the builder for
                // each next instruction.
                List<DAThumb> lis = new List<DAThumb>( );
                DAThumb dat = null;
                var vaData = das.ValueMap.Addresses[ v.Range ];
                var vaFlag = das.ValueMap.Addresses[ Enum_IValBaseType.M ];
                var vaBoard = das.ValueMap.Addresses[ Enum_IValBaseType.SM ];
                var val = device.Vals.FirstOrDefault( _val => _val.E == v.Range );
                int nDataSize = val.DefaultDataType.SizeOf;
                int nVBSizeOf = 2;
                int nFlagSizeOf = device.IsRT1061 ? 1 : 4;
                var strAddress = "r" + v.RiAddress;
                var strTemporary = "r" + v.RiTempory;
                string labWords = string.Format( ".{0}_Words", v );
                // The _Words_End label closes the word zone built at the end, and all labels carry
                // the task's text so routines for different tasks don't clash.
                string labWordsExt = string.Format( ".{0}_Words_End", v );
                string labOutOfRange = string.Format( ".{0}_OutOfRange", v );
                if( !device.IsRT1061 && val.DefaultDataType.E == Draverio.Common.Programs.Values.Enum_IValDataType.WORD )
                    nDataSize = 4;
                // A CAN module output first loads table word 5, then reads the 32-bit value at
                // that flag address; if it is zero, CBZ skips every range check and jumps to the
                // disabled path appended after the final return.
                if( v.IsCANModuleOutput ) {
                    string labOutputDisabled = string.Format( ".{0}_OutputDisabled", v );
                    dat = new DAThumb( Enum_DAThumb.LDR );
                    dat.Operands.Add( strTemporary );
                    dat.Operands.Add( labWords + "+20" );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.LDR );
                    dat.Operands.Add( strTemporary );
                    dat.Operands.Add( string.Format( "[{0}, #0]", strTemporary ) );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.CBZ );
                    dat.Operands.Add( strTemporary );
                    dat.Operands.Add( labOutputDisabled );
                    lis.Add( dat );
                }
                // With IsNotAssertAddress set no checks are built, so the body is only the shared
                // return, preceded by the CAN gate when that applies.
                if( !v.IsNotAssertAddress ) {
                    // 检查 首
                    dat = new DAThumb( Enum_DAThumb.LDR );
                    dat.Operands.Add( strTemporary );
                    dat.Operands.Add( labWords );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.CMP );
                    dat.Operands.Add( strAddress );
                    dat.Operands.Add( strTemporary );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.B, _enumcond: Enum_DAThumb_Condition.LT );
                    dat.Operands.Add( labOutOfRange );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.LDR );
                    dat.Operands.Add( strTemporary );
                    dat.Operands.Add( labWords + "+4" );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.CMP );
                    dat.Operands.Add( strAddress );
                    dat.Operands.Add( strTemporary );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.B, _enumcond: Enum_DAThumb_Condition.GE );
                    dat.Operands.Add( labOutOfRange );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.BX );
                    dat.Operands.Add( "lr" );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.LABEL );
                    dat.Operands.Add( labOutOfRange );
                    lis.Add( dat );
                    // 检查 扩展区
                    if( val.HasEx ) {
                        string labOutOfExRange = string.Format( ".{0}_OutOfExRange", v );
                        dat = new DAThumb( Enum_DAThumb.LDR );
                        dat.Operands.Add( strTemporary );
                        dat.Operands.Add( labWords + "+24" );
                        lis.Add( dat );
                        dat = new DAThumb( Enum_DAThumb.CMP );
                        dat.Operands.Add( strAddress );
                        dat.Operands.Add( strTemporary );
                        lis.Add( dat );
                        dat = new DAThumb( Enum_DAThumb.B, _enumcond: Enum_DAThumb_Condition.LT );
                        dat.Operands.Add( labOutOfExRange );
                        lis.Add( dat );
                        dat = new DAThumb( Enum_DAThumb.LDR );
                        dat.Operands.Add( strTemporary );
                        dat.Operands.Add( labWords + "+28" );
                        lis.Add( dat );
                        dat = new DAThumb( Enum_DAThumb.CMP );
                        dat.Operands.Add( strAddress );
                        dat.Operands.Add( strTemporary );
                        lis.Add( dat );
                        dat = new DAThumb( Enum_DAThumb.B, _enumcond: Enum_DAThumb_Condition.GE );
                        dat.Operands.Add( labOutOfExRange );
                        lis.Add( dat );
                        dat = new DAThumb( Enum_DAThumb.BX );
                        dat.Operands.Add( "lr" );
                        lis.Add( dat );
                        dat = new DAThumb( Enum_DAThumb.LABEL );
                        dat.Operands.Add( labOutOfExRange );
                        lis.Add( dat );
                    } else if( v.Range == Enum_IValBaseType.TS ) {
                        // Same check as the extended span, but the label differs and the bounds
                        // come from the fixed 224-byte TS span in the table.
                        string labOutOfExRange = string.Format( ".{0}_OutOf32Range", v );
                        dat = new DAThumb( Enum_DAThumb.LDR );
                        dat.Operands.Add( strTemporary );
                        dat.Operands.Add( labWords + "+24" );
                        lis.Add( dat );
                        dat = new DAThumb( Enum_DAThumb.CMP );
                        dat.Operands.Add( strAddress );
                        dat.Operands.Add( strTemporary );
                        lis.Add( dat );
                        dat = new DAThumb( Enum_DAThumb.B, _enumcond: Enum_DAThumb_Condition.LT );
                        dat.Operands.Add( labOutOfExRange );
                        lis.Add( dat );
                        dat = new DAThumb( Enum_DAThumb.LDR );
                        dat.Operands.Add( strTemporary );
                        dat.Operands.Add( labWords + "+28" );
                        lis.Add( dat );
                        dat = new DAThumb( Enum_DAThumb.CMP );
                        dat.Operands.Add( strAddress );
                        dat.Operands.Add( strTemporary );
                        lis.Add( dat );
                        dat = new DAThumb( Enum_DAThumb.B, _enumcond: Enum_DAThumb_Condition.GE );
                        dat.Operands.Add( labOutOfExRange );
                        lis.Add( dat );
                        dat = new DAThumb( Enum_DAThumb.BX );
                        dat.Operands.Add( "lr" );
                        lis.Add( dat );
                        dat = new DAThumb( Enum_DAThumb.LABEL );
                        dat.Operands.Add( labOutOfExRange );
                        lis.Add( dat );
                    }
                    // 选中变址标记
                    // 选中变址寄存器
                    // 标记 *address = 0
                    dat = new DAThumb( Enum_DAThumb.LDR );
                    dat.Operands.Add( strAddress );
                    dat.Operands.Add( labWords + "+8" );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.MOV );
                    dat.Operands.Add( strTemporary );
                    dat.Operands.Add( "#1" );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.STR, Enum_DAThumb_Size.B );
                    dat.Operands.Add( strTemporary );
                    dat.Operands.Add( string.Format( "[{0}]", strAddress ) );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.LDR );
                    dat.Operands.Add( strAddress );
                    dat.Operands.Add( labWords + "+12" );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.MOV );
                    dat.Operands.Add( strTemporary );
                    dat.Operands.Add( "#1" );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.STR, Enum_DAThumb_Size.B );
                    dat.Operands.Add( strTemporary );
                    dat.Operands.Add( string.Format( "[{0}]", strAddress ) );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.LDR );
                    dat.Operands.Add( strAddress );
                    dat.Operands.Add( labWords + "+16" );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.MOV );
                    dat.Operands.Add( strTemporary );
                    dat.Operands.Add( "#123" );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.STR, Enum_DAThumb_Size.H );
                    dat.Operands.Add( strTemporary );
                    dat.Operands.Add( string.Format( "[{0}]", strAddress ) );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.MOV );
                    dat.Operands.Add( strAddress );
                    dat.Operands.Add( "#0" );
                    lis.Add( dat );
                }
                // Shared return: it ends the in-range path when checks exist, or is the whole body
                // when they don't.
                dat = new DAThumb( Enum_DAThumb.BX );
                dat.Operands.Add( "lr" );
                lis.Add( dat );
                // The disabled path differs from the range failure: it stores 124 instead of 123
                // in the SM cell and leaves both flags untouched, but still zeroes the address
                // register.
                if( v.IsCANModuleOutput ) {
                    string labOutputDisabled = string.Format( ".{0}_OutputDisabled", v );
                    dat = new DAThumb( Enum_DAThumb.LABEL );
                    dat.Operands.Add( labOutputDisabled );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.LDR );
                    dat.Operands.Add( strAddress );
                    dat.Operands.Add( labWords + "+16" );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.MOV );
                    dat.Operands.Add( strTemporary );
                    dat.Operands.Add( "#124" );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.STR, Enum_DAThumb_Size.H );
                    dat.Operands.Add( strTemporary );
                    dat.Operands.Add( string.Format( "[{0}]", strAddress ) );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.MOV );
                    dat.Operands.Add( strAddress );
                    dat.Operands.Add( "#0" );
                    lis.Add( dat );
                    dat = new DAThumb( Enum_DAThumb.BX );
                    dat.Operands.Add( "lr" );
                    lis.Add( dat );
                }
                // The zone follows the code, and its order fixes the offsets used above: 0 start,
                // 4 end, 8 and 12 flags, 16 SM cell, 20 CAN enable flag, 24 and 28 second span.
                var dwz = new DAWordZone( labWords, labWordsExt );
                dwz.Items.Add( string.Format( "{0}", vaData.Address ) );
                dwz.Items.Add( string.Format( "{0}", vaData.Address + val.Count * nDataSize ) );
                dwz.Items.Add( string.Format( "{0}", vaFlag.Address + 8173 * nFlagSizeOf ) );
                dwz.Items.Add( string.Format( "{0}", vaFlag.Address + 8174 * nFlagSizeOf ) );
                dwz.Items.Add( string.Format( "{0}", vaBoard.Address + 8176 * nVBSizeOf ) );
                // Flag 8000 lies at M+8000 on RT1061 and M+32000 elsewhere; this word is emitted
                // for every task, whether or not a CAN gate reads it.
                dwz.Items.Add( string.Format( "{0}", vaFlag.Address + 8000 * nFlagSizeOf ) ); // 32开关保持，
                if( val.HasEx ) {
                    dwz.Items.Add( string.Format( "{0}", vaData.AddressEx ) );
                    dwz.Items.Add( string.Format( "{0}", vaData.AddressEx + val.ECount * nDataSize ) );
                } else if( v.Range == Enum_IValBaseType.TS ) {
                    dwz.Items.Add( string.Format( "{0}", vaData.AddressEx ) );
                    dwz.Items.Add( string.Format( "{0}", vaData.AddressEx + 224 ) );
                }
                lis.Add(  dwz );
                // Builds one program per task, named by the task's text; results follow the set's
                // enumeration order.
                var daMCP = dmc.Create( null, v.ToString( ), lis, false );
                rst.Add( daMCP );
            }
            return rst;
        }

        /// <summary>
        /// 取其他东西
        /// </summary>
        /// <returns></returns>
        public IList<IDAOtherASMData> GetMachinePrograms_OtherASM( )
        {
            var rst = new List<IDAOtherASMData>( );
            var context = new DALadExeContext( );
            // This is the opposite of the test in GetMachinePrograms: without an OtherASM backend
            // nothing is produced here.
            if( context.OtherASM == null )
                return rst;
            foreach( var v in tasks ) {
                // Each task goes to the backend with an empty first argument and the same context;
                // tasks for which it returns null are dropped, so the result can be shorter than
                // Tasks.
                var dat = context.OtherASM.ToMemoryProtect( string.Empty, context, v );
                if( dat != null )
                    rst.Add( dat );
            }
            return rst;
        }
    }
}
