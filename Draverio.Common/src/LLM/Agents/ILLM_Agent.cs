/*
 * Contracts for a chat agent and the data it shows: an agent bound to a provider, a model and an
 * id, driven by run, kill, command and text-input calls, and the panel, file, tool-call and result
 * types that describe each step of its output. Most of these interfaces raise property-change
 * events, so a view can bind to them, and several wrap one enum in a one-member interface. Every
 * enum here uses implicit numbering from 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.LLM.Models;

namespace Draverio.Common.LLM.Agents
  {
  public interface ILLM_Agent : IDisposable
    {
    ILLM_Provider Provider { get; set; }
    ILLM_Model Model { get; set; }

    ILLM_AgentId AgentId { get; set; }

    void Run();
    void Kill();
    /// <summary>
    /// Takes the command kind plus a params array, so a call with no extra arguments passes an
    /// empty array, not null.
    /// </summary>
    void Command(Enum_AgentCommand cmd, params object[] args);
    void Generate(string user_input);
    void Input(string user_input);
    void Config();
    }

  public interface ILLM_AgentCommand
    {
    Enum_AgentCommand E { get; }
    }

  /// <summary>
  /// Values are implicit, provider = 0 through exit = 5, so inserting a member shifts every later
  /// value.
  /// </summary>
  public enum Enum_AgentCommand
    {
    /// <summary>
    /// /provider - 切换LLM供应商
    /// </summary>
    provider,
    /// <summary>
    /// /model    - 切换LLM模型
    /// </summary>
    model,
    /// <summary>
    /// /clear    - 重置会话
    /// </summary>
    clear,
    /// <summary>
    /// /compress - 获取当前上下文使用情况
    /// </summary>
    compress,
    /// <summary>
    /// /help     - 获取帮助
    /// </summary>
    help,
    /// <summary>
    /// /exit     - 结束IDE程序
    /// </summary>
    exit
    }

  /// <summary>
  /// Through this interface FileName and Content are read-only; PropertyChanged is how a holder
  /// learns that they changed.
  /// </summary>
  public interface ILLM_AgentFileContext : INotifyPropertyChanged
    {
    Enum_AgentFileContext E { get; }
    string FileName { get; }
    string Content { get; }
    }

  public enum Enum_AgentFileContext
    {
    Text,
    MarkDown,
    JSON,
    }

  public interface ILLM_AgentId
    {
    Enum_AgentId E { get; }
    }

  /// <summary>
  /// coder is 0, so it is the value of any Enum_AgentId field that was never assigned.
  /// </summary>
  public enum Enum_AgentId
    {
    coder, pc, orchestrator,
    }

  /// <summary>
  /// Type, Title, SubTitle, Content and LiveId are settable, while Tool, ToolArguments, ToolResult
  /// and FileContext are read-only through this interface.
  /// </summary>
  public interface ILLM_AgentPanel : INotifyPropertyChanged
    {
    Enum_AgentPanelType Type { get; set; }
    string Title { get; set; }
    string SubTitle { get; set; }
    string Content { get; set; }
    string LiveId { get; set; }

    ILLM_AgentTool Tool { get; }
    /// <summary>
    /// Arguments are keyed by name with object values, so each reader must check a value's runtime
    /// type before using it.
    /// </summary>
    IDictionary<string, object> ToolArguments { get; }
    ILLM_AgentToolCallResult ToolResult { get; }
    ILLM_AgentFileContext FileContext { get; }

    /// <summary>
    /// The List itself is returned, so choices can be added or removed in place even though the
    /// property has no setter.
    /// </summary>
    List<KeyValuePair<string, string>> RadioList_Choices { get; }
    string OkButton_Text { get; set; }
    string CancelButton_Text { get; set; }
    }

  public enum Enum_AgentPanelType
    {
    /// <summary>
    /// 原始文本
    /// </summary>
    RawText,
    /// <summary>
    /// 静态面板
    /// </summary>
    StaticPanel,
    /// <summary>
    /// 输入面板
    /// </summary>
    PromptInput,
    /// <summary>
    /// 单选面板
    /// </summary>
    RadioListDialog,
    /// <summary>
    /// 执行面板
    /// </summary>
    AgentToolCalls,
    /// <summary>
    /// Declared last, after the five described kinds, so its implicit value is 5.
    /// </summary>
    EndOfAll,
    }

  public interface ILLM_AgentTool
    {
    ILLM_AgentToolName Name { get; }
    }

  /// <summary>
  /// Values are implicit: all_completed is 0 and OTHER, declared last, is 41, so adding a member
  /// anywhere but the end renumbers every member after it.
  /// </summary>
  public enum Enum_AgentTool
    {
    all_completed,
    todo,
    clarify, clarify_result,
    run_command,
    read_file, write_file, edit_file, patch,
    list_files, find_files, search_code, create_directory, copy_file, move_file,
    get_cwd,
    list_directory,
    compiler_json,
    convert_behavior_md_to_tests, run_llm_simulator, get_simulation_snapshot_values,
    check_plan,
    extension_tool,
    // Tools 036 names (the coder's file tools and the markdown agent's), and OTHER for a name
    // outside the enum, kept with its text
    plc_export_structured, plc_transpile_source, plc_code_transform, str_code_transform,
    plc_export_source, plc_layout_set_text, plc_plan_close_markdown_inplace, plc_structured_read_metadata,
    requirement, zip, http, cross_search, open_url, translate, start_web_service, take_screenshot,
    subagent, translate_t,
    OTHER,
    }

  /// <summary>
  /// Raises both PropertyChanging and PropertyChanged; SubAgent, ToolCall and Result are all
  /// panels, so one call carries three panel slots.
  /// </summary>
  public interface ILLM_AgentToolCall : INotifyPropertyChanging, INotifyPropertyChanged
    {
    ILLM_AgentPanel SubAgent { get; }
    ILLM_AgentPanel ToolCall { get; }
    ILLM_AgentPanel Result { get; }
    bool Clarified { get; }
    }

  public interface ILLM_AgentToolCallResult : INotifyPropertyChanged
    {
    Enum_AgentToolCallResult Status { get; }
    /// <summary>
    /// Typed as double, so fractions of a second are kept.
    /// </summary>
    double Second { get; }
    string Header { get; }
    string Message { get; }
    }

  /// <summary>
  /// Completed is 0, so a status that was never assigned reads as Completed rather than Pending.
  /// </summary>
  public enum Enum_AgentToolCallResult
    {
    Completed,
    Failed,
    Pending
    }

  /// <summary>
  /// Pairs the tool enum with a separate display string in ShowName.
  /// </summary>
  public interface ILLM_AgentToolName
    {
    Enum_AgentTool E { get; }
    string ShowName { get; }
    }
  }
