/*
 * Language choices with explicit values 0 and 1, so reordering the members keeps their numbers.
 */
namespace Draverio.Common.Configs.Generals
{
    public enum Enum_ConfigLanguageItem
    {
        SimplifyChinese = 0,
        English = 1,
    }
}
