using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using RTDB.Data.Client;
using RTDB.Data.Client.Delegate;

using Sellelio.DotNetSDK.Model;
using Sellelio.DotNetSDK.Model.Data;
using Sellelio.DotNetSDK.Common;
using Sellelio.DotNetSDK.Inter;
using Sellelio.DotNetSDK.Util;

namespace Sellelio.DotNetSDK.Impl
{
    /// <summary>
    /// Implements ISnapshot over one RTDBConnection. Every call passes the connection's Handler to
    /// SnapshotFunctions and turns a non-zero result code into an RTDBException. The batch calls
    /// also report a code per item: reads put it in each item's Error, and writes list the failed
    /// items with their Error set.
    /// </summary>
    public class SnapshotImpl : ISnapshot
    {
        /// <summary>
        /// Buffer size in bytes for each string, blob or date-time value read. A longer value
        /// comes back with the server's buffer-too-small code as its Error.
        /// </summary>
        private const short BYTES_BUFFER_SIZE = 1024;
        private RTDBConnection _connection;
        private IBase ibase;
        private IServer iserver;
        private MethodConvert _methodConvert;
        /// <summary>
        /// Kept in a field so the delegate handed to native code stays reachable until
        /// CancelSubscribeSnapshots returns.
        /// </summary>
        private Gos_Data_Change_Delegate _snapshotsChangeCallback;

        /// <summary>
        /// The signature that the numeric put and fix calls share.
        /// </summary>
        private delegate uint NumberCall(int handle, ref int count, int[] ids, int[] datetimes, short[] ms, double[] values, long[] states, short[] qualities, uint[] errors);
        /// <summary>
        /// The signature that the coordinate put and fix calls share.
        /// </summary>
        private delegate uint CoorCall(int handle, ref int count, int[] ids, int[] datetimes, short[] ms, float[] x, float[] y, short[] qualities, uint[] errors);
        /// <summary>
        /// The signature of the batch calls whose values are bytes: blob (and string), date-time
        /// and named-type reads and writes.
        /// </summary>
        private delegate uint BytesCall(int handle, ref int count, int[] ids, int[] datetimes, short[] ms, IntPtr[] values, short[] lens, short[] qualities, uint[] errors);

        /// <summary>
        /// Builds the IBase and IServer helpers from the same connection, to look up named types
        /// and to encode or decode named-type buffers, and the MethodConvert that forwards
        /// snapshot changes to the connection's IntDataChangeDelegate or FloatDataChangeDelegate.
        /// </summary>
        public SnapshotImpl(RTDBConnection connection)
        {
            SetConnection(connection);
        }

        /// <summary>
        /// 重置连接
        /// </summary>
        /// <param name="conn">Conn.</param>
        public void SetConnection(RTDBConnection conn)
        {
            _connection = conn;
            ibase = new BaseImpl(conn);
            iserver = new ServerImpl(conn);
            _methodConvert = new MethodConvert(conn);
        }

        /// <summary>
        /// 异常处理
        /// </summary>
        /// <param name="_result"></param>
        private void GetErrorMessage(uint _result)
        {
            if (_result != 0)
            {
                throw new RTDBException(RTDBError.GetError(_result));
            }
        }

        #region 批量调用的公共数组
        /// <summary>
        /// The arrays that every batch snapshot call takes besides the values, one slot per item:
        /// ids, seconds, milliseconds, qualities and errors. Count goes in as the number of items
        /// and comes back as the number the server handled without error.
        /// </summary>
        private class Batch
        {
            public int Count;
            public readonly int[] Ids;
            public readonly int[] Datetimes;
            public readonly short[] Ms;
            public readonly short[] Qualities;
            public readonly uint[] Errors;

            /// <summary>
            /// A read of the snapshots of ids.
            /// </summary>
            public Batch(int[] ids)
            {
                Count = ids.Length;
                Ids = ids;
                Datetimes = new int[Count];
                Ms = new short[Count];
                Qualities = new short[Count];
                Errors = new uint[Count];
            }

            /// <summary>
            /// A write of list: key gives each item's id, time, milliseconds and quality. The
            /// time goes in as whole seconds through RTDBConvert.
            /// </summary>
            public static Batch Of<T>(List<T> list, Func<T, (int id, DateTime time, short ms, Quality quality)> key)
            {
                Batch batch = new Batch(new int[list.Count]);
                for (int i = 0; i < list.Count; i++)
                {
                    var k = key(list[i]);
                    batch.Ids[i] = k.id;
                    batch.Datetimes[i] = RTDBConvert.ConvertToSeconds(k.time);
                    batch.Ms[i] = k.ms;
                    batch.Qualities[i] = (short)k.quality;
                }
                return batch;
            }

            public DateTime Time(int i)
            {
                return RTDBConvert.ConvertToDateTime(Datetimes[i]);
            }

            /// <summary>
            /// One item per id asked for, failed ones included with their Error.
            /// </summary>
            public Entity<T> Entity<T>(Func<int, T> item)
            {
                Entity<T> entity = new Entity<T>();
                for (int i = 0; i < Ids.Length; i++)
                {
                    entity.Data.Add(item(i));
                }
                entity.Count = entity.Data.Count;
                return entity;
            }

            /// <summary>
            /// SuccessCount is the count the server returned. Each item whose error is non-zero
            /// gets it as its Error and is listed in ErrorList.
            /// </summary>
            public EntityResult<T> Result<T>(List<T> list, Action<T, uint> setError)
            {
                EntityResult<T> entityResult = new EntityResult<T>() { SuccessCount = Count };
                for (int i = 0; i < list.Count; i++)
                {
                    if (Errors[i] == 0)
                        continue;
                    setError(list[i], Errors[i]);
                    entityResult.ErrorList.Add(list[i]);
                }
                return entityResult;
            }
        }
        #endregion

        #region Int / Float
        /// <summary>
        /// Reads the numeric snapshots of ids: values holds them as doubles, states as integers.
        /// </summary>
        private Batch ReadNumbers(int[] ids, out double[] values, out long[] states)
        {
            Batch b = new Batch(ids);
            values = new double[b.Count];
            states = new long[b.Count];
            uint result = SnapshotFunctions.GetSnapshots(_connection.Handler, ref b.Count, b.Ids, b.Datetimes, b.Ms, values, states, b.Qualities, b.Errors);
            GetErrorMessage(result);
            return b;
        }

        /// <summary>
        /// Writes list through call (put or fix). value and state give each item's double and
        /// integer slot; the server keeps the one that fits the point's type.
        /// </summary>
        private EntityResult<T> WriteNumbers<T>(NumberCall call, List<T> list, Func<T, (int, DateTime, short, Quality)> key, Func<T, double> value, Func<T, long> state, Action<T, uint> setError)
        {
            if (list == null || list.Count <= 0)
            {
                return new EntityResult<T>();
            }
            Batch b = Batch.Of(list, key);
            double[] values = list.Select(value).ToArray();
            long[] states = list.Select(state).ToArray();
            uint result = call(_connection.Handler, ref b.Count, b.Ids, b.Datetimes, b.Ms, values, states, b.Qualities, b.Errors);
            GetErrorMessage(result);
            return b.Result(list, setError);
        }

        private EntityResult<IntData> WriteInts(NumberCall call, List<IntData> list)
        {
            return WriteNumbers(call, list, x => (x.Id, x.Time, x.Ms, x.Qualitie), x => 0, x => x.Value, (x, e) => x.Error = e);
        }

        private EntityResult<FloatData> WriteFloats(NumberCall call, List<FloatData> list)
        {
            return WriteNumbers(call, list, x => (x.Id, x.Time, x.Ms, x.Qualitie), x => x.Value, x => 0, (x, e) => x.Error = e);
        }

        /// <summary>
        /// 获取Int类型快照值
        /// </summary>
        /// <returns>Int类型快照值集合，每个Id一项，失败的项带有 Error.</returns>
        /// <param name="ids">Tag Id 集合.</param>
        public Entity<IntData> GetIntSnapshots(Int32[] ids)
        {
            double[] values;
            long[] states;
            Batch b = ReadNumbers(ids, out values, out states);
            return b.Entity(i => new IntData() { Id = b.Ids[i], Time = b.Time(i), Ms = b.Ms[i], Value = states[i], Qualitie = (Quality)b.Qualities[i], Error = b.Errors[i] });
        }

        /// <summary>
        /// 获取Float类型快照值
        /// </summary>
        /// <returns>Float类型快照值集合，每个Id一项，失败的项带有 Error.</returns>
        /// <param name="ids">Tag Id 集合.</param>
        public Entity<FloatData> GetFloatSnapshots(Int32[] ids)
        {
            double[] values;
            long[] states;
            Batch b = ReadNumbers(ids, out values, out states);
            return b.Entity(i => new FloatData() { Id = b.Ids[i], Time = b.Time(i), Ms = b.Ms[i], Value = values[i], Qualitie = (Quality)b.Qualities[i], Error = b.Errors[i] });
        }

        /// <summary>
        /// 向快照库写入Int类型快照值. Only list.Data is written; list.Count is not read.
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="list">快照值实体.</param>
        [Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutIntSnapshotsCollection(List<IntData>) 方法 ")]
        public int PutIntSnapshots(Entity<IntData> list)
        {
            return WriteInts(SnapshotFunctions.PutSnapshots, list.Data).SuccessCount;
        }

        /// <summary>
        /// 向快照库写入Float类型快照值. Only list.Data is written; list.Count is not read.
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="list">快照值实体.</param>
        [Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutFloatSnapshotsCollection(List<FloatData>) 方法 ")]
        public int PutFloatSnapshots(Entity<FloatData> list)
        {
            return WriteFloats(SnapshotFunctions.PutSnapshots, list.Data).SuccessCount;
        }

        /// <summary>
        /// 修正Int类型快照值
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="list">需要修正的快照值实体.</param>
        public int FixIntSnapshots(Entity<IntData> list)
        {
            return WriteInts(SnapshotFunctions.FixSnapshots, list.Data).SuccessCount;
        }

        /// <summary>
        /// 修正Float类型快照值
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="list">需要修正的快照值实体.</param>
        public int FixFloatSnapshots(Entity<FloatData> list)
        {
            return WriteFloats(SnapshotFunctions.FixSnapshots, list.Data).SuccessCount;
        }

        /// <summary>
        /// 向快照库写入Int类型快照值. Ms is sent as the milliseconds, apart from Time.
        /// </summary>
        /// <returns>成功写入条数与写入失败的项（带有 Error）.</returns>
        /// <param name="list">快照值集合.</param>
        public EntityResult<IntData> PutIntSnapshotsCollection(List<IntData> list)
        {
            return WriteInts(SnapshotFunctions.PutSnapshots, list);
        }

        /// <summary>
        /// 向快照库写入Float类型快照值. Ms is sent as the milliseconds, apart from Time.
        /// </summary>
        /// <returns>成功写入条数与写入失败的项（带有 Error）.</returns>
        /// <param name="list">快照值集合.</param>
        public EntityResult<FloatData> PutFloatSnapshotsCollection(List<FloatData> list)
        {
            return WriteFloats(SnapshotFunctions.PutSnapshots, list);
        }
        #endregion

        #region COOR
        private EntityResult<CoorData> WriteCoors(CoorCall call, List<CoorData> list)
        {
            if (list == null || list.Count <= 0)
            {
                return new EntityResult<CoorData>();
            }
            Batch b = Batch.Of(list, x => (x.Id, x.Time, x.Ms, x.Qualitie));
            float[] xCoors = list.Select(x => x.X).ToArray();
            float[] yCoors = list.Select(x => x.Y).ToArray();
            uint result = call(_connection.Handler, ref b.Count, b.Ids, b.Datetimes, b.Ms, xCoors, yCoors, b.Qualities, b.Errors);
            GetErrorMessage(result);
            return b.Result(list, (x, e) => x.Error = e);
        }

        /// <summary>
        /// 获取COOR类型快照值
        /// </summary>
        /// <returns>COOR类型快照值集合，每个Id一项，失败的项带有 Error.</returns>
        /// <param name="ids">Tag Id 集合.</param>
        public Entity<CoorData> GetCoorSnapshots(Int32[] ids)
        {
            Batch b = new Batch(ids);
            float[] xCoors = new float[b.Count];
            float[] yCoors = new float[b.Count];
            uint result = SnapshotFunctions.GetCoorSnapshots(_connection.Handler, ref b.Count, b.Ids, b.Datetimes, b.Ms, xCoors, yCoors, b.Qualities, b.Errors);
            GetErrorMessage(result);
            return b.Entity(i => new CoorData() { Id = b.Ids[i], Time = b.Time(i), Ms = b.Ms[i], X = xCoors[i], Y = yCoors[i], Qualitie = (Quality)b.Qualities[i], Error = b.Errors[i] });
        }

        /// <summary>
        /// 向快照库写入COOR类型快照值. Only list.Data is written; list.Count is not read.
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="list">快照值实体.</param>
        [Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutCoorSnapshotsCollection(List<CoorData>) 方法 ")]
        public int PutCoorSnapshots(Entity<CoorData> list)
        {
            return WriteCoors(SnapshotFunctions.PutCoorSnapshots, list.Data).SuccessCount;
        }

        /// <summary>
        /// 修正COOR类型快照值
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="list">需要修正的快照值实体.</param>
        public int FixCoorSnapshots(Entity<CoorData> list)
        {
            return WriteCoors(SnapshotFunctions.FixCoorSnapshots, list.Data).SuccessCount;
        }

        /// <summary>
        /// 向快照库写入COOR类型快照值
        /// </summary>
        /// <returns>成功写入条数与写入失败的项（带有 Error）.</returns>
        /// <param name="list">快照值集合.</param>
        public EntityResult<CoorData> PutCoorSnapshotsCollection(List<CoorData> list)
        {
            return WriteCoors(SnapshotFunctions.PutCoorSnapshots, list);
        }
        #endregion

        #region String / Blob / DateTime / NamedType 字节数据
        /// <summary>
        /// Reads byte values through call into one unmanaged buffer per item, of lens[i] bytes.
        /// Returns each value trimmed to the length the server wrote, or null for a failed item.
        /// The buffers are freed on every path.
        /// </summary>
        private byte[][] ReadBytes(BytesCall call, Batch b, short[] lens)
        {
            IntPtr[] buffers = new IntPtr[b.Count];
            for (int i = 0; i < buffers.Length; i++)
            {
                buffers[i] = Marshal.AllocCoTaskMem(Math.Max((int)lens[i], 1));
            }
            try
            {
                uint result = call(_connection.Handler, ref b.Count, b.Ids, b.Datetimes, b.Ms, buffers, lens, b.Qualities, b.Errors);
                GetErrorMessage(result);
                byte[][] values = new byte[buffers.Length][];
                for (int i = 0; i < buffers.Length; i++)
                {
                    if (b.Errors[i] != 0)
                        continue;
                    values[i] = new byte[lens[i]];
                    Marshal.Copy(buffers[i], values[i], 0, lens[i]);
                }
                return values;
            }
            finally
            {
                foreach (IntPtr buffer in buffers)
                {
                    Marshal.FreeCoTaskMem(buffer);
                }
            }
        }

        /// <summary>
        /// Reads ids through call with a BYTES_BUFFER_SIZE buffer each.
        /// </summary>
        private byte[][] ReadBytes(BytesCall call, Batch b)
        {
            return ReadBytes(call, b, Enumerable.Repeat(BYTES_BUFFER_SIZE, b.Count).ToArray());
        }

        /// <summary>
        /// Writes list through call: bytesOf gives each item's bytes, copied to unmanaged memory
        /// that is freed on every path. Lengths are cast to short, so each value must fit in 32767
        /// bytes.
        /// </summary>
        private EntityResult<T> WriteBytes<T>(BytesCall call, List<T> list, Func<T, (int, DateTime, short, Quality)> key, Func<T, byte[]> bytesOf, Action<T, uint> setError)
        {
            if (list == null || list.Count <= 0)
            {
                return new EntityResult<T>();
            }
            Batch b = Batch.Of(list, key);
            byte[][] values = list.Select(bytesOf).ToArray();
            short[] lens = values.Select(v => (short)v.Length).ToArray();
            IntPtr[] buffers = new IntPtr[values.Length];
            try
            {
                for (int i = 0; i < values.Length; i++)
                {
                    buffers[i] = Marshal.AllocCoTaskMem(Math.Max(values[i].Length, 1));
                    Marshal.Copy(values[i], 0, buffers[i], values[i].Length);
                }
                uint result = call(_connection.Handler, ref b.Count, b.Ids, b.Datetimes, b.Ms, buffers, lens, b.Qualities, b.Errors);
                GetErrorMessage(result);
                return b.Result(list, setError);
            }
            finally
            {
                foreach (IntPtr buffer in buffers)
                {
                    Marshal.FreeCoTaskMem(buffer);
                }
            }
        }

        /// <summary>
        /// 获取String类型快照值. The text goes through the blob call, decoded with
        /// Encoding.Default as HistorianImpl does for string history.
        /// </summary>
        /// <returns>String类型快照值集合，每个Id一项，失败的项带有 Error.</returns>
        /// <param name="ids">Tag Id 集合.</param>
        public Entity<StringData> GetStringSnapshots(Int32[] ids)
        {
            Batch b = new Batch(ids);
            byte[][] values = ReadBytes(SnapshotFunctions.GetBlobSnapshots, b);
            return b.Entity(i => new StringData() { Id = b.Ids[i], Time = b.Time(i), Ms = b.Ms[i], Value = values[i] == null ? null : Encoding.Default.GetString(values[i]), Qualitie = (Quality)b.Qualities[i], Error = b.Errors[i] });
        }

        /// <summary>
        /// 获取Blob类型快照值
        /// </summary>
        /// <returns>Blob类型快照值集合，每个Id一项，失败的项带有 Error.</returns>
        /// <param name="ids">Tag Id 集合.</param>
        public Entity<BlobData> GetBlobSnapshots(Int32[] ids)
        {
            Batch b = new Batch(ids);
            byte[][] values = ReadBytes(SnapshotFunctions.GetBlobSnapshots, b);
            return b.Entity(i => new BlobData() { Id = b.Ids[i], Time = b.Time(i), Ms = b.Ms[i], Value = values[i], Qualitie = (Quality)b.Qualities[i], Error = b.Errors[i] });
        }

        /// <summary>
        /// 向快照库写入String类型快照值. Only list.Data is written; list.Count is not read.
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="list">快照值实体.</param>
        [Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutStringSnapshotsCollection(List<StringData>) 方法 ")]
        public int PutStringSnapshots(Entity<StringData> list)
        {
            return PutStringSnapshotsCollection(list.Data).SuccessCount;
        }

        /// <summary>
        /// 向快照库写入Blob类型快照值. Only list.Data is written; list.Count is not read.
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="list">快照值实体.</param>
        [Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutBlobSnapshotsCollection(List<BlobData>) 方法 ")]
        public int PutBlobSnapshots(Entity<BlobData> list)
        {
            return PutBlobSnapshotsCollection(list.Data).SuccessCount;
        }

        /// <summary>
        /// 向快照库写入String类型快照值. The text is encoded with Encoding.Default and goes
        /// through the blob call, as HistorianImpl does for string history.
        /// </summary>
        /// <returns>成功写入条数与写入失败的项（带有 Error）.</returns>
        /// <param name="list">快照值集合.</param>
        public EntityResult<StringData> PutStringSnapshotsCollection(List<StringData> list)
        {
            return WriteBytes(SnapshotFunctions.PutBlobSnapshots, list, x => (x.Id, x.Time, x.Ms, x.Qualitie), x => Encoding.Default.GetBytes(x.Value), (x, e) => x.Error = e);
        }

        /// <summary>
        /// 向快照库写入Blob类型快照值
        /// </summary>
        /// <returns>成功写入条数与写入失败的项（带有 Error）.</returns>
        /// <param name="list">快照值集合.</param>
        public EntityResult<BlobData> PutBlobSnapshotsCollection(List<BlobData> list)
        {
            return WriteBytes(SnapshotFunctions.PutBlobSnapshots, list, x => (x.Id, x.Time, x.Ms, x.Qualitie), x => x.Value, (x, e) => x.Error = e);
        }

        /// <summary>
        /// Reads the DateTime-typed snapshot of each tag in ids, returned as one collection. The
        /// value is the text it was written as (DateTime.ToString), parsed with
        /// Convert.ToDateTime; Time carries the milliseconds, as in HistorianImpl.
        /// </summary>
        /// <returns>DateTime类型快照值集合，每个Id一项，失败的项带有 Error.</returns>
        /// <param name="ids">Tag Id 集合.</param>
        public Entity<DateTimeData> GetDateTimeSnapshots(Int32[] ids)
        {
            Batch b = new Batch(ids);
            // The representation type is 1, the one HistorianImpl's date-time reads use.
            byte[][] values = ReadBytes((int h, ref int c, int[] i, int[] d, short[] m, IntPtr[] v, short[] l, short[] q, uint[] e) => SnapshotFunctions.GetDateTimeSnapshots(h, ref c, i, d, m, v, l, q, e, 1), b);
            return b.Entity(i => new DateTimeData() { Id = b.Ids[i], Time = b.Time(i).AddMilliseconds(b.Ms[i]), Value = values[i] == null ? DateTime.MinValue : Convert.ToDateTime(Encoding.Default.GetString(values[i])), Qualitie = (Quality)b.Qualities[i], Error = b.Errors[i] });
        }

        /// <summary>
        /// PutDateTimeSnapshots
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="datas">需要写入的快照.</param>
        public int PutDateTimeSnapshots(List<DateTimeData> datas)
        {
            return PutDateTimeSnapshotsCollection(datas).SuccessCount;
        }

        /// <summary>
        /// PutDateTimeSnapshots
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="datas">需要写入的快照.</param>
        /// <param name="errorList">写入失败的快照列（带有 Error）.</param>
        public int PutDateTimeSnapshots(List<DateTimeData> datas, out List<DateTimeData> errorList)
        {
            EntityResult<DateTimeData> entityResult = PutDateTimeSnapshotsCollection(datas);
            errorList = entityResult.ErrorList;
            return entityResult.SuccessCount;
        }

        /// <summary>
        /// DateTime counterpart of the Collection writers. Value is sent as its DateTime.ToString
        /// text, and the milliseconds are taken from Time, as HistorianImpl does.
        /// </summary>
        /// <returns>成功写入条数与写入失败的项（带有 Error）.</returns>
        /// <param name="list">快照值集合.</param>
        public EntityResult<DateTimeData> PutDateTimeSnapshotsCollection(List<DateTimeData> list)
        {
            return WriteBytes(SnapshotFunctions.PutDateTimeSnapshots, list, x => (x.Id, x.Time, (short)x.Time.Millisecond, x.Qualitie), x => Encoding.Default.GetBytes(x.Value.ToString()), (x, e) => x.Error = e);
        }
        #endregion

        #region NamedType
        /// <summary>
        /// Byte size of each point's named type, the sum of its field lengths, looked up through
        /// IBase as HistorianImpl does. A point with no named type gets 0.
        /// </summary>
        private short[] NamedTypeLengths(int[] ids)
        {
            List<Model.Base.NamedTypeNameToFieldsCount> names = ibase.GetNamedTypeNamesProperty(ids);
            return ids.Select(id => names.FirstOrDefault(n => n.ID == id))
                .Select(n => n == null ? (short)0 : (short)ibase.GetNamedType(n.Name).TypeFields.Sum(f => f.Length))
                .ToArray();
        }

        /// <summary>
        /// Reads one named-type snapshot into a buffer of length bytes, which must hold the type's
        /// full size: the server reports the length only after writing.
        /// </summary>
        private NamedTypeDataByte ReadNamedType(int id, int length)
        {
            byte[] buffer = new byte[length];
            int datetime;
            short ms, len, quality;
            uint result = SnapshotFunctions.GetNamedTypeSnapshot(_connection.Handler, id, out datetime, out ms, buffer, out len, out quality);
            GetErrorMessage(result);
            return new NamedTypeDataByte() { Id = id, Time = RTDBConvert.ConvertToDateTime(datetime), Ms = ms, Len = len, Value = buffer.Take(len).ToArray(), Qualitie = (Quality)quality };
        }

        /// <summary>
        /// The model form of a byte value: its fields decoded through IServer.
        /// </summary>
        private NamedTypeDataModel ToModel(NamedTypeDataByte data)
        {
            return new NamedTypeDataModel() { Id = data.Id, Time = data.Time, Ms = data.Ms, Len = data.Len, Qualitie = data.Qualitie, Error = data.Error, Value = data.Value == null ? null : iserver.ReadNamedTypeFieldByName(data.Id, data.Value) };
        }

        /// <summary>
        /// Reads the named-type snapshots of ids with buffers of lens bytes.
        /// </summary>
        private List<NamedTypeDataByte> ReadNamedTypes(int[] ids, short[] lens)
        {
            Batch b = new Batch(ids);
            byte[][] values = ReadBytes(SnapshotFunctions.GetNamedTypeSnapshots, b, lens);
            return b.Entity(i => new NamedTypeDataByte() { Id = b.Ids[i], Time = b.Time(i), Ms = b.Ms[i], Len = values[i] == null ? (short)0 : lens[i], Value = values[i], Qualitie = (Quality)b.Qualities[i], Error = b.Errors[i] }).Data;
        }

        /// <summary>
        /// 获取NamedType类型快照值(model模式). The buffer is sized from the point's named type.
        /// </summary>
        /// <returns>NamedType类型快照值.</returns>
        /// <param name="id">Tag Id.</param>
        public NamedTypeDataModel GetNamedTypeSnapshotModel(int id)
        {
            return ToModel(ReadNamedType(id, NamedTypeLengths(new[] { id })[0]));
        }

        /// <summary>
        /// 获取NamedType类型快照值(Byte模式)实际存储
        /// </summary>
        /// <returns>NamedType类型快照值.</returns>
        /// <param name="id">Tag Id.</param>
        /// <param name="length">长度，不小于命名类型的完整长度.</param>
        public NamedTypeDataByte GetNamedTypeSnapshotByte(int id, int length)
        {
            return ReadNamedType(id, length);
        }

        /// <summary>
        /// 获取NamedType类型快照值(model模式). Each buffer is sized from the point's named type.
        /// </summary>
        /// <returns>NamedType类型快照值，每个Id一项，失败的项带有 Error.</returns>
        /// <param name="ids">Tag Id 集合</param>
        public List<NamedTypeDataModel> GetNamedTypeSnapshotsModel(int[] ids)
        {
            return ReadNamedTypes(ids, NamedTypeLengths(ids)).Select(ToModel).ToList();
        }

        /// <summary>
        /// 获取NamedType类型快照值(Byte模式)实际存储
        /// </summary>
        /// <returns>NamedType类型快照值，每个Id一项，失败的项带有 Error.</returns>
        /// <param name="idsAndLength">Tag Id 与缓冲区长度.</param>
        public List<NamedTypeDataByte> GetNamedTypeSnapshotsByte(Dictionary<int, int> idsAndLength)
        {
            return ReadNamedTypes(idsAndLength.Keys.ToArray(), idsAndLength.Values.Select(l => (short)l).ToArray());
        }

        /// <summary>
        /// 向快照库写一个NamedType. The fields are encoded through IServer.
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="namedTypeData">NamedType  实体</param>
        public bool PutNamedTypeSnapshot(NamedTypeDataModel namedTypeData)
        {
            byte[] bytes = iserver.WriteNamedTypeFieldByName(namedTypeData);
            return PutNamedTypeSnapshot(new NamedTypeDataByte() { Id = namedTypeData.Id, Time = namedTypeData.Time, Ms = namedTypeData.Ms, Qualitie = namedTypeData.Qualitie, Value = bytes });
        }

        /// <summary>
        /// 将NamedType类型数据写入快照库(直接写入实际值)
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="namedTypeData">NamedType  实体</param>
        public bool PutNamedTypeSnapshot(NamedTypeDataByte namedTypeData)
        {
            uint result = SnapshotFunctions.PutNamedTypeSnapshot(_connection.Handler, namedTypeData.Id, RTDBConvert.ConvertToSeconds(namedTypeData.Time), namedTypeData.Ms, namedTypeData.Value, (short)namedTypeData.Value.Length, (short)namedTypeData.Qualitie);
            GetErrorMessage(result);
            return true;
        }

        /// <summary>
        /// 将NamedType类型数据写入快照库
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="namedTypeDatas">NamedType  实体集合</param>
        [Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutNamedTypeSnapshots(List<NamedTypeDataModel>,  out List<NamedTypeDataModel>) 方法 ")]
        public int PutNamedTypeSnapshots(List<NamedTypeDataModel> namedTypeDatas)
        {
            List<NamedTypeDataModel> errors;
            return PutNamedTypeSnapshots(namedTypeDatas, out errors);
        }

        /// <summary>
        /// 将NamedType类型数据写入快照库(直接写入实际值)
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="namedTypeDatas">NamedType  实体集合</param>
        public int PutNamedTypeSnapshots(List<NamedTypeDataByte> namedTypeDatas)
        {
            List<NamedTypeDataByte> errors;
            return PutNamedTypeSnapshots(namedTypeDatas, out errors);
        }

        /// <summary>
        /// 将NamedType类型数据写入快照库. Each item's fields are encoded through IServer.
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="namedTypeDatas">NamedType  实体集合</param>
        /// <param name="errors">写入失败的项（带有 Error）.</param>
        public int PutNamedTypeSnapshots(List<NamedTypeDataModel> namedTypeDatas, out List<NamedTypeDataModel> errors)
        {
            return PutNamedTypes(namedTypeDatas, x => iserver.WriteNamedTypeFieldByName(x), out errors);
        }

        /// <summary>
        /// 将NamedType类型数据写入快照库(直接写入实际值)
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="namedTypeDatas">NamedType  实体集合</param>
        /// <param name="errors">写入失败的项（带有 Error）.</param>
        public int PutNamedTypeSnapshots(List<NamedTypeDataByte> namedTypeDatas, out List<NamedTypeDataByte> errors)
        {
            return PutNamedTypes(namedTypeDatas, x => x.Value, out errors);
        }

        private int PutNamedTypes<T>(List<T> list, Func<T, byte[]> bytesOf, out List<T> errors) where T : NamedTypeDataCommon
        {
            EntityResult<T> entityResult = WriteBytes(SnapshotFunctions.PutNamedTypeSnapshots, list, x => (x.Id, x.Time, x.Ms, x.Qualitie), bytesOf, (x, e) => x.Error = e);
            errors = entityResult.ErrorList;
            return entityResult.SuccessCount;
        }
        #endregion

        #region 订阅
        /// <summary>
        /// Registers callback for ids. The server answers per id: if any id fails, the first
        /// failure's message is thrown, after the other ids have been subscribed.
        /// </summary>
        private void Subscribe(int[] ids, Gos_Data_Change_Delegate callback)
        {
            _snapshotsChangeCallback = callback;
            int count = ids.Length;
            uint[] errors = new uint[count];
            uint result = SnapshotFunctions.SubscribeSnapshots(_connection.Handler, ref count, ids, _snapshotsChangeCallback, errors);
            GetErrorMessage(result);
            if (count != ids.Length)
            {
                throw new RTDBException(RTDBError.GetError(errors));
            }
        }

        /// <summary>
        /// 订阅指定 Tag 的快照值. The callback is stored on the connection, and the delegate
        /// passed to native code forwards through MethodConvert to it, as BaseImpl.SubscribeTags
        /// does. A new subscription of this connection replaces its previous one.
        /// </summary>
        /// <param name="ids">需要订阅快照值的Tag Id 集合.</param>
        /// <param name="callback">订阅快照值回调方法.</param>
        public void IntSubscribeSnapshots(Int32[] ids, IntDataChangeDelegate callback)
        {
            _connection.IntDataChangeDelegate = callback;
            Subscribe(ids, new Gos_Data_Change_Delegate(_methodConvert.IntSubscribeSnapshotsConvert));
        }

        /// <summary>
        /// 订阅指定 Tag 的快照值. Float counterpart of IntSubscribeSnapshots.
        /// </summary>
        /// <param name="ids">需要订阅快照值的Tag Id 集合.</param>
        /// <param name="callback">订阅快照值回调方法.</param>
        public void FloatSubscribeSnapshots(Int32[] ids, FloatDataChangeDelegate callback)
        {
            _connection.FloatDataChangeDelegate = callback;
            Subscribe(ids, new Gos_Data_Change_Delegate(_methodConvert.FloatSubscribeSnapshotsConvert));
        }

        /// <summary>
        /// 取消订阅 Tag 的快照值. The native delegate is released only after the call returns.
        /// </summary>
        public void CancelSubscribeSnapshots()
        {
            uint result = SnapshotFunctions.CancelSubscribeSnapshots(_connection.Handler);
            GetErrorMessage(result);
            _snapshotsChangeCallback = null;
        }
        #endregion
    }
}
