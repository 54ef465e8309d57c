using System.Collections.Generic;
using System.Linq;
using Draverio.Common;
using Draverio.Common.Mains.Finds;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Properties;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// What the find and the replace window do alike with their result lists: open a hit, keep the
    /// function block hits in step with the edited text, and drop the hits whose unit was removed.
    /// </summary>
    public static class FindResultList
    {
        /// <summary>
        /// Opens the program that holds the hit and marks it with the given spot board, as the
        /// project tree's find results do.
        /// </summary>
        public static void Show(FindResult res, Enum_LadSpotBoardCore spot)
        {
            if (res == null || App.MW?.MainTab == null) return;
            ILadNet net = null;
            int x = 0, y = 0;
            string name = null;
            if (res.Data is ILadUnit unit)
            {
                net = unit.Parent; x = unit.X; y = unit.Y;
                name = string.Format(Resources.Format_FindHit_0LadUnit, res);
            }
            else if (res.Data is IStlUnit stl)
            {
                // Statement-list hits have no X position: 0 and the statement ID.
                net = stl.Parent?.LadNet; y = stl.ID;
                name = string.Format(Resources.Format_FindHit_0StlUnit, res);
            }
            else if (res.Data is IFbdUnit fbd)
            {
                net = fbd.Parent?.LadNet; x = fbd.X; y = fbd.Y;
                name = string.Format(Resources.Format_FindHit_0FbdUnit, res);
            }
            else if (res.Data is IFindFuncBlockSegment seg)
            {
                if (seg.Fbk == null) return;
                App.MW.MainTab.Item_Show(seg.Fbk);
                App.FV?.ActivedItem?.SetOffset(seg.Start, seg.Count);
                return;
            }
            else if (res.Data is IModbusItem mbs)
            {
                App.MW.MainTab.Item_Show(App.MC.Pro.Modbus);
                App.MW.MainTab.MbsView?.ScrollCenterAndSelect(mbs);
                return;
            }
            else if (res.Data is ISDOModbusItem sdo)
            {
                App.MW.MainTab.Item_Show(App.MC.Pro.SDOModbus);
                App.MW.MainTab.SDOMbsView?.ScrollCenterAndSelect(sdo);
                return;
            }
            ILad lad = net?.Parent;
            // A hit whose network or program is gone opens nothing.
            if (lad == null) return;
            string comment = string.IsNullOrEmpty(net.Comment)
                ? string.Format(Resources.Format_FindPlace_0Lad_1NetId_2X_3Y, lad.Name, net.ID, x, y)
                : string.Format(Resources.Format_FindPlace_0Lad_1NetId_2X_3Y_4NetComment, lad.Name, net.ID, x, y, net.Comment);
            App.MW.MainTab.Item_Show(lad);
            if (App.LV?.ActivedItem?.Lad == lad)
            {
                App.LV.ActivedItem.ScrollCenterAndSpot(net, x, y, spot, name, comment);
                App.LV.ActivedItem.SetSpotLad(lad);
            }
        }

        /// <summary>
        /// The function block text changed: hits after the change move by its length, hits that
        /// overlap the changed range are dropped. Null when nothing changed.
        /// </summary>
        public static List<FindResult> Update(IList<FindResult> items, FuncBlockChangedEventArgs e)
        {
            if (items == null || e == null) return null;
            bool changed = false;
            var list = new List<FindResult>();
            // Count is the length of the replaced text (the editors pass the removal length), Changed
            // the length difference of the edit.
            int oldend = e.Start + e.Count;
            foreach (var res in items)
            {
                if (res.Data is IFindFuncBlockSegment seg && seg.Fbk == e.Fbk)
                {
                    if (seg.Start + seg.Count <= e.Start) { list.Add(res); continue; }
                    changed = true;
                    if (seg.Start >= oldend)
                        list.Add(new FindResult(res.E, res.Format, new FindFuncBlockSegment() { Fbk = seg.Fbk, Start = seg.Start + e.Changed, Count = seg.Count }));
                    continue;
                }
                list.Add(res);
            }
            return changed ? list : null;
        }

        /// <summary>
        /// The hits whose unit is no longer in a program (removed units and networks lose their
        /// parent) are dropped. Null when all are still there.
        /// </summary>
        public static List<FindResult> CastRemoved(IList<FindResult> items)
        {
            if (items == null) return null;
            var list = items.Where(IsAlive).ToList();
            return list.Count == items.Count ? null : list;
        }

        private static bool IsAlive(FindResult res)
        {
            if (res.Data is ILadUnit unit) return unit.Parent?.Parent != null;
            if (res.Data is IStlUnit stl) return stl.Parent?.LadNet?.Parent != null;
            if (res.Data is IFbdUnit fbd) return fbd.Parent?.LadNet?.Parent != null;
            return true;
        }

        /// <summary>
        /// The find pattern of a text: a ladder pattern ("LD X0") first; a text that is none is
        /// searched as plain text, like the project tree's find. Null for an empty text.
        /// </summary>
        public static FindFormat CreateFormat(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            var format = new FindFormat(Enum_FindFormat.Lad, text);
            if (format.IsError) format = new FindFormat(Enum_FindFormat.Text, text);
            return format.IsError ? null : format;
        }
    }
}
