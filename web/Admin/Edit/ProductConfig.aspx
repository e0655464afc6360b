<%@ Page Language="C#" Inherits="Admin_Edit_Productconfig, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form1" runat="server">
<asp:RadioButtonList ID="rbtIsMitOrder" runat="server"/>
<div id="divMitOrder" runat="server"/>
<asp:CheckBox ID="cbOpenComment" runat="server" OnCheckedChanged="cbOpenComment_CheckedChanged" AutoPostBack="true"/>
<asp:CheckBox ID="cbCommentManager" runat="server"/>
<div id="divComment" runat="server"/>
<asp:CheckBox ID="cbOpenEncryption" runat="server"/>
<input type="text" id="PwdEncryption" runat="server"/>
<div id="setEncryption" runat="server"/>
<div id="divEncryption" runat="server"/>
<asp:CheckBox ID="openContentCheck" runat="server"/>
<asp:DropDownList ID="choosePage" runat="server"/>
<div id="divContentCheck" runat="server"/>
<asp:CheckBox ID="opendiscount" runat="server"/>
<input type="button" id="discountconfig" runat="server"/>
<asp:CheckBox ID="disoveralready" runat="server"/>
<div id="discountset" runat="server"/>
<asp:CheckBox ID="openTypeShow" runat="server"/>
<asp:TextBox ID="typeShowLevel" runat="server"/>
<asp:TextBox ID="nameShowLevel" runat="server"/>
<asp:TextBox ID="tyePropertyLabel" runat="server"/>
<div id="showContent" runat="server"/>
<div id="typeShow" runat="server"/>
<asp:CheckBox ID="cbOpenAdvisory" runat="server" OnCheckedChanged="cbOpenAdvisory_CheckedChanged" AutoPostBack="true"/>
<asp:CheckBox ID="cbReplyAdvisory" runat="server"/>
<div id="divAdvisory" runat="server"/>
<asp:TextBox ID="tbPay1" runat="server"/>
<asp:TextBox ID="tbPay2" runat="server"/>
<asp:TextBox ID="tbPay3" runat="server"/>
<div id="divPayPercent" runat="server"/>
<asp:Label ID="lbTypeName" runat="server"/>
<asp:DropDownList ID="userRankList" runat="server"/>
<asp:TextBox ID="tbDiscount" runat="server"/>
<input type="button" id="btnInsert" runat="server"/>
<tr id="trDiscount" runat="server"/>
<table id="tableDiscount" runat="server"/>
<div id="divPayDiscount" runat="server"/>
<asp:DropDownList ID="dropAttribute" runat="server"/>
<input type="button" id="btnAttribut" runat="server"/>
<tr id="trAttribut" runat="server"/>
<table id="tableAttribut" runat="server"/>
<div id="divSecondaryAttributeSet" runat="server"/>
<asp:DropDownList ID="dropScreening" runat="server"/>
<input type="button" id="btnScreening" runat="server"/>
<tr id="tr1" runat="server"/>
<table id="tabScreening" runat="server"/>
<div id="screeningListSet" runat="server"/>
<asp:CheckBox ID="chkIntegralConfig" runat="server"/>
<asp:TextBox ID="txtMaxMoney" runat="server"/>
<asp:CheckBox ID="chkSingle" runat="server"/>
<div id="ContentMaxMoney" runat="server"/>
<div id="divIntegralToMoney" runat="server"/>
<asp:CheckBox ID="chkProductRemark" runat="server"/>
<div id="divProductRemark" runat="server"/>
<asp:Button ID="bt_Submit" runat="server" Text="保存" OnClick="bt_Submit_Click"/>
<asp:HiddenField ID="hiddDiscount" runat="server"/>
<asp:HiddenField ID="hiddProperty" runat="server"/>
<asp:HiddenField ID="hiddScreening" runat="server"/>
<asp:HiddenField ID="hiddPropertyIsDelete" runat="server"/>
<asp:HiddenField ID="hiddScreeningIsDelete" runat="server"/>
<asp:Button runat="server" Text="取消" OnClick="bt_Cancel_Click"/>
</form>
