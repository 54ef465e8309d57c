using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Files.Json;
using Draverio.Common.LLM;
using Draverio.Common.LLM.Ladders;
using Draverio.Common.Mains;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Values;
using Draverio.LLM.MarkDown.Json;
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View.Booster;
using System;
using System.Windows;
using System.Windows.Controls;
using File = System.IO.File;
using Path = System.IO.Path;

namespace Draverio.LLM.Gens
{
    /// <summary>
    /// Applies one AI answer of kind E to the project; Handled tells bound views once it has been
    /// applied.
    /// </summary>
    public class LLM_AnswerTodo : System.ComponentModel.INotifyPropertyChanged
    {
        private bool handled;

        /// <summary>
        /// QA and E are set only here, since their setters are private, so an instance stays tied
        /// to one answer and one kind. Handled starts false.
        /// </summary>
        public LLM_AnswerTodo(LLM_ChatsQA _qa, Enum_AnswerTodo _e)
        {
            QA = _qa;
            E = _e;
        }
        public LLM_ChatsQA QA { get; private set; }
        public Enum_AnswerTodo E { get; private set; }
        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public bool Handled
        {
            get => handled;
            set
            {
                handled = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Handled)));
            }
        }

        /// <summary>
        /// Raised only from the Handled setter; QA and E never notify.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Runs the executor for E, then shows what it produced. Any exception only shows its
        /// message and leaves Handled false.
        /// </summary>
        public void Do(MMDParagraph md_root)
        {
            try
            {
                // Both are declared outside the using blocks so the dispatcher lambda can still
                // read them after the executor is disposed. Kinds that produce no navigation
                // target leave them null.
                IStlNet stlnet = null;
                IValElemList velist = null;
                // An E that matches no case runs no executor but still reaches Handled = true.
                switch (E)
                {
                    case Enum_AnswerTodo.FixILError:
                        {
                            using (var exec = new LLM_FixILError_Exec(this, md_root))
                            {
                                // FixILError has no follow-up navigation.
                                exec.Exec();
                            }
                            break;
                        }
                    case Enum_AnswerTodo.GenILProgram:
                        {
                            using (var exec = new LLM_GenILProgram_Exec(this, md_root))
                            {
                                exec.Exec();
                                // Read inside the using block, before Dispose runs.
                                stlnet = exec.StartNetwork;
                            }
                            break;
                        }
                    case Enum_AnswerTodo.GenValueComments:
                        {
                            using (var exec = new LLM_GenValueComments_Exec(this, md_root))
                            {
                                exec.Exec();
                                velist = exec.NewElemList;
                            }
                            break;
                        }
                    case Enum_AnswerTodo.GenCProgram:
                        {
                            using (var exec = new LLM_GenCProgram_Exec(this, md_root))
                            {
                                exec.Exec();
                            }
                            break;
                        }
                }
                // Reached only after the executor returns without throwing.
                Handled = true;

                // Navigation and dock changes go through MW.DispatcherInvoke.
                MW.DispatcherInvoke(() =>
                {
                    // The lambda captures stlnet and velist. Only GenILProgram and
                    // GenValueComments navigate, and every other kind does nothing here.
                    switch (E)
                    {
                        case Enum_AnswerTodo.GenILProgram:
                            // A missing network, ladder or parent ends the step quietly.
                            if (stlnet is null) break;
                            var network = stlnet.LadNet;
                            if (network is null) break;
                            var ld = network.Parent;
                            if (ld is null) break;
                            // The ladder is shown before the scroll. The null-conditionals skip
                            // the scroll when LV or its active item is null.
                            MW.MainTab.Item_Show(ld);
                            LV?.ActivedItem?.ScrollCenterAndSelect(network, 0, 0);
                            break;
                        case Enum_AnswerTodo.GenValueComments:
                            if (velist is null) break;
                            // The dock is shown before the tab lookup. If no tab item matches the
                            // list, the dock stays shown and no tab is selected.
                            MW.DockShow(2);
                            var tp = MW.GetTabItem(velist);
                            if (tp != null)
                            {
                                MW.SetValElemTabItem(tp);
                            }
                            break;
                    }
                });
            }
            catch (Exception exce)
            {
                MW.DispatcherInvoke(() =>
                {
                    MW.ShowUnder(exce.Message, Draverio.Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                });
            }
        }
        /// <summary>
        /// Builds an IL program from a JSON file, then shows its start network.
        /// </summary>
        public void Do(string filename)
        {
            try
            {
                IStlNet startnet = null;
                using (var exec = new LLM_GenILProgram_FromJSON_Exec(this, filename))
                {
                    exec.Exec();
                    startnet = exec.StartNetwork;
                }
                Handled = true;

                // This navigation calls MW on the calling thread, not through MW.DispatcherInvoke.
                if (startnet != null)
                {
                    var network = startnet.LadNet;
                    // An early return still leaves Handled true, because it was set before
                    // navigation.
                    if (network is null) return;
                    var ld = network.Parent;
                    if (ld is null) return;
                    MW.MainTab.Item_Show(ld);
                    LV?.ActivedItem?.ScrollCenterAndSelect(network, 0, 0);
                }
            }
            catch (Exception exce)
            {
                MW.DispatcherInvoke(() =>
                {
                    MW.ShowUnder(exce.Message, Draverio.Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                });
            }
        }
    }

    public abstract class LLM_AnswerTodo_Exec : IDisposable
    {
        protected LLM_AnswerTodo todo;
        protected MMDParagraph md_root;
        abstract public void Exec();

        protected LLM_AnswerTodo_Exec(LLM_AnswerTodo _todo, MMDParagraph _md_root)
        {
            todo = _todo;
            md_root = _md_root;
        }
        virtual public void Dispose()
        {
            todo = null;
            md_root = null;
        }

        public LLM_AnswerTodo Todo => todo;
        public MMDParagraph MD_Root => md_root;
    }
}
