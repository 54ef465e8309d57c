/*
 * Holds source or code text in one StringBuilder that callers fill through Text.
 */
using System.Text;

namespace Draverio.MarkDown.Core
{
    /// <summary>
    /// ソースやコードを保持するクラス
    /// </summary>
    public class MMDRawText
    {
        /// <summary>
        /// 生データ
        /// </summary>
        public StringBuilder Text { get { return text; } }
        private StringBuilder text = new StringBuilder();

    }
}
