namespace Draverio.View.GXWorks3.Lines
{
    /// <summary>
    /// Instruction kinds for a text line. NULL at 0 means no instruction.
    /// </summary>
    public enum Enum_GXW3LadTextLineUnitType
    {
        NULL = 0,

        /// <summary>
        /// Load
        /// </summary>
        LD = 1,
        /// <summary>
        /// Load Inverted
        /// </summary>
        LDI = 2,
        /// <summary>
        /// Load Inverted M
        /// </summary>
        LDIM = 3,
        /// <summary>
        /// Load Inverted Inverted M
        /// </summary>
        LDIIM = 4,
        /// <summary>
        /// Or
        /// </summary>
        OR = 5,
        /// <summary>
        /// Or Inverted
        /// </summary>
        ORI = 6,
        /// <summary>
        /// Or Inverted M
        /// </summary>
        ORIM = 7,
        /// <summary>
        /// Or Inverted Inverted M
        /// </summary>
        ORIIM = 8,
        /// <summary>
        /// Out
        /// </summary>
        OUT = 9,
        /// <summary>
        /// @Function
        /// </summary>
        RECT = 10,

        /// <summary>
        /// Load P
        /// </summary>
        LDP = 11,
        /// <summary>
        /// Load P Inverted
        /// </summary>
        LDPI = 12,
        /// <summary>
        /// Load F
        /// </summary>
        LDF = 13,
        /// <summary>
        /// Load F Inverted
        /// </summary>
        LDFI = 14,
        /// <summary>
        /// Or P
        /// </summary>
        ORP = 15,
        /// <summary>
        /// Or P Inverted
        /// </summary>
        ORPI = 16,
        /// <summary>
        /// Or F
        /// </summary>
        ORF = 17,
        /// <summary>
        /// Or F Inverted
        /// </summary>
        ORFI = 18,
        /// <summary>
        /// Inv
        /// </summary>
        INV = 19,
        /// <summary>
        /// Mep
        /// </summary>
        MEP = 20,
        /// <summary>
        /// Mef
        /// </summary>
        MEF = 21,
    }
}
