/*
 * Lists the kinds of work a program sync task carries: edits with undo and redo, checks, code and
 * binary generation, saving and loading, import and export, and view updates. Each member has an
 * explicit number, so moving a line keeps its value. None = 0 is the value a default instance of
 * the enum holds.
 */
namespace Draverio.Common.Programs.Syncs
{
	public enum Enum_IProgramSyncTask
	{
		None = 0,
		/// <summary>
		/// The edit kinds come in triples numbered in a row: plain 1 to 3, SFC 4 to 6 and CodeSys 7
		/// to 9, each ordered Modify, Undo, Redo.
		/// </summary>
		Modify = 1, Undo = 2, Redo = 3,
		SfcModify = 4, SfcUndo = 5, SfcRedo = 6,
		CodeSysModify = 7, CodeSysUndo = 8, CodeSysRedo = 9,
		Convert = 10, PreviewCheck = 11, Check = 12,
		CheckFuncBlock = 13, CheckLibraries = 14, CheckMultiReference = 15,
		BeforeGenerateFiles = 16, BeforeGenerateDirectlyAsses = 17,
		GenerateFile = 18, GenerateDirectlyAsse = 19, GenerateCounterReset = 20,
		GenerateFakeSbrk = 21, GenerateMemoryProtect = 22, GenerateItrProgramShell = 23,
		GenerateSimu = 24, GenerateSimuItrProgramShell = 25, GenerateBin = 26,
		GenerateBinFromAuxiliaries = 27, GenerateUserBin = 28, GenerateDisassemblyAuxiliaries = 29,
		Save = 30, Load = 31, LoadUpload = 32, Close = 33,
		UpdateErrorList = 34, UpdateFindList = 35, UpdateReplaceList = 36,
		UpdateInteraction = 37, UpdateCallSourceList = 38,
		ApplyLabel = 39, CreateUndefinedLabelList = 40, CreateLadExSubRoutine = 41,
		AllocPulseUsedId = 42, DetermineITPR = 43,
		Find = 44, Replace = 45, ReplaceLabel = 46, DetermineLabel = 47, Compare = 48,
		Import = 49, Export = 50, ImportLibrary = 51, ExportLibrary = 52,
		Wizard = 53, OtherCorpoStylelize = 54, RebuildCallThis = 55, EndProgress = 56,
		BusyBackworkBegin = 57, BusyBackworkEnd = 58,
		RemoveDA = 59, ClearDA = 60, InitializeDA = 61,
		CodeSys_Check = 62, CodeSys_GenerateFile = 63, CodeSys_GenerateSimu = 64,
		CodeSys_GenerateBin = 65, CodeSys_LoadLibrary = 66,
		Batch_Replace = 67, UpdateBatchReplaceList = 68,
		CmdExecute = 69,
		/// <summary>
		/// A program's type is converted to NewProgType, net by net.
		/// </summary>
		Change_ProgramType = 70,
		/// <summary>
		/// Compile steps that the first members have no name for.
		/// </summary>
		COMPILE_BIN_USER_EXECONLY = 74,
		/// <summary>
		/// Numbers jump from 70 to 74 and from 74 to 100, so a new member needs a number not yet
		/// used, because two members with the same number compare equal.
		/// </summary>
		Sim_Pre = 100,
		DETACH_SHELL_BIN = 101, ProCompileSuccess = 102, ProCompileFailed = 103,
		/// <summary>
		/// Project, tree and view updates.
		/// </summary>
		PROJECT_EQUALS = 104, REMOVING = 105, TREE_REFRESH = 106, REFRESH_TREEVIEW = 107,
		Update_Each_Item_Type = 108, SaveAuthorize = 109, OtherChanged = 110, Lad_ExportCheck = 111,
		LadNetworkChanged = 112, LadNetworkAdded = 113, LadAfterElementChanged = 114,
		LadElementNetAndShapeReset = 115, StmChange = 116, LadFindReplaceSelectedUndo = 117,
		LadFindReplaceSelectedRedo = 118, StlFindReplaceSelectedUndo = 119, StlFindReplaceSelectedRedo = 120,
	}
}
