// Stand-in for Shove.Database.FieldDataCompareType (outside library, not served): how the values
// of a field compare when a list is sorted or filtered by it.
namespace Shove.Database
{
    public enum FieldDataCompareType
    {
        StringWithDefaultComparer = 0,
        Number = 1,
        Date = 2,
        Bool = 3
    }
}
