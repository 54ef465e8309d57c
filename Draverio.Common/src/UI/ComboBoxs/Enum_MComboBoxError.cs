/*
 * Combo box result codes, where None and Normal are both aliases of Ok (0).
 */
namespace Draverio.Common.UI.ComboBoxs
{
    public enum Enum_MComboBoxError
    {
        Ok,
        NotExist,

        None = Ok,
        Normal = Ok,
    }
}
