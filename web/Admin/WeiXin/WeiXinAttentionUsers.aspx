<%@ Page Language="C#" Inherits="WeiXinAttentionUsers, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form2" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
用户组：<asp:DropDownList ID="groupsList" runat="server"/>
关注时间：<cc:CyteNex_TextBox ID="beginAll" runat="server"/>
至 <cc:CyteNex_TextBox ID="endAll" runat="server"/>
<div id="dataList"></div>
</form>
<script type="text/javascript">DataList.Load('dataList');</script>
