/*
 * Gives True the value 1 and False 2, so a default zero matches neither.
 */
namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 设备状态值(0:未改变)
    /// </summary>
    public enum BoolExtend
    {
        True = 1,
        False = 2
    }
}
