using Draverio.Common.Compile;
namespace Draverio.Common.Programs.SFCs.Analyses
{
    /// <summary>
    /// 主代碼群組。
    /// </summary>
    public interface ISfcCodeMaker
    {
        /// <summary>
        /// 轉成模擬執行代碼。
        /// </summary>
        /// <param name="cb">模擬執行代碼編譯。</param>
        void ToCSimu(ICCodeBuilder cb);
        /// <summary>
        /// 轉成正式執行代碼。
        /// </summary>
        /// <param name="cb">正式執行代碼編譯。</param>
        void ToCFinal(ICCodeBuilder cb);
        /// <summary>
        /// 異常。
        /// </summary>
        ISfcError Error { get; }
    }
}
