/*
 * Runs an admin dialog that adds or edits a user group with a name, description, detail page and
 * an uploaded image. The op query value ("add" or "edit", any case) picks the mode. Id is the
 * edited group in edit mode and the new group's parent in add mode. The image upload control is
 * created with the page and added on every request. On first load, BindData fills the fields for
 * an edit. addBtn_Click checks the name, saves the image, then creates or updates the group and
 * closes the dialog.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Shove;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.BgControls;
using SolteVex.Site.Business;

public partial class Edit_AddUserGroup : AdminBasePage
{
    /// <summary>
    /// A dynamically created control must be added to the page again on each request so that it can
    /// take part in postback processing.
    /// </summary>
    EIMS3_BFileUpload imageUrl = new EIMS3_BFileUpload();
	protected new System.Web.Profile.DefaultProfile Profile
	{
		get
		{
			return (System.Web.Profile.DefaultProfile)this.Context.Profile;
		}
	}
	protected new System.Web.HttpApplication ApplicationInstance
	{
		get
		{
			return this.Context.ApplicationInstance;
		}
	}
    protected void Page_Load(object sender, EventArgs e)
    {
        spanImage.Controls.Add(imageUrl);
        if (!IsPostBack)
        {
            BindData();
        }
    }

    private void BindData()
    {
        string op = Request["op"] == null ? string.Empty : Request["op"].ToString().ToLower();
        long id = Request["Id"] == null ? -1 : _Convert.StrToLong(Request["Id"].ToString(), -1);

        imageUrl.SaveFolder = "Private\\User";
        if (op == "edit")
        {
            UserGroup userGroup = UserGroup.Create(id);
            
            this.groupName.Text = userGroup.Name;
            this.groupdesc.Text = userGroup.Description;
            imageUrl.BindField = new string[] { "ImageUrl" };
            // A null ImageUrl is bound as an empty string, so BindValue always has one element to
            // read later.
            imageUrl.BindValue = new string[] { userGroup.ImageUrl == null ? string.Empty : userGroup.ImageUrl };
            this.detailPage.Text = userGroup.DetailPage;

        }
    }



    protected void addBtn_Click(object sender, EventArgs e)
    {
        string op = Request["op"] == null ? string.Empty : Request["op"].ToString().ToLower();
        long id = Request["Id"] == null ? -1 : _Convert.StrToLong(Request["Id"].ToString(), -1);

        if (string.IsNullOrEmpty(this.groupName.Text))
        {
            EIMS3_BPublicFunction.Alert(this.Page, "请输入权限组名称");
            return;
        }


        // The image must save before any group data is written, and a failed save stops the
        // submit.
        if (!imageUrl.Save())
        {
            EIMS3_BPublicFunction.Alert(this.Page, "保存权限组图片失败");
            return;
        }
        string information = string.Empty;
        if (op == "add")
        {
            UserGroup userGroup = UserGroup.Create();
            userGroup.Name = this.groupName.Text;
            userGroup.Description = this.groupdesc.Text;
            // In add mode the Id query value becomes the parent of the new group, or -1 when
            // absent.
            userGroup.ParentId = id;
            userGroup.DetailPage = this.detailPage.Text;
            userGroup.ImageUrl = this.imageUrl.BindValue[0];

             userGroup = UserGroupCollection.Create().Add(userGroup, out information);
            // A null result or an ID below 1 counts as failure, and the message from Add is shown.
            if (userGroup == null||userGroup.ID<1)
            {
                EIMS3_BPublicFunction.Alert(this.Page,"添加失败,原因:"+information);
                return;
            }
            EIMS3_BPublicFunction.CloseDialog("添加成功", true);
        }
        else if (op == "edit" && id != -1)
        {
            UserGroup userGroup = UserGroup.Create(id);
            userGroup.Name = this.groupName.Text;
            userGroup.Description = this.groupdesc.Text;
            userGroup.DetailPage = this.detailPage.Text;
            userGroup.ImageUrl = this.imageUrl.BindValue[0];
            if (!userGroup.Update(out information))
            {
                EIMS3_BPublicFunction.Alert(this.Page, "修改失败,原因:" + information);
                return;
            }
            EIMS3_BPublicFunction.CloseDialog("修改成功", true);
        }
        
    }
}
