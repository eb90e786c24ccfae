/*
 * Carries summary statistics for one time window: maximum, minimum, total, two averages, a sample
 * count and an unsigned error code, bounded by StartTime and EndTime. Every value is stored
 * exactly as assigned.
 */
namespace Sellelio.DotNetSDK.Model.Historian
{
    using Sellelio.DotNetSDK.Model.Base;
    using System;

    public class SummaryEntity
    {
        // Fields
        private double _Max;
        private double _Min;
        private double _Total;
        /// <summary>
        /// Nothing here derives CalcAvg or PowerAvg from Total and Count. For example, setting
        /// Total to 10 and Count to 4 leaves CalcAvg at 0 rather than 2.5 until a caller sets it.
        /// </summary>
        private double _CalcAvg;
        private double _PowerAvg;
        private DateTime _StartTime;
        private DateTime _EndTime;
        private int _Count;
        private uint _Error;

        // Constructors
        public SummaryEntity()
        {
        }

        /// <summary>
        /// This constructor sets only StartTime and EndTime, through their properties. The
        /// statistics stay at 0, and it does not check that startTime precedes endTime.
        /// </summary>
        public SummaryEntity(DateTime startTime, DateTime endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
        }

        // Properties
        public double Max
        {
            get => _Max;
            set => _Max = value;
        }

        public double Min
        {
            get => _Min;
            set => _Min = value;
        }

        public double Total
        {
            get => _Total;
            set => _Total = value;
        }

        public double CalcAvg
        {
            get => _CalcAvg;
            set => _CalcAvg = value;
        }

        public double PowerAvg
        {
            get => _PowerAvg;
            set => _PowerAvg = value;
        }

        public DateTime StartTime
        {
            get => _StartTime;
            set => _StartTime = value;
        }

        public DateTime EndTime
        {
            get => _EndTime;
            set => _EndTime = value;
        }

        /// <summary>
        /// Count is a signed int that is never validated, so it can be negative or 0 even when
        /// other statistics are set.
        /// </summary>
        public int Count
        {
            get => _Count;
            set => _Count = value;
        }

        public uint Error
        {
            get => _Error;
            set => _Error = value;
        }
    }
}
