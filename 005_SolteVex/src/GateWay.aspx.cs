/*
 * Dispatches API calls by number. CMD and VER must both parse to at least 1, then the non-public
 * instance method named API plus CMD on EIMS3_API is invoked by reflection. Any exception is
 * written back as an XML message with code -1100.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Reflection;
using SolteVex.Site.Business.API;

public class Admin_GateWay : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        int CMD = Shove._Convert.StrToInt(Request["CMD"], -1);
        int VER = Shove._Convert.StrToInt(Request["VER"], -1);
        if (CMD < 1 || VER < 1)
        {
            Response.Write(APIMethod.BuildXMLMsg(-1007, "命令或版本有问题"));
            return;
        }

        try
        {
            EIMS3_API api = new EIMS3_API();
            // An unknown CMD yields a null method, so Invoke throws and also ends in -1100.
            MethodInfo method = api.GetType().GetMethod("API" + CMD, BindingFlags.NonPublic | BindingFlags.Instance);
            method.Invoke(api, null);
        }
        catch (Exception ex)
        {
            Response.Write(APIMethod.BuildXMLMsg(-1100, ex.Message));
        }
    }
}
