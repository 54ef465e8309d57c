/*
 * Forwards ladder commands to the core of the active ladder view. CanExecute requires MC.Pro to be
 * set and the MITSUBISHI company style, while Execute skips those checks.
 */
using static Draverio.Common.App;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;

namespace Draverio.View.GXWorks3 {
    public class GXW3LadCommander : IMCommander {
        public bool CanExecute(IMCommand cmd) {
            if(MC.Pro == null) return false;
            if(MC.GS.CompanyStyle != Enum_CompanyStyle.MITSUBISHI) return false;
            // Returns false when the active item is not a ladder view or has no core.
            return (GXW3LV.ActivedItem as GXW3LadView)?.Core?.CanExecute(cmd) ?? false;
        }
        public void Execute(IMCommand cmd) {
            (GXW3LV.ActivedItem as GXW3LadView)?.Core?.Execute(cmd);
        }
    }
}
