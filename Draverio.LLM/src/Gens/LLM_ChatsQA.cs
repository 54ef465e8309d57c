/*
 * Holds one question-and-answer exchange with the language model: the question, the reasoning
 * text, the answer, the requested action, the agent, and the Python process with its output
 * streams. Every settable property raises PropertyChanged, so bound views refresh as streamed text
 * arrives. The PythonCaller setter moves the Exited subscription from the old caller to the new
 * one. The exit of whichever caller is current is then re-raised as this object's Exited. Dispose
 * releases only the answer stream.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using static Draverio.Common.App;
using Draverio.Common.Files.Pys;
using Draverio.Common.LLM.Agents;
using Draverio.Common.LLM.Gens;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.LLM.Agents;
using Draverio.LLM.MarkDown;
using Draverio.MarkDown.Core;

namespace Draverio.LLM.Gens
{
    public class LLM_ChatsQA : ILLM_ChatsQA, INotifyPropertyChanged, IDisposable
    {
        private string question;
        public string Question { get => question; set { question = value; IvProp("Question"); } }

        private string deepthinking;
        public string DeepThinking { get => deepthinking; set { deepthinking = value; IvProp("DeepThinking"); } }

        private string answer;
        public string Answer { get => answer; set { answer = value; IvProp("Answer"); } }

        private readonly List<ILLM_ChatsQA> histories = new();
        public List<ILLM_ChatsQA> Histories => histories;

        private LLM_WhatCanIDo todo;
        public LLM_WhatCanIDo Todo { get => todo; set { todo = value; IvProp("Todo"); } }

        private bool isdeepthinking;
        public bool IsDeepThinking { get => isdeepthinking; set { isdeepthinking = value; IvProp("IsDeepThinking"); } }

        private PyCaller pythoncaller;
        public PyCaller PythonCaller
        {
            get => pythoncaller;
            internal set
            {
                // Assigning the same caller again returns here, so the handler is not attached
                // twice and no change is announced.
                if (pythoncaller == value) return;
                // Detach from the previous caller first, so its later exit no longer raises this
                // exchange's Exited.
                if (pythoncaller != null)
                    pythoncaller.Exited -= PythonCaller_Exited;

                pythoncaller = value;
                if (pythoncaller != null)
                    pythoncaller.Exited += PythonCaller_Exited;
                IvProp("PythonCaller");

                // A caller that already reports exited gets Exited raised at once, so subscribers
                // hear of an exit that happened before the caller was assigned.
                if (pythoncaller?.IsExited() == true)
                    Exited?.Invoke(this, new EventArgs());
            }
        }

        private PySTDOUTStream answerstream;
        public PySTDOUTStream AnswerStream { get => answerstream; internal set { answerstream = value; IvProp("AnswerStream"); } }

        private PySTDERRStream errorstream;
        public PySTDERRStream ErrorStream { get => errorstream; internal set { errorstream = value; IvProp("ErrorStream"); } }

        private List<LLM_AnswerTodo> answertodos = new();
        public List<LLM_AnswerTodo> AnswerTodos => answertodos;

        private LLM_Agent agent;
        public LLM_Agent Agent { get => agent; set { agent = value; IvProp("Agent"); } }
        /// <summary>
        /// The setter converts with "as", so an agent that is not an LLM_Agent is stored as null.
        /// </summary>
        ILLM_Agent ILLM_ChatsQA.Agent { get => agent; set => Agent = value as LLM_Agent; }

        private object tag;
        public object Tag { get => tag; set { tag = value; IvProp("Tag"); } }

        public event PropertyChangedEventHandler PropertyChanged; 
        
        public event EventHandler Exited;

        protected void IvProp(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        /// <summary>
        /// Returns false when no caller is attached, so "not exited" also covers an exchange whose
        /// process was never set.
        /// </summary>
        public bool IsExited()
        {
            if (pythoncaller == null) return false;
            return pythoncaller.IsExited();
        }

        public LLM_ChatsQA() { }

        /// <summary>
        /// Only the answer stream is closed and dropped; the error stream and the caller stay
        /// attached.
        /// </summary>
        public void Dispose()
        {
            answerstream?.Close();
            answerstream = null;
        }

        /// <summary>
        /// Forwards the caller's exit with this exchange as sender and drops the process argument.
        /// </summary>
        private void PythonCaller_Exited(object sender, System.Diagnostics.Process proc) => Exited?.Invoke(this, new EventArgs());
    }
}
