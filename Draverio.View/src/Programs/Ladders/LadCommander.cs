using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;

namespace Draverio.View.Programs.Ladders
{
	/// <summary>
	/// LadCommander ：ICommander 的摘要说明
	/// </summary>
	public class LadCommander : IMCommander
	{
		public bool CanExecute(IMCommand cmd)
		{
			// Commands are disabled with no project, under the MITSUBISHI company style (whose
			// ladder commands GXW3LadCommander answers), or when the active item is not a LadView.
			if (MC.Pro == null) return false;
			if (MC.GS.CompanyStyle == Enum_CompanyStyle.MITSUBISHI) return false;
			return (LV.ActivedItem as LadView)?.CanExecute(cmd)??false;
		}

		public void Execute(IMCommand cmd)
		{
			(LV.ActivedItem as LadView)?.Execute(cmd);
		}
	}
}
