/*
 * Lets an administrator send a system inner letter, optionally starting from a saved template. On
 * first load the template list gets a "no template" entry (-1) and then every stored template. A
 * positive "letId" query value fills title and content from that template. Choosing another
 * template redirects back to this page with the chosen id as letId. submit builds one letter
 * record, whose recipient columns depend on the receive type, and stores it through
 * InnerLetter.Add, then alerts the outcome.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using Shove;
using InnerLetter = SolteVex.Site.Business.SiteBackGroundLogic.InnerLetter;

public partial class InnerLetterSend1 : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string error = string.Empty;
            InnerLetter logic = new InnerLetter();
            DataTable dt = logic.GetAllInnerLetterTemplate(out error);
            selecttemplate.Items.Add(new ListItem("不使用模板", "-1"));
            foreach (DataRow dr in dt.Rows)
            {
                selecttemplate.Items.Add(new ListItem(dr["Name"].ToString(), dr["Id"].ToString()));
            }
            // A missing letId, or -1 from the no-template entry, leaves title and content as they
            // are.
            int lid = _Convert.StrToInt(Request["letId"], -1);
            if (lid > 0)
            {
                DataRow dtRow = logic.GetInnerLetterTemplateByLineId(lid, out error);
                if (dtRow != null)
                {
                    title.Text = dtRow["Title"].ToString();
                    msgContent.Value = dtRow["Content"].ToString();
                }
            }
        }
    }
    protected void selecttemplate_SelectedIndexChanged(object sender, EventArgs e)
    {
        int selecttemp = Shove._Convert.StrToInt(selecttemplate.SelectedValue, -1);
        // The redirect reloads the page with a GET, which runs the first-load path again, so title
        // and content typed before the switch are not kept.
        this.Page.Response.Redirect("InnerLetterSend.aspx?option=lettersend&nId=15&dataType=1&letId=" + selecttemp);
    }

    protected void submit(object sender, EventArgs e)
    {
        string msgTitle = title.Text;
        string msgcontents = msgContent.Value;
        string error = string.Empty;
        string receiveUsers =string.Empty ;
        int receivetype = Shove._Convert.StrToInt(receiveType.Value, 0);
        // Trims commas off the hidden id list and wraps it: "3,5," becomes ",3,5,"; an empty list
        // becomes ",," and the Replace turns that into an empty string.
        string  saveids=(","+saveIds.Value.Trim(new char[]{','})+",").Replace(",,","");
        // With a specific-recipient option picked (index above 0), receiver must not be blank, and
        // its names are wrapped in commas like the ids; with index 0, receiveUsers stays empty.
        if (selectUsers.SelectedIndex > 0)
        {
            receiveUsers = ","+receiver.Text.Trim(new char[] { ',' })+",";
            if (string.IsNullOrEmpty(receiver.Text.Trim()))
            {
                EIMS3_BPublicFunction.Alert(this.Page, "请选择接收消息的会员");
                return;
            }
        }
        // These empty collections are what Add receives when the receive type is not 0, 1 or 2.
        Shove.DatabaseFactory.Factory.FieldCollect field = new Shove.DatabaseFactory.Factory.FieldCollect(new string[0]);
        Shove.DatabaseFactory.Factory.FieldValueCollect value= new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[0]);
        // Types 0 and 1 store the names in ReceiveUser and the members' ids in ReceiveUserIds, which
        // the member's letter list reads; type 2 stores it in ReceiveGroup and also stores the
        // group ids in ReceiveGroupIds.
        if(receivetype==0||receivetype==1)
         {
             string receiveUserIds = ",";
             // Each name is looked up and unknown names add nothing; for ",a,b," with only a
             // found, as id 7, the result is ",7,".
             foreach (string name in receiveUsers.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
             {
                 DataRow user = new SolteVex.Site.Business.SiteFrontBaseLogic.User().QueryByName(name, out error);
                 receiveUserIds += user == null ? string.Empty : user["Id"] + ",";
             }
             field = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Sender", "ReceiveUser", "ReceiveUserIds", "Title", "Content", "SendTime", "IsSystem" });
             // Sender is "system", IsSystem is 1 and SendTime is the current server time formatted
             // by SitePublicFunction.
             value = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { "system", receiveUsers, receiveUserIds, msgTitle, msgcontents, SitePublicFunction.FormatDateTimeToString(DateTime.Now),1});   
         
         }
         else if (receivetype == 2)
         {
             field = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Sender", "ReceiveGroup", "ReceiveGroupIds", "Title", "Content", "SendTime", "IsSystem" });
             // ReceiveGroup here takes the same receiveUsers text from the receiver box, while the
             // group ids come from saveids.
             value = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { "system", receiveUsers, saveids, msgTitle, msgcontents, SitePublicFunction.FormatDateTimeToString(DateTime.Now),1});   
         }
         InnerLetter logic = new InnerLetter();
         if (logic.Add(field, value, out error))
         {
             SitePublicFunction.Alert(this.Page, "发送成功");
         }
        else
         {
             SitePublicFunction.Alert(this.Page, "发送失败");
         }

     }
}
