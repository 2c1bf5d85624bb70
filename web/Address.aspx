<%@ Page Language="C#" AutoEventWireup="true" Inherits="Address" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Rottebekæmpelse - Adresse</title>
    <link rel="stylesheet" type="text/css" href="Rotte.css" />
    <style type="text/css">
        .section { border: #7f7db9 1px solid; padding: 6px; margin-bottom: 8px; width: 640px; }
        .edit { background-color: #f3f3fa; border: #7f7db9 1px dashed; padding: 6px; margin-top: 6px; display: none; }
        .section h2 { font-size: 14px; margin: 0 0 6px 0; }
        .section td { padding: 1px 4px 1px 0; vertical-align: top; }
        .section input[type=text], .section select, .section textarea { width: 190px; }
        .recordCell { float: left; padding: 1px 0 1px 2px; overflow: hidden; white-space: nowrap; }
        .sub { display: inline-block; vertical-align: top; margin: 6px 16px 0 0; }
    </style>
    <script type="text/javascript">
        // Fields in the order the callbacks return them (SITE 14, REPORT 18, INSPEC 17, COMBAT 8).
        var siteIds = ['TextBox_SiteAddress', 'TextBox_SiteName', 'TextBox_SiteZip', 'TextBox_SiteTown', 'TextBox_SiteEstateNo',
            'DropDownList_SiteDistrict', 'DropDownList_SiteFirm', 'TextBox_SiteBBRZone', 'TextBox_SiteBBRUse', 'TextBox_SiteBBRDrain',
            'DropDownList_SiteUse', 'TextBox_SiteComments', 'TextBox_SiteSikring', 'DropDownList_SiteEjendomstype'];
        var reportIds = ['TextBox_ReportReportSeqNo', 'TextBox_ReportDate', 'TextBox_ReportTime', 'DropDownList_ReportNameType',
            'DropDownList_ReportClosed', 'DropDownList_ReportType', 'DropDownList_ReportSiteType', 'TextBox_ReportComments',
            'TextBox_ReportName', 'TextBox_ReportTelephone', 'TextBox_ReportMobilePhone', 'TextBox_ReportEmail',
            'DropDownList_ReportContactInformer', 'TextBox_ReportInit', 'DropDownList_ReportCaseworker', 'TextBox_ReportVisitDate',
            'DropDownList_ReportVisitTime', 'TextBox_ReportClosedDate'];
        var inspecIds = ['', 'TextBox_InspecDate', 'TextBox_InspecTime', 'DropDownList_InspecExecuted', 'DropDownList_InspecNobodyHome',
            'DropDownList_InspecType', 'DropDownList_InspecSiteType', 'DropDownList_InspecInfectType', 'TextBox_InspecInit',
            'DropDownList_InspecGuide', 'DropDownList_InspecEnforceWanted', 'DropDownList_InspecSewerDefect', 'TextBox_InspecComments',
            'DropDownList_InspecInfectCauseType', 'DropDownList_InspecResidentInformed', 'DropDownList_InspecIngenBekaempelseAarsag',
            'DropDownList_InspecIngenRoegproeveAarsag'];
        var combatIds = ['', 'DropDownList_CombatCombatTypeIdEdit', 'TextBox_CombatAmountEdit', 'DropDownList_CombatDepotEdit',
            'TextBox_CombatNoOfDepotEdit', 'DropDownList_CombatTypeTrapEdit', 'TextBox_CombatNoTrapsSetEdit', 'TextBox_CombatCommentsEdit'];
        // Fields in the order the save callbacks take them (after create/update).
        var siteSave = ['DropDownList_SiteDistrictEdit', 'DropDownList_SiteFirmEdit', 'DropDownList_SiteUseEdit', 'DropDownList_SiteEjendomstypeEdit'];
        var reportSave = ['TextBox_ReportDateEdit', 'TextBox_ReportTimeEdit', 'TextBox_ReportInitEdit', 'DropDownList_ReportNameTypeEdit',
            'DropDownList_ReportClosedEdit', 'DropDownList_ReportTypeEdit', 'DropDownList_ReportSiteTypeEdit', 'TextBox_ReportCommentsEdit',
            'TextBox_ReportNameEdit', 'TextBox_ReportTelephoneEdit', 'TextBox_ReportMobilePhoneEdit', 'TextBox_ReportEmailEdit',
            'DropDownList_ReportContactInformerEdit', 'DropDownList_ReportCaseworkerEdit', 'TextBox_ReportVisitDateEdit',
            'DropDownList_ReportVisitTimeEdit'];
        var mode = { site: '', report: '', inspec: '', combat: '', exam: '' };
        var reportSeqNo = '';
        var inspSeqNo = '';

        function CallServer(Command, context) { <%= _callbackstr %>; }

        function Send(command, args) {
            CallServer(command + ':' + args, command);
        }

        function OnError(message, context) {
            alert(message);
        }

        function CallBackHandler(result, context) {
            if (result == 'ERROR' || result == 'Error in callback') {
                alert('Der opstod en fejl. Prøv venligst igen.');
                return;
            }
            if (result.indexOf('ERROR: ') == 0 || result.indexOf('INFORMATION:') == 0) {
                alert(result.replace(/^ERROR: /, '').replace(/^INFORMATION:\n/, ''));
                return;
            }
            var f = result.split('\t');
            switch (context) {
                case 'GetSite':
                case 'GetSaveSite':
                    SetValues(siteIds, f, '');
                    Close('site');
                    if (f.length > 14) {
                        ShowReport(f.slice(14));
                    } else if (context == 'GetSite') {
                        ShowNoReport();
                    }
                    break;
                case 'GetReport':
                case 'GetSaveReport':
                case 'GetReopenReport':
                    ShowReport(f);
                    break;
                case 'GetInspec':
                case 'GetSaveInspec':
                    ShowInspec(f);
                    break;
                case 'GetCombat':
                    SetValues(combatIds, f, '');
                    Open('combat', 'update');
                    break;
                case 'GetExam':
                    $('DropDownList_ExamExamTypeIdEdit').value = result;
                    Open('exam', 'update');
                    break;
                case 'GetReportList':
                    $('div_reportList').innerHTML = result;
                    break;
                case 'GetInspecList':
                    $('div_inspecList').innerHTML = result;
                    break;
                case 'GetCombatList':
                case 'GetSaveCombat':
                    $('div_combatList').innerHTML = result;
                    Close('combat');
                    break;
                case 'GetSaveExam':
                    $('div_examList').innerHTML = result;
                    Close('exam');
                    break;
                case 'GetPrint':
                    window.open('Print.aspx', 'Print', 'width=720,height=800,scrollbars=yes,resizable=yes');
                    break;
            }
        }

        // REPORT answer: report list, the 18 report fields, notes, and optionally the INSPEC answer.
        function ShowReport(f) {
            $('div_reportList').innerHTML = f[0];
            SetValues(reportIds, f.slice(1, 19), '');
            reportSeqNo = f[1];
            $('div_notes').innerHTML = f[19];
            $('button_reopen').style.display = f[5] == '1' ? 'inline' : 'none';
            Close('report');
            if (f.length > 20) {
                ShowInspec(f.slice(20));
            } else {
                ShowNoInspec();
            }
        }

        function ShowNoReport() {
            $('div_reportList').innerHTML = '';
            $('div_notes').innerHTML = '';
            SetValues(reportIds, [], '');
            reportSeqNo = '';
            $('button_reopen').style.display = 'none';
            ShowNoInspec();
        }

        // INSPEC answer: visit list, the 17 visit fields, combat list, exam list.
        function ShowInspec(f) {
            $('div_inspecList').innerHTML = f[0];
            SetValues(inspecIds, f.slice(1, 18), '');
            inspSeqNo = f[1];
            $('div_combatList').innerHTML = f[18];
            $('div_examList').innerHTML = f[19];
            Close('inspec');
            Close('combat');
            Close('exam');
        }

        function ShowNoInspec() {
            $('div_inspecList').innerHTML = '';
            SetValues(inspecIds, [], '');
            inspSeqNo = '';
            $('div_combatList').innerHTML = '';
            $('div_examList').innerHTML = '';
        }

        // Called by the generated lists.
        function GetReport(id) { Send('GetReport', id); }
        function GetInspec(id) { Send('GetInspec', id); }
        function GetCombat(id) { Send('GetCombat', id); }
        function GetExam(id) { Send('GetExam', id); }
        function GetReportList(orderBy) { Send('GetReportList', orderBy); }
        function GetInspecList(orderBy) { Send('GetInspecList', orderBy); }
        function GetCombatList(orderBy) { Send('GetCombatList', orderBy); }

        function OnMouseOver(row) {
            row.style.backgroundColor = '#d6dcef';
        }

        function OnMouseOut(row, cssClass) {
            row.style.backgroundColor = '';
            row.className = cssClass;
        }

        // True (with a message) while an edit panel is open: the lists then keep their selection.
        function windowopen() {
            for (var key in mode) {
                if (mode[key] != '') {
                    alert('Gem eller fortryd den igangværende redigering først.');
                    return true;
                }
            }
            return false;
        }

        function $(id) { return document.getElementById(id); }

        function SetValues(ids, values, suffix) {
            for (var i = 0; i < ids.length; i++) {
                if (ids[i] != '') {
                    $(ids[i] + suffix).value = i < values.length ? values[i] : '';
                }
            }
        }

        function CopyValues(ids, skip) {
            for (var i = skip; i < ids.length; i++) {
                if (ids[i] != '') {
                    $(ids[i] + 'Edit').value = $(ids[i]).value;
                }
            }
        }

        function ResetValues(ids) {
            for (var i = 0; i < ids.length; i++) {
                var element = ids[i] == '' ? null : $(ids[i]);
                if (element == null) continue;
                if (element.tagName == 'SELECT') {
                    element.selectedIndex = 0;
                } else {
                    element.value = '';
                }
            }
        }

        function Values(ids) {
            var values = [];
            for (var i = 0; i < ids.length; i++) {
                values.push($(ids[i]).value);
            }
            return values.join('\t');
        }

        function Open(section, how) {
            mode[section] = how;
            $('div_' + section + 'Edit').style.display = 'block';
        }

        function Close(section) {
            mode[section] = '';
            $('div_' + section + 'Edit').style.display = 'none';
        }

        function Pad(n) { return (n < 10 ? '0' : '') + n; }
        function Today() { var d = new Date(); return Pad(d.getDate()) + '-' + Pad(d.getMonth() + 1) + '-' + d.getFullYear(); }
        function Now() { var d = new Date(); return Pad(d.getHours()) + ':' + Pad(d.getMinutes()); }

        function IsDate(id, label, optional) {
            var value = $(id).value;
            if ((optional && value == '') || /^\d\d-\d\d-\d\d\d\d$/.test(value)) {
                return true;
            }
            alert(label + ' skal skrives som dd-mm-åååå.');
            return false;
        }

        function EditSite() {
            if (windowopen()) return;
            CopyValues(siteIds, 0);
            Open('site', 'update');
        }

        function SaveSite() {
            Send('GetSaveSite', Values(siteSave));
        }

        function NewReport() {
            if (windowopen()) return;
            ResetValues(reportSave);
            $('TextBox_ReportClosedDateEdit').value = '';
            $('TextBox_ReportDateEdit').value = Today();
            $('TextBox_ReportTimeEdit').value = Now();
            $('TextBox_ReportInitEdit').value = $('div_init').innerHTML;
            Open('report', 'create');
        }

        function EditReport() {
            if (windowopen()) return;
            if (reportSeqNo == '') { alert('Vælg først en anmeldelse.'); return; }
            CopyValues(reportIds, 1);
            Open('report', 'update');
        }

        function SaveReport() {
            if (!IsDate('TextBox_ReportDateEdit', 'Dato') || !IsDate('TextBox_ReportVisitDateEdit', 'Besøgsdato', true)) return;
            Send('GetSaveReport', mode.report + '\t' + Values(reportSave));
        }

        function ReopenReport() {
            if (windowopen()) return;
            if (confirm('Vil du genåbne den afsluttede anmeldelse?')) {
                Send('GetReopenReport', '');
            }
        }

        function NewInspec() {
            if (windowopen()) return;
            if (reportSeqNo == '') { alert('Vælg eller opret først en anmeldelse.'); return; }
            ResetValues(inspecIds.map(function (id) { return id == '' ? '' : id + 'Edit'; }));
            $('TextBox_InspecDateEdit').value = Today();
            $('TextBox_InspecTimeEdit').value = Now();
            $('TextBox_InspecInitEdit').value = $('div_init').innerHTML;
            $('DropDownList_InspecExecutedEdit').value = '1';
            $('checkbox_followUp').checked = false;
            Open('inspec', 'create');
        }

        function EditInspec() {
            if (windowopen()) return;
            if (inspSeqNo == '') { alert('Vælg først et besøg.'); return; }
            CopyValues(inspecIds, 1);
            $('checkbox_followUp').checked = false;
            Open('inspec', 'update');
        }

        function SaveInspec() {
            var followUp = $('checkbox_followUp').checked;
            if (!IsDate('TextBox_InspecDateEdit', 'Dato') || (followUp && !IsDate('TextBox_InspecFollowUpDate', 'Dato for opfølgende besøg'))) return;
            var fields = [];
            for (var i = 1; i < inspecIds.length; i++) {
                fields.push(inspecIds[i] + 'Edit');
            }
            // [17]-[19] are not read by the server; the follow-up visit is [20]-[22].
            Send('GetSaveInspec', mode.inspec + '\t' + Values(fields) + '\t\t\t\t' + (followUp ? '1' : '0')
                + '\t' + $('TextBox_InspecFollowUpDate').value + '\t' + $('TextBox_InspecFollowUpTime').value);
        }

        function NewCombat() {
            if (windowopen()) return;
            if (inspSeqNo == '') { alert('Vælg eller opret først et besøg.'); return; }
            ResetValues(combatIds);
            Open('combat', 'create');
        }

        function SaveCombat() {
            Send('GetSaveCombat', mode.combat + '\t' + Values(combatIds.slice(1)));
        }

        function NewExam() {
            if (windowopen()) return;
            if (inspSeqNo == '') { alert('Vælg eller opret først et besøg.'); return; }
            ResetValues(['DropDownList_ExamExamTypeIdEdit']);
            Open('exam', 'create');
        }

        function SaveExam() {
            Send('GetSaveExam', mode.exam + '\t' + $('DropDownList_ExamExamTypeIdEdit').value);
        }

        function PrintReport(option) {
            if (windowopen()) return;
            if (reportSeqNo == '') { alert('Vælg først en anmeldelse.'); return; }
            Send('GetPrint', option);
        }

        function Start() {
            if ($('HiddenFieldRHIntegrationEnabled').value == 'true') {
                $('div_rh').style.display = 'block';
            }
            Send('GetSite', '');
        }
    </script>
</head>
<body onload="Start()">
    <form id="form1" runat="server">
        <h1>Rottebekæmpelse</h1>
        <div>
            <a href="Rotte_start.aspx">Tilbage til hovedsiden</a> |
            Bruger: <div id="div_init" runat="server" style="display:inline;"></div> |
            <a id="div_progVers" runat="server"></a>
        </div>
        <div id="div_rh" class="info" style="display:none;">Integration til den fællesoffentlige rottedatabase er slået til.</div>
        <asp:TextBox ID="HiddenFieldRHIntegrationEnabled" runat="server" style="display:none;" />
        <asp:TextBox ID="HiddenFieldReportEditAllowed" runat="server" style="display:none;" />

        <div class="section">
            <h2>Adresse</h2>
            <table>
                <tr><td>Adgangsadresse:</td><td><asp:TextBox ID="TextBox_SiteAddress" runat="server" ReadOnly="true" /></td>
                    <td>BBR zone:</td><td><asp:TextBox ID="TextBox_SiteBBRZone" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Ejendomsadresse:</td><td><asp:TextBox ID="TextBox_SiteName" runat="server" ReadOnly="true" /></td>
                    <td>- benyttelse:</td><td><asp:TextBox ID="TextBox_SiteBBRUse" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Postnr/by:</td><td><asp:TextBox ID="TextBox_SiteZip" runat="server" ReadOnly="true" style="width:40px;" />
                    <asp:TextBox ID="TextBox_SiteTown" runat="server" ReadOnly="true" style="width:140px;" /></td>
                    <td>- afløb:</td><td><asp:TextBox ID="TextBox_SiteBBRDrain" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Ejendomsnr:</td><td><asp:TextBox ID="TextBox_SiteEstateNo" runat="server" ReadOnly="true" /></td>
                    <td>Benyttelse:</td><td><asp:DropDownList ID="DropDownList_SiteUse" runat="server" Enabled="false" /></td></tr>
                <tr><td>Distrikt:</td><td><asp:DropDownList ID="DropDownList_SiteDistrict" runat="server" Enabled="false" /></td>
                    <td>Firma:</td><td><asp:DropDownList ID="DropDownList_SiteFirm" runat="server" Enabled="false" /></td></tr>
                <tr><td>Aktiv sikring:</td><td><asp:TextBox ID="TextBox_SiteSikring" runat="server" ReadOnly="true" /></td>
                    <td>Ejendomstype:</td><td><asp:DropDownList ID="DropDownList_SiteEjendomstype" runat="server" Enabled="false" /></td></tr>
                <tr><td>Bemærkning:</td><td colspan="3"><asp:TextBox ID="TextBox_SiteComments" runat="server" ReadOnly="true" TextMode="MultiLine" Rows="2" style="width:480px;" /></td></tr>
            </table>
            <input type="button" value="Rediger adresse" onclick="EditSite()" />
            <div id="div_siteEdit" class="edit">
                <table>
                    <tr><td>Adgangsadresse:</td><td><asp:TextBox ID="TextBox_SiteAddressEdit" runat="server" ReadOnly="true" /></td>
                        <td>BBR zone:</td><td><asp:TextBox ID="TextBox_SiteBBRZoneEdit" runat="server" ReadOnly="true" /></td></tr>
                    <tr><td>Ejendomsadresse:</td><td><asp:TextBox ID="TextBox_SiteNameEdit" runat="server" ReadOnly="true" /></td>
                        <td>- benyttelse:</td><td><asp:TextBox ID="TextBox_SiteBBRUseEdit" runat="server" ReadOnly="true" /></td></tr>
                    <tr><td>Postnr/by:</td><td><asp:TextBox ID="TextBox_SiteZipEdit" runat="server" ReadOnly="true" style="width:40px;" />
                        <asp:TextBox ID="TextBox_SiteTownEdit" runat="server" ReadOnly="true" style="width:140px;" /></td>
                        <td>- afløb:</td><td><asp:TextBox ID="TextBox_SiteBBRDrainEdit" runat="server" ReadOnly="true" /></td></tr>
                    <tr><td>Ejendomsnr:</td><td><asp:TextBox ID="TextBox_SiteEstateNoEdit" runat="server" ReadOnly="true" /></td>
                        <td>Benyttelse:</td><td><asp:DropDownList ID="DropDownList_SiteUseEdit" runat="server" /></td></tr>
                    <tr><td>Distrikt:</td><td><asp:DropDownList ID="DropDownList_SiteDistrictEdit" runat="server" /></td>
                        <td>Firma:</td><td><asp:DropDownList ID="DropDownList_SiteFirmEdit" runat="server" /></td></tr>
                    <tr><td>Aktiv sikring:</td><td><asp:TextBox ID="TextBox_SiteSikringEdit" runat="server" ReadOnly="true" /></td>
                        <td>Ejendomstype:</td><td><asp:DropDownList ID="DropDownList_SiteEjendomstypeEdit" runat="server" /></td></tr>
                    <tr><td>Bemærkning:</td><td colspan="3"><asp:TextBox ID="TextBox_SiteCommentsEdit" runat="server" ReadOnly="true" TextMode="MultiLine" Rows="2" style="width:480px;" /></td></tr>
                </table>
                <input type="button" value="Gem" onclick="SaveSite()" />
                <input type="button" value="Fortryd" onclick="Close('site')" />
            </div>
        </div>

        <div class="section">
            <h2>Anmeldelser</h2>
            <div id="div_reportList"></div>
            <table>
                <tr><td>Anmeld.nr.:</td><td><asp:TextBox ID="TextBox_ReportReportSeqNo" runat="server" ReadOnly="true" /></td>
                    <td>Afsluttet:</td><td><asp:DropDownList ID="DropDownList_ReportClosed" runat="server" Enabled="false">
                        <asp:ListItem Value="0" Text="Nej" /><asp:ListItem Value="1" Text="Ja" /></asp:DropDownList></td></tr>
                <tr><td>Dato:</td><td><asp:TextBox ID="TextBox_ReportDate" runat="server" ReadOnly="true" /></td>
                    <td>Afsluttet dato:</td><td><asp:TextBox ID="TextBox_ReportClosedDate" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Tid:</td><td><asp:TextBox ID="TextBox_ReportTime" runat="server" ReadOnly="true" /></td>
                    <td>Init:</td><td><asp:TextBox ID="TextBox_ReportInit" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Type:</td><td><asp:DropDownList ID="DropDownList_ReportType" runat="server" Enabled="false" /></td>
                    <td>Lokalitet:</td><td><asp:DropDownList ID="DropDownList_ReportSiteType" runat="server" Enabled="false" /></td></tr>
                <tr><td>Anmelder:</td><td><asp:TextBox ID="TextBox_ReportName" runat="server" ReadOnly="true" /></td>
                    <td>Anmeldertype:</td><td><asp:DropDownList ID="DropDownList_ReportNameType" runat="server" Enabled="false">
                        <asp:ListItem Value="e" Text="Ejer" /><asp:ListItem Value="l" Text="Lejer" /><asp:ListItem Value="n" Text="Nabo" /><asp:ListItem Value="a" Text="Andet" /></asp:DropDownList></td></tr>
                <tr><td>Tlf.:</td><td><asp:TextBox ID="TextBox_ReportTelephone" runat="server" ReadOnly="true" /></td>
                    <td>Mobil:</td><td><asp:TextBox ID="TextBox_ReportMobilePhone" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>E-mail:</td><td><asp:TextBox ID="TextBox_ReportEmail" runat="server" ReadOnly="true" /></td>
                    <td>Ringes op inden besøg:</td><td><asp:DropDownList ID="DropDownList_ReportContactInformer" runat="server" Enabled="false">
                        <asp:ListItem Value="0" Text="Nej" /><asp:ListItem Value="1" Text="Ja" /></asp:DropDownList></td></tr>
                <tr><td>Ønsket besøgsdato:</td><td><asp:TextBox ID="TextBox_ReportVisitDate" runat="server" ReadOnly="true" /></td>
                    <td>Tidspunkt:</td><td><asp:DropDownList ID="DropDownList_ReportVisitTime" runat="server" Enabled="false" /></td></tr>
                <tr><td>Sagsbehandler:</td><td colspan="3"><asp:DropDownList ID="DropDownList_ReportCaseworker" runat="server" Enabled="false" /></td></tr>
                <tr><td>Observeret:</td><td colspan="3"><asp:TextBox ID="TextBox_ReportComments" runat="server" ReadOnly="true" TextMode="MultiLine" Rows="2" style="width:480px;" /></td></tr>
            </table>
            <div>Noter:</div>
            <div id="div_notes"></div>
            <input type="button" value="Ny anmeldelse" onclick="NewReport()" />
            <input type="button" value="Rediger anmeldelse" onclick="EditReport()" />
            <input type="button" id="button_reopen" value="Genåbn anmeldelse" onclick="ReopenReport()" style="display:none;" />
            <input type="button" value="Udskriv anmeldelse" onclick="PrintReport('all')" />
            <div id="div_reportEdit" class="edit">
                <table>
                    <tr><td>Dato:</td><td><asp:TextBox ID="TextBox_ReportDateEdit" runat="server" /></td>
                        <td>Afsluttet:</td><td><asp:DropDownList ID="DropDownList_ReportClosedEdit" runat="server">
                            <asp:ListItem Value="0" Text="Nej" /><asp:ListItem Value="1" Text="Ja" /></asp:DropDownList></td></tr>
                    <tr><td>Tid:</td><td><asp:TextBox ID="TextBox_ReportTimeEdit" runat="server" /></td>
                        <td>Afsluttet dato:</td><td><asp:TextBox ID="TextBox_ReportClosedDateEdit" runat="server" ReadOnly="true" /></td></tr>
                    <tr><td>Init:</td><td><asp:TextBox ID="TextBox_ReportInitEdit" runat="server" /></td>
                        <td>Type:</td><td><asp:DropDownList ID="DropDownList_ReportTypeEdit" runat="server" /></td></tr>
                    <tr><td>Anmelder:</td><td><asp:TextBox ID="TextBox_ReportNameEdit" runat="server" /></td>
                        <td>Anmeldertype:</td><td><asp:DropDownList ID="DropDownList_ReportNameTypeEdit" runat="server">
                            <asp:ListItem Value="e" Text="Ejer" /><asp:ListItem Value="l" Text="Lejer" /><asp:ListItem Value="n" Text="Nabo" /><asp:ListItem Value="a" Text="Andet" /></asp:DropDownList></td></tr>
                    <tr><td>Tlf.:</td><td><asp:TextBox ID="TextBox_ReportTelephoneEdit" runat="server" /></td>
                        <td>Mobil:</td><td><asp:TextBox ID="TextBox_ReportMobilePhoneEdit" runat="server" /></td></tr>
                    <tr><td>E-mail:</td><td><asp:TextBox ID="TextBox_ReportEmailEdit" runat="server" /></td>
                        <td>Ringes op inden besøg:</td><td><asp:DropDownList ID="DropDownList_ReportContactInformerEdit" runat="server">
                            <asp:ListItem Value="0" Text="Nej" /><asp:ListItem Value="1" Text="Ja" /></asp:DropDownList></td></tr>
                    <tr><td>Ønsket besøgsdato:</td><td><asp:TextBox ID="TextBox_ReportVisitDateEdit" runat="server" /></td>
                        <td>Tidspunkt:</td><td><asp:DropDownList ID="DropDownList_ReportVisitTimeEdit" runat="server" /></td></tr>
                    <tr><td>Lokalitet:</td><td><asp:DropDownList ID="DropDownList_ReportSiteTypeEdit" runat="server" /></td>
                        <td>Sagsbehandler:</td><td><asp:DropDownList ID="DropDownList_ReportCaseworkerEdit" runat="server" /></td></tr>
                    <tr><td>Observeret:</td><td colspan="3"><asp:TextBox ID="TextBox_ReportCommentsEdit" runat="server" TextMode="MultiLine" Rows="2" style="width:480px;" /></td></tr>
                </table>
                <input type="button" value="Gem" onclick="SaveReport()" />
                <input type="button" value="Fortryd" onclick="Close('report')" />
            </div>
        </div>

        <div class="section">
            <h2>Besøg</h2>
            <div id="div_inspecList"></div>
            <table>
                <tr><td>Dato:</td><td><asp:TextBox ID="TextBox_InspecDate" runat="server" ReadOnly="true" /></td>
                    <td>Tid:</td><td><asp:TextBox ID="TextBox_InspecTime" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Init:</td><td><asp:TextBox ID="TextBox_InspecInit" runat="server" ReadOnly="true" /></td>
                    <td>Type:</td><td><asp:DropDownList ID="DropDownList_InspecType" runat="server" Enabled="false" /></td></tr>
                <tr><td>Udført:</td><td><asp:DropDownList ID="DropDownList_InspecExecuted" runat="server" Enabled="false">
                        <asp:ListItem Value="0" Text="Nej" /><asp:ListItem Value="1" Text="Ja" /></asp:DropDownList></td>
                    <td>Hjemme:</td><td><asp:DropDownList ID="DropDownList_InspecNobodyHome" runat="server" Enabled="false">
                        <asp:ListItem Value="0" Text="Nej" /><asp:ListItem Value="1" Text="Ja" /></asp:DropDownList></td></tr>
                <tr><td>Lokalitetssted:</td><td><asp:DropDownList ID="DropDownList_InspecSiteType" runat="server" Enabled="false" /></td>
                    <td>Skriftlig vejledning givet:</td><td><asp:DropDownList ID="DropDownList_InspecGuide" runat="server" Enabled="false">
                        <asp:ListItem Value="0" Text="Nej" /><asp:ListItem Value="1" Text="Ja" /></asp:DropDownList></td></tr>
                <tr><td>Befængt:</td><td><asp:DropDownList ID="DropDownList_InspecInfectType" runat="server" Enabled="false" /></td>
                    <td>Varsling om påbud ønskes:</td><td><asp:DropDownList ID="DropDownList_InspecEnforceWanted" runat="server" Enabled="false">
                        <asp:ListItem Value="0" Text="Nej" /><asp:ListItem Value="1" Text="Ja" /></asp:DropDownList></td></tr>
                <tr><td>Årsag:</td><td><asp:DropDownList ID="DropDownList_InspecInfectCauseType" runat="server" Enabled="false" /></td>
                    <td>Kloak defekt:</td><td><asp:DropDownList ID="DropDownList_InspecSewerDefect" runat="server" Enabled="false">
                        <asp:ListItem Value="I" Text="Ikke undersøgt" /><asp:ListItem Value="N" Text="Nej" /><asp:ListItem Value="U" Text="?" />
                        <asp:ListItem Value="P" Text="Ja, privat" /><asp:ListItem Value="O" Text="Ja, offentlig" /><asp:ListItem Value="B" Text="Ja, privat &amp; offentlig" /></asp:DropDownList></td></tr>
                <tr><td>Ingen bekæmp.:</td><td><asp:DropDownList ID="DropDownList_InspecIngenBekaempelseAarsag" runat="server" Enabled="false" /></td>
                    <td>Beboer informeret om gift:</td><td><asp:DropDownList ID="DropDownList_InspecResidentInformed" runat="server" Enabled="false">
                        <asp:ListItem Value="0" Text="Nej" /><asp:ListItem Value="1" Text="Ja" /></asp:DropDownList></td></tr>
                <tr><td>Ingen røgprøve:</td><td colspan="3"><asp:DropDownList ID="DropDownList_InspecIngenRoegproeveAarsag" runat="server" Enabled="false" /></td></tr>
                <tr><td>Bemærkning:</td><td colspan="3"><asp:TextBox ID="TextBox_InspecComments" runat="server" ReadOnly="true" TextMode="MultiLine" Rows="2" style="width:480px;" /></td></tr>
            </table>
            <input type="button" value="Nyt besøg" onclick="NewInspec()" />
            <input type="button" value="Rediger besøg" onclick="EditInspec()" />
            <input type="button" value="Udskriv besøgsliste" onclick="PrintReport('inspec')" />
            <div id="div_inspecEdit" class="edit">
                <table>
                    <tr><td>Dato:</td><td><asp:TextBox ID="TextBox_InspecDateEdit" runat="server" /></td>
                        <td>Tid:</td><td><asp:TextBox ID="TextBox_InspecTimeEdit" runat="server" /></td></tr>
                    <tr><td>Init:</td><td><asp:TextBox ID="TextBox_InspecInitEdit" runat="server" /></td>
                        <td>Type:</td><td><asp:DropDownList ID="DropDownList_InspecTypeEdit" runat="server" /></td></tr>
                    <tr><td>Udført:</td><td><asp:DropDownList ID="DropDownList_InspecExecutedEdit" runat="server">
                            <asp:ListItem Value="0" Text="Nej" /><asp:ListItem Value="1" Text="Ja" /></asp:DropDownList></td>
                        <td>Hjemme:</td><td><asp:DropDownList ID="DropDownList_InspecNobodyHomeEdit" runat="server">
                            <asp:ListItem Value="0" Text="Nej" /><asp:ListItem Value="1" Text="Ja" /></asp:DropDownList></td></tr>
                    <tr><td>Lokalitetssted:</td><td><asp:DropDownList ID="DropDownList_InspecSiteTypeEdit" runat="server" /></td>
                        <td>Skriftlig vejledning givet:</td><td><asp:DropDownList ID="DropDownList_InspecGuideEdit" runat="server">
                            <asp:ListItem Value="0" Text="Nej" /><asp:ListItem Value="1" Text="Ja" /></asp:DropDownList></td></tr>
                    <tr><td>Befængt:</td><td><asp:DropDownList ID="DropDownList_InspecInfectTypeEdit" runat="server" /></td>
                        <td>Varsling om påbud ønskes:</td><td><asp:DropDownList ID="DropDownList_InspecEnforceWantedEdit" runat="server">
                            <asp:ListItem Value="0" Text="Nej" /><asp:ListItem Value="1" Text="Ja" /></asp:DropDownList></td></tr>
                    <tr><td>Årsag:</td><td><asp:DropDownList ID="DropDownList_InspecInfectCauseTypeEdit" runat="server" /></td>
                        <td>Kloak defekt:</td><td><asp:DropDownList ID="DropDownList_InspecSewerDefectEdit" runat="server">
                            <asp:ListItem Value="I" Text="Ikke undersøgt" /><asp:ListItem Value="N" Text="Nej" /><asp:ListItem Value="U" Text="?" />
                            <asp:ListItem Value="P" Text="Ja, privat" /><asp:ListItem Value="O" Text="Ja, offentlig" /><asp:ListItem Value="B" Text="Ja, privat &amp; offentlig" /></asp:DropDownList></td></tr>
                    <tr><td>Ingen bekæmp.:</td><td><asp:DropDownList ID="DropDownList_InspecIngenBekaempelseAarsagEdit" runat="server" /></td>
                        <td>Beboer informeret om gift:</td><td><asp:DropDownList ID="DropDownList_InspecResidentInformedEdit" runat="server">
                            <asp:ListItem Value="0" Text="Nej" /><asp:ListItem Value="1" Text="Ja" /></asp:DropDownList></td></tr>
                    <tr><td>Ingen røgprøve:</td><td colspan="3"><asp:DropDownList ID="DropDownList_InspecIngenRoegproeveAarsagEdit" runat="server" /></td></tr>
                    <tr><td>Bemærkning:</td><td colspan="3"><asp:TextBox ID="TextBox_InspecCommentsEdit" runat="server" TextMode="MultiLine" Rows="2" style="width:480px;" /></td></tr>
                    <tr><td colspan="4"><input type="checkbox" id="checkbox_followUp" /> Opret opfølgende besøg den
                        <asp:TextBox ID="TextBox_InspecFollowUpDate" runat="server" style="width:80px;" /> kl.
                        <asp:TextBox ID="TextBox_InspecFollowUpTime" runat="server" style="width:50px;" /></td></tr>
                </table>
                <input type="button" value="Gem" onclick="SaveInspec()" />
                <input type="button" value="Fortryd" onclick="Close('inspec')" />
            </div>
            <div class="sub">
                <h2>Bekæmpelse</h2>
                <div id="div_combatList"></div>
                <input type="button" value="Ny bekæmpelse" onclick="NewCombat()" />
                <div id="div_combatEdit" class="edit">
                    <table>
                        <tr><td>Bekæmpelsesmiddel:</td><td><asp:DropDownList ID="DropDownList_CombatCombatTypeIdEdit" runat="server" /></td></tr>
                        <tr><td>Mængde (kg.):</td><td><asp:TextBox ID="TextBox_CombatAmountEdit" runat="server" /></td></tr>
                        <tr><td>Giftdepot:</td><td><asp:DropDownList ID="DropDownList_CombatDepotEdit" runat="server">
                            <asp:ListItem Value="0" Text="Nej" /><asp:ListItem Value="1" Text="Ja" /></asp:DropDownList></td></tr>
                        <tr><td>Antal depoter:</td><td><asp:TextBox ID="TextBox_CombatNoOfDepotEdit" runat="server" /></td></tr>
                        <tr><td>Fældetype:</td><td><asp:DropDownList ID="DropDownList_CombatTypeTrapEdit" runat="server" /></td></tr>
                        <tr><td>Antal fælder:</td><td><asp:TextBox ID="TextBox_CombatNoTrapsSetEdit" runat="server" /></td></tr>
                        <tr><td>Bemærkning:</td><td><asp:TextBox ID="TextBox_CombatCommentsEdit" runat="server" /></td></tr>
                    </table>
                    <input type="button" value="Gem" onclick="SaveCombat()" />
                    <input type="button" value="Fortryd" onclick="Close('combat')" />
                </div>
            </div>
            <div class="sub">
                <h2>Undersøgelse</h2>
                <div id="div_examList"></div>
                <input type="button" value="Ny undersøgelse" onclick="NewExam()" />
                <div id="div_examEdit" class="edit">
                    Type: <asp:DropDownList ID="DropDownList_ExamExamTypeIdEdit" runat="server" />
                    <input type="button" value="Gem" onclick="SaveExam()" />
                    <input type="button" value="Fortryd" onclick="Close('exam')" />
                </div>
            </div>
        </div>
    </form>
</body>
</html>
