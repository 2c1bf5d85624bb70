<%@ WebService Language="C#" Class="GeoEnvironStandIn.Service_GeoEnviron" %>
