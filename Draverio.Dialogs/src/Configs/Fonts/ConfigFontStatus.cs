using c = Draverio.Common.Configs.Fonts;
using c2 = Draverio.Common.UI.Fonts;

namespace Draverio.Dialogs.Configs.Fonts
{
    /// <summary>
    /// フォントの状態
    /// </summary>
    public class ConfigFontStatus : Draverio.Common.Configs.Fonts.IConfigFontStatus
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ConfigFontStatus(c2.FontStatus _status)
        {
            this.status = _status;
        }
        /// <summary> 状態 </summary>
        private c2.FontStatus status;

        /// <summary>
        /// 文字列化
        /// </summary>
        public override string ToString()
        {
            // A null status falls back to the type name, so the text is never null because of a
            // missing status.
            return this.status?.ToString() ?? base.ToString();
        }

        /// <summary> 状態 </summary>
        public c2.FontStatus Status { get { return this.status; } }
    }
}
