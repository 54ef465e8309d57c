/*
 * Software version codes whose hex digits follow the names: VER_110 is 0x10, so 0xA to 0xF are
 * unused, and from VER_200 each major version steps by 0x100.
 */
namespace Draverio.Translators.SSP
{
    public enum SSPVersion
    {
        PLCSOFT_VER_100 = 0,
        PLCSOFT_VER_101 = 1,
        PLCSOFT_VER_102 = 2,
        PLCSOFT_VER_103 = 3,
        PLCSOFT_VER_104 = 4,
        PLCSOFT_VER_105 = 5,
        PLCSOFT_VER_106 = 6,
        PLCSOFT_VER_107 = 7,
        PLCSOFT_VER_108 = 8,
        PLCSOFT_VER_109 = 9,
        PLCSOFT_VER_110 = 0x10,
        PLCSOFT_VER_111 = 0x11,
        PLCSOFT_VER_112 = 0x12,
        PLCSOFT_VER_113 = 0x13,
        PLCSOFT_VER_200 = 0x100,
        PLCSOFT_VER_300 = 0x200,
        PLCSOFT_VER_400 = 0x300,
        PLCSOFT_VER_500 = 0x400,
        /// <summary>
        /// One past VER_500.
        /// </summary>
        PLCSOFT_VER_BUTT = 0x401,
    }
}
