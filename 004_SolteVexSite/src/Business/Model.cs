namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 栏目类模块
        /// (ID 从 0 开始排列,新增项追加在后面，请勿打乱顺序)
        /// </summary>
        public enum Model
        {
            /// <summary>         
            /// sys
            /// </summary>
            sys = 0,
            /// <summary>
            /// index
            /// </summary>
            index = 1,
            /// <summary>
            /// mobile
            /// </summary>
            mobile = 2,
            /// <summary>
            /// weixin
            /// </summary>
            weixin = 3,
            /// <summary>
            /// app
            /// </summary>
            app = 4,
            /// <summary>
            /// openMobile
            /// </summary>
            openMobile = 5,
            /// <summary>
            /// operate
            /// </summary>
            operate = 6,
            /// <summary>
            /// pc
            /// </summary>
            pc = 7,
            /// <summary>
            /// openPC
            /// </summary>
            openPC = 8,
            /// <summary>
            /// mobiledata
            /// </summary>
            mobiledata = 9,
            /// <summary>
            /// openweixin
            /// </summary>
            openweixin = 10,
            /// <summary>
            /// setorderstatus
            /// </summary>
            setorderstatus = 11,
            /// <summary>
            /// cartset
            /// </summary>
            cartset = 12,
            /// <summary>
            /// applist
            /// </summary>
            applist = 13,
            /// <summary>
            /// bdtype
            /// </summary>
            bdtype = 14,
            /// <summary>
            /// selecttype
            /// </summary>
            selecttype = 15,
            /// <summary>
            /// data
            /// </summary>
            data = 16,
            /// <summary>
            /// type
            /// </summary>
            type = 17,
            /// <summary>
            /// content
            /// </summary>
            content = 18,
            /// <summary>
            /// users
            /// </summary>
            users = 19,
            /// <summary>
            /// usergroups
            /// </summary>
            usergroups = 20,
            /// <summary>
            /// notpayorder
            /// </summary>
            notpayorder = 21,
            /// <summary>
            /// waitorder
            /// </summary>
            waitorder = 22,
            /// <summary>
            /// sendorder
            /// </summary>
            sendorder = 23,
            /// <summary>
            /// finishorder
            /// </summary>
            finishorder = 24,
            /// <summary>
            /// invalidorder
            /// </summary>
            invalidorder = 25,
            /// <summary>
            /// accountsreceivable
            /// </summary>
            accountsreceivable = 26,
            /// <summary>
            /// carriageway
            /// </summary>
            carriageway = 27,
            /// <summary>
            /// carriagecompany
            /// </summary>
            carriagecompany = 28,
            /// <summary>
            /// paywayset
            /// </summary>
            paywayset = 29,
            /// <summary>
            /// carriagecostview
            /// </summary>
            carriagecostview = 30,
            /// <summary>
            /// innerletter
            /// </summary>
            innerletter = 31,
            /// <summary>
            /// cpsregisteruser
            /// </summary>
            cpsregisteruser = 32,
            /// <summary>
            /// cpsstatistics
            /// </summary>
            cpsstatistics = 33,
            /// <summary>
            /// prolist
            /// </summary>
            prolist = 34,
            /// <summary>
            /// financial
            /// </summary>
            financial = 35,
            /// <summary>
            /// financereport
            /// </summary>
            financereport = 36,
            /// <summary>
            /// financeredetail
            /// </summary>
            financeredetail = 37,
            /// <summary>
            /// questionnaire
            /// </summary>
            questionnaire = 38,
            /// <summary>
            /// visit_datetime
            /// </summary>
            visit_datetime = 39,
            /// <summary>
            /// visit_areas
            /// </summary>
            visit_areas = 40,
            /// <summary>
            /// visit_ip
            /// </summary>
            visit_ip = 41,
            /// <summary>
            /// seohtml
            /// </summary>
            seohtml = 42,
            /// <summary>
            /// departmenttype
            /// </summary>
            departmenttype = 43,
            /// <summary>
            /// departmentdetail
            /// </summary>
            departmentdetail = 44,
            /// <summary>
            /// userpwsquestion
            /// </summary>
            userpwsquestion = 45,
            /// <summary>
            /// couponcontent
            /// </summary>
            couponcontent = 46,
            /// <summary>
            /// coupontype
            /// </summary>
            coupontype = 47,
            /// <summary>
            /// drawmoney
            /// </summary>
            drawmoney = 48,
            /// <summary>
            /// returnorder
            /// </summary>
            returnorder = 49,
            /// <summary>
            /// exchangeorder
            /// </summary>
            exchangeorder = 50,
            /// <summary>
            /// orderdetail
            /// </summary>
            orderdetail = 51,
            /// <summary>
            /// lettersend
            /// </summary>
            lettersend = 52,
            /// <summary>
            /// innerlettertemplate
            /// </summary>
            innerlettertemplate = 53,
            /// <summary>
            /// integralset
            /// </summary>
            integralset = 54,
            /// <summary>
            /// integraltomoneyset
            /// </summary>
            integraltomoneyset = 55,
            /// <summary>
            /// cpsset
            /// </summary>
            cpsset = 56,
            /// <summary>
            /// inorder
            /// </summary>
            inorder = 57,
            /// <summary>
            /// couponout
            /// </summary>
            couponout = 58,
            /// <summary>
            /// couponset
            /// </summary>
            couponset = 59,
            /// <summary>
            /// impower_user_list
            /// </summary>
            impower_user_list = 60,
            /// <summary>
            /// comment
            /// </summary>
            comment = 61,
            /// <summary>
            /// modelsendorder
            /// </summary>
            modelsendorder = 62,
            /// <summary>
            /// modelinvalidorder
            /// </summary>
            modelinvalidorder = 63,
            /// <summary>
            /// quantity
            /// </summary>
            quantity = 64,
            /// <summary>
            /// auxiliary
            /// </summary>
            auxiliary = 65,
            /// <summary>
            /// couponbatch
            /// </summary>
            couponbatch = 66,
            /// <summary>
            /// couponmoney
            /// </summary>
            couponmoney = 67,
            /// <summary>
            /// backgrouplist
            /// </summary>
            backgrouplist = 69,
            /// <summary>
            /// virtualcontent
            /// </summary>
            virtualcontent = 70,
            /// <summary>
            /// advisory
            /// </summary>
            advisory = 71,
            /// <summary>
            /// backuseringrouplist
            /// </summary>
            backuseringrouplist = 72,
            /// <summary>
            /// selectcontent
            /// </summary>
            selectcontent = 73,
            /// <summary>
            /// userintegral
            /// </summary>
            userintegral = 74,
            /// <summary>
            /// syncfields
            /// </summary>
            syncfields = 75,
            /// <summary>
            /// batchstock
            /// </summary>
            batchstock = 76,
            /// <summary>
            /// advertise
            /// </summary>
            advertise = 77,
            /// <summary>
            /// payedorder
            /// </summary>
            payedorder = 78,
            /// <summary>
            /// cancelorder
            /// </summary>
            cancelorder = 79,
            /// <summary>
            /// couponselect
            /// </summary>
            couponselect = 80,
            /// <summary>
            /// 系统模块
            /// </summary>
            system = 81,
            /// <summary>
            /// 模块导航
            /// </summary>
            navigate = 82,
            /// <summary>
            /// 颜色下拉框
            /// </summary>
            coldropdowncontent = 83,
            /// <summary>
            /// 批量导入内容
            /// </summary>
            bd_import_content = 86,
            /// <summary>
            /// 批量导入内容类别
            /// </summary>
            bd_import_type = 87,
            /// <summary>
            /// 客户购物明细查看
            /// </summary>
            usershoppingdetail = 88,
            /// <summary>
            /// These four members have no summary. The header asks that new members be appended and
            /// the order kept. The numbers 68, 84 and 85 are never assigned, so the sequence is not
            /// contiguous. Code that loops from 0 to the last value, or that assumes every number
            /// maps to a member, will meet undefined values at those gaps.
            /// </summary>
            weixinuser = 89,
            bdcontent = 90,
            bdgpower = 91,
            bdgusers = 92,
            /// <summary>
            /// 日期范围选择
            /// </summary>
            intervaldate = 93,
            /// <summary>
            /// 设置保存路径
            /// </summary>
            savepath = 94,
            /// <summary>
            /// 选择会员
            /// </summary>
            selectuser = 95,
            /// <summary>
            /// 选择会员组
            /// </summary>
            selectusergroup = 96,

        }
    }
}
