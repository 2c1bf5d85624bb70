/*
 * Serves a campaign page that lists sites, records campaign visits and saves quick inspections.
 * The browser talks to it through client callbacks: RaiseCallbackEvent stores the argument, and
 * GetCallbackResult sends it by prefix to a handler that splits tab-separated fields, builds SQL
 * text and sends it to a web service, signed with GetMd5Hash. Page_Load must run first, because it
 * chooses which of the two service proxies every wrapper uses and rejects requests without a
 * logged-in user. Handlers share state through the session keys user, campaignListArguments,
 * map_site_seq_no and campaign_site_seq_no. They also share the kampagne_udført field, which the
 * address query sets and the row renderer reads.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Cryptography;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Web.Services3;
using TextFromToFile;
using System.Web.Profile;
using System.Collections;
using System.Globalization;

public partial class Kampagne : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState, System.Web.UI.ICallbackEventHandler
{
    #region WebService
        /// <summary>
        /// Proxy used when the UseWsSubstitude app setting is not "true"; Page_Load gives it the
        /// "Signing" policy in that case.
        /// </summary>
        private WebReference.Service_GeoEnvironWse webService = new WebReference.Service_GeoEnvironWse();
        /// <summary>
        /// Alternative proxy that every service wrapper calls once useWsSubstitude is true.
        /// </summary>
        private WsGESubstitute.Service_Substitute wsSubstitute = new WsGESubstitute.Service_Substitute();
    #endregion

    /// <summary>
    /// Callback handler
    /// </summary>
    protected string _callbackstr;
    /// <summary>
    /// Holds the raw callback argument from RaiseCallbackEvent until GetCallbackResult reads it;
    /// the empty default keeps StartsWith from meeting null.
    /// </summary>
    protected string _eventArgument = "";
    /// <summary>
    /// 1 when the last address query selected sites that have a campaign record in the period, 0
    /// when it selected sites without one. CreateRecord_Default reads it to choose the client
    /// function a row click calls, so GetSql_select_adresse must run before the rows are rendered.
    /// </summary>
    private Int32 kampagne_udført;
    /// <summary>
    /// Starts false, so the wrappers call webService unless Page_Load finds the UseWsSubstitude
    /// setting equal to "true".
    /// </summary>
    private bool useWsSubstitude;

    /// <summary>
    /// Appended to every string before hashing in GetMd5Hash; it is read once from the SharedSecret
    /// app setting when the class is first used.
    /// </summary>
    private static string secret = System.Configuration.ConfigurationManager.AppSettings["SharedSecret"];

    /// <summary>
    /// Selects the row layout in CreateList; Default is the only value and the only case handled.
    /// </summary>
    private enum RecordMethod { Default };
    /// <summary>
    /// CreateList picks a class by row index modulo 2: row 0 gets record1, row 1 record2, row 2
    /// record1 again.
    /// </summary>
    private string[] cssClass = new string[]{"record1", "record2"};

    /// <summary>
    /// The ORDER BY clauses accepted from the client, matching the strings CreateHeader_Default
    /// puts in its onclick handlers. "6 DESC" and "7 DESC" order by the sixth and seventh selected
    /// columns, the report counts for the previous year and the chosen year.
    /// </summary>
    private static readonly string[] listOrderings = new string[]
    {
        "COALESCE(road_codes.road_name_1, site.site_address), site.house_no_1, site.house_no_2",
        "site.postal_codes_id",
        "postal_codes.postal_codes_name",
        "6 DESC",
        "7 DESC"
    };

    #region SQL statements
        /// <summary>
        /// Builds the site list query for one year and half-year, filtered by address, postal code
        /// and town prefixes. It also sets kampagne_udført for the renderer, and its column order
        /// is the one CreateRecord_Default and CreateList index into.
        /// </summary>
        private string GetSql_select_adresse(string year, string campaign, string period, string site_address, string postal_codes_id, string postal_codes_name, string orderBy)
        {
            string negation = "";
            kampagne_udført = 1;
            // A campaign value of "0" turns the EXISTS test into NOT EXISTS and lists sites
            // without a visit; any other value lists sites with one.
            if(campaign == "0")
            {
                negation = "not ";
                kampagne_udført = 0;
            }

            // Int32.Parse throws FormatException on a non-numeric year, and the invariant
            // re-format puts only digits into the SQL. For "2015" the two count columns cover 2014
            // and 2015.
            Int32 yearValue = Int32.Parse(year);
            year = yearValue.ToString(CultureInfo.InvariantCulture);

            // Any ordering outside listOrderings falls back to the address ordering, so only these
            // fixed clauses reach ORDER BY.
            if (Array.IndexOf(listOrderings, orderBy) < 0)
            {
                orderBy = listOrderings[0];
            }

            // Doubling single quotes lets these values sit inside the quoted LIKE and = literals
            // below.
            site_address = EscapeSqlString(site_address);
            postal_codes_id = EscapeSqlString(postal_codes_id);
            postal_codes_name = EscapeSqlString(postal_codes_name);

            // Columns: 0 site number, 1 address, 2 name, 3 postal code (the site's own, else the
            // matched address entry's), 4 town, 5 and 6 report counts. The campaign subquery is
            // left open here; the period clause below closes its parenthesis.
            string sql = "SELECT site.site_seq_no, site.site_address, site.site_name, COALESCE(site.postal_codes_id, addr.postal_codes_id), postal_codes.postal_codes_name, "
                + "(SELECT count(ver_report.report_seq_no) FROM ver_report WHERE ver_report.site_seq_no = site.site_seq_no AND YEAR(ver_report.report_date) = " + (yearValue - 1).ToString(CultureInfo.InvariantCulture) + "), "
                + "(SELECT count(ver_report.report_seq_no) FROM ver_report WHERE ver_report.site_seq_no = site.site_seq_no AND YEAR(ver_report.report_date) = " + year + ") "
                + "FROM site "
                + "INNER JOIN rat_site "
                + "   ON site.site_seq_no = rat_site.site_seq_no "
                + "LEFT OUTER JOIN addr_entry addr "
                + "   ON (addr.road_code = site.road_code) AND ( (addr.house_no_1 = site.house_no_1) OR (addr.house_no_1 IS NULL AND site.house_no_1 IS NULL) ) AND ( (addr.house_no_2 = site.house_no_2) OR (addr.house_no_2 IS NULL AND site.house_no_2 IS NULL) ) "
                + "LEFT OUTER JOIN postal_codes "
                + "   ON postal_codes.postal_codes_id = COALESCE(site.postal_codes_id, addr.postal_codes_id) "
                + "LEFT OUTER JOIN std00005 zone "
                + "   ON zone.code = rat_site.bbr_zone "
                + "LEFT OUTER JOIN road_codes "
                + "   ON road_codes.road_code = site.road_code "
                + "WHERE rat_site.vermin_disp = '0' "
                + "AND zone.zone = 'l' "
                + "AND " + negation + "exists (SELECT 1 FROM rat_campaign rc WHERE rc.site_seq_no = site.site_seq_no AND YEAR(visit_date) = " + year + " ";

            // "Forår" limits visits to months 1–6; any other period value means months 7–12.
            if(period == "Forår")
            {
                sql = sql + "AND MONTH(visit_date) < 7 ) ";
            }
            else
            {
                sql = sql + "AND MONTH(visit_date) > 6 ) ";
            }

            // The address filter is a prefix match against the site address or the address entry's
            // address with dots removed.
            if(site_address.Length > 0)
            {
                sql = sql + "AND (site.site_address like '" + site_address + "%' OR REPLACE(addr.site_address,'.','') like '" + site_address + "%') ";
            }

            if(postal_codes_id.Length > 0)
            {
                // Postal code must match exactly, while the town below is a prefix match.
                sql = sql + "AND site.postal_codes_id = '" + postal_codes_id + "' ";
            }

            if(postal_codes_name.Length > 0)
            {
                sql = sql + "AND postal_codes.postal_codes_name like '" + postal_codes_name + "%' ";
            }

            sql = sql + "ORDER BY " + orderBy;

            return sql;
        }

        /// <summary>
        /// Selects campaign rows for one site in the given year and half-year. The first argument
        /// is compared with rat_campaign.site_seq_no, and style 105 formats the visit date as
        /// dd-mm-yyyy. GetCampaign returns these columns tab-joined in this order.
        /// </summary>
        private string GetSql_select_kampagne(string camp_seq_no, string year, string period)
        {
            string sql = "SELECT camp_seq_no, site.site_seq_no, site.site_address, site.site_name, CONVERT(VARCHAR(10), rat_campaign.visit_date , 105), rat_campaign.init, rat_campaign.visit_outcome, site.postal_codes_id, postal_codes.postal_codes_name, rat_campaign.comments "
                + "FROM site, rat_site, postal_codes, rat_campaign "
                + "WHERE site.postal_codes_id = postal_codes.postal_codes_id AND site.site_seq_no = rat_site.site_seq_no AND rat_site.vermin_disp = '0' AND rat_campaign.site_seq_no = site.site_seq_no "
                + "AND rat_campaign.site_seq_no = '" + EscapeSqlString(camp_seq_no) + "'"
                + "AND YEAR(visit_date) = " + Int32.Parse(year).ToString(CultureInfo.InvariantCulture);

            // Same half-year split as the list query: "Forår" is months 1–6, anything else 7–12.
            if(period == "Forår")
            {
                sql = sql + " and MONTH(visit_date) < 7";
            }
            else
            {
                sql = sql + " and MONTH(visit_date) > 6";
            }

            return sql;
        }

        /// <summary>
        /// Reads one site's number, address, name, postal code and town for a new campaign form.
        /// The town subquery looks up '0000' when the site has no postal code of its own.
        /// </summary>
        private string GetSql_select_kampagneNew(string site_seq_no)
        {
            string sql = "SELECT site.site_seq_no, site.site_address, site.site_name, COALESCE(site.postal_codes_id, addr.postal_codes_id), (SELECT postal_codes.postal_codes_name FROM postal_codes WHERE isnull(site.postal_codes_id,'0000') = postal_codes.postal_codes_id) "
                + "FROM site "
                + "LEFT OUTER JOIN addr_entry addr "
                + "   ON (addr.road_code = site.road_code) AND ( (addr.house_no_1 = site.house_no_1) OR (addr.house_no_1 IS NULL AND site.house_no_1 IS NULL) ) AND ( (addr.house_no_2 = site.house_no_2) OR (addr.house_no_2 IS NULL AND site.house_no_2 IS NULL) ) "
                + "WHERE site.site_seq_no = '" + EscapeSqlString(site_seq_no) + "'";

            return sql;
        }

        /// <summary>
        /// Builds the INSERT for a new campaign visit. The key comes from the sequence service,
        /// signed over the table name. ToSqlNumber throws on a non-numeric site number. The visit
        /// date arrives already reordered to yyyy-MM-dd by GetCreateCampaign, and created_by is
        /// always 'WEB'.
        /// </summary>
        private string GetSql_insert_rat_campaign(string a_site_seq_no, string a_visit_date, string a_init, string a_visit_outcome, string a_comments)
        {
            string camp_seq_no = GetSeqNoFromService("rat_campaign", GetMd5Hash("rat_campaign"));
            string site_seq_no = ToSqlNumber(a_site_seq_no);
            string visit_date = "'" + EscapeSqlString(a_visit_date) + "'";
            string init = "'" + EscapeSqlString(a_init) + "'";
            string visit_outcome = "'" + EscapeSqlString(a_visit_outcome) + "'";
            string comments = "'" + EscapeSqlString(a_comments) + "'";
            string created = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
            string source = "'" + "WEB" + "'";

            string sql = "INSERT INTO rat_campaign(camp_seq_no, site_seq_no, visit_date, init, visit_outcome, comments, created, created_by) "
                + "VALUES( "
                + camp_seq_no + ", "
                + site_seq_no + ", "
                + visit_date + ", "
                + init + ", "
                + visit_outcome + ", "
                + comments + ", "
                + created + ", "
                + source + ")";

            return sql;
        }

        /// <summary>
        /// Builds the UPDATE of one campaign record by its number. GetUpdateCampaign passes the
        /// date as yyyyMMdd without dashes. The changed date is today and changed_by is 'WEB'.
        /// </summary>
        private string GetSql_update_rat_campaign(string a_camp_seq_no, string a_visit_date, string a_init, string a_visit_outcome, string a_comments)
        {
            string camp_seq_no = ToSqlNumber(a_camp_seq_no);
            string visit_date = "'" + EscapeSqlString(a_visit_date) + "'";
            string init = "'" + EscapeSqlString(a_init) + "'";
            string visit_outcome = "'" + EscapeSqlString(a_visit_outcome) + "'";
            string comments = "'" + EscapeSqlString(a_comments) + "'";
            string changed = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
            string source = "'" + "WEB" + "'";


            string sql = "UPDATE rat_campaign "
            + "SET visit_date = " + visit_date + ", "
            + "init = " + init + ", "
            + "visit_outcome = " + visit_outcome + ", "
            + "comments = " + comments + ", "
            + "changed = " + changed + ", "
            + "changed_by = " + source + " "
            + "WHERE camp_seq_no = " + camp_seq_no; 

            return sql;
        }

        /// <summary>
        /// Returns one row for the sewer-defect receipt: "address, postal code town", date (style
        /// 105), time cut to hh:mi (style 108, 5 chars) and the defect code as Danish text. The
        /// number is placed unquoted, so it must be numeric text; the caller passes the number
        /// issued by the sequence service.
        /// </summary>
        private string GetSql_select_sewerDefect(string insp_seq_no)
        {
            string sql = "SELECT "
                + "COALESCE(site.site_address, site.site_name) + ', ' + site.postal_codes_id + ' ' + (SELECT postal_codes.postal_codes_name FROM postal_codes WHERE postal_codes.postal_codes_id = site.postal_codes_id), "
                + "CONVERT(VARCHAR(10), ver_inspec.inspec_date, 105), "
                + "CONVERT(VARCHAR(5), ver_inspec.inspec_time, 108), "
                + "(CASE ver_inspec.sewer_defect WHEN 'U' THEN '?' WHEN 'I' THEN 'Ikke undersøgt' WHEN 'N' THEN 'Nej' WHEN 'P' THEN 'Ja, privat' WHEN 'O' THEN 'Ja, offentlig' WHEN 'B' THEN 'Ja, privat & offentlig' ELSE 'N/A' END) "
                + "FROM ver_inspec "
                + "JOIN ver_report "
                + "   ON ver_report.report_seq_no = ver_inspec.report_seq_no "
                + "JOIN site "
                + "   ON site.site_seq_no = ver_report.site_seq_no "
                + "WHERE ver_inspec.insp_seq_no = " + insp_seq_no;

            return sql;
        }
    #endregion

    /// <summary>
    /// Replaces every empty cell value with &amp;nbsp; so a rendered cell keeps its height. DBNull
    /// values convert to "" and are replaced too.
    /// </summary>
    private void FillEmptyCells(ref object[] parms)
    {
        for(int i = 0; i < parms.Length; i++)
        {
            if(parms[i].ToString().Length == 0)
            {
                parms[i] = "&nbsp;";
            }
        }
    }

    /// <summary>
    /// Builds the clickable column header. Each label sends an ordering string from listOrderings
    /// back through GetList. The last two labels show year−1 and year, so a non-numeric year throws
    /// here.
    /// </summary>
    private string CreateHeader_Default(string year)
    {
        string header = "<div style=\"padding-bottom:2px; padding-left:1px; cursor:default;\">"
            + "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:190px;\" onclick=\"GetList('" + "COALESCE(road_codes.road_name_1, site.site_address), site.house_no_1, site.house_no_2" + "')\">" + "Adgangsadresse" + "</div>"
            + "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:190px;\" onclick=\"GetList('" + "COALESCE(road_codes.road_name_1, site.site_address), site.house_no_1, site.house_no_2" + "')\">" + "Ejendomsadresse" + "</div>"
            + "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:40px;\" onclick=\"GetList('" + "site.postal_codes_id" + "')\">" + "Postnr" + "</div>"
            + "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:90px;\" onclick=\"GetList('" + "postal_codes.postal_codes_name" + "')\">" + "By" + "</div>"
            + "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:30px; text-align:right;\" onclick=\"GetList('" + "6 DESC" + "')\">" + (Int32.Parse(year) - 1).ToString() + "</div>"
            + "<div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:30px; text-align:right;\" onclick=\"GetList('" + "7 DESC" + "')\">" + year + "</div>"
            + "<br style=\"clear:both;\" />"
            + "</div>";
        return header;
    }

    /// <summary>
    /// Renders one clickable row from the list query's columns. Column 0, the site number, goes
    /// into the onclick call; columns 1–6 fill the cells.
    /// </summary>
    private string CreateRecord_Default(object[] parms, string cssClass)
    {
        var methodName = "GetNewCampaign";
        if (kampagne_udført == 1)
        {
            methodName = "GetExistingCampaign";
        }

        FillEmptyCells(ref parms);
        string record = "<div class=\"" + cssClass + "\" onmouseover=\"OnMouseOver(this)\" onmouseout=\"OnMouseOut(this, '" + cssClass + "')\" onclick=\"" + methodName + "('" + parms[0].ToString() + "');\">" 
                    + "<div class=\"recordCell\" style=\"width:190px;\">" + parms[1].ToString() + "</div>"
                    + "<div class=\"recordCell\" style=\"width:190px;\">" + parms[2].ToString() + "</div>"
                    + "<div class=\"recordCell\" style=\"width:40px;\">" + parms[3].ToString() + "</div>"
                    + "<div class=\"recordCell\" style=\"width:90px;\">" + parms[4].ToString() + "</div>"
                    + "<div class=\"recordCell\" style=\"width:30px; text-align:right;\">" + parms[5].ToString() + "</div>"
                    + "<div class=\"recordCell\" style=\"width:30px; text-align:right;\">" + parms[6].ToString() + "</div>"
                    + "<br style=\"clear:both;\" />"
                    + "</div>";
        return record;
    }

    /// <summary>
    /// Runs a list query through the service and returns HTML: the header, then a scrolling box
    /// with one row per result. It returns "ERROR" when the service names the DataSet ERROR, and
    /// "Intet resultat!" when there are no rows.
    /// </summary>
    private string CreateList(string sql, string recordHeader, RecordMethod recordMethod)
    {
        DataSet ds = GetDataFromService(sql, GetMd5Hash(sql));
        if (ds.DataSetName == "ERROR")
        {
            return "ERROR";
        }

        if (ds.Tables[0].Rows.Count == 0)
        {
            // Clearing the site numbers makes a later GetMap call refuse to open the map.
            Session["map_site_seq_no"] = null;
            return "Intet resultat!";
        }

        string[] map_site_seq_no = new string[ds.Tables[0].Rows.Count];
        StringBuilder sb = new StringBuilder(recordHeader);
        sb.Append("<div id=\"div_maxHeightBorder\" style=\"max-height:178px; overflow:auto; width:606px; border: #7f7db9 1px solid;\"><div style=\"width: 588px;\">");
        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            object[] parms = ds.Tables[0].Rows[i].ItemArray;

            switch (recordMethod)
            {
                case RecordMethod.Default:
                    {
                        sb.Append(CreateRecord_Default(parms, cssClass[i % 2]));
                        break;
                    }
            }

            // Column 0 must be the site number; the array saved below is what the map view reads
            // from the session.
            map_site_seq_no[i] = parms[0].ToString();
        }
        sb.Append("</div></div>");

        Session["map_site_seq_no"] = map_site_seq_no;

        return sb.ToString();
    }

    /// <summary>
    /// Returns the first row's columns joined by tabs, e.g. "12", "Vej 1", "" gives "12\tVej 1\t".
    /// A service error and an empty result both return "ERROR".
    /// </summary>
    private string GetCampaign(string sql)
    {
        DataSet ds = GetDataFromService(sql, GetMd5Hash(sql));
        if (ds.DataSetName == "ERROR")
        {
            return "ERROR";
        }

        if (ds.Tables[0].Rows.Count == 0)
        {
            return "ERROR";
        }

        object[] parms = ds.Tables[0].Rows[0].ItemArray;
        StringBuilder sb = new StringBuilder(parms[0].ToString());
        for (int i = 1; i < parms.Length; i++)
        {
            sb.Append("\t" + parms[i].ToString());
        }

        return sb.ToString();
    }

    /// <summary>
    /// Same as GetCampaign, but appends the session user as the last tab field so the client can
    /// prefill initials.
    /// </summary>
    private string GetCampaignNew(string sql)
    {
        DataSet ds = GetDataFromService(sql, GetMd5Hash(sql));
        if (ds.DataSetName == "ERROR")
        {
            return "ERROR";
        }

        if (ds.Tables[0].Rows.Count == 0)
        {
            return "ERROR";
        }

        object[] parms = ds.Tables[0].Rows[0].ItemArray;
        StringBuilder sb = new StringBuilder(parms[0].ToString());
        for (int i = 1; i < parms.Length; i++)
        {
            sb.Append("\t" + parms[i].ToString());
        }
        sb.Append("\t" + Session["user"].ToString());

        return sb.ToString();
    }

    /// <summary>
    /// The service's result is ignored; GetCreateCampaign always goes on to redraw the list.
    /// </summary>
    private void CreateCampaignNew(string sql)
    {
        SetDataToService(sql, GetMd5Hash(sql));
    }

    private void UpdateCampaign(string sql)
    {
        SetDataToService(sql, GetMd5Hash(sql));
    }

    /// <summary>
    /// Fills a drop-down from a query whose column 0 is the text and column 1 the value. The "Alle"
    /// and "Ingen" items, when asked for, come before the query rows. The DataSet name is not
    /// checked here.
    /// </summary>
    private void PopulateDropDownList(DropDownList dropDownList, string sql, bool includeAll, bool includeNone) 
        {
            DataSet ds = GetDataFromService(sql, GetMd5Hash(sql));

            if (includeAll)
            {
                dropDownList.Items.Add(new ListItem("Alle", "Alle"));
            }

            if (includeNone)
            {
                dropDownList.Items.Add(new ListItem("Ingen", "Ingen"));
            }

            for (int x = 0; x < ds.Tables[0].Rows.Count; x++)
            {
                object[] parms = ds.Tables[0].Rows[x].ItemArray;
                dropDownList.Items.Add(new ListItem(parms[0].ToString(), parms[1].ToString()));
            }
        }

    /// <summary>
    /// Returns date and initial for quick inspection form on first page load, when quick inspection button has been pressed.
    /// </summary>
    /// <returns>Quick Inspection parameters in a string seperated by tab.</returns>
    private string GetQuickInspectionParms(string site_seq_no)
    {
        // Stores the site for GetSaveQuickInspection, which reads it from the session, so this
        // must run before a quick inspection is saved.
        Session["campaign_site_seq_no"] = site_seq_no;
        string date = DateTime.Now.ToString("dd-MM-yyyy");
        string init = Session["user"].ToString();

        return date + "\t" + init;
    }

    #region GetMd5Hash
    /// <summary>
    /// Signs a request: MD5 of the input followed by the shared secret, as lowercase hex.
    /// Encoding.ASCII turns each non-ASCII character into '?', so the receiving side must hash the
    /// same way for the signatures to match.
    /// </summary>
    static string GetMd5Hash(string input)
    {
        // Create a new instance of the MD5CryptoServiceProvider object.
        MD5 md5Hasher = MD5.Create();

        // Convert the input string to a byte array and compute the hash.
        byte[] data = md5Hasher.ComputeHash(Encoding.ASCII.GetBytes(input + secret));

        // Create a new Stringbuilder to collect the bytes
        // and create a string.
        StringBuilder sBuilder = new StringBuilder();

        // Loop through each byte of the hashed data 
        // and format each one as a hexadecimal string.
        for (int i = 0; i < data.Length; i++)
        {
            // "x2" gives two lowercase hex digits per byte, so the 16-byte MD5 becomes 32
            // characters.
            sBuilder.Append(data[i].ToString("x2"));
        }

        // Return the hexadecimal string.
        return sBuilder.ToString();
    }
    #endregion

    #region Webservice methods

        /// <summary>
        /// Each wrapper below follows one pattern: call the proxy chosen by useWsSubstitude, and on
        /// any exception redirect a normal request to ServiceNotAvailable.aspx.
        /// Response.Redirect(url) ends the response by throwing, so the ArgumentException is thrown
        /// only in callbacks, where its message goes to the client's OnError handler.
        /// </summary>
        private string ConnectedToDB()
        {
            try
            {
                if (useWsSubstitude)
                {
                    return wsSubstitute.ConnectedToDB();
                }
                else
                {
                    return webService.ConnectedToDB();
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
        /// Runs a SELECT remotely; the hash must be GetMd5Hash of exactly this sql string.
        /// </summary>
        private DataSet GetDataFromService(string sql, string hash)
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
                if (!IsCallback)
                {
                    Response.Redirect("~/ServiceNotAvailable.aspx");
                }
                throw new ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere.");
            }
        }

        /// <summary>
        /// Runs one modifying statement remotely; the hash covers the sql text.
        /// </summary>
        private Int32 SetDataToService(string sql, string hash)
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
        /// Sends several statements in one call. GetSaveQuickInspection treats a negative result as
        /// a failure code.
        /// </summary>
        private Int32 SetMultipleDataToService(string[] sql, string hash)
        {
            try
            {
                if (useWsSubstitude)
                {
                    return wsSubstitute.SetMultiple(sql, hash);
                }
                else
                {
                    return webService.SetMultiple(sql, hash);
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
        /// Asks the service for the next key of one table, signed over the table name.
        /// </summary>
        private string GetSeqNoFromService(string tableName, string hash)
        {
            try
            {
                if (useWsSubstitude)
                {
                    return wsSubstitute.GetSeq_no(tableName, hash);
                }
                else
                {
                    return webService.GetSeq_no(tableName, hash);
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
        /// Returns one key per table name, in the same order as the names.
        /// </summary>
        private string[] GetMultipleSeqNoFromService(string[] tableName, string hash)
        {
            try
            {
                if (useWsSubstitude)
                {
                    return wsSubstitute.GetMultipleSeq_no(tableName, hash);
                }
                else
                {
                    return webService.GetMultipleSeq_no(tableName, hash);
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
    #endregion

    /// <summary>
    /// Turns Danish letters into HTML entities so a mail body survives the ASCII conversion in
    /// SendMail.
    /// </summary>
    private string ChangeSpecialCharToCode(string input)
    {
        input = input.Replace("Æ", "&AElig;");
        input = input.Replace("æ", "&aelig;");
        input = input.Replace("Ø", "&Oslash;");
        input = input.Replace("ø", "&oslash;");
        input = input.Replace("Å", "&Aring;");
        input = input.Replace("å", "&aring;");
        
        return input;
    }

    /// <summary>
    /// Spells Danish letters with ASCII pairs (Æ→AE, ø→oe, å→aa); SendSewerDefectMail uses it for
    /// the subject.
    /// </summary>
    private string ReplaceDanishLetters(string input)
    {
        input = input.Replace("Æ", "AE");
        input = input.Replace("æ", "ae");
        input = input.Replace("Ø", "OE");
        input = input.Replace("ø", "oe");
        input = input.Replace("Å", "AA");
        input = input.Replace("å", "aa");
        
        return input;
    }

    /// <summary>
    /// Null passes through as null; other input has each ' doubled, e.g. O'Brien becomes O''Brien.
    /// </summary>
    private static string EscapeSqlString(string input)
    {
        if (input == null)
        {
            return null;
        }

        return input.Replace("'", "''");
    }

    /// <summary>
    /// Parses with invariant culture and NumberStyles.Number, which allows a comma as thousands
    /// separator: "12.5" stays 12.5, but "1,5" becomes 15. Empty or non-numeric text throws
    /// FormatException.
    /// </summary>
    private static string ToSqlNumber(string input)
    {
        decimal value = Decimal.Parse(input, NumberStyles.Number, CultureInfo.InvariantCulture);
        return value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Reads a setting of module 'ROTTER' as the first column of the first row; it throws if no row
    /// exists. Codes used here are 01 sender, 07 recipients, 08 subject and 09 body template.
    /// </summary>
    private string GetWebSetting(string settings_code)
    {
        string sql = "SELECT settings_value FROM web_settings WHERE module_code = 'ROTTER' AND settings_code = '" + settings_code + "'";
        
        return GetDataFromService(sql, GetMd5Hash(sql)).Tables[0].Rows[0].ItemArray[0].ToString();
    }

    /// <summary>
    /// Shows the first line of Version.txt in the version div.
    /// </summary>
    private void SetProgVers()
    {
        TextFromFile txt = new TextFromFile(this.Page, "");
        ArrayList filesText = txt.GetTextFromFileAsArray("Version.txt", false);
        div_progVers.InnerText = filesText[0].ToString();
    }

    /// <summary>
    /// Expects the session key "googleMaps" to hold a string array whose first item is "true" or
    /// not; a missing key throws.
    /// </summary>
    private bool GoogleMapsEnabled()
    {
        if (((String[])(Session["googleMaps"]))[0].Equals("true"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    #region RaiseCallbackEvent
    /// <summary>
    /// Only stores the argument; the work happens when the framework then calls GetCallbackResult.
    /// </summary>
    void System.Web.UI.ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
    {
        _eventArgument = eventArgument;
    }
    #endregion


    #region GetCallbackResult
    /// <summary>
    /// Retrieves the result of the callback.
    /// </summary>
    string System.Web.UI.ICallbackEventHandler.GetCallbackResult()
    {
        // Sends the call to the handler whose prefix the argument starts with, passing the rest,
        // which is tab-separated. An unknown prefix returns "Error in callback".
        string clientresult = "Error in callback";

        if (_eventArgument.StartsWith("GetList:"))
        {
            return (GetList(_eventArgument.Substring("GetList:".Length)));
        }

        if (_eventArgument.StartsWith("GetMap:"))
        {
            return (GetMap(_eventArgument.Substring("GetMap:".Length)));
        }

        if (_eventArgument.StartsWith("GetExistingCampaign:"))
        {
            return (GetExistingCampaign(_eventArgument.Substring("GetExistingCampaign:".Length)));
        }

        if (_eventArgument.StartsWith("GetNewCampaign:"))
        {
            return (GetNewCampaign(_eventArgument.Substring("GetNewCampaign:".Length)));
        }

        if (_eventArgument.StartsWith("GetCreateCampaign:"))
        {
            return (GetCreateCampaign(_eventArgument.Substring("GetCreateCampaign:".Length)));
        }

        if (_eventArgument.StartsWith("GetUpdateCampaign:"))
        {
            return (GetUpdateCampaign(_eventArgument.Substring("GetUpdateCampaign:".Length)));
        }
        
        if(_eventArgument.StartsWith("GetSaveQuickInspection:"))
        {
            return (GetSaveQuickInspection(_eventArgument.Substring("GetSaveQuickInspection:".Length)));
        }

        return clientresult;
    }
    #endregion

    #region GetList
    /// <summary>
    /// The fields are year, campaign flag, period, address, postal code, town and ordering. The
    /// string is saved first so that create, update and a later page load can rebuild the same
    /// list.
    /// </summary>
    private string GetList(string arguments)
    {
        Session["campaignListArguments"] = arguments;
        String[] parms = arguments.Split('\t');
        return CreateList(GetSql_select_adresse(parms[0], parms[1], parms[2], parms[3], parms[4], parms[5], parms[6]), CreateHeader_Default(parms[0]), RecordMethod.Default);
    }
    #endregion

    #region GetMap
    /// <summary>
    /// Refuses unless an earlier list stored site numbers, then saves the map option and buffer
    /// distance for the map view. It answers "SUCCES" plus the session's mapSizeProcent, which must
    /// be set.
    /// </summary>
    private string GetMap(string arguments)
    {
        if (Session["map_site_seq_no"] == null)
        {
            return "ERROR Ingen lokaliteter fremsøgt!\nFremsøg de lokaliteter du vil have vist på kort og klik igen.";
        }

        String[] parms = arguments.Split('\t');
        Session["mapOption"] = parms[0];
        Session["bufferZoneMeter"] = parms[1];

        return "SUCCES" + "\t" + Session["mapSizeProcent"].ToString();
    }
    #endregion

    #region GetExistingCampaign
    /// <summary>
    /// Fields: site number, year and period; the reply is GetCampaign's tab-joined row or "ERROR".
    /// </summary>
    private string GetExistingCampaign(string arguments)
    {
        String[] parms = arguments.Split('\t');

        return GetCampaign(GetSql_select_kampagne(parms[0], parms[1], parms[2]));
    }
    #endregion

    #region GetNewCampaign
    /// <summary>
    /// Field 0 is the site number of a row without a campaign record.
    /// </summary>
    private string GetNewCampaign(string arguments)
    {
        String[] parms = arguments.Split('\t');

        return GetCampaignNew(GetSql_select_kampagneNew(parms[0]));
    }
    #endregion

    #region GetCreateCampaign
    /// <summary>
    /// Inserts a visit, then redraws the list with the filter saved by GetList, which must exist.
    /// If the outcome is "2" it replies list + "\t1\t" + date + "\t" + user, telling the client to
    /// open the quick inspection form; otherwise list + "\t0".
    /// </summary>
    private string GetCreateCampaign(string arguments)
    {
        String[] parms = arguments.Split('\t');
        string site_seq_no = parms[0];
        // Reorders dd-MM-yyyy into yyyy-MM-dd: "05-04-2015" becomes "2015-04-05". Shorter input
        // throws ArgumentOutOfRangeException.
        string visit_date = parms[1].Substring(6,4) + "-" + parms[1].Substring(3,2) + "-" + parms[1].Substring(0,2);
        string init = parms[2];
        string visit_outcome = parms[3];
        string comments = parms[4];

        // Insert new camprec in database
        CreateCampaignNew(GetSql_insert_rat_campaign(site_seq_no, visit_date, init, visit_outcome, comments));

        //Return list after new camprec has been created.
        parms = Session["campaignListArguments"].ToString().Split('\t');
        // The redrawn list also resets kampagne_udført and the site numbers stored for the map.
        string list = CreateList(GetSql_select_adresse(parms[0], parms[1], parms[2], parms[3], parms[4], parms[5], parms[6]), CreateHeader_Default(parms[0]), RecordMethod.Default);
        
        if (visit_outcome.Equals("2"))
        {
            return list + "\t1\t" + GetQuickInspectionParms(site_seq_no);
        }
        else
        {
            return list + "\t0";
        }
    }
    #endregion

    #region GetUpdateCampaign
    private string GetUpdateCampaign(string arguments)
    {
        String[] parms = arguments.Split('\t');
        string a_camp_seq_no = parms[0];
        // Reorders dd-MM-yyyy into yyyyMMdd without dashes: "05-04-2015" becomes "20150405".
        string visit_date = parms[1].Substring(6, 4) + parms[1].Substring(3, 2) + parms[1].Substring(0, 2);
        string init = parms[2];
        string visit_outcome = parms[3];
        string comments = parms[4];

        // Update camprec in database
        UpdateCampaign(GetSql_update_rat_campaign(a_camp_seq_no, visit_date, init, visit_outcome, comments));

        //Return list after camprec has been updated.
        parms = Session["campaignListArguments"].ToString().Split('\t');
        return CreateList(GetSql_select_adresse(parms[0], parms[1], parms[2], parms[3], parms[4], parms[5], parms[6]), CreateHeader_Default(parms[0]), RecordMethod.Default);
    }
    #endregion

    #region GetSaveQuickInspection
    /// <summary>
    /// Saves a quick inspection as report, inspection, combat and, when chosen, exam rows in one
    /// service call. Fields: 0 date dd-MM-yyyy, 1 initials, 2 flag, 3 site type, 4 infection type,
    /// 5 sewer defect code, 6 combat type, 7 amount, 8 trap type, 9 exam type or "Ingen", 10
    /// closed.
    /// </summary>
    private string GetSaveQuickInspection(string arguments)
    {
        String[] parms = arguments.Split('\t');
        for (int i = 0; i < parms.Length; i++)
        {
            parms[i] = EscapeSqlString(parms[i]);
        }
        // The flag is inverted into nobody_home: "1" becomes "0", any other value "1".
        if (parms[2].Equals("1"))
            parms[2] = "0";
        else
            parms[2] = "1";
        const Int32 REPORT_INSP_COMB = 3;

        string[] tableName = new string[REPORT_INSP_COMB] { "ver_report", "ver_inspec", "ver_combat" };
        // One call issues the report, inspection and combat keys in that order; the hash covers
        // the three names joined.
        string[] seqNoArray = GetMultipleSeqNoFromService(tableName, GetMd5Hash("ver_reportver_inspecver_combat"));

        // Only the first returned key is compared with "ERROR".
        if (seqNoArray[0].Equals("ERROR"))
        {
            return "ERROR: seq_no for ver_inspec and/or ver_combat could not be generated!";
        }

        /*** Default parameters ***/
        string site_seq_no = ToSqlNumber(Session["campaign_site_seq_no"].ToString());

        // report
        string report_seq_no = seqNoArray[0];
        // inspection
        string insp_seq_no = seqNoArray[1];
        // combat
        string combat_seq_no = seqNoArray[2];

        // report & inspection
        string init = "'" + parms[1] + "'";
        
        // r_ & i_
        string comments = "'Oprettet via Kampagne den " + DateTime.Now.ToString("dd-MM-yyyy HH:mm") + "'";
        // r_created & i_created
        string created = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
        // r_created_by & i_created_by
        string created_by = "'WEB'";

        // Empty initials become NULL in both the report and the inspection insert.
        if (parms[1].Length == 0)
        {
            init = "NULL";
        }
            

        /*** Current site data ***/

        string sql_select_site = "SELECT ekomnr, eejdnr, house_no_1, house_no_2, road_code FROM site WHERE site_seq_no = " + site_seq_no;
        // Throws if the service returns no row for the site.
        object[] site_selectParms = GetDataFromService(sql_select_site, GetMd5Hash(sql_select_site)).Tables[0].Rows[0].ItemArray;

        // r_
        string building_no_1 = "'" + site_selectParms[0].ToString() + "'";
        // r_
        string building_no_2 = "'" + site_selectParms[1].ToString() + "'";
        // r_
        string house_no_1 = site_selectParms[2].ToString();
        // house_no_1 is placed unquoted, so an empty value must become NULL; the quoted fields
        // become '' instead.
        if (house_no_1.Length == 0)
        {
            house_no_1 = "NULL";
        }
        // r_
        string house_no_2 = "'" + site_selectParms[3].ToString() + "'";
        // r_
        string road_code = "'" + site_selectParms[4].ToString() + "'";

        /*** Default report data ***/

        // r_
        string report_date = "'" + parms[0].Substring(6,4) + "-" + parms[0].Substring(3, 2) + "-" + parms[0].Substring(0,2) + "'";
        // r_
        string report_time = "NULL";
        // r_
        string name_type = "'a'"; 
        // r_
        string closed = "'" + parms[10] + "'";
        // r_
        string type_id = "(SELECT TOP 1 COALESCE(ver_types.type_id, '01') FROM ver_types WHERE ver_types.systype = '0' AND ver_types.web_default = '1')";
        // r_
        string site_type_id = "(CASE WHEN (SELECT report_active FROM ver_sitetype WHERE site_type_id = '" + parms[3] + "') = '0' THEN COALESCE((SELECT site_type_id FROM ver_sitetype WHERE web_default = '1'), '01') ELSE '" + parms[3] + "' END)";
        // r_
        string name = "(SELECT namefirm FROM ver_login WHERE userid = '" + Session["user"].ToString() + "')";
        // r_
        string telephone = "''";
        // r_
        string email = "NULL";
        // r_
        string contact_informer = "'0'";
        // r_
        string responsible_userid = "'" + Session["user"].ToString() + "'";

        // INSERT … SELECT rather than VALUES, so the subqueries for type_id, site_type_id and name
        // can be used as column values.
        string sql_insert_report = "INSERT INTO ver_report "
            + "(report_seq_no, site_seq_no, building_no_1, building_no_2, house_no_1, house_no_2, road_code, report_date, report_time, init, name_type, closed, type_id, site_type_id, comments, name, telephone, email, contact_informer, responsible_userid, created, created_by) "
            + "SELECT "
            + report_seq_no + ", "
            + site_seq_no + ", "
            + building_no_1 + ", "
            + building_no_2 + ", "
            + house_no_1 + ", "
            + house_no_2 + ", "
            + road_code + ", "
            + report_date + ", "
            + report_time + ", "
            + init + ", "
            + name_type  + ", "
            + closed  + ", "
            + type_id  + ", "
            + site_type_id + ", "
            + comments + ", "
            + name + ", "
            + telephone + ", "
            + email + ", "
            + contact_informer + ", "
            + responsible_userid + ", "
            + created + ", "
            + created_by;
            
        /*** Default inspection data ***/

        // i_
        string inspec_date = "'" + parms[0].Substring(6,4) + "-" + parms[0].Substring(3,2) + "-" + parms[0].Substring(0,2) + "'";
        // i_
        string inspec_time = "NULL";
        // i_
        string executed = "'1'";
        // i_
        string nobody_home = "'" + parms[2] + "'";
        // i_
        string type_id_ins = "(SELECT TOP 1 COALESCE(ver_types.type_id, '11') FROM ver_types WHERE ver_types.systype = '2' AND ver_types.web_default = '1')";
        // i_
        string site_type_id_ins = "'" + parms[3] + "'";
        // i_
        string infect_type_id = "'" + parms[4] + "'";
        // i_
        string guide = "'0'";
        // i_
        string enforce_wanted = "'0'";
        // i_
        string sewer_defect = "'" + parms[5] + "'";

        // The inspection row is tied to the report through report_seq_no.
        string sql_insert_inspection = "INSERT INTO ver_inspec( "
            + "insp_seq_no, report_seq_no, inspec_date, inspec_time, executed, nobody_home, type_id, site_type_id, infect_type_id, init, guide, enforce_wanted, sewer_defect, comments, created, created_by) "
            + "SELECT "
            + insp_seq_no + ", "
            + report_seq_no + ", "
            + inspec_date + ", "
            + inspec_time + ", "
            + executed + ", "
            + nobody_home + ", "
            + type_id_ins + ", "
            + site_type_id_ins + ", "
            + infect_type_id + ", "
            + init + ", "
            + guide + ", "
            + enforce_wanted + ", "
            + sewer_defect + ", "
            + comments + ", "
            + created + ", "
            + created_by;

        /*** Default combat data ***/

        // c_
        string combat_type_id = "'" + parms[6] + "'";
        // c_
        string amount = ToSqlNumber(parms[7].Replace(",", "."));
        // c_
        string depot = "'0'";
        // c_
        string no_of_depot = "NULL";
        // c_
        string type_trap = "'" + parms[8] + "'";
        // c_
        string no_traps_set = "NULL";

        string sql_insert_combat = "INSERT INTO ver_combat (combat_seq_no, insp_seq_no, combat_type_id, amount, depot, no_of_depot, type_trap, no_traps_set, comments, created, created_by) " +
                                      "VALUES (" +
                                      combat_seq_no + ", " +
                                      insp_seq_no + ", " +
                                      combat_type_id + ", " +
                                      amount + ", " +
                                      depot + ", " +
                                      no_of_depot + ", " +
                                      type_trap + ", " +
                                      no_traps_set + ", " +
                                      comments + ", " +
                                      created + ", " +
                                      created_by + ")";

        /*** Default exam data ***/
        string exam_type_id = "'" + parms[9] + "'";
        // Built always but sent only when an exam type other than "Ingen" was picked; "Ingen" is
        // the extra item Page_Load adds to the exam list.
        string sql_insert_exam = "INSERT INTO ver_exam (insp_seq_no, exam_type_id, created, created_by) " +
                                      "VALUES (" +
                                      insp_seq_no + ", " +
                                      exam_type_id + ", " +
                                      created + ", " +
                                      created_by + ")";
        // The hash must cover exactly the statements sent, in the same order, so both are replaced
        // together when the exam insert is added.
        string[] sql_query = { sql_insert_report, sql_insert_inspection, sql_insert_combat };
        string hash = GetMd5Hash( sql_insert_report + sql_insert_inspection + sql_insert_combat );

        if (!parms[9].Equals("Ingen"))
        {
            sql_query = new string[] { sql_insert_report, sql_insert_inspection, sql_insert_combat, sql_insert_exam };
            hash = GetMd5Hash( sql_insert_report + sql_insert_inspection + sql_insert_combat + sql_insert_exam );
        }

        int setResult = SetMultipleDataToService(sql_query, hash);

        if (setResult < 0)
        {
            return "ERROR: Database could not be updated! Error code: " + setResult.ToString();
        }

        // The length check is needed because Contains("") is true. Codes U, P, O and B (unknown,
        // private, public, both in the report query's CASE) trigger the receipt; the mail result
        // does not change the "Success" reply.
        if (parms[5].Length > 0 && "UPOB".Contains(parms[5]))
        {
            SendSewerDefectReceipt(insp_seq_no);
        }
        return "Success";
    }
    #endregion

    #region SendSewerDefectReceipt
    /// <summary>
    /// Fills the template from web setting 09 by replacing #address;, #inspecDate;, #inspecTime;
    /// and #sewerDefect;, then converts Danish letters to entities.
    /// </summary>
    private string CreateSewerDefectReceipt(string insp_seq_no)
    {
        string sql = GetSql_select_sewerDefect(insp_seq_no);
        object[] parms = GetDataFromService(sql, GetMd5Hash(sql)).Tables[0].Rows[0].ItemArray;
        string address = parms[0].ToString();
        string inspecDate = parms[1].ToString();
        string inspecTime = parms[2].ToString();
        string sewerDefect = parms[3].ToString();

        string bodyTemplate = GetWebSetting("09");

        bodyTemplate = bodyTemplate.Replace("#address;", address);
        bodyTemplate = bodyTemplate.Replace("#inspecDate;", inspecDate);
        bodyTemplate = bodyTemplate.Replace("#inspecTime;", inspecTime);
        bodyTemplate = bodyTemplate.Replace("#sewerDefect;", sewerDefect);

        return ChangeSpecialCharToCode(bodyTemplate);
    }

    private bool SendMail(string from, string to, string subject, string body)
    {
        // The ASCII round trip turns any non-ASCII character into '?', so the hash is taken over
        // the same text the byte array carries.
        Byte[] bodyByteArray = Encoding.ASCII.GetBytes(body);
        string bodyString = Encoding.ASCII.GetString(bodyByteArray);

        string md5Hash = GetMd5Hash(from + to + subject + bodyString);
        if (useWsSubstitude)
        {
            // The substitute service also gets the physical path of the Config folder.
            if (wsSubstitute.SendMail(from, to, subject, bodyByteArray, md5Hash, Server.MapPath("Config")))
            {
                return true;
            }
        }
        else
        {
            if (webService.SendMail(from, to, subject, bodyByteArray, md5Hash))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sends the receipt to each comma-separated address in setting 07, with spaces removed, from
    /// the setting 01 sender. An empty list returns false without sending.
    /// </summary>
    private bool SendSewerDefectMail(string body)
    {
        string from = GetWebSetting("01");
        string subject = ReplaceDanishLetters(GetWebSetting("08"));
        string to = GetWebSetting("07").Replace(" ", "");

        string[] receipients = to.Split(',');

        if (to.Length == 0)
        {
            return false;
        }

        bool retVal = true;
        for (int i = 0; i < receipients.Length; i++)
        {
            // SendMail comes before && so every recipient is tried even after a failure: a failure
            // on the first and success on the second still sends both and returns false.
            retVal = SendMail(from, receipients[i], subject, body) && retVal;
        }

        return retVal;
    }

    private bool SendSewerDefectReceipt(string insp_seq_no)
    {
        string body = CreateSewerDefectReceipt(insp_seq_no);
        return SendSewerDefectMail(body);
    }
    #endregion

    #region Page_Load
    /// <summary>
    /// Stops early with a notice when the session enables the integration. Otherwise it chooses the
    /// service proxy and builds the client callback script, which calls CallBackHandler on success
    /// and OnError on error. Users without a session are redirected, or, during a callback, get an
    /// exception.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["RHIntegrationEnabled"] != null && Session["RHIntegrationEnabled"].ToString() == "true")
        {
            form1.InnerHtml = "INFORMATION:<br /><br />Integrationen til Rottehullet er slået til.<br />Denne side er ikke understøttet når integrationen til Rottehullet er slået til!";
            return;
        }
        if (System.Configuration.ConfigurationManager.AppSettings["UseWsSubstitude"] == "true")
        {
            useWsSubstitude = true;
        }
        else
        {
            webService.SetPolicy("Signing");
        }
        _callbackstr = this.Page.ClientScript.GetCallbackEventReference(this, "Command", "CallBackHandler", "context", "OnError", false);

        SetProgVers();

        if ((!IsPostBack && !IsCallback) || IsPostBack)
        {
            if (Session["user"] == null)
            {
                Response.Redirect("default.aspx");
            }
        }

        if (IsCallback)
        {
            if (Session["user"] == null)
            {
                // A callback cannot redirect, so the exception message goes to the client's
                // OnError handler instead.
                throw new Exception("Sessionen er udløbet.\nGå til login siden og log på igen!");
            }
        }

        if (!IsPostBack && !IsCallback)
        {
            // First load only: fill today's date, the user's initials and the drop-downs for the
            // quick inspection form.
            TextBox_Date.Text = DateTime.Now.ToString("dd-MM-yyyy");
            TextBox_Init.Text = Session["user"].ToString();
            PopulateDropDownList(DropDownList_InspecSiteType, "SELECT site_type_name, site_type_id FROM ver_sitetype WHERE ver_sitetype.inspec_active ='1' ORDER BY web_default DESC", false, false);
            PopulateDropDownList(DropDownList_InspecInfectType, "SELECT infect_type_name, infect_type_id FROM ver_infect_type ORDER BY web_default DESC", false, false);
            PopulateDropDownList(DropDownList_CombatType, "SELECT combat_type_name, combat_type_id FROM ver_combat_type WHERE ver_combat_type.not_approved = 0 ORDER BY web_default DESC", false, false);
            PopulateDropDownList(DropDownList_CombatTypeTrap, "SELECT type_name, type_id FROM ver_type_trap ORDER BY type_id", false, false);
            PopulateDropDownList(DropDownList_ExamType, "SELECT exam_type_name, exam_type_id FROM ver_exam_type ORDER BY web_default DESC", false, true);

            // Restores the last search saved by GetList, redrawing the list and refilling the
            // filter fields from its tab-separated parts.
            if (Session["campaignListArguments"] != null)
            {
                String[] parms = Session["campaignListArguments"].ToString().Split('\t');
                div_adresser.InnerHtml = CreateList(GetSql_select_adresse(parms[0], parms[1], parms[2], parms[3], parms[4], parms[5], parms[6]), CreateHeader_Default(parms[0]), RecordMethod.Default);
                div_liste_box.Attributes.Add("style", "display:block;");
                TextBox_Year.Text = parms[0];
                DropDownList_Campaign.Text = parms[1];
                DropDownList_Period.Text = parms[2];
                TextBox_Address.Text = parms[3];
                TextBox_Zip.Text = parms[4];
                TextBox_Town.Text = parms[5];
            }
            else
            {
                // Generic list
                DateTime now = DateTime.Now;
                TextBox_Year.Text = now.Year.ToString();
                // Picks the half-year matching the query rule: months 1–6 are "Forår", 7–12
                // "Efterår".
                if (now.Month < 7)
                    DropDownList_Period.Text = "Forår";
                else
                    DropDownList_Period.Text = "Efterår";
            }

            // Hides the map button unless the session's googleMaps setting is "true".
            if (!GoogleMapsEnabled())
            {
                div_Button_DisplayMap.Attributes.Add("style", "display:none;");
            }
        }
    }
    #endregion
}
