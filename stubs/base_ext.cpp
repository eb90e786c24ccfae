// Stand-in for the native RTDB client library (goldenapi.dll) and its server: per-field property
// lists of points, named types and their field encoding, memory residency flags and equations
// (the rest of BaseImpl's gob_ calls and ServerImpl's go_ named-type field calls). See goldenapi.h.
#include "goldenapi.h"

// Per-field lists: field `get` of each requested point into out[i], with a per-id error for an
// unknown id. count stays the number of ids.
template <class T, class Get>
static uint32_t per_field(int handle, int32_t* count, const int32_t* ids, T* out, uint32_t* errors, Get get)
{
    LOCK;
    if (uint32_t r = check_handle(handle)) return r;
    if (!count || *count < 0 || (*count > 0 && (!ids || !out || !errors))) return E_INVALID_PARAM;
    for (int i = 0; i < *count; i++)
    {
        Point* p = find_point(ids[i]);
        errors[i] = p ? GO_OK : E_POINT_NOT_FOUND;
        if (p) get(*p, out[i]);
    }
    return GO_OK;
}

API uint32_t gob_get_types_prpperty(int handle, int32_t* count, const int32_t* ids, int32_t* types, uint32_t* errors)
{
    return per_field(handle, count, ids, types, errors, [](Point& p, int32_t& v) { v = p.base.type; });
}
