/*
 * Builds the column definitions, as arrays of Field, that lay out a management list or edit form.
 * The choice depends on a function option, a device data type and a navigation id. A caller makes
 * an instance through Create and then calls Execute. Execute finds the public instance method
 * named after the option plus "Fields" and runs it by reflection. That method reads NavigateId or
 * dataType from the instance, picks one fixed column set and builds each entry through
 * CreateFields; an unmatched selector gives null. Two static builders make the WeChat edit forms
 * apart from Execute, setting all four per-device field names through CreateFieldsWeiXin.
 */
using System;
using System.Web;
using System.Web.UI;
using Shove;
using System.IO;
using SolteVex.Site.Business.Navigate.Public;

namespace SolteVex.Site.Business.Navigate.Field
{
    /// <summary>
    /// Instances carry the selectors that Execute and every ...Fields method read as shared state.
    /// All four properties have public setters, so changing Option, dataType or NavigateId between
    /// two calls to Execute changes which column set comes back. Nothing is cached between calls,
    /// and each call builds fresh Field objects.
    /// </summary>
    public class FieldCustomer
    {
        /// <summary>
        /// 功能选项
        /// </summary>
        public SitePublicEnum.Model Option { get; set; }

        /// <summary>
        /// 模型类型
        /// </summary>
        public SitePublicEnum.DeviceDataType dataType { get; set; }

        /// <summary>
        /// 栏目ID
        /// </summary>
        public long NavigateId { get; set; }

        /// <summary>
        /// 筛选条件
        /// </summary>
        public string Condition { get; set; }

        /// <summary>
        /// Protected, so outside code goes through Create, while a derived class can still chain to
        /// it. No argument is checked here. An option with no matching method, or an id that no
        /// method handles, only shows up later as a null from Execute.
        /// </summary>
        protected FieldCustomer(SitePublicEnum.Model option, SitePublicEnum.DeviceDataType dataType, long nId, string condition)
        {
            this.Option = option;
            // The parameter dataType has the same name as the property. The this. qualifier is
            // what makes the assignment reach the property instead of assigning the parameter to
            // itself.
            this.dataType = dataType;
            this.NavigateId = nId;
            this.Condition = condition;
        }

        /// <summary>
        /// Factory that returns a new FieldCustomer carrying the four given values unchanged.
        /// Execute must be called afterwards to get any columns.
        /// </summary>
        public static FieldCustomer Create(SitePublicEnum.Model option, SitePublicEnum.DeviceDataType dataType, long nId, string condition)
        {
            return new FieldCustomer(option, dataType, nId, condition);
        }

        /// <summary>
        /// Returns the column set for the current Option, or null. Null comes back in three cases:
        /// the option has no matching method, the selected method itself returns null for the
        /// current NavigateId or dataType, or anything throws. Callers need a null check, and a
        /// null alone does not tell an error apart from an unhandled id.
        /// </summary>
        public Field[] Execute()
        {
            try
            {
                // The lookup name is the enum member's name followed by "Fields", matched
                // case-sensitively among public instance methods. For example, an Option member
                // named weixin resolves to weixinFields. Static and private members are never
                // matched. If nothing matches, methodInfo is null and the next line throws, which
                // the catch below turns into a logged error and a null result.
                System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(Option.ToString() + "Fields", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

                // Invoke passes no arguments, so every target method must be parameterless. The
                // cast also accepts a null return, so a method that yields null for an unhandled
                // id passes straight through without any logging. An exception raised inside the
                // target reaches the catch wrapped in a TargetInvocationException.
                return (Field[])methodInfo.Invoke(this, null);

            }
            catch (Exception e)
            {
                // Every failure is logged here and never rethrown, including a missing method and
                // errors inside a target. For errors inside a target, the logged object is the
                // reflection wrapper, with the real cause as its inner exception.
                SitePublicFunction.RecordError(e);

                // Same value as the "no column set" case, so the caller cannot tell the two apart
                // from the return value.
                return null;
            }
        }

        #region 所有字段

        #region 栏目管理

            #region 通讯录管理

        /// <summary>
        /// Chooses among three column sets by dataType rather than by NavigateId. The PC set has
        /// seven columns and two show flags, IsShow and isShow1, labelled bottom and navigation.
        /// The mobile set has eight, adding PCDataName and labelling IsShow generically. Every
        /// other data type gets seven columns: the mobile set without isShow1.
        /// </summary>
        public Field[] dataFields()
        {
            Field[] fieldsInfo = null;

            if (dataType == SitePublicEnum.DeviceDataType.PC数据)
            {
                fieldsInfo = new Field[] {
                    CreateFields("Id","栏目ID",false,false,true,false,0,"INTEGER","",""),
                    CreateFields("Name","栏目名称",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("DataType","数据类型",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("IsShow","在底部显示",false,false,true,false,0,"BOOLEAN","",""),
                    CreateFields("isShow1","在导航显示",false,false,true,false,0,"BOOLEAN","",""),
                    CreateFields("IsManage","是否管理",false,false,true,false,0,"BOOLEAN","",""),
                    CreateFields("Order","显示顺序",false,false,true,false,0,"INTEGER","","")
                };
            }
            else if (dataType == SitePublicEnum.DeviceDataType.手机数据)
            {
                // Here IsManage comes before isShow1, the reverse of the PC set. A consumer
                // receives the columns in array order, so reordering entries changes the layout.
                fieldsInfo = new Field[] {
                    CreateFields("Id","栏目ID",false,false,true,false,0,"INTEGER","",""),
                    CreateFields("Name","栏目名称",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("PCDataName","绑定PC栏目名称",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("DataType","数据类型",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("IsShow","是否显示",false,false,true,false,0,"BOOLEAN","",""),
                    CreateFields("IsManage","是否管理",false,false,true,false,0,"BOOLEAN","",""),
                    CreateFields("isShow1","在导航显示",false,false,true,false,0,"BOOLEAN","",""),
                    CreateFields("Order","显示顺序",false,false,true,false,0,"INTEGER","","")
                };
            }
            else
            {
                // Fallback for every DeviceDataType other than the two tested above. A new enum
                // member ends up here unless a branch is added for it.
                fieldsInfo = new Field[] {
                    CreateFields("Id","栏目ID",false,false,true,false,0,"INTEGER","",""),
                    CreateFields("Name","栏目名称",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("PCDataName","绑定PC栏目名称",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("DataType","数据类型",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("IsShow","是否显示",false,false,true,false,0,"BOOLEAN","",""),
                    CreateFields("IsManage","是否管理",false,false,true,false,0,"BOOLEAN","",""),
                    CreateFields("Order","显示顺序",false,false,true,false,0,"INTEGER","","")
                };
            }


            return fieldsInfo;
        }

        #endregion

        #region 文件管理

        /// <summary>
        /// Only NavigateId -100 produces a column set; every other id leaves the result null, which
        /// Execute returns unchanged. These are the only columns in this class built with length
        /// 250 instead of 0. pageName is the only column built with isShow false, so it is defined
        /// but flagged as not shown.
        /// </summary>
        public Field[] typeFields()
        {
            Field[] fieldsInfo = null;

            if (NavigateId == -100)
            {
                fieldsInfo = new Field[] {
                    CreateFields("view","预览",false,false,true,false,250,"NVARCHAR","",""),
                    CreateFields("fileName","文件名",false,false,true,false,250,"NVARCHAR","",""),
                    CreateFields("fileSize","尺寸",false,false,true,false,250,"NVARCHAR","",""),
                    CreateFields("fileLength","大小",false,false,true,false,250,"NVARCHAR","",""),
                    CreateFields("filePath","相对路径",false,false,true,false,250,"NVARCHAR","",""),
                    CreateFields("pageName","页面名称",false,false,false,false,250,"NVARCHAR","","")
                 };
            }

            return fieldsInfo;

        }

        #endregion

        #region 用户管理

        /// <summary>
        /// Fixed seven-column set, independent of NavigateId, dataType and Condition. The type
        /// strings such as INTEGER and TIMESTAMP are stored verbatim in Field.DataType, so whatever
        /// reads them sees exactly these values.
        /// </summary>
        public Field[] usersFields()
        {
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {
                    CreateFields("Id","编号",false,false,true,false,0,"INTEGER","",""),
                    CreateFields("Name","用户名",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("DateTime","注册时间",false,false,true,false,0,"INTEGER","",""),
                    CreateFields("GroupName","权限组",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("LastLoginTime","最后登陆时间",false,false,true,false,0,"TIMESTAMP","",""),
                    CreateFields("RealityName","真实姓名",false,false,true,false,0,"NVARCHAR","",""),                    
                    CreateFields("Email","邮箱",false,false,true,false,0,"NVARCHAR","","")
                 };

            return fieldsInfo;
        }

        #endregion

        #region 评论/评论管理

        /// <summary>
        /// Fixed five-column set for comment lists, built the same way whatever the selectors hold.
        /// Content comes first, so it is the first column handed to the consumer.
        /// </summary>
        public Field[] commentFields()
        {
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {
                CreateFields("Content","评论内容",false,false,true,false,0,"NVARCHAR","",""),   
                CreateFields("NickName","评论人",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("DateTime","评论时间",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("AStatus","审核状态",false,false,true,false,0,"INTEGER","",""),
                CreateFields("CommentStarName","评论星级",false,false,true,false,0,"NVARCHAR","","")
            };

            return fieldsInfo;
        }

        #endregion

        #endregion

        #region 系统管理

        #region 管理权限概览

        /// <summary>
        /// Fixed nine-column set. Names keep their exact casing and underscores (id, Name,
        /// Register_Time, Login_Count) when copied into PCFieldsName, so renaming one changes the
        /// name the consumer receives.
        /// </summary>
        public Field[] impower_user_listFields()
        {
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {
                    CreateFields("ImpowerProduct","授权产品",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("id","犀牛云账号",false,false,true,false,0,"INTEGER","",""),
                    CreateFields("Name","用户",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("Register_Time","创建时间",false,false,true,false,0,"TIMESTAMP","",""),
                    CreateFields("SitePower","身份",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("SoftPower","权限",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("Group_Name","用户组",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("Login_Count","登陆次数",false,false,true,false,0,"INTEGER","",""),
                    CreateFields("Last_Login_Time","最后登陆时间",false,false,true,false,0,"TIMESTAMP","","")
            };

            return fieldsInfo;
        }

        #endregion

        #region 系统管理

        #region 权限组
         //我的权限组列表
        public Field[] backgrouplistFields()
        {
            // Six columns in fixed order, with no dependence on any selector. UserId is the only
            // one typed INTEGER.
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {                   
                    CreateFields("Name","权限组名称",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("Description","描述",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("CreateDate","创建时间",false,false,true,false,0,"TIMESTAMP","",""),
                    CreateFields("SiteName","应用场景",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("MenberCounts","用户组人数",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("UserId","创建者账号",false,false,true,false,0,"INTEGER","","")
            };

            return fieldsInfo;
        }
        /// <summary>
        /// Four columns for members of a group. Id is typed INTEGER and the other three are text or
        /// timestamp, independent of NavigateId.
        /// </summary>
        public Field[] backuseringrouplistFields()
        {
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {
                    CreateFields("Id","犀牛云账号",false,false,true,false,0,"INTEGER","",""),
                    CreateFields("name","用户名",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("create_date","加入时间",false,false,true,false,0,"TIMESTAMP","",""),
                    CreateFields("addInId","操作人",false,false,true,false,0,"NVARCHAR","","")
            };

            return fieldsInfo;
        }

        #endregion

        #region 应用场景

        /// <summary>
        /// Four fixed columns; nothing here depends on NavigateId, dataType or Condition.
        /// </summary>
        public Field[] applistFields()
        {
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {
                    CreateFields("appname","应用名称",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("createtime","创建时间",false,false,true,false,0,"TIMESTAMP","",""),
                    CreateFields("ownerid","管理权账号",false,false,true,false,0,"INTEGER","",""),
                    CreateFields("usercount","授权用户数",false,false,true,false,0,"INTEGER","","")
                 };

            return fieldsInfo;
        }
        #endregion

        #endregion

        #region 问卷管理

        /// <summary>
        /// NavigateId 24 and 25 each select a different column set, and any other id returns null.
        /// financeredetailFields tests the same two ids for different columns, because each method
        /// reads NavigateId on its own.
        /// </summary>
        public Field[] questionnaireFields()
        {
            Field[] fieldsInfo = null;

            if (NavigateId == 24)
            {
                fieldsInfo = new Field[] {
                   CreateFields("parentname","问卷科目",false,false,true,false,0,"NVARCHAR","",""),
                   CreateFields("name","内容",false,false,true,false,0,"NVARCHAR","",""),
                   CreateFields("sumscore","得票/得分",false,false,true,false,0,"INTEGER","",""),
                   CreateFields("countnumbers","投票人次",false,false,true,false,0,"INTEGER","",""),
                   CreateFields("maxnumbers","投票人数",false,false,true,false,0,"INTEGER","","")
               };
            }
            else if (NavigateId == 25)
            {
                // Six columns, with AnswerPercent typed NVARCHAR while the two person counts are
                // INTEGER. The percentage text is stored as a string type, not a number type.
                fieldsInfo = new Field[] {
                   CreateFields("NameType","问卷类别",false,false,true,false,0,"NVARCHAR","",""),
                   CreateFields("Question","问题",false,false,true,false,0,"NVARCHAR","",""),
                   CreateFields("Name","答案",false,false,true,false,0,"NVARCHAR","",""),
                   CreateFields("AnswerPerson","投票人数",false,false,true,false,0,"INTEGER","",""),
                   CreateFields("AnswerPercent","占比(%)",false,false,true,false,0,"NVARCHAR","",""),
                   CreateFields("AnswerNumber","参与人数",false,false,true,false,0,"INTEGER","","")
               };
            }

            return fieldsInfo;
        }

        #endregion

        #region 订单管理

        /// <summary>
        /// Two fixed text columns, whatever the selectors.
        /// </summary>
        public Field[] setorderstatusFields()
        {
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {
                CreateFields("FontStatus","状态",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("Description","描述",false,false,true,false,0,"NVARCHAR","","")
            };

            return fieldsInfo;
        }

        #endregion

        #region 虚拟内容管理

        /// <summary>
        /// Always returns null. Execute therefore yields null for this option without logging
        /// anything.
        /// </summary>
        public Field[] virtualcontentFields()
        {
            Field[] fieldsInfo = null;

            return fieldsInfo;
        }
        #endregion

        #region 咨询管理

        /// <summary>
        /// Four fixed columns. The type string here is written "Boolean", while dataFields writes
        /// "BOOLEAN"; both are stored exactly as written, with no change of case.
        /// </summary>
        public Field[] advisoryFields()
        {
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {
                CreateFields("Content","咨询内容",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("NickName","咨询人",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("DateTime","咨询时间",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("IsShow","是否显示",false,false,true,false,0,"Boolean","","")
            };

            return fieldsInfo;
        }
        #endregion

        #region 栏目选择列

        /// <summary>
        /// Two columns, and Id is typed NVARCHAR here, not INTEGER.
        /// </summary>
        public Field[] selecttypeFields()
        {
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {
                CreateFields("Id","编号",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("Name","类别名称",false,false,true,false,0,"NVARCHAR","","")
            };

            return fieldsInfo;
        }

        /// <summary>
        /// Six fixed columns, all typed NVARCHAR, including Id, MemberPrice and Quantity.
        /// </summary>
        public Field[] selectcontentFields()
        {
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {
                CreateFields("Id","编号",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("Name","产品名称",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("AliaName","副标题",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("TypeName","类别",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("MemberPrice","价格",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("Quantity","库存",false,false,true,false,0,"NVARCHAR","","")
            };

            return fieldsInfo;
        }
        #endregion

        #region 优惠券管理

        /// <summary>
        /// Eleven fixed columns, all typed NVARCHAR, covering the batch, its dates and its counts
        /// by state.
        /// </summary>
        public Field[] couponbatchFields()
        {
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {
                CreateFields("Batch","批次",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("TypeName","项目名称",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("ReleaseTime","发行时间",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("EndTime","结束时间",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("MoneyTypeCount","面额种数",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("MoneyTotall","发行总额",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("CouponCount","发行数量(张)",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("UsedCount","已使用(张)",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("NotUseCount","未使用(张)",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("DeleCount","已作废(张)",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("OverdueCount","已过期(张)",false,false,true,false,0,"NVARCHAR","","")
            };

            return fieldsInfo;
        }

        /// <summary>
        /// Gives the same eleven columns as couponbatchFields but builds them as a separate array.
        /// Editing one list does not change the other.
        /// </summary>
        public Field[] couponoutFields()
        {
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {
                CreateFields("Batch","批次",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("TypeName","项目名称",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("ReleaseTime","发行时间",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("EndTime","结束时间",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("MoneyTypeCount","面额种数",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("MoneyTotall","发行总额",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("CouponCount","发行数量(张)",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("UsedCount","已使用(张)",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("NotUseCount","未使用(张)",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("DeleCount","已作废(张)",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("OverdueCount","已过期(张)",false,false,true,false,0,"NVARCHAR","","")
            };

            return fieldsInfo;
        }

        /// <summary>
        /// Seven columns per denomination. The counter names differ from the batch lists: AllCount
        /// instead of CouponCount, and OverDateCount instead of OverdueCount.
        /// </summary>
        public Field[] couponmoneyFields()
        {
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {
                CreateFields("Money","面额",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("TotallMoney","发行总额",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("AllCount","发行数量(张)",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("UsedCount","已使用(张)",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("NotUseCount","未使用(张)",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("OverDateCount","已过期(张)",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("DeleCount","已作废(张)",false,false,true,false,0,"NVARCHAR","","")
            };

            return fieldsInfo;
        }
        #endregion

        #region 用户积分明细

        /// <summary>
        /// Four fixed columns: time, income, spending and a remark.
        /// </summary>
        public Field[] userintegralFields()
        {
            Field[] fieldsInfo = null;
            fieldsInfo = new Field[] {
                CreateFields("DateTime","时间",false,false,true,false,0,"TIMESTAMP","",""),
                CreateFields("InIntegral","收入积分",false,false,true,false,0,"INTEGER","",""),
                CreateFields("OutIntegral","支出积分",false,false,true,false,0,"INTEGER","",""),
                CreateFields("Description","备注",false,false,true,false,0,"NVARCHAR","","")
            };
            return fieldsInfo;
        }
        #endregion

        #region 财务管理


        #region 财务明细

        /// <summary>
        /// NavigateId 24 gives product-line columns, 25 gives transaction columns, and every other
        /// id gives null. The amount columns are NVARCHAR in the 24 set but FLOAT in the 25 set.
        /// </summary>
        public Field[] financeredetailFields()
        {
            Field[] fieldsInfo = null;

            if (NavigateId == 24)
            {
                fieldsInfo = new Field[] {
                    CreateFields("ProductName","产品名称",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("TypeName","所属类别",false,false,true,false,0,"INTEGER","",""),
                    CreateFields("OrderNo","订单编号",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("Unit","单位",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("ActualPrice","实收金额",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("Quantity","数量",false,false,true,false,0,"INTEGER","",""),
                    CreateFields("StockQty","库存数量",false,false,true,false,0,"INTEGER","","")
                 };
            }
            else if (NavigateId == 25)
            {
                fieldsInfo = new Field[] {
                    CreateFields("DateTime","时间",false,false,true,false,0,"TIMESTAMP","",""),
                    CreateFields("OrderTypeAlias","交易类型",false,false,true,false,0,"INTEGER","",""),
                    CreateFields("OrderNo","订单编号",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("TotalMoney","订单金额",false,false,true,false,0,"FLOAT","",""),
                    CreateFields("ActualTotalMoney","实际消费总金额",false,false,true,false,0,"FLOAT","",""),
                    CreateFields("ProduceIntegral","收入积分",false,false,true,false,0,"INTEGER","",""),
                    CreateFields("UsedIntegral","支出积分",false,false,true,false,0,"INTEGER","","")
                 };
            }

            return fieldsInfo;
        }

        #endregion

        #region 库存盘点

        /// <summary>
        /// Four fixed columns. The name Type.Name keeps its dot: like every name here, it is copied
        /// unchanged into PCFieldsName.
        /// </summary>
        public Field[] batchstockFields()
        {
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {
                    CreateFields("Name","产品名称",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("Quantity","当前库存",false,false,true,false,0,"INTEGER","",""),
                    CreateFields("Type.Name","类别名称",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("AliaName","副标题",false,false,true,false,0,"NVARCHAR","","")
                 };

            return fieldsInfo;

        }

        #endregion

        #region 财务统计

        /// <summary>
        /// Only NavigateId 31 is handled, giving three per-member total columns; every other id
        /// returns null.
        /// </summary>
        public Field[] financereportFields()
        {
            Field[] fieldsInfo = null;

            if (NavigateId == 31)
            {
                fieldsInfo = new Field[] {
                    CreateFields("Name","会员名称",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("TotalMoney","订单总金额",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("ActualTotalMoney","实际消费总金额",false,false,true,false,0,"NVARCHAR","","")
                 };
            }

            return fieldsInfo;

        }
        #endregion

        #endregion

        #region 微信管理

        #region 微信统计

        /// <summary>
        /// Each handled NavigateId returns its own array straight away, so the order of the
        /// branches does not affect the result. Ids -9, -10 and -11 share one file-list layout. Ids
        /// not listed, such as -12 or any positive id, reach the final return with null.
        /// </summary>
        public Field[] weixinFields()
        {
            Field[] fieldsInfo = null;

            if (NavigateId == -1)
            {
                // Ids -1 and -2 differ only in the first column name, NameNoReadMessage versus
                // NameReadMessage. The other five columns are the same, and the location names
                // carry a User. prefix.
                fieldsInfo = new Field[] {
                    CreateFields("NameNoReadMessage","昵称",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("SexName","性别",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("User.Country.Name","国家",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("User.Province.Name","省份",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("User.City.Name","城市",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("DateTime","时间",false,false,true,false,0,"NVARCHAR","","")
                    };

                return fieldsInfo;
            }
            else if (NavigateId == -2)
            {
                fieldsInfo = new Field[] {
                    CreateFields("NameReadMessage","昵称",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("SexName","性别",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("User.Country.Name","国家",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("User.Province.Name","省份",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("User.City.Name","城市",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("DateTime","时间",false,false,true,false,0,"NVARCHAR","","")
                    };

                return fieldsInfo;
            }
            else if (NavigateId == -3)
            {
                fieldsInfo = new Field[] {
                    CreateFields("rowCount","消息接收人数",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("MesCount","消息接收条数",false,false,true,false,0,"NVARCHAR","","")
                    };

                return fieldsInfo;
            }
            else if (NavigateId == -4)
            {
                fieldsInfo = new Field[] {
                    CreateFields("Name","用户名",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("GMCount","服务客户数",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("MesCount","消息发送条数",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("Ranking","排名",false,false,true,false,0,"NVARCHAR","","")
                    };

                return fieldsInfo;
            }
            else if (NavigateId == -5)
            {
                // Same seven columns as the -15 set, except that DateTime is TIMESTAMP here and
                // NVARCHAR there. The location names have no User. prefix, unlike the -1 and -2
                // sets.
                fieldsInfo = new Field[] {
                    CreateFields("Image","头像",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("Name","昵称",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("SexName","性别",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("DateTime","关注时间",false,false,true,false,0,"TIMESTAMP","",""),
                    CreateFields("Country.Name","国家",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("Province.Name","省份",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("City.Name","城市",false,false,true,false,0,"NVARCHAR","","")
                    };

                return fieldsInfo;
            }
            else if (NavigateId == -6)
            {
                fieldsInfo = new Field[] {
                    CreateFields("Name","用户组名称",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("DateTime","创建时间",false,false,true,false,0,"TIMESTAMP","",""),
                    CreateFields("UsersNumber","用户数",false,false,true,false,0,"NVARCHAR","","")
                    };

                return fieldsInfo;
            }
            else if (NavigateId == -7)
            {
                fieldsInfo = new Field[] {
                    CreateFields("Month","月份",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("NewAttentionCount","新关注人数",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("CancelAttentionCount","取消关注人数",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("NetIncAttentionCount","净增关注人数",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("AccumulateSumCount","累积关注总人数",false,false,true,false,0,"NVARCHAR","","")
                    };

                return fieldsInfo;
            }
            else if (NavigateId == -8)
            {
                fieldsInfo = new Field[] {
                    CreateFields("CityName","城市",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("rowCount","关注总人数",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("AccountedRatio","占比（%）",false,false,true,false,0,"NVARCHAR","","")
                    };

                return fieldsInfo;
            }
            else if (NavigateId == -9 || NavigateId == -10 || NavigateId == -11)
            {
                // One set serves all three ids, so a change here affects -9, -10 and -11 together.
                fieldsInfo = new Field[] {
                    CreateFields("FileName","文件",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("FileSize","文件大小",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("DateTime","日期",false,false,true,false,0,"TIMESTAMP","","")
                    };
                return fieldsInfo;
            }


            //生成二维码统计用户地域分布
            else if (NavigateId == -13)
            {
                // Uses dotted location names. The -14 set below uses flat names (CountryName,
                // ProvincesName, CityName, AreaName) and adds count columns.
                fieldsInfo = new Field[] {
                    CreateFields("Country.Name","国家",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("Province.Name","省份",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("City.Name","城市",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("Area.Name","区县",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("Name","二维码名称",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("DateTime","日期",false,false,true,false,0,"TIMESTAMP","","")
                    };

                return fieldsInfo;
            }
                //生成二维码统计用户地域分布-导出用
            else if (NavigateId == -14)
            {
                // Nine columns: the four flat location names, the code name, then four count
                // columns (total, 男, 女, 未知).
                fieldsInfo = new Field[] {
                    CreateFields("CountryName","国家",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("ProvincesName","省份",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("CityName","城市",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("AreaName","区县",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("Name","二维码名称",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("TDimIdCount","关注人数",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("ManCount","男",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("GirlCount","女",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("MsCount","未知",false,false,true,false,0,"NVARCHAR","","")
                    };

                return fieldsInfo;
            }
                //生成二维码统计-查看详情
            else if (NavigateId == -15)
            {
                fieldsInfo = new Field[] {
                    CreateFields("Image","头像",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("Name","昵称",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("SexName","性别",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("DateTime","关注时间",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("Country.Name","国家",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("Province.Name","省份",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("City.Name","城市",false,false,true,false,0,"NVARCHAR","","")
                    };

                return fieldsInfo;
            }

            // Reached only when no branch above matched, so fieldsInfo is still null here.
            return fieldsInfo;
        }
        #endregion

        #region 应用分析

        /// <summary>
        /// Only NavigateId -30 is handled, giving a monthly set of per-platform and total columns;
        /// every other id returns null.
        /// </summary>
        public Field[] appFields()
        {
            Field[] fieldsInfo = null;

            if (NavigateId == -30)
            {
                fieldsInfo = new Field[] {
                    CreateFields("Month","月份",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("AndroidTotall","android安装数",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("AndroidUsers","android活跃用户数",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("IOSTotall","iphone安装数",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("IOSUsers","iphone活跃用户数",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("SumTotall","合计安装数",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("SumActiveUsers","合计活跃用户数",false,false,true,false,0,"NVARCHAR","","")
                    };
            }

            return fieldsInfo;
        }
        #endregion

        #endregion

        #region 辅助管理

        #region 辅助管理

        /// <summary>
        /// Two fixed columns, with Name placed before Id.
        /// </summary>
        public Field[] auxiliaryFields()
        {
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {
                CreateFields("Name","属性名称",false,false,true,false,0,"NVARCHAR","",""),
                CreateFields("Id","编号",false,false,true,false,0,"INTEGER","","")
                 };

            return fieldsInfo;
        }

        #endregion

        #region 邮件推送管理

        /// <summary>
        /// A single fixed column, FieldSName.
        /// </summary>
        public Field[] syncfieldsFields()
        {
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {
                CreateFields("FieldSName","同步字段",false,false,true,false,0,"NVARCHAR","","")
                 };

            return fieldsInfo;
        }

        #endregion

        #endregion

        #region 外部调用

        #region 图片链接管理

        /// <summary>
        /// NavigateId -101 gives five image-link columns, -102 gives three category columns, and
        /// any other id falls through to null. Each handled branch returns at once.
        /// </summary>
        public Field[] advertiseFields()
        {
            Field[] fieldsInfo = null;

            if (NavigateId == -101)
            {
                fieldsInfo = new Field[] {
                    CreateFields("title","标题",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("href","图片",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("size","建议大小",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("src","链接",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("order","排序",false,false,true,false,0,"NVARCHAR","","")
                    };

                return fieldsInfo;
            }
            else if (NavigateId == -102)
            {
                fieldsInfo = new Field[] {
                    CreateFields("typeName","类别名称",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("view","排序",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("fileSize","子类别数量",false,false,true,false,0,"NVARCHAR","","")
                    };
                return fieldsInfo;
            }
            return fieldsInfo;

        }

        #endregion

        #region 优惠券筛选

        /// <summary>
        /// Four fixed columns. ReleaseTime and EndTime carry the type string "DateTime" exactly as
        /// written.
        /// </summary>
        public Field[] couponselectField()
        {
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {
                    CreateFields("CouponNo","券号",false,false,true,false,0,"NVARCHAR","",""),
                    CreateFields("ReleaseTime","发行时间",false,false,true,false,0,"DateTime","",""),
                    CreateFields("EndTime","结束时间",false,false,true,false,0,"DateTime","",""),
                    CreateFields("StatusName","状态",false,false,true,false,0,"NVARCHAR","","")
            };

            return fieldsInfo;
        }
        #endregion

        #region 百度编辑器

        /// <summary>
        /// Three fixed columns. __SubCount keeps its leading underscores as part of the stored
        /// name.
        /// </summary>
        public Field[] bdtypeFields()
        {
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {
                    CreateFields("Id","编号",false,false,true,false,0,"INTEGER","",""),
                    CreateFields("Name","名称",false,false,true,false,0,"NVARCHAR","",""),                    
                    CreateFields("__SubCount","子类数量",false,false,true,false,0,"NVARCHAR","","")
                };

            return fieldsInfo;
        }

        /// <summary>
        /// Two columns: Id and a second column whose name depends on the DataTypeId of the
        /// navigation node. The label stays 名称 in every case. Only the column name varies.
        /// </summary>
        public Field[] bdcontentFields()
        {
            Field[] fieldsInfo = null;

            string title = "Name";
            // Looks the node up on every call. If the lookup throws, the exception rises to
            // Execute's catch and the result is null.
            int dataTypeId = Public.Navigate.Create(NavigateId).DataTypeId;
            // Mapping: 2 or 4 gives Title, 1 gives AliaName, 12 gives string.Empty, and anything
            // else keeps Name. For example, a node with DataTypeId 4 yields the columns Id and
            // Title.
            if (dataTypeId == 2 || dataTypeId == 4)
            {
                title = "Title";
            }
            else if (dataTypeId == 1)
            {
                title = "AliaName";
            }
            else if (dataTypeId == 12)
            {
                title = string.Empty;
            }

            fieldsInfo = new Field[] {
                    CreateFields("Id","编号",false,false,true,false,0,"INTEGER","",""),
                    CreateFields(title,"名称",false,false,true,false,0,"NVARCHAR","","")
                };

            return fieldsInfo;
        }

        /// <summary>
        /// Two fixed columns, Id and Name, the same shape as bdgusersFields.
        /// </summary>
        public Field[] bdgpowerFields()
        {
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {
                    CreateFields("Id","编号",false,false,true,false,0,"INTEGER","",""),
                    CreateFields("Name","名称",false,false,true,false,0,"NVARCHAR","","")
                };

            return fieldsInfo;
        }

        /// <summary>
        /// Two fixed columns, Id and Name, the same shape as bdgpowerFields.
        /// </summary>
        public Field[] bdgusersFields()
        {
            Field[] fieldsInfo = null;

            fieldsInfo = new Field[] {
                    CreateFields("Id","编号",false,false,true,false,0,"INTEGER","",""),
                    CreateFields("Name","名称",false,false,true,false,0,"NVARCHAR","","")
                };

            return fieldsInfo;
        }
        #endregion

        #endregion

        #endregion

        #endregion

        #region 字段生成方法

        /// <summary>
        /// Builds one Field for the list column sets above, and sets only PCFieldsName. The M, W
        /// and App names keep whatever Field.Create gives them. It is private and per-instance, so
        /// the static WeChat builders use CreateFieldsWeiXin instead. The parameter dataType hides
        /// the property of the same name, so DataType gets the argument, not the instance's device
        /// type.
        /// </summary>
        private Field CreateFields(string fieldsName, string filedsText, bool isMust, bool isReadonly, bool isShow, bool isSystem, int length, string dataType, string columnInitValue, string editType)
        {
            Field row = Field.Create();

            row.PCFieldsName = fieldsName;
            row.FiledsText = filedsText;
            row.IsMust = isMust;
            row.IsReadonly = isReadonly;
            row.IsShow = isShow;
            row.IsSystem = isSystem;
            row.Length = length;
            row.DataType = dataType;
            row.ColumnInitValue = columnInitValue;
            row.EditType = editType;

            return row;
        }

        #region 微信公共模块字段生成方式

        /// <summary>
        /// 微信产品字段生成方式
        /// </summary>
        /// <param name="diffFieldTag">1：图文articles；2：文本txt；3：图像images；4：语音slice；5：视频video</param>
        /// <returns></returns>
        public static Field[] WeixinProductField(int diffFieldTag)
        {
            // Always six entries: type selector, content-format dropdown, keywords, title (Name),
            // body editor, and a last slot that starts as a blank Field.Create(). The dropdown's
            // Items give 文本 1, 图片 2, 语音 3, 视频 4, 图文 5, default 5. Its ValueOfParaName is
            // FieldDiffTag.
            Field[] fieldsInfo = new Field[] {
                            CreateFieldsWeiXin("W_TypeId","TypeId","M_TypeId","W_TypeId","App_TypeId","类别:",false,false,true,false,0,"INTEGER","<Config><IsShowButton>False</IsShowButton><SaveType>1</SaveType><RefreshPage>False</RefreshPage></Config>","类别选择"),
                            CreateFieldsWeiXin("W_ContentType","ContentType","M_ContentType","W_ContentType","App_ContentType","微信内容格式：",false,false,true,false,0,"INTEGER","<Config><Type>2</Type><TableName></TableName><Items>图文,5|文本,1|图片,2|语音,3|视频,4</Items><DataTextField></DataTextField><DataValueField></DataValueField><OnChange>ChangeWeixinDataType(this)</OnChange><ValueOfParaName>FieldDiffTag</ValueOfParaName><DefaultValue>5</DefaultValue></Config>","下拉框"),
                            CreateFieldsWeiXin("W_Keywords","Keywords","M_Keywords","W_Keywords","App_Keywords","自动回复关键词:",false,false,true,false,0,"NVARCHAR","","单行输入"),
                            CreateFieldsWeiXin("Name","Name","Name","Name","Name","标题:",false,false,true,false,0,"NVARCHAR","","单行输入"),
                            CreateFieldsWeiXin("W_Introduce","Introduce","M_Introduce","W_Introduce","App_Introduce","文本内容:",false,false,true,false,0,"NVARCHAR","","文本编辑器"),
                            Field.Create()
                        };

            // Only index 5 is replaced: tag 2 puts an image upload there, 3 a voice upload and 4 a
            // video upload. Tags 1, 5 and any other value leave the blank Field in place. The
            // array length never changes.
            if (diffFieldTag == 2)
            {
                // The three upload configs differ in Type, SavePath and FileSize. The image upload
                // uses Type 1 and 512, voice uses 4 and 2048, and video uses 2 and 10240.
                fieldsInfo[5] = CreateFieldsWeiXin("W_SmallImageUrl", "SmallImageUrl", "M_SmallImageUrl", "W_SmallImageUrl", "App_SmallImageUrl", "图片:", false, false, true, false, 0, "NVARCHAR", "<Config><Type>1</Type><SavePath>/Private/WeiXin/Image/</SavePath><FileSize>512</FileSize></Config>", "文件上传");
            }
            else if (diffFieldTag == 3)
            {
                fieldsInfo[5] = CreateFieldsWeiXin("W_Voice", "Voice", "M_Voice", "W_Voice", "App_Voice", "语音文件:", false, false, true, false, 0, "NVARCHAR", "<Config><Type>4</Type><SavePath>/Private/WeiXin/Voice/</SavePath><FileSize>2048</FileSize></Config>", "文件上传");
            }
            else if (diffFieldTag == 4)
            {
                fieldsInfo[5] = CreateFieldsWeiXin("W_Video", "Video", "M_Video", "W_Video", "App_Video", "视频文件:", false, false, true, false, 0, "NVARCHAR", "<Config><Type>2</Type><SavePath>/Private/WeiXin/Video/</SavePath><FileSize>10240</FileSize></Config>", "文件上传");
            }



            return fieldsInfo;
            
        }

        /// <summary>
        /// 微信资讯字段生成方式
        /// </summary>
        /// <param name="diffFieldTag">1：图文articles；2：文本txt；3：图像images；4：语音slice；5：视频video</param>
        /// <returns></returns>
        public static Field[] WeixinNewsField(int diffFieldTag)
        {
            // Same six-slot layout and tag handling as WeixinProductField. The title column is
            // Title instead of Name, the body is Content instead of Introduce, and the image
            // upload is ImageUrl instead of SmallImageUrl.
            Field[] fieldsInfo = new Field[] {
                            CreateFieldsWeiXin("W_TypeId","TypeId","M_TypeId","W_TypeId","App_TypeId","类别:",false,false,true,false,0,"INTEGER","<Config><IsShowButton>False</IsShowButton><SaveType>1</SaveType><RefreshPage>False</RefreshPage></Config>","类别选择"),
                            CreateFieldsWeiXin("W_ContentType","ContentType","M_ContentType","W_ContentType","App_ContentType","微信内容格式：",false,false,true,false,0,"INTEGER","<Config><Type>2</Type><TableName></TableName><Items>图文,5|文本,1|图片,2|语音,3|视频,4</Items><DataTextField></DataTextField><DataValueField></DataValueField><OnChange>ChangeWeixinDataType(this)</OnChange><ValueOfParaName>FieldDiffTag</ValueOfParaName><DefaultValue>5</DefaultValue></Config>","下拉框"),
                            CreateFieldsWeiXin("W_Keywords","Keywords","M_Keywords","W_Keywords","App_Keywords","自动回复关键词:",false,false,true,false,0,"NVARCHAR","","单行输入"),
                            CreateFieldsWeiXin("Title","Title","Title","Title","Title","标题:",false,false,true,false,0,"NVARCHAR","","单行输入"),
                            CreateFieldsWeiXin("W_Content","Content","M_Content","W_Content","App_Content","文本内容:",false,false,true,false,0,"NVARCHAR","","文本编辑器"),
                            Field.Create()
                        };

            if (diffFieldTag == 2)
            {
                fieldsInfo[5] = CreateFieldsWeiXin("W_ImageUrl", "ImageUrl", "M_ImageUrl", "W_ImageUrl", "App_ImageUrl", "图片:", false, false, true, false, 0, "NVARCHAR", "<Config><Type>1</Type><SavePath>/Private/WeiXin/Image/</SavePath><FileSize>512</FileSize></Config>", "文件上传");
            }
            else if (diffFieldTag == 3)
            {
                fieldsInfo[5] = CreateFieldsWeiXin("W_Voice", "Voice", "M_Voice", "W_Voice", "App_Voice", "语音文件:", false, false, true, false, 0, "NVARCHAR", "<Config><Type>4</Type><SavePath>/Private/WeiXin/Voice/</SavePath><FileSize>2048</FileSize></Config>", "文件上传");
            }
            else if (diffFieldTag == 4)
            {
                fieldsInfo[5] = CreateFieldsWeiXin("W_Video", "Video", "M_Video", "W_Video", "App_Video", "视频文件:", false, false, true, false, 0, "NVARCHAR", "<Config><Type>2</Type><SavePath>/Private/WeiXin/Video/</SavePath><FileSize>10240</FileSize></Config>", "文件上传");
            }



            return fieldsInfo;
            
        }

        /// <summary>
        /// Unlike CreateFields, this sets all four per-device names. PCFieldsName comes from
        /// fidldsP, then MFieldsName, WFieldsName and AppFieldsName from the next three arguments.
        /// For the type row above these become TypeId, M_TypeId, W_TypeId and App_TypeId, while the
        /// title row uses the same string for all four. It is public and static, so the static
        /// builders can call it without an instance.
        /// </summary>
        public static Field CreateFieldsWeiXin(string fieldsName,string fidldsP, string fieldsM, string fieldsW, string fieldsApp, string filedsText, bool isMust, bool isReadonly, bool isShow, bool isSystem, int length, string dataType, string columnInitValue, string editType)
        {
            Field row = Field.Create();

            row.PCFieldsName= fidldsP;
            row.MFieldsName = fieldsM;
            row.WFieldsName = fieldsW;
            row.AppFieldsName = fieldsApp;
            row.FiledsText = filedsText;
            row.IsMust = isMust;
            row.IsReadonly = isReadonly;
            row.IsShow = isShow;
            row.IsSystem = isSystem;
            row.Length = length;
            row.DataType = dataType;
            row.ColumnInitValue = columnInitValue;
            row.EditType = editType;

            return row;
        }

        #endregion

        #endregion
    }
}
