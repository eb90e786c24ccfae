/*
 * Holds one timestamped X,Y sample for a point id, with a millisecond part, a quality and an error
 * code.
 */
using Sellelio.DotNetSDK.Model.Base;
using System;

namespace Sellelio.DotNetSDK.Model.Data
{
    public class CoorData
    {
        private int id;
        private DateTime time;
        /// <summary>
        /// Ms is a short carried beside Time. Nothing here folds it into Time or limits it to
        /// 0-999.
        /// </summary>
        private short ms;
        private float x;
        private float y;
        private Quality qualitie;
        private uint error;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public DateTime Time
        {
            get { return time; }
            set { time = value; }
        }
        public short Ms
        {
            get { return ms; }
            set { ms = value; }
        }

        public float X
        {
            get { return x; }
            set { x = value; }
        }

        public float Y
        {
            get { return y; }
            set { y = value; }
        }

        public Quality Qualitie
        {
            get { return qualitie; }
            set { qualitie = value; }
        }

        public uint Error
        {
            get { return error; }
            set { error = value; }
        }

        public override string ToString()
        {
            // Joins X and Y with a comma using current-culture float formatting. X 1.5 and Y 2
            // give "1.5,2" where the decimal separator is a point, but a comma-decimal culture
            // yields "1,5,2".
            return X + "," + Y;
        }
    }
}
