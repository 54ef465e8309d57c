namespace Draverio.Common.Programs.CodeSys.LDs
{
    /// <summary>
    /// Pou-IL-Ldder
    /// </summary>
    public interface ILDBaseLogic
    {
        /// <summary>種類</summary>
        Enum_LDBaseLogic E { get; set; }

        /// <summary>属性</summary>
        Enum_LDBaseLogicAttributes Attributes { get; set; }
    }
}
