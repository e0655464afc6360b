<%@ Page Language="C#" Inherits="Admin_Individuation_OrderDetailAttach_, SolteVex.Web" %>
<form id="form1" runat="server">
<asp:Label ID="orderNo" runat="server"/>
<asp:Image ID="frontImg" runat="server"/>
<asp:Image ID="reverseImg" runat="server"/>
<asp:Repeater ID="releProdcutsImg" runat="server"><ItemTemplate><img src="<%# Eval("BigImageUrl") %>"/></ItemTemplate></asp:Repeater>
<asp:Repeater ID="releProdcutsName" runat="server"><ItemTemplate><div><%# Eval("Name") %></div></ItemTemplate></asp:Repeater>
<div id="areaColorLeftOne" runat="server"/>
<asp:Label ID="areaColorLeftOneRgb" runat="server"/>
<asp:Label ID="areaColorLeftOneCmyk" runat="server"/>
<div id="areaColorLeftTwo" runat="server"/>
<asp:Label ID="areaColorLeftTwoRgb" runat="server"/>
<asp:Label ID="areaColorLeftTwoCmyk" runat="server"/>
<div id="areaColorLeftThree" runat="server"/>
<asp:Label ID="areaColorLeftThreeRgb" runat="server"/>
<asp:Label ID="areaColorLeftThreeCmyk" runat="server"/>
<div id="areaColorLeftFour" runat="server"/>
<asp:Label ID="areaColorLeftFourRgb" runat="server"/>
<asp:Label ID="areaColorLeftFourCmyk" runat="server"/>
<div id="areaColorRightOne" runat="server"/>
<asp:Label ID="areaColorRightOneRgb" runat="server"/>
<asp:Label ID="areaColorRightOneCmyk" runat="server"/>
<div id="areaColorRightTwo" runat="server"/>
<asp:Label ID="areaColorRightTwoRgb" runat="server"/>
<asp:Label ID="areaColorRightTwoCmyk" runat="server"/>
<div id="areaColorRightThree" runat="server"/>
<asp:Label ID="areaColorRightThreeRgb" runat="server"/>
<asp:Label ID="areaColorRightThreeCmyk" runat="server"/>
<div id="areaColorRightFour" runat="server"/>
<asp:Label ID="areaColorRightFourRgb" runat="server"/>
<asp:Label ID="areaColorRightFourCmyk" runat="server"/>
<asp:Repeater ID="logoLeftImgs" runat="server"/>
<asp:Repeater ID="logoRightImgs" runat="server"/>
<asp:Repeater ID="leftWords" runat="server"><ItemTemplate><div><%# Eval("RGB") %> <%# Eval("CMYK") %></div></ItemTemplate></asp:Repeater>
<asp:Repeater ID="rightWords" runat="server"><ItemTemplate><div><%# Eval("RGB") %> <%# Eval("CMYK") %></div></ItemTemplate></asp:Repeater>
<asp:Label ID="labelsex" runat="server"/>
<asp:Label ID="labelsize" runat="server"/>
<asp:Label ID="labelwidth" runat="server"/>
<asp:Label ID="labelheight" runat="server"/>
<table id="details" runat="server"/>
</form>
