/*
 * A wizard page that is itself a list of child pages, with a parent, page and data names and
 * paths, a display name, arguments and items by index.
 */
using System.Collections.Generic;

namespace Draverio.Common.Wizard
{
    public interface IWizardPage
        : Common.Collection.IQList<Common.Wizard.IWizardPage>
    {
        /// <summary>
        /// Data is an untyped object, and Parent is the enclosing page.
        /// </summary>
        object Data { get; }
        Common.Wizard.IWizardPage Parent { get; }

        string PageName { get; }
        string PagePath { get; }
        string DataName { get; }
        string DataPath { get; }
        string ShowName { get; }

        /// <summary>
        /// ItemsCount gives the count of items that GetItem reads by index.
        /// </summary>
        int ItemsCount { get; }

        string GetArg(int id);
        Common.Wizard.IWizardPageItem GetItem(int id);

        /// <summary>
        /// Clone copies the page; the second overload places the copy under a given parent.
        /// </summary>
        Common.Wizard.IWizardPage Clone();
        Common.Wizard.IWizardPage Clone(Common.Wizard.IWizardPage _parent);

        /// <summary>
        /// Load takes state from another page, and LoadArgs takes it from a sequence of strings.
        /// </summary>
        void Load(Common.Wizard.IWizardPage _that);
        void LoadArgs(IEnumerable<string> _args);
    }
}
