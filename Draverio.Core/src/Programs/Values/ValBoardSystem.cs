/*
 * Project-bound value board that stores nothing. Count is always 0 and every Save/Load overload
 * does nothing. Its only state is Parent, and each assignment raises PropertyChanged with
 * "Parent", including the null assignment done by Dispose.
 */
using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.Programs.Values;
using System.ComponentModel;
using System.IO;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Values
{
    public class ValBoardSystem : IValBoardSystem
    {
        public ValBoardSystem(Project _parent) { Parent = _parent; }
        public void Dispose() { Parent = null; }
        public Project Parent { get => parent; set => _SetParent(value); }
        IProject IValBoardSystem.Parent => Parent;
        public int Count => 0;
        protected void _SetParent(Project value) { parent = value; IvProp("Parent"); }

        public void Save(XElement xe) { }
        public void Load(XElement xe) { }
        public void Save(BinaryWriter bw) { }
        public void Load(BinaryReader br) { }
        public void Save(ValueBoardHeader header) { }
        public void Load(ValueBoardHeader header) { }
        public event PropertyChangedEventHandler PropertyChanged; protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }

        #region private
        private Project parent;
        #endregion
    }
}
