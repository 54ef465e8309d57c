/*
 * Keeps the project this string system belongs to and raises PropertyChanged when that project is
 * reassigned. The save and load overloads for XML, binary streams and StringMonitorCoreHeader have
 * empty bodies and leave their arguments untouched.
 */
using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.Programs.Strings;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Strings
{
    public class StringSystem : IStringSystem
    {
        private Project parent;




        public StringSystem(Project _parent)
        {
            // Assigns through the property so that _SetParent runs. No handler can be attached
            // yet, so the event raised here reaches no listener.
            Parent = _parent;
        }



        public Project Parent { get { return parent; } set { _SetParent(value); } }
        /// <summary>
        /// Exposes the same Project through the interface as an IProject.
        /// </summary>
        IProject IStringSystem.Parent { get { return Parent; } }

        protected void _SetParent(Project value)
        {
            parent = value;

            IvProp("Parent");
        }



        public void Save(XElement xe)
        {
        }

        public void Load(XElement xe)
        {
        }

        public void Save(BinaryWriter bw)
        {
        }

        public void Load(BinaryReader br)
        {
        }

        public void Save(StringMonitorCoreHeader header)
        {
        }

        public void Load(StringMonitorCoreHeader header)
        {
        }










        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}
