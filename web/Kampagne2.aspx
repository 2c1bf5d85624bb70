<%@ Page Language="C#" AutoEventWireup="true" Inherits="Kampagne2" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Rottebekæmpelse - Kampagne</title>
    <link rel="stylesheet" type="text/css" href="Rotte.css" />
    <style type="text/css">
        fieldset { margin-bottom: 6px; }
        .recordCell { float: left; padding: 1px 0 1px 2px; overflow: hidden; white-space: nowrap; }
        .popup { position: absolute; top: 80px; left: 120px; background-color: #ffffff; border: #7f7db9 2px solid; padding: 8px; }
        #div_infoSikring { display: none; position: absolute; background-color: #ffffe1; border: #808080 1px solid; padding: 2px 4px; }
    </style>
    <script type="text/javascript">
        var orderBy = '';

        function CallServer(Command, context) { <%= _callbackstr %>; }

        function CallBackHandler(result, context) {
            if (result.indexOf('ERROR') == 0 || result.indexOf('INFORMATION:') == 0) {
                alert(result);
                return;
            }
            var parts = result.split('\t');
            if (context == 'GetMap') {
                // "SUCCES\t<size>": the selection is kept in the session for the map page
                return;
            }
            if (context == 'GetNewCampaign') {
                // site_seq_no, address, postal code, town, user
                document.getElementById('campaign_site').value = parts[0];
                document.getElementById('span_campaignAddress').innerHTML = parts[1] + ', ' + parts[2] + ' ' + parts[3];
                document.getElementById('campaign_date').value = Today();
                document.getElementById('campaign_init').value = parts[4];
                document.getElementById('campaign_comments').value = '';
                Show('div_campaign');
                return;
            }
            if (context == 'GetNewCampaignMulti') {
                // user, number of addresses
                document.getElementById('span_multiCount').innerHTML = parts[1];
                document.getElementById('TextBox_InitMulti').value = parts[0];
                Show('div_campaignMulti');
                return;
            }
            // GetList, GetCreateCampaign, GetCreateCampaignMulti, GetSaveQuickInspection: "<head text>\t<list>[\t<quick visit>...]"
            document.getElementById('panelHeadText_Adresse').innerHTML = parts[0];
            document.getElementById('div_adresser').innerHTML = parts[1];
            document.getElementById('div_liste_box').style.display = 'block';
            if (context == 'GetCreateCampaign') {
                Hide('div_campaign');
                if (parts[2] == '1') {
                    document.getElementById('TextBox_Date').value = parts[3];
                    document.getElementById('TextBox_Init').value = parts[4];
                    Show('div_quickInspection');
                }
            }
            if (context == 'GetCreateCampaignMulti') Hide('div_campaignMulti');
            if (context == 'GetSaveQuickInspection') Hide('div_quickInspection');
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
            var args = [Value('TextBox_TerminalDate'), Value('DropDownList_Color'), Value('DropDownList_Sikring'),
                Value('TextBox_Address'), Value('TextBox_Zip'), Value('TextBox_Town'), Value('DropDownList_District'),
                document.getElementById('CheckBox_ShowAll').checked ? '1' : '0', order];
            CallServer('GetList:' + args.join('\t'), 'GetList');
        }

        function OnMouseOver(row) { row.className = 'recordMark'; }
        function OnMouseOut(row, cssClass) { row.className = cssClass; }

        function ShowInfoSikring(cell, firm) {
            var info = document.getElementById('div_infoSikring');
            var box = cell.getBoundingClientRect();
            info.innerHTML = 'Sikring: ' + firm;
            info.style.left = (box.left + window.pageXOffset) + 'px';
            info.style.top = (box.bottom + window.pageYOffset + 2) + 'px';
            info.style.display = 'block';
        }
        function HideInfoSikring() { Hide('div_infoSikring'); }

        function RowCheckBoxes() {
            var boxes = [];
            var inputs = document.getElementById('div_adresser').getElementsByTagName('input');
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
            if (ids.length == 0) alert('Vælg mindst én adresse i listen.');
            return ids;
        }

        function ChangeCheckBoxStatus(master) {
            var boxes = RowCheckBoxes();
            for (var i = 0; i < boxes.length; i++) boxes[i].checked = master.checked;
        }

        function ShowMap() {
            var ids = CheckedIds();
            if (ids.length > 0) CallServer('GetMap:default\t' + ids.join('\t'), 'GetMap');
        }

        function GetNewCampaign(site_seq_no) { CallServer('GetNewCampaign:' + site_seq_no, 'GetNewCampaign'); }

        function CreateCampaign() {
            var args = [Value('campaign_site'), Value('campaign_date'), Value('campaign_init'),
                Value('campaign_outcome'), Value('campaign_comments')];
            CallServer('GetCreateCampaign:' + args.join('\t'), 'GetCreateCampaign');
        }

        function NewCampaignMulti() {
            var ids = CheckedIds();
            if (ids.length > 0) CallServer('GetNewCampaignMulti:\t' + ids.join('\t'), 'GetNewCampaignMulti');
        }

        function CreateCampaignMulti() {
            var args = [Value('TextBox_DateMulti'), Value('TextBox_InitMulti'), Value('multi_outcome'), Value('multi_comments')];
            CallServer('GetCreateCampaignMulti:' + args.join('\t'), 'GetCreateCampaignMulti');
        }

        function SaveQuickInspection() {
            var args = [Value('TextBox_Date'), Value('TextBox_Init'), document.getElementById('qi_home').checked ? '1' : '0',
                Value('DropDownList_InspecSiteType'), Value('DropDownList_InspecInfectType'), Value('qi_sewer'),
                Value('DropDownList_CombatType'), Value('qi_amount'), Value('DropDownList_CombatTypeTrap'), Value('qi_traps'),
                Value('DropDownList_ExamType'), document.getElementById('qi_close').checked ? '1' : '0',
                Value('DropDownList_InspecInfectCauseType'), document.getElementById('qi_informed').checked ? '1' : '0',
                Value('qi_comments'), Value('DropDownList_IngenRoegproeveAarsag'), Value('qi_depots')];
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
            <legend>Kampagne adresser</legend>
            Rød hvis ikke besøgt siden: <asp:TextBox ID="TextBox_TerminalDate" runat="server" Width="80px" />
            Farve: <asp:DropDownList ID="DropDownList_Color" runat="server">
                <asp:ListItem Value="both" Text="Begge" />
                <asp:ListItem Value="r" Text="Rød" />
                <asp:ListItem Value="g" Text="Grøn" />
            </asp:DropDownList>
            Sikring: <asp:DropDownList ID="DropDownList_Sikring" runat="server">
                <asp:ListItem Value="both" Text="Alle" />
                <asp:ListItem Value="y" Text="Ja" />
                <asp:ListItem Value="n" Text="Nej" />
            </asp:DropDownList>
            Distrikt: <asp:DropDownList ID="DropDownList_District" runat="server" />
            <div style="margin-top:4px;">
                Adresse: <asp:TextBox ID="TextBox_Address" runat="server" />
                Postnr: <asp:TextBox ID="TextBox_Zip" runat="server" Width="50px" />
                By: <asp:TextBox ID="TextBox_Town" runat="server" />
                <asp:CheckBox ID="CheckBox_ShowAll" runat="server" Text="Vis alle" />
                <input type="button" value="Søg" onclick="GetList(orderBy)" />
            </div>
        </fieldset>

        <div id="div_liste_box" runat="server" style="display:none;">
            <div id="panelHeadText_Adresse" runat="server" class="labelReadOnly" style="padding-bottom:4px;"></div>
            <div id="div_adresser" runat="server"></div>
            <div style="padding-top:4px;">
                Markerede:
                <input type="button" value="Registrér kampagnebesøg" onclick="NewCampaignMulti()" />
                <div id="div_Button_DisplayMap" runat="server" style="display:inline;"><input type="button" value="Vis på kort" onclick="ShowMap()" /></div>
                <a id="ListLink" runat="server" target="_blank">Hent listen som tekstfil</a>
            </div>
        </div>

        <div id="div_campaign" class="popup" style="display:none;">
            <b>Kampagnebesøg</b>
            <div id="span_campaignAddress"></div>
            <input type="hidden" id="campaign_site" />
            <table>
                <tr><td>Besøgsdato:</td><td><input type="text" id="campaign_date" style="width:80px;" /> Initialer: <input type="text" id="campaign_init" style="width:60px;" /></td></tr>
                <tr><td>Resultat:</td><td>
                    <select id="campaign_outcome">
                        <option value="1">Ingen rotter</option>
                        <option value="2">Rotter, bekæmpelse (kvik besøg)</option>
                        <option value="3">Spor af rotter (kvik besøg)</option>
                    </select></td></tr>
                <tr><td>Bemærkninger:</td><td><input type="text" id="campaign_comments" style="width:300px;" /></td></tr>
            </table>
            <input type="button" value="Gem" onclick="CreateCampaign()" />
            <input type="button" value="Annuller" onclick="Hide('div_campaign')" />
        </div>

        <div id="div_campaignMulti" class="popup" style="display:none;">
            <b>Kampagnebesøg på <span id="span_multiCount"></span> markerede adresser</b>
            <table>
                <tr><td>Besøgsdato:</td><td><asp:TextBox ID="TextBox_DateMulti" runat="server" Width="80px" /> Initialer: <asp:TextBox ID="TextBox_InitMulti" runat="server" Width="60px" /></td></tr>
                <tr><td>Resultat:</td><td>
                    <select id="multi_outcome">
                        <option value="1">Ingen rotter</option>
                        <option value="2">Rotter, bekæmpelse</option>
                        <option value="3">Spor af rotter</option>
                    </select></td></tr>
                <tr><td>Bemærkninger:</td><td><input type="text" id="multi_comments" style="width:300px;" /></td></tr>
            </table>
            <input type="button" value="Gem" onclick="CreateCampaignMulti()" />
            <input type="button" value="Annuller" onclick="Hide('div_campaignMulti')" />
        </div>

        <div id="div_quickInspection" class="popup" style="display:none;">
            <b>Kvik besøg</b>
            <table>
                <tr><td>Besøgsdato:</td><td><asp:TextBox ID="TextBox_Date" runat="server" Width="80px" /> Initialer: <asp:TextBox ID="TextBox_Init" runat="server" Width="60px" /></td></tr>
                <tr><td>Nogen hjemme:</td><td><input type="checkbox" id="qi_home" checked="checked" /></td></tr>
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
            <input type="button" value="Annuller" onclick="Hide('div_quickInspection')" />
        </div>

        <div id="div_infoSikring"></div>
    </form>
</body>
</html>
