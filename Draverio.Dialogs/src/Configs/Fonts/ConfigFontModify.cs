using c = Draverio.Common.Configs.Fonts;
using c2 = Draverio.Common.UI.Fonts;

namespace Draverio.Dialogs.Configs.Fonts
{
    /// <summary>
    /// フォントの変更
    /// </summary>
    public class ConfigFontModify : Draverio.Common.Configs.Fonts.IConfigFontModify
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ConfigFontModify(c.IConfigFontUsage _usage, c.IConfigFontStatus _status, c2.FontUnit _font)
        {
            // Usage and status are fixed at construction. Only Font can be replaced afterwards.
            this.usage = _usage;
            this.status = _status;
            this.font = _font;
        }
        /// <summary> 用途 </summary>
        private c.IConfigFontUsage usage;
        /// <summary> 状態 </summary>
        private c.IConfigFontStatus status;
        /// <summary> フォント </summary>
        private c2.FontUnit font;

        /// <summary> 用途 </summary>
        public c.IConfigFontUsage Usage { get { return this.usage; } }
        /// <summary> 状態 </summary>
        public c.IConfigFontStatus Status { get { return this.status; } }
        /// <summary> フォント </summary>
        public c2.FontUnit Font { get { return this.font; } set { this.font = value; } }
    }
}
