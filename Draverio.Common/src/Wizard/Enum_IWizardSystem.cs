/*
 * Names each startable wizard, with a longer alias for each.
 */
namespace Draverio.Common.Wizard
{
    /// <summary>
    /// Wizards that can be started.
    /// </summary>
    public enum Enum_IWizardSystem
    {
        ValElem,
        ValInit,
        ValMoni,
        ValPath,
        EPID,
        /// <summary>
        /// Aliases share values, so either name compares equal.
        /// </summary>
        ValidateElem = ValElem,
        ValidateInit = ValInit,
        ValidateInit_Moni = ValMoni,
        ValidatePath_Moni = ValPath,
        ExportPID = EPID,
    }
}
