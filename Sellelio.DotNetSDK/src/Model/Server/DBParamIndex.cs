namespace Sellelio.DotNetSDK.Model.Server
{
    /// <summary>
    /// Server parameters fall into two ranges. String parameters run from 0 to 22, and STR_LAST
    /// (23) is one past the end. Integer parameters run from 0x1000 to 0x102b, and PARAM_INT_LAST
    /// (0x102c) is one past the end, which gives 0x102c - 0x1000 = 44 integer parameters. The range
    /// an index falls in shows which type its value has. A new parameter goes directly before its
    /// range's LAST marker, and that marker must then go up by one. STR_FIRST shares 0 with
    /// TABLE_FILE and PARAM_INT_FIRST shares 0x1000 with PARAM_LIC_TABLES_COUNT, so name lookups on
    /// those values may return either member.
    /// </summary>
    public enum DBParamIndex
    {
        //{{{{define STR_FIRST (0)
        STR_FIRST = 0,
        //}}}}

        /* define TABLE_FILE (0) */
	    TABLE_FILE = 0,
        /* define BASE_FILE (1) */
	    BASE_FILE = 1,
        /* define SCAN_FILE (2) */
	    SCAN_FILE = 2,
        /* define CALC_FILE (3) */
	    CALC_FILE = 3,
        /* define SNAP_FILE (4) */
	    SNAP_FILE = 4,
        /* define LIC_FILE (5) */
	    LIC_FILE = 5,
        /* define HIS_FILE (6) */
	    HIS_FILE = 6,
        /* define LOG_DIR (7) */
	    LOG_DIR = 7,
        /* define USER_FILE (8) */
    	USER_FILE = 8,
        /* define SERVER_FILE (9) */
    	SERVER_FILE = 9,
        /* define EQAUTION_FILE (10) */
    	EQAUTION_FILE = 10,
        /* define ARV_PAGES_FILE (11) */
    	ARV_PAGES_FILE = 11,
        /* define ARVEX_PAGES_FILE (12) */
    	ARVEX_PAGES_FILE = 12,
        /* define AUTH_FILE (13) */
    	AUTH_FILE = 13,
        /* define RECYCLED_BASE_FILE (14) */
    	RECYCLED_BASE_FILE = 14,
        /* define RECYCLED_SCAN_FILE (15) */
    	RECYCLED_SCAN_FILE = 15,
        /* define RECYCLED_CALC_FILE (16) */
    	RECYCLED_CALC_FILE = 16,
        /* define AUTO_BACKUP_PATH (17) */
    	AUTO_BACKUP_PATH = 17,
        /* define SERVER_SENDER_IP (18) */
    	SERVER_SENDER_IP = 18,
        /* define BLACKLIST_FILE (19) */
        BLACKLIST_FILE = 19,
        /* define PARAM_LIC_TYPE (20) */
    	PARAM_LIC_TYPE = 20,
        /* define PARAM_INDEX_DIR (21) */
    	PARAM_INDEX_DIR = 21,
        /* define PARAM_MIRROR_BUFFER_PATH (22) */
    	PARAM_MIRROR_BUFFER_PATH = 22,

        //{{{{define STR_LAST (23)
    	STR_LAST = 23,
        //}}}}
    
        //{{{{define PARAM_INT_FIRST (0x1000)
        PARAM_INT_FIRST = 0x1000,
        //}}}}

        /* define PARAM_LIC_TABLES_COUNT (0x1000) */
    	PARAM_LIC_TABLES_COUNT = 0x1000,
        /* define PARAM_LIC_TAGS_COUNT (0x1001) */
    	PARAM_LIC_TAGS_COUNT = 0x1001,
        /* define PARAM_LIC_SCAN_COUNT (0x1002) */
    	PARAM_LIC_SCAN_COUNT = 0x1002,
        /* define PARAM_LIC_CALC_COUNT (0x1003) */
    	PARAM_LIC_CALC_COUNT = 0x1003,
        /* define PARAM_LIC_ARCHICVE_COUNT (0x1004) */
    	PARAM_LIC_ARCHICVE_COUNT = 0x1004,
        /* define PARAM_SERVER_IPC_SIZE (0x1005) */
    	PARAM_SERVER_IPC_SIZE = 0x1005,
        /* define PARAM_EQUATION_IPC_SIZE (0x1006) */
    	PARAM_EQUATION_IPC_SIZE = 0x1006,
        /* define PARAM_HASH_TABLE_SIZE (0x1007) */
    	PARAM_HASH_TABLE_SIZE = 0x1007,
        /* define PARAM_TAG_DELETE_TIMES (0x1008) */
    	PARAM_TAG_DELETE_TIMES = 0x1008,
        /* define PARAM_SERVER_PORT (0x1009) */
    	PARAM_SERVER_PORT = 0x1009,
        /* define PARAM_SERVER_SENDER_PORT (0x100a) */
    	PARAM_SERVER_SENDER_PORT = 0x100a,
        /* define PARAM_SERVER_RECEIVER_PORT (0x100b) */
    	PARAM_SERVER_RECEIVER_PORT = 0x100b,
        /* define PARAM_SERVER_MODE (0x100c) */
    	PARAM_SERVER_MODE = 0x100c,
        /* define PARAM_SERVER_CONNECTION_COUNT (0x100d) */
    	PARAM_SERVER_CONNECTION_COUNT = 0x100d,
        /* define PARAM_ARV_PAGES_NUMBER (0x100e) */
    	PARAM_ARV_PAGES_NUMBER = 0x100e,
        /* define PARAM_ARVEX_PAGES_NUMBER (0x100f) */
    	PARAM_ARVEX_PAGES_NUMBER = 0x100f,
        /* define PARAM_EXCEPTION_AT_SERVER (0x1010) */
    	PARAM_EXCEPTION_AT_SERVER = 0x1010,
        /* define PARAM_ARV_PAGE_RECYCLE_DELAY (0x1011) */
    	PARAM_ARV_PAGE_RECYCLE_DELAY = 0x1011,
        /* define PARAM_EX_ARCHIVE_SIZE (0x1012) */
        PARAM_EX_ARCHIVE_SIZE = 0x1012,
        /* define PARAM_ARCHIVE_BATCH_SIZE (0x1013) */
    	PARAM_ARCHIVE_BATCH_SIZE = 0x1013,
        /* define PARAM_DATAFILE_PAGESIZE (0x1014) */
    	PARAM_DATAFILE_PAGESIZE = 0x1014,
        /* define PARAM_ARV_ASYNC_QUEUE_NORMAL_DOOR (0x1015) */
    	PARAM_ARV_ASYNC_QUEUE_NORMAL_DOOR = 0x1015,
        /* define PARAM_INDEX_ALWAYS_IN_MEMORY (0x1016) */
    	PARAM_INDEX_ALWAYS_IN_MEMORY = 0x1016,
        /* define PARAM_DISK_MIN_REST_SIZE (0x1017) */
    	PARAM_DISK_MIN_REST_SIZE = 0x1017,
        /* define PARAM_MIN_SIZE_OF_ARCHIVE (0x1018) */
    	PARAM_MIN_SIZE_OF_ARCHIVE = 0x1018,
        /* define PARAM_DELAY_OF_AUTO_MERGE_OR_ARRANGE (0x1019) */
    	PARAM_DELAY_OF_AUTO_MERGE_OR_ARRANGE = 0x1019,
        /* define PARAM_START_OF_AUTO_MERGE_OR_ARRANGE (0x101a) */
    	PARAM_START_OF_AUTO_MERGE_OR_ARRANGE = 0x101a,
        /* define PARAM_STOP_OF_AUTO_MERGE_OR_ARRANGE (0x101b) */
    	PARAM_STOP_OF_AUTO_MERGE_OR_ARRANGE = 0x101b,
        /* define PARAM_START_OF_AUTO_BACKUP (0x101c) */
    	PARAM_START_OF_AUTO_BACKUP = 0x101c,
        /* define PARAM_STOP_OF_AUTO_BACKUP (0x101d) */
    	PARAM_STOP_OF_AUTO_BACKUP = 0x101d,
        /* define PARAM_MAX_LATENCY_OF_SNAPSHOT (0x101e) */
    	PARAM_MAX_LATENCY_OF_SNAPSHOT = 0x101e,
        /* define PARAM_PAGE_ALLOCATOR_RESERVE_SIZE (0x101f) */
    	PARAM_PAGE_ALLOCATOR_RESERVE_SIZE = 0x101f,
        /* define PARAM_INCLUDE_SNAPSHOT_IN_QUERY (0x1020) */
    	PARAM_INCLUDE_SNAPSHOT_IN_QUERY = 0x1020,
        /* define PARAM_LIC_BLOB_COUNT (0x1021) */
    	PARAM_LIC_BLOB_COUNT = 0x1021,
        /* define PARAM_MIRROR_BUFFER_SIZE (0x1022) */
    	PARAM_MIRROR_BUFFER_SIZE = 0x1022,
        /* define PARAM_BLOB_ARVEX_PAGES_NUMBER (0x1023) */
    	PARAM_BLOB_ARVEX_PAGES_NUMBER = 0x1023,
        /* define PARAM_MIRROR_EVENT_QUEUE_CAPACITY (0x1024) */
    	PARAM_MIRROR_EVENT_QUEUE_CAPACITY = 0x1024,
        /* define PARAM_NOTIFY_NOT_ENOUGH_SPACE (0x1025) */
    	PARAM_NOTIFY_NOT_ENOUGH_SPACE = 0x1025,
        /* define PARAM_ARCHIVE_FIXED_RANGE (0x1026) */
    	PARAM_ARCHIVE_FIXED_RANGE = 0x1026,
        /* define PARAM_ONE_CLINET_MAX_CONNECTION_COUNT (0x1027) */
        PARAM_ONE_CLINET_MAX_CONNECTION_COUNT = 0x1027,
        /* define PARAM_ARV_PAGES_CAPACITY (0x1028) */
        PARAM_ARV_PAGES_CAPACITY = 0x1028,
        /* define PARAM_ARVEX_PAGES_CAPACITY (0x1029) */
        PARAM_ARVEX_PAGES_CAPACITY=0x1029,
        /* define PARAM_BLOB_ARVEX_PAGES_CAPACITY (0x102a) */
        PARAM_BLOB_ARVEX_PAGES_CAPACITY = 0x102a,
        /* define PARAM_LOCKED_PAGES_MEM (0x102b) */
    	PARAM_LOCKED_PAGES_MEM = 0x102b,

        //{{{{define PARAM_INT_LAST (0x102c)
    	PARAM_INT_LAST = 0x102c
        //}}}}
    }
}
