<%@ Page Language="C#" Inherits="SubManagers_ImportProduct, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<form id="form2" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<asp:DropDownList ID="ddlNavigate" runat="server"/>
<select id="ddlTypes" runat="server"/>
<asp:DropDownList ID="ddlTableType" runat="server">
<asp:ListItem Value="-1">请选择</asp:ListItem>
<asp:ListItem Value="bd_import_content">内容</asp:ListItem>
<asp:ListItem Value="bd_import_type">类别</asp:ListItem>
</asp:DropDownList>
<asp:FileUpload ID="fuFile" runat="server"/>
<asp:LinkButton ID="lbSubmit" runat="server" OnClick="lbSubmit_Click"/>
<asp:HiddenField ID="ClounmsList" runat="server"/>
<asp:HiddenField ID="ddlTypesValue" runat="server"/>
</form>
