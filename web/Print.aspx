<%@ Page Language="C#" AutoEventWireup="true" Inherits="Print" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Rottebekæmpelse - udskrift</title>
    <link rel="stylesheet" type="text/css" href="Rotte.css" />
    <style type="text/css">
        @media print { #div_printButton { display: none !important; } }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <div id="div_printButton" runat="server" style="display:none;">
            <asp:Button ID="Button_Print" runat="server" Text="Udskriv" OnClick="Button_Print_Click" OnClientClick="window.print();" />
        </div>
        <div id="div_main" runat="server"></div>
    </form>
</body>
</html>
