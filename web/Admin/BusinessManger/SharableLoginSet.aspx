<%@ Page Language="C#" Inherits="SharableLoginSet, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form1" runat="server">
<p><span id="spUser" runat="server">支付宝</span>账号：<asp:TextBox ID="user" runat="server"/></p>
<p>合作者身份(PID)：<asp:TextBox ID="PID" runat="server"/></p>
<p>安全校验码(KEY)：<asp:TextBox ID="Key" runat="server"/></p>
<p>提醒：输入的账号需与<span id="spCompany" runat="server">支付宝公司</span>签约，方可正常使用。</p>
<asp:LinkButton ID="lbSubmit" runat="server" Text="保存" OnClick="lbSubmit_Click"/>
</form>
