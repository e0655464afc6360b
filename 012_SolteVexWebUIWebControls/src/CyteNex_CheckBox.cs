namespace SolteVex.Web.UI.WebControls
{
	using System.ComponentModel;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>
	/// Check box of a form whose checked state is saved to the field BindField.
	/// </summary>
	[ToolboxData("<{0}:CyteNex_CheckBox runat=server></{0}:CyteNex_CheckBox>")]
	public class CyteNex_CheckBox : CheckBox
	{
		private string _BindField=string.Empty;
		[Description("提交表单时,将数据提交到其对应的数据表的字段名"),Category("自定义属性"),NotifyParentProperty(true),Browsable(true),DisplayName("提交数据到表字段名")]
		public string BindField
		{
			get
			{
				return _BindField;
			}
			set
			{
				_BindField=value;
			}
		}
	}
}
