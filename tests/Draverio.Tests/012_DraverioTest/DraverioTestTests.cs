using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes;
using Draverio.Test.RISCV32;
using Xunit;

namespace Draverio.Tests.DraverioTest
{
    /// <summary>
    /// RV32Decode2C, which writes the RV32 decoders of 038 as a C library. Writing the whole folder
    /// (WriteOpenGCCProjectDir) reads each decoder's C# source from beside App.Path, and App loads
    /// WPF, so the test takes the steps that folder is made of: a decoder body turned into C, and
    /// the decoder table's slots.
    /// </summary>
    public class RV32Decode2CTests
    {
        static object Internal(RV32Decode2C d2c, string name, params object[] args)
        {
            return typeof(RV32Decode2C).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(d2c, args);
        }

        static string Flat(string c)
        {
            return Regex.Replace(c, @"\s+", " ").Trim();
        }

        [Fact]
        public void ADecodeBodyBecomesCThatFillsTheInstructionAndItsOperands()
        {
            // The LW case of DRV32CL.Decode (the compressed load), as 038 writes it.
            var body = @"
            DARV32Inst inst = null;
            switch (EInst)
            {
                case Enum_DARV32Inst.LW:
                    {
                        uint offset = 0;
                        offset = RV32EncodeBase.FillImme(offset, data, 10, 12, 3, 5);
                        inst = new DARV32Inst(EInst);
                        inst.Operands.Add(RegOfId((int)Belt(data, 2, 4) + 8));
                        inst.Operands.Add(string.Format(""[x{0}, #{1}]"", Belt(data, 7, 9) + 8, offset));
                    }
                    break;
                default:
                    return null;
            }
            return inst;
";
            var c = Flat((string)Internal(new RV32Decode2C(), "ConvertCSharpToC", body, "Decode", "RV32DecodeBase"));

            var expected = new[]
            {
                "char* osp = RV32DEC_SPool_Malloc();",
                "inst->valid = 1;",
                "inst->enumInst = dec->enumInst;",
                "inst->data = data;",
                "inst->size = dec->bytesCount;",
                "inst->operands = osp;",
                "switch (dec->enumInst) {",
                "case RV32_LW: {",
                "uint32_t offset = 0;",
                "offset = RV32ENC_FillImme(offset, data, 10, 12, 3, 5);",
                "{ osp = RV32DEC_SPrint_RegOfId( (int)RV32DEC_Belt(data, 2, 4) + 8, osp); *(osp++) = 0; }",
                "{ osp = osp + sprintf(osp, \"[x%d, #%d]\", RV32DEC_Belt(data, 7, 9) + 8, offset); *(osp++) = 0; }",
                "} break; default: return 0; }",
                "*(osp++) = 0;",
                "RV32DEC_SPool_Update(osp);",
                "return 1;",
            };
            var at = 0;
            foreach (var line in expected)
            {
                var i = c.IndexOf(Flat(line), at, StringComparison.Ordinal);
                Assert.True(i >= 0, "missing or out of order: " + line + "\n" + c);
                at = i + Flat(line).Length;
            }
            // The C# object, its creation and its return are gone: the C function fills the caller's inst.
            Assert.DoesNotContain("DARV32Inst", c);
            Assert.DoesNotContain("Operands", c);
            Assert.DoesNotContain("return inst", c);
        }

        [Fact]
        public void EveryValidInstructionOfEachDecoderGetsItsOwnTableSlot()
        {
            var d2c = new RV32Decode2C();
            var slots = new List<(string Name, int Value)>();
            foreach (var type in new[] { typeof(DRV32CL), typeof(DRV32CS) })
            {
                foreach (var ctx in (System.Collections.IEnumerable)Internal(d2c, "MakeInstances", type))
                {
                    var t = ctx.GetType();
                    slots.Add(((string)t.GetField("InsEName").GetValue(ctx), (int)t.GetField("InsEValue").GetValue(ctx)));
                }
            }

            // Only the instructions a decoder is valid for, numbered from 1 across all decoders, so
            // that one C table (rv32_decoders) holds them all.
            Assert.Equal(Enumerable.Range(1, 10), slots.Select(s => s.Value));
            Assert.Equal(new[] { "FLD", "FLW", "FSD", "FSW", "LW", "SW" },
                slots.Take(6).Select(s => s.Name.Substring("RV32_DRV32CL_".Length)).OrderBy(s => s, StringComparer.Ordinal));
            Assert.Equal(new[] { "AND", "OR", "SUB", "XOR" },
                slots.Skip(6).Select(s => s.Name.Substring("RV32_DRV32CS_".Length)).OrderBy(s => s, StringComparer.Ordinal));
        }
    }
}
