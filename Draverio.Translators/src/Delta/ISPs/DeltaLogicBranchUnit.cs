/*
 * Declares an empty subclass of DeltaLogicUnit that differs from it only by type.
 */
namespace Draverio.Translators.Delta.ISPs
{
	public class DeltaLogicBranchUnit : DeltaLogicUnit
	{
	}
}
