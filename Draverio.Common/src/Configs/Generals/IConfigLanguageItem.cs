/*
 * Wraps one Enum_ConfigLanguageItem choice as a read-only item object.
 */
namespace Draverio.Common.Configs.Generals
{
    public interface IConfigLanguageItem
    {
        Enum_ConfigLanguageItem E { get; }
    }
}
