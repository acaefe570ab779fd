<%@ WebService Language="C#" CodeBehind="DataFerryService.asmx.cs" Class="PrilaRo.Mes.WebServer.Services.DataFerryService" %>
