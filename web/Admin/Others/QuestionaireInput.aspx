<%@ Page Language="C#" Inherits="Admin_QuestionaireInput, SolteVex.Web" %>
<form runat="server">
<p>问卷调查类型：<asp:DropDownList ID="typeList" runat="server"/></p>
<p>导入文件：<asp:FileUpload ID="upfile" runat="server"/></p>
<asp:Button runat="server" Text="导入" OnClick="btn_ok_Click"/>
</form>
