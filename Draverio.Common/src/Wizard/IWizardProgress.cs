/*
 * Project progress that also exposes its wizard core and runner.
 */
namespace Draverio.Common.Wizard
{
    public interface IWizardProgress
        : IProjectProgress
    {
        Common.Wizard.IWizardCore Core { get; }
        Common.Wizard.IWizardRunner Runner { get; }
    }
}
