/*
 * Turns data from the native real-time database client into SDK model objects and back.
 * MethodConvert is built around one RTDBConnection. Its snapshot and tag-change methods take a
 * count and native pointers to parallel arrays, copy each array into a managed one with
 * Marshal.Copy, build entities, hand them to the connection's delegate and return 0. RTDBConvert
 * holds static helpers for the client's Sellelio_ types. Some convert between Unix-epoch seconds
 * or milliseconds and local DateTime values, using one UTC offset read when the type is
 * initialized. The others map point definitions field by field between the SDK classes and those
 * types.
 */
using Sellelio.DotNetSDK.Common;
using Sellelio.DotNetSDK.Model;
using Sellelio.DotNetSDK.Model.Base;
using Sellelio.DotNetSDK.Model.Data;
using System;
using RTDB.Data.Client;
using RTDB.Data.Client.Struct;
using System.Runtime.InteropServices;

namespace Sellelio.DotNetSDK.Util
{
    /// <summary>
    /// 方法转换类
    /// 说明:主要负责方法直接的调用转化
    /// </summary>
    internal class MethodConvert
    {
        /// <summary>
        /// Every converted batch is passed to this connection; it is set only in the constructor
        /// and is never null after it.
        /// </summary>
        RTDBConnection _connection; // 数据库连接对象



        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="connection">数据库连接</param>
        internal MethodConvert(RTDBConnection connection)
        {
            // Failing here lets the callbacks below use _connection without their own checks.
            if (connection == null)
                throw new RTDBException("连接不能为空");
            // After storing the connection the constructor also fills tagChangeCallback, so the
            // delegate is ready as soon as the object exists.
            _connection = connection;

            // 初始化订阅数据
            tagChangeCallback = new RTDB.Data.Client.Delegate.Gob_Tags_Change_Delegate(TagsChangeDelegateConvert);
        }

        /// <summary>
        /// 内部用的int的数据委托转换
        /// </summary>
        internal uint IntSubscribeSnapshotsConvert(int count, IntPtr ids, IntPtr datetimes, IntPtr ms, IntPtr values, IntPtr states, IntPtr qualities, IntPtr errors)
        {
            // Receives one batch of int snapshots as seven parallel native arrays of count
            // elements each. Every pointer must reference at least count items of the matching
            // element type, because Marshal.Copy reads exactly that many. A count of 0 still calls
            // the connection's handler with an empty entity. A negative count makes the array
            // allocations throw OverflowException.
            Entity<IntData> entity = new Entity<IntData>();
            int[] idArr = new int[count];
            int[] dateArr = new int[count];
            short[] msArr = new short[count];
            double[] valueArr = new double[count];
            long[] stateArr = new long[count];
            short[] qualityArr = new short[count];
            int[] errorArr = new int[count];

            // Element sizes follow the managed array types: 4-byte ids, times and errors, 2-byte
            // ms and qualities, 8-byte values and states.
            System.Runtime.InteropServices.Marshal.Copy(ids, idArr, 0, count);
            System.Runtime.InteropServices.Marshal.Copy(datetimes, dateArr, 0, count);
            System.Runtime.InteropServices.Marshal.Copy(ms, msArr, 0, count);
            System.Runtime.InteropServices.Marshal.Copy(values, valueArr, 0, count);
            System.Runtime.InteropServices.Marshal.Copy(states, stateArr, 0, count);
            System.Runtime.InteropServices.Marshal.Copy(qualities, qualityArr, 0, count);
            System.Runtime.InteropServices.Marshal.Copy(errors, errorArr, 0, count);
            for (int i = 0; i < count; i++)
            {
                // For int points Value is taken from the states array, and valueArr is copied but
                // not read here. Time holds whole seconds, with Ms kept as its own field beside
                // it. Example: dateArr 3600 and msArr 250 with a +8 hour offset give Time 09:00:00
                // on the epoch day and Ms 250.
                entity.Data.Add(new IntData()
                {
                    Id = idArr[i],
                    Time = RTDBConvert.ConvertToDateTime(dateArr[i]),
                    Ms = msArr[i],
                    Value = stateArr[i],
                    Qualitie = (Quality)qualityArr[i],
                    Error = (uint)errorArr[i]
                });
                entity.Count = entity.Data.Count;
            }
            // Count ends up equal to count whether or not the loop ran, so an empty batch reports
            // 0.
            entity.Count = count;
            // The connection handler runs before 0 is returned, so its work happens inside the
            // native callback.
            _connection.IntDataChangeDelegate(entity);
            return 0;
        }

        /// <summary>
        /// 内部用的float的数据委托转换
        /// </summary>
        internal uint FloatSubscribeSnapshotsConvert(int count, IntPtr ids, IntPtr datetimes, IntPtr ms, IntPtr values, IntPtr states, IntPtr qualities, IntPtr errors)
        {
            Entity<FloatData> entity = new Entity<FloatData>();
            int[] idArr = new int[count];
            int[] dateArr = new int[count];
            short[] msArr = new short[count];
            double[] valueArr = new double[count];
            long[] stateArr = new long[count];
            short[] qualityArr = new short[count];
            int[] errorArr = new int[count];

            System.Runtime.InteropServices.Marshal.Copy(ids, idArr, 0, count);
            System.Runtime.InteropServices.Marshal.Copy(datetimes, dateArr, 0, count);
            System.Runtime.InteropServices.Marshal.Copy(ms, msArr, 0, count);
            System.Runtime.InteropServices.Marshal.Copy(values, valueArr, 0, count);
            System.Runtime.InteropServices.Marshal.Copy(states, stateArr, 0, count);
            System.Runtime.InteropServices.Marshal.Copy(qualities, qualityArr, 0, count);
            System.Runtime.InteropServices.Marshal.Copy(errors, errorArr, 0, count);
            for (int i = 0; i < count; i++)
            {
                // Same mapping as the int version, except that Value comes from the values array
                // of doubles and states is left unread.
                entity.Data.Add(new FloatData()
                {
                    Id = idArr[i],
                    Time = RTDBConvert.ConvertToDateTime(dateArr[i]),
                    Ms = msArr[i],
                    Value = valueArr[i],
                    Qualitie = (Quality)qualityArr[i],
                    Error = (uint)errorArr[i]
                });
                entity.Count = entity.Data.Count;
            }

            // As in the int version, Count equals count after the loop, and the float handler is
            // called even for an empty batch.
            entity.Count = count;
            _connection.FloatDataChangeDelegate(entity);
            return 0;
        }




        /// <summary>
        /// 内部标签改变委托转换方法
        /// </summary>
        internal uint TagsChangeDelegateConvert(int count, IntPtr ids, int what)
        {
            // what is cast straight to TagChangeReason; a number with no named member still yields
            // an enum value and raises no error.
            TagChangeReason tagChangeReason = (TagChangeReason)what;
            int[] idsArr = new int[count];
            // Copies count ids from the native buffer; the array goes to the connection together
            // with the reason, and 0 is returned.
            System.Runtime.InteropServices.Marshal.Copy(ids, idsArr, 0, count);

            _connection.TagsChangeDelegate(idsArr, tagChangeReason);
            return 0;
        }

        /// <summary>
        /// Holds a delegate bound to TagsChangeDelegateConvert; as a field it stays reachable for
        /// as long as this MethodConvert object is.
        /// </summary>
        public RTDB.Data.Client.Delegate.Gob_Tags_Change_Delegate tagChangeCallback;

    }


    /// <summary>
    /// 数据类型转换
    /// </summary>
    public class RTDBConvert
    {
        /// <summary>
        /// Read once, when the type is initialized, from the offset at that moment. Every
        /// conversion below adds or subtracts this same value, whatever the date being converted.
        /// </summary>
        private static TimeSpan utcOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
        /// <summary>
        /// 1970-1-1 起始计时的秒数 转换成日期
        /// </summary>
        /// <param name="second">起始计时秒数</param>
        /// <returns>日期</returns>
        public static DateTime ConvertToDateTime(int second)
        {
            // An int argument selects this seconds overload and a long selects the millisecond one
            // below, so 1000 means 1000 seconds here but one second there. Example: 3600 with a +8
            // hour offset gives 09:00 on the epoch day. The result has Kind Unspecified.
            return new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(second) + utcOffset;
        }

        /// <summary>
        /// 日期转换成1970-1-1到现在的秒数
        /// </summary>
        /// <param name="dateTime">日期</param>
        /// <returns>到现在的秒数</returns>
        public static int ConvertToSeconds(DateTime dateTime)
        {
            // Reverse of the seconds overload of ConvertToDateTime: 09:00 on the epoch day with a
            // +8 hour offset gives 3600. Integer division of ticks truncates toward zero and drops
            // sub-second parts. Convert.ToInt32 throws OverflowException once the result leaves
            // the int range, about 68 years either side of the epoch.
            return System.Convert.ToInt32((dateTime - new DateTime(1970, 1, 1, 0, 0, 0) - utcOffset).Ticks / TimeSpan.TicksPerSecond);
        }

        /// <summary>
        /// 日期转换为1970-1-1到现在的毫秒数
        /// </summary>
        /// <param name="dateTime">时间</param>
        /// <returns>1970-1-1到现在的毫秒数</returns>
        public static long ConvertToMsSeconds(DateTime dateTime)
        {
           // Ticks divided by TicksPerMillisecond give whole milliseconds and drop anything smaller. For
           // example, 15,000 ticks past the epoch give 1.
           return System.Convert.ToInt64((dateTime - new DateTime(1970, 1, 1, 0, 0, 0) - utcOffset).Ticks / TimeSpan.TicksPerMillisecond);
        }

        /// <summary>
        /// 毫秒数转换为日期
        /// </summary>
        public static DateTime ConvertToDateTime(long msSecond)
        {
            // Reverse of ConvertToMsSeconds. Example: 1500 gives the epoch plus 1.5 seconds plus
            // utcOffset.
            return new DateTime(1970, 1, 1, 0, 0, 0).AddMilliseconds(msSecond) + utcOffset;
        }

        /// <summary>
        /// 转换至结构
        /// </summary>
        internal static Sellelio_Point ConvertToBasePoint(BasePoint fullPoint)
        {
            // A null point yields a newly constructed Sellelio_Point with none of the mapped
            // fields assigned, rather than an exception.
            if (fullPoint == null)
                return new Sellelio_Point();

            // Fields are copied one for one. DataType is stored as its int value, and AlarmIndex,
            // CalcIndex and ScanIndex are cast to uint and MicroSecond and Mirror to byte to fit
            // the client type.
            return new Sellelio_Point()
            {
                id = fullPoint.Id,
                tag = fullPoint.Tag,
                type = (int)fullPoint.DataType,
                table = fullPoint.TableId,
                desc = fullPoint.Desc,
                unit = fullPoint.Unit,
                archive = fullPoint.Archive,
                digits = fullPoint.Digits,
                shutdown = fullPoint.ShutDown,
                lowlimit = fullPoint.LowLimit,
                highlimit = fullPoint.HighLimit,
                step = fullPoint.Step,
                typical = fullPoint.Typical,
                compress = fullPoint.Compress,
                compdev = fullPoint.Compdev,
                comptimemax = fullPoint.CompTimeMax,
                comptimemin = fullPoint.CompTimeMin,
                compdevpercent = fullPoint.CompdevPercent,
                excdev = fullPoint.Excdev,
                excdevpercent = fullPoint.ExcdevPercent,
                exctimemax = fullPoint.ExcTimeMax,
                exctimemin = fullPoint.ExcTimeMin,
                classof = fullPoint.Classof,
                alarmindex = (uint)fullPoint.AlarmIndex,
                calcindex = (uint)fullPoint.CalcIndex,
                changedate = fullPoint.ChangeDate,
                changer = fullPoint.Changer,
                createdate = fullPoint.CreateDate,
                creator = fullPoint.Creator,
                microsecond=(byte)fullPoint.MicroSecond,
                mirror = (byte)fullPoint.Mirror,
                padding = fullPoint.Padding,
                scanindex = (uint)fullPoint.ScanIndex,
                table_dot_tag = fullPoint.TableDotTag
            };
        }

        /// <summary>
        /// 转换至实体
        /// </summary>
        internal static BasePoint ConvertToBasePoint(Sellelio_Point point)
        {
            // Inverse of the mapping above, with no null check on this side. type is cast back to
            // DataType and the uint indexes back to int.
            return new BasePoint()
            {
                Id = point.id,
                Tag = point.tag,
                DataType = (DataType)point.type,
                TableId = point.table,
                Desc = point.desc,
                Unit = point.unit,
                Archive = point.archive,
                Digits = point.digits,
                ShutDown = point.shutdown,
                LowLimit = point.lowlimit,
                HighLimit = point.highlimit,
                Step = point.step,
                Typical = point.typical,
                Compress = point.compress,
                Compdev = point.compdev,
                CompTimeMax = point.comptimemax,
                CompTimeMin = point.comptimemin,
                CompdevPercent = point.compdevpercent,
                Excdev = point.excdev,
                ExcdevPercent = point.excdevpercent,
                ExcTimeMax = point.exctimemax,
                ExcTimeMin = point.exctimemin,
                Classof = point.classof,
                AlarmIndex = (int)point.alarmindex,
                CalcIndex = (int)point.calcindex,
                ChangeDate = point.changedate,
                Changer = point.changer,
                CreateDate = point.createdate,
                Creator = point.creator,
                MicroSecond = point.microsecond,
                Mirror = point.mirror,
                Padding = point.padding,
                ScanIndex = (int)point.scanindex,
                TableDotTag = point.table_dot_tag
            };
        }

        /// <summary>
        /// 转换为点
        /// </summary>
        internal static ScanPoint ConvertToScanPoint(Sellelio_ScanPoint point)
        {
            // Copies the eight scan fields with no conversion.
            return new ScanPoint()
            {
                Id = point.id,
                Instrument = point.instrument,
                Locations = point.locations,
                Padding = point.padding,
                Scan = point.scan,
                Source = point.source,
                UserInts = point.userints,
                UserReals = point.userreals
            };
        }

        /// <summary>
        /// 转换为结构
        /// </summary>
        internal static Sellelio_ScanPoint ConvertToScanPoint(ScanPoint point)
        {
            // Null gives a new Sellelio_ScanPoint without any mapped field set.
            if (point == null)
                return new Sellelio_ScanPoint();
            return new Sellelio_ScanPoint()
            {
                id = point.Id,
                instrument = point.Instrument,
                locations = point.Locations,
                padding = point.Padding,
                scan = point.Scan,
                source = point.Source,
                userints = point.UserInts,
                userreals = point.UserReals
            };
        }

        /// <summary>
        /// 转换为点
        /// </summary>
        internal static ClacPoint ConvertToCalcPoint(Sellelio_CalcPoint point)
        {
            // Maps the five calculation fields one for one into ClacPoint.
            return new ClacPoint()
            {
                Id = point.id,
                Equation = point.equation,
                Period = point.period,
                Timecopy = point.timecopy,
                Trigger = point.trigger
            };
        }

        /// <summary>
        /// 转换为结构
        /// </summary>
        internal static Sellelio_CalcPoint ConvertToCalcPoint(ClacPoint point)
        {
            // Null gives a new Sellelio_CalcPoint without any mapped field set.
            if (point == null)
                return new Sellelio_CalcPoint();

            return new Sellelio_CalcPoint()
            {
                id = point.Id,
                equation = point.Equation,
                period = point.Period,
                timecopy = point.Timecopy,
                trigger = point.Trigger
            };
        }

        /// <summary>
        /// 转换为点
        /// </summary>
        internal static ClacPoint ConvertToCalcPoint(Sellelio_MaxCalcPoint point)
        {
            // Same five fields as the Sellelio_CalcPoint overload, except that the client type
            // names its id property Id.
            return new ClacPoint()
            {
                Id = point.Id,
                Equation = point.equation,
                Period = point.period,
                Timecopy = point.timecopy,
                Trigger = point.trigger
            };
        }

        /// <summary>
        /// 转换为结构
        /// </summary>
        internal static Sellelio_MaxCalcPoint ConvertToMaxCalcPoint(ClacPoint point)
        {
            // This method needs its own name because a second ConvertToCalcPoint(ClacPoint) that
            // differed only in return type would not compile. Null gives a new empty
            // Sellelio_MaxCalcPoint.
            if (point == null)
                return new Sellelio_MaxCalcPoint();

            return new Sellelio_MaxCalcPoint()
            {
                Id = point.Id,
                equation = point.Equation,
                period = point.Period,
                timecopy = point.Timecopy,
                trigger = point.Trigger
            };
        }




    }
}
