/*
 * Kind MOV_STRING_ADDRESS of the constant-area address load, adding ConstStr to the
 * DARV32_MOV_CZ_ADDRESS settings. Clone creates an instance of this type and copies through Load.
 * Load copies the base settings first, and ConstStr only when the source is also a string-address
 * instruction.
 */
using Draverio.Core.DirectlyAsse.Assemblies;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies {
    /// <summary>
    /// 扩充后的mv指令。
    /// 装载字符串常量地址地址到寄存器里。
    /// 参数1 = 目标寄存器。
    /// 参数2 = 目标地址，使用全局标签。
    /// 参数3 = 字符串符号。
    /// Owner_Array指向构建数组（扩充指令）。
    /// 后面的指令有：
    /// auipc rd,0
    /// addi rd,rd,0
    /// </summary>
    public class DARV32_MOV_STRING_ADDRESS : DARV32_MOV_CZ_ADDRESS {
        /// <summary>如果是MOV_STRING_ADDRESS</summary>
        public DARV32_MOV_STRING_ADDRESS() : base(Enum_DARV32Inst.MOV_STRING_ADDRESS) {
        }

        public string ConstStr { get { return conststr; } set { conststr = value; } }

        private string conststr;

        public override DARV32Inst Clone() {
            DARV32_MOV_STRING_ADDRESS that = new DARV32_MOV_STRING_ADDRESS();
            that.Load(this);
            return that;
        }
        public override void Load(DARV32Inst _that) {
            base.Load(_that);
            if (_that is DARV32_MOV_STRING_ADDRESS) {
                DARV32_MOV_STRING_ADDRESS that = (DARV32_MOV_STRING_ADDRESS)_that;
                this.conststr = that.conststr;
            }
        }
    }
}
