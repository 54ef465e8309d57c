/*
 * Wraps a reflected property so that a list shows it by its bare property name, while PropertyInfo
 * returns the wrapped metadata itself.
 */
using Draverio.UDVs.Interfaces;
using System.Reflection;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    public class UDVPluginObjectProperty
    {
        PropertyInfo propertyinfo;
        public UDVPluginObjectProperty(PropertyInfo _propertyinfo)
        {
            propertyinfo = _propertyinfo;
        }
        public override string ToString()
        {
            return propertyinfo.Name;
        }
        public PropertyInfo PropertyInfo
        { get { return propertyinfo; } }
    }
}
