<%@ WebService Language="C#" CodeBehind="IntegrationCenterService.asmx.cs" Class="PrilaRo.Mes.WebServer.Services.IntegrationCenterService" %>
