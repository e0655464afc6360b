<%@ Page Language="C#" Inherits="Admin_QuestionaireInput, SolteVex.Web" %>
<form runat="server">
<asp:DropDownList ID="typeList" runat="server"/>
<asp:FileUpload ID="upfile" runat="server"/>
<asp:Button runat="server" OnClick="btn_ok_Click"/>
</form>
