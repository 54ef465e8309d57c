using Draverio.Common.CAD;
using System.ComponentModel;

namespace Draverio.Core.CAD
{
    /// <summary>
    /// A CAD drawing layer: a name and an index, shown in the layer list and bound by shapes, with
    /// its binding and print switches (the layer dialog's grid shows each as a column).
    /// </summary>
    public class CADLayer : ICADLayer
    {
        private string name;
        private int index;
        private bool isbound;
        private bool isprinted = true;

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

        /// <summary>
        /// The layer binding switch (图层绑定); off for a new layer.
        /// </summary>
        public bool IsBound
        {
            get { return isbound; }
            set { isbound = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsBound")); }
        }

        /// <summary>
        /// The layer print switch (图层打印开关); on for a new layer.
        /// </summary>
        public bool IsPrinted
        {
            get { return isprinted; }
            set { isprinted = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsPrinted")); }
        }

        public override string ToString() { return name; }
    }
}
