/*
 * Tests four parts of the LLM support, each without the WPF application. The OpenAI settings are
 * static fields on LLM_Python, so the settings test overwrites them, saves them to XML, blanks
 * them and loads them back. The statement-list fixer reloads its rule file before each test. The
 * agent panel tests parse tool-call and tool-result text and group them into records. The
 * simulator test runs LLM_Simulator against an in-memory ISimulateSystem and reads back its JSON
 * report. Classes that touch files make a temporary folder in their constructor and delete it in
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;
using Draverio.Common.LLM.Agents;
using Draverio.Common.LLM.Gens;
using Draverio.Common.Programs.Values;
using Draverio.Common.Simulate;
using Draverio.Common.Simulate.Breakpoints;
using Draverio.Core.Programs.Values;
using Draverio.LLM.Agents;
using Draverio.LLM.Pythons;
using Draverio.LLM.Simulate;
using Draverio.LLM.Stls;
using Draverio.LLM.Values;
using Xunit;

namespace Draverio.Tests.LLM
{
    /// <summary>
    /// LLM_Python's settings, as the program's App loads Xmls/LLM_OpenAI.xml (OpenAILoadXml) and
    /// the OpenAI settings dialog saves it (OpenAISaveXml). The script itself (OpenAIPythonCode)
    /// takes its template lines and key from App.MC.Cpl, which loads WPF, so it is not written here.
    /// </summary>
    public class OpenAISettingsTests
    {
        /// <summary>
        /// Every value is changed before saving and blanked before loading, so each assertion can
        /// only pass if OpenAILoadXml restored it from the XML.
        /// </summary>
        [Fact]
        public void SavedSettings_LoadBackAsTheyWere()
        {
            LLM_Python.OPENAI_user_defined = true;
            LLM_Python.OPENAI_base_url = LLM_Python.OPENAI_user_base_url = "http://127.0.0.1:9000/v1/";
            LLM_Python.OPENAI_provider = LLM_Python.OPENAI_user_provider = "mine";
            LLM_Python.OPENAI_default_model = LLM_Python.OPENAI_user_model = "m1";
            LLM_Python.OPENAI_replace_words.Clear();
            LLM_Python.OPENAI_replace_words["FX"] = "PLC";
            LLM_Python.OPENAI_roles.Clear();
            // The non-ASCII role text checks that Chinese text survives the save and the load.
            LLM_Python.OPENAI_roles.Add(new LLM_Python.OpenAI_Roles { WhatCanIDo = Enum_LLM_WhatCanIDo.FixErrorInLadders, CNS_RoleSystem = "角色", ENG_RoleSystem = "role", CNS_PromptTailer = "尾" });
            var root = new XElement("Root");
            LLM_Python.OpenAISaveXml(root);

            LLM_Python.OPENAI_user_defined = false;
            LLM_Python.OPENAI_base_url = LLM_Python.OPENAI_user_provider = LLM_Python.OPENAI_user_model = "";
            LLM_Python.OPENAI_replace_words.Clear();
            LLM_Python.OPENAI_roles.Clear();
            // Loading from a parse of the saved text, rather than from the same XElement, makes
            // the values go through the serialized form.
            LLM_Python.OpenAILoadXml(XElement.Parse(root.ToString()));

            Assert.True(LLM_Python.OPENAI_user_defined);
            Assert.Equal("http://127.0.0.1:9000/v1/", LLM_Python.OPENAI_base_url);
            Assert.Equal("mine", LLM_Python.OPENAI_user_provider);
            Assert.Equal("m1", LLM_Python.OPENAI_user_model);
            Assert.Equal("PLC", LLM_Python.OPENAI_replace_words["FX"]);
            var role = Assert.Single(LLM_Python.OPENAI_roles);
            Assert.Equal(Enum_LLM_WhatCanIDo.FixErrorInLadders, role.WhatCanIDo);
            Assert.Equal(("角色", "role", "尾"), (role.CNS_RoleSystem, role.ENG_RoleSystem, role.CNS_PromptTailer));
        }
    }

    /// <summary>
    /// The statement-list fixer with the shipped Xmls/LLM_STLFixer.xml, read by the program's
    /// reader (App.LoadLLM_STLFixer hands it to LLM_StlFixer.LoadXml). LLM_StlChecker is not run: every
    /// message it makes goes through JSONPositionMasked, which reads App.MC.Pro (WPF), and finding
    /// the error needs 030's instruction table, which reads App too; so is a name FixUnit must look up
    /// in that table (an operand joined to the name, a trailing P).
    /// </summary>
    public class StlFixerTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the static rule table is reloaded before
        /// every test from the file copied beside the test assembly.
        /// </summary>
        public StlFixerTests()
        {
            LLM_StlFixer.LoadXml(XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Xmls", "Default", "LLM_STLFixer.xml")).Root);
        }

        [Fact]
        public void AnAssistantsName_BecomesOurs_AndGoesBackInItsForm()
        {
            var fixer = new LLM_StlFixer();
            var args = new List<string>();
            // The lowercase assistant name anb maps to the program's ANDB with no rising flag.
            // ToOpenAIAssistantRule maps ANDB back to ANB, so the two calls undo each other for
            // this name.
            Assert.Equal("ANDB", fixer.FixUnit("anb", args, out bool rising));
            Assert.False(rising);
            Assert.Equal("ANB", fixer.ToOpenAIAssistantRule("ANDB", args, false));
        }

        [Fact]
        public void FixUnit_MakesLabelsAndBareInversions_AndDropsEnd()
        {
            var fixer = new LLM_StlFixer();
            var args = new List<string> { "x" };
            // A trailing colon marks a label. The name becomes LBL, and the argument list is
            // replaced by the uppercase name without its colon, dropping the x that was there.
            Assert.Equal("LBL", fixer.FixUnit("loop:", args, out _));
            Assert.Equal(new[] { "LOOP" }, args);
            // LDI without operands becomes a bare INV, and END gives null.
            Assert.Equal("INV", fixer.FixUnit("LDI", new List<string>(), out _));
            Assert.Null(fixer.FixUnit("END", new List<string>(), out _));
        }

        [Fact]
        public void ToOpenAIAssistantRule_UndoesTheFixersAdditions()
        {
            var fixer = new LLM_StlFixer();
            // SET drops its K1 operand. TON turns the timer value TV5 back into T5 and keeps K10.
            // Passing true for the last parameter appends P, giving MOVP.
            var args = new List<string> { "Y0", "K1" };
            Assert.Equal("SET", fixer.ToOpenAIAssistantRule("SET", args, false));
            Assert.Equal(new[] { "Y0" }, args);
            args = new List<string> { "TV5", "K10" };
            Assert.Equal("TON", fixer.ToOpenAIAssistantRule("TON", args, false));
            Assert.Equal(new[] { "T5", "K10" }, args);
            args = new List<string> { "K5", "D0" };
            Assert.Equal("MOVP", fixer.ToOpenAIAssistantRule("MOV", args, true));
        }
    }

    /// <summary>
    /// The agent's panels as LLM_Agent.UIThreadLoad makes them from the coder's output: a tool call
    /// and its result, grouped by UIThreadLoad_ToolCall, and the file the tool wrote shown with the
    /// call. The shared memory itself is a named Windows mapping and is not opened here.
    /// </summary>
    public class AgentPanelTests : IDisposable
    {
        /// <summary>
        /// Each instance gets its own randomly named folder, so files written by one test are not
        /// seen by another.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "llmtests_" + Path.GetRandomFileName());

        public AgentPanelTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        [Fact]
        public void ACallAndItsResult_MakeOneRecord_ShowingTheWrittenFile()
        {
            // The call names this file. Its backslashes are doubled so a Windows path stays valid
            // inside the JSON arguments.
            string file = Path.Combine(dir, "prog.json");
            File.WriteAllText(file, "{\"networks\": []}");
            var call = new LLM_AgentPanel { Title = "Tool Call", Content = "plc_export_structured Arguments : {\"path\": \"" + file.Replace("\\", "\\\\") + "\"}" };
            // AnalyzeTool parses Content. A call reads as the tool name, then Arguments : and a
            // JSON object. A result reads as a check or cross mark, the name, Completed or Failed,
            // in and a number of seconds, then a second line holding Result : with JSON, or a
            // plain message.
            call.AnalyzeTool();
            var result = new LLM_AgentPanel { Content = "✓ plc_export_structured Completed in 1.5s\nResult : {\"saved\": \"yes\"}" };
            result.AnalyzeTool();

            // A known name maps to its enum value, 1.5s parses to 1.5 seconds, and the result's
            // JSON object becomes MessageArguments.
            Assert.Equal(Enum_AgentTool.plc_export_structured, call.Tool.Name.E);
            Assert.Equal(Enum_AgentToolCallResult.Completed, result.ToolResult.Status);
            Assert.Equal(1.5, result.ToolResult.Second);
            Assert.Equal("yes", result.ToolResult.MessageArguments["saved"]);
            var agent = new LLM_Agent();
            // Passing null starts a new record for the call. Passing that record with the result
            // returns the same record and attaches the result to it.
            var record = agent.UIThreadLoad_ToolCall(null, call);
            Assert.Same(record, agent.UIThreadLoad_ToolCall(record, result));
            Assert.Same(result, record.Result);
            // The file named in the call's arguments is read into the call's FileContext as JSON.
            Assert.Equal(Enum_AgentFileContext.JSON, call.FileContext.E);
            Assert.Equal("{\"networks\": []}", call.FileContext.Content);
        }

        [Fact]
        public void AnUnknownTool_KeepsItsName_AndAFailedResultShowsNoFile()
        {
            var call = new LLM_AgentPanel { Title = "Tool Call", Content = "my_tool Arguments : {\"a\": \"1\"}" };
            call.AnalyzeTool();
            var failed = new LLM_AgentPanel { Content = "✗ my_tool Failed in 0.2s\nno such file" };
            failed.AnalyzeTool();

            // An unknown name falls back to OTHER, but ToString still gives the name the call
            // used.
            Assert.Equal(Enum_AgentTool.OTHER, call.Tool.Name.E);
            Assert.Equal("my_tool", call.Tool.Name.ToString());
            Assert.Equal(Enum_AgentToolCallResult.Failed, failed.ToolResult.Status);
            // Without Result : the text after the status line becomes Message, and a failed call
            // gets no FileContext.
            Assert.Equal("no such file", failed.ToolResult.Message);
            var agent = new LLM_Agent();
            var record = agent.UIThreadLoad_ToolCall(null, call);
            Assert.Same(record, agent.UIThreadLoad_ToolCall(record, failed));
            Assert.Same(failed, record.Result);
            Assert.Null(call.FileContext);
        }

        [Fact]
        public void AResultWhoseBracesAreNoJson_StillKeepsItsStatusAndMessage()
        {
            // These braces close before they open, so they can't be parsed as JSON. The status
            // still parses, and the whole second line is kept as Message.
            var result = new LLM_AgentPanel { Content = "✓ my_tool Completed in 0.3s\nbad close } before {" };
            result.AnalyzeTool();

            Assert.NotNull(result.ToolResult);
            Assert.Equal(Enum_AgentToolCallResult.Completed, result.ToolResult.Status);
            Assert.Equal("bad close } before {", result.ToolResult.Message);
        }
    }

    /// <summary>
    /// LLM_Simulator's run and report (Execute) on a simulation that holds its memory in this test:
    /// the program's SimulateSystem runs the project's simu.dll (native, Windows). Reading an input
    /// file and making the snapshot areas check each name against App.VS (WPF), so the areas are
    /// given here as AddSnapViewport makes them.
    /// </summary>
    public class SimulatorTests : IDisposable
    {
        /// <summary>
        /// A separate random folder per instance keeps each test's report file apart.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "llmsim_" + Path.GetRandomFileName());

        public SimulatorTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        [Fact]
        public void Execute_RunsToTheEnd_AndReportsEachVariableInTheInputsForm()
        {
            var sim = new MemorySim();
            // D10 holds the low word and D11 the high word, so the DWORD at D10 reads 0x12345678 =
            // 305419896. D12 holds -3 as a single WORD. X bit 8 is on, while bit 9 is never set
            // and reads false.
            sim.Words[10] = 0x5678; sim.Words[11] = 0x1234; sim.Words[12] = -3;
            sim.Bits[8] = true;
            var llm = new LLM_Simulator { Sim = sim, OutputVarsFile = Path.Combine(dir, "out.json"), EndTime = 1 };
            // The D range spans offsets 10 to 12, with one type per word. The DWORD at D10 takes
            // D11 as its high word, and the report has no separate D11 entry.
            llm.SnapViewports.Add(new LLM_ValRange { Bas = new ValBaseType(Enum_IValBaseType.D), OffsetMin = 10, OffsetMax = 12, WordData = new short[3], DataTypes = new[] { LLM_DataType.DWORD, LLM_DataType.DWORD, LLM_DataType.WORD } });
            // X offsets are printed in octal, so 8 and 9 become X010 and X011 in the report.
            llm.SnapViewports.Add(new LLM_ValRange { Bas = new ValBaseType(Enum_IValBaseType.X), OffsetMin = 8, OffsetMax = 9, BoolData = new bool[2], DataTypes = new[] { LLM_DataType.BOOL, LLM_DataType.BOOL } });

            llm.Execute();

            // Execute starts the simulation once and aborts it once. Trim removes the space the
            // log appends after each word.
            Assert.Equal("start abort", sim.Log.Trim());
            using var doc = JsonDocument.Parse(File.ReadAllText(llm.OutputVarsFile));
            var snap = Assert.Single(doc.RootElement.EnumerateArray());
            // EndTime 1 gives a single snapshot, stamped with the time 1 as a string.
            Assert.Equal("1", snap.GetProperty("time").GetString());
            Assert.Equal(new[] { "D10 305419896 DWORD", "D12 -3 WORD", "X010 TRUE BOOL", "X011 FALSE BOOL" },
                snap.GetProperty("values").EnumerateArray().Select(v => string.Join(" ", v.EnumerateArray().Select(s => s.GetString()))));
        }

        /// <summary>
        /// A simulation whose D words and X bits are two tables; only what LLM_Simulator calls does
        /// anything.
        /// </summary>
        private class MemorySim : ISimulateSystem
        {
            /// <summary>
            /// Keyed by offset; an offset never set reads as 0 or false through GetValueOrDefault.
            /// </summary>
            public readonly Dictionary<int, short> Words = new Dictionary<int, short>();
            public readonly Dictionary<int, bool> Bits = new Dictionary<int, bool>();
            public string Log = "";
            public string DllPath { get; set; } = "simu.dll";
            public void Start() => Log += "start ";
            public void Abort() => Log += "abort ";
            /// <summary>
            /// Fills the caller's array from Words starting at index, whatever area e names. Only
            /// these two reads answer with data, and the Set methods below discard what they are
            /// given.
            /// </summary>
            public void FC_ShortArray(Enum_IValBaseType e, int index, short[] values) { for (int i = 0; i < values.Length; i++) values[i] = Words.GetValueOrDefault(index + i); }
            public void FC_BoolArray(Enum_IValBaseType e, int index, bool[] values) { for (int i = 0; i < values.Length; i++) values[i] = Bits.GetValueOrDefault(index + i); }
            public void FC_IntArray(Enum_IValBaseType e, int index, int[] values) { }
            public void FC_SetBoolArray(Enum_IValBaseType e, int index, bool[] values) { }
            public void FC_SetShortArray(Enum_IValBaseType e, int index, short[] values) { }
            public void FC_SetIntArray(Enum_IValBaseType e, int index, int[] values) { }
            public void FC_SetFloatArray(Enum_IValBaseType e, int index, float[] values) { }
            public ISimulateFunctionExchange FuncExch => null;
            public string BuildPath => null;
            public ISimulateBreakpoint HitBP => null;
            public int ErrorId => 0;
            public int CallLevel => 0;
            public ISimulateAction Action => null;
            public Enum_SimulateStatus Status => default;
            public bool IsAlive => false;
            public event EventHandler SimulatePaused { add { } remove { } }
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
            public void JumpOut() { }
            public void StepEnter() { }
            public void StepFace() { }
            public void JumpTo(int bpid) { }
            public void Resume() { }
            public IList<string> GenerateSource() => null;
            public IList<string> GenerateCodeSysSource() => null;
            public string GenerateDll(IEnumerable<string> sources, out string error) { error = null; return null; }
            public string GenerateDll(IEnumerable<string> sources, string dllpath, out string error) { error = null; return null; }
            public void BreakpointClear() { }
            public void BreakpointAdd(ISimulateBreakpoint bp) { }
            public void BreakpointRemove(ISimulateBreakpoint bp) { }
            public IDictionary<string, uint> GetMemoryEntries() => null;
            public void InstallCNCPipe(CNCToolPipe newpipe) { }
            public void UninstallCNCPipe() { }
        }
    }
}
