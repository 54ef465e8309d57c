/*
 * Opens the value input box on one value that the program side asks for. The value is located by
 * net index NI, position X and Y, and value index VI. Invoke hands the work to the UI dispatcher,
 * looks up the net and the active LadView, and branches on the program type to find the value. Any
 * lookup that comes back null ends the request silently, before anything is selected.
 */
using System.Windows.Input;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Syncs;

namespace Draverio.View.Programs.Ladders.Values
{
    /// <summary>
    /// プログラム側からの値入力
    /// </summary>
    public class LadContinueValueInput : IProgramSyncAction
    {
        private int ni;
        private int x;
        private int y;
        private int vi;

        public LadContinueValueInput(int _ni, int _x, int _y, int _vi)
        {
            ni = _ni;
            x = _x;
            y = _y;
            vi = _vi;
        }

        public int NI { get { return ni; } }
        public int X { get { return x; } }
        public int Y { get { return y; } }
        public int VI { get { return vi; } }

        public void Invoke(IProgramSyncTask task)
        {
            App.MW.DispatcherInvoke(() =>
            {
                ILad lad = task.Lad;
                if (lad == null)
                    return;
                ILadNet net = lad[ni];
                if (net == null)
                    return;
                // The box opens only when the active item is a LadView; any other active item ends
                // the request.
                LadView view = App.LV.ActivedItem as LadView;
                if (view == null)
                    return;
                // Program types without a case here do nothing.
                switch (lad.ProgType)
                {
                    case Enum_ProgramType.Ladder:
                        {
                            // Ladder units are addressed by grid cell, so both X and Y are used.
                            ILadUnit unit = net.GetU(x, y);
                            if (unit == null)
                                break;
                            ILadVal val = unit[vi];
                            if (val == null)
                                break;
                            // Selects the value first, scrolls it into view, then binds and opens
                            // the box. Focus goes to the text field with its content selected, so
                            // typing replaces the current value.
                            lad.Select.Enter(val);
                            view.SelectIntoView();
                            view.UI_ValBox.LadVal = val;
                            view.IsValBoxOpened = true;
                            Keyboard.Focus(view.UI_ValBox.TB_Text);
                            view.UI_ValBox.TB_Text.SelectAll();
                            break;
                        }
                    case Enum_ProgramType.Stl:
                        {
                            IStlNet stl = net.StlNet;
                            if (stl == null)
                                break;
                            // STL nets are a list of lines: Y is the line index and X is not used.
                            IStlUnit unit = stl[y];
                            if (unit == null)
                                break;
                            ILadVal val = unit[vi];
                            if (val == null)
                                break;
                            lad.Select.Enter(val);
                            view.SelectIntoView();
                            view.UI_ValBox.LadVal = val;
                            view.IsValBoxOpened = true;
                            Keyboard.Focus(view.UI_ValBox.TB_Text);
                            view.UI_ValBox.TB_Text.SelectAll();
                            break;
                        }
                    case Enum_ProgramType.Fbd:
                        {
                            IFbdNet fbd = net.FbdNet;
                            if (fbd == null)
                                break;
                            // FBD units are found by cell like ladder units, but the value is an
                            // IFbdVal and is bound through FbdVal instead of LadVal.
                            IFbdUnit unit = fbd.GetU(x, y);
                            if (unit == null)
                                break;
                            IFbdVal val = unit[vi];
                            if (val == null)
                                break;
                            lad.Select.Enter(val);
                            view.SelectIntoView();
                            view.UI_ValBox.FbdVal = val;
                            view.IsValBoxOpened = true;
                            Keyboard.Focus(view.UI_ValBox.TB_Text);
                            view.UI_ValBox.TB_Text.SelectAll();
                            break;
                        }
                }
            });
        }
    }
}
