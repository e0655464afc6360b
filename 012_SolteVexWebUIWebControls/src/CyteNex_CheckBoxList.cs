/*
 * Check box list whose items are rebuilt from comma-separated GroupText each time it is set, with
 * each item's text and value being the same string. SelectedText and SelectedValue read the
 * checked items as one comma-joined string. Setting either property checks exactly the items whose
 * text or value is in the given list.
 */
namespace SolteVex.Web.UI.WebControls
{
	using System;
	using System.ComponentModel;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>
	/// Check box list of a form: the choices come from GroupText ("A,B,C"), the checked ones are
	/// read and set as comma separated text (SelectedText) or values (SelectedValue).
	/// </summary>
	[ToolboxData("<{0}:CyteNex_CheckBoxList runat=server></{0}:CyteNex_CheckBoxList>")]
	public class CyteNex_CheckBoxList : CheckBoxList
	{
		#region "自定义属性"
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

		private string _DisplayName=string.Empty;
		[Browsable(true),
		 Category("自定义属性"),
		 DisplayName("发送邮件时此字段的名字/名称"),
		 Description("发送邮件时此字段的名字/名称"),
		 NotifyParentProperty(true)]
		public string DisplayName
		{
			get
			{
				return this._DisplayName;
			}
			set
			{
				this._DisplayName = value;
			}
		}

		private string _GroupText = string.Empty;
		/// <summary>
		/// 设置多选组显示文本
		/// </summary>
		[DisplayName("显示文本"),
		 Description("以“,”分开,多选组显示的文本"),
		 NotifyParentProperty(true),
		 Browsable(true),
		 Category("自定义属性")]
		public string GroupText
		{
			get
			{
				return _GroupText;
			}
			set
			{
				_GroupText = value;
				// Setting GroupText clears the items and their checked state, so set it before
				// SelectedText or SelectedValue or the selection is lost.
				InitItems();
			}
		}

		/// <summary>
		/// 获取或设置选中项的文本,多个以“,”分隔
		/// </summary>
		[Browsable(false), DisplayName("选定项文本"), Description("获取或设置选中项的文本,多个以“,”分隔"), Category("自定义属性"), NotifyParentProperty(true)]
		public string SelectedText
		{
			get
			{
				return Join(false);
			}
			set
			{
				Select(value, false);
			}
		}

		/// <summary>
		/// 获取或设置选中项的值,多个以“,”分隔
		/// </summary>
		[Browsable(false)]
		public override string SelectedValue
		{
			get
			{
				return Join(true);
			}
			set
			{
				Select(value, true);
			}
		}
		#endregion

		#region "私有方法"
		/// <summary>
		/// Rebuilds the items from GroupText, text and value being the same string.
		/// </summary>
		private void InitItems()
		{
			Items.Clear();
			if(string.IsNullOrEmpty(GroupText))
			{
				return;
			}
			// Parts are not trimmed and empty parts are kept: "A,,B" gives three items, the middle
			// one empty, and "A, B" gives " B".
			foreach(string text in GroupText.Split(','))
			{
				Items.Add(new ListItem(text,text,true));
			}
		}

		private string Join(bool byValue)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach(ListItem item in Items)
			{
				if(item.Selected)
				{
					// Example: items A, B, C with A and C checked give "A,C"; with none checked
					// the result is "".
					sb.Append(sb.Length == 0 ? "" : ",").Append(byValue ? item.Value : item.Text);
				}
			}
			return sb.ToString();
		}

		private void Select(string value, bool byValue)
		{
			// A null or empty value unchecks every item. Matching is exact and case-sensitive, so
			// " B" does not match an item "B".
			string[] parts = (value ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			foreach(ListItem item in Items)
			{
				// Items not listed are unchecked, so this replaces the selection rather than
				// adding to it.
				item.Selected = Array.IndexOf(parts, byValue ? item.Value : item.Text) >= 0;
			}
		}
		#endregion
	}
}
