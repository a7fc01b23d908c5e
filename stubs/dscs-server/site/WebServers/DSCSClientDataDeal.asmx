<%@ WebService Language="C#" Class="DscsServer.DSCSClientDataDeal, DscsServer" %>
