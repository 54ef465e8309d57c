/*
 * Three values naming what to do with an existing route, numbered 0 to 2.
 */
namespace Draverio.View.CAD.Dialogs
{
    public enum Enum_CADExistedRouteDialogAction
    {
        AutoSortNext, ClearRoute, KeepRoute
    }
}
