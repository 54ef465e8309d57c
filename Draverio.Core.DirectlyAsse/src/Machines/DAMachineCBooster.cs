/*
 * Connects the managed assembler model to a native routine library. It flattens per-opcode
 * candidate trees into unmanaged memory. It encodes operands into the two-word StThumbOperand form
 * and turns native results back into DADetailThumb, DAWordZone and DAMachineCode objects.
 * SetupThumbLookup and SetupArmLookup each build their arrays once, and SetupAsmTrees passes them
 * to native code only after both exist. Write and Parse are inverse encoders that share the static
 * label, symbol and string tables, so an id or string pointer handed out during encoding is the
 * one used when decoding.
 */
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies.Fulls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using static System.Math;

namespace Draverio.Core.DirectlyAsse.Machines {
    /// <summary>
    /// 使用了C++加速的类型。
    /// 三个内存分配：子树节点，操作数，指令输出
    /// </summary>
    public partial class DAMachineCBooster {

        //==============================

        #region 互操作接口

        //==============================

        [DllImport( "OpenGcc.dll" )]
        public static extern void SetupAsmTrees(
            int thumb_list_size, int[] thumb_tree_nums, IntPtr[] thumb_trees, 
            int arm_list_size, int[] arm_tree_nums, IntPtr[] arm_trees );
        [DllImport( "OpenGcc.dll" )]
        public static extern void NormalizeThumb( int start_address, int code_num, IntPtr codes, int is_lad );

        #endregion // Interop
        //==============================

        #region  查表数据结构

        //==============================

        [StructLayout( LayoutKind.Sequential )]
        public struct StThumbOperand {
            /// <summary>
            /// bas holds the operand kind: small values for plain kinds, or the high nibble for
            /// composite kinds with a 28-bit payload. ime holds the value, index, bit mask, id or
            /// string address. Example: address [r3, #8] gives bas 0x1000_0003 and ime 8.
            /// </summary>
            public uint bas;
            public uint ime;
        } // StThumbOperand
        [StructLayout( LayoutKind.Sequential )]
        public struct StThumbOutput {
            /// <summary>
            /// Per-instruction native result. operands points at operand_num StThumbOperand
            /// entries, which BuildThumb decodes. status, address, size and data are copied onto
            /// DAMachineCode by BuildDACode and BuildDAWordZone.
            /// </summary>
            public Enum_DAMachineCodeStatus status;
            public uint address;
            public uint data;
            public uint size;
            public int operand_num;
            public IntPtr operands;
        } // StThumbOutput
        [StructLayout( LayoutKind.Sequential )]
        public struct StThumb {
            /// <summary>
            /// BuildThumb reads only e, size and cond from this template; the operands it decodes
            /// come from the matching StThumbOutput instead.
            /// </summary>
            public Enum_DAThumb e;
            public Enum_DAThumb_Size size;
            public Enum_DAThumb_Condition cond;
            public int operand_num;
            public IntPtr operands;
        } // StThumb
        [StructLayout( LayoutKind.Explicit )]
        public struct StFullTree {
            /// <summary>
            /// These explicit offsets hold only when IntPtr is 4 bytes. children then fills offsets
            /// 4 to 8, and the embedded StThumb of five 4-byte fields fills 24 to 44.
            /// </summary>
            [FieldOffset( 0 )] public int children_num;
            /// <summary>
            /// Points into the same per-opcode unmanaged block that SetupLookup2Arrays allocates
            /// and fills.
            /// </summary>
            [FieldOffset( 4 )] public IntPtr children;
            [FieldOffset( 8 )] public Enum_DADFullTree e;
            [FieldOffset( 12 )] public uint binary_start;
            [FieldOffset( 16 )] public uint binary_count;
            [FieldOffset( 20 )] public uint group_count;
            [FieldOffset( 24 )] public StThumb thumb_template;
            [FieldOffset( 44 )] public int operand_index;
            [FieldOffset( 48 )] public int addition;
            [FieldOffset( 52 )] public int multiply;
        } // StFullTree
        public struct StMachineCode {
            /// <summary>
            /// thumbs and thumb_outputs are parallel arrays of thumb_num entries, and entry i of
            /// each describes the same instruction. BuildDAWordZone subtracts nop_bytes from size.
            /// </summary>
            public int thumb_num;
            public IntPtr thumbs;
            public IntPtr thumb_outputs;
            public Enum_DAMachineCodeStatus status;
            public uint address;
            public uint size;
            public int nop_bytes;
            public int word_zone_id;
            public IntPtr word_zone;
        } // StMachineCode

        //==============================

        #endregion // 查表数据结构
        //==============================

        #region CBooster 常量

        //==============================

        public const uint OPA_IMME = 0x00;
        /// <summary>
        /// Plain kinds from OPA_IMME to OPA_CMP_FLAGS keep the high nibble zero. Parse therefore
        /// matches bas against them exactly before it tries the composite kinds.
        /// </summary>
        public const uint OPA_RI = 0x01;
        public const uint OPA_SI = 0x02;
        public const uint OPA_LABEL = 0x03;
        public const uint OPA_RI_COLLE = 0x04;
        public const uint OPA_SYMBOL = 0x05;
        public const uint OPA_CMP_FLAGS = 0x06;

        /// <summary>
        /// Composite kinds live in the top four bits. The low 28 bits carry a register index
        /// (RI_IMME, SI_IMME, RI_RI), a label id (LABEL_OFFSET) or a string byte count including
        /// the terminator (STRING). Example: the string "abc" gives bas 0x5000_0004.
        /// </summary>
        public const uint OPA_HIGH_MASK = 0xF000_0000;
        public const uint OPA_RI_IMME = 0x1000_0000;
        public const uint OPA_SI_IMME = 0x2000_0000;
        public const uint OPA_RI_RI = 0x3000_0000;
        public const uint OPA_LABEL_OFFSET = 0x4000_0000;
        public const uint OPA_STRING = 0x5000_0000;


        //==============================

        #endregion
        //==============================

        #region 建树用名称表

        //==============================

        private static int[] _thumb_tree_nums = null;
        /// <summary>
        /// Indexed by the Enum_DAThumb value. Each entry holds the unmanaged block of root trees
        /// for that opcode, and the matching _nums entry holds the root count; opcodes with no
        /// trees hold IntPtr.Zero and 0.
        /// </summary>
        private static IntPtr[] _thumb_trees = null;
        private static int[] _arm_tree_nums = null;
        private static IntPtr[] _arm_trees = null;


        /// <summary>
        /// 标签名称表
        /// </summary>
        static Dictionary<string, int> labe2ids = new Dictionary<string, int>();
        /// <summary>
        /// 变量名称表
        /// </summary>
        static Dictionary<string, int> symb2ids = new Dictionary<string, int>();
        /// <summary>
        /// Reverse tables for labe2ids and symb2ids. An id is the index at which Write appended the
        /// name, so Parse can map it back; names are added in first-seen order.
        /// </summary>
        static List<string> id2labes = new List<string>();
        static List<string> id2symbs = new List<string>();

        #region 条件码表

        /// <summary>
        /// Values follow the ARM 4-bit condition field encoding, from EQ as 0 to AL as 14. Write
        /// maps mnemonic text to these values and Parse maps them back.
        /// </summary>
        public const uint OPI_EQ = 0x00;
        public const uint OPI_NE = 0x01;
        /// <summary>
        /// ARM 文档： cs =  hs 
        /// </summary>
        public const uint OPI_CS = 0x02;
        /// <summary>
        /// ARM 文档灿： cc =  lo
        /// </summary>
        public const uint OPI_CC = 0x03;
        public const uint OPI_MI = 0x04;
        public const uint OPI_PL = 0x05;
        public const uint OPI_VS = 0x06;
        public const uint OPI_VC = 0x07;
        public const uint OPI_HI = 0x08;
        public const uint OPI_LS = 0x09;
        public const uint OPI_GE = 0x0A;
        public const uint OPI_LT = 0x0B;
        public const uint OPI_GT = 0x0C;
        public const uint OPI_LE = 0x0D;
        public const uint OPI_AL = 0x0E;

        #endregion

        //==============================

        #endregion // 建表
        //==============================

        #region 字符串表

        //==============================

        static Dictionary<string, IntPtr> str2ptrs = new Dictionary<string, IntPtr>();

        //==============================

        #endregion // str2ptrs
        //==============================

        #region 工具方法

        //==============================

        public static void SetupLookup2Arrays( 
            ILookup<Enum_DAThumb, DADFullTree> lookup, out int[] treenums, out IntPtr[] trees ) {

            /*
            treenums 最少要 Thumb 最大枚举数量+1；
            trees 要和 treenums 对应。
            */

            List<int> ltreenums = new List<int>();
            List<IntPtr> ltrees = new List<IntPtr>();

            // Both lists are padded up to each enum value so the value can index them directly.
            // Values with no trees keep 0 and IntPtr.Zero. Example: if the largest value is 40,
            // both arrays end with 41 entries.
            foreach( Enum_DAThumb item in Enum.GetValues( typeof( Enum_DAThumb ) ) ) {
                var val = (int)item;
                while( val >= ltreenums.Count() ) {
                    ltreenums.Add( 0 );
                }
                while( val >= ltrees.Count() ) {
                    ltrees.Add( IntPtr.Zero );
                }
                if( lookup.Contains( item ) ) {
                    var arr = lookup[item].ToArray();
                    int length_sum = 0;
                    if( arr.Count() > 0 ) {
                        // Reserves room for every node of every candidate tree. One root with two
                        // children, one of which has a child of its own, needs 4 slots.
                        length_sum = arr.Sum( GetNodeCount );
                    }
                    /* 
                    计算剪断树干之前，所有候选节点的数量。
                    先剪断判断类型的树干，然后剪断操作数大小类型的树干。
                    */
                    var first = Marshal.AllocHGlobal( length_sum * Marshal.SizeOf<StFullTree>() );
                    unsafe {
                        var ptr = (StFullTree*)first;
                        // end starts right after the roots and is replaced by each Write call's
                        // return value. It therefore serves as the next free slot for descendant
                        // nodes.
                        var end = ptr + arr.Count();
                        ltreenums[val] = arr.Count();
                        ltrees[val] = first;

                        foreach( var tree0 in arr ) {
                            end = Write( tree0, ptr++, end );
                        }
                    }
                }
            }

            treenums = ltreenums.ToArray();
            trees = ltrees.ToArray();
        } // SetupLookup2Arrays( ILookup<Enum_DAThumb,DADFullTree> lookup, out int[] treenums, out IntPtr[] trees )
        /// <summary>
        /// Recursive count: 1 for this node plus each child's subtree total, so a leaf gives 1.
        /// </summary>
        private static int GetNodeCount( DADFullTree tree0 ) {
            int sum = 1;
            if( tree0.Children.Count() > 0 ) {
                sum += tree0.Children.Sum( GetNodeCount );
            }
            return sum;
        }// GetNodeCount( DAdFullTree tree0 )

        /// <summary>
        /// Encodes one operand into op1 by its runtime type, checked in this order: register,
        /// immediate, string, address, register set, and otherwise optext as a label, condition or
        /// symbol. hg_str is the write cursor of a caller-owned string buffer and moves forward
        /// only when a new string is stored.
        /// </summary>
        private unsafe static void Write( 
            string optext, DADetailThumbItem op0, StThumbOperand* op1,
            ref IntPtr hg_str ) {

            #region 寄存器
            if( op0 is DADetailThumbRegister ) {
                var item = (DADetailThumbRegister)op0;
                switch( item.E ) {
                    case Enum_DADetailThumbRegister.R:
                        // R and S registers differ only in kind code; ime is the register index.
                        op1->bas = OPA_RI;
                        op1->ime = (uint)item.Index;
                        break;
                    case Enum_DADetailThumbRegister.S:
                        op1->bas = OPA_SI;
                        op1->ime = (uint)item.Index;
                        break;
                    default:
                        throw new NotSupportedException( "不支持的MCU寄存器类型。" );
                } // switch
            }
            #endregion
            #region 立即数
            else if( op0 is DADetailThumbImmediate ) {
                var item = (DADetailThumbImmediate)op0;
                op1->bas = OPA_IMME;
                op1->ime = (uint)item.Value;
            }
            #endregion // 立即数
            #region 字符串

            else if( op0 is DADetailThumbString ) {
                var item = (DADetailThumbString)op0;
                // Encoding.ASCII turns any non-ASCII character into '?'.
                var strings = Encoding.ASCII.GetBytes( item.Text );

                // Repeated text reuses the pointer stored the first time, so each distinct string
                // is written once. The size in bas still counts the terminator.
                if( str2ptrs.ContainsKey(item.Text) ) {
                    op1->bas = OPA_STRING | (uint)(strings.Length + 1);
                    op1->ime = (uint)str2ptrs[item.Text].ToInt32();
                } else {
                    unsafe {
                        op1->bas = OPA_STRING | (uint)(strings.Length + 1);
                        // ime holds the buffer address truncated to 32 bits by ToInt32, and Parse
                        // rebuilds the IntPtr from it.
                        op1->ime = (uint)hg_str.ToInt32();

                        str2ptrs.Add( item.Text, hg_str );

                        // Writes the bytes and then a zero terminator, so "abc" uses 4 bytes and
                        // advances hg_str by 4, matching the length stored in bas.
                        Marshal.Copy( strings, 0, hg_str, strings.Length );
                        hg_str += strings.Length;
                        *(sbyte*)hg_str = 0; hg_str += 1;
                    } // unsafe
                }

            }
            #endregion // 字符串
            #region 地址
            else if( op0 is DADetailThumbAddress ) {
                var item = (DADetailThumbAddress)op0;
                // An R base accepts an immediate or an R register as offset, and an S base accepts
                // only an immediate. Any other combination throws NotSupportedException.
                if( item.Bas is DADetailThumbRegister ) {
                    var bas = (DADetailThumbRegister)item.Bas;
                    switch( bas.E ) {
                        case Enum_DADetailThumbRegister.R:
                            if( item.Ofs is DADetailThumbImmediate ) {
                                var ofs = (DADetailThumbImmediate)item.Ofs;
                                // The base index is ORed into the low bits of bas. [r2, #12] gives
                                // bas 0x1000_0002 and ime 12; [r2, r5] gives bas 0x3000_0002 and
                                // ime 5.
                                op1->bas = OPA_RI_IMME;
                                op1->bas |= (uint)bas.Index;
                                op1->ime = (uint)ofs.Value;
                            } else if( item.Ofs is DADetailThumbRegister ) {
                                var ofs = (DADetailThumbRegister)item.Ofs;
                                if( ofs.E == Enum_DADetailThumbRegister.R ) {
                                    op1->bas = OPA_RI_RI;
                                    op1->bas |= (uint)bas.Index;
                                    op1->ime = (uint)ofs.Index;
                                } else {
                                    throw new NotSupportedException( "不支持的MCU地址访存形式。" );
                                }
                            } else {
                                throw new NotSupportedException( "不支持的MCU地址访存形式。" );
                            }
                            break;
                        case Enum_DADetailThumbRegister.S:
                            if( item.Ofs is DADetailThumbImmediate ) {
                                var ofs = (DADetailThumbImmediate)item.Ofs;
                                op1->bas = OPA_SI_IMME;
                                op1->bas |= (uint)bas.Index;
                                op1->ime = (uint)ofs.Value;
                            } else {
                                throw new NotSupportedException( "不支持的MCU地址访存形式。" );
                            }
                            break;
                        default:
                            throw new NotSupportedException( "不支持的MCU地址访存形式。" );
                    }
                }

            }
            #endregion 地址
            #region 寄存器集
            else if( op0 is DADetailThumbRegisterCollection ) {
                var item = (DADetailThumbRegisterCollection)op0;
                op1->bas = OPA_RI_COLLE;
                op1->ime = 0;
                // Sets one bit per register index, so {r0, r2, r7} gives ime 0x85.
                foreach( var rri in item.Items ) {
                    op1->ime |= (uint)1 << rri.Index;
                }

            }
            #endregion // 寄存器集
            #region 符号
            else {
                // Text starting with '.' is a label reference. Any other text is first tried as a
                // condition mnemonic and otherwise taken as a symbol.
                if(
                string.IsNullOrEmpty( optext ) == false
                &&
                optext.StartsWith( "." ) ) {
                    #region 标签

                    string name_part, ofst_part;
                    int temp_int32, id2label;
                    name_part = null; ofst_part = null;
                    temp_int32 = 0; id2label = 0;
                    // Splits at the first '+', so ".loop+8" becomes name ".loop" and offset "8".
                    // id2label is reused here as the split index before it holds the label id.
                    if( ( id2label = optext.IndexOf( '+' ) ) >= 0 ) {
                        name_part = optext.Substring( 0, id2label );
                        ofst_part = optext.Substring( id2label + 1 );
                    } else {
                        name_part = optext;
                        ofst_part = string.Empty;
                    }

                    // The same name always gets the same id, and a new name takes the next index
                    // of id2labes.
                    if( labe2ids.TryGetValue( name_part, out id2label ) == false ) {
                        id2label = id2labes.Count();
                        id2labes.Add( name_part );
                        labe2ids.Add( name_part, id2label );
                    }
                    // A non-numeric offset falls back to a plain label carrying only the name
                    // part, so ".loop+x" encodes as OPA_LABEL.
                    if( string.IsNullOrEmpty( ofst_part ) == false
                        &&
                        int.TryParse( ofst_part, out temp_int32 ) ) {
                        // The label id goes in the low bits of bas and the offset in ime.
                        // ".loop+8" with id 3 gives bas 0x4000_0003 and ime 8.
                        op1->bas = OPA_LABEL_OFFSET;
                        op1->bas |= (uint)id2label;
                        op1->ime = (uint)temp_int32;
                    } else {
                        op1->bas = OPA_LABEL;
                        op1->ime = (uint)id2label;
                    }

                    #endregion // 标签
                } else {
                    #region 判断符和变量
                    uint? opi = null;
                    // The match ignores case, so "EQ" and "eq" both give OPI_EQ. A symbol, by
                    // contrast, keeps its original case as the dictionary key.
                    string lower = optext.ToLower();
                    switch( lower ) {
                        case "eq": opi = OPI_EQ; break;
                        case "ne": opi = OPI_NE; break;
                        case "cs": opi = OPI_CS; break;
                        case "cc": opi = OPI_CC; break;
                        case "mi": opi = OPI_MI; break;
                        case "pl": opi = OPI_PL; break;
                        case "vs": opi = OPI_VS; break;
                        case "vc": opi = OPI_VC; break;
                        case "hi": opi = OPI_HI; break;
                        case "ls": opi = OPI_LS; break;
                        case "ge": opi = OPI_GE; break;
                        case "lt": opi = OPI_LT; break;
                        case "gt": opi = OPI_GT; break;
                        case "le": opi = OPI_LE; break;
                        case "al": opi = OPI_AL; break;
                    }

                    if( opi != null ) {
                        op1->bas = OPA_CMP_FLAGS;
                        op1->ime = opi.Value;
                    } else {
                        int symb_id = 0;
                        // Symbols are interned like labels: the first occurrence takes the next
                        // index of id2symbs, and later occurrences reuse it.
                        if( symb2ids.TryGetValue( optext, out symb_id ) == false ) {
                            symb_id = id2symbs.Count();
                            id2symbs.Add( optext );
                            symb2ids.Add( optext, symb_id );
                        }
                        op1->bas = OPA_SYMBOL;
                        op1->ime = (uint)symb_id;
                    }
                    #endregion // 判断符和变量
                } // if( string.IsNullOrEmpty( optext ) == false && optext.StartsWith( "." ) )
            }
            #endregion
        } // Write( string optext, DADetailThumbItem op0, StThumbOperand* op1, ref IntPtr hg_str )

        /// <summary>
        /// Reverses Write, matching plain kinds on the whole bas and composite kinds on its high
        /// nibble. Labels, label offsets, symbols and conditions return null with their text in
        /// optext. Registers, immediates, addresses and strings return an item with optext null,
        /// and register sets return both.
        /// </summary>
        private static DADetailThumbItem Parse( StThumbOperand op, out string optext ) {
            optext = null;
            switch( op.bas ) {
                #region 基础op
                case OPA_IMME:
                    return new DADetailThumbImmediate( (int)op.ime );
                case OPA_RI:
                    return new DADetailThumbRegister( Enum_DADetailThumbRegister.R, (int)op.ime );
                case OPA_SI:
                    return new DADetailThumbRegister( Enum_DADetailThumbRegister.S, (int)op.ime );
                case OPA_LABEL: {
                        int id = (int)op.ime;
                        // Labels come back under the name that was first registered; ids outside
                        // the label table keep a generated name built from the id.
                        string name = string.Format( ".L{0}", id );
                        if( id >= 0 && id < id2labes.Count() ) {
                            name = id2labes[id];
                        }
                        optext = name;
                        return null;
                    }
                case OPA_SYMBOL: {
                        int id = (int)op.ime;
                        // An unknown symbol id gets a generated "@SYMBOL" name; BuildWordZone
                        // strips a leading '@' from WORD operands.
                        string name = string.Format( "@SYMBOL{0}", id );
                        if( id >= 0 && id < id2symbs.Count() ) {
                            name = id2symbs[id];
                        }
                        optext = name;
                        return null;
                    }
                case OPA_CMP_FLAGS:
                    // An ime outside 0 to 14 leaves optext null.
                    switch( op.ime ) {
                        case OPI_EQ: optext = "eq"; break;
                        case OPI_NE: optext = "ne"; break;
                        case OPI_CS: optext = "cs"; break; // ARM 文档： cs =  hs 
                        case OPI_CC: optext = "cc"; break;  // ARM 文档灿： cc =  lo
                        case OPI_MI: optext = "mi"; break;
                        case OPI_PL: optext = "pl"; break;
                        case OPI_VS: optext = "vs"; break;
                        case OPI_VC: optext = "vc"; break;
                        case OPI_HI: optext = "hi"; break;
                        case OPI_LS: optext = "ls"; break;
                        case OPI_GE: optext = "ge"; break;
                        case OPI_LT: optext = "lt"; break;
                        case OPI_GT: optext = "gt"; break;
                        case OPI_LE: optext = "le"; break;
                        case OPI_AL: optext = "al"; break;
                    }
                    return null;
                case OPA_RI_COLLE: {
                        var item = new DADetailThumbRegisterCollection();
                        var sb = new StringBuilder();
                        // Scans all 32 bits. The text opens with "{" and separates entries with
                        // ","; an empty mask yields "{}".
                        for( int i = 0; i < 32; i++ ) {
                            var mask = (uint)1 << i;
                            if( ( op.ime & mask ) != 0 ) {
                                var R = new DADetailThumbRegister( Enum_DADetailThumbRegister.R, i );
                                item.Items.Add( R );
                                sb.Append( sb.Length == 0 ? "{" : "," );
                                sb.Append( R );
                            }
                        }
                        if( sb.Length == 0 ) {
                            sb.Append( "{" );
                        }
                        sb.Append( "}" );
                        optext = sb.ToString();
                        return item;
                    }
                #endregion // 基础
                #region 组合op
                default:
                    switch( op.bas & OPA_HIGH_MASK ) {
                        case OPA_RI_IMME:
                            return new DADetailThumbAddress(
                                    new DADetailThumbRegister( Enum_DADetailThumbRegister.R, (int)( op.bas & ~OPA_HIGH_MASK ) ),
                                    new DADetailThumbImmediate( (int)op.ime ) );
                        case OPA_SI_IMME:
                            return new DADetailThumbAddress(
                                    new DADetailThumbRegister( Enum_DADetailThumbRegister.S, (int)( op.bas & ~OPA_HIGH_MASK ) ),
                                    new DADetailThumbImmediate( (int)op.ime ) );
                        case OPA_RI_RI:
                            return new DADetailThumbAddress(
                                    new DADetailThumbRegister( Enum_DADetailThumbRegister.R, (int)( op.bas & ~OPA_HIGH_MASK ) ),
                                    new DADetailThumbRegister( Enum_DADetailThumbRegister.R, (int)op.ime ) );
                        case OPA_LABEL_OFFSET: {
                                var id = (int)(op.bas & ~OPA_HIGH_MASK);
                                var name = string.Format( ".L{0}", id );
                                if( id >= 0 && id < id2labes.Count() ) {
                                    name = id2labes[id];
                                }
                                // The name is rebuilt the same way as for OPA_LABEL, and the
                                // offset is printed from ime. Label id 3 with ime 8 gives
                                // ".loop+8".
                                optext = string.Format( "{0}+{1}", name, op.ime );
                                return null;
                            }
                        case OPA_STRING: {
                                // size includes the terminator that Write stored, so the copied
                                // bytes end with that zero byte.
                                var size = (int)( op.bas & ~OPA_HIGH_MASK );
                                var address = new IntPtr( op.ime );
                                var bytes = new byte[size];
                                Marshal.Copy( address, bytes, 0, size );
                                return new DADetailThumbString( Encoding.ASCII.GetString( bytes ) );
                            }
                        // Any other high nibble yields null with no text.
                        default:
                            return null;
                    }
                    #endregion // 组合op
            } // switch
        }

        /// <summary>
        /// Builds the Thumb arrays only on the first call; later calls return at once, even with a
        /// different lookup.
        /// </summary>
        public static void SetupThumbLookup( ILookup<Enum_DAThumb, DADFullTree> lookup ) {
            if( _thumb_trees != null && _thumb_tree_nums != null ) {
                return;
            }
            SetupLookup2Arrays( lookup, out _thumb_tree_nums, out _thumb_trees );
        }
        /// <summary>
        /// Behaves like SetupThumbLookup, for the ARM arrays.
        /// </summary>
        public static void SetupArmLookup( ILookup<Enum_DAThumb, DADFullTree> lookup ) {
            if( _arm_trees != null && _arm_tree_nums != null ) {
                return;
            }
            SetupLookup2Arrays( lookup, out _arm_tree_nums, out _arm_trees );
        } // Setup
        /// <summary>
        /// Forwards all four arrays to native code only after both SetupThumbLookup and
        /// SetupArmLookup have run. Otherwise it returns without doing anything.
        /// </summary>
        public static void SetupAsmTrees() {
            if( _thumb_trees == null )
                return;
            if( _thumb_tree_nums == null )
                return;
            if( _arm_trees == null )
                return;
            if( _arm_tree_nums == null )
                return;
            SetupAsmTrees(
                _thumb_trees.Length, _thumb_tree_nums, _thumb_trees, 
                _arm_trees.Length, _arm_tree_nums, _arm_trees );
        } // Setup

        /// <summary>
        /// Opcode, size and condition come from the input template, while operands come from the
        /// native output. Operands and Items grow in step, so index j matches in both. Each text
        /// falls back to the item's ToString when Parse gave none, and Items holds null for labels,
        /// symbols and conditions.
        /// </summary>
        private static DADetailThumb BuildThumb( StThumb thumb_in, StThumbOutput thumb_out ) {
            var item = new DADetailThumb( thumb_in.e, thumb_in.size, thumb_in.cond );
            unsafe {
                var ops = (StThumbOperand*)thumb_out.operands;
                for( int j = 0; j < thumb_out.operand_num; j++ ) {
                    string optext = null;
                    var optooris = Parse( ops[j], out optext );
                    if( string.IsNullOrEmpty( optext ) && optooris != null ) {
                        optext = optooris.ToString();
                    }
                    item.Operands.Add( optext );
                    item.Items.Add( optooris );
                }

                return item;
            }
        } // BuildThumb( StThumb thumb_in, StThumbOutput thumb_out )
        private static DAMachineCode BuildDACode(
            DAThumb thumb, StThumbOutput thumb_out ) {
            // Copies the native status, address, size and data onto the newly created code.
            var item = DAMachineCode.Create( thumb );
            item.Status = thumb_out.status;
            item.Address = thumb_out.address;
            item.Size = thumb_out.size;
            item.Data = thumb_out.data;
            return item;
        }
        private static DAWordZone BuildWordZone( StMachineCode wz_temp ) {
            unsafe {
                #region thumb_outs -> thumbs

                // Pairs entry i of the thumbs and thumb_outputs arrays to rebuild each instruction
                // in order.
                var thumbs = new List<DADetailThumb>();
                var thumb00_ptr = (StThumb*)wz_temp.thumbs;
                var thumb1o_ptr = (StThumbOutput*)wz_temp.thumb_outputs;
                for( int i = 0; i < wz_temp.thumb_num; i++ ) {
                    var thumb_out0 = thumb1o_ptr[i];
                    var thumb_in0 = thumb00_ptr[i];
                    var thumb0 = BuildThumb( thumb_in0, thumb_out0 );
                    thumbs.Add( thumb0 );
                }
                #endregion
                #region thumbs -> worz_zone

                // Fewer than three entries cannot hold a start label, an end label and entry 0, so
                // it throws before indexing.
                if( thumbs.Count() < 3 ) {
                    throw new Exception( "单词表长度不足，至少包含跳转末尾+起始标签(+内容)+末尾标签的结构。" );
                }
                var thumb00 = thumbs[0];
                var thumb01 = thumbs[1];
                var thumb02 = thumbs.Last();
                if( thumb01.E != Enum_DAThumb.LABEL ) {
                    throw new Exception( "单词表第二个指令，应该是起始标签的定义。" );
                } else if( thumb02.E != Enum_DAThumb.LABEL ) {
                    throw new Exception( "单词表最后一个指令，应该是末尾标签的定义。" );
                }
                // The zone is named by the first operands of the start and end labels.
                var worz0 = new DAWordZone( thumb01.Operands[0], thumb02.Operands[0] );
                // Only the entries between the start label and the last entry are scanned, and
                // each must be a WORD.
                for( int i = 2; i < thumbs.Count() - 1; i++ ) {
                    var th0 = thumbs[i];
                    if( th0.E != Enum_DAThumb.WORD ) {
                        throw new Exception( "单词表内容必须为WORD标记指令。" );
                    } else {
                        var op0 = th0.Operands[0];
                        // A leading '@' is dropped, so "@SYMBOL5" from Parse is stored as
                        // "SYMBOL5".
                        if( op0.StartsWith( "@" ) ) {
                            op0 = op0.Substring( 1 );
                        }
                        worz0.Items.Add( op0 );
                    }
                } // for


                #endregion
                return worz0;
            } // unsafe
        }// BuildWordZone( StMachineCode wz_temp )

        /// <summary>
        /// 他只对内存输出吸收分配，把内存分配内的数据搬到w0_out当中以后就和w0_out没关系了。
        /// 所以 w0_out 本身的内存分配，需要外部调用者自己回收利用。
        /// </summary>
        private static unsafe DAMachineCode BuildDAWordZone( StMachineCode wz_temp, DAWordZone wz_in ) {
            // Creates the code from the word zone, then overlays native status, address and size
            // on the whole code and on each collection item by position.
            var thumb1o_ptr = (StThumbOutput*)wz_temp.thumb_outputs;
            var mc_out = DAMachineCode.Create( wz_in );
            {
                mc_out.Status = wz_temp.status;
                mc_out.Address = wz_temp.address;
                // nop_bytes is excluded from the size: a size of 20 with 2 nop bytes gives 18.
                mc_out.Size = wz_temp.size - (uint)( wz_temp.nop_bytes );
            }
            if( mc_out is DAMachineCodeCollection ) {
                var collec = (DAMachineCodeCollection)mc_out;
                for( int i = 0; i < collec.Items.Count(); i++ ) {
                    var item = collec.Items[i];
                    // Items beyond thumb_num keep what DAMachineCode.Create gave them.
                    if( i < wz_temp.thumb_num ) {
                        item.Status = thumb1o_ptr[i].status;
                        item.Address = thumb1o_ptr[i].address;
                        item.Size = thumb1o_ptr[i].size;
                        item.Data = thumb1o_ptr[i].data;
                        if( item.Thumb != null ) {
                            if( item.Thumb.Items.Count > 0 ) {
                                // A string item's bytes are fitted to item.Size: "hi" with size 4
                                // gives h, i, 0, 0, and "hello" with size 4 gives "hell".
                                if( item.Thumb.Items[0] is DADetailThumbString ) {
                                    var txt = ( (DADetailThumbString)item.Thumb.Items[0]).Text;
                                    var chs = Encoding.ASCII.GetBytes( txt );
                                    var new_chs = new byte[item.Size];
                                    Array.Copy( chs, new_chs, Min( chs.Length, new_chs.Length ) );
                                    for( int j = chs.Length; j < new_chs.Length; j++ ) {
                                        new_chs[j] = 0;
                                    }
                                    item.ASCII_Data = new_chs;
                                }
                            }
                        }
                    } // if( i < wz_temp.thumb_num )
                } // for( int i = 0; i < collec.Items.Count(); i++ )
            }
            return mc_out;
        }

        //==============================

        #endregion // 工具
        //==============================

    }
}
