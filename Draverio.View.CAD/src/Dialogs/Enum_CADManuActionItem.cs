/*
 * Three values, New, Edit and Name, numbered 0 to 2 by default.
 */
namespace Draverio.View.CAD.Dialogs
{
    public enum Enum_CADManuActionItem
    {
        New, Edit, Name
    }
}
