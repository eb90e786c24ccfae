/*
 * Holds one time-stamped sample whose value is a double, together with an Id, a DateTime, a short
 * Ms, a Quality and an unsigned error code, all stored as given.
 */
namespace Sellelio.DotNetSDK.Model.Data
{
    using System;

    public class FloatData
    {
        private int _Id;
        private DateTime _Time;
        private double _Value;
        /// <summary>
        /// Ms is a short, so it can hold -32768 to 32767, and no narrower range is checked.
        /// </summary>
        private short _Ms;
        private Quality _Qualitie;
        private uint _Error;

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

        public double Value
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
