/*
 * Wizard core: name, data, view, page lookup by a path string, and Goto, Finish and Cancel
 * actions.
 */
namespace Draverio.Common.Wizard
{
    public interface IWizardCore
    {
        string Name { get; }
        Common.Wizard.IWizardData Data { get; }
        Common.Wizard.IWizardView View { get; }

        /// <summary>
        /// The indexer looks up a page by its path string.
        /// </summary>
        Common.Wizard.IWizardPage this[string path] { get; }

        void Goto(Common.Wizard.IWizardPage page);
        void Finish();
        void Cancel();
    }
}
