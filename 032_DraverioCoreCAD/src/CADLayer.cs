using Draverio.Common.CAD;
using System.ComponentModel;

namespace Draverio.Core.CAD
{
    /// <summary>
    /// A CAD drawing layer: a name and an index, shown in the layer list and bound by shapes.
    /// </summary>
    public class CADLayer : ICADLayer
    {
        private string name;
        private int index;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return name; }
            set { name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Name")); }
        }

        public int Index
        {
            get { return index; }
            set { index = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Index")); }
        }

        public override string ToString() { return name; }
    }
}
