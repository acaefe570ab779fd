<%@ WebService Language="C#" CodeBehind="AdvancedPlanningService.asmx.cs" Class="PrilaRo.Mes.WebServer.Services.AdvancedPlanningService" %>
