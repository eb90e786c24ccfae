// Stand-in for the native RTDB client library (goldenapi.dll) and its server: connections, users,
// authorizations, blacklists, server settings, messages and the server's file system (the go_
// calls of ServerImpl and the connection pool). See goldenapi.h.
// The server runs in this process, so "the server's file system" is this machine's.
#include "goldenapi.h"
#include <dirent.h>
#include <sys/stat.h>
#include <unistd.h>
#include <cerrno>
#include <cstdio>

enum : uint32_t
{
    E_NO_SUCH_CONNECTION = 0xFFFF0100u,
    E_PATH_NOT_OPEN = 0xFFFF0101u,
    E_PATH_END = 0xFFFF0102u,
    E_WRONG_PASSWORD = 0xFFFF0103u,
};

static Messages messages({
    {E_NO_SUCH_CONNECTION, "连接不存在"},
    {E_PATH_NOT_OPEN, "尚未打开路径"},
    {E_PATH_END, "路径下已没有更多条目"},
    {E_WRONG_PASSWORD, "原密码错误"},
});

// Largest blob value the server takes, in bytes.
static const int32_t MAX_BLOB_LEN = 1024;
// Integer setting that holds how many connections one client may open; the pool reads it.
static const int PARAM_ONE_CLIENT_MAX_CONNECTION_COUNT = 0x1027;

// An address range with a privilege (authorization) or without one (blacklist).
struct AddrRule
{
    std::string addr, mask, desc;
    int priv = PRIV_NO;
};

// Entries of the folder a connection has opened with go_open_path, read one by one.
struct Listing
{
    std::string dir;
    std::vector<std::string> names;
    size_t next = 0;
};

static std::vector<AddrRule> authorizations, blacklists;
static std::map<int, std::string> str_settings;
static std::map<int, uint32_t> int_settings{{PARAM_ONE_CLIENT_MAX_CONNECTION_COUNT, 100}};
static std::map<int, Listing> listings;
// The reconnect option of go_set_option. Connections to the stand-in live in this process and
// never drop, so the option is only kept.
static int reconnect_option = 0;

// Checks that the handle is logged in with at least the given privilege.
static uint32_t need_priv(int handle, int priv)
{
    if (uint32_t r = check_handle(handle)) return r;
    return logged_in(handle)->priv < priv ? E_NO_PRIVILEGE : GO_OK;
}

static bool valid_priv(int priv) { return priv >= PRIV_RO && priv <= PRIV_SA; }

static User* find_user(const char* name)
{
    auto it = server().users.find(name ? name : "");
    return it == server().users.end() ? nullptr : &it->second;
}

static bool valid_text(const char* s, size_t size) { return s && *s && strlen(s) < size; }

// ---- Connections ----

API uint32_t go_judge_connect_status(int handle)
{
    LOCK;
    return check_handle(handle);
}

API uint32_t go_connection_count(int handle, int32_t* count)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    *count = 0;
    for (auto& c : server().connections) *count += !c.second.user.empty();
    return GO_OK;
}

// count: on entry the room in sockets, on return the number of logged-in connections written.
API uint32_t go_get_connections(int handle, int32_t* sockets, int32_t* count)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    int n = 0;
    for (auto& c : server().connections)
        if (!c.second.user.empty() && n < *count) sockets[n++] = c.first;
    *count = n;
    return GO_OK;
}

API uint32_t go_get_connection_info(int handle, int32_t socket, GoHostConnectInfo* info)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    auto it = server().connections.find(socket);
    if (it == server().connections.end()) return E_NO_SUCH_CONNECTION;
    const Connection& c = it->second;
    memset(info, 0, sizeof *info);
    copy_str(info->ipaddr, sizeof info->ipaddr, c.host);
    info->port = c.port;
    copy_str(info->job, sizeof info->job, c.job);
    info->job_time = c.job_time;
    info->connect_time = c.connect_time;
    gethostname(info->client, sizeof info->client - 1);
    copy_str(info->process, sizeof info->process, program_invocation_short_name);
    copy_str(info->user, sizeof info->user, c.user);
    return GO_OK;
}

API uint32_t go_kill_connection(int handle, int32_t socket)
{
    LOCK;
    if (uint32_t r = need_priv(handle, PRIV_SA)) return r;
    if (!server().connections.erase(socket)) return E_NO_SUCH_CONNECTION;
    listings.erase(socket);
    return GO_OK;
}

API uint32_t go_set_option(int32_t type, int32_t value)
{
    LOCK;
    if (type != 0 || (value != 0 && value != 1)) return E_INVALID_PARAM;
    reconnect_option = value;
    return GO_OK;
}

// ---- Users ----

API uint32_t go_add_user(int handle, const char* user, const char* password, int32_t priv)
{
    LOCK;
    if (uint32_t r = need_priv(handle, PRIV_SA)) return r;
    if (!valid_text(user, USER_SIZE) || !valid_text(password, USER_SIZE) || !valid_priv(priv))
        return E_INVALID_PARAM;
    if (find_user(user)) return E_USER_EXISTS;
    server().users[user] = User{user, password, priv};
    return GO_OK;
}

API uint32_t go_remove_user(int handle, const char* user)
{
    LOCK;
    if (uint32_t r = need_priv(handle, PRIV_SA)) return r;
    return server().users.erase(user ? user : "") ? GO_OK : E_USER_NOT_FOUND;
}

API uint32_t go_change_password(int handle, const char* user, const char* password)
{
    LOCK;
    if (uint32_t r = need_priv(handle, PRIV_SA)) return r;
    User* u = find_user(user);
    if (!u) return E_USER_NOT_FOUND;
    if (!valid_text(password, USER_SIZE)) return E_INVALID_PARAM;
    u->password = password;
    return GO_OK;
}

// Any logged-in user may change its own password, given the old one.
API uint32_t go_change_my_password(int handle, const char* old_pwd, const char* new_pwd)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    User* u = find_user(logged_in(handle)->user.c_str());
    if (!u) return E_USER_NOT_FOUND;
    if (u->password != (old_pwd ? old_pwd : "")) return E_WRONG_PASSWORD;
    if (!valid_text(new_pwd, USER_SIZE)) return E_INVALID_PARAM;
    u->password = new_pwd;
    return GO_OK;
}

// A new privilege applies from the user's next login.
API uint32_t go_change_priv(int handle, const char* user, int32_t priv)
{
    LOCK;
    if (uint32_t r = need_priv(handle, PRIV_SA)) return r;
    User* u = find_user(user);
    if (!u) return E_USER_NOT_FOUND;
    if (!valid_priv(priv)) return E_INVALID_PARAM;
    u->priv = priv;
    return GO_OK;
}

// count: on entry the room in users (each USER_SIZE bytes) and privs, on return the number filled.
API uint32_t go_get_users(int handle, int32_t* count, char** users, int32_t* privs)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    int n = 0;
    for (auto& u : server().users)
    {
        if (n == *count) break;
        copy_str(users[n], USER_SIZE, u.second.name);
        privs[n++] = u.second.priv;
    }
    *count = n;
    return GO_OK;
}

// ---- Authorizations and blacklists: address ranges keyed by address and mask ----

static AddrRule* find_rule(std::vector<AddrRule>& list, const char* addr, const char* mask)
{
    for (auto& rule : list)
        if (rule.addr == (addr ? addr : "") && rule.mask == (mask ? mask : "")) return &rule;
    return nullptr;
}

static uint32_t check_rule(const char* addr, const char* mask, int priv, const char* desc)
{
    if (!valid_text(addr, TAG_SIZE) || !valid_text(mask, TAG_SIZE) || !valid_priv(priv)) return E_INVALID_PARAM;
    return desc && strlen(desc) >= DESC_SIZE ? E_INVALID_PARAM : GO_OK;
}

static uint32_t add_rule(int handle, std::vector<AddrRule>& list, const char* addr, const char* mask, int priv,
                         const char* desc)
{
    if (uint32_t r = need_priv(handle, PRIV_SA)) return r;
    if (uint32_t r = check_rule(addr, mask, priv, desc)) return r;
    if (find_rule(list, addr, mask)) return E_EXISTS;
    list.push_back(AddrRule{addr, mask, desc ? desc : "", priv});
    return GO_OK;
}

static uint32_t update_rule(int handle, std::vector<AddrRule>& list, const char* old_addr, const char* old_mask,
                            const char* addr, const char* mask, int priv, const char* desc)
{
    if (uint32_t r = need_priv(handle, PRIV_SA)) return r;
    AddrRule* rule = find_rule(list, old_addr, old_mask);
    if (!rule) return E_NOT_FOUND;
    if (uint32_t r = check_rule(addr, mask, priv, desc)) return r;
    AddrRule* other = find_rule(list, addr, mask);
    if (other && other != rule) return E_EXISTS;
    *rule = AddrRule{addr, mask, desc ? desc : "", priv};
    return GO_OK;
}

static uint32_t remove_rule(int handle, std::vector<AddrRule>& list, const char* addr, const char* mask)
{
    if (uint32_t r = need_priv(handle, PRIV_SA)) return r;
    AddrRule* rule = find_rule(list, addr, mask);
    if (!rule) return E_NOT_FOUND;
    list.erase(list.begin() + (rule - list.data()));
    return GO_OK;
}

// count: on entry the room in the arrays, on return the number of rules written.
static uint32_t get_rules(int handle, std::vector<AddrRule>& list, char** addrs, char** masks, int32_t* privs,
                          char** descs, int32_t* count)
{
    if (uint32_t r = check_handle(handle)) return r;
    int n = std::max(0, std::min<int>(*count, (int)list.size()));
    for (int i = 0; i < n; i++)
    {
        copy_str(addrs[i], TAG_SIZE, list[i].addr);
        copy_str(masks[i], TAG_SIZE, list[i].mask);
        copy_str(descs[i], DESC_SIZE, list[i].desc);
        if (privs) privs[i] = list[i].priv;
    }
    *count = n;
    return GO_OK;
}

API uint32_t go_add_authorization(int handle, const char* addr, const char* mask, int32_t priv, const char* desc)
{
    LOCK;
    return add_rule(handle, authorizations, addr, mask, priv, desc);
}

API uint32_t go_update_authorization(int handle, const char* old_addr, const char* old_mask, const char* addr,
                                     const char* mask, int32_t priv, const char* desc)
{
    LOCK;
    return update_rule(handle, authorizations, old_addr, old_mask, addr, mask, priv, desc);
}

API uint32_t go_remove_authorization(int handle, const char* addr, const char* mask)
{
    LOCK;
    return remove_rule(handle, authorizations, addr, mask);
}

API uint32_t go_get_authorizations(int handle, char** addrs, char** masks, int32_t* privs, char** descs,
                                   int32_t* count)
{
    LOCK;
    return get_rules(handle, authorizations, addrs, masks, privs, descs, count);
}

// Blacklist entries carry no privilege; they are stored with RO so the shared checks pass.
API uint32_t go_add_blacklist(int handle, const char* addr, const char* mask, const char* desc)
{
    LOCK;
    return add_rule(handle, blacklists, addr, mask, PRIV_RO, desc);
}

API uint32_t go_update_blacklist(int handle, const char* old_addr, const char* old_mask, const char* addr,
                                 const char* mask, const char* desc)
{
    LOCK;
    return update_rule(handle, blacklists, old_addr, old_mask, addr, mask, PRIV_RO, desc);
}

API uint32_t go_remove_blacklist(int handle, const char* addr, const char* mask)
{
    LOCK;
    return remove_rule(handle, blacklists, addr, mask);
}

API uint32_t go_get_blacklist(int handle, char** addrs, char** masks, char** descs, int32_t* count)
{
    LOCK;
    return get_rules(handle, blacklists, addrs, masks, nullptr, descs, count);
}

// ---- Host time, jobs, qualities and settings ----

API uint32_t go_host_time(int handle, int32_t* hosttime)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    *hosttime = now_sec();
    return GO_OK;
}

// The server's big jobs (BigJobName in the SDK): name and description of each. An unknown id
// gives empty texts.
API void go_job_message(int32_t job_id, char* desc, char* name, int32_t size)
{
    static const std::map<int, std::pair<const char*, const char*>> jobs{
        {1, {"MERGE", "合并附属文件到主文件"}},   {2, {"ARRANGE", "整理存档文件"}},
        {3, {"REINDEX", "重建索引"}},             {4, {"BACKUP", "备份存档文件"}},
        {5, {"REACTIVE", "激活为活动存档"}},      {11, {"COMPUTE", "补算历史数据"}},
        {21, {"UPDATE_TABLE", "修改表名称"}},     {22, {"REMOVE_TABLE", "删除表"}},
    };
    if (size <= 0) return;
    auto it = jobs.find(job_id);
    copy_str(name, size, it == jobs.end() ? "" : it->second.first);
    copy_str(desc, size, it == jobs.end() ? "" : it->second.second);
}

// Text of each quality (Quality in the SDK): the low codes by name, then OPC and user qualities
// with their number within the range. lens: on entry the room in each definition, on return the
// length written.
API uint32_t go_format_quality(int handle, int32_t* count, const uint16_t* qualities, char** definitions,
                               int32_t* lens)
{
    static const char* names[] = {"GOOD", "NODATA", "CREATED", "SHUTDOWN", "CALCOFF", "BAD", "DIVBYZERO", "REMOVED"};
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    if (*count < 0 || !qualities || !definitions || !lens) return E_INVALID_PARAM;
    for (int i = 0; i < *count; i++)
    {
        unsigned q = qualities[i];
        char text[32];
        if (q < 8) snprintf(text, sizeof text, "%s", names[q]);
        else if (q >= 0x200) snprintf(text, sizeof text, "USER+%u", q - 0x200);
        else if (q >= 0x100) snprintf(text, sizeof text, "OPC+%u", q - 0x100);
        else snprintf(text, sizeof text, "UNKNOWN(%u)", q);
        copy_str(definitions[i], lens[i], text);
        lens[i] = (int32_t)strnlen(definitions[i], lens[i]);
    }
    return GO_OK;
}

API uint32_t go_get_max_blob_len(int handle, int32_t* len)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    *len = MAX_BLOB_LEN;
    return GO_OK;
}

// Settings (DBParamIndex in the SDK): text ones from 0 to 22, integer ones from 0x1000 to 0x102b,
// kept per index; a setting never written reads as empty or 0. Writing needs SA.
static bool str_index(int index) { return index >= 0 && index < 23; }
static bool int_index(int index) { return index >= 0x1000 && index < 0x102c; }

API uint32_t go_get_db_info1(int handle, int32_t index, char* str, int32_t size)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    if (!str_index(index) || size <= 0) return E_INVALID_PARAM;
    const std::string& value = str_settings[index];
    if ((int)value.size() >= size) return E_BUFFER_TOO_SMALL;
    copy_str(str, size, value);
    return GO_OK;
}

API uint32_t go_get_db_info2(int handle, int32_t index, uint32_t* value)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    if (!int_index(index)) return E_INVALID_PARAM;
    *value = int_settings[index];
    return GO_OK;
}

API uint32_t go_set_db_info1(int handle, int32_t index, const char* str)
{
    LOCK;
    if (uint32_t r = need_priv(handle, PRIV_SA)) return r;
    if (!str_index(index) || !str) return E_INVALID_PARAM;
    str_settings[index] = str;
    return GO_OK;
}

API uint32_t go_set_db_info2(int handle, int32_t index, uint32_t value)
{
    LOCK;
    if (uint32_t r = need_priv(handle, PRIV_SA)) return r;
    if (!int_index(index)) return E_INVALID_PARAM;
    int_settings[index] = value;
    return GO_OK;
}

// ---- The server's file system ----

// The server's machine has one file system with a single root.
API uint32_t go_get_logical_drivers(int handle, char* drivers)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    copy_str(drivers, PATH_SIZE, "/");
    return GO_OK;
}

// Lists the folder's entries (without "." and "..") in name order for go_read_path.
API uint32_t go_open_path(int handle, const char* dir)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    DIR* d = dir ? opendir(dir) : nullptr;
    if (!d) return E_FILE_ERROR;
    Listing listing;
    listing.dir = dir;
    while (dirent* e = readdir(d))
        if (strcmp(e->d_name, ".") != 0 && strcmp(e->d_name, "..") != 0) listing.names.push_back(e->d_name);
    closedir(d);
    std::sort(listing.names.begin(), listing.names.end());
    listings[handle] = listing;
    return GO_OK;
}

// The next entry of the open folder: its name, whether it is a folder, its times (the file
// system keeps no creation time, so the status change time stands for it) and its size.
API uint32_t go_read_path(int handle, char* path, int16_t* is_dir, int32_t* atime, int32_t* ctime,
                          int32_t* mtime, int64_t* size)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    auto it = listings.find(handle);
    if (it == listings.end()) return E_PATH_NOT_OPEN;
    Listing& listing = it->second;
    if (listing.next == listing.names.size()) return E_PATH_END;
    const std::string& name = listing.names[listing.next++];
    struct stat st;
    if (stat((listing.dir + "/" + name).c_str(), &st) != 0) return E_FILE_ERROR;
    copy_str(path, PATH_SIZE, name);
    *is_dir = S_ISDIR(st.st_mode) ? 1 : 0;
    *atime = (int32_t)st.st_atime;
    *ctime = (int32_t)st.st_ctime;
    *mtime = (int32_t)st.st_mtime;
    *size = S_ISDIR(st.st_mode) ? 0 : st.st_size;
    return GO_OK;
}

API uint32_t go_close_path(int handle)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    return listings.erase(handle) ? (uint32_t)GO_OK : E_PATH_NOT_OPEN;
}

API uint32_t go_mkdir(int handle, const char* dir)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    return dir && mkdir(dir, 0777) == 0 ? GO_OK : E_FILE_ERROR;
}

API uint32_t go_get_file_size(int handle, const char* file, int64_t* size)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    struct stat st;
    if (!file || stat(file, &st) != 0 || !S_ISREG(st.st_mode)) return E_FILE_ERROR;
    *size = st.st_size;
    return GO_OK;
}

// size: on entry the byte count wanted (data holds that many and a terminator), on return the
// bytes read from pos.
API uint32_t go_read_file(int handle, const char* file, char* data, int64_t pos, int64_t* size)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    if (pos < 0 || *size < 0) return E_INVALID_PARAM;
    FILE* f = file ? fopen(file, "rb") : nullptr;
    if (!f) return E_FILE_ERROR;
    size_t n = 0;
    if (fseeko(f, pos, SEEK_SET) == 0) n = fread(data, 1, (size_t)*size, f);
    fclose(f);
    data[n] = 0;
    *size = (int64_t)n;
    return GO_OK;
}
