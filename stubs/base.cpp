// Stand-in for the native RTDB client library (goldenapi.dll) and its server: tables and points
// (the gob_ calls of BaseImpl). See goldenapi.h.
#include "goldenapi.h"

// Changes reported to tag subscribers, as in 002's TagChangeReason.
enum { TAG_CREATED = 1, TAG_UPDATED, TAG_REMOVED, TAG_RECOVERED, TAG_PURGED, TAB_UPDATED, TAB_REMOVED };

API uint32_t gob_append_table(int handle, GoTable* field)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    std::string name = str_of(field->name);
    if (name.empty()) return E_INVALID_PARAM;
    if (find_table(name)) return E_TABLE_EXISTS;
    Table t;
    t.id = server().next_table_id++;
    t.type = field->type;
    t.name = name;
    t.desc = str_of(field->desc);
    server().tables[t.id] = t;
    field->id = t.id;
    return GO_OK;
}

// Stores a new point: checks its table and that its tag is unique there, hands out its id and
// fills in the parts the server owns.
uint32_t add_point(int handle, Point& p)
{
    Table* table = find_table(p.base.table);
    if (!table) return E_TABLE_NOT_FOUND;
    std::string tag = str_of(p.base.tag);
    if (tag.empty()) return E_INVALID_PARAM;
    for (auto& other : server().points)
        if (other.second.base.table == table->id && lower(str_of(other.second.base.tag)) == lower(tag))
            return E_TAG_EXISTS;
    int id = server().next_point_id++;
    p.base.id = p.scan.id = id;
    copy_str(p.base.table_dot_tag, sizeof p.base.table_dot_tag, table->name + "." + tag);
    p.base.createdate = p.base.changedate = now_sec();
    copy_str(p.base.creator, sizeof p.base.creator, server().connections[handle].user);
    copy_str(p.base.changer, sizeof p.base.changer, server().connections[handle].user);
    p.snapshot.sec = 0;
    server().points[id] = p;
    notify_tags({id}, TAG_CREATED);
    return GO_OK;
}

API uint32_t gob_insert_point(int handle, GoPoint* base, GoScanPoint* scan, GoCalcPoint* calc)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    Point p;
    p.base = *base;
    p.scan = *scan;
    p.equation = str_of(calc->equation);
    p.trigger = calc->trigger;
    p.timecopy = calc->timecopy;
    p.period = calc->period;
    if (uint32_t r = add_point(handle, p)) return r;
    base->id = scan->id = calc->id = p.base.id;
    return GO_OK;
}

// Tag-change subscribers: the callback registered by each connection handle.
typedef uint32_t (*TagsChange)(int32_t count, const int32_t* ids, int32_t what);
static std::map<int, TagsChange> subscribers;

// Reports a change (what: 002's TagChangeReason) of the given points or tables to every
// subscriber, from inside the call that causes it.
void notify_tags(const std::vector<int>& ids, int what)
{
    if (ids.empty()) return;
    std::map<int, TagsChange> now = subscribers;
    for (auto& s : now) s.second((int32_t)ids.size(), ids.data(), what);
}

API uint32_t gob_subscribe_tags(int handle, TagsChange callback)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    if (!callback) return E_INVALID_PARAM;
    subscribers[handle] = callback;
    return GO_OK;
}

API uint32_t gob_cancel_subscribe_tags(int handle)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    if (!subscribers.erase(handle)) return E_NOT_FOUND;
    return GO_OK;
}
