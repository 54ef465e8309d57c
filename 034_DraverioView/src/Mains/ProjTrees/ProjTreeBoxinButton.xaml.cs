#region Using

using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Packages;
using Draverio.Common.Packages.Outlines;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Insts;
using Draverio.Common.MotionControls;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.UI;

using Draverio.Core.Packages.Outlines;
using Draverio.Core.Ladders;

#endregion //Using

namespace Draverio.View.Mains.ProjTrees
{
	public partial class ProjTreeBoxinButton : Button
	{
		/// <summary>
		/// InitializeComponent loads the paired XAML, which declares only the Button root, so it
		/// adds no content or style.
		/// </summary>
		public ProjTreeBoxinButton()
		{
			this.InitializeComponent();
		}
	}

}
