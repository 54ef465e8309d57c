/*
 * Result of IMComboBoxItemCore.Hit: the item it came from, a Start and Count, and the RemainText.
 */
namespace Draverio.Common.UI.ComboBoxs
{
    public interface IMComboBoxHit
    {
        UI.ComboBoxs.IMComboBoxItemCore Parent { get; }
        int Start { get; }
        int Count { get; }
        string RemainText { get; }
    }
}
