/*
 * Adds two strings, TableTagName and TagName, both null until set, to the inherited ID and Error.
 */
namespace Sellelio.DotNetSDK.Model.Base
{
  public class PropertyPointTableTag:PropertyBase
  {
    private string __table;
    private string __TagName;

    public string TableTagName
    {
      get { return __table; }
      set { __table = value; }
    }

    public string TagName
    {
      get { return __TagName; }
      set { __TagName = value; }
    }
  }
}
