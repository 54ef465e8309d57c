/*
 * Builds an LDR thumb with default size and no condition that loads register rd from the address
 * given by sp plus spi, with operands rd and the text "[sp, #spi]".
 */
namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Thumbs
{
    /// <summary>
    /// 采用栈指针加载值
    /// </summary>
    public class DAAbsLoadSP : Core.DirectlyAsse.Assemblies.DAThumb
    {
        public DAAbsLoadSP(string rd, int spi):base(Core.DirectlyAsse.Assemblies.Enum_DAThumb.LDR, Core.DirectlyAsse.Assemblies.Enum_DAThumb_Size.Default, Core.DirectlyAsse.Assemblies.Enum_DAThumb_Condition.None)
        {
            this.Operands.Clear();
            this.Operands.Add(rd);
            this.Operands.Add(string.Format("[sp, #{0}]", spi));
        }
    }
}
