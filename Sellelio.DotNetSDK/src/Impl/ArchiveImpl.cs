/*
 * Wraps the archive calls of ArchiveFunctions around one RTDBConnection. Each method passes the
 * connection's Handler and its own arguments, checks the returned status code, and builds SDK
 * types such as ArchiveEntity, HeaderPage and BigJob from the outputs. No method opens or closes
 * the connection itself, and SetConnection can swap it between calls. Times are exchanged with the
 * server as seconds and converted with RTDBConvert in both directions. The ArchiveEntity from
 * GetFirstArchive holds the path and file that GetNextArchive takes, so a caller can step from one
 * archive to the next.
 */
using System;
using System.Text;
using Sellelio.DotNetSDK.Inter;
using Sellelio.DotNetSDK.Common;
using Sellelio.DotNetSDK.Util;
using RTDB.Data.Client;
using RTDB.Data.Client.Const;
using Sellelio.DotNetSDK.Model.Archive;

namespace Sellelio.DotNetSDK.Impl
{
    /// <summary>
    /// Every method passes the connection's handle to the server and throws RTDBException on any
    /// nonzero code. The bool results are therefore always true, and failure shows only as an
    /// exception.
    /// </summary>
    public class ArchiveImpl : IArchive
    {
        /// <summary>
        /// Null until a connection is given. Every method reads _connection.Handler, so a null
        /// connection fails with NullReferenceException before any server call is made.
        /// </summary>
        private RTDBConnection _connection = null;
        /// <summary>
        /// The connection is not opened here. Its Handler is used as-is on every call, so the
        /// caller must open it first.
        /// </summary>
        public ArchiveImpl(RTDBConnection connection)
        {
            this._connection = connection;
        }
        /// <summary>
        /// Later calls use the new connection's handle.
        /// </summary>
        public void SetConnection(RTDBConnection connection)
        {
            this._connection = connection;
        }

        /// <summary>
        /// count starts at 0 and is filled by reference. It is returned only when the status code
        /// is zero.
        /// </summary>
        public int GetArchivesCount()
        {
            int count = 0;
            uint result = ArchiveFunctions.GetArchivesCount(_connection.Handler, ref count);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return count;
        }

        /// <summary>
        /// path, file and size are passed unchanged. Nothing is checked here, so empty or
        /// out-of-range values reach the server as given.
        /// </summary>
        public bool CreateArchive(String path, String file, Int32 size)
        {
            uint result = ArchiveFunctions.CreateArchive(_connection.Handler, path, file, size);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;
        }

        /// <summary>
        /// Nothing here checks that startTime comes before endTime. Both converted values go to the
        /// server in the order given.
        /// </summary>
        public bool CreateRangedArchive(DateTime startTime, DateTime endTime, String path, String file, Int32 size)
        {
            // Both bounds are converted to whole seconds by RTDBConvert before the call.
            Int32 beginTime = RTDBConvert.ConvertToSeconds(startTime);
            Int32 end = RTDBConvert.ConvertToSeconds(endTime);
            uint result = ArchiveFunctions.CreateRangedArchive(_connection.Handler, path, file, beginTime, end, size);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;
        }

        public bool AppendArchive(String path, String file, ArchiveState state)
        {
            // The enum's numeric value is sent as the mode, so ArchiveState members must keep the
            // server's numbering.
            int mode = (int)state;
            uint result = ArchiveFunctions.AppendArchive(_connection.Handler, path, file, mode);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;
        }

        /// <summary>
        /// path and file are passed unchanged, and the server's status code is the only result
        /// checked.
        /// </summary>
        public bool RemoveArchive(String path, String file)
        {
            uint result = ArchiveFunctions.RemoveArchive(_connection.Handler, path, file);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;
        }

        /// <summary>
        /// Takes no path or file. The operation is selected only by the connection handle.
        /// </summary>
        public bool ShiftActived()
        {
            uint result = ArchiveFunctions.ShiftActived(_connection.Handler);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;
        }


        /// <summary>
        /// Same pattern as RemoveArchive: path and file go straight to the server, and a nonzero
        /// code becomes an exception.
        /// </summary>
        public bool ReactiveArchive(String path, String file)
        {
            uint result = ArchiveFunctions.ReactiveArchive(_connection.Handler, path, file);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;
        }

        /// <summary>
        /// Both buffers start empty, with capacities set by the SDK's path and file-name size
        /// constants. Whatever the call leaves in them becomes the entity's Path and File.
        /// </summary>
        public ArchiveEntity GetFirstArchive()
        {
            StringBuilder path = new StringBuilder(Sellelio_SysConst.SELLELIO_PATH_SIZE);
            StringBuilder file = new StringBuilder(Sellelio_SysConst.SELLELIO_FILE_NAME_SIZE);
            Int32 state = 0;
            uint result = ArchiveFunctions.GetFirstArchive(_connection.Handler, path, file, ref state);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }

            // The int-to-enum cast does not validate, so a state number with no ArchiveState
            // member still produces a value.
            return new ArchiveEntity()
            {
                Path = path.ToString(),
                File = file.ToString(),
                State = (ArchiveState)state
            };
        }

        public ArchiveEntity GetNextArchive(String path, String file)
        {
            // The current path and file seed the buffers. The returned entity holds whatever the
            // call leaves in them, which is taken as the next archive.
            StringBuilder outPath = new StringBuilder(path, Sellelio_SysConst.SELLELIO_PATH_SIZE);
            // If the given string is longer than the requested capacity, StringBuilder grows to
            // hold it, so the seed is never cut short.
            StringBuilder outFile = new StringBuilder(file, Sellelio_SysConst.SELLELIO_FILE_NAME_SIZE);
            Int32 state = 0;
            uint result = ArchiveFunctions.GetNextArchive(_connection.Handler, outPath, outFile, ref state);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return new ArchiveEntity()
            {
                Path = outPath.ToString(),
                File = outFile.ToString(),
                State = (ArchiveState)state
            };
        }

        /// <summary>
        /// The header times arrive as seconds and are converted with ConvertToDateTime. The begin
        /// and end millisecond parts are kept separately in BeginMs and EndMs.
        /// </summary>
        public HeaderPage GetArchiveInfo(String path, String file, int identifying)
        {
            // info is passed by reference and then read field by field. identifying is forwarded
            // unchanged.
            RTDB.Data.Client.Struct.Sellelio_HeaderPage info = new RTDB.Data.Client.Struct.Sellelio_HeaderPage();
            uint result = ArchiveFunctions.GetArchiveInfo(_connection.Handler, path, file, identifying, ref info);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            // CreateTime through BackupTime also go through ConvertToDateTime. All other fields
            // are assigned as they came from the server.
            return new HeaderPage()
            {
                DbVer = info.db_ver,
                DataVer = info.data_ver,
                Begin = RTDBConvert.ConvertToDateTime(info.begin),
                End = RTDBConvert.ConvertToDateTime(info.end),
                BeginMs = info.begin_ms,
                EndMs = info.end_ms,
                CreateTime = RTDBConvert.ConvertToDateTime(info.create_time),
                ModifyTime = RTDBConvert.ConvertToDateTime(info.modify_time),
                MergeTime = RTDBConvert.ConvertToDateTime(info.merge_time),
                ArrangeTime = RTDBConvert.ConvertToDateTime(info.arrange_time),
                ReindexTime = RTDBConvert.ConvertToDateTime(info.reindex_time),
                BackupTime = RTDBConvert.ConvertToDateTime(info.backup_time),
                RatedCapacity = info.rated_capacity,
                Capacity = info.capacity,
                Size = info.size,
                ExCapacity = info.ex_capacity,
                IsMain = info.is_main,
                PageSize = info.page_size,
                IdOrCount = info.id_or_count,
                AutoMerge = info.auto_merge,
                AutoArrange = info.auto_arrange,
                Merged = info.merged,
                Arranged = info.arranged,
                Reserved_1 = info.reserved_1,
                FileName = info.file_name,
                Crc32 = info.crc32,
                Ids = info.ids
            };
        }

        /// <summary>
        /// ratedCapacity and exCapacity are passed unchanged. Only the two Boolean flags are
        /// translated before the call.
        /// </summary>
        public bool UpdateArchive(String path, String file, Int32 ratedCapacity, Int32 exCapacity, Boolean autoMerge, Boolean autoArrange)
        {
            // The flags are sent as Int16 values, 1 for true and 0 for false.
            Int16 autoMergeFlag = 0;
            Int16 autoArrangeFlag = 0;
            if (autoMerge == true) autoMergeFlag = 1;
            if (autoArrange == true) autoArrangeFlag = 1;
            uint result = ArchiveFunctions.UpdateArchive(_connection.Handler, path, file, ratedCapacity, exCapacity, autoMergeFlag, autoArrangeFlag);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;
        }

        /// <summary>
        /// Like the other path-and-file calls, the returned bool is true whenever no exception is
        /// thrown.
        /// </summary>
        public bool MergeArchive(String path, String file)
        {
            uint result = ArchiveFunctions.MergeArchive(_connection.Handler, path, file);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;
        }

        /// <summary>
        /// Same shape as MergeArchive. Only the ArchiveFunctions entry point differs.
        /// </summary>
        public bool ArrangeArchive(String path, String file)
        {
            uint result = ArchiveFunctions.ArrangeArchive(_connection.Handler, path, file);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;
        }

        /// <summary>
        /// Same shape as MergeArchive. Only the ArchiveFunctions entry point differs.
        /// </summary>
        public bool ReindexArchive(String path, String file)
        {
            uint result = ArchiveFunctions.ReindexArchive(_connection.Handler, path, file);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;
        }

        /// <summary>
        /// dest is passed unchanged alongside path and file.
        /// </summary>
        public bool BackupArchive(String path, String file, String dest)
        {
            uint result = ArchiveFunctions.BackupArchive(_connection.Handler, path, file, dest);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;
        }

        /// <summary>
        /// process selects which job is queried. job, state, endTime and progress start at zero and
        /// are filled by reference by the call.
        /// </summary>
        public BigJob QueryBigJob(ProcessName process)
        {
            StringBuilder outPath = new StringBuilder(Sellelio_SysConst.SELLELIO_PATH_SIZE);
            StringBuilder outFile = new StringBuilder(Sellelio_SysConst.SELLELIO_FILE_NAME_SIZE);
            // The ProcessName value is sent as the integer mode.
            Int32 mode = (int)process;
            Int16 job = 0;
            uint state = 0;
            Int32 endTime = 0;
            float progress = 0;
            uint result = ArchiveFunctions.QueryBigJob(_connection.Handler, mode, outPath, outFile, ref job, ref state, ref endTime, ref progress);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            BigJob bigJob = new BigJob();
            // Process is set from the argument, not from anything the server returned.
            bigJob.Process = process;
            // Enum.ToObject does not validate, so a job number with no BigJobName member still
            // gives a value.
            bigJob.Job = (BigJobName)Enum.ToObject(typeof(BigJobName), job);
            // The state defaults to done. Only the two status codes below map to in progress and
            // cancelled, so any other value reports done.
            bigJob.State = BigJobState.BIGJOBDONE;
            if (state == 0xFFFF1028) bigJob.State = BigJobState.BIGJOBISDOING;
            if (state == 0xFFFF1045) bigJob.State = BigJobState.BIGJOBCANCEL;

            // endTime is in seconds, like the other server times, and is converted the same way.
            bigJob.End_time = RTDBConvert.ConvertToDateTime(endTime);
            bigJob.Progress = progress;
            // The buffers start empty, so if the call writes nothing into them, Path and File are
            // empty strings.
            bigJob.Path = outPath.ToString();
            bigJob.File = outFile.ToString();
            return bigJob;
        }
    }
}
