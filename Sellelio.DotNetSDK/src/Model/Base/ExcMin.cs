/*
 * Adds one int value, Excmin, to the ID and Error inherited from PropertyBase.
 */
namespace Sellelio.DotNetSDK.Model.Base
{
  public class ExcMin:PropertyBase
  {
    private int __ExcMin;

    public int Excmin
    {
      get { return __ExcMin; }
      set { __ExcMin = value; }
    }
  }
}
