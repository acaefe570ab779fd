<%@ Application Codebehind="Global.asax.cs" Inherits="PrilaRo.Mes.WebServer.Global" Language="C#" %>
