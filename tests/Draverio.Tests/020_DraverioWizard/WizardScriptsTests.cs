using System.IO;
using Draverio.Wizard;
using Xunit;

namespace Draverio.Tests.Wizard
{
    /// <summary>
    /// WizardScriptReader.Read builds WizardCore and WizardPage, which are WPF dependency objects,
    /// so reading a script cannot run here; this checks that each script WizardSystem asks for
    /// ships under the resource name the reader opens.
    /// </summary>
    public class WizardScriptsTests
    {
        [Theory]
        [InlineData("Script_ValElem.txt", "(WizardPage, ValElem)")]
        [InlineData("Script_ValInit.txt", "(WizardPage, ValInit)")]
        [InlineData("Script_ValMoni.txt", "(WizardPage, ValMoni)")]
        [InlineData("Script_ValPath.txt", "(WizardPage, ValPath)")]
        [InlineData("Script_EPID.txt", "(WizardPage, EPID)")]
        public void EachScript_IsEmbeddedUnderTheReadersName(string scriptname, string header)
        {
            using (var stream = typeof(WizardScriptReader).Assembly.GetManifestResourceStream($"Draverio.Wizard.Scripts.{scriptname}"))
            {
                Assert.NotNull(stream);
                Assert.StartsWith(header, new StreamReader(stream).ReadToEnd());
            }
        }
    }
}
