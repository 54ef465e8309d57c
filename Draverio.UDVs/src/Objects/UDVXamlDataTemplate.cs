/*
 * Pairs a DataTemplate with its resource key, hands the key to the UDVXamlObject base, and exposes
 * the template through a read-only property.
 */
using System.Windows;

namespace Draverio.UDVs.Objects
{
    public class UDVXamlDataTemplate : UDVXamlObject, Common.UDVs.Objects.IUDVXamlDataTemplate
    {
        private DataTemplate template;

        public UDVXamlDataTemplate(string _key, DataTemplate _template) : base(_key)
        {
            template = _template;
        }

        public DataTemplate Template
        {
            get
            {
                return template;
            }
        }
    }
}
