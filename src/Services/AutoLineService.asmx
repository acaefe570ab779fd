<%@ WebService Language="C#" CodeBehind="AutoLineService.asmx.cs" Class="PrilaRo.Mes.WebServer.Services.AutoLineService" %>
