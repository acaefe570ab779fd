<%@ WebService Language="C#" CodeBehind="DataTransferService.cs" Class="PrilaRo.Mes.WebServer.Services.DataTransferService" %>
