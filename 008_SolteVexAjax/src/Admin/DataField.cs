/*
 * Builds the command buttons for admin data grids as arrays of DataListField.BindCommand, where
 * each CommandHref is a JavaScript call string and HrefOpenType, where set, is ShowDialog. A
 * caller gets an instance from Create, sets Option, NaviDataType, DataType, NavigateId and, for
 * extended attributes, Condition, and then calls one builder. Each builder combines those
 * properties with the current AdminUser, feature switches and, in a few cases, stored navigation
 * or WeChat user group data. Builders come in pairs: one fills the per-row operation column and a
 * ToolCmd one fills the grid's title bar. Array positions are fixed slots, so a branch that does
 * not apply leaves its slot at default values instead of shifting later entries. Tokens such as
 * $option, $Id, $grid or #Name# are copied into the strings as literal text and are not
 * substituted here.
 */
using System;
using System.Collections.Generic;
using System.Web;

using Shove;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using static SolteVex.Site.Business.SitePublicEnum;
using static SolteVex.Site.Business.SitePublicValue;
using SolteVex.Site.Business.WeiXin;
using SolteVex.Site.Service.Base;

using IService = SolteVex.Site.Service.Base.IService;
namespace SolteVex.Ajax.Admin
{
    /// <summary>
    /// 定义数据列表字段和相关操作
    /// </summary>
    public class DataField
    {
        /// <summary>
        /// Private, so instances come only from Create. The stored context is read later only by
        /// the two auxiliary builders, which take the type value from the request.
        /// </summary>
        private DataField(HttpContext context)
        {
            Context = context;
        }

        /// <summary>
        /// 获取HTTP上下文对象
        /// </summary>
        private HttpContext Context
        {
            get;
            set;
        }

        /// <summary>
        /// 获取或设置数据展现类型
        /// </summary>
        public Model Option
        {
            // Cast to int and placed into delete, refresh and static-page calls. orderCommands and
            // the comment builders also compare it to enum members to decide which entries appear.
            get;
            set;
        }

        /// <summary>
        /// 获取或设置导航的数据类型 (产品 文章)
        /// </summary>
        public NavigateDataType NaviDataType
        {
            // Drives most branching in the content and type builders. ThirdOrder, Order,
            // ArticleScore, CommonContent, Product and Questionnaires each add or remove specific
            // slots.
            get;
            set;
        }

        public DeviceDataType DataType
        {
            // Picks device-specific branches. Pc, Mobile, Weixin and App lead to different array
            // sizes and edit pages in dataCommands and dataToolCmd, and typeCommands writes its
            // int value into the content-table-field link.
            get;
            set;
        }
        public string Condition
        {
            // Read only by auxiliaryCommands, where any non-empty value cuts the row commands down
            // to a single edit entry.
            get;
            set;
        }
        public long NavigateId
        {
            // Compared against literal values to choose a section: -100 in the type builders, 1
            // and 3 for users, negative values for WeChat lists, and positive two-digit values for
            // finance, report and coupon lists. The content builders also pass it to
            // DataListFunction.SwichPage, and typeCommands loads a Navigate record with it.
            get;
            set;
        }
        /// <summary>
        /// 创建数据字段对象
        /// </summary>
        /// <param name="context">HTTP上下文对象</param>
        /// <returns>返回数据字段对象</returns>
        public static DataField Create(HttpContext context)
        {
            // Returns an instance whose selection properties hold their default values. Every one
            // of them must be set before a builder is called, or the comparisons run against the
            // default enum members and a NavigateId of zero.
            return new DataField(context);
        }

        #region 新字段编辑
        //产品，文档内容操作
        public DataListField.BindCommand[] contentCommands()
        {
            // The page name returned here is appended after '../' in the edit link. As a result,
            // the same builder links to different edit pages depending on the NavigateId and
            // Option it is given.
            string strSwichPage = DataListFunction.SwichPage(NavigateId, Option);
            // When automatic HTML generation is on, the manual static-page entry in slot 7 is left
            // out, even if the cloud service allows static pages.
            bool IsAutoCreateHtml = DataListFunction.IsAutoCreateHtml();
            // Eleven fixed slots. Each block below writes only the slots it owns, so any slot that
            // no block fills keeps its default values.
            DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[11];
            // Orders get only a details dialog and a delete entry here. This delete writes the
            // numeric Option unquoted into DelSigleLine, while the non-order branch quotes it.
            if (NaviDataType == NavigateDataType.Order)
            {
                objBindCmds[0].CommandName = "详细";
                objBindCmds[0].CommandText = "详细";
                objBindCmds[0].CommandHref = @"JqueryDialog.Open('订单详情','/Admin/Edit/ContentOrder.aspx?$option&$nId&$dataType&$typeId&$Id&op=1', 950, 500);";
                objBindCmds[0].HrefOpenType = @"ShowDialog";

                objBindCmds[1].CommandName = "删除";
                objBindCmds[1].CommandText = "删除";
                objBindCmds[1].CommandHref = @"DataList.DelSigleLine(" + (int)Option + @",this);";
            }
            else
            {
                // ThirdOrder rows get no edit entry in slot 0. Every non-order type, ThirdOrder
                // included, still gets the delete entry in slot 1.
                if (NaviDataType != NavigateDataType.ThirdOrder)
                {
                    objBindCmds[0].CommandName = "编辑";
                    // Article scores label the entry as details, but its link is built the same
                    // way as the edit link of other non-product types.
                    if (NaviDataType == NavigateDataType.ArticleScore)
                    {
                        objBindCmds[0].CommandText = "详情";
                    }
                    else
                    {
                        objBindCmds[0].CommandText = "编辑";
                    }
                    // Common content and products use the row tokens #TypeId# and #ContentType#
                    // instead of $typeId. For a product, the link ends in
                    // TypeId=#TypeId#&$Id&op=1&FieldDiffTag=#ContentType#. For an article score it
                    // ends in $typeId&$Id&op=1.
                    if (
                        NaviDataType == NavigateDataType.CommonContent
                        || NaviDataType == NavigateDataType.Product
                        )
                    {
                        objBindCmds[0].CommandHref =
                                    @"ContentEdit('编辑内容', '../" + strSwichPage +
                                    @"?$option&$nId&$dataType&TypeId=#TypeId#&$Id&op=1&FieldDiffTag=#ContentType#', 950, 500)";
                    }
                    else
                    {
                        objBindCmds[0].CommandHref =
                                    @"ContentEdit('编辑内容', '../" + strSwichPage +
                                    @"?$option&$nId&$dataType&$typeId&$Id&op=1', 950, 500)";
                    }
                    objBindCmds[0].HrefOpenType = @"ShowDialog";
                }

                objBindCmds[1].CommandName =
                                (NaviDataType == NavigateDataType.ArticleScore) ? "删除" : "删除";
                objBindCmds[1].CommandText =
                                (NaviDataType == NavigateDataType.ArticleScore) ? "删除" : "删除";
                // The quoted numeric Option and the clicked element are passed to the delete call.
                // If Option casts to 5, the href becomes DataList.DelSigleLine('5',this);.
                objBindCmds[1].CommandHref =
                                @"DataList.DelSigleLine('" + (int)Option + @"',this);";
            }


            // The comment entry in slot 2 appears for common content and products, except when the
            // data type is App.
            if (NaviDataType == NavigateDataType.CommonContent || NaviDataType == NavigateDataType.Product)
            {
                if (DataType != DeviceDataType.App)
                {
                    objBindCmds[2].CommandName = "评论";
                    objBindCmds[2].CommandText = "评论";
                    // The dialog title is the data type's Chinese name with 评论: 产品评论 or 新闻评论.
                    objBindCmds[2].CommandHref =
                                    @"JqueryDialog.Open('" + (NaviDataType == NavigateDataType.产品 ? nameof(NavigateDataType.产品) : nameof(NavigateDataType.新闻)) + @"评论','/Admin/Edit/CommentList.aspx?option=" + (int)Model.comment + @"&$nId&$Id', 800, 450);";
                    objBindCmds[2].HrefOpenType = @"ShowDialog";
                }
            }
            // Common content alone also gets a password entry in slot 3 and an advisory-list entry
            // in slot 6. No block in this method writes slot 4.
            if (NaviDataType == NavigateDataType.CommonContent)
            {
                objBindCmds[3].CommandName = "访问密码";
                objBindCmds[3].CommandText = "访问密码";
                objBindCmds[3].CommandHref =
                                @"JqueryDialog.Open('设置访问密码','/Admin/Edit/setEncryption.aspx?option=comment&$nId&$Id', 450, 250);";
                objBindCmds[3].HrefOpenType = @"ShowDialog";

                objBindCmds[6].CommandName = "咨询";
                objBindCmds[6].CommandText = "咨询";
                objBindCmds[6].CommandHref =
                                @"JqueryDialog.Open('产品咨询','/Admin/Edit/CommentList.aspx?option=" + (int)Model.advisory + @"&$nId&$Id', 800, 450);";
                objBindCmds[6].HrefOpenType = @"ShowDialog";
            }

            // Every type except ThirdOrder gets the settings entry. It passes the row's $Id under
            // the name ProductId to DiscountConfig.aspx.
            if (NaviDataType != NavigateDataType.ThirdOrder)
            {
                objBindCmds[5].CommandName = "设置";
                objBindCmds[5].CommandText = "设置";
                objBindCmds[5].CommandHref =
                                @"JqueryDialog.Open('设置','../Edit/DiscountConfig.aspx?$option&ProductId=$Id&$nId&$typeId', 550, 280);";
                objBindCmds[5].HrefOpenType = @"ShowDialog";
            }

            // The manual generate entry needs both the static-page service switch and automatic
            // generation turned off. The same pair of checks guards the toolbar refresh entries.
            if (DataListFunction.CloudService.IsOpenAspxToHtml && !IsAutoCreateHtml)
            {
                objBindCmds[7].CommandName = "生成静态页";
                objBindCmds[7].CommandText = "生成静态页";
                objBindCmds[7].CommandHref =
                                @"Html_Create('" + (int)Option + @"',this);";
                objBindCmds[7].HrefOpenType = @"ShowDialog";
            }

            // App data gets the relation entry in slot 8, and it is the only data type that gets
            // it.
            if (DataType == DeviceDataType.App)
            {
                objBindCmds[8].CommandName = "关联";
                objBindCmds[8].CommandText = "关联";
                objBindCmds[8].CommandHref =
                                @"JqueryDialog.Open('关联','../App/AppContentRelated.aspx?$option&$nId&$dataType&$typeId&$Id', 550, 450);";
                objBindCmds[8].HrefOpenType = @"ShowDialog";
            }
            // Slot 9 holds a browse entry with an empty href. Slot 10 carries DataTextField Name,
            // DataValueField Id and a CheckContent(this) call, but no CommandName or DataSource.
            if (NaviDataType != NavigateDataType.ThirdOrder)
            {
                objBindCmds[9].CommandName = "浏览";
                objBindCmds[9].CommandText = "浏览";
                objBindCmds[9].CommandHref = @"";
                objBindCmds[10].DataTextField = "Name";
                objBindCmds[10].DataValueField = "Id";
                objBindCmds[10].CommandHref = @"CheckContent(this)";
            }
            return objBindCmds;
        }

        //产品，文档标题栏默认操作
        public DataListField.BindCommand[] contentToolCmd()
        {
            // The add link is built from the same SwichPage result as the row edit link. It uses
            // op=2 and carries no $Id or $typeId.
            string strSwichPage = DataListFunction.SwichPage(NavigateId, Option);
            bool IsAutoCreateHtml = DataListFunction.IsAutoCreateHtml();
            // Eight fixed slots, each filled by at most one block below.
            DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[8];
            // Article scores and orders get no add entry, so slot 0 stays at default values for
            // them.
            if (NaviDataType != NavigateDataType.ArticleScore && NaviDataType != NavigateDataType.Order)
            {
                objBindCmds[0].CommandName = "添加";
                objBindCmds[0].CommandText = "增加";
                objBindCmds[0].CommandHref =
                                @"AddContent('添加内容' , '../" + strSwichPage + @"?$option&$nId&$dataType&op=2', 950, 500);";
                objBindCmds[0].HrefOpenType = @"ShowDialog";
            }

            // Batch delete is always present. It passes the quoted Option and the $grid token
            // rather than a clicked element.
            objBindCmds[1].CommandName = "删除";
            objBindCmds[1].CommandText = "删除";
            objBindCmds[1].CommandHref =
                                @"DataList.DelMultiLines('" + (int)Option + @"','$grid');";

            // Export is dropped for ThirdOrder lists and for WeChat data, whatever the navigation
            // type.
            if (NaviDataType != NavigateDataType.ThirdOrder && DataType != DeviceDataType.Weixin)
            {
                objBindCmds[2].CommandName = "导出";
                objBindCmds[2].CommandText = "导出数据";
                objBindCmds[2].CommandHref = @"OutputData();";
            }

			// Shelving and stock entries need the member service to be open and the list to be
			// common content. BatchChangeLineShow receives true for putting items on sale and
			// false for taking them off, and both act on the $grid selection.
			if (DataListFunction.CloudService.IsOpenMember && NaviDataType == NavigateDataType.CommonContent)
			{
				objBindCmds[3].CommandName = "上架";
				objBindCmds[3].CommandText = "上架";
				objBindCmds[3].CommandHref = @"BatchChangeLineShow(true,'$grid');";
				objBindCmds[3].HrefOpenType = @"ShowDialog";

				objBindCmds[4].CommandName = "下架";
				objBindCmds[4].CommandText = "下架";
				objBindCmds[4].CommandHref = @"BatchChangeLineShow(false,'$grid');";
				objBindCmds[4].HrefOpenType = @"ShowDialog";

                objBindCmds[5].CommandName = "调库存";
                objBindCmds[5].CommandText = "调库存";
                objBindCmds[5].CommandHref = @"BatchQuantity();";
                objBindCmds[5].HrefOpenType = @"ShowDialog";
			}

            // Slot 6 refreshes the selected rows and slot 7 the index page. Neither sets
            // HrefOpenType, unlike most other entries in this builder.
            if (DataListFunction.CloudService.IsOpenAspxToHtml && !IsAutoCreateHtml)
            {
                objBindCmds[6].CommandName = "刷新静态页";
                objBindCmds[6].CommandText = "刷新静态页";
                objBindCmds[6].CommandHref =
                                @"HtmlRefreshMultiLines('" + (int)Option + @"','$grid');";
                objBindCmds[7].CommandName = "刷新静态首页";
                objBindCmds[7].CommandText = "刷新静态首页";
                objBindCmds[7].CommandHref =
                                @"HtmlRefreshIndex('" + (int)Option + @"','$grid');";
            }

            return objBindCmds;
        }

		//类别字段编辑列
		public DataListField.BindCommand[] typeCommands()
		{
			// The array size depends on the branch: two slots for NavigateId -100 and seven
			// otherwise.
			DataListField.BindCommand[] objBindCmds;
            // Read once and used only by the generate entry at the end of the non-image branch.
            bool IsAutoCreateHtml = DataListFunction.IsAutoCreateHtml();

            // The current admin is read once. Its IsOwer flag gates both settings entries and the
            // content-table-field entry below.
            AdminUser user = AdminUser.Current();
			// Both image entries open UploadImage.aspx with the same query, including the $VirPath
			// token, and differ only in their titles.
			if (NavigateId == -100)//图片
			{
				objBindCmds = new DataListField.BindCommand[2];

				objBindCmds[0].CommandName = "上传";
				objBindCmds[0].CommandText = "上传";
				objBindCmds[0].CommandHref = @"ShowDiag(this,'上 传','/Admin/Edit/UploadImage.aspx?$option&$nId&$dataType&op=1&$VirPath','Id', 300, 100);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";

				objBindCmds[1].CommandName = "下载";
				objBindCmds[1].CommandText = "下载";
				objBindCmds[1].CommandHref = @"ShowDiag(this,'下 载','/Admin/Edit/UploadImage.aspx?$option&$nId&$dataType&op=1&$VirPath','Id', 300, 100);";
				objBindCmds[1].HrefOpenType = @"ShowDialog";
			}
			else
			{
				// Seven slots. Slot 3 is shared by several later blocks, and each assignment
				// overwrites the previous one, so the last matching block decides which entry slot
				// 3 holds.
				objBindCmds = new DataListField.BindCommand[7];

				objBindCmds[0].CommandName = "编辑";
				objBindCmds[0].CommandText = "编辑";
				objBindCmds[0].CommandHref = @"ShowDiag(this,'编辑类别','/Admin/Edit/ContentEdit.aspx?$option&$nId&$dataType&op=1', 'Id', 950, 500);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";

				objBindCmds[1].CommandName = "删除";
				objBindCmds[1].CommandText = "删除";
				objBindCmds[1].CommandHref = @"DataList.DelSigleLine('" + (int)Option + @"',this);";

				// WeChat types cannot get the add-subtype entry, so slot 2 stays at default values
				// for them.
				if (DataType != DeviceDataType.Weixin)
				{
					objBindCmds[2].CommandName = "添加";
					objBindCmds[2].CommandText = "添加子类";
					objBindCmds[2].CommandHref = @"ShowDiag(this,'添加子类','/Admin/Edit/ContentEdit.aspx?$option&$nId&$dataType&op=2', 'Id', 950, 500);";
					objBindCmds[2].HrefOpenType = @"ShowDialog";
				}

				// ThirdOrder types get a VirtualTypeSet entry in slot 3. They also get a
				// settlement entry in slot 4, but only when the loaded navigation record has
				// ReleTypeId equal to 1.
				if (NaviDataType == NavigateDataType.ThirdOrder)
				{
					objBindCmds[3].CommandName = "设置";
					objBindCmds[3].CommandText = "设置";
					objBindCmds[3].CommandHref = @"ShowDiag(this,'类别设置','/Admin/Edit/VirtualTypeSet.aspx?$option&$nId&$dataType&op=2', 'Id', 800, 450);";
					objBindCmds[3].HrefOpenType = @"ShowDialog";
					// Navigate.Create is called on every ThirdOrder call, and only ReleTypeId is
					// read from the result.
					Navigate pNavigate = Navigate.Create(NavigateId);
					if (pNavigate.ReleTypeId == 1)
					{
						objBindCmds[4].CommandName = "结算";
						objBindCmds[4].CommandText = "结算";
						objBindCmds[4].CommandHref = @"ShowDiag(this,'结算','/Admin/Edit/VirtualAccount.aspx?$option&$nId&$dataType', 'Id', 800, 450);";
						objBindCmds[4].HrefOpenType = @"ShowDialog";
					}
				}
				else if (DataType == DeviceDataType.Pc)
				{
					// On Pc, integral, e-commerce and order types get a BaseConfig settings entry.
					// It requires both the service for that navigation type to be open and the
					// current user to be an owner.
					if (
					   NaviDataType == NavigateDataType.Integral ||
					   NaviDataType == NavigateDataType.ECommerce ||
					   NaviDataType == NavigateDataType.Order
					   )
					{
						if (DataListFunction.IsOpenedServiceForNavi(NaviDataType) && user.IsOwer) //开启积分 或开启商城时才显示
						{
							objBindCmds[3].CommandName = "设置";
							objBindCmds[3].CommandText = "设置";
							objBindCmds[3].CommandHref = @"ShowDiag(this,'类别设置','/Admin/Edit/BaseConfig.aspx?$option&$nId&$dataType&op=2', 'Id', 800, 450);";
							objBindCmds[3].HrefOpenType = @"ShowDialog";
						}
					}
				}

				if (DataType == DeviceDataType.Pc)
				{
					// Because && binds tighter than ||, CommonContent qualifies on its own, while
					// Product also needs IsOpenedServiceForNavi. In both cases IsOwer is checked
					// next, and a match replaces anything already in slot 3.
					if (
						NaviDataType == NavigateDataType.CommonContent ||
						NaviDataType == NavigateDataType.Product &&
						DataListFunction.IsOpenedServiceForNavi(NaviDataType)
						)
					//开启商品才显示设置
					{
						if (user.IsOwer)//只有管理员本人和总管理员才可设置
						{
							objBindCmds[3].CommandName = "设置";
							objBindCmds[3].CommandText = "设置";
							objBindCmds[3].CommandHref = @"ShowDiag(this,'设置','/Admin/Edit/ProductConfig.aspx?$option&$nId&$dataType&op=2', 'Id', 800, 400);";
							objBindCmds[3].HrefOpenType = @"ShowDialog";
						}
					}
				}

				// Questionnaires write slot 3 last. A statistics entry therefore replaces any
				// settings entry set above.
				if (NaviDataType == NavigateDataType.Questionnaires)
				{
					objBindCmds[3].CommandName = "问卷投票统计";
					objBindCmds[3].CommandText = "统计";
					objBindCmds[3].CommandHref = @"ShowDiag(this,'统计','/Admin/Edit/Questionnaires.aspx?$option&$nId&$dataType&op=2', 'Id', 950, 500);";
					objBindCmds[3].HrefOpenType = @"ShowDialog";
				}

				// Owners get the content-table-field entry, with option fixed at 18 and dataType
				// taken from the enum's int value. Its last-but-two ShowDiag argument is 'typeId',
				// whereas the other type entries pass 'Id'.
				if (user.IsOwer)
				{
					objBindCmds[5].CommandName = "内容表字段";
					objBindCmds[5].CommandText = "内容表字段";
					objBindCmds[5].CommandHref = @"ShowDiag(this,'编辑 $typeName 的内容表字段','/Admin/Edit/ChangeColDisplay.aspx?option=" + 18 + "&$nId&dataType=" + (int)DataType + @"','typeId', 800, 500);";
					objBindCmds[5].HrefOpenType = @"ShowDialog";
				}

				// Generating static pages is offered only for Pc and Mobile types, and only when
				// the service allows it and automatic generation is off.
				if (DataListFunction.CloudService.IsOpenAspxToHtml && !IsAutoCreateHtml)
				{
					if (DataType == DeviceDataType.Pc || DataType == DeviceDataType.Mobile)
					{
						objBindCmds[6].CommandName = "生成静态页";
						objBindCmds[6].CommandText = "生成静态页";
						objBindCmds[6].CommandHref =
										@"Html_Create('" + (int)Option + @"',this);";
						objBindCmds[6].HrefOpenType = @"ShowDialog";
					}
				}
			}


			return objBindCmds;
		}

		//类别标题栏默认操作
		public DataListField.BindCommand[] typeToolCmd()
		{
            bool IsAutoCreateHtml = DataListFunction.IsAutoCreateHtml();
            // Eight slots. Slot 0 is written with nulls first, so the image branch can return the
            // array untouched.
            DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[8];

			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;
			objBindCmds[0].HrefOpenType = null;

			// Image types (-100) get no title-bar entries at all. Every slot stays at default or
			// null values.
			if (NavigateId == -100)//图片
			{
				return objBindCmds;
			}

			objBindCmds[0].CommandName = "添加";
			objBindCmds[0].CommandText = "增加";
			// Adding a category sends Id=-1 and passes null as ShowDiag's field argument, because
			// the entry is not tied to any row.
			objBindCmds[0].CommandHref =
							@"ShowDiag(this,'添加类别','../Edit/ContentEdit.aspx?$option&$nId&$dataType&Id=-1&op=2', null, 950, 500);";
			objBindCmds[0].HrefOpenType = @"ShowDialog";

			objBindCmds[1].CommandName = "删除";
			objBindCmds[1].CommandText = "删除";
			// This delete writes the numeric Option unquoted, whereas contentToolCmd quotes it.
			objBindCmds[1].CommandHref =
							@"DataList.DelMultiLines(" + (int)Option + @",'$grid');";

			// Attribute and comment entries need a Pc or Mobile data type together with a common
			// content or product navigation type.
			if (DataType == DeviceDataType.Pc || DataType == DeviceDataType.Mobile)
			{
				if (
					NaviDataType == NavigateDataType.CommonContent ||
					NaviDataType == NavigateDataType.Product
					)
				{
					if (NaviDataType == NavigateDataType.CommonContent)
					{
						// Only owners on common content see the sale-attribute and
						// product-attribute entries. These use hard-coded option, nId, dataType
						// and type values in place of the $ tokens, and set no HrefOpenType.
						if (AdminUser.Current().IsOwer)
						{
							objBindCmds[2].CommandName = "销售属性";
							objBindCmds[2].CommandText = "销售属性";
							objBindCmds[2].CommandHref = @"JqueryDialog.Open('销售属性','../Others/SecondaryAttribute.aspx?option=" + 65 + @"&nId=101&dataType=1&type=1', 800, 400);";
							objBindCmds[3].CommandName = "商品属性";
							objBindCmds[3].CommandText = "商品属性";
							objBindCmds[3].CommandHref = @"JqueryDialog.Open('商品属性','../Others/SecondaryAttribute.aspx?option=" + 65 + @"&nId=102&dataType=1&type=2', 800, 400);";
						}
					}

					// The all-comments entry depends on the comment service switch. It sends Id=-1
					// so that the list is not limited to one row.
					if (DataListFunction.CloudService.IsOpenComments)
					{
						objBindCmds[4].CommandName = "查看全部评论";
						objBindCmds[4].CommandText = "查看全部评论";
						objBindCmds[4].CommandHref = @"JqueryDialog.Open('全部评论内容','../Edit/CommentList.aspx?option=" + 61 + @"&$nId&$dataType&Id=-1', 800, 450);";
						objBindCmds[4].HrefOpenType = @"ShowDialog";
					}
				}
			}
			// Questionnaire lists get a data import entry in slot 5, whatever the data type.
			if (NaviDataType == NavigateDataType.Questionnaires)
			{
				objBindCmds[5].CommandName = "导入数据";
				objBindCmds[5].CommandText = "导入数据";
				objBindCmds[5].CommandHref = @"JqueryDialog.Open('格式化导入数据','../Others/QuestionaireInput.aspx?$nId', 700, 370);";
				objBindCmds[5].HrefOpenType = @"ShowDialog";
			}

			// Refresh entries use the unquoted Option, matching the delete entry of this builder.
			if (DataListFunction.CloudService.IsOpenAspxToHtml && !IsAutoCreateHtml)
			{
				if (DataType == DeviceDataType.Pc || DataType == DeviceDataType.Mobile)
				{
					objBindCmds[6].CommandName = "刷新静态页";
					objBindCmds[6].CommandText = "刷新静态页";
					objBindCmds[6].CommandHref =
									@"HtmlRefreshMultiLines(" + (int)Option + @",'$grid');";

					objBindCmds[7].CommandName = "刷新静态首页";
					objBindCmds[7].CommandText = "刷新静态首页";
					objBindCmds[7].CommandHref =
									@"HtmlRefreshIndex(" + (int)Option + @",'$grid');";
				}
			}
			return objBindCmds;
		}

		//栏目编辑列
		public DataListField.BindCommand[] dataCommands()
		{
			// This single empty slot is what the method returns when DataType matches none of the
			// four branches below.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;
			objBindCmds[0].HrefOpenType = null;
            bool IsAutoCreateHtml = DataListFunction.IsAutoCreateHtml();

            // Pc navigation gets seven slots. Only the edit entry in slot 0 appears
            // unconditionally.
            if (DataType == DeviceDataType.Pc)
			{
				objBindCmds = new DataListField.BindCommand[7];
				objBindCmds[0].CommandName = "编辑";
				objBindCmds[0].CommandText = "编辑";
				objBindCmds[0].CommandHref =
								@"ShowDiag(this,'编辑栏目','/Admin/Edit/AddNavigate.aspx?op=1&dataType=1','Id', 700, 500);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";


				// Delete, add child and add database field need IsIndustryDataMasterSite. Without
				// it, slots 1 to 3 keep their default values.
				if (SiteConfig.IsIndustryDataMasterSite == true)
				{
					objBindCmds[1].CommandName = "删除";
					objBindCmds[1].CommandText = "删除";
					objBindCmds[1].CommandHref =
									@"DataList.DelSigleLine('" + (int)Option + @"',this);";

					objBindCmds[2].CommandName = "添加";
					objBindCmds[2].CommandText = "添加子栏目";
					objBindCmds[2].CommandHref =
									@"ShowDiag(this,'添加子栏目', '/Admin/Edit/AddNavigate.aspx?op=2&dataType=1','Id',700, 500);";
					objBindCmds[2].HrefOpenType = @"ShowDialog";

					objBindCmds[3].CommandName = "增加";
					objBindCmds[3].CommandText = "增加数据库字段";
					objBindCmds[3].CommandHref =
									@"ShowDiag(this,'增加数据库字段', '/Admin/Edit/AddCloumn.aspx','Id', 700, 450);";
					objBindCmds[3].HrefOpenType = @"ShowDialog";
				}

				// The enable-static entry depends only on the service switch. The generate and
				// repair entries below also require automatic generation to be off.
				if (DataListFunction.CloudService.IsOpenAspxToHtml)
				{
					objBindCmds[4].CommandName = "静态化";
					objBindCmds[4].CommandText = "启用静态化";
					objBindCmds[4].CommandHref =
									@"ShowDiag(this,'静态化设置', '/Admin/Edit/AspxToHtml.aspx','Id', 500, 200);";
					objBindCmds[4].HrefOpenType = @"ShowDialog";

				}

				if (DataListFunction.CloudService.IsOpenAspxToHtml && !IsAutoCreateHtml)
				{
					objBindCmds[5].CommandName = "生成静态页";
					objBindCmds[5].CommandText = "生成静态页";
					objBindCmds[5].CommandHref =
									@"Html_Create('" + (int)Option + @"',this);";
					objBindCmds[5].HrefOpenType = @"ShowDialog";

					objBindCmds[6].CommandName = "修复静态页";
					objBindCmds[6].CommandText = "修复静态页";
					objBindCmds[6].CommandHref =
									@"Html_ReCreateError('" + (int)Option + @"',this);";
					objBindCmds[6].HrefOpenType = @"ShowDialog";
				}
			}
			else if (DataType == DeviceDataType.Mobile)
			{
				// Mobile navigation gets two slots: edit always and delete only on the master
				// site. Each points to the mobile edit page with dataType=2.
				objBindCmds = new DataListField.BindCommand[2];
				objBindCmds[0].CommandName = "编辑";
				objBindCmds[0].CommandText = "编辑";
				objBindCmds[0].CommandHref =
								@"ShowDiag(this,'编辑栏目','/Admin/Edit/AddMobileNavigates.aspx?op=1&dataType=2','Id', 700, 500);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";

				if (SiteConfig.IsIndustryDataMasterSite == true)
				{				
					objBindCmds[1].CommandName = "删除";
					objBindCmds[1].CommandText = "删除";
					objBindCmds[1].CommandHref =
									@"DataList.DelSigleLine('" + (int)Option + @"',this);";
					objBindCmds[1].HrefOpenType = @"ShowDialog";
				}
			}
			else if (DataType == DeviceDataType.Weixin)
			{
				// WeChat navigation mirrors the mobile layout but opens the WeChat edit page in a
				// smaller dialog with dataType=3.
				objBindCmds = new DataListField.BindCommand[2];
				objBindCmds[0].CommandName = "编辑";
				objBindCmds[0].CommandText = "编辑";
				objBindCmds[0].CommandHref =
								@"ShowDiag(this,'编辑栏目','/Admin/Edit/AddWeixinNavigates.aspx?op=1&dataType=3','Id', 500, 335);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";

				if (SiteConfig.IsIndustryDataMasterSite == true)
				{
					objBindCmds[1].CommandName = "删除";
					objBindCmds[1].CommandText = "删除";
					objBindCmds[1].CommandHref =
									@"DataList.DelSigleLine('" + (int)Option + @"',this);";
					objBindCmds[1].HrefOpenType = @"ShowDialog";
				}
			}
			else if (DataType == DeviceDataType.App)
			{
				// App navigation gets only an edit entry, with dataType=4 and no delete.
				objBindCmds = new DataListField.BindCommand[1];
				objBindCmds[0].CommandName = "编辑";
				objBindCmds[0].CommandText = "编辑";
				objBindCmds[0].CommandHref =
								@"ShowDiag(this,'编辑栏目','/Admin/Edit/AddAppNavigates.aspx?op=1&dataType=4','Id', 500, 335);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";
			}

			return objBindCmds;
		}

       

		//栏目标题栏默认操作
		public DataListField.BindCommand[] dataToolCmd()
		{
            bool IsAutoCreateHtml = DataListFunction.IsAutoCreateHtml();
            DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;
			objBindCmds[0].HrefOpenType = null;

			// Pc gets four slots. Add and delete appear only on the master site, and the two
			// refresh entries need the static service with automatic generation off.
			if (DataType == DeviceDataType.Pc)
			{
				objBindCmds = new DataListField.BindCommand[4];
				if (SiteConfig.IsIndustryDataMasterSite == true)
				{
					objBindCmds[0].CommandName = "添加";
					objBindCmds[0].CommandText = "增加";
					objBindCmds[0].CommandHref =
									@"JqueryDialog.Open('添加栏目', '../Edit/AddNavigate.aspx?op=2&Id=-1&dataType=1',700, 500);";

					objBindCmds[1].CommandName = "删除";
					objBindCmds[1].CommandText = "删除";
					objBindCmds[1].CommandHref =
									@"DataList.DelMultiLines('" + (int)Option + @"','$grid');";
				}

				if (DataListFunction.CloudService.IsOpenAspxToHtml && !IsAutoCreateHtml)
				{
					objBindCmds[2].CommandName = "刷新静态页";
					objBindCmds[2].CommandText = "刷新静态页";
					objBindCmds[2].CommandHref =
									@"HtmlRefreshMultiLines('" + (int)Option + @"','$grid');";

					objBindCmds[3].CommandName = "刷新静态首页";
					objBindCmds[3].CommandText = "刷新静态首页";
					objBindCmds[3].CommandHref =
									@"HtmlRefreshIndex('" + (int)Option + @"','$grid');";
				}
			}
			else
			{
				// For the other data types, the default single empty slot is replaced only on the
				// master site. A Mobile list on a non-master site, for example, gets an array
				// holding one empty slot.
				if (SiteConfig.IsIndustryDataMasterSite == true)
				{
					if (DataType == DeviceDataType.Mobile)
					{
						objBindCmds = new DataListField.BindCommand[2];
						objBindCmds[0].CommandName = "添加";
						objBindCmds[0].CommandText = "增加";
						objBindCmds[0].CommandHref =
										@"JqueryDialog.Open('添加栏目', '../Edit/AddMobileNavigates.aspx?dataType=2',700, 500);";

						objBindCmds[1].CommandName = "删除";
						objBindCmds[1].CommandText = "删除";
						objBindCmds[1].CommandHref =
										@"DataList.DelMultiLines('" + (int)Option + @"','$grid');";
					}
					else if (DataType == DeviceDataType.Weixin)
					{
						objBindCmds = new DataListField.BindCommand[2];
						objBindCmds[0].CommandName = "添加";
						objBindCmds[0].CommandText = "增加";
						objBindCmds[0].CommandHref =
										@"JqueryDialog.Open('添加栏目', '../Edit/AddWeixinNavigates.aspx?dataType=3',480, 335);";

						objBindCmds[1].CommandName = "删除";
						objBindCmds[1].CommandText = "删除";
						objBindCmds[1].CommandHref =
										@"DataList.DelMultiLines('" + (int)Option + @"','$grid');";
					}
					else if (DataType == DeviceDataType.App)
					{
						objBindCmds = new DataListField.BindCommand[2];
						objBindCmds[0].CommandName = "添加";
						objBindCmds[0].CommandText = "增加";
						objBindCmds[0].CommandHref =
										@"JqueryDialog.Open('添加栏目', '../Edit/AddAppNavigates.aspx?dataType=4',480, 335);";

						objBindCmds[1].CommandName = "删除";
						objBindCmds[1].CommandText = "删除";
						objBindCmds[1].CommandHref =
										@"DataList.DelMultiLines('" + (int)Option + @"','$grid');";
					}
				}
			}

			return objBindCmds;
		}

		//会员
		public DataListField.BindCommand[] usersCommands()
		{

			// The current admin is read once and queried with HasSystemRule by number for each
			// permission-dependent entry.
			AdminUser user = AdminUser.Current();

			bool priRemove = false;
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;
			objBindCmds[0].HrefOpenType = null;

			// Member data (NavigateId 1) gets three slots: details, lock, and delete when
			// HasSystemRule(21) holds.
			if (NavigateId == 1)//会员资料
			{
				bool priAdd = user.HasSystemRule(21);
				priRemove = user.HasSystemRule(22);

				objBindCmds = new DataListField.BindCommand[3];
				objBindCmds[0].CommandName = "详情";
				objBindCmds[0].CommandText = "详情";
				objBindCmds[0].CommandHref =
								@"JqueryDialog.Open('编辑会员资料', '../Edit/ContentEdit.aspx?$option&$nId&$Id&op=1', 950, 500);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";

				objBindCmds[1].CommandName = "锁定";
				objBindCmds[1].CommandText = "锁定";
				// The row's $Id token is written unquoted as the second argument of User_Lock.
				objBindCmds[1].CommandHref =
								@"User_Lock(this,$Id)";
				objBindCmds[1].HrefOpenType = @"ShowDialog";

				if (priAdd)
				{
					objBindCmds[2].CommandName = "删除";
					objBindCmds[2].CommandText = "删除";
					objBindCmds[2].CommandHref =
									@"DataList.DelSigleLine('" + (int)Option + @"',this);";
				}
			}
			else if (NavigateId == 3)//系统账户
			{
				priRemove = user.HasSystemRule(33);

				objBindCmds = new DataListField.BindCommand[2];
				objBindCmds[0].CommandName = "详情";
				objBindCmds[0].CommandText = "详情";
				objBindCmds[0].CommandHref =
								@"JqueryDialog.Open('会员资料','../Edit/ContentEdit.aspx?$option&nId=1&$Id&op=1', 950, 500);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";

				if (priRemove)
				{
					objBindCmds[1].CommandName = "编辑权限";
					objBindCmds[1].CommandText = "编辑权限";
					objBindCmds[1].CommandHref =
									@"JqueryDialog.Open('更改权限组', '../Edit/UserPower.aspx?$Id', 600, 400);";
					objBindCmds[1].HrefOpenType = @"ShowDialog";
				}
			}
			// Any other NavigateId returns the single empty slot set at the start.
			return objBindCmds;
		}

		//会员
		public DataListField.BindCommand[] usersToolCmd()
		{
			AdminUser user = AdminUser.Current();
			bool priRemove = false;


			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;
			objBindCmds[0].HrefOpenType = null;

			// Each of rules 19, 21, 23 and 24 gates exactly one slot among add, batch delete,
			// print and download. A user holding only rule 23, for example, gets an array whose
			// slot 2 prints and whose other three slots are empty.
			if (NavigateId == 1)//会员资料
			{
				bool priQuery = user.HasSystemRule(19);
				bool priAdd = user.HasSystemRule(21);
				bool priPrint = user.HasSystemRule(23);
				bool priOutput = user.HasSystemRule(24);

				objBindCmds = new DataListField.BindCommand[4];
				if (priQuery)
				{
					objBindCmds[0].CommandName = "增加";
					objBindCmds[0].CommandText = "增加";
					objBindCmds[0].CommandHref =
									@"JqueryDialog.Open('添加会员', '../Edit/ContentEdit.aspx?$option&$nId&Id=-1&op=2', 950, 500);";
					objBindCmds[0].HrefOpenType = @"ShowDialog";
				}

				if (priAdd)
				{
					objBindCmds[1].CommandName = "删除";
					objBindCmds[1].CommandText = "批量删除";
					objBindCmds[1].CommandHref =
									@"DataList.DelMultiLines('" + (int)Option + @"','$grid');";
				}

				if (priPrint)
				{
					objBindCmds[2].CommandName = "打印";
					objBindCmds[2].CommandText = "打印表单";
					objBindCmds[2].CommandHref =
									@"window.print();";
				}

				if (priOutput)
				{
					objBindCmds[3].CommandName = "导出";
					objBindCmds[3].CommandText = "下载数据";
					objBindCmds[3].CommandHref =
									@"DownloadData('$option','$nId')";
					objBindCmds[3].HrefOpenType = @"ShowDialog";
				}
			}
			else if (NavigateId == 3)//系统账户
			{
				// System accounts get one slot, and its batch permission entry is filled only when
				// rule 33 holds.
				priRemove = user.HasSystemRule(33);

				objBindCmds = new DataListField.BindCommand[1];
				if (priRemove)
				{
					objBindCmds[0].CommandName = "修改";
					objBindCmds[0].CommandText = "批量编辑权限";
					objBindCmds[0].CommandHref =
									@"User_BatchSetPower('$grid');";
				}
			}
			return objBindCmds;
		}

		//权限组
		public DataListField.BindCommand[] usergroupsCommands()
		{
			// Rules 27, 28 and 29 gate add-child, delete and edit respectively.
			AdminUser user = AdminUser.Current();
			bool priAdd = user.HasSystemRule(27);
			bool priRemove = user.HasSystemRule(28);
			bool priSet = user.HasSystemRule(29);
			user.HasSystemRule(30);
			user.HasSystemRule(31);
			// Five slots. The member-list entry in slot 0 is unconditional, and slot 4 is never
			// written.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[5];
			objBindCmds[0].CommandName = "查看";
			objBindCmds[0].CommandText = "查看组员清单";
			objBindCmds[0].CommandHref =
							@"GoPage(this, '/Admin/Managers/UserManager.aspx?option=" + 19 + @"&nId=1', 'groupId');";
			objBindCmds[0].HrefOpenType = @"ShowDialog";

			if (priSet)
			{
				objBindCmds[1].CommandName = "编辑";
				objBindCmds[1].CommandText = "编辑";
				objBindCmds[1].CommandHref =
								@"ShowDiag(this,'编辑权限组', '/Admin/Edit/AddUserGroup.aspx?$option&op=edit', 'Id', 650, 420);";
				objBindCmds[1].HrefOpenType = @"ShowDialog";
			}
			if (priAdd)
			{
				objBindCmds[2].CommandName = "添加";
				objBindCmds[2].CommandText = "添加子权限组";
				objBindCmds[2].CommandHref =
								@"ShowDiag(this,'添加子权限组', '/Admin/Edit/AddUserGroup.aspx?$option&op=add', 'Id', 650, 450);";
				objBindCmds[2].HrefOpenType = @"ShowDialog";
			}
			if (priRemove)
			{
				objBindCmds[3].CommandName = "删除";
				objBindCmds[3].CommandText = "删除";
				objBindCmds[3].CommandHref =
								@"DataList.DelSigleLine('" + (int)Option + @"',this);";
			}
			return objBindCmds;
		}

		//权限组
		public DataListField.BindCommand[] usergroupsToolCmd()
		{
			AdminUser user = AdminUser.Current();
			// This builder checks permissions with HasNavigateRule: 27 gates the add entry and 28
			// gates batch delete.
			bool priAdd = user.HasNavigateRule(27);
			bool priRemove = user.HasNavigateRule(28);
			user.HasNavigateRule(29);
			user.HasNavigateRule(30);
			user.HasNavigateRule(31);
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[3];
			if (priAdd)
			{
				objBindCmds[0].CommandName = "添加";
				objBindCmds[0].CommandText = "增加";
				objBindCmds[0].CommandHref =
								@"JqueryDialog.Open('添加权限组', '../Edit/AddUserGroup.aspx?$option&op=add', 650, 450);";
			}
			if (priRemove)
			{
				objBindCmds[1].CommandName = "删除";
				objBindCmds[1].CommandText = "删除";
				objBindCmds[1].CommandHref =
								@"DataList.DelMultiLines('" + (int)Option + @"','$grid');";
			}
			return objBindCmds;
		}

		//订单
		public DataListField.BindCommand[] orderCommands()
		{
			// Six slots. Mark, details and print appear for every order list, and slots 3 and 4
			// depend on which order state Option names.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[6];

			objBindCmds[0].CommandName = "标注";
			objBindCmds[0].CommandText = "标注";
			objBindCmds[0].CommandHref =
							@"JqueryDialog.Open('标注','../BusinessManger/OrderBackRemark.aspx?$option&$Id', 500, 300);";
			objBindCmds[0].HrefOpenType = @"ShowDialog";

			objBindCmds[1].CommandName = "详情";
			objBindCmds[1].CommandText = "详情";
			objBindCmds[1].CommandHref =
							@"JqueryDialog.Open('订单详情','../BusinessManger/OrderDetail.aspx?$option&$Id', 800, 500);";
			objBindCmds[1].HrefOpenType = @"ShowDialog";

			objBindCmds[2].CommandName = "打印";
			objBindCmds[2].CommandText = "打印";
			// Print opens the same order detail dialog as the details entry.
			objBindCmds[2].CommandHref = @"JqueryDialog.Open('订单详情','../BusinessManger/OrderDetail.aspx?$option&$Id', 800, 500);";
			objBindCmds[2].HrefOpenType = @"ShowDialog";

			// Worked cases: waitorder puts shipping in slot 3. sendorder puts logistics lookup in
			// slot 3 and invalidation in slot 4. finishorder fills only slot 4. invalidorder shows
			// the reason in slot 3 with op=View instead of op=Edit. Slot 5 is never written.
			if (Option == Model.waitorder)
			{
				objBindCmds[3].CommandText = "发货";
				objBindCmds[3].CommandName = "发货";
				objBindCmds[3].CommandHref = @"JqueryDialog.Open('订单发货','../BusinessManger/OrderSend.aspx?$option&$Id', 600, 300);";
				objBindCmds[3].HrefOpenType = @"ShowDialog";
			}
			else if (Option == Model.sendorder)
			{
				objBindCmds[3].CommandText = "物流查询";
				objBindCmds[3].CommandName = "查询";
				objBindCmds[3].CommandHref = @"JqueryDialog.Open('物流查询','../BusinessManger/OrderCarriageFound.aspx?$option&$Id', 600, 300);";
				objBindCmds[3].HrefOpenType = @"ShowDialog";

				objBindCmds[4].CommandText = "无效订单";
				objBindCmds[4].CommandName = "无效订单";
				objBindCmds[4].CommandHref = @"JqueryDialog.Open('无效订单','../BusinessManger/OrderInvalidWhy.aspx?$option&$Id&op=Edit', 650, 300);";
				objBindCmds[4].HrefOpenType = @"ShowDialog";
			}
			else if (Option == Model.finishorder)
			{
				objBindCmds[4].CommandText = "无效订单";
				objBindCmds[4].CommandName = "无效订单";
				objBindCmds[4].CommandHref = @"JqueryDialog.Open('无效订单','../BusinessManger/OrderInvalidWhy.aspx?$option&$Id&op=Edit', 650, 300);";
				objBindCmds[4].HrefOpenType = @"ShowDialog";
			}
			else if (Option == Model.invalidorder)
			{
				objBindCmds[3].CommandText = "无效原因";
				objBindCmds[3].CommandName = "无效原因";
				objBindCmds[3].CommandHref = @"JqueryDialog.Open('无效订单','../BusinessManger/OrderInvalidWhy.aspx?$option&$Id&op=View', 650, 300);";
				objBindCmds[3].HrefOpenType = @"ShowDialog";
			}

			return objBindCmds;
		}

		//订单
		public DataListField.BindCommand[] orderToolCmd()
		{
			// The order title bar always has the export-field setup and the export entries, and no
			// conditions apply.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[2];
			objBindCmds[0].CommandName = "导出详情设置";
			objBindCmds[0].CommandText = "导出详情设置";
			objBindCmds[0].CommandHref = @"JqueryDialog.Open('导出详情字段设置','../BusinessManger/OrderExportSetup.aspx?$option&$nId', 380, 350)";
			objBindCmds[0].HrefOpenType = @"ShowDialog";

			objBindCmds[1].CommandName = "导出";
			objBindCmds[1].CommandText = "导出";
			objBindCmds[1].CommandHref =
							@"DownloadData('$option','$nId')";
			objBindCmds[1].HrefOpenType = @"ShowDialog";

			return objBindCmds;
		}

		//微站
		public DataListField.BindCommand[] weixinCommands()
		{
			// One empty slot is the result for any NavigateId that none of the branches below
			// matches.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;
			objBindCmds[0].HrefOpenType = null;
			// The reply entry fills the user id and name from the row tokens #WXUserId# and
			// #Name#.
			if (NavigateId == -1)//消息
			{
				objBindCmds = new DataListField.BindCommand[1];
				objBindCmds[0].CommandName = "回复";
				objBindCmds[0].CommandText = "回复";
				objBindCmds[0].CommandHref =
								@"ReplyMsg('#WXUserId#','#Name#')";
				objBindCmds[0].HrefOpenType = @"ShowDialog";
			}
			else if (NavigateId == -2)//用户消息
			{
				objBindCmds = new DataListField.BindCommand[2];
				objBindCmds[0].CommandName = "回复";
				objBindCmds[0].CommandText = "回复";
				objBindCmds[0].CommandHref =
								@"ReplyMsg('#WXUserId#','#Name#')";
				objBindCmds[0].HrefOpenType = @"ShowDialog";

				objBindCmds[1].CommandName = "删除";
				objBindCmds[1].CommandText = "删除";
				// The third argument to List_DelManageList is 1 for this single-row delete. The
				// title-bar batch delete passes 2 with $grid instead.
				objBindCmds[1].CommandHref =
								@"List_DelManageList('" + (int)Option + @"',this,1);";
				objBindCmds[1].HrefOpenType = @"ShowDialog";
			}
			else if (NavigateId == -5)//微信用户
			{
				// WeChat users get one slot that acts as a drop-down. Its data source is a leading
				// placeholder item, with Name 移动到 and Id -1, followed by every loaded user group.
				objBindCmds = new DataListField.BindCommand[1];
				string Buffer = string.Empty;

				// The out parameter Buffer is required by ChildrensByObject but is not read
				// afterwards.
				List<WXUserGroup> Usergroups = WXUserGroupCollection.Create().ChildrensByObject(string.Empty, string.Empty, 0, 0, out Buffer);
				// If the group list is null, the slot keeps its default values and no move entry
				// is built.
				if (Usergroups != null)
				{
					List<IService> Buffer2 = new List<IService>();
					// The Common instance carries the placeholder through SetProperty, so it can
					// sit in the same IService list as the real groups.
					Common Temp = new Common();
					Temp.SetProperty("Name", "移动到");
					Temp.SetProperty("Id", "-1");
					Buffer2.Add(Temp);
					foreach (IService item in Usergroups)
					{
						Buffer2.Add(item);
					}

					objBindCmds[0].DataSource = Buffer2;
					objBindCmds[0].DataTextField = "Name";
					objBindCmds[0].DataValueField = "Id";
					// GetMoveUsersGroup receives 1 here for a single row. The title-bar version
					// passes 2.
					objBindCmds[0].CommandHref = "GetMoveUsersGroup(this,1)";
				}
			}
			else if (NavigateId == -6)//微信群组
			{
				// WeChat groups get edit, delete and group message entries. The edit dialog passes
				// op=1 together with the row's $Id.
				objBindCmds = new DataListField.BindCommand[3];
				objBindCmds[0].CommandName = "编辑";
				objBindCmds[0].CommandText = "编辑";
				objBindCmds[0].CommandHref =
								@"JqueryDialog.Open('编辑用户组','../WeiXin/WeiXinAddGroup.aspx?$option&$nId&$dataType&op=1&$Id', 300, 140);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";

				objBindCmds[1].CommandName = "删除";
				objBindCmds[1].CommandText = "删除";
				objBindCmds[1].CommandHref =
								@"DataList.DelSigleLine('" + (int)Option + @"',this);";
				objBindCmds[1].HrefOpenType = @"ShowDialog";

				objBindCmds[2].CommandName = "群发消息";
				objBindCmds[2].CommandText = "群发消息";
				objBindCmds[2].CommandHref =
								@"HerdGroupMessage(this)";
				objBindCmds[2].HrefOpenType = @"ShowDialog";
			}
			else if (NavigateId == -9)//图片
			{
				// Image, voice and video materials share one layout: delete in slot 0 and download
				// in slot 1.
				objBindCmds = new DataListField.BindCommand[2];
				objBindCmds[0].CommandName = "删除";
				objBindCmds[0].CommandText = "删除";
				objBindCmds[0].CommandHref =
								@"DataList.DelSigleLine('" + (int)Option + @"',this);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";

				objBindCmds[1].CommandName = "下载";
				objBindCmds[1].CommandText = "下载";
				objBindCmds[1].CommandHref =
								@"JqueryDialog.Open('下载素材', '../Others/DownLoadFile.aspx?file=/Private/WeiXin/Image/'+encodeURIComponent('#FileName#'), 200, 100);";
				objBindCmds[1].HrefOpenType = @"ShowDialog";
			}
			else if (NavigateId == -10)//语音
			{
				objBindCmds = new DataListField.BindCommand[2];
				objBindCmds[0].CommandName = "删除";
				objBindCmds[0].CommandText = "删除";
				objBindCmds[0].CommandHref =
								@"DataList.DelSigleLine('" + (int)Option + @"',this);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";

				objBindCmds[1].CommandName = "下载";
				objBindCmds[1].CommandText = "下载";
				// The voice download differs from the image one only in its folder path.
				objBindCmds[1].CommandHref =
								@"JqueryDialog.Open('下载素材', '../Others/DownLoadFile.aspx?file=/Private/WeiXin/Voice/'+encodeURIComponent('#FileName#'), 200, 100);";
				objBindCmds[1].HrefOpenType = @"ShowDialog";
			}
			else if (NavigateId == -11)//视频
			{
				objBindCmds = new DataListField.BindCommand[2];
				objBindCmds[0].CommandName = "删除";
				objBindCmds[0].CommandText = "删除";
				objBindCmds[0].CommandHref =
								@"DataList.DelSigleLine('" + (int)Option + @"',this);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";

				objBindCmds[1].CommandName = "下载";
				objBindCmds[1].CommandText = "下载";
				// The video download likewise changes only the folder path.
				objBindCmds[1].CommandHref =
								@"JqueryDialog.Open('下载素材', '../Others/DownLoadFile.aspx?file=/Private/WeiXin/Video/'+encodeURIComponent('#FileName#'), 200, 100);";
				objBindCmds[1].HrefOpenType = @"ShowDialog";
			}
			else if (NavigateId == -13)//临时带参二维码
			{
				objBindCmds = new DataListField.BindCommand[2];

				objBindCmds[0].CommandName = "下载";
				objBindCmds[0].CommandText = "下载";
				objBindCmds[0].CommandHref =
								@"BatchDownload($Id)";
				objBindCmds[0].HrefOpenType = @"ShowDialog";

				objBindCmds[1].CommandName = "删除";
				objBindCmds[1].CommandText = "删除";
				objBindCmds[1].CommandHref =
								@"DataList.DelSigleLine('" + (int)Option + @"',this);";
				objBindCmds[1].HrefOpenType = @"ShowDialog";
			}
			else if (NavigateId == -14)//关注粉丝来源
			{
				objBindCmds = new DataListField.BindCommand[1];
				objBindCmds[0].CommandName = "查看";
				objBindCmds[0].CommandText = "查看";
				// The fan-source view opens the attention-users page for the row's $Id. It is the
				// only entry for NavigateId -14.
				objBindCmds[0].CommandHref =
								@"JqueryDialog.Open('查看','../WeiXin/WeiXinTDimAttentionUsers.aspx?$option&$nId&$Id', 700, 300);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";
			}
			return objBindCmds;
		}

		//微站
		public DataListField.BindCommand[] weixinToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;
			objBindCmds[0].HrefOpenType = null;
			// Message lists (-1 and -2) share one batch delete entry in the title bar, which
			// passes 2 and the $grid token.
			if (NavigateId == -1 || NavigateId == -2)
			{
				objBindCmds = new DataListField.BindCommand[1];
				objBindCmds[0].CommandName = "批量删除";
				objBindCmds[0].CommandText = "批量删除";
				objBindCmds[0].CommandHref =
								@"List_DelManageList('" + (int)Option + @"','$grid',2);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";
			}
			else if (NavigateId == -5)//微信用户
			{
				// Two slots: the move-group drop-down in slot 0 and group messaging in slot 1.
				// Slot 1 is filled even when the group list is null and slot 0 stays default.
				objBindCmds = new DataListField.BindCommand[2];
				string Buffer = string.Empty;

				List<WXUserGroup> Usergroups = WXUserGroupCollection.Create().ChildrensByObject(string.Empty, string.Empty, 0, 0, out Buffer);
				if (Usergroups != null)
				{
					List<IService> Buffer2 = new List<IService>();
					Common Temp = new Common();
					// The placeholder item for the title-bar drop-down has Id -1, the same as in
					// the row version, but a different label.
					Temp.SetProperty("Name", "移动组");
					Temp.SetProperty("Id", "-1");
					Buffer2.Add(Temp);
					foreach (IService item in Usergroups)
					{
						Buffer2.Add(item);
					}

					objBindCmds[0].DataSource = Buffer2;
					objBindCmds[0].DataTextField = "Name";
					objBindCmds[0].DataValueField = "Id";
					objBindCmds[0].CommandHref = "GetMoveUsersGroup(this,2)";
				}

				objBindCmds[1].CommandName = "群发消息";
				objBindCmds[1].CommandText = "群发消息";
				objBindCmds[1].CommandHref =
								@"HerdUsersMessage()";
				objBindCmds[1].HrefOpenType = @"ShowDialog";
			}
			else if (NavigateId == -6)//微信群组
			{
				objBindCmds = new DataListField.BindCommand[1];
				objBindCmds[0].CommandName = "添加";
				objBindCmds[0].CommandText = "添加用户组";
				objBindCmds[0].CommandHref =
								@"JqueryDialog.Open('添加用户组','../WeiXin/WeiXinAddGroup.aspx?$option&$nId&$dataType&op=2', 300, 140);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";
			}
			else if (NavigateId == -7 || NavigateId == -8)//微信用户
			{
				objBindCmds[0].CommandName = "导出";
				objBindCmds[0].CommandText = "导出";
				// The quoted Option and the raw NavigateId go into OutputData. With Option casting
				// to 12 and NavigateId -7, the href reads OutputData('12',-7).
				objBindCmds[0].CommandHref =
								@"OutputData('" + (int)Option + @"'," + NavigateId + ")";
				objBindCmds[0].HrefOpenType = @"ShowDialog";
			}
			else if (NavigateId == -9)//图片
			{
				// The upload entries for images, voice and video open different WeChat upload
				// pages with dialog heights of 150, 170 and 210. All three pair the upload with
				// the same batch delete.
				objBindCmds = new DataListField.BindCommand[2];
				objBindCmds[0].CommandName = "添加";
				objBindCmds[0].CommandText = "上传";
				objBindCmds[0].CommandHref =
								@"JqueryDialog.Open('上传图片','../WeiXin/WeiXinUploadImage.aspx?$option&$nId&$dataType', 340, 150);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";

				objBindCmds[1].CommandName = "批量删除";
				objBindCmds[1].CommandText = "批量删除";
				objBindCmds[1].CommandHref =
								@"DataList.DelMultiLines('" + (int)Option + @"','$grid');";
				objBindCmds[1].HrefOpenType = @"ShowDialog";
			}
			else if (NavigateId == -10)//语音
			{
				objBindCmds = new DataListField.BindCommand[2];
				objBindCmds[0].CommandName = "添加";
				objBindCmds[0].CommandText = "上传";
				objBindCmds[0].CommandHref =
								@"JqueryDialog.Open('上传语音','../WeiXin/WeiXinUploadVoice.aspx?$option&$nId&$dataType', 340, 170);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";

				objBindCmds[1].CommandName = "批量删除";
				objBindCmds[1].CommandText = "批量删除";
				objBindCmds[1].CommandHref =
								@"DataList.DelMultiLines('" + (int)Option + @"','$grid');";
				objBindCmds[1].HrefOpenType = @"ShowDialog";
			}
			else if (NavigateId == -11)//视频
			{
				objBindCmds = new DataListField.BindCommand[2];
				objBindCmds[0].CommandName = "添加";
				objBindCmds[0].CommandText = "上传";
				objBindCmds[0].CommandHref =
								@"JqueryDialog.Open('上传视频','../WeiXin/WeiXinUploadVideo.aspx?$option&$nId&$dataType', 340, 210);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";

				objBindCmds[1].CommandName = "批量删除";
				objBindCmds[1].CommandText = "批量删除";
				objBindCmds[1].CommandHref =
								@"DataList.DelMultiLines('" + (int)Option + @"','$grid');";
				objBindCmds[1].HrefOpenType = @"ShowDialog";
			}
			else if (NavigateId == -13)//临时带参二维码
			{
				// Temporary QR codes get three slots: add, batch delete, and a batch download that
				// calls BatchDownload with -1.
				objBindCmds = new DataListField.BindCommand[3];

				objBindCmds[0].CommandName = "添加";
				objBindCmds[0].CommandText = "添加二维码";
				objBindCmds[0].CommandHref =
								@"JqueryDialog.Open('添加二维码','../WeiXin/WeiXinAddTDim.aspx?$option&$nId&$dataType', 300, 330);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";

				objBindCmds[1].CommandName = "批量删除";
				objBindCmds[1].CommandText = "批量删除";
				objBindCmds[1].CommandHref =
								@"DataList.DelMultiLines('" + (int)Option + @"','$grid');";
				objBindCmds[1].HrefOpenType = @"ShowDialog";

				objBindCmds[2].CommandName = "批量下载";
				objBindCmds[2].CommandText = "批量下载";
				objBindCmds[2].CommandHref =
								@"BatchDownload(-1);";
				objBindCmds[2].HrefOpenType = @"ShowDialog";
			}
			return objBindCmds;
		}

		//财务报表
		public DataListField.BindCommand[] financereportCommands()
		{
			// One slot. HrefOpenType is set after the branches, so for an unmatched NavigateId the
			// slot carries only that value.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];

			// Ids 28 and 29 share FinanceReportDetail.aspx with option fixed at 37. They differ
			// only in type=content versus type=type, and both pass the row's #DateTime# token.
			if (NavigateId == 28)//会员收入排行
			{
				objBindCmds[0].CommandName = "交易明细";
				objBindCmds[0].CommandText = "交易明细";
				objBindCmds[0].CommandHref =
								@"JqueryDialog.Open('交易明细','../BusinessManger/FinanceReportDetail.aspx?option=" + 37 + @"&$Id&type=content&DateTime=#DateTime#', 800, 350);";
			}
			else if (NavigateId == 29)//分类收入报表
			{
				objBindCmds[0].CommandName = "交易明细";
				objBindCmds[0].CommandText = "交易明细";
				objBindCmds[0].CommandHref =
								@"JqueryDialog.Open('交易明细','../BusinessManger/FinanceReportDetail.aspx?option=" + 37 + @"&$Id&type=type&DateTime=#DateTime#', 800, 350);";
			}
			else if (NavigateId == 31)//会员订单统计
			{
				// Member order statistics pass the row's #pType# token to the user orders detail
				// page.
				objBindCmds[0].CommandName = "订单详情";
				objBindCmds[0].CommandText = "订单详情";
				objBindCmds[0].CommandHref =
								@"JqueryDialog.Open('会员订单详情', '../BusinessManger/UserOrdersDetail.aspx?$option&$Id&pType=#pType#', 780, 600);";
			}

			objBindCmds[0].HrefOpenType = @"ShowDialog";
			return objBindCmds;
		}

		//财务报表工具按钮
		public DataListField.BindCommand[] financereportToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			// The report title bar always offers the same DownloadData export that the order and
			// finance lists use.
			objBindCmds[0].CommandName = "导出";
			objBindCmds[0].CommandText = "导出";
			objBindCmds[0].CommandHref =
							@"DownloadData('$option','$nId')";
			objBindCmds[0].HrefOpenType = @"ShowDialog";
			return objBindCmds;
		}

		//扩展属性
		public DataListField.BindCommand[] auxiliaryCommands()
		{
			// The request's type value is converted with 1 as the second argument to StrToInt. It
			// is then written into the add-child link here and into the add link in
			// auxiliaryToolCmd.
			int type = Shove._Convert.StrToInt(Context.Request["type"], 1);
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[3];
			// Any non-empty Condition replaces the three-slot array with a single edit entry, so
			// filtered views get no delete and no add-child entries.
			if (!string.IsNullOrEmpty(Condition))
			{
				objBindCmds = new DataListField.BindCommand[1];
				objBindCmds[0].CommandName = "编辑";
				objBindCmds[0].CommandText = "编辑";
				objBindCmds[0].CommandHref =
								@"ShowDiag(this,'编辑','/Admin/Others/AddSecondaryAttribute.aspx?$option&$nId&$dataType&op=1','Id', 340, 170);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";
			}
			else
			{
				objBindCmds[0].CommandName = "编辑";
				objBindCmds[0].CommandText = "编辑";
				objBindCmds[0].CommandHref =
								@"ShowDiag(this,'编辑','/Admin/Others/AddSecondaryAttribute.aspx?$option&$nId&$dataType&op=1','Id', 340, 170);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";

				objBindCmds[1].CommandName = "删除";
				objBindCmds[1].CommandText = "删除";
				objBindCmds[1].CommandHref =
								@"DataList.DelSigleLine('" + (int)Option + @"',this);";
				objBindCmds[1].HrefOpenType = @"ShowDialog";

				objBindCmds[2].CommandName = "添加子属性";
				objBindCmds[2].CommandText = "添加子属性";
				// The add-child link uses op=3 and carries the converted type number. For example,
				// a request whose type converts to 2 gives ...&op=3&type=2.
				objBindCmds[2].CommandHref =
								@"ShowDiag(this,'添加','/Admin/Others/AddSecondaryAttribute.aspx?$option&$nId&$dataType&op=3&type=" + type + @"','Id', 340, 170);";
				objBindCmds[2].HrefOpenType = @"ShowDialog";
			}

			return objBindCmds;
		}

		//扩展属性标题栏默认操作
		public DataListField.BindCommand[] auxiliaryToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[2];
			int type = Shove._Convert.StrToInt(Context.Request["type"], 1);
			objBindCmds[0].CommandName = "增加";
			objBindCmds[0].CommandText = "增加";
			// Adding from the title bar sends op=2 and the type number, and omits the $option,
			// $nId and $dataType tokens.
			objBindCmds[0].CommandHref =
							@"JqueryDialog.Open('增加','../Others/AddSecondaryAttribute.aspx?op=2&type=" + type + @"', 340, 170);";
			objBindCmds[0].HrefOpenType = @"ShowDialog";

			objBindCmds[1].CommandName = "删除";
			objBindCmds[1].CommandText = "删除";
			objBindCmds[1].CommandHref =
							@"DataList.DelMultiLines('" + (int)Option + @"','$grid');";
			objBindCmds[1].HrefOpenType = @"ShowDialog";

			return objBindCmds;
		}


		//物流费用查看
		public DataListField.BindCommand[] carriagecostviewCommands()
		{
			// Logistics cost viewing has no row actions. The single slot is written with nulls.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			//物流公司物流方式
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandHref = null;
			objBindCmds[0].HrefOpenType = null;
			return objBindCmds;
		}

		//物流费用查看
		public DataListField.BindCommand[] carriagecostviewToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = "打印";
			objBindCmds[0].CommandText = "打印";
			// The print entry calls window.print() directly and sets no HrefOpenType.
			objBindCmds[0].CommandHref = @"window.print();";

			return objBindCmds;
		}

		//物流方式
		public DataListField.BindCommand[] carriagewayCommands()
		{
			// Five slots are all filled. Edit and add-method open CarriageWayAdd.aspx with op=1
			// and op=2.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[5];

			objBindCmds[0].CommandText = "编辑";
			objBindCmds[0].CommandName = "编辑";
			objBindCmds[0].CommandHref = @"JqueryDialog.Open('编辑运输方式','../BusinessManger/CarriageWayAdd.aspx?$option&$Id&op=1', 500, 200);";
			objBindCmds[0].HrefOpenType = @"ShowDialog";

			objBindCmds[1].CommandText = "添加方式";
			objBindCmds[1].CommandName = "添加";
			objBindCmds[1].CommandHref = @"JqueryDialog.Open('添加运输方式','../BusinessManger/CarriageWayAdd.aspx?$option&$Id&op=2', 500, 200);";
			objBindCmds[1].HrefOpenType = @"ShowDialog";

			objBindCmds[2].CommandText = "添加物流公司";
			objBindCmds[2].CommandName = "添加";
			// Adding a company passes the row's $Id under the name carriageway, so the new company
			// is created from the selected method's row.
			objBindCmds[2].CommandHref = @"JqueryDialog.Open('添加物流公司','../BusinessManger/CarriageCompanyAdd.aspx?$option&carriageway=$Id&op=2', 550, 350);";
			objBindCmds[2].HrefOpenType = @"ShowDialog";

			objBindCmds[3].CommandText = "暂停";
			objBindCmds[3].CommandName = "暂停";
			// Pausing calls ChangeCarriageWay with the clicked element rather than opening a
			// dialog.
			objBindCmds[3].CommandHref = @"ChangeCarriageWay(this)";
			objBindCmds[3].HrefOpenType = @"ShowDialog";

			objBindCmds[4].CommandText = "删除";
			objBindCmds[4].CommandName = "删除";
			objBindCmds[4].CommandHref = @"DataList.DelSigleLine('" + (int)Option + @"',this);";


			return objBindCmds;
		}

		//物流方式默认操作
		public DataListField.BindCommand[] carriagewayToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = "添加";
			objBindCmds[0].CommandText = "添加物流方式";
			// The title-bar add entry uses the same dialog and op=2 as the row's add-method entry,
			// but sets no HrefOpenType.
			objBindCmds[0].CommandHref =
							@"JqueryDialog.Open('添加运输方式','../BusinessManger/CarriageWayAdd.aspx?$option&$Id&op=2', 500, 200);";
			return objBindCmds;
		}

		//物流公司
		public DataListField.BindCommand[] carriagecompanyCommands()
		{
			// Four slots: cost table, edit, delete and lock. Lock calls LockCompany with the
			// clicked element.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[4];

			objBindCmds[0].CommandText = "运费";
			objBindCmds[0].CommandName = "运费";
			objBindCmds[0].CommandHref = @"JqueryDialog.Open('运费一览表','../BusinessManger/CarriageCostDetail.aspx?$option&$Id', 800, 500);";
			objBindCmds[0].HrefOpenType = @"ShowDialog";

			objBindCmds[1].CommandText = "编辑";
			objBindCmds[1].CommandName = "编辑";
			objBindCmds[1].CommandHref = @"JqueryDialog.Open('编辑物流公司','../BusinessManger/CarriageCompanyAdd.aspx?$option&$Id&op=1', 550, 350);";
			objBindCmds[1].HrefOpenType = @"ShowDialog";

			objBindCmds[2].CommandText = "删除";
			objBindCmds[2].CommandName = "删除";
			objBindCmds[2].CommandHref = @"DataList.DelSigleLine('" + (int)Option + @"',this);";

			objBindCmds[3].CommandText = "锁定";
			objBindCmds[3].CommandName = "锁定";
			objBindCmds[3].CommandHref = @"LockCompany(this);";
			objBindCmds[3].HrefOpenType = @"ShowDialog";
			return objBindCmds;
		}


		//物流公司默认操作
		public DataListField.BindCommand[] carriagecompanyToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = "添加";
			objBindCmds[0].CommandText = "添加物流公司";
			// The title-bar add entry opens the same company form as the logistics-method row
			// entry, with $Id passed through.
			objBindCmds[0].CommandHref =
							@"JqueryDialog.Open('添加物流公司','../BusinessManger/CarriageCompanyAdd.aspx?$option&$Id&op=2', 550, 350);";
			return objBindCmds;
		}

		//财务
		public DataListField.BindCommand[] financialCommands()
		{
			// Starts as null. For NavigateId 23, and for any id not listed below, the method
			// returns null instead of an array.
			DataListField.BindCommand[] objBindCmds = null;
			if (NavigateId == 23) //  待财务处理
			{

			}
			else if (NavigateId == 24)//财务审核表
			{
				objBindCmds = new DataListField.BindCommand[1];
				objBindCmds[0].CommandName = "详细";
				objBindCmds[0].CommandText = "详细";
				// SiteInfo.IsEBusiness equal to 1 changes only the dialog title. The page and
				// query stay the same.
				if (SiteInfo.IsEBusiness == 1)
				{
					objBindCmds[0].CommandHref =
									@"JqueryDialog.Open('订单详情','../BusinessManger/OrderDetail.aspx?$option&$Id', 750, 550);";
				}
				else
				{
					objBindCmds[0].CommandHref =
									@"JqueryDialog.Open('订单详细','../BusinessManger/OrderDetail.aspx?$option&$Id', 750, 550);";
				}
				objBindCmds[0].HrefOpenType = @"ShowDialog";
			}
			else if (NavigateId == 26) //日交易表
			{
				objBindCmds = new DataListField.BindCommand[1];
				objBindCmds[0].CommandName = "交易详细";
				objBindCmds[0].CommandText = "交易详细";
				// Daily and monthly entries open the same DayJyRecord.aspx page, differing in
				// type=day versus type=month, with the row's #DateTime#.
				objBindCmds[0].CommandHref =
								@"JqueryDialog.Open('交易详细','../BusinessManger/DayJyRecord.aspx?$Id&type=day&DateTime=#DateTime#', 800, 600);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";
			}
			else if (NavigateId == 27) //月交易表
			{
				objBindCmds = new DataListField.BindCommand[1];
				objBindCmds[0].CommandName = "交易详细";
				objBindCmds[0].CommandText = "交易详细";
				objBindCmds[0].CommandHref =
								@"JqueryDialog.Open('交易详细','../BusinessManger/DayJyRecord.aspx?$Id&type=month&DateTime=#DateTime#', 800, 600);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";
			}
			return objBindCmds;
		}


		//财务
		public DataListField.BindCommand[] financialToolCmd()
		{
			// Ids 23 and 24 get one empty slot, 26 and 27 get an export entry, and every other id
			// gets null.
			DataListField.BindCommand[] objBindCmds = null;
			if (NavigateId == 23) // 待财务处理
			{
				objBindCmds = new DataListField.BindCommand[1];
				objBindCmds[0].CommandName = null;
				objBindCmds[0].CommandText = null;
				objBindCmds[0].CommandHref = null;
			}
			else if (NavigateId == 24) //待财务审核
			{
				objBindCmds = new DataListField.BindCommand[1];
				objBindCmds[0].CommandName = null;
				objBindCmds[0].CommandText = null;
				objBindCmds[0].CommandHref = null;
			}
			else if (NavigateId == 26) //日交易表
			{
				objBindCmds = new DataListField.BindCommand[1];
				objBindCmds[0].CommandName = "导出数据";
				objBindCmds[0].CommandText = "导出数据";
				objBindCmds[0].CommandHref =
								@"DownloadData('$option','$nId')";
				objBindCmds[0].HrefOpenType = @"ShowDialog";
			}
			else if (NavigateId == 27) //月交易表
			{
				objBindCmds = new DataListField.BindCommand[1];
				objBindCmds[0].CommandName = "导出数据";
				objBindCmds[0].CommandText = "导出数据";
				objBindCmds[0].CommandHref =
							@"DownloadData('$option','$nId')";
				objBindCmds[0].HrefOpenType = @"ShowDialog";
			}
			return objBindCmds;
		}

		//支付方式管理状态
		public DataListField.BindCommand[] paywaysetCommands()
		{
			// Four slots are allocated but only slots 0 and 1 are filled: settings and a pause
			// call that takes the clicked element.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[4];
			objBindCmds[0].CommandText = "设置";
			objBindCmds[0].CommandName = "设置";
			objBindCmds[0].CommandHref = @"JqueryDialog.Open('支付方式设置','../BusinessManger/PayWayListSet.aspx?$option&$Id', 500, 250);";
			objBindCmds[0].HrefOpenType = @"ShowDialog";

			objBindCmds[1].CommandText = "暂停";
			objBindCmds[1].CommandName = "暂停";
			objBindCmds[1].CommandHref = @"ChangePayWayStatus(this)";
			objBindCmds[1].HrefOpenType = @"ShowDialog";

			return objBindCmds;
		}


		//支付方式管理状态工具
		public DataListField.BindCommand[] paywaysetToolCmd()
		{
			// The pay-way title bar has no actions. Its single slot gets nulls for name, text and
			// href.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;
			return objBindCmds;
		}


		//CEIMS授权列表
		public DataListField.BindCommand[] applistCommands()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[2];

			objBindCmds[0].CommandName = "授权用户列表";
			objBindCmds[0].CommandText = "授权用户列表";
			// Both entries use javascript:-prefixed LeftHyLink calls with hard-coded arguments
			// instead of dialogs, and neither sets HrefOpenType.
			objBindCmds[0].CommandHref = @"javascript:LeftHyLink('/Admin/Edit/BackUserList.aspx','" + 60 + @"',9)";

			objBindCmds[1].CommandName = "授权";
			objBindCmds[1].CommandText = "添加授权";
			objBindCmds[1].CommandHref = @"javascript:LeftHyLink('/Admin/Edit/AddAlreadyEimsId.aspx','0',8)";

			return objBindCmds;
		}


		//CEIMS授权列表
		public DataListField.BindCommand[] applistToolCmd()
		{
			// The single empty slot leaves this title bar without actions.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];

			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandHref = null;
			objBindCmds[0].HrefOpenType = null;

			return objBindCmds;
		}

		//后台账户列表
		public DataListField.BindCommand[] impower_user_listCommands()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[2];

			objBindCmds[0].CommandName = "权限明细";
			objBindCmds[0].CommandText = "权限明细";
			// Permission details pass the Model.PowerMange value as option, the row's $Id as
			// UserId, and the #group_id# token as BelongGroup.
			objBindCmds[0].CommandHref = @"JqueryDialog.Open('权限明细','../Edit/BackGPower.aspx?option=" + (int)Model.PowerMange + @"&UserId=$Id&ifFram=0&isUser=true&viewoption=save&BelongGroup=#group_id#', 800, 500);";
			objBindCmds[0].HrefOpenType = @"ShowDialog";

			objBindCmds[1].CommandName = "删除";
			objBindCmds[1].CommandText = "删除";
			// Delete here calls a page-level DelSingle(this) rather than DataList.DelSigleLine, so
			// no Option value is passed.
			objBindCmds[1].CommandHref = @"DelSingle(this)";

			return objBindCmds;
		}

		//后台账户列表
		public DataListField.BindCommand[] impower_user_listToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[2];

			objBindCmds[0].CommandText = "添加已有犀牛账号";
			objBindCmds[0].CommandName = "添加";
			// Adding an existing account opens AddAlreadyEimsId.aspx with isFram=true, and batch
			// delete calls DelMoreId().
			objBindCmds[0].CommandHref = @"JqueryDialog.Open('添加已有 犀牛账号','../Edit/AddAlreadyEimsId.aspx?$option&isFram=true', 800, 520);";
			objBindCmds[0].HrefOpenType = @"ShowDialog";

			objBindCmds[1].CommandText = "批量删除";
			objBindCmds[1].CommandName = "删除";
			objBindCmds[1].CommandHref = @"DelMoreId()";

			return objBindCmds;
		}


		//SEO/HTML设置
		public DataListField.BindCommand[] seohtmlCommands()
		{
			// Four slots are allocated but only slot 0, the SEO settings dialog, is filled.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[4];


			objBindCmds[0].CommandText = "SEO设置";
			objBindCmds[0].CommandName = "设置";
			objBindCmds[0].CommandHref = @"JqueryDialog.Open('SEO设置','../SubManagers/SEOManager.aspx?isdialog=1', 800, 400);";
			objBindCmds[0].HrefOpenType = @"ShowDialog";

			return objBindCmds;
		}


		//SEO/HTML设置
		public DataListField.BindCommand[] seohtmlToolCmd()
		{
			// The SEO title bar has no actions. Its single slot is nulled.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];

			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandHref = null;
			objBindCmds[0].HrefOpenType = null;

			return objBindCmds;
		}

		//后台权限组列表
		public DataListField.BindCommand[] backgrouplistCommands()
		{
			// All five slots are filled. The group permission view passes isUser=false with the
			// Model.PowerMangeToGroup value, in contrast to the account list, which passes
			// isUser=true.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[5];

			objBindCmds[0].CommandName = "权限明细";
			objBindCmds[0].CommandText = "权限明细";
			objBindCmds[0].CommandHref = @"JqueryDialog.Open('组权限明细','../Edit/BackGPower.aspx?option=" + (int)Model.PowerMangeToGroup + @"&UserId=$Id&ifFram=0&isUser=false&viewoption=save', 800, 500);";
			objBindCmds[0].HrefOpenType = @"ShowDialog";

			objBindCmds[1].CommandName = "组员列表";
			objBindCmds[1].CommandText = "组员列表";
			objBindCmds[1].CommandHref = @"JqueryDialog.Open('组成员列表','../Edit/BackUserInGroupList.aspx?$option&GroupId=$Id',800,500);";
			objBindCmds[1].HrefOpenType = @"ShowDialog";

			objBindCmds[2].CommandName = "添加组员";
			objBindCmds[2].CommandText = "添加组员";
			objBindCmds[2].CommandHref = @"JqueryDialog.Open('添加组成员','../Edit/AddUserToGroup.aspx?$option&GroupId=$Id&isFram=true',550,350);";
			objBindCmds[2].HrefOpenType = @"ShowDialog";

			objBindCmds[3].CommandName = "编辑";
			objBindCmds[3].CommandText = "编辑";
			objBindCmds[3].CommandHref = @"JqueryDialog.Open('修改组信息','../Edit/AddBackPowerGroup.aspx?$option&GroupId=$Id&isFram=true&op=1',700,400);";
			objBindCmds[3].HrefOpenType = @"ShowDialog";

			objBindCmds[4].CommandName = "删除";
			objBindCmds[4].CommandText = "删除";
			// Group delete calls DelGroup with the clicked element and sets no HrefOpenType.
			objBindCmds[4].CommandHref = @"DelGroup(this)";

			return objBindCmds;
		}

		//后台权限组列表
		public DataListField.BindCommand[] backgrouplistToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[2];


			objBindCmds[0].CommandText = "创建权限组";
			objBindCmds[0].CommandName = "添加";
			// Creating a group opens the same form as the row edit entry, with op=2 instead of
			// op=1.
			objBindCmds[0].CommandHref = @"JqueryDialog.Open('创建权限组','../Edit/AddBackPowerGroup.aspx?$option&isFram=true&op=2',700,400);";

			objBindCmds[1].CommandText = "批量删除";
			objBindCmds[1].CommandName = "删除";
			objBindCmds[1].CommandHref = @"DelMoreGroup();";

			return objBindCmds;
		}


		//后台权限组列表
		public DataListField.BindCommand[] backuseringrouplistCommands()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[2];


			objBindCmds[0].CommandName = "详情";
			objBindCmds[0].CommandText = "详情";
			// Member details open BackUserDetail.aspx with the row's $Id, and delete calls
			// DelLine(this).
			objBindCmds[0].CommandHref = @"JqueryDialog.Open('组成员详细','/Admin/Edit/BackUserDetail.aspx?$Id',500,300);";
			objBindCmds[0].HrefOpenType = @"ShowDialog";

			objBindCmds[1].CommandName = "删除";
			objBindCmds[1].CommandText = "删除";
			objBindCmds[1].CommandHref = @"DelLine(this)";


			return objBindCmds;
		}

		//后台权限组列表
		public DataListField.BindCommand[] backuseringrouplistToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];


			objBindCmds[0].CommandText = "添加组员";
			objBindCmds[0].CommandName = "添加";
			// The only title-bar entry calls AddUserToGroup() directly, without a dialog link.
			objBindCmds[0].CommandHref = @"AddUserToGroup()";

			return objBindCmds;
		}

		//批量入库操作
		public DataListField.BindCommand[] batchstockCommands()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			// The single slot is filled with empty strings instead of the nulls used by most empty
			// builders.
			objBindCmds[0].CommandName = "";
			objBindCmds[0].CommandText = "";
			objBindCmds[0].CommandHref = "";

			objBindCmds[0].HrefOpenType = "";
			return objBindCmds;
		}

		//批量入库工具按钮
		public DataListField.BindCommand[] batchstockToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			// Only name and text are set. CommandHref and HrefOpenType keep their default values.
			objBindCmds[0].CommandText = string.Empty;
			objBindCmds[0].CommandName = string.Empty;
			return objBindCmds;
		}

		//所有评论
		public DataListField.BindCommand[] commentCommands()
		{
			// When the shopping module flag is on, Pre becomes "Business/". The detail link then
			// reads '../Business/Edit/CommentEdit.aspx...' instead of
			// '../Edit/CommentEdit.aspx...'.
			string Pre = string.Empty;
			if (SolteVex.Site.Business.SitePublicValue.Service.IsOpenShoppingCar)//是否有商城模块
			{
				Pre = "Business/";
			}
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[4];
			objBindCmds[0].CommandName = "详情";
			objBindCmds[0].CommandText = "详情";
			// Details and reply open the same CommentEdit.aspx page. Details adds op=view, while
			// reply passes no op.
			objBindCmds[0].CommandHref =
							@"JqueryDialog.Open('详情', '../" + Pre + @"Edit/CommentEdit.aspx?$option&$nId&$Id&op=view', 700, 340);";
			objBindCmds[0].HrefOpenType = @"ShowDialog";

			objBindCmds[1].CommandName = "回复";
			objBindCmds[1].CommandText = "回复";
			objBindCmds[1].CommandHref =
							@"JqueryDialog.Open('回复', '../" + Pre +"Edit/CommentEdit.aspx?$option&$nId&$Id', 700, 320);";
			objBindCmds[1].HrefOpenType = @"ShowDialog";

			objBindCmds[3].CommandName = "删除";
			objBindCmds[3].CommandText = "删除";
			// Option is concatenated without an int cast here, so the enum member's name is
			// written into DelComment rather than its number.
			objBindCmds[3].CommandHref =
							@"DelComment('" + Option + @"',this);";

			// The audit entry is written only for product comments. Slot 2 stays default for other
			// comment lists, and its link does not use the Pre prefix.
			if (Option == Model.ProductComment)
			{
				objBindCmds[2].CommandName = "审核";
				objBindCmds[2].CommandText = "审核";
				objBindCmds[2].CommandHref =
								@"JqueryDialog.Open('审核', '../Edit/CommentAudit.aspx?$option&$nId&$Id&way=1', 620, 320);";
				objBindCmds[2].HrefOpenType = @"ShowDialog";
			}

			return objBindCmds;
		}

		//所有留言标题栏按钮
		public DataListField.BindCommand[] commentToolCmd()
		{
			// Batch delete is unconditional. Batch audit appears only for product comments,
			// matching the row builder.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[2];

			objBindCmds[0].CommandName = "批量删除";
			objBindCmds[0].CommandText = "批量删除";
			objBindCmds[0].CommandHref =
							@"DataList.DelMultiLines('" + (int)Option + @"','$grid');";

			if (Option == Model.ProductComment)
			{
				objBindCmds[1].CommandName = "批量审核";
				objBindCmds[1].CommandText = "批量审核";
				objBindCmds[1].CommandHref =
								@"BatchAudit()";
			}

			return objBindCmds;
		}

		//优惠券--内容编辑、访问
		public DataListField.BindCommand[] couponcontentCommands()
		{
			// All six slots are filled, with links two folders up under BusinessManger. Delete
			// passes the row's #Id# token to DeleLine, and its CommandName is the English
			// "delete".
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[6];

			objBindCmds[0].CommandText = "查看手机电子券";
			objBindCmds[0].CommandName = "查看手机电子券";
			objBindCmds[0].CommandHref =
							@"JqueryDialog.Open('查看手机电子券','../../BusinessManger/CouponViewEle.aspx?$nId&$Id', 400, 150);";
			objBindCmds[0].HrefOpenType = @"ShowDialog";

			objBindCmds[1].CommandText = "查看二维码";
			objBindCmds[1].CommandName = "查看二维码";
			objBindCmds[1].CommandHref =
							@"JqueryDialog.Open('查看二维码','../../BusinessManger/CouponViewBarCode.aspx?$Id', 400, 250);";
			objBindCmds[1].HrefOpenType = @"ShowDialog";

			objBindCmds[2].CommandText = "使用情况";
			objBindCmds[2].CommandName = "使用情况";
			objBindCmds[2].CommandHref =
							@"JqueryDialog.Open('使用情况','../../BusinessManger/CouponViewUseStatus.aspx?$Id', 800, 500);";
			objBindCmds[2].HrefOpenType = @"ShowDialog";

			objBindCmds[3].CommandText = "作废";
			objBindCmds[3].CommandName = "作废";
			objBindCmds[3].CommandHref =
							@"JqueryDialog.Open('作废','../../BusinessManger/CouponDele.aspx?$Id', 400, 200);";
			objBindCmds[3].HrefOpenType = @"ShowDialog";

			objBindCmds[4].CommandText = "发放";
			objBindCmds[4].CommandName = "发放";
			objBindCmds[4].CommandHref =
							@"JqueryDialog.Open('发放','../../BusinessManger/CouponRelease.aspx?$Id', 800, 450);";
			objBindCmds[4].HrefOpenType = @"ShowDialog";

			objBindCmds[5].CommandText = "删除";
			objBindCmds[5].CommandName = "delete";
			objBindCmds[5].CommandHref =
							@"DeleLine(#Id#);";
			objBindCmds[5].HrefOpenType = @"ShowDialog";
			return objBindCmds;


		}

		//优惠券--工具按钮
		public DataListField.BindCommand[] couponcontentToolCmd()
		{
			// Five slots. Batch invalidate, batch issue and batch delete always appear, and slots
			// 3 and 4 depend on the coupon list.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[5];

			objBindCmds[0].CommandName = "作废";
			objBindCmds[0].CommandText = "批量作废";
			objBindCmds[0].CommandHref =
							@"CancelMultiLines();";

			objBindCmds[1].CommandName = "发放";
			objBindCmds[1].CommandText = "批量发放";
			objBindCmds[1].CommandHref =
							@"JqueryDialog.Open('批量发放优惠券','../../BusinessManger/CouponBatchRelease.aspx?$nId', 620, 400);";

			objBindCmds[2].CommandName = "批量删除";
			objBindCmds[2].CommandText = "批量删除";
			objBindCmds[2].CommandHref =
							@"DelMuiltLine();";

			// Cash coupons (32) and gift coupons (37) each get an issue entry and a settings entry
			// with hard-coded option and nId values. Any other NavigateId leaves slots 3 and 4 at
			// default values.
			if (NavigateId == 32) //现金优惠券
			{
				objBindCmds[3].CommandName = "添加";
				objBindCmds[3].CommandText = "发行现金优惠券";
				objBindCmds[3].CommandHref = @"JqueryDialog.Open('发行现金优惠券','../BusinessManger/CouponAdd.aspx?option=" + 46 + "&nId=33&dataType=1', 520, 400);";

				objBindCmds[4].CommandName = "现金优惠券设置";
				objBindCmds[4].CommandText = "现金优惠券设置";
				objBindCmds[4].CommandHref = @"JqueryDialog.Open('现金优惠券设置','../BusinessManger/CouponSet.aspx?option=" + 59 + "&nId=42&dataType=1', 450, 500);";


			}
			else if (NavigateId == 37)
			{
				objBindCmds[3].CommandName = "添加";
				objBindCmds[3].CommandText = "发行礼品优惠券";
				objBindCmds[3].CommandHref = @"JqueryDialog.Open('发行礼品优惠券','../BusinessManger/CouponAdd.aspx?option=" + 46 + "&nId=38&dataType=1', 520, 400);";

				objBindCmds[4].CommandName = "礼品优惠券设置";
				objBindCmds[4].CommandText = "礼品优惠券设置";
				objBindCmds[4].CommandHref = @"JqueryDialog.Open('礼品优惠券设置','../BusinessManger/CouponSet.aspx?option=" + 59 + "&nId=40&dataType=1', 450, 500);";

			}

			return objBindCmds;

		}
		//应用
		public DataListField.BindCommand[] appCommands()
		{
			// Applications have no row actions, and the single slot is nulled.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;

			objBindCmds[0].HrefOpenType = null;
			return objBindCmds;
		}

		//应用
		public DataListField.BindCommand[] appToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;

			objBindCmds[0].HrefOpenType = null;
			return objBindCmds;
		}


		//优惠券选择
		public DataListField.BindCommand[] couponselectCommands()
		{
			// Coupon selection sets only empty name and text on its single slot.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = string.Empty;
			objBindCmds[0].CommandText = string.Empty;
			return objBindCmds;
		}

		//优惠券选择
		public DataListField.BindCommand[] couponselectToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandText = string.Empty;
			objBindCmds[0].CommandName = string.Empty;
			return objBindCmds;
		}





		//会员购物明细
		public DataListField.BindCommand[] usershoppingdetailCommands()
		{
			// The order detail link reads the row id through Id=#Id# instead of the $Id token used
			// elsewhere.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];

			objBindCmds[0].CommandName = "OrderDetail";
			objBindCmds[0].CommandText = "订单详情";
			objBindCmds[0].CommandHref = "JqueryDialog.Open('订单详情','../BusinessManger/OrderDetail.aspx?Id=#Id#', 780, 350);";
			objBindCmds[0].HrefOpenType = @"ShowDialog";

			return objBindCmds;
		}

		//会员购物明细-工具
		public DataListField.BindCommand[] usershoppingdetailToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandText = string.Empty;
			objBindCmds[0].CommandName = string.Empty;

			return objBindCmds;
		}

		//会员财务应收账
		public DataListField.BindCommand[] accountsreceivableCommands()
		{
			// Six slots are allocated but only order details and receiving payment are filled.
			// Both dialogs share the title 订单详情.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[6];

			objBindCmds[0].CommandName = "OrderDetail";
			objBindCmds[0].CommandText = "订单详情";
			objBindCmds[0].CommandHref =
							@"JqueryDialog.Open('订单详情','../BusinessManger/OrderDetail.aspx?$Id', 800, 500);";
			objBindCmds[0].HrefOpenType = @"ShowDialog";

			objBindCmds[1].CommandName = "ReceivBtn";
			objBindCmds[1].CommandText = "收款";
			objBindCmds[1].CommandHref =
							@"JqueryDialog.Open('订单详情','../BusinessManger/FinanceGathering.aspx?$Id', 600, 350);";
			objBindCmds[1].HrefOpenType = @"ShowDialog";
			return objBindCmds;
		}

		//会员财务应收账-工具
		public DataListField.BindCommand[] accountsreceivableToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandText = string.Empty;
			objBindCmds[0].CommandName = string.Empty;
			return objBindCmds;
		}

		//会员积分
		public DataListField.BindCommand[] userintegralCommands()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];

			objBindCmds[0].CommandName = "OrderDetail";
			objBindCmds[0].CommandText = "关联订单详情";
			// The linked order is opened through ViewOrderDetail with the row's #OrderId# token,
			// not a dialog URL.
			objBindCmds[0].CommandHref = "ViewOrderDetail(#OrderId#)";
			objBindCmds[0].HrefOpenType = @"ShowDialog";
			return objBindCmds;
		}

		//会员积分-工具
		public DataListField.BindCommand[] userintegralToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;


			objBindCmds[0].HrefOpenType = null;

			return objBindCmds;
		}

		//订单中产品列表
		public DataListField.BindCommand[] prolistCommands()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];

			objBindCmds[0].CommandName = "查看";
			objBindCmds[0].CommandText = "查看";
			// The order product view opens ContentOrderView.aspx with op=Edit.
			objBindCmds[0].CommandHref = "JqueryDialog.Open('订单产品明细','../Edit/ContentOrderView.aspx?$option&$nId&$Id&op=Edit', 700, 400);";
			objBindCmds[0].HrefOpenType = @"ShowDialog";

			return objBindCmds;
		}

		//订单中产品列表-工具
		public DataListField.BindCommand[] prolistToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			return objBindCmds;
		}



		/// <summary>
		/// 广告管理
		/// </summary>
		public DataListField.BindCommand[] advertiseCommands()
		{
			// Advertising and the remaining management lists below return one slot with null
			// fields, so their grids get no row or title-bar actions.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;
			objBindCmds[0].HrefOpenType = null;

			return objBindCmds;
		}


		/// <summary>
		/// 广告管理
		/// </summary>
		public DataListField.BindCommand[] advertiseToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;

			objBindCmds[0].HrefOpenType = null;
			return objBindCmds;
		}

		/// <summary>
		/// 微信用户管理
		/// </summary>
		public DataListField.BindCommand[] weixinuserCommands()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;
			objBindCmds[0].HrefOpenType = null;

			return objBindCmds;
		}


		/// <summary>
		/// 微信用户管理
		/// </summary>
		public DataListField.BindCommand[] weixinuserToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;

			objBindCmds[0].HrefOpenType = null;
			return objBindCmds;
		}


		/// <summary>
		/// 标杆类别管理
		/// </summary>
		public DataListField.BindCommand[] bdtypeCommands()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;
			objBindCmds[0].HrefOpenType = null;

			return objBindCmds;
		}


		/// <summary>
		/// 标杆类别管理
		/// </summary>
		public DataListField.BindCommand[] bdtypeToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;

			objBindCmds[0].HrefOpenType = null;
			return objBindCmds;
		}


		/// <summary>
		/// 标杆内容管理
		/// </summary>
		public DataListField.BindCommand[] bdcontentCommands()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;

			objBindCmds[0].HrefOpenType = null;
			return objBindCmds;
		}


		/// <summary>
		/// 标杆内容管理
		/// </summary>
		public DataListField.BindCommand[] bdcontentToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;

			objBindCmds[0].HrefOpenType = null;
			return objBindCmds;
		}

		/// <summary>
		/// 标杆权限组管理
		/// </summary>
		public DataListField.BindCommand[] bdgpowerCommands()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;

			objBindCmds[0].HrefOpenType = null;
			return objBindCmds;
		}


		/// <summary>
		/// 标杆权限组管理
		/// </summary>
		public DataListField.BindCommand[] bdgpowerToolCmd()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;

			objBindCmds[0].HrefOpenType = null;
			return objBindCmds;
		}

		/// <summary>
		/// 会员收入排行报表
		/// </summary>
		public DataListField.BindCommand[] financeredetailCommands()
		{
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			// Only NavigateId 25 gets the order detail entry. Any other id gets a slot with nulls
			// in all four fields.
			if (NavigateId == 25)
			{
				objBindCmds[0].CommandName = "详细";
				objBindCmds[0].CommandText = "详细";
				objBindCmds[0].CommandHref =
								@"JqueryDialog.Open('订单详细','../BusinessManger/OrderDetail.aspx?$option&$Id', 750, 550);";
				objBindCmds[0].HrefOpenType = @"ShowDialog";
			}
			else
			{
				objBindCmds[0].CommandName = null;
				objBindCmds[0].CommandText = null;
				objBindCmds[0].CommandHref = null;
				objBindCmds[0].HrefOpenType = null;
			}

			return objBindCmds;
		}


		/// <summary>
		/// 会员收入排行报表
		/// </summary>
		public DataListField.BindCommand[] financeredetailToolCmd()
		{
			// The title bar of this report always returns one nulled slot.
			DataListField.BindCommand[] objBindCmds = new DataListField.BindCommand[1];
			objBindCmds[0].CommandName = null;
			objBindCmds[0].CommandText = null;
			objBindCmds[0].CommandHref = null;

			objBindCmds[0].HrefOpenType = null;
			return objBindCmds;
		}

        #endregion
    }
}
