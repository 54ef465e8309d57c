/*
 * A save id and save position pair, with INDEX_SIZE fixed at 6.
 */
namespace Draverio.Translators.SSP
{
    public struct SSPIndexInfo
    {
        public const int INDEX_SIZE = 6;
        public int SaveId;
        public int SavePos;
    }
}
