/*
 * Holds the integer ID and unsigned Error code shared by the classes that extend it.
 */
namespace Sellelio.DotNetSDK.Model.Base
{
  public class PropertyBase
  {
    private int __Id;
    private uint __Error;

    public int ID
    {
      get { return __Id; }
      set { __Id = value; }
    }

    public uint Error
    {
      get { return __Error; }
      set { __Error = value; }
    }
  }
}
