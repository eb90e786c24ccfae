// Stand-in for the native RTDB client library (goldenapi.dll) and its server: the goh_ calls of
// HistorianImpl that compute values from the archive (timed, interpolated, interval, single by
// mode, plot, cross-section values, summaries, filtered forms, playback). See goldenapi.h.
// Every answer is worked out from Server::archive; times are handled in milliseconds.
// Where the real server runs a whole engine, this does the plainest thing:
// - interpolation is linear between the two neighbouring stored values (coor: x and y apart);
//   string, blob, datetime and named-type values are not interpolated (INTER gives the value at
//   or before the time); no value exists before the first or after the last stored value;
// - "total" is the sum of the values, the time-weighted average uses straight lines between them;
// - Int64 intervals are in milliseconds; the int intervals of plot values and playback in seconds;
// - the filter grammar is the small one parsed below (see Parser);
// - playback runs all its steps inside goh_subscribe_playback.
#include "goldenapi.h"
#include <cmath>
#include <functional>
#include <strings.h>

namespace
{

enum Mode { NEXT = 0, PREVIOUS = 1, EXACT = 2, INTER = 3 };
enum { Q_NODATA = 1 };   // Quality.NODATA: no value at that time

typedef std::vector<Value> Values;
typedef std::function<bool(int64_t)> Cond;   // a filter: does it hold at this time (ms)?

int64_t ms_of(int32_t sec, int16_t ms) { return (int64_t)sec * 1000 + ms; }
int64_t ms_of(const Value& v) { return ms_of(v.sec, v.ms); }

bool is_number(const Point& p) { return is_int_type(p.base.type) || is_float_type(p.base.type); }

double num(const Point& p, const Value& v) { return is_int_type(p.base.type) ? (double)v.state : v.value; }

const Values& archive_of(int id)
{
    static const Values none;
    auto it = server().archive.find(id);
    return it == server().archive.end() ? none : it->second;
}

// Checks the handle and finds the point, which must be of a kind `fits` accepts.
uint32_t open(int handle, int id, bool (*fits)(const Point&), Point*& p)
{
    if (uint32_t r = check_handle(handle)) return r;
    p = find_point(id);
    if (!p) return E_HIS_POINT_NOT_FOUND;
    return fits(*p) ? GO_OK : E_TYPE_MISMATCH;
}

bool is_coor(const Point& p) { return p.base.type == DT_COOR; }
bool has_bytes(const Point& p) { return is_bytes_type(p.base.type); }

// A value of a numeric point with its number in both value and state, whichever the type keeps.
Value numbered(const Point& p, Value v)
{
    if (is_number(p))
    {
        double x = num(p, v);
        v.value = x;
        v.state = std::llround(x);
    }
    return v;
}

// The stored or interpolated value for value_at.
bool stored_or_inter(const Point& p, int64_t t, int mode, Value& out)
{
    const Values& vals = archive_of(p.base.id);
    auto at = std::lower_bound(vals.begin(), vals.end(), t, [](const Value& v, int64_t x) { return ms_of(v) < x; });
    bool exact = at != vals.end() && ms_of(*at) == t;
    if (mode == NEXT)
    {
        if (exact) ++at;
        if (at == vals.end()) return false;
        out = *at;
        return true;
    }
    if (mode == PREVIOUS || (mode == INTER && !exact && at != vals.end() && !is_number(p) && !is_coor(p)))
    {
        if (at == vals.begin()) return false;
        out = *(at - 1);
        return true;
    }
    if (exact)
    {
        out = *at;
        return mode == EXACT || mode == INTER;
    }
    if (mode != INTER || at == vals.begin() || at == vals.end()) return false;
    const Value& a = *(at - 1);
    const Value& b = *at;
    double f = (double)(t - ms_of(a)) / (double)(ms_of(b) - ms_of(a));
    out = a;
    out.sec = (int32_t)(t / 1000);
    out.ms = (int16_t)(t % 1000);
    out.value = num(p, a) + f * (num(p, b) - num(p, a));
    out.state = std::llround(out.value);
    out.x = (float)(a.x + f * (b.x - a.x));
    out.y = (float)(a.y + f * (b.y - a.y));
    return true;
}

// The value of a point at time t (ms) by mode: NEXT is the first stored value after t, PREVIOUS
// the last before t, EXACT the one at t, INTER the one at t or else interpolated between the
// neighbours (taking t as its time and the earlier neighbour's quality).
bool value_at(const Point& p, int64_t t, int mode, Value& out)
{
    if (!stored_or_inter(p, t, mode, out)) return false;
    out = numbered(p, out);
    return true;
}

// The number of a point at time t for a filter (interpolated), if it has one.
bool number_at(const Point& p, int64_t t, double& x)
{
    Value v;
    if (!is_number(p) || !value_at(p, t, INTER, v)) return false;
    x = num(p, v);
    return true;
}

// Output arrays of the numeric reads.
struct Out
{
    int32_t* datetimes;
    int16_t* ms;
    double* values;
    int64_t* states;
    int16_t* qualities;

    void put(int i, const Value& v) const
    {
        datetimes[i] = v.sec;
        ms[i] = v.ms;
        values[i] = v.value;
        states[i] = v.state;
        qualities[i] = v.quality;
    }
    // A slot without a value: the time, zeros and quality NODATA.
    void none(int i, int64_t t) const
    {
        Value v;
        v.sec = (int32_t)(t / 1000);
        v.ms = (int16_t)(t % 1000);
        v.quality = Q_NODATA;
        put(i, v);
    }
    int64_t time(int i) const { return ms_of(datetimes[i], ms[i]); }
};

// Writes the value at each time that the filter (if any) keeps into the first slots, clears the
// rest of the `size` slots, and returns the number written.
int fill_at(const Point& p, const std::vector<int64_t>& times, const Cond* keep, const Out& o, int size)
{
    int n = 0;
    for (int64_t t : times)
    {
        if (n == size) break;
        if (keep && !(*keep)(t)) continue;
        Value v;
        if (value_at(p, t, INTER, v)) o.put(n, v);
        else o.none(n, t);
        n++;
    }
    for (int i = n; i < size; i++) o.none(i, 0);
    return n;
}

// Filter grammar (keywords in any case, blanks between tokens are free):
//   expr  := term { "or" term }          term := factor { "and" factor }
//   factor := "(" expr ")" | operand op operand
//   operand := 'table.tag' | 'tag' | "table.tag" | "tag" | number
//   op := "=" | "==" | "!=" | "<>" | "<" | "<=" | ">" | ">="
// A quoted name stands for that point's value at the time in question (interpolated); a
// comparison with a point that has no value then is false.
struct Parser
{
    typedef std::function<bool(int64_t, double&)> Operand;
    const char* s;
    uint32_t error = GO_OK;
    uint32_t unknown = GO_OK;   // a name that is no point; reported only when the filter parses

    void blank() { while (isspace((unsigned char)*s)) s++; }
    bool eat(const char* tok)
    {
        blank();
        size_t n = strlen(tok);
        if (strncasecmp(s, tok, n) != 0) return false;
        if (isalpha((unsigned char)tok[0]) && isalnum((unsigned char)s[n])) return false;
        s += n;
        return true;
    }
    void fail() { error = E_FILTER_SYNTAX; }
    Cond expr()
    {
        Cond a = term();
        while (!error && eat("or"))
        {
            Cond b = term();
            a = [a, b](int64_t t) { return a(t) || b(t); };
        }
        return a;
    }
    Cond term()
    {
        Cond a = factor();
        while (!error && eat("and"))
        {
            Cond b = factor();
            a = [a, b](int64_t t) { return a(t) && b(t); };
        }
        return a;
    }
    Cond factor()
    {
        if (eat("("))
        {
            Cond e = expr();
            if (!eat(")")) fail();
            return e;
        }
        Operand l = operand();
        static const char* ops[] = {"==", "!=", "<>", "<=", ">=", "=", "<", ">"};
        int op = -1;
        for (int i = 0; i < 8 && op < 0; i++)
            if (eat(ops[i])) op = i;
        if (op < 0) fail();
        Operand r = operand();
        return [l, op, r](int64_t t) {
            double a, b;
            if (!l(t, a) || !r(t, b)) return false;
            switch (op)
            {
            case 0: case 5: return a == b;
            case 1: case 2: return a != b;
            case 3: return a <= b;
            case 4: return a >= b;
            case 6: return a < b;
            default: return a > b;
            }
        };
    }
    Operand operand()
    {
        blank();
        if (*s == '\'' || *s == '"')
        {
            const char* end = strchr(s + 1, *s);
            if (!end)
            {
                fail();
                return nullptr;
            }
            std::string name = lower(std::string(s + 1, end));
            s = end + 1;
            for (auto& kv : server().points)
            {
                const GoPoint& b = kv.second.base;
                if (name == lower(str_of(b.tag)) || name == lower(str_of(b.table_dot_tag)))
                {
                    int id = kv.first;
                    return [id](int64_t t, double& x) {
                        Point* p = find_point(id);
                        return p && number_at(*p, t, x);
                    };
                }
            }
            unknown = E_HIS_POINT_NOT_FOUND;
            return nullptr;
        }
        char* end;
        double x = strtod(s, &end);
        if (end == s) fail();
        s = end;
        return [x](int64_t, double& out) {
            out = x;
            return true;
        };
    }
};

// Parses a filter; an empty or missing one keeps every time (keep stays null).
uint32_t parse_filter(const char* text, Cond& cond, const Cond*& keep)
{
    keep = nullptr;
    if (!text) return GO_OK;
    Parser parser{text};
    parser.blank();
    if (!*parser.s) return GO_OK;
    cond = parser.expr();
    parser.blank();
    if (*parser.s) parser.fail();
    keep = &cond;
    return parser.error ? parser.error : parser.unknown;
}

// The point of a call, which must be of a kind `fits` accepts, and its parsed filter; error is
// the first thing that fails.
struct Query
{
    Point* p = nullptr;
    Cond cond;
    const Cond* keep = nullptr;
    uint32_t error;

    Query(int handle, int id, const char* filter = nullptr, bool (*fits)(const Point&) = is_number)
    {
        error = open(handle, id, fits, p);
        if (!error) error = parse_filter(filter, cond, keep);
    }
    Query(const Query&) = delete;
};

// A single value by mode at the time in *datetime and *ms, which then take the value's time.
uint32_t single(int handle, int id, int mode, bool (*fits)(const Point&), int32_t* datetime, int16_t* ms, Value& v)
{
    Query q(handle, id, nullptr, fits);
    if (q.error) return q.error;
    if (!value_at(*q.p, ms_of(*datetime, *ms), mode, v)) return E_HIS_NO_DATA;
    *datetime = v.sec;
    *ms = v.ms;
    return GO_OK;
}

// The stored values of a point in [t1, t2] that the filter keeps.
Values kept_values(const Point& p, int64_t t1, int64_t t2, const Cond* keep)
{
    Values out;
    for (const Value& v : archive_of(p.base.id))
        if (ms_of(v) >= t1 && ms_of(v) <= t2 && (!keep || (*keep)(ms_of(v)))) out.push_back(v);
    return out;
}

struct Summary
{
    int64_t first = 0, last = 0;
    double max = 0, min = 0, total = 0, calc_avg = 0, power_avg = 0;
    int count = 0;
};

// Max, min, sum, arithmetic and time-weighted average, first and last time of values in order.
Summary summarize(const Point& p, const Values& vals)
{
    Summary s;
    s.count = (int)vals.size();
    if (vals.empty()) return s;
    s.first = ms_of(vals.front());
    s.last = ms_of(vals.back());
    s.max = s.min = num(p, vals.front());
    double area = 0;
    for (size_t i = 0; i < vals.size(); i++)
    {
        double x = num(p, vals[i]);
        s.max = std::max(s.max, x);
        s.min = std::min(s.min, x);
        s.total += x;
        if (i > 0) area += (num(p, vals[i - 1]) + x) / 2 * (ms_of(vals[i]) - ms_of(vals[i - 1]));
    }
    s.calc_avg = s.total / s.count;
    s.power_avg = s.last > s.first ? area / (s.last - s.first) : s.calc_avg;
    return s;
}

uint32_t summary(int handle, int id, const char* filter, int32_t* datetime1, int16_t* ms1, int32_t* datetime2,
                 int16_t* ms2, double* max_value, double* min_value, double* total_value, double* calc_avg,
                 double* power_avg, int32_t* count)
{
    LOCK;
    Query q(handle, id, filter);
    if (q.error) return q.error;
    Summary s = summarize(*q.p, kept_values(*q.p, ms_of(*datetime1, *ms1), ms_of(*datetime2, *ms2), q.keep));
    *datetime1 = (int32_t)(s.first / 1000);
    *ms1 = (int16_t)(s.first % 1000);
    *datetime2 = (int32_t)(s.last / 1000);
    *ms2 = (int16_t)(s.last % 1000);
    *max_value = s.max;
    *min_value = s.min;
    *total_value = s.total;
    *calc_avg = s.calc_avg;
    *power_avg = s.power_avg;
    if (count) *count = s.count;
    return s.count ? GO_OK : E_HIS_NO_DATA;
}

// One summary per interval (ms) from datetimes1[0] to datetimes2[0]; *count holds the room on
// entry and the number of intervals on return. An interval without values has times 0 and error
// NO_DATA.
uint32_t summary_in_batches(int handle, int id, const char* filter, int32_t* count, int64_t interval,
                            int32_t* datetimes1, int16_t* ms1, int32_t* datetimes2, int16_t* ms2,
                            double* max_values, double* min_values, double* total_values, double* calc_avgs,
                            double* power_avgs, uint32_t* errors)
{
    LOCK;
    Query q(handle, id, filter);
    if (q.error) return q.error;
    int64_t t1 = ms_of(datetimes1[0], ms1[0]), t2 = ms_of(datetimes2[0], ms2[0]);
    if (*count <= 0 || interval <= 0 || t2 < t1) return E_INVALID_PARAM;
    int n = (int)std::min<int64_t>(*count, std::max<int64_t>(1, (t2 - t1 + interval - 1) / interval));
    for (int i = 0; i < n; i++)
    {
        int64_t a = t1 + i * interval, b = i == n - 1 ? t2 : a + interval - 1;
        Summary s = summarize(*q.p, kept_values(*q.p, a, b, q.keep));
        datetimes1[i] = (int32_t)(s.first / 1000);
        ms1[i] = (int16_t)(s.first % 1000);
        datetimes2[i] = (int32_t)(s.last / 1000);
        ms2[i] = (int16_t)(s.last % 1000);
        max_values[i] = s.max;
        min_values[i] = s.min;
        total_values[i] = s.total;
        calc_avgs[i] = s.calc_avg;
        power_avgs[i] = s.power_avg;
        errors[i] = s.count ? GO_OK : E_HIS_NO_DATA;
    }
    *count = n;
    return GO_OK;
}

// count times spread evenly over the range in slots 0 and count-1.
uint32_t interpo(int handle, int id, const char* filter, int32_t* count, const Out& o)
{
    LOCK;
    Query q(handle, id, filter);
    if (q.error) return q.error;
    int n = *count;
    if (n <= 0) return E_INVALID_PARAM;
    int64_t t1 = o.time(0), t2 = o.time(n - 1);
    std::vector<int64_t> times;
    for (int i = 0; i < n; i++) times.push_back(n == 1 ? t1 : t1 + (t2 - t1) * i / (n - 1));
    *count = fill_at(*q.p, times, q.keep, o, n);
    return GO_OK;
}

// One time every interval (ms) from slot 0's time up to slot count-1's, at most count.
uint32_t interval_values(int handle, int id, const char* filter, int64_t interval, int count, const Out& o)
{
    LOCK;
    Query q(handle, id, filter);
    if (q.error) return q.error;
    if (count <= 0 || interval <= 0) return E_INVALID_PARAM;
    int64_t t1 = o.time(0), t2 = o.time(count - 1);
    std::vector<int64_t> times;
    for (int64_t t = t1; t <= t2 && (int)times.size() < count; t += interval) times.push_back(t);
    fill_at(*q.p, times, q.keep, o, count);
    return GO_OK;
}

// A single string, blob, datetime or named-type value by mode into a buffer of *len bytes.
uint32_t single_bytes(int handle, int id, int mode, int32_t* datetime, int16_t* ms, void* buffer, int16_t* len,
                      int16_t* quality)
{
    LOCK;
    Value v;
    if (uint32_t r = single(handle, id, mode, has_bytes, datetime, ms, v)) return r;
    if ((int)v.bytes.size() > *len) return E_BUFFER_TOO_SMALL;
    memcpy(buffer, v.bytes.data(), v.bytes.size());
    if ((int)v.bytes.size() < *len) ((char*)buffer)[v.bytes.size()] = 0;   // readers take it as text
    *len = (int16_t)v.bytes.size();
    *quality = v.quality;
    return GO_OK;
}

// Playback sessions running, by handle; goh_stop_playback removes one.
std::map<int, bool> playing;

}   // namespace

API uint32_t goh_get_timed_values(int handle, int id, int count, int32_t* datetimes, int16_t* ms, double* values,
                                  int64_t* states, int16_t* qualities)
{
    LOCK;
    Query q(handle, id);
    if (q.error) return q.error;
    Out o{datetimes, ms, values, states, qualities};
    std::vector<int64_t> times;
    for (int i = 0; i < count; i++) times.push_back(o.time(i));
    fill_at(*q.p, times, nullptr, o, count);
    return GO_OK;
}

API uint32_t goh_get_timed_coor_values(int handle, int id, int count, int32_t* datetimes, int16_t* ms, float* x,
                                       float* y, int16_t* qualities)
{
    LOCK;
    Query q(handle, id, nullptr, is_coor);
    if (q.error) return q.error;
    for (int i = 0; i < count; i++)
    {
        Value v;
        v.quality = Q_NODATA;
        value_at(*q.p, ms_of(datetimes[i], ms[i]), INTER, v);
        x[i] = v.x;
        y[i] = v.y;
        qualities[i] = v.quality;
    }
    return GO_OK;
}

API uint32_t goh_get_interpo_values(int handle, int id, int32_t* count, int32_t* datetimes, int16_t* ms,
                                    double* values, int64_t* states, int16_t* qualities)
{
    return interpo(handle, id, nullptr, count, Out{datetimes, ms, values, states, qualities});
}

API uint32_t goh_get_interpo_values_filt(int handle, int id, const char* filter, int32_t* count, int32_t* datetimes,
                                         int16_t* ms, double* values, int64_t* states, int16_t* qualities)
{
    return interpo(handle, id, filter, count, Out{datetimes, ms, values, states, qualities});
}

API uint32_t goh_get_interval_values(int handle, int id, int64_t interval, int count, int32_t* datetimes, int16_t* ms,
                                     double* values, int64_t* states, int16_t* qualities)
{
    return interval_values(handle, id, nullptr, interval, count, Out{datetimes, ms, values, states, qualities});
}

API uint32_t goh_get_interval_values_filt(int handle, int id, const char* filter, int64_t interval, int count,
                                          int32_t* datetimes, int16_t* ms, double* values, int64_t* states,
                                          int16_t* qualities)
{
    return interval_values(handle, id, filter, interval, count, Out{datetimes, ms, values, states, qualities});
}

// The stored values in the range of slots 0 and count-1 that the filter keeps, at most count.
API uint32_t goh_get_archived_values_filt(int handle, int id, const char* filter, int32_t* count, int32_t* datetimes,
                                          int16_t* ms, double* values, int64_t* states, int16_t* qualities)
{
    LOCK;
    Query q(handle, id, filter);
    if (q.error) return q.error;
    if (*count <= 0) return E_INVALID_PARAM;
    Out o{datetimes, ms, values, states, qualities};
    Values vals = kept_values(*q.p, o.time(0), o.time(*count - 1), q.keep);
    int n = std::min(*count, (int)vals.size());
    for (int i = 0; i < n; i++) o.put(i, numbered(*q.p, vals[i]));
    *count = n;
    return n ? GO_OK : E_HIS_NO_DATA;
}

API uint32_t goh_get_single_value(int handle, int id, int mode, int32_t* datetime, int16_t* ms, double* value,
                                  int64_t* state, int16_t* quality)
{
    LOCK;
    Value v;
    if (uint32_t r = single(handle, id, mode, is_number, datetime, ms, v)) return r;
    Out{datetime, ms, value, state, quality}.put(0, v);
    return GO_OK;
}

API uint32_t goh_get_single_coor_value(int handle, int id, int mode, int32_t* datetime, int16_t* ms, float* x,
                                       float* y, int16_t* quality)
{
    LOCK;
    Value v;
    if (uint32_t r = single(handle, id, mode, is_coor, datetime, ms, v)) return r;
    *x = v.x;
    *y = v.y;
    *quality = v.quality;
    return GO_OK;
}

API uint32_t goh_get_single_blob_value(int handle, int id, int mode, int32_t* datetime, int16_t* ms, void* blob,
                                       int16_t* len, int16_t* quality)
{
    return single_bytes(handle, id, mode, datetime, ms, blob, len, quality);
}

// The stand-in keeps one date-time representation, the text written, so type is not used.
API uint32_t goh_get_single_datetime_value(int handle, int id, int mode, int32_t* datetime, int16_t* ms, void* blob,
                                           int16_t* len, int16_t* quality, int16_t type)
{
    (void)type;
    return single_bytes(handle, id, mode, datetime, ms, blob, len, quality);
}

API uint32_t goh_get_single_named_type_value(int handle, int id, int mode, int32_t* datetime, int16_t* ms,
                                             void* object, int16_t* length, int16_t* quality)
{
    return single_bytes(handle, id, mode, datetime, ms, object, length, quality);
}

// Per interval (seconds) of the range in slots 0 and count-1, the values a plot needs: the first,
// the smallest, the largest and the last stored value, in time order, each once.
API uint32_t goh_get_plot_values(int handle, int id, int interval, int32_t* count, int32_t* datetimes, int16_t* ms,
                                 double* values, int64_t* states, int16_t* qualities)
{
    LOCK;
    Query q(handle, id);
    if (q.error) return q.error;
    const Point& p = *q.p;
    if (*count <= 0 || interval <= 0) return E_INVALID_PARAM;
    Out o{datetimes, ms, values, states, qualities};
    int64_t t1 = o.time(0), t2 = o.time(*count - 1), step = (int64_t)interval * 1000;
    int n = 0;
    for (int64_t a = t1; a <= t2 && n < *count; a += step)
    {
        Values vals = kept_values(p, a, std::min(t2, a + step - 1), nullptr);
        if (vals.empty()) continue;
        size_t lo = 0, hi = 0;
        for (size_t i = 0; i < vals.size(); i++)
        {
            if (num(p, vals[i]) < num(p, vals[lo])) lo = i;
            if (num(p, vals[i]) > num(p, vals[hi])) hi = i;
        }
        for (size_t i = 0; i < vals.size() && n < *count; i++)
            if (i == 0 || i == lo || i == hi || i == vals.size() - 1) o.put(n++, numbered(p, vals[i]));
    }
    *count = n;
    return n ? GO_OK : E_HIS_NO_DATA;
}

// The value of each point at its time by mode; per-point errors for unknown points or no value.
API uint32_t goh_get_cross_section_values(int handle, int* ids, int mode, int count, int32_t* datetimes, int16_t* ms,
                                          double* values, int64_t* states, int16_t* qualities, uint32_t* errors)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    Out o{datetimes, ms, values, states, qualities};
    for (int i = 0; i < count; i++)
    {
        Point* p;
        Value v;
        errors[i] = open(handle, ids[i], is_number, p);
        if (!errors[i] && !value_at(*p, o.time(i), mode, v)) errors[i] = E_HIS_NO_DATA;
        if (errors[i]) o.none(i, o.time(i));
        else o.put(i, v);
    }
    return GO_OK;
}

API uint32_t goh_summary(int handle, int id, int32_t* datetime1, int16_t* ms1, int32_t* datetime2, int16_t* ms2,
                         double* max_value, double* min_value, double* total_value, double* calc_avg,
                         double* power_avg)
{
    return summary(handle, id, nullptr, datetime1, ms1, datetime2, ms2, max_value, min_value, total_value, calc_avg,
                   power_avg, nullptr);
}

API uint32_t goh_summary_ex(int handle, int id, int32_t* datetime1, int16_t* ms1, int32_t* datetime2, int16_t* ms2,
                            double* max_value, double* min_value, double* total_value, double* calc_avg,
                            double* power_avg, int32_t* count)
{
    return summary(handle, id, nullptr, datetime1, ms1, datetime2, ms2, max_value, min_value, total_value, calc_avg,
                   power_avg, count);
}

API uint32_t goh_summary_filt(int handle, int id, const char* filter, int32_t* datetime1, int16_t* ms1,
                              int32_t* datetime2, int16_t* ms2, double* max_value, double* min_value,
                              double* total_value, double* calc_avg, double* power_avg)
{
    return summary(handle, id, filter, datetime1, ms1, datetime2, ms2, max_value, min_value, total_value, calc_avg,
                   power_avg, nullptr);
}

API uint32_t goh_summary_filt_ex(int handle, int id, const char* filter, int32_t* datetime1, int16_t* ms1,
                                 int32_t* datetime2, int16_t* ms2, double* max_value, double* min_value,
                                 double* total_value, double* calc_avg, double* power_avg, int32_t* count)
{
    return summary(handle, id, filter, datetime1, ms1, datetime2, ms2, max_value, min_value, total_value, calc_avg,
                   power_avg, count);
}

API uint32_t goh_summary_in_batches(int handle, int id, int32_t* count, int64_t interval, int32_t* datetimes1,
                                    int16_t* ms1, int32_t* datetimes2, int16_t* ms2, double* max_values,
                                    double* min_values, double* total_values, double* calc_avgs, double* power_avgs,
                                    uint32_t* errors)
{
    return summary_in_batches(handle, id, nullptr, count, interval, datetimes1, ms1, datetimes2, ms2, max_values,
                              min_values, total_values, calc_avgs, power_avgs, errors);
}

API uint32_t goh_summary_filt_in_batches(int handle, int id, const char* filter, int32_t* count, int64_t interval,
                                         int32_t* datetimes1, int16_t* ms1, int32_t* datetimes2, int16_t* ms2,
                                         double* max_values, double* min_values, double* total_values,
                                         double* calc_avgs, double* power_avgs, uint32_t* errors)
{
    return summary_in_batches(handle, id, filter, count, interval, datetimes1, ms1, datetimes2, ms2, max_values,
                              min_values, total_values, calc_avgs, power_avgs, errors);
}

typedef uint32_t (*Playback)(int count, int* ids, int32_t* datetimes, int16_t* ms, double* values, int64_t* states,
                             int16_t* qualities, uint32_t* errors);

// Calls back once per step of interval seconds from datetime1 to datetime2 with each point's value
// at that time (the last stored at or before it, with its own time), until the range ends or
// goh_stop_playback.
API uint32_t goh_subscribe_playback(int handle, int32_t* count, int* ids, int32_t datetime1, int32_t datetime2,
                                    int interval, Playback callback, uint32_t* errors)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    int n = *count;
    if (n <= 0 || interval <= 0 || datetime2 < datetime1 || !callback) return E_INVALID_PARAM;
    std::vector<int32_t> datetimes(n);
    std::vector<int16_t> ms(n), qualities(n);
    std::vector<double> values(n);
    std::vector<int64_t> states(n);
    std::vector<uint32_t> step_errors(n);
    Out o{datetimes.data(), ms.data(), values.data(), states.data(), qualities.data()};
    for (int i = 0; i < n; i++) errors[i] = find_point(ids[i]) ? GO_OK : E_HIS_POINT_NOT_FOUND;
    playing[handle] = true;
    for (int64_t t = datetime1; t <= datetime2 && playing.count(handle); t += interval)
    {
        for (int i = 0; i < n; i++)
        {
            Point* p = find_point(ids[i]);
            Value v;
            bool found = p && (value_at(*p, t * 1000, EXACT, v) || value_at(*p, t * 1000, PREVIOUS, v));
            step_errors[i] = errors[i] ? errors[i] : found ? GO_OK : E_HIS_NO_DATA;
            if (found) o.put(i, v);
            else o.none(i, t * 1000);
        }
        callback(n, ids, o.datetimes, o.ms, o.values, o.states, o.qualities, step_errors.data());
    }
    playing.erase(handle);
    return GO_OK;
}

API uint32_t goh_stop_playback(int handle)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    playing.erase(handle);
    return GO_OK;
}
