/*
 * One name a typedef introduces, with IsPtr and PtrCount telling whether it is a pointer and how
 * deep.
 */
using IFuncTypedefSymbol = Draverio.Common.Programs.FuncBlocks.IFuncTypedefSymbol;

namespace Draverio.Core.Programs.FuncBlocks
{
    /// <summary>
    /// typedef で付けられた一つの名前。星の数だけポインタになる。
    /// </summary>
    public class FuncTypedefSymbol : IFuncTypedefSymbol
    {
        public string Symbol { get; set; }
        public bool IsPtr { get; set; }
        public int PtrCount { get; set; }
    }
}
