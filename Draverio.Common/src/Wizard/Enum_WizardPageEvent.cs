/*
 * Wizard page events: go to a page, finish, or cancel.
 */
namespace Draverio.Common.Wizard
{
    public enum Enum_WizardPageEvent
    {
        Goto,
        Finish,
        Cancel,
    }
}
