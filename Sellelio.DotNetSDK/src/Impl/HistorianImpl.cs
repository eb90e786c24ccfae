/*
 * Wraps the native HistorianFunctions calls for archived point values: reading, summarising,
 * writing, updating, removing and flushing. Most methods turn managed arguments into parallel
 * arrays or unmanaged buffers, with RTDBConvert splitting each DateTime into whole seconds and a
 * separate millisecond. They then rebuild Entity, EntityResult or single-value models from what
 * the call leaves behind. Range readers send start and end in the first and last slots of the time
 * array and read the real row count back through out or ref. Result codes go through
 * GetErrorMessage or through inline checks, and the tolerated codes differ per method. The ibase
 * and iserver helpers supply value types, named-type layouts and named-type encoding, so they are
 * rebuilt whenever the connection changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using RTDB.Data.Client;
using RTDB.Data.Client.Delegate;

using Sellelio.DotNetSDK.Model;
using Sellelio.DotNetSDK.Model.Base;
using Sellelio.DotNetSDK.Model.Data;
using Sellelio.DotNetSDK.Model.Historian;
using Sellelio.DotNetSDK.Common;
using Sellelio.DotNetSDK.Inter;
using Sellelio.DotNetSDK.Util;

namespace Sellelio.DotNetSDK.Impl
{
    /// <summary>
    /// Implements IHistorian over one RTDBConnection. Every call passes the connection's Handler to
    /// HistorianFunctions and turns any non-zero result code into an RTDBException. A few methods
    /// also let certain codes through, as noted where they occur.
    /// </summary>
    public class HistorianImpl : IHistorian
    {
        /// <summary>
        /// Supplies the Handler that each native call in this class takes as its first argument,
        /// and the IntDataChangeDelegate that SubscribePlayback checks before starting. Only the
        /// constructor and SetConnection assign it, and both also rebuild the two helpers below
        /// from the same object.
        /// </summary>
        private RTDBConnection _connection;
        /// <summary>
        /// Used in two places. GetFloatInterpoValuesDouble reads the point's value type from it to
        /// choose the integer or double column. The named-type readers look up the point's type
        /// name and field list through it, and the field lengths size their unmanaged buffers.
        /// </summary>
        private IBase ibase;
        /// <summary>
        /// Encodes NamedTypeDataModel objects into byte arrays for the named-type writers. It also
        /// decodes raw buffers, with the point id, into field values for the named-type readers.
        /// </summary>
        private IServer iserver;

        /// <summary>
        /// Builds the IBase and IServer helpers from the same connection. These are used to look up
        /// point value types and named types, and to encode or decode named-type buffers.
        /// </summary>
        public HistorianImpl( RTDBConnection connection)
        {
            // All three fields come from the one connection argument, so the helpers and this
            // class start out on the same connection object.
            _connection = connection;
            ibase = new BaseImpl(connection);
            iserver = new ServerImpl(connection);
        }
        /// <summary>
        /// Replaces _connection and the ibase and iserver helpers built on it.
        /// </summary>
        public void SetConnection(RTDBConnection conn)
        {
            // The three assignments belong together. Replacing only _connection would leave ibase
            // and iserver built on the previous connection, so type lookups and named-type
            // encoding would use a different handle than the native calls here.
            _connection = conn;
            ibase = new BaseImpl(conn);
            iserver = new ServerImpl(conn);
        }

        /// <summary>
        /// 异常处理
        /// </summary>
        /// <param name="_result"></param>
        private void GetErrorMessage(uint _result)
        {
            // This code is accepted as success here. It is also accepted literally in
            // PutBlobSingleValue, PutDatetimeSingleValues, the named-type single writes and
            // PutDateTimeArchivedValues, so any change should be made in all of those places
            // together.
            uint queuedResult =  4294909959  ;
            // Three codes pass: 0, queuedResult and no-data-found. Any other value is mapped
            // through RTDBError.GetError and thrown as RTDBException. Callers that route codes
            // through here must therefore handle output arrays and out values after a non-zero but
            // accepted result.
            if (_result != 0 && _result !=  queuedResult && _result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND )
            {
                throw new RTDBException(RTDBError.GetError(_result));
            }
        }
        #region Int
        /// <summary>
        /// 自由时间内点数库表的数据总数，最大为40000个数据
        /// </summary>
        /// <param name="id">点ID</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <returns></returns>
        public int GetNumberArchivedValuesCount(int id, DateTime startTime, DateTime endTime)
        {
            // Whole seconds from RTDBConvert. The sub-second part of startTime and endTime is
            // dropped for this count.
            int start = RTDBConvert.ConvertToSeconds(startTime);
            // Both millisecond arguments are literal zeros. An end of 10:00:05.900 is therefore
            // sent as second 10:00:05 with millisecond 0.
            short startMillisecond = 0;
            int end = RTDBConvert.ConvertToSeconds(endTime);
            short endMillisecond = 0;

            int count = 0;

            // count starts at 0 and is written by the native call through out. The method returns
            // that value unchanged.
            uint result = HistorianFunctions.ArchivedValuesCount(_connection.Handler, id, start, startMillisecond, end, endMillisecond,  out count);
            // Unlike most readers in this class, no-data-found is not tolerated here: every
            // non-zero code throws. RemoveValues calls this method first, so it inherits the same
            // behaviour.
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return count;
        }
        /// <summary>
        /// 自由时间内点数库表的数据，最大为40000个数据
        /// </summary>
        /// <param name="id">点ID</param>
        /// <param name="count">最大数据数</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <returns></returns>
        public Entity<IntData> GetIntArchivedValues(int id, int count, DateTime startTime, DateTime endTime)
        {
            // Only id 0 is rejected locally with the point-not-found code. Negative ids pass this
            // check and reach the native call.
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            // After the call, count holds the number of values actually returned.
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            short[] qualities = new short[count];
            long[] integerValues = new long[count];

            // The range is passed in place: the first slot carries the start and the last slot
            // carries the end. The call then overwrites the arrays with results.
            datetimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            // count must be at least 1. With count 1, slots 0 and count - 1 are the same, so the
            // end second overwrites the start second and only one moment is sent. With count 0 the
            // index is -1, and IndexOutOfRangeException is thrown before any native call.
            datetimes[count - 1] = RTDBConvert.ConvertToSeconds(endTime);
            // The start and end milliseconds go in the parallel milliseconds array at the same two
            // indices. The range sent is therefore start second plus startTime.Millisecond up to
            // end second plus endTime.Millisecond. The slots in between stay 0 going in.
            milliseconds[0] = (short)startTime.Millisecond;
            milliseconds[count - 1] = (short)endTime.Millisecond;
            // GetArchivedValues fills both doubleValues and integerValues. This method reads only
            // integerValues.
            uint result = HistorianFunctions.GetArchivedValues(_connection.Handler, id, out count, datetimes, milliseconds, doubleValues, integerValues, qualities);
            // "No data" is not an error. count is then expected to be 0, and an empty entity is
            // returned.
            if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            Entity<IntData> entity = new Entity<IntData>();
            if (count == 0)
            {
                return entity;
            }
            // Only the first count slots are converted. Time comes from the seconds array, and the
            // milliseconds stay in the separate Ms field.
            for (int i = 0; i < count; i++)
            {
                // For row i, Time comes from datetimes[i], Value from integerValues[i], Ms from
                // milliseconds[i], and quality is cast from qualities[i]. All four are read at the
                // same index after the call.
                entity.Data.Add(new IntData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = integerValues[i], Ms = milliseconds[i], Qualitie = (Quality)qualities[i] });
            }
            // entity.Count copies the count the native call returned. It matches Data.Count, since
            // exactly that many rows were added.
            entity.Count = count;
            return entity;
        }

        #region 获取自由时间内数据
        /// <summary>
        /// 自由时间内点数库表的数据，最大为40000个数据
        /// </summary>
        /// <param name="id">点ID</param>
        /// <param name="count">最大数据数</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <returns></returns>
        public Entity<FloatData> GetFloatArchivedValues(int id, int count, DateTime startTime, DateTime endTime)
        {
            // Id 0 is rejected locally with the point-not-found code before any buffers are
            // allocated.
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            // The buffers are sized exactly as in GetIntArchivedValues. Both value arrays go to
            // the native call, but only doubleValues is read into the rows.
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            short[] qualities = new short[count];
            long[] integerValues = new long[count];

                
            // This is the same in-place range used by the int reader: slot 0 carries the start,
            // slot count - 1 the end, each with its own millisecond. A count below 1 fails on the
            // second assignment before anything is sent.
            datetimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            datetimes[count - 1] = RTDBConvert.ConvertToSeconds(endTime);
            milliseconds[0] = (short)startTime.Millisecond;
            milliseconds[count-1] = (short)endTime.Millisecond;
            // count goes in as the capacity of every array and comes back as the number of rows
            // filled. That number drives the loop below, so it must not exceed the capacity passed
            // in.
            uint result = HistorianFunctions.GetArchivedValues(_connection.Handler, id, out count, datetimes, milliseconds, doubleValues, integerValues, qualities);
            // Only 0 and no-data-found are accepted here. The extra code that GetErrorMessage lets
            // through throws in this reader.
            if (result != 0 && result !=(uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            Entity<FloatData> entity = new Entity<FloatData>();
            if (count == 0)
            {
                return entity;
            }
            for (int i = 0; i < count; i++)
            {
                // Value is read from doubleValues only. integerValues is passed to the call but
                // ignored, so an integer point read through this method yields whatever the double
                // column holds.
                entity.Data.Add(new FloatData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = doubleValues[i], Ms = milliseconds[i], Qualitie = (Quality)qualities[i] });
            }
            entity.Count = count;
            return entity;
        }
       /// <summary>
        /// 自由时间内点数库表的数据，最大为40000个数据
       /// </summary>
       /// <param name="id">点ID</param>
       /// <param name="count">最大数据数</param>
       /// <param name="startTime">开始时间</param>
       /// <param name="endTime">结束时间</param>
       /// <returns></returns>
        public Entity<CoorData> GetCoorArchivedValues(int id, int count, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            // Coordinate rows use two float arrays instead of the double and long pair. Row i
            // pairs xCoors[i] and yCoors[i] with datetimes[i], milliseconds[i] and qualities[i].
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            float[] xCoors = new float[count];
            float[] yCoors = new float[count];
            short[] qualities = new short[count];

            // As in the other range readers, slot 0 carries the start and slot count - 1 the end,
            // each with its millisecond. count must therefore be at least 1.
            datetimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            datetimes[count - 1] = RTDBConvert.ConvertToSeconds(endTime);
            milliseconds[0] = (short)startTime.Millisecond;
            milliseconds[count - 1] = (short)endTime.Millisecond;
            // count is overwritten with the rows filled by GetArchivedCoorValues. The loop below
            // trusts it as a bound on all five arrays.
            uint result = HistorianFunctions.GetArchivedCoorValues(_connection.Handler, id, out count, datetimes, milliseconds, xCoors, yCoors, qualities);
            if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }

            // No explicit count == 0 check is needed here, because the loop simply does not run.
            Entity<CoorData> entity = new Entity<CoorData>();
            for (int i = 0; i < count; i++)
            {
                entity.Data.Add(new CoorData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]),  X = xCoors[i], Y = yCoors[i], Ms = milliseconds[i], Qualitie = (Quality)qualities[i] });
            }
            entity.Count = count;
            return entity;
        }
        #endregion

        #region 反向获取自由时间内数据
        /// <summary>
        /// 反向获取自由时间内点数库表的数据，最大为40000个数据
        /// </summary>
        /// <param name="id">点ID</param>
        /// <param name="count">最大数据数</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <returns></returns>
        public Entity<IntData> GetIntArchivedValuesBackward(int id, int count, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            // errors is never passed to the native call, so every row gets Error 0.
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            short[] qualities = new short[count];
            long[] integerValues = new long[count];
            uint[] errors = new uint[count];

            // Unlike the forward readers, only seconds are placed in the range slots. The
            // milliseconds array stays all zero going in, so startTime.Millisecond and
            // endTime.Millisecond are not sent.
            datetimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            datetimes[count - 1] = RTDBConvert.ConvertToSeconds(endTime);
            // The arrays and in-place range match the forward reader. Rows are added below in the
            // order the arrays hold them after the call, with no reordering here.
            uint result = HistorianFunctions.GetArchivedValuesBackward(_connection.Handler, id, out count, datetimes, milliseconds, doubleValues, integerValues, qualities);
            if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            Entity<IntData> entity = new Entity<IntData>();
            // Every returned row is kept whatever its quality. The plot and cross-section readers,
            // by contrast, drop rows with a non-zero quality.
            for (int i = 0; i < count; i++)
            {
                entity.Data.Add(new IntData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = integerValues[i], Ms = milliseconds[i], Qualitie = (Quality)qualities[i], Error = errors[i] });
            }
            entity.Count = count;
            return entity;
        }
        /// <summary>
        /// 反向获取自由时间内点数库表的数据，最大为40000个数据
        /// </summary>
        /// <param name="id">点ID</param>
        /// <param name="count">最大数据数</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <returns></returns>
        public Entity<FloatData> GetFloatArchivedValuesBackward(int id, int count, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            short[] qualities = new short[count];
            long[] integerValues = new long[count];
            uint[] errors = new uint[count];

            // As in the int backward reader, only the whole seconds of startTime and endTime are
            // sent. milliseconds is zero going in, and its contents after the call become each
            // row's Ms.
            datetimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            datetimes[count - 1] = RTDBConvert.ConvertToSeconds(endTime);
            // count is replaced by the number of rows filled, and the loop below reads exactly
            // that many slots.
            uint result = HistorianFunctions.GetArchivedValuesBackward(_connection.Handler, id, out count, datetimes, milliseconds, doubleValues, integerValues, qualities);
            if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            Entity<FloatData> entity = new Entity<FloatData>();
            for (int i = 0; i < count; i++)
            {
                // Value is read from doubleValues only. integerValues is filled by the same call
                // but is not read by this variant.
                entity.Data.Add(new FloatData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = doubleValues[i], Ms = milliseconds[i], Qualitie = (Quality)qualities[i], Error = errors[i] });
            }

            entity.Count = count;
            return entity;
        }

        /// <summary>
        /// 反向获取自由时间内点数库表的数据，最大为40000个数据
        /// </summary>
        /// <param name="id">点ID</param>
        /// <param name="count">最大数据数</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <returns></returns>
        public Entity<CoorData> GetCoorArchivedValuesBackward(int id, int count, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            float[] xCoors = new float[count];
            float[] yCoors = new float[count];
            short[] qualities = new short[count];

            // Only the seconds go into the range slots. milliseconds starts at zero, and whatever
            // it holds after the call becomes each row's Ms.
            datetimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            datetimes[count - 1] = RTDBConvert.ConvertToSeconds(endTime);
            // GetArchivedCoorValuesBackward receives the same kinds of arrays as the forward
            // coordinate reader, and count comes back as the number of rows filled.
            uint result = HistorianFunctions.GetArchivedCoorValuesBackward(_connection.Handler, id, out count, datetimes, milliseconds, xCoors, yCoors, qualities);
            if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }

            Entity<CoorData> entity = new Entity<CoorData>();
            for (int i = 0; i < count; i++)
            {
                // Coordinate rows from this reader get no Error value, and no errors array is
                // allocated in this method.
                entity.Data.Add(new CoorData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]), X = xCoors[i], Y = yCoors[i], Ms = milliseconds[i], Qualitie = (Quality)qualities[i] });
            }
            entity.Count = count;
            return entity;
        }
        #endregion

        /// <summary>
        /// 分批获取数据 -获取的数据总数量
        /// </summary>
        /// <param name="id"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public int GetNumberArchivedValuesInBatches(int id, DateTime startTime, DateTime endTime)
        {
            
            // Id 0 is rejected before any native call. The start and end milliseconds are passed
            // as literal zeros in the call below.
            if (id == 0 )  throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));
            
                // Whole seconds only. A range from 10:00:00.500 to 10:00:05.700 is sent as
                // 10:00:00 to 10:00:05.
                int start = RTDBConvert.ConvertToSeconds(startTime);
                int end = RTDBConvert.ConvertToSeconds(endTime);
                // count is an out value that this wrapper discards. Only batchCount is returned
                // to the caller.
                int count = 0;
                int batchCount  = 0; 
                // With "no data", batchCount is returned as the native call left it.
                uint result = HistorianFunctions.GetArchivedValuesInBatches(_connection.Handler, id, start, 0, end, 0, out count, out batchCount);
                if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
                {
                    throw new RTDBException(RTDBError.GetError(result));
                }
                // GetIntNextArchivedValues and GetFloatNextArchivedValues send no start or end of
                // their own, only the handle, id and a buffer size. The range they read therefore
                // has to come from earlier state on the handle, such as a call to this method.
                return batchCount; 
            }

        /// <summary>
        ///  分批获取数据 -获取下一批数据
        /// </summary>
        /// <param name="id"></param>
        /// <param name="batchCount"></param>
        /// <returns></returns>
        public Entity<IntData> GetIntNextArchivedValues(int id, int batchCount)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            
            // batchCount becomes the length of every array and the capacity passed to the call,
            // which then lowers count to the rows delivered. A batchCount of 0 allocates empty
            // arrays and still makes the call. A negative batchCount throws OverflowException on
            // the first array.
            int count = batchCount;
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];
            // Unlike the range readers, nothing is written into datetimes or milliseconds before
            // this call. Both arrays are pure outputs here.
            uint result = HistorianFunctions.GetNextArchivedValues(_connection.Handler, id, out count, datetimes, milliseconds, doubleValues, integerValues, qualities);
            if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            Entity<IntData> entity = new Entity<IntData>();
            // Only the delivered count is converted. After no-data-found the loop runs only as far
            // as count, so the entity is empty when count comes back as 0.
            for (int i = 0;i <  count; i++)
            {
                entity.Data.Add(new IntData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = integerValues[i], Ms = milliseconds[i], Qualitie = (Quality)qualities[i] });
            }
            entity.Count = count;
            return entity;
        }

        /// <summary>
        ///  分批获取数据 -获取下一批数据
        /// </summary>
        /// <param name="id"></param>
        /// <param name="batchCount"></param>
        /// <returns></returns>
        public Entity<FloatData> GetFloatNextArchivedValues(int id, int batchCount)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));


            // The float variant sizes its buffers from batchCount the same way and calls the same
            // native function. The only difference is that Value comes from doubleValues instead
            // of integerValues.
            int count = batchCount;
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];
            // count comes back as the rows delivered in this batch and bounds the loop below.
            uint result = HistorianFunctions.GetNextArchivedValues(_connection.Handler, id, out count, datetimes, milliseconds, doubleValues, integerValues, qualities);
            if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            Entity<FloatData> entity = new Entity<FloatData>();
            for (int i = 0; i < count; i++)
            {
                entity.Data.Add(new FloatData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = doubleValues[i], Ms = milliseconds[i], Qualitie = (Quality)qualities[i] });
            }
            entity.Count = count;
            return entity;
        }

        #region 指定时间
        /// <summary>
        ///  获取指定数量和指定时间下的数据。
        ///  如果有相应的数据则返回， 没有数据则采用 GetMode 模式返回数据。
        /// </summary>
        /// <param name="id">点ID</param>
        /// <param name="datetimes">[数据1], [数据2], [数据3], ...到[数据空]，必须一个一个的传递。每一个[数据] 包含三个数据 [点ID], [日期时间 秒] 和 [毫秒]. </param>
        /// <returns></returns>
        public Entity<IntData> GetIntTimedValues(int id, DateTime[] datetimes)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            // Throws NullReferenceException on a null array. An empty array leads to a native call
            // with count 0.
            int count = datetimes.Length;
            // seconds and milliseconds are inputs, one pair per requested moment. doubleValues,
            // integerValues and qualities are outputs at the same indices.
            int[] seconds = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];
            for (int i = 0; i < datetimes.Length; i++)
            {
                // For example, 12:00:05.250 gives seconds[i] for 12:00:05 and milliseconds[i] =
                // 250. So, unlike the range readers, each requested moment is sent with its
                // millisecond.
                seconds[i] = RTDBConvert.ConvertToSeconds(datetimes[i]);
                milliseconds[i] = (short)datetimes[i].Millisecond;
            }
            Entity<IntData> entity = new Entity<IntData>();
            // Unlike most readers, count is passed by value here, because the number of results
            // always equals the number of moments given.
            uint result = HistorianFunctions.GetTimedValues(_connection.Handler, id, count, seconds, milliseconds, doubleValues, integerValues, qualities);
            if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                // This branch can never be taken, since the outer condition already excludes this
                // code. "No data" falls through to the loop and yields zero-filled rows.
                if (result == (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
                    return entity;
                throw new RTDBException(RTDBError.GetError(result));
            }
            // count equals datetimes.Length, so every requested moment produces a row, whether or
            // not the server filled it.
            for (int i = 0; i < count; i++)
            {
                // Time is rebuilt from seconds[i], the array that carried the requested moment
                // into the call. Each row therefore lines up by position with datetimes.
                entity.Data.Add(new IntData() { Id = id, Time = RTDBConvert.ConvertToDateTime(seconds[i]), Value = integerValues[i], Ms = milliseconds[i], Qualitie = (Quality)qualities[i] });
            }
            // Data.Count equals datetimes.Length here, because the loop adds one row per requested
            // moment.
            entity.Count = entity.Data.Count;
            return entity;
        }

        /// <summary>
        ///  Double 类型获取指定数量和指定时间下的数据。
        ///  如果有相应的数据则返回， 没有数据则采用 GetMode 模式返回数据。
        /// </summary>
        /// <param name="id">点ID</param>
        /// <param name="datetimes">[数据1], [数据2], [数据3], ...到[数据空]，必须一个一个的传递。每一个[数据] 包含三个数据 [点ID], [日期时间 秒] 和 [毫秒]. </param>
        /// <returns></returns>
        public Entity<FloatData> GetFloatTimedValues(int id, DateTime[] datetimes)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            // A null datetimes throws NullReferenceException on Length. An empty array passes
            // count 0 to the native call, and with an accepted result the entity comes back empty.
            int count = datetimes.Length;
            int[] seconds = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];
            // Each requested moment is split into its second and its millisecond, at the same
            // index as in the int variant.
            for (int i = 0; i < datetimes.Length; i++)
            {
                seconds[i] = RTDBConvert.ConvertToSeconds(datetimes[i]);
                milliseconds[i] = (short)datetimes[i].Millisecond;
            }
            Entity<FloatData> entity = new Entity<FloatData>();
            // This is the same native call as the int variant; only the column copied into Value
            // differs. count is passed by value and is not changed.
            uint result = HistorianFunctions.GetTimedValues(_connection.Handler, id, count, seconds, milliseconds, doubleValues, integerValues, qualities);
            if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                if (result == (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
                    return entity;
                throw new RTDBException(RTDBError.GetError(result));
            }
            for (int i = 0; i < count; i++)
            {
                // Value is read from doubleValues. The requested second goes into Time and the
                // millisecond into Ms.
                entity.Data.Add(new FloatData() { Id = id, Time = RTDBConvert.ConvertToDateTime(seconds[i]), Value = doubleValues[i], Ms = milliseconds[i], Qualitie = (Quality)qualities[i] });
            }
            entity.Count = entity.Data.Count;
            return entity;
        }

        /// <summary>
        ///  获取指定数量和指定时间下的数据。
        ///  如果有相应的数据则返回， 没有数据则采用 GetMode 模式返回数据。
        /// </summary>
        /// <param name="id">点ID</param>
        /// <param name="datetimes">[数据1], [数据2], [数据3], ...到[数据空]，必须一个一个的传递。每一个[数据] 包含三个数据 [点ID], [日期时间 秒] 和 [毫秒]. </param>
        /// <returns></returns>
        public Entity<CoorData> GetCoorTimedValues(int id, DateTime[] datetimes)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            // Null datetimes throws NullReferenceException here. An empty array sends count 0 and
            // yields an empty entity.
            int count = datetimes.Length;
            int[] seconds = new int[count];
            short[] milliseconds = new short[count];
            float[] xCoors = new float[count];
            float[] yCoors = new float[count];
            short[] qualities = new short[count];

            for (int i = 0; i < datetimes.Length; i++)
            {
                seconds[i] = RTDBConvert.ConvertToSeconds(datetimes[i]);
                milliseconds[i] = (short)datetimes[i].Millisecond;
            }
            // GetTimedCoorValues takes count by value, so exactly datetimes.Length rows are built
            // below, however many moments had stored values.
            uint result = HistorianFunctions.GetTimedCoorValues(_connection.Handler, id, count, seconds, milliseconds, xCoors, yCoors, qualities);
            if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            // Unlike the int and float timed readers, the entity is created only after the result
            // check.
            Entity<CoorData> entity = new Entity<CoorData>();
            for (int i = 0; i < count; i++)
            {
                entity.Data.Add(new CoorData() { Id = id, Time = RTDBConvert.ConvertToDateTime(seconds[i]),  X = xCoors[i], Y = yCoors[i], Ms = milliseconds[i], Qualitie = (Quality)qualities[i] });
            }
            entity.Count = entity.Data.Count;
            return entity;
        }

        #endregion

        /// <summary>
        /// Historian 插值
        /// </summary>
        /// <param name="id"></param>
        /// <param name="count"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public Entity<IntData> GetIntInterpoValues(int id, int count, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            // The caller's count is kept before the out parameter below overwrites count.
            int requestedCount = count;
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];

            // Only the two end seconds are set, and no milliseconds are set for either end. The
            // slots in between start at 0, and each row's Time below is read from whatever the
            // slot holds after the call.
            datetimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            datetimes[count - 1] = RTDBConvert.ConvertToSeconds(endTime);
            // count receives the native count through out, but rows are built from requestedCount,
            // not from it.
            uint result = HistorianFunctions.GetInterpoValues(_connection.Handler, id, out count, datetimes, milliseconds, doubleValues, integerValues, qualities);
            if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            Entity<IntData> entity = new Entity<IntData>();
            // Adds requestedCount rows. entity.Count is then set from Data.Count, so it equals
            // requestedCount rather than the returned count.
            for (int i = 0; i < requestedCount; i++)
            {
                // A slot the native call left untouched keeps second 0 and value 0, and it still
                // becomes a row, because the loop runs to requestedCount.
                entity.Data.Add(new IntData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = integerValues[i], Ms = milliseconds[i], Qualitie = (Quality)qualities[i] });
            }
            entity.Count = entity.Data.Count;
            return entity;
        }
        /// <summary>
        ///  浮点数插值
        /// </summary>
        /// <param name="id"></param>
        /// <param name="count"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public double[] GetFloatInterpoValuesDouble(int id, int count, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            // Only values are returned from this method. Times, milliseconds and qualities from
            // the call are written into these arrays and then discarded.
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];

            // Same range convention as the other interpolation readers: whole seconds in the first
            // and last slots, and count must be at least 1.
            datetimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            datetimes[count - 1] = RTDBConvert.ConvertToSeconds(endTime);
            // count is overwritten by the out parameter but not used afterwards. The returned
            // array always has the length originally requested, whichever branch is taken below.
            uint result = HistorianFunctions.GetInterpoValues(_connection.Handler, id, out count, datetimes, milliseconds, doubleValues, integerValues, qualities);
            if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                throw new RTDBException(RTDBError.GetError(result));

            }
            //根据点的类型获取数据
            var pointValueTypes = ibase.GetPointValueTypes(new int[] { id });
            // Only the first entry is used, since a single id was asked for.
            switch (pointValueTypes.FirstOrDefault())
            {
                // Integer value types take the integer column and convert it to double. The real
                // types below return the double column as it stands.
                case DataType.UINT8:
                case DataType.INT8:
                case DataType.UINT16:
                case DataType.INT16:
                case DataType.UINT32:
                case DataType.INT32:
                case DataType.INT64:
                    {
                        // Converts each long through its string form. For example, 42L becomes
                        // "42" and then 42.0. Values above 2^53 lose precision as they would in
                        // any long-to-double conversion.
                        return Array.ConvertAll<long, double>(integerValues, p => Double.Parse(p.ToString()));
                    }
                case DataType.REAL16:
                case DataType.REAL32:
                case DataType.REAL64:
                    {
                        return doubleValues;
                    }

                // Unknown or empty types fall back to doubleValues, which is also what
                // FirstOrDefault returns for an empty type list, as the enum's default.
                default: return doubleValues;
            }
        }

        /// <summary>
        /// Historian 插值
        /// </summary>
        /// <param name="id"></param>
        /// <param name="count"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public Entity<FloatData> GetFloatInterpoValues(int id, int count, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            // As in GetIntInterpoValues, the caller's count is kept here because the out parameter
            // below overwrites count.
            int requestedCount = count;
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];

            datetimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            datetimes[count - 1] = RTDBConvert.ConvertToSeconds(endTime);
            uint result = HistorianFunctions.GetInterpoValues(_connection.Handler, id, out count, datetimes, milliseconds, doubleValues, integerValues, qualities);
            if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            Entity<FloatData> entity = new Entity<FloatData>();
            // Rows are built up to the requested count, not the returned one, so Data.Count and
            // entity.Count both equal the count argument.
            for (int i = 0; i < requestedCount; i++)
            {
                entity.Data.Add(new FloatData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = doubleValues[i], Ms = milliseconds[i], Qualitie = (Quality)qualities[i] });
            }
            entity.Count = entity.Data.Count;
            return entity;
        }

        #region 数据库特征字插值

        /// <summary>
        /// Historian 特征插值
        /// </summary>
        /// <param name="id"></param>
        /// <param name="count"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public Entity<IntData> GetIntIntervalValues(int id, int count, int interval, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            // count is passed by value to GetIntervalValues and never changes here, so
            // requestedCount and count stay equal throughout.
            int requestedCount = count;
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];

            // Whole-second start and end go into the first and last slots. count must be at least
            // 1, and milliseconds are not sent.
            datetimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            datetimes[count - 1] = RTDBConvert.ConvertToSeconds(endTime);
            // interval is passed to the native call unchanged; no unit conversion happens here.
            // count is both the number of slots offered and the number of rows built below.
            uint result = HistorianFunctions.GetIntervalValues(_connection.Handler, id, interval, count, datetimes, milliseconds, doubleValues, integerValues, qualities);
            if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            Entity<IntData> entity = new Entity<IntData>();
            for (int i = 0; i < requestedCount; i++)
            {
                entity.Data.Add(new IntData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = integerValues[i], Ms = milliseconds[i], Qualitie = (Quality)qualities[i] });
            }
            entity.Count = entity.Data.Count;
            return entity;
        }

        /// <summary>
        /// Historian 特征插值
        /// </summary>
        /// <param name="id"></param>
        /// <param name="count"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public Entity<FloatData> GetFloatIntervalValues(int id, int count, int interval, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            int requestedCount = count;
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];

            datetimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            datetimes[count - 1] = RTDBConvert.ConvertToSeconds(endTime);
            // Same call and buffers as the int interval reader. The loop below reads doubleValues
            // instead of integerValues.
            uint result = HistorianFunctions.GetIntervalValues(_connection.Handler, id, interval, count, datetimes, milliseconds, doubleValues, integerValues, qualities);
            if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            Entity<FloatData> entity = new Entity<FloatData>();
            for (int i = 0; i < requestedCount; i++)
            {
                entity.Data.Add(new FloatData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = doubleValues[i], Ms = milliseconds[i], Qualitie = (Quality)qualities[i] });
            }
            entity.Count = entity.Data.Count;
            return entity;
        }
        #endregion

        #region 获取时间线上的数据
        /// <summary>
        /// get a time based archived value
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dateTime"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public IntData GetIntSingleValue(int id, DateTime dateTime, HistorianMode mode)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));
            // datetime is both the input moment and, as an out parameter, the moment of the value
            // actually found. The milliseconds of dateTime are not sent.
            int datetime = RTDBConvert.ConvertToSeconds(dateTime);
            // These locals are received through out parameters. The values the call writes into
            // them replace the starting values before they are read.
            short millisecond = 0;
            double doubleValue = 0;
            long integerValue = 0;
            short quality = 0;

            // mode is passed as its integer value. The returned second, millisecond, both value
            // columns and quality are all written through out.
            uint result = HistorianFunctions.GetSingleValue(_connection.Handler, id, (int)mode, out datetime, out millisecond, out doubleValue, out integerValue, out quality);
            if (result != 0)
            {
                // No-data-found gives null rather than an exception, so callers must test for null
                // before reading Value.
                if (result == (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
                {
                    return null;
                }
                throw new RTDBException(RTDBError.GetError(result));
            }
            // Time is the found second, and Ms holds the found millisecond separately.
            return new IntData() { Id = id, Time = RTDBConvert.ConvertToDateTime(datetime), Value = integerValue, Ms = millisecond, Qualitie = (Quality)quality };
        }
        /// <summary>
        /// get a time based archived value
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dateTime"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public FloatData GetFloatSingleValue(int id, DateTime dateTime, HistorianMode mode)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));
            // The requested moment is reduced to whole seconds. Its millisecond is not sent, since
            // millisecond is only received.
            int datetime = RTDBConvert.ConvertToSeconds(dateTime);
            short millisecond = 0;
            double doubleValue = 0;
            long integerValue = 0;
            short quality = 0;

            // Same call as GetIntSingleValue. Value is taken from doubleValue and integerValue is
            // received but not used.
            uint result = HistorianFunctions.GetSingleValue(_connection.Handler, id, (int)mode, out datetime, out millisecond, out doubleValue, out integerValue, out quality);
            if (result != 0)
            {
                // A missing value gives null, and any other non-zero code throws. Callers must
                // handle both.
                if (result == (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
                {
                    return null;
                }
                throw new RTDBException(RTDBError.GetError(result));
            }
            return new FloatData() { Id = id, Time = RTDBConvert.ConvertToDateTime(datetime), Value = doubleValue, Ms = millisecond, Qualitie = (Quality)quality };
        }
        /// <summary>
        /// get a time based archived value
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dateTime"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public StringData GetStringSingleValue(int id, DateTime dateTime, HistorianMode mode)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));
            int datetime = RTDBConvert.ConvertToSeconds(dateTime);
            short millisecond = 0;

            // stringByte is a 4094-byte managed copy target, the same size as the unmanaged buffer
            // allocated on the next line.
            byte[] stringByte = new byte[4094];
            // Unmanaged buffer for the native call. It is freed on every path after allocation.
            IntPtr  pValue = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * 4094);
            // stringLength goes in as the buffer capacity and comes back as the number of bytes
            // written.
            short stringLength = 4094;
            short quality;
            // The string is read through the blob call, the same native function
            // GetBlobSingleValue uses, and this method decodes the bytes as text.
            uint result = HistorianFunctions.GetSingleBlobValue(_connection.Handler, id, (int)mode, out datetime, out millisecond, pValue, out stringLength, out quality);
            if (result != 0)
            {
                Marshal.FreeCoTaskMem(pValue);
                if (result == (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
                {
                    return null;
                }
                throw new RTDBException(RTDBError.GetError(result));
            }
            // All 4094 bytes are copied, but only the first stringLength bytes are decoded on the
            // next lines.
            Marshal.Copy(pValue, stringByte, 0, stringByte.Length);
            Marshal.FreeCoTaskMem(pValue);
            // Encoding.Default is also what PutStringSingleValue and the string collection writers
            // use to produce bytes, so reads and writes agree on the byte form.
            var value = Encoding.Default.GetString(stringByte, 0 , stringLength);
            // Strips the "\n\0" pair first, then any remaining NUL characters. For example,
            // "ab\n\0\0" becomes "ab", and "a\0b" becomes "ab".
            if (value.Contains("\n\0"))
            {
                value = value.Replace("\n\0", "");
            }
            if (value.Contains("\0"))
            {
                value = value.Replace("\0", "");
            }
            return new StringData() { Id = id, Time = RTDBConvert.ConvertToDateTime(datetime), Value = value, Ms = millisecond, Qualitie = (Quality)quality };
        }
        /// <summary>
        /// get a time based archived value
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dateTime"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public BlobData GetBlobSingleValue(int id, DateTime dateTime, HistorianMode mode)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));
            int datetime = RTDBConvert.ConvertToSeconds(dateTime);
            short millisecond = 0;

            // The unmanaged buffer holds at most 4094 bytes. blobLength goes in as that capacity
            // and comes back as the length written.
            IntPtr pValue = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * 4094);
            short blobLength = 4094;
            short quality;
            uint result = HistorianFunctions.GetSingleBlobValue(_connection.Handler, id, (int)mode, out datetime, out millisecond, pValue, out blobLength, out quality);
            if (result != 0)
            {
                Marshal.FreeCoTaskMem(pValue);
                // The buffer has already been freed on this path. No-data-found then returns null,
                // and any other code throws.
                if (result == (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
                {
                    return null;
                }
                throw new RTDBException(RTDBError.GetError(result));
            }
            // Only the blobLength bytes written are copied. A 10-byte value gives a 10-byte array
            // rather than 4094 bytes.
            byte[] bytes = new byte[blobLength];
            Marshal.Copy(pValue, bytes, 0, bytes.Length);
            // The unmanaged buffer is freed as soon as its bytes are copied. The returned BlobData
            // holds only the managed array.
            Marshal.FreeCoTaskMem(pValue);
            return new BlobData() { Id = id, Time = RTDBConvert.ConvertToDateTime(datetime), Value = bytes, Ms = millisecond, Qualitie = (Quality)quality };
        }
        /// <summary>
        /// get a time based archived value
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dateTime"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public CoorData GetCoorSingleValue(int id, DateTime dateTime, HistorianMode mode)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));
            int datetime = RTDBConvert.ConvertToSeconds(dateTime);
            short millisecond = 0;
            float xCoor = 0.0f;
            float yCoor = 0.0f;
            short quality = 0;

            // X and Y come back as separate floats. The second and millisecond of the value found
            // are written through out.
            uint result = HistorianFunctions.GetSingleCoorValue(_connection.Handler, id, (int)mode, out datetime, out millisecond, out xCoor, out yCoor, out quality);
            if (result != 0)
            {
                // As in the other single-value readers, no-data-found gives null and any other
                // non-zero code throws.
                if (result == (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
                {
                    return null;
                }
                throw new RTDBException(RTDBError.GetError(result));
            }
            return new CoorData() { Id = id, Time = RTDBConvert.ConvertToDateTime(datetime), X = xCoor, Y = yCoor, Ms = millisecond, Qualitie = (Quality)quality };
        }
        #endregion
        #region 数据总结
        /// <summary>
        /// get a summary of values
        /// </summary>
        /// <param name="id"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public SummaryEntity GetNumberSummary(int id, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));
            // Whole seconds only: the millisecond parts of startTime and endTime are not sent. The
            // millisecond locals are only received.
            int start = RTDBConvert.ConvertToSeconds(startTime);
            int end = RTDBConvert.ConvertToSeconds(endTime);
            short startMillisecond = 0;
            short endMillisecond = 0;
            double max = 0;
            double min = 0;
            double total = 0;
            double calcAvg = 0;
            double powerAvg = 0;

            // start and end carry the requested seconds into the call and come back as the bounds
            // found, each with its millisecond. max, min, total, calcAvg and powerAvg are pure
            // outputs.
            uint result = HistorianFunctions.Summary(_connection.Handler, id, out start, out startMillisecond, out end, out endMillisecond, out max, out min, out total, out calcAvg, out powerAvg);
            // "No data" and the extra code accepted by GetErrorMessage fall through. The zero-time
            // check below then maps them to DateTime.MinValue.
            GetErrorMessage(result);
            DateTime rangeStart, rangeEnd;
            // A zero second on either side means no bounds were returned. Both times are then set
            // to MinValue together, so callers can test just one of them.
            if (start == 0 || end == 0)
            {
                rangeStart = DateTime.MinValue;
                rangeEnd = DateTime.MinValue;
            }
            else
            {
                // For example, a returned start of second S with startMillisecond 250 becomes
                // ConvertToDateTime(S) plus 250 ms. Unlike the range readers, summary times
                // include their milliseconds.
                rangeStart = RTDBConvert.ConvertToDateTime(start).AddMilliseconds(startMillisecond);
                rangeEnd = RTDBConvert.ConvertToDateTime(end).AddMilliseconds(endMillisecond);
            }
            return new SummaryEntity { StartTime = rangeStart, EndTime = rangeEnd, Max = max, Min = min, Total = total, CalcAvg = calcAvg, PowerAvg = powerAvg };
        }
        /// <summary>
        /// 获取数据总结
        /// </summary>
        /// <param name="id"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public SummaryEntity GetNumberSummaryEx(int id, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            int start = RTDBConvert.ConvertToSeconds(startTime);
            int end = RTDBConvert.ConvertToSeconds(endTime);
            short startMillisecond = 0;
            short endMillisecond = 0;
            double max = 0;
            double min = 0;
            double total = 0;
            double calcAvg = 0;
            double powerAvg = 0;
            // count is the extra output of the Ex call and is copied into SummaryEntity.Count.
            // GetNumberSummary leaves Count unset.
            int count = 0;

            // The same out parameters as Summary, plus count. The requested seconds go in through
            // start and end.
            uint result = HistorianFunctions.SummaryEx(_connection.Handler, id, out start, out startMillisecond, out end, out endMillisecond, out max, out min, out total, out calcAvg, out powerAvg, out count);
            GetErrorMessage(result);
            DateTime rangeStart, rangeEnd;
            // A zero bound on either side sets both times to MinValue, the same rule as in
            // GetNumberSummary.
            if (start == 0 || end == 0)
            {
                rangeStart = DateTime.MinValue;
                rangeEnd = DateTime.MinValue;
            }
            else
            {
                rangeStart = RTDBConvert.ConvertToDateTime(start).AddMilliseconds(startMillisecond);
                rangeEnd = RTDBConvert.ConvertToDateTime(end).AddMilliseconds(endMillisecond);
            }
            return new SummaryEntity { StartTime = rangeStart, EndTime = rangeEnd, Max = max, Min = min, Total = total, CalcAvg = calcAvg, PowerAvg = powerAvg, Count = count };
        }

        /// <summary>
        /// 获取数据总结-根据过滤条件
        /// </summary>
        /// <param name="id"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public SummaryEntity GetNumberSummaryFiltEx(int id, string filter, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            int start = RTDBConvert.ConvertToSeconds(startTime);
            int end = RTDBConvert.ConvertToSeconds(endTime);
            short startMillisecond = 0;
            short endMillisecond = 0;
            double max = 0;
            double min = 0;
            double total = 0;
            double calcAvg = 0;
            double powerAvg = 0;
            int count = 0;

            // filter is passed on to SummaryFiltEx as given and is not parsed or checked here. The
            // other arguments follow GetNumberSummaryEx.
            uint result = HistorianFunctions.SummaryFiltEx(_connection.Handler, id, filter, out start, out startMillisecond, out end, out endMillisecond, out max, out min, out total, out calcAvg, out powerAvg, out count);
            // Codes go through GetErrorMessage, so no-data-found does not throw here. The result
            // then depends on the bounds the call left in start and end.
            GetErrorMessage(result);
            DateTime rangeStart, rangeEnd;
            if (start == 0 || end == 0)
            {
                rangeStart = DateTime.MinValue;
                rangeEnd = DateTime.MinValue;
            }
            else
            {
                rangeStart = RTDBConvert.ConvertToDateTime(start).AddMilliseconds(startMillisecond);
                rangeEnd = RTDBConvert.ConvertToDateTime(end).AddMilliseconds(endMillisecond);
            }
            return new SummaryEntity { StartTime = rangeStart, EndTime = rangeEnd, Max = max, Min = min, Total = total, CalcAvg = calcAvg, PowerAvg = powerAvg, Count = count };
        }
        #endregion
        /// <summary>
        /// Summary in batches
        /// </summary>
        /// <param name="id"></param>
        /// <param name="count"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public Entity<SummaryEntity> GetNumberSummaryInBatches(int id, int count,long interval, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            // Each array has one slot per batch, and count is the maximum number of batches the
            // caller accepts. A count below 1 throws when the first slots are written below.
            int[] startTimes = new int[count];
            int[] endTimes = new int[count];
            short[] startMilliseconds = new short[count];
            short[] endMilliseconds = new short[count];
            double[] maxs = new double[count];
            double[] mins = new double[count];
            double[] totals = new double[count];
            double[] calcAvgs = new double[count];
            double[] powerAvgs = new double[count];
            // Per-batch error codes from the server are copied into each row's Error field.
            uint[] errors = new uint[count];
            // Only the first start and end slots are set, and without milliseconds. The other
            // slots start at 0 and are read back below as batch bounds.
            startTimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            endTimes[0] = RTDBConvert.ConvertToSeconds(endTime);
            // interval is passed as a long, unchanged. count comes back as the number of batches
            // filled, and the loop reads only that many slots.
            uint result = HistorianFunctions.SummaryInBatches(_connection.Handler, id, out count,interval, startTimes, startMilliseconds, endTimes, endMilliseconds, maxs, mins, totals, calcAvgs, powerAvgs, errors);
            if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            Entity<SummaryEntity> entity = new Entity<SummaryEntity>();
            for (int i = 0; i < count; i++)
            {
                DateTime rangeStart, rangeEnd;

                // When the server returns a reversed pair, the seconds are swapped so that
                // StartTime is not after EndTime. The millisecond parts keep their original start
                // and end slots.
                if (startTimes[i] > endTimes[i])
                {
                    // For example, startTimes[i] = 200 and endTimes[i] = 100 with milliseconds 5
                    // and 9 give StartTime at second 100 plus 5 ms and EndTime at second 200 plus
                    // 9 ms.
                    rangeStart = RTDBConvert.ConvertToDateTime(endTimes[i]).AddMilliseconds(startMilliseconds[i]);
                    rangeEnd = RTDBConvert.ConvertToDateTime(startTimes[i]).AddMilliseconds(endMilliseconds[i]);
                }
                else
                {
                    rangeStart = RTDBConvert.ConvertToDateTime(startTimes[i]).AddMilliseconds(startMilliseconds[i]);
                    rangeEnd = RTDBConvert.ConvertToDateTime(endTimes[i]).AddMilliseconds(endMilliseconds[i]);
                }

                // A zero second on either side marks an empty batch. This check overrides the swap
                // above and sets both times to MinValue.
                if (startTimes[i] == 0 || endTimes[i] == 0)
                {
                    rangeStart = DateTime.MinValue;
                    rangeEnd = DateTime.MinValue;
                }
                entity.Data.Add(new SummaryEntity { StartTime = rangeStart, EndTime = rangeEnd, Max = maxs[i], Min = mins[i], Total = totals[i], CalcAvg = calcAvgs[i], PowerAvg = powerAvgs[i], Error = errors[i] });
            }
            // entity.Count is the native batch count. It equals Data.Count, because every batch in
            // that range gets a row.
            entity.Count = count;
            return entity;
        }

        #region 绘图数据
        /// <summary>
        /// Get plot values
        /// </summary>
        /// <param name="id"></param>
        /// <param name="interval"></param>
        /// <param name="count"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public Entity<IntData> GetIntPlotValues(int id,int interval, int count, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            // Both value columns are allocated, though this reader uses only integerValues.
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];


            // The range goes in the first and last slots as whole seconds, so count must be at
            // least 1.
            datetimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            datetimes[count - 1] = RTDBConvert.ConvertToSeconds(endTime);
            uint result = HistorianFunctions.GetPlotValues(_connection.Handler, id, interval, out count,datetimes, milliseconds, doubleValues, integerValues, qualities);
            Entity<IntData> entity = new Entity<IntData>();

            // The extra code GetErrorMessage accepts also reaches the count check below, unlike
            // readers that check codes inline.
            GetErrorMessage(result);
            // "No data" leaves count at zero or below, which yields an empty entity.
            if (count <= 0) return entity;



                for (int i = 0; i < count; i++)
                {

                    // Only rows with quality 0 are kept. entity.Count is the number kept, which
                    // can be less than the returned count.
                    if (qualities[i] != 0)
                            continue;
                        // For example, returned qualities 0, 3 and 0 keep rows 0 and 2 and give
                        // Count 2. Every kept row therefore has quality 0.
                        entity.Data.Add(new IntData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = integerValues[i], Qualitie = (Quality)qualities[i], Ms = milliseconds[i] });
                 }
            entity.Count = entity.Data.Count;
            return entity;
        }


        /// <summary>
        /// Get plot values
        /// </summary>
        /// <param name="id"></param>
        /// <param name="interval"></param>
        /// <param name="count"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public Entity<FloatData> GetFloatPlotValues(int id, int interval, int count, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];


            // Same whole-second range in the first and last slots as the int plot reader. count
            // must be at least 1.
            datetimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            datetimes[count - 1] = RTDBConvert.ConvertToSeconds(endTime);
            uint result = HistorianFunctions.GetPlotValues(_connection.Handler, id, interval, out count, datetimes, milliseconds, doubleValues, integerValues, qualities);
            Entity<FloatData> entity = new Entity<FloatData>();

            // Codes are checked only after the entity is created. An unaccepted code throws before
            // anything is returned.
            GetErrorMessage(result);
            if (count <= 0) return entity;



            for (int i = 0; i < count; i++)
            {

                // Rows with a non-zero quality are skipped as in the int plot reader, so Count can
                // be smaller than the returned count.
                if (qualities[i] != 0)
                    continue;
                // Value is read from doubleValues. Ms keeps each kept row's returned millisecond.
                entity.Data.Add(new FloatData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = doubleValues[i], Qualitie = (Quality)qualities[i], Ms = milliseconds[i] });
            }
            entity.Count = entity.Data.Count;
            return entity;
        }
        #endregion

        /// <summary>
        /// Read a single value from index based on a specific time for a selected points.
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="mode"></param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public Entity<IntData> GetIntCrossSectionValues(int[] ids, HistorianMode mode, DateTime dateTime)
        {
            // Throws NullReferenceException if ids is null. An empty array is reported as
            // point-not-found.
            if (ids.Length <= 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));
            int count = ids.Length;

            // One slot per id. All the arrays line up with ids by index going into and out of the
            // call.
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];
            uint[] errors = new uint[count];
            for (int i = 0; i < count; i++)
            {
                // Every slot gets the same second. The milliseconds of dateTime are not sent.
                datetimes[i] = RTDBConvert.ConvertToSeconds(dateTime);
            }
            // count is passed by value, so it stays ids.Length. errors receives a per-point code
            // that the loop below checks.
            uint result = HistorianFunctions.GetCrossSectionValues(_connection.Handler, ids,(int)mode, count, datetimes, milliseconds, doubleValues, integerValues, qualities, errors);
            if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }

Entity<IntData> entity = new Entity<IntData>();
            for (int i = 0; i < count; i++)
            {
                // Points with a non-zero quality or a per-point error are left out silently. The
                // result can therefore be shorter than ids and is not aligned with it by position.
                if (qualities[i] != 0 || errors[i] != 0)
                    continue;
                // Id is taken from ids[i], so each kept row still names its point even when
                // earlier points were skipped.
                entity.Data.Add(new IntData { Id = ids[i], Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = integerValues[i], 
                    Qualitie = (Quality)qualities[i], Ms = milliseconds[i], Error = errors[i] });
            }
            entity.Count = entity.Data.Count;
            return entity;
        }
        /// <summary>
        /// Read a single value from index based on a specific time for a selected points.
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="mode"></param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public Entity<FloatData> GetFloatCrossSectionValues(int[] ids, HistorianMode mode, DateTime dateTime)
        {
            // A null ids throws NullReferenceException here, and an empty one is reported as
            // point-not-found, as in the int variant.
            if (ids.Length <= 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            int count = ids.Length;
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];
            uint[] errors = new uint[count];
            // Every slot gets the same whole second, and milliseconds stays 0 going in.
            for (int i = 0; i < count; i++)
            {
                datetimes[i] = RTDBConvert.ConvertToSeconds(dateTime);
            }
            // The per-point codes come back in errors, and values come back in both columns. This
            // variant reads doubleValues.
            uint result = HistorianFunctions.GetCrossSectionValues(_connection.Handler, ids, (int)mode, count, datetimes, milliseconds, doubleValues, integerValues, qualities, errors);
            if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }

            Entity<FloatData> entity = new Entity<FloatData>();
            // The loop bound is ids.Length, which equals count, because count is passed by value.
            for (int i = 0; i < ids.Length; i++)
            {
                if (qualities[i] != 0 || errors[i] != 0)
                    continue;
                entity.Data.Add(new FloatData { Id = ids[i], Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = doubleValues[i], 
                    Qualitie = (Quality)qualities[i], Ms = milliseconds[i], Error = errors[i] });
            }
            entity.Count = entity.Data.Count;
            return entity;
        }

        /// <summary>
        /// Starts server-driven replay of [startTime, endTime] for the given points through
        /// callback. Results arrive on the callback, not as a return value.
        /// </summary>
        public void SubscribePlayback(int[] ids,DateTime startTime,DateTime endTime,int interval, GohDataPlayback callback)
        {
            // Empty input is ignored rather than reported.
            if (ids == null || ids.Length <= 0) return;
            // Nothing is started while the connection already has an IntDataChangeDelegate set.
            if (_connection.IntDataChangeDelegate != null) return;

            // Whole seconds only. The millisecond parts of startTime and endTime are not sent.
            int start = RTDBConvert.ConvertToSeconds(startTime);
            int end = RTDBConvert.ConvertToSeconds(endTime);
            // count goes in as the number of ids and comes back through out. errors receives
            // per-point codes but is not inspected.
            int count = ids.Length;

            uint[] errors = new uint[count];


            // callback must stay reachable for as long as playback runs, or the native side would
            // call into a collected delegate.
            uint result = HistorianFunctions.SubscribePlayback(_connection.Handler, out count, ids, start,end, interval,callback, errors);
            // Any non-zero result throws, including no-data-found, once the native call has been
            // made with callback.
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
        }




        /// <summary>
        /// Stop retrieving archived data for subscription.
        /// </summary>
        public void StopPlayback()
        {
            // Sends only the handle. It does not touch the connection's IntDataChangeDelegate or
            // any reference to the callback passed to SubscribePlayback.
            uint result = HistorianFunctions.StopPlayback(_connection.Handler);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
        }

        /// <summary>
        /// Reads int32 archived values filtering for specific filter conditions.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="filter"></param>
        /// <param name="count"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public Entity<IntData> GetIntArchivedValuesFilt(int id, string filter, int count, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            // Both value columns are allocated, though this int variant reads only integerValues.
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];


            // The range goes in slots 0 and count - 1 as whole seconds, so count must be at least
            // 1 and no milliseconds are sent.
            datetimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            datetimes[count - 1] = RTDBConvert.ConvertToSeconds(endTime);
            // count is passed by ref: the caller's capacity goes in and the rows filled come back.
            uint result = HistorianFunctions.GetArchivedValuesFilt(_connection.Handler, id, filter, ref count, datetimes, milliseconds, doubleValues, integerValues, qualities);
            // This int variant checks codes inline, so the extra code GetErrorMessage accepts
            // throws here. The float variant lets it through.
            if (result != 0 && result != (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }

            Entity<IntData> entity = new Entity<IntData>();
            for (int i = 0; i < count; i++)
            {
                entity.Data.Add(new IntData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = integerValues[i], 
                    Qualitie = (Quality)qualities[i], Ms = milliseconds[i] });
            }
            entity.Count = entity.Data.Count;
            return entity;
        }
        /// <summary>
        /// Reads a float archived values filtering for specific filter conditions.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="filter"></param>
        /// <param name="count"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public Entity<FloatData> GetFloatArchivedValuesFilt(int id, string filter, int count, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];


            // Same range convention as the int filtered reader. filter is passed on as given.
            datetimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            datetimes[count - 1] = RTDBConvert.ConvertToSeconds(endTime);
            uint result = HistorianFunctions.GetArchivedValuesFilt(_connection.Handler, id, filter, ref count, datetimes, milliseconds, doubleValues, integerValues, qualities);
            // GetErrorMessage is used instead of an inline check, so the accepted set has one more
            // code than in GetIntArchivedValuesFilt.
            GetErrorMessage(result);
            Entity<FloatData> entity = new Entity<FloatData>();
            for (int i = 0; i < count; i++)
            {
                entity.Data.Add(new FloatData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = doubleValues[i], 
                    Qualitie = (Quality)qualities[i], Ms = milliseconds[i] });
            }
            entity.Count = entity.Data.Count;
            return entity;
        }
        /// <summary>
        /// Reads a rtInt32 values based on constant interval filtered by specific filter.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="filter"></param>
        /// <param name="interval"></param>
        /// <param name="count"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public Entity<IntData> GetIntIntervalValuesFilt(int id, string filter, long interval, int count, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];


            // Whole seconds in the first and last slots. count must be at least 1.
            datetimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            datetimes[count - 1] = RTDBConvert.ConvertToSeconds(endTime);
            // count goes by value, so the loop below builds exactly count rows, however many slots
            // the call filled.
            uint result = HistorianFunctions.GetIntervalValuesFilt(_connection.Handler, id, filter, interval, count, datetimes, milliseconds, doubleValues, integerValues, qualities);
            GetErrorMessage(result);

            Entity<IntData> entity = new Entity<IntData>();
            for (int i = 0; i < count; i++)
            {
                entity.Data.Add(new IntData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = integerValues[i], 
                    Qualitie = (Quality)qualities[i], Ms = milliseconds[i] });
            }
            // entity.Count uses count directly. That equals Data.Count, because count never
            // changes in this method.
            entity.Count = count;
            return entity;
        }
        /// <summary>
        /// Reads a float values based on constant interval filtered by specific filter.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="filter"></param>
        /// <param name="interval"></param>
        /// <param name="count"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public Entity<FloatData> GetFloatIntervalValuesFilt(int id, string filter, long interval, int count, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];

            datetimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            datetimes[count - 1] = RTDBConvert.ConvertToSeconds(endTime);
            // Same call and argument order as the int variant. interval is passed as a long,
            // unchanged.
            uint result = HistorianFunctions.GetIntervalValuesFilt(_connection.Handler, id, filter, interval, count, datetimes, milliseconds, doubleValues, integerValues, qualities);
            GetErrorMessage(result);

            Entity<FloatData> entity = new Entity<FloatData>();
            // Exactly count rows are built, since count is passed by value. Value comes from
            // doubleValues.
            for (int i = 0; i < count; i++)
            {
                entity.Data.Add(new FloatData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = doubleValues[i],
                    Qualitie = (Quality)qualities[i], Ms = milliseconds[i] });
            }
            entity.Count = entity.Data.Count;
            return entity;
        }
        /// <summary>
        /// Reads historical int32 values filtering for specific filter conditions
        /// </summary>
        /// <param name="id"></param>
        /// <param name="filter"></param>
        /// <param name="count"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public Entity<IntData> GetIntInterpoValuesFilt(int id, string filter, int count, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];


            // Whole seconds in the first and last slots, with no milliseconds sent. count must be
            // at least 1.
            datetimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            datetimes[count - 1] = RTDBConvert.ConvertToSeconds(endTime);
            // Unlike GetIntInterpoValues, count is overwritten by the out parameter and then used
            // as the row count. Rows follow the returned count, not the requested one.
            uint result = HistorianFunctions.GetInterpoValuesFilt(_connection.Handler, id, filter, out count, datetimes, milliseconds, doubleValues, integerValues, qualities);
            GetErrorMessage(result);

            Entity<IntData> entity = new Entity<IntData>();
            for (int i = 0; i < count; i++)
            {
                entity.Data.Add(new IntData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = integerValues[i], 
                    Qualitie = (Quality)qualities[i], Ms = milliseconds[i] });
            }
            // entity.Count is the returned count, which equals Data.Count after the loop.
            entity.Count = count;
            return entity;
        }
        /// <summary>
        /// Reads historical float32/64 values filtering for specific filter conditions.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="filter"></param>
        /// <param name="count"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public Entity<FloatData> GetFloatInterpoValuesFilt(int id, string filter, int count, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];

            datetimes[0] = RTDBConvert.ConvertToSeconds(startTime);
            datetimes[count - 1] = RTDBConvert.ConvertToSeconds(endTime);
            // Codes go through GetErrorMessage. count comes back through out, and the loop below
            // uses that returned value.
            uint result = HistorianFunctions.GetInterpoValuesFilt(_connection.Handler, id, filter, out count, datetimes, milliseconds, doubleValues, integerValues, qualities);
            GetErrorMessage(result);

            Entity<FloatData> entity = new Entity<FloatData>();
            for (int i = 0; i < count; i++)
            {
                entity.Data.Add(new FloatData { Id = id, Time = RTDBConvert.ConvertToDateTime(datetimes[i]), Value = doubleValues[i],
                    Qualitie = (Quality)qualities[i], Ms = milliseconds[i] });
            }
            // Data.Count equals the returned count, since one row is added per returned slot.
            entity.Count = entity.Data.Count;
            return entity;
        }
        #region 动态查询数据库
        /// <summary>
        /// Get a summary of values
        /// </summary>
        /// <param name="id"></param>
        /// <param name="filter"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public SummaryEntity GetNumberSummaryFilt(int id, string filter, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            int start = RTDBConvert.ConvertToSeconds(startTime);
            int end = RTDBConvert.ConvertToSeconds(endTime);
            short startMillisecond = 0;
            short endMillisecond = 0;
            double max = 0;
            double min = 0;
            double total = 0;
            double calcAvg = 0;
            double powerAvg = 0;
            // SummaryFilt has no count output, so unlike GetNumberSummaryFiltEx the returned Count
            // is left unset.
            uint result = HistorianFunctions.SummaryFilt(_connection.Handler, id, filter, out start, out startMillisecond, out end, out endMillisecond, out max, out min, out total, out calcAvg, out powerAvg);
            GetErrorMessage(result);
            DateTime rangeStart, rangeEnd;
            // A zero bound on either side maps both times to MinValue. Otherwise each bound gets
            // its returned millisecond added.
            if (start == 0 || end == 0)
            {
                rangeStart = DateTime.MinValue;
                rangeEnd = DateTime.MinValue;
            }
            else
            {
                rangeStart = RTDBConvert.ConvertToDateTime(start).AddMilliseconds(startMillisecond);
                rangeEnd = RTDBConvert.ConvertToDateTime(end).AddMilliseconds(endMillisecond);
            }
            return new SummaryEntity { StartTime = rangeStart, EndTime = rangeEnd, Max = max, Min = min, Total = total, CalcAvg = calcAvg, PowerAvg = powerAvg };
        }
        /// <summary>
        /// Get Archived values summary in batches based on a  constant interval while applying a filter
        /// </summary>
        /// <param name="id"> Id of the point</param>
        /// <param name="filter">filter based on </param>
        /// <param name="count">count</param>
        /// <param name="interval"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public Entity<SummaryEntity> GetNumberSummaryFiltInBatches(int id, string filter, int count, long interval, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            // start and end are whole seconds and go into the first slots below. A count below 1
            // throws on those writes.
            int start = RTDBConvert.ConvertToSeconds(startTime);
            int end = RTDBConvert.ConvertToSeconds(endTime);
            int[] startTimes = new int[count];
            int[] endTimes = new int[count];
            short[] startMilliseconds = new short[count];
            short[] endMilliseconds = new short[count];
            double[] maxs = new double[count];
            double[] mins = new double[count];
            double[] totals = new double[count];
            double[] calcAvgs = new double[count];
            double[] powerAvgs = new double[count];
            uint[] errors = new uint[count];
            startTimes[0] = start;
            endTimes[0] = end;
            // filter is passed on as given, interval as a long. count comes back as the number of
            // batches filled.
            uint result = HistorianFunctions.SummaryFiltInBatches(_connection.Handler, id, filter, out count, interval, startTimes, startMilliseconds, endTimes, endMilliseconds, maxs, mins, totals, calcAvgs, powerAvgs, errors);

            Entity<SummaryEntity> entity = new Entity<SummaryEntity>();
            // Codes are checked only after the entity is created. For codes GetErrorMessage lets
            // through, the loop still runs over the returned count.
            GetErrorMessage(result);
            for (int i = 0; i < count; i++)
            {
                DateTime rangeStart, rangeEnd;

                // Reversed pairs are swapped the same way as in GetNumberSummaryInBatches, and
                // zero bounds become MinValue.
                if (startTimes[i] > endTimes[i])
                {
                    rangeStart = RTDBConvert.ConvertToDateTime(endTimes[i]).AddMilliseconds(startMilliseconds[i]);
                    rangeEnd = RTDBConvert.ConvertToDateTime(startTimes[i]).AddMilliseconds(endMilliseconds[i]);
                }
                else
                {
                    rangeStart = RTDBConvert.ConvertToDateTime(startTimes[i]).AddMilliseconds(startMilliseconds[i]);
                    rangeEnd = RTDBConvert.ConvertToDateTime(endTimes[i]).AddMilliseconds(endMilliseconds[i]);
                }

                if (startTimes[i] == 0 || endTimes[i] == 0)
                {
                    rangeStart = DateTime.MinValue;
                    rangeEnd = DateTime.MinValue;
                }
                entity.Data.Add(new SummaryEntity { StartTime = rangeStart, EndTime = rangeEnd, Max = maxs[i], Min = mins[i], Total = totals[i], CalcAvg = calcAvgs[i], PowerAvg = powerAvgs[i], Error = errors[i] });
            }
            // entity.Count is the returned batch count, which equals Data.Count because every
            // batch in range gets a row.
            entity.Count = count;
            return entity;
        }
        #endregion


        #region 更新历史数据
        /// <summary>
        /// update int value
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool UpdateIntValue(IntData entity)
        {
            // The int value goes in the integer slot with 0 in the double slot. Time is cut to
            // whole seconds, and entity.Ms supplies the millisecond. A null entity throws
            // NullReferenceException.
            uint result = HistorianFunctions.UpdateValue(_connection.Handler, entity.Id, RTDBConvert.ConvertToSeconds(entity.Time), entity.Ms, 0, entity.Value, (short)entity.Qualitie);
            // Any non-zero result throws. The method otherwise returns true, so it never reports
            // false.
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;
        }
        /// <summary>
        /// update float value
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool UpdateFloatValue(FloatData entity)
        {
            // Mirrors UpdateIntValue: the value goes in the double slot and 0 in the integer slot,
            // with the millisecond from entity.Ms.
            uint result = HistorianFunctions.UpdateValue(_connection.Handler, entity.Id, RTDBConvert.ConvertToSeconds(entity.Time), entity.Ms, entity.Value, 0, (short)entity.Qualitie);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;
        }
        /// <summary>
        /// update coordinate value
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool UpdateCoorValue(CoorData entity)
        {
            // X and Y are sent as floats. The second comes from Time and the millisecond from
            // entity.Ms.
            uint result = HistorianFunctions.UpdateCoorValue(_connection.Handler, entity.Id, RTDBConvert.ConvertToSeconds(entity.Time), entity.Ms, entity.X, entity.Y, (short)entity.Qualitie);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;
        }
        /// <summary>
        /// remove the archived value based on id and datetime
        /// </summary>
        /// <param name="id"></param>
        /// <param name="datetime"></param>
        /// <returns></returns>
        public bool RemoveValue(int id, DateTime datetime)
        {
            // The millisecond argument is 0, so the moment sent is the whole second of datetime
            // and datetime.Millisecond is ignored.
            uint result = HistorianFunctions.RemoveValue(_connection.Handler, id, RTDBConvert.ConvertToSeconds(datetime), 0);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;
        }
        /// <summary>
        /// remove the archived values based on id and a time period
        /// </summary>
        /// <param name="id"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public bool RemoveValues(int id, DateTime startTime, DateTime endTime)
        {
            int start = RTDBConvert.ConvertToSeconds(startTime);
            // Unlike the count taken below, the removal itself is sent with the millisecond parts
            // of both ends.
            short startMillisecond = (short)startTime.Millisecond;
            int end = RTDBConvert.ConvertToSeconds(endTime);
            short endMillisecond = (short)endTime.Millisecond;
            // This throws on any non-zero result, including "no data", before anything is removed.
            int count = GetNumberArchivedValuesCount(id, startTime, endTime);
            // count is passed by ref, carrying the number from GetNumberArchivedValuesCount into
            // the call. Its returned value is not used.
            uint result = HistorianFunctions.RemoveValues(_connection.Handler, id, start, startMillisecond, end, endMillisecond, ref count);
            // GetErrorMessage accepts no-data-found here, so when this call returns that code the
            // method still returns true.
            GetErrorMessage(result);
            return true;
        }
        #endregion
        #endregion

        /// <summary>
        /// Writes one int value. The double slot is 0, and Ms is taken from entity.Ms, not from
        /// Time.
        /// </summary>
        public bool PutIntSingleValue(IntData entity)
        {
            uint result = HistorianFunctions.PutSingleValue(_connection.Handler, entity.Id, RTDBConvert.ConvertToSeconds(entity.Time), entity.Ms, 0, entity.Value, (short)entity.Qualitie);
            // Only 0 is accepted. The extra code the string and blob writers tolerate throws here.
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;

        }
        /// <summary>
        /// Writes one float value. The integer slot is 0.
        /// </summary>
        public bool PutFloatSingleValue(FloatData entity)
        {
            // The float goes in the double slot with 0 as the integer. Ms comes from entity.Ms,
            // not from Time.
            uint result = HistorianFunctions.PutSingleValue(_connection.Handler, entity.Id, RTDBConvert.ConvertToSeconds(entity.Time), entity.Ms, entity.Value, 0, (short)entity.Qualitie);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;

        }

        /// <summary>
        /// Writes one coordinate value.
        /// </summary>
        public bool PutCoorSingleValue(CoorData entity)
        {
            // X, Y and the millisecond from entity.Ms are sent with the whole second of Time.
            uint result = HistorianFunctions.PutSingleCoorValue(_connection.Handler, entity.Id, RTDBConvert.ConvertToSeconds(entity.Time), entity.Ms, entity.X, entity.Y, (short)entity.Qualitie);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;

        }
        /// <summary>
        /// Writes one string through the blob call, encoded as the string archive reads decode it.
        /// </summary>
        public bool PutStringSingleValue(StringData entity)
        {
            if (entity == null) return false;
            // Encoding.Default.GetBytes throws ArgumentNullException on a null Value. The byte
            // length, not the character count, is sent, cast to short.
            byte[] byteValues = Encoding.Default.GetBytes(entity.Value);
            uint result = HistorianFunctions.PutSingleBlobValue(_connection.Handler, entity.Id, RTDBConvert.ConvertToSeconds(entity.Time), entity.Ms, byteValues, (short)byteValues.Length, (short)entity.Qualitie);
            // The literal is the same code that GetErrorMessage accepts, written inline instead of
            // calling that method.
            if (result != 0 && result != 4294909959)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;
        }
        /// <summary>
        /// Writes one blob. The length is cast to short, so it must not exceed 32767 bytes. A null
        /// Value throws NullReferenceException.
        /// </summary>
        public bool PutBlobSingleValue(BlobData entity)
        {
            if (entity == null) return false;


                // The managed array is passed directly. Unlike PutBlobArchivedCollection, no
                // unmanaged copy is made.
                uint result = HistorianFunctions.PutSingleBlobValue(_connection.Handler, entity.Id, RTDBConvert.ConvertToSeconds(entity.Time), entity.Ms, entity.Value, (short)entity.Value.Length, (short)entity.Qualitie);
                if (result != 0 && result != 4294909959)
                {
                    throw new RTDBException(RTDBError.GetError(result));
                }


            return true;
        }



        /// <summary>
        ///  Write archived variant values
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public EntityResult<IntData> PutIntArchivedCollection(List<IntData> data)
        {
            // Null or empty input returns a new EntityResult without any native call.
            if (data == null || data.Count <= 0)
            {
                return new EntityResult<IntData>();
            }

            int count = data.Count;


            // Parallel arrays with one slot per item. doubleValues stays all zero, because int
            // items fill only integerValues.
            int[] ids = new int[count];
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];
            uint[] errors = new uint[count];

            for (int i = 0; i < count; i++)
            {
                IntData intData = data[i];
                ids[i] = intData.Id;
                datetimes[i] = RTDBConvert.ConvertToSeconds(intData.Time);
                integerValues[i] = intData.Value;
                qualities[i] = (short)intData.Qualitie;
                // Milliseconds come from Time.Millisecond, whereas the single-value writers take
                // entity.Ms.
                milliseconds[i] = (short)intData.Time.Millisecond;
            }

            // count goes in as the number of items and comes back as the number written. errors[i]
            // is the per-item code for data[i].
            uint result = HistorianFunctions.PutArchivedValues(_connection.Handler, out count, ids, datetimes, milliseconds, doubleValues, integerValues, qualities, errors);

            // Accepted codes let the per-item results below be read. Any other code throws before
            // any item's Error is updated.
            GetErrorMessage(result);

            EntityResult<IntData> entityResult = new EntityResult<IntData>();
            // SuccessCount is the count returned by the native call, not the input size.
            entityResult.SuccessCount = count;
            // The per-item scan runs only when some writes failed. Items whose error is 0 are
            // skipped.
            if (count != data.Count)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (errors[i] == 0)
                        continue;
                    // The failing item in the caller's own list is updated in place with its code
                    // and returned quality, and that same object is added to ErrorList.
                    data[i].Error = errors[i];
                    data[i].Qualitie = (Quality)qualities[i];
                    entityResult.ErrorList.Add(data[i]);
                }
            }

            return entityResult;

        }


        /// <summary>
        /// Write archived variant values
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public EntityResult<FloatData> PutFloatArchivedCollection(List<FloatData> data)
        {
            if (data == null || data.Count <= 0)
            {
                return new EntityResult<FloatData>();
            }

            int count = data.Count;


            int[] ids = new int[count];
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            // integerValues stays all zero, since float items fill only doubleValues.
            double[] doubleValues = new double[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];
            uint[] errors = new uint[count];

            for (int i = 0; i < count; i++)
            {
                FloatData floatData = data[i];
                ids[i] = floatData.Id;
                datetimes[i] = RTDBConvert.ConvertToSeconds(floatData.Time);
                doubleValues[i] = floatData.Value;
                qualities[i] = (short)floatData.Qualitie;
                // Millisecond from Time.Millisecond, as in the int collection writer.
                milliseconds[i] = (short)floatData.Time.Millisecond;
            }

            uint result = HistorianFunctions.PutArchivedValues(_connection.Handler, out count, ids, datetimes, milliseconds, doubleValues, integerValues, qualities, errors);
            GetErrorMessage(result);

            EntityResult<FloatData> entityResult = new EntityResult<FloatData>() { SuccessCount = count };
            // For example, 5 items with a returned count of 3 trigger the scan, and every item
            // whose errors slot is non-zero is collected.
            if (count != data.Count)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (errors[i] == 0)
                        continue;
                    // The caller's item is modified in place and then listed in ErrorList.
                    data[i].Error = errors[i];
                    data[i].Qualitie = (Quality)qualities[i];
                    entityResult.ErrorList.Add(data[i]);
                }
            }
            return entityResult;
        }
        /// <summary>
        /// Write archived variant values
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public EntityResult<CoorData> PutCoorArchivedCollection(List<CoorData> data)
        {
            if (data == null || data.Count <= 0)
            {
                return new EntityResult<CoorData>();
            }

            int count = data.Count;


            int[] ids = new int[count];
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            float[] xCoors = new float[count];
            float[] yCoors = new float[count];
            long[] integerValues = new long[count];
            short[] qualities = new short[count];
            uint[] errors = new uint[count];

            for (int i = 0; i < count; i++)
            {
                CoorData coorData = data[i];
                ids[i] = coorData.Id;
                datetimes[i] = RTDBConvert.ConvertToSeconds(coorData.Time);
                xCoors[i] = coorData.X;
                yCoors[i] = coorData.Y;
                qualities[i] = (short)coorData.Qualitie;
                milliseconds[i] = (short)coorData.Time.Millisecond;
                // Unlike the other collection writers, errors starts from each item's existing
                // Error instead of zero. The scan below reads errors after the call.
                errors[i] = coorData.Error;
            }

            // count goes in as the item count and comes back as the number written. Codes then go
            // through GetErrorMessage.
            uint result = HistorianFunctions.PutArchivedCoorValues(_connection.Handler, out count, ids, datetimes, milliseconds, xCoors, yCoors, qualities, errors);
            GetErrorMessage(result);

            EntityResult<CoorData> entityResult = new EntityResult<CoorData>();
            entityResult.SuccessCount = count;
            // The scan runs only when fewer items were written than given. Items are updated in
            // place and listed in ErrorList.
            if (count != data.Count)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (errors[i] == 0)
                        continue;
                    data[i].Error = errors[i];
                    data[i].Qualitie = (Quality)qualities[i];
                    entityResult.ErrorList.Add(data[i]);
                }
            }
            return entityResult;
        }

        /// <summary>
        /// 写入Blob类型的数据,执行结果可能返回指针写入错误6117
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public EntityResult<BlobData> PutBlobArchivedCollection(List<BlobData> data)
        {
            if (data == null || data.Count <= 0)
            {
                return new EntityResult<BlobData>();
            }
            int count = data.Count;

            var ids = new int[count];
            var datetimes = new int[count];
            var milliseconds = new short[count];
            var blobs = new IntPtr[count];
            var blobLens = new short[count];
            var qualities = new short[count];
            var errors = new uint[count];
            // bytes keeps each item's array by index, so the length and the copy read the same
            // array.
            List<byte[]> bytes = new List<byte[]>();

            for (int i = 0; i < count; i++)
            {
                var blobData = data[i];
                ids[i] = blobData.Id;
                bytes.Add(blobData.Value);
                // Lengths are cast to short, so each blob must fit in 32767 bytes.
                blobLens[i] = (short)bytes[i].Length;
                datetimes[i] = RTDBConvert.ConvertToSeconds(blobData.Time);
                // Each unmanaged block has the blob's exact length and is filled by Marshal.Copy
                // later in this iteration. A null Value throws NullReferenceException on Length
                // just before this.
                blobs[i] = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * bytes[i].Length);
                milliseconds[i] = (short)blobData.Time.Millisecond;
                qualities[i] = (short)blobData.Qualitie;
                Marshal.Copy(bytes[i], 0, blobs[i], bytes[i].Length);
            }
            uint result = HistorianFunctions.PutArchivedBlobValues(_connection.Handler, out count, ids, datetimes, milliseconds, blobs, blobLens, qualities, errors);
            // Frees every block, whatever count the server wrote, and copies each item's error.
            for (int i = 0; i < data.Count; i++)
            {
                Marshal.FreeCoTaskMem(blobs[i]);
                // Every item's Error is set from errors before GetErrorMessage runs, so the codes
                // are on the items even when it throws.
                data[i].Error = errors[i];
            }
            GetErrorMessage(result);

            EntityResult<BlobData> entityResult = new EntityResult<BlobData>();
            entityResult.SuccessCount = count;
            if (count != data.Count)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (errors[i] == 0)
                        continue;
                    // These items already received their codes in the loop above. Here they also
                    // get their returned quality and are listed in ErrorList.
                    data[i].Error = errors[i];
                    data[i].Qualitie = (Quality)qualities[i];
                    entityResult.ErrorList.Add(data[i]);
                }
            }
            return entityResult;
        }

        /// <summary>
        /// 写入string类型的集合
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public EntityResult<StringData> PutStringArchivedCollection(List<StringData> data)
        {
            if (data == null || data.Count <= 0)
            {
                return new EntityResult<StringData>();
            }
            int count = data.Count;//数据总数

            var ids = new int[count];//ID
            var datetimes = new int[count];//时间
            var milliseconds = new short[count];//毫秒
            var strLens = new short[count];//字符串的长度
            var values = new IntPtr[count];//值指针
            var qualities = new short[count];//值的质量
            var errors = new uint[count];//添加时的错误码
            List<byte[]> bytes = new List<byte[]>();

            for (int i = 0; i < count; i++)
            {
                var strData = data[i];
                ids[i] = strData.Id;//ID
                bytes.Add(Encoding.Default.GetBytes(strData.Value));
                strLens[i] = (short)bytes[i].Length;//长度
                datetimes[i] = RTDBConvert.ConvertToSeconds(strData.Time);//时间
                values[i] = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * bytes[i].Length);//申请空间
                qualities[i] = (short)strData.Qualitie;//质量
                milliseconds[i] = (short)strData.Time.Millisecond;//毫秒
                Marshal.Copy(bytes[i], 0, values[i], bytes[i].Length);//复制字节
            }
            // Strings go through the blob call as their Encoding.Default bytes. No terminating NUL
            // is added, and each length is the byte count.
            uint result = HistorianFunctions.PutArchivedBlobValues(_connection.Handler, out count, ids, datetimes, milliseconds, values, strLens, qualities, errors);
            // Unlike the blob collection writer, Error fields are not set here. Only failing items
            // get them, in the scan below.
            for (int i = 0; i < data.Count; i++)
            {
                Marshal.FreeCoTaskMem(values[i]);
            }
            GetErrorMessage(result);

            EntityResult<StringData> entityResult = new EntityResult<StringData>();
            entityResult.SuccessCount = count;

            if (count != data.Count)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (errors[i] == 0)
                        continue;
                    data[i].Error = errors[i];
                    data[i].Qualitie = (Quality)qualities[i];
                    entityResult.ErrorList.Add(data[i]);
                }
            }
            return entityResult;
        }

        /// <summary>
        /// Write archived DateTime values, returning quality and error flags.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public EntityResult<DateTimeData> PutDateTimeArchivedCollection(List<DateTimeData> data)
        {
            if (data == null || data.Count <= 0)
                return new EntityResult<DateTimeData>();

            int count = data.Count;// 数据条数


            var ids = new int[count];
            var datetimes = new int[count];
            var milliseconds = new short[count];
            var dateTimeValueLens = new short[count];
            var dateTimeValues = new IntPtr[count];
            var qualities = new short[count];
            var errors = new uint[count];

            for (int i = 0; i < count; i++)
            {
                var dateTimeData = data[i];
                ids[i] = dateTimeData.Id;
                datetimes[i] = RTDBConvert.ConvertToSeconds(dateTimeData.Time);
                milliseconds[i] = (short)dateTimeData.Time.Millisecond;
                qualities[i] = (short)dateTimeData.Qualitie;
                // Value is written as the text of DateTime.ToString(), which follows the current
                // culture. The DateTime readers parse it back with Convert.ToDateTime, which also
                // uses the current culture.
                string dtstr = dateTimeData.Value.ToString();
                // The character count is used as the length. This matches the byte count only when
                // every character converts to a single ANSI byte.
                dateTimeValueLens[i] = (short)dtstr.Length;
                // StringToHGlobalAnsi adds a terminating NUL, which the length above does not
                // count.
                dateTimeValues[i] = Marshal.StringToHGlobalAnsi(dtstr);
            }

            uint result = HistorianFunctions.PutArchivedDateTimeValues(_connection.Handler, out count, ids, datetimes, milliseconds, dateTimeValues, dateTimeValueLens, qualities, errors);
            // All data.Count strings are freed, whatever count the server returned.
            for (int i = 0; i < data.Count; i++)
            {
                Marshal.FreeHGlobal(dateTimeValues[i]);
            }

            // Codes go through GetErrorMessage only after every string is freed, so no HGlobal
            // block stays allocated when it throws.
            GetErrorMessage(result);
            EntityResult<DateTimeData> entityResult = new EntityResult<DateTimeData>();
            entityResult.SuccessCount = count;
            if (count != data.Count)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (errors[i] == 0)
                        continue;
                    data[i].Error = errors[i];
                    data[i].Qualitie = (Quality)qualities[i];
                    entityResult.ErrorList.Add(data[i]);
                }
            }
            return entityResult;
        }

        /// <summary>
        /// 刷新存档点
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int FlushArchivedValues(int id)
        {
            // deleted is returned as the native call reports it through out. Any non-zero result,
            // including no-data-found, throws.
            int deleted = 0;
            uint result = HistorianFunctions.FlushArchivedValues(_connection.Handler, id, out deleted);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return deleted;
        }

        /// <summary>
        /// 通过启始时间、时间的毫秒数、结束时间、时间的毫秒数、最大数据计数，
        /// 获取一个确定时间下的归档数据 BLOB， 获取的 其实时间 到 结束时间的数据。
        /// </summary>
        /// <param name="id"></param>
        /// <param name="count"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public Entity<StringData> GetStringArchiveValues(int id, int count, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            // Each row gets a 1024-byte unmanaged buffer, and every lens slot starts at that
            // capacity.
            short reserveSize = 1024;
            int[] dateTimes = new int[count];
            short[] milliseconds = new short[count];
            short startMillisecond = 0;
            short endMillisecond = 0;
            short[] qualities = new short[count];
            short[] lens = new short[count];
            for (int i = 0; i < count; i++)
            {
                lens[i] = reserveSize;
            }
            // count buffers are allocated up front. The loops below share the freeing between
            // unused slots and the slots that hold rows.
            IntPtr[] buffers = new IntPtr[count];
            for (int i = 0; i < count; i++)
            {
                buffers[i] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(byte)) * reserveSize);
            }

            int startDatetime = RTDBConvert.ConvertToSeconds(startTime);
            int endDatetime = RTDBConvert.ConvertToSeconds(endTime);
            startMillisecond = (short)startTime.Millisecond;
            endMillisecond = (short)endTime.Millisecond;
            // Unlike the numeric range readers, start and end go as separate arguments with their
            // milliseconds, and the arrays only receive results.
            uint result = HistorianFunctions.GetArchivedBlobValues(_connection.Handler, id, out count, startDatetime, startMillisecond, endDatetime, endMillisecond, dateTimes, milliseconds, lens, buffers, qualities);
            Entity<StringData> entity = new Entity<StringData>();
            // Buffers that hold no row are freed first, all of them when the call fails. A failure
            // other than "no data" then throws; "no data" or no rows give an empty entity.
            for (int i = result != 0 ? 0 : count; i < buffers.Length; i++)
            {
                // For example, 10 buffers and 4 returned rows free slots 4 to 9 here and slots 0
                // to 3 in the conversion loop. On a non-zero result all 10 are freed here.
                Marshal.FreeHGlobal(buffers[i]);
            }
            if (result != 0)
            {
                // GetErrorMessage throws for codes it does not accept. For no-data-found and the
                // other accepted code it returns, and the empty entity goes back.
                GetErrorMessage(result);
                return entity;
            }
            if (count == 0)
            {
                return entity;
            }
            #region 数据转换
            byte[] stringBytes = null;

            // The first count buffers are freed here in the loop.
            for (int i = 0; i < count; i++)
            {
                // lens[i] now holds the byte length the server wrote for row i, not the capacity.
                stringBytes = new byte[lens[i]];
                // Only lens[i] bytes are copied. The buffer is freed right after, so the row's
                // text lives only in stringBytes from here on.
                Marshal.Copy(buffers[i], stringBytes, 0, lens[i]);
                Marshal.FreeHGlobal(buffers[i]);

                var value = Encoding.Default.GetString(stringBytes, 0, lens[i]);
                if (value.Contains("\n\0"))
                {
                    value = value.Replace("\n\0", "");
                }

                if (value.Contains("\0"))
                {
                    value = value.Replace("\0", "");
                }
                
                // Time holds the whole second and Ms the returned millisecond, as in the numeric
                // readers.
                entity.Data.Add(new StringData()
                {
                    Id = id,
                    Time = RTDBConvert.ConvertToDateTime(dateTimes[i]),
                    Value = value,
                    Ms = milliseconds[i],
                    Qualitie = (Quality)qualities[i]
                });
            }
            #endregion
            entity.Count = entity.Data.Count;
            return entity;
        }
        /// <summary>
        /// 通过启始时间、时间的毫秒数、结束时间、时间的毫秒数、最大数据计数，
        /// 获取一个确定时间下的归档数据 BLOB， 获取的 其实时间 到 结束时间的数据。
        /// </summary>
        /// <param name="id"></param>
        /// <param name="count"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public Entity<BlobData> GetBlobArchiveValues(int id, int count, DateTime startTime, DateTime endTime)
        {
            if (id == 0) throw new RTDBException(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND));

            // Each row gets a 1024-byte unmanaged buffer, and every lens slot starts at that
            // capacity.
            short reserveSize = 1024;
            int[] dateTimes = new int[count];
            short[] milliseconds = new short[count];
            short startMillisecond = 0;
            short endMillisecond = 0;
            short[] qualities = new short[count];
            short[] lens = new short[count];
            for (int i = 0; i < count; i++)
            {
                lens[i] = reserveSize;
            }
            IntPtr[] buffers = new IntPtr[count];
            for (int i = 0; i < count; i++)
            {
                buffers[i] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(byte)) * reserveSize);
            }

            int startDatetime = RTDBConvert.ConvertToSeconds(startTime);
            int endDatetime = RTDBConvert.ConvertToSeconds(endTime);
            startMillisecond = (short)startTime.Millisecond;
            endMillisecond = (short)endTime.Millisecond;
            // Start and end go as separate arguments with their milliseconds. count comes back as
            // the rows filled.
            uint result = HistorianFunctions.GetArchivedBlobValues(_connection.Handler, id, out count, startDatetime, startMillisecond, endDatetime, endMillisecond, dateTimes, milliseconds, lens, buffers, qualities);
            Entity<BlobData> entity = new Entity<BlobData>();
            // As for strings: unused buffers are freed, and a failure other than "no data" throws.
            for (int i = result != 0 ? 0 : count; i < buffers.Length; i++)
            {
                Marshal.FreeHGlobal(buffers[i]);
            }
            if (result != 0)
            {
                // No-data-found returns an empty entity here, not null as
                // GetArchivedNamedTypeValue does.
                GetErrorMessage(result);
                return entity;
            }
            if (count == 0)
            {
                return entity;
            }
            #region 数据转换
            byte[] bytes = null;

            for (int i = 0; i < count; i++)
            {
                // A fresh array is allocated for each row, because the entity keeps a reference to
                // it as Value.
                bytes = new byte[lens[i]];
                // lens[i] bytes are copied, so a 12-byte blob in its 1024-byte reserve gives a
                // 12-byte array.
                Marshal.Copy(buffers[i], bytes, 0, lens[i]);
                Marshal.FreeHGlobal(buffers[i]);
                entity.Data.Add(new BlobData()
                {
                    Id = id,
                    Time = RTDBConvert.ConvertToDateTime(dateTimes[i]),
                    Value = bytes,
                    Ms = milliseconds[i],
                    Qualitie = (Quality)qualities[i]
                });
            }
            #endregion
            // entity.Count is the returned count, which equals Data.Count after the loop.
            entity.Count = count;
            return entity;
        }

        /// <summary>
        /// 读取该DateTimeData类型的点的秒级时间、毫秒数和值
        /// </summary>
        /// <param name="id"></param>
        /// <param name="time"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public DateTimeData GetDateTimeSingleValue(int id, DateTime time, HistorianMode mode)
        {
            // An id of zero or below gives null, not an exception.
            if (id <= 0) return null;
            // maxCount must stay 1, because a single 30-byte buffer is passed.
            short maxCount = 1;//这个地方只能设置为1
            int dateTime = RTDBConvert.ConvertToSeconds(time);
            // Unlike the other single-value readers, the requested millisecond is placed in
            // millisecond before the call.
            short millisecond = (short)time.Millisecond;
            short valueLen = 30;//这个值允许修改
            var pValue = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * valueLen);
            short quality;
            // valueLen goes in as the buffer capacity and comes back as the length written. The
            // text below is read without using it.
            uint result = HistorianFunctions.GetSingleDateTimeValue(_connection.Handler, id, (int)mode, out dateTime, out millisecond, pValue, out valueLen,out quality, maxCount);
            if (result != 0)
            {
                Marshal.FreeCoTaskMem(pValue);
                if (result == (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
                {
                    return null;
                }
                else
                {
                    throw new RTDBException(RTDBError.GetError(result));
                }
            }
            // The text is read up to its first NUL. It is assumed to fit in valueLen, which is 30
            // bytes.
            var value = Marshal.PtrToStringAnsi(pValue);
            Marshal.FreeCoTaskMem(pValue);
            // Time includes the millisecond here, unlike the other single readers, which keep it
            // in Ms. Ms is not set. Convert.ToDateTime throws FormatException if the text is not a
            // date the current culture can parse.
            return new DateTimeData()
            {
                Id = id,
                Time = RTDBConvert.ConvertToDateTime(dateTime).AddMilliseconds(millisecond),
                Value = Convert.ToDateTime(value),
                Qualitie = (Quality)quality
            };
        }

        /// <summary>
        /// 读取 DateTime 的数据从过去到现在的数据条数，毫秒数。 
        /// </summary>
        /// <param name="id"></param>
        /// <param name="count"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public Entity<DateTimeData> GetArchivedDateTimeValues(int id, int count, DateTime startTime, DateTime endTime)
        {

            // A non-positive id or count returns null, not an empty entity, and makes no native
            // call.
            if (id <= 0 || count <= 0) return null;
            // Each value buffer is 50 bytes, and every valueLens slot starts at that capacity.
            short maxValueLen = 50;//这个值允许修改
            short maxCount = 1;
            // allocatedCount keeps the number of buffers, so every buffer can be freed on the error
            // path after count is overwritten.
            int allocatedCount = count;
            //返回数据
            int[] dateTimes = new int[count];
            short[] milliseconds = new short[count];
            short startMillisecond = 0;
            short endMillisecond = 0;
            short[] valueLens = new short[count];
            short[] qualities = new short[count];
            var pValues = new IntPtr[count];
            for (int i = 0; i < count; i++)
            {
                valueLens[i] = maxValueLen;
                pValues[i] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(byte)) * maxValueLen);
            }
            
            int startDatetime = RTDBConvert.ConvertToSeconds(startTime);
            int endDatetime = RTDBConvert.ConvertToSeconds(endTime);
            startMillisecond = (short)startTime.Millisecond;
            endMillisecond = (short)endTime.Millisecond;
            // Any non-zero result, including no-data-found, throws after every buffer is freed, so
            // this reader never returns an empty entity for no-data.
            uint result = HistorianFunctions.GetArchivedDateTimeValues(_connection.Handler, id, out count, startDatetime, startMillisecond, endDatetime, endMillisecond, dateTimes, milliseconds, valueLens, pValues, qualities, maxCount);
            if (result != 0)
            {
                for (int i = 0; i < allocatedCount; i++)
                {
                    Marshal.FreeHGlobal(pValues[i]);
                }
                throw new RTDBException(RTDBError.GetError(result));
            }
            Entity<DateTimeData> entity = new Entity<DateTimeData>();
            // Buffers past the returned count are freed here, the others in the loop below.
            for (int i = Math.Max(count, 0); i < allocatedCount; i++)
            {
                Marshal.FreeHGlobal(pValues[i]);
            }
            if (count <= 0)
            {
                return entity;
            }
            for (int i = 0; i < count; i++)
            {
                var dts = new DateTimeData()
                {
                    Id = id,
                    Time = RTDBConvert.ConvertToDateTime(dateTimes[i]).AddMilliseconds(milliseconds[i]),
                    Value = Convert.ToDateTime(Marshal.PtrToStringAnsi(pValues[i])),
                    Qualitie = (Quality)qualities[i]
                };
                // Frees each buffer after parsing.
                Marshal.FreeHGlobal(pValues[i]);
                // Time includes the returned millisecond, and Ms is not set, as in
                // GetDateTimeSingleValue.
                entity.Data.Add(dts);
            }
            // entity.Count is the returned count, which equals Data.Count.
            entity.Count = count;
            return entity;
        }
        /// <summary>
        /// 写新数据值到选择的 DateTime 类型的点。
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool PutDatetimeSingleValues(DateTimeData entity)
        {
            if (entity == null) return false;


            // The value is formatted with ToString() here and again on the next line for its
            // length. The length is the character count of that second call.
            var pValue = Marshal.StringToHGlobalAnsi(entity.Value.ToString());
            // The millisecond is taken from Time.Millisecond, not from an Ms field.
            uint result = HistorianFunctions.PutSingleDatetimeValue(_connection.Handler, entity.Id, RTDBConvert.ConvertToSeconds(entity.Time), (short)entity.Time.Millisecond, pValue, (short)entity.Value.ToString().Length, (short)entity.Qualitie);
            // The HGlobal string is freed right after the call and before the result check, so
            // both paths release it.
            Marshal.FreeHGlobal(pValue);
            if (result != 0 && result != 4294909959)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;


        }

        #region 根据读模式，读取一个单独的Ras-
        /// <summary>
        /// 根据读模式，读取一个单独的RasterType数据。
        ///  GetMode数据总是返回一个值：先前值，最近值，或下一个值，指定的数据时间。
        /// </summary>
        /// <param name="id">点号</param>
        /// <param name="mode">读模式</param>
        /// <param name="dt">指定的数据时间</param>
        /// <returns></returns>
        public NamedTypeDataModel GetSingleNamedTypeValue(int id, HistorianMode mode, DateTime dt)
        {


            // A non-positive id returns null without a native call or type lookup.
            if (id <= 0) return null;

            // ids wraps the single id because the type-name lookup takes an array.
            int[] ids = new int[] { id };
            int dateTime = RTDBConvert.ConvertToSeconds(dt);//开始时间
            short millisecond = (short)dt.Millisecond;//开始毫秒
            short quality = 0;//质量
            // Throws NullReferenceException when the point has no named-type entry.
            var typeNameEntry = ibase.GetNamedTypeNamesProperty(ids).FirstOrDefault();
            var namedType = ibase.GetNamedType(typeNameEntry.Name);
            // For example, fields of lengths 4, 8 and 2 give a 14-byte buffer. The sum is cast to
            // short.
            short valueLen = (short)namedType.TypeFields.Sum(item => item.Length);//值长度
            // The buffer is exactly the size of one value of the point's named type.
            var pValue = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * valueLen);
            // The ref parameters carry the request in and the found time, milliseconds, written
            // length and quality out.
            uint result = HistorianFunctions.GetSingleNamedTypeValue(_connection.Handler, id, (int)mode, ref dateTime, ref millisecond, pValue, ref valueLen, ref quality);
            if (result != 0)
            {
                Marshal.FreeCoTaskMem(pValue);
                if (result == (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
                {
                    return null;
                }
                throw new RTDBException(RTDBError.GetError(result));
            }
            // Only valueLen bytes, the length the server actually wrote, are passed to the field
            // decoder.
            var bytes = new byte[valueLen];
            Marshal.Copy(pValue, bytes, 0, bytes.Length);
            // iserver decodes the copied bytes for this id into field values.
            var values = this.iserver.ReadNamedTypeFieldByName(id, bytes);
            // Len records the length written and Ms the returned millisecond. Time holds the whole
            // second.
            NamedTypeDataModel model = new NamedTypeDataModel()
            {
                Id = id,
                Len = valueLen,
                Time = RTDBConvert.ConvertToDateTime(dateTime),
                Qualitie = (Quality)quality,
                Ms = millisecond,
                Value = values
            };
            Marshal.FreeCoTaskMem(pValue);
            return model;
        }

        #endregion

        #region 获取 归档数据  Raster
        /// <summary>
        /// GetArchivedRasterValue: 获取指定时间段内指定点的归档数据
        /// </summary>
        /// <param name="id"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public Entity<NamedTypeDataModel> GetArchivedNamedTypeValue(int id, DateTime startTime, DateTime endTime, int count)
        {

            // A non-positive id or count returns null without any native call.
            if (id <= 0 || count <= 0) return null;
            int[] ids = new int[] { id };

            int startDateTime = RTDBConvert.ConvertToSeconds(startTime);//开始时间
            int endDateTime = RTDBConvert.ConvertToSeconds(endTime);//结束时间            
            var dateTimes = new int[count];//数组的开始时间
            short startMillisecond = (short)startTime.Millisecond;//开始毫秒
            short endMillisecond = (short)endTime.Millisecond;//结束毫秒
            short[] valueLens = new short[count];
            short[] qualities = new short[count];
            // The value size comes from the point's named type, as in GetSingleNamedTypeValue, and
            // sets the size of every row buffer.
            var typeNameEntry = ibase.GetNamedTypeNamesProperty(ids).FirstOrDefault();
            var namedType = ibase.GetNamedType(typeNameEntry.Name);
            short valueLen = (short)namedType.TypeFields.Sum(item => item.Length);//值长度

            //存储值
            IntPtr[] pValues = new IntPtr[count];
            for (int i = 0; i < count; i++)
            {
                pValues[i] = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * valueLen);
            }

            // valueLen is the per-row capacity. count comes back as the rows filled, and valueLens
            // and qualities receive per-row values.
            uint result = HistorianFunctions.GetArchivedNamedTypeValue(_connection.Handler, id, startDateTime, startMillisecond, endDateTime, endMillisecond, valueLen, out count, dateTimes, valueLens, pValues, qualities);
            // Buffers that hold no row are freed first, all of them on "no data" or an error.
            for (int i = result != 0 ? 0 : count; i < pValues.Length; i++)
            {
                Marshal.FreeCoTaskMem(pValues[i]);
            }
            if (result != 0)
            {
                // No-data-found returns null after every buffer has been freed.
                if (result == (uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND)
                {
                    return null;
                }
                throw new RTDBException(RTDBError.GetError(result));
            }
            Entity<NamedTypeDataModel> entity = new Entity<NamedTypeDataModel>();
            //循环提取
            for (int i = 0; i < count; i++)
            {
                // Decoding works on the full valueLen bytes of the buffer.
                var bytes = new byte[valueLen];
                Marshal.Copy(pValues[i], bytes, 0, bytes.Length);
                var values = this.iserver.ReadNamedTypeFieldByName(id, bytes);
                var model = new NamedTypeDataModel()
                {
                    Id = id,
                    Len = valueLen,
                    Time = RTDBConvert.ConvertToDateTime(dateTimes[i]),
                    Qualitie = (Quality)qualities[i],
                    Ms = valueLens[i],
                    Value = values
                };

                // Each used buffer is freed after its row is decoded. Unused buffers were freed
                // before the result check.
                Marshal.FreeCoTaskMem(pValues[i]);
                entity.Data.Add(model);
            }
            // entity.Count is the returned count, which equals Data.Count.
            entity.Count = count;
            return entity;
        }

        #endregion

        /// <summary>
        ///  写新的 "blob-ized"写入 RasterType 到历史存档
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool PutSingleNamedTypeValue(NamedTypeDataModel entity)
        {
            if (entity == null) return false;

            var bytes = iserver.WriteNamedTypeFieldByName(entity);
            // The entity is encoded a second time to get the length, so the length sent depends on
            // both encodings agreeing. The length is cast to short.
            short typeLen = (short)this.iserver.WriteNamedTypeFieldByName(entity).Length;
            // Ms comes from entity.Ms and the second from the whole seconds of Time.
            uint result = HistorianFunctions.PutSingleNamedTypeValue(_connection.Handler, entity.Id, RTDBConvert.ConvertToSeconds(entity.Time), entity.Ms, bytes, typeLen, (short)entity.Qualitie);
            if (result != 0 && result != 4294909959)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;
        }

        /// <summary>
        /// 写新的 "blob-ized"写入 RasterType 到历史存档
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool PutSingleNamedTypeByteValue(NamedTypeDataByte entity)
        {
            if (entity == null) return false;
            // The raw Value array is sent as it is, with its length cast to short. A null Value
            // throws NullReferenceException.
            uint result = HistorianFunctions.PutSingleNamedTypeValue(_connection.Handler, entity.Id, RTDBConvert.ConvertToSeconds(entity.Time), entity.Ms, entity.Value, (short)entity.Value.Length, (short)entity.Qualitie);
            if (result != 0 && result != 4294909959)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return true;
        }
        /// <summary>
        /// 写入数据
        /// </summary>
        /// <param name="entities"></param>
        /// <returns></returns>
        public int PutArchivedNamedTypeValue(List<NamedTypeDataModel> entities, out List<NamedTypeDataModel> errorList)
        {
            // errorList is assigned first, so it is an empty, non-null list on every return, the
            // early one included.
            errorList = new List<NamedTypeDataModel>();
            if (entities == null || entities.Count <= 0) return 0;
            int count = entities.Count;//数据的总数，这里应该设置为数据总数
            // total keeps the item count, because the out parameter below overwrites count and
            // every buffer still has to be freed.
            int total = count;
            //写入数据
            int[] ids = new int[count];//点的ID
            int[] dateTimes = new int[count];//时间
            short[] milliseconds = new short[count];//毫秒
            IntPtr[] pValues = new IntPtr[count];//指向RasterType的buffer的指针
            short[] valueLens = new short[count];//buffer中值的长度
            short[] qualities = new short[count];//质量
            uint[] errors = new uint[count];
            for (int i = 0; i < count; i++)
            {
                ids[i] = entities[i].Id;
                dateTimes[i] = RTDBConvert.ConvertToSeconds(entities[i].Time);
                milliseconds[i] = entities[i].Ms;
                // The value is encoded twice, once for its length and once for the bytes copied.
                // Both results must agree.
                valueLens[i] = (short)iserver.WriteNamedTypeFieldByName(entities[i]).Length;
                qualities[i] = (short)entities[i].Qualitie;
                var bytes = iserver.WriteNamedTypeFieldByName(entities[i]);
                pValues[i] = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * bytes.Length);
                Marshal.Copy(bytes, 0, pValues[i], bytes.Length);
            }
            // count goes in as the item count and comes back as the number written. errors
            // receives a per-item code.
            uint result = HistorianFunctions.PutArchivedNamedTypeValue(_connection.Handler, out count, ids, dateTimes, milliseconds, pValues, valueLens, qualities, errors);
            // The CoTaskMem blocks are freed before a non-zero result throws.
            for (int i = 0; i < total; i++)
            {
                Marshal.FreeCoTaskMem(pValues[i]);
            }
            // Any non-zero result throws, with no code tolerated, unlike the single named-type
            // writers.
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            // When every item is written, the per-item scan is skipped.
            if (count == total) return count;
            for (int i = 0; i < total; i++)
            {
                if (errors[i] == 0) continue;
                var item = entities[i];
                // Error entries are new objects copied from the input, so the caller's entities
                // are not modified. Ms is not copied.
                errorList.Add(new NamedTypeDataModel()
                {
                    Id = item.Id,
                    Time = item.Time,
                    Value = item.Value,
                    Qualitie = item.Qualitie,
                    Error = errors[i]
                });
            }
            // Returns the count written. errorList holds the items whose errors slot was non-zero.
            return count;
        }

        /// <summary>
        /// 写入数据
        /// </summary>
        /// <param name="entities"></param>
        /// <returns></returns>
        public int PutArchivedNamedTypeValueByte(List<NamedTypeDataByte> entities, out List<NamedTypeDataByte> errorList)
        {
            errorList = new List<NamedTypeDataByte>();
            if (entities == null || entities.Count <= 0) return 0;
            int count = entities.Count;

            int[] ids = new int[count];// 点的 ID
            int[] dateTimes = new int[count];//时间
            short[] milliseconds = new short[count];//毫秒
            IntPtr[] pValues = new IntPtr[count];//指向RasterType的buffer的指针
            short[] valueLens = new short[count];//buffer中值的长度
            short[] qualities = new short[count];//质量
            uint[] errors = new uint[count];
            int total = count;

            for (int i = 0; i < total; i++)
            {
                ids[i] = entities[i].Id;
                dateTimes[i] = RTDBConvert.ConvertToSeconds(entities[i].Time);
                milliseconds[i] = entities[i].Ms;
                // Length and bytes both come from the same Value array, so they always agree. A
                // null Value throws NullReferenceException.
                valueLens[i] = (short)entities[i].Value.Length;
                qualities[i] = (short)entities[i].Qualitie;
                var valueBytes = entities[i].Value;
                pValues[i] = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * valueBytes.Length);
                Marshal.Copy(valueBytes, 0, pValues[i], valueBytes.Length);
            }
            uint result = HistorianFunctions.PutArchivedNamedTypeValue(_connection.Handler, out count, ids, dateTimes, milliseconds, pValues, valueLens, qualities, errors);
            // Every block is freed before the result check, whatever count came back.
            for (int i = 0; i < total; i++)
            {
                Marshal.FreeCoTaskMem(pValues[i]);
            }
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            if (count == total) return count;
            for (int i = 0; i < total; i++)
            {
                if (errors[i] == 0) continue;
                var item = entities[i];
                // Entries are new objects that share the caller's Value array reference. Ms is not
                // copied.
                errorList.Add(new NamedTypeDataByte()
                {
                    Id = item.Id,
                    Time = item.Time,
                    Value = item.Value,
                    Qualitie = item.Qualitie,
                    Error = errors[i]
                });
            }


            return count;
        }

        #region 写入多条数据的过期函数

        /// <summary>
        /// 写多条数据的写入
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutIntArchivedCollection(List<IntData>) 方法 ")]
        public int PutIntArchivedValues(Entity<IntData> entity)
        {
            // Empty input, or a mismatch between Count and Data.Count, throws a fixed error code
            // before any native call. A null entity throws NullReferenceException.
            if (entity.Count == 0 || entity.Data.Count == 0 || entity.Count != entity.Data.Count)
            {
                throw new RTDBException(RTDBError.GetError(4294901800));
            }
            int count = entity.Count;

            int[] ids = new int[entity.Count];
            int[] datetimes = new int[entity.Count];
            short[] milliseconds = new short[entity.Count];
            double[] doubleValues = new double[entity.Count];
            long[] integerValues = new long[entity.Count];
            short[] qualities = new short[entity.Count];
            uint[] errors = new uint[entity.Count];
            for (int i = 0; i < entity.Count; i++)
            {
                ids[i] = entity.Data[i].Id;
                datetimes[i] = RTDBConvert.ConvertToSeconds(entity.Data[i].Time);
                integerValues[i] = entity.Data[i].Value;
                qualities[i] = (short)entity.Data[i].Qualitie;
                milliseconds[i] = (short)entity.Data[i].Time.Millisecond;
            }
            // Per-item codes arrive in errors but are not returned. Only the count written is.
            uint result = HistorianFunctions.PutArchivedValues(_connection.Handler, out count, ids, datetimes, milliseconds, doubleValues, integerValues, qualities, errors);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return count;
        }

        [Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutFloatArchivedCollection(List<FloatData>) ")]
        public int PutFloatArchivedValues(Entity<FloatData> entity)
        {
            // Same checks as PutIntArchivedValues, so empty or mismatched input throws before any
            // call.
            if (entity.Count == 0 || entity.Data.Count == 0 || entity.Count != entity.Data.Count)
            {
                throw new RTDBException(RTDBError.GetError(4294901800));
            }
            int count = entity.Count;

            int[] ids = new int[entity.Count];
            int[] datetimes = new int[entity.Count];
            short[] milliseconds = new short[entity.Count];
            double[] doubleValues = new double[entity.Count];
            long[] integerValues = new long[entity.Count];
            short[] qualities = new short[entity.Count];
            uint[] errors = new uint[entity.Count];

            for (int i = 0; i < entity.Count; i++)
            {
                ids[i] = entity.Data[i].Id;
                datetimes[i] = RTDBConvert.ConvertToSeconds(entity.Data[i].Time);
                // The float goes in the double column, and integerValues stays zero.
                doubleValues[i] = entity.Data[i].Value;
                qualities[i] = (short)entity.Data[i].Qualitie;
                milliseconds[i] = (short)entity.Data[i].Time.Millisecond;
            }
            uint result = HistorianFunctions.PutArchivedValues(_connection.Handler, out count, ids, datetimes, milliseconds, doubleValues, integerValues, qualities, errors);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return count;
        }

        [Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutCoorArchivedCollection(List<CoorData>) ")]
        public bool PutCoorArchivedValues(Entity<CoorData> entity)
        {
            // Same input checks as the other obsolete writers.
            if (entity.Count == 0 || entity.Data.Count == 0 || entity.Count != entity.Data.Count)
            {
                throw new RTDBException(RTDBError.GetError(4294901800));
            }
            int count = entity.Count;
            int[] ids = new int[entity.Count];
            int[] datetimes = new int[entity.Count];
            short[] milliseconds = new short[entity.Count];
            float[] xCoors = new float[entity.Count];
            float[] yCoors = new float[entity.Count];
            long[] integerValues = new long[entity.Count];
            short[] qualities = new short[entity.Count];
            uint[] errors = new uint[entity.Count];
            for (int i = 0; i < entity.Count; i++)
            {
                ids[i] = entity.Data[i].Id;
                datetimes[i] = RTDBConvert.ConvertToSeconds(entity.Data[i].Time);
                xCoors[i] = entity.Data[i].X;
                yCoors[i] = entity.Data[i].Y;
                qualities[i] = (short)entity.Data[i].Qualitie;
                milliseconds[i] = (short)entity.Data[i].Time.Millisecond;
                // Existing Error values go into errors before the call, as in
                // PutCoorArchivedCollection.
                errors[i] = entity.Data[i].Error;
            }

            uint result = HistorianFunctions.PutArchivedCoorValues(_connection.Handler, out count, ids, datetimes, milliseconds, xCoors, yCoors, qualities, errors);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            // Returns true on a zero result. The count written is not reported.
            return true;
        }

        [Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutBlobArchivedCollecdtion(List<BlobData>) ")]
        public int PutBlobArchivedValues(List<BlobData> entities)
        {
            // Null or empty input returns 0 without a native call.
            if (entities == null || entities.Count <= 0)
            {
                return 0;
            }
            int count = entities.Count;
            int[] ids = new int[count];
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            IntPtr[] blobs = new IntPtr[count];
            short[] blobLens = new short[count];
            short[] qualities = new short[count];
            uint[] errors = new uint[count];
            List<byte[]> bytes = new List<byte[]>();
            for (int i = 0; i < count; i++)
            {
                ids[i] = entities[i].Id;
                bytes.Add(entities[i].Value);
                blobLens[i] = (short)bytes[i].Length;
                datetimes[i] = RTDBConvert.ConvertToSeconds(entities[i].Time);
                blobs[i] = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * bytes[i].Length);
                milliseconds[i] = (short)entities[i].Time.Millisecond;
                qualities[i] = (short)entities[i].Qualitie;
                Marshal.Copy(bytes[i], 0, blobs[i], bytes[i].Length);
            }
            uint result = HistorianFunctions.PutArchivedBlobValues(_connection.Handler, out count, ids, datetimes, milliseconds, blobs, blobLens, qualities, errors);
            // Blocks are freed and each item's Error set from errors before the result check, so
            // the items carry their codes even when it throws.
            for (int i = 0; i < entities.Count; i++)
            {
                Marshal.FreeCoTaskMem(blobs[i]);
                entities[i].Error = errors[i];
            }
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return count;
        }

        [Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutStringArchivedCollection(List<StringData>) ")]
        public int PutStringArchivedValues(List<StringData> entities)
        {
            if (entities == null || entities.Count <= 0)
            {
                return 0;
            }
            int count = entities.Count;
            int[] ids = new int[count];
            int[] datetimes = new int[count];
            short[] milliseconds = new short[count];
            short[] strLens = new short[count];
            IntPtr[] values = new IntPtr[count];
            short[] qualities = new short[count];
            uint[] errors = new uint[count];
            List<byte[]> bytes = new List<byte[]>();

            for (int i = 0; i < count; i++)
            {
                ids[i] = entities[i].Id;
                bytes.Add(Encoding.Default.GetBytes(entities[i].Value));
                strLens[i] = (short)bytes[i].Length;
                datetimes[i] = RTDBConvert.ConvertToSeconds(entities[i].Time);
                values[i] = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * bytes[i].Length);
                qualities[i] = (short)entities[i].Qualitie;
                milliseconds[i] = (short)entities[i].Time.Millisecond;
                Marshal.Copy(bytes[i], 0, values[i], bytes[i].Length);
            }
            uint result = HistorianFunctions.PutArchivedBlobValues(_connection.Handler, out count, ids, datetimes, milliseconds, values, strLens, qualities, errors);
            // As in PutBlobArchivedValues, every block is freed and every item's Error set before
            // the result check.
            for (int i = 0; i < entities.Count; i++)
            {
                Marshal.FreeCoTaskMem(values[i]);
                entities[i].Error = errors[i];
            }

            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            return count;
        }

        [Obsolete("当前方法写的太难看了，建议使用 PutStringArchivedCollection(List<StringData>) ")]
        public int PutDateTimeArchivedValues(List<DateTimeData> entities, out List<DateTimeData> errorList)
        {
            // errorList is assigned first, so it is non-null on every return.
            errorList = new List<DateTimeData>();
            if (entities == null || entities.Count <= 0) return 0;
            int total = entities.Count;
            int count = total;
            var ids = new int[count];
            var datetimes = new int[count];
            var milliseconds = new short[count];
            var dateTimeValueLens = new short[count];
            var qualities = new short[count];
            var errors = new uint[count];
            var dateTimeValues = new IntPtr[count];
            for (int i = 0; i < total; i++)
            {
                var dateTimeData = entities[i];
                ids[i] = dateTimeData.Id;
                datetimes[i] = RTDBConvert.ConvertToSeconds(dateTimeData.Time);
                milliseconds[i] = (short)dateTimeData.Time.Millisecond;
                qualities[i] = (short)dateTimeData.Qualitie;
                string dtstr = dateTimeData.Value.ToString();
                // The length is the character count of the text, and StringToHGlobalAnsi adds a
                // NUL the length does not count.
                dateTimeValueLens[i] = (short)dtstr.Length;
                dateTimeValues[i] = Marshal.StringToHGlobalAnsi(dtstr);
            }
            uint result = HistorianFunctions.PutArchivedDateTimeValues(_connection.Handler, out count, ids, datetimes, milliseconds, dateTimeValues, dateTimeValueLens, qualities, errors);
            for (int i = 0; i < total; i++)
            {
                Marshal.FreeHGlobal(dateTimeValues[i]);
            }

            // The same extra code as the single DateTime writer is tolerated. Other non-zero codes
            // throw.
            if (result != 0 && result != 4294909959)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            // When every item is written, the per-item scan is skipped.
            if (count == total) return count;
            for (int i = 0; i < total; i++)
            {
                if (errors[i] == 0) continue;
                var item = entities[i];
                // Entries are copies of the failing inputs with their codes. The caller's items
                // are not modified.
                errorList.Add(new DateTimeData()
                {
                    Id = item.Id,
                    Time = item.Time,
                    Value = item.Value,
                    Qualitie = item.Qualitie,
                    Error = errors[i]
                });
            }
            return count;
        }

        #endregion

    }
}
