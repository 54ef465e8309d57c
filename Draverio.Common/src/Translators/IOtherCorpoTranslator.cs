/*
 * Declares a translator whose Translate call takes a project and a writable progress object.
 */
namespace Draverio.Common.Translators
{
	public interface IOtherCorpoTranslator
	{
		void Translate(IProject project, IProjectWritableProgress prog);
	}
}
