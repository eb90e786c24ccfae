// Stand-in for the native RTDB client library (goldenapi.dll) and its server: the server's
// state, handles, login and error texts. See goldenapi.h.
#include "goldenapi.h"

static std::map<uint32_t, const char*>& texts()
{
    static std::map<uint32_t, const char*> map;
    return map;
}

Messages::Messages(std::initializer_list<std::pair<const uint32_t, const char*>> list)
{
    for (auto& item : list) texts()[item.first] = item.second;
}

const char* message_text(uint32_t code)
{
    auto it = texts().find(code);
    return it == texts().end() ? "" : it->second;
}

static Messages messages({
    {GO_OK, "操作成功"},
    {E_INVALID_PARAM, "参数无效"},
    {E_INVALID_HANDLE, "无效的连接句柄"},
    {E_NOT_LOGGED_IN, "连接尚未登录"},
    {E_LOGIN_FAILED, "用户名或密码错误"},
    {E_NO_PRIVILEGE, "权限不足"},
    {E_USER_EXISTS, "用户已存在"},
    {E_USER_NOT_FOUND, "用户不存在"},
    {E_BUFFER_TOO_SMALL, "缓冲区太小"},
    {E_FILE_ERROR, "文件或目录操作失败"},
    {E_NOT_FOUND, "对象不存在"},
    {E_EXISTS, "对象已存在"},
    {E_TABLE_NOT_FOUND, "表不存在"},
    {E_TABLE_EXISTS, "表已存在"},
    {E_POINT_NOT_FOUND, "标签点不存在"},
    {E_TAG_EXISTS, "表中已有同名标签点"},
    {E_TYPE_MISMATCH, "数据类型与标签点不符"},
    {E_NAMED_TYPE_NOT_FOUND, "自定义类型不存在"},
    {E_NAMED_TYPE_EXISTS, "自定义类型已存在"},
    {E_FIELD_NOT_FOUND, "自定义类型中没有该字段"},
    {E_NAMED_TYPE_IN_USE, "自定义类型正被标签点使用"},
    {E_NOT_CALC_POINT, "不是计算点"},
    {E_HIS_POINT_NOT_FOUND, "历史数据中没有该标签点"},
    {E_HIS_NO_DATA, "时间范围内没有数据"},
    {E_FILTER_SYNTAX, "过滤条件语法错误"},
    {E_HIS_VALUE_EXISTS, "该时间已有历史数据"},
    {E_HIS_QUEUED, "数据已进入队列"},
    {E_ARCHIVE_NOT_FOUND, "存档文件不存在"},
    {E_ARCHIVE_EXISTS, "存档文件已存在"},
    {E_ARCHIVE_ACTIVE, "存档文件正在使用"},
});

// The server starts with one administrator account: user admin, password admin.
Server::Server()
{
    users["admin"] = User{"admin", "admin", PRIV_SA};
}

Server& server()
{
    static Server instance;
    return instance;
}

uint32_t check_handle(int handle)
{
    auto it = server().connections.find(handle);
    if (it == server().connections.end()) return E_INVALID_HANDLE;
    if (it->second.user.empty()) return E_NOT_LOGGED_IN;
    return GO_OK;
}

Connection* logged_in(int handle)
{
    if (check_handle(handle) != GO_OK) return nullptr;
    return &server().connections[handle];
}

Point* find_point(int id)
{
    auto it = server().points.find(id);
    return it == server().points.end() ? nullptr : &it->second;
}

Table* find_table(int id)
{
    auto it = server().tables.find(id);
    return it == server().tables.end() ? nullptr : &it->second;
}

Table* find_table(const std::string& name)
{
    for (auto& t : server().tables)
        if (lower(t.second.name) == lower(name)) return &t.second;
    return nullptr;
}

API uint32_t go_connect(const char* hostname, int port, int* handle)
{
    LOCK;
    if (hostname == nullptr || *hostname == 0 || port <= 0) return E_INVALID_PARAM;
    Connection c;
    c.handle = server().next_handle++;
    c.host = hostname;
    c.port = port;
    c.connect_time = c.job_time = now_sec();
    c.job = "connect";
    server().connections[c.handle] = c;
    *handle = c.handle;
    return GO_OK;
}

API uint32_t go_login(int handle, const char* user, const char* password, int* priv)
{
    LOCK;
    auto it = server().connections.find(handle);
    if (it == server().connections.end()) return E_INVALID_HANDLE;
    auto u = server().users.find(user ? user : "");
    if (u == server().users.end() || u->second.password != (password ? password : ""))
        return E_LOGIN_FAILED;
    it->second.user = u->second.name;
    it->second.priv = u->second.priv;
    it->second.job = "login";
    it->second.job_time = now_sec();
    *priv = u->second.priv;
    return GO_OK;
}

API uint32_t go_disconnect(int handle)
{
    LOCK;
    return server().connections.erase(handle) ? GO_OK : E_INVALID_HANDLE;
}

API void go_format_message(uint32_t ecode, char* message, char* name, int size)
{
    if (size <= 0) return;
    char code[32];
    snprintf(code, sizeof code, "0x%08X", ecode);
    if (message) copy_str(message, size, message_text(ecode));
    if (name) copy_str(name, size, code);
}
