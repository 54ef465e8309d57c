/*
 * A CALLM ladder unit type that carries an IFunc and picks its parameter extension from that
 * function's attributes.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.FuncBlocks;

namespace Draverio.Core.Programs.Ladders
{
	public class LadUnitTypeCallM : LadUnitType, ILadUnitTypeCallM
	{
		private IFunc func;
		public LadUnitTypeCallM(IFunc _func) : base(Enum_ILadUnitType.CALLM)
		{
			this.func = _func;
			// The extension view is built only when there is no App.MC or it is not doing
			// background work. It runs on the main window's dispatcher when one exists, otherwise,
			// or when that yields null, on the current thread.
			if (App.MC == null || App.MC.Backwork == false)
				exview = App.MW?.Dispatcher?.Invoke(() => GetEx(null)?.CreateView()) ?? GetEx(null)?.CreateView();
		}

		public override ILadEx GetEx(ILadUnit parent)
		{
			if (func != null)
			{
				// The first attribute whose name matches one of the four parameter sets decides
				// the extension. With no match or no func, the base type's extension is used.
				foreach (IFuncAttr attr in func.Attributes)
					switch (attr.Name)
					{
						case "PLSRParams": return new LadExs.PLSRs.PLSRParams(parent);
						case "PTOParams": return new LadExs.PTOs.PTOParams(parent);
						case "FOLLOWParams": return new LadExs.FOLLOWs.FOLLOWParams(parent);
						case "EPLSRParams": return new LadExs.EPLSRs.EPLSRParams(parent);
					}
			}
			return base.GetEx(parent);
		}

		public IFunc Func => func;
	}
}
