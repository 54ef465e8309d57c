/*
 * Loads a plugin assembly from a file path and finds its entry point by scanning every method of
 * every type defined in it for PluginCreatorAttribute. The marked method is called with no target
 * and no arguments, so it must be a static, parameterless factory returning an IPlugin. The
 * resulting module keeps the assembly and plugin, and Key and Name forward to the plugin, with
 * Name asking for the current thread's UI culture. The constructor is private, so Load is the only
 * way to obtain a module.
 */
using Draverio.Common.UDVs.Plugins;
using Draverio.UDVs.Interfaces;
using System;
using System.Reflection;
using System.Threading;

namespace Draverio.UDVs.Modules
{
    public class UDVModule : IUDVModule
    {
        // ====================================================================================================

        private Assembly assembly;
        private IPlugin externalplugin;

        // ====================================================================================================

        public static UDVModule Load(string filename)
        {
            // LoadFile loads the assembly from this exact path.
            Assembly assembly = Assembly.LoadFile(filename);

            IPlugin externalplugin = null;

            foreach(TypeInfo info in assembly.DefinedTypes)
            {
                foreach(MethodInfo method in info.GetRuntimeMethods())
                {
                    bool iscreator = false;

                    foreach(CustomAttributeData data in method.CustomAttributes)
                    {
                        // Only the exact attribute type is recognized; attribute types derived
                        // from it are not.
                        if(data.AttributeType == typeof(PluginCreatorAttribute))
                            iscreator = true;

                        if(iscreator)
                            break;
                    }

                    if(iscreator)
                    {
                        // Invoke with a null target and an empty argument array only works for a
                        // static method with no parameters; any other signature makes reflection
                        // throw.
                        externalplugin = method.Invoke(null, new object[] { }) as IPlugin;

                        // The break leaves only the method loop; the remaining types are still
                        // scanned, and a creator found in a later type is invoked too and its
                        // plugin replaces this one.
                        if(externalplugin != null)
                            break;
                        else
                            throw new Exception(filename + ": Create null except a valid plugin.");
                    }
                }
            }

            // Reached when no method in the assembly carries the creator attribute.
            if(externalplugin == null)
                throw new Exception(filename + ": Cannot found plugin creator.");

            return new UDVModule() { assembly = assembly, externalplugin = externalplugin };
        }

        // ====================================================================================================

        private UDVModule()
        {
        }

        // ====================================================================================================

        public Assembly Assembly { get { return assembly; } }
        public IPlugin ExternalPlugin { get { return externalplugin; } }

        // ====================================================================================================

        public string Key { get { return externalplugin.Key; } }

        // ====================================================================================================

        public string Name { get { return externalplugin.GetName(Thread.CurrentThread.CurrentUICulture); } }

        // ====================================================================================================
    }
}
