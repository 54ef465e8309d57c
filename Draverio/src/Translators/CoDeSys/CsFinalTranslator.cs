/*
 * Imports a CoDeSys project file into the current project. It attaches a new CodeSysProject to the
 * project, builds a POU for each program read by CsProFile, binds that POU to a ladder, and then
 * refreshes the dock and the main tab. Progress moves from 20 to 60 across the programs, then
 * jumps to 100.
 */
using System;
using System.Linq;

namespace Draverio.Translators.CoDeSys
{
    using Draverio.Common;
    using Draverio.Common.App;
    using Draverio.Common.Storage;
    using Draverio.Common.Translators;
    using Draverio.Common.Programs.Converts.Logics;
    using Draverio.Common.Programs.Ladders;
    using Draverio.Common.Programs.STLs;
    using Draverio.Core.Programs.Converts.Logics;
    using Draverio.Core.Programs.Ladders;
    using Draverio.Core.Programs.STLs;
    using Draverio.Core.CodeSys;
    using Draverio.Core.CodeSys.Files;
    using Draverio.Core.Extensions;

    /// <summary>
    /// CoDeSys编程文件转换器
    /// </summary>
    public class CsFinalTranslator : IOtherCorpoTranslator
    {
        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="project">工程</param>
        /// <param name="prog">进度提示框</param>
        public void Translate(IProject project, IProjectWritableProgress prog)
        {
            var csprofile = new CsProFile(project.Filename);
            var cspro = new CodeSysProject();
            int programind;

            // The CodeSys assignment, like the later ladder and tab updates, is passed to
            // MW.DispatcherInvoke instead of being run inline.
            MW.DispatcherInvoke(() => { ((Draverio.Core.Project)project).CodeSys = cspro; });

            prog.SetValue(20.0);

            programind = 0;
            foreach (Program program in csprofile.Programs)
            {
                Lad lad = null;
                // PLC_PRG reuses the project's main ladder. Every other program gets a new Lad,
                // and this method does not register it through AddLad.
                if (program.Name.Text.Equals("PLC_PRG"))
                {
                    lad = ((Draverio.Core.Project)project).Main;
                }
                else
                {
                    lad = new Lad((Draverio.Core.Project)project, false);
                }
                var pou = program.Create(lad);
                MW.DispatcherInvoke(() => { lad.Pou = pou; lad.Name = pou.Name; });
                // With 4 programs, the second one reports 20 + 40*2/4 = 40.
                prog.SetValue(20.0 + 40.0 * (++programind) / csprofile.Programs.Count());
            }
            MW.DispatcherInvoke(() => { MW.UpdateDock(); MW.MainTab.Item_Remove(project.Main); MW.MainTab.Item_Add(project.Main); });
            prog.SetValue(100.0);
        }
    }
}
