<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Rottebekæmpelse</title><link rel="stylesheet" type="text/css" href="Rotte.css" /></head>
<body>
    <h1>Rottebekæmpelse</h1>
    <div class="error">Servicen er ikke tilgængelig i øjeblikket. Prøv venligst igen senere.</div>
    <a href="Default.aspx">Til startsiden</a>
</body>
</html>
