<%@ Application Codebehind="Global.asax.cs" Inherits="RouteFilter.MvcApplication" Language="C#" %>
