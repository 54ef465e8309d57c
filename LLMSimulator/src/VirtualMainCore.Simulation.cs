using Draverio.Common.Programs.Values;
using Draverio.LLM.Simulate;
using LLMSimulator;
using System;

namespace LLMCompiler
{
    /// <summary>
    /// 028's job on the headless core (011's VirtualMainCore, built here from the same file).
    /// </summary>
    public partial class VirtualMainCore
    {
        /// <summary>
        /// Imports and compiles the program file as LLMCompiler does, builds the simulation library
        /// (Project.SimulatePrepare, as the program's simulate command does after its compile) and
        /// runs it through 036's LLM_Simulator with the command line's options. Only Y is reported
        /// unless Show names more areas or ShowAll asks for all.
        /// </summary>
        public void Simulation(string infile)
        {
            _Startup();
            try
            {
                _ImportAndCompile(infile);
                pro.SimulatePrepare();
                ev.WaitOne();

                LLM_Simulator llm = new LLM_Simulator();
                llm.Sim = sim;
                bool showall = false;
                foreach (Option opt in LLMSimulator.Program.Options)
                {
                    string arg = opt.Args.Count > 0 ? opt.Args[0] : null;
                    switch (opt.Type.E)
                    {
                        case Enum_OptionType.i: llm.InputVarsFile = arg; break;
                        case Enum_OptionType.o: llm.OutputVarsFile = arg; break;
                        case Enum_OptionType.EndTime: llm.EndTime = int.Parse(arg); break;
                        case Enum_OptionType.SnapSpan: llm.SnapSpan = int.Parse(arg); break;
                        case Enum_OptionType.SnapTotal: llm.SnapTotal = int.Parse(arg); break;
                        case Enum_OptionType.Show: llm.AddSnapViewportWithOptionText(arg); break;
                        case Enum_OptionType.ShowAll: showall = true; break;
                    }
                }
                if (showall)
                    llm.AddAllSnapViewports();
                else
                    llm.AddSnapViewport(Enum_IValBaseType.Y);
                llm.Execute();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
            }
            finally
            {
                _Finalize();
            }
        }
    }
}
