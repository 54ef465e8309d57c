/*
 * A wizard page item that is a list of child items, with a root page and a parent item, item and
 * data names and paths, display name and text, and arguments.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Wizard
{
    /// <summary>
    /// It also raises PropertyChanged, so bound views can follow changes to its members.
    /// </summary>
    public interface IWizardPageItem
        : Common.Collection.IQList<Common.Wizard.IWizardPageItem>,
        INotifyPropertyChanged
    {
        object Data { get; }
        Common.Wizard.Enum_WizardPageItem E { get; }

        /// <summary>
        /// Root is the owning page, while Parent is the enclosing item.
        /// </summary>
        Common.Wizard.IWizardPage Root { get; }
        Common.Wizard.IWizardPageItem Parent { get; }

        string ItemName { get; }
        string ItemPath { get; }
        string DataName { get; }
        string DataPath { get; }
        string ShowName { get; }
        string ShowText { get; }

        string GetArg(int id);

        /// <summary>
        /// Clone needs the root page that the copy will belong to.
        /// </summary>
        Common.Wizard.IWizardPageItem Clone(Common.Wizard.IWizardPage _root);

        /// <summary>
        /// Load takes state from another item, and LoadArgs takes it from a sequence of strings.
        /// </summary>
        void Load(Common.Wizard.IWizardPageItem that);
        void LoadArgs(IEnumerable<string> args);
    }
}
