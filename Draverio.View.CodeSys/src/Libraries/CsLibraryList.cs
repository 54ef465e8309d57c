/*
 * Handler signature for library install events, carrying CsLibraryInstallEventArgs.
 */
namespace Draverio.View.CodeSys.Libraries
{
    public delegate void CsLibraryInstallEventHandler(object sender, CsLibraryInstallEventArgs e);
}
