<%@ Page Language="C#" AutoEventWireup="true" Inherits="Rotte_start" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Rottebekæmpelse</title>
    <link rel="stylesheet" type="text/css" href="Rotte.css" />
    <style type="text/css">
        fieldset { margin-bottom: 6px; }
        .recordCell { float: left; padding: 1px 0 1px 1px; overflow: hidden; white-space: nowrap; }
        .popup { position: absolute; top: 80px; left: 120px; background-color: #ffffff; border: #7f7db9 2px solid; padding: 8px; }
        #div_info { display: none; position: absolute; background-color: #ffffe1; border: #808080 1px solid; padding: 2px 4px; }
    </style>
    <script type="text/javascript">
        function CallServer(Command, context) { <%= _callbackstr %>; }

        function CallBackHandler(result, context) {
            if (result.indexOf('ERROR') == 0 || result.indexOf('INFORMATION:') == 0 || result == 'Unknown argument!') {
                alert(result);
                return;
            }
            if (context == 'GetPrint') {
                window.open('Print.aspx', '_blank');
                return;
            }
            if (context == 'GetMap') {
                // "SUCCES\t<size>": the selection is kept in the session for the map page
                return;
            }
            if (context == 'GetInitializeQuickInspection') {
                OpenQuickInspection(result.split('\t'));
                return;
            }
            if (context == 'GetAssignToMe') {
                alert(result.substring(0, result.indexOf('\t')));
                result = result.substring(result.indexOf('\t') + 1);
            }
            if (context == 'GetSaveQuickInspection') {
                document.getElementById('div_quickInspection').style.display = 'none';
            }
            // GetList, GetAssignTo, GetAssignToMe, GetSaveQuickInspection: "<head text>\t<list>"
            document.getElementById('panelHeadText_Anmeldelse').innerHTML = result.substring(0, result.indexOf('\t'));
            document.getElementById('div_anmeldelser').innerHTML = result.substring(result.indexOf('\t') + 1);
        }

        function OnError(message, context) { alert(message); }

        function Value(id) { return document.getElementById(id).value; }

        function HentOversigtsLister(listName, orderBy) {
            var args = [listName, orderBy, Value('DropDownList_District'), Value('DropDownList_Firm'),
                Value('TextBox_PostalCode'), Value('TextBox_Address'), Value('TextBox_DateFrom'), Value('TextBox_DateTo'),
                Value('DropDownList_District_List'), Value('DropDownList_Firm_List'), Value('DropDownList_Zone_List'),
                document.getElementById('CheckBox_ShowAll').checked ? '1' : '0'];
            document.getElementById('div_splash').style.display = 'none';
            document.getElementById('div_liste_box').style.display = 'block';
            document.getElementById('div_Button_PrintSelected').style.display = listName == 'Adresse' ? 'none' : 'block';
            document.getElementById('panelHeadText_Anmeldelse').innerHTML = listName + ' ...';
            document.getElementById('div_anmeldelser').innerHTML = '';
            CallServer('GetList:' + args.join('\t'), 'GetList');
        }

        function RowCheckBoxes() {
            var boxes = [];
            var inputs = document.getElementById('div_anmeldelser').getElementsByTagName('input');
            for (var i = 0; i < inputs.length; i++) {
                if (inputs[i].id.indexOf('CheckBox_') == 0) boxes.push(inputs[i]);
            }
            return boxes;
        }

        function CheckedIds() {
            var ids = [];
            var boxes = RowCheckBoxes();
            for (var i = 0; i < boxes.length; i++) {
                if (boxes[i].checked) ids.push(boxes[i].id);
            }
            if (ids.length == 0) alert('Vælg mindst én anmeldelse i listen.');
            return ids;
        }

        function ChangeCheckBoxStatus(master) {
            var boxes = RowCheckBoxes();
            for (var i = 0; i < boxes.length; i++) boxes[i].checked = master.checked;
        }

        function PrintSelected(printOption) {
            var ids = CheckedIds();
            if (ids.length > 0) CallServer('GetPrint:' + printOption + '\t' + ids.join('\t'), 'GetPrint');
        }

        function ShowMap() {
            var ids = CheckedIds();
            if (ids.length > 0) CallServer('GetMap:default\t' + ids.join('\t'), 'GetMap');
        }

        function AssignToMe() {
            var ids = CheckedIds();
            if (ids.length > 0) CallServer('GetAssignToMe:\t' + ids.join('\t'), 'GetAssignToMe');
        }

        function AssignTo() {
            var ids = CheckedIds();
            if (ids.length > 0) CallServer('GetAssignTo:' + Value('DropDownList_AssignTo') + '\t' + ids.join('\t'), 'GetAssignTo');
        }

        function OnMouseOver(row) { row.className = 'recordMark'; }
        function OnMouseOut(row, cssClass) { row.className = cssClass; }

        function ShowInfo(cell, text) {
            var info = document.getElementById('div_info');
            var box = cell.getBoundingClientRect();
            info.innerHTML = text;
            info.style.left = (box.left + window.pageXOffset) + 'px';
            info.style.top = (box.bottom + window.pageYOffset + 2) + 'px';
            info.style.display = 'block';
        }
        function HideInfo() { document.getElementById('div_info').style.display = 'none'; }

        // true while a window on the page is open; a row click then opens nothing
        function windowopen() {
            return document.getElementById('div_quickInspection').style.display == 'block' ||
                document.getElementById('div_splash').style.display == 'block';
        }

        function Select(site_seq_no, report_seq_no, insp_seq_no, road_code, house_no_1, house_no_2) {
            document.getElementById('HiddenField_site_seq_no').value = site_seq_no;
            document.getElementById('HiddenField_report_seq_no').value = report_seq_no;
            document.getElementById('HiddenField_insp_seq_no_init').value = insp_seq_no;
            document.getElementById('HiddenField_road_code').value = road_code;
            document.getElementById('HiddenField_house_no_1').value = house_no_1;
            document.getElementById('HiddenField_house_no_2').value = house_no_2;
            document.getElementById('Button_Select').click();
        }
        function TransferExisting(site_seq_no, report_seq_no, insp_seq_no) { Select(site_seq_no, report_seq_no, insp_seq_no, '', '', ''); }
        function TransferNew(road_code, house_no_1, house_no_2) { Select('', '', '', road_code, house_no_1, house_no_2); }

        function GetInitializeQuickInspection(site_seq_no, report_seq_no) {
            if (!windowopen()) CallServer('GetInitializeQuickInspection:' + site_seq_no + '\t' + report_seq_no, 'GetInitializeQuickInspection');
        }

        // [report_seq_no, today, user, open visits, rh_Ejendomstype_Id]
        function OpenQuickInspection(values) {
            document.getElementById('span_qiReport').innerHTML = values[0];
            document.getElementById('qi_date').value = values[1];
            document.getElementById('qi_init').value = values[2];
            document.getElementById('span_qiOpenVisits').innerHTML = values[3];
            document.getElementById('DropDownList_SiteEjendomstype').value = values[4];
            document.getElementById('div_quickInspection').style.display = 'block';
        }

        function SaveQuickInspection() {
            var args = [Value('qi_date'), Value('qi_init'), document.getElementById('qi_home').checked ? '1' : '0',
                Value('DropDownList_InspecSiteType'), Value('DropDownList_InspecInfectType'), Value('qi_sewer'),
                Value('DropDownList_CombatType'), Value('qi_amount'), Value('DropDownList_CombatTypeTrap'), Value('qi_traps'),
                Value('DropDownList_ExamType'), document.getElementById('qi_close').checked ? '1' : '0',
                Value('DropDownList_InspecInfectCauseType'), document.getElementById('qi_informed').checked ? '1' : '0',
                Value('qi_comments').replace(/\t/g, ' '), Value('DropDownList_IngenRoegproeveAarsag'), Value('qi_depots'),
                Value('DropDownList_SiteEjendomstype')];
            CallServer('GetSaveQuickInspection:' + args.join('\t'), 'GetSaveQuickInspection');
        }

        // Enter in a search field searches addresses; elsewhere it does not post the page
        document.onkeydown = function (e) {
            if (e.keyCode == 13 && e.target.tagName == 'INPUT') {
                if (e.target.id == 'TextBox_Address' || e.target.id == 'TextBox_PostalCode') SearchAddress();
                return false;
            }
        };

        function SearchAddress() { HentOversigtsLister('Adresse', 'addr.road_name, addr.house_no_1, addr.house_no_2'); }

        window.onload = function () {
            if (Value('HiddenField_ShowPlannedVisitsSplashEnabled') == 'true') {
                document.getElementById('div_splash').style.display = 'block';
            }
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h1>Rottebekæmpelse</h1>
        <div id="div_progVers" runat="server"></div>
        <p><a href="Default.aspx">Startside</a> | <a href="Kampagne.aspx">Kampagne</a> | <a href="Kampagne2.aspx">Kampagne 2</a></p>

        <fieldset>
            <legend>Adresser</legend>
            Distrikt: <asp:DropDownList ID="DropDownList_District" runat="server" />
            Firma: <asp:DropDownList ID="DropDownList_Firm" runat="server" />
            Postnr: <asp:TextBox ID="TextBox_PostalCode" runat="server" Width="50px" />
            Adresse: <asp:TextBox ID="TextBox_Address" runat="server" />
            <input type="button" value="Søg adresse" onclick="SearchAddress()" />
        </fieldset>

        <fieldset>
            <legend>Oversigtslister</legend>
            Fra: <asp:TextBox ID="TextBox_DateFrom" runat="server" Width="80px" />
            Til: <asp:TextBox ID="TextBox_DateTo" runat="server" Width="80px" />
            Distrikt: <asp:DropDownList ID="DropDownList_District_List" runat="server" />
            Firma: <asp:DropDownList ID="DropDownList_Firm_List" runat="server" />
            Zone: <asp:DropDownList ID="DropDownList_Zone_List" runat="server" />
            <asp:CheckBox ID="CheckBox_ShowAll" runat="server" Text="Vis alle" />
            <div style="margin-top:4px;">
                Anmeldelser:
                <input type="button" value="Uafsluttede" onclick="HentOversigtsLister('Uafsluttede anmeldelser', 'CONVERT(VARCHAR, ver_report.report_date, 102) DESC, CONVERT(VARCHAR, ver_report.report_time, 108) DESC')" />
                <input type="button" value="Afsluttede" onclick="HentOversigtsLister('Afsluttede anmeldelser', 'CONVERT(VARCHAR, ver_report.report_date, 102) DESC, CONVERT(VARCHAR, ver_report.report_time, 108) DESC')" />
                <input type="button" value="Nye" onclick="HentOversigtsLister('Nye anmeldelser', 'CONVERT(VARCHAR, ver_report.report_date, 102) DESC, CONVERT(VARCHAR, ver_report.report_time, 108) DESC')" />
                <input type="button" value="Med planlagte besøg" onclick="HentOversigtsLister('Anmeldelser med planlagte besøg', 'CONVERT(VARCHAR, ver_report.report_date, 102) DESC, CONVERT(VARCHAR, ver_report.report_time, 108) DESC')" />
                <input type="button" value="Akutte" onclick="HentOversigtsLister('Akutte anmeldelser', 'CONVERT(VARCHAR, ver_report.report_date, 102), CONVERT(VARCHAR, ver_report.report_time, 108)')" />
                <input type="button" value="Ufordelte" onclick="HentOversigtsLister('Ufordelte anmeldelser', 'CONVERT(VARCHAR, ver_report.report_date, 102) DESC, CONVERT(VARCHAR, ver_report.report_time, 108) DESC')" />
                <input type="button" value="Mine" onclick="HentOversigtsLister('Mine anmeldelser', 'CONVERT(VARCHAR, ver_report.report_date, 102) DESC, CONVERT(VARCHAR, ver_report.report_time, 108) DESC')" />
            </div>
            <div style="margin-top:4px;">
                Besøg:
                <input type="button" value="Planlagte" onclick="HentOversigtsLister('Planlagte besøg', 'CONVERT(VARCHAR, ver_inspec.inspec_date, 102), CONVERT(VARCHAR, ver_inspec.inspec_time, 108), ver_inspec.init ASC')" />
                <input type="button" value="Mine planlagte" onclick="HentOversigtsLister('Mine planlagte besøg', 'CONVERT(VARCHAR, ver_inspec.inspec_date, 102), CONVERT(VARCHAR, ver_inspec.inspec_time, 108), ver_inspec.init ASC')" />
                <input type="button" value="Ufordelte planlagte" onclick="HentOversigtsLister('Ufordelte planlagte besøg', 'CONVERT(VARCHAR, ver_inspec.inspec_date, 102), CONVERT(VARCHAR, ver_inspec.inspec_time, 108), ver_inspec.init ASC')" />
                <input type="button" value="Udførte" onclick="HentOversigtsLister('Udførte besøg', 'CONVERT(VARCHAR, ver_inspec.inspec_date, 102), CONVERT(VARCHAR, ver_inspec.inspec_time, 108), ver_inspec.init ASC')" />
            </div>
        </fieldset>

        <div id="div_liste_box" runat="server" style="display:none;">
            <div id="panelHeadText_Anmeldelse" runat="server" class="labelReadOnly" style="padding-bottom:4px;"></div>
            <div id="div_anmeldelser" runat="server"></div>
            <div id="div_Button_PrintSelected" runat="server" style="float:left;">
                Markerede:
                <input type="button" value="Udskriv anmeldelser" onclick="PrintSelected('all')" />
                <input type="button" value="Udskriv besøgsliste" onclick="PrintSelected('inspec')" />
                <input type="button" value="Tildel til mig" onclick="AssignToMe()" />
                Tildel til: <asp:DropDownList ID="DropDownList_AssignTo" runat="server" />
                <input type="button" value="Tildel" onclick="AssignTo()" />
            </div>
            <div id="div_Button_DisplayMap" runat="server" style="float:left; padding-left:4px;">
                <input type="button" value="Vis på kort" onclick="ShowMap()" />
            </div>
            <br style="clear:both;" />
        </div>

        <div id="div_splash" class="popup" style="display:none;">
            <b>Planlagte besøg i dag</b>
            <table>
                <tr><td>Mine:</td><td><div id="div_plannedVisitsMine" runat="server"></div></td></tr>
                <tr><td>Ufordelte:</td><td><div id="div_plannedVisitsNotDistributed" runat="server"></div></td></tr>
                <tr><td>Alle:</td><td><div id="div_plannedVisitsAll" runat="server"></div></td></tr>
            </table>
            <input type="button" value="Luk" onclick="document.getElementById('div_splash').style.display = 'none';" />
            <asp:HiddenField ID="HiddenField_ShowPlannedVisitsSplashEnabled" runat="server" />
        </div>

        <div id="div_quickInspection" class="popup" style="display:none;">
            <b>Kvik besøg, anmeldelse <span id="span_qiReport"></span></b>
            <div>Ikke udførte besøg på anmeldelsen: <span id="span_qiOpenVisits"></span></div>
            <table>
                <tr><td>Besøgsdato:</td><td><input type="text" id="qi_date" style="width:80px;" /> Initialer: <input type="text" id="qi_init" style="width:60px;" /></td></tr>
                <tr><td>Nogen hjemme:</td><td><input type="checkbox" id="qi_home" checked="checked" /></td></tr>
                <tr><td>Ejendomstype:</td><td><asp:DropDownList ID="DropDownList_SiteEjendomstype" runat="server" /></td></tr>
                <tr><td>Observeret:</td><td><asp:DropDownList ID="DropDownList_InspecSiteType" runat="server" /></td></tr>
                <tr><td>Konstateret:</td><td><asp:DropDownList ID="DropDownList_InspecInfectType" runat="server" /></td></tr>
                <tr><td>Årsag:</td><td><asp:DropDownList ID="DropDownList_InspecInfectCauseType" runat="server" /></td></tr>
                <tr><td>Kloakfejl:</td><td>
                    <select id="qi_sewer">
                        <option value="I">Ikke undersøgt</option>
                        <option value="N">Nej</option>
                        <option value="P">Ja, privat</option>
                        <option value="O">Ja, offentlig</option>
                        <option value="B">Ja, privat &amp; offentlig</option>
                        <option value="U">?</option>
                    </select></td></tr>
                <tr><td>Bekæmpelsesmiddel:</td><td><asp:DropDownList ID="DropDownList_CombatType" runat="server" /> Mængde: <input type="text" id="qi_amount" value="0" style="width:50px;" /></td></tr>
                <tr><td>Udlagt i:</td><td><asp:DropDownList ID="DropDownList_CombatTypeTrap" runat="server" /> Antal: <input type="text" id="qi_traps" style="width:40px;" /></td></tr>
                <tr><td>Antal depoter:</td><td><input type="text" id="qi_depots" style="width:40px;" /></td></tr>
                <tr><td>Beboer informeret om gift:</td><td><input type="checkbox" id="qi_informed" /></td></tr>
                <tr><td>Undersøgelse:</td><td><asp:DropDownList ID="DropDownList_ExamType" runat="server" /></td></tr>
                <tr><td>Ingen røgprøve, årsag:</td><td><asp:DropDownList ID="DropDownList_IngenRoegproeveAarsag" runat="server" /></td></tr>
                <tr><td>Bemærkninger:</td><td><textarea id="qi_comments" rows="3" cols="40"></textarea></td></tr>
                <tr><td>Afslut anmeldelse:</td><td><input type="checkbox" id="qi_close" /></td></tr>
            </table>
            <input type="button" value="Gem" onclick="SaveQuickInspection()" />
            <input type="button" value="Annuller" onclick="document.getElementById('div_quickInspection').style.display = 'none';" />
        </div>

        <div id="div_info"></div>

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
