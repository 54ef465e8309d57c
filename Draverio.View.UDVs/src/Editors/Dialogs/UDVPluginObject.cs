/*
 * Wraps a plugin object so that lists show it by the name it returns for the current thread's UI
 * culture, while PluginObject gives back the wrapped instance.
 */
using Draverio.UDVs.Interfaces;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    public class UDVPluginObject
    {
        IPluginObject pluginobject;
        public UDVPluginObject(IPluginObject _pluginobject)
        {
            pluginobject = _pluginobject;
        }
        public override string ToString()
        {
            return pluginobject.GetName(System.Threading.Thread.CurrentThread.CurrentUICulture);
        }
        public IPluginObject PluginObject
        { get { return pluginobject; } }
    }
}
