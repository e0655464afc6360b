/*
 * Fills the previous/next links of a content detail page. It reads settings from the
 * EIMS_C_3_1_IsPostBack attribute list and collects the allowed type ids through GetTypeGroup,
 * which reads the type table via GetDataTable. It then loads all content of those types in the
 * configured order, finds the current Id and its neighbours, and sets each anchor's url and
 * shortened title or hides the anchor. Control IDs use the fixed EIMS_C_3_1 prefix rather than the
 * name tag. A missing Id, missing anchors or an empty content list end Run early.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Business.Navigate.Public;
using System.Collections.Generic;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Base;
using System.Collections;
using SolteVex.Web.UI.WebControls;

namespace SolteVex.Site.Control
{
    /// <summary>
    /// 执行控制
    /// </summary>
    public class EIMS_C_3_Init1 : IControlRun
    {
        private Page _Page = null;

        private string _NameTag = string.Empty;

        private int _Version;


        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_3_Init1(page, version, nameTag);
        }

        protected EIMS_C_3_Init1(Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
            this._Version = version;
        }

        public void Run()
        {
            // The current record comes from the Id request value; -1 when missing, which ends Run
            // once the settings are read.
            int m_Id = PublicFunction.ParseToInt(_Page.Request["Id"], -1);
            string m_Navigate = "";
            string m_IsShowTitle = "true";
            int m_Title_Size = 10;
            string m_Order = "";
            string m_Filter = "";
            string m_Up_Msg = "无T";
            string m_Down_Msg = "无T";

            SolteVex.Web.UI.WebControls.CyteNex_IsPostBack isPostbackControl = (SolteVex.Web.UI.WebControls.CyteNex_IsPostBack)_Page.Form.FindControl("EIMS_C_3_1_IsPostBack");
            ArrayList attrControl = isPostbackControl.AttributeList;
            // Settings by position: 0 Navigate id, 1 show-title flag, 2 title length, 3 order, 4
            // type list, and 5 and 6 the messages for no up or no down neighbour. The list needs
            // at least seven items.
            AttributeItem NavigateAttr = (AttributeItem)attrControl[0];
            AttributeItem IsShowTitle = (AttributeItem)attrControl[1];
            AttributeItem Title_Size = (AttributeItem)attrControl[2];
            AttributeItem Order = (AttributeItem)attrControl[3];
            AttributeItem Filter = (AttributeItem)attrControl[4];
            AttributeItem Up_Msg = (AttributeItem)attrControl[5];
            AttributeItem Down_Msg = (AttributeItem)attrControl[6];

            if (NavigateAttr.Value != null)
                m_Navigate = NavigateAttr.Value.ToString().Trim();
            if (IsShowTitle.Value != null)
                m_IsShowTitle = IsShowTitle.Value.ToString().Trim();
            if (Title_Size.Value != null)
                m_Title_Size = PublicFunction.ParseToInt(Title_Size.Value.ToString().Trim(), 10);
            if (Order.Value != null)
                m_Order = Order.Value.ToString().Trim();
            if (Filter.Value != null)
                m_Filter = Filter.Value.ToString().Trim();
            if (Up_Msg.Value != null)
                m_Up_Msg = Up_Msg.Value.ToString().Trim();
            if (Down_Msg.Value != null)
                m_Down_Msg = Down_Msg.Value.ToString().Trim();
            if (m_Id == -1)
            {
                return;
            }

            HtmlAnchor UpHtmlAncho = null;
            HtmlAnchor DownHtmlAncho = null;
            Label UpLabel = null;
            Label DownLabel = null;

            if (this._Page.Form.FindControl("EIMS_C_3_1_Up") != null)
            {
                UpHtmlAncho = (HtmlAnchor)_Page.Form.FindControl("EIMS_C_3_1_Up");
            }
            else
            {
                return;
            }
            if (this._Page.Form.FindControl("EIMS_C_3_1_Down") != null)
            {
                DownHtmlAncho = (HtmlAnchor)_Page.Form.FindControl("EIMS_C_3_1_Down");
            }
            else
            {
                return;
            }

            // The Navigate setting is parsed with int.Parse, so a non-numeric value throws here.
            Navigate navigate = Navigate.Create(int.Parse(m_Navigate));
            // News content keeps its heading in Title; every other data type uses Name.
            string sqlContentTable = "Name";
            if (navigate.DataTypeId == (int)Business.SitePublicEnum.NavigateDataType.新闻)
            {
                sqlContentTable = "Title";
            }
            // The type setting is split on commas with empty entries dropped. An empty type group
            // becomes the always-false filter 1=0, which yields no content and ends Run.
            string m_TypeGroup = this.GetTypeGroup(int.Parse(m_Navigate), m_Filter.Replace("，?", ",").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            string m_Filter1 = m_TypeGroup == "" ? "1=0" : "TypeId in (" + m_TypeGroup + ")";
            string p_Id = "0";
            string n_Id = "0";
            if (m_Order == "")
            {
                m_Order = " Id Desc";
            }
            // Loads every matching record in the configured order, by default Id descending.
            List<IDataContent> ContentList = navigate.ContentCollection.ChildrensByObject(m_Filter1, m_Order, 0, 0);
            if (ContentList == null || ContentList.Count == 0)
            {
                return;
            }
            // p_Id takes the record after the current one in list order and n_Id the record before
            // it; the Up link is built from p_Id and the Down link from n_Id. For list 9,7,5 with
            // Id 7, p_Id is 5 and n_Id is 9. At the first position only p_Id is set, and a missing
            // neighbour keeps 0.
            for (int i = 0; i < ContentList.Count; i++)
            {
                long ContentIds = ((DataHelper.IData)ContentList[i]).ID;

                if (ContentIds.ToString().Trim() == m_Id.ToString())
                {
                    if (i == 0)
                    {
                        if (ContentList.Count > i + 1)
                        {
                            long nextId = ((DataHelper.IData)ContentList[i + 1]).ID;
                            p_Id = nextId.ToString();
                        }
                    }
                    else
                    {
                        long PId = ((DataHelper.IData)ContentList[i - 1]).ID;
                        n_Id = PId.ToString();
                        if (ContentList.Count > i + 1)
                        {
                            p_Id = ((DataHelper.IData)ContentList[i + 1]).ID + "";
                        }
                    }

                }
            }

            int cLen_Up = 0;
            int cLen_Down = 0;
            String UpTitle = "";
            String DownTitle = "";


            // Each neighbour is fetched by Id, at most one record; when a query returns nothing,
            // that link is hidden below.
            List<IDataContent> CL_Up = navigate.ContentCollection.ChildrensByObject(" [Id]=" + p_Id, "", 0, 1);
            List<IDataContent> CL_Down = navigate.ContentCollection.ChildrensByObject(" [Id]=" + n_Id, "", 0, 1);
            
            cLen_Up = CL_Up.Count;
            cLen_Down = CL_Down.Count;
            if (cLen_Up > 0)
            {
                // Titles longer than m_Title_Size are cut to that many characters, so size 10
                // keeps the first 10 of a 14-character title.
                if (((DataHelper.IData)CL_Up[cLen_Up - 1]).GetPropertyToString(sqlContentTable).Length > m_Title_Size)
                {
                    UpTitle = ((DataHelper.IData)CL_Up[cLen_Up - 1]).GetPropertyToString(sqlContentTable).Substring(0, m_Title_Size);
                }
                else
                {
                    UpTitle = ((DataHelper.IData)CL_Up[cLen_Up - 1]).GetPropertyToString(sqlContentTable);
                }
            }
            if (cLen_Down > 0)
            {
                if (((DataHelper.IData)CL_Down[0]).GetPropertyToString(sqlContentTable).Length > m_Title_Size)
                {
                    DownTitle = ((DataHelper.IData)CL_Down[0]).GetPropertyToString(sqlContentTable).Substring(0, m_Title_Size);
                }
                else
                {
                    DownTitle = ((DataHelper.IData)CL_Down[0]).GetPropertyToString(sqlContentTable);
                }
            }
            if (cLen_Up > 0)
            {
                // The link points to the current path with the neighbour's Id and TypeId; its
                // label shows only when the show-title setting is exactly true.
                UpHtmlAncho.HRef = this._Page.Request.ServerVariables["PATH_INFO"].ToString() + "?Id=" + ((DataHelper.IData)CL_Up[cLen_Up - 1]).ID + "&TypeId=" + CL_Up[cLen_Up - 1].TypeId;
                if (_Page.Form.FindControl("EIMS_C_3_1_UpNew") != null)
                {
                    UpLabel = (Label)_Page.Form.FindControl("EIMS_C_3_1_UpNew");
                    UpLabel.Text = UpTitle;
                    if (m_IsShowTitle == "true")
                    {
                        UpLabel.Visible = true;
                    }
                    else
                    {
                        UpLabel.Visible = false;
                    }
                }
            }
            else
            {
                UpHtmlAncho.Visible = false;
            }
            if (cLen_Down > 0)
            {
                DownHtmlAncho.HRef = this._Page.Request.ServerVariables["PATH_INFO"].ToString() + "?Id=" + ((DataHelper.IData)CL_Down[0]).ID + "&TypeId=" + CL_Down[0].TypeId;

                if (_Page.Form.FindControl("EIMS_C_3_1_DownNew") != null)
                {
                    DownLabel = (Label)_Page.Form.FindControl("EIMS_C_3_1_DownNew");
                    DownLabel.Text = DownTitle;
                    if (m_IsShowTitle == "true")
                    {
                        DownLabel.Visible = true;
                    }
                    else
                    {
                        DownLabel.Visible = false;
                    }
                }
            }
            else
            {
                DownHtmlAncho.Visible = false;
            }
            // Only one placeholder message is written: the down message when there is no down
            // neighbour, otherwise the up message when there is no up neighbour.
            if (cLen_Down <= 0)
            {
                if (_Page.FindControl("EIMS_C_3_1_Downli") != null)
                {
                    HtmlGenericControl DwonN = (HtmlGenericControl)_Page.FindControl("EIMS_C_3_1_Downli");
                    DwonN.InnerHtml = m_Down_Msg;

                }
            }
            else if (cLen_Up <= 0)
            {
                if (_Page.FindControl("EIMS_C_3_1_Upli") != null)
                {
                    HtmlGenericControl UpN = (HtmlGenericControl)_Page.FindControl("EIMS_C_3_1_Upli");
                    UpN.InnerHtml = m_Up_Msg;
                }
            }
        }

        /// <summary>
        /// Opens a table through the database factory with a condition, an order and start and end
        /// indexes, closing the factory on both paths; on error it logs and returns null.
        /// </summary>
        protected DataTable GetDataTable(string table, string condition, string order, int startindex, int endindex)
        {
            DataTable dt = null;
            Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
            try
            {
                dt = factory.Open(table, null, condition, order, startindex, endindex);
                factory.Close();
            }
            catch (Exception err)
            {
                factory.Close();
                SolteVex.Site.Business.SitePublicFunction.RecordError(err);
            }
            return dt;

        }

        /// <summary>
        /// Builds the comma list of type Ids used in the content filter. Entry -1 takes every type
        /// of the Navigate, and a numeric entry takes that type plus every type whose ParentIDList
        /// contains ,id,; other entries are skipped. Entry 12 with children 15 and 16 gives
        /// 12,15,16. Ids from several entries are concatenated without removing duplicates.
        /// </summary>
        protected string GetTypeGroup(int NavId, string[] TypeList)
        {
            string sTypeList = "";
            DataTable dt = null;
            Navigate navigate = Navigate.Create(NavId);
            for (int i = 0; i < TypeList.Length; i++)
            {
                if (TypeList[i].ToString().Trim() == "-1")
                {
                    dt = this.GetDataTable(navigate.TypeTable, " NavigateId = " + NavId.ToString(), "", 0, 0);
                }
                else
                {
                    long typeId;
                    if (!long.TryParse(TypeList[i].ToString().Trim(), out typeId))
                    {
                        continue;
                    }
                    dt = this.GetDataTable(navigate.TypeTable, " ParentIDList like'%," + typeId.ToString() + ",%' or Id=" + typeId.ToString(), "", 0, 0);
                }
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    if (sTypeList == "")
                    {
                        sTypeList = sTypeList + dt.Rows[j]["Id"].ToString();
                    }
                    else
                    {
                        sTypeList = sTypeList + "," + dt.Rows[j]["Id"].ToString();
                    }
                }

            }
            return sTypeList;
        }
    }
}
