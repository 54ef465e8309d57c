/*
 * Groups the panels of one agent tool call: the sub-agent panel, the panel that issued the call
 * and the panel holding its result, plus a clarified flag. Each setter ignores an assignment of
 * the same reference or value. On a change it raises PropertyChanging before the assignment and
 * PropertyChanged after it. Assigning ToolCall or Result triggers UpdateFileContext, which
 * attaches a file snapshot to the call panel once the result reports completion.
 */
using Draverio.Common.LLM.Agents;
using System.ComponentModel;

namespace Draverio.LLM.Agents
{
    public class LLM_AgentToolCall : ILLM_AgentToolCall, INotifyPropertyChanging, INotifyPropertyChanged
    {
        private LLM_AgentPanel subagent;

        public LLM_AgentPanel SubAgent
        {
            get
            {
                return subagent;
            }
            set
            {
                if (ReferenceEquals(subagent, value)) { return; }
                IvProp0(nameof(SubAgent));
                subagent = value;
                IvProp1(nameof(SubAgent));
            }
        }
        ILLM_AgentPanel ILLM_AgentToolCall.SubAgent { get { return subagent; } }

        private LLM_AgentPanel toolcall;

        public LLM_AgentPanel ToolCall
        {
            get
            {
                return toolcall;
            }
            set
            {
                if (ReferenceEquals(toolcall, value)) { return; }
                IvProp0(nameof(ToolCall));
                toolcall = value;
                IvProp1(nameof(ToolCall));
                // Runs after the change events, so listeners see the new ToolCall before its
                // FileContext is set.
                UpdateFileContext();
            }
        }
        ILLM_AgentPanel ILLM_AgentToolCall.ToolCall { get { return toolcall; } }

        private LLM_AgentPanel result;

        public LLM_AgentPanel Result
        {
            get
            {
                return result;
            }
            set
            {
                if (ReferenceEquals(result, value)) { return; }
                IvProp0(nameof(Result));
                result = value;
                IvProp1(nameof(Result));
                UpdateFileContext();
            }
        }
        ILLM_AgentPanel ILLM_AgentToolCall.Result { get { return result; } }

        private bool clarified;
        public bool Clarified
        {
            get
            {
                return clarified;
            }
            set
            {
                if (clarified == value) { return; }
                IvProp0(nameof(Clarified));
                clarified = value;
                IvProp1(nameof(Clarified));
            }
        }

        /// <summary>
        /// Proceeds only when Result, its ToolResult and a Completed status are all present and a
        /// ToolCall panel exists. It runs only from the two setters or from an explicit call, so a
        /// ToolResult filled in later on the result panel needs another call. When Create returns
        /// null, any earlier FileContext is kept.
        /// </summary>
        public void UpdateFileContext()
        {
            if (Result?.ToolResult?.Status != Enum_AgentToolCallResult.Completed)
            {
                return;
            }
            if (ToolCall == null)
            {
                return;
            }
            var _abs = LLM_AgentFileContext.Create(this);
            if (_abs == null) { return; }
            ToolCall.FileContext = _abs;
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp0(string name)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }
        protected void IvProp1(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
