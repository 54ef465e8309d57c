/*
 * Register type codes. K and H are the small values 16 and 17, and declaration order differs from
 * value order, for example D 40000 comes after S 50000.
 */
namespace Draverio.Translators.SSP
{
    public enum Enum_PLCRegType
    {
        PLC_REG_X = 0,
        PLC_REG_Y = 10000,
        PLC_REG_AI = 20000,
        PLC_REG_AO = 20512,
        PLC_REG_M = 30000,
        PLC_REG_S = 50000,
        PLC_REG_D = 40000,
        PLC_REG_T = 60768,
        PLC_REG_C = 60512,
        PLC_REG_TV = 60256,
        PLC_REG_CV = 60000,
        PLC_REG_K = 16,
        PLC_REG_H = 17,
        PLC_REG_V = 48192,
        PLC_REG_Z = 48200,
        PLC_REG_TYPE_BUTT = 48201
    }
}
