<%@ Page Language="C#" Inherits="SubManagers_ImportProduct, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<form id="form2" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<p>栏目：<asp:DropDownList ID="ddlNavigate" runat="server"/>
类别：<select id="ddlTypes" runat="server"/></p>
<p>导入数据：<asp:DropDownList ID="ddlTableType" runat="server">
<asp:ListItem Value="-1">请选择</asp:ListItem>
<asp:ListItem Value="bd_import_content">内容</asp:ListItem>
<asp:ListItem Value="bd_import_type">类别</asp:ListItem>
</asp:DropDownList></p>
<p>Excel文件：<asp:FileUpload ID="fuFile" runat="server"/></p>
<p><asp:LinkButton ID="lbSubmit" runat="server" Text="导入" OnClick="lbSubmit_Click"/></p>
<asp:HiddenField ID="ClounmsList" runat="server"/>
<asp:HiddenField ID="ddlTypesValue" runat="server"/>
</form>
