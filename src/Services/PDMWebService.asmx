<%@ WebService Language="C#" CodeBehind="PDMWebService.cs" Class="PrilaRo.Mes.WebServer.Services.PDMWebService" %>
