/*
 * Combo box entry with a name, a comment, a settable selection flag and a Hit test against text.
 */
namespace Draverio.Common.UI.ComboBoxs
{
    public interface IMComboBoxItemCore
    {
        string Name { get; }
        string Comment { get; }

        bool IsSelected { get; set; }

        UI.ComboBoxs.IMComboBoxHit Hit(string text);
    }
}
