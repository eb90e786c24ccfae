/*
 * Binds the goh_ exports of goldenapi.dll that read, summarize, write, update and delete archived
 * time-series values of points. Each import takes the int connection handle from
 * NetFunctions.Connect as its first argument and returns a uint that the summaries here call an
 * error code. Most times are split into an int datetime and an Int16 millisecond part. Range reads
 * take two steps: ArchivedValuesCount reports how many samples a range holds, the caller allocates
 * parallel arrays of that length, and a Get call fills them. A value is a double with an Int64
 * state, a float x/y pair, or bytes for blob, datetime and named-type points.
 */
using System;
using System.Runtime.InteropServices;
using RTDB.Data.Client.Delegate;
using RTDB.Data.Client.Enum;
using RTDB.Data.Client.Struct;

namespace RTDB.Data.Client
{
    /*实时归档库API*/
    public class HistorianFunctions
    {
        /// <summary>
        /// Library name also used by NetFunctions and SnapshotFunctions, so all three classes bind
        /// into one native module and one connection handle serves them all. The runtime resolves
        /// the library on the first call of an import, not when the class loads.
        /// </summary>
        private const string API_DLL = "goldenapi.dll";
        /// <summary>
        /// Prefix joined to each EntryPoint at compile time, so "goh_" + "summary" binds the export
        /// goh_summary. A wrong prefix shows up only as an EntryPointNotFoundException on the first
        /// call of that import.
        /// </summary>
        private const string com_header = "goh_";

        /// <summary>
        /// Counts the samples stored for one point between datetime1/ms1 and datetime2/ms2 and
        /// reports the number in count. GetArchivedValues and its backward and coordinate forms
        /// require this call first and take no range parameters of their own. Their arrays get no
        /// length except count, so allocate every array with at least the count returned here.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "archived_values_count")]
        public static extern uint ArchivedValuesCount(int handle,
            int id,
            int datetime1,
            Int16 ms1,
            int datetime2,
            Int16 ms2,
            out int count);

        /// <summary>
        /// 取归档数据
        /// 调用该函数前,必须先通过goh_archived_values_count函数获得归档时间序列的精确大小.
        /// </summary>
        /// <param name="handle">连接指针</param>
        /// <param name="id">点的标识</param>
        /// <param name="count">获取数据数量</param>
        /// <param name="datetimes">时间</param>
        /// <param name="ms">毫秒数</param>
        /// <param name="values">值</param>
        /// <param name="states">状态</param>
        /// <param name="qualities">质量戳</param>
        /// <returns>错误码</returns>
        [DllImport(API_DLL, EntryPoint = com_header + "get_archived_values")]
        public static extern uint GetArchivedValues(int handle,
            int id,
            out int count,
            int[] datetimes,
            Int16[] ms,
            double[] values,
            Int64[] states,
            Int16[] qualities);

        /// <summary>
        /// 反向获取归档数据
        /// 调用该函数前,必须先通过goh_archived_values_count函数获得归档时间序列的精确大小.
        /// </summary>
        /// <param name="handle">连接指针</param>
        /// <param name="id">点的标识</param>
        /// <param name="count">获取数据数量</param>
        /// <param name="datetimes">时间</param>
        /// <param name="ms">毫秒数</param>
        /// <param name="values">值</param>
        /// <param name="states">状态</param>
        /// <param name="qualities">质量戳</param>
        /// <returns>错误码</returns>
        [DllImport(API_DLL, EntryPoint = com_header + "get_archived_values_backward")]
        public static extern uint GetArchivedValuesBackward(int handle,
            int id,
            out int count,
            int[] datetimes,
            Int16[] ms,
            double[] values,
            Int64[] states,
            Int16[] qualities);

        /// <summary>
        /// 取归档数据
        /// 调用该函数前,必须先通过goh_archived_values_count函数获得归档时间序列的精确大小.
        /// </summary>
        /// <param name="handle">连接指针</param>
        /// <param name="id">点的标识</param>
        /// <param name="count">获取数据数量</param>
        /// <param name="datetimes">时间</param>
        /// <param name="ms">毫秒数</param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="qualities">质量戳</param>
        /// <returns>错误码</returns>
        [DllImport(API_DLL, EntryPoint = com_header + "get_archived_coor_values")]
        public static extern uint GetArchivedCoorValues(int handle,
            int id,
            out int count,
            int[] datetimes,
            Int16[] ms,
            float[] x,
            float[] y,
            Int16[] qualities);

        /// <summary>
        /// 反向取归档数据
        /// 调用该函数前,必须先通过goh_archived_values_count函数获得归档时间序列的精确大小.
        /// </summary>
        /// <param name="handle">连接指针</param>
        /// <param name="id">点的标识</param>
        /// <param name="count">获取数据数量</param>
        /// <param name="datetimes">时间</param>
        /// <param name="ms">毫秒数</param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="qualities">质量戳</param>
        /// <returns>错误码</returns>
        [DllImport(API_DLL, EntryPoint = com_header + "get_archived_coor_values_backward")]
        public static extern uint GetArchivedCoorValuesBackward(int handle,
            int id,
            out int count,
            int[] datetimes,
            Int16[] ms,
            float[] x,
            float[] y,
            Int16[] qualities);

        /// <summary>
        /// Takes a range like ArchivedValuesCount but returns only two sizes, count and
        /// batch_count, and fills no data arrays. Reading the samples takes a separate call with
        /// arrays, such as GetNextArchivedValues, which has no range parameters.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_archived_values_in_batches")]
        public static extern uint GetArchivedValuesInBatches(int handle,
            int id,
            int datetime1,
            Int16 ms1,
            int datetime2,
            Int16 ms2,
            out int count,
            out int batch_count);

        /// <summary>
        /// Shares its parameter list with GetArchivedValues and differs only in export name, so the
        /// same set of allocated arrays fits both.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_next_archived_values")]
        public static extern uint GetNextArchivedValues(int handle,
            int id,
            out int count,
            int[] datetimes,
            Int16[] ms,
            double[] values,
            Int64[] states,
            Int16[] qualities);

        /// <summary>
        /// count is passed by value, so the call cannot report a smaller number of results, and
        /// every array must hold at least count elements. There is no range parameter, so the only
        /// times this call receives are those already placed in datetimes and ms. Like the other
        /// int and Int16 arrays, these are pinned and passed as pointers.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_timed_values")]
        public static extern uint GetTimedValues(int handle,
            int id,
            int count,
            int[] datetimes,
            Int16[] ms,
            double[] values,
            Int64[] states,
            Int16[] qualities);

        /// <summary>
        /// Coordinate form of GetTimedValues with the same count-by-value rule. Float x and y
        /// arrays take the place of values and states, so coordinate points carry no Int64 state.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_timed_coor_values")]
        public static extern uint GetTimedCoorValues(int handle,
            int id,
            int count,
            int[] datetimes,
            Int16[] ms,
            float[] x,
            float[] y,
            Int16[] qualities);

        /// <summary>
        /// Same array layout and out count as GetArchivedValues; no range, interval or mode is
        /// passed.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_interpo_values")]
        public static extern uint GetInterpoValues(int handle,
            int id,
            out int count,
            int[] datetimes,
            Int16[] ms,
            double[] values,
            Int64[] states,
            Int16[] qualities);

        /// <summary>
        /// interval is an Int64 here, while GetPlotValues and SubscribePlayback take an int
        /// interval. Spans above Int32.MaxValue can therefore reach only this import and the
        /// summary batch imports. count is by value, so all five arrays need count elements.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_interval_values")]
        public static extern uint GetIntervalValues(int handle,
            int id,
            Int64 interval,
            int count,
            int[] datetimes,
            Int16[] ms,
            double[] values,
            Int64[] states,
            Int16[] qualities);

        /// <summary>
        /// Reads one sample into out parameters; mode is a plain int whose accepted values the
        /// native library defines. Because datetime and ms are out, C# lets callers leave them
        /// unset. GetSingleNamedTypeValue takes the same pair by ref, so the caller's time is
        /// passed in there.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_single_value")]
        public static extern uint GetSingleValue(int handle,
            int id,
            int mode,
            out int datetime,
            out Int16 ms,
            out double value,
            out Int64 state,
            out Int16 quality);

        /// <summary>
        /// Coordinate form of GetSingleValue: float x and y replace value and state, and mode plays
        /// the same role.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_single_coor_value")]
        public static extern uint GetSingleCoorValue(int handle,
            int id,
            int mode,
            out int datetime,
            out Int16 ms,
            out float x,
            out float y,
            out Int16 quality);

        /// <summary>
        /// blob is an address of caller-allocated unmanaged memory, for example from
        /// Marshal.AllocHGlobal, which the caller frees after reading; the marshaler passes only
        /// the address. len is an Int16 out, so the call receives no buffer size and cannot report
        /// a length above 32767.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_single_blob_value")]
        public static extern uint GetSingleBlobValue(int handle,
            int id,
            int mode,
            out int datetime,
            out Int16 ms,
            IntPtr blob,
            out Int16 len,
            out Int16 quality);

        /// <summary>
        /// All outputs arrive through out parameters: the span as two datetime/ms pairs, then five
        /// doubles for maximum, minimum, total and two averages. SummaryEx adds an out count,
        /// SummaryFilt adds a filter string, and SummaryFiltEx adds both, keeping this order
        /// otherwise.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "summary")]
        public static extern uint Summary(int handle,
            int id,
            out int datetime1,
            out Int16 ms1,
            out int datetime2,
            out Int16 ms2,
            out double max_value,
            out double min_value,
            out double total_value,
            out double calc_avg,
            out double power_avg);

        /// <summary>
        /// Fills rows of parallel arrays, one index per row: start and end times, the five
        /// statistics, and a uint status in errors. Each row has its own code in errors, so check
        /// the call's return value and each row's code separately. interval is Int64, as in
        /// GetIntervalValues.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "summary_in_batches")]
        public static extern uint SummaryInBatches(int handle,
            int id,
            out int count,
            Int64 interval,
            int[] datetimes1,
            Int16[] ms1,
            int[] datetimes2,
            Int16[] ms2,
            double[] max_values,
            double[] min_values,
            double[] total_values,
            double[] calc_avgs,
            double[] power_avgs,
            UInt32[] errors);

        /// <summary>
        /// Takes an int interval and reports the number of samples in out count. Its arrays match
        /// GetArchivedValues, so the same allocation code serves both.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_plot_values")]
        public static extern uint GetPlotValues(int handle,
            int id,
            int interval,
            out int count,
            int[] datetimes,
            Int16[] ms,
            double[] values,
            Int64[] states,
            Int16[] qualities);

        /// <summary>
        /// Reads one sample for each of several points. ids and the output arrays are parallel, and
        /// errors holds a uint status per point. count is by value, so every array, errors
        /// included, needs count elements. mode is an int whose values the native library defines.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_cross_section_values")]
        public static extern uint GetCrossSectionValues(int handle,
            int[] ids,
            int mode,
            int count,
            int[] datetimes,
            Int16[] ms,
            double[] values,
            Int64[] states,
            Int16[] qualities,
            UInt32[] errors);

        /// <summary>
        /// The callback delegate is handed to native code as a function pointer, and the marshaler
        /// keeps it alive only for the length of this call. Hold a reference in a field until
        /// StopPlayback has returned, or the native side may invoke a collected delegate. ids and
        /// errors are parallel, and count is out.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "subscribe_playback")]
        public static extern uint SubscribePlayback(int handle,
            out int count,
            int[] ids,
            int datetime1,
            int datetime2,
            int interval,
            GohDataPlayback callback,
            UInt32[] errors);

        /// <summary>
        /// Takes only the handle; release the SubscribePlayback callback only after this call
        /// returns.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "stop_playback")]
        public static extern uint StopPlayback(int handle);

        /// <summary>
        /// filter is marshaled as a null-terminated ANSI string. count is ref, unlike the out count
        /// of GetArchivedValues, so the value the caller sets goes into the call and the stored
        /// value is read back afterwards. The Out arrays are blittable, so they are pinned and
        /// native writes land in them directly.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_archived_values_filt")]
        public static extern uint GetArchivedValuesFilt(int handle,
            int id,
            [MarshalAs(UnmanagedType.LPStr)] string filter,
            ref int count,
            [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] int[] datetimes,
            [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] Int16[] ms,
            [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] double[] values,
            [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] Int64[] states,
            [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] Int16[] qualities);

        /// <summary>
        /// Filtered form of GetIntervalValues, with the same by-value count and Int64 interval;
        /// filter goes in as an ANSI string ahead of interval.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_interval_values_filt")]
        public static extern uint GetIntervalValuesFilt(int handle,
            int id,
            [MarshalAs(UnmanagedType.LPStr)]string filter,
            Int64 interval,
            int count,
            [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] int[] datetimes,
            [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] Int16[] ms,
            [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] double[] values,
            [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] Int64[] states,
            [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] Int16[] qualities);

        /// <summary>
        /// Filtered form of GetInterpoValues. Unlike GetArchivedValuesFilt, its count is out, so C#
        /// does not require a starting value.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_interpo_values_filt")]
        public static extern uint GetInterpoValuesFilt(int handle,
            int id,
            [MarshalAs(UnmanagedType.LPStr)]string filter,
            out int count,
            [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] int[] datetimes,
            [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] Int16[] ms,
            [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] double[] values,
            [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] Int64[] states,
            [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] Int16[] qualities);

        /// <summary>
        /// Filtered form of Summary: the filter string comes after id, and every other parameter
        /// keeps Summary's order and out direction.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "summary_filt")]
        public static extern uint SummaryFilt(int handle,
            int id,
            [MarshalAs(UnmanagedType.LPStr)]string filter,
            out int datetime1,
            out Int16 ms1,
            out int datetime2,
            out Int16 ms2,
            out double max_value,
            out double min_value,
            out double total_value,
            out double calc_avg,
            out double power_avg);

        /// <summary>
        /// Summary with a trailing out count; putting count last keeps the first eleven parameters
        /// identical to Summary.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "summary_ex")]
        public static extern uint SummaryEx(int handle,
            int id,
            out int datetime1,
            out Int16 ms1,
            out int datetime2,
            out Int16 ms2,
            out double max_value,
            out double min_value,
            out double total_value,
            out double calc_avg,
            out double power_avg,
            out int count);

        /// <summary>
        /// Combines SummaryFilt and SummaryEx: filter after id, count last.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "summary_filt_ex")]
        public static extern uint SummaryFiltEx(int handle,
            int id,
            [MarshalAs(UnmanagedType.LPStr)]string filter,
            out int datetime1,
            out Int16 ms1,
            out int datetime2,
            out Int16 ms2,
            out double max_value,
            out double min_value,
            out double total_value,
            out double calc_avg,
            out double power_avg,
            out int count);

        /// <summary>
        /// Filtered form of SummaryInBatches, with the filter string after id; the row arrays and
        /// per-row errors keep the same parallel layout.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "summary_filt_in_batches")]
        public static extern uint SummaryFiltInBatches(int handle,
            int id,
            [MarshalAs(UnmanagedType.LPStr)]string filter,
            out int count,
            Int64 interval,
            int[] datetimes1,
            Int16[] ms1,
            int[] datetimes2,
            Int16[] ms2,
            double[] max_values,
            double[] min_values,
            double[] total_values,
            double[] calc_avgs,
            double[] power_avgs,
            UInt32[] errors);

        /// <summary>
        /// Writes one double sample with its Int64 state and Int16 quality at the datetime/ms time.
        /// All inputs are by value, so the uint return is the only report of the outcome.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "update_value")]
        public static extern uint UpdateValue(int handle,
            int id,
            int datetime,
            Int16 ms,
            double value,
            Int64 state,
            Int16 quality);

        /// <summary>
        /// Coordinate form of UpdateValue, taking float x and y and no state.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "update_coor_value")]
        public static extern uint UpdateCoorValue(int handle,
            int id,
            int datetime,
            Int16 ms,
            float x,
            float y,
            Int16 quality);

        /// <summary>
        /// Takes one point and one datetime/ms time and no value; the outcome comes back only
        /// through the uint.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "remove_value")]
        public static extern uint RemoveValue(int handle,
            int id,
            int datetime,
            Int16 ms);

        /// <summary>
        /// Range form of RemoveValue. count is ref, so the caller's value goes in and the value
        /// left by the call can be read afterwards.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "remove_values")]
        public static extern uint RemoveValues(int handle,
            int id,
            int datetime1,
            Int16 ms1,
            int datetime2,
            Int16 ms2,
            ref int count);

        /// <summary>
        /// Signature is identical to UpdateValue, so the compiler cannot catch a call to the wrong
        /// one; only the export name differs.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "put_single_value")]
        public static extern uint PutSingleValue(int handle,
            int id,
            int datetime,
            Int16 ms,
            double value,
            Int64 state,
            Int16 quality);

        /// <summary>
        /// Identical in signature to UpdateCoorValue; only the export name differs.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "put_single_coor_value")]
        public static extern uint PutSingleCoorValue(int handle,
            int id,
            int datetime,
            Int16 ms,
            float x,
            float y,
            Int16 quality);

        /// <summary>
        /// blob is a byte[] pinned for the call, and len is the number of bytes to take from it.
        /// len is Int16, so it cannot express more than 32767. It must not exceed blob.Length,
        /// because the native side receives no other bound.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "put_single_blob_value")]
        public static extern uint PutSingleBlobValue(int handle,
            int id,
            int datetime,
            Int16 ms,
            byte[] blob,
            Int16 len,
            Int16 quality);

        /// <summary>
        /// Writes many samples, possibly for different points, from parallel arrays that share one
        /// index. errors holds a uint status for each entry.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "put_archived_values")]
        public static extern uint PutArchivedValues(int handle,
            out int count,
            int[] ids,
            int[] datetimes,
            Int16[] ms,
            double[] values,
            Int64[] states,
            Int16[] qualities,
            UInt32[] errors);

        /// <summary>
        /// Coordinate form of PutArchivedValues: float x and y arrays replace values and states,
        /// and errors still holds one status per entry.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "put_archived_coor_values")]
        public static extern uint PutArchivedCoorValues(int handle,
            out int count,
            int[] ids,
            int[] datetimes,
            Int16[] ms,
            float[] x,
            float[] y,
            Int16[] qualities,
            UInt32[] errors);

        /// <summary>
        /// Takes one point and returns only a count through out; no data arrays are involved.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "flush_archived_values")]
        public static extern uint FlushArchivedValues(int handle,
            int id,
            out int count);

        /// <summary>
        /// Range read that fills blob samples. blobs holds one caller-allocated unmanaged buffer
        /// per entry; the caller keeps ownership and frees each after copying its bytes out. Every
        /// array is marked In and Out, so values already in lens and the other arrays are passed in
        /// as well as read back.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_archived_blob_values")]
        public static extern uint GetArchivedBlobValues(int handle,
            int id,
            out int count,
            int datetime1,
            Int16 ms1,
            int datetime2,
            Int16 ms2,
            [In][Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] int[] datetimes,
            [In][Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] Int16[] mses,
            [In][Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] Int16[] lens,
            [In][Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IntPtr[] blobs,
            [In][Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] Int16[] qualities);

        /// <summary>
        /// Writes blob samples from parallel arrays; each blobs entry points to caller-allocated
        /// unmanaged memory holding the matching lens count of bytes.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "put_archived_blob_values")]
        public static extern uint PutArchivedBlobValues(int handle,
            out int count,
            int[] ids,
            int[] datetimes,
            Int16[] mses,
            IntPtr[] blobs,
            Int16[] lens,
            Int16[] qualities,
            UInt32[] errors);

        /// <summary>
        /// Same parameter list as PutArchivedBlobValues; datetime values travel as raw byte buffers
        /// with lengths.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "put_archived_datetime_values")]
        public static extern uint PutArchivedDateTimeValues(int handle,
            out int count,
            int[] ids,
            int[] datetimes,
            Int16[] mses,
            IntPtr[] blobs,
            Int16[] lens,
            Int16[] qualities,
            UInt32[] errors);

        /// <summary>
        /// Like GetSingleBlobValue with an extra Int16 type at the end. blob is caller-allocated
        /// unmanaged memory, and len comes back out.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_single_datetime_value")]
        public static extern uint GetSingleDateTimeValue(int handle,
            int id,
            int mode,
            out int datetime,
            out Int16 ms,
            IntPtr blob,
            out Int16 len,
            out Int16 quality,
            Int16 type);

        /// <summary>
        /// Datetime form of GetArchivedBlobValues with a trailing Int16 type. The arrays are In and
        /// Out, and blobs again point to buffers the caller allocates and frees.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_archived_datetime_values")]
        public static extern uint GetArchivedDateTimeValues(int handle,
            int id,
            out int count,
            int datetime1,
            Int16 ms1,
            int datetime2,
            Int16 ms2,
            [In][Out]int[] datetimes,
            [In][Out]Int16[] mses,
            [In][Out]Int16[] lens,
            [In][Out]IntPtr[] blobs,
            [In][Out]Int16[] qualities,
            Int16 type);

        /// <summary>
        /// Takes blob as an IntPtr, while PutSingleBlobValue takes a byte[]. The caller supplies
        /// unmanaged memory holding len bytes and keeps it valid through the call.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "put_single_datetime_value")]
        public static extern uint PutSingleDatetimeValue(int handle,
            int id,
            int datetime,
            Int16 ms,
            IntPtr blob,
            Int16 len,
            Int16 quality);

        /// <summary>
        /// The time, length and quality arguments are all ref, so the values set before the call,
        /// length included, reach the native side, and the updated ones are read back. objects is
        /// caller-allocated unmanaged memory.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_single_named_type_value")]
        public static extern uint GetSingleNamedTypeValue(int handle,
            int id,
            int mode,
            ref int datetime,
            ref Int16 ms,
            IntPtr objects,
            ref Int16 length,
            ref Int16 quality);

        /// <summary>
        /// One Int16 length is passed for the whole batch, so every buffer in objects is sized
        /// against that one value. count comes back out, and the four arrays are output only.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_archived_named_type_values")]
        public static extern uint GetArchivedNamedTypeValue(int handle,
            int id,
            int datetime1,
            Int16 ms1,
            int datetime2,
            Int16 ms2,
            Int16 length,
            out int count,
            [Out][MarshalAs(UnmanagedType.LPArray)] int[] datetimes,
            [Out][MarshalAs(UnmanagedType.LPArray)] Int16[] ms,
            [Out][MarshalAs(UnmanagedType.LPArray)] IntPtr[] objects,
            [Out][MarshalAs(UnmanagedType.LPArray)] Int16[] qualities);

        /// <summary>
        /// obj is a pinned byte[], and length is the number of its bytes to send; keep length
        /// within both obj.Length and 32767.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "put_single_named_type_value")]
        public static extern uint PutSingleNamedTypeValue(int handle,
            int id,
            int datetime,
            Int16 ms,
            byte[] obj,
            Int16 length,
            Int16 quality);

        /// <summary>
        /// Batch form of PutSingleNamedTypeValue. objects holds unmanaged buffers, lengths gives a
        /// byte count for each entry (unlike the single length of GetArchivedNamedTypeValue), and
        /// errors reports per entry.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "put_archived_named_type_values")]
        public static extern uint PutArchivedNamedTypeValue(int handle,
            out int count,
            int[] ids,
            int[] datetimes,
            Int16[] ms,
            IntPtr[] objects,
            Int16[] lengths,
            Int16[] qualities,
            UInt32[] errors);
    }
}
