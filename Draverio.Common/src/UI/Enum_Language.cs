using Draverio.Common.Langs;

namespace Draverio.Common.UI
{
    /// <summary>
    /// Names for the language numbers of LangSystem.Lang, so callers can compare App.LS.Lang
    /// with them.
    /// </summary>
    public static class Enum_Language
    {
        public const int English = LangSystem.ENGLISH;
        public const int Chinese = LangSystem.CHINESE;
        public const int Russian = LangSystem.RUSSIAN;
        public const int Turkey = LangSystem.TURKEY;
    }
}
