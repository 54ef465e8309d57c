/*
 * Packs a list of thumb instructions into unmanaged structs, calls the native NormalizeThumb
 * overload once on them, and rebuilds a DAMachineCodeProgram from the results. Collection thumbs
 * are expanded into their parts, and each instruction gets one StMachineCode with its own thumb,
 * output and operand arrays. Results are read back in instruction order. Every buffer recorded in
 * allocs is freed in the finally block after that; the string buffer is not. Write separately
 * flattens a DADFullTree into a contiguous StFullTree array.
 */
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies.Fulls;
using Draverio.Core.DirectlyAsse.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Draverio.Core.DirectlyAsse.Machines {
    public partial class DAMachineCBooster {

        /// <summary>
        /// Copies one tree node into slot and its children, depth first, from end on; returns the
        /// first free slot after the node's descendants.
        /// </summary>
        private unsafe static StFullTree* Write( DADFullTree tree0, StFullTree* slot, StFullTree* end ) {
            // This node's children go in the block that starts at end, and end then moves past
            // that block so each child can place its own children after it. For a root with two
            // children, where the first child has one child, starting at slot 0 with end 1: the
            // children fill slots 1–2, the grandchild goes to slot 3, and slot 4 is returned. The
            // buffer must therefore hold every node of the tree.
            var children = end;
            slot->children_num = tree0.Children.Count();
            slot->children = (IntPtr)children;
            slot->e = tree0.E;
            slot->binary_start = tree0.BinaryStart;
            slot->binary_count = tree0.BinaryCount;
            slot->group_count = (uint)tree0.GroupCount;
            slot->thumb_template = new StThumb();
            if( tree0.ThumbTemplate != null ) {
                slot->thumb_template.e = tree0.ThumbTemplate.E;
                slot->thumb_template.size = tree0.ThumbTemplate.EnumSize;
                slot->thumb_template.cond = tree0.ThumbTemplate.EnumCond;
            }
            slot->operand_index = tree0.OperandIndex;
            slot->addition = tree0.Addition;
            slot->multiply = tree0.Multiply;
            end += tree0.Children.Count();
            foreach( var child in tree0.Children ) {
                // children++ hands each child the next slot of the block. end is threaded through,
                // so a later sibling's children land after an earlier sibling's descendants.
                end = Write( child, children++, end );
            }
            return end;
        }

        /// <summary>
        /// Hands the instructions to the native assembler (one StMachineCode each, its sub
        /// instructions as thumbs) and builds the program from what it returns: a word zone it
        /// placed before an instruction comes first, then the instruction's own code.
        /// </summary>
        public static DAMachineCodeProgram NormalizeThumb( DALad lad, string entryname, IList<DAThumb> thumblist, bool iscall ) {
            var prog = new DAMachineCodeProgram( entryname );
            var allocs = new List<IntPtr>();
            // A plain thumb becomes a list of one, so every instruction has at least one sub thumb
            // unless a collection yields none.
            var subs = thumblist.Select( t => t is IDAThumbCollection ? ( (IDAThumbCollection)t ).GetThumbs().ToList() : new List<DAThumb> { t } ).ToList();
            // Each operand needs its length plus one byte, with a null operand counting as length
            // zero, and one byte is added overall. For example, operands "r0" and "#4" give 3 + 3
            // + 1 = 7.
            int textsize = subs.SelectMany( s => s ).SelectMany( t => t.Operands ).Sum( o => ( o?.Length ?? 0 ) + 1 ) + 1;
            // Strings stay in str2ptrs for the process, so their buffer is never freed.
            var hg_str = Marshal.AllocHGlobal( textsize );
            // Math.Max(1, …) here and below keeps every buffer at least one element long, so an
            // empty list still gets a real pointer.
            var codes = Marshal.AllocHGlobal( Math.Max( 1, thumblist.Count ) * Marshal.SizeOf<StMachineCode>() );
            allocs.Add( codes );
            try {
                unsafe {
                    var mcs = (StMachineCode*)codes;
                    for( int i = 0; i < thumblist.Count; i++ ) {
                        var n = subs[i].Count;
                        var ths = (StThumb*)Marshal.AllocHGlobal( Math.Max( 1, n ) * Marshal.SizeOf<StThumb>() );
                        var outs = Marshal.AllocHGlobal( Math.Max( 1, n ) * Marshal.SizeOf<StThumbOutput>() );
                        allocs.Add( (IntPtr)ths ); allocs.Add( outs );
                        for( int j = 0; j < n; j++ ) {
                            var dt = DADetailThumb.Create( subs[i][j] );
                            var ops = (StThumbOperand*)Marshal.AllocHGlobal( Math.Max( 1, dt.Items.Count ) * Marshal.SizeOf<StThumbOperand>() );
                            allocs.Add( (IntPtr)ops );
                            for( int k = 0; k < dt.Items.Count; k++ ) {
                                Write( dt.Operands[k], dt.Items[k], ops + k, ref hg_str );
                            }
                            ths[j] = new StThumb { e = dt.E, size = dt.EnumSize, cond = dt.EnumCond, operand_num = dt.Items.Count, operands = (IntPtr)ops };
                        }
                        mcs[i] = new StMachineCode { thumb_num = n, thumbs = (IntPtr)ths, thumb_outputs = outs, status = Enum_DAMachineCodeStatus.Initial };
                    }
                    // The structs in mcs are read only after this call; the address, word_zone and
                    // thumb_outputs fields read below come from the same structs this call was
                    // given.
                    NormalizeThumb( (int)prog.Address, thumblist.Count, codes, iscall ? 1 : 0 );
                    for( int i = 0; i < thumblist.Count; i++ ) {
                        var mc = mcs[i];
                        if( mc.word_zone != IntPtr.Zero ) {
                            var wz = *(StMachineCode*)mc.word_zone;
                            prog.Codes.Add( BuildDAWordZone( wz, BuildWordZone( wz ) ) );
                        }
                        var outs = (StThumbOutput*)mc.thumb_outputs;
                        var code = DAMachineCode.Create( thumblist[i] );
                        if( code is DAMachineCodeCollection ) {
                            var collec = (DAMachineCodeCollection)code;
                            for( int j = 0; j < collec.Items.Count && j < mc.thumb_num; j++ ) {
                                collec.Items[j].Status = outs[j].status;
                                collec.Items[j].Size = outs[j].size;
                                collec.Items[j].Data = outs[j].data;
                            }
                            collec.Address = mc.address;
                            collec.Update();
                        } else {
                            // A non-collection thumb was sent as a list of one, so its single
                            // output is outs[0].
                            code = BuildDACode( thumblist[i], outs[0] );
                        }
                        prog.Codes.Add( code );
                    }
                }
            } finally {
                foreach( var ptr in allocs ) {
                    Marshal.FreeHGlobal( ptr );
                }
            }
            return prog;
        }
    }
}
