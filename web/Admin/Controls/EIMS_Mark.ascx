<%@ Control Language="C#" Inherits="Admin_Controls_EIMS_Mark, SolteVex.Web" %>
<asp:CheckBox ID="addWater" runat="server"/>
<asp:DropDownList ID="ddlMarkImg" runat="server"/>
<asp:DropDownList ID="ddlLocation" runat="server"/>
<asp:DropDownList ID="ddlMarkType" runat="server"/>
<asp:DropDownList ID="ddlFontType" runat="server"/>
<asp:DropDownList ID="ddlFontMark" runat="server"/>
<asp:DropDownList ID="ddlMultiColor" runat="server"/>
<asp:TextBox ID="txtFontSize" runat="server"/>
<asp:CheckBox ID="cbxIsBold" runat="server"/>
<asp:TextBox ID="txtContent" runat="server"/>
<div id="textMark" runat="server"/>
<asp:DropDownList ID="ddlTransparency" runat="server"/>
<asp:FileUpload ID="fuMarkImgPath" runat="server"/>
<div id="imageMark" runat="server"/>
<div id="watermarkset" runat="server"/>
