<%@ Page Language="C#" AutoEventWireup="true" Inherits="Kampagne" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Rottebekæmpelse - Kampagne</title>
    <link rel="stylesheet" type="text/css" href="Rotte.css" />
    <style type="text/css">
        fieldset { margin-bottom: 6px; }
        .recordCell { float: left; padding: 1px 0 1px 1px; overflow: hidden; white-space: nowrap; }
        .popup { position: absolute; top: 80px; left: 120px; background-color: #ffffff; border: #7f7db9 2px solid; padding: 8px; }
    </style>
    <script type="text/javascript">
        var orderBy = '';

        function CallServer(Command, context) { <%= _callbackstr %>; }

        function CallBackHandler(result, context) {
            if (result.indexOf('ERROR') == 0) {
                alert(result.replace(/^ERROR /, ''));
                return;
            }
            var parts = result.split('\t');
            if (context == 'GetMap') {
                // "SUCCES\t<size>": the selection is kept in the session for the map page
                return;
            }
            if (context == 'GetExistingCampaign') {
                // camp_seq_no, site_seq_no, address, property address, date, init, outcome, postal code, town, comments
                OpenCampaign('GetUpdateCampaign', parts[0], parts[2], parts[3], parts[7], parts[8], parts[4], parts[5], parts[6], parts[9]);
                return;
            }
            if (context == 'GetNewCampaign') {
                // site_seq_no, address, property address, postal code, town, user
                OpenCampaign('GetCreateCampaign', parts[0], parts[1], parts[2], parts[3], parts[4], Today(), parts[5], '1', '');
                return;
            }
            if (context == 'GetSaveQuickInspection') {
                Hide('div_quickInspection');
                // the report counts changed; a new callback only after this one has ended
                setTimeout(function () { GetList(orderBy); }, 0);
                return;
            }
            // GetList, GetUpdateCampaign, GetCreateCampaign: "<list>[\t<quick visit>...]"
            document.getElementById('div_adresser').innerHTML = parts[0];
            document.getElementById('div_liste_box').style.display = 'block';
            Hide('div_campaign');
            if (context == 'GetCreateCampaign' && parts[1] == '1') {
                document.getElementById('TextBox_Date').value = parts[2];
                document.getElementById('TextBox_Init').value = parts[3];
                Show('div_quickInspection');
            }
        }

        function OnError(message, context) { alert(message); }

        function Value(id) { return document.getElementById(id).value.replace(/\t/g, ' '); }
        function Show(id) { document.getElementById(id).style.display = 'block'; }
        function Hide(id) { document.getElementById(id).style.display = 'none'; }
        function Today() {
            var d = new Date();
            return ('0' + d.getDate()).slice(-2) + '-' + ('0' + (d.getMonth() + 1)).slice(-2) + '-' + d.getFullYear();
        }

        function GetList(order) {
            orderBy = order;
            var args = [Value('TextBox_Year'), Value('DropDownList_Campaign'), Value('DropDownList_Period'),
                Value('TextBox_Address'), Value('TextBox_Zip'), Value('TextBox_Town'), order];
            CallServer('GetList:' + args.join('\t'), 'GetList');
        }

        function OnMouseOver(row) { row.className = 'recordMark'; }
        function OnMouseOut(row, cssClass) { row.className = cssClass; }

        function ShowMap() { CallServer('GetMap:default\t' + Value('map_buffer'), 'GetMap'); }

        function GetNewCampaign(site_seq_no) { CallServer('GetNewCampaign:' + site_seq_no, 'GetNewCampaign'); }
        function GetExistingCampaign(site_seq_no) {
            CallServer('GetExistingCampaign:' + site_seq_no + '\t' + Value('TextBox_Year') + '\t' + Value('DropDownList_Period'), 'GetExistingCampaign');
        }

        // command: GetCreateCampaign (seq_no is the site's) or GetUpdateCampaign (seq_no is the campaign visit's)
        function OpenCampaign(command, seq_no, address, propertyAddress, zip, town, date, init, outcome, comments) {
            document.getElementById('campaign_command').value = command;
            document.getElementById('campaign_seq_no').value = seq_no;
            document.getElementById('span_campaignAddress').innerHTML = address + ' (' + propertyAddress + '), ' + zip + ' ' + town;
            document.getElementById('campaign_date').value = date;
            document.getElementById('campaign_init').value = init;
            document.getElementById('campaign_outcome').value = outcome;
            document.getElementById('campaign_comments').value = comments;
            Show('div_campaign');
        }

        function SaveCampaign() {
            var command = Value('campaign_command');
            var args = [Value('campaign_seq_no'), Value('campaign_date'), Value('campaign_init'),
                Value('campaign_outcome'), Value('campaign_comments')];
            CallServer(command + ':' + args.join('\t'), command);
        }

        function SaveQuickInspection() {
            var args = [Value('TextBox_Date'), Value('TextBox_Init'), document.getElementById('qi_home').checked ? '1' : '0',
                Value('DropDownList_InspecSiteType'), Value('DropDownList_InspecInfectType'), Value('qi_sewer'),
                Value('DropDownList_CombatType'), Value('qi_amount'), Value('DropDownList_CombatTypeTrap'),
                Value('DropDownList_ExamType'), document.getElementById('qi_close').checked ? '1' : '0'];
            CallServer('GetSaveQuickInspection:' + args.join('\t'), 'GetSaveQuickInspection');
        }

        // Enter in a search field searches; elsewhere it does not post the page
        document.onkeydown = function (e) {
            if (e.keyCode == 13 && e.target.tagName == 'INPUT') {
                if (document.getElementById('div_search').contains(e.target)) GetList(orderBy);
                return false;
            }
        };
    </script>
</head>
<body>
    <h1>Kampagne</h1>
    <p><a href="Rotte_start.aspx">Tilbage til forsiden</a></p>
    <form id="form1" runat="server">
        <div id="div_progVers" runat="server"></div>

        <fieldset id="div_search">
            <legend>Kampagne i landzonen</legend>
            År: <asp:TextBox ID="TextBox_Year" runat="server" Width="50px" />
            <asp:DropDownList ID="DropDownList_Period" runat="server">
                <asp:ListItem Value="Forår" Text="Forår" />
                <asp:ListItem Value="Efterår" Text="Efterår" />
            </asp:DropDownList>
            <asp:DropDownList ID="DropDownList_Campaign" runat="server">
                <asp:ListItem Value="0" Text="Ikke besøgt" />
                <asp:ListItem Value="1" Text="Besøgt" />
            </asp:DropDownList>
            <div style="margin-top:4px;">
                Adresse: <asp:TextBox ID="TextBox_Address" runat="server" />
                Postnr: <asp:TextBox ID="TextBox_Zip" runat="server" Width="50px" />
                By: <asp:TextBox ID="TextBox_Town" runat="server" />
                <input type="button" value="Søg" onclick="GetList(orderBy)" />
            </div>
        </fieldset>

        <div id="div_liste_box" runat="server" style="display:none;">
            <div id="div_adresser" runat="server"></div>
            <div id="div_Button_DisplayMap" runat="server" style="padding-top:4px;">
                Bufferzone: <input type="text" id="map_buffer" value="0" style="width:40px;" /> m
                <input type="button" value="Vis på kort" onclick="ShowMap()" />
            </div>
        </div>

        <div id="div_campaign" class="popup" style="display:none;">
            <b>Kampagnebesøg</b>
            <div id="span_campaignAddress"></div>
            <input type="hidden" id="campaign_command" />
            <input type="hidden" id="campaign_seq_no" />
            <table>
                <tr><td>Besøgsdato:</td><td><input type="text" id="campaign_date" style="width:80px;" /> Initialer: <input type="text" id="campaign_init" style="width:60px;" /></td></tr>
                <tr><td>Resultat:</td><td>
                    <select id="campaign_outcome">
                        <option value="1">Ingen rotter</option>
                        <option value="2">Rotter, bekæmpelse (kvik besøg)</option>
                        <option value="3">Spor af rotter</option>
                    </select></td></tr>
                <tr><td>Bemærkninger:</td><td><input type="text" id="campaign_comments" style="width:300px;" /></td></tr>
            </table>
            <input type="button" value="Gem" onclick="SaveCampaign()" />
            <input type="button" value="Annuller" onclick="Hide('div_campaign')" />
        </div>

        <div id="div_quickInspection" class="popup" style="display:none;">
            <b>Kvik besøg</b>
            <table>
                <tr><td>Besøgsdato:</td><td><asp:TextBox ID="TextBox_Date" runat="server" Width="80px" /> Initialer: <asp:TextBox ID="TextBox_Init" runat="server" Width="60px" /></td></tr>
                <tr><td>Nogen hjemme:</td><td><input type="checkbox" id="qi_home" checked="checked" /></td></tr>
                <tr><td>Observeret:</td><td><asp:DropDownList ID="DropDownList_InspecSiteType" runat="server" /></td></tr>
                <tr><td>Konstateret:</td><td><asp:DropDownList ID="DropDownList_InspecInfectType" runat="server" /></td></tr>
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
                <tr><td>Udlagt i:</td><td><asp:DropDownList ID="DropDownList_CombatTypeTrap" runat="server" /></td></tr>
                <tr><td>Undersøgelse:</td><td><asp:DropDownList ID="DropDownList_ExamType" runat="server" /></td></tr>
                <tr><td>Afslut anmeldelse:</td><td><input type="checkbox" id="qi_close" /></td></tr>
            </table>
            <input type="button" value="Gem" onclick="SaveQuickInspection()" />
            <input type="button" value="Annuller" onclick="Hide('div_quickInspection')" />
        </div>
    </form>
</body>
</html>
