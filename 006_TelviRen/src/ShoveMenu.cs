namespace TelviRen
{
    #region 公共

    /// <summary>
    /// 控件状态
    /// </summary>
    public enum ControlState
    {
        /// <summary>
        /// 一般状态
        /// </summary>
        Normal = 0,
        /// <summary>
        /// 经过状态
        /// </summary>
        Hover = 1,
        /// <summary>
        /// 按下状态
        /// </summary>
        Pressed = 2,
        /// <summary>
        /// 相应
        /// </summary>
        Focused = 3
    }

    /// <summary>
    /// 绘制样式
    /// </summary>
    public enum DrawStyle
    {
        /// <summary>
        /// 不绘制
        /// </summary>
        None = 0,
        /// <summary>
        /// 图片
        /// </summary>
        Img = 1,
        /// <summary>
        /// 绘制
        /// </summary>
        Draw = 2
    }

    /// <summary>
    /// 圆角样式
    /// </summary>
    public enum RoundStyle
    {
        /// <summary>
        /// 无圆角
        /// </summary>
        None = 0,
        /// <summary>
        /// 四角
        /// </summary>
        All = 1,
        /// <summary>
        /// 左侧
        /// </summary>
        Left = 2,
        /// <summary>
        /// 右侧
        /// </summary>
        Right = 3,
        /// <summary>
        /// 顶部
        /// </summary>
        Top = 4,
        /// <summary>
        /// 底部
        /// </summary>
        Bottom = 5,
        /// <summary>
        /// 左下角
        /// </summary>
        BottomLeft = 6,
        /// <summary>
        /// 右下角
        /// </summary>
        BottomRight = 7
    }

    #endregion
}
