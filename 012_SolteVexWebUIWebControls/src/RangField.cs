using System.ComponentModel;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// Range search options of CyteNex_SelectSearch: up to four "min,max" pairs of field ids.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]//展开类属性
    public class RangField
    {
        [DisplayName("范围一"), Description("第一组范围(最小值控件ID,最大值控件ID)"), NotifyParentProperty(true)]
        public string SearchOne
        {
            get { return searchOne; }
            set { searchOne = value; }
        }
        private string searchOne;

        [DisplayName("范围二"), Description("第二组范围(最小值控件ID,最大值控件ID)"), NotifyParentProperty(true)]
        public string SearchTwo
        {
            get { return searchTwo; }
            set { searchTwo = value; }
        }
        private string searchTwo;

        [DisplayName("范围三"), Description("第三组范围(最小值控件ID,最大值控件ID)"), NotifyParentProperty(true)]
        public string SearchThree
        {
            get { return searchThree; }
            set { searchThree = value; }
        }
        private string searchThree;

        [DisplayName("范围四"), Description("第四组范围(最小值控件ID,最大值控件ID)"), NotifyParentProperty(true)]
        public string SearchFour
        {
            get { return searchFour; }
            set { searchFour = value; }
        }
        private string searchFour;
    }
}
