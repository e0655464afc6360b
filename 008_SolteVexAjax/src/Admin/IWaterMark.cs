using System.Collections.Generic;

namespace SolteVex.Ajax.Admin
{
    /// <summary>
    /// 水印处理接口
    /// </summary>
    public interface IWaterMark
    {
        #region 属性
        /// <summary>
        /// 当前包
        /// </summary>
        string CurrentOption { get; }

        /// <summary>
        /// 原图路径
        /// </summary>
        string SourceImagePath { get; set; }

        /// <summary>
        /// 设进
        /// </summary>
        string OptionImgList { set; }
        /// <summary>
        /// 获取水印版图
        /// </summary>
        string OptionImage { get; }
        /// <summary>
        /// 水印图
        /// </summary>
        string WaterImage { get; set; }
        #endregion

        #region 方法
        /// <summary>
        /// 执行单张图片的水印处理
        /// </summary>
        /// <returns>true成功，false失败</returns>
        bool Mark();

        /// <summary>
        /// 水印处理集合
        /// </summary>
        /// <param name="sourceImags">原图路径的集合 与 SourceImagePath的顺序保持一致</param>
        /// <returns></returns>
        bool Mark(List<string> sourceImags);
        #endregion
    }
}
