/*
 * Backs an admin page that binds a navigation entry's products to virtual types, which are bounded
 * groups of product references. BindData fills the product-type, field, navigation and
 * virtual-type dropdowns for the entry given by the nId query value. It uses one database factory
 * that is closed whichever way the work ends. AddProcuts is public and returns a plain string,
 * "true" on success or a message otherwise. It checks the virtual type's ContentCount limit and
 * then inserts one T_Virtuals row per new product id in a single transaction. GetTypes returns the
 * rows of the entry's type table that belong to a given navigation id.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate;
using System.Data;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using Shove.DatabaseFactory;
using SolteVex.Site.Service.Base;

public partial class EditVirtualAddConent : AdminBasePage
{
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
        if (!IsPostBack)
        {
            this.BindData();
        }
    }

    private void BindData()
    {
        // A missing or non-numeric nId becomes -1.
        int nId = Request["nId"] == null ? -1 : _Convert.StrToInt(Request["nId"].ToString(),-1);
        string name = string.Empty;
        DataTable dtFields = null;
        List<IDataType> typeLists = ProductTypeCollection.Create().ChildrensByObject(string.Empty, string.Empty, 0, 0);
        EIMS3_BPublicFunction.DropDownAddSubType<IDataType>(this.typeList, typeLists, -1, 0, "Id", "Name");

        DBFactory db = DBFactory.Create(false);
        try
        {
            Navigate navigate = Navigate.Create(nId);
            
            // Lists the columns of the content table tied to the entry's related type, looking up
            // the table by name to get its Id.
            dtFields = db.Factory.Open("T_TableColumns", new Factory.FieldCollect("ColumnName", "ColumnAliasName"),
                "TableId=" + SolteVex.Site.Business.Navigate.Base.Table.Create(NavigateType.Create(navigate.ReleTypeId).ContentTable).ID, string.Empty, 0, 0);
            if (dtFields != null && dtFields.Rows.Count > 0)
            {
                foreach (DataRow dr in dtFields.Rows)
                {
                    // The typeid column is left out of the field list.
                    if (dr["ColumnName"].ToString().ToLower() == "typeid")
                    {
                        continue;
                    }
                    // Shows the column alias with trailing ASCII and full-width colons removed,
                    // for example "Price:" becomes "Price", and uses the real column name as the
                    // value.
                    fieldList.Items.Add(new ListItem(dr["ColumnAliasName"].ToString().TrimEnd(':').TrimEnd('：'), dr["ColumnName"].ToString()));
                }
            }
            // Offers every navigation entry that shares this entry's related type.
            List<Navigate> list = NavigateCollection.Create().ChildrensByObject("TypeId=" + navigate.ReleTypeId, string.Empty, 0, 0);
            foreach (Navigate item in list)
            {
                naviList.Items.Add(new ListItem(item.Name, item.ID.ToString()));
            }
            List<IDataType> typeList = VirtualTypeCollection.Create().ChildrensByObject("NavigateId=" + nId, string.Empty, 0, 0);
            EIMS3_BPublicFunction.DropDownAddSubType<IDataType>(this.tdVirtualType, typeList, -1, 0, "Id", "Name");
        }
        catch (Exception err)
        {
            // On any failure the factory is closed with true and the error is logged; a normal
            // finish closes it with false.
            db.CloseFactory(true);
            SitePublicFunction.RecordError(err);
            return;
        }
        db.CloseFactory(false);
    }

    /// <summary>
    /// 添加商品
    /// </summary>
    /// <param name="typeId"></param>
    /// <param name="ids"></param>
    /// <returns></returns>
    public string AddProcuts(int typeId, string ids,int dataType)
    {
        // Only positive type ids are accepted.
        if (typeId <= 0) 
        {
            return "类别错误";
        }
        BackLogic backLogic = new BackLogic();
        string informationMessage = string.Empty;
        DataTable typeTable =
            backLogic.GetTableByNameWithCondition("T_VirtualTypes", "Id=" + typeId, out informationMessage);
        if (typeTable == null || typeTable.Rows.Count == 0)
        {
            return "无效的类别";
        }
        // ContentCount is the most references this virtual type may hold; an unparsable value
        // counts as 0.
        int count = _Convert.StrToInt(typeTable.Rows[0]["ContentCount"].ToString(), 0);
        // Empty items from doubled or trailing commas are dropped, so "5,,7," gives two ids.
        string[] idsArr = ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        Factory db = new FactoryManager().factory;
        int nowCount = 0;
        try
        {
            typeTable = db.Open("T_Virtuals", new Factory.FieldCollect("count(*) as count"),
                "TypeId=" + typeId, "", 0, 0);
            if (typeTable!=null&&typeTable.Rows.Count>0)
            {
                nowCount = _Convert.StrToInt(typeTable.Rows[0]["Count"].ToString(), 0);
            }
        }
        catch (Exception err)
        {
            db.Close();
            SitePublicFunction.RecordError(err);
            return string.Empty;
        }
        // nowCount now holds the free slots. For example, a limit of 10 with 7 rows stored leaves
        // 3, so a request with 4 ids is refused before anything is written. The check counts raw
        // ids, including ones later skipped.
        nowCount = count - nowCount;
        if (idsArr.Length > nowCount)
        {
            db.Close();
            return "当前最多只能添加" + count + "件商品,还可以添加" + nowCount;
        }
        db.BeginTransaction();
        long result = -1;
        try
        {
            // The flag column set to true is DeviceP by default and DeviceM when dataType is 2.
            string device = "DeviceP";
            if (dataType==2)
            {
                device = "DeviceM";
            }
            foreach (string idString in idsArr)
            {
                long id = _Convert.StrToLong(idString, -1);
                if (id <= 0)
                {
                    continue;
                }
                typeTable = db.Open("T_Virtuals", new Factory.FieldCollect("count(*) as count"),
                     "TypeId=" + typeId + " and ReleId=" + id, "", 0, 0);
                // A product already in this type is skipped but still counts as success, so a
                // request made only of existing ids returns "true".
                if (typeTable != null && typeTable.Rows.Count > 0 && _Convert.StrToInt(typeTable.Rows[0]["count"].ToString(), 0) > 0)
                {
                    result = 1;
                    continue;
                }
                typeTable = db.Open("T_Products", new Factory.FieldCollect("MemberPrice"),
                    "Id=" + idString, "", 0, 0);
                // Ids with no T_Products row are skipped silently.
                if (typeTable==null||typeTable.Rows.Count==0)
                {
                    continue;
                }
                // The stored price is the product's MemberPrice, or 0 if it cannot be parsed, and
                // the row is saved as shown along with the chosen device flag.
                result = db.Insert("T_Virtuals",
                    new Factory.FieldCollect("TypeId", "DateTime", "ReleId", "Price", "IsShow", device),
                    new Factory.FieldValueCollect(typeId, SitePublicFunction.FormatDateTimeToString(DateTime.Now), id,
                        _Convert.StrToDouble(typeTable.Rows[0]["MemberPrice"].ToString(), 0), true, true));
                if (result <= 0)
                {
                    // A failed insert rolls back every row added earlier in this call, so the
                    // batch is stored whole or not at all.
                    db.RollbackTranscation();
                    db.Close();
                    return "添加失败";
                }                
            }
        }
        catch (Exception err)
        {
            db.RollbackTranscation();
            SitePublicFunction.RecordError(err);
            return err.Message;
        }
        db.CommitTranscation();
        db.Close();
        // result stays -1 when every id was invalid or had no product, and the method then reports
        // failure even though the empty transaction was committed.
        if (result > 0)
        {
            return "true";
        }
        return "添加失败";
    }

    public DataTable GetTypes(int nId)
    {
        Navigate nav = Navigate.Create(nId);
        BackLogic backLogic = new BackLogic();
        string informationMessage = string.Empty;
       // The table to read is named by the entry's TypeTable property.
       return  backLogic.GetTableByNameWithCondition(nav.TypeTable,"NavigateId="+nId, out informationMessage);
        
    }
}
