/*
 * A general settings view whose language and addressing choices are settable enum values.
 */
using Draverio.Common.Configs.Generals;

namespace Draverio.Common.Configs.Views
{
    public interface IConfigGeneralView
    {
        Enum_ConfigLanguageItem Language { get; set; }
        Enum_ConfigAddressingItem Addressing { get; set; }
    }
}
