using System.Collections.Generic;

/// <summary>
/// IWaterMark 接口
/// </summary>
public interface IWaterMark {
    /// <summary>
    /// 目前的水印类型
    /// </summary>
    string CurrentOption { get; }

    /// <summary>
    /// 图片源目录
    /// </summary>
    string SourceImagePath { get; set; }
    /// <summary>
    /// 图片配置类型
    /// </summary>
    string OptionImgList { set; }
    /// <summary>
    /// 目前配置图片
    /// </summary>
    string OptionImage { get; }

    /// <summary>
    /// 配置图片
    /// </summary>
    string WaterImage { get; set; }

    /// <summary>
    /// 保存图片
    /// </summary>
    /// <returns></returns>
    bool Mark();

    /// <summary>
    /// 保存多个图片
    /// </summary>
    /// <param name="sourceImags">资源路径</param>
    /// <returns>返回提示信息</returns>
    bool Mark(List<string> sourceImags);

    
}

/// <summary>
/// 水印类型
/// </summary>
public enum MarkType
{
    /// <summary>
    /// 文字水印
    /// </summary>
    Text = 0,
    /// <summary>
    /// 图片水印
    /// </summary>
    Image = 1,
}
