/*
 * Handles an order form post: it reads the control's settings from the page, collects the contact
 * fields and product id/quantity lists, and rejects the post on missing login, a wrong captcha or
 * too-frequent submission. It then writes one order plus one detail row per product inside a
 * database transaction, optionally lowering stock. After committing it optionally queues a
 * notification email, then alerts success and redirects. Every failure path alerts and returns
 * early, and every failure after the transaction opens closes it with true before returning.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using Product = SolteVex.Site.Service.Product;
using Order = SolteVex.Site.Business.Navigate.Public.Order;
using OrderCollection = SolteVex.Site.Business.Navigate.Public.OrderCollection;
using OrderDetail = SolteVex.Site.Business.Navigate.Public.OrderDetail;

namespace SolteVex.Site.Control
{
	/// <summary>
	/// EIMS_C_2_Submit
	/// </summary>
	public class EIMS_C_2_Submit : IControlRun
    {
        /// <summary>
        /// Factory used by the control runner; the version argument is accepted but not kept by
        /// this class.
        /// </summary>
        public static IControlRun Create(Page _Page,int version, string nameTag)
        {
            return new EIMS_C_2_Submit(_Page, version, nameTag);
        }

        #region 构造函数
        private Page _Page;
        /// <summary>
        /// Prefix for every control id looked up on the form, e.g. a tag "T1" finds "T1_company",
        /// "T1_contact" and so on.
        /// </summary>
        private string _NameTag = string.Empty;
        
        protected EIMS_C_2_Submit(Page _Page, int version, string nameTag)
        {
            this._Page = _Page;		
            this._NameTag = nameTag;
        }
        #endregion

		#region 执行
		/// <summary>
		/// Reads settings by fixed position from the "_IPBonLoad" control's AttributeList (index 0
		/// is not used here), so the list must hold at least 14 items in this order or the casts
		/// and indexes fail.
		/// </summary>
		public void Run()
		{
			//实例化CyteNex_IsPostBack
            CyteNex_IsPostBack Shove_IPB = (CyteNex_IsPostBack)_Page.Form.FindControl(this._NameTag + "_IPBonLoad");

            //实例化失败反回
            if (Shove_IPB == null)
            {
                return;
            }

            //属性集合
            ArrayList AttributeList = Shove_IPB.AttributeList;
			
            //参数实例化
			AttributeItem _Item = (AttributeItem) AttributeList[1];
			// "#" means stay on the current page, so the success redirect goes back to the raw
			// request URL.
			string _SuccessURL = _Item.Value.ToString() == "#" ? _Page.Request.RawUrl.ToString() : _Item.Value.ToString();

			_Item = (AttributeItem) AttributeList[2];
			int _IsRead = Shove._Convert.StrToInt(_Item.Value.ToString() ,1);

			_Item = (AttributeItem) AttributeList[3];
			int _Bargain = Shove._Convert.StrToInt(_Item.Value.ToString() , -1);
			
			_Item = (AttributeItem) AttributeList[4];
			// Defaults to -1 when empty or non-numeric; it may be replaced below by the
			// order-assigned type rule.
			long _TypeId = Shove._Convert.StrToInt(_Item.Value.ToString() , -1);
			
			_Item = (AttributeItem) AttributeList[5];
			int _IsEmail = Shove._Convert.StrToInt(_Item.Value.ToString() , 0);
			
			_Item = (AttributeItem) AttributeList[6];
			string _FailURL = _Item.Value.ToString();
			
			_Item = (AttributeItem) AttributeList[7];
			// When true, each ordered quantity is subtracted from the product property named by
			// the next setting.
			bool _IsProductCount = Shove._Convert.StrToBool(_Item.Value.ToString() , false);
			
			_Item = (AttributeItem) AttributeList[8];
			string _ProductCount = _Item.Value.ToString();
			
			_Item = (AttributeItem) AttributeList[9];
			bool _IsLogin = Shove._Convert.StrToBool(_Item.Value.ToString() , false);
			
			_Item = (AttributeItem) AttributeList[10];
			string _LoginPath = _Item.Value.ToString();
			
			_Item = (AttributeItem)AttributeList[11];
			bool _IsUseOrderAssignedRules = Shove._Convert.StrToBool(_Item.Value.ToString(), false);
			
			_Item = (AttributeItem)AttributeList[12];
			string _UseOrderAssignedRules = _Item.Value.ToString();

			_Item = (AttributeItem)AttributeList[13];
			bool _IsSubmitOrderOnlyWhenLoggedIn = Shove._Convert.StrToBool(_Item.Value.ToString(), false);
			
            #region form参数
			//公司
			string _Company = string.Empty;
			CyteNex_TextBox _Company_TextBox = (CyteNex_TextBox)_Page.Form.FindControl(this._NameTag + "_company");
			if (_Company_TextBox != null)
			{
				_Company = _Company_TextBox.Text;
			}
			
			//联系人
			string _Name = string.Empty;
			TextBox _Name_TextBox = (TextBox)_Page.Form.FindControl(this._NameTag + "_contact");
			if (_Name_TextBox != null)
			{
				_Name = _Name_TextBox.Text;
			}
			
			//电话
			string _Telephone = string.Empty;
			TextBox _Telephone_TextBox = (TextBox)_Page.Form.FindControl(this._NameTag + "_tel");
			if (_Telephone_TextBox != null)
			{
				_Telephone = _Telephone_TextBox.Text;
			}
			
			//手机
			string _Mobile = string.Empty;
			TextBox _Mobile_TextBox = (TextBox)_Page.Form.FindControl(this._NameTag + "_mobile");
			if (_Mobile_TextBox != null)
			{
				_Mobile = _Mobile_TextBox.Text;
			}
			
			//传真
			string _Fax = string.Empty;
			TextBox _Fax_TextBox = (TextBox)_Page.Form.FindControl(this._NameTag + "_fax");
			if (_Fax_TextBox != null)
			{
				_Fax = _Fax_TextBox.Text;
			}
			
			//地址
			string _Address = string.Empty;
			// The address is the hidden region value followed by the typed street text; if either
			// control is absent the address stays empty.
			HiddenField _RegionCode_TextBox = (HiddenField)_Page.Form.FindControl(this._NameTag + "_address");
			TextBox _Address_TextBox = (TextBox)_Page.Form.FindControl(this._NameTag + "_addre");
			if (_Address_TextBox != null && _RegionCode_TextBox != null)
			{
				_Address = _RegionCode_TextBox.Value + _Address_TextBox.Text;
			}
			
			//邮编
			string _PostCode = string.Empty;
			TextBox _PostCode_TextBox = (TextBox)_Page.Form.FindControl(this._NameTag + "_post");
			if (_PostCode_TextBox != null)
			{
				_PostCode = _PostCode_TextBox.Text;
			}
			
			//电子邮件
			string _Email = string.Empty;
			TextBox _Email_TextBox = (TextBox)_Page.Form.FindControl(this._NameTag + "_email");
			if (_Email_TextBox != null)
			{
				_Email = _Email_TextBox.Text;
			}
			
			//主页
			string _Web = string.Empty;
			TextBox _Web_TextBox = (TextBox)_Page.Form.FindControl(this._NameTag + "_web");
			if (_Web_TextBox != null)
			{
				_Web = _Web_TextBox.Text;
			}
			
			//订单号
			string _OrderNumber = string.Empty;
			TextBox _OrderNumber_TextBox = (TextBox)_Page.Form.FindControl(this._NameTag + "_ordernum");
			if (_OrderNumber_TextBox != null)
			{
				_OrderNumber = _OrderNumber_TextBox.Text;
			}
			
			//交货日期
			string _DeliveryTime = string.Empty;;
			TextBox _DeliveryTime_TextBox = (TextBox)_Page.Form.FindControl(this._NameTag + "_jdate");
			if (_DeliveryTime_TextBox != null)
			{
				_DeliveryTime = _DeliveryTime_TextBox.Text;
			}
			
			//备注
			string _Remark = String.Empty;
			// The remark box is looked up twice, once for the null check and once for the cast.
			if (_Page.Form.FindControl(this._NameTag + "_content") != null)
			{
				TextBox _Remark_TextBox = (TextBox)_Page.Form.FindControl(this._NameTag + "_content");
				_Remark = _Remark_TextBox.Text;
			}
			#endregion
			#region 订购的产品数量参数
            string _ProCountList_ = string.Empty;
            string _ProIdList_ = string.Empty;
			
			// The id list was just set to empty, so this branch is taken exactly when the request
			// carries an "id" value, meaning a single product ordered from a list page.
			if(string.IsNullOrEmpty(_ProIdList_) && _Page.Request["id"]!=null)
            {
                //从static-list传过来的参数。
                int _ProId = -1;
                try
                {
                    // A non-numeric id becomes -1, which gives the list "-1;" and later fails the
                    // product lookup.
                    _ProId = int.Parse(_Page.Request["id"].ToString());
                }
                catch
                {
                    _ProId = -1;
                }

                _ProIdList_ = _ProId.ToString();

                if (!_ProIdList_.EndsWith(";"))
                {
                    _ProIdList_ += ";";
                }

                //如果传入的商品数量,则认为只订购一个商品，那么传过来的数量就是该商品的数量。
                if(_Page.Form.FindControl(this._NameTag + "_num") != null)
	            {
		            // In the single-product case the "_num" box holds that one product's quantity;
		            // without it the count list stays empty and the order is rejected below.
		            TextBox hf = (TextBox)_Page.Form.FindControl(this._NameTag + "_num");
                    _ProCountList_ = hf.Text;
                    if(!_ProCountList_.EndsWith(";"))
                    {
                        _ProCountList_ += ";";
                    }
	            }
            }
			else
			{
				// Multi-product case: hidden inputs carry ";"-separated quantities and ids in
				// matching positions, e.g. "2;1" with "5;8".
				if(_Page.Form.FindControl(this._NameTag + "_ProCountList") != null)
                {
                    HtmlInputHidden _ProCountList_HFF = (HtmlInputHidden)_Page.Form.FindControl(this._NameTag + "_ProCountList");
                    _ProCountList_ = _ProCountList_HFF.Value;

                    // A trailing ";" is added so both lists end the same way before TrimEnd strips
                    // it.
                    if(!_ProCountList_.EndsWith(";"))
                    {
                        _ProCountList_ += ";";
                    }
                }

                if(_Page.Form.FindControl(this._NameTag + "_ProIdList") != null)
                {
                    HtmlInputHidden _ProIdList_HFF = (HtmlInputHidden)_Page.Form.FindControl(this._NameTag + "_ProIdList");
                    _ProIdList_ = _ProIdList_HFF.Value;

                    if (!_ProIdList_.EndsWith(";"))
                    {
                        _ProIdList_ += ";";
                    }
                }
			}

            #endregion
            #region 后台获取参数
            //获取ip
			string strClientIp = PublicFunction.GetRealIP();
			
            //当前用户id
            int intSiteUserID = PublicFunction.GetSiteUserIDFromCookie();

            // A user id of -1 from the cookie means not logged in; the alert redirects to the
            // login path only when one is configured.
            if (_IsLogin && intSiteUserID == -1)
            {
				if(string.IsNullOrEmpty(_LoginPath))
                {
					PublicFunction.Alert(_Page, "请先登录，再提交订单！");
					return;
				}
				else
				{
					PublicFunction.Alert(_Page, "请先登录，再提交订单！", _LoginPath);
					return;
				}
            }
            else if (_IsUseOrderAssignedRules)
            {
                // Only reached when login is not required or the user is logged in; the type
                // override needs a user with ID above 0.
                User user = User.Create(intSiteUserID);

                string strWhere = string.Empty;
                if (user.ID > 0)
                {

                    TypeCollection _DataType = OrderTypeCollection.Create();
                    // The setting names a column of the order type collection; the first type
                    // whose column equals the user's group id becomes the order's type.
                    List<IDataType> list = _DataType.ChildrensByObject(string.Format("{0}='{1}'", _UseOrderAssignedRules, user.GroupId), string.Empty, 0, 1);

                    if (list.Count > 0)
                    {
                        _TypeId = list[0].ID;
                    }
                }
            }

			// The "_CHK" table is optional; without it neither the captcha nor the frequency check
			// runs.
			HtmlTable _HtmlTableCHK = (HtmlTable)_Page.Form.FindControl(this._NameTag + "_CHK");
			if (_HtmlTableCHK != null)
			{
				// Its "check", "iptime" and "usertime" attributes drive the checks; a value of 1
				// for "check" turns on captcha matching.
				int check = Shove._Convert.StrToInt(_HtmlTableCHK.Attributes["check"].ToString(),0);
				TextBox _CheckCode_TextBox = (TextBox)_Page.Form.FindControl(this._NameTag + "_CheckCodeTxt");
				string _CheckCode = Convert.ToString(_Page.Session["MyValidateCode"]);
				
				if (check == 1)
				{
					// The typed code is trimmed and compared with the session code with all spaces
					// removed.
					if(_CheckCode_TextBox.Text.Trim() != _CheckCode.Replace(" ",""))
					{
						PublicFunction.Alert(_Page, "验证码不正确！", _FailURL);
						return;
					}
				}

				// Both intervals are minutes, and 0 in practice never blocks, since now is not
				// earlier than the last order's time.
				int intIpTime = Shove._Convert.StrToInt(_HtmlTableCHK.Attributes["iptime"].ToString() , 0);

				int intUserTime = Shove._Convert.StrToInt(_HtmlTableCHK.Attributes["usertime"].ToString() , 0);
				
				#region 刷新检测
				List<IDataContent> _ContentList = null;
				
				try
				{
					// Logged-in users are throttled by their own latest order, anonymous visitors
					// by the latest order from the same client IP; only the newest row is fetched.
					if(intSiteUserID > 0)
					{
						ContentCollection _DataContent = OrderCollection.Create();
						_ContentList = _DataContent.ChildrensByObject("UserId=" + intSiteUserID, "Id DESC" , 0 , 1);

						if(_ContentList != null && _ContentList.Count > 0)
						{
							DateTime _t = DateTime.Now;
							DateTime _t2 = _ContentList[0].DateTime;

							_t2 = PublicFunction.ParseToDateTime(_t2.ToString() , DateTime.Now);

							// Rejects when now is before the last order time plus the interval,
							// e.g. last order at 10:00 with usertime 5 blocks posts until 10:05.
							if(_t.CompareTo(_t2.AddMinutes(intUserTime)) < 0)
							{
								SitePublicFunction.Alert(_Page, "提交过于频繁，请稍后再提交！", _FailURL);
								return;
							}
						}
					}
					else
					{
						ContentCollection _DataContent = OrderCollection.Create();
						// Single quotes in the IP are doubled so it stays one SQL string literal
						// inside the filter.
						_ContentList = _DataContent.ChildrensByObject("ClientIp='" + (strClientIp ?? string.Empty).Replace("'", "''") + "'" , "Id DESC" , 0 , 1);

						if(_ContentList != null && _ContentList.Count > 0)
						{
							DateTime _t = DateTime.Now;
							DateTime _t2 = _ContentList[0].DateTime;
							_t2 = PublicFunction.ParseToDateTime(_t2.ToString() , DateTime.Now);
							
							if(_t.CompareTo(_t2.AddMinutes(intIpTime)) < 0)
							{
								PublicFunction.Alert(_Page, "提交过于频繁，请稍后再提交！", _FailURL);
								return;
							}
						}
					}
				}
				catch (Exception exp)
				{
					// Any error while checking frequency aborts the submission after reporting it.
					SitePublicFunction.SysError(exp);
					return;
				}
				#endregion
			}
			
            //当前时间
            string _DateTime = SitePublicFunction.FormatDateTimeToString(DateTime.Now);
			
			//判断订购的产品个数和数量个数
            if (string.IsNullOrEmpty(_ProCountList_) || string.IsNullOrEmpty(_ProIdList_))
            {
				// Both lists must be non-empty; a single product with no quantity box fails here.
				PublicFunction.Alert(_Page, "你还没有选择商品或商品数目格式不正确，请核对");
				return;
            }
			
			//去掉后面的";"
			_ProCountList_ = _ProCountList_.TrimEnd(';');
			//去掉后面的";"
			_ProIdList_ = _ProIdList_.TrimEnd(';');
			
			//后缀超出范围，系统表示欠缺一个编号。所以需要添加一个通用编号进去
			if (string.IsNullOrEmpty(_ProIdList_))
            {
                // If only separators remained, a lone "-1" keeps the split non-empty; it then
                // matches no product and the order fails at the lookup.
                _ProIdList_ = "-1";
            }
			
			//商品数量
			string[] strProCountArray = _ProCountList_.Split(';');
			//获得产品
			string[] strProIdSplit = _ProIdList_.Split(';');
			//数量和产品个数不相等，返回
			if (strProCountArray.Length != strProIdSplit.Length)
            {
				// Counts pair with ids by position, so "5;8" with "2" is rejected because the
				// lengths are 2 and 1.
				PublicFunction.Alert(_Page, "订单商品数与实际的商品数目的个数不一致，请核对");
				return;
            }
			#endregion
			#region 提交订单============================================
			//创建一个库游标对象，并启用数据库事务
			DBFactory _DBFactory = DBFactory.Create(true);
			try
			{
				string strErr = String.Empty;
					
				//添加订单
				Order _Order = Order.Create();
				_Order.SetProperty("DateTime", DateTime.Now);
				_Order.SetProperty("UserId", intSiteUserID);
				_Order.SetProperty("Company", _Company);
				_Order.SetProperty("Name", _Name);
				_Order.SetProperty("Telephone", _Telephone);
				_Order.SetProperty("Mobile", _Mobile);
				_Order.SetProperty("Fax", _Fax);
				_Order.SetProperty("Address", _Address);
				_Order.SetProperty("PostCode", _PostCode);
				_Order.SetProperty("Email", _Email);
				_Order.SetProperty("CompanyUrl", _Web);
				_Order.SetProperty("OrderNumber", _OrderNumber);
				_Order.SetProperty("DeliveryTime",Shove._Convert.StrToDateTime(_DeliveryTime, SitePublicFunction.FormatDateTimeToString(DateTime.Now)));
				_Order.SetProperty("IsRead", Shove._Convert.StrToBool(_IsRead.ToString() , true));
				_Order.SetProperty("Remark", _Remark);
				_Order.SetProperty("TypeId", _TypeId);
				_Order.SetProperty("ClientIp", strClientIp);
                // Picks the device flag by the visit device number: 1 IsPc, 2 IsMobile, 3
                // IsWeixin, 4 IsApp; 0 indexes the empty name.
                _Order.SetProperty(new string[]{
                    string.Empty ,
                    "IsPc" ,
                    "IsMobile" ,
                    "IsWeixin" ,
                    "IsApp"
                }[Cache.CachePage.CurrentVisitDevice] , true);
				
				// A null result means the order row was not added, and strErr carries the reason
				// shown to the user.
				IDataContent _DataContent_Order = OrderCollection.Create().Add(_Order, out strErr);

				if (_DataContent_Order == null)
				{
					_DBFactory.CloseFactory(true);
					PublicFunction.Alert(_Page, strErr);
					return;
				}

                // Ids are parsed to longs, with unparsable entries becoming 0, and all referenced
                // records are fetched in one call.
                string[] strProIdSplitArray = _ProIdList_.Replace(";", ",").Split(',');
                long[] iSQLIDArray = new long[strProIdSplitArray.Length];

                for (int i = 0; i < strProIdSplitArray.Length; i++)
                {
                    iSQLIDArray[i] = Shove._Convert.StrToLong(strProIdSplitArray[i], 0);
                }

                List<IDataContent> list = DataFactory.CreateByTable(17).CreateContent(iSQLIDArray);
                OrderDetail _OrderDetail = null;
                IDataContent _DataContent = null;
                for (int i = 0; i < strProIdSplit.Length; i++)
                {
                    // Each id is matched against the fetched records; an id with no record aborts
                    // the whole order.
                    _DataContent = list.Find(delegate(IDataContent m) { return m.ID == Shove._Convert.StrToLong(strProIdSplit[i].ToString(), 0); });
                    if (_DataContent == null)
                    {
						_DBFactory.CloseFactory(true);
						PublicFunction.Alert(_Page, "订单提交失败，产品不存在");
                        return;
                    }
                    // Negative quantities are rejected; zero passes, and so does unparsable text,
                    // which reads as 0.
                    if (Shove._Convert.StrToDouble(strProCountArray[i].ToString(), 0) < 0)
                    {
						_DBFactory.CloseFactory(true);
						PublicFunction.Alert(_Page, "订单提交失败，商品数目格式不正确，请核对");
                        return;
                    }
                    // Details are tied to the order by the form's order number, and name, price
                    // and Numbers are copied from the product record at submission time.
                    _OrderDetail = OrderDetail.Create(-1);
                    _OrderDetail.SetProperty("OrderNumber", _OrderNumber);
                    _OrderDetail.SetProperty("ProductId", Shove._Convert.StrToInt(strProIdSplit[i].ToString(), 0));
                    _OrderDetail.SetProperty("Amount", Shove._Convert.StrToDouble(strProCountArray[i].ToString() , 0));
                    _OrderDetail.SetProperty("ProductName", _DataContent.GetPropertyToString("Name"));
                    _OrderDetail.SetProperty("Price", Shove._Convert.StrToDouble(_DataContent.GetPropertyToString("Price") , 0));
                    _OrderDetail.SetProperty("Numbers", Shove._Convert.StrToInt(_DataContent.GetPropertyToString("Numbers") , 0));

                    if (!_OrderDetail.Add(out strErr))
                    {
						_DBFactory.CloseFactory(true);
                        PublicFunction.Alert(_Page, "订单提交失败,保存数据时失败！");
						return;
                    }

                    //如果启用商品数量，则需要处理商品数量
                    if (_IsProductCount)
                    {
						Product _Product1 = Product.Create(Shove._Convert.StrToLong(strProIdSplit[i].ToString(), 0));
						
						if (_Product1 != null)
						{
                            // Remaining stock is current stock minus the ordered quantity, e.g. 10
                            // in stock and 3 ordered leaves 7, while 12 ordered gives -2 and
                            // rejects the order.
                            int iProductCounts = Shove._Convert.StrToInt(_Product1.GetPropertyToString(_ProductCount).ToString(), 0) - Shove._Convert.StrToInt(strProCountArray[i].ToString(), 0);
                            if (iProductCounts < 0)
                            {
                                _DBFactory.CloseFactory(true);
                                PublicFunction.Alert(_Page, "订单提交失败," + _Product1.GetPropertyToString("Name").ToString() + "该产品数量不足！");
                                return;
                            }

                            // A second product object is created for the update, so only the stock
                            // property is set on it before saving.
                            Product _Product = Product.Create(Shove._Convert.StrToLong(strProIdSplit[i], 0));
                            _Product.SetProperty(_ProductCount, iProductCounts);
							
                            if (!_Product.Update(out strErr))
							{
								_DBFactory.CloseFactory(true);
                                PublicFunction.Alert(_Page, "订单提交失败,提交产品数量失败！");
                                return;
							}
						}
						else
						{
                            _DBFactory.CloseFactory(true);
                            PublicFunction.Alert(_Page, "订单提交失败," + _Product1.GetPropertyToString("Name").ToString() + "未知产品,请重新刷新页面！");
                            return;
						}
                    }
                }
			}
			catch (Exception exp)
			{
				_DBFactory.CloseFactory(true);
				SitePublicFunction.SysError(exp);
				return;
			}
			
            //提交，关闭库游标对象
			_DBFactory.CloseFactory(false);

			#region 邮件发送
            #region 邮件发送
            // Runs only after the commit, so an email failure alerts but leaves the saved order in
            // place.
            if (_IsEmail == 1)
            {
                //邮件标题
                string _Title = "您好，客户订单信息已发送，请查收！";
                //错误信息
                string strErr = string.Empty;

                #region 邮件内容
				string _Content = "";

                // The member name is added only when login is required and a valid user is found.
                if (_IsLogin && intSiteUserID != -1)
                {
					User _User = User.Create(intSiteUserID);

					if (_User.ID > 0)
					{
						_Content += "会员名：" + HttpUtility.HtmlEncode(_User.Name) + "<br/>";
					}
                }
				
				string[] strProIdSplitArray = _ProIdList_.Split(';');

                string _ProductName = "";
                for (int i = 0; i < strProIdSplitArray.Length; i++)
                {
					// Ids of -1 or unparsable text are skipped, and only products with an ID above
					// 0 add their name to the ";"-joined list.
					if (Shove._Convert.StrToInt(strProIdSplitArray[i], -1) != -1)
					{
						Product _Product = Product.Create(Shove._Convert.StrToLong(strProIdSplitArray[i], -1));
						if (_Product.ID > 0)
						{
							_ProductName += _Product.Name + ";";
						}
					}
                }
				
				// All user-entered values are HTML-encoded because the mail body is HTML joined
				// with <br/>.
				_Content += "联系人："+ HttpUtility.HtmlEncode(_Name) +"<br/>公司名称："+ HttpUtility.HtmlEncode(_Company) + "<br/>详细地址："+ HttpUtility.HtmlEncode(_Address) +"<br/>联系电话："+ HttpUtility.HtmlEncode(_Telephone) +"<br/>手机号码："+ HttpUtility.HtmlEncode(_Mobile) +"<br/>传真："+ HttpUtility.HtmlEncode(_Fax) +"<br/>电子邮件："+ HttpUtility.HtmlEncode(_Email) +"<br/>订单号："+ HttpUtility.HtmlEncode(_OrderNumber) +"<br/>订购的产品名称："+ HttpUtility.HtmlEncode(_ProductName) +"<br/>交货日期："+ HttpUtility.HtmlEncode(_DeliveryTime) +"<br/>订单备注："+ HttpUtility.HtmlEncode(_Remark) +"<br/>";
				
				StringBuilder _StringBuilder = new StringBuilder();
				// The queued payload is "address###title###content", sent by the background thread
				// rather than in this request.
				_StringBuilder.Append(_Email).Append("###").Append(_Title).Append("###").Append(_Content);

				if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送邮件, 0, _StringBuilder.ToString(), "发送邮件"))
				{
					// strErr is never set in this block, so the message ends after the fixed text.
					SitePublicFunction.Alert(_Page, "发送邮件时失败," + strErr);
					return;
				}
				#endregion
			}
			#endregion
			#endregion
			#region 提示信息
			
			// Shown only when every step succeeded; it then redirects to the success URL.
			PublicFunction.Alert(_Page, "订单提交成功", _SuccessURL);
			
			#endregion
			#endregion
		}
		#endregion
	}
}
