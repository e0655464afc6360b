<%@ Page Language="C#" Inherits="Admin_BusinessManger_OrderInvalidWhy, SolteVex.Web" %>
<form runat="server">
<asp:TextBox ID="EndState" runat="server"/>
<img id="Orderstate2" runat="server"/>
<img id="Orderstate3" runat="server"/>
<asp:TextBox ID="OrderstateDateTime" runat="server"/>
<asp:TextBox ID="OrderstateDateTime2" runat="server"/>
<asp:TextBox ID="OrderstateDateTime3" runat="server"/>
<asp:CheckBox ID="chkNosuchperson" runat="server"/>
<asp:CheckBox ID="chkRejectReceive" runat="server"/>
<asp:TextBox ID="invalidWhy" runat="server"/>
<asp:Label ID="lbOrderNoContent" runat="server"/>
<asp:Label ID="lbOrderNoTitle" runat="server"/>
<asp:Label ID="lbOrderStateContent" runat="server"/>
<asp:Label ID="lbOrderStateTitle" runat="server"/>
<asp:Label ID="lbOrderTypeContent" runat="server"/>
<asp:Label ID="lbOrderTypeTitle" runat="server"/>
<asp:Button runat="server" OnClick="btnconfirm_Click"/>
</form>
