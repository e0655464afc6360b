<%@ Page Language="C#" Inherits="WeiXinAddTDim, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
二维码名称：<input type="text" id="tdimName" />
<input type="button" value="确定" onclick="WeiXinAddTDim()" />
