/*
 * Keys for property tree settings: naming, children shown nested or inline, read-only, text,
 * selection and items source, check box, and numeric value settings.
 */
namespace Draverio.Common.UI.PropTrees
{
    public enum MPropType
    {
        Name,
        Children,
        ChildrenInline,
        ReadOnly,
        Text,
        SelectedItem,
        ItemsSource,
        CheckBox,
        /// <summary>
        /// Integer and double values, followed by their minimum, maximum, step and ValueNBase
        /// settings.
        /// </summary>
        ValueI,
        ValueD,
        ValueMininum,
        ValueMaxinum,
        ValueStep,
        ValueNBase,
        More,
    }
}
