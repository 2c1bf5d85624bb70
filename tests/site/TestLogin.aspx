<%@ Page Language="C#" AutoEventWireup="true" Inherits="_Default" EnableEventValidation="false" EnableViewStateMac="false" %>
<%-- Among the tests alone, never shipped: begins behind the licence check. A POST runs _Default's
     own login handler on the posted user and password, after setting the session keys that
     _Default's Page_Load sets once all its checks pass (RHIntegrationEnabled from the posted "rh"). --%>
<script runat="server">
    protected override void OnLoad(EventArgs e)
    {
        Session["googleMaps"] = new string[] { "false", "", "" };
        Session["mapOption"] = "default";
        Session["mapSizeProcent"] = "40";
        Session["ResetPrintIconEnabled"] = Request.Form["resetPrint"] ?? "false";
        Session["ResetPrintIconOnNewVisitEnabled"] = Request.Form["resetPrintOnNewVisit"] ?? "false";
        Session["ShowPlannedVisitsSplashEnabled"] = Request.Form["splash"] ?? "false";
        Session["RHIntegrationEnabled"] = Request.Form["rh"] ?? "false";
        Session["VisitDateTimeEnabled"] = Request.Form["visitDateTime"] ?? "false";
        base.OnLoad(e);
    }
</script>
<html>
<body>
    <form id="form1" runat="server">
        <div id="div_progVers" runat="server"></div>
        <div id="div_error" runat="server"></div>
        <div id="div_info" runat="server"></div>
        <div id="div_main" runat="server">
            <asp:TextBox ID="tb_username" runat="server" />
            <asp:TextBox ID="tb_password" runat="server" />
            <asp:Button ID="btn_login" runat="server" OnClick="btn_login_Click" />
            <div id="div_unknownUser" runat="server"></div>
            <div id="div_googleMapsButton" runat="server"></div>
            <asp:HiddenField ID="HiddenField_MapSizeProcent" runat="server" />
        </div>
        <span id="div_connectedTo" runat="server"></span>
    </form>
</body>
</html>
