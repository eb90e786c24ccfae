/*
 * Zero-based positions for the five location fields, from first to fifth.
 */
namespace Sellelio.DotNetSDK.Model.Base
{
    public enum LocationValue
    {
        LocationFirst = 0,
        LocationSecond =1,
        LocationThird =2,
        LocationFourth =3,
        LocationFifth =4,
    }
}
