/*
 * Holds one time-stamped sample whose value is a 64-bit integer, together with an Id, a DateTime,
 * a short Ms, a Quality and an unsigned error code.
 */
namespace Sellelio.DotNetSDK.Model.Data
{
    using System;

    public class IntData
    {
        // Fields
        private int _Id;
        private DateTime _Time;
        /// <summary>
        /// Because Value is a long, the full 64-bit range fits without truncation.
        /// </summary>
        private long _Value;
        private short _Ms;
        private Quality _Qualitie;
        /// <summary>
        /// Error is unsigned, so it can never be negative, and an unset instance reads 0.
        /// </summary>
        private uint _Error;

        // Properties
        public int Id
        {
            get => _Id;
            set => _Id = value;
        }

        public DateTime Time
        {
            get => _Time;
            set => _Time = value;
        }

        public long Value
        {
            get => _Value;
            set => _Value = value;
        }

        public short Ms
        {
            get => _Ms;
            set => _Ms = value;
        }

        public Quality Qualitie
        {
            get => _Qualitie;
            set => _Qualitie = value;
        }

        public uint Error
        {
            get => _Error;
            set => _Error = value;
        }
    }
}
