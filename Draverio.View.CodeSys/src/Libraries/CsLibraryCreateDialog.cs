namespace Draverio.View.CodeSys.Libraries
{
    /// <summary>
    /// The library catalogue dialog the program opens (MainCore's cslibdialog0): the installed
    /// libraries of CsLibraryCreateDialogEx, with its OK and Cancel.
    /// </summary>
    public class CsLibraryCreateDialog : CsLibraryCreateDialogEx
    {
    }
}
