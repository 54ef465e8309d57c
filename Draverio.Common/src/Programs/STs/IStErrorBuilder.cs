/*
 * Builds an IStError from an object, an error kind and a message.
 */
namespace Draverio.Common.Programs.STs
{
	public interface IStErrorBuilder
	{
		IStError CreateError(IStObject obj, Enum_StError e, string message);
	}
}
