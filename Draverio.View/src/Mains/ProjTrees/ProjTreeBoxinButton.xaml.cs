/*
 * Button whose constructor only loads its XAML-defined content through InitializeComponent, with
 * no other logic in the code-behind.
 */
#region Using

using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.MotionControls;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.UI;


#endregion //Using

namespace Draverio.View.Mains.ProjTrees
{
	public partial class ProjTreeBoxinButton : Button
	{
		public ProjTreeBoxinButton()
		{
			this.InitializeComponent();
		}
	}

}
