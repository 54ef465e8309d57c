namespace Draverio.Startup.Unit
{
    /// <summary>表示梯形圖單元的類別</summary>
    public enum Enum_LadderUnit
    {
        /// <summary>
        /// None is 0, so an unassigned cell defaults to an empty cell.
        /// </summary>
        None = 0, // 空格

        HLine = 1, // 橫線

        LD = 2, // 讀取
        LDI = 3, // 否定讀取
        LDIM = 4,
        LDIIM = 5,
        LDP = 6, // 讀取脈衝
        LDF = 7, // 後緣脈衝讀取

        INV = 8, // 否定

        MEP = 9, // 上升緣專用接點命令
        MEF = 10, // 下降緣專用接點命令

        /// <summary>
        /// Each comparison group keeps the same six-member order, so LDWEQ plus 6 is LDDEQ and plus
        /// 12 is LDFEQ.
        /// </summary>
        LDWEQ = 11, // 讀取-整數值
        LDWNE = 12,
        LDWGE = 13,
        LDWLE = 14,
        LDWG = 15,
        LDWL = 16,

        LDDEQ = 17, // 讀取-倍精度實數值
        LDDNE = 18,
        LDDGE = 19,
        LDDLE = 20,
        LDDG = 21,
        LDDL = 22,

        LDFEQ = 23, // 讀取-單精度實數值
        LDFNE = 24,
        LDFGE = 25,
        LDFLE = 26,
        LDFG = 27,
        LDFL = 28,

        START = 29, // 起始

        // The names LadderUnit.Rand uses for the one-operand kinds above
        F2_RisingTriggerContact = LDP,
        F3_FallingTriggerContact = LDF,
        F6_InverseContact = INV,
        F7_RisingEdgeContact = MEP,
        F8_FallingEdgeContact = MEF,
    }
}
