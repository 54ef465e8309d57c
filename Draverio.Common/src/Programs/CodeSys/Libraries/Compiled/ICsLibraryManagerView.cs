/*
 * Gives a view the library manager it shows together with one compiled library.
 */
using System.Windows.Controls;

namespace Draverio.Common.Programs.CodeSys.Libraries.Compiled
{
    /// <summary>
    /// 库管理器的视图
    /// </summary>
    public interface ICsLibraryManagerView
    {
        ICsLibraryManager LibraryManager { get; }
        
        ICsCompiledLibrary Library { get; }

    }
}
