<%@ Application Codebehind="Global.asax.cs" Inherits="SiteLicenseServer.Global" Language="C#" %>
