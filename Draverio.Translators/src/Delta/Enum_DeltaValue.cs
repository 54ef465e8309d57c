/*
 * Device letters for Delta addresses, with None first as zero.
 */
namespace Draverio.Translators.Delta
{
    public enum Enum_DeltaValue
    {
        None, X, Y, M, S, C, T, D, N, P, I, E, F, K, H, 
    }
}
