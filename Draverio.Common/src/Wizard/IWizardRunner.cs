/*
 * Disposable runner that executes a wizard core through Run and exposes its progress.
 */
using System;

namespace Draverio.Common.Wizard
{
    public interface IWizardRunner
        : IDisposable
    {
        Common.Wizard.IWizardCore Core { get; }
        Common.Wizard.IWizardProgress Progress { get; }
        
        void Run();
    }
}
