<%@ Page Language="C#" AutoEventWireup="true" Inherits="NyAdresse" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Rottebekæmpelse - ny adresse</title>
    <link rel="stylesheet" type="text/css" href="Rotte.css" />
    <script type="text/javascript">
        function CallServer(Command, context) { <%= _callbackstr %>; }
        function CallBackHandler(result, context) { }
        function OnError(message, context) { alert(message); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <a href="Rotte_start.aspx">Tilbage til oversigten</a>
    </form>
</body>
</html>
