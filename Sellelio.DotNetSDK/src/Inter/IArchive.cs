/*
 * Declares archive management on a database connection. SetConnection is the only member that
 * takes that connection. Most other members identify an archive by a path and file pair. Creation,
 * removal and maintenance calls return bool.
 */
using System;
using Sellelio.DotNetSDK.Common;
using Sellelio.DotNetSDK.Model.Archive;
using Sellelio.DotNetSDK.Model.Base;

namespace Sellelio.DotNetSDK.Inter
{
    public interface IArchive
    {
        void SetConnection(RTDBConnection conn);
        int GetArchivesCount();
        bool CreateArchive(string path, string file, int size);
        /// <summary>
        /// Takes the same path, file and size as CreateArchive, with a start and end time added in
        /// front.
        /// </summary>
        bool CreateRangedArchive(DateTime startTime, DateTime endTime, string path, string file, int size);
        bool AppendArchive(string path, string file, ArchiveState state);
        bool RemoveArchive(string path, string file);
        bool ShiftActived();
        bool ReactiveArchive(string path, string file);
        ArchiveEntity GetFirstArchive();
        ArchiveEntity GetNextArchive(string path, string file);
        HeaderPage GetArchiveInfo(string path, string file, int identifying);
        bool UpdateArchive(string path, string file, int ratedCapacity, int exCapacity, bool autoMerge, bool autoArrange);
        bool MergeArchive(string path, string file);
        bool ArrangeArchive(string path, string file);
        bool ReindexArchive(string path, string file);
        BigJob QueryBigJob(ProcessName process);
        bool BackupArchive(string path, string file, string dest);
    }
}
