<%@ Page Language="C#" AutoEventWireup="true" Inherits="Rotte_start" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>Rottebekæmpelse</title>
    <link rel="stylesheet" type="text/css" href="Rotte.css" />
    <script type="text/javascript">
        function CallServer(Command, context) { <%= _callbackstr %>; }
        function CallBackHandler(result, context) { }
        function OnError(message, context) { alert(message); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="div_progVers" runat="server"></div>
        <asp:DropDownList ID="DropDownList_District" runat="server" />
        <asp:DropDownList ID="DropDownList_Firm" runat="server" />
        <asp:TextBox ID="TextBox_PostalCode" runat="server" />
        <asp:TextBox ID="TextBox_Address" runat="server" />
        <asp:TextBox ID="TextBox_DateFrom" runat="server" />
        <asp:TextBox ID="TextBox_DateTo" runat="server" />
        <asp:DropDownList ID="DropDownList_District_List" runat="server" />
        <asp:DropDownList ID="DropDownList_Firm_List" runat="server" />
        <asp:DropDownList ID="DropDownList_Zone_List" runat="server" />
        <asp:CheckBox ID="CheckBox_ShowAll" runat="server" />
        <asp:DropDownList ID="DropDownList_AssignTo" runat="server" />
        <div id="div_plannedVisitsMine" runat="server"></div>
        <div id="div_plannedVisitsNotDistributed" runat="server"></div>
        <div id="div_plannedVisitsAll" runat="server"></div>
        <asp:HiddenField ID="HiddenField_ShowPlannedVisitsSplashEnabled" runat="server" />
        <div id="div_Button_DisplayMap" runat="server"></div>
        <div id="div_Button_PrintSelected" runat="server"></div>
        <div id="div_liste_box" runat="server" style="display:none;">
            <div id="panelHeadText_Anmeldelse" runat="server"></div>
            <div id="div_anmeldelser" runat="server"></div>
        </div>
        <asp:DropDownList ID="DropDownList_SiteEjendomstype" runat="server" />
        <asp:DropDownList ID="DropDownList_InspecSiteType" runat="server" />
        <asp:DropDownList ID="DropDownList_InspecInfectType" runat="server" />
        <asp:DropDownList ID="DropDownList_InspecInfectCauseType" runat="server" />
        <asp:DropDownList ID="DropDownList_CombatType" runat="server" />
        <asp:DropDownList ID="DropDownList_CombatTypeTrap" runat="server" />
        <asp:DropDownList ID="DropDownList_ExamType" runat="server" />
        <asp:DropDownList ID="DropDownList_IngenRoegproeveAarsag" runat="server" />
        <asp:HiddenField ID="HiddenField_site_seq_no" runat="server" />
        <asp:HiddenField ID="HiddenField_report_seq_no" runat="server" />
        <asp:HiddenField ID="HiddenField_insp_seq_no_init" runat="server" />
        <asp:HiddenField ID="HiddenField_road_code" runat="server" />
        <asp:HiddenField ID="HiddenField_house_no_1" runat="server" />
        <asp:HiddenField ID="HiddenField_house_no_2" runat="server" />
        <asp:Button ID="Button_Select" runat="server" OnClick="Button_Select_Click" style="display:none;" />
    </form>
</body>
</html>
