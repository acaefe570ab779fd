<%@ WebService Language="C#" CodeBehind="WebBoardService.cs" Class="PrilaRo.Mes.WebServer.Services.WebBoardService" %>
