/*
 * Extends RadioButtonList so its buttons come from one of three sources: a comma-separated
 * GroupText, a query parsed from DataSourceString, or navigation column data described by the
 * nested DS settings. GroupText buttons are rebuilt in OnInit and again in Render, and they
 * replace any other items. When rebuilt, they keep the current selection or fall back to
 * DefaultCheckedIndex. The two data sources are bound only on the first request in OnLoad, with
 * DataSourceString taking precedence over DS, and each row becomes an item whose text and value
 * come from the fields named by ItemText and ItemValue. Render also writes FoundField and the
 * compare way as HTML attributes next to a type marker.
 */
namespace SolteVex.Web.UI.WebControls
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using SolteVex.Site.Business.Navigate.Base;
	using SolteVex.Site.Business.Navigate.Public;

	/// <summary>
	/// CyteNex_RadioList 的摘要说明。
	/// </summary>
	[ToolboxData("<{0}:CyteNex_RadioList runat=server></{0}:CyteNex_RadioList>")]
	public class CyteNex_RadioList : RadioButtonList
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

		private string _DataSourceString=string.Empty;
		[Browsable(false),
		Category("自定义属性"),
		Description("设置数据源绑定条件"),
		DisplayName("数据源"),
		Editor(typeof(DataBindEditor), typeof(UITypeEditor)),
		DefaultValue("")]
		public virtual string DataSourceString
		{
			get
			{
				return _DataSourceString;
			}
			set
			{
				_DataSourceString = value;
			}
		}
		private string _ItemText = string.Empty;
		/// <summary>
		/// 设置控件显示文本绑定字段
		/// </summary>
		[Description("设置控件显示文本绑定字段"), Category("自定义属性"), DisplayName("显示文本绑定字段")]
		public virtual string ItemText
		{
			get
			{
				return _ItemText;
			}
			set
			{
				_ItemText = value;
			}
		}

		private string _ItemValue = string.Empty;		
		/// <summary>
		/// 设置控件显示值绑定字段
		/// </summary>
		[Description("设置控件显示值绑定字段"), Category("自定义属性"), DisplayName("显示值绑定字段")]
		public virtual string ItemValue
		{
			get
			{
				return _ItemValue;
			}
			set
			{
				_ItemValue = value;
			}
		}
        
		private string _FoundField=string.Empty;
		[Category("自定义属性"),Description("设置查询字段"),DisplayName("查询字段")]
		public virtual string FoundField
		{
			get
			{
				return _FoundField;
			}
			set
			{
				_FoundField = value;
			}
		}

		/// <summary>
		/// Default compare way; Render writes it into the CompareWay attribute as the enum's
		/// integer value.
		/// </summary>
		private Enums.CompareWay _FoundCompareWay=Enums.CompareWay.模糊比较;
		/// <summary>
		/// 设置比较方式
		/// </summary>
		[Description("设置搜索比较方式"), Category("自定义属性"),DisplayName("搜索比较方式")]
		public Enums.CompareWay FoundCompareWay
		{
			get
			{
				return _FoundCompareWay;
			}
			set
			{
				_FoundCompareWay = value;
			}
		}

		private string _GroupText = string.Empty; 
		/// <summary>
		/// 设置单选组默认显示文本
		/// </summary>
		[DisplayName("显示文本"),
		 Description("以“,”分开,单选组显示的文本"),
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
			}
		}

		/// <summary>
		/// Zero-based, so the default of 1 picks the second GroupText button; InitItems applies it
		/// only when no text is selected and the index falls inside the list.
		/// </summary>
		private int _DefaultCheckedIndex = 1;
		/// <summary>
		/// 设置单选组默认选中状态
		/// </summary>
		[DisplayName("默认选中状态索引"),
		 Description("设置第几个按钮为默认选中状态,只适用GroupText属性"),
		 NotifyParentProperty(true),
		 Browsable(true), 
		 Category("自定义属性")]
		public int DefaultCheckedIndex
		{
			get
			{
				return _DefaultCheckedIndex;
			}
			set
			{
				_DefaultCheckedIndex = value;
			}
		}

		/// <summary>
		/// 获取选定按钮的文本
		/// </summary>
		[Browsable(false), DisplayName("选定按钮文本"), Description("获取或设置相应文本的按钮"), Category("自定义属性"),NotifyParentProperty(true)]
		public string SelectedText
		{
			get
			{
				// Returns the text of the selected item, whether it was built from GroupText or
				// bound from data.
				string[] text=GroupText.Split(',');
				// -1 means no selection and gives an empty string.
				if(SelectedIndex==-1)
				{
					return string.Empty;
				}
				else
				{
					return Items[SelectedIndex].Text;
				}
			}
			set
			{
				// Matches against the GroupText parts, not Items, so the index is the value's
				// position in that list: GroupText "A,B,C" with value "B" sets SelectedIndex to 1.
				// The comparison is exact, and a value not in the list leaves the selection
				// unchanged.
				string[] text=GroupText.Split(',');
				for(int i=0;i<text.Length;i++)
				{
					if(value==text[i].ToString())
					{
						this.SelectedIndex=i;
						return;
					}
				}				
			}
		}

		/// <summary>
		/// The overrides of SelectedIndex, DataValueField and Items only hide these members from
		/// the property grid; they pass straight through to the base class.
		/// </summary>
		[Browsable(false)]
		public override int SelectedIndex
		{
			get
			{
				return base.SelectedIndex;
			}
			set
			{
				base.SelectedIndex = value;
			}
		}

		[Browsable(false)]
		public override string DataValueField
		{
			get
			{
				return base.DataValueField;
			}
			set
			{
				base.DataValueField = value;
			}
		}

		/// <summary>
		/// Re-declared so layout and direction appear in the custom property group; get and set
		/// pass to the base class.
		/// </summary>
		[Description("以table或span的方式承现"), DisplayName("承现方式"), NotifyParentProperty(true), Browsable(true), Category("自定义属性")]
		public override RepeatLayout RepeatLayout
		{
			get
			{
				return base.RepeatLayout;
			}
			set
			{
				base.RepeatLayout = value;
			}
		}

		[DisplayName("布局方向"), Description("设置以水平或垂直的方向布局"),Browsable(true), NotifyParentProperty(true), Category("自定义属性")]
		public override RepeatDirection RepeatDirection
		{
			get
			{
				return base.RepeatDirection;
			}
			set
			{
				base.RepeatDirection = value;
			}
		}

		/// <summary>
		/// DS is get-only and serialized by content, so the designer writes the nested DataFrom
		/// values into the control markup instead of assigning a new object.
		/// </summary>
		[NotifyParentProperty(true), Description("设置数据来源"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("自定义属性"), Browsable(true), DisplayName("数据来源")]
		public DataFrom DS
		{
			get
			{
				return _DS;
			}
		}

		/// <summary>
		/// Assigned only here, so DS never returns null.
		/// </summary>
		private DataFrom _DS = new DataFrom();
		/// <summary>
		/// 数据来源
		/// </summary>
		[Serializable]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public class DataFrom
		{
			private string _NavigateId=string.Empty;
			/// <summary>
			/// Comma-separated; BindNaviData picks the table from the first id only but filters
			/// rows by all of them.
			/// </summary>
			[NotifyParentProperty(true), 
			 DisplayName("栏目ID"), 
			 Description("设置绑定栏目的ID(栏目编号),支持设置多个栏目(多个栏目必须为相同类型),关联数据只支持单个栏目")
			]
			public string NavigateId
			{
				get
				{
					return _NavigateId;
				}
				set
				{
					_NavigateId=value;
				}
			}

			private string _TypeId=string.Empty;
			/// <summary>
			/// Comma-separated; for content data "-1" selects every type of the listed columns, and
			/// full-width commas are turned into plain ones before splitting.
			/// </summary>
			[DisplayName("类别ID"),
			 Description("设置绑定栏目表的类别ID,多个以\",\"分隔"),
			 NotifyParentProperty(true)]
			public string TypeId
			{
				get
				{
					return _TypeId;
				}
				set
				{
					_TypeId=value;
				}
			}

			private string _Id=string.Empty;
			/// <summary>
			/// Takes precedence over TypeId and Condition in BindNaviData; holds one id or a
			/// comma-separated list.
			/// </summary>
			[NotifyParentProperty(true), DisplayName("行ID"), Description("指定绑定的数据行")]
			public string Id
			{
				get
				{
					return _Id;
				}
				set
				{
					_Id=value;
				}
			}

			private Enums.TableType _TableType=Enums.TableType.内容数据;
			/// <summary>
			/// 栏目表的类型:类别、内容
			/// </summary>
			[DisplayName("栏目数据"), Description("设置绑定栏目的数据(类别数据/内容数据)"), NotifyParentProperty(true)]
			public Enums.TableType TableType
			{
				get
				{
					return _TableType;
				}
				set
				{
					_TableType=value;
				}
			}

			private string _Orders=string.Empty;
		
			/// <summary>
			/// 排序字段
			/// </summary>
			[Description("设置排序字段"), DisplayName("排序字段"), NotifyParentProperty(true)]
			public string Orders
			{
				get
				{
					return _Orders;
				}
				set
				{
					_Orders=value;
				}
			}

			private string _Condition=string.Empty;
			/// <summary>
			/// 自定义条件
			/// </summary>
			[NotifyParentProperty(true),Browsable(true),DisplayName("自定义条件"), Description("自定义数据查询的条件")]
			public string Condition
			{
				get
				{
					return _Condition;
				}
				set
				{
					_Condition=value;
				}
			}
		}

		[Browsable(false)]
		public override ListItemCollection Items
		{
			get
			{
				return base.Items;
			}
		}
		#endregion
		#region "初始化子控件"
		private void InitItems()
		{
			// With no GroupText, the items from data binding are left as they are.
			if(string.IsNullOrEmpty(GroupText))
			{
				return;
			}
			string selectedText = SelectedText;
			Items.Clear();
			string[] text=GroupText.Split(',');
			for(int i=0;i<text.Length;i++)
			{
				// Text and value are both the GroupText part, and the item is created enabled.
				ListItem item=new ListItem(text[i],text[i],true);
				Items.Add(item);
			}
			// SelectedText is read before the items are rebuilt, so it reflects the posted or
			// earlier selection; because it is split on commas, each part is matched against item
			// text.
			if(!string.IsNullOrEmpty(selectedText))
			{
				string[] seLectedtext = selectedText.Split(new char[] { ',' });
				for(int i=0;i<seLectedtext.Length;i++)
				{
					for(int j=0;j<Items.Count;j++)
					{
						if(seLectedtext[i]==Items[j].Text)
						{
							Items[j].Selected=true;
							break;
						}
					}
				}
			}
			else
			{
				// GroupText "Yes,No" with the default index 1 selects "No"; with "Yes" alone, 1 is
				// out of range and no button is selected.
				if(DefaultCheckedIndex<text.Length&&DefaultCheckedIndex>=0)
				{
					SelectedIndex=DefaultCheckedIndex;
				}
			}		
		}
		#endregion
		#region "事件过程"
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// The GroupText buttons exist before the posted choice is loaded, so it selects one.
			this.InitItems();
		}

		protected override void OnLoad(EventArgs e)
		{
			// Binding happens only on the first request; on postback the list relies on the items
			// kept in the base control's view state.
			if(!Page.IsPostBack)
			{
				if(!string.IsNullOrEmpty(DataSourceString))
				{
					BindData();
				}
				else
				{					
					BindNaviData();
				}
			}
		}

		/// <summary>
		/// 呈现
		/// </summary>
		/// <param name="writer"></param>
		protected override void Render(HtmlTextWriter writer)
		{			
			//增加临时类型属性，以供外部识别控件类型
			this.Attributes.Add("Type", "RadioList");
			this.Attributes.Add("FoundField", this.FoundField);
			this.Attributes.Add("CompareWay", ((int)(this.FoundCompareWay)).ToString());
			
			// Rebuilding here reflects GroupText and the selection as they stand just before
			// output, after postback data and events have been handled.
			this.InitItems();
			base.Render(writer);
		}
		#endregion

		#region "私有方法"
		/// <summary>
		/// 绑定导航表数据
		/// </summary>
		private void BindNaviData()
		{
			// Binding needs a column id and both ItemText and ItemValue field names; if any is
			// missing, nothing is bound.
			if(string.IsNullOrEmpty(DS.NavigateId))
			{
				return;
			}

			if(string.IsNullOrEmpty(ItemValue)||string.IsNullOrEmpty(ItemText))
			{
				return;
			}
			string[] naviIds = DS.NavigateId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			string where = string.Empty;
			// int.Parse throws if the first id isn't an integer, and only that column decides
			// which table is read.
			Navigate navigate = Navigate.Create(int.Parse(naviIds[0]));

			long tableID = -1;
			// TableType chooses between ContentTableId and TypeTableId. A value below 1 means the
			// column has no such table, so a message is written to the response instead of items.
			if(this.DS.TableType == Enums.TableType.内容数据)
			{
				tableID = navigate.ContentTableId;
			}
			else if(this.DS.TableType == Enums.TableType.类别数据)
			{
				tableID = navigate.TypeTableId;
			}

			if (tableID < 1)
			{
				base.Page.Response.Write("无效的栏目,请设置正确的栏目");
				return;
			}
			List<IService> models=null;
			// NavigateId "3,7" gives "[NavigateId] in (3,7)" and "3" gives "[NavigateId]=3". This
			// restricts category lookups and, for type data without TypeId, is the whole filter.
			string idcondition = (naviIds.Length > 1) ? "[NavigateId] in (" + string.Join(",", naviIds) + ")" : "[NavigateId]=" + naviIds[0];
			// An explicit row id skips TypeId and DS.Condition; "5,6" becomes "[Id] in (5,6)".
			if(!string.IsNullOrEmpty(DS.Id))
			{
				where = (DS.Id.Contains(",")) ? "[Id] in (" + DS.Id + ")" : "[Id]=" + DS.Id;
			}
			else
			{
				#region 类别ID
				if(!string.IsNullOrEmpty(DS.TypeId))
				{
					#region 内容数据
					if(this.DS.TableType == Enums.TableType.内容数据)
					{
						// Content data is filtered by type only when the column has a type table;
						// otherwise no type filter is added.
						if(!string.IsNullOrEmpty(navigate.TypeTable))
						{	
							System.Text.StringBuilder typeids = new System.Text.StringBuilder();
							DS.TypeId = DS.TypeId.Replace("，", ",");
							//所有类别
							if(DS.TypeId == "-1")
							{
								// For "-1", the AllTypeIDS of every listed column are joined and
								// the leading comma trimmed, so "1,2" and "3" give "[TypeId] in
								// (1,2,3)".
								foreach (string naviid in naviIds)
								{
									typeids.Append(",").Append(Navigate.Create(Shove._Convert.StrToLong(naviid, -1)).AllTypeIDS);
								}
								string allStr = typeids.ToString().TrimStart(',');
								where += (allStr.Contains(",")) ? "[TypeId] in (" + allStr + ")" : "[TypeId]=" + allStr;
							}
							else
							{
								// Only categories that belong to the listed columns and appear in
								// the given ids are found. Each found category is included along
								// with every item returned by its ChildrensWithSub.
								string[] typeidss = DS.TypeId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
								System.Collections.Generic.List<IDataType> categorys = navigate.TypeCollection.ChildrensByObject(idcondition + " and Id in (" + string.Join(",", typeidss) + ")", string.Empty, 0, 0);                                
								foreach (IDataType dt in categorys)
								{
									typeids.Append(",").Append(dt.ID);
									dt.ChildrensWithSub(string.Empty).ForEach((item) =>
									{
										typeids.Append(",").Append(item.ID);
									});
								}
								string strTypeId = typeids.ToString().TrimStart(',');
								// When no category matches, the filter is "1>2", which no row
								// satisfies, so the list stays empty rather than unfiltered.
								if (string.IsNullOrEmpty(strTypeId))
								{
									where = "1>2";
								}
								else
								{
									where += (strTypeId.Contains(",")) ? "[TypeId] in (" + strTypeId + ")" : "[TypeId]=" + strTypeId;
								}
							}
						}
					}
					#endregion
					#region 类别数据
					else if(this.DS.TableType == Enums.TableType.类别数据)
					{
						// Unlike content data, only the items returned by ChildrensWithSub are
						// kept, not the listed categories themselves.
						string[] ids = DS.TypeId.Split(',');
						System.Collections.Generic.List<IDataType> categorys = navigate.TypeCollection.ChildrensByObject(idcondition + " and Id in (" + string.Join(",", ids) + ")", string.Empty, 0, 0);   
						System.Text.StringBuilder typeids = new System.Text.StringBuilder();
						foreach (IDataType dt in categorys)
						{
							dt.ChildrensWithSub(string.Empty).ForEach((item) =>
							{
								typeids.Append(",").Append(item.ID);
							});
						}
						string strTypeId = typeids.ToString().TrimStart(',');
						if (string.IsNullOrEmpty(strTypeId))
						{
							where = "1>2";
						}
						else
						{
							if (string.IsNullOrEmpty(where))
							{
								where += (strTypeId.Contains(",")) ? "[Id] in (" + strTypeId + ")" : "[Id]=" + strTypeId;
							}
							else
							{
								where += (strTypeId.Contains(",")) ? " and [Id] in (" + strTypeId + ")" : " and [Id]=" + strTypeId;
							}
						}
					}
					#endregion
					// DS.Condition is appended after "and", so it has to be a complete SQL
					// predicate.
					if (!string.IsNullOrEmpty(DS.Condition))
					{
						where += " and " + DS.Condition;
					}
				}
				else
				{
					//内容数据时绑定到其子类别数据
					//类别数据绑定同类别数据
					if (this.DS.TableType == Enums.TableType.内容数据)
					{
						// Without TypeId, content rows are limited to every type of the listed
						// columns.
						System.Text.StringBuilder typeids = new System.Text.StringBuilder();
						foreach (string naviid in naviIds)
						{
							typeids.Append(",").Append(Navigate.Create(Shove._Convert.StrToLong(naviid, -1)).AllTypeIDS);
						}
						string allStr = typeids.ToString().TrimStart(',');
						where += (allStr.Contains(",")) ? "[TypeId] in (" + allStr + ")" : "[TypeId]=" + allStr;
					}
					else if (this.DS.TableType == Enums.TableType.类别数据)
					{
						where = idcondition;
					}

					if (!string.IsNullOrEmpty(DS.Condition))
					{
						where += " and " + DS.Condition;
					}
				}
				#endregion
			}
            //排序
			if(this.DS.TableType==Enums.TableType.内容数据 && string.IsNullOrEmpty(this.DS.Orders))
			{
				// Content data with no Orders is sorted newest first by [DateTime]; otherwise
				// DS.Orders is passed as given, even when it is empty.
				models=DataCollectionFactory.CreateByTable(tableID).CreateGeneral().ChildrensByObject(where,"[DateTime] desc",0,0);
			}
			else
			{
				models=DataCollectionFactory.CreateByTable(tableID).CreateGeneral().ChildrensByObject(where,DS.Orders,0,0);
			}
			
			if(models==null||models.Count==0)
			{
				return;
			}

			// Items are appended without clearing the list, each taking its text and value from
			// the fields named by ItemText and ItemValue.
			foreach (IService dt in models)
			{
				Items.Add(new ListItem(dt.GetPropertyToString(ItemText), dt.GetPropertyToString(ItemValue)));
			}
		}		
		/// <summary>
		/// 绑定数据库数据
		/// </summary>
		private void BindData()
		{
			string bField = "";
			string tableName = "";
			string oField = "";
			string condition = "";
			string relationCondition="";
			string orderBy = "";
			if(string.IsNullOrEmpty(DataSourceString))
			{
				return;
			}
			// GetSqlCondition fills the ref variables from DataSourceString; below, the table, the
			// two conditions and the order are read from them.
			PublicFunction.GetSqlCondition(DataSourceString,ref bField,ref tableName,ref oField,ref condition, ref relationCondition, ref orderBy);
			// When both conditions are set they are wrapped and joined, so "A=1" and "B=2" become
			// "(A=1) and (B=2)"; if only one is set, it is used alone.
			if (!string.IsNullOrEmpty(condition))
			{
				if (!string.IsNullOrEmpty(relationCondition))
				{
					condition = "(" + condition + ") and (" + relationCondition + ")";
				}
			}
			else if (!string.IsNullOrEmpty(relationCondition))
			{
				condition = relationCondition;
			}
			// Unlike BindNaviData, this clears existing items first, so this source replaces them.
			Items.Clear();
			List<IService> models = DataCollectionFactory.CreateByTable(tableName).CreateGeneral().ChildrensByObject(condition, orderBy, 0, 0);
			
			if(models!=null&&models.Count>0)
			{
				string text, value;
				foreach (IService model in models)
				{
					text = model.GetPropertyToString(ItemText);
					value = model.GetPropertyToString(ItemValue);
					Items.Add(new ListItem(text, value));
				}
			}
		}
		#endregion
	}
}
