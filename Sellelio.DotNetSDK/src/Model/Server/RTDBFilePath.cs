/*
 * Describes one file-system entry: its path, whether it is a directory, three timestamps and a
 * 64-bit size, all stored as given.
 */
namespace Sellelio.DotNetSDK.Model.Server
{
    using System;

    public class RTDBFilePath
    {
        private string _Path;
        /// <summary>
        /// IsDir is a short rather than a bool, so any value in the short range can be stored, and
        /// this class gives no meaning to particular nonzero values.
        /// </summary>
        private short _IsDir;
        private DateTime _Actiontime;
        private DateTime _Createtime;
        private DateTime _Modifytime;
        /// <summary>
        /// Size is a long, and nothing here relates it to IsDir or prevents negative values.
        /// </summary>
        private long _Size;

        public string Path
        {
            get => _Path;
            set => _Path = value;
        }

        public short IsDir
        {
            get => _IsDir;
            set => _IsDir = value;
        }

        public DateTime Actiontime
        {
            get => _Actiontime;
            set => _Actiontime = value;
        }

        public DateTime Createtime
        {
            get => _Createtime;
            set => _Createtime = value;
        }

        public DateTime Modifytime
        {
            get => _Modifytime;
            set => _Modifytime = value;
        }

        public long Size
        {
            get => _Size;
            set => _Size = value;
        }
    }
}
