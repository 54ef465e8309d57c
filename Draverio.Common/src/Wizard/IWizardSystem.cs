/*
 * Starts a wizard by kind, optionally with named property settings, and sets core properties by
 * name.
 */
using System.Collections.Generic;

namespace Draverio.Common.Wizard
{
    public interface IWizardSystem
    {
        void Start(Common.Wizard.Enum_IWizardSystem e);
        void Start(Common.Wizard.Enum_IWizardSystem e, Dictionary<string, object> propsettings);

        void SetCoreProperty(string propname, object value);
    }
}
