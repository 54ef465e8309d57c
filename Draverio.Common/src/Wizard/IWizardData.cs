/*
 * Wizard data linked back to its core, answering whether Goto, Finish or Cancel is allowed from a
 * given page.
 */
namespace Draverio.Common.Wizard
{
    public interface IWizardData
    {
        Common.Wizard.IWizardCore Core { get; set; }

        /// <summary>
        /// CanGoto takes both the current page and the target page.
        /// </summary>
        bool CanGoto(Common.Wizard.IWizardPage page, Common.Wizard.IWizardPage next);
        bool CanFinish(Common.Wizard.IWizardPage page);
        bool CanCancel(Common.Wizard.IWizardPage page);
    }
}
