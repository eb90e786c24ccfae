/*
 * Holds one time-stamped sample whose value is a string, together with an Id, a DateTime, a short
 * Ms, a Quality and an unsigned error code.
 */
namespace Sellelio.DotNetSDK.Model.Data
{
    using System;

    public class StringData
    {
        private int _Id;
        private DateTime _Time;
        private short _Ms;
        /// <summary>
        /// Value stays null until assigned, and no empty-string default is applied here.
        /// </summary>
        private string _Value;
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

        public short Ms
        {
            get => _Ms;
            set => _Ms = value;
        }

        public string Value
        {
            get => _Value;
            set => _Value = value;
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
