/*
 * Keeps a history of large-language-model questions and answers and runs one question at a time
 * through a Python-side chat call. The answer streams into a new QA entry that observers of the
 * collection see as soon as it is added. Direct calls are gated by a busy flag. A lazily started
 * polling thread drains a queue so that queued questions run one after another. Before asking,
 * builder methods turn ladder networks, subroutine source and commented device values into
 * answer-only prompt entries, fenced as IL or C code or laid out as Markdown tables. While
 * rendering IL, the code records each unit's rendered name and arguments in a map that TryGetIL
 * reads.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Files.Pys;
using Draverio.Common.LLM.Gens;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Mains;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Values;
using Draverio.LLM.MarkDown;
using static Draverio.LLM.MarkDown.LLM_MD_IL;
using Draverio.LLM.Pythons;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Draverio.LLM.Gens
{
    //////////////////////////////////////////////////

    /// <summary>
    /// 表示有关于 <see cref="ILLM_ChatsCore"/> 的类型。
    /// </summary>
    public class LLM_ChatsCore : ILLM_ChatsCore, IQObserveList<ILLM_ChatsQA>, IQList<ILLM_ChatsQA>, INotifyCollectionChanged, IDisposable
    {
        /// <summary>
        /// One shared instance, created when the type loads. The constructor is still public, and
        /// every instance keeps its own list, queue and IL map.
        /// </summary>
        public static LLM_ChatsCore Instance = new LLM_ChatsCore();

        private bool disposed = false;
        /// <summary>
        /// The text QA overload sets this busy flag before its worker task starts, and the task's
        /// finally block clears it. Both QA overloads refuse new questions while it is set, and the
        /// queue thread waits on it.
        /// </summary>
        public bool qa_executing = false;
        /// <summary>
        /// The Python caller of the running chat. The caller hook stores it, AbortQA reads it, and
        /// the chat's end resets it to null, always under lock(this).
        /// </summary>
        private PyCaller python_caller = null;
        /// <summary>
        /// Set by AbortQA when no caller has been handed over yet. The caller hook then kills the
        /// process on arrival instead of storing it.
        /// </summary>
        private bool python_aborting = false;
        /// <summary>
        /// Created on the first QAAsync call only, after which it loops until Dispose sets
        /// disposed.
        /// </summary>
        private Thread async_thread = null;

        /// <summary>
        /// Backing store of every QA entry. Its change events are re-raised with this instance as
        /// the sender.
        /// </summary>
        private readonly ObservableCollection<LLM_ChatsQA> qas = new ObservableCollection<LLM_ChatsQA>();
        private bool isrealtimegenerated = true;

        /// <summary>
        /// Maps each rendered IL unit to its rendered name and arguments. The IL
        /// BuildProgramAssistantQA overload fills it, and the ladder-based CreateAssistantQA
        /// methods clear it first, so TryGetIL sees the last such build plus any direct builder
        /// calls since.
        /// </summary>
        private readonly Dictionary<IStlUnit, ILInstruction> stl2ils = new Dictionary<IStlUnit, ILInstruction>();
        /// <summary>
        /// Pending queued questions. Every access is under lock(async_queue) because QAAsync and
        /// the queue thread touch it from different threads.
        /// </summary>
        private readonly Queue<LLM_ChatsQATask> async_queue = new Queue<LLM_ChatsQATask>();

        /// <summary>
        /// 初始化一个 <see cref="LLM_ChatsCore"/> 实例。
        /// </summary>
        public LLM_ChatsCore()
        {
            // Without this subscription CollectionChanged would never fire. Dispose removes it
            // again.
            qas.CollectionChanged += QAs_CollectionChanged;
        }

        /// <summary>
        /// 释放此对象的相关资源。
        /// </summary>
        public void Dispose()
        {
            // Setting disposed first makes the queue thread leave its loop at the next check. The
            // handler is unhooked before Clear so that the clear does not reach this instance's
            // subscribers.
            disposed = true;
            qas.CollectionChanged -= QAs_CollectionChanged;
            qas.Dispose();
            qas.Clear();
        }
        /// <summary>
        /// 获取 <see cref="ILLM_ChatsCore"/> 实例的字符串描述。
        /// </summary>
        /// <returns>返回一个字符串以描述此实例。</returns>
        public override string ToString()
        {
            return Draverio.Common.Properties.Resources.AI_Chats;
        }

        #region ILLM_ChatsCore

        /// <summary>
        /// 获取一个值以表示此实例是否已经被释放。
        /// </summary>
        public bool Disposed => disposed;
        /// <summary>
        /// 获取所有的 QA 内容。
        /// </summary>
        public IList<LLM_ChatsQA> QAs => (qas);
        /// <summary>
        /// 获取当前是否处于问答交互状态。
        /// </summary>
        public bool QA_Executing => (qa_executing);
        /// <summary>
        /// 获取或设置一个值以表示回答是否是实时生成。
        /// </summary>
        public bool IsRealTimeGenerated { get => isrealtimegenerated; set => isrealtimegenerated = value; }

        #endregion

        #region IQObserveList<ILLM_ChatsQA>

        /// <summary>
        /// 获取此集合中的元素数。
        /// </summary>
        public int Count => qas.Count;
        /// <summary>
        /// 获取指定位置的元素。
        /// </summary>
        /// <param name="id">从 0 开始的下标。</param>
        /// <returns>返回一个元素引用。</returns>
        public ILLM_ChatsQA this[int id]
        {
            get
            {
                // An out-of-range index yields null instead of throwing, so callers must check the
                // result.
                if (id < 0 || id >= qas.Count)
                {
                    return (null);
                }

                return (qas[id]);
            }
        }

        /// <summary>
        /// 当集合发生改变时发生。
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        /// <summary>
        /// 当关联的集合发生改变时执行此方法。
        /// </summary>
        /// <param name="sender">触发此事件的对象。</param>
        /// <param name="e">事件参数。</param>
        private void QAs_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Re-raised with this instance as the sender rather than the inner collection.
            CollectionChanged?.Invoke(this, e);
        }

        #endregion

        #region IQList<ILLM_ChatsQA>

        /// <summary>
        /// 添加一个 QA 对象。
        /// </summary>
        /// <param name="qa"></param>
        public void Add(ILLM_ChatsQA qa)
        {
            // The list holds only the concrete LLM_ChatsQA type, so null or any other
            // implementation of the interface is dropped without notice.
            LLM_ChatsQA _qa = qa as LLM_ChatsQA;

            if (_qa == null)
            {
                return;
            }

            qas.Add(_qa);
        }

        #endregion

        /// <summary>
        /// 利用 AI 大语言模型以生成基于特定需求的智能代码或者优化已有的代码。
        /// </summary>
        /// <remarks>
        /// 重要的是：调用此方法很可能会阻塞调用者所在的线程。
        /// </remarks>
        /// <param name="question">用户用自然语言描述出的问题。</param>
        /// <param name="todo">编程任务。</param>
        /// <param name="deep_thinking">一个值以表示是否采用更深层次的思考。</param>
        /// <param name="qa_histories"> 用于输出或输入的对话历史记录。</param>
        public void QA(string question, LLM_WhatCanIDo todo, bool deep_thinking, IList<ILLM_ChatsQA> qa_histories = null, object tag = null)
        {
            // A call made while a chat runs is refused with a busy message and is not queued.
            // QAAsync is the queuing path.
            if (qa_executing)
            {
                App.MW.ShowUnder(Draverio.Common.Properties.Resources.LLM_Busy);
                return;
            }

            // The flag is set before the task starts because this method returns at once. A second
            // call, or the queue thread, must see the session as busy straight away.
            qa_executing = true;
            _ = Task.Factory.StartNew(() =>
            {
                LLM_ChatsQA qa = null;

                try
                {
                    // A blank question throws here and the catch reports it. No entry is created,
                    // so the end listener is not called either.
                    if (string.IsNullOrWhiteSpace(question))
                    {
                        throw new Exception(Draverio.Common.Properties.Resources.MC_Message_Input_Empty);
                    }

                    // 生成问答
                    qa = new LLM_ChatsQA();

                    // 向 Python 注入回答接收器
                    LLM_Python.StreamGetter = _stream =>
                    {
                        // These hooks close over this one qa, so the stream, error and caller of
                        // this chat land in the entry it created. The finally block clears all
                        // three.
                        qa.AnswerStream = _stream;
                    };
                    LLM_Python.ErrorGetter = _stream =>
                    {
                        qa.ErrorStream = _stream;
                    };
                    // The caller arrives after the chat has started. If AbortQA already ran, the
                    // pending flag is consumed and the process killed. Otherwise the caller is
                    // stored so that a later AbortQA can kill it.
                    LLM_Python.CallerGetter = _caller =>
                    {
                        lock (this)
                        {
                            if (python_aborting)
                            {
                                python_aborting = false;
                                _caller.Kill();
                            }
                            else
                            {
                                python_caller = _caller;
                                qa.PythonCaller = _caller;
                            }
                        }
                    };

                    // 开始运行问答
                    qa.Question = question;
                    qa.Todo = todo;
                    qa.IsDeepThinking = deep_thinking;
                    qa.Tag = tag;
                    // Earlier entries are copied into the new entry's own history, so the
                    // conversation context stays with the entry.
                    if (qa_histories != null)
                    {
                        qa.Histories.AddRange(qa_histories);
                    }
                    // Starting from an empty string rather than null gives observers text to show
                    // before any stream arrives.
                    qa.Answer = string.Empty;

                    // The entry is added before the chat call so observers see it while the answer
                    // streams in. The begin listener is told only after the entry is in the list.
                    qas.Add(qa);
                    if (tag is ILLM_Tag_QABeginListener _tag_listener1)
                    {
                        _tag_listener1.QA_Begin(this, qa);
                    }
                    // Blocks this worker task until the chat call returns. Histories are cast to
                    // LLM_ChatsQA; an entry of another type makes the cast throw during ToList,
                    // after the entry was already added, and the catch reports it.
                    LLM_Python.OpenAIChat(question, qa, qa_histories?.Cast<LLM_ChatsQA>().ToList());
                }
                catch (Exception _exce)
                {
                    // This runs on a pool thread, so the error box is sent through the UI
                    // dispatcher.
                    App.MW.DispatcherInvoke(() =>
                    {
                        App.MW.ShowUnder(_exce.Message, Enum_MessageBoxIcon.Error);
                    });
                }
                finally
                {
                    // The hooks are cleared whatever the outcome, so later output cannot write
                    // into this entry.
                    LLM_Python.StreamGetter = null;
                    LLM_Python.CallerGetter = null;
                    LLM_Python.ErrorGetter = null;
                    // Uses the same lock as AbortQA. An abort racing the end of the chat either
                    // kills the process or finds null.
                    lock (this)
                    {
                        python_caller = null;
                    }
                    // The flag is cleared before the end listener runs. A listener can therefore
                    // start another QA from its callback without being refused as busy.
                    qa_executing = false;
                    // The end listener is skipped when no entry was created, as with a blank
                    // question.
                    if (tag is ILLM_Tag_QAEndListener _tag_listener2 && qa != null)
                    {
                        _tag_listener2.QA_End(this, qa);
                    }
                }
            });
        }
        /// <summary>
        /// 使用异步队列的方式进行 LLM 问答。
        /// </summary>
        /// <param name="question"> 用户用自然语言描述出的问题。</param>
        /// <param name="todo">编程任务。</param>
        /// <param name="deep_thinking">一个值以表示是否采用更深层次的思考。</param>
        /// <param name="qa_histories">用于输出或输入的对话历史记录。</param>
        public void QAAsync(string question, LLM_WhatCanIDo todo, bool deep_thinking, IList<ILLM_ChatsQA> qa_histories = null, object tag = null)
        {
            // The task only captures the arguments. Nothing is checked until the queue thread
            // hands them to QA.
            LLM_ChatsQATask _task = new LLM_ChatsQATask
            {
                Question = question,
                Todo = todo,
                DeepThinking = deep_thinking,
                QA_Histories = qa_histories,
                Tag = tag,
            };

            lock (async_queue)
            {
                async_queue.Enqueue(_task);
            }

            // The thread is started on the first enqueue and then reused. Later calls only add to
            // the queue.
            if (async_thread == null)
            {
                async_thread = new Thread(QAAsyncThreadStart);
                async_thread.Start();
            }
        }
        /// <summary>
        /// 判断异步队列中是否有正在排队的 LLM 问答。
        /// </summary>
        /// <returns>如果有 LLM 问答正在排队则返回 <c>true</c>；否则返回 <c>false</c>。</returns>
        public bool QAAsyncQueueing()
        {
            lock (async_queue)
            {
                // Counts only tasks still waiting. A task already dequeued and running no longer
                // makes this true.
                return (async_queue.Count > 0);
            }
        }
        /// <summary>
        /// 异步线程的执行方法。
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private void QAAsyncThreadStart()
        {
            // Polls every 100 ms. QA returns as soon as its worker task starts, so the busy flag
            // is what keeps queued questions from overlapping. QA sets the flag before returning,
            // and the next pass sleeps until that chat's finally block clears it.
            while (!disposed)
            {
                // Exceptions are swallowed so the loop keeps serving the queue. On .NET Framework
                // the attribute also lets this catch receive corrupted-state exceptions.
                try
                {
                    LLM_ChatsQATask _task = null;

                    if (qa_executing)
                    {
                        Thread.Sleep(100);
                        continue;
                    }
                    // Dequeue is locked against concurrent enqueues from QAAsync.
                    lock (async_queue)
                    {
                        if (async_queue.Count > 0)
                        {
                            _task = async_queue.Dequeue();
                        }
                    }
                    if (_task == null)
                    {
                        Thread.Sleep(100);
                        continue;
                    }

                    // Runs the question with the stored tag, so begin and end listeners fire as
                    // for a direct call.
                    QA(_task.Question, _task.Todo, _task.DeepThinking, _task.QA_Histories, _task.Tag);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 让 AI 编写子程序。
        /// </summary>
        /// <param name="func"> 子程序数据。</param>
        /// <param name="todo">编程任务。</param>
        /// <param name="deep_thinking">一个值以表示是否采用更深层次的思考。</param>
        /// <param name="qa_histories">对话历史。</param>
        public void QA(IFunc func, LLM_WhatCanIDo todo, bool deep_thinking, List<ILLM_ChatsQA> qa_histories = null)
        {
            // Busy check before any prompt is built. The text overload checks again when it is
            // finally called.
            if (qa_executing)
            {
                App.MW.ShowUnder(Draverio.Common.Properties.Resources.LLM_Busy);
                return;
            }

            // The function must sit in a block that sits in a project. Otherwise the method
            // returns silently.
            IFuncBlock _fbk = func.Parent;
            IProject _prj = _fbk?.Parent;

            if (_fbk == null)
            {
                return;
            }

            if (_prj == null)
            {
                return;
            }

            try
            {
                // CodeBack runs on every entry of App.FV before the block's code is read. The
                // function is then looked up again by name, so the range below comes from the
                // block's current member with that name.
                App.FV.ForEach(_fv => _fv.CodeBack());
                func = _fbk.FirstOrDefault(_func => _func.Name == func.Name);
                // The whole range gives a start and a length within the block's Code. If it cannot
                // be found, the method returns without asking.
                if (!func.GetWholeRange(out int _func_start, out int _func_len))
                {
                    return;
                }
                // The question is the function's own source in a C fence, followed by the resource
                // text formatted with the function's name. For example, start 120 and length 40
                // put Code.Substring(120, 40) inside the fence.
                string _question = string.Format("```c\n{0}\n```\n", _fbk.Code.Substring(_func_start, _func_len))
                    + string.Format(Draverio.Common.Properties.Resources.LLM_OnlyFunction_0Name, func.Name);

                // 对话历史记录
                if (qa_histories == null)
                {
                    // Without caller history, the context starts from an empty list.
                    qa_histories = new List<ILLM_ChatsQA>();
                }
                else
                {
                    // The caller's list is copied, so the context entries appended below never
                    // change the list that was passed in.
                    qa_histories = qa_histories.ToList();
                }
                {
                    // 上下文参考：可用的软元件
                    List<ILLM_ChatsQA> _temp = null;
                    // The history order is: caller entries, then the device usage example and
                    // tables, then the macro block's code, then the code of the function's own
                    // block.
                    _temp = CreateAssistantQA_SoftElements(_fbk, todo);
                    if (_temp != null)
                    {
                        qa_histories.AddRange(_temp);
                    }
                }
                {
                    // 上下文参考：可用的宏回路
                    List<ILLM_ChatsQA> _temp = null;
                    // Only the first block flagged as a macro list is used. Without one, this part
                    // of the context is skipped.
                    IFuncBlock _fbk_macro = _prj.Fbks.FirstOrDefault(_f => _f.IsMacroList);
                    if (_fbk_macro != null)
                    {
                        _temp = CreateAssistantQA(_fbk_macro, todo);
                    }
                    else
                    {
                        _temp = null;
                    }
                    if (_temp != null)
                    {
                        qa_histories.AddRange(_temp);
                    }
                }
                {
                    // 上下文参考：可用的子程序
                    List<ILLM_ChatsQA> _temp = null;
                    // The whole block is included, so the model also sees the sibling functions
                    // and declarations around the asked function.
                    _temp = CreateAssistantQA(_fbk, todo);
                    if (_temp != null)
                    {
                        qa_histories.AddRange(_temp);
                    }
                }
                // No tag is passed, so no begin or end listener hears about questions from this
                // overload.
                QA(_question, todo, deep_thinking, qa_histories); // 向 AI 提问
            }
            catch (Exception _exce)
            {
                // Errors while building the prompt are shown directly on the calling thread.
                // Errors inside the text overload's worker task go through the dispatcher instead.
                App.MW.ShowUnder(_exce.Message, Enum_MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// 强行卸载当前 AI 大语言模型的问答。
        /// </summary>
        public void AbortQA()
        {
            // Returning when idle leaves no pending abort behind.
            if (!qa_executing)
            {
                return;
            }
            lock (this)
            {
                if (python_caller != null)
                {
                    python_caller.Kill();
                }
                else
                {
                    // The caller has not been handed over yet. This flag makes the caller hook
                    // kill it on arrival.
                    python_aborting = true;
                }
            }
        }

        /// <summary>
        /// 创建有关于指针回路的一问一答的对话提示词。
        /// </summary>
        /// <param name="net"> 指针回路。</param>
        /// <param name="todo">编程任务。</param>
        /// <returns>返回对话的一问一答动态数组，如果失败则返回 <c>null</c>。</returns>
        public List<ILLM_ChatsQA> CreateAssistantQA(ILadNet net, LLM_WhatCanIDo todo)
        {
            if (todo == null)
            {
                return (null);
            }

            ILad _lad = net?.Parent;

            if (_lad == null)
            {
                return (null);
            }

            List<ILLM_ChatsQA> _qa_list = new List<ILLM_ChatsQA>();

            // 管理指针回路
            stl2ils.Clear();
            switch (todo.E)
            {
                // Renders indexes 0 through ID-1, leaving out the target network and the ones
                // after it. For example, ID 4 renders networks 0 to 3.
                case Enum_LLM_WhatCanIDo.GenerateILProgram:
                    {
                        // 程序实例
                        BuildProgramAssistantQA(_qa_list, todo, _lad, 0, net.ID);

                        // 软元件列表
                        BuildElementAssistantQA(_qa_list, todo);
                        break;
                    }

                // Modification renders every network of the ladder, indexes 0 to Count-1.
                case Enum_LLM_WhatCanIDo.ModifyILProgram:
                    {
                        // 程序实例
                        BuildProgramAssistantQA(_qa_list, todo, _lad, 0, _lad.Count);

                        // 软元件列表
                        BuildElementAssistantQA(_qa_list, todo);
                        break;
                    }

                case Enum_LLM_WhatCanIDo.FixErrorInNetworks:
                    {
                        // Assumes a FixErrorInNetworks kind always comes as an
                        // LLM_FixErrorInNetworks object. Any other type throws
                        // InvalidCastException here.
                        LLM_FixErrorInNetworks _ai = (LLM_FixErrorInNetworks)todo;

                        // 程序实例
                        int _r0 = int.MaxValue;
                        int _r1 = int.MinValue;
                        foreach (ILadNet _net2 in _ai.Networks)
                        {
                            _r0 = Math.Min(_r0, _net2.ID);
                            _r1 = Math.Max(_r1, _net2.ID);
                        }
                        // The range spans the smallest to the largest faulty ID, with the networks
                        // in between included. For example, IDs 3, 7 and 5 give start 3 and count
                        // 7 - 3 + 1 = 5.
                        BuildProgramAssistantQA(_qa_list, todo, _lad, _r0, _r1 - _r0 + 1);

                        // 软元件列表
                        BuildElementAssistantQA(_qa_list, todo);
                        break;
                    }

                // Comment generation also renders the whole ladder.
                case Enum_LLM_WhatCanIDo.GenerateValueComments:
                    {
                        // 程序实例
                        BuildProgramAssistantQA(_qa_list, todo, _lad, 0, _lad.Count);

                        // 软元件列表
                        BuildElementAssistantQA(_qa_list, todo);
                        break;
                    }
            }

            // In every listed kind, the device tables follow the program blocks in the returned
            // list.
            return (_qa_list);
        }
        /// <summary>
        /// 创建有关于子程序的一问一答的对话提示词。
        /// </summary>
        /// <param name="fbk"> 子程序块。</param>
        /// <param name="todo">编程任务。</param>
        /// <returns>返回对话的一问一答动态数组，如果失败则返回 <c>null</c>。</returns>
        public List<ILLM_ChatsQA> CreateAssistantQA(IFuncBlock fbk, LLM_WhatCanIDo todo)
        {
            // Unlike the ladder overload, this leaves the IL map alone and yields a single entry
            // holding the block's whole code.
            if (todo == null)
            {
                return (null);
            }

            List<ILLM_ChatsQA> _qa_list = new List<ILLM_ChatsQA>();

            // 程序实例
            BuildProgramAssistantQA(_qa_list, todo, fbk);

            return (_qa_list);
        }
        /// <summary>
        /// 创建有关于子程序的一问一答的对话提示词。
        /// </summary>
        /// <param name="fbk"> 子程序块。</param>
        /// <param name="todo">编程任务。</param>
        /// <returns>返回对话的一问一答动态数组，如果失败则返回 <c>null</c>。</returns>
        public List<ILLM_ChatsQA> CreateAssistantQA_SoftElements(IFuncBlock fbk, LLM_WhatCanIDo todo)
        {
            // The usage example comes first, then the device tables. The example is missing when
            // no register has a comment.
            if (todo == null)
            {
                return (null);
            }

            List<ILLM_ChatsQA> _qa_list = new List<ILLM_ChatsQA>();

            // 用户自定义软元件的使用说明
            BuildElementAssistantQA_HowToUseSoftElementInFBK(_qa_list, todo);

            // 现成的变量
            BuildElementAssistantQA(_qa_list, todo);

            return (_qa_list);
        }
        /// <summary>
        /// 创建对话问答序列。
        /// </summary>
        /// <param name="nets">指针回路集合。</param>
        /// <param name="todo">编程任务。</param>
        /// <returns>返回对话问答序列。</returns>
        public List<ILLM_ChatsQA> CreateAssistantQA_OnlyNetworks(IEnumerable<ILadNet> nets, LLM_WhatCanIDo todo)
        {
            // Lists only the commented values referenced by units of these networks, unlike
            // CreateAssistantQA, which lists every commented value.
            List<ILLM_ChatsQA> _qa_list = new List<ILLM_ChatsQA>();

            // 回路实例
            stl2ils.Clear();
            // Units are gathered before rendering. nets is enumerated twice, here and by the
            // builder.
            List<ILadUnit> _temp = new List<ILadUnit>();
            foreach (ILadNet _net in nets)
            {
                _temp.AddRange(_net.GetAll());
            }
            BuildProgramAssistantQA(_qa_list, todo, nets);

            // 软元件列表
            BuildElementAssistantQA_OnlyUnits(_qa_list, todo, _temp);

            return (_qa_list);
        }
        /// <summary>
        /// 创建对话问答序列。
        /// </summary>
        /// <param name="lads">指针回路集合。</param>
        /// <param name="todo">编程任务。</param>
        /// <returns>返回对话问答序列。</returns>
        public List<ILLM_ChatsQA> CreateAssistantQA_OnlyLadders(IEnumerable<ILad> lads, LLM_WhatCanIDo todo)
        {
            List<ILLM_ChatsQA> _qa_list = new List<ILLM_ChatsQA>();

            // 回路实例
            stl2ils.Clear();
            // Null ladders and null networks are skipped while gathering units.
            List<ILadUnit> _temp = new List<ILadUnit>();
            foreach (ILad _lad in lads)
            {
                if (_lad != null)
                {
                    for (int _i = 0; _i < _lad.Count; _i++)
                    {
                        ILadNet _net = _lad[_i];
                        if (_net != null)
                        {
                            _temp.AddRange(_net.GetAll());
                        }
                    }
                }
            }
            // Each ladder is rendered whole, in the order given. lads is enumerated a second time
            // here.
            foreach (ILad _lad in lads)
            {
                if (_lad != null)
                {
                    BuildProgramAssistantQA(_qa_list, todo, _lad, 0, _lad.Count);
                }
            }

            // 软元件列表
            BuildElementAssistantQA_OnlyUnits(_qa_list, todo, _temp);

            return (_qa_list);
        }
        /// <summary>
        /// 创建对话问答序列。
        /// </summary>
        /// <param name="fbks">子程序块集合。</param>
        /// <param name="todo">编程任务。</param>
        /// <returns>返回对话问答序列。</returns>
        public List<ILLM_ChatsQA> CreateAssistantQA_OnlyFuncBlocks(IEnumerable<IFuncBlock> fbks, LLM_WhatCanIDo todo)
        {
            // One C block per subroutine, each headed by its name. No device tables are added and
            // the IL map is untouched.
            List<ILLM_ChatsQA> _qa_list = new List<ILLM_ChatsQA>();

            // C 程序实例
            BuildProgramAssistantQA(_qa_list, todo, fbks);

            return (_qa_list);
        }
        /// <summary>
        /// 创建关于如何使用指定的软元件的一问一答。
        /// </summary>
        /// <param name="qa_list">当前对话问答提示词。</param>
        /// <param name="todo">编程任务。</param>
        public void BuildElementAssistantQA_HowToUseSoftElementInFBK(List<ILLM_ChatsQA> qa_list, LLM_WhatCanIDo todo)
        {
            #region 1.根据编程任务选择范围
            // A missing value system, a missing base type named D, or a missing map for it ends
            // the method without adding an entry.
            IValSystem _vss = App.VS;
            if (_vss == null)
            {
                return;
            }
            // 寄存器地址范围
            IValBaseType _vbas_reg = _vss.GetBase("D");
            if (_vbas_reg == null)
            {
                return;
            }
            SegTree<uint, IValInfo> _vmap_reg = _vss.GetSegTree(_vbas_reg);
            if (_vmap_reg == null)
            {
                return;
            }

            #endregion
            #region 7.软元件的使用方法：<寄存器>
            // Only the first register with a non-empty comment serves as the example. With none,
            // no entry is added.
            IValInfo _v_reg1 = _vmap_reg.Values.FirstOrDefault(_vi => !string.IsNullOrEmpty(_vi.Comment));
            if (_v_reg1 == null)
            {
                return;
            }
            {
                // 软元件
                StringBuilder _sb = new StringBuilder();
                // A register without a label is shown under the placeholder name MyVar.
                string _label = (!string.IsNullOrEmpty(_v_reg1.Label) ? _v_reg1.Label : "MyVar");
                // WORD stays for any data type not listed below, including a null type. WORD maps
                // to uint16_t*, LWORD to uint32_t*, and DWORD and FLOAT keep their own names.
                string _typename = "WORD";
                switch (_v_reg1.DataTypeInProgram?.E)
                {
                    case Enum_IValDataType.WORD:
                        {
                            _typename = "uint16_t*";
                            break;
                        }

                    case Enum_IValDataType.DWORD:
                        {
                            _typename = "DWORD";
                            break;
                        }

                    case Enum_IValDataType.LWORD:
                        {
                            _typename = "uint32_t*";
                            break;
                        }

                    case Enum_IValDataType.FLOAT:
                        {
                            _typename = "FLOAT";
                            break;
                        }
                }
                _sb.AppendLine(Draverio.Common.Properties.Resources.LLM_HowToUseSoftElementInFBK_0);
                _sb.AppendFormat(Draverio.Common.Properties.Resources.LLM_HowToUseSoftElementInFBK_1, _v_reg1.Address, _v_reg1.Comment);
                _sb.AppendLine();
                _sb.AppendLine("```c");
                // Emits a macro offset from DWord by the register's index. For example, label
                // Speed, type WORD and Idx 100 give #define Speed ((uint16_t*)(DWord+100)).
                _sb.AppendFormat("#define {0} (({1})(DWord+{2}))", _label, _typename, _v_reg1.Idx);
                _sb.AppendLine();
                _sb.AppendLine("```");

                // 软元件
                _sb.AppendFormat(Draverio.Common.Properties.Resources.LLM_HowToUseSoftElementInFBK_2, _label);
                _sb.AppendLine();
                // Entries built for context carry only an answer and no question.
                LLM_ChatsQA _qa = new LLM_ChatsQA
                {
                    Answer = _sb.ToString()
                };
                qa_list.Add(_qa);
            }

            #endregion
        }
        /// <summary>
        /// 创建可用的软元件的使用说明的一问一答。
        /// </summary>
        /// <param name="qa_list">一问一答对话列表。</param>
        /// <param name="todo">编程任务。</param>
        public void BuildElementAssistantQA(List<ILLM_ChatsQA> qa_list, LLM_WhatCanIDo todo)
        {
            // 软元件列表
            IValSystem _vss = App.VS;
            if (_vss == null)
            {
                return;
            }

            // One list per source. Empty lists are kept here and skipped later by the table
            // builder.
            List<List<IValInfo>> _results = new List<List<IValInfo>>();

            // 预定义软元件
            foreach (IValBaseType _vbas in _vss.GetBaseTypes())
            {
                // System values are collected only for the D and M base types.
                switch (_vbas.E)
                {
                    case Enum_IValBaseType.D:
                    case Enum_IValBaseType.M:
                        {
                            SegTree<uint, IValInfo> _vmap = _vss.GetSegTree(_vbas);
                            if (_vmap != null)
                            {
                                List<IValInfo> _self_list = new List<IValInfo>();

                                // 系统软元件
                                foreach (IValInfo _vi in _vmap.Values)
                                {
                                    if (_vi.IsSystem)
                                    {
                                        // The scan of a map stops at the first system value whose
                                        // base is not M, and that value is not added.
                                        if (_vi.Bas.E != Enum_IValBaseType.M)
                                        {
                                            break;
                                        }
                                        // Within M, only these five indexes are kept, and only
                                        // when their comment is not blank.
                                        if (_vi.Idx == 8151 ||
                                            _vi.Idx == 8158 ||
                                            _vi.Idx == 8159 ||
                                            _vi.Idx == 8160 ||
                                            _vi.Idx == 8161)
                                        {
                                            if (!string.IsNullOrWhiteSpace(_vi.Comment))
                                            {
                                                _self_list.Add(_vi);
                                            }
                                        }
                                    }
                                }

                                // Added even when empty.
                                _results.Add(_self_list);
                            }
                        }
                        break;
                }
            }

            // 自定义软元件
            foreach (IValBaseType _vbas in _vss.GetBaseTypes())
            {
                // Every base type contributes a list of its non-system values that have a
                // non-blank comment.
                SegTree<uint, IValInfo> _vmap = _vss.GetSegTree(_vbas);
                if (_vmap != null)
                {
                    List<IValInfo> _self_list = new List<IValInfo>();

                    // 自定义软元件
                    foreach (IValInfo _vi in _vmap.Values)
                    {
                        if (!_vi.IsSystem && !string.IsNullOrWhiteSpace(_vi.Comment))
                        {
                            _self_list.Add(_vi);
                        }
                    }

                    _results.Add(_self_list);
                }
            }

            // Each list becomes its own table entry, so the model receives several small tables
            // rather than one.
            foreach (List<IValInfo> _infos in _results)
            {
                BuildElementAssistantQA(qa_list, todo, _infos);
            }
        }
        /// <summary>
        /// 通过回路单元数组中的软元件创建一问一答。
        /// </summary>
        /// <param name="qa_list">一问一答动态数组。</param>
        /// <param name="todo">编程任务。</param>
        /// <param name="units">回路单元动态数组。</param>
        public void BuildElementAssistantQA_OnlyUnits(List<ILLM_ChatsQA> qa_list, LLM_WhatCanIDo todo, IEnumerable<ILadUnit> units)
        {
            // The SortedSet drops duplicates and orders values by IValInfo's default comparer.
            // More than one value can be added only if IValInfo is comparable.
            SortedSet<IValInfo> _infos = new SortedSet<IValInfo>();

            foreach (ILadUnit _unit in units)
            {
                if (_unit != null)
                {
                    for (int _i = 0; _i < _unit.Count; _i++)
                    {
                        ILadVal _val = _unit[_i];
                        if (_val != null)
                        {
                            IValStore _store = _val.Store;
                            if (_store != null)
                            {

                                IValInfo _info = _store.Parent;
                                // A value without a comment is left out, so an uncommented value
                                // used by the code never appears in the table.
                                if (_info != null && !string.IsNullOrWhiteSpace(_info.Comment) && !_infos.Contains(_info))
                                {
                                    _infos.Add(_info);
                                }
                            }
                        }
                    }
                }
            }

            // All referenced values go into one table entry.
            BuildElementAssistantQA(qa_list, todo, _infos);
        }
        /// <summary>
        /// 创建一问一答对话环节，该环节将会告知 AI 哪些软元件可用。
        /// </summary>
        /// <param name="qa_list">一问一答序列</param>
        /// <param name="todo"> 编程任务</param>
        /// <param name="infos">变量地址定义信息集合。</param>
        public void BuildElementAssistantQA(List<ILLM_ChatsQA> qa_list, LLM_WhatCanIDo todo, IEnumerable<IValInfo> infos)
        {
            // An empty sequence adds no entry. infos is enumerated up to three times, so a lazy
            // sequence is re-run each time.
            if (infos.Count() == 0)
            {
                return;
            }

            StringBuilder _sb = new StringBuilder();
            if (infos.Count() > 0)
            {
                // The columns are address, label and comment, one row per value. For example, a
                // value D100 labelled Speed gives the row | D100 | Speed | followed by its
                // comment.
                _sb.AppendLine("| 地址 | 名称 | 描述 |");
                _sb.AppendLine("| :--- | :--- | :--- |");
                foreach (IValInfo _vi in infos)
                {
                    _sb.AppendFormat("| {0} | {1} | {2} |", _vi.Address, _vi.Label, _vi.Comment);
                    _sb.AppendLine();
                }
                // A horizontal rule and a blank line close the table.
                _sb.AppendLine("---");
                _sb.AppendLine();
            }

            LLM_ChatsQA _qa = new LLM_ChatsQA
            {
                Answer = _sb.ToString(),
            };
            qa_list.Add(_qa);
        }
        /// <summary>
        /// 将指定的指针回路的数据信息进行拼接后生成成一问一答。
        /// </summary>
        /// <param name="qa_list">一问一答序列。</param>
        /// <param name="todo">编写任务。</param>
        /// <param name="lad">指针系统。</param>
        /// <param name="net_start">范围：回路下标入口位置。</param>
        /// <param name="net_count">范围：回路数。</param>
        public void BuildProgramAssistantQA(List<ILLM_ChatsQA> qa_list, LLM_WhatCanIDo todo, ILad lad, int net_start, int net_count)
        {
            #region 获取范围
            // Collects indexes from net_start to net_start+net_count-1, skipping null networks.
            List<ILadNet> _nets = new List<ILadNet>();
            {
                for (int _i_net = net_start; _i_net < net_start + net_count; _i_net++)
                {
                    ILadNet _lad_net = lad[_i_net];
                    if (_lad_net != null)
                    {
                        _nets.Add(_lad_net);
                    }
                }
            }
            #endregion

            BuildProgramAssistantQA(qa_list, todo, _nets);
        }
        /// <summary>
        /// 将指定的指针回路的数据信息进行拼接后生成成一问一答。
        /// </summary>
        /// <param name="qa_list">一问一答序列。</param>
        /// <param name="todo">编写任务。</param>
        /// <param name="nets">指针回路集合。</param>
        public void BuildProgramAssistantQA(List<ILLM_ChatsQA> qa_list, LLM_WhatCanIDo todo, IEnumerable<ILadNet> nets)
        {
            #region 将回路实例插入到对话序列qa_list中
            // Each non-null network becomes its own IL-fenced entry. A network with no typed
            // instruction yields no entry at all, even when it has a comment.
            foreach (ILadNet _net in nets)
            {
                if (_net != null)
                {
                    StringBuilder _sb = new StringBuilder();

                    // 分块标志头部
                    _sb.AppendLine("```il");
                    // The network comment goes first, as an IL comment in (* and *).
                    if (!string.IsNullOrWhiteSpace(_net.Comment))
                    {
                        _sb.Append("(* ");
                        _sb.Append(_net.Comment);
                        _sb.AppendLine("*)");
                    }


                    // 生成所有指令
                    IStlNet _rc = _net.StlNet;
                    if (_rc != null && _rc.Count != 0)
                    {
                        // Pre-scan for any unit whose type is present and not NULL. This decides
                        // whether the network is emitted at all.
                        bool _self_flag = false;
                        for (int _i = 0; _i < _rc.Count; _i++)
                        {
                            IStlUnit _unit = _rc[_i];
                            if (_unit != null && _unit.Type != null && _unit.Type.E != Enum_IStlUnitType.NULL)
                            {
                                _self_flag = true;
                                break;
                            }
                        }

                        if (_self_flag)
                        {
                            for (int _i = 0; _i < _rc.Count; _i++)
                            {
                                IStlUnit _unit = _rc[_i];
                                if (_unit != null && _unit.Type != null && _unit.Type.E != Enum_IStlUnitType.NULL)
                                {
                                    if (!string.IsNullOrWhiteSpace(_unit.AI_CommentHead))
                                    {
                                        _sb.AppendLine(_unit.AI_CommentHead);
                                    }

                                    // 提问：统一处理脉冲指令
                                    string _stl_name = _unit.Type.Name;
                                    // Arguments are collected as text, with null for a missing
                                    // argument, so the name and the list can be rewritten
                                    // together.
                                    List<string> _stl_args = new List<string>();
                                    for (int _j = 0; _j < _unit.Count; _j++)
                                    {
                                        _stl_args.Add(_unit[_j]?.Text);
                                    }
                                    // A unit without a ladder unit counts as not rising-edge.
                                    bool _is_rising = (_unit.LadUnit?.IsRisingEdge ?? false);

                                    // The printed name is whatever ToOpenAIAssistantRule returns.
                                    // The rule receives the same list instance that is printed and
                                    // stored afterwards.
                                    _stl_name = StlFixer.ToOpenAIAssistantRule(_stl_name, _stl_args, _is_rising);

                                    _sb.Append(_stl_name);
                                    foreach (string _arg in _stl_args)
                                    {
                                        _sb.Append(' ');
                                        _sb.Append(_arg);
                                    }

                                    // A tail comment is appended on the same line, after the
                                    // arguments.
                                    if (!string.IsNullOrWhiteSpace(_unit.AI_CommentTail))
                                    {
                                        _sb.Append(" (*");
                                        _sb.Append(_unit.AI_CommentTail);
                                        _sb.Append("*) ");
                                    }
                                    _sb.AppendLine();

                                    // 记录指令
                                    ILInstruction _inst = new ILInstruction
                                    {
                                        Unit = _unit,
                                        IL_Name = _stl_name,
                                    };
                                    // The arguments are copied into the record, which keeps the
                                    // rendered name rather than the unit's original type name.
                                    _inst.IL_Args.AddRange(_stl_args);
                                    // The indexer overwrites an earlier record for the same unit,
                                    // so rendering a network twice keeps the latest. TryGetIL
                                    // reads these records: unit, rendered name and arguments.
                                    stl2ils[_unit] = _inst;
                                }
                            }
                            // 分块标志尾部
                            _sb.AppendLine("```");

                            // 问答生成
                            LLM_ChatsQA _qa = new LLM_ChatsQA
                            {
                                Answer = _sb.ToString(),
                            };
                            // One entry per emitted network, holding only the fenced answer text.
                            qa_list.Add(_qa);
                        }
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// 将指定的子程序的数据信息进行拼接后生成成一问一答。
        /// </summary>
        /// <param name="qa_list">一问一答序列。</param>
        /// <param name="todo">编写任务。</param>
        /// <param name="fbk">子程序块。</param>
        public void BuildProgramAssistantQA(List<ILLM_ChatsQA> qa_list, LLM_WhatCanIDo todo, IFuncBlock fbk)
        {
            // The whole block's code goes into a single C fence without a name heading, unlike the
            // sequence overload.
            StringBuilder _sb = new StringBuilder();

            // 子程序代码（变量声明在前）
            _sb.AppendLine("```c");
            _sb.AppendLine(fbk.Code);
            _sb.AppendLine("```");

            // 问答生成
            LLM_ChatsQA _qa = new LLM_ChatsQA
            {
                Answer = _sb.ToString(),
            };
            qa_list.Add(_qa);
        }
        /// <summary>
        /// 将指定的子程序的数据信息进行拼接后生成成一问一答。
        /// </summary>
        /// <param name="qa_list">一问一答序列。</param>
        /// <param name="todo">编写任务。</param>
        /// <param name="fbks">子程序块动态数组。</param>
        public void BuildProgramAssistantQA(List<ILLM_ChatsQA> qa_list, LLM_WhatCanIDo todo, IEnumerable<IFuncBlock> fbks)
        {
            // One entry per block, each prefixed with the resource heading formatted with the
            // block's name.
            foreach (IFuncBlock _fbk in fbks)
            {
                StringBuilder _sb = new StringBuilder();

                // 子程序代码（变量声明在前）
                _sb.AppendFormat(Draverio.Common.Properties.Resources.LLM_HereIsCProgram_0Name, _fbk.Name);
                _sb.AppendLine();
                _sb.AppendLine("```c");
                _sb.AppendLine(_fbk.Code);
                _sb.AppendLine("```");

                // 问答生成
                LLM_ChatsQA _qa = new LLM_ChatsQA
                {
                    Answer = _sb.ToString(),
                };
                qa_list.Add(_qa);
            }
        }

        /// <summary>
        /// 获取 AI 针对 C 程序可以执行的任务。
        /// </summary>
        /// <returns>返回应用于这个模块的 AI 任务。</returns>
        public IEnumerable<ILLM_WhatCanIDo> GetAITodos_OnCProgram()
        {
            // Each enumeration yields three new task objects, in this order.
            yield return new LLM_GenerateCProgram();
            yield return new LLM_ModifyCProgram();
            yield return new LLM_GenerateCComments();
        }

        /// <summary>
        /// 获取一个值以表示指定的指针指令对应的 IL 命令实例。
        /// </summary>
        /// <param name="unit">指针指令实例。</param>
        /// <param name="ilinst">IL 命令实例引用，如果无法找到则引用为 <c>null</c>。</param>
        /// <returns>如果成功，则返回 <c>true</c>；否则返回 <c>false</c>。</returns>
        public bool TryGetIL(IStlUnit unit, out ILInstruction ilinst)
        {
            // Returns false, with ilinst null, for a unit that has not been rendered since the map
            // was last cleared.
            return (stl2ils.TryGetValue(unit, out ilinst));
        }

        /// <summary>
        /// 表示有关于 <see cref="ILLM_ChatsCore"/> 的指针指令信息的类型。
        /// </summary>
        public class ILInstruction
        {
            /// <summary>
            /// 对应的指令单元。
            /// </summary>
            public IStlUnit Unit;
            /// <summary>
            /// 获取或设置 IL 指令名。
            /// </summary>
            public string IL_Name;
            /// <summary>
            /// 获取参数数组。
            /// </summary>
            public readonly List<string> IL_Args = new List<string>();
        }
    }


    //////////////////////////////////////////////////
}
