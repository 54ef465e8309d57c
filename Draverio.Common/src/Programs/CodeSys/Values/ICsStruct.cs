using Draverio.Common.Programs.FuncBlocks.Trees;

namespace Draverio.Common.Programs.CodeSys.Values
{
    /// <summary>
    /// Struct	VAR Global	VAR Local	Params Module	/	BodyModule	Modules
    /// Params Module	VAR InOut	VAR	Struct	VAR Input	VAR Temp	VAR ExternalAccess	VAR Local	VAR Global	VAR Retain	VAR Persistant
    /// </summary>
    public interface ICsStruct 
    {
        string Name { get; set; }

        string Code { get; set; }

        ICodeTree CodeTree { get; }
    }

    public interface ICsDataTypePointer : ICsDataTypeConverter
    {
        /// <summary>
        /// Level is the number of pointer indirections.
        /// </summary>
        int Level { get; set; }

    }

    public interface ICsDataTypeArray : ICsDataTypeConverter
    {
        /// <summary>
        /// Min and Max are inclusive, so the element count is Max minus Min plus one.
        /// </summary>
        int Min { get; set; }

        int Max { get; set; }

    }

}
