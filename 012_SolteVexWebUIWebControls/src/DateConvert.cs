/*
 * A string converter that gives a property grid a fixed drop-down list of date layouts for a
 * string property.
 */
namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// 日期转换实例
    /// </summary>
    public class DateConvert : System.ComponentModel.StringConverter
    {
        /// <summary>
        /// 获取此对象是否支持一组标准值.
        /// </summary>
        /// <param name="context">操作租</param>
        /// <returns>若为 true,表示支持,否则为 false.</returns>
        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Returning true makes the grid show the list; GetStandardValuesExclusive is not
            // overridden and stays false, so typed text outside the list is still accepted.
            return true;
        }
        /// <summary>
        /// 获取一组共享的、称为标准值的值。
        /// </summary>
        /// <param name="context">操作租</param>
        /// <returns>一个 System.ComponentModel.TypeConverter.StandardValuesCollection，它包含一组可在此对象中使用的标准值。</returns>
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(
            System.ComponentModel.ITypeDescriptorContext context)
        {
            // The context is ignored, and a new collection of the same twelve samples, one day
            // written in different layouts, is built on each call; they remain strings and are
            // never parsed as dates here.
            return new System.ComponentModel.TypeConverter.StandardValuesCollection(new string[]{
				"74/3/7", 
                "1974年3月7日", 
				"03/07/1974",
				"3/7/74", 
				"1974-03-07",
				"7/3/74", 
				"7/03/74", 
				"07.03.1974",
				"07.03.74",
				"7-03-1974",
				"07-mar-1974",
				"7-mar-74"});
        }
    }
}
