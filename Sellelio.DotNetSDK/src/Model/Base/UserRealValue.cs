namespace Sellelio.DotNetSDK.Model.Base
{
    /// <summary>
    /// Picks one of the two user real fields. The values are 0-based positions, not the field
    /// indices INDEX_USERREAL1 and INDEX_USERREAL2.
    /// </summary>
    public enum UserRealValue
    {
        // define UserRealFirst (0)
    	UserRealFirst = 0,
        // define UserRealSecond (1)
    	UserRealSecond = 1
    }
}
