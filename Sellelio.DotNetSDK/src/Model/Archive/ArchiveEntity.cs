/*
 * Holds a path, a file name and an ArchiveState as plain mutable values, and each property reads
 * and writes its backing field directly with no checks or defaults.
 */
namespace Sellelio.DotNetSDK.Model.Archive
{
    using Sellelio.DotNetSDK.Model.Base;

    public class ArchiveEntity
    {
        private string _Path;
        private string _File;
        private ArchiveState _State;

        public string Path
        {
            get => _Path;
            set => _Path = value;
        }

        public string File
        {
            get => _File;
            set => _File = value;
        }

        public ArchiveState State
        {
            get => _State;
            set => _State = value;
        }
    }
}
