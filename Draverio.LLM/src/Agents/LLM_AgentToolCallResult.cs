using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.LLM.Agents
{
    /// <summary>
    /// Agent 工具调用结果
    /// </summary>
    public class LLM_AgentToolCallResult : Common.LLM.Agents.ILLM_AgentToolCallResult, INotifyPropertyChanged
    {
        /// <summary>
        /// Defaults to Completed, so a result whose Status is never set reports that value.
        /// </summary>
        Common.LLM.Agents.Enum_AgentToolCallResult status = Common.LLM.Agents.Enum_AgentToolCallResult.Completed;

        /// <summary>
        /// 运行状态
        /// </summary>
        public Common.LLM.Agents.Enum_AgentToolCallResult Status {
            get {
                return status;
            }
            set {
                status = value;
                IvProp(nameof(Status));
            }
        }

        double second;

        /// <summary>
        /// 运行时间
        /// </summary>
        public double Second {
            get {
                return second;
            }
            set {
                second = value;
                IvProp(nameof(Second));
            }
        }

        string header;

        /// <summary>
        /// 消息头，简短的，在 UI 上显示的
        /// </summary>
        public string Header {
            get {
                return header;
            }
            set {
                header = value;
                IvProp(nameof(Header));
            }
        }

        string message;

        /// <summary>
        /// 返回的消息，回传给 LLM 的
        /// </summary>
        public string Message {
            get {
                return message;
            }
            set {
                message = value;
                IvProp(nameof(Message));
            }
        }

        /// <summary>
        /// Keys enumerate in sorted order, not insertion order, and Add with an existing key
        /// throws. Changes to this dictionary raise no PropertyChanged.
        /// </summary>
        readonly SortedDictionary<string, object> messageargs = new SortedDictionary<string, object>();

        /// <summary>
        /// 消息后的附加数据
        /// </summary>
        public IDictionary<string, object> MessageArguments => messageargs;


        /// <summary>
        /// 触发事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 触发事件
        /// </summary>
        /// <param name="name"></param>
        protected void IvProp(string name)
        {
            // Raised on every set, even when the value is unchanged, on the thread that made the
            // change.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
