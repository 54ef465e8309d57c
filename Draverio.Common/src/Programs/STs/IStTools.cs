/*
 * Bundles the type builder and the error builder that the checks receive.
 */
namespace Draverio.Common.Programs.STs
{
	public interface IStTools
	{
		IStTypeBuilder TypeBuilder { get; }
		IStErrorBuilder ErrorBuilder { get; }
	}
}
