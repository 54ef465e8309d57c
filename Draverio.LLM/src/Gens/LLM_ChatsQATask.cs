/*
 * Carries the inputs for a question about to be asked: the text, the requested action, a
 * deep-thinking flag, earlier exchanges to send along, and an opaque tag. Each setter raises
 * PropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Draverio.Common.LLM.Gens;

namespace Draverio.LLM.Gens
{
    public class LLM_ChatsQATask : INotifyPropertyChanged
    {
        private string question;
        public string Question { get => question; set { question = value; IvProp("Question"); } }

        private LLM_WhatCanIDo todo;
        public LLM_WhatCanIDo Todo { get => todo; set { todo = value; IvProp("Todo"); } }

        /// <summary>
        /// Here DeepThinking is a boolean request flag, not the reasoning text that LLM_ChatsQA
        /// holds under the same name.
        /// </summary>
        private bool deepthinking;
        public bool DeepThinking { get => deepthinking; set { deepthinking = value; IvProp("DeepThinking"); } }

        /// <summary>
        /// The list is stored by reference, so later changes to it by the caller show through.
        /// </summary>
        private IList<ILLM_ChatsQA> qa_histories;
        public IList<ILLM_ChatsQA> QA_Histories { get => qa_histories; set { qa_histories = value; IvProp("QA_Histories"); } }

        private object tag;
        public object Tag { get => tag; set { tag = value; IvProp("Tag"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
