<%@ Page Language="C#" Inherits="WeiXinGroupsManage, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form2" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<div id="dataList"></div>
</form>
<script type="text/javascript">DataList.Load('dataList');</script>
