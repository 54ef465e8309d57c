/*
 * 4-bit argument codes come in two groups that reuse the same even values, 0x0 to 0x8.
 */
namespace Draverio.Translators.Delta.DVPs
{
    public enum Enum_Delta4BitArgument
    {
        Rect_DesideValue = 0x0,
        Rect_TV = 0x2,
        Rect_CV = 0x4,
        Rect_D = 0x6,
        Rect_BitWord = 0x8,
        /// <summary>
        /// This address group overlaps the first group's values.
        /// </summary>
        Rect_Address_K = 0x0,
        Rect_Address_H = 0x2,
        Rect_Address_Bool = 0x4,
        Rect_Address_Word = 0x6,
        Rect_Address_P = 0x8,
        Rect_K = Rect_Address_K,
    }
}
