namespace SolteVex.Ajax.Admin
{
    /// <summary>
    /// IEquelData
    /// </summary>
    public interface IEquelData
    {
        /// <summary>
        /// Gets or sets the PC type id.
        /// </summary>
        /// <value>The PC type id.</value>
        int PCTypeId { get; set; }

        /// <summary>
        /// Gets or sets the weixin type id.
        /// </summary>
        /// <value>The weixin type id.</value>
        int WeixinTypeId { get; set; }

        /// <summary>
        /// 是否平等设备
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <returns></returns>
        bool IsEquelDevice(int dataType);

        /// <summary>
        /// 是否为溢出指令
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <returns></returns>
        bool IsOverDevice(int dataType);
    }
}
