/*
 * Assembles Thumb instructions with DAMachineCoder into one byte stream, then reads the same bytes
 * back with DADThumb.Load and compares the printed text, so the encode and decode tables are
 * checked against each other. Branches are loaded at a set address and normalized, so their last
 * operand holds the absolute target. The RV32 half encodes with RV32EncodeBase.CheckValid, decodes
 * with RV32DecodeDMT and compares the printed text. Further tests cover refused operands, a
 * group's status, immediate patching, the lifetime of converted emulation values, the MOV loop
 * checker, and reading an uploaded routine up to its return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.Machines;
using Draverio.Core.DirectlyAsse.RISCV32.Amulates;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;
using Draverio.Core.DirectlyAsse.RISCV32.Disassemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes;
using Xunit;

namespace Draverio.Tests.DraverioCoreDirectlyAsse
{
    /// <summary>
    /// Machine code both ways: the Thumb assembler (DAMachineCoder over the instruction tables)
    /// and the disassembler that reads an uploaded image back (DADThumb.Load over the same
    /// tables), and the RV32 encoders and decoders of controllers with a RISC-V core.
    /// </summary>
    public class MachineCodeTests
    {
        /// <summary>
        /// Operands are added in the given order, which is the order they are printed and matched
        /// against the instruction tables.
        /// </summary>
        static DAThumb Thumb(Enum_DAThumb e, Enum_DAThumb_Size size, Enum_DAThumb_Condition cond, params string[] operands)
        {
            var thumb = new DAThumb(e, size, cond);
            foreach (var op in operands) thumb.Operands.Add(op);
            return thumb;
        }

        /// <summary>
        /// With the default size and no condition, the coder chooses the encoding, so the expected
        /// sizes in the tests are the coder's choice of 2 or 4 bytes.
        /// </summary>
        static DAThumb Thumb(Enum_DAThumb e, params string[] operands)
        {
            return Thumb(e, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None, operands);
        }

        /// <summary>
        /// Each instruction is determined and written in order, and its code is recorded so callers
        /// can check status and size. The stream is rewound to 0 so a reader starts at the first
        /// instruction. Disposing the writer would close the stream that is returned, so it is left
        /// open.
        /// </summary>
        static MemoryStream Assemble(IEnumerable<DAThumb> thumbs, List<DAMachineCode> codes)
        {
            var coder = new DAMachineCoder();
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            foreach (var thumb in thumbs)
            {
                var code = coder.Determine(thumb);
                codes.Add(code);
                code.Write(bw);
            }
            ms.Position = 0;
            return ms;
        }

        [Fact]
        public void AFunctionAssembledByTheTablesDisassemblesToTheSameInstructions()
        {
            var S = Enum_DAThumb_Size.S;
            var none = Enum_DAThumb_Condition.None;
            var thumbs = new[]
            {
                Thumb(Enum_DAThumb.PUSH, "{r4,lr}"),
                Thumb(Enum_DAThumb.LDR, "r0", "[r1, #4]"),
                Thumb(Enum_DAThumb.LDR, Enum_DAThumb_Size.H, none, "r9", "[r1, #400]"),
                Thumb(Enum_DAThumb.ADD, S, none, "r0", "r0", "#1"),
                Thumb(Enum_DAThumb.ADD, "r8", "r9", "r10"),
                Thumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.W, none, "r2", "#4660"),
                Thumb(Enum_DAThumb.STR, "r0", "[sp, #8]"),
                Thumb(Enum_DAThumb.CMP, "r0", "#255"),
                Thumb(Enum_DAThumb.AND, "r3", "r4", "#16711935"),
                Thumb(Enum_DAThumb.LSL, "r8", "r9", "#3"),
                Thumb(Enum_DAThumb.STMDB, "sp", "{r8,r9,lr}"),
                Thumb(Enum_DAThumb.POP, "{r4,pc}"),
            };
            var codes = new List<DAMachineCode>();
            var br = new BinaryReader(Assemble(thumbs, codes));

            Assert.All(codes, c => Assert.Equal(Enum_DAMachineCodeStatus.Finished, c.Status));
            // One size per instruction, in the order above: 2+2+4+2+4+4+2+2+4+4+4+2 = 36 bytes,
            // which the reader below must consume exactly.
            Assert.Equal(new uint[] { 2, 2, 4, 2, 4, 4, 2, 2, 4, 4, 4, 2 }, codes.Select(c => c.Size));
            // Each DADThumb.Load reads one instruction, so the loop walks the stream in step with
            // the list. Comparing the ToString of a DAThumb rebuilt from the loaded one checks the
            // mnemonic, size suffix and operands together.
            foreach (var thumb in thumbs)
            {
                var back = DADThumb.Load(br);
                Assert.Equal(thumb.ToString(), new DAThumb(back).ToString());
            }
            // Ending exactly at the stream's length shows that every instruction was read with the
            // width it was written with. A 2-byte code read as 4 bytes would shift every later
            // instruction.
            Assert.Equal(br.BaseStream.Length, br.BaseStream.Position);
        }

        /// <summary>
        /// Each row gives the branch, its condition, the byte offset and the expected size. The
        /// short unconditional B and the CBZ fit in 2 bytes, while the conditional B at -300000 and
        /// the BL need 4.
        /// </summary>
        [Theory]
        [InlineData(Enum_DAThumb.B, Enum_DAThumb_Condition.None, -2000, 2)]
        [InlineData(Enum_DAThumb.B, Enum_DAThumb_Condition.GE, -300000, 4)]
        [InlineData(Enum_DAThumb.BL, Enum_DAThumb_Condition.None, 5000000, 4)]
        [InlineData(Enum_DAThumb.CBZ, Enum_DAThumb_Condition.None, 126, 2)]
        public void ADisassembledBranchPointsAtItsTarget(Enum_DAThumb e, Enum_DAThumb_Condition cond, int offset, uint size)
        {
            // CBZ takes a register before its offset. The other branches carry only the offset,
            // with the condition held on the instruction.
            var thumb = e == Enum_DAThumb.CBZ
                ? Thumb(e, "r2", "#" + offset)
                : Thumb(e, Enum_DAThumb_Size.Default, cond, "#" + offset);
            var codes = new List<DAMachineCode>();
            var br = new BinaryReader(Assemble(new[] { thumb }, codes));

            Assert.Equal(size, codes[0].Size);
            var back = DADThumb.Load(br);
            // NormalizeJump turns the offset into a target taken from the load address plus 4. For
            // the -2000 row, 0x08010000 + 4 - 2000 gives 0x0800F834.
            back.Address = 0x08010000;
            back.NormalizeJump();
            Assert.Equal(e, back.E);
            Assert.Equal(cond, back.EnumCond);
            Assert.Equal(string.Format("0x{0:X8}", 0x08010000 + 4 + offset), back.Operands.Last());
        }

        [Fact]
        public void ABackwardBranchPrintedWithoutAddressesShowsANegativeOffset()
        {
            var codes = new List<DAMachineCode>();
            var back = DADThumb.Load(new BinaryReader(Assemble(new[] { Thumb(Enum_DAThumb.B, "#-2000") }, codes)));
            back.Address = 0x08010000;
            back.NormalizeJump();

            // ToString(false) prints without addresses, so the relative offset is shown instead of
            // the target, even after NormalizeJump. EndsWith allows for whatever is printed before
            // the mnemonic.
            Assert.EndsWith("b #-2000", back.ToString(false));
        }

        /// <summary>
        /// A pin index held in a MOVW is patched in place: the new value is encoded in the
        /// instruction's own immediate fields and reads back as the same MOVW.
        /// </summary>
        [Fact]
        public void AMovwImmediateIsPatchedInItsOwnEncoding()
        {
            var codes = new List<DAMachineCode>();
            var back = DADThumb.Load(new BinaryReader(Assemble(new[] { Thumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.W, Enum_DAThumb_Condition.None, "r2", "#4660") }, codes)));

            // Operand 1 is the immediate, since operand 0 is r2. 300 fits MOVW's 16-bit immediate,
            // so the patch is accepted.
            Assert.True(back.TrySetImme(1, 300));
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            // The two data parts are written in the order the loader reads them, so the patched
            // instruction can be decoded again.
            bw.Write(back.Data0);
            bw.Write(back.Data1);
            ms.Position = 0;
            Assert.Equal("movw r2,#300", new DAThumb(DADThumb.Load(new BinaryReader(ms))).ToString());
        }

        /// <summary>
        /// The text the assembler reads: conditions by their own names, and float mnemonics with
        /// dots, e.g. "vadd.f32".
        /// </summary>
        [Fact]
        public void ConditionsAndFloatMnemonicsPrintAsTheAssemblerReadsThem()
        {
            // The condition is printed by its name straight after the mnemonic, so B with MI
            // prints as bmi.
            Assert.Equal("bmi .L1", Thumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.MI, ".L1").ToString());
            Assert.Equal("bpl .L1", Thumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.PL, ".L1").ToString());
            Assert.Equal("vadd.f32 s0,s1,s2", Thumb(Enum_DAThumb.VADD_F32, "s0", "s1", "s2").ToString());
            Assert.Equal("vcvt.f32.s32 s0,s0", Thumb(Enum_DAThumb.VCVT_F32_S32, "s0", "s0").ToString());
        }

        [Fact]
        public void AnOperandNoEncodingHoldsIsRefused()
        {
            // Thumb CBZ can only name r0 to r7, so r8 has no encoding. Determine reports this as a
            // NotAccepted status, not as an exception.
            var coder = new DAMachineCoder();

            var code = coder.Determine(Thumb(Enum_DAThumb.CBZ, "r8", "#40"));

            Assert.Equal(Enum_DAMachineCodeStatus.NotAccepted, code.Status);
        }

        [Fact]
        public void AGroupWithARefusedPartStaysRefused()
        {
            // Update derives the group's status from its items. With one NotAccepted item and one
            // WaitForRelink item, the refusal is the status that must win.
            var group = new DAMachineCodeCollection(Thumb(Enum_DAThumb.NOP));
            group.Items.Add(new DAMachineCode(Thumb(Enum_DAThumb.NOP)) { Status = Enum_DAMachineCodeStatus.NotAccepted });
            group.Items.Add(new DAMachineCode(Thumb(Enum_DAThumb.BL, "_crst")) { Status = Enum_DAMachineCodeStatus.WaitForRelink });

            group.Update();

            Assert.Equal(Enum_DAMachineCodeStatus.NotAccepted, group.Status);
        }

        /// <summary>
        /// The operands come as one string split at '|', because an operand such as "[s0, #-8]"
        /// holds a comma. MakeDetails runs only after all operands are in.
        /// </summary>
        static DARV32Inst Rv32(Enum_DARV32Inst e, string operands)
        {
            var inst = new DARV32Inst(e);
            inst.Operands.AddRange(operands.Split('|'));
            inst.MakeDetails();
            return inst;
        }

        /// <summary>
        /// The size column shows which rows take a 2-byte compressed form: LW with a small offset,
        /// MOV of a small constant, and FLD or FSD with the listed offsets. The rest stay 4 bytes.
        /// </summary>
        [Theory]
        [InlineData(Enum_DARV32Inst.ADD, "a0|a1|a2", 4)]
        [InlineData(Enum_DARV32Inst.ADD, "a0|a1|#-5", 4)]
        [InlineData(Enum_DARV32Inst.SW, "a0|[s0, #-8]", 4)]
        [InlineData(Enum_DARV32Inst.LW, "a0|[a1, #8]", 2)]
        [InlineData(Enum_DARV32Inst.BEQ, "a0|a1|#16", 4)]
        [InlineData(Enum_DARV32Inst.LUI, "a0|#4660", 4)]
        [InlineData(Enum_DARV32Inst.JAL, "ra|#2048", 4)]
        [InlineData(Enum_DARV32Inst.MOV, "a0|#3", 2)]
        [InlineData(Enum_DARV32Inst.LUI, "sp|#1", 4)]
        [InlineData(Enum_DARV32Inst.ADD, "a0|zero|#0", 4)]
        [InlineData(Enum_DARV32Inst.FLD, "fs0|[sp, #264]", 2)]
        [InlineData(Enum_DARV32Inst.FLD, "fs0|[s1, #136]", 2)]
        [InlineData(Enum_DARV32Inst.FSD, "fs0|[sp, #264]", 2)]
        [InlineData(Enum_DARV32Inst.FSQRT, "fa0|fa1", 4)]
        [InlineData(Enum_DARV32Inst.BBS, "a0|#3|#-8", 4)]
        public void AnRv32InstructionEncodesAndDecodesBackToTheSameText(Enum_DARV32Inst e, string operands, int size)
        {
            var inst = Rv32(e, operands);

            // CheckValid fills Data and Size, which are then decoded back. Printing both
            // instructions must give the same text.
            Assert.True(RV32EncodeBase.CheckValid(inst));
            Assert.Equal(size, inst.Size);
            var back = RV32DecodeDMT.Decode(inst.Data, inst.Size);
            back.MakeDetails();
            Assert.Equal(inst.ToString(), back.ToString());
        }

        [Theory]
        [InlineData(0xDC65u, 2, "beq s0,#-8")]
        [InlineData(0x5805F553u, 4, "fsqrt fa0,fa1")]
        [InlineData(0x1805F553u, 4, "div fa0,fa1,ft0")]
        [InlineData(0xE0059553u, 4, "fclass a0,fa1")]
        public void AnRv32WordDecodesToItsInstruction(uint word, int size, string text)
        {
            // The null-conditional makes a word that does not decode fail as an unequal string
            // instead of a NullReferenceException.
            Assert.Equal(text, RV32DecodeDMT.Decode(word, size)?.ToString());
        }

        [Fact]
        public void AnRv32ImmediateOutOfRangeIsRefused()
        {
            // 5000 is outside ADDI's 12-bit signed range of -2048 to 2047. The encoder refuses it,
            // marks the instruction not valid and leaves Data at 0.
            var inst = Rv32(Enum_DARV32Inst.ADD, "a0|a1|#5000");

            Assert.False(RV32EncodeBase.CheckValid(inst));
            Assert.False(inst.Valid);
            Assert.Equal(0u, inst.Data);
        }

        /// <summary>
        /// NoInlining keeps the sum and its converted form in this frame only, so after the call
        /// nothing in the test method holds them. Assert.Same shows that ToDADValue returns the
        /// same converted object on every call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static WeakReference ConvertOnce()
        {
            var sum = new DARV32AmulateValue(2u).Plus(new DARV32AmulateValue(Enum_DARV32Inst.ADD, new DARV32AmulateValue(3u)));
            Assert.Same(sum.ToDADValue(), sum.ToDADValue());
            return new WeakReference(sum);
        }

        /// <summary>
        /// The disassembler's emulation converts every RV32 value it builds into the Thumb-side
        /// form; a value that is no longer used is freed with its converted form.
        /// </summary>
        [Fact]
        public void AConvertedRv32ValueIsFreedOnceUnused()
        {
            var value = ConvertOnce();

            // The collect, wait for finalizers, collect sequence lets objects that are kept until
            // finalization be reclaimed before IsAlive is read.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            Assert.False(value.IsAlive);
        }

        [Fact]
        public void AnRv32MoveIntoTheSourceOfAnOverwrittenCopyIsKept()
        {
            // Useful is answered from the moves the checker has already seen, so the order of the
            // four calls is what is tested. Only the repeated a1 ← a0 at the end is reported as
            // not useful.
            var checker = new DARV32_MOV_LoopChecker();

            Assert.True(checker.Useful(Thumb(Enum_DAThumb.MOV, "a1", "a0")));
            Assert.True(checker.Useful(Thumb(Enum_DAThumb.MOV, "a1", "a2")));
            Assert.True(checker.Useful(Thumb(Enum_DAThumb.MOV, "a0", "a2")));
            Assert.False(checker.Useful(Thumb(Enum_DAThumb.MOV, "a1", "a0")));
        }

        [Fact]
        public void AnUploadedRv32RoutineIsReadUpToItsReturn()
        {
            var ms = new MemoryStream();
            var insts = new[] { Rv32(Enum_DARV32Inst.ADD, "a0|a1|a2"), Rv32(Enum_DARV32Inst.MOV, "a0|#3"), new DARV32Inst(Enum_DARV32Inst.RET) };
            foreach (var inst in insts.Concat(new[] { Rv32(Enum_DARV32Inst.ADD, "a0|a1|a2") }))
            {
                RV32EncodeBase.CheckValid(inst);
                // Each instruction's Size bytes of Data are written low byte first. An ADD follows
                // the RET so the test can show that reading stops at the return.
                for (int i = 0; i < inst.Size; i++) ms.WriteByte((byte)(inst.Data >> (8 * i)));
            }
            ms.Position = 0;
            var entry = new DADRV32Entry("AtchShell", 0x80001000);

            entry.DisasmFromBinary(new BinaryReader(ms));

            // The add takes 4 bytes, the compressed mov 2 and the ret 4, so 4+2+4 = 10. The ADD
            // after the RET is not read.
            Assert.Equal(10u, entry.Size);
            Assert.Equal(3, entry.Insts.Count);
            Assert.Equal(new uint[] { 0x80001000, 0x80001004, 0x80001006 }, entry.Insts.Select(i => i.Address));
            Assert.Equal("add a0,a1,a2", entry.Insts[0].ToString());
            // The converted entry keeps the RV32 entry as its DataContext.
            Assert.Same(entry, entry.ToDADEntry().DataContext);
        }
    }
}
