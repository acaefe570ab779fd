<%@ WebService Language="C#" CodeBehind="CaAuthService.asmx.cs" Class="PrilaRo.Mes.WebServer.Services.CaAuthService" %>
