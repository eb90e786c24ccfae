// Stand-in for the native RTDB client library (goldenapi.dll) and its server: writing and reading
// archived values (the goh_ calls of HistorianImpl). The values of each point live in
// Server::archive in time order, so other parts of the stand-in read the same data. See goldenapi.h.
#include "goldenapi.h"
#include <functional>

enum : uint32_t
{
    E_HIS_NO_BATCH = 0xFFFF2100u,   // goh_get_next_archived_values without an open batched read
};

static Messages messages({
    {E_HIS_NO_BATCH, "没有进行中的分批查询"},
});

// GO_OK when the point exists and its type fits the call.
static uint32_t his_point(int id, Kind kind)
{
    Point* p = find_point(id);
    if (!p) return E_HIS_POINT_NOT_FOUND;
    return fits(p->base.type, kind) ? GO_OK : E_TYPE_MISMATCH;
}

// Values written since the last goh_flush_archived_values, per point.
static std::map<int, int> unflushed;

static Value at(int sec, int16_t ms, int16_t quality)
{
    Value v;
    v.sec = sec;
    v.ms = ms;
    v.quality = quality;
    return v;
}

// A number for a point: integer types keep state, real types value; each also fills the other.
static Value number(int id, int sec, int16_t ms, double value, int64_t state, int16_t quality)
{
    Value v = at(sec, ms, quality);
    put_number(v, find_point(id)->base.type, value, state);
    return v;
}

static Value coor(int sec, int16_t ms, float x, float y, int16_t quality)
{
    Value v = at(sec, ms, quality);
    v.x = x;
    v.y = y;
    return v;
}

static Value bytes(int sec, int16_t ms, const void* data, int16_t len, int16_t quality)
{
    Value v = at(sec, ms, quality);
    if (len > 0) v.bytes.assign((const uint8_t*)data, (const uint8_t*)data + len);
    return v;
}

// Stores a value of a point that fits kind, in time order; one value per instant.
static uint32_t store(int id, Kind kind, const std::function<Value()>& make)
{
    if (uint32_t r = his_point(id, kind)) return r;
    Value v = make();
    auto& values = server().archive[id];
    auto it = std::lower_bound(values.begin(), values.end(), v, value_before);
    if (it != values.end() && !value_before(v, *it)) return E_HIS_VALUE_EXISTS;
    values.insert(it, v);
    unflushed[id]++;
    return GO_OK;
}

static uint32_t put_one(int handle, int id, Kind kind, const std::function<Value()>& make)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    return store(id, kind, make);
}

// Puts count items, item i through put(i), which gives its result code; count comes back as
// the number written.
static uint32_t put_each(int handle, int* count, uint32_t* errors, const std::function<uint32_t(int)>& put)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    if (!count || *count < 0) return E_INVALID_PARAM;
    int written = 0;
    for (int i = 0; i < *count; i++)
        if ((errors[i] = put(i)) == GO_OK) written++;
    *count = written;
    return GO_OK;
}

API uint32_t goh_put_single_value(int handle, int id, int sec, int16_t ms, double value, int64_t state, int16_t quality)
{
    return put_one(handle, id, K_NUMBER, [&] { return number(id, sec, ms, value, state, quality); });
}

API uint32_t goh_put_single_coor_value(int handle, int id, int sec, int16_t ms, float x, float y, int16_t quality)
{
    return put_one(handle, id, K_COOR, [&] { return coor(sec, ms, x, y, quality); });
}

API uint32_t goh_put_single_blob_value(int handle, int id, int sec, int16_t ms, const uint8_t* blob, int16_t len, int16_t quality)
{
    return put_one(handle, id, K_BYTES, [&] { return bytes(sec, ms, blob, len, quality); });
}

API uint32_t goh_put_single_datetime_value(int handle, int id, int sec, int16_t ms, const char* text, int16_t len, int16_t quality)
{
    return put_one(handle, id, K_DATETIME, [&] { return bytes(sec, ms, text, len, quality); });
}

API uint32_t goh_put_single_named_type_value(int handle, int id, int sec, int16_t ms, const uint8_t* obj, int16_t len, int16_t quality)
{
    return put_one(handle, id, K_NAMED, [&] { return bytes(sec, ms, obj, len, quality); });
}

API uint32_t goh_put_archived_values(int handle, int* count, const int* ids, const int* secs, const int16_t* ms,
    const double* values, const int64_t* states, const int16_t* qualities, uint32_t* errors)
{
    return put_each(handle, count, errors, [&](int i) {
        return store(ids[i], K_NUMBER, [&] { return number(ids[i], secs[i], ms[i], values[i], states[i], qualities[i]); });
    });
}

API uint32_t goh_put_archived_coor_values(int handle, int* count, const int* ids, const int* secs, const int16_t* ms,
    const float* x, const float* y, const int16_t* qualities, uint32_t* errors)
{
    return put_each(handle, count, errors, [&](int i) {
        return store(ids[i], K_COOR, [&] { return coor(secs[i], ms[i], x[i], y[i], qualities[i]); });
    });
}

// The blob, datetime and named-type batches share one layout: a pointer and a length per item.
static uint32_t put_bytes_each(int handle, Kind kind, int* count, const int* ids, const int* secs, const int16_t* ms,
    void* const* data, const int16_t* lens, const int16_t* qualities, uint32_t* errors)
{
    return put_each(handle, count, errors, [&](int i) {
        return store(ids[i], kind, [&] { return bytes(secs[i], ms[i], data[i], lens[i], qualities[i]); });
    });
}

API uint32_t goh_put_archived_blob_values(int handle, int* count, const int* ids, const int* secs, const int16_t* ms,
    void* const* blobs, const int16_t* lens, const int16_t* qualities, uint32_t* errors)
{
    return put_bytes_each(handle, K_BYTES, count, ids, secs, ms, blobs, lens, qualities, errors);
}

API uint32_t goh_put_archived_datetime_values(int handle, int* count, const int* ids, const int* secs, const int16_t* ms,
    void* const* texts, const int16_t* lens, const int16_t* qualities, uint32_t* errors)
{
    return put_bytes_each(handle, K_DATETIME, count, ids, secs, ms, texts, lens, qualities, errors);
}

API uint32_t goh_put_archived_named_type_values(int handle, int* count, const int* ids, const int* secs, const int16_t* ms,
    void* const* objects, const int16_t* lens, const int16_t* qualities, uint32_t* errors)
{
    return put_bytes_each(handle, K_NAMED, count, ids, secs, ms, objects, lens, qualities, errors);
}

// The stored value of a point at one instant, or null.
static Value* value_at(int id, int sec, int16_t ms)
{
    auto& values = server().archive[id];
    Value key = at(sec, ms, 0);
    auto it = std::lower_bound(values.begin(), values.end(), key, value_before);
    return it != values.end() && !value_before(key, *it) ? &*it : nullptr;
}

// Replaces the value stored at an existing instant.
static uint32_t update(int handle, int id, Kind kind, int sec, int16_t ms, const std::function<Value()>& make)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    if (uint32_t r = his_point(id, kind)) return r;
    Value* v = value_at(id, sec, ms);
    if (!v) return E_HIS_NO_DATA;
    *v = make();
    return GO_OK;
}

API uint32_t goh_update_value(int handle, int id, int sec, int16_t ms, double value, int64_t state, int16_t quality)
{
    return update(handle, id, K_NUMBER, sec, ms, [&] { return number(id, sec, ms, value, state, quality); });
}

API uint32_t goh_update_coor_value(int handle, int id, int sec, int16_t ms, float x, float y, int16_t quality)
{
    return update(handle, id, K_COOR, sec, ms, [&] { return coor(sec, ms, x, y, quality); });
}

// The stored values of a point from (sec1, ms1) to (sec2, ms2), both ends included, in time order.
struct Range
{
    std::vector<Value>::iterator first, last;
    size_t size() const { return last - first; }
};

static Range range(int id, int sec1, int16_t ms1, int sec2, int16_t ms2)
{
    auto& values = server().archive[id];
    Value a = at(sec1, ms1, 0), b = at(sec2, ms2, 0);
    if (value_before(b, a)) std::swap(a, b);
    return {std::lower_bound(values.begin(), values.end(), a, value_before),
            std::upper_bound(values.begin(), values.end(), b, value_before)};
}

// Checks the handle and point of a read; GO_OK when it may go on.
static uint32_t can_read(int handle, int id, Kind kind)
{
    if (uint32_t r = check_handle(handle)) return r;
    return his_point(id, kind);
}

// Hands at most *count values of a range to out(i, value), oldest first or newest first, and sets
// *count to the number handed out; an empty range answers E_HIS_NO_DATA.
static uint32_t read(Range r, bool backward, int* count, const std::function<void(int, const Value&)>& out)
{
    if (!count || *count <= 0) return E_INVALID_PARAM;
    int n = (int)std::min<size_t>(*count, r.size());
    for (int i = 0; i < n; i++) out(i, backward ? *(r.last - 1 - i) : *(r.first + i));
    *count = n;
    return n ? GO_OK : E_HIS_NO_DATA;
}

API uint32_t goh_archived_values_count(int handle, int id, int sec1, int16_t ms1, int sec2, int16_t ms2, int* count)
{
    LOCK;
    if (uint32_t r = can_read(handle, id, K_ANY)) return r;
    *count = (int)range(id, sec1, ms1, sec2, ms2).size();
    return *count ? GO_OK : E_HIS_NO_DATA;
}

// goh_get_archived_values and its backward and coor forms take the range in the arrays: the
// first slot holds the start, slot *count - 1 the end; the results then overwrite them.
static uint32_t read_in_place(int handle, int id, Kind kind, bool backward, int* count, int* secs, int16_t* ms,
    const std::function<void(int, const Value&)>& out)
{
    LOCK;
    if (uint32_t r = can_read(handle, id, kind)) return r;
    if (!count || *count <= 0) return E_INVALID_PARAM;
    Range r = range(id, secs[0], ms[0], secs[*count - 1], ms[*count - 1]);
    return read(r, backward, count, [&](int i, const Value& v) {
        secs[i] = v.sec;
        ms[i] = v.ms;
        out(i, v);
    });
}

static uint32_t read_numbers(int handle, int id, bool backward, int* count, int* secs, int16_t* ms,
    double* values, int64_t* states, int16_t* qualities)
{
    return read_in_place(handle, id, K_NUMBER, backward, count, secs, ms, [&](int i, const Value& v) {
        values[i] = v.value;
        states[i] = v.state;
        qualities[i] = v.quality;
    });
}

static uint32_t read_coors(int handle, int id, bool backward, int* count, int* secs, int16_t* ms,
    float* x, float* y, int16_t* qualities)
{
    return read_in_place(handle, id, K_COOR, backward, count, secs, ms, [&](int i, const Value& v) {
        x[i] = v.x;
        y[i] = v.y;
        qualities[i] = v.quality;
    });
}

API uint32_t goh_get_archived_values(int handle, int id, int* count, int* secs, int16_t* ms,
    double* values, int64_t* states, int16_t* qualities)
{
    return read_numbers(handle, id, false, count, secs, ms, values, states, qualities);
}

API uint32_t goh_get_archived_values_backward(int handle, int id, int* count, int* secs, int16_t* ms,
    double* values, int64_t* states, int16_t* qualities)
{
    return read_numbers(handle, id, true, count, secs, ms, values, states, qualities);
}

API uint32_t goh_get_archived_coor_values(int handle, int id, int* count, int* secs, int16_t* ms,
    float* x, float* y, int16_t* qualities)
{
    return read_coors(handle, id, false, count, secs, ms, x, y, qualities);
}

API uint32_t goh_get_archived_coor_values_backward(int handle, int id, int* count, int* secs, int16_t* ms,
    float* x, float* y, int16_t* qualities)
{
    return read_coors(handle, id, true, count, secs, ms, x, y, qualities);
}

// Batched reads: goh_get_archived_values_in_batches takes a copy of the range for the connection
// and point, goh_get_next_archived_values hands it out at most BATCH_SIZE values a call.
enum { BATCH_SIZE = 1000 };
static std::map<std::pair<int, int>, std::vector<Value>> batches;

API uint32_t goh_get_archived_values_in_batches(int handle, int id, int sec1, int16_t ms1, int sec2, int16_t ms2,
    int* count, int* batch_count)
{
    LOCK;
    if (uint32_t r = can_read(handle, id, K_NUMBER)) return r;
    Range r = range(id, sec1, ms1, sec2, ms2);
    batches[{handle, id}].assign(r.first, r.last);
    *count = (int)r.size();
    *batch_count = (*count + BATCH_SIZE - 1) / BATCH_SIZE;
    return *count ? GO_OK : E_HIS_NO_DATA;
}

// Once a batched read is exhausted it answers E_HIS_NO_DATA with *count 0 and closes.
API uint32_t goh_get_next_archived_values(int handle, int id, int* count, int* secs, int16_t* ms,
    double* values, int64_t* states, int16_t* qualities)
{
    LOCK;
    if (uint32_t r = can_read(handle, id, K_NUMBER)) return r;
    auto it = batches.find({handle, id});
    if (it == batches.end()) return E_HIS_NO_BATCH;
    auto& rest = it->second;
    Range r{rest.begin(), rest.begin() + std::min<size_t>(rest.size(), BATCH_SIZE)};
    uint32_t result = read(r, false, count, [&](int i, const Value& v) {
        secs[i] = v.sec;
        ms[i] = v.ms;
        values[i] = v.value;
        states[i] = v.state;
        qualities[i] = v.quality;
    });
    if (result == GO_OK) rest.erase(rest.begin(), rest.begin() + *count);
    if (result == E_HIS_NO_DATA) batches.erase(it);
    return result;
}

// Copies the bytes of a range's values into the caller's buffers, each of capacity lens[i]
// (or, without lens, exactly len bytes, zero-filled past the value), oldest first. Texts keep
// room for a terminating 0.
static uint32_t read_bytes(int handle, int id, Kind kind, int* count, int sec1, int16_t ms1, int sec2, int16_t ms2,
    int* secs, int16_t* ms, int16_t* lens, int16_t len, void** buffers, int16_t* qualities, bool text)
{
    LOCK;
    if (uint32_t r = can_read(handle, id, kind)) return r;
    return read(range(id, sec1, ms1, sec2, ms2), false, count, [&](int i, const Value& v) {
        int room = lens ? lens[i] : len;
        int n = std::max(0, std::min<int>((int)v.bytes.size(), text ? room - 1 : room));
        memcpy(buffers[i], v.bytes.data(), n);
        if (!lens && room > n) memset((char*)buffers[i] + n, 0, room - n);
        if (text && room > 0) ((char*)buffers[i])[n] = 0;
        secs[i] = v.sec;
        ms[i] = v.ms;
        if (lens) lens[i] = (int16_t)n;
        qualities[i] = v.quality;
    });
}

API uint32_t goh_get_archived_blob_values(int handle, int id, int* count, int sec1, int16_t ms1, int sec2, int16_t ms2,
    int* secs, int16_t* ms, int16_t* lens, void** blobs, int16_t* qualities)
{
    return read_bytes(handle, id, K_BYTES, count, sec1, ms1, sec2, ms2, secs, ms, lens, 0, blobs, qualities, false);
}

// The stand-in keeps a datetime value as the text it was written with, so type changes nothing.
API uint32_t goh_get_archived_datetime_values(int handle, int id, int* count, int sec1, int16_t ms1, int sec2, int16_t ms2,
    int* secs, int16_t* ms, int16_t* lens, void** texts, int16_t* qualities, int16_t type)
{
    (void)type;
    return read_bytes(handle, id, K_DATETIME, count, sec1, ms1, sec2, ms2, secs, ms, lens, 0, texts, qualities, true);
}

API uint32_t goh_get_archived_named_type_values(int handle, int id, int sec1, int16_t ms1, int sec2, int16_t ms2,
    int16_t length, int* count, int* secs, int16_t* ms, void** objects, int16_t* qualities)
{
    return read_bytes(handle, id, K_NAMED, count, sec1, ms1, sec2, ms2, secs, ms, nullptr, length, objects, qualities, false);
}

API uint32_t goh_remove_value(int handle, int id, int sec, int16_t ms)
{
    LOCK;
    if (uint32_t r = can_read(handle, id, K_ANY)) return r;
    Value* v = value_at(id, sec, ms);
    if (!v) return E_HIS_NO_DATA;
    auto& values = server().archive[id];
    values.erase(values.begin() + (v - values.data()));
    return GO_OK;
}

API uint32_t goh_remove_values(int handle, int id, int sec1, int16_t ms1, int sec2, int16_t ms2, int* count)
{
    LOCK;
    if (uint32_t r = can_read(handle, id, K_ANY)) return r;
    Range r = range(id, sec1, ms1, sec2, ms2);
    *count = (int)r.size();
    server().archive[id].erase(r.first, r.last);
    return *count ? GO_OK : E_HIS_NO_DATA;
}

// The stand-in stores every value as it is written; flushing reports how many were written since
// the last flush of the point.
API uint32_t goh_flush_archived_values(int handle, int id, int* count)
{
    LOCK;
    if (uint32_t r = can_read(handle, id, K_ANY)) return r;
    *count = unflushed[id];
    unflushed[id] = 0;
    return GO_OK;
}
