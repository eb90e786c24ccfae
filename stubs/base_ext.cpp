// Stand-in for the native RTDB client library (goldenapi.dll) and its server: per-field property
// lists of points, named types and their field encoding, memory residency flags and equations
// (the rest of BaseImpl's gob_ calls and ServerImpl's go_ named-type field calls). See goldenapi.h.
#include "goldenapi.h"
#include <cctype>
#include <fstream>
#include <sstream>

enum : uint32_t
{
    E_NOT_NAMED_TYPE_POINT = 0xFFFF1200u,
    E_BAD_NAME = 0xFFFF1201u,
    E_OBJECT_TOO_SHORT = 0xFFFF1202u,
};

static Messages messages({
    {E_NOT_NAMED_TYPE_POINT, "标签点不是自定义类型点"},
    {E_BAD_NAME, "名称不合法（须以字母或下划线开头，只含字母、数字、下划线，且不超过20个字符）"},
    {E_OBJECT_TOO_SHORT, "对象字节数小于自定义类型的长度"},
});

// BaseImpl hands each per-field string call buffers that hold that field (its size is given to
// STR_FIELD below) and the named-type name calls buffers of 21 bytes.
enum { MAX_FIELDS = 300 };

// Per-field lists: field `get` of each requested point into out[i], with a per-id error for an
// unknown id. count comes back as the number of ids that succeeded, which BaseImpl compares with
// the number it asked for.
template <class T, class Get>
static uint32_t per_field(int handle, int32_t* count, const int32_t* ids, T* out, uint32_t* errors, Get get)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    if (!count || *count < 0 || (*count > 0 && (!ids || !out || !errors))) return E_INVALID_PARAM;
    int ok = 0;
    for (int i = 0; i < *count; i++)
    {
        Point* p = find_point(ids[i]);
        errors[i] = p ? GO_OK : E_POINT_NOT_FOUND;
        if (p) get(*p, out[i]), ok++;
    }
    *count = ok;
    return GO_OK;
}

#define FIELD(name, T, expr)                                                                        \
    API uint32_t gob_get_##name##_prpperty(int handle, int32_t* count, const int32_t* ids, T* out,  \
                                            uint32_t* errors)                                       \
    {                                                                                               \
        return per_field(handle, count, ids, out, errors, [](Point& p, T& v) { v = (T)(expr); });   \
    }
#define STR_FIELD(name, size, expr)                                                                 \
    API uint32_t gob_get_##name##_prpperty(int handle, int32_t* count, const int32_t* ids,          \
                                            char** out, uint32_t* errors)                           \
    {                                                                                               \
        return per_field(handle, count, ids, out, errors,                                           \
                         [](Point& p, char*& v) { copy_str(v, size, expr); });                      \
    }

FIELD(types, int32_t, p.base.type)
STR_FIELD(tags, TAG_SIZE, str_of(p.base.tag))
STR_FIELD(table_dot_tags, TAG_SIZE * 2, str_of(p.base.table_dot_tag))
FIELD(location1s, int32_t, p.scan.locations[0])
FIELD(location2s, int32_t, p.scan.locations[1])
FIELD(location3s, int32_t, p.scan.locations[2])
FIELD(location4s, int32_t, p.scan.locations[3])
FIELD(location5s, int32_t, p.scan.locations[4])
FIELD(ms, uint8_t, p.base.microsecond)
FIELD(compdevs, float, p.base.compdev)
FIELD(compmaxs, int32_t, p.base.comptimemax)
FIELD(compmins, int32_t, p.base.comptimemin)
FIELD(excdevs, float, p.base.excdev)
FIELD(excmaxs, int32_t, p.base.exctimemax)
FIELD(excmins, int32_t, p.base.exctimemin)
FIELD(classofs, uint8_t, p.base.classof)
FIELD(tables, uint16_t, p.base.table)
// The point structure carries no summary flag, so a point reports the summary flag it was never
// given: 0.
FIELD(summarys, uint8_t, 0)
FIELD(mirrors, uint8_t, p.base.mirror)
FIELD(compress, uint8_t, p.base.compress)
FIELD(steps, uint8_t, p.base.step)
FIELD(shutdowns, uint8_t, p.base.shutdown)
FIELD(archives, uint8_t, p.base.archive)
STR_FIELD(descs, DESC_SIZE, str_of(p.base.desc))
STR_FIELD(units, UNIT_SIZE, str_of(p.base.unit))
STR_FIELD(changers, USER_SIZE, str_of(p.base.changer))
STR_FIELD(creators, USER_SIZE, str_of(p.base.creator))
FIELD(lowlimits, float, p.base.lowlimit)
FIELD(highlimits, float, p.base.highlimit)
FIELD(typicals, float, p.base.typical)
FIELD(changedates, int32_t, p.base.changedate)
FIELD(createdates, int32_t, p.base.createdate)
FIELD(digits, int16_t, p.base.digits)
FIELD(compdevpercents, float, p.base.compdevpercent)
FIELD(excdevpercents, float, p.base.excdevpercent)
STR_FIELD(sources, SOURCE_SIZE, str_of(p.scan.source))
FIELD(scans, uint8_t, p.scan.scan)
STR_FIELD(instruments, INSTRUMENT_SIZE, str_of(p.scan.instrument))
FIELD(userint1s, int32_t, p.scan.userints[0])
FIELD(userint2s, int32_t, p.scan.userints[1])
FIELD(userreal1s, float, p.scan.userreals[0])
FIELD(userreal2s, float, p.scan.userreals[1])
STR_FIELD(equations, MAX_EQUATION_SIZE, p.equation)
FIELD(triggers, uint8_t, p.trigger)
FIELD(timecopys, uint8_t, p.timecopy)
FIELD(periods, int32_t, p.period)

// ---- Named types ----

// A type or field name: a letter or '_' first, then letters, digits and '_', at most
// TYPE_NAME_SIZE - 1 characters.
static bool valid_name(const std::string& s)
{
    if (s.empty() || s.size() >= TYPE_NAME_SIZE || !(isalpha((unsigned char)s[0]) || s[0] == '_')) return false;
    for (unsigned char c : s)
        if (!isalnum(c) && c != '_') return false;
    return true;
}

static NamedType* find_type(const char* name)
{
    if (!name) return nullptr;
    auto it = server().named_types.find(lower(name));
    return it == server().named_types.end() ? nullptr : &it->second;
}

static int points_of_type(const std::string& name)
{
    int n = 0;
    for (auto& p : server().points)
        if (lower(p.second.named_type) == lower(name)) n++;
    return n;
}

API uint32_t gob_create_named_type(int handle, const char* name, int32_t count, const GoDataTypeField* fields,
                                   const char* desc)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    if (!name || !valid_name(name)) return E_BAD_NAME;
    if (count < 1 || count > MAX_FIELDS || !fields) return E_INVALID_PARAM;
    if (find_type(name)) return E_NAMED_TYPE_EXISTS;
    NamedType t;
    t.name = name;
    t.desc = desc ? desc : "";
    for (int i = 0; i < count; i++)
    {
        const GoDataTypeField& f = fields[i];
        std::string field = str_of(f.name);
        if (!valid_name(field)) return E_BAD_NAME;
        if (f.type < DT_BOOL || f.type > DT_DATETIME || f.type == DT_NAMED_T || f.length <= 0) return E_INVALID_PARAM;
        for (auto& other : t.fields)
            if (lower(str_of(other.name)) == lower(field)) return E_INVALID_PARAM;
        t.fields.push_back(f);
    }
    server().named_types[lower(t.name)] = t;
    return GO_OK;
}

API uint32_t gob_get_named_types_count(int handle, int32_t* count)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    *count = (int32_t)server().named_types.size();
    return GO_OK;
}

// Names go into 21-byte buffers; count is the number of buffers in and the number filled out.
API uint32_t gob_get_all_named_types(int handle, int32_t* count, char** names, int32_t* field_counts)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    if (!count || *count < 0) return E_INVALID_PARAM;
    int n = 0;
    for (auto& t : server().named_types)
    {
        if (n >= *count) break;
        copy_str(names[n], TYPE_NAME_SIZE, t.second.name);
        field_counts[n++] = (int32_t)t.second.fields.size();
    }
    *count = n;
    return GO_OK;
}

// Fills up to count fields and gives back the number filled, and the description into desc
// (DESC_SIZE bytes); type_sizes is unused, as 001 documents.
API uint32_t gob_get_named_type(int handle, const char* name, int32_t* count, GoDataTypeField* fields,
                                int32_t* type_sizes, char* desc)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    NamedType* t = find_type(name);
    if (!t) return E_NAMED_TYPE_NOT_FOUND;
    if (!count || *count < 0) return E_INVALID_PARAM;
    int n = std::min<int>(*count, (int)t->fields.size());
    std::copy(t->fields.begin(), t->fields.begin() + n, fields);
    copy_str(desc, DESC_SIZE, t->desc);
    *count = n;
    return GO_OK;
}

// A removed type goes to the recycled types; a type that live points still use stays.
API uint32_t gob_remove_named_type(int handle, const char* name, int32_t reserved)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    NamedType* t = find_type(name);
    if (!t) return E_NAMED_TYPE_NOT_FOUND;
    if (points_of_type(t->name) > 0) return E_NAMED_TYPE_IN_USE;
    server().recycled_named_types.push_back(*t);
    server().named_types.erase(lower(t->name));
    return GO_OK;
}

// The type name and field count of each point id: of live points from the live types, or of
// recycled points, whose type may itself have been removed since, from the recycled types first.
static uint32_t type_names(int handle, int32_t* count, const int32_t* ids, char** names, int32_t* field_counts,
                           uint32_t* errors, bool recycled)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    if (!count || *count < 0) return E_INVALID_PARAM;
    auto& points = recycled ? server().recycled : server().points;
    int ok = 0;
    for (int i = 0; i < *count; i++)
    {
        auto it = points.find(ids[i]);
        const NamedType* type = nullptr;
        if (it != points.end() && recycled)
            for (auto& t : server().recycled_named_types)
                if (lower(t.name) == lower(it->second.named_type)) type = &t;
        if (it != points.end() && !type) type = find_type(it->second.named_type.c_str());
        errors[i] = it == points.end() ? (uint32_t)E_POINT_NOT_FOUND : type ? (uint32_t)GO_OK : (uint32_t)E_NOT_NAMED_TYPE_POINT;
        if (errors[i]) continue;
        copy_str(names[i], TYPE_NAME_SIZE, type->name);
        field_counts[i] = (int32_t)type->fields.size();
        ok++;
    }
    *count = ok;
    return GO_OK;
}

API uint32_t gob_get_named_type_names_property(int handle, int32_t* count, const int32_t* ids, char** names,
                                               int32_t* field_counts, uint32_t* errors)
{
    return type_names(handle, count, ids, names, field_counts, errors, false);
}

API uint32_t gob_get_recycled_named_type_names_property(int handle, int32_t* count, const int32_t* ids,
                                                        char** names, int32_t* field_counts, uint32_t* errors)
{
    return type_names(handle, count, ids, names, field_counts, errors, true);
}

API uint32_t gob_get_named_type_points_count(int handle, const char* name, int32_t* count)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    NamedType* t = find_type(name);
    if (!t) return E_NAMED_TYPE_NOT_FOUND;
    *count = points_of_type(t->name);
    return GO_OK;
}

API uint32_t gob_get_base_type_points_count(int handle, int32_t type, int32_t* count)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    *count = (int32_t)std::count_if(server().points.begin(), server().points.end(),
                                    [&](const std::pair<const int, Point>& p) { return p.second.base.type == type; });
    return GO_OK;
}

// Renames the type (an empty new name keeps it), replaces its description (an empty one keeps it)
// and its fields' names and descriptions; count must be the type's number of fields. Points of
// the type follow a rename.
API uint32_t gob_modify_named_type(int handle, const char* name, const char* new_name, const char* new_desc,
                                   char** field_names, char** field_descs, int32_t count)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    NamedType* t = find_type(name);
    if (!t) return E_NAMED_TYPE_NOT_FOUND;
    if (count != (int)t->fields.size() || !field_names || !field_descs) return E_INVALID_PARAM;
    NamedType changed = *t;
    if (new_name && *new_name) changed.name = new_name;
    if (new_desc && *new_desc) changed.desc = new_desc;
    if (!valid_name(changed.name)) return E_BAD_NAME;
    if (lower(changed.name) != lower(t->name) && find_type(changed.name.c_str())) return E_NAMED_TYPE_EXISTS;
    for (int i = 0; i < count; i++)
    {
        std::string field = field_names[i] ? field_names[i] : "";
        if (!valid_name(field)) return E_BAD_NAME;
        for (int j = 0; j < i; j++)
            if (lower(str_of(changed.fields[j].name)) == lower(field)) return E_INVALID_PARAM;
        copy_str(changed.fields[i].name, TYPE_NAME_SIZE, field);
        copy_str(changed.fields[i].desc, DESC_SIZE, field_descs[i] ? field_descs[i] : "");
    }
    for (auto* points : {&server().points, &server().recycled})
        for (auto& p : *points)
            if (lower(p.second.named_type) == lower(t->name)) p.second.named_type = changed.name;
    server().named_types.erase(lower(t->name));
    server().named_types[lower(changed.name)] = changed;
    return GO_OK;
}

API uint32_t gob_insert_named_type_point(int handle, GoPoint* base, GoScanPoint* scan, const char* name)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    NamedType* t = find_type(name);
    if (!t) return E_NAMED_TYPE_NOT_FOUND;
    Point p;
    p.base = *base;
    p.scan = *scan;
    p.base.type = DT_NAMED_T;
    p.named_type = t->name;
    if (uint32_t r = add_point(handle, p)) return r;
    base->id = scan->id = p.base.id;
    base->type = DT_NAMED_T;
    return GO_OK;
}

// ---- Named-type fields: a value of a named type is its fields' bytes in order, each of its
// declared length. ----

// flag is not documented by its callers (ServerImpl passes 0); the check is the same for any flag.
API uint32_t go_named_type_name_field_check(const char* name, uint8_t flag)
{
    return name && valid_name(name) ? (uint32_t)GO_OK : (uint32_t)E_BAD_NAME;
}

// Finds a field's place in the bytes of a value of the type.
static uint32_t locate_field(int handle, const char* type_name, const char* field_name, int32_t field_type,
                             int16_t obj_len, int& offset, int& length)
{
    if (uint32_t r = check_handle(handle)) return r;
    NamedType* t = find_type(type_name);
    if (!t) return E_NAMED_TYPE_NOT_FOUND;
    int total = 0;
    const GoDataTypeField* found = nullptr;
    for (auto& f : t->fields)
    {
        if (!found && field_name && lower(str_of(f.name)) == lower(field_name)) found = &f, offset = total;
        total += f.length;
    }
    if (!found) return E_FIELD_NOT_FOUND;
    if (found->type != field_type) return E_TYPE_MISMATCH;
    if (obj_len < total) return E_OBJECT_TOO_SHORT;
    length = found->length;
    return GO_OK;
}

// Writes a field's value into the object's bytes: a shorter value is padded with zeros, a longer
// one keeps its first bytes (the field's declared length).
API uint32_t go_write_named_type_field_by_name(int handle, const char* type_name, const char* field_name,
                                               int32_t field_type, uint8_t* obj, int16_t obj_len,
                                               const uint8_t* field, int16_t field_len)
{
    LOCK;
    int offset = 0, length = 0;
    if (uint32_t r = locate_field(handle, type_name, field_name, field_type, obj_len, offset, length)) return r;
    if (!obj || (field_len > 0 && !field)) return E_INVALID_PARAM;
    int n = std::max(0, std::min<int>(field_len, length));
    memset(obj + offset, 0, length);
    if (n) memcpy(obj + offset, field, n);
    return GO_OK;
}

// Reads a field's bytes from the object's bytes into field (up to field_len bytes).
API uint32_t go_read_named_type_field_by_name(int handle, const char* type_name, const char* field_name,
                                              int32_t field_type, const uint8_t* obj, int16_t obj_len,
                                              uint8_t* field, int16_t field_len)
{
    LOCK;
    int offset = 0, length = 0;
    if (uint32_t r = locate_field(handle, type_name, field_name, field_type, obj_len, offset, length)) return r;
    if (!obj || (field_len > 0 && !field)) return E_INVALID_PARAM;
    int n = std::max(0, std::min<int>(field_len, length));
    if (n) memcpy(field, obj + offset, n);
    return GO_OK;
}

// ---- Memory residency: which point fields the server keeps in memory (TagLoadMemoryFlag bits).

enum { LOAD_ALL_POINT = 0xFFF1FFF };
static int32_t load_flags = 0;

// The bytes one point's field takes, for each flag bit.
static const std::pair<int32_t, int> field_sizes[] = {
    {0x1, sizeof(GoPoint::table_dot_tag)}, {0x2, sizeof(GoPoint::desc)}, {0x4, sizeof(GoPoint::unit)},
    {0x8, sizeof(GoPoint::changer)}, {0x10, sizeof(GoPoint::creator)}, {0x20, sizeof(float)},
    {0x40, sizeof(float)}, {0x80, sizeof(float)}, {0x100, sizeof(int32_t)}, {0x200, sizeof(int32_t)},
    {0x400, sizeof(int16_t)}, {0x800, sizeof(float)}, {0x1000, sizeof(float)},
    {0x10000, sizeof(GoScanPoint::source)}, {0x20000, sizeof(uint8_t)}, {0x40000, sizeof(GoScanPoint::instrument)},
    {0x80000, sizeof(int32_t)}, {0x100000, sizeof(int32_t)}, {0x200000, sizeof(int32_t)}, {0x400000, sizeof(int32_t)},
    {0x800000, sizeof(int32_t)}, {0x1000000, sizeof(int32_t)}, {0x2000000, sizeof(int32_t)},
    {0x4000000, sizeof(float)}, {0x8000000, sizeof(float)},
};

API uint32_t gob_query_load_memory(int handle, int32_t* flag)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    *flag = load_flags;
    return GO_OK;
}

// Keeps the flags asked for (bits that name no field are dropped) and gives back what is kept.
API uint32_t gob_set_load_memory(int handle, int32_t* flag)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    *flag = load_flags = *flag & LOAD_ALL_POINT;
    return GO_OK;
}

// The memory the flag's fields take for every point the server holds.
API uint32_t gob_query_need_memory_size(int handle, int32_t* flag, int64_t* size)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    int64_t per_point = 0;
    for (auto& f : field_sizes)
        if (*flag & f.first) per_point += f.second;
    *size = per_point * (int64_t)server().points.size();
    return GO_OK;
}

// ---- Equations ----

// The equation of a point's calc part.
API uint32_t gob_get_equation_by_id(int handle, int32_t id, char* equation)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    Point* p = find_point(id);
    if (!p) return E_POINT_NOT_FOUND;
    if (p->equation.empty()) return E_NOT_CALC_POINT;
    copy_str(equation, MAX_EQUATION_SIZE, p->equation);
    return GO_OK;
}

// The real server reads equation files (.cmp) kept where it runs. The stand-in's server runs on
// this machine, so the file name is a path here and the file's text is the equation.
API uint32_t gob_get_equation_by_file_name(int handle, const char* file_name, char* equation)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    if (!file_name || !equation) return E_INVALID_PARAM;
    std::ifstream in(file_name, std::ios::binary);
    if (!in) return E_FILE_ERROR;
    std::ostringstream text;
    text << in.rdbuf();
    copy_str(equation, MAX_EQUATION_SIZE, text.str());
    return GO_OK;
}
