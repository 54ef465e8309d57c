/*
 * Wraps one action value and derives its category from the prefix of the value's name. It looks up
 * the display name, category name and description in App.LS under keys built from those names.
 * Invoke is virtual and does nothing here.
 */
using Draverio;
using Draverio.Common;
using System;

namespace Draverio.Creates
{
    public class CreateInstalledAction
    {
        private Enum_CreateInstalledActionCategory category;
        private Enum_CreateInstalledAction e;

        public CreateInstalledAction(Enum_CreateInstalledAction _e)
        {
            e = _e;
            string s = e.ToString();
            // Categories are tried in declaration order and the first prefix match wins; for
            // example, MC_UDV_Project matches MC. With no match, category keeps its default value,
            // PLC.
            foreach (Enum_CreateInstalledActionCategory c in Enum.GetValues(typeof(Enum_CreateInstalledActionCategory)))
            {
                string cs = c.ToString();
                if (s.StartsWith(cs))
                {
                    category = c;
                    return;
                }
            }
        }

        public virtual Enum_CreateInstalledActionCategory Category { get => category; }
        public virtual Enum_CreateInstalledAction E { get => e; }
        public virtual string CategoryName { get => App.LS["PluginModules.Category." + category.ToString()]?.ToString(); }
        public virtual string Name { get => App.LS["PluginModules." + e.ToString()]?.ToString(); }
        public virtual string Description { get => App.LS[string.Format("PluginModules.{0}.Description",e)]?.ToString(); }

        public override string ToString()
        {
            return Name;
        }

        public virtual void Invoke()
        {
        }
    }
}
