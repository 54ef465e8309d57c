/*
 * Names the control kinds a wizard page can hold, plus aliases that map other names onto the same
 * values.
 */
namespace Draverio.Common.Wizard
{
    /// <summary>
    /// Control kinds on a wizard page; Horizontal and Vertical are layout containers holding other
    /// items.
    /// </summary>
    public enum Enum_WizardPageItem
    {
        /// <summary>
        /// None is zero, so a default-initialized item has no kind.
        /// </summary>
        None,
        Text,
        TextBox,
        ValueBox,
        ValueRangeBox,
        FloatBox,
        FloatRangeBox,
        ComboBox,
        CheckBox,
        RadioBox,
        CheckGroup,
        RadioGroup,
        CheckGroupH,
        RadioGroupH,
        Button,

        DataGrid,
        DataGridReadonlyColumn,
        DataGridTextBoxColumn,
        DataGridComboBoxColumn,
        DataGridCheckBoxColumn,

        UserControl,

        Horizontal,
        Vertical,
        /// <summary>
        /// Aliases add no values, and Enum.ToString on an aliased value may return either name.
        /// </summary>
        Selecter = ComboBox,
        ValueInt = ValueBox,
        ValueIntRange = ValueRangeBox,
        ValueDouble = FloatBox,
        ValueDoubleRange = FloatRangeBox,
        Choice = RadioBox,
        Option = CheckBox,
        /// <summary>
        /// Group means the radio group; the check group needs GroupCheck.
        /// </summary>
        Group = RadioGroup,
        GroupCheck = CheckGroup,
        MultiChoice = CheckGroupH,
        MultiOption = RadioGroupH,
        Horizental = Horizontal,
    }
}
