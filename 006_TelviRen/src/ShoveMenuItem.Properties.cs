/*
 * Four states; NoStop takes value 3, where ControlState has Focused.
 */
using System.Windows.Forms;

// 属性相关
namespace TelviRen
{
    #region 枚举

    public enum StopStates
    {
        Normal = 0,
        Hover = 1,
        Pressed = 2,
        NoStop = 3
    }

    #endregion
}
