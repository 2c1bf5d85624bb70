/*
 * Renders a printable HTML view of one or more reports whose site and report ids were placed in
 * session, and records when they were printed. Page_Load picks which web service to call. Then, on
 * the first plain request only, it reads printOption and fills div_main with either a detailed
 * layout (GetTotalReport) or a visit-table layout (GetTotalInspec). Each per-report builder
 * composes SQL through the GetSql_* methods and sends it with a hash through GetDataFromService.
 * It then turns each returned row's ItemArray into markup with a Create*Record method whose
 * indices follow that query's column order. The print button's postback sends one UPDATE for all
 * session report ids through SetDataToService.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Web.SessionState;

/// <summary>
/// Implementing IRequiresSessionState gives the page read and write access to session state, which
/// Page_Load and Button_Print_Click both read the print selection from.
/// </summary>
public class Print : System.Web.UI.Page, IRequiresSessionState
{
    protected System.Web.UI.WebControls.Button Button_Print;
    protected System.Web.UI.HtmlControls.HtmlGenericControl div_printButton;
    protected System.Web.UI.HtmlControls.HtmlGenericControl div_main;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    /// <summary>
    /// Selects the substitute service instead of the main one. It starts as false in each new page
    /// instance and is set in Page_Load, before GetDataFromService or SetDataToService can run.
    /// </summary>
    private bool useWsSubstitude;
    /// <summary>
    /// Both service proxies are created with every page instance, whichever one useWsSubstitude
    /// selects. Only this one receives the Signing policy in Page_Load.
    /// </summary>
    private WebReference.Service_GeoEnvironWse webService = new WebReference.Service_GeoEnvironWse();
    private WsGESubstitute.Service_Substitute wsSubstitute = new WsGESubstitute.Service_Substitute();
    /// <summary>
    /// Read once when the type is first used and shared by all requests. It is appended to every
    /// SQL string before hashing, so a type that is already loaded does not see later edits to the
    /// setting.
    /// </summary>
    private static string secret = ConfigurationManager.AppSettings["SharedSecret"];
    
    public Print()
    {
    }
    
    /// <summary>
    /// Returns the lowercase hex MD5 of the input with the shared secret appended. Callers hash
    /// each SQL string exactly as they then send it, so the SQL must be final before this is
    /// called.
    /// </summary>
    private static string GetMd5Hash(string input)
    {
        byte[] hashBytes;
        System.Security.Cryptography.MD5 md5Hasher = System.Security.Cryptography.MD5.Create();
        // Encoding.ASCII turns every non-ASCII character into '?', so text such as the ø inside
        // the visit query is hashed as '?'.
        hashBytes = md5Hasher.ComputeHash(System.Text.Encoding.ASCII.GetBytes((input + secret)));
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; (i < hashBytes.Length); i = (i + 1))
        {
            // Format "x2" writes two lowercase hex digits per byte and keeps leading zeros, so the
            // 16 MD5 bytes yield 32 characters.
            sb.Append(hashBytes[i].ToString("x2"));
        }
        return sb.ToString();
    }
    
    /// <summary>
    /// Every id that is spliced into a query here goes through this method, so the SQL text only
    /// ever receives a canonical integer or the literal NULL in that position.
    /// </summary>
    private static string SqlNumber(string value)
    {
        long number;
        // NumberStyles.Integer allows surrounding whitespace and a leading sign, so " 42" becomes
        // "42" and "-7" stays "-7". "12a", null, or a value beyond the long range fails to parse.
        if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
        {
            return number.ToString(CultureInfo.InvariantCulture);
        }
        // Under standard SQL comparison rules, "= NULL" matches nothing, so a query built with
        // this returns no rows.
        return "NULL";
    }
    
    /// <summary>
    /// Runs a SELECT through whichever service useWsSubstitude selects and returns its DataSet.
    /// Every caller here reads only Tables[0].
    /// </summary>
    private System.Data.DataSet GetDataFromService(string sql, string hash)
    {
        try
        {
            if (useWsSubstitude)
            {
                return wsSubstitute.Get(sql, hash);
            }
            else
            {
                return webService.Get(sql, hash);
            }
        }
        catch
        {
            // Any exception from the service ends up here. Outside a callback, Response.Redirect
            // with only a URL ends the current response, so the user lands on the unavailable
            // page. During a callback the redirect is skipped and the ArgumentException with its
            // user-facing message reaches the caller.
            if (!IsCallback)
            {
                Response.Redirect("~/ServiceNotAvailable.aspx");
            }
            throw new ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere.");
        }
    }
    
    /// <summary>
    /// Uses the same service routing and failure handling as GetDataFromService, but for statements
    /// that change data. The int from the service's Set is passed back unchanged.
    /// </summary>
    private int SetDataToService(string sql, string hash)
    {
        try
        {
            if (useWsSubstitude)
            {
                return wsSubstitute.Set(sql, hash);
            }
            else
            {
                return webService.Set(sql, hash);
            }
        }
        catch
        {
            if (!IsCallback)
            {
                Response.Redirect("~/ServiceNotAvailable.aspx");
            }
            throw new ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere.");
        }
    }
    
    /// <summary>
    /// Groups characters in threes from the right with '.' by walking the string backwards, where i
    /// counts characters already placed. For "1234567", a dot follows "567" and another follows
    /// "234", giving "1.234.567". "123" stays "123", because j is 0 when i reaches 2.
    /// </summary>
    private string CreateDotRepresentation(string number)
    {
        string result = "";
        int i = 0;
        for (int j = (number.Length - 1); (j >= 0); j = (j - 1))
        {
            result = (number[j] + result);
            // The j > 0 test stops a dot from being put in front of the first character when the
            // length is a multiple of three.
            if ((((i % 3) == 2) 
                        && (j > 0)))
            {
                result = ("." + result);
            }
            i = (i + 1);
        }
        return result;
    }
    
    /// <summary>
    /// Indices follow GetSql_select_site's column order. Indices 0–3, 8, 9, 11 and 12 fill the left
    /// label column, 4–7 fill the right one, and the comment at 10 comes last in its own wider
    /// table.
    /// </summary>
    private string CreateSiteRecord(object[] parms)
    {
        // Index 11 is the securing-firm column, which its query turns into '' when none applies. A
        // database null also gives "" through ToString. The test reads the raw value before
        // Common's helpers touch the array. With firm "X" the cell reads "Ja, X"; with none it
        // reads "Nej".
        if ((parms[11].ToString().Length > 0))
        {
            parms[11] = ("Ja, " + parms[11]);
        }
        else
        {
            parms[11] = "Nej";
        }
        // Both Common helpers take the array by ref and run before any value is concatenated into
        // markup. Every Create*Record method that receives row data repeats this same pair of
        // calls.
        Common.FillEmptyCells(ref parms);
        Common.ConvertExtraHTMLTagsFromData(ref parms);
        // Row values are concatenated straight into fixed-width table markup. Each row adds up to
        // 620 px (110+250+80+180), the same total as the report, note and visit records and the
        // visit list table.
        return "<table style=\"font-weight:bold;\" cellpadding=\"0\" cellspacing=\"0\"><tr><td style=\"height:24px;\">Adresse</td></tr></table>" +
               "<table cellpadding=\"0\" cellspacing=\"0\"><tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Adgangsadresse:</td><td class=\"printText\" style=\"width:250px; height: 20px;\">" +
               parms[0].ToString() +
               "</td><td class=\"printLabel\" style=\"width:80px; height: 20px;\">BBR zone:</td><td class=\"printText\" style=\"width:180px; height: 20px;\">" +
               parms[4].ToString() +
               "</td></tr><tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Ejendomsadresse:</td><td class=\"printText\" style=\"width:250px; height: 20px;\">" +
               parms[1].ToString() +
               "</td><td class=\"printLabel\" style=\"width:80px; height: 20px;\">- benyttelse:</td><td class=\"printText\" style=\"width:180px; height: 20px;\">" +
               parms[5].ToString() +
               "</td></tr><tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Postnr/by:</td><td class=\"printText\" style=\"width:250px; height: 20px;\">" +
               parms[2].ToString() +
               "</td><td class=\"printLabel\" style=\"width:80px; height: 20px;\">- afløb:</td><td class=\"printText\" style=\"width:180px; height: 20px;\">" +
               parms[6].ToString() +
               "</td></tr><tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Ejendomsnr:</td><td class=\"printText\" style=\"width:250px; height: 20px;\">" +
               parms[3].ToString() +
               "</td><td class=\"printLabel\" style=\"width:80px; height: 20px;\">Benyttelse:</td><td class=\"printText\" style=\"width:180px; height: 20px;\">" +
               parms[7].ToString() +
               "</td></tr><tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Distrikt:</td><td class=\"printText\" style=\"width:250px; height: 20px;\">" +
               parms[8].ToString() +
               "</td><td class=\"printLabel\" style=\"width:80px; height: 20px;\">&nbsp;</td><td style=\"width:180px; height: 20px;\">&nbsp;</td></tr>" +
               "<tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Firma:</td><td class=\"printText\" style=\"width:250px; height: 20px;\">" +
               parms[9].ToString() +
               "</td><td class=\"printLabel\" style=\"width:80px; height: 20px;\">&nbsp;</td><td style=\"width:180px; height: 20px;\">&nbsp;</td></tr>" +
               "<tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Aktiv sikring:</td><td class=\"printText\" style=\"width:250px; height: 20px;\">" +
               parms[11].ToString() +
               "</td><td class=\"printLabel\" style=\"width:80px; height: 20px;\">&nbsp;</td><td style=\"width:180px; height: 20px;\">&nbsp;</td></tr>" +
               "<tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Ejendomstype:</td><td class=\"printText\" style=\"width:250px; height: 20px;\">" +
               parms[12].ToString() +
               "</td><td class=\"printLabel\" style=\"width:80px; height: 20px;\">&nbsp;</td><td style=\"width:180px; height: 20px;\">&nbsp;</td></tr></table>" +
               "<table cellpadding=\"0\" cellspacing=\"0\"><tr><td valign=\"top\" class=\"printLabel\" style=\"width:110px; height: 20px;\">Bemærkning:</td><td class=\"printText\" style=\"width:510px; height: 20px;\">" +
               parms[10].ToString() +
               "</td></tr></table>";
    }
    
    /// <summary>
    /// Indices follow GetSql_select_ver_report. Index 0 is the report number, 1 and 2 are the date
    /// and time already formatted by SQL CONVERT, and 4 and 5 are the reporter kind and closed flag
    /// already turned into words by its CASE expressions.
    /// </summary>
    private string CreateVerReportRecord(object[] parms)
    {
        Common.FillEmptyCells(ref parms);
        Common.ConvertExtraHTMLTagsFromData(ref parms);
        // The report number is printed through CreateDotRepresentation after the Common helpers
        // have run, so 1234567 appears as 1.234.567.
        return "<table style=\"font-weight:bold;\" cellpadding=\"0\" cellspacing=\"0\"><tr><td style=\"height:10px;\"></td></tr><tr><td style=\"height:24px;\">Anmeldelse</td></tr></table>" +
               "<table cellpadding=\"0\" cellspacing=\"0\"><tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Anmeld.nr.:</td><td class=\"printText\" style=\"width:80px; height: 20px;\">" +
               CreateDotRepresentation(parms[0].ToString()) +
               "</td></tr></table><table cellpadding=\"0\" cellspacing=\"0\"><tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Dato:</td><td class=\"printText\" style=\"width:80px; height: 20px;\">" +
               parms[1].ToString() +
               "</td><td class=\"printLabel\" style=\"width:26px; height: 20px;\">Tid:</td><td class=\"printText\" style=\"width:50px; height: 20px;\">" +
               parms[2].ToString() +
               "</td><td class=\"printLabel\" style=\"width:26px; height: 20px;\">Init:</td><td class=\"printText\" style=\"width:68px; height: 20px;\">" +
               parms[3].ToString() +
               "</td><td class=\"printLabel\" style=\"width:90px; height: 20px;\">Anmeldertype:</td><td class=\"printText\" style=\"width:80px; height: 20px;\">" +
               parms[4].ToString() +
               "</td><td class=\"printLabel\" style=\"width:60px; height: 20px;\">Afsluttet:</td><td class=\"printText\" style=\"width:30px; height: 20px;\">" +
               parms[5].ToString() +
               "</td></tr></table><table cellpadding=\"0\" cellspacing=\"0\"><tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Type:</td><td class=\"printText\" style=\"width:250px; height: 20px;\">" +
               parms[6].ToString() +
               "</td><td class=\"printLabel\" style=\"width:80px; height: 20px;\">Anmelder:</td><td class=\"printText\" style=\"width:180px; height: 20px;\">" +
               parms[7].ToString() +
               "</td></tr><tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Lokalitet:</td><td class=\"printText\" style=\"width:250px; height: 20px;\">" +
               parms[8].ToString() +
               "</td><td class=\"printLabel\" style=\"width:80px; height: 20px;\">Tlf. / Mobil:</td><td class=\"printText\" style=\"width:180px; height: 20px;\">" +
               parms[9].ToString() +
               "</td></tr></table><table cellpadding=\"0\" cellspacing=\"0\"><tr><td valign=\"top\" style=\"width:360px;\"><table cellpadding=\"0\" cellspacing=\"0\"><tr style=\"padding-top:3px;\">" +
               "<td class=\"printLabel\" valign=\"top\" style=\"width:110px; height: 20px;\">Observeret:</td><td class=\"printText\" valign=\"top\" style=\"width:250px; height: 20px;\">" +
               parms[10].ToString() +
               "</td></tr></table></td><td valign=\"top\" style=\"width:260px;\"><table cellpadding=\"0\" cellspacing=\"0\"><tr><td class=\"printLabel\" style=\"width:80px; height: 20px;\">E-mail:</td><td class=\"printText\" style=\"width:180px; height: 20px;\">" +
               parms[11].ToString() +
               "</td></tr></table><table cellpadding=\"0\" cellspacing=\"0\"><tr><td class=\"printLabel\" style=\"width:190px; height: 20px;\">Vil gerne ringes op inden besøg:</td><td class=\"printText\" style=\"width:70px; height: 20px;\">" +
               parms[12].ToString() +
               "</td></tr></table><table cellpadding=\"0\" cellspacing=\"0\"><tr><td class=\"printLabel\" style=\"width:80px; height: 20px;\">Besøgsdato:</td><td class=\"printText\" style=\"width:180px; height: 20px;\">" +
               parms[13].ToString() +
               "</td></tr><tr><td class=\"printLabel\" style=\"width:80px; height: 20px;\">Tidspunkt:</td><td class=\"printText\" style=\"width:180px; height: 20px;\">" +
               parms[14].ToString() +
               "</td></tr></table></td></tr></table>";
    }
    
    /// <summary>
    /// Indices follow GetSql_select_ver_report_note: note date, note title, note text.
    /// GetSingleReport calls this once per note row, and each call produces its own headed block.
    /// </summary>
    private string CreateVerReportNoteRecord(object[] parms)
    {
        Common.FillEmptyCells(ref parms);
        Common.ConvertExtraHTMLTagsFromData(ref parms);
        return "<table style=\"font-weight:bold;\" cellpadding=\"0\" cellspacing=\"0\"><tr><td style=\"height:10px;\"></td></tr><tr><td style=\"height:24px;\">Note</td></tr></table>" +
               "<table cellpadding=\"0\" cellspacing=\"0\"><tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Dato:</td><td class=\"printText\" style=\"width:130px; height: 20px;\">" +
               parms[0].ToString() +
               "</td><td class=\"printLabel\" style=\"width:40px; height: 20px;\">Type:</td><td class=\"printText\" style=\"width:340px; height: 20px;\">" +
               parms[1].ToString() +
               "</td></tr></table><table cellpadding=\"0\" cellspacing=\"0\"><tr style=\"padding-top:3px;\"><td class=\"printLabel\" valign=\"top\" style=\"width:110px; height: 20px;\">Notetekst:</td><td class=\"printText\" valign=\"top\" style=\"width:510px; height: 20px;\">" +
               parms[2].ToString() +
               "</td></tr></table>";
    }
    
    /// <summary>
    /// Laid out as a two-column grid: 110 px labels beside 250 px values on the left, and 170 px
    /// labels beside 90 px values on the right. The two reason rows at 15 and 16 use COLSPAN=3 to
    /// fill the 510 px beside their label.
    /// </summary>
    private string CreateVerInspecRecord(object[] parms, int visit_no)
    {
        Common.FillEmptyCells(ref parms);
        Common.ConvertExtraHTMLTagsFromData(ref parms);
        // Indices follow GetSql_select_ver_inspec, but the print order differs from the index
        // order. Index 0 is the visit id and is not printed; the caller computes visit_no.
        return "<table style=\"font-weight:bold;\" cellpadding=\"0\" cellspacing=\"0\"><tr><td style=\"height:10px;\"></td></tr><tr><td style=\"height:24px;\">Besøg&nbsp;</td><td style=\"height:24px;\">" +
               visit_no.ToString() +
               "</td></tr></table><table cellpadding=\"0\" cellspacing=\"0\"><tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Dato:</td><td class=\"printText\" style=\"width:80px; height: 20px;\">" +
               parms[1].ToString() +
               "</td><td class=\"printLabel\" style=\"width:26px; height: 20px;\">Tid:</td><td class=\"printText\" style=\"width:50px; height: 20px;\">" +
               parms[2].ToString() +
               "</td><td class=\"printLabel\" style=\"width:26px; height: 20px;\">Init:</td><td class=\"printText\" style=\"width:68px; height: 20px;\">" +
               parms[6].ToString() +
               "</td><td class=\"printLabel\" style=\"width:80px; height: 20px;\">Udført:</td><td class=\"printText\" style=\"width:90px; height: 20px;\">" +
               parms[3].ToString() +
               "</td><td class=\"printLabel\" style=\"width:60px; height: 20px;\">Hjemme:</td><td class=\"printText\" style=\"width:30px; height: 20px;\">" +
               parms[4].ToString() +
               "</td></tr></table><table cellpadding=\"0\" cellspacing=\"0\"><tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Type:</td><td class=\"printText\" style=\"width:250px; height: 20px;\">" +
               parms[5].ToString() +
               "</td><td class=\"printLabel\" style=\"width:170px; height: 20px;\">Skriftlig vejledning givet:</td><td class=\"printText\" style=\"width:90px; height: 20px;\">" +
               parms[8].ToString() +
               "</td></tr><tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Lokalitetssted:</td><td class=\"printText\" style=\"width:250px; height: 20px;\">" +
               parms[7].ToString() +
               "</td><td class=\"printLabel\" style=\"width:170px; height: 20px;\">Varsling om påbud ønskes:</td><td class=\"printText\" style=\"width:90px; height: 20px;\">" +
               parms[10].ToString() +
               "</td></tr><tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Befængt:</td><td class=\"printText\" style=\"width:250px; height: 20px;\">" +
               parms[9].ToString() +
               "</td><td class=\"printLabel\" style=\"width:170px; height: 20px;\">Kloak defekt:</td><td class=\"printText\" style=\"width:90px; height: 20px;\">" +
               parms[11].ToString() +
               "</td></tr><tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Årsag:</td><td class=\"printText\" style=\"width:250px; height: 20px;\">" +
               parms[13].ToString() +
               "</td><td class=\"printLabel\" style=\"width:170px; height: 20px;\">Beboer informeret om gift:</td><td class=\"printText\" style=\"width:90px; height: 20px;\">" +
               parms[14].ToString() +
               "</td></tr><tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Ingen bekæmp.:</td><td COLSPAN=3 class=\"printText\" style=\"width:510px; height: 20px;\">" +
               parms[15].ToString() +
               "</td></tr><tr><td class=\"printLabel\" style=\"width:110px; height: 20px;\">Ingen røgprøve:</td><td COLSPAN=3 class=\"printText\" style=\"width:510px; height: 20px;\">" +
               parms[16].ToString() +
               "</td></tr></table><table cellpadding=\"0\" cellspacing=\"0\"><tr style=\"padding-top:3px;\"><td class=\"printLabel\" valign=\"top\" style=\"width:110px; height: 20px;\">Bemærkning:</td><td class=\"printText\" valign=\"top\" style=\"width:510px; height: 20px;\">" +
               parms[12].ToString() +
               "</td></tr></table>";
    }
    
    /// <summary>
    /// Opens a bordered 620 px table and writes a seven-column header. CreateVerInspecListRecord
    /// and CreateVerInspecListEmptyRecord each emit exactly seven cells to match, and
    /// CreateVerInspecListEndRecord closes the table. The literal is split mid-word, but the pieces
    /// join into one string.
    /// </summary>
    private string CreateVerInspecListBeginRecord()
    {
        return "<table style=\"font-weight:bold;\" cellpadding=\"0\" cellspacing=\"0\"><tr><td style=\"height:1" +
               "0px;\"></td></tr><tr><td style=\"height:24px;\">Besøg</td></tr></table><table style=\"width:620px" +
               ";\" cellpadding=\"4\" cellspacing=\"0\" border=\"1\"><tr class=\"printLabel\" style=\"font-weight:bo" +
               "ld;\"><td>Dato</td><td>Init</td><td>Befængt</td><td>Lokalitet</td><td>Hjemme</td><td>Bekæmpelsesmi" +
               "ddel</td><td>Mængde</td></tr>";
    }
    
    /// <summary>
    /// Emits one row per visit, taking visit indices 1, 6, 9, 7 and 4 in header order, then the
    /// combat name and amount cells that GetSingleInspec built. Those two strings are inserted as
    /// given and may contain &lt;br /&gt; separators.
    /// </summary>
    private string CreateVerInspecListRecord(object[] parms, string combatName, string combatAmount)
    {
        Common.FillEmptyCells(ref parms);
        Common.ConvertExtraHTMLTagsFromData(ref parms);
        return "<tr class=\"printText\" style=\"height:40px;\"><td>" +
               parms[1].ToString() + "</td><td>" +
               parms[6].ToString() + "</td><td>" +
               parms[9].ToString() + "</td><td>" +
               parms[7].ToString() + "</td><td>" +
               parms[4].ToString() + "</td><td>" +
               combatName + "</td><td>" +
               combatAmount + "</td></tr>";
    }
    
    /// <summary>
    /// Seven blank cells at the same 40 px height as a data row.
    /// </summary>
    private string CreateVerInspecListEmptyRecord()
    {
        return "<tr class=\"printText\" style=\"height:40px;\"><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td>" +
               "<td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td></tr>";
    }
    
    /// <summary>
    /// Closes the table opened by CreateVerInspecListBeginRecord. GetSingleInspec appends it after
    /// the last visit row.
    /// </summary>
    private string CreateVerInspecListEndRecord()
    {
        return "</table>";
    }
    
    /// <summary>
    /// Indices follow GetSql_select_ver_combat: combat type name, amount, depot flag already
    /// Ja/Nej, depot count, trap type, trap count, comment. Every row starts with an empty spacer
    /// cell indention px wide, which shifts the whole block right under its visit.
    /// </summary>
    private string CreateVerCombatRecord(object[] parms, int indention)
    {
        // Indentation outside 0..70 px falls back to 20; its one caller passes 20.
        if (((indention > 70) 
                    || (indention < 0)))
        {
            // For example, 80 or -5 becomes 20, while the bounds 0 and 70 themselves are kept.
            indention = 20;
        }
        Common.FillEmptyCells(ref parms);
        Common.ConvertExtraHTMLTagsFromData(ref parms);
        return "<table style=\"font-weight:bold;\" cellpadding=\"0\" cellspacing=\"0\"><tr><td style=\"height:10px;\"></td><td style=\"height:10px;\"></td></tr><tr><td style=\"width:" +
               indention.ToString() +
               "px; height:24px;\">&nbsp;</td><td style=\"height:24px;\">Bekæmpelse</td></tr></table><table cellpadding=\"0\" cellspacing=\"0\"><tr><td style=\"width:" +
               indention.ToString() +
               "px; height:20px;\">&nbsp;</td><td class=\"printLabel\" style=\"width:130px; height: 20px;\">Bekæmpelsesmiddel:</td><td class=\"printText\" style=\"width:230px; height: 20px;\">" +
               parms[0].ToString() +
               "</td><td class=\"printLabel\" style=\"width:90px; height: 20px;\">Mængde (kg.):</td><td class=\"printText\" style=\"width:100px; height: 20px;\">" +
               parms[1].ToString() +
               "</td></tr><tr><td style=\"width:" +
               indention.ToString() +
               "px; height:20px;\">&nbsp;</td><td class=\"printLabel\" style=\"width:130px; height: 20px;\">Giftdepot:</td><td class=\"printText\" style=\"width:230px; height: 20px;\">" +
               parms[2].ToString() +
               "</td><td class=\"printLabel\" style=\"width:90px; height: 20px;\">Antal depoter:</td><td class=\"printText\" style=\"width:100px; height: 20px;\">" +
               parms[3].ToString() +
               "</td></tr><tr><td style=\"width:" +
               indention.ToString() +
               "px; height:20px;\">&nbsp;</td><td class=\"printLabel\" style=\"width:130px; height: 20px;\">Fældetype:</td><td class=\"printText\" style=\"width:230px; height: 20px;\">" +
               parms[4].ToString() +
               "</td><td class=\"printLabel\" style=\"width:90px; height: 20px;\">Antal fælder:</td><td class=\"printText\" style=\"width:100px; height: 20px;\">" +
               parms[5].ToString() +
               "</td></tr></table><table cellpadding=\"0\" cellspacing=\"0\"><tr style=\"padding-top:3px;\"><td style=\"width:" +
               indention.ToString() +
               "px; height:20px;\">&nbsp;</td><td class=\"printLabel\" valign=\"top\" style=\"width:130px; height: 20px;\">Bemærkning:</td><td class=\"printText\" valign=\"top\" style=\"width:420px; height: 20px;\">" +
               parms[6].ToString() +
               "</td></tr></table>";
    }
    
    /// <summary>
    /// Prints the exam type name from index 0 of GetSql_select_ver_exam under its visit, behind a
    /// spacer cell. The rule for indention values outside 0 to 70 is the same as in
    /// CreateVerCombatRecord.
    /// </summary>
    private string CreateVerExamRecord(object[] parms, int indention)
    {
        if (((indention > 70) 
                    || (indention < 0)))
        {
            indention = 20;
        }
        Common.FillEmptyCells(ref parms);
        Common.ConvertExtraHTMLTagsFromData(ref parms);
        return "<table cellpadding=\"0\" cellspacing=\"0\"><tr><td style=\"height:10px;\"></td><td style=\"height:10px;\"></td><td style=\"height:10px;\"></td></tr><tr><td style=\"width:" +
               indention.ToString() +
               "px; height:20px;\">&nbsp;</td><td style=\"width:130px; height:20px; font-weight:bold;\">Undersøgelse:</td><td class=\"printText\" style=\"width:420px; height:20px;\">" +
               parms[0].ToString() +
               "</td></tr></table>";
    }
    
    /// <summary>
    /// The empty 40 px div carries CSS page-break-after, which pushes what follows onto a new
    /// printed page. The total builders insert it only between reports, never after the last one.
    /// </summary>
    private string CreatePageBreak()
    {
        return "<div style=\"page-break-after:always; height:40px;\"></div>";
    }
    
    /// <summary>
    /// Builds the detailed layout for one report: site block, report block, all notes, then each
    /// visit followed directly by its combat rows and exam rows. It makes 4 + 2×visits service
    /// calls, each with its own hash. Rows[0] throws on an empty result, so an id with no site or
    /// report row, including one that SqlNumber turned into NULL, throws out of Page_Load.
    /// </summary>
    private string GetSingleReport(string site_seq_no, string report_seq_no)
    {
        string sql = this.GetSql_select_site(site_seq_no);
        System.Data.DataSet data = this.GetDataFromService(sql, GetMd5Hash(sql));
        object[] parms = data.Tables[0].Rows[0].ItemArray;
        string sql_report = this.GetSql_select_ver_report(report_seq_no);
        System.Data.DataSet data_report = this.GetDataFromService(sql_report, GetMd5Hash(sql_report));
        object[] parms_report = data_report.Tables[0].Rows[0].ItemArray;
        // The report row and each child row pass through ConvertExtraHTMLTagsFromData here and
        // again inside their Create*Record method. The site row passes through it only inside
        // CreateSiteRecord.
        Common.ConvertExtraHTMLTagsFromData(ref parms_report);
        string sql_note = this.GetSql_select_ver_report_note(report_seq_no);
        System.Data.DataSet data_note = this.GetDataFromService(sql_note, GetMd5Hash(sql_note));
        System.Text.StringBuilder NoteReports = new System.Text.StringBuilder();
        for (int r = 0; (r < data_note.Tables[0].Rows.Count); r = (r + 1))
        {
            object[] parms_note = data_note.Tables[0].Rows[r].ItemArray;
            Common.ConvertExtraHTMLTagsFromData(ref parms_note);
            NoteReports.Append(CreateVerReportNoteRecord(parms_note));
        }
        string sql_inspec = this.GetSql_select_ver_inspec(report_seq_no);
        System.Data.DataSet data_inspec = this.GetDataFromService(sql_inspec, GetMd5Hash(sql_inspec));
        // Visits arrive newest first, so numbering starts at the row count and counts down. With
        // three visits the headings read 3, 2, 1, and the oldest visit is number 1.
        int visit_no = data_inspec.Tables[0].Rows.Count;
        System.Text.StringBuilder InspecReport = new System.Text.StringBuilder();
        for (int j = 0; (j < data_inspec.Tables[0].Rows.Count); j = (j + 1))
        {
            object[] parms_inspec = data_inspec.Tables[0].Rows[j].ItemArray;
            Common.ConvertExtraHTMLTagsFromData(ref parms_inspec);
            // The visit id in parms_inspec[0] keys the combat and exam queries below and passes
            // through SqlNumber there.
            InspecReport.Append(CreateVerInspecRecord(parms_inspec, visit_no));
            string sql_combat = this.GetSql_select_ver_combat(parms_inspec[0].ToString());
            System.Data.DataSet data_combat = this.GetDataFromService(sql_combat, GetMd5Hash(sql_combat));
            for (int k = 0; (k < data_combat.Tables[0].Rows.Count); k = (k + 1))
            {
                object[] parms_combat = data_combat.Tables[0].Rows[k].ItemArray;
                Common.ConvertExtraHTMLTagsFromData(ref parms_combat);
                // The fixed indent of 20 is inside the accepted range, so CreateVerCombatRecord's
                // fallback is not used from here.
                InspecReport.Append(CreateVerCombatRecord(parms_combat, 20));
            }
            string sql_exam = this.GetSql_select_ver_exam(parms_inspec[0].ToString());
            System.Data.DataSet data_exam = this.GetDataFromService(sql_exam, GetMd5Hash(sql_exam));
            for (int l = 0; (l < data_exam.Tables[0].Rows.Count); l = (l + 1))
            {
                object[] parms_exam = data_exam.Tables[0].Rows[l].ItemArray;
                Common.ConvertExtraHTMLTagsFromData(ref parms_exam);
                InspecReport.Append(CreateVerExamRecord(parms_exam, 20));
            }
            visit_no = (visit_no - 1);
        }
        // The site row is consumed only here. The four parts are joined in print order with no
        // extra markup between them.
        return (CreateSiteRecord(parms) 
                    + (CreateVerReportRecord(parms_report) 
                    + (NoteReports.ToString() + InspecReport.ToString())));
    }

    /// <summary>
    /// Session holds two parallel string arrays, where entry i of each names the site and report of
    /// one printout. The loop is bounded by the report array, so the site array needs at least as
    /// many entries. Index 0 is read unconditionally, so an empty array throws.
    /// </summary>
    private string GetTotalReport()
    {
        string[] site_seq_no_array = ((string[])(Session["print_site_seq_no"]));
        string[] report_seq_no_array = ((string[])(Session["print_report_seq_no"]));
        System.Text.StringBuilder ReturnStringBuilder = new System.Text.StringBuilder();
        ReturnStringBuilder.Append(this.GetSingleReport(site_seq_no_array[0], report_seq_no_array[0]));
        for (int i = 1; (i 
                    < report_seq_no_array.Length); i = (i + 1))
        {
            // A break goes before each report after the first, so N reports get N−1 breaks.
            ReturnStringBuilder.Append(this.CreatePageBreak());
            ReturnStringBuilder.Append(this.GetSingleReport(site_seq_no_array[i], report_seq_no_array[i]));
        }
        return ReturnStringBuilder.ToString();
    }
    
    /// <summary>
    /// Formats one combat amount: "2.5" becomes "2.5 kg.". An empty value, including a database
    /// null whose ToString is empty, becomes &amp;nbsp; so that its line still takes up space in
    /// the cell.
    /// </summary>
    private string GetCombatAmount(string input)
    {
        if ((input.Length > 0))
        {
            return (input + " kg.");
        }
        return "&nbsp;";
    }
    
    /// <summary>
    /// Builds the table layout for one report: the same site and report blocks as GetSingleReport,
    /// but without notes or exams, and with every visit as one row of a single table. It makes 3 +
    /// visits service calls, one combat query per visit.
    /// </summary>
    private string GetSingleInspec(string site_seq_no, string report_seq_no)
    {
        string sql = this.GetSql_select_site(site_seq_no);
        System.Data.DataSet data = this.GetDataFromService(sql, GetMd5Hash(sql));
        object[] parms = data.Tables[0].Rows[0].ItemArray;
        Common.ConvertExtraHTMLTagsFromData(ref parms);
        string sql_report = this.GetSql_select_ver_report(report_seq_no);
        System.Data.DataSet data_report = this.GetDataFromService(sql_report, GetMd5Hash(sql_report));
        object[] parms_report = data_report.Tables[0].Rows[0].ItemArray;
        Common.ConvertExtraHTMLTagsFromData(ref parms_report);
        string sql_inspec = this.GetSql_select_ver_inspec(report_seq_no);
        System.Data.DataSet data_inspec = this.GetDataFromService(sql_inspec, GetMd5Hash(sql_inspec));
        System.Text.StringBuilder InspecReport = new System.Text.StringBuilder(CreateVerInspecListBeginRecord());
        // Four blank rows come before any visit rows, so the table has at least four body rows
        // even for a report with no visits.
        InspecReport.Append(CreateVerInspecListEmptyRecord());
        InspecReport.Append(CreateVerInspecListEmptyRecord());
        InspecReport.Append(CreateVerInspecListEmptyRecord());
        InspecReport.Append(CreateVerInspecListEmptyRecord());
        for (int i = 0; (i < data_inspec.Tables[0].Rows.Count); i++)
        {
            object[] parms_inspec = data_inspec.Tables[0].Rows[i].ItemArray;
            Common.ConvertExtraHTMLTagsFromData(ref parms_inspec);
            // These defaults keep both cells non-empty for a visit that has no combat rows.
            string combatName = "&nbsp;";
            string combatAmount = "&nbsp;";
            string sql_combat = this.GetSql_select_ver_combat(parms_inspec[0].ToString());
            System.Data.DataSet data_combat = this.GetDataFromService(sql_combat, GetMd5Hash(sql_combat));
            // Each treatment of a visit goes on its own line inside one cell, and names and
            // amounts get one line each so they stay aligned. For treatments "A" at 0.5 and "B"
            // with no amount, the cells read "A<br />B" and "0.5 kg.<br />&nbsp;".
            if ((data_combat.Tables[0].Rows.Count > 0))
            {
                object[] parms_first_combat = data_combat.Tables[0].Rows[0].ItemArray;
                Common.ConvertExtraHTMLTagsFromData(ref parms_first_combat);
                combatName = parms_first_combat[0].ToString();
                combatAmount = this.GetCombatAmount(parms_first_combat[1].ToString());
            }
            // Starts at 1 because row 0 has already seeded both strings above. Each further row
            // adds one <br /> line to each string, so for rows 0, 1 and 2 there are three name
            // lines and three amount lines.
            for (int j = 1; (j < data_combat.Tables[0].Rows.Count); j++)
            {
                object[] parms_combat = data_combat.Tables[0].Rows[j].ItemArray;
                Common.ConvertExtraHTMLTagsFromData(ref parms_combat);
                combatName = (combatName + ("<br />" + parms_combat[0].ToString()));
                combatAmount = (combatAmount + ("<br />" + this.GetCombatAmount(parms_combat[1].ToString())));
            }
            InspecReport.Append(CreateVerInspecListRecord(parms_inspec, combatName, combatAmount));
        }
        InspecReport.Append(CreateVerInspecListEndRecord());
        // InspecReport is a StringBuilder, and joining it with + uses its ToString, so the
        // finished table follows the site and report blocks.
        return (CreateSiteRecord(parms)
                    + (CreateVerReportRecord(parms_report) + InspecReport));
    }
    
    /// <summary>
    /// Uses the same session pairing, unconditional index 0 and page-break placement as
    /// GetTotalReport, but calls GetSingleInspec for each pair.
    /// </summary>
    private string GetTotalInspec()
    {
        string[] site_seq_no_array = ((string[])(Session["print_site_seq_no"]));
        string[] report_seq_no_array = ((string[])(Session["print_report_seq_no"]));
        System.Text.StringBuilder ReturnStringBuilder = new System.Text.StringBuilder();
        ReturnStringBuilder.Append(this.GetSingleInspec(site_seq_no_array[0], report_seq_no_array[0]));
        for (int i = 1; (i < report_seq_no_array.Length); i++)
        {
            ReturnStringBuilder.Append(this.CreatePageBreak());
            ReturnStringBuilder.Append(this.GetSingleInspec(site_seq_no_array[i], report_seq_no_array[i]));
        }
        return ReturnStringBuilder.ToString();
    }
    
    /// <summary>
    /// Returns 13 columns in the order CreateSiteRecord indexes them, from site_address at 0 to
    /// rh_Ejendomstype.Navn at 12. The INNER JOIN to rat_site drops a site that has no rat_site
    /// row. All other joins are outer, so a missing code yields a null column.
    /// </summary>
    private string GetSql_select_site(string site_seq_no)
    {
        // A null postal code is compared as '0000' inside the town subquery. For the securing
        // column, the query takes this site's rat_secure rows whose period covers the server's
        // current time, open-ended when to_date is null. It keeps the one with the latest
        // from_date, maps its code to a ver_firm name, and COALESCEs a miss to ''.
        return (("SELECT site.site_address, site.site_name, site.postal_codes_id + ' " +
                "' + (SELECT postal_codes.postal_codes_name FROM postal_codes where isnull(site.postal_cod" +
                "es_id,\'0000\') = postal_codes.postal_codes_id) AS zipTown, site.eejdnr, std00005.name AS b" +
                "br_zone_name, std00047.name AS bbr_use_name, std00006.name AS bbr_drain_name, food_use.nam" +
                "e AS food_use_name, rat_district.name AS rat_district_name, ver_firm.name AS ver_firm_name" +
                ", rat_site.comments, (SELECT COALESCE((SELECT ver_firm.name FROM ver_firm WHERE ver_firm.c" +
                "ode = (SELECT TOP 1 rat_secure.code FROM rat_secure WHERE getdate() >= rat_secure.from_dat" + 
                "e AND (getdate() <= rat_secure.to_date OR rat_secure.to_date IS NULL) AND rat_secure.site_s" + 
				"eq_no = site.site_seq_no ORDER BY rat_secure.from_date desc)), '')) sikring, rh_Ejendomstype.Navn FROM site INNER JOIN rat_site ON site.site_seq_n" +
                "o = rat_site.site_seq_no LEFT OUTER JOIN std00005 ON rat_site.bbr_zone = std00005.code LE" +
                "FT OUTER JOIN std00047 ON rat_site.bbr_use = std00047.code LEFT OUTER JOIN std00006 ON rat_" +
                "site.bbr_drain = std00006.code LEFT OUTER JOIN food_use ON rat_site.food_use = food_use.co" +
                "de LEFT OUTER JOIN rat_district ON rat_site.rat_district = rat_district.code LEFT OUTER JOI" +
                "N ver_firm ON rat_site.ver_firm = ver_firm.code left outer join rh_Ejendomstype on rh_Ejen" +
                "domstype.Id = rat_site.rh_Ejendomstype_Id WHERE site.site_seq_no = " + SqlNumber(site_seq_no)));
    }

    /// <summary>
    /// Returns 15 columns in CreateVerReportRecord's order. CONVERT style 105 gives dd-mm-yyyy, and
    /// style 108 cut to VARCHAR(5) gives hh:mi. Telephone and mobile are joined with " / " only
    /// when a mobile number exists. An unrecognised name_type prints the same as 'a'.
    /// </summary>
    private string GetSql_select_ver_report(string report_seq_no)
    {
        return "SELECT ver_report.report_seq_no, CONVERT(VARCHAR(10), ver_report.report_date, 105), CONVERT(" +
               "VARCHAR(5), ver_report.report_time, 108), ver_report.init, (CASE WHEN ver_report.name_type = " +
               "\'e\' THEN \'Ejer\' WHEN ver_report.name_type = \'l\' THEN \'Lejer\' WHEN ver_report.name_type =" +
               " \'n\' THEN \'Nabo\' WHEN ver_report.name_type = \'a\' THEN \'Andet\' ELSE \'Andet\' END), (CASE WH" +
               "EN ver_report.closed = \'1\' THEN \'Ja\' ELSE \'Nej\' END), ver_types.type_name, ver_report.name" +
               ", ver_sitetype.site_type_name, (CASE WHEN ver_report.mobile_phone IS NOT NULL THEN ver_report" +
               ".telephone + \' / \' + ver_report.mobile_phone ELSE ver_report.telephone END) phone, ver_repor" +
               "t.comments, ver_report.email, (CASE WHEN ver_report.contact_informer = \'1\' THEN \'Ja\' ELSE \'N" +
               "ej\' END), CONVERT(VARCHAR(10), ver_report.desired_visit_date, 105), ver_visit_time.time_name " +
               "FROM ver_report LEFT OUTER JOIN ver_types ON ver_types.type_id = ver_report.type_id LEFT OUTER" +
               " JOIN road_codes ON road_codes.road_code = ver_report.road_code LEFT OUTER JOIN ver_sitetype O" +
               "N ver_sitetype.site_type_id = ver_report.site_type_id LEFT OUTER JOIN ver_visit_time ON ver_vi" +
               "sit_time.time_code = ver_report.desired_visit_time WHERE report_seq_no = " + SqlNumber(report_seq_no);
    }

    /// <summary>
    /// A plain JOIN leaves out any note whose title id has no match in note_titles. There is no
    /// ORDER BY, so notes print in whatever order the database returns them.
    /// </summary>
    private string GetSql_select_ver_report_note(string report_seq_no)
    {
        return "SELECT CONVERT(VARCHAR(10), ver_report_note.note_date, 105), note_titles.note_title, ver_repo" +
               "rt_note.note FROM ver_report_note JOIN note_titles ON note_titles.note_title_seq_no = ver_repo" +
               "rt_note.note_title_seq_no WHERE ver_report_note.report_seq_no = " + SqlNumber(report_seq_no);
    }
    
    private string GetSql_select_ver_inspec(string report_seq_no)
    {
        // Sorting on the hh:mi string gives the right order within a day, because style 108 is
        // zero-padded 24-hour time. GetSingleReport's countdown visit numbers rely on this
        // newest-first order.
        return "SELECT ver_inspec.insp_seq_no, CONVERT(VARCHAR(10), ver_inspec.inspec_date, 105), CONVERT(VA" +
               "RCHAR(5), ver_inspec.inspec_time, 108), (CASE WHEN ver_inspec.executed = \'1\' THEN \'Ja\' ELSE " +
               "\'Nej\' END) AS executed, (CASE WHEN ver_inspec.nobody_home = \'0\' THEN \'Ja\' ELSE \'Nej\' END) AS" +
               " was_home, ver_types.type_name, ver_inspec.init, ver_sitetype.site_type_name, (CASE WHEN ver_i" +
               "nspec.guide = \'1\' THEN \'Ja\' ELSE \'Nej\' END) AS guide, ver_infect_type.infect_type_name, (CAS" +
               "E WHEN ver_inspec.enforce_wanted = \'1\' THEN \'Ja\' ELSE \'Nej\' END) AS enforce_wanted, (CASE WH" +
               "EN ver_inspec.sewer_defect = \'U\' THEN \'?\' WHEN ver_inspec.sewer_defect = \'N\' THEN \'Nej\' WH" +
               "EN ver_inspec.sewer_defect = \'P\' THEN \'Ja, Privat\' WHEN ver_inspec.sewer_defect = \'O\' THEN \'" +
               "Ja, Offentlig\' WHEN ver_inspec.sewer_defect = \'B\' THEN \'Ja, privat & offentlig\' WHEN ver_ins" +
               "pec.sewer_defect = \'I\' THEN \'Ikke undersøgt\'ELSE \'?\' END) AS sewer_defect, ver_inspec.comment" +
               "s, ver_infect_cause_type.infect_cause_type_name, (CASE WHEN ver_inspec.resident_informed_of_po" +
               "ison = \'1\' THEN \'Ja\' ELSE \'Nej\' END) AS resident_informed, rh_IngenBekaempelseAarsag.Navn, r" +
               "h_IngenRoegProeveAarsag.Navn FROM ver_inspec LEFT OUTER JOIN ver_sitetype ON ver_sitetype.site_" +
               "type_id = ver_inspec.site_type_id LEFT OUTER JOIN ver_types ON ver_types.type_id = ver_inspec.t" +
               "ype_id LEFT OUTER JOIN ver_infect_type ON ver_infect_type.infect_type_id = ver_inspec.infect_ty" +
               "pe_id LEFT OUTER JOIN ver_infect_cause_type ON ver_infect_cause_type.infect_cause_type_id = ver" +
               "_inspec.infect_cause_type_id LEFT OUTER JOIN rh_IngenBekaempelseAarsag ON rh_IngenBekaempelseAa" +
               "rsag.Id = ver_inspec.rh_IngenBekaempelseAarsag_Id LEFT OUTER JOIN rh_IngenRoegProeveAarsag ON r" +
               "h_IngenRoegProeveAarsag.Id = ver_inspec.rh_IngenRoegProeveAarsag_Id WHERE report_seq_no = " + SqlNumber(report_seq_no) + " ORDER BY ver_inspec.inspec_date desc, CONVERT(" +
               "VARCHAR(5), ver_inspec.inspec_time, 108) desc";
    }
    
    /// <summary>
    /// Returns seven columns in CreateVerCombatRecord's order, of which GetSingleInspec reads only
    /// indices 0 and 1. There is no ORDER BY, so stacked combat lines follow the database's row
    /// order.
    /// </summary>
    private string GetSql_select_ver_combat(string insp_seq_no)
    {
        return "SELECT ver_combat_type.combat_type_name, ver_combat.amount, (CASE WHEN ver_combat.depot = \'" +
               "1\' THEN \'Ja\' ELSE \'Nej\' END) AS depot, ver_combat.no_of_depot, ver_type_trap.type_name, ver" +
               "_combat.no_traps_set, ver_combat.comments FROM ver_combat LEFT OUTER JOIN ver_combat_type ON v" +
               "er_combat_type.combat_type_id = ver_combat.combat_type_id LEFT OUTER JOIN ver_type_trap ON ver_" +
               "type_trap.type_id = ver_combat.type_trap WHERE ver_combat.insp_seq_no = " + SqlNumber(insp_seq_no);
    }

    /// <summary>
    /// Returns a single column. The LEFT JOIN keeps exam rows whose type id has no match, and those
    /// rows come back with a null name.
    /// </summary>
    private string GetSql_select_ver_exam(string insp_seq_no)
    {
        return "SELECT ver_exam_type.exam_type_name FROM ver_exam LEFT OUTER JOIN ver_exam_type ON ver_exam_t" +
               "ype.exam_type_id = ver_exam.exam_type_id WHERE ver_exam.insp_seq_no = " + SqlNumber(insp_seq_no);
    }

    /// <summary>
    /// Builds one UPDATE covering every id in the array, each passed through SqlNumber. For
    /// example, ["12", "x", "7"] gives IN (12,NULL,7), where the NULL entry matches no row. Index 0
    /// is read unconditionally, so the array must not be empty.
    /// </summary>
    private string GetSql_update_ver_report(string[] report_seq_no)
    {
        string str_com_sep = SqlNumber(report_seq_no[0]);
        for (int i = 1; (i < report_seq_no.Length); i++)
        {
            str_com_sep = (str_com_sep + ("," + SqlNumber(report_seq_no[i])));
        }
        string date;
        string user_id;
        // report_printed_date comes from the database server's GETDATE(). changed comes from the
        // web server's local date as a quoted yyyy-MM-dd literal, so the two can differ around
        // midnight or across time zones.
        date = ("\'" + (DateTime.Now.ToString("yyyy-MM-dd") + "\'"));
        user_id = "\'WEB\'";
        return (("UPDATE ver_report SET ver_report.report_printed_date = GETDATE(), ver_report.changed = " +
                date) + (", ver_report.changed_by = " + (user_id + (" WHERE ver_report.report_seq_no IN (" + (str_com_sep + ")")))));
    }
    
    /// <summary>
    /// Runs on every request, including the print button's postback, and runs before that click
    /// handler. This means the service choice and Signing policy are in place for both the reads
    /// and the update.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Only the exact string "true" selects the substitute. Any other value, or a missing key,
        // keeps the main service and applies its Signing policy.
        if ((ConfigurationManager.AppSettings["UseWsSubstitude"] == "true"))
        {
            useWsSubstitude = true;
        }
        else
        {
            webService.SetPolicy("Signing");
        }
        // The report HTML is built only on the first request that is neither a postback nor a
        // callback. A click on the print button skips every service read here and only reaches
        // Button_Print_Click.
        if (((IsPostBack == false) 
                    && (IsCallback == false)))
        {
            string printOption;
            // All three session keys must be present. If any one is missing, the error text is
            // shown instead and the print button's div style is left unchanged.
            if (((Session["printOption"] == null) 
                        || ((Session["print_site_seq_no"] == null) 
                        || (Session["print_report_seq_no"] == null))))
            {
                div_main.Attributes.Add("style", "color:Red; font-weight:bold;");
                div_main.InnerText = "ERROR: Nothing to print!";
            }
            else
            {
                div_printButton.Attributes.Add("style", "display:block;");
                printOption = Session["printOption"].ToString();
                // "all" selects the detailed layout and "inspec" the table layout. Any other value
                // reveals the print button but leaves div_main's content as it is.
                if ((printOption == "all"))
                {
                    div_main.InnerHtml = this.GetTotalReport();
                }
                else
                {
                    if ((printOption == "inspec"))
                    {
                        div_main.InnerHtml = this.GetTotalInspec();
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Marks every report in the session as printed with a single UPDATE. It returns early when no
    /// report ids are in session, and the int returned by SetDataToService is not used.
    /// </summary>
    protected void Button_Print_Click(object sender, System.EventArgs e)
    {
        if ((Session["print_report_seq_no"] == null))
        {
            return;
        }
        // The session value is cast to string[], so any other type stored under this key throws an
        // InvalidCastException.
        string sql = this.GetSql_update_ver_report(((string[])(Session["print_report_seq_no"])));
        this.SetDataToService(sql, GetMd5Hash(sql));
    }
}
