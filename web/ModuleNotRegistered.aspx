<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Rottebekæmpelse</title><link rel="stylesheet" type="text/css" href="Rotte.css" /></head>
<body>
    <h1>Rottebekæmpelse</h1>
    <div class="error">Modulet Rottebekæmpelse er ikke registreret. Kontakt din systemadministrator.</div>
</body>
</html>
