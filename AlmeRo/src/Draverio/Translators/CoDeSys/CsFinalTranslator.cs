/*
 * Rebuilds a project's programs from its CoDeSys project file. A new CodeSysProject is attached to
 * the project. Each program then gets a ladder: the main ladder for PLC_PRG and a new one
 * otherwise. That ladder takes the POU built from the program and the POU's name. Project and UI
 * changes run through the main window's dispatcher.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Translators;
using Draverio.Core;
using Draverio.Core.CodeSys;
using Draverio.Core.CodeSys.Files;
using Draverio.Core.Programs.Ladders;
using System;
using System.Linq;

namespace Draverio.Translators.CoDeSys
{
    public class CsFinalTranslator : IOtherCorpoTranslator
    {
        public void Translate(IProject project, IProjectWritableProgress prog)
        {
            var cspro = new CsProFile(project.Filename);
            var csp = new CodeSysProject();
            var counter = 0;
            App.MW.DispatcherInvoke(() =>
            {
                ((Project)project).CodeSys = csp;
            });

            prog.SetValue(20);
            foreach (var prg in cspro.Programs)
            {
                var lad = default(Lad);
                if (prg.Name.Text.Equals("PLC_PRG")) {
                    lad = ((Project)project).Main;
                }
                else
                {
                    lad = new Lad((Project)project, false);
                }
                var pou = prg.Create(lad);
                App.MW.DispatcherInvoke(() =>
                {
                    lad.Pou = pou;
                    lad.Name = pou.Name;
                });
                // Progress runs from 20 toward 60 over the programs; with 4 programs, the second
                // one reports 20 + 40 * 2 / 4 = 40.
                prog.SetValue(20 + 40d * ++counter / cspro.Programs.Count());
            }
            App.MW.DispatcherInvoke(() =>
            {
                App.MW.UpdateDock();
                App.MW.MainTab.Item_Remove(project.Main);
                App.MW.MainTab.Item_Add(project.Main);
            });
            prog.SetValue(100);
        }
    }
}
