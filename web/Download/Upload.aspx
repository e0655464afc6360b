<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>上传文件</title>
    <script type="text/javascript" src="/Ajax/AjaxMethod.ashx"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="EIMS_C_40021_1">
            <p>标题：<asp:TextBox ID="EIMS_C_40021_1_DownTitle" runat="server" /></p>
            <p>说明：<asp:TextBox ID="EIMS_C_40021_1_Introduction" runat="server" TextMode="MultiLine" /></p>
            <p>文件：<input id="upFile" type="file" onchange="upload(this)" /> <span id="upTip"></span> 保存路径：<span id="EIMS_C_40021_1_SavePath" runat="server"></span></p>
            <input id="EIMS_C_40021_1_FilePath" runat="server" type="hidden" />
            <p><input type="submit" name="EIMS_C_40021_1_Submit" value="上传" /> <a href="/index.aspx">首页</a></p>
            <script type="text/javascript">
                function upload(input) {
                    var data = new FormData(), x = new XMLHttpRequest();
                    data.append('Filedata', input.files[0]);
                    x.open('POST', '/Ajax/AjaxMethod.ashx?class=UploadFile&method=fileSaveAs');
                    x.onload = function () {
                        var o = JSON.parse(x.responseText);
                        document.getElementById('upTip').innerHTML = o.msg;
                        if (o.status == 1) { document.getElementById('EIMS_C_40021_1_FilePath').value = o.path; }
                    };
                    x.send(data);
                }
            </script>
            <cc:CyteNex_IsPostBack ID="EIMS_C_40021_1_IsPostBack" runat="server" IsPostBackRun="true" Ec-NameSpace="SolteVex.EIMS_C_40021_1" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_40021_1 { public void SolteVexMain(System.Web.UI.Page page) { if (page.IsPostBack &amp;&amp; page.Request.Form["EIMS_C_40021_1_Submit"] != null) { SolteVex.Site.Control.EIMS_C_40021_Submit.Create(page, 1, "EIMS_C_40021_1").Run(); } SolteVex.Site.Control.EIMS_C_40021_Init.Create(page, 1, "EIMS_C_40021_1").Run(); } } }'>
                <cc:AttributeItem Name="SavePath" Value="/Private/upload/" />
                <cc:AttributeItem Name="TypeId" Value="1" />
            </cc:CyteNex_IsPostBack>
        </div>
    </form>
</body>
</html>
