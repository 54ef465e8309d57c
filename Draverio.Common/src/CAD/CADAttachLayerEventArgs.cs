/*
 * Reports an object moving from one layer to another; the target and both layers are fixed by the
 * constructor and readable only through get-only properties.
 */
using Draverio.Common.CAD.Shapes;

namespace Draverio.Common.CAD
{
	public class CADAttachLayerEventArgs : System.EventArgs
	{
		private ICADObject target;
		private ICADLayer oldlayer;
		private ICADLayer newlayer;

		public CADAttachLayerEventArgs(ICADObject _target, ICADLayer _oldlayer, ICADLayer _newlayer)
		{
			target = _target;
			oldlayer = _oldlayer;
			newlayer = _newlayer;
		}
		public ICADObject Target { get { return target; } }
		public ICADLayer OldLayer { get { return oldlayer; } }
		public ICADLayer NewLayer { get { return newlayer; } }
	}
}
