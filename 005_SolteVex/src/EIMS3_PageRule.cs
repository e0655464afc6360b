/*
 * Handles admin requests that manage the T_PowerList page-permission list and its group links in
 * T_GroupPowers, reading parameters from the HttpContext given to the constructor and replying
 * with plain text, usually "true" or "false" plus exception text. Each action opens a DBFactory,
 * runs concatenated SQL, and closes the factory with true on the failure path and false otherwise.
 * Adding a page also captures a 130x130 snapshot of its URL on a separate STA thread; the pageUrl
 * and smallImgName fields carry the URL in and the image path or "-1" back out.
 */
using System;
using System.Data;
using System.IO;
using System.Threading;
using System.Web;

using Shove;
using Shove._Web;

using SolteVex.Site.Service.Base;

public class EIMS3_PageRule
{
    /// <summary>
    /// Request source and response sink for every action; it stays null when the parameterless
    /// constructor is used.
    /// </summary>
    private HttpContext _context;

    public EIMS3_PageRule(HttpContext context)
    {
        _context = context;
    }

    public EIMS3_PageRule()
    {
    }

    #region 权限管理--页面管理

    /// <summary>
    /// 添加页面到权限列表，并生成页面截图
    /// </summary>
    public void AddPagetoPowerList()
    {
        // Unparseable or absent groupId and parentId fall back to -1 and are still inserted. The
        // three string parameters are read with ToString before the try block, so a missing one
        // throws out of the method without a true/false reply.
        int nGroupId = _Convert.StrToInt(_context.Request["groupId"], -1);
        int nParentId = _Convert.StrToInt(_context.Request["parentId"], -1);
        string powerNames = Utility.FilteSqlInfusion(_context.Request["powerName"].ToString());
        string DescTemp = Utility.FilteSqlInfusion(_context.Request["Desc"].ToString());
        string UrlTemp = Utility.FilteSqlInfusion(_context.Request["Url"].ToString());

        DBFactory dbFactory = DBFactory.Create(false);
        try
        {
            if (!UrlTemp.Contains("http://") && !UrlTemp.Contains("https://"))
            {
                UrlTemp = "http://" + UrlTemp;
            }
            pageUrl = UrlTemp;
            // The snapshot runs on its own STA thread, and Join blocks until it finishes, so
            // smallImgName is settled before the insert reads it.
            Thread st = new Thread(new ThreadStart(SC_IMG));
            st.SetApartmentState(ApartmentState.STA);
            st.Start();
            st.Join();

            string sql = "";
            // Desc was filtered when read; it is now URL-decoded and filtered again so the decoded
            // text passes the same filter.
            DescTemp = Utility.FilteSqlInfusion(System.Web.HttpContext.Current.Server.UrlDecode(DescTemp));
            // "-1" is the marker SC_IMG sets when capture fails; the row then gets a single space
            // as PreviewImage instead of an image path.
            if (smallImgName == "-1")
            {
                sql = "insert into T_PowerList (GroupId,parentId,powername,Description,PreviewImage) values(" + nGroupId.ToString() + ",'" + nParentId + "','" + powerNames + "','" + DescTemp + "',' ')";
            }
            else
            {
                sql = "insert into T_PowerList (GroupId,parentId,powername,Description,PreviewImage) values(" + nGroupId.ToString() + ",'" + nParentId + "','" + powerNames + "','" + DescTemp + "','" + smallImgName + "')";
            }
            dbFactory.Factory.ExecuteNonQuery(sql);
            // Cleared so a later call on the same instance does not reuse this image name.
            smallImgName = "";

            _context.Response.Write("true");
        }
        catch (Exception ex)
        {
            dbFactory.CloseFactory(true);
            _context.Response.Write("false," + ex.ToString());
            return;
        }
        dbFactory.CloseFactory(false);
    }

    /// <summary>
    /// 从权限列表中删除页面，同时删除所有界面中存在的该页面
    /// </summary>
    public void DelPageFromPowerList()
    {
        // Both deletes run in one batch: the page row and every group link to it. An unparseable
        // pageId becomes -1.
        int nPageId = _Convert.StrToInt(_context.Request["pageId"], -1);
        DBFactory dbFactory = DBFactory.Create(true);

        try
        {
            string sql = "delete from T_PowerList where id='" + nPageId.ToString() + "' ; delete from T_GroupPowers where PowerId='" + nPageId.ToString() + "'";
            dbFactory.Factory.ExecuteNonQuery(sql);

            _context.Response.Write("true");
        }
        catch (Exception ex)
        {
            dbFactory.CloseFactory(true);
            _context.Response.Write("false," + ex.ToString());
            return;
        }
        dbFactory.CloseFactory(false);
    }

    /// <summary>
    /// 将页面权限添加到分组
    /// </summary>
    public void AddPagePowerToGroup()
    {
        int nGroupId = _Convert.StrToInt(_context.Request["groupId"], -1);
        int nPowerId = _Convert.StrToInt(_context.Request["powerId"], -1);
        DBFactory dbFactory = DBFactory.Create(true);

        try
        {
            // Inserts only when the group/power pair is absent, so repeating the call still
            // answers "true" without adding a duplicate row.
            DataTable dtE = dbFactory.Factory.ExecuteQuery("SELECT* FROM T_GroupPowers where GroupId='" + nGroupId.ToString() + "' and PowerId='" + nPowerId.ToString() + "'");
            if (dtE.Rows.Count <= 0)
            {
                string sql = "INSERT into T_GroupPowers (GroupId,powerId) values ('" + nGroupId.ToString() + "','" + nPowerId + "')";
                dbFactory.Factory.ExecuteNonQuery(sql);
            }
            _context.Response.Write("true");
        }
        catch
        {
            // Unlike most other actions, the failure reply here carries no exception text.
            dbFactory.CloseFactory(true);
            _context.Response.Write("false");
            return;
        }
        dbFactory.CloseFactory(false);
    }

    public void DeletePagePowerFromGroup()
    {
        int nGroupId = _Convert.StrToInt(_context.Request["groupId"], -1);
        int nPowerId = _Convert.StrToInt(_context.Request["powerId"], -1);
        DBFactory dbFactory = DBFactory.Create(true);

        try
        {
            // Removes the T_PowerList row whose Id and GroupId both match; T_GroupPowers is not
            // touched here.
            string sql = "delete from T_PowerList where GroupId='" + nGroupId.ToString() + "' and Id='" + nPowerId.ToString() + "'";
            dbFactory.Factory.ExecuteNonQuery(sql);
            _context.Response.Write("true");
        }
        catch
        {
            dbFactory.CloseFactory(true);
            _context.Response.Write("false");
            return;
        }
        dbFactory.CloseFactory(false);
    }

    public void EditPageInfoByPageId()
    {
        int nPageId = _Convert.StrToInt(_context.Request["pageId"], -1);
        string sPageName = _context.Request["pageName"].ToString();
        string sPageDesc = Utility.FilteSqlInfusion(_context.Request["pageDesc"].ToString());
        // The name is decoded before filtering, while the description is filtered, decoded here,
        // and filtered again below once its default is applied.
        sPageName = Utility.FilteSqlInfusion(System.Web.HttpContext.Current.Server.UrlDecode(sPageName));
        sPageDesc = System.Web.HttpContext.Current.Server.UrlDecode(sPageDesc);
        DBFactory dbFactory = DBFactory.Create(true);
        try
        {
            // Checks run in this order and each early exit closes the factory with false: empty
            // name, no file of that name under the application's physical path, then the name
            // already held by another row.
            if (sPageName.Trim() == "")
            {
                _context.Response.Write("页面名不能为空！");
                dbFactory.CloseFactory(false);
                return;
            }
            else if (!System.IO.File.Exists(System.Web.HttpContext.Current.Request.PhysicalApplicationPath + "/" + sPageName))
            {
                _context.Response.Write("您重命名的页面名在系统中不存在！请重新命名。");
                dbFactory.CloseFactory(false);
                return;
            }
            else if (dbFactory.Factory.ExecuteQuery("select * from t_powerlist where powername='" + sPageName + "' and id<>'" + nPageId.ToString() + "' ").Rows.Count > 0)
            {
                _context.Response.Write("您重命名的页面名在权限列表中已经存在！请重新命名。");
                dbFactory.CloseFactory(false);
                return;
            }

            // An empty or blank description is stored as 暂无.
            if (sPageDesc.Trim() == "")
                sPageDesc = "暂无";
            sPageDesc = Utility.FilteSqlInfusion(sPageDesc);


            string sql1 = "update  t_powerlist set powername='" + sPageName + "',Description='" + sPageDesc + "' where id='" + nPageId.ToString() + "'";

            dbFactory.Factory.ExecuteNonQuery(sql1);

            _context.Response.Write("true");
        }
        catch (Exception ex)
        {

            dbFactory.CloseFactory(true);
            _context.Response.Write("false," + ex.ToString());
            return;
        }
        dbFactory.CloseFactory(false);
    }


    /// <summary>
    /// 页面导航移动
    /// </summary>
    public void MovePageNvg()
    {
        int nMoveNvgId = _Convert.StrToInt(_context.Request["moveNvgId"], -1);
        string nMovePageIdList = Utility.FilteSqlInfusion(_context.Request["movePageIdList"].ToString());
        // Only 0 is rejected here; an unparseable moveNvgId becomes -1 and passes.
        if (nMoveNvgId == 0)
        {
            _context.Response.Write("请选择要移到的分类！");
            return;
        }
        // Every comma-separated item must parse as an integer after trimming spaces and single
        // quotes, e.g. "3, '7'" passes and "3,x" answers false; the list then goes into the IN
        // clause as sent.
        foreach (string pageIdItem in nMovePageIdList.Split(','))
        {
            int nPageIdItem;
            if (!int.TryParse(pageIdItem.Trim().Trim('\''), out nPageIdItem))
            {
                _context.Response.Write("false");
                return;
            }
        }
        string sql = "update t_powerlist set parentid='" + nMoveNvgId.ToString() + "' where id in(" + nMovePageIdList + ") ";
        DBFactory dbFactory = DBFactory.Create(true);
        try
        {
            dbFactory.Factory.ExecuteNonQuery(sql);
            _context.Response.Write("true");
        }
        catch (Exception ex)
        {
            dbFactory.CloseFactory(true);
            _context.Response.Write("false," + ex.ToString());
            return;
        }
        dbFactory.CloseFactory(false);

    }

    /// <summary>
    /// 单页移动（每次只能移动一个列表项）页面导航移动
    /// </summary>
    public void MoveOnePageNvg()
    {
        int nMoveNvgId = _Convert.StrToInt(_context.Request["moveNvgId"], -1);
        string nMovePageId = Utility.FilteSqlInfusion(_context.Request["movePageId"].ToString());

        if (nMoveNvgId == 0)
        {
            _context.Response.Write("请选择要移到的分类！");
            return;
        }
        string sql = "update T_PowerList set ParentId='" + nMoveNvgId.ToString() + "' where Id='" + nMovePageId + "' ";
        DBFactory dbFactory = DBFactory.Create(true);
        try
        {
            dbFactory.Factory.ExecuteNonQuery(sql);
            // After the update the navigation view is loaded and the factory closed, and the reply
            // is built from the in-memory table alone.
            DataTable dtPages = dbFactory.Factory.ExecuteQuery("SELECT Id as Id,ParentId as ParentId from VT_Navigates ");
            dbFactory.CloseFactory(false);
            string parentid = "0";
            string id = nMoveNvgId.ToString();
            string returnMsg = "";
            // Builds a string of 0/1 flags, each new flag prepended and joined with underscores: 1
            // when rows with an Id greater than the current one exist under the current parent,
            // otherwise 0, with the current Id replaced by the parent after each step.
            DataRow[] dr = dtPages.Select("Id='" + id + "' and ParentId is not null and ParentId<>-1");
            while (dr.Length > 0)
            {
                parentid = dr[0]["ParentId"].ToString();
                dr = dtPages.Select("ParentId='" + parentid + "' and Id>'" + id + "'");
                if (dr.Length > 0)
                    returnMsg = "1" + (returnMsg == "" ? "" : "_" + returnMsg);
                else
                    returnMsg = "0" + (returnMsg == "" ? "" : "_" + returnMsg);
                id = parentid;
            }
            // The last flag compares against Ids across the whole table. For example, one loop
            // pass giving 0 followed by a final 1 produces the reply "true_1_0".
            if (dtPages.Select("Id>'" + id + "'").Length > 0)
                returnMsg = "1" + (returnMsg == "" ? "" : "_" + returnMsg);
            else
                returnMsg = "0" + (returnMsg == "" ? "" : "_" + returnMsg);
            _context.Response.Write("true_" + returnMsg);
        }
        catch (Exception ex)
        {
            dbFactory.CloseFactory(true);
            _context.Response.Write("false," + ex.ToString());
        }
        dbFactory.CloseFactory(false);
    }

    #endregion

    #region 上传页面后截图

    //网页地址（链接）
    private string pageUrl = "";

    //封面缩略图名（为空时表示没有封面缩略图）
    private string smallImgName = "";

    /// <summary>
    /// With a current request context it defers to Server.MapPath. Without one, it removes every
    /// "/" and "~" and joins the rest to the application base directory, so "~/Admin\Images/"
    /// becomes the base directory plus "Admin\Images".
    /// </summary>
    public static string MapPath(string strPath)
    {
        if (System.Web.HttpContext.Current != null)
            return System.Web.HttpContext.Current.Server.MapPath(strPath);

        strPath = strPath.Replace("/", "");
        strPath = strPath.Replace("~", "");

        return System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, strPath);
    }

    private void SC_IMG()
    {
        // The snapshot size is fixed at 130 by 130.
        Shove._Web.Snapshot.WebPageSnapshot ws = new Shove._Web.Snapshot.WebPageSnapshot(pageUrl, 130, 130);
        try
        {
            //封面缩略图文件名使用当前服务器时间的刻度值
            DateTime currDate = DateTime.Now;
            long currDateTick = currDate.Ticks;
            string currDateName = currDateTick + "";
            // The name comes from the current tick count and is set before Capture runs; any
            // exception, including a failed capture, replaces it with "-1".
            smallImgName = "~/Admin/Images/smallimg/" + currDateName + ".png";
            // The smallImg folder under Admin/Images is created when absent before the image is
            // written into it.
            string savePath = MapPath("~/Admin\\Images/") + "\\smallImg";
            if (!Directory.Exists(savePath))
                Directory.CreateDirectory(savePath);
            string PathFilename = string.Empty;
            ws.Capture(MapPath("~/Admin\\Images/") + "\\smallImg\\" + currDateName + ".png", ref PathFilename);
        }
        catch
        {
            ws = null;
            smallImgName = "-1";
        }
    }
    #endregion

}
