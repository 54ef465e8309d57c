/*
 * Decodes Thumb machine code into DADThumb instructions by walking decision trees loaded from two
 * embedded XML tables: one for 16-bit halfwords and one for 32-bit encodings. The static
 * constructor builds both trees once. The static Load(BinaryReader) reads one or two little-endian
 * halfwords, picks a tree by the first halfword's top bits, and calls the public GetThumb.
 * GetThumb recurses through nodes that each own a range of values split into equal groups. The
 * matching child is decoded first, then each node on the way back up writes its own part
 * (mnemonic, register, immediate, address, register list) into the shared DADThumb. Immediate
 * rewrites that need the finished operand are collected as factors during the walk and applied
 * only after it ends.
 */
using Draverio.Common;
using Draverio.Core.DirectlyAsse.Assemblies;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace Draverio.Core.DirectlyAsse.Disassemblies.Fulls
{
    /// <summary>
    /// One node of a decode tree. A node covers GroupCount groups, each BinaryCount wide, starting
    /// at BinaryStart. The number of the group a value falls in, scaled by Multiply and shifted by
    /// Addition, becomes the value the node writes into its operand. The remainder within the group
    /// is passed on to the children.
    /// </summary>
    public class DADFullTree
    {
        /// <summary>
        /// Root of the 16-bit tree, used for every halfword that Load does not treat as the start
        /// of a 32-bit instruction.
        /// </summary>
        public static readonly DADFullTree Thumb2_ThumbFamily;
        /// <summary>
        /// Root of the tree for 32-bit encodings; GetThumb receives the first halfword in the upper
        /// 16 bits and the second in the lower 16.
        /// </summary>
        public static readonly DADFullTree Thumb2_ArmFamily;

        /// <summary>
        /// Runs once before the type is first used. GetManifestResourceStream returns null for a
        /// name not embedded in this assembly, so both resource names must match the embedded XML
        /// files exactly. The trees must be loaded before the lookups below are built, since those
        /// read the roots' Children.
        /// </summary>
        static DADFullTree()
        {
            Assembly ThisAssembly = Assembly.GetExecutingAssembly();
            Stream ThumbStream = ThisAssembly.GetManifestResourceStream("Draverio.Core.DirectlyAsse.Disassemblies.Fulls.Thumb0.xml");
            Stream ArmStream = ThisAssembly.GetManifestResourceStream("Draverio.Core.DirectlyAsse.Disassemblies.Fulls.Arm0.xml");
            XDocument ThumbDocument = XDocument.Load(ThumbStream);
            XDocument ArmDocument = XDocument.Load(ArmStream);
            Thumb2_ThumbFamily = new DADFullTree();
            Thumb2_ArmFamily = new DADFullTree();
            Thumb2_ThumbFamily.Load(ThumbDocument.Root);
            Thumb2_ArmFamily.Load(ArmDocument.Root);

            // Indexes only the root's direct children that carry an instruction template, keyed by
            // that template's mnemonic. Deeper nodes are not included, and a mnemonic shared by
            // several children yields several entries under one key.
            Thumb2_ThumbFamilyOfThumb = Thumb2_ThumbFamily.Children
                .Where(delegate (DADFullTree child)
                {
                    return child.E == Enum_DADFullTree.Thumb && child.ThumbTemplate != null;
                })
                .ToLookup(delegate (DADFullTree child)
                {
                    return child.ThumbTemplate.E;
                }, delegate (DADFullTree child)
                {
                    return child;
                });

            Thumb2_ArmFamilyOfThumb = Thumb2_ArmFamily.Children
                .Where(delegate (DADFullTree child)
                {
                    return child.E == Enum_DADFullTree.Thumb && child.ThumbTemplate != null;
                })
                .ToLookup(delegate (DADFullTree child)
                {
                    return child.ThumbTemplate.E;
                }, delegate (DADFullTree child)
                {
                    return child;
                });
        }

        /// <summary>
        /// Decodes one instruction at the reader's position and advances past it, setting
        /// OccupiedSize to 2 or 4. Encodings that no tree node matches come back as NOP, so the
        /// result is never null. The raw halfwords are kept in Data0 and Data1.
        /// </summary>
        public static DADThumb Load(BinaryReader br)
        {
            // BinaryReader reads little-endian, so this is the first halfword of the instruction
            // in memory order.
            UInt16 Thumb0 = br.ReadUInt16();
            // Two zero halfwords in a row are reported as one 4-byte invalid marker. A zero
            // followed by anything else is rewound, so the zero decodes alone as a 16-bit
            // instruction and the next halfword is left for the next call. The rewind requires a
            // seekable stream.
            if (Thumb0 == 0)
            {
                UInt16 Thumb1 = br.ReadUInt16();
                if (Thumb1 == 0)
                {
                    return new DADThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None)
                    {
                        Operands = { ".Invalid!!" },
                        OccupiedSize = 4,
                        Data0 = 0,
                        Data1 = 0,
                    };
                }
                else br.BaseStream.Position -= 2;
            }
            // A first halfword whose top five bits are 11101, 11110 or 11111 starts a 32-bit
            // Thumb-2 encoding. For example, 0xE92D and 0xF000 take this path, while 0xE7FF and
            // 0x4770 stay 16-bit.
            if ((Thumb0 & 0xF800) == 0xE800 || (Thumb0 & 0xF000) == 0xF000)
            {
                UInt16 Thumb1 = br.ReadUInt16();
                // Packs the two halfwords as first << 16 | second. For example, 0xF000 and 0xF800
                // give 0xF000F800.
                UInt32 Thumb = Thumb0;
                Thumb <<= 16;
                Thumb += Thumb1;
                DADThumb Dissembly = DADFullTree.Thumb2_ArmFamily.GetThumb(Thumb);
                // An unmatched 32-bit value still consumes both halfwords.
                if (Dissembly == null) Dissembly = new DADThumb(Enum_DAThumb.NOP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                Dissembly.OccupiedSize = 4;
                Dissembly.Data0 = Thumb0;
                Dissembly.Data1 = Thumb1;
                return Dissembly;
            }
            // A 16-bit instruction is decoded from the halfword alone, widened with the upper half
            // zero.
            UInt32 VThumb = Thumb0;
            DADThumb Dissembly2 = DADFullTree.Thumb2_ThumbFamily.GetThumb(VThumb);
            if (Dissembly2 == null) Dissembly2 = new DADThumb(Enum_DAThumb.NOP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            Dissembly2.OccupiedSize = 2;
            Dissembly2.Data0 = Thumb0;
            return Dissembly2;
        }

        public static readonly ILookup<Enum_DAThumb, DADFullTree> Thumb2_ThumbFamilyOfThumb;
        public static readonly ILookup<Enum_DAThumb, DADFullTree> Thumb2_ArmFamilyOfThumb;

        /// <summary>
        /// Kept sorted by BinaryStart after Load, so GetThumb tries children in ascending range
        /// order and stops at the first match.
        /// </summary>
        private List<DADFullTree> children;
        /// <summary>
        /// Node kind; it decides what GetThumb writes once the children have been decoded.
        /// </summary>
        private Enum_DADFullTree e;
        /// <summary>
        /// First value covered, measured against the in-group offset the parent passes down.
        /// </summary>
        private UInt32 binarystart;
        /// <summary>
        /// Width of one group. A width of zero makes GetThumb return null instead of dividing by
        /// zero.
        /// </summary>
        private UInt32 binarycount;
        /// <summary>
        /// Number of consecutive groups; values past the last group do not match this node.
        /// </summary>
        private Int32 groupcount;
        /// <summary>
        /// Mnemonic, size and condition that a Thumb node copies onto the result.
        /// </summary>
        private DADThumb thumbtemplate;
        /// <summary>
        /// Position in the operand list this node writes; -1 means none.
        /// </summary>
        private Int32 operandindex;
        /// <summary>
        /// Together with multiply, turns the group number into the written value as group *
        /// multiply + addition.
        /// </summary>
        private Int32 addition;
        private Int32 multiply;

        /// <summary>
        /// The defaults describe one 4-wide group starting at 0, with no operand and an identity
        /// scale, so an XML element only has to state the attributes that differ.
        /// </summary>
        public DADFullTree()
        {
            this.children = new List<DADFullTree>();
            this.e = Enum_DADFullTree.None;
            this.binarystart = 0;
            this.binarycount = 4;
            this.groupcount = 1;
            this.thumbtemplate = null;
            this.operandindex = -1;
            this.addition = 0;
            this.multiply = 1;
        }
        /// <summary>
        /// Produces debug text such as [10..1F][1]Register:op2 for start 0x10, count 0x10 and a
        /// register written to operand 2. The range shown is that of a single group; GroupCount is
        /// printed separately and is not folded into the end value.
        /// </summary>
        public override string ToString()
        {
            string title = string.Format("[{0:X}..{1:X}][{2}]{3}",
                this.binarystart, this.binarystart + this.binarycount - 1, this.groupcount, this.e);
            switch (this.e)
            {
                case Enum_DADFullTree.Thumb:
                    return string.Format("{0}:{1}", title, this.thumbtemplate);
                case Enum_DADFullTree.AddressOffset:
                case Enum_DADFullTree.Immediate:
                    return string.Format("{0}:op{1}*{2}+{3}", title, this.operandindex, this.multiply, this.addition);
                case Enum_DADFullTree.Register:
                    return string.Format("{0}:op{1}", title, this.operandindex);
            }
            return title;
        }

        public IList<DADFullTree> Children { get { return this.children; } }
        public Enum_DADFullTree E { get { return this.e; } }
        public UInt32 BinaryStart { get { return this.binarystart; } }
        public UInt32 BinaryCount { get { return this.binarycount; } }
        public Int32 GroupCount { get { return this.groupcount; } }
        public DADThumb ThumbTemplate { get { return this.thumbtemplate; } }
        public Int32 OperandIndex { get { return this.operandindex; } }
        public Int32 Addition { get { return this.addition; } }
        public Int32 Multiply { get { return this.multiply; } }

        /// <summary>
        /// Fills this node from one XML element, then recursively builds a child for every nested
        /// element. Unknown attribute names are ignored. A value that fails to parse is logged, and
        /// the field keeps what TryParse stored, which is the zero value rather than the
        /// constructor default.
        /// </summary>
        public void Load(XElement xe)
        {
            // Size and condition are held in locals and applied after the loop, so they take
            // effect whatever their order relative to the Thumb attribute. Without a Thumb
            // attribute they are dropped.
            Enum_DAThumb_Size es = Enum_DAThumb_Size.Default;
            Enum_DAThumb_Condition ec = Enum_DAThumb_Condition.None;
            foreach (XAttribute xa in xe.Attributes())
            {
                String aname = xa.Name.LocalName;
                switch (aname)
                {
                    case "E":
                        if (!Enum.TryParse<Enum_DADFullTree>(xa.Value, out this.e)) App.Log.WriteLine("枚举符转换无效：{0}", xa.Value);
                        break;
                    case "Thumb":
                        Enum_DAThumb et = Enum_DAThumb.UNDEFINED;
                        if (!Enum.TryParse<Enum_DAThumb>(xa.Value, out et)) App.Log.WriteLine("指令名称转换无效：{0}", xa.Value);
                        // Each Thumb attribute creates a fresh template with Default size and None
                        // condition, until the values gathered from the other attributes are
                        // applied below.
                        this.thumbtemplate = new DADThumb(et, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        break;
                    case "ThumbSize":
                        if (!Enum.TryParse<Enum_DAThumb_Size>(xa.Value, out es)) App.Log.WriteLine("指令操作类型(ThumbSize)转换无效：{0}", xa.Value);
                        break;
                    case "ThumbCondition":
                        if (!Enum.TryParse<Enum_DAThumb_Condition>(xa.Value, out ec)) App.Log.WriteLine("指令执行条件(ThumbCondition)转换无效：{0}", xa.Value);
                        break;
                    case "BinaryStart":
                        if (!this.TryParseUint(xa.Value, out this.binarystart)) App.Log.WriteLine("机器码起始地址(BinaryStart)转换无效：{0}", xa.Value);
                        break;
                    case "BinaryCount":
                        if (!this.TryParseUint(xa.Value, out this.binarycount)) App.Log.WriteLine("机器码占据空间(BinaryCount)转换无效：{0}", xa.Value);
                        break;
                    case "GroupCount":
                        if (!this.TryParseInt(xa.Value, out this.groupcount)) App.Log.WriteLine("分组数量(GroupStart)转换无效：{0}", xa.Value);
                        break;
                    case "OperandIndex":
                        if (!this.TryParseInt(xa.Value, out this.operandindex)) App.Log.WriteLine("操作数索引(OperandIndex)转换无效：{0}", xa.Value);
                        break;
                    case "Addition":
                        if (!this.TryParseInt(xa.Value, out this.addition)) App.Log.WriteLine("立即数增加(Addition)转换无效：{0}", xa.Value);
                        break;
                    case "Multiply":
                        if (!this.TryParseInt(xa.Value, out this.multiply)) App.Log.WriteLine("立即数乘积(Multiply)转换无效：{0}", xa.Value);
                        break;
                }
            }
            if (this.thumbtemplate != null)
            {
                this.thumbtemplate.EnumSize = es;
                this.thumbtemplate.EnumCond = ec;
            }
            foreach (XElement xname in xe.Elements())
            {
                DADFullTree child = new DADFullTree();
                child.Load(xname);
                this.children.Add(child);
            }
            // List.Sort is not stable, so children with equal BinaryStart have no guaranteed
            // order. Overlapping ranges are resolved by this ascending order in GetThumb.
            this.children.Sort(delegate (DADFullTree c0, DADFullTree c1)
            {
                return c0.binarystart.CompareTo(c1.binarystart);
            });
        }

        /// <summary>
        /// Accepts anything TryParseUint accepts, reinterpreting the unsigned bits; for example,
        /// 0xFFFFFFFF gives -1 in an unchecked context. Next it tries plain signed decimal such as
        /// -12, and then a minus sign followed by text TryParseUint accepts, so -0x10 gives -16.
        /// Null or empty text fails with 0.
        /// </summary>
        public bool TryParseInt(String text, out Int32 i32)
        {
            UInt32 u32 = 0;
            if (this.TryParseUint(text, out u32))
            {
                i32 = (Int32)u32;
                return true;
            }
            i32 = 0;
            if (String.IsNullOrEmpty(text)) return false;
            if (Int32.TryParse(text, out i32)) return true;
            if (text.StartsWith("-") && this.TryParseUint(text.SafeSub(1), out u32))
            {
                i32 = -(Int32)u32;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Tries decimal first, then a 0x or 0X prefix with the rest read as hex, so both 16 and
        /// 0x10 give 16. Hex digits without the prefix, such as 1F, are rejected.
        /// </summary>
        public bool TryParseUint(String text, out UInt32 u32)
        {
            u32 = 0;
            if (String.IsNullOrEmpty(text)) return false;
            if (UInt32.TryParse(text, out u32)) return true;
            if (text.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase)
                && UInt32.TryParse(text.SafeSub(2), System.Globalization.NumberStyles.HexNumber, null, out u32)) return true;
            return false;
        }

        /// <summary>
        /// Decodes a value against this tree, then applies the deferred immediate factors, and
        /// returns null when no path through the tree matches. Factors are applied in the order
        /// they were recorded, deepest node first. Each applies only to an operand that TryGetImme
        /// reads as an immediate.
        /// </summary>
        public DADThumb GetThumb(UInt32 binary)
        {
            IList<DADFactor> factors = new List<DADFactor>();
            DADThumb th = this.GetThumb(binary, factors);
            if (th == null) return null;
            foreach (DADFactor factor in factors)
            {
                UInt32 imme = 0;
                if (th.TryGetImme(factor.OperandIndex, out imme))
                {
                    switch (factor.E)
                    {
                        case Enum_DADFactor.Convert:
                            switch (factor.Factor)
                            {
                                case 0: break;
                                // Replicates the value into both halfwords: 0xAB gives 0x00AB00AB.
                                case 1: imme |= (imme << 16); break;
                                // For example, 0xAB gives 0xAB00AB00.
                                case 2: imme = (imme << 8) | (imme << 24); break;
                                // For example, 0xAB gives 0xABABABAB.
                                case 3: imme = imme | (imme << 8) | (imme << 16) | (imme << 24); break;
                                // Cases 4 to 7 differ only in shift amount. Addition binds tighter
                                // than <<, so the else branch is (imme + 0x80) << 24. For case 4,
                                // 0x25 gives 0xA5 << 24 = 0xA5000000, while 0xA5, having bit 7
                                // set, is shifted by 23 to 0x52800000.
                                case 4: if ((imme & 0x80) != 0) imme <<= 23; else imme = imme + 0x80 << 24; break;
                                case 5: if ((imme & 0x80) != 0) imme <<= 21; else imme = imme + 0x80 << 22; break;
                                case 6: if ((imme & 0x80) != 0) imme <<= 19; else imme = imme + 0x80 << 20; break;
                                case 7: if ((imme & 0x80) != 0) imme <<= 17; else imme = imme + 0x80 << 18; break;
                            }
                            break;
                        case Enum_DADFactor.Amplify:
                            // A factor outside 0..7 leaves the value unchanged, but the operand is
                            // still reprinted below.
                            if (factor.Factor >= 0 && factor.Factor < 8)
                            {
                                // Factor 7 shifts least: with bit 7 set the result is imme << 1,
                                // otherwise (0x80 + imme) << 2. Factor 3 gives shift 4, so 0x25
                                // becomes 0xA5 << 10 = 0x29400. Everything after << is the shift
                                // count, because + and * bind tighter.
                                int shift = 7 - factor.Factor;
                                if ((imme & 0x80) != 0) imme <<= shift * 2 + 1;
                                else imme = 0x80 + imme << shift * 2 + 2;
                            }
                            break;
                    }
                    // Rewrites the operand as # followed by the value in decimal, even when the
                    // factor changed nothing.
                    th.Operands[factor.OperandIndex] = "#" + imme;
                }
            }
            return th;
        }
        /// <summary>
        /// Recursive core of decoding. binary is the offset inside the parent's matching group, and
        /// factors collects deferred rewrites for the public overload. The result object is created
        /// at a leaf and then edited by each node on the way back up, so a parent's write lands
        /// after anything its children wrote.
        /// </summary>
        protected DADThumb GetThumb(UInt32 binary, IList<DADFactor> factors)
        {
            if (this.binarycount == 0) return null;
            DADThumb Invalid = null;
            DADThumb th;
            // Group number of the value: start 0x4000, count 0x100 and value 0x4234 give 2. The
            // subtraction is unsigned, so a value below BinaryStart wraps to a large quotient
            // instead of going negative.
            Int32 index = (Int32)((binary - this.binarystart) / this.binarycount);
            String str_reg = String.Empty;
            String str_base = String.Empty;
            Int32 i32 = 0;
            UInt32 u32 = 0;
            // Only groups 0 to GroupCount-1 match. A negative index can reach this check when the
            // wrapped quotient exceeds Int32.MaxValue.
            if (index < 0 || index >= this.groupcount) return null;
            // Leaves the offset within the group for the children; in the example, 0x4234 becomes
            // 0x34.
            binary -= this.binarystart;
            binary -= (UInt32)(index * this.binarycount);
            // From here, index is the value this node contributes: with Multiply 16 and Addition
            // 1, group 2 becomes 33. Children still see the unscaled offset in binary.
            index = index * this.multiply + this.addition;
            // The first child returning non-null wins. A node with children but no matching child
            // fails the whole branch, while a node without children is a leaf that matches
            // anywhere in its range.
            if (this.children.Count > 0)
            {
                foreach (DADFullTree child in this.children)
                {
                    th = child.GetThumb(binary, factors);
                    if (th != null)
                    {
                        Invalid = th;
                        break;
                    }
                }
                if (Invalid == null) return null;
            }
            // A leaf starts from a NOP. The padding below adds empty strings up to operandindex,
            // so the indexed writes in the switch stay within the list.
            if (Invalid == null) Invalid = new DADThumb(Enum_DAThumb.NOP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            while (this.operandindex >= Invalid.Operands.Count()) Invalid.Operands.Add(String.Empty);
            {
                switch (this.e)
                {
                    // Sets mnemonic, size and condition, leaving the operands built by the
                    // children as they are.
                    case Enum_DADFullTree.Thumb:
                        if (this.thumbtemplate != null)
                        {
                            Invalid.E = this.thumbtemplate.E;
                            Invalid.EnumSize = this.thumbtemplate.EnumSize;
                            Invalid.EnumCond = this.thumbtemplate.EnumCond;
                        }
                        break;
                    // Writes the register named by the scaled group number, so a node with
                    // GroupCount 8, Multiply 1 and Addition 0 names registers 0 to 7.
                    case Enum_DADFullTree.Register:
                        if (operandindex >= 0)
                        {
                            Invalid.Operands[this.operandindex] = DADThumb.GetRegister((ushort)index);
                        }
                        break;
                    // Adds this node's value to an immediate a child already wrote, so an
                    // immediate split over several fields is summed level by level. For example, a
                    // child writing #5 under a parent at group 3 with Multiply 16 ends as #53.
                    // Signed parsing is tried before unsigned.
                    case Enum_DADFullTree.Immediate:
                        if (operandindex >= 0)
                        {
                            if (Invalid.TryGetSignedImme(this.operandindex, out i32))
                            {
                                Invalid.Operands[this.operandindex] = "#" + (i32 + index);
                            }
                            else if (Invalid.TryGetImme(this.operandindex, out u32))
                            {
                                Invalid.Operands[this.operandindex] = "#" + (u32 + index);
                            }
                            else
                            {
                                Invalid.Operands[this.operandindex] = "#" + index;
                            }
                        }
                        break;
                    // Convert and Amplify only record the factor here, with index as its number.
                    // They need the operand's final immediate, which is known only after the whole
                    // walk, so the public GetThumb applies them.
                    case Enum_DADFullTree.ImmediateConvert:
                        if (operandindex >= 0)
                        {
                            factors.Add(new DADFactor(Enum_DADFactor.Convert, operandindex, index));
                        }
                        break;
                    case Enum_DADFullTree.ImmediateAmplify:
                        if (operandindex >= 0)
                        {
                            factors.Add(new DADFactor(Enum_DADFactor.Amplify, operandindex, index));
                        }
                        break;
                    // Replaces the base register of a memory operand, keeping an immediate or
                    // register offset a child already wrote. With neither, the operand becomes
                    // just the bracketed base.
                    case Enum_DADFullTree.AddressBase:
                        if (operandindex >= 0)
                        {
                            if (Invalid.TryGetAddressAndOffset(operandindex, out str_base, out i32))
                            {
                                Invalid.Operands[operandindex] = string.Format("[{0}, #{1}]", DADThumb.GetRegister((ushort)index), i32);
                            }
                            else if (Invalid.TryGetAddressAndOffsetRegister(operandindex, out str_base, out str_reg))
                            {
                                Invalid.Operands[operandindex] = string.Format("[{0}, {1}]", DADThumb.GetRegister((ushort)index), str_reg);
                            }
                            else Invalid.Operands[operandindex] = string.Format("[{0}]", DADThumb.GetRegister((ushort)index));
                        }
                        break;
                    // Adds this node's value to an existing immediate offset, and replaces an
                    // existing register offset with the immediate. With no memory operand yet, the
                    // base is written as r0, which an AddressBase node higher up then overwrites.
                    case Enum_DADFullTree.AddressOffset:
                        if (operandindex >= 0)
                        {
                            if (Invalid.TryGetAddressAndOffset(operandindex, out str_base, out i32))
                            {
                                Invalid.Operands[operandindex] = string.Format("[{0}, #{1}]", str_base, i32 + index);
                            }
                            else if (Invalid.TryGetAddressAndOffsetRegister(operandindex, out str_base, out str_reg))
                            {
                                Invalid.Operands[operandindex] = string.Format("[{0}, #{1}]", str_base, index);
                            }
                            else Invalid.Operands[operandindex] = string.Format("[r0, #{0}]", index);
                        }
                        break;
                    // Sets the offset register, keeping any base already present whether the
                    // operand held a register or an immediate offset. Otherwise the base is
                    // written as r0.
                    case Enum_DADFullTree.AddressOffsetRegister:
                        if (operandindex >= 0)
                        {
                            if (Invalid.TryGetAddressAndOffsetRegister(operandindex, out str_base, out str_reg))
                            {
                                Invalid.Operands[operandindex] = string.Format("[{0}, {1}]", str_base, DADThumb.GetRegister((ushort)index));
                            }
                            else if (Invalid.TryGetAddressAndOffset(operandindex, out str_base, out i32))
                            {
                                Invalid.Operands[operandindex] = string.Format("[{0}, {1}]", str_base, DADThumb.GetRegister((ushort)index));
                            }
                            else Invalid.Operands[operandindex] = string.Format("[r0, {0}]", DADThumb.GetRegister((ushort)index));
                        }
                        break;
                    // Turns the low 16 bits of index into a register list, lowest bit first. For
                    // example, index 0x0009 gives {GetRegister(0),GetRegister(3)} with no space
                    // after the comma, and 0 gives {}.
                    case Enum_DADFullTree.Mask:
                        if (operandindex >= 0)
                        {
                            StringBuilder sb = new StringBuilder();
                            for (int a = 0; a < 16; a++)
                            {
                                if (((index >> a) & 1) != 0)
                                {
                                    if (sb.Length == 0) sb.Append("{");
                                    else sb.Append(",");
                                    sb.Append(DADThumb.GetRegister((UInt16)a));
                                }
                            }
                            if (sb.Length == 0) sb.Append("{}");
                            else sb.Append("}");
                            Invalid.Operands[operandindex] = sb.ToString();
                        }
                        break;
                    // Decodes an IT-style instruction from the in-group offset rather than from
                    // index, replacing both mnemonic and operands.
                    case Enum_DADFullTree.Ite:
                        {
                            Enum_DAThumb et = Enum_DAThumb.NOP;
                            String cond = String.Empty;
                            // Bits 4-7 pick the condition; 0xF0 matches no case and leaves it
                            // empty.
                            switch (binary & 0xF0)
                            {
                                case 0x00: cond = "eq"; break;
                                case 0x10: cond = "ne"; break;
                                case 0x20: cond = "cs"; break;
                                case 0x30: cond = "cc"; break;
                                case 0x40: cond = "mi"; break;
                                case 0x50: cond = "pl"; break;
                                case 0x60: cond = "vs"; break;
                                case 0x70: cond = "vc"; break;
                                case 0x80: cond = "hi"; break;
                                case 0x90: cond = "ls"; break;
                                case 0xA0: cond = "ge"; break;
                                case 0xB0: cond = "lt"; break;
                                case 0xC0: cond = "gt"; break;
                                case 0xD0: cond = "le"; break;
                                case 0xE0: cond = "al"; break;
                            }
                            // A low nibble of 8 gives IT, and a low nibble of 4 with bit 4 set, or
                            // 0xC with bit 4 clear, gives ITE. For example, 0x18 is IT ne, 0x14 is
                            // ITE ne and 0x0C is ITE eq. Any other pattern ends as NOP with no
                            // operands.
                            if ((binary & 0xF) == 0x8) et = Enum_DAThumb.IT;
                            else if ((binary & 0xF) == 0x4 && ((binary & 0x10) != 0)) et = Enum_DAThumb.ITE;
                            else if ((binary & 0xF) == 0xC && ((binary & 0x10) == 0)) et = Enum_DAThumb.ITE;
                            Invalid.E = et;
                            Invalid.Operands.Clear();
                            if (et != Enum_DAThumb.NOP) Invalid.Operands.Add(cond);
                        }
                        break;
                    // Writes the shift type followed by a digit: index & 3 selects lsl, lsr, asr
                    // or ror, and index >> 2 is the digit, so 6 gives asr1. An OperandShiftA node
                    // higher up reads the digit back; an index outside 0..15 writes an empty
                    // string.
                    case Enum_DADFullTree.OperandShiftI:
                        if (operandindex >= 0)
                        {
                            string p = String.Empty;
                            switch (index)
                            {
                                case 0x0: p = "lsl0"; break;
                                case 0x1: p = "lsr0"; break;
                                case 0x2: p = "asr0"; break;
                                case 0x3: p = "ror0"; break;
                                case 0x4: p = "lsl1"; break;
                                case 0x5: p = "lsr1"; break;
                                case 0x6: p = "asr1"; break;
                                case 0x7: p = "ror1"; break;
                                case 0x8: p = "lsl2"; break;
                                case 0x9: p = "lsr2"; break;
                                case 0xA: p = "asr2"; break;
                                case 0xB: p = "ror2"; break;
                                case 0xC: p = "lsl3"; break;
                                case 0xD: p = "lsr3"; break;
                                case 0xE: p = "asr3"; break;
                                case 0xF: p = "ror3"; break;
                            }
                            Invalid.Operands[this.operandindex] = p;
                        }
                        break;
                    // Completes the text written by OperandShiftI into a shift amount: the
                    // trailing digit is added to this node's value, so lsr2 with index 5 prints
                    // lsr #7. A total of zero removes the operand for lsl0 and becomes 32 for the
                    // other types, so asr0 with 0 prints asr #32.
                    case Enum_DADFullTree.OperandShiftA:
                        if (operandindex >= 0)
                        {
                            String p = Invalid.Operands[this.operandindex];
                            if (p.EndsWith("1")) index += 1;
                            if (p.EndsWith("2")) index += 2;
                            if (p.EndsWith("3")) index += 3;
                            if (index == 0)
                            {
                                if (p.Equals("lsl0")) Invalid.Operands.RemoveAt(this.operandindex);
                                else index = 32;
                            }
                            // After the removal above, the index may be past the end of the list,
                            // and the write is then skipped.
                            if (this.operandindex < Invalid.Operands.Count)
                                Invalid.Operands[this.operandindex] = string.Format("{0} #{1}", p.SafeSub(0, p.Length - 1), index);
                        }
                        break;
                    // Decodes S-register VLDR/VSTR from the in-group offset. Bits 8-11 must be
                    // 0xA, bits 16-19 name the base register, bits 12-15 give pv*2 or pv*2+1 as
                    // chosen by p1 bit 2, and the 8-bit offset is multiplied by 4. p1 bit 0
                    // selects load over store, and bit 3 a positive offset. For example,
                    // 0x00D91A03 gives VLDR GetSRegister(3), [GetRegister(9), #12]. Any other
                    // value leaves the children's result unchanged.
                    case Enum_DADFullTree.Stcs0:
                    case Enum_DADFullTree.Stcs1:
                        {
                            UInt32 p1 = (binary & 0x00F00000) >> 20;
                            UInt32 p3 = (binary & 0x000F0000) >> 16;
                            UInt32 pv = (binary & 0x0000F000) >> 12;
                            UInt32 p9 = (binary & 0x00000F00) >> 8;
                            UInt32 p0 = (binary & 0x000000FF) >> 0;
                            if (p9 == 0xA)
                            {
                                switch (p1)
                                {
                                    case 0x0: Invalid.E = Enum_DAThumb.VSTR; Invalid.Operands.Clear(); Invalid.Operands.Add(DADThumb.GetSRegister((UInt16)(pv * 2))); Invalid.Operands.Add(string.Format("[{0}, #-{1}]", DADThumb.GetRegister((UInt16)p3), p0 * 4)); break;
                                    case 0x1: Invalid.E = Enum_DAThumb.VLDR; Invalid.Operands.Clear(); Invalid.Operands.Add(DADThumb.GetSRegister((UInt16)(pv * 2))); Invalid.Operands.Add(string.Format("[{0}, #-{1}]", DADThumb.GetRegister((UInt16)p3), p0 * 4)); break;
                                    case 0x4: Invalid.E = Enum_DAThumb.VSTR; Invalid.Operands.Clear(); Invalid.Operands.Add(DADThumb.GetSRegister((UInt16)(pv * 2 + 1))); Invalid.Operands.Add(string.Format("[{0}, #-{1}]", DADThumb.GetRegister((UInt16)p3), p0 * 4)); break;
                                    case 0x5: Invalid.E = Enum_DAThumb.VLDR; Invalid.Operands.Clear(); Invalid.Operands.Add(DADThumb.GetSRegister((UInt16)(pv * 2 + 1))); Invalid.Operands.Add(string.Format("[{0}, #-{1}]", DADThumb.GetRegister((UInt16)p3), p0 * 4)); break;
                                    case 0x8: Invalid.E = Enum_DAThumb.VSTR; Invalid.Operands.Clear(); Invalid.Operands.Add(DADThumb.GetSRegister((UInt16)(pv * 2))); Invalid.Operands.Add(string.Format("[{0}, #{1}]", DADThumb.GetRegister((UInt16)p3), p0 * 4)); break;
                                    case 0x9: Invalid.E = Enum_DAThumb.VLDR; Invalid.Operands.Clear(); Invalid.Operands.Add(DADThumb.GetSRegister((UInt16)(pv * 2))); Invalid.Operands.Add(string.Format("[{0}, #{1}]", DADThumb.GetRegister((UInt16)p3), p0 * 4)); break;
                                    case 0xC: Invalid.E = Enum_DAThumb.VSTR; Invalid.Operands.Clear(); Invalid.Operands.Add(DADThumb.GetSRegister((UInt16)(pv * 2 + 1))); Invalid.Operands.Add(string.Format("[{0}, #{1}]", DADThumb.GetRegister((UInt16)p3), p0 * 4)); break;
                                    case 0xD: Invalid.E = Enum_DAThumb.VLDR; Invalid.Operands.Clear(); Invalid.Operands.Add(DADThumb.GetSRegister((UInt16)(pv * 2 + 1))); Invalid.Operands.Add(string.Format("[{0}, #{1}]", DADThumb.GetRegister((UInt16)p3), p0 * 4)); break;
                                }
                            }
                        }
                        break;
                    // Decodes several VFP forms from bits 16-23 (p5) and the low 16 bits (p7). The
                    // tests are independent ifs that each clear the operands, so if two patterns
                    // matched, the later one would decide the result. A value matching none keeps
                    // the children's result.
                    case Enum_DADFullTree.Vectors2:
                        {
                            UInt32 p5 = (binary & 0x00FF0000) >> 16;
                            UInt32 p7 = (binary & 0x0000FFFF) >> 0;
                            // Core register to S register: the S index is p5's low nibble times
                            // two plus p7 bit 7, and the core register is p7's top nibble. For
                            // example, p5 0x03 and p7 0x5A90 give VMOV GetSRegister(7),
                            // GetRegister(5).
                            if ((p5 & 0xF0) == 0 && (p7 & 0xF7F) == 0xA10)
                            {
                                UInt16 pt = (UInt16)(((p5 & 0xF) << 1) + ((p7 >> 7) & 1));
                                UInt16 p2 = (UInt16)((p7 >> 12));
                                Invalid.E = Enum_DAThumb.VMOV; Invalid.Operands.Clear();
                                Invalid.Operands.Add(DADThumb.GetSRegister(pt));
                                Invalid.Operands.Add(DADThumb.GetRegister(p2));
                            }
                            // Same fields with the operand order reversed, core register first,
                            // when p5's high nibble is 1.
                            if ((p5 & 0xF0) == 0x10 && (p7 & 0xF7F) == 0xA10)
                            {
                                UInt16 pt = (UInt16)(p7 >> 12);
                                UInt16 p2 = (UInt16)(((p5 & 0xF) << 1) + ((p7 >> 7) & 1));
                                Invalid.E = Enum_DAThumb.VMOV; Invalid.Operands.Clear();
                                Invalid.Operands.Add(DADThumb.GetRegister(pt));
                                Invalid.Operands.Add(DADThumb.GetSRegister(p2));
                            }
                            // For this S to S move, (p7 >> 11) & 0xFFFE turns bits 12-15 into
                            // twice the destination number; the 0xF0 test below adds one for the
                            // odd register.
                            if ((p5 & 0xFF) == 0xB0 && (p7 & 0xFD0) == 0xA40)
                            {
                                UInt16 p1 = (UInt16)((p7 >> 11) & 0xFFFE);
                                UInt16 p2 = (UInt16)(((p7 & 0xF) << 1) + ((p7 >> 5) & 1));
                                Invalid.E = Enum_DAThumb.VMOV; Invalid.Operands.Clear();
                                Invalid.Operands.Add(DADThumb.GetSRegister(p1));
                                Invalid.Operands.Add(DADThumb.GetSRegister(p2));
                            }
                            if ((p5 & 0xFF) == 0xF0 && (p7 & 0xFD0) == 0xA40)
                            {
                                UInt16 p1 = (UInt16)(((p7 >> 11) & 0xFFFE) + 1);
                                UInt16 p2 = (UInt16)(((p7 & 0xF) << 1) + ((p7 >> 5) & 1));
                                Invalid.E = Enum_DAThumb.VMOV; Invalid.Operands.Clear();
                                Invalid.Operands.Add(DADThumb.GetSRegister(p1));
                                Invalid.Operands.Add(DADThumb.GetSRegister(p2));
                            }
                            // For this and the arithmetic forms below, the destination is bits
                            // 12-15 times two plus p5 bit 6. The source in the two-operand forms,
                            // and the last source in the three-operand forms, is p7's low nibble
                            // times two plus p7 bit 5.
                            if ((p5 & 0xBF) == 0xB4 && (p7 & 0xF40) == 0xA40)
                            {
                                UInt16 p1 = (UInt16)(((p7 & 0xF000) >> 11) + ((p5 & 0x40) >> 6));
                                UInt16 p2 = (UInt16)(((p7 & 0xF) << 1) + ((p7 & 0x20) >> 5));
                                Invalid.E = Enum_DAThumb.VCMP_F32; Invalid.Operands.Clear();
                                Invalid.Operands.Add(DADThumb.GetSRegister(p1));
                                Invalid.Operands.Add(DADThumb.GetSRegister(p2));
                            }
                            // For the three-operand forms, the first source is p5's low nibble
                            // times two plus p7 bit 7. VADD and VSUB share the p5 test and differ
                            // only in p7 bit 6 (0xA00 against 0xA40); VMUL and VDIV use the same
                            // layout with other p5 values.
                            if ((p5 & 0xB0) == 0x30 && (p7 & 0xFD0) == 0xA00)
                            {
                                UInt16 p1 = (UInt16)(((p7 & 0xF000) >> 11) + ((p5 & 0x40) >> 6));
                                UInt16 p2 = (UInt16)(((p5 & 0xF) << 1) + ((p7 & 0x80) >> 7));
                                UInt16 p3 = (UInt16)(((p7 & 0xF) << 1) + ((p7 & 0x20) >> 5));
                                Invalid.E = Enum_DAThumb.VADD_F32; Invalid.Operands.Clear();
                                Invalid.Operands.Add(DADThumb.GetSRegister(p1));
                                Invalid.Operands.Add(DADThumb.GetSRegister(p2));
                                Invalid.Operands.Add(DADThumb.GetSRegister(p3));
                            }
                            if ((p5 & 0xB0) == 0x30 && (p7 & 0xFD0) == 0xA40)
                            {
                                UInt16 p1 = (UInt16)(((p7 & 0xF000) >> 11) + ((p5 & 0x40) >> 6));
                                UInt16 p2 = (UInt16)(((p5 & 0xF) << 1) + ((p7 & 0x80) >> 7));
                                UInt16 p3 = (UInt16)(((p7 & 0xF) << 1) + ((p7 & 0x20) >> 5));
                                Invalid.E = Enum_DAThumb.VSUB_F32; Invalid.Operands.Clear();
                                Invalid.Operands.Add(DADThumb.GetSRegister(p1));
                                Invalid.Operands.Add(DADThumb.GetSRegister(p2));
                                Invalid.Operands.Add(DADThumb.GetSRegister(p3));
                            }
                            if ((p5 & 0xB0) == 0x20 && (p7 & 0xFD0) == 0xA00)
                            {
                                UInt16 p1 = (UInt16)(((p7 & 0xF000) >> 11) + ((p5 & 0x40) >> 6));
                                UInt16 p2 = (UInt16)(((p5 & 0xF) << 1) + ((p7 & 0x80) >> 7));
                                UInt16 p3 = (UInt16)(((p7 & 0xF) << 1) + ((p7 & 0x20) >> 5));
                                Invalid.E = Enum_DAThumb.VMUL_F32; Invalid.Operands.Clear();
                                Invalid.Operands.Add(DADThumb.GetSRegister(p1));
                                Invalid.Operands.Add(DADThumb.GetSRegister(p2));
                                Invalid.Operands.Add(DADThumb.GetSRegister(p3));
                            }
                            if ((p5 & 0xB0) == 0x80 && (p7 & 0xFD0) == 0xA00)
                            {
                                UInt16 p1 = (UInt16)(((p7 & 0xF000) >> 11) + ((p5 & 0x40) >> 6));
                                UInt16 p2 = (UInt16)(((p5 & 0xF) << 1) + ((p7 & 0x80) >> 7));
                                UInt16 p3 = (UInt16)(((p7 & 0xF) << 1) + ((p7 & 0x20) >> 5));
                                Invalid.E = Enum_DAThumb.VDIV_F32; Invalid.Operands.Clear();
                                Invalid.Operands.Add(DADThumb.GetSRegister(p1));
                                Invalid.Operands.Add(DADThumb.GetSRegister(p2));
                                Invalid.Operands.Add(DADThumb.GetSRegister(p3));
                            }
                            if ((p5 & 0xBF) == 0xB1 && (p7 & 0xFD0) == 0xAC0)
                            {
                                UInt16 p1 = (UInt16)(((p7 & 0xF000) >> 11) + ((p5 & 0x40) >> 6));
                                UInt16 p2 = (UInt16)(((p7 & 0xF) << 1) + ((p7 & 0x20) >> 5));
                                Invalid.E = Enum_DAThumb.VSQRT_F32; Invalid.Operands.Clear();
                                Invalid.Operands.Add(DADThumb.GetSRegister(p1));
                                Invalid.Operands.Add(DADThumb.GetSRegister(p2));
                            }
                            if ((p5 & 0xBF) == 0xB8 && (p7 & 0xFD0) == 0xAC0)
                            {
                                UInt16 p1 = (UInt16)(((p7 & 0xF000) >> 11) + ((p5 & 0x40) >> 6));
                                UInt16 p2 = (UInt16)(((p7 & 0xF) << 1) + ((p7 & 0x20) >> 5));
                                Invalid.E = Enum_DAThumb.VCVT_F32_S32; Invalid.Operands.Clear();
                                Invalid.Operands.Add(DADThumb.GetSRegister(p1));
                                Invalid.Operands.Add(DADThumb.GetSRegister(p2));
                            }
                            // Matched on the exact value, with no register fields.
                            if (p5 == 0xF1 && p7 == 0xFA10)
                            {
                                Invalid.E = Enum_DAThumb.VMRS; Invalid.Operands.Clear();
                                Invalid.Operands.Add("APSR_nzcv"); 
                                Invalid.Operands.Add("FPSCR");
                            }
                        }
                        break;
                }
                // Returned to the caller, which may be a parent node that edits it further.
                return Invalid;
            }
        }
    }
}
