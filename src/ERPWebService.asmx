<%@ WebService Language="C#" CodeBehind="ERPWebService.cs" Class="PrilaRo.Mes.WebServer.ERPWebService" %>
