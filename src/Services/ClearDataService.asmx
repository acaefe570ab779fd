<%@ WebService Language="C#" CodeBehind="ClearDataService.asmx.cs" Class="PrilaRo.Mes.WebServer.Services.ClearDataService" %>
