using System.Windows.Forms;

namespace TelviRen.SkinHelper
{
    /// <summary>
    /// 箭头样式
    /// </summary>
    public enum ThumbArrowDirection
    {
        /// <summary>
        /// 无箭头
        /// </summary>
        None,

        /// <summary>
        /// 左箭头
        /// </summary>
        Left,

        /// <summary>
        /// 右箭头
        /// </summary>
        Right,

        /// <summary>
        /// 上箭头
        /// </summary>
        Up,

        /// <summary>
        /// 下箭头
        /// </summary>
        Down,


        /// <summary>
        /// 左右箭头
        /// </summary>
        LeftRight,

        /// <summary>
        /// 上下箭头
        /// </summary>
        UpDown
    }
}
