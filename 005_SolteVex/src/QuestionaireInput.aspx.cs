/*
 * Imports questionnaire questions and their options from an uploaded Excel sheet, under a type
 * picked from a list filled with the navigation's T_QuestionnaireTypes rows. The upload is saved
 * under Private/Files, read back into a DataTable and walked row by row. A row with a value in its
 * first column starts a question, stored as a T_QuestionnaireTypes row under the chosen type. The
 * rows after it with an empty first column are its options, stored in T_Questionnaires. Each
 * question's answer labels are matched against its options' labels and saved as option Ids. All
 * inserts share one transaction, and the query caches for both tables are refreshed after commit.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using Shove._Excel;
using Shove._Web;
using System.Text.RegularExpressions;

public partial class Admin_QuestionaireInput : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Ten minutes, in seconds.
        Server.ScriptTimeout = 10 * 60;//因为导入数据比较费时,用于设置等待时间
        
        if (!IsPostBack)
        {
            BindData();

        }
    }

    /// <summary>
    /// 绑定问卷调查类型
    /// </summary>
    private void BindData()
    {
        if (Request["nId"] == null)
        {
            return;
        }
        int nId = Shove._Convert.StrToInt(Request["nId"].ToString(), -1);
        SolteVex.Site.Business.SiteBackGroundLogic.BackLogic backLogic = new SolteVex.Site.Business.SiteBackGroundLogic.BackLogic();
        string where = string.Empty;
        // Lists every type attached to this navigation; the Id picked here becomes the ParentId of
        // each imported question.
        DataTable dt = backLogic.GetTableByNameWithCondition("T_QuestionnaireTypes", "NavigateId=" + nId.ToString(), out where);
        typeList.DataSource = dt;
        typeList.DataTextField = "Name";
        typeList.DataValueField = "Id";
        typeList.DataBind();
    }

    protected void btn_ok_Click(object sender, EventArgs e)
    {
        if (Request["nId"] == null)
        {
            return;
        }
        if (typeList.SelectedIndex < 0)
        {
            return;
        }
        if (!upfile.HasFile)
        {
            return;
        }

        //判断后缀名
        string extension = Path.GetExtension(upfile.FileName).ToLower();
        // Passes when the lowercased extension appears inside this string, as .xls and .xlsx do.
        if (".xls,.xlsx".IndexOf(extension) < 0)
        {
            SitePublicFunction.Alert(Page, "文件格式不正确");
            return;
        }

        //.保存
        string nowTime = DateTime.Now.ToString("yyMMddHHmmss");
        // The name is twelve time digits plus one digit, 0 or 1, from Next(2), followed by the
        // original extension.
        string randomName = nowTime + new Random(DateTime.Now.Millisecond).Next(2)+extension;
        string path = Path.Combine(Server.MapPath("/Private/Files"), randomName);
        try
        {
            upfile.SaveAs(path);
        }
        catch (Exception ex)
        {
            SitePublicFunction.Alert(this.Page, ex.Message);
            return;
        }

        //导入
        byte[] buffer = File.ReadAllBytes(path);
        DataTable dt = null;//此时的表(数据全转换为短字符类型)
        if (NPOIExcelHelper.HasData(new MemoryStream(buffer)))
        {
            dt = NPOIExcelHelper.RenderFromExcel(new MemoryStream(buffer), 0, 0);
        }

        if (dt == null || dt.Rows.Count == 0)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "导入数据为空");
            return;
        }

        int nId = Shove._Convert.StrToInt(Request["nId"].ToString(), -1);
        int typeId = Shove._Convert.StrToInt(typeList.SelectedValue,0);

        // The field names must stay in the same order as the values added to the matching
        // FieldValueCollect below.
        // The rows are shown on the PC as the back office's Add writes them, each with its PC
        // extension row (DeviceType 1), which the lists' views join.
        Factory.FieldCollect fcType = new Factory.FieldCollect("NavigateId", "ParentId", "Name", "Score", "DeviceP", "LastDevStatus");//问卷调查类型属性
        Factory.FieldCollect fcQuestionnaire = new Factory.FieldCollect("DateTime", "TypeId", "Name", "DeviceP", "LastDevStatus", "Score", "Order");//问卷调查体属性
        Regex regSplit = new Regex("[、，。.;:]");
        Regex regRemove = new Regex("[、，。.;:]{1}.*");
       
        FactoryManager fm = new FactoryManager();
        Factory factory = fm.factory;
        factory.BeginTransaction();
        try
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                long typeInsertId = -1;//问卷调查类型的Id

                int index = i;//行号

                //答案
                string answer = "," + regSplit.Replace(dt.Rows[i][3].ToString(), ",").ToLower() + ",";
                string answerIds = string.Empty;

                // Rows with an empty first column do nothing here; they are read as options by the
                // inner loop of the question above them.
                if (!string.IsNullOrEmpty(dt.Rows[i][0].ToString()))//类型列
                {
                    // Values follow fcType's order: the navigation Id, the chosen type as parent,
                    // the question text from column 1, the score from column 4 (0 if not a
                    // number), then the fixed DeviceP and LastDevStatus values.
                    Factory.FieldValueCollect fvcType = new Factory.FieldValueCollect();
                    int typeScore = Shove._Convert.StrToInt(dt.Rows[i][4].ToString(), 0);
                    fvcType.Add(nId);
                    fvcType.Add(typeId);
                    fvcType.Add(dt.Rows[i][1].ToString());
                    fvcType.Add(typeScore);
                    fvcType.Add(true);
                    fvcType.Add("1000");

                    typeInsertId = factory.Insert("T_QuestionnaireTypes", fcType, fvcType);

                    if (typeInsertId <= 0 || factory.Insert("T_QuestionnaireTypeExtends", new Factory.FieldCollect("DeviceType", "MasterId", "Name", "IsShow"), new Factory.FieldValueCollect(1, typeInsertId, dt.Rows[i][1].ToString(), true)) <= 0)
                    {
                        factory.RollbackTranscation();
                        factory.Close();
                        EIMS3_BPublicFunction.Alert(this.Page, "导入数据失败");
                        return;
                    }
                    // Scans the option rows that follow. On reaching the next question row it sets
                    // i to j - 1, so the outer loop's increment lands on that row. If the sheet
                    // ends first, i is left unchanged, and the outer loop then steps over the
                    // option rows, which the empty-column check skips.
                    for (int j = i + 1; j < dt.Rows.Count; j++)
                    {
                        if (!string.IsNullOrEmpty(dt.Rows[j][0].ToString()))//若有新类型
                        {
                            i = j - 1;//这里-1是因为在for的移动时有自增1的操作
                            break;
                        }

                        // The option text is column 2 and its Order is j - i; for example, a
                        // question at sheet row 5 gives its options at rows 6 and 7 Orders 1 and
                        // 2.
                        Factory.FieldValueCollect fvcQuestionnaire = new Factory.FieldValueCollect();
                        fvcQuestionnaire.Add(SitePublicFunction.FormatDateTimeToString(DateTime.Now));
                        fvcQuestionnaire.Add(typeInsertId);
                        fvcQuestionnaire.Add(dt.Rows[j][2].ToString());
                        fvcQuestionnaire.Add(true);
                        fvcQuestionnaire.Add("1000");
                        fvcQuestionnaire.Add(0);
                        fvcQuestionnaire.Add(j - i);//排序: its place under the question

                        long insertId = factory.Insert("T_Questionnaires", fcQuestionnaire, fvcQuestionnaire);
                        if (insertId < 0 || factory.Insert("T_QuestionnaireExtends", new Factory.FieldCollect("DeviceType", "MasterId", "TypeId", "Order", "IsShow"), new Factory.FieldValueCollect(1, insertId, typeInsertId, j - i, true)) <= 0)
                        {
                            factory.RollbackTranscation();
                            factory.Close();
                            EIMS3_BPublicFunction.Alert(this.Page, "导入数据失败");
                            return;
                        }

                        // The option label is column 1 cut at its first separator and lowercased,
                        // so "A、Red" becomes ",a,", which is found inside ",a,c,". The new Ids of
                        // matching options are collected in sheet order.
                        string answerItem = "," + regRemove.Replace(dt.Rows[j][1].ToString(), "").ToLower() + ",";

                        if (answer.Contains(answerItem))
                        {
                            answerIds += string.IsNullOrEmpty(answerIds) ? insertId.ToString() : "," + insertId.ToString();
                        }
                    }
                    // The number of matched option Ids must equal the number of answer labels:
                    // ",a,c," needs exactly two matches, and one or three ends the import. An
                    // empty answer cell gives ",,", which needs no matches.
                    int realCount = answerIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length;
                    if (realCount != answer.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length)
                    {
                        factory.RollbackTranscation();
                        factory.Close();
                        // Reports index + 2, so the question at data index 0 is named as row 2.
                        EIMS3_BPublicFunction.Alert(this.Page, "行" + (index + 2).ToString() + "答案不正确");
                        return;
                    }

                    //修改答案
                    if (factory.Update("T_QuestionnaireTypes", new Factory.FieldCollect("AnswerIds"), new Factory.FieldValueCollect(answerIds), "Id=" + typeInsertId.ToString()) <= 0)
                    {
                        factory.RollbackTranscation();
                        factory.Close();
                        EIMS3_BPublicFunction.Alert(this.Page, "导入数据失败");
                        return;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            factory.RollbackTranscation();
            factory.Close();
            EIMS3_BPublicFunction.Alert(this.Page, ex.Message);
            return;
        }
        // Reached only when every row was written; the two query caches are refreshed only after
        // this commit succeeds.
        factory.CommitTranscation();
        factory.Close();
        SolteVex.Site.Business.Query.QueryCacheProxy.Update(SolteVex.Site.Business.Navigate.Public.QuestionnaireType.TableID);
        SolteVex.Site.Business.Query.QueryCacheProxy.Update(SolteVex.Site.Business.Navigate.Public.Questionnaire.TableID);
        EIMS3_BPublicFunction.CloseDialog("导入数据完成", true);
    }
}
