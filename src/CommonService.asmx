<%@ WebService Language="C#" CodeBehind="CommonService.asmx.cs" Class="PrilaRo.Mes.WebServer.CommonService" %>
