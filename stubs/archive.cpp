// Stand-in for the native RTDB client library (goldenapi.dll) and its server: archive files (the
// goa_ calls of ArchiveImpl) and compute history (goe_compute_history of ComputerImpl). There are
// no files on disk: the server keeps a list of archive entries, and the archived values themselves
// live in Server::archive. See goldenapi.h.
#include "goldenapi.h"
#include <cstdlib>

// Codes of this file (range 0xFFFF3100-0xFFFF31FF).
enum : uint32_t
{
    E_ARCHIVE_END = 0xFFFF3100u,            // get_next_archive past the last file
    E_NO_NORMAL_ARCHIVE = 0xFFFF3101u,      // shift_actived finds no other file to activate
    E_EQUATION_UNSUPPORTED = 0xFFFF3102u,   // compute_history cannot evaluate the equation
};

static Messages messages({
    {E_ARCHIVE_END, "没有更多存档文件"},
    {E_NO_NORMAL_ARCHIVE, "没有可启用的存档文件"},
    {E_EQUATION_UNSUPPORTED, "替身不支持该计算方程式"},
});

// Archive states, numbered as 002's Model/Archive/ArchiveState (AppendArchive sends that number).
enum { AR_ACTIVED = 1, AR_NORMAL = 2, AR_READONLY = 3 };
// Processes and big jobs, numbered as 002's ProcessName and BigJobName.
enum { PROC_HISTORIAN = 1, PROC_EQUATION = 2, PROC_BASE = 3 };
enum { JOB_MERGE = 1, JOB_ARRANGE = 2, JOB_REINDEX = 3, JOB_BACKUP = 4, JOB_REACTIVE = 5, JOB_COMPUTE = 11 };
// Compute history flags, numbered as 002's Model/Computer/ComputerFlag.
enum { COMPUTE_SUPPLEMENT = 0, COMPUTE_RECALCULATION = 1 };

// One archive file. A ranged file holds the values between begin and end; a plain one (begin and
// end 0) holds values of any time. header keeps the settings and job times that info reports.
struct Archive
{
    std::string path, file;
    int32_t begin = 0, end = 0;
    int state = AR_NORMAL;
    GoHeaderPage header{};
};

// The last big job of each process. Jobs run to the end inside the call that starts them, so
// a recorded job is always done (state 0) at 100 percent.
struct BigJob
{
    std::string path, file;
    int16_t job = 0;
    int32_t end_time = 0;
};

static std::vector<Archive> archives;       // in the order they were added
static std::map<int, BigJob> big_jobs;      // by process

static Archive* find_archive(const char* path, const char* file)
{
    for (auto& a : archives)
        if (path && file && a.path == path && a.file == file) return &a;
    return nullptr;
}

static Archive* active_archive()
{
    for (auto& a : archives)
        if (a.state == AR_ACTIVED) return &a;
    return nullptr;
}

// Makes a the active file; the one active before becomes normal.
static void activate(Archive& a)
{
    if (Archive* old = active_archive()) old->state = AR_NORMAL;
    a.state = AR_ACTIVED;
    a.header.modify_time = now_sec();
}

static void record_job(int process, int16_t job, const std::string& path = "", const std::string& file = "")
{
    big_jobs[process] = BigJob{path, file, job, now_sec()};
}

// Checks the handle and the names, and finds the file; a is null unless the result is GO_OK.
static uint32_t lookup(int handle, const char* path, const char* file, Archive*& a)
{
    a = nullptr;
    if (uint32_t r = check_handle(handle)) return r;
    if (!path || !file || !*path || !*file) return E_INVALID_PARAM;
    a = find_archive(path, file);
    return a ? GO_OK : E_ARCHIVE_NOT_FOUND;
}

static uint32_t add_archive(int handle, const char* path, const char* file, int32_t begin, int32_t end,
                            int32_t mb_size, int state)
{
    Archive* a;
    uint32_t r = lookup(handle, path, file, a);
    if (r != E_ARCHIVE_NOT_FOUND) return r ? r : E_ARCHIVE_EXISTS;
    if (mb_size < 0 || begin > end) return E_INVALID_PARAM;
    Archive n;
    n.path = path;
    n.file = file;
    n.begin = begin;
    n.end = end;
    n.header.db_ver = n.header.data_ver = 1;
    n.header.create_time = n.header.modify_time = now_sec();
    n.header.capacity = n.header.size = mb_size;
    n.header.is_main = 1;
    archives.push_back(n);
    if (state == AR_ACTIVED) activate(archives.back());
    else archives.back().state = state;
    return GO_OK;
}

static void put_archive(const Archive& a, char* path, char* file, int32_t* state)
{
    copy_str(path, PATH_SIZE, a.path);
    copy_str(file, FILE_NAME_SIZE, a.file);
    *state = a.state;
}

static bool within(const Value& v, const Value& lo, const Value& hi)
{
    return !value_before(v, lo) && !value_before(hi, v);
}

API uint32_t goa_get_archives_count(int handle, int32_t* count)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    *count = (int32_t)archives.size();
    return GO_OK;
}

// A new file is normal, or active when no file is active yet (the server always writes to one).
API uint32_t goa_create_archive(int handle, const char* path, const char* file, int32_t mb_size)
{
    LOCK;
    return add_archive(handle, path, file, 0, 0, mb_size, active_archive() ? AR_NORMAL : AR_ACTIVED);
}

API uint32_t goa_create_ranged_archive(int handle, const char* path, const char* file, int32_t begin, int32_t end,
                                       int32_t mb_size)
{
    LOCK;
    if (begin >= end) return E_INVALID_PARAM;
    return add_archive(handle, path, file, begin, end, mb_size, AR_NORMAL);
}

API uint32_t goa_append_archive(int handle, const char* path, const char* file, int32_t state)
{
    LOCK;
    if (state < AR_ACTIVED || state > AR_READONLY) return E_INVALID_PARAM;
    return add_archive(handle, path, file, 0, 0, 0, state);
}

API uint32_t goa_remove_archive(int handle, const char* path, const char* file)
{
    LOCK;
    Archive* a;
    if (uint32_t r = lookup(handle, path, file, a)) return r;
    if (a->state == AR_ACTIVED) return E_ARCHIVE_ACTIVE;
    archives.erase(archives.begin() + (a - archives.data()));
    return GO_OK;
}

// The active file becomes normal and the next normal file after it in the list (wrapping
// around) becomes active; with no active file, the first normal one does.
API uint32_t goa_shift_actived(int handle)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    Archive* cur = active_archive();
    size_t n = archives.size(), start = cur ? cur - archives.data() + 1 : 0;
    for (size_t i = 0; i < n; i++)
    {
        Archive& a = archives[(start + i) % n];
        if (a.state != AR_NORMAL) continue;
        activate(a);
        return GO_OK;
    }
    return E_NO_NORMAL_ARCHIVE;
}

API uint32_t goa_reactive_archive(int handle, const char* path, const char* file)
{
    LOCK;
    Archive* a;
    if (uint32_t r = lookup(handle, path, file, a)) return r;
    activate(*a);
    record_job(PROC_HISTORIAN, JOB_REACTIVE, a->path, a->file);
    return GO_OK;
}

API uint32_t goa_get_first_archive(int handle, char* path, char* file, int32_t* state)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    if (archives.empty()) return E_ARCHIVE_NOT_FOUND;
    put_archive(archives.front(), path, file, state);
    return GO_OK;
}

// path and file name the current file on entry and the next one on return.
API uint32_t goa_get_next_archive(int handle, char* path, char* file, int32_t* state)
{
    LOCK;
    Archive* a;
    if (uint32_t r = lookup(handle, path, file, a)) return r;
    if (a == &archives.back()) return E_ARCHIVE_END;
    put_archive(a[1], path, file, state);
    return GO_OK;
}

// The header page of the file. begin and end are the times of the first and last archived
// values (of any point) that the file's range holds, or the range itself when it holds none;
// id_or_count is the number of points with values there. The stand-in's headers carry no id, so
// file_id is not checked.
API uint32_t goa_get_archive_info(int handle, const char* path, const char* file, int32_t file_id, GoHeaderPage* info)
{
    LOCK;
    (void)file_id;
    Archive* a;
    if (uint32_t r = lookup(handle, path, file, a)) return r;
    *info = a->header;
    Value lo, hi, first, last;
    lo.sec = a->begin;
    hi.sec = a->end;
    hi.ms = 999;
    if (a->begin == 0 && a->end == 0) hi.sec = INT32_MAX;
    first.sec = INT32_MAX;
    last.sec = INT32_MIN;
    int points = 0;
    for (auto& values : server().archive)
    {
        bool any = false;
        for (auto& v : values.second)
        {
            if (!within(v, lo, hi)) continue;
            any = true;
            if (value_before(v, first)) first = v;
            if (value_before(last, v)) last = v;
        }
        points += any;
    }
    info->begin = points ? first.sec : a->begin;
    info->begin_ms = points ? first.ms : 0;
    info->end = points ? last.sec : a->end;
    info->end_ms = points ? last.ms : 0;
    info->id_or_count = (uint8_t)std::min(points, 255);
    copy_str(info->file_name, sizeof info->file_name, a->file);
    return GO_OK;
}

// rated_capacity and ex_capacity take 0-192, the flags 0 or 1; -1 keeps the current setting.
API uint32_t goa_update_archive(int handle, const char* path, const char* file, int32_t rated_capacity,
                                int32_t ex_capacity, int16_t auto_merge, int16_t auto_arrange)
{
    LOCK;
    Archive* a;
    if (uint32_t r = lookup(handle, path, file, a)) return r;
    if (rated_capacity < -1 || rated_capacity > 192 || ex_capacity < -1 || ex_capacity > 192 ||
        auto_merge < -1 || auto_merge > 1 || auto_arrange < -1 || auto_arrange > 1)
        return E_INVALID_PARAM;
    GoHeaderPage& h = a->header;
    if (rated_capacity >= 0) h.rated_capacity = rated_capacity;
    if (ex_capacity >= 0) h.ex_capacity = ex_capacity;
    if (auto_merge >= 0) h.auto_merge = (uint8_t)auto_merge;
    if (auto_arrange >= 0) h.auto_arrange = (uint8_t)auto_arrange;
    h.modify_time = now_sec();
    return GO_OK;
}

// Merge, arrange and reindex have nothing to rewrite in memory: each marks the file's header
// (flag and job time) and records the job for query_big_job.
static uint32_t file_job(int handle, const char* path, const char* file, int16_t job, int32_t GoHeaderPage::*time,
                         uint8_t GoHeaderPage::*flag)
{
    Archive* a;
    if (uint32_t r = lookup(handle, path, file, a)) return r;
    a->header.*time = a->header.modify_time = now_sec();
    if (flag) a->header.*flag = 1;
    record_job(PROC_HISTORIAN, job, a->path, a->file);
    return GO_OK;
}

API uint32_t goa_merge_archive(int handle, const char* path, const char* file)
{
    LOCK;
    return file_job(handle, path, file, JOB_MERGE, &GoHeaderPage::merge_time, &GoHeaderPage::merged);
}

API uint32_t goa_arrange_archive(int handle, const char* path, const char* file)
{
    LOCK;
    return file_job(handle, path, file, JOB_ARRANGE, &GoHeaderPage::arrange_time, &GoHeaderPage::arranged);
}

API uint32_t goa_reindex_archive(int handle, const char* path, const char* file)
{
    LOCK;
    return file_job(handle, path, file, JOB_REINDEX, &GoHeaderPage::reindex_time, nullptr);
}

// The copy is a new read-only entry with the same file name and range under dest.
API uint32_t goa_backup_archive(int handle, const char* path, const char* file, const char* dest)
{
    LOCK;
    Archive* a;
    if (uint32_t r = lookup(handle, path, file, a)) return r;
    if (!dest || !*dest) return E_INVALID_PARAM;
    if (find_archive(dest, file)) return E_ARCHIVE_EXISTS;
    Archive copy = *a;
    copy.path = dest;
    copy.state = AR_READONLY;
    copy.header.create_time = copy.header.modify_time = now_sec();
    file_job(handle, path, file, JOB_BACKUP, &GoHeaderPage::backup_time, nullptr);
    archives.push_back(copy);
    return GO_OK;
}

// The last big job of a process; job 0 when it has run none.
API uint32_t goa_query_big_job(int handle, int32_t process, char* path, char* file, int16_t* job, uint32_t* state,
                               int32_t* end_time, float* progress)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    if (process < PROC_HISTORIAN || process > PROC_BASE) return E_INVALID_PARAM;
    const BigJob& j = big_jobs[process];
    copy_str(path, PATH_SIZE, j.path);
    copy_str(file, FILE_NAME_SIZE, j.file);
    *job = j.job;
    *state = GO_OK;
    *end_time = j.end_time;
    *progress = j.job ? 100.0f : 0.0f;
    return GO_OK;
}

// Stores number as a value of a point of the given type; false for types that hold no number.
static bool set_number(Value& v, int type, double number)
{
    if (is_float_type(type)) v.value = number;
    else if (is_int_type(type)) v.state = (int64_t)number;
    else return false;
    return true;
}

// Recomputes the archived values of calc point p in [lo, hi]. The real server runs its equation
// engine; the stand-in understands two kinds of equation only:
//   - a number, e.g. "7.5": that value at the range start and then every period seconds
//     (once when the point has no period);
//   - the name of another point in quotes, e.g. "'table.tag'" or "\"tag\"": a copy of that point's
//     archived values in the range (time, value and quality).
// Anything else gives E_EQUATION_UNSUPPORTED. The new values replace those in the range, or with
// supplement go only to times where the point has no value.
static uint32_t recompute(const Point& p, const Value& lo, const Value& hi, bool supplement)
{
    std::string eq = p.equation;
    eq.erase(0, eq.find_first_not_of(" \t"));
    eq.erase(eq.find_last_not_of(" \t") + 1);
    int type = p.base.type;
    std::vector<Value> fresh;
    char* rest = nullptr;
    double number = strtod(eq.c_str(), &rest);
    if (eq.size() > 2 && (eq[0] == '\'' || eq[0] == '"') && eq.back() == eq[0])
    {
        std::string name = lower(eq.substr(1, eq.size() - 2));
        const Point* src = nullptr;
        for (auto& other : server().points)
            if (lower(str_of(other.second.base.table_dot_tag)) == name || lower(str_of(other.second.base.tag)) == name)
                src = &other.second;
        if (!src) return E_POINT_NOT_FOUND;
        for (auto& v : server().archive[src->base.id])
        {
            if (!within(v, lo, hi)) continue;
            Value n;
            n.sec = v.sec;
            n.ms = v.ms;
            n.quality = v.quality;
            if (!set_number(n, type, is_float_type(src->base.type) ? v.value : (double)v.state)) return E_TYPE_MISMATCH;
            fresh.push_back(n);
        }
    }
    else if (!eq.empty() && *rest == 0)
    {
        for (int64_t sec = lo.sec; sec <= hi.sec; sec += p.period)
        {
            Value n;
            n.sec = (int32_t)sec;
            n.ms = sec == lo.sec ? lo.ms : 0;
            if (!set_number(n, type, number)) return E_TYPE_MISMATCH;
            fresh.push_back(n);
            if (p.period <= 0) break;
        }
    }
    else
        return E_EQUATION_UNSUPPORTED;
    auto& values = server().archive[p.base.id];
    if (supplement)
        fresh.erase(std::remove_if(fresh.begin(), fresh.end(), [&](const Value& n) {
            return std::any_of(values.begin(), values.end(), [&](const Value& v) { return within(v, n, n); });
        }), fresh.end());
    else
        values.erase(std::remove_if(values.begin(), values.end(), [&](const Value& v) { return within(v, lo, hi); }),
                     values.end());
    values.insert(values.end(), fresh.begin(), fresh.end());
    std::stable_sort(values.begin(), values.end(), value_before);
    return GO_OK;
}

// Recomputes each calc point of ids over the range (flag: COMPUTE_SUPPLEMENT keeps the values
// there, COMPUTE_RECALCULATION replaces them). errors gets one code per id; count returns how many
// were recomputed. The run is recorded as the equation process's big job.
API uint32_t goe_compute_history(int handle, int32_t* count, int16_t flag, int32_t datetime1, int16_t ms1,
                                 int32_t datetime2, int16_t ms2, const int32_t* ids, uint32_t* errors)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    Value lo, hi;
    lo.sec = datetime1;
    lo.ms = ms1;
    hi.sec = datetime2;
    hi.ms = ms2;
    if (!count || *count < 0 || (*count && (!ids || !errors)) || value_before(hi, lo)) return E_INVALID_PARAM;
    int done = 0;
    for (int i = 0; i < *count; i++)
    {
        const Point* p = find_point(ids[i]);
        errors[i] = !p ? E_POINT_NOT_FOUND : p->equation.empty() ? E_NOT_CALC_POINT : recompute(*p, lo, hi, flag == COMPUTE_SUPPLEMENT);
        done += errors[i] == GO_OK;
    }
    *count = done;
    record_job(PROC_EQUATION, JOB_COMPUTE);
    return GO_OK;
}
