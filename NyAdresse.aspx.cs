/*
 * Creates a rat-control site record set for the address held in session state, sending SQL through
 * a remote service instead of a direct database connection. Page_Load picks the service backend,
 * checks the session, calls OpretSite and then redirects back to the address page; the client
 * callback can also start site creation. OpretSite reads the address row from addr_entry and
 * reuses an existing site when one is found. Otherwise it inserts into site, rat_site,
 * x_site_mapsheet and x_site_land_register in that order, all keyed by one site_seq_no. Every
 * statement is sent together with an MD5 digest of its text plus a configured shared secret.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Security.Cryptography;

public partial class NyAdresse : System.Web.UI.Page, ICallbackEventHandler {
    /// <summary>
    /// Remote service used when the substitute is not configured; Page_Load sets its "Signing"
    /// policy before any call goes through it.
    /// </summary>
    private WebReference.Service_GeoEnvironWse webService = new WebReference.Service_GeoEnvironWse();
    private string error = "<div style=\"color:red; \">ERROR: Site could not be creted!</div>";

    /// <summary>
    /// Alternative service with the same Get, Set and GetSeq_no calls, chosen when the
    /// UseWsSubstitude setting is "true".
    /// </summary>
    private WsGESubstitute.Service_Substitute wsSubstitute = new WsGESubstitute.Service_Substitute();

    // Dette modul kaldes 2 gange, en gang ved normal trafik, og en gang ved callback:
    protected string _callbackstr = "";

    #region Implementation of ICallbackEventHandler

    /// <summary>
    /// ASP.NET calls this before GetCallbackResult, so the argument stored here is what the
    /// dispatch below reads.
    /// </summary>
    void ICallbackEventHandler.RaiseCallbackEvent(String eventArgument) {
        _eventArgument = eventArgument;
    }

    /// <summary>
    /// Dispatches on the prefix of the client argument: "CallBackTest:" returns a fixed string,
    /// "OpretSite:" runs site creation and returns the new or existing site_seq_no, and anything
    /// else returns an error text. Only the prefix is checked; text after it is not read.
    /// </summary>
    String ICallbackEventHandler.GetCallbackResult() {
        if (_eventArgument.StartsWith("CallBackTest:")) {
            return CallBackTest();
        }

        if (_eventArgument.StartsWith("OpretSite:")) {
            return OpretSite("TW");
        }

        return "Error in callback";
    }

    #endregion

    /// <summary>
    /// Holds the callback argument between RaiseCallbackEvent and GetCallbackResult within one
    /// request.
    /// </summary>
    protected string _eventArgument = "";

    private string CallBackTest() {
        return "Succes";
    }

    /// <summary>
    /// Doubles every single quote so the value can sit inside a quoted SQL literal, e.g. O'Hara
    /// becomes O''Hara; null gives an empty string, which callers still wrap in quotes.
    /// </summary>
    private static string SqlText(string value) {
        return value == null ? "" : value.Replace("'", "''");
    }

    private int Get_source() {
        string sql;
        DataSet ds;

        // Hent source fra increment:
        try
        {
            sql = "SELECT increment.last_used FROM increment WHERE increment.table_name = 'SOURCE'";

            ds = GetDataFromService(sql, GetMd5Hash(sql));

            return Int32.Parse(ds.Tables[0].Rows[0].ItemArray[0].ToString());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Returns the site_seq_no of a 'rat' type site at the given municipality and address, or 0
    /// when none matches; OpretSite takes 0 to mean a new site row must be inserted.
    /// </summary>
    private int Get_site_seq_no(int ekomnr, string road_code, int house_no_1, string house_no_2) {
        string sql;
        DataSet ds;

        try
        {
            // The quoted letter is never NULL here, so the right side is always that letter; an
            // empty letter therefore matches rows whose house_no_2 is NULL or empty.
            sql = "SELECT site.site_seq_no FROM site JOIN site_type ON site_type.site_type_id = site.site_type_id WHERE site_type.sys_type = 'rat' AND site.ekomnr = " + ekomnr + " AND site.road_code = '" + SqlText(road_code) + "' AND site.house_no_1 = " + house_no_1 + " AND coalesce(site.house_no_2, '') = coalesce('" + SqlText(house_no_2) + "', site.house_no_2, '')";

            ds = GetDataFromService(sql, GetMd5Hash(sql));

            if (ds.Tables[0].Rows.Count > 0) {
                return Int32.Parse(ds.Tables[0].Rows[0].ItemArray[0].ToString());
            }

            return 0;
        }
        catch (Exception ex)
        {
            // Only the message of the caught exception is carried on.
            throw new Exception(ex.Message);
        }
    }

    private static string secret = ConfigurationManager.AppSettings["SharedSecret"];

    /// <summary>
    /// Returns a 32-character lowercase hex MD5 digest of the input with the configured
    /// SharedSecret appended, encoded as ASCII. Each statement is sent with the digest of its exact
    /// text, so the digest must be taken after the statement is fully built.
    /// </summary>
    private static string GetMd5Hash(string input) {
        MD5 md5 = MD5.Create();
        byte[] hash = md5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(input + secret));
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // "x2" gives two lowercase hex digits per byte, so the 16 digest bytes give 32
            // characters.
            sb.Append(hash[i].ToString("x2"));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Sends a query to whichever backend useWsSubstitude selects and returns its DataSet.
    /// </summary>
    private DataSet GetDataFromService(string sql, string hash) {
        try {
            if (useWsSubstitude) {
                return wsSubstitute.Get(sql, hash);
            } else {
                return webService.Get(sql, hash);
            }
        } catch {
            // On an ordinary request Response.Redirect sends the user to the error page and ends
            // the request; during a callback there is no redirect, and the exception below is what
            // the caller sees.
            if (!IsCallback) {
                Response.Redirect("~/ServiceNotAvailable.aspx");
            }

            throw new ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere.");
        }
    }
    /// <summary>
    /// Runs a modifying statement; callers treat any return value other than 0 as failure.
    /// </summary>
    private int SetDataToService(string sql, string hash) {
        try {
            if (useWsSubstitude) {
                return wsSubstitute.Set(sql, hash);
            } else {
                return webService.Set(sql, hash);
            }
        } catch {
            if (!IsCallback) {
                Response.Redirect("~/ServiceNotAvailable.aspx");
            }

            throw new ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere.");
        }
    }
    /// <summary>
    /// Asks the service for the next sequence number of the named table, returned as text; the
    /// digest is taken over the table name alone.
    /// </summary>
    private string GetSeqNoFromService(string tableName, string hash) {
        try {
            if (useWsSubstitude) {
                return wsSubstitute.GetSeq_no(tableName, hash);
            } else {
                return webService.GetSeq_no(tableName, hash);
            }
        } catch {
            if (!IsCallback) {
                Response.Redirect("~/ServiceNotAvailable.aspx");
            }

            throw new ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere.");
        }
    }

    /// <summary>
    /// Returns the 15 columns of the first addr_entry row that matches the session's road_code,
    /// house_no_1 and house_no_2, converted to strings. OpretSite reads them by position, so the
    /// column order in the SELECT must stay as it is.
    /// </summary>
    private string[] GetAddressInfo() {
        // Fremsøg information om adresse:
        string road_code, house_no_1, house_no_2, sql;

        DataSet ds;
        try
        {
            road_code = "'" + SqlText(Session["road_code"].ToString()) + "'";
            // Parsing and reformatting turns the house number into plain digits before it goes
            // into the SQL text; a non-numeric value throws here.
            house_no_1 = Int32.Parse(Session["house_no_1"].ToString()).ToString();
            // With no letter in session, the unquoted NULL makes the right coalesce fall back to
            // the row's own house_no_2. The test then compares the row with itself, so rows with
            // any letter match and the first returned row is used.
            house_no_2 = "NULL";

            if (Session["house_no_2"].ToString().Length > 0) {
                house_no_2 = "'" + SqlText(Session["house_no_2"].ToString()) + "'";
            }

            sql = "SELECT addr_entry.ekomnr, addr_entry.eejdnr, addr_entry.site_name, addr_entry.road_code, addr_entry.house_no_1, addr_entry.house_no_2, addr_entry.site_address, addr_entry.postal_codes_id, addr_entry.land_reg_no, addr_entry.land_reg_code, addr_entry.bbr_zone, addr_entry.bbr_use, addr_entry.bbr_drain, addr_entry.x_coor, addr_entry.y_coor FROM addr_entry WHERE addr_entry.road_code = " + road_code + " AND addr_entry.house_no_1 = " + house_no_1 + " AND coalesce(addr_entry.house_no_2, '') = coalesce(" + house_no_2 + ", addr_entry.house_no_2, '')";

            ds = GetDataFromService(sql, GetMd5Hash(sql));

            // An empty result throws here and surfaces as the exception below; DBNull columns
            // become empty strings.
            object[] tmpAdr = ds.Tables[0].Rows[0].ItemArray;
            string[] myAdr = new string[tmpAdr.Length];

            for (int i = 0; i < tmpAdr.Length; i++) {
                myAdr[i] = tmpAdr[i].ToString();
            }
            return myAdr;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Fetches the next x_site_land_register number; a non-numeric reply fails in Int32.Parse and
    /// is rethrown with the method name in front.
    /// </summary>
    private int Create_x_site_land_seq_no() {
        // Hent næste nummer fra "x_site_land_register":
        string seqNo;

        try
        {
            seqNo = GetSeqNoFromService("x_site_land_register", GetMd5Hash("x_site_land_register"));

            return Int32.Parse(seqNo);
        }
        catch (Exception ex)
        {
            throw new Exception("Error in Create_x_site_land_seq_no: " + ex.Message);
        }
    }

    private int Create_site_seq_no() {
        // Hent næste nummer fra "site":
        string seqNo;

        try
        {
            seqNo = GetSeqNoFromService("site", GetMd5Hash("site"));

            return Int32.Parse(seqNo);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Inserts one site row and throws, including the statement text, when the service reports a
    /// nonzero result. INSERT ... SELECT is used so that site_id and site_type_id can be given as
    /// subqueries evaluated by the database.
    /// </summary>
    private bool Insert_site_record(int a_site_seq_no, string a_site_name, string a_site_address, string a_postal_codes_id, string a_road_code, int a_house_no_1, string a_house_no_2, int a_eejdnr, string a_landregno, string a_land_reg_code, int a_ekomnr) {
        string sql;

        string site_seq_no = a_site_seq_no.ToString();
        // Next id in the 'WROTTE-' plus six digits series: the six digits from position 8 of the
        // highest id are read, 1000001 is added and the last six characters are kept to restore
        // leading zeros. Example: WROTTE-000041 gives 41 + 1000001 = 1000042, so WROTTE-000042;
        // with no such id the default WROTTE-000000 yields WROTTE-000001.
        string site_id = "(select 'WROTTE-' + right(convert(varchar(7),convert(integer, substring(COALESCE(max(site_id), 'WROTTE-000000'),8,6)) + 1000001),6) FROM site WHERE site_id like 'WROTTE-[0-9][0-9][0-9][0-9][0-9][0-9]')";
        string site_name = "'" + a_site_name.Replace("'", "''") + "'";
        string site_address = "'" + a_site_address.Replace("'", "''") + "'";
        string postal_codes_id = "'" + SqlText(a_postal_codes_id) + "'";
        string site_type_id = "(SELECT site_type.site_type_id FROM site_type WHERE site_type.sys_type = 'rat')";
        string road_code = "'" + SqlText(a_road_code) + "'";
        string house_no_1 = a_house_no_1.ToString();
        // An empty letter is stored as SQL NULL, not as an empty string.
        string house_no_2 = "NULL";
        string eejdnr = a_eejdnr.ToString();
        string landregno = "'" + SqlText(a_landregno) + "'";
        string land_reg_code = "'" + SqlText(a_land_reg_code) + "'";
        string ekomnr = a_ekomnr.ToString();
        // Only the date part is stored.
        string created = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
        string created_by = "'WEB'";

        if (a_house_no_2.Length > 0) {
            house_no_2 = "'" + SqlText(a_house_no_2) + "'";
        }

        // Hvis "postal_codes_id" er undefineret, så brug "0000":
        if (a_postal_codes_id.Length == 0) {
            postal_codes_id = "'0000'";
        }

        sql = "INSERT INTO site (site_seq_no, site_id, site_name, site_address, postal_codes_id, site_type_id, road_code, house_no_1, house_no_2, eejdnr, landregno, land_reg_code, ekomnr, created, created_by) SELECT " + site_seq_no + ", " + site_id + ", " + site_name + ", " + site_address + ", " + postal_codes_id + ", " + site_type_id + ", " + road_code + ", " + house_no_1 + ", " + house_no_2 + ", " + eejdnr + ", " + landregno + ", " + land_reg_code + ", " + ekomnr + ", " + created + ", " + created_by;

        if (SetDataToService(sql, GetMd5Hash(sql)) != 0) {
            throw new Exception("Error in Insert_site_record sql: " + sql);
        }

        return true;
    }

    /// <summary>
    /// Builds a parenthesized scalar subquery for embedding into the rat_site insert, not a full
    /// statement. It picks one district row on the road whose house number range holds the number,
    /// where a NULL upper bound means no limit. Its parity must also fit: even rows for even
    /// numbers, odd rows for odd numbers, and odd rows for even numbers only when the road has no
    /// even-starting row. Example: 12 on a road whose rows all start at 1 matches through the last
    /// branch; an odd number on a road with only even-starting rows matches nothing and yields
    /// NULL.
    /// </summary>
    private string GetSql_RatDistrict(string a_road_code, int house_no_1) {
        string road_code = SqlText(a_road_code);
        return "(SELECT TOP 1 rat_district_road_code.rat_district_code FROM rat_district_road_code, rat_district WHERE ( rat_district_road_code.rat_district_code = rat_district.code ) AND ( rat_district_road_code.road_code = '" + road_code + "' ) AND ( " + house_no_1 + " >= rat_district_road_code.house_no_from ) AND ( ( " + house_no_1 + " <= rat_district_road_code.house_no_to OR rat_district_road_code.house_no_to IS NULL ) ) AND ( (rat_district_road_code.house_no_from % 2 = 0 AND " + house_no_1 + " % 2 = 0) OR (rat_district_road_code.house_no_from % 2 <> 0 AND " + house_no_1 + " % 2 <> 0) OR ((rat_district_road_code.house_no_from % 2 <> 0 AND " + house_no_1 + " % 2 = 0) AND NOT EXISTS (SELECT 'x' FROM rat_district_road_code c WHERE c.road_code = '" + road_code + "' AND c.house_no_from % 2 = 0) ) ) )";
    }

    /// <summary>
    /// Inserts the rat_site row for an existing site_seq_no; empty BBR values become SQL null,
    /// vermin_disp is set to '0', and the district comes from the embedded subquery.
    /// </summary>
    private bool Insert_rat_site_record(int a_site_seq_no, string a_bbr_zone, string a_bbr_use, string a_bbr_drain, string a_road_code, int house_no_1) {
        string sql;

        string site_seq_no = a_site_seq_no.ToString();
        string bbr_zone = "null";
        string bbr_use = "null";
        string bbr_drain = "null";
        string vermin_disp = "'0'";
        string created = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
        string created_by = "'WEB'";


        if (a_bbr_zone.Length > 0) {
            bbr_zone = "'" + SqlText(a_bbr_zone) + "'";
        }

        if (a_bbr_use.Length > 0) {
            bbr_use = "'" + SqlText(a_bbr_use) + "'";
        }

        if (a_bbr_drain.Length > 0) {
            bbr_drain = "'" + SqlText(a_bbr_drain) + "'";
        }

        string rat_district = GetSql_RatDistrict(a_road_code, house_no_1);

        sql = "INSERT INTO rat_site (site_seq_no, bbr_zone, bbr_use, bbr_drain, vermin_disp, rat_district, created, created_by) SELECT " + site_seq_no + ", " + bbr_zone + ", " + bbr_use + ", " + bbr_drain +  ", " + vermin_disp + ", " + rat_district + ", " + created + ", " + created_by;

        if (SetDataToService(sql, GetMd5Hash(sql)) != 0) {
            throw new Exception("Error in Insert_rat_site_record sql: " + sql);
        }

        return true;
    }

    /// <summary>
    /// Inserts the map position for the site, taking the map id from the GeoView default_map_id
    /// entry in app_settings.
    /// </summary>
    private bool Insert_x_site_mapsheet_record(int a_site_seq_no, string a_x_coor, string a_y_coor) {
        string sql;

        string site_seq_no = a_site_seq_no.ToString();
        string mapsheet_id = "(SELECT app_value FROM app_settings WHERE app_section = 'GeoView' AND app_key = 'default_map_id')";
        // Comma decimal separators become points, so "123456,78" is stored as '123456.78'.
        string x_coor = "'" + SqlText(a_x_coor.Replace(',', '.')) + "'";
        string y_coor = "'" + SqlText(a_y_coor.Replace(',', '.')) + "'";
        string coor_no = "0";
        string created = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
        string created_by = "'WEB'";

        sql = "INSERT INTO x_site_mapsheet (site_seq_no, mapsheet_id, x_coor, y_coor, coor_no, created, created_by) select " + site_seq_no + ", " + mapsheet_id + ", " + x_coor + ", " + y_coor + ", " + coor_no + ", " + created + ", " + created_by;

        if (SetDataToService(sql, GetMd5Hash(sql)) != 0) {
            throw new Exception("Error in Insert_x_site_mapsheet_record sql: " + sql);
        }

        return true;
    }

    /// <summary>
    /// Unlike the other inserts, this returns false on a nonzero service result instead of
    /// throwing; OpretSite turns that into an exception.
    /// </summary>
    private bool Insert_x_site_land_register_record(int a_site_seq_no, int a_x_site_land_seq_no, string a_land_reg_no, string a_land_reg_code) {
        string sql;

        string site_seq_no = a_site_seq_no.ToString();
        string x_site_land_seq_no = a_x_site_land_seq_no.ToString();
        string land_reg_no = "'" + SqlText(a_land_reg_no) + "'";
        string land_reg_code = "'" + SqlText(a_land_reg_code) + "'";
        string created = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
        string created_by = "'WEB'";

        sql = "INSERT INTO x_site_land_register (site_seq_no, x_site_land_seq_no, land_reg_no, land_reg_code, created, created_by) VALUES(" + site_seq_no + ", " + x_site_land_seq_no + ", " + land_reg_no + ", " + land_reg_code + ", " + created + ", " + created_by + ")";

        if (SetDataToService(sql, GetMd5Hash(sql)) != 0) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// True when a land register link with this site, number and code already exists; OpretSite
    /// checks it so the link is not added twice.
    /// </summary>
    private bool x_site_land_register_record_Exists(int site_seq_no, string land_reg_no, string land_reg_code) {
        string sql;

        DataSet ds;

        try
        {
            sql = "SELECT count(*) FROM x_site_land_register WHERE x_site_land_register.site_seq_no = " + site_seq_no +  " AND x_site_land_register.land_reg_no = '" + SqlText(land_reg_no) + "' AND x_site_land_register.land_reg_code = '" + SqlText(land_reg_code) + "'";

            ds = GetDataFromService(sql, GetMd5Hash(sql));

            if (Int32.Parse(ds.Tables[0].Rows[0].ItemArray[0].ToString()) == 0) {
                return false;
            }

            return true;
        }
        catch (Exception ex)
        {
            throw new Exception("Error in x_site_land_register_record_Exists: " + ex.Message);
        }
    }

    /// <summary>
    /// Returns the site_seq_no for the session address as text. If a site joined to rat_site
    /// already exists for the road, number and letter, its number is returned and nothing is
    /// inserted. Otherwise a rat-type site is reused or created, then rat_site, x_site_mapsheet
    /// and, when missing, x_site_land_register rows are added. Each insert is its own service call,
    /// so an exception part way leaves the earlier rows in place.
    /// </summary>
    public string OpretSite(string site_parm) {
        // Hent info om den allerede oprettede adresse:
        string[] tmpAddrInfo = GetAddressInfo();

        // Indexes follow the column order of the SELECT in GetAddressInfo; an empty ekomnr, eejdnr
        // or house_no_1 throws in Int32.Parse.
        int ekomnr = Int32.Parse(tmpAddrInfo[0]);
        int eejdnr = Int32.Parse(tmpAddrInfo[1]);

        string site_name = tmpAddrInfo[2];
        string road_code = tmpAddrInfo[3];
        int house_no_1 = Int32.Parse(tmpAddrInfo[4]);
        string house_no_2 = tmpAddrInfo[5];
        string site_address = tmpAddrInfo[6];
        string postal_codes_id = tmpAddrInfo[7];
        string landregno = tmpAddrInfo[8];
        string land_reg_code = tmpAddrInfo[9];
        string bbr_zone = tmpAddrInfo[10];
        string bbr_use = tmpAddrInfo[11];
        string bbr_drain = tmpAddrInfo[12];
        string x_coor = tmpAddrInfo[13];
        string y_coor = tmpAddrInfo[14];

        // Find ud af om der allerede findes en skid:
        int site_seq_no;
        string sql;
        DataSet ds;
        // Unlike Get_site_seq_no, this lookup does not filter on ekomnr, and it only finds sites
        // that already have a rat_site row.
        sql = "SELECT site.site_seq_no FROM site, rat_site WHERE site.site_seq_no = rat_site.site_seq_no "
            + " AND road_code = '" + SqlText(road_code) + "' AND house_no_1 = " + house_no_1
            + " AND coalesce(site.house_no_2, '') = coalesce('" + SqlText(house_no_2) + "', site.house_no_2, '')";

        ds = GetDataFromService(sql, GetMd5Hash(sql));

        // An empty result throws on Rows[0] and leads into the creation path in the catch block.
        try {
            site_seq_no = Int32.Parse(ds.Tables[0].Rows[0].ItemArray[0].ToString());
        } catch {
            // A rat-type site may exist without its rat_site row; in that case it is reused and
            // only the related rows are added.
            site_seq_no = Get_site_seq_no(ekomnr, road_code, house_no_1, house_no_2);

            if (site_seq_no == 0) {
                // The site row must exist before the rat_site, mapsheet and land register rows,
                // which all carry this number.
                site_seq_no = Create_site_seq_no();

                // Opret record i "site":
                Insert_site_record(site_seq_no, site_name, site_address, postal_codes_id, road_code, house_no_1, house_no_2, eejdnr, landregno, land_reg_code, ekomnr);
            }

            // Opret record i "rat_site":
            Insert_rat_site_record(site_seq_no, bbr_zone, bbr_use, bbr_drain, road_code, house_no_1);

            // Opret record i "x_site_mapsheet":
            Insert_x_site_mapsheet_record(site_seq_no, x_coor, y_coor);

            // Opret record i "x_site_land_register":
            if (!x_site_land_register_record_Exists(site_seq_no, landregno, land_reg_code)) {
                int new_x_site_land_seq_no = Create_x_site_land_seq_no();

                if (!Insert_x_site_land_register_record(site_seq_no, new_x_site_land_seq_no, landregno, land_reg_code)) {
                    throw new Exception("Error in Insert_x_site_land_register_record");
                }
            }
        }

        return site_seq_no.ToString();
    }

    /// <summary>
    /// The backend is chosen first because every service helper reads useWsSubstitude.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e) {
        if (ConfigurationManager.AppSettings["UseWsSubstitude"] == "true") {
            useWsSubstitude = true;
        } else {
            webService.SetPolicy("Signing");
        }

        // Builds the client script call that sends the JavaScript value Command to the server
        // asynchronously, passes context through, and routes the result to CallBackHandler and
        // errors to OnError.
        _callbackstr = this.Page.ClientScript.GetCallbackEventReference(this, "Command", "CallBackHandler", "context", "OnError", true);

        // Response.Redirect ends the request here, so the steps below run only when a user is in
        // session.
        if (Session["user"] == null) {
            Response.Redirect("~/Default.aspx");
        }

        // All three keys must be present; house_no_2 may be empty but not null, because
        // GetAddressInfo calls ToString on it.
        if (Session["road_code"] == null || Session["house_no_1"] == null || Session["house_no_2"] == null) {
            Response.Write("<div style=\"color:red; \">ERROR: Unintended usage.</div>");
            return;
        }

        // Opret ny skidsite med de oplysninger der er valgt i "Address.aspx":
        try {
            // Stores the returned site_seq_no in session; on failure the message is written out
            // and the address keys stay in session.
            Session["site_seq_no"] = OpretSite("Bliver tilsyneladende ikke brugt til en skid!");
        } catch (Exception ex) {
            Response.Write("<div style=\"color:red; \">ERROR: Site blev ikke, eller kun delvist, oprettet.<br />Exception message: " + ex.Message + "</div>");
            return;
        }

        // Clear session:
        Session["road_code"] = null;
        // With the keys cleared, a reload of this page stops at the check above instead of running
        // creation again.
        Session["house_no_1"] = null;
        Session["house_no_2"] = null;

        Response.Redirect("~/Address.aspx");
    }

    /// <summary>
    /// Defaults to the signed web service; Page_Load sets it before any service helper runs.
    /// </summary>
    private bool useWsSubstitude = false;
}
