<%@ Page Language="C#" Inherits="AdvertiseContentManager, SolteVex.Web" %>
