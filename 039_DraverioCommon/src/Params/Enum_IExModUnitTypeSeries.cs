namespace Draverio.Common.Params
{
    /// <summary>
    /// Channel layout of a module, shared across families; stored as its integer value.
    /// </summary>
    public enum Enum_IExModUnitTypeSeries
    {
        /// <summary>
        /// Values here differ from Enum_IExModUnitType, so map between the two, never cast.
        /// </summary>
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
        /// E12R is 14 here, while E8AI is 14 in Enum_IExModUnitType.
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
        E8PT1000 = 25
    }
}
