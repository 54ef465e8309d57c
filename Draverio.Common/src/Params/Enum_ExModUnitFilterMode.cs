namespace Draverio.Common.Params
{
    /// <summary>
    /// The mode of frequency filter for module
    /// </summary>
    public enum Enum_ExModUnitFilterMode
    {
        /// <summary>
        /// All of channels
        /// </summary>
        Unity = 0,
        
        /// <summary>
        /// Per to Per channel
        /// </summary>
        Independence = 1,
    }
}
