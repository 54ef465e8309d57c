/*
 * Drives a load test of the open project's path diagram. Open locates the value system, the path
 * system, its first path list and the tab item behind the diagram grid, the last through private
 * fields read by reflection. AddSins creates WORD stores and path entries filled with random sine
 * data, and Test then feeds every item points in 10 millisecond steps over the requested span.
 * AddSins and Test return quietly when the objects they need were not found.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Mains;
using Draverio.Common.Mains.MainTabs;
using Draverio.Common.Mains.ValLists.ValPaths;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;

namespace Draverio.Test.Diagrams
{
    public class DiagramBBTest
    {
        IProject pro;
        IValSystem vs;
        IValPathSystem vps;
        IValPathList vplist;
        IValPathTabItem tabitem;
        public bool Open()
        {
            try
            {
                pro = App.MC.Pro;
                if (pro == null)
                {
                    throw new Exception("当前未打开工程。");
                }
                vs = pro.VS;
                if (vs == null)
                {
                    throw new Exception("未找到数值系统(IValSystem)。");
                }
                vps = pro.VPS;
                if (vps == null)
                {
                    throw new Exception("未找到轨迹图系统(IValPathSystem)。");
                }
                vplist = vps[0];
                if (vplist == null)
                {
                    throw new Exception("未找到轨迹图列表(IValPathList)。");
                }
                IMainTab tab = App.MW.MainTab;
                // Reads the private ui_path field of the main tab and then its UI_Excel field; if
                // either is missing, the null result throws, the catch shows the message and Open
                // returns false.
                FrameworkElement ui_path = (tab.GetType().GetField("ui_path", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tab) as FrameworkElement);
                FrameworkElement ui_excel = ui_path.GetType().GetField("UI_Excel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ui_path) as FrameworkElement;
                tabitem = ui_excel.DataContext as IValPathTabItem;
                if (tabitem == null)
                {
                    throw new Exception("未找到Tab项。");
                }
                return true;
            }
            catch (Exception exce)
            {
                MessageBox.Show(exce.Message);
                return false;
            }
        }
        private List<DiagramBBItem> items = new List<DiagramBBItem>();
        public void AddSins(int num, int sinlv)
        {
            if (vs == null)
            {
                return;
            }
            if (vplist == null)
            {
                return;
            }
            if (tabitem == null)
            {
                return;
            }
            for (int i = 0; i < num; i++)
            {
                // Stores are named from the item count in steps of two: D0, D2, D4 and so on; a
                // store that cannot be created adds no item, so the next pass reuses the same
                // name.
                IValStore store = vs.GetStore("D" + (items.Count * 2).ToString(), vs.GetDataTypes().FirstOrDefault((_type) => _type.E == Enum_IValDataType.WORD));
                if (store != null)
                {
                    tabitem.Create(store);
                    // The item just created by tabitem.Create is taken to be the last entry of the
                    // list.
                    IValPathItem valpathitem = vplist[vplist.Count - 1];
                    if (valpathitem != null)
                    {
                        DiagramBBItem item = new DiagramBBItem(valpathitem);
                        item.RandomSins(sinlv);
                        items.Add(item);
                    }
                }
            }
        }
        private DateTime test_starttime;
        private DateTime test_endtime;
        public void Test(TimeSpan time)
        {
            if (vps == null)
            {
                return;
            }
            test_starttime = DateTime.Now;
            test_endtime = test_starttime + time;
            // StartTime is set through reflection, and only if the path system has such a
            // property.
            vps.GetType().GetProperty("StartTime")?.SetValue(vps, test_starttime);
            // Points carry simulated timestamps and are generated with no delay, so a span of one
            // second gives 100 points per item as fast as the loop can run.
            Task.Factory.StartNew(() =>
            {
                DateTime dt = test_starttime;
                TimeSpan ticknow = TimeSpan.FromMilliseconds(10.0);
                while (dt < test_endtime)
                {
                    foreach (DiagramBBItem item in items)
                    {
                        item.AddNewPoint(dt);
                    }
                    dt = dt + ticknow;
                }
            });
        }
    }
}
