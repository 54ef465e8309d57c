/*
 * A wizard view tied to its core and the page it shows.
 */
namespace Draverio.Common.Wizard
{
    public interface IWizardView
    {
        Common.Wizard.IWizardCore Core { get; }
        Common.Wizard.IWizardPage Page { get; }
    }
}
