/*
 * The kind of control that a property grid item uses.
 */
namespace Draverio.Common.UI.PropGrids
{
    public enum Enum_PropGridItem
    {
        TextBlock,
        TextBox,
        CheckBox,
        ComboBox,
        LadValBox,
    }
}
