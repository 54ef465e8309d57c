using System.Collections.Generic;
using System.IO;
using System.Linq;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.Machines;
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
        static DAThumb Thumb(Enum_DAThumb e, Enum_DAThumb_Size size, Enum_DAThumb_Condition cond, params string[] operands)
        {
            var thumb = new DAThumb(e, size, cond);
            foreach (var op in operands) thumb.Operands.Add(op);
            return thumb;
        }

        static DAThumb Thumb(Enum_DAThumb e, params string[] operands)
        {
            return Thumb(e, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None, operands);
        }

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
            Assert.Equal(new uint[] { 2, 2, 4, 2, 4, 4, 2, 2, 4, 4, 4, 2 }, codes.Select(c => c.Size));
            foreach (var thumb in thumbs)
            {
                var back = DADThumb.Load(br);
                Assert.Equal(thumb.ToString(), new DAThumb(back).ToString());
            }
            Assert.Equal(br.BaseStream.Length, br.BaseStream.Position);
        }

        [Theory]
        [InlineData(Enum_DAThumb.B, Enum_DAThumb_Condition.None, -2000, 2)]
        [InlineData(Enum_DAThumb.B, Enum_DAThumb_Condition.GE, -300000, 4)]
        [InlineData(Enum_DAThumb.BL, Enum_DAThumb_Condition.None, 5000000, 4)]
        [InlineData(Enum_DAThumb.CBZ, Enum_DAThumb_Condition.None, 126, 2)]
        public void ADisassembledBranchPointsAtItsTarget(Enum_DAThumb e, Enum_DAThumb_Condition cond, int offset, uint size)
        {
            var thumb = e == Enum_DAThumb.CBZ
                ? Thumb(e, "r2", "#" + offset)
                : Thumb(e, Enum_DAThumb_Size.Default, cond, "#" + offset);
            var codes = new List<DAMachineCode>();
            var br = new BinaryReader(Assemble(new[] { thumb }, codes));

            Assert.Equal(size, codes[0].Size);
            var back = DADThumb.Load(br);
            back.Address = 0x08010000;
            back.NormalizeJump();
            Assert.Equal(e, back.E);
            Assert.Equal(cond, back.EnumCond);
            Assert.Equal(string.Format("0x{0:X8}", 0x08010000 + 4 + offset), back.Operands.Last());
        }

        [Fact]
        public void AnOperandNoEncodingHoldsIsRefused()
        {
            var coder = new DAMachineCoder();

            var code = coder.Determine(Thumb(Enum_DAThumb.CBZ, "r8", "#40"));

            Assert.Equal(Enum_DAMachineCodeStatus.NotAccepted, code.Status);
        }

        static DARV32Inst Rv32(Enum_DARV32Inst e, string operands)
        {
            var inst = new DARV32Inst(e);
            inst.Operands.AddRange(operands.Split('|'));
            inst.MakeDetails();
            return inst;
        }

        [Theory]
        [InlineData(Enum_DARV32Inst.ADD, "a0|a1|a2", 4)]
        [InlineData(Enum_DARV32Inst.ADD, "a0|a1|#-5", 4)]
        [InlineData(Enum_DARV32Inst.SW, "a0|[s0, #-8]", 4)]
        [InlineData(Enum_DARV32Inst.LW, "a0|[a1, #8]", 2)]
        [InlineData(Enum_DARV32Inst.BEQ, "a0|a1|#16", 4)]
        [InlineData(Enum_DARV32Inst.LUI, "a0|#4660", 4)]
        [InlineData(Enum_DARV32Inst.JAL, "ra|#2048", 4)]
        [InlineData(Enum_DARV32Inst.MOV, "a0|#3", 2)]
        public void AnRv32InstructionEncodesAndDecodesBackToTheSameText(Enum_DARV32Inst e, string operands, int size)
        {
            var inst = Rv32(e, operands);

            Assert.True(RV32EncodeBase.CheckValid(inst));
            Assert.Equal(size, inst.Size);
            var back = RV32DecodeDMT.Decode(inst.Data, inst.Size);
            back.MakeDetails();
            Assert.Equal(inst.ToString(), back.ToString());
        }

        [Fact]
        public void AnRv32ImmediateOutOfRangeIsRefused()
        {
            var inst = Rv32(Enum_DARV32Inst.ADD, "a0|a1|#5000");

            Assert.False(RV32EncodeBase.CheckValid(inst));
            Assert.False(inst.Valid);
            Assert.Equal(0u, inst.Data);
        }

        [Fact]
        public void AnUploadedRv32RoutineIsReadUpToItsReturn()
        {
            var ms = new MemoryStream();
            var insts = new[] { Rv32(Enum_DARV32Inst.ADD, "a0|a1|a2"), Rv32(Enum_DARV32Inst.MOV, "a0|#3"), new DARV32Inst(Enum_DARV32Inst.RET) };
            foreach (var inst in insts.Concat(new[] { Rv32(Enum_DARV32Inst.ADD, "a0|a1|a2") }))
            {
                RV32EncodeBase.CheckValid(inst);
                for (int i = 0; i < inst.Size; i++) ms.WriteByte((byte)(inst.Data >> (8 * i)));
            }
            ms.Position = 0;
            var entry = new DADRV32Entry("AtchShell", 0x80001000);

            entry.DisasmFromBinary(new BinaryReader(ms));

            Assert.Equal(10u, entry.Size);
            Assert.Equal(3, entry.Insts.Count);
            Assert.Equal(new uint[] { 0x80001000, 0x80001004, 0x80001006 }, entry.Insts.Select(i => i.Address));
            Assert.Equal("add a0,a1,a2", entry.Insts[0].ToString());
            Assert.Same(entry, entry.ToDADEntry().DataContext);
        }
    }
}
