<%@ Page Language="C#" Inherits="ContentResume, SolteVex.Web" %>
<form runat="server">
<asp:Button ID="btnDownFile" runat="server" Text="下载简历附件" OnClick="btnDownFile_Click"/>
<input type="hidden" id="hfId" runat="server"/>
<input type="hidden" id="hfNId" runat="server"/>
<asp:Label ID="lbAddress" runat="server"/>
<asp:Label ID="lbAge" runat="server"/>
<asp:Label ID="lbArea" runat="server"/>
<div id="lbEduEx" runat="server"/>
<asp:Label ID="lbEducation" runat="server"/>
<asp:Label ID="lbEmail" runat="server"/>
<asp:Label ID="lbExpectedSalary" runat="server"/>
<asp:Label ID="lbGradution" runat="server"/>
<asp:Label ID="lbHeight" runat="server"/>
<asp:Label ID="lbIsMarry" runat="server"/>
<asp:Label ID="lbMobile" runat="server"/>
<asp:Label ID="lbName" runat="server"/>
<asp:Label ID="lbNativePlace" runat="server"/>
<asp:Label ID="lbNavigateName" runat="server"/>
<asp:Label ID="lbPostCode" runat="server"/>
<asp:Label ID="lbPresentSalary" runat="server"/>
<asp:Label ID="lbProfessional" runat="server"/>
<asp:Label ID="lbSchool" runat="server"/>
<div id="lbSelfEvaluation" runat="server"/>
<asp:Label ID="lbSex" runat="server"/>
<asp:Label ID="lbTelephone" runat="server"/>
<div id="lbWorkEx" runat="server"/>
<div id="lbWorkIntention" runat="server"/>
<img id="photo" runat="server"/>
</form>
