/*
 * Declares ISTBIndepView, a monitor viewport that holds an ISTB Core and a Scale, with CodeBack,
 * CodeReload and SetOffset(start, count) operations.
 */
using M = Draverio.Common.Mains.Monitor;
using System.Windows;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.STs
{
    public interface ISTBIndepView : M.IMonitorViewport
    {
        void        CodeBack        ( );
        void        CodeReload      ( );
        void        SetOffset       ( int start , int count );
        ISTB        Core            { get ; set ; }
        double      Scale           { get ; set ; }
    }
}
