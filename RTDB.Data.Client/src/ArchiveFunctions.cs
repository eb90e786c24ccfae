using RTDB.Data.Client.Struct;
using System.Text;

namespace RTDB.Data.Client
{
    /// <summary>
    /// 扩展文件功能函数，用于扩展文件的相关函数。
    /// </summary>
    public class ArchiveFunctions
    {
        private const string API_DLL = "goldenapi.dll";
        /// <summary>
        /// No EntryPoint in this class is built from this prefix. Each one spells out the full
        /// literal name such as goa_create_archive, so editing this constant renames nothing. Any
        /// new entry point must likewise be written out in full.
        /// </summary>
        private const string com_header = "goa_";
        /// <summary>
        /// 取扩展文件数。
        /// </summary>
        /// <param name="handle">连接句柄。</param>
        /// <param name="count">扩展文件数量。</param>
        /// <returns>
        /// 失败：API内部定义的所有负数。
        /// 成功：true。
        /// </returns>
        [System.Runtime.InteropServices.DllImport(API_DLL, EntryPoint = "goa_get_archives_count")]
        public static extern uint GetArchivesCount(int handle, ref int count);

        /// <summary>
        /// 创建历史归档文件。
        /// </summary>
        /// <param name="handle">连接句柄。</param>
        /// <param name="path">路径名。</param>
        /// <param name="file">文件名，不包括路径。</param>
        /// <param name="mb_size">文件大小（MB为单位）。</param>
        /// <returns>
        /// 失败：API内部定义的所有负数。
        /// 成功：true。
        /// </returns>
        [System.Runtime.InteropServices.DllImport(API_DLL, EntryPoint = "goa_create_archive")]
        public static extern uint CreateArchive(int handle, string path, string file, int mb_size);

        /// <summary>
        /// 创建归档数据文件。
        /// </summary>
        /// <param name="handle">连接句柄。</param>
        /// <param name="path">路径名。</param>
        /// <param name="file">文件名，不包括路径。</param>
        /// <param name="begin">起始日期时间（1970-1-1 0:0:0以来的秒数）。</param>
        /// <param name="end">结束日期时间（1970-1-1 0:0:0以来的秒数）。</param>
        /// <param name="mb_size">文件大小（MB为单位）。</param>
        /// <returns>
        /// 失败：API内部定义的所有负数。
        /// 成功：true。
        /// </returns>
        [System.Runtime.InteropServices.DllImport(API_DLL, EntryPoint = "goa_create_ranged_archive")]
        public static extern uint CreateRangedArchive(int handle, string path, string file, int begin, int end, int mb_size);

        /// <summary>
        /// 附加一个历史文件。
        /// </summary>
        /// <param name="handle">连接句柄。</param>
        /// <param name="path">路径名。</param>
        /// <param name="file">文件名，不包括路径。</param>
        /// <param name="state">文件状态。0 - ONLINE; 1 - OFFLINE; 2 - ERROR。</param>
        /// <returns>
        /// 失败：API内部定义的所有负数。
        /// 成功：true。
        /// </returns>
        [System.Runtime.InteropServices.DllImport(API_DLL, EntryPoint = "goa_append_archive")]
        public static extern uint AppendArchive(int handle, string path, string file, int state);

        /// <summary>
        /// 移除一个历史文件。
        /// </summary>
        /// <param name="handle">连接句柄。</param>
        /// <param name="path">路径名。</param>
        /// <param name="file">文件名，不包括路径。</param>
        /// <returns>
        /// 失败：API内部定义的所有负数。
        /// 成功：true。
        /// </returns>
        [System.Runtime.InteropServices.DllImport(API_DLL, EntryPoint = "goa_remove_archive")]
        public static extern uint RemoveArchive(int handle, string path, string file);

        /// <summary>
        /// 将当前文件置成 OFFLINE，并启用下一个 ONLINE 的文件。
        /// </summary>
        /// <param name="handle">连接句柄。</param>
        /// <returns>
        /// <c>true</c>：成功。<br />
        /// <c>false</c>：失败。此时，StatusCode中存储着错误码，错误码可以参考 "../ErrorCode.chm"。
        /// </returns>
        [System.Runtime.InteropServices.DllImport(API_DLL,EntryPoint = "goa_shift_actived")]
        public static extern uint ShiftActived(int handle);

        /// <summary>
        /// 将当前文件置成 USE。
        /// </summary>
        /// <param name="handle">连接句柄。</param>
        /// <param name="path">路径名。</param>
        /// <param name="file">文件名，不包括路径。</param>
        /// <returns>
        /// 失败：API内部定义的所有负数。
        /// 成功：true。
        /// </returns>
        [System.Runtime.InteropServices.DllImport(API_DLL, EntryPoint = "goa_reactive_archive")]
        public static extern uint ReactiveArchive(int handle, string path, string file);

        /// <summary>
        /// 取得第一个历史文件。
        /// </summary>
        /// <param name="handle">连接句柄。</param>
        /// <param name="path">路径名。</param>
        /// <param name="file">文件名，不包括路径。</param>
        /// <param name="state">文件状态。</param>
        /// <returns>
        /// 失败：API内部定义的所有负数。
        /// 成功：true。
        /// </returns>
        [System.Runtime.InteropServices.DllImport(API_DLL, EntryPoint = "goa_get_first_archive")]
        public static extern uint GetFirstArchive(int handle, StringBuilder path, StringBuilder file, ref int state);

        /// <summary>
        /// 取得下一个历史文件。
        /// </summary>
        /// <param name="handle">连接句柄。</param>
        /// <param name="path">路径名。</param>
        /// <param name="file">文件名，不包括路径。</param>
        /// <param name="state">文件状态。</param>
        /// <returns>
        /// 失败：API内部定义的所有负数。
        /// 成功：true。
        /// </returns>
        [System.Runtime.InteropServices.DllImport(API_DLL, EntryPoint = "goa_get_next_archive")]
        public static extern uint GetNextArchive(int handle, StringBuilder path, StringBuilder file, ref int state);

        /// <summary>
        /// 取文件信息。
        /// </summary>
        /// <param name="handle">连接句柄。</param>
        /// <param name="path">路径名。</param>
        /// <param name="file">文件名，不包括路径。</param>
        /// <param name="file_id">检测文件头。当文件不改变的情况下，文件头不改变，设置为0，不检测。</param>
        /// <param name="info">文件信息。</param>
        /// <returns>
        /// 失败：API内部定义的所有负数。
        /// 成功：true。
        /// </returns>
        [System.Runtime.InteropServices.DllImport(API_DLL, EntryPoint = "goa_get_archive_info")]
        public static extern uint GetArchiveInfo(int handle, string path, string file, int file_id, ref Sellelio_HeaderPage info);

        /// <summary>
        /// 更新文件特征。
        /// </summary>
        /// <param name="handle">连接句柄。</param>
        /// <param name="path">路径名。</param>
        /// <param name="file">文件名，不包括路径。</param>
        /// <param name="rated_capacity">点额定容量，范围：0-192；-1：表示不修改此属性。</param>
        /// <param name="ex_capacity">自动扩充点容量，范围：0-192；-1：表示不修改此属性。</param>
        /// <param name="auto_merge">自动归档，范围：0或1；-1：表示不修改此属性。</param>
        /// <param name="auto_arrange">整理标志，范围：0或1；-1：表示不修改此属性。</param>
        /// <returns>
        /// 失败：API内部定义的所有负数。
        /// 成功：true。
        /// </returns>
        [System.Runtime.InteropServices.DllImport(API_DLL, EntryPoint = "goa_update_archive")]
        public static extern uint UpdateArchive(int handle, string path, string file, int rated_capacity, int ex_capacity, short auto_merge, short auto_arrange);

        /// <summary>
        /// 归档文件。
        /// </summary>
        /// <param name="handle">连接句柄。</param>
        /// <param name="path">路径名。</param>
        /// <param name="file">文件名，不包括路径。</param>
        /// <returns>
        /// 失败：API内部定义的所有负数。
        /// 成功：true。
        /// </returns>
        [System.Runtime.InteropServices.DllImport(API_DLL, EntryPoint = "goa_merge_archive")]
        public static extern uint MergeArchive(int handle, string path, string file);

        /// <summary>
        /// 整理历史文件。
        /// </summary>
        /// <param name="handle">连接句柄。</param>
        /// <param name="path">路径名。</param>
        /// <param name="file">文件名，不包括路径。</param>
        /// <returns>
        /// 失败：API内部定义的所有负数。
        /// 成功：true。
        /// </returns>
        [System.Runtime.InteropServices.DllImport(API_DLL, EntryPoint = "goa_arrange_archive")]
        public static extern uint ArrangeArchive(int handle, string path, string file);

        /// <summary>
        /// 索引重建。
        /// </summary>
        /// <param name="handle">连接句柄。</param>
        /// <param name="path">路径名。</param>
        /// <param name="file">文件名，不包括路径。</param>
        /// <returns>
        /// 失败：API内部定义的所有负数。
        /// 成功：true。
        /// </returns>
        [System.Runtime.InteropServices.DllImport(API_DLL, EntryPoint = "goa_reindex_archive")]
        public static extern uint ReindexArchive(int handle, string path, string file);

        /// <summary>
        /// 备份指定的历史文件。
        /// </summary>
        /// <param name="handle">连接句柄。</param>
        /// <param name="path">要备份的文件名路径。</param>
        /// <param name="file">文件名，不包括路径。</param>
        /// <param name="dest">与备份设备的连接。</param>
        /// <returns>
        /// 失败：API内部定义的所有负数。
        /// 成功：true。
        /// </returns>
        [System.Runtime.InteropServices.DllImport(API_DLL, EntryPoint = "goa_backup_archive")]
        public static extern uint BackupArchive(int handle, string path, string file, string dest);

        /// <summary>
        /// 查询大操作情况。
        /// </summary>
        /// <param name="handle">连接句柄。</param>
        /// <param name="process">Sellelio_BigJobBlock结构体：
        ///                                     指定查询第几个大作业(1~100)。
        ///                                     大作业个数可以用gob_get_trac_big_jobs_count函数查询；
        ///                                     <para>JOB_MERGE_DATE 0x000b</para><para>JOB_REINDEX_FILE 0x0011</para>
        ///                                     <para>JOB_ARRANGE_FILE 0x0018</para><para>JOB_GET_BACKUP 0x0004</para><para>JOB_PUT_BACKUP 0x0002</para>
        /// </param>
        /// <param name="path">当前操作的文件路径。</param>
        /// <param name="file">当前操纵的文关名，不包括路径。</param>
        /// <param name="job">大作业的号码。</param>
        /// <param name="state">大作业的状态。</param>
        /// <param name="end_time">预计操作完成的时间（1970以来的秒）。</param>
        /// <param name="progress">操作百分比。</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport(API_DLL, EntryPoint = "goa_query_big_job")]
        public static extern uint QueryBigJob(int handle, int process, StringBuilder path, StringBuilder file, ref short job, ref uint state, ref int end_time, ref float progress);
    }
}
