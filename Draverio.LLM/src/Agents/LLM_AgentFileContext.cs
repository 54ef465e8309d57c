/*
 * Builds a snapshot of a file that an agent tool call names, holding its path, its text and
 * whether it is JSON or plain text. Create reads the tool and arguments from the call panel, picks
 * the argument that carries the path for that tool, resolves the path and reads the file. Each
 * property setter raises PropertyChanged through IvProp, so bound views refresh. Any failure along
 * the way yields null rather than an exception.
 */
using Draverio.Common;
using Draverio.Common.LLM.Agents;
using System;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace Draverio.LLM.Agents
{
    public partial class LLM_AgentFileContext : ILLM_AgentFileContext
    {
        /// <summary>
        /// Returns null when the call has no panel, tool or tool name, when the tool is not one of
        /// the listed tools, when the argument is missing or not a string, or when reading fails.
        /// </summary>
        public static LLM_AgentFileContext Create(LLM_AgentToolCall call)
        {
            try
            {
                var _tool = call.ToolCall?.Tool;
                if (_tool == null) { return null; }
                if (_tool.Name == null) { return null; }
                string file_arg = null;
                // Each listed tool maps to the argument key that holds its file path. Any other
                // tool leaves file_arg null and ends the method.
                switch (_tool.Name.E)
                {
                    case Enum_AgentTool.plc_export_structured: file_arg = "path"; break;
                    case Enum_AgentTool.plc_transpile_source: file_arg = "path"; break;
                    case Enum_AgentTool.plc_code_transform: file_arg = "path"; break;
                    case Enum_AgentTool.str_code_transform: file_arg = "path"; break;
                    case Enum_AgentTool.copy_file: file_arg = "dst"; break;
                    case Enum_AgentTool.write_file: file_arg = "dst"; break;
                    case Enum_AgentTool.plc_export_source: file_arg = "out_dir"; break;
                    case Enum_AgentTool.plc_layout_set_text: file_arg = "output_path"; break;
                    case Enum_AgentTool.plc_plan_close_markdown_inplace: file_arg = "plan_md_path"; break;
                    case Enum_AgentTool.plc_structured_read_metadata: file_arg = "json_path"; break;
                }
                if (string.IsNullOrEmpty(file_arg)) { return null; }
                if (!call.ToolCall.ToolArguments.TryGetValue(file_arg, out object _file_arg)) { return null; }
                if (!(_file_arg is string)) { return null; }
                string path = (string)_file_arg;
                // A path that is not an existing file as given is treated as relative to the
                // directory of App.Path joined with LLM_Agent.AgentStartupPath. Path.Combine
                // returns the argument unchanged when it is already rooted.
                if (!File.Exists(path))
                {
                    path = Path.Combine(Path.GetDirectoryName(App.Path + LLM_Agent.AgentStartupPath), path);
                }
                var _abs = new LLM_AgentFileContext();
                // The suffix check ignores case, so "Out.JSON" is classed as JSON.
                if (path.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
                {
                    _abs.E = Enum_AgentFileContext.JSON;
                }
                else
                {
                    _abs.E = Enum_AgentFileContext.Text;
                }
                _abs.FileName = path;
                _abs.Content = File.ReadAllText(path, new UTF8Encoding(false));
                return _abs;
            }
            catch (Exception) { }
            // A missing file, an unreadable path or a failing argument lookup all end here with
            // null.
            return null;
        }

        private Enum_AgentFileContext e;
        public Enum_AgentFileContext E
        {
            get
            {
                return e;
            }
            set
            {
                e = value;
                IvProp(nameof(E));
            }
        }

        private string filename;
        public string FileName
        {
            get
            {
                return filename;
            }
            set
            {
                filename = value;
                IvProp(nameof(FileName));
            }
        }

        private string content;
        public string Content
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
                IvProp(nameof(Content));
            }
        }
    }

    // PropertyChanged
    public partial class LLM_AgentFileContext : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property. With no subscribers, nothing happens.
        /// </summary>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
