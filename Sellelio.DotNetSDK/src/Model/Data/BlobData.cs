/*
 * Holds one time-stamped sample whose value is a raw byte array, together with an Id, a DateTime,
 * a short Ms, a Quality and an unsigned error code.
 */
namespace Sellelio.DotNetSDK.Model.Data
{
    using System;

    public class BlobData
    {
        private int _Id;
        private DateTime _Time;
        private short _Ms;
        private byte[] _Value;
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

        /// <summary>
        /// The setter keeps the array reference it is given, so later changes to that array show
        /// through here. The value is null until set.
        /// </summary>
        public byte[] Value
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
