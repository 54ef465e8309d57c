/*
 * Conversion operations numbered 1 to 12, with CONVERT_BEG at 0 and CONVERT_TYPE_BUTT at 13 as the
 * bounds.
 */
namespace Draverio.Translators.SSP
{
    public enum eConvertType
    {
        CONVERT_BEG = 0,
        WTOD = 1,
        DTOW = 2,
        DTOF = 3,
        BIN = 4,
        BCD = 5,
        ROUND = 6,
        TRUNC = 7,
        CONVERT_I2ASCII = 8,
        CONVERT_DI2ASCII = 9,
        CONVERT_R2ASCII = 10,
        CONVERT_ASCII2H = 11,
        CONVERT_H2ASCII = 12,
        CONVERT_TYPE_BUTT = 13
    }
}
