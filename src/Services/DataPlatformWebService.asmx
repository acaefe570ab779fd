<%@ WebService Language="C#" CodeBehind="DataPlatformWebService.asmx.cs" Class="PrilaRo.Mes.WebServer.Services.DataPlatformWebService" %>
