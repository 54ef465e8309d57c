/*
 * Channel-layout series for module types, numbered 0 through 90 with no gap, so a value is valid
 * exactly when it lies in that range.
 */
namespace Draverio.Common.Params
{
    public enum Enum_IExModUnitTypeSeries
    {
        E4AI = 0,
        E8R = 1,
        E8T = 2,
        E8X = 3,
        E8X8T = 4,
        E16R = 5,
        E16T = 6,
        E2AO = 7,
        E4AI2AO = 8,
        E4TC = 9,
        E8X8R = 10,
        E16X = 11,
        E16X16T = 12,
        E16X16R = 13,
        /// <summary>
        /// Series numbers follow the unit-type suffixes only through 13: E12R is 14 here while
        /// FGs_E8AI is 14 there, and E8AI is 15 here, so the two enums cannot be cast into each
        /// other.
        /// </summary>
        E12R = 14,
        E8AI = 15,
        E4PT = 16,
        E2AI1AO = 17,
        E4TC4T = 18,
        E4PT4T = 19,
        E4AI4T = 20,
        E4R = 21,
        E4AO = 22,

        E4NTC = 23,
        E8PT = 24,
        E8PT1000 = 25,
        /// <summary>
        /// Channel layouts of the link, lamp, button, PC and analog families (values 26 on).
        /// </summary>
        DIn = 26, DOut = 27, MasterLink = 28, PCLink = 29, Lay2Out = 30, Mnet = 31,
        NetWise = 32, DnIn = 33, DnOut = 34, SIn = 35, SOut = 36, Seg = 37,
        Task = 38, NetIW = 39, Colera = 40, Indichi = 41, CefaDroxil = 42, Cefradine = 43,
        Paracetamole = 44, Trimetazidine = 45, Nitroglycerin = 46, DelapiniHypochlorite = 47, KetoconazoleGroup = 48, PCLink_S = 49,
        NetTime = 50, Iopamidol = 51, A8X = 52, A8T = 53, A8R = 54, A8X8R = 55,
        A8X8R2 = 56, A12R = 57, A16X = 58, A16T = 59, A16T2 = 60, A4AI2AO = 61,
        A20L = 62, A4TC = 63, A4TCP = 64, A4TCS = 65, A4PT = 66, A4PTP = 67,
        A8AI = 68, AD = 69, DA_Short = 70, DA_Long = 71, AD_DA_4 = 72, _AD_W = 73,
        _AD_Q68 = 74, _TC_Q68 = 75, _TC_Q68_BWV = 76, _TC_PT_Q68 = 77, _TC_PT_Q68_BWV = 78, TC_PT_V = 79,
        TC_4 = 80, TC_PT_Q68_4 = 81, GF_2 = 82, TC = 83, TC_RT = 84, RT = 85,
        RT_4 = 86, TC_P = 87, RT_P = 88, CodeBlock = 89, _2 = 90
    }
}
