/*
 * Adds a DataType value to the inherited ID and Error.
 */
namespace Sellelio.DotNetSDK.Model.Base
{
  public class PropertyValueType:PropertyBase
  {
    private DataType __ValueType;

    public DataType Type
    {
      get { return __ValueType; }
      set { __ValueType = value; }
    }
  }
}
