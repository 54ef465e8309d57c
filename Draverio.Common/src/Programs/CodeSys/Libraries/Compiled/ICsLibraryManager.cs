/*
 * Collects the loaded compiled libraries and indexes them by string key. Each dictionary maps a
 * key to a list, so one name can lead to several libraries, POUs or variables, while FindPou and
 * FindVar return a single match.
 */
using Draverio.Common.Programs.CodeSys.Values;
using System.Collections.Generic;
using System.Windows;

namespace Draverio.Common.Programs.CodeSys.Libraries.Compiled
{

    public interface ICsLibraryManager
    {
        IEnumerable<ICsCompiledLibrary> Libraries { get; }

        IDictionary<string, IList<ICsCompiledLibrary>> LibrariesDictionary { get; }

        IDictionary<string, IList<IPou>> PousDictionary { get; }

        IDictionary<string, IList<IPou>> GlobalListsDictionary { get; }

        IDictionary<string, IList<ICsVar>> GlobalVariablesDictionary { get; }

        IPou FindPou(string name);

        ICsVar FindVar(string name);

    }
}
