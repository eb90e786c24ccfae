/*
 * Binds the gos_ exports of goldenapi.dll that read, write and fix the current values of points
 * and subscribe to their changes. Batch imports share one shape: the connection handle, a ref
 * count, parallel arrays starting with ids and indexed 0 to count-1, and a uint errors array with
 * one status per point beside the call's return code. A value is a double with an Int64 state, a
 * float x/y pair, or blob, datetime and named-type bytes carried in IntPtr buffers that the caller
 * allocates and frees.
 */
using System;
using System.Runtime.InteropServices;
using RTDB.Data.Client.Delegate;

namespace RTDB.Data.Client
{
    /*快照值API*/
    public class SnapshotFunctions
    {
        /// <summary>
        /// Same library as the other two classes, so a handle from NetFunctions.Connect works here.
        /// </summary>
        private const string API_DLL = "goldenapi.dll";
        /// <summary>
        /// Prefix gos_, so "gos_" + "get_snapshots" binds gos_get_snapshots.
        /// </summary>
        private const string com_header = "gos_";

        /// <summary>
        /// count is ref, so the caller's value is passed in and read back. It is the only length
        /// the native side gets, so every array needs at least count elements.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_snapshots")]
        public static extern uint GetSnapshots(
            int handle,
            ref int count,
            int[] ids,
            int[] datetimes,
            Int16[] ms,
            double[] values,
            Int64[] states,
            Int16[] qualities,
            UInt32[] errors);

        /// <summary>
        /// Same signature as GetSnapshots and FixSnapshots; only the export names tell reading,
        /// writing and fixing apart.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "put_snapshots")]
        public static extern uint PutSnapshots(int handle,
            ref int count,
            int[] ids,
            int[] datetimes,
            Int16[] ms,
            double[] values,
            Int64[] states,
            Int16[] qualities,
            UInt32[] errors);

        [DllImport(API_DLL, EntryPoint = com_header + "fix_snapshots")]
        public static extern uint FixSnapshots(int handle,
            ref int count,
            int[] ids,
            int[] datetimes,
            Int16[] ms,
            double[] values,
            Int64[] states,
            Int16[] qualities,
            UInt32[] errors);

        /// <summary>
        /// Coordinate form of GetSnapshots, with float x and y in place of values and states.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_coor_snapshots")]
        public static extern uint GetCoorSnapshots(int handle,
            ref int count,
            int[] ids,
            int[] datetimes,
            Int16[] ms,
            float[] x,
            float[] y,
            Int16[] qualities,
            UInt32[] errors);

        [DllImport(API_DLL, EntryPoint = com_header + "put_coor_snapshots")]
        public static extern uint PutCoorSnapshots(int handle,
            ref int count,
            int[] ids,
            int[] datetimes,
            Int16[] ms,
            float[] x,
            float[] y,
            Int16[] qualities,
            UInt32[] errors);

        [DllImport(API_DLL, EntryPoint = com_header + "fix_coor_snapshots")]
        public static extern uint FixCoorSnapshots(int handle,
            ref int count,
            int[] ids,
            int[] datetimes,
            Int16[] ms,
            float[] x,
            float[] y,
            Int16[] qualities,
            UInt32[] errors);

        /// <summary>
        /// Single-point blob read: blob is a pinned byte[], and len is ref, so the caller's len
        /// reaches the call along with the array.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_blob_snapshot")]
        public static extern uint GetBlobSnapshot(int handle,
            int id, ref int datetime, ref Int16 ms, [Out][MarshalAs(UnmanagedType.LPArray)]byte[] blob, ref Int16 len, ref Int16 quality);

        /// <summary>
        /// blobs holds one caller-allocated unmanaged buffer per id and is marked In and Out; lens
        /// carries their lengths in parallel.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_blob_snapshots")]
        public static extern uint GetBlobSnapshots(int handle,
            ref int count,
            int[] ids,
            int[] datetimes,
            Int16[] ms,
            [In,Out]IntPtr[] blobs,
            Int16[] lens, 
            Int16[] qualities,
            UInt32[] errors);

        /// <summary>
        /// Takes a byte[] where PutBlobSnapshots takes IntPtr buffers; len should not exceed
        /// blob.Length.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "put_blob_snapshot")]
        public static extern uint PutBlobSnapshot(int handle,
            int id,
            int datetime,
            Int16 ms,
            Byte[] blob,
            Int16 len,
            Int16 quality);

        [DllImport(API_DLL, EntryPoint = com_header + "put_blob_snapshots")]
        public static extern uint PutBlobSnapshots(
            int handle,
             ref int count,
            int[] ids,
            int[] datetimes,
            Int16[] ms,
            IntPtr[] blobs,
            Int16[] lens,
            Int16[] qualities,
            UInt32[] errors);

        /// <summary>
        /// Keep the callback referenced until CancelSubscribeSnapshots returns, or the collected
        /// delegate crashes the native callback. At most SELLELIO_MAX_SUBSCRIBE_SNAPSHOTS ids are
        /// allowed.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "subscribe_snapshots")]
        public static extern uint SubscribeSnapshots(
            int handle,
            ref int count,
            int[] ids,
            [MarshalAs(UnmanagedType.FunctionPtr)]Gos_Data_Change_Delegate callback,
            UInt32[] errors);

        [DllImport(API_DLL, EntryPoint = com_header + "cancel_subscribe_snapshots")]
        public static extern uint CancelSubscribeSnapshots(int handle);

        /// <summary>
        /// Adds a trailing Int16 types, one value for the whole batch, to the blob-style layout.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_datetime_snapshots")]
        public static extern uint GetDateTimeSnapshots(
            int handle,
            ref int count,
            int[] ids,
            int[] datetimes,
            Int16[] mses,
            [In][Out]IntPtr[] blobs,
            Int16[] lens,
            Int16[] qualities,
            UInt32[] errors,
            Int16 types);

        /// <summary>
        /// Shares its parameter list with PutBlobSnapshots.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "put_datetime_snapshots")]
        public static extern uint PutDateTimeSnapshots(int handle,
            ref int count,
            int[] ids,
            int[] datetimes,
            Int16[] mses,
            IntPtr[] blobs,
            Int16[] lens,
            Int16[] qualities,
            UInt32[] errors);

        /// <summary>
        /// objects is a byte[] marked In and Out, but len is out, so the call is given no buffer
        /// size and the array's length is the only room it has.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_named_type_snapshot")]
        public static extern uint GetNamedTypeSnapshot(int handle,
            int id,
            out int datetime,
            out Int16 ms,
            [In,Out]byte[] objects,
            out Int16 len,
            out Int16 quality);

        /// <summary>
        /// Batch form: objects are caller-allocated unmanaged buffers, and lengths is a parallel
        /// Int16 array.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_named_type_snapshots")]
        public static extern uint GetNamedTypeSnapshots(int handle,
            ref int count,
            int[] ids,
            int[] datetimes,
            Int16[] ms,
            [In,Out]IntPtr[] objects,
            Int16[] lengths,
            Int16[] qualities,
            UInt32[] errors);

        /// <summary>
        /// objects is pinned for the call; length must fit within its length and within Int16.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "put_named_type_snapshot")]
        public static extern uint PutNamedTypeSnapshot(int handle,
            int id,
            int datetime,
            Int16 ms,
            [MarshalAs(UnmanagedType.LPArray)]byte[] objects,
            Int16 length,
            Int16 quality);

        [DllImport(API_DLL, EntryPoint = com_header + "put_named_type_snapshots")]
        public static extern uint PutNamedTypeSnapshots(int handle,
            ref int count,
            int[] ids,
            int[] datetimes,
            Int16[] ms,
            IntPtr[] objects,
            Int16[] lengths,
            Int16[] qualities,
            UInt32[] errors);
    }
}
