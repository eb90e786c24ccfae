// Stand-in for the native RTDB client library (goldenapi.dll) and its server.
// The real library and server cannot be had here; this library keeps the server's state in
// memory, in the calling process, and answers the SDK's calls from it. Shared declarations.
#pragma once
#include <algorithm>
#include <cstdint>
#include <cstring>
#include <ctime>
#include <map>
#include <mutex>
#include <string>
#include <vector>

#define API extern "C" __attribute__((visibility("default")))

// Sizes, as in 001's Const/Sellelio_SysConst.cs.
enum
{
    TAG_SIZE = 80,
    DESC_SIZE = 100,
    UNIT_SIZE = 20,
    USER_SIZE = 20,
    SOURCE_SIZE = 256,
    INSTRUMENT_SIZE = 50,
    LOCATIONS_SIZE = 5,
    USERINT_SIZE = 2,
    USERREAL_SIZE = 2,
    EQUATION_SIZE = 2036,
    TYPE_NAME_SIZE = 21,
    PACK_OF_BASE_POINT = 74,
    PACK_OF_SCAN = 164,
    FILE_NAME_SIZE = 64,
    PATH_SIZE = 956,
    MAX_HOSTNAME_SIZE = 1024,
    MAX_EQUATION_SIZE = 63488,
};

// Layouts shared with 001's RTDB.Data.Client.Struct, field for field (natural alignment).
struct GoPoint
{
    char tag[TAG_SIZE];
    int32_t id;
    int32_t type;
    int32_t table;
    char desc[DESC_SIZE];
    char unit[UNIT_SIZE];
    uint8_t archive;
    int16_t digits;
    uint8_t shutdown;
    float lowlimit;
    float highlimit;
    uint8_t step;
    float typical;
    uint8_t compress;
    float compdev;
    float compdevpercent;
    int32_t comptimemax;
    int32_t comptimemin;
    float excdev;
    float excdevpercent;
    int32_t exctimemax;
    int32_t exctimemin;
    uint32_t classof;
    int32_t changedate;
    char changer[USER_SIZE];
    int32_t createdate;
    char creator[USER_SIZE];
    uint8_t mirror;
    uint8_t microsecond;
    uint32_t scanindex;
    uint32_t calcindex;
    uint32_t alarmindex;
    char table_dot_tag[TAG_SIZE * 2];
    uint8_t padding[PACK_OF_BASE_POINT];
};

struct GoScanPoint
{
    int32_t id;
    char source[SOURCE_SIZE];
    uint8_t scan;
    char instrument[INSTRUMENT_SIZE];
    int32_t locations[LOCATIONS_SIZE];
    int32_t userints[USERINT_SIZE];
    float userreals[USERREAL_SIZE];
    uint8_t padding[PACK_OF_SCAN];
};

struct GoCalcPoint
{
    int32_t id;
    char equation[EQUATION_SIZE];
    uint8_t trigger;
    uint8_t timecopy;
    int32_t period;
};

struct GoMaxCalcPoint
{
    int32_t id;
    char equation[MAX_EQUATION_SIZE];
    uint8_t trigger;
    uint8_t timecopy;
    int32_t period;
};

struct GoTable
{
    int32_t id;
    int32_t type;
    char name[TAG_SIZE];
    char desc[DESC_SIZE];
};

struct GoDataTypeField
{
    char name[TYPE_NAME_SIZE];
    int32_t type;
    int32_t length;
    char desc[DESC_SIZE];
};

struct GoHostConnectInfo
{
    char ipaddr[TAG_SIZE];
    int32_t port;
    char job[TAG_SIZE];
    int32_t job_time;
    int32_t connect_time;
    char client[MAX_HOSTNAME_SIZE];
    char process[TAG_SIZE];
    char user[USER_SIZE];
};

struct GoHeaderPage
{
    int32_t db_ver;
    int32_t data_ver;
    int32_t begin;
    int32_t end;
    int32_t begin_ms;
    int32_t end_ms;
    int32_t create_time;
    int32_t modify_time;
    int32_t merge_time;
    int32_t arrange_time;
    int32_t reindex_time;
    int32_t backup_time;
    int64_t rated_capacity;
    int64_t capacity;
    int64_t size;
    int64_t ex_capacity;
    uint8_t is_main;
    uint8_t page_size;
    uint8_t id_or_count;
    uint8_t auto_merge;
    uint8_t auto_arrange;
    uint8_t merged;
    uint8_t arranged;
    uint8_t reserved_1;
    char file_name[FILE_NAME_SIZE];
    int32_t crc32;
    uint8_t ids;
};

// Value types, as in 002's Model/Base/DataType.cs.
enum DataType
{
    DT_BOOL = 0, DT_UINT8, DT_INT8, DT_CHAR, DT_UINT16, DT_INT16, DT_UINT32, DT_INT32, DT_INT64,
    DT_REAL16, DT_REAL32, DT_REAL64, DT_COOR, DT_STRING, DT_BLOB, DT_NAMED_T, DT_DATETIME
};

inline bool is_int_type(int t) { return t >= DT_BOOL && t <= DT_INT64; }
inline bool is_float_type(int t) { return t >= DT_REAL16 && t <= DT_REAL64; }
inline bool is_bytes_type(int t) { return t == DT_STRING || t == DT_BLOB || t == DT_NAMED_T || t == DT_DATETIME; }

// What a call reads or writes, and the point types it fits.
enum Kind { K_NUMBER, K_COOR, K_BYTES, K_DATETIME, K_NAMED, K_ANY };

inline bool fits(int type, Kind kind)
{
    switch (kind)
    {
    case K_NUMBER: return is_int_type(type) || is_float_type(type);
    case K_COOR: return type == DT_COOR;
    case K_BYTES: return type == DT_STRING || type == DT_BLOB;
    case K_DATETIME: return type == DT_DATETIME;
    case K_NAMED: return type == DT_NAMED_T;
    default: return true;
    }
}

// Privileges, as in 001's Enum/Sellelio_UserPermission.cs.
enum Priv { PRIV_NO = -1, PRIV_RO = 0, PRIV_DW = 1, PRIV_TA = 2, PRIV_SA = 3 };

// Result codes. 0 is success; each code has a text in go_format_message.
enum : uint32_t
{
    GO_OK = 0,
    E_INVALID_PARAM = 0xFFFF0028u,          // 4294901800, BaseImpl/HistorianImpl use it for bad arguments
    E_INVALID_HANDLE = 0xFFFF0001u,
    E_NOT_LOGGED_IN = 0xFFFF0002u,
    E_LOGIN_FAILED = 0xFFFF0003u,           // unknown user or wrong password
    E_NO_PRIVILEGE = 0xFFFF0004u,
    E_USER_EXISTS = 0xFFFF0005u,
    E_USER_NOT_FOUND = 0xFFFF0006u,
    E_BUFFER_TOO_SMALL = 0xFFFF0007u,
    E_FILE_ERROR = 0xFFFF0008u,
    E_NOT_FOUND = 0xFFFF0009u,
    E_EXISTS = 0xFFFF000Au,
    E_TABLE_NOT_FOUND = 0xFFFF1001u,
    E_TABLE_EXISTS = 0xFFFF1002u,
    E_POINT_NOT_FOUND = 0xFFFF1003u,
    E_TAG_EXISTS = 0xFFFF1004u,
    E_TYPE_MISMATCH = 0xFFFF1005u,          // a value of the wrong kind for the point
    E_NAMED_TYPE_NOT_FOUND = 0xFFFF1006u,
    E_NAMED_TYPE_EXISTS = 0xFFFF1007u,
    E_FIELD_NOT_FOUND = 0xFFFF1008u,
    E_NAMED_TYPE_IN_USE = 0xFFFF1009u,
    E_NOT_CALC_POINT = 0xFFFF100Au,
    E_HIS_POINT_NOT_FOUND = 0xFFFF2001u,    // HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND
    E_HIS_NO_DATA = 0xFFFF2002u,            // HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND
    E_FILTER_SYNTAX = 0xFFFF2003u,
    E_HIS_VALUE_EXISTS = 0xFFFF2004u,
    E_HIS_QUEUED = 0xFFFF2007u,             // 4294909959: accepted and queued, which callers count as success
    E_ARCHIVE_NOT_FOUND = 0xFFFF3001u,
    E_ARCHIVE_EXISTS = 0xFFFF3002u,
    E_ARCHIVE_ACTIVE = 0xFFFF3003u,
};

// Each source file registers the texts of the codes it returns:
//   static Messages messages({{E_X, "text"}, ...});
struct Messages
{
    Messages(std::initializer_list<std::pair<const uint32_t, const char*>> texts);
};
const char* message_text(uint32_t code);

// One archived value or snapshot. Numbers go in value (floats) or state (integers); coor points
// use x and y; string, blob, datetime and named-type points keep their bytes.
struct Value
{
    int32_t sec = 0;
    int16_t ms = 0;
    double value = 0;
    int64_t state = 0;
    float x = 0, y = 0;
    int16_t quality = 0;
    std::vector<uint8_t> bytes;
};

// Stores a number as a point of this type keeps it: integer types in state, real types in value;
// each also fills the other.
inline void put_number(Value& v, int type, double value, int64_t state)
{
    if (is_int_type(type)) v.value = (double)(v.state = state);
    else v.state = (int64_t)(v.value = value);
}

inline bool value_before(const Value& a, const Value& b)
{
    return a.sec != b.sec ? a.sec < b.sec : a.ms < b.ms;
}

struct User
{
    std::string name, password;
    int priv = PRIV_RO;
};

struct Connection
{
    int handle = 0;
    std::string host;
    int port = 0;
    std::string user;           // empty until login
    int priv = PRIV_NO;
    int32_t connect_time = 0;
    int32_t job_time = 0;
    std::string job;
};

struct Table
{
    int id = 0;
    int type = 0;
    std::string name, desc;
};

struct Point
{
    GoPoint base{};
    GoScanPoint scan{};
    std::string equation;        // calc part (from GoCalcPoint or GoMaxCalcPoint)
    uint8_t trigger = 0, timecopy = 0;
    int32_t period = 0;
    bool max_calc = false;       // inserted through gob_insert_max_point
    std::string named_type;      // type name of a named-type point
    Value snapshot;              // current value
};

struct NamedType
{
    std::string name, desc;
    std::vector<GoDataTypeField> fields;
};

// The whole server. Every entry point locks mu; it is recursive because callbacks run inside the
// call that causes them and may call back in.
struct Server
{
    std::recursive_mutex mu;
    std::map<std::string, User> users;
    std::map<int, Connection> connections;
    int next_handle = 1;
    std::map<int, Table> tables;
    int next_table_id = 1;
    std::map<int, Point> points;
    std::map<int, Point> recycled;
    int next_point_id = 1;
    std::map<std::string, NamedType> named_types;     // key: lower-case name
    std::vector<NamedType> recycled_named_types;
    std::map<int, std::vector<Value>> archive;        // archived values of each point, in time order
    Server();
};

Server& server();

#define LOCK std::lock_guard<std::recursive_mutex> lock_(server().mu)

// The logged-in connection of a handle, or null.
Connection* logged_in(int handle);
// Returns GO_OK, E_INVALID_HANDLE or E_NOT_LOGGED_IN for a handle.
uint32_t check_handle(int handle);
Point* find_point(int id);
Table* find_table(int id);
Table* find_table(const std::string& name);
// Stores a new point (base.cpp): checks its table and unique tag, hands out its id.
uint32_t add_point(int handle, Point& p);
// Reports a tag change (what: 002's TagChangeReason) to every tag subscriber (base.cpp).
void notify_tags(const std::vector<int>& ids, int what);

inline int32_t now_sec() { return (int32_t)time(nullptr); }

inline std::string lower(std::string s)
{
    std::transform(s.begin(), s.end(), s.begin(), [](unsigned char c) { return (char)tolower(c); });
    return s;
}

// Copies s into a fixed-size buffer, always terminated.
inline void copy_str(char* dst, size_t size, const std::string& s)
{
    if (size == 0) return;
    size_t n = std::min(size - 1, s.size());
    memcpy(dst, s.data(), n);
    dst[n] = 0;
}

template <size_t N> inline std::string str_of(const char (&buf)[N])
{
    return std::string(buf, strnlen(buf, N));
}
