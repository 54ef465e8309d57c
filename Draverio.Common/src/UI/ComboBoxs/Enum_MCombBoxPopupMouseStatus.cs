/*
 * Mouse states in a combo box popup: Free, dragging vertically or horizontally, or on one of four
 * less or more buttons.
 */
namespace Draverio.Common.UI.ComboBoxs
{
    public enum Enum_MCombBoxPopupMouseStatus
    {
        Free,
        VerticalDragging,
        HorizontalDragging,
        VerticalLessButton,
        VerticalMoreButton,
        HorizontalLessButton,
        HorizontalMoreButton,
    }
}
