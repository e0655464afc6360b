/*
 * Serves admin list screens over Ajax: Get turns request parameters into a DataListBuild whose
 * filter comes from DataListCondition, and Delete fills a DataListDelete, each then calling
 * Execute with the request context. DataListAjaxPage is an admin page type that turns off event
 * validation and the server-form render check.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Xml.XPath;

using Shove;
using System.IO;
using SolteVex.Site.Business;

namespace SolteVex.Ajax.Admin
{
    public class DataList
    {
        private HttpContext _context;
        public DataList(HttpContext context)
        {
            _context = context;
        }
        public void Get()
        {
            // Does nothing unless both Option and DataType are supplied.
            if (_context.Request["Option"] == null)
                return;

            if (_context.Request["DataType"] == null)
                return;

            Site.Business.SitePublicEnum.Model model = (Site.Business.SitePublicEnum.Model)Shove._Convert.StrToInt(_context.Request["Option"], 0);
            int navigateId = Shove._Convert.StrToInt(_context.Request["NavigateId"], -1);
            // For the Account and MyEnterpriseInfo models a navigate id is required: it must be
            // positive or exactly -100, otherwise the call returns without output.
            if (navigateId < 1 && navigateId != -100 && (model == Site.Business.SitePublicEnum.Model.Account || model == Site.Business.SitePublicEnum.Model.MyEnterpriseInfo))
            {
                return;
            }

            int pageSize = Shove._Convert.StrToInt(_context.Request["PageSize"], -1);
            int pageIndex = Shove._Convert.StrToInt(_context.Request["PageIndex"], -1);
            bool enablePaging = Shove._Convert.StrToBool(_context.Request["EnablePaging"], false);
            SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(_context.Request["DataType"], (int)SitePublicEnum.DeviceDataType.PC);
            int type = Shove._Convert.StrToInt(_context.Request["Type"], -1);
            long typeId = Shove._Convert.StrToLong(_context.Request["TypeId"], -1);

            // The raw Condition passes through FilteSqlInfusion, then DataListCondition combines
            // it with the model and navigate id into the condition the builder uses.
            string condition = Shove._Web.Utility.FilteSqlInfusion(_context.Request["Condition"]);
            DataListBuild builder = DataListBuild.Create(_context);

            builder.Option = model;
            builder.NavigateId = navigateId;
            builder.PageSize = pageSize;
            builder.PageIndex = pageIndex;
            builder.EnabledPageing = enablePaging;
            builder.DataType = dataType;
            builder.TypeId = typeId;
            builder.Condition = DataListCondition.Create(model, condition, navigateId).Execute();
            builder.Execute();
        }

        public void Delete()
        {
            // Option defaults to 1 here, whereas Get returns when it is absent; DeleteId is
            // filtered like Get's Condition before use.
            Site.Business.SitePublicEnum.Model option = (Site.Business.SitePublicEnum.Model)_Convert.StrToInt(_context.Request["Option"], 1);
            Site.Business.SitePublicEnum.DeviceDataType dataType = (Site.Business.SitePublicEnum.DeviceDataType)_Convert.StrToInt(_context.Request["DataType"], (int)Site.Business.SitePublicEnum.DeviceDataType.PC);
            string deleteId = Shove._Web.Utility.FilteSqlInfusion(_context.Request["DeleteId"]);
            bool syncRealyDelete = Shove._Convert.StrToBool(_context.Request["SyncRealyDelete"], false);
            int navigateId = Shove._Convert.StrToInt(_context.Request["NavigateId"], -1);

            DataListDelete delete = DataListDelete.Create(_context);

            delete.Option = option;
            delete.NavigateId = navigateId;
            delete.DeleteId = deleteId;
            delete.DataType = dataType;
            delete.SyncRealyDelete = syncRealyDelete;
            delete.Execute();
        }
    }

    public class DataListAjaxPage : SolteVexAdminBasePage
    {
        public DataListAjaxPage()
            : base()
        {
            // Event validation is off for this page type, so postbacks are not checked against the
            // values it rendered.
            this.EnableEventValidation = false;
        }
        /// <summary>
        /// The empty override skips the base Page check that throws when a control renders outside
        /// a server form, so controls can be rendered on their own.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
    }
}
