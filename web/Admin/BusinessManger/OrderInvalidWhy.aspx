<%@ Page Language="C#" Inherits="Admin_BusinessManger_OrderInvalidWhy, SolteVex.Web" %>
<form runat="server">
<asp:TextBox ID="EndState" runat="server"/>
<img id="Orderstate2" runat="server"/>
<img id="Orderstate3" runat="server"/>
<asp:TextBox ID="OrderstateDateTime" runat="server"/>
<asp:TextBox ID="OrderstateDateTime2" runat="server"/>
<asp:TextBox ID="OrderstateDateTime3" runat="server"/>
<p><asp:CheckBox ID="chkNosuchperson" runat="server" Text="查无此人"/>
<asp:CheckBox ID="chkRejectReceive" runat="server" Text="拒收"/></p>
<p>无效原因：<asp:TextBox ID="invalidWhy" runat="server"/></p>
<asp:Label ID="lbOrderNoContent" runat="server"/>
<asp:Label ID="lbOrderNoTitle" runat="server"/>
<asp:Label ID="lbOrderStateContent" runat="server"/>
<asp:Label ID="lbOrderStateTitle" runat="server"/>
<asp:Label ID="lbOrderTypeContent" runat="server"/>
<asp:Label ID="lbOrderTypeTitle" runat="server"/>
<asp:Button runat="server" Text="确定" OnClick="btnconfirm_Click"/>
</form>
