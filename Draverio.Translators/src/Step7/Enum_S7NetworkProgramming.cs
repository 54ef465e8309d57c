/*
 * Network programming codes; the values 1, 2 and 6 are not contiguous.
 */
namespace Draverio.Translators.Step7
{
    public enum Enum_S7NetworkProgramming
    {
        /// <summary>功能块图。</summary>
        FBD = 0x01,
        /// <summary>梯形图。</summary>
        LAD = 0x02,
        /// <summary>语句表。</summary>
        STL = 0x06,
    }
}
