/*
 * Stages that an IUploadRunner reports through E, from Free to the upload password question.
 * Upload, Setup and Load stages are separate members for each part, such as project, config,
 * Modbus, table and information.
 */
namespace Draverio.Common.Comm.Uploads
{
    public enum Enum_IUploadRunner
    {
        Free,
        Initialize,
        CommStart,
        Barrier,
        RunToStop,
        UploadUserBinary,
        UploadProject,
        UploadConfig,
        UploadModbus,
        UploadPlsTable,
        UploadPlcIcon,
        UploadExtIcon,
        UploadInformation,
        UploadHardfault,
        UploadProjectOnline,
        Finish,
        StopToRun,
        SetupProject,
        SetupConfig,
        SetupModbus,
        SetupPlsTable,
        SetupProjectOnline,
        LoadLadExReadable,
        LoadInformation,
        LoadHardfault,
        Quest_UploadPassword,
    }
}
