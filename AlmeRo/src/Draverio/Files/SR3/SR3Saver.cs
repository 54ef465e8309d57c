/*
 * Saves the currently open project to an SR3 archive through one SR3ProjectSaver owned by each
 * instance. Options are bits ORed into that saver's Flags and never cleared, so the constructor's
 * download choice and any DontSaveComment call apply to every later preview or save made through
 * the same instance.
 */
using Draverio.Common;
using Draverio.Common.Files.SR3;
using Draverio.Common.Mains;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.UI;
using System;

namespace Draverio.Files.SR3
{
    public class SR3Saver : ISR3Saver
    {
        public SR3Saver(bool _isdownload)
        {
            projectsaver = new SR3ProjectSaver();
            isdownload = _isdownload;

            // Download saves change the archive's content and layout through these flags; ordinary
            // saves keep the default flags.
            if (isdownload)
            {
                projectsaver.Flags |= Enum_SR3ProjectSaverFlags.EditStateYes;
                projectsaver.Flags |= Enum_SR3ProjectSaverFlags.LadderWhereExceptId;
                projectsaver.Flags |= Enum_SR3ProjectSaverFlags.UnitsOnlyByteBoolTimerCounter;
                projectsaver.Flags |= Enum_SR3ProjectSaverFlags.AssemblyAtEnd;
                projectsaver.Flags |= Enum_SR3ProjectSaverFlags.MRegSmiSqiLqiBsiHsiNum1bSmiSqiLqiHsiNum1b;
                projectsaver.Flags |= Enum_SR3ProjectSaverFlags.SequencialPou;
                projectsaver.Flags |= Enum_SR3ProjectSaverFlags.SequentialUnit;
                projectsaver.Flags |= Enum_SR3ProjectSaverFlags.LadderZipped;
                projectsaver.Flags |= Enum_SR3ProjectSaverFlags.MinimumDescription;
            }
        }

        private SR3ProjectSaver projectsaver;
        private bool isdownload;

        /// <summary>
        /// 导出时不要
        /// </summary>
        public void DontSaveComment()
        {
            // The bit is only ORed in, so repeat calls change nothing and it cannot be turned off
            // again on this instance.
            projectsaver.Flags |= Enum_SR3ProjectSaverFlags.HeadersNoThumb;
        }

        public void SavePreview()
        {
            IProject project = App.MC.Pro;
            projectsaver.SavePreview(project);
        }

        public void Save(string filename, params string[] extrafiles)
        {
            // The project is read at each call, so whichever project is open at that moment is the
            // one written.
            IProject project = App.MC.Pro;
            projectsaver.Save(project, filename, extrafiles);
        }

        /// <summary>
        /// Saves the archive with only the extra files and no project.
        /// </summary>
        public void SaveWithoutProject(string filename, params string[] extrafiles)
        {
            // With no extra files given, extrafiles is an empty array, not null.
            projectsaver.Save(null, filename, extrafiles);
        }
    }
}
