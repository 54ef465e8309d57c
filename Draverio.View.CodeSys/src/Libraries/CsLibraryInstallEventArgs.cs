/*
 * Carries the path of the library file picked for installation. It is set once in the constructor
 * and is read-only to other code.
 */
using Draverio.Common;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using System;

namespace Draverio.View.CodeSys.Libraries
{
    public class CsLibraryInstallEventArgs : EventArgs
    {
        public CsLibraryInstallEventArgs(string _filename)
        {
            Filename = _filename;
        }
        public string Filename { get; private set; }
    }
}
