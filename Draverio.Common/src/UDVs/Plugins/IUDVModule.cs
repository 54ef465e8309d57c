using System.Reflection;
using Draverio.UDVs.Interfaces;

namespace Draverio.Common.UDVs.Plugins
{
    public interface IUDVModule
    {
        string Key { get; }

        string Name { get; }

        Assembly Assembly { get; }

        /// <summary>
        /// IPlugin comes from Draverio.UDVs.Interfaces and is a separate type from IUDVPlugin in
        /// this namespace.
        /// </summary>
        IPlugin ExternalPlugin { get; }
    }
}
