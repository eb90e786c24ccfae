// Stand-in for the native RTDB client library (goldenapi.dll) and its server: the current value
// (snapshot) of each point and snapshot subscription (the gos_ calls of SnapshotImpl). The value
// lives in Point::snapshot. See goldenapi.h.
#include "goldenapi.h"
#include <set>

enum : uint32_t
{
    E_NAMED_TYPE_LENGTH = 0xFFFF1401u,      // more bytes than the point's named type holds
    E_TOO_MANY_SUBSCRIBED = 0xFFFF1402u,    // more ids than SELLELIO_MAX_SUBSCRIBE_SNAPSHOTS
};

static Messages messages({
    {E_NAMED_TYPE_LENGTH, "数据长度超过标签点自定义类型的长度"},
    {E_TOO_MANY_SUBSCRIBED, "订阅快照的标签点个数超过上限"},
});

static const int MAX_SUBSCRIBE_SNAPSHOTS = 1000;   // 001's SELLELIO_MAX_SUBSCRIBE_SNAPSHOTS

typedef uint32_t (*DataChange)(int count, const int32_t* ids, const int32_t* datetimes, const int16_t* ms,
                               const double* values, const int64_t* states, const int16_t* qualities,
                               const uint32_t* errors);

// One snapshot subscription per connection: its callback and the ids it watches.
struct Subscription
{
    DataChange callback = nullptr;
    std::set<int> ids;
};
static std::map<int, Subscription> subscriptions;

// The point with this id if it takes this kind of value; otherwise null and the item's error.
static Point* point_of(int id, Kind kind, uint32_t& error)
{
    Point* p = find_point(id);
    error = !p ? E_POINT_NOT_FOUND : !fits(p->base.type, kind) ? E_TYPE_MISMATCH : GO_OK;
    return error ? nullptr : p;
}

// Size in bytes of a named-type point's type: the sum of its field lengths.
static size_t named_size(const Point& p)
{
    auto it = server().named_types.find(lower(p.named_type));
    size_t size = 0;
    if (it != server().named_types.end())
        for (auto& f : it->second.fields) size += f.length;
    return size;
}

// Calls each live connection's callback with the values of the points it watches among ids. It
// goes through a copy, since a callback may subscribe or cancel.
static void notify(int count, const int32_t* ids, const uint32_t* errors)
{
    std::map<int, Subscription> now = subscriptions;
    for (auto& s : now)
    {
        if (check_handle(s.first) != GO_OK) continue;    // closed connection: its callback is gone
        std::vector<int32_t> sids, secs;
        std::vector<int16_t> ms, qualities;
        std::vector<double> values;
        std::vector<int64_t> states;
        for (int i = 0; i < count; i++)
        {
            if (errors[i] || !s.second.ids.count(ids[i])) continue;
            const Value& v = find_point(ids[i])->snapshot;
            sids.push_back(ids[i]);
            secs.push_back(v.sec);
            ms.push_back(v.ms);
            values.push_back(v.value);
            states.push_back(v.state);
            qualities.push_back(v.quality);
        }
        std::vector<uint32_t> none(sids.size(), GO_OK);
        if (!sids.empty())
            s.second.callback((int)sids.size(), sids.data(), secs.data(), ms.data(), values.data(),
                              states.data(), qualities.data(), none.data());
    }
}

// Runs a batch call over the points of ids that take this kind of value: item(point, i) gives
// errors[i] (GO_OK or an item's code), unknown ids and points of another kind get theirs here.
// count becomes the number of items without error.
template <class F> static uint32_t each_point(Kind kind, int handle, int* count, const int32_t* ids,
                                              uint32_t* errors, F item)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    if (*count < 0) return E_INVALID_PARAM;
    int done = 0;
    for (int i = 0; i < *count; i++)
    {
        Point* p = point_of(ids[i], kind, errors[i]);
        if (p) errors[i] = item(*p, i);
        if (!errors[i]) done++;
    }
    *count = done;
    return GO_OK;
}

API uint32_t gos_get_snapshots(int handle, int* count, int32_t* ids, int32_t* datetimes, int16_t* ms,
                               double* values, int64_t* states, int16_t* qualities, uint32_t* errors)
{
    return each_point(K_NUMBER, handle, count, ids, errors, [&](Point& p, int i) {
        const Value& v = p.snapshot;
        datetimes[i] = v.sec, ms[i] = v.ms, values[i] = v.value, states[i] = v.state, qualities[i] = v.quality;
        return GO_OK;
    });
}

// Put and fix: 001 says only that fix has put's shape, so here both make the given value the
// point's current one (an integer point keeps states[i], a real point values[i], each also
// readable as the other) and call the subscribers.
static uint32_t write_numbers(int handle, int* count, int32_t* ids, int32_t* datetimes, int16_t* ms,
                              double* values, int64_t* states, int16_t* qualities, uint32_t* errors)
{
    LOCK;
    int n = *count;
    uint32_t r = each_point(K_NUMBER, handle, count, ids, errors, [&](Point& p, int i) {
        Value v;
        v.sec = datetimes[i], v.ms = ms[i], v.quality = qualities[i];
        put_number(v, p.base.type, values[i], states[i]);
        p.snapshot = v;
        return GO_OK;
    });
    if (r == GO_OK) notify(n, ids, errors);
    return r;
}

API uint32_t gos_put_snapshots(int handle, int* count, int32_t* ids, int32_t* datetimes, int16_t* ms,
                               double* values, int64_t* states, int16_t* qualities, uint32_t* errors)
{
    return write_numbers(handle, count, ids, datetimes, ms, values, states, qualities, errors);
}

API uint32_t gos_fix_snapshots(int handle, int* count, int32_t* ids, int32_t* datetimes, int16_t* ms,
                               double* values, int64_t* states, int16_t* qualities, uint32_t* errors)
{
    return write_numbers(handle, count, ids, datetimes, ms, values, states, qualities, errors);
}

API uint32_t gos_get_coor_snapshots(int handle, int* count, int32_t* ids, int32_t* datetimes, int16_t* ms,
                                    float* x, float* y, int16_t* qualities, uint32_t* errors)
{
    return each_point(K_COOR, handle, count, ids, errors, [&](Point& p, int i) {
        const Value& v = p.snapshot;
        datetimes[i] = v.sec, ms[i] = v.ms, x[i] = v.x, y[i] = v.y, qualities[i] = v.quality;
        return GO_OK;
    });
}

// Put and fix of coordinates, alike as for numbers.
static uint32_t write_coors(int handle, int* count, int32_t* ids, int32_t* datetimes, int16_t* ms,
                            float* x, float* y, int16_t* qualities, uint32_t* errors)
{
    return each_point(K_COOR, handle, count, ids, errors, [&](Point& p, int i) {
        Value v;
        v.sec = datetimes[i], v.ms = ms[i], v.x = x[i], v.y = y[i], v.quality = qualities[i];
        p.snapshot = v;
        return GO_OK;
    });
}

API uint32_t gos_put_coor_snapshots(int handle, int* count, int32_t* ids, int32_t* datetimes, int16_t* ms,
                                    float* x, float* y, int16_t* qualities, uint32_t* errors)
{
    return write_coors(handle, count, ids, datetimes, ms, x, y, qualities, errors);
}

API uint32_t gos_fix_coor_snapshots(int handle, int* count, int32_t* ids, int32_t* datetimes, int16_t* ms,
                                    float* x, float* y, int16_t* qualities, uint32_t* errors)
{
    return write_coors(handle, count, ids, datetimes, ms, x, y, qualities, errors);
}

// Copies a point's snapshot bytes into a caller buffer of *len bytes; *len becomes the length.
static uint32_t read_bytes(const Value& v, int32_t* datetime, int16_t* ms, void* buffer, int16_t* len,
                           int16_t* quality)
{
    if (v.bytes.size() > (size_t)std::max<int16_t>(*len, 0)) return E_BUFFER_TOO_SMALL;
    if (!v.bytes.empty()) memcpy(buffer, v.bytes.data(), v.bytes.size());
    *datetime = v.sec, *ms = v.ms, *len = (int16_t)v.bytes.size(), *quality = v.quality;
    return GO_OK;
}

// Makes len bytes the point's current value.
static uint32_t write_bytes(Point& p, int32_t datetime, int16_t ms, const void* buffer, int16_t len,
                            int16_t quality)
{
    if (len < 0 || (len > 0 && !buffer)) return E_INVALID_PARAM;
    if (fits(p.base.type, K_NAMED) && (size_t)len > named_size(p)) return E_NAMED_TYPE_LENGTH;
    Value v;
    v.sec = datetime, v.ms = ms, v.quality = quality;
    v.bytes.assign((const uint8_t*)buffer, (const uint8_t*)buffer + len);
    p.snapshot = v;
    return GO_OK;
}

// The batch calls whose values are bytes (string and blob, datetime, named type) differ only in
// the kind of point they take.
static uint32_t get_bytes(Kind kind, int handle, int* count, int32_t* ids, int32_t* datetimes, int16_t* ms,
                          void** buffers, int16_t* lens, int16_t* qualities, uint32_t* errors)
{
    return each_point(kind, handle, count, ids, errors, [&](Point& p, int i) {
        return read_bytes(p.snapshot, &datetimes[i], &ms[i], buffers[i], &lens[i], &qualities[i]);
    });
}

static uint32_t put_bytes(Kind kind, int handle, int* count, int32_t* ids, int32_t* datetimes, int16_t* ms,
                          void** buffers, int16_t* lens, int16_t* qualities, uint32_t* errors)
{
    return each_point(kind, handle, count, ids, errors, [&](Point& p, int i) {
        return write_bytes(p, datetimes[i], ms[i], buffers[i], lens[i], qualities[i]);
    });
}

API uint32_t gos_get_blob_snapshots(int handle, int* count, int32_t* ids, int32_t* datetimes, int16_t* ms,
                                    void** blobs, int16_t* lens, int16_t* qualities, uint32_t* errors)
{
    return get_bytes(K_BYTES, handle, count, ids, datetimes, ms, blobs, lens, qualities, errors);
}

API uint32_t gos_put_blob_snapshots(int handle, int* count, int32_t* ids, int32_t* datetimes, int16_t* ms,
                                    void** blobs, int16_t* lens, int16_t* qualities, uint32_t* errors)
{
    return put_bytes(K_BYTES, handle, count, ids, datetimes, ms, blobs, lens, qualities, errors);
}

// A datetime value is kept as the text it was written as; the stand-in has that one
// representation, so type is not looked at.
API uint32_t gos_get_datetime_snapshots(int handle, int* count, int32_t* ids, int32_t* datetimes, int16_t* ms,
                                        void** blobs, int16_t* lens, int16_t* qualities, uint32_t* errors,
                                        int16_t type)
{
    return get_bytes(K_DATETIME, handle, count, ids, datetimes, ms, blobs, lens, qualities, errors);
}

API uint32_t gos_put_datetime_snapshots(int handle, int* count, int32_t* ids, int32_t* datetimes, int16_t* ms,
                                        void** blobs, int16_t* lens, int16_t* qualities, uint32_t* errors)
{
    return put_bytes(K_DATETIME, handle, count, ids, datetimes, ms, blobs, lens, qualities, errors);
}

// len is out only: the caller's buffer holds the type's full size, which a stored value never
// exceeds (write_bytes).
API uint32_t gos_get_named_type_snapshot(int handle, int id, int32_t* datetime, int16_t* ms, uint8_t* objects,
                                         int16_t* len, int16_t* quality)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    uint32_t e;
    Point* p = point_of(id, K_NAMED, e);
    if (!p) return e;
    *len = (int16_t)named_size(*p);
    return read_bytes(p->snapshot, datetime, ms, objects, len, quality);
}

API uint32_t gos_get_named_type_snapshots(int handle, int* count, int32_t* ids, int32_t* datetimes, int16_t* ms,
                                          void** objects, int16_t* lengths, int16_t* qualities, uint32_t* errors)
{
    return get_bytes(K_NAMED, handle, count, ids, datetimes, ms, objects, lengths, qualities, errors);
}

API uint32_t gos_put_named_type_snapshot(int handle, int id, int32_t datetime, int16_t ms, const uint8_t* objects,
                                         int16_t length, int16_t quality)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    uint32_t e;
    Point* p = point_of(id, K_NAMED, e);
    return p ? write_bytes(*p, datetime, ms, objects, length, quality) : e;
}

API uint32_t gos_put_named_type_snapshots(int handle, int* count, int32_t* ids, int32_t* datetimes, int16_t* ms,
                                          void** objects, int16_t* lengths, int16_t* qualities, uint32_t* errors)
{
    return put_bytes(K_NAMED, handle, count, ids, datetimes, ms, objects, lengths, qualities, errors);
}

// Watches the numeric points among ids (the callback carries numbers only); a connection's new
// subscription replaces its old one.
API uint32_t gos_subscribe_snapshots(int handle, int* count, int32_t* ids, DataChange callback, uint32_t* errors)
{
    LOCK;
    if (!callback) return E_INVALID_PARAM;
    if (*count > MAX_SUBSCRIBE_SNAPSHOTS) return E_TOO_MANY_SUBSCRIBED;
    Subscription s;
    s.callback = callback;
    uint32_t r = each_point(K_NUMBER, handle, count, ids, errors, [&](Point&, int i) {
        s.ids.insert(ids[i]);
        return GO_OK;
    });
    if (r == GO_OK) subscriptions[handle] = s;
    return r;
}

API uint32_t gos_cancel_subscribe_snapshots(int handle)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    subscriptions.erase(handle);
    return GO_OK;
}
