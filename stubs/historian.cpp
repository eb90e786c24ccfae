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

// What a call reads or writes, and the point types it fits.
enum Kind { K_NUMBER, K_COOR, K_BYTES, K_DATETIME, K_NAMED, K_ANY };

static bool fits(int type, Kind kind)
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
    if (is_int_type(find_point(id)->base.type)) v.value = (double)(v.state = state);
    else v.state = (int64_t)(v.value = value);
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
