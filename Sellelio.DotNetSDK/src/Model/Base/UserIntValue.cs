namespace Sellelio.DotNetSDK.Model.Base
{
    /// <summary>
    /// Picks one of the two user integer fields. The values are 0-based positions, not the field
    /// indices INDEX_USERINT1 and INDEX_USERINT2.
    /// </summary>
    public enum UserIntValue
    {
        // define UserIntFirst (0)
        UserIntFirst = 0,
        // define UserIntSecond (1)
        UserIntSecond = 1,
    }
}
