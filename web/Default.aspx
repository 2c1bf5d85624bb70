<%@ Page Language="C#" AutoEventWireup="true" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" />
    <title>Rottebekæmpelse</title>
    <link rel="stylesheet" type="text/css" href="Rotte.css" />
</head>
<body>
    <form id="form1" runat="server">
        <h1>Rottebekæmpelse</h1>
        <div id="div_progVers" runat="server"></div>
        <div id="div_error" runat="server" class="error" style="display:none;"></div>
        <div id="div_info" runat="server" class="info" style="display:none;">Integration til den fællesoffentlige rottedatabase er slået til.</div>
        <div id="div_main" runat="server">
            <div>Brugernavn: <asp:TextBox ID="tb_username" runat="server" /></div>
            <div>Adgangskode: <asp:TextBox ID="tb_password" runat="server" TextMode="Password" /></div>
            <asp:Button ID="btn_login" runat="server" Text="Log på" OnClick="btn_login_Click" />
            <div id="div_unknownUser" runat="server" class="error" style="display:none;"></div>
            <div id="div_googleMapsButton" runat="server"></div>
            <asp:HiddenField ID="HiddenField_MapSizeProcent" runat="server" />
        </div>
        <div>Forbundet til: <span id="div_connectedTo" runat="server"></span></div>
    </form>
</body>
</html>
