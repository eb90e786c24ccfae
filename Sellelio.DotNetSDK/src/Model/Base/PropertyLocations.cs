/*
 * Adds a single integer Location to the inherited ID and Error.
 */
namespace Sellelio.DotNetSDK.Model.Base
{
  public class PropertyLocations:PropertyBase
  {
    private int __Locations;

    public int Location
    {
      get { return __Locations; }
      set { __Locations = value; }
    }
  }
}
