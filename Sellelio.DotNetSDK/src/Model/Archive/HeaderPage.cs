/*
 * Mirrors a header record as a flat set of mutable fields: two int versions, a begin/end time pair
 * with separate int companions, six maintenance timestamps, four 64-bit size and capacity figures,
 * a run of byte fields, a file name and a checksum. Every property is a direct get/set over its
 * field. The class does no parsing, validation or conversion, so whatever fills it decides the
 * meaning and range of each value.
 */
namespace Sellelio.DotNetSDK.Model.Archive
{
    using System;

    public class HeaderPage
    {
        /// <summary>
        /// DbVer and DataVer are stored independently, and nothing here compares them or requires
        /// one to match the other.
        /// </summary>
        private int _DbVer;
        private int _DataVer;
        /// <summary>
        /// Begin and End have the companion int fields BeginMs and EndMs, which are set separately,
        /// and nothing keeps each pair consistent.
        /// </summary>
        private DateTime _Begin;
        private DateTime _End;
        private int _BeginMs;
        private int _EndMs;
        /// <summary>
        /// These six DateTime stamps have no ordering rule between them, and any stamp left unset
        /// reads as DateTime.MinValue.
        /// </summary>
        private DateTime _CreateTime;
        private DateTime _ModifyTime;
        private DateTime _MergeTime;
        private DateTime _ArrangeTime;
        private DateTime _ReindexTime;
        private DateTime _BackupTime;
        /// <summary>
        /// No relation among these four longs is enforced, so for example Size may hold a value
        /// larger than Capacity.
        /// </summary>
        private long _RatedCapacity;
        private long _Capacity;
        private long _Size;
        private long _ExCapacity;
        /// <summary>
        /// These are stored as byte rather than bool, so any value from 0 to 255 can be assigned,
        /// and the class does not restrict them to 0 or 1.
        /// </summary>
        private byte _IsMain;
        /// <summary>
        /// As a byte, PageSize can only hold 0 to 255, and the class does not scale or interpret
        /// it.
        /// </summary>
        private byte _PageSize;
        private byte _IdOrCount;
        private byte _AutoMerge;
        private byte _AutoArrange;
        private byte _Merged;
        private byte _Arranged;
        private byte _Reserved_1;
        /// <summary>
        /// FileName stays null until something assigns it.
        /// </summary>
        private string _FileName;
        /// <summary>
        /// The class only stores this value and neither computes nor checks it. Because it is a
        /// signed int, a 32-bit checksum above int.MaxValue appears negative when held here.
        /// </summary>
        private int _Crc32;
        private byte _Ids;

        public int DbVer
        {
            get => _DbVer;
            set => _DbVer = value;
        }

        public int DataVer
        {
            get => _DataVer;
            set => _DataVer = value;
        }

        public DateTime Begin
        {
            get => _Begin;
            set => _Begin = value;
        }

        public DateTime End
        {
            get => _End;
            set => _End = value;
        }

        public int BeginMs
        {
            get => _BeginMs;
            set => _BeginMs = value;
        }

        public int EndMs
        {
            get => _EndMs;
            set => _EndMs = value;
        }

        public DateTime CreateTime
        {
            get => _CreateTime;
            set => _CreateTime = value;
        }

        public DateTime ModifyTime
        {
            get => _ModifyTime;
            set => _ModifyTime = value;
        }

        public DateTime MergeTime
        {
            get => _MergeTime;
            set => _MergeTime = value;
        }

        public DateTime ArrangeTime
        {
            get => _ArrangeTime;
            set => _ArrangeTime = value;
        }

        public DateTime ReindexTime
        {
            get => _ReindexTime;
            set => _ReindexTime = value;
        }

        public DateTime BackupTime
        {
            get => _BackupTime;
            set => _BackupTime = value;
        }

        public long RatedCapacity
        {
            get => _RatedCapacity;
            set => _RatedCapacity = value;
        }

        public long Capacity
        {
            get => _Capacity;
            set => _Capacity = value;
        }

        public long Size
        {
            get => _Size;
            set => _Size = value;
        }

        public long ExCapacity
        {
            get => _ExCapacity;
            set => _ExCapacity = value;
        }

        public byte IsMain
        {
            get => _IsMain;
            set => _IsMain = value;
        }

        public byte PageSize
        {
            get => _PageSize;
            set => _PageSize = value;
        }

        public byte IdOrCount
        {
            get => _IdOrCount;
            set => _IdOrCount = value;
        }

        public byte AutoMerge
        {
            get => _AutoMerge;
            set => _AutoMerge = value;
        }

        public byte AutoArrange
        {
            get => _AutoArrange;
            set => _AutoArrange = value;
        }

        public byte Merged
        {
            get => _Merged;
            set => _Merged = value;
        }

        public byte Arranged
        {
            get => _Arranged;
            set => _Arranged = value;
        }

        public byte Reserved_1
        {
            get => _Reserved_1;
            set => _Reserved_1 = value;
        }

        public string FileName
        {
            get => _FileName;
            set => _FileName = value;
        }

        public int Crc32
        {
            get => _Crc32;
            set => _Crc32 = value;
        }

        public byte Ids
        {
            get => _Ids;
            set => _Ids = value;
        }
    }
}
