/*
 * Describes one table by an int id, an int type code, a name and a description. All four are plain
 * read/write properties with no validation, so Name and Desc stay null until assigned.
 */
namespace Sellelio.DotNetSDK.Model.Base
{
    using System;

    public class Table
    {
        // Fields
        private int _Id;
        private int _Type;
        private string _Name;
        private string _Desc;

        // Properties
        public int Id
        {
            get => _Id;
            set => _Id = value;
        }

        public int Type
        {
            get => _Type;
            set => _Type = value;
        }

        public string Name
        {
            get => _Name;
            set => _Name = value;
        }

        public string Desc
        {
            get => _Desc;
            set => _Desc = value;
        }
    }
}
