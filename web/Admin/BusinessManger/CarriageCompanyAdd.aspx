<%@ Page Language="C#" Inherits="Admin_BusinessManger_CarriageCompanyAdd, SolteVex.Web" %>
<form runat="server">
<p>运输方式：<asp:DropDownList ID="carriageWay" runat="server"/></p>
<p>物流公司名称：<asp:TextBox ID="name" runat="server"/></p>
<p>地址：<asp:TextBox ID="address" runat="server"/></p>
<p>网址：<asp:TextBox ID="url" runat="server"/></p>
<p>联系人：<asp:TextBox ID="carriageMen" runat="server"/></p>
<p>手机：<asp:TextBox ID="telephone" runat="server"/></p>
<p>电话：<asp:TextBox ID="foundtele" runat="server"/></p>
<p>邮箱：<asp:TextBox ID="email" runat="server"/></p>
<p>查询网址：<asp:TextBox ID="foundUrl" runat="server"/></p>
<p>描述：<asp:TextBox ID="description" runat="server"/></p>
<asp:Button ID="btnOk" runat="server" Text="添加" OnClick="btnOk_Click"/>
</form>
