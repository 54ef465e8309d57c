/*
 * A mapping target given by a category with optional indices and a flag, plus a registry that
 * checks, resets and swaps assigned mappings.
 */
namespace Draverio.Common.MotionControls.Hardwares
{
    public interface IIOMapped
    {
        bool IsUnique { get; }
        ISupportedCategory Category { get; }
        int? Index1 { get; }
        int? Index2 { get; }
        bool? Flag { get; }
    }

    public interface IIOMappedAssigned
    {
        bool IsAssigned(IIOMapped model);
        void Reset();
        void ExchangeModel(IIOMapped _old, IIOMapped _new);
    }
}
