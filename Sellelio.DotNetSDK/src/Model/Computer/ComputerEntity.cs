/*
 * Carries only an unsigned Error code, which reads as zero until a value is assigned.
 */
namespace Sellelio.DotNetSDK.Model.Computer
{
    public  class ComputerEntity
    {
        private uint __Error;
        /// <summary>
        /// 错误
        /// </summary>
        public uint Error
        {
            get { return __Error; }
            set { __Error = value; }
        }
    }
}
