/*
 * Imports a model-generated JSON file into the network targeted by a generate or modify request.
 * Exec reuses LLM_GenILProgram_Exec.DetermineNetwork to find and cache the target. It clears the
 * project's compile flags and queues a program sync task on App.MC.Pss. The file is only read when
 * that task calls StartAction.Invoke.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.LLM.Ladders;
using Draverio.Common.Programs.Syncs;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.Syncs;
using Draverio.LLM.Ladders;
using System;

namespace Draverio.LLM.Gens
{
    public class LLM_GenILProgram_FromJSON_Exec : LLM_AnswerTodo_Exec
    {
        /// <summary>
        /// No markdown root is passed, so the named file is the only source of content.
        /// </summary>
        public LLM_GenILProgram_FromJSON_Exec(LLM_AnswerTodo _todo, string _filename) : base(_todo, null)
        {
            filename = _filename;
        }

        private string filename;
        public string FileName { get { return filename; } }

        public Draverio.Common.Programs.STLs.IStlNet StartNetwork { get; private set; } = null;

        public override void Exec()
        {
            if (Todo == null) { return; }
            if (FileName == null) { return; }
            if (StartNetwork == null)
            {
                StartNetwork = LLM_GenILProgram_Exec.DetermineNetwork(Todo);
            }
            // Without a target network nothing is queued and the file is never opened.
            if (StartNetwork == null) { return; }
            var stl_net = StartNetwork as Draverio.Core.Programs.STLs.StlNet;
            var lad = stl_net.Parent.Lad;
            var prj = lad.Parent;
            var pst = new Draverio.Core.Programs.Syncs.ProgramSyncTask(Draverio.Common.Programs.Syncs.Enum_IProgramSyncTask.Change_ProgramType);
            pst.Lad = lad;
            pst.NewProgType = lad.ProgType;
            pst.StartAction = new StartAction(FileName, stl_net);
            prj.IsCompileSuccessed = false;
            prj.IsCompiledFile2Hmi = false;
            App.MC.Pss.Add(pst);
        }

        public class StartAction : Draverio.Common.Programs.Syncs.IProgramSyncAction
        {
            private string filename;
            private StlNet net;

            public StartAction(string _filename, StlNet _net)
            {
                filename = _filename;
                net = _net;
            }

            public void Invoke(Draverio.Common.Programs.Syncs.IProgramSyncTask task)
            {
                // Any exception raised while loading is written to the log with its message and
                // stack trace and does not leave Invoke. The using block disposes the loader
                // before the catch runs.
                try
                {
                    using (var jsonLoader = new StlJsonLoader(filename))
                    {
                        // The placement is pointed at the ladder form of the target network, and
                        // the loader writes into the current project.
                        jsonLoader.JSON_Placement = new LLM_JSONLocateLad();
                        jsonLoader.JSON_Placement.Network = net.LadNet;
                        jsonLoader.Load(App.MC.Pro as Core.Project);
                    }
                }
                catch (Exception e)
                {
                    Common.App.Log.WriteDate("导入AI生成json文件时出错：");
                    Common.App.Log.WriteLine(e.Message);
                    Common.App.Log.WriteLine(e.StackTrace);
                }
            }
        }
    }
}
