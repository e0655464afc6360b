<%@ Page Language="C#" Inherits="SubManagers_ManagerInfo, SolteVex.Web" %>
<form runat="server">
<div id="clickemail" runat="server"/>
<div id="clickmobile" runat="server"/>
<div id="lEcheckeState" runat="server"/>
<div id="lMcheckStatus" runat="server"/>
<asp:RadioButton ID="rbBoy" runat="server"/>
<asp:RadioButton ID="rbGril" runat="server"/>
<input type="text" id="tbEIMSID" runat="server"/>
<input type="text" id="tbEmail" runat="server"/>
<input type="text" id="tbFax" runat="server"/>
<input type="text" id="tbHomeAddress" runat="server"/>
<input type="text" id="tbManagerName" runat="server"/>
<input type="text" id="tbMobile" runat="server"/>
<input type="text" id="tbPhone" runat="server"/>
<input type="text" id="tbPostcode" runat="server"/>
<asp:Button runat="server" OnClick="lbSubmit_Click"/>
</form>
