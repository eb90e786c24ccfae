// Stand-in for the native RTDB client library (goldenapi.dll) and its server: tables, points,
// search and sort, the recycle bin and tag-change subscription (the gob_ calls of BaseImpl).
// See goldenapi.h.
#include "goldenapi.h"
#include <cmath>
#include <sstream>

// Changes reported to tag subscribers, as in 002's TagChangeReason.
enum { TAG_CREATED = 1, TAG_UPDATED, TAG_REMOVED, TAG_RECOVERED, TAG_PURGED, TAB_UPDATED, TAB_REMOVED };
// Sort flags of gob_sort_points, as in 002's TagSortFlag; search orders, as in 002's DataSort.
enum { SORT_DESCEND = 1, SORT_CASE_SENSITIVE = 2, SORT_RECYCLED = 4 };
enum { BY_TABLE = 0, BY_TAG = 1, BY_ID = 2 };

enum : uint32_t
{
    E_NOT_RECYCLED = 0xFFFF1101u,
    E_BAD_SEARCH_MASK = 0xFFFF1102u,
    E_BAD_FIELD_INDEX = 0xFFFF1103u,
};

static Messages messages({
    {E_NOT_RECYCLED, "回收站中没有该标签点"},
    {E_BAD_SEARCH_MASK, "无效的搜索掩码"},
    {E_BAD_FIELD_INDEX, "无效的属性索引"},
});

static std::string str(const char* s) { return s ? s : ""; }

// Name of a point's table; a recycled point whose table is gone keeps the name it had.
static std::string table_name_of(const Point& p)
{
    if (Table* t = find_table(p.base.table)) return t->name;
    std::string full = str_of(p.base.table_dot_tag);
    return full.substr(0, full.find('.'));
}

static void set_full_name(Point& p)
{
    copy_str(p.base.table_dot_tag, sizeof p.base.table_dot_tag, table_name_of(p) + "." + str_of(p.base.tag));
}

// Tag names are unique inside a table, compared without case.
static bool tag_taken(int table, const std::string& tag, int except_id)
{
    for (auto& other : server().points)
        if (other.first != except_id && other.second.base.table == table &&
            lower(str_of(other.second.base.tag)) == lower(tag))
            return true;
    return false;
}

// A live point by "table.tag".
static Point* find_point(const std::string& table_dot_tag)
{
    size_t dot = table_dot_tag.find('.');
    Table* t = dot == std::string::npos ? nullptr : find_table(table_dot_tag.substr(0, dot));
    if (!t) return nullptr;
    std::string tag = lower(table_dot_tag.substr(dot + 1));
    for (auto& p : server().points)
        if (p.second.base.table == t->id && lower(str_of(p.second.base.tag)) == tag) return &p.second;
    return nullptr;
}

static std::string user_of(int handle) { return server().connections[handle].user; }

// Stores a new point: checks its table and that its tag is unique there, hands out its id and
// fills in the parts the server owns.
uint32_t add_point(int handle, Point& p)
{
    Table* table = find_table(p.base.table);
    if (!table) return E_TABLE_NOT_FOUND;
    std::string tag = str_of(p.base.tag);
    if (tag.empty()) return E_INVALID_PARAM;
    if (tag_taken(table->id, tag, 0)) return E_TAG_EXISTS;
    int id = server().next_point_id++;
    p.base.id = p.scan.id = id;
    set_full_name(p);
    p.base.createdate = p.base.changedate = now_sec();
    copy_str(p.base.creator, sizeof p.base.creator, user_of(handle));
    copy_str(p.base.changer, sizeof p.base.changer, user_of(handle));
    p.snapshot.sec = 0;
    server().points[id] = p;
    notify_tags({id}, TAG_CREATED);
    return GO_OK;
}

// ---- Tag-change subscription

// Tag-change subscribers: the callback registered by each connection handle.
typedef uint32_t (*TagsChange)(int32_t count, const int32_t* ids, int32_t what);
static std::map<int, TagsChange> subscribers;

// Reports a change (what: 002's TagChangeReason) of the given points or tables to every
// subscriber, from inside the call that causes it. Subscriptions of closed connections end.
void notify_tags(const std::vector<int>& ids, int what)
{
    for (auto it = subscribers.begin(); it != subscribers.end();)
        it = server().connections.count(it->first) ? std::next(it) : subscribers.erase(it);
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

// ---- Tables

// The keys of a map of tables or points, in id order.
template <class M> static std::vector<int> ids_of(const M& m)
{
    std::vector<int> ids;
    for (auto& item : m) ids.push_back(item.first);
    return ids;
}

// Hands out the ids from start on, at most *count of them; *count becomes the number given.
static uint32_t give(uint32_t r, const std::vector<int>& found, int start, int32_t* ids, int32_t* count)
{
    if (r) return r;
    if (start < 0) return E_INVALID_PARAM;
    int n = 0;
    for (size_t i = start; i < found.size() && n < *count; i++) ids[n++] = found[i];
    *count = n;
    return GO_OK;
}

// How many tables or points a map holds, and their ids (at most *count of them).
template <class M> static uint32_t count_of(int handle, const M& m, int32_t* count)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    *count = (int32_t)m.size();
    return GO_OK;
}

template <class M> static uint32_t list_of(int handle, const M& m, int32_t* ids, int32_t* count)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    return give(GO_OK, ids_of(m), 0, ids, count);
}

API uint32_t gob_append_table(int handle, GoTable* field)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    std::string name = str_of(field->name);
    if (name.empty() || name.find('.') != std::string::npos) return E_INVALID_PARAM;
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

API uint32_t gob_tables_count(int handle, int32_t* count)
{
    return count_of(handle, server().tables, count);
}

API uint32_t gob_get_tables(int handle, int32_t* ids, int32_t* count)
{
    return list_of(handle, server().tables, ids, count);
}

static uint32_t table_size(int handle, Table* t, int32_t* size)
{
    if (uint32_t r = check_handle(handle)) return r;
    if (!t) return E_TABLE_NOT_FOUND;
    *size = (int32_t)std::count_if(server().points.begin(), server().points.end(),
                                   [&](const std::pair<const int, Point>& p) { return p.second.base.table == t->id; });
    return GO_OK;
}

API uint32_t gob_get_table_size_by_id(int handle, int id, int32_t* size)
{
    LOCK;
    return table_size(handle, find_table(id), size);
}

API uint32_t gob_get_table_size_by_name(int handle, const char* name, int32_t* size)
{
    LOCK;
    return table_size(handle, find_table(str(name)), size);
}

static uint32_t table_property(int handle, Table* t, GoTable* field)
{
    if (uint32_t r = check_handle(handle)) return r;
    if (!t) return E_TABLE_NOT_FOUND;
    field->id = t->id;
    field->type = t->type;
    copy_str(field->name, sizeof field->name, t->name);
    copy_str(field->desc, sizeof field->desc, t->desc);
    return GO_OK;
}

API uint32_t gob_get_table_property_by_id(int handle, GoTable* field)
{
    LOCK;
    return table_property(handle, find_table(field->id), field);
}

API uint32_t gob_get_table_property_by_name(int handle, GoTable* field)
{
    LOCK;
    return table_property(handle, find_table(str_of(field->name)), field);
}

API uint32_t gob_update_table_name(int handle, int tab_id, const char* name)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    Table* t = find_table(tab_id);
    if (!t) return E_TABLE_NOT_FOUND;
    std::string n = str(name);
    if (n.empty() || n.find('.') != std::string::npos) return E_INVALID_PARAM;
    Table* other = find_table(n);
    if (other && other != t) return E_TABLE_EXISTS;
    t->name = n;
    for (auto* points : {&server().points, &server().recycled})
        for (auto& p : *points)
            if (p.second.base.table == tab_id) set_full_name(p.second);
    notify_tags({tab_id}, TAB_UPDATED);
    return GO_OK;
}

static uint32_t update_table_desc(int handle, Table* t, const char* desc)
{
    if (uint32_t r = check_handle(handle)) return r;
    if (!t) return E_TABLE_NOT_FOUND;
    t->desc = str(desc);
    notify_tags({t->id}, TAB_UPDATED);
    return GO_OK;
}

API uint32_t gob_update_table_desc_by_id(int handle, int tab_id, const char* desc)
{
    LOCK;
    return update_table_desc(handle, find_table(tab_id), desc);
}

API uint32_t gob_update_table_desc_by_name(int handle, const char* name, const char* desc)
{
    LOCK;
    return update_table_desc(handle, find_table(str(name)), desc);
}

// Moves points to the recycle bin and reports them removed.
static void recycle(const std::vector<int>& ids)
{
    for (int id : ids)
    {
        server().recycled[id] = server().points[id];
        server().points.erase(id);
    }
    notify_tags(ids, TAG_REMOVED);
}

// Removing a table recycles its points first.
static uint32_t remove_table(int handle, Table* t)
{
    if (uint32_t r = check_handle(handle)) return r;
    if (!t) return E_TABLE_NOT_FOUND;
    int id = t->id;
    std::vector<int> ids;
    for (auto& p : server().points)
        if (p.second.base.table == id) ids.push_back(p.first);
    recycle(ids);
    server().tables.erase(id);
    notify_tags({id}, TAB_REMOVED);
    return GO_OK;
}

API uint32_t gob_remove_table_by_id(int handle, int id)
{
    LOCK;
    return remove_table(handle, find_table(id));
}

API uint32_t gob_remove_table_by_name(int handle, const char* name)
{
    LOCK;
    return remove_table(handle, find_table(str(name)));
}

// ---- Points. GoCalcPoint and GoMaxCalcPoint differ only in the equation's size, so one template
// serves both.

template <class C> static void get_calc(const Point& p, C& calc)
{
    calc.id = p.base.id;
    copy_str(calc.equation, sizeof calc.equation, p.equation);
    calc.trigger = p.trigger;
    calc.timecopy = p.timecopy;
    calc.period = p.period;
}

template <class C> static void set_calc(Point& p, const C& calc)
{
    p.equation = str_of(calc.equation);
    p.trigger = calc.trigger;
    p.timecopy = calc.timecopy;
    p.period = calc.period;
}

template <class C> static void get_all(const Point& p, GoPoint* base, GoScanPoint* scan, C* calc)
{
    *base = p.base;
    *scan = p.scan;
    get_calc(p, *calc);
}

template <class C> static uint32_t insert_point(int handle, GoPoint* base, GoScanPoint* scan, C* calc, bool max)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    Point p;
    p.base = *base;
    p.scan = *scan;
    set_calc(p, *calc);
    p.max_calc = max;
    if (uint32_t r = add_point(handle, p)) return r;
    base->id = scan->id = calc->id = p.base.id;
    return GO_OK;
}

API uint32_t gob_insert_point(int handle, GoPoint* base, GoScanPoint* scan, GoCalcPoint* calc)
{
    return insert_point(handle, base, scan, calc, false);
}

API uint32_t gob_insert_max_point(int handle, GoPoint* base, GoScanPoint* scan, GoMaxCalcPoint* calc)
{
    return insert_point(handle, base, scan, calc, true);
}

API uint32_t gob_insert_base_point(int handle, const char* tag, int type, int table_id, int16_t use_ms, int32_t* point_id)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    Point p;
    copy_str(p.base.tag, sizeof p.base.tag, str(tag));
    p.base.type = type;
    p.base.table = table_id;
    p.base.microsecond = (uint8_t)use_ms;
    if (uint32_t r = add_point(handle, p)) return r;
    *point_id = p.base.id;
    return GO_OK;
}

// Reads points by the ids set in base; each unknown id gets its own error.
template <class C> static uint32_t get_points(int handle, int count, GoPoint* base, GoScanPoint* scan, C* calc, uint32_t* errors)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    for (int i = 0; i < count; i++)
    {
        Point* p = find_point(base[i].id);
        errors[i] = p ? GO_OK : E_POINT_NOT_FOUND;
        if (p) get_all(*p, &base[i], &scan[i], &calc[i]);
    }
    return GO_OK;
}

API uint32_t gob_get_points_property(int handle, int count, GoPoint* base, GoScanPoint* scan, GoCalcPoint* calc, uint32_t* errors)
{
    return get_points(handle, count, base, scan, calc, errors);
}

API uint32_t gob_get_max_points_property(int handle, int count, GoPoint* base, GoScanPoint* scan, GoMaxCalcPoint* calc, uint32_t* errors)
{
    return get_points(handle, count, base, scan, calc, errors);
}

// Updates what a caller may change: the tag (still unique in its table) and the other settings.
// The id, table, type and creation stamp stay the server's.
template <class C> static uint32_t update_point(int handle, GoPoint* base, GoScanPoint* scan, C* calc)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    Point* p = find_point(base->id);
    if (!p) return E_POINT_NOT_FOUND;
    std::string tag = str_of(base->tag);
    if (tag.empty()) return E_INVALID_PARAM;
    if (tag_taken(p->base.table, tag, p->base.id)) return E_TAG_EXISTS;
    GoPoint b = *base;
    b.table = p->base.table;
    b.type = p->base.type;
    b.createdate = p->base.createdate;
    memcpy(b.creator, p->base.creator, sizeof b.creator);
    b.changedate = now_sec();
    copy_str(b.changer, sizeof b.changer, user_of(handle));
    p->base = b;
    set_full_name(*p);
    p->scan = *scan;
    p->scan.id = b.id;
    set_calc(*p, *calc);
    notify_tags({b.id}, TAG_UPDATED);
    return GO_OK;
}

API uint32_t gob_update_point_property(int handle, GoPoint* base, GoScanPoint* scan, GoCalcPoint* calc)
{
    return update_point(handle, base, scan, calc);
}

API uint32_t gob_update_max_point_property(int handle, GoPoint* base, GoScanPoint* scan, GoMaxCalcPoint* calc)
{
    return update_point(handle, base, scan, calc);
}

static uint32_t remove_point(int handle, Point* p)
{
    if (uint32_t r = check_handle(handle)) return r;
    if (!p) return E_POINT_NOT_FOUND;
    recycle({p->base.id});
    return GO_OK;
}

API uint32_t gob_remove_point_by_id(int handle, int id)
{
    LOCK;
    return remove_point(handle, find_point(id));
}

API uint32_t gob_remove_point_by_name(int handle, const char* table_dot_tag)
{
    LOCK;
    return remove_point(handle, find_point(str(table_dot_tag)));
}

// Resolves "table.tag" names; an unknown name gets id 0, and count becomes the number found.
API uint32_t gob_find_points(int handle, int32_t* count, char** table_dot_tags, int32_t* ids, int32_t* types,
                             int32_t* classof, int16_t* use_ms)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    int found = 0;
    for (int i = 0; i < *count; i++)
    {
        Point* p = find_point(str(table_dot_tags[i]));
        ids[i] = p ? p->base.id : 0;
        types[i] = p ? p->base.type : 0;
        classof[i] = p ? (int32_t)p->base.classof : 0;
        use_ms[i] = p ? p->base.microsecond : 0;
        found += p != nullptr;
    }
    *count = found;
    return GO_OK;
}

// ---- Fields, search and sort

// One field of a point, by 002's TagFieldIndex: a number or a text.
struct Field
{
    bool text = false;
    double d = 0;
    std::string s;
};

static bool field_of(const Point& p, int index, Field& f)
{
    const GoPoint& b = p.base;
    const GoScanPoint& s = p.scan;
#define NUM(i, x) case i: f.d = (double)(x); return true;
#define STR(i, x) case i: f.text = true; f.s = x; return true;
    switch (index)
    {
        STR(0, str_of(b.tag)) NUM(1, b.id) NUM(2, b.type) NUM(3, b.table) STR(4, str_of(b.desc))
        STR(5, str_of(b.unit)) NUM(6, b.archive) NUM(7, b.digits) NUM(8, b.shutdown) NUM(9, b.lowlimit)
        NUM(10, b.highlimit) NUM(11, b.step) NUM(12, b.typical) NUM(13, b.compress) NUM(14, b.compdev)
        NUM(15, b.compdevpercent) NUM(16, b.comptimemax) NUM(17, b.comptimemin) NUM(18, b.excdev)
        NUM(19, b.excdevpercent) NUM(20, b.exctimemax) NUM(21, b.exctimemin) NUM(22, b.classof)
        NUM(23, b.changedate) STR(24, str_of(b.changer)) NUM(25, b.createdate) STR(26, str_of(b.creator))
        NUM(27, b.mirror) NUM(28, b.microsecond) STR(29, str_of(b.table_dot_tag))
        STR(0x1000, str_of(s.source)) NUM(0x1001, s.scan) STR(0x1002, str_of(s.instrument))
        NUM(0x1003, s.locations[0]) NUM(0x1004, s.locations[1]) NUM(0x1005, s.locations[2])
        NUM(0x1006, s.locations[3]) NUM(0x1007, s.locations[4]) NUM(0x1008, s.userints[0])
        NUM(0x1009, s.userints[1]) NUM(0x100a, s.userreals[0]) NUM(0x100b, s.userreals[1])
        STR(0x2000, p.equation) NUM(0x2001, p.trigger) NUM(0x2002, p.timecopy) NUM(0x2003, p.period)
        NUM(0x3000, p.snapshot.sec + p.snapshot.ms / 1000.0)
        NUM(0x3001, is_int_type(b.type) ? (double)p.snapshot.state : p.snapshot.value)
        NUM(0x3002, p.snapshot.quality)
    }
#undef NUM
#undef STR
    return false;
}

// The TagFieldIndex that each of 002's SearchMask codes tests (0: no mask; -1: not a field).
static const int mask_field[] = {
    -2, 14, 16, 17, 18, 20, 21, -1, 27, 13, 11, 8, 6, 24, 26, 9, 10, 12, 23, 25, 7, 15, 19, -1,
    0x1001, 0x1003, 0x1004, 0x1005, 0x1006, 0x1007, 0x1008, 0x1009, 0x100a, 0x100b, -1, -1,
    0x2000, 0x2001, 0x2002, 0x2003, -1};

// Wildcard match without case: '*' is any run of characters, '?' one character; an empty mask
// matches everything.
static bool wild(const std::string& mask, const std::string& text)
{
    if (mask.empty()) return true;
    std::string m = lower(mask), t = lower(text);
    size_t i = 0, j = 0, star = std::string::npos, mark = 0;
    while (j < t.size())
    {
        if (i < m.size() && (m[i] == '?' || m[i] == t[j])) i++, j++;
        else if (i < m.size() && m[i] == '*') star = i++, mark = j;
        else if (star != std::string::npos) i = star + 1, j = ++mark;
        else return false;
    }
    while (i < m.size() && m[i] == '*') i++;
    return i == m.size();
}

static const char* type_names[] = {"bool", "uint8", "int8", "char", "uint16", "int16", "uint32", "int32",
                                   "int64", "real16", "real32", "real64", "coor", "string", "blob",
                                   "namedtypet", "datetime"};

// What a search asks for: masks over the texts (tag, table name, source, unit, description,
// instrument, value type name as in 002's DataType), the point class and time accuracy (-1: any),
// and one more field picked by a SearchMask code with its value: a wildcard mask for a text field,
// numbers separated by spaces (any of them) for a number field.
struct Filter
{
    std::string tag, table, source, unit, desc, instrument, type, value;
    int classof = -1, timeunit = -1, mask = 0;
};

static Filter filter(const char* tag, const char* table, const char* source, const char* unit,
                     const char* desc, const char* instrument)
{
    Filter f;
    f.tag = str(tag), f.table = str(table), f.source = str(source), f.unit = str(unit);
    f.desc = str(desc), f.instrument = str(instrument);
    return f;
}

static bool matches(const Point& p, const Filter& f)
{
    const GoPoint& b = p.base;
    if (!wild(f.tag, str_of(b.tag)) || !wild(f.table, table_name_of(p)) || !wild(f.source, str_of(p.scan.source)) ||
        !wild(f.unit, str_of(b.unit)) || !wild(f.desc, str_of(b.desc)) || !wild(f.instrument, str_of(p.scan.instrument)))
        return false;
    if (!f.type.empty() && !(b.type >= 0 && b.type <= DT_DATETIME && wild(f.type, type_names[b.type]))) return false;
    if (f.classof != -1 && (int)b.classof != f.classof) return false;
    if (f.timeunit != -1 && b.microsecond != f.timeunit) return false;
    Field field;
    if (f.mask == 0 || f.value.empty() || !field_of(p, mask_field[f.mask], field)) return true;
    if (field.text) return wild(f.value, field.s);
    std::istringstream in(f.value);
    for (double v; in >> v;)
        if (v == field.d || std::abs(v - field.d) <= 1e-6 * std::max(1.0, std::abs(v))) return true;
    return false;
}

// The ids of the matching points (live or recycled), in the order asked for: by table name and
// tag, by tag, or by id. (002 passes its DataSort where the native call takes a match mode.)
static uint32_t search(bool recycled, const Filter& f, int order, std::vector<int>& ids)
{
    if (f.mask < 0 || f.mask >= (int)(sizeof mask_field / sizeof *mask_field) || mask_field[f.mask] == -1)
        return E_BAD_SEARCH_MASK;
    std::vector<const Point*> found;
    for (auto& p : recycled ? server().recycled : server().points)
        if (matches(p.second, f)) found.push_back(&p.second);
    auto key = [&](const Point* p) {
        std::string tag = lower(str_of(p->base.tag));
        return order == BY_TABLE ? lower(table_name_of(*p)) + '\0' + tag : order == BY_TAG ? tag : std::string();
    };
    std::stable_sort(found.begin(), found.end(), [&](const Point* a, const Point* b) { return key(a) < key(b); });
    for (auto* p : found) ids.push_back(p->base.id);
    return GO_OK;
}

static uint32_t search_in_batches(int handle, bool recycled, int start, const char* tagmask, const char* tablemask,
                                  const char* source, const char* unit, const char* desc, const char* instrument,
                                  int mode, int32_t* ids, int32_t* count)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    std::vector<int> found;
    uint32_t r = search(recycled, filter(tagmask, tablemask, source, unit, desc, instrument), mode, found);
    return give(r, found, start, ids, count);
}

API uint32_t gob_search(int handle, const char* tagmask, const char* tablemask, const char* source, const char* unit,
                        const char* desc, const char* instrument, int mode, int32_t* ids, int32_t* count)
{
    return search_in_batches(handle, false, 0, tagmask, tablemask, source, unit, desc, instrument, mode, ids, count);
}

API uint32_t gob_search_in_batches(int handle, int start, const char* tagmask, const char* tablemask,
                                   const char* source, const char* unit, const char* desc, const char* instrument,
                                   int mode, int32_t* ids, int32_t* count)
{
    return search_in_batches(handle, false, start, tagmask, tablemask, source, unit, desc, instrument, mode, ids, count);
}

API uint32_t gob_search_recycled_points(int handle, const char* tagmask, const char* tablemask, const char* source,
                                        const char* unit, const char* desc, const char* instrument, int mode,
                                        int32_t* ids, int32_t* count)
{
    return search_in_batches(handle, true, 0, tagmask, tablemask, source, unit, desc, instrument, mode, ids, count);
}

API uint32_t gob_search_recycled_points_in_batches(int handle, int start, const char* tagmask, const char* fullmask,
                                                   const char* source, const char* unit, const char* desc,
                                                   const char* instrument, int mode, int32_t* ids, int32_t* count)
{
    return search_in_batches(handle, true, start, tagmask, fullmask, source, unit, desc, instrument, mode, ids, count);
}

static Filter filter_ex(const char* tagmask, const char* tablemask, const char* source, const char* unit,
                        const char* desc, const char* instrument, const char* typemask, int classofmask,
                        int timeunitmask, int othertypemask, const char* othertypemaskvalue)
{
    Filter f = filter(tagmask, tablemask, source, unit, desc, instrument);
    f.type = str(typemask);
    f.classof = classofmask;
    f.timeunit = timeunitmask;
    f.mask = othertypemask;
    f.value = str(othertypemaskvalue);
    return f;
}

API uint32_t gob_search_ex(int handle, const char* tagmask, const char* tablemask, const char* source,
                           const char* unit, const char* desc, const char* instrument, const char* typemask,
                           int classofmask, int timeunitmask, int othertypemask, const char* othertypemaskvalue,
                           int mode, int32_t* ids, int32_t* count)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    std::vector<int> found;
    uint32_t r = search(false, filter_ex(tagmask, tablemask, source, unit, desc, instrument, typemask, classofmask,
                                         timeunitmask, othertypemask, othertypemaskvalue), mode, found);
    return give(r, found, 0, ids, count);
}

API uint32_t gob_search_points_count(int handle, const char* tagmask, const char* tablemask, const char* source,
                                     const char* unit, const char* desc, const char* instrument, const char* typemask,
                                     int classofmask, int timeunitmask, int othertypemask,
                                     const char* othertypemaskvalue, int32_t* count)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    std::vector<int> found;
    if (uint32_t r = search(false, filter_ex(tagmask, tablemask, source, unit, desc, instrument, typemask, classofmask,
                                             timeunitmask, othertypemask, othertypemaskvalue), BY_ID, found))
        return r;
    *count = (int32_t)found.size();
    return GO_OK;
}

// Sorts ids in place by one field (TagFieldIndex); flag as in 002's TagSortFlag.
API uint32_t gob_sort_points(int handle, int count, int32_t* ids, int index, uint32_t flag)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    if (count <= 0) return E_INVALID_PARAM;
    auto& from = flag & SORT_RECYCLED ? server().recycled : server().points;
    std::vector<std::pair<Field, int>> keys;
    for (int i = 0; i < count; i++)
    {
        auto it = from.find(ids[i]);
        if (it == from.end()) return E_POINT_NOT_FOUND;
        Field f;
        if (!field_of(it->second, index, f)) return E_BAD_FIELD_INDEX;
        if (!(flag & SORT_CASE_SENSITIVE)) f.s = lower(f.s);
        keys.push_back({f, ids[i]});
    }
    bool descend = flag & SORT_DESCEND;
    std::stable_sort(keys.begin(), keys.end(), [&](const std::pair<Field, int>& a, const std::pair<Field, int>& b) {
        const Field& x = descend ? b.first : a.first;
        const Field& y = descend ? a.first : b.first;
        return x.text ? x.s < y.s : x.d < y.d;
    });
    for (int i = 0; i < count; i++) ids[i] = keys[i].second;
    return GO_OK;
}

// ---- Recycle bin

API uint32_t gob_get_recycled_points_count(int handle, int32_t* count)
{
    return count_of(handle, server().recycled, count);
}

API uint32_t gob_get_recycled_points(int handle, int32_t* ids, int32_t* count)
{
    return list_of(handle, server().recycled, ids, count);
}

template <class C> static uint32_t get_recycled(int handle, GoPoint* base, GoScanPoint* scan, C* calc)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    auto it = server().recycled.find(base->id);
    if (it == server().recycled.end()) return E_NOT_RECYCLED;
    get_all(it->second, base, scan, calc);
    return GO_OK;
}

API uint32_t gob_get_recycled_point_property(int handle, GoPoint* base, GoScanPoint* scan, GoCalcPoint* calc)
{
    return get_recycled(handle, base, scan, calc);
}

API uint32_t gob_get_recycled_max_point_property(int handle, GoPoint* base, GoScanPoint* scan, GoMaxCalcPoint* calc)
{
    return get_recycled(handle, base, scan, calc);
}

// Puts a recycled point back, into the given table, under its own id and tag.
API uint32_t gob_recover_point(int handle, int table_id, int point_id)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    auto it = server().recycled.find(point_id);
    if (it == server().recycled.end()) return E_NOT_RECYCLED;
    if (!find_table(table_id)) return E_TABLE_NOT_FOUND;
    if (tag_taken(table_id, str_of(it->second.base.tag), 0)) return E_TAG_EXISTS;
    Point p = it->second;
    p.base.table = table_id;
    set_full_name(p);
    server().recycled.erase(it);
    server().points[point_id] = p;
    notify_tags({point_id}, TAG_RECOVERED);
    return GO_OK;
}

// Purged points are gone for good, with their archived values.
static void purge(const std::vector<int>& ids)
{
    for (int id : ids)
    {
        server().recycled.erase(id);
        server().archive.erase(id);
    }
    notify_tags(ids, TAG_PURGED);
}

API uint32_t gob_purge_point(int handle, int id)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    if (!server().recycled.count(id)) return E_NOT_RECYCLED;
    purge({id});
    return GO_OK;
}

API uint32_t gob_clear_recycler(int handle)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    purge(ids_of(server().recycled));
    return GO_OK;
}
