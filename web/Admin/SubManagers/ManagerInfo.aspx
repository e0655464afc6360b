<%@ Page Language="C#" Inherits="SubManagers_ManagerInfo, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<p>犀牛账号：<input type="text" id="tbEIMSID" runat="server"/></p>
<p>管理权联系人：<input type="text" id="tbManagerName" runat="server"/></p>
<p>性别：<asp:RadioButton ID="rbBoy" runat="server" GroupName="sex" Text="男"/>
<asp:RadioButton ID="rbGril" runat="server" GroupName="sex" Text="女"/></p>
<p>手机号码：<input type="text" id="tbMobile" runat="server"/>
<span id="lMcheckStatus" runat="server"/> <span id="clickmobile" runat="server"/></p>
<p>邮箱地址：<input type="text" id="tbEmail" runat="server"/>
<span id="lEcheckeState" runat="server"/> <span id="clickemail" runat="server"/></p>
<p>联系电话：<input type="text" id="tbPhone" runat="server"/></p>
<p>传真：<input type="text" id="tbFax" runat="server"/></p>
<p>家庭地址：<input type="text" id="tbHomeAddress" runat="server"/></p>
<p>邮政编码：<input type="text" id="tbPostcode" runat="server"/></p>
<p><asp:Button runat="server" Text="修改" OnClick="lbSubmit_Click"/></p>
</form>
