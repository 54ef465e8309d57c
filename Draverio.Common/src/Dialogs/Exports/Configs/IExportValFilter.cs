/*
 * Declares a predicate that accepts or rejects a single IValInfo value.
 */
using System.Windows;
using System.Windows.Controls;

using Draverio.Common.Programs.Values;

namespace Draverio.Common.Dialogs.Exports.Configs
{
    public interface IExportValFilter
    {
        bool Assert( IValInfo vi );
    }
}
