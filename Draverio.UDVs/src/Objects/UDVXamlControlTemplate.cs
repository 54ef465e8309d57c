/*
 * Pairs a ControlTemplate with the string key it was stored under, passes the key to the
 * UDVXamlObject base, and exposes the template read-only.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.UDVs.Objects
{
    public class UDVXamlControlTemplate : UDVXamlObject, Common.UDVs.Objects.IUDVXamlControlTemplate, Common.UDVs.Objects.IUDVXamlObject
    {
        private ControlTemplate template;

        public UDVXamlControlTemplate(string _key, ControlTemplate _template) : base(_key)
        {
            template = _template;
        }

        public ControlTemplate Template
        {
            get
            {
                return template;
            }
        }
    }
}
