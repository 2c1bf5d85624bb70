/*
 * Serves an editing screen for one site and its nested report, inspec, combat and exam records,
 * almost entirely through ASP.NET client callbacks. Page_Load fills the dropdowns on the first
 * plain request. Each later callback string passes through RaiseCallbackEvent to
 * GetCallbackResult, which picks a reader or a GetSave writer by its prefix. All data access sends
 * a SQL string plus GetMd5Hash of it through a wrapper that chooses wsSubstitute or webService by
 * the UseWsSubstitude setting. Session keys hold the current site, report, inspec, combat and
 * exam, so a record must be loaded before it or its children can be saved.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;

/// <summary>
///Address class.
///</summary>
public partial class Address : global::System.Web.UI.Page, global::System.Web.UI.ICallbackEventHandler, global::System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    ///useWsSubstitude field.
    ///</summary>
    private bool useWsSubstitude;
    
    /// <summary>
    ///_callbackstr field.
    ///</summary>
    protected string _callbackstr;
    
    /// <summary>
    ///_eventArgument field.
    ///</summary>
    protected string _eventArgument = "";
    
    /// <summary>
    ///cssClass field.
    ///</summary>
    private string[] cssClass = new string[] { "record1", "record2" };
    
    /// <summary>
    ///sessionExpiredMessage field.
    ///</summary>
    private string sessionExpiredMessage = "Sessionen er udloebet.\nGaa til startsiden og log paa igen!";
    
    /// <summary>
    ///wsSubstitute field.
    ///</summary>
    private global::WsGESubstitute.Service_Substitute wsSubstitute = new global::WsGESubstitute.Service_Substitute();
    
    /// <summary>
    ///secret field.
    ///</summary>
    private static string secret = System.Configuration.ConfigurationManager.AppSettings["SharedSecret"];
    
    /// <summary>
    ///RecordMethod enum.
    ///</summary>
    private enum RecordMethod {
        /// <summary>
        /// CreateList uses this to pick both the size of the scroll container and the CreateRecord
        /// builder that renders each row.
        /// </summary>
        Report,
        Inspec,
        Combat,
        Exam
    }
    
    /// <summary>
    ///Page_Load method.
    ///</summary>
    protected void Page_Load(object sender, global::System.EventArgs e) {
        // The setting must be exactly the lowercase string true. Any other value, including a
        // missing key, leaves useWsSubstitude false, and SetPolicy is then called on webService
        // before this request makes any service call.
        if (System.Configuration.ConfigurationManager.AppSettings["UseWsSubstitude"] == "true") {
            useWsSubstitude = true;
        } else {
            webService.SetPolicy("Signing");
        }
        // Built on every request, callbacks included. The stored script in _callbackstr routes
        // replies to the client function CallBackHandler and callback exceptions to OnError.
        _callbackstr = Page.ClientScript.GetCallbackEventReference(this, "Command", "CallBackHandler", "context", "OnError", false);
        // Runs before any session check, so Version.txt is read on every request, callbacks and
        // redirected requests alike.
        SetProgVers();
        // Callbacks render no controls, so only the first plain request fills the lists. Filling
        // them again would append duplicate items, because PopulateDropDownList only adds.
        if (!IsPostBack && !IsCallback) {
            // A first request without a logged-in user goes back to the start page. The callback
            // case is handled at the end of Page_Load.
            if (Session["user"] == null) {
                Response.Redirect("~/Default.aspx");
                return;
            }
            div_init.InnerHtml = Session["user"].ToString();
            // Most lists come in pairs: the plain list shows stored values and its Edit twin is
            // for choosing. Several Edit queries add an active filter, so an inactive entry still
            // displays but cannot be picked. The last argument adds a blank first item.
            PopulateDropDownList(DropDownList_SiteDistrict, "SELECT name, code FROM rat_district", true);
            PopulateDropDownList(DropDownList_SiteDistrictEdit, "SELECT name, code FROM rat_district", true);
            PopulateDropDownList(DropDownList_SiteFirm, "SELECT name, code FROM ver_firm WHERE systype = '1'", true);
            PopulateDropDownList(DropDownList_SiteFirmEdit, "SELECT name, code FROM ver_firm WHERE systype = '1'", true);
            PopulateDropDownList(DropDownList_SiteUse, "SELECT name, code FROM food_use", true);
            PopulateDropDownList(DropDownList_SiteUseEdit, "SELECT name, code FROM food_use", true);
            PopulateDropDownList(DropDownList_SiteEjendomstype, "select Navn, Id from rh_Ejendomstype order by Indeks", true);
            PopulateDropDownList(DropDownList_SiteEjendomstypeEdit, "select Navn, Id from rh_Ejendomstype where Aktiv = '1' order by Indeks", true);
            // Report and inspec type lists get no blank item. ORDER BY web_default DESC puts
            // flagged rows first, so a default-flagged row is what the list shows when nothing
            // else is selected.
            PopulateDropDownList(DropDownList_ReportType, "SELECT type_name, type_id FROM ver_types WHERE systype = '0' ORDER BY web_default DESC", false);
            PopulateDropDownList(DropDownList_ReportTypeEdit, "SELECT type_name, type_id FROM ver_types WHERE systype = '0' AND active = '1' ORDER BY web_default DESC", false);
            PopulateDropDownList(DropDownList_ReportSiteType, "SELECT site_type_name, site_type_id FROM ver_sitetype WHERE ver_sitetype.inspec_active ='1' AND report_active = '1' ORDER BY web_default DESC", true);
            PopulateDropDownList(DropDownList_ReportSiteTypeEdit, "SELECT site_type_name, site_type_id FROM ver_sitetype WHERE ver_sitetype.inspec_active ='1' AND report_active = '1' ORDER BY web_default DESC", true);
            PopulateDropDownList(DropDownList_InspecType, "SELECT type_name, type_id FROM ver_types WHERE systype ='2' ORDER BY web_default DESC", false);
            PopulateDropDownList(DropDownList_InspecTypeEdit, "SELECT type_name, type_id FROM ver_types WHERE systype ='2' AND active = '1' ORDER BY web_default DESC", false);
            PopulateDropDownList(DropDownList_InspecSiteType, "SELECT site_type_name, site_type_id FROM ver_sitetype WHERE ver_sitetype.inspec_active ='1' ORDER BY web_default DESC", true);
            PopulateDropDownList(DropDownList_InspecSiteTypeEdit, "SELECT site_type_name, site_type_id FROM ver_sitetype WHERE ver_sitetype.inspec_active ='1' AND ver_sitetype.report_active ='1' ORDER BY web_default DESC", true);
            PopulateDropDownList(DropDownList_InspecInfectType, "SELECT infect_type_name, infect_type_id FROM ver_infect_type ORDER BY web_default DESC", true);
            PopulateDropDownList(DropDownList_InspecInfectTypeEdit, "SELECT infect_type_name, infect_type_id FROM ver_infect_type ORDER BY web_default DESC", true);
            PopulateDropDownList(DropDownList_CombatCombatTypeIdEdit, "SELECT combat_type_name, combat_type_id FROM ver_combat_type WHERE ver_combat_type.not_approved = '0' AND ver_combat_type.active = '1' ORDER BY web_default DESC", false);
            PopulateDropDownList(DropDownList_CombatTypeTrapEdit, "SELECT type_name, type_id FROM ver_type_trap WHERE ver_type_trap.active = '1' ORDER BY web_default DESC", false);
            PopulateDropDownList(DropDownList_ExamExamTypeIdEdit, "SELECT exam_type_name, exam_type_id FROM ver_exam_type ORDER BY web_default DESC", false);
            // The display list includes every ver_login user and the Edit list only active ones;
            // see GetSql_select_caseOfficer_list.
            PopulateDropDownList(DropDownList_ReportCaseworker, GetSql_select_caseOfficer_list(false), true);
            PopulateDropDownList(DropDownList_ReportCaseworkerEdit, GetSql_select_caseOfficer_list(true), true);
            PopulateDropDownList(DropDownList_ReportVisitTime, "SELECT time_name, time_code FROM ver_visit_time ORDER BY time_code", true);
            PopulateDropDownList(DropDownList_ReportVisitTimeEdit, "SELECT time_name, time_code FROM ver_visit_time WHERE COALESCE(active, '0') = '1' ORDER BY time_code", true);
            PopulateDropDownList(DropDownList_InspecInfectCauseType, "SELECT infect_cause_type_name, infect_cause_type_id FROM ver_infect_cause_type ORDER BY infect_cause_type_id", true);
            PopulateDropDownList(DropDownList_InspecInfectCauseTypeEdit, "SELECT infect_cause_type_name, infect_cause_type_id FROM ver_infect_cause_type ORDER BY infect_cause_type_id", true);
            PopulateDropDownList(DropDownList_InspecIngenBekaempelseAarsag, "select Navn, Id from rh_IngenBekaempelseAarsag order by Indeks", true);
            PopulateDropDownList(DropDownList_InspecIngenBekaempelseAarsagEdit, "select Navn, Id from rh_IngenBekaempelseAarsag where Aktiv = '1' order by Indeks", true);
            PopulateDropDownList(DropDownList_InspecIngenRoegproeveAarsag, "select Navn, Id from rh_IngenRoegProeveAarsag order by Indeks", true);
            PopulateDropDownList(DropDownList_InspecIngenRoegproeveAarsagEdit, "select Navn, Id from rh_IngenRoegProeveAarsag where Aktiv = '1' order by Indeks", true);
            // The default follow-up date is seven days ahead, in the dd-MM-yyyy form that
            // GetSaveInspec later slices by character position.
            TextBox_InspecFollowUpDate.Text = DateTime.Now.AddDays(7).ToString("dd-MM-yyyy");
            // Copies the session flag into a hidden field for client script. The flag must already
            // be in session, since ToString is called on it directly.
            HiddenFieldRHIntegrationEnabled.Text = Session["RHIntegrationEnabled"].ToString();
        }
        // A callback cannot redirect, so an expired session is reported by throwing, and the
        // message reaches the client's OnError handler.
        if (IsCallback && Session["user"] == null) {
            throw new Exception(sessionExpiredMessage);
        }
    }
    
    /// <summary>
    ///GetSql_select_site method.
    ///</summary>
    private string GetSql_select_site(string site_seq_no) {
        // Returns one row of 14 columns in this order: address, name, postal code, postal name,
        // eejdnr, district, firm, the names joined from std00005, std00047 and std00006, food use,
        // comments, sikring and estate type id. GetSite relies on sikring being at index 12. It is
        // the firm name from the latest rat_secure row whose date range covers now (an open
        // to_date counts), or an empty string when there is none.
        return "SELECT site.site_address, site.site_name, site.postal_codes_id, (SELECT postal_codes.postal_codes_name FROM postal_codes WHERE isnull(site.postal_codes_id, '0000') = postal_codes.postal_codes_id), site.eejdnr, rat_site.rat_district, rat_site.ver_firm, std00005.name, std00047.name, std00006.name, rat_site.food_use, rat_site.comments, (SELECT COALESCE((SELECT ver_firm.name FROM ver_firm WHERE ver_firm.code = (SELECT TOP 1 rat_secure.code FROM rat_secure WHERE getdate() >= rat_secure.from_date AND (getdate() <= rat_secure.to_date OR rat_secure.to_date IS NULL) AND rat_secure.site_seq_no = site.site_seq_no ORDER BY rat_secure.from_date desc)), '')) sikring, rat_site.rh_Ejendomstype_Id FROM site INNER JOIN rat_site ON site.site_seq_no = rat_site.site_seq_no LEFT OUTER JOIN std00005 ON rat_site.bbr_zone = std00005.code LEFT OUTER JOIN std00047 ON rat_site.bbr_use = std00047.code LEFT OUTER JOIN std00006 ON rat_site.bbr_drain = std00006.code WHERE site.site_seq_no = " + site_seq_no;
    }
    
    /// <summary>
    ///GetSql_select_report_list method.
    ///</summary>
    private string GetSql_select_report_list(string site_seq_no, string orderBy) {
        // Style 105 renders dates as dd-mm-yyyy, and style 108 renders hh:mi:ss, cut to hh:mi by
        // VARCHAR(5). The six columns match CreateRecord_Report: the sequence number comes first
        // and closed is spelled Ja or Nej. orderBy is appended as given, after GetReportList has
        // checked it with IsSafeOrderBy.
        return "SELECT ver_report.report_seq_no, CONVERT(VARCHAR(10), ver_report.report_date, 105), CONVERT(VARCHAR(5), ver_report.report_time, 108), ver_types.type_name, ver_report.comments, (CASE ver_report.closed WHEN '1' THEN 'Ja' ELSE 'Nej' END) closed FROM ver_report LEFT OUTER JOIN ver_types ON ver_types.type_id = ver_report.type_id LEFT OUTER JOIN road_codes ON road_codes.road_code = ver_report.road_code WHERE ver_report.site_seq_no = " + site_seq_no + " ORDER BY " + orderBy;
    }
    
    /// <summary>
    ///GetSql_select_report method.
    ///</summary>
    private string GetSql_select_report(string report_seq_no) {
        // Eighteen columns. IsReportClosed reads index 4 (closed), and GetReport sends all of
        // them, tab-separated, in this order. The desired visit date and closed date use the same
        // dd-mm-yyyy style as the report date.
        return "SELECT ver_report.report_seq_no, CONVERT(VARCHAR(10), ver_report.report_date, 105), CONVERT(VARCHAR(5), ver_report.report_time, 108), ver_report.name_type, ver_report.closed, ver_types.type_id, ver_sitetype.site_type_id, ver_report.comments, ver_report.name, ver_report.telephone, ver_report.mobile_phone, ver_report.email, ver_report.contact_informer, ver_report.init, ver_report.responsible_userid, CONVERT(VARCHAR(10),ver_report.desired_visit_date, 105), ver_report.desired_visit_time, CONVERT(VARCHAR(10), ver_report.closed_date, 105)FROM ver_report LEFT OUTER JOIN ver_types ON ver_types.type_id = ver_report.type_id LEFT OUTER JOIN road_codes ON road_codes.road_code = ver_report.road_code LEFT OUTER JOIN ver_sitetype ON ver_sitetype.site_type_id = ver_report.site_type_id WHERE report_seq_no = " + report_seq_no;
    }
    
    /// <summary>
    ///GetSql_select_report_note method.
    ///</summary>
    private string GetSql_select_report_note(string report_seq_no) {
        // Notes come newest first, and GetReport renders them in this order.
        return "SELECT ver_report_note.note_date, ver_report_note.note FROM ver_report_note WHERE ver_report_note.report_seq_no = " + report_seq_no + " ORDER BY ver_report_note.note_date DESC";
    }
    
    /// <summary>
    ///GetSql_select_reportExists method.
    ///</summary>
    private string GetSql_select_reportExists(string site_seq_no) {
        // Style 102 gives yyyy.mm.dd, so the string sort is chronological. With the time as
        // tiebreak, TOP 1 is the latest report of the site.
        return "SELECT TOP 1 ver_report.report_seq_no FROM ver_report WHERE ver_report.site_seq_no = " + site_seq_no + " ORDER BY CONVERT(VARCHAR, ver_report.report_date, 102) DESC, CONVERT(VARCHAR, ver_report.report_time, 108) DESC";
    }
    
    /// <summary>
    ///GetSql_select_inspec_list method.
    ///</summary>
    private string GetSql_select_inspec_list(string report_seq_no, string orderBy) {
        // Seven columns for CreateRecord_Inspec, with executed rendered as Ja or Nej.
        return "SELECT ver_inspec.insp_seq_no, CONVERT(VARCHAR(10), ver_inspec.inspec_date, 105), CONVERT(VARCHAR(5), ver_inspec.inspec_time, 108), ver_infect_type.infect_type_name, ver_sitetype.site_type_name, ver_inspec.comments, (CASE ver_inspec.executed WHEN '1' THEN 'Ja' ELSE 'Nej' END) executed FROM ver_inspec LEFT OUTER JOIN ver_infect_type ON ver_infect_type.infect_type_id = ver_inspec.infect_type_id LEFT OUTER JOIN ver_sitetype ON ver_sitetype.site_type_id = ver_inspec.site_type_id WHERE ver_inspec.report_seq_no = " + report_seq_no + " ORDER BY " + orderBy;
    }
    
    /// <summary>
    ///GetSql_select_inspec method.
    ///</summary>
    private string GetSql_select_inspec(string insp_seq_no) {
        // Seventeen columns. Index 4 inverts nobody_home: a stored '1' is sent as '0', and
        // anything else, NULL included, as '1'. GetSaveInspec flips the client value back before
        // writing, so both directions agree.
        return "SELECT ver_inspec.insp_seq_no, CONVERT(VARCHAR(10), ver_inspec.inspec_date, 105), CONVERT(VARCHAR(5), ver_inspec.inspec_time, 108), ver_inspec.executed, (CASE ver_inspec.nobody_home WHEN '1' THEN '0' ELSE '1' END), ver_inspec.type_id, ver_inspec.site_type_id, ver_inspec.infect_type_id, ver_inspec.init, ver_inspec.guide, ver_inspec.enforce_wanted, ver_inspec.sewer_defect, ver_inspec.comments, ver_inspec.infect_cause_type_id, ver_inspec.resident_informed_of_poison, ver_inspec.rh_IngenBekaempelseAarsag_Id, ver_inspec.rh_IngenRoegProeveAarsag_Id FROM ver_inspec WHERE ver_inspec.insp_seq_no = " + insp_seq_no;
    }
    
    /// <summary>
    ///GetSql_select_inspecExists method.
    ///</summary>
    private string GetSql_select_inspecExists(string report_seq_no) {
        // Uses the same chronological sort as GetSql_select_reportExists, so TOP 1 is the latest
        // inspec of the report.
        return "SELECT TOP 1 ver_inspec.insp_seq_no FROM ver_inspec WHERE ver_inspec.report_seq_no = " + report_seq_no + " ORDER BY CONVERT(VARCHAR, ver_inspec.inspec_date, 102) DESC, CONVERT(VARCHAR, ver_inspec.inspec_time, 108) DESC";
    }
    
    /// <summary>
    ///GetSql_select_combat_list method.
    ///</summary>
    private string GetSql_select_combat_list(string insp_seq_no, string orderBy) {
        // depot 1 shows Ja and 0 shows Nej; any other value falls through the CASE to NULL. The
        // six columns feed CreateRecord_Combat.
        return "SELECT ver_combat.combat_seq_no, ver_combat_type.combat_type_name, ver_combat.amount, CASE ver_combat.depot WHEN 1 THEN 'Ja' WHEN 0 THEN 'Nej' END depot, ver_type_trap.type_name, ver_combat.no_traps_set FROM ver_combat LEFT OUTER JOIN ver_combat_type ON ver_combat_type.combat_type_id = ver_combat.combat_type_id LEFT OUTER JOIN ver_type_trap ON ver_type_trap.type_id = ver_combat.type_trap WHERE ver_combat.insp_seq_no = " + insp_seq_no + " ORDER BY " + orderBy;
    }
    
    /// <summary>
    ///GetSql_select_combat method.
    ///</summary>
    private string GetSql_select_combat(string combat_seq_no) {
        // Eight raw columns that GetCombat joins with tabs.
        return "SELECT ver_combat.combat_seq_no, ver_combat.combat_type_id, ver_combat.amount, ver_combat.depot, ver_combat.no_of_depot, ver_combat.type_trap, ver_combat.no_traps_set, ver_combat.comments FROM ver_combat WHERE combat_seq_no = " + combat_seq_no;
    }
    
    /// <summary>
    ///GetSql_select_exam_list method.
    ///</summary>
    private string GetSql_select_exam_list(string insp_seq_no) {
        // exam_type_id comes first because CreateRecord_Exam passes it to the client GetExam as
        // the row key.
        return "SELECT ver_exam.exam_type_id, ver_exam_type.exam_type_name FROM ver_exam LEFT OUTER JOIN ver_exam_type ON ver_exam.exam_type_id = ver_exam_type.exam_type_id WHERE ver_exam.insp_seq_no = " + insp_seq_no;
    }
    
    /// <summary>
    ///GetSql_select_examExists method.
    ///</summary>
    private string GetSql_select_examExists(string exam_type_id, string insp_seq_no) {
        // Matches the pair of inspec and exam type, with the type id placed inside a quoted
        // literal.
        return "SELECT exam_type_id FROM ver_exam WHERE insp_seq_no = " + insp_seq_no + " AND exam_type_id = '" + exam_type_id + "'";
    }
    
    /// <summary>
    ///GetSql_select_caseOfficer_list method.
    ///</summary>
    private string GetSql_select_caseOfficer_list(bool edit) {
        // Edit lists offer only active users, while the display list keeps inactive ones so a
        // stored responsible user still appears. The text shown is userid - namefirm and the value
        // is the userid.
        if (edit) {
            return "SELECT userid + ' - ' + namefirm, userid FROM ver_login WHERE active = '1' ORDER BY namefirm";
        }
        return "SELECT userid + ' - ' + namefirm, userid FROM ver_login ORDER BY namefirm";
    }
    
    /// <summary>
    ///GetSql_select_sewerDefect method.
    ///</summary>
    private string GetSql_select_sewerDefect(string insp_seq_no) {
        // Builds the four values a sewer-defect receipt needs. These are the address (site name
        // when the address is NULL) with postal code and postal name, the date, the time, and the
        // sewer_defect letter spelled out. Letters other than U, I, N, P, O and B give N/A.
        return "SELECT COALESCE(site.site_address, site.site_name) + ', ' + site.postal_codes_id + ' ' + (SELECT postal_codes.postal_codes_name FROM postal_codes WHERE postal_codes.postal_codes_id = site.postal_codes_id), CONVERT(VARCHAR(10), ver_inspec.inspec_date, 105), CONVERT(VARCHAR(5), ver_inspec.inspec_time, 108), (CASE ver_inspec.sewer_defect WHEN 'U' THEN '?' WHEN 'I' THEN 'Ikke undersøgt' WHEN 'N' THEN 'Nej' WHEN 'P' THEN 'Ja, privat' WHEN 'O' THEN 'Ja, offentlig' WHEN 'B' THEN 'Ja, privat & offentlig' ELSE 'N/A' END) FROM ver_inspec JOIN ver_report ON ver_report.report_seq_no = ver_inspec.report_seq_no JOIN site ON site.site_seq_no = ver_report.site_seq_no WHERE ver_inspec.insp_seq_no = " + insp_seq_no;
    }
    
    /// <summary>
    ///GetSql_select_enforceWanted method.
    ///</summary>
    private string GetSql_select_enforceWanted(string insp_seq_no) {
        // Same shape as the sewer-defect query, with enforce_wanted shown as Ja for '1' and Nej
        // otherwise.
        return "SELECT COALESCE(site.site_address, site.site_name) + ', ' + site.postal_codes_id + ' ' + (SELECT postal_codes.postal_codes_name FROM postal_codes WHERE postal_codes.postal_codes_id = site.postal_codes_id), CONVERT(VARCHAR(10), ver_inspec.inspec_date, 105), CONVERT(VARCHAR(5), ver_inspec.inspec_time, 108), (CASE ver_inspec.enforce_wanted WHEN '1' THEN 'Ja' ELSE 'Nej' END) FROM ver_inspec JOIN ver_report ON ver_report.report_seq_no = ver_inspec.report_seq_no JOIN site ON site.site_seq_no = ver_report.site_seq_no WHERE ver_inspec.insp_seq_no = " + insp_seq_no;
    }
    
    /// <summary>
    ///GetSql_select_reportReopen method.
    ///</summary>
    private string GetSql_select_reportReopen(string report_seq_no) {
        // A SELECT of two scalar subqueries always yields one row: the report date as dd-mm-yyyy
        // and the MaxDaysToReopenReport setting. A missing setting row yields NULL, which
        // IsReportReopenAllowed reads as an empty string and so as 0.
        return "SELECT (SELECT CONVERT(VARCHAR, ver_report.report_date, 105) FROM ver_report WHERE report_seq_no = " + report_seq_no + "), (SELECT COALESCE(app_value, '0') FROM app_settings WHERE app_section = 'ROTTEH' AND app_key = 'MaxDaysToReopenReport')";
    }
    
    /// <summary>
    ///IsReportClosed method.
    ///</summary>
    private bool IsReportClosed(string report_seq_no) {
        // A missing report row throws, because Rows[0] is read without a count check. Only the
        // exact string '1' counts as closed.
        string sql = GetSql_select_report(report_seq_no);
        DataSet dataSet = GetDataFromService(sql, GetMd5Hash(sql));
        string closed = dataSet.Tables[0].Rows[0].ItemArray[4].ToString();
        return closed.Equals("1");
    }
    
    /// <summary>
    ///IsReportReopenAllowed method.
    ///</summary>
    private bool IsReportReopenAllowed(string report_seq_no, out int maxDaysToReopenReport) {
        string sql = GetSql_select_reportReopen(report_seq_no);
        object[] values = GetDataFromService(sql, GetMd5Hash(sql)).Tables[0].Rows[0].ItemArray;
        string reportDate = values[0].ToString();
        string maxDays = values[1].ToString();
        // A non-numeric value leaves maxDaysToReopenReport at 0, because TryParse writes 0 on
        // failure. Values outside 0 to 90 are also forced to 0, and 0 means reopening is never
        // allowed. The out value is kept for the callers' messages.
        int.TryParse(maxDays, out maxDaysToReopenReport);
        if (maxDaysToReopenReport < 0 || maxDaysToReopenReport > 90) {
            maxDaysToReopenReport = 0;
        }
        if (maxDaysToReopenReport == 0) {
            return false;
        }
        // The date text is dd-mm-yyyy, so the day, month and year are taken from positions 0, 3
        // and 6.
        int day = int.Parse(reportDate.Substring(0, 2));
        int month = int.Parse(reportDate.Substring(3, 2));
        int year = int.Parse(reportDate.Substring(6, 4));
        DateTime date = new DateTime(year, month, day);
        // The window counts from the report date, not the closing date, and includes its last day.
        // With 14 days, a report dated 14 days ago still passes and one dated 15 days ago does
        // not.
        return date.AddDays(maxDaysToReopenReport) >= DateTime.Now.Date;
    }
    
    /// <summary>
    ///IsReportValid method.
    ///</summary>
    private bool IsReportValid(string site_seq_no, string report_seq_no, out global::System.Exception reportEx) {
        // ValidateReport supplies four queries keyed by the site and the report. They go to the
        // service in one GetMultiple call, and ValidateReport judges the returned set, with
        // reportEx carrying the failure reason.
        ValidateReport validateReport = new ValidateReport();
        string[] sql = new string[] {
            validateReport.GetSql_select_ratsite_validate_report(site_seq_no),
            validateReport.GetSql_select_report_validate_report(report_seq_no),
            validateReport.GetSql_select_inspec_validate_report(report_seq_no),
            validateReport.GetSql_select_combat_validate_report(report_seq_no)
        };
        // string.Concat joins the four statements with no separator. The service receives the
        // array itself together with the hash of this joined text.
        string allSql = string.Concat(sql);
        DataSet dataSet = GetMultipleDataFromService(sql, GetMd5Hash(allSql));
        return validateReport.IsReportValid_Address(dataSet, out reportEx);
    }
    
    /// <summary>
    ///GetMd5Hash method.
    ///</summary>
    private static string GetMd5Hash(string input) {
        // Appends the SharedSecret app setting to the text, hashes the ASCII bytes with MD5, and
        // writes each byte as two lowercase hex digits, giving 32 characters. Encoding.ASCII turns
        // every non-ASCII character into '?', so texts that differ only in such characters hash
        // alike.
        MD5 md5 = MD5.Create();
        byte[] hash = md5.ComputeHash(Encoding.ASCII.GetBytes(input + secret));
        StringBuilder builder = new StringBuilder();
        foreach (byte value in hash) {
            builder.Append(value.ToString("x2"));
        }
        return builder.ToString();
    }
    
    /// <summary>
    ///ConnectedToDB method.
    ///</summary>
    private string ConnectedToDB() {
        // Any exception from the service call is replaced. In a normal request, Response.Redirect
        // ends the response by aborting the thread, so the user lands on ServiceNotAvailable.aspx
        // and the throw below is not reached. In a callback no redirect happens, and the
        // ArgumentException text reaches the client's OnError handler.
        try {
            if (useWsSubstitude) {
                return wsSubstitute.ConnectedToDB();
            }
            return webService.ConnectedToDB();
        } catch {
            if (!IsCallback) {
                Response.Redirect("~/ServiceNotAvailable.aspx");
            }
            throw new ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere.");
        }
    }
    
    /// <summary>
    ///GetDataFromService method.
    ///</summary>
    private global::System.Data.DataSet GetDataFromService(string sql, string hash) {
        // Returns the service's DataSet as is. CreateList checks DataSetName for ERROR, while most
        // other callers index Tables[0].Rows[0] directly and throw on an empty result.
        try {
            if (useWsSubstitude) {
                return wsSubstitute.Get(sql, hash);
            }
            return webService.Get(sql, hash);
        } catch {
            if (!IsCallback) {
                Response.Redirect("~/ServiceNotAvailable.aspx");
            }
            throw new ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere.");
        }
    }
    
    /// <summary>
    ///GetMultipleDataFromService method.
    ///</summary>
    private global::System.Data.DataSet GetMultipleDataFromService(string[] sql, string hash) {
        // One call carries several SELECTs and one hash over their concatenation, which
        // IsReportValid builds in the same order.
        try {
            if (useWsSubstitude) {
                return wsSubstitute.GetMultiple(sql, hash);
            }
            return webService.GetMultiple(sql, hash);
        } catch {
            if (!IsCallback) {
                Response.Redirect("~/ServiceNotAvailable.aspx");
            }
            throw new ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere.");
        }
    }
    
    /// <summary>
    ///SetDataToService method.
    ///</summary>
    private int SetDataToService(string sql, string hash) {
        // Callers treat only a negative result as failure, so a result of 0 still counts as
        // success.
        try {
            if (useWsSubstitude) {
                return wsSubstitute.Set(sql, hash);
            }
            return webService.Set(sql, hash);
        } catch {
            if (!IsCallback) {
                Response.Redirect("~/ServiceNotAvailable.aspx");
            }
            throw new ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere.");
        }
    }
    
    /// <summary>
    ///SetMultipleDataToService method.
    ///</summary>
    private int SetMultipleDataToService(string[] sql, string hash) {
        // GetSaveReport and GetSaveInspec send their main write plus an optional second statement
        // in one call here. The hash covers the statements concatenated in array order.
        try {
            if (useWsSubstitude) {
                return wsSubstitute.SetMultiple(sql, hash);
            }
            return webService.SetMultiple(sql, hash);
        } catch {
            if (!IsCallback) {
                Response.Redirect("~/ServiceNotAvailable.aspx");
            }
            throw new ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere.");
        }
    }
    
    /// <summary>
    ///GetSeqNoFromService method.
    ///</summary>
    private string GetSeqNoFromService(string tableName, string hash) {
        // Only the table name is hashed. Callers place the returned key unquoted as the new row's
        // sequence number in their INSERTs.
        try {
            if (useWsSubstitude) {
                return wsSubstitute.GetSeq_no(tableName, hash);
            }
            return webService.GetSeq_no(tableName, hash);
        } catch {
            if (!IsCallback) {
                Response.Redirect("~/ServiceNotAvailable.aspx");
            }
            throw new ArgumentException("Servicen er ikke tilgængelig i øjeblikket.\nPrøv venligst igen senere.");
        }
    }
    
    /// <summary>
    ///PopulateDropDownList method.
    ///</summary>
    private void PopulateDropDownList(global::System.Web.UI.WebControls.DropDownList dropDownList, string sql, bool includeEmpty) {
        // Items are only appended, never cleared. Column 0 becomes the text and column 1 the
        // value, and DBNull becomes an empty string through ToString.
        DataSet dataSet = GetDataFromService(sql, GetMd5Hash(sql));
        if (includeEmpty) {
            dropDownList.Items.Add(new ListItem("", ""));
        }
        foreach (DataRow row in dataSet.Tables[0].Rows) {
            object[] values = row.ItemArray;
            dropDownList.Items.Add(new ListItem(values[0].ToString(), values[1].ToString()));
        }
    }
    
    /// <summary>
    ///ChangeSpecialCharToCode method.
    ///</summary>
    private string ChangeSpecialCharToCode(string input) {
        // Turns the six letters Æ æ Ø ø Å å into HTML entities, so receipt bodies keep them after
        // SendMail encodes the body as ASCII.
        input = input.Replace("Æ", "&AElig;");
        input = input.Replace("æ", "&aelig;");
        input = input.Replace("Ø", "&Oslash;");
        input = input.Replace("ø", "&oslash;");
        input = input.Replace("Å", "&Aring;");
        input = input.Replace("å", "&aring;");
        return input;
    }
    
    /// <summary>
    ///ReplaceDanishLetters method.
    ///</summary>
    private string ReplaceDanishLetters(string input) {
        // Spells the same six letters as AE, ae, OE, oe, AA and aa. It is used on mail subjects,
        // where entity codes are not applied.
        input = input.Replace("Æ", "AE");
        input = input.Replace("æ", "ae");
        input = input.Replace("Ø", "OE");
        input = input.Replace("ø", "oe");
        input = input.Replace("Å", "AA");
        input = input.Replace("å", "aa");
        return input;
    }
    
    /// <summary>
    ///GetWebSetting method.
    ///</summary>
    private string GetWebSetting(string settings_code) {
        // Reads one value from web_settings for module ROTTER. A missing setting throws, because
        // Rows[0] is read unchecked. Every caller in this page passes a fixed code.
        string sql = "SELECT settings_value FROM web_settings WHERE module_code = 'ROTTER' AND settings_code = '" + settings_code + "'";
        return GetDataFromService(sql, GetMd5Hash(sql)).Tables[0].Rows[0].ItemArray[0].ToString();
    }
    
    /// <summary>
    ///GetSendSewerDefectValues method.
    ///</summary>
    private string GetSendSewerDefectValues() {
        string setting = GetWebSetting("15").ToUpper();
        if (setting.Equals("ALDRIG")) {
            return "";
        }
        string result = "";
        if (setting.Contains("U")) {
            result += "U";
        }
        if (setting.Contains("P")) {
            result += "P";
        }
        if (setting.Contains("O")) {
            result += "O";
        }
        if (setting.Contains("B")) {
            result += "B";
        }
        return result;
    }
    
    /// <summary>
    ///SetProgVers method.
    ///</summary>
    private void SetProgVers() {
        // Only the first line of Version.txt is shown; an empty list of lines would make lines[0]
        // throw.
        TextFromToFile.TextFromFile textFromFile = new TextFromToFile.TextFromFile(this.Page, "");
        ArrayList lines = textFromFile.GetTextFromFileAsArray("Version.txt", false);
        div_progVers.InnerText = lines[0].ToString();
    }
    
    /// <summary>
    ///CleanString method.
    ///</summary>
    private string CleanString(string input) {
        // Keeps letters, digits, whitespace and Unicode punctuation, and drops symbols such as + <
        // > = $ as well as the apostrophe and ¿. Tabs are whitespace, so the field separators
        // survive for Split. '@', '.', '-', '/' and ':' are punctuation, so emails, dates and
        // times pass. With the apostrophe gone, no field can end the single-quoted literal the
        // save methods wrap it in: "it's+1" becomes "its1".
        string result = "";
        foreach (char character in input) {
            if (char.IsLetter(character) || char.IsNumber(character) || char.IsWhiteSpace(character) || char.IsPunctuation(character)) {
                if (character != '\'' && character != '¿') {
                    result += character;
                }
            }
        }
        return result;
    }
    
    /// <summary>
    ///IsSeqNo method.
    ///</summary>
    private static bool IsSeqNo(string value) {
        // NumberStyles.None admits only digits: no sign, spaces or separators, and the value must
        // fit in a long. "42" passes, while "", " 42", "-1" and "4,2" fail.
        long number;
        return long.TryParse(value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out number);
    }
    
    /// <summary>
    ///IsSafeOrderBy method.
    ///</summary>
    private static bool IsSafeOrderBy(string orderBy) {
        // An identifier, optionally prefixed by one table name and a dot.
        string column = @"(?:[A-Za-z_][A-Za-z0-9_]*\.)?[A-Za-z_][A-Za-z0-9_]*";
        // An item is such a column, or CONVERT(VARCHAR, column, digits), optionally followed by
        // ASC or DESC.
        string item = @"(?:" + column + @"|CONVERT\s*\(\s*VARCHAR\s*,\s*" + column + @"\s*,\s*\d+\s*\))(?:\s+(?:ASC|DESC))?";
        // The whole string must be one or more comma-separated items, matched case-insensitively
        // and anchored with \z so nothing may trail. 'closed DESC' and the CONVERT pairs in the
        // CreateHeader onclick handlers pass, while any text with ';' or quotes fails.
        if (!Regex.IsMatch(orderBy, @"^\s*" + item + @"(?:\s*,\s*" + item + @")*\s*\z", RegexOptions.IgnoreCase)) {
            return false;
        }
        // Any text containing select is also refused, even inside a longer identifier such as
        // selected_by.
        return orderBy.IndexOf("select", StringComparison.OrdinalIgnoreCase) < 0;
    }
    
    /// <summary>
    ///RaiseCallbackEvent method.
    ///</summary>
    void global::System.Web.UI.ICallbackEventHandler.RaiseCallbackEvent(string eventArgument) {
        // ASP.NET calls this first with the client's string and then calls GetCallbackResult, so
        // the argument is kept in a field between the two calls.
        _eventArgument = eventArgument;
    }
    
    /// <summary>
    ///GetCallbackResult method.
    ///</summary>
    string global::System.Web.UI.ICallbackEventHandler.GetCallbackResult() {
        // Dispatch is by prefix, and the prefix is stripped before the handler sees the rest. No
        // prefix begins another one; for example, GetReportList: has 'L' where GetReport: has ':'.
        // So the order of the checks does not change the result.
        if (_eventArgument.StartsWith("GetSite:")) {
            return GetSite(true);
        }
        if (_eventArgument.StartsWith("GetSaveSite:")) {
            return GetSaveSite(_eventArgument.Substring("GetSaveSite:".Length));
        }
        if (_eventArgument.StartsWith("GetSaveReport:")) {
            return GetSaveReport(_eventArgument.Substring("GetSaveReport:".Length));
        }
        if (_eventArgument.StartsWith("GetSaveInspec:")) {
            return GetSaveInspec(_eventArgument.Substring("GetSaveInspec:".Length));
        }
        if (_eventArgument.StartsWith("GetSaveCombat:")) {
            return GetSaveCombat(_eventArgument.Substring("GetSaveCombat:".Length));
        }
        if (_eventArgument.StartsWith("GetSaveExam:")) {
            return GetSaveExam(_eventArgument.Substring("GetSaveExam:".Length));
        }
        if (_eventArgument.StartsWith("GetReport:")) {
            return GetReport(_eventArgument.Substring("GetReport:".Length), true);
        }
        if (_eventArgument.StartsWith("GetInspec:")) {
            return GetInspec(_eventArgument.Substring("GetInspec:".Length));
        }
        if (_eventArgument.StartsWith("GetCombat:")) {
            return GetCombat(_eventArgument.Substring("GetCombat:".Length));
        }
        if (_eventArgument.StartsWith("GetExam:")) {
            return GetExam(_eventArgument.Substring("GetExam:".Length));
        }
        // The list readers take their parent key from session, because the argument carries only
        // the ORDER BY text.
        if (_eventArgument.StartsWith("GetReportList:")) {
            return GetReportList(Session["site_seq_no"].ToString(), _eventArgument.Substring("GetReportList:".Length));
        }
        if (_eventArgument.StartsWith("GetInspecList:")) {
            return GetInspecList(Session["report_seq_no"].ToString(), _eventArgument.Substring("GetInspecList:".Length));
        }
        if (_eventArgument.StartsWith("GetCombatList:")) {
            return GetCombatList(Session["insp_seq_no"].ToString(), _eventArgument.Substring("GetCombatList:".Length));
        }
        if (_eventArgument.StartsWith("GetPrint:")) {
            return GetPrint(_eventArgument.Substring("GetPrint:".Length));
        }
        if (_eventArgument.StartsWith("GetReopenReport:")) {
            return GetReopenReport();
        }
        // Unknown commands get this plain text rather than an exception.
        return "Error in callback";
    }
    
    /// <summary>
    ///GetSite method.
    ///</summary>
    private string GetSite(bool includeNested) {
        // Session site_seq_no must already hold the site key. The row's 14 values are joined with
        // tabs, and sikring (index 12) becomes 'Ja, ' plus the firm name, or Nej when it is empty.
        string sql = GetSql_select_site(Session["site_seq_no"].ToString());
        DataSet dataSet = GetDataFromService(sql, GetMd5Hash(sql));
        object[] values = dataSet.Tables[0].Rows[0].ItemArray;
        if (values[12].ToString().Length > 0) {
            values[12] = "Ja, " + values[12];
        } else {
            values[12] = "Nej";
        }
        string result = values[0].ToString();
        for (int index = 1; index < values.Length; index++) {
            result = result + "\t" + values[index].ToString();
        }
        // If no report is selected yet, ReportExists stores the site's latest report in session,
        // and that report is appended even when includeNested is false. Otherwise the report is
        // appended only when one is selected and includeNested is true. GetSaveSite passes false,
        // so a save does not reload an already selected report.
        if (Session["report_seq_no"] == null && ReportExists(Session["site_seq_no"].ToString())) {
            return result + "\t" + GetReport(Session["report_seq_no"].ToString(), true);
        }
        if (Session["report_seq_no"] == null || !includeNested) {
            return result;
        }
        return result + "\t" + GetReport(Session["report_seq_no"].ToString(), true);
    }
    
    /// <summary>
    ///ReportExists method.
    ///</summary>
    private bool ReportExists(string site_seq_no) {
        // Besides answering, it stores the latest report key in session as a side effect, which
        // GetSite relies on before calling GetReport.
        string sql = GetSql_select_reportExists(site_seq_no);
        DataSet dataSet = GetDataFromService(sql, GetMd5Hash(sql));
        if (dataSet.Tables[0].Rows.Count > 0) {
            Session["report_seq_no"] = dataSet.Tables[0].Rows[0].ItemArray[0].ToString();
            return true;
        }
        return false;
    }
    
    /// <summary>
    ///GetReportList method.
    ///</summary>
    private string GetReportList(string site_seq_no, string orderBy) {
        // An ORDER BY text rejected by IsSafeOrderBy yields ERROR instead of a list.
        if (!IsSafeOrderBy(orderBy)) {
            return "ERROR";
        }
        return CreateList(GetSql_select_report_list(site_seq_no, orderBy), CreateHeader_Report(), RecordMethod.Report);
    }
    
    /// <summary>
    ///GetReport method.
    ///</summary>
    private string GetReport(string report_seq_no, bool updateNested) {
        try {
            // A non-numeric key is rejected before it is placed in any SQL text.
            if (!IsSeqNo(report_seq_no)) {
                throw new Exception(sessionExpiredMessage);
            }
            Session["report_seq_no"] = report_seq_no;
            // updateNested true clears the current inspec, so InspecExists later picks the latest
            // one. False keeps it in insp_seq_no_init, so the same inspec is reloaded after the
            // report.
            if (updateNested) {
                Session["insp_seq_no"] = null;
            } else {
                Session["insp_seq_no_init"] = Session["insp_seq_no"];
            }
            string sql = GetSql_select_report(report_seq_no);
            DataSet dataSet = GetDataFromService(sql, GetMd5Hash(sql));
            object[] values = dataSet.Tables[0].Rows[0].ItemArray;
            // The reply starts with the report list HTML, newest first, then the 18 report fields
            // each preceded by a tab, then a tab before the notes HTML.
            string result = GetReportList(Session["site_seq_no"].ToString(), "CONVERT(VARCHAR, ver_report.report_date, 102) DESC, CONVERT(VARCHAR, ver_report.report_time, 108) DESC");
            foreach (object value in values) {
                result = result + "\t" + value.ToString();
            }
            result += "\t";
            string noteSql = GetSql_select_report_note(report_seq_no);
            DataSet notes = GetDataFromService(noteSql, GetMd5Hash(noteSql));
            foreach (DataRow row in notes.Tables[0].Rows) {
                object[] note = row.ItemArray;
                // Each note becomes a date label, taken as the first 10 characters of the
                // note_date text, followed by the note text.
                Common.ConvertExtraHTMLTagsFromData(ref note);
                result = result + "<div class=\"labelReadOnly\" style=\"padding-top:4px;\">" + note[0].ToString().Substring(0, 10) + ":</div><div style=\"padding-bottom:2px;\">" + note[1].ToString() + "</div>";
            }
            // A preserved inspec wins and is consumed once. Otherwise the latest inspec, which
            // InspecExists puts into session, is appended. With neither, the reply ends after the
            // notes.
            if (Session["insp_seq_no_init"] != null) {
                string insp_seq_no = Session["insp_seq_no_init"].ToString();
                Session["insp_seq_no_init"] = null;
                return result + "\t" + GetInspec(insp_seq_no);
            }
            if (InspecExists(report_seq_no)) {
                return result + "\t" + GetInspec(Session["insp_seq_no"].ToString());
            }
            return result;
        } catch {
            throw new Exception(sessionExpiredMessage);
        }
    }
    
    /// <summary>
    ///InspecExists method.
    ///</summary>
    private bool InspecExists(string report_seq_no) {
        // Stores the latest inspec key of the report in session when one exists, and GetReport
        // then loads that inspec.
        string sql = GetSql_select_inspecExists(report_seq_no);
        DataSet dataSet = GetDataFromService(sql, GetMd5Hash(sql));
        if (dataSet.Tables[0].Rows.Count > 0) {
            Session["insp_seq_no"] = dataSet.Tables[0].Rows[0].ItemArray[0].ToString();
            return true;
        }
        return false;
    }
    
    /// <summary>
    ///GetInspecList method.
    ///</summary>
    private string GetInspecList(string report_seq_no, string orderBy) {
        // Returns ERROR for a rejected ordering. CreateList returns an empty string when the
        // report has no inspecs.
        if (!IsSafeOrderBy(orderBy)) {
            return "ERROR";
        }
        return CreateList(GetSql_select_inspec_list(report_seq_no, orderBy), CreateHeader_Inspec(), RecordMethod.Inspec);
    }
    
    /// <summary>
    ///GetInspec method.
    ///</summary>
    private string GetInspec(string insp_seq_no) {
        try {
            // The validated key stored here is the parent that later saves of combats and exams
            // use.
            if (!IsSeqNo(insp_seq_no)) {
                throw new Exception(sessionExpiredMessage);
            }
            Session["insp_seq_no"] = insp_seq_no;
            string sql = GetSql_select_inspec(insp_seq_no);
            DataSet dataSet = GetDataFromService(sql, GetMd5Hash(sql));
            object[] values = dataSet.Tables[0].Rows[0].ItemArray;
            // The reply holds the inspec list (newest first), the 17 inspec fields each after a
            // tab, then the combat list (newest combat first) and the exam list, each after a tab.
            string result = GetInspecList(Session["report_seq_no"].ToString(), "CONVERT(VARCHAR, ver_inspec.inspec_date, 102) DESC, CONVERT(VARCHAR, ver_inspec.inspec_time, 108) DESC");
            foreach (object value in values) {
                result = result + "\t" + value.ToString();
            }
            return result + "\t" + GetCombatList(insp_seq_no, "ver_combat.combat_seq_no DESC") + "\t" + GetExamList(insp_seq_no);
        } catch {
            throw new Exception(sessionExpiredMessage);
        }
    }
    
    /// <summary>
    ///GetCombatList method.
    ///</summary>
    private string GetCombatList(string insp_seq_no, string orderBy) {
        // The ordering comes from the client header, or from GetInspec and GetSaveCombat as
        // descending combat_seq_no.
        if (!IsSafeOrderBy(orderBy)) {
            return "ERROR";
        }
        return CreateList(GetSql_select_combat_list(insp_seq_no, orderBy), CreateHeader_Combat(), RecordMethod.Combat);
    }
    
    /// <summary>
    ///GetCombat method.
    ///</summary>
    private string GetCombat(string combat_seq_no) {
        try {
            // The stored combat key is the row that the update branch of GetSaveCombat writes to.
            if (!IsSeqNo(combat_seq_no)) {
                throw new Exception(sessionExpiredMessage);
            }
            Session["combat_seq_no"] = combat_seq_no;
            string sql = GetSql_select_combat(combat_seq_no);
            DataSet dataSet = GetDataFromService(sql, GetMd5Hash(sql));
            object[] values = dataSet.Tables[0].Rows[0].ItemArray;
            // The eight combat fields go back tab-separated, with DBNull as empty text.
            string result = values[0].ToString();
            for (int index = 1; index < values.Length; index++) {
                result = result + "\t" + values[index].ToString();
            }
            return result;
        } catch {
            throw new Exception(sessionExpiredMessage);
        }
    }
    
    /// <summary>
    ///GetExamList method.
    ///</summary>
    private string GetExamList(string insp_seq_no) {
        // Exam lists are unsorted and take no ORDER BY argument.
        return CreateList(GetSql_select_exam_list(insp_seq_no), CreateHeader_Exam(), RecordMethod.Exam);
    }
    
    /// <summary>
    ///GetExam method.
    ///</summary>
    private string GetExam(string exam_type_id) {
        try {
            // Only records the chosen exam type in session and echoes it. The update branch of
            // GetSaveExam reads this value as the row to change.
            Session["exam_type_id"] = exam_type_id;
            return exam_type_id;
        } catch {
            throw new Exception(sessionExpiredMessage);
        }
    }
    
    /// <summary>
    ///GetSaveSite method.
    ///</summary>
    private string GetSaveSite(string arguments) {
        try {
            // Expects four tab-separated ids: district, firm, food use and estate type. An empty
            // id stores NULL, and fewer than four fields throw inside the try.
            string[] values = CleanString(arguments).Split('\t');
            string site_seq_no = Session["site_seq_no"].ToString();
            string district = "NULL";
            string firm = "NULL";
            string foodUse = "NULL";
            string estateType = "NULL";
            // changed is today's date as yyyy-MM-dd and changed_by is the fixed WEB marker, the
            // same as in every writer here.
            string changed = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
            string changedBy = "'WEB'";
            if (values[0].Length > 0) {
                district = "'" + values[0] + "'";
            }
            if (values[1].Length > 0) {
                firm = "'" + values[1] + "'";
            }
            if (values[2].Length > 0) {
                foodUse = "'" + values[2] + "'";
            }
            if (values[3].Length > 0) {
                estateType = "'" + values[3] + "'";
            }
            string sql = "UPDATE rat_site SET rat_site.rat_district = " + district
                + ", rat_site.ver_firm = " + firm
                + ", rat_site.food_use = " + foodUse
                + ", rat_site.rh_Ejendomstype_Id = " + estateType
                + ", rat_site.changed = " + changed
                + ", rat_site.changed_by = " + changedBy
                + " WHERE rat_site.site_seq_no = " + site_seq_no;
            // A negative result returns an error text. Otherwise the site is reread so the client
            // shows the stored values.
            if (SetDataToService(sql, GetMd5Hash(sql)) < 0) {
                return "ERROR: Unable to update site!";
            }
            return GetSite(false);
        } catch {
            throw new Exception(sessionExpiredMessage);
        }
    }
    
    /// <summary>
    ///GetSaveReport method.
    ///</summary>
    private string GetSaveReport(string arguments) {
        // Holds one statement, or two when a report is closed with the integration on.
        // SetMultipleDataToService sends them in order.
        string[] sqlList = new string[1];
        // Fields: 0 is create or anything else for update, 1 report date dd-MM-yyyy, 2 time, 3
        // init, 4 name_type, 5 closed 0/1, 6 type, 7 site type, 8 comments, 9 name, 10 telephone,
        // 11 mobile, 12 email, 13 contact_informer, 14 responsible user, 15 desired visit date
        // dd-MM-yyyy, 16 desired visit time.
        string[] values = CleanString(arguments).Split('\t');
        bool updateNested = true;
        // By default the update writes ext_id = ext_id, which leaves the column as it is.
        string extId = "ext_id";
        // With the integration flag exactly 'true', closing rules apply. A new report may not be
        // created closed, a closed report may not be saved closed again, and reopening must fall
        // inside the IsReportReopenAllowed window.
        if (Session["RHIntegrationEnabled"].ToString() == "true") {
            if (values[0] == "create") {
                if (values[5] == "1") {
                    return "INFORMATION:\nDu forsøger at oprette en anmeldelse og afslutte den samtidigt.\nFor at en anmeldelse skal kunne afsluttes og dermed indberettes til den fællesoffentlige rottedatabase, skal der være minimum ét udført besøg tilknyttet anmeldelsen.";
                }
            } else {
                bool reportClosed = IsReportClosed(Session["report_seq_no"].ToString());
                if (reportClosed && values[5] == "1") {
                    return "INFORMATION:\nDu forsøger at redigere en anmeldelse der er afsluttet.\nDet er ikke tilladt at redigere i afsluttede anmeldelser, da de er indberettet til den fællesoffentlige rottedatabase.";
                }
                if (reportClosed && values[5] == "0") {
                    int maxDaysToReopenReport;
                    if (!IsReportReopenAllowed(Session["report_seq_no"].ToString(), out maxDaysToReopenReport)) {
                        if (maxDaysToReopenReport == 0) {
                            return "INFORMATION:\nDet er ikke tilladt at genåbne en afsluttet anmeldelse.";
                        }
                        return "INFORMATION:\nDu forsøger at genåbne en anmeldelse der er afsluttet.\nDet er ikke tilladt at genåbne afsluttede anmeldelser mere end " + maxDaysToReopenReport.ToString() + " dage efter at anmeldelsen er oprettet.";
                    }
                }
                // Reached only when an open report is being closed, since a closed report saved
                // with closed '1' has already returned. Validation reads the stored rows, so it
                // sees the report as it was before this save. On success, ext_id becomes 'Not set'
                // if it is still NULL, and a ValidateReport statement is queued after the update.
                if (values[5] == "1") {
                    ValidateReport validateReport = new ValidateReport();
                    Exception reportEx;
                    if (!IsReportValid(Session["site_seq_no"].ToString(), Session["report_seq_no"].ToString(), out reportEx)) {
                        return string.Format(validateReport.Message_ValidationFailed, reportEx.Message);
                    }
                    extId = "COALESCE(ext_id, 'Not set')";
                    sqlList = new string[2];
                    sqlList[1] = validateReport.GetSql_insert_sfc_queueitem(Session["report_seq_no"].ToString());
                }
            }
        }
        try {
            // Reorders dd-MM-yyyy into yyyy-MM-dd by character position. A shorter string throws
            // and ends as the session-expired message.
            string date = values[1].Substring(6, 4) + "-" + values[1].Substring(3, 2) + "-" + values[1].Substring(0, 2);
            string reportDate = "'" + date + "'";
            // The time is combined with the date into one literal; an empty time stores NULL
            // instead.
            string reportTime = "'" + date + " " + values[2] + "'";
            string init = "'" + values[3] + "'";
            string nameType = "'" + values[4] + "'";
            string closed = "'" + values[5] + "'";
            string typeId = "'" + values[6] + "'";
            string siteTypeId = "'" + values[7] + "'";
            string comments = "'" + values[8] + "'";
            string name = "'" + values[9] + "'";
            string telephone = "'" + values[10] + "'";
            string mobilePhone = "'" + values[11] + "'";
            string email = "'" + values[12] + "'";
            string contactInformer = "'" + values[13] + "'";
            string responsibleUserId = "'" + values[14] + "'";
            string desiredVisitDate = "NULL";
            string desiredVisitTime = "NULL";
            // Only these optional fields turn empty input into NULL; the others store an empty
            // quoted string.
            if (values[2].Length == 0) {
                reportTime = "NULL";
            }
            if (values[8].Length == 0) {
                comments = "NULL";
            }
            if (values[11].Length == 0) {
                mobilePhone = "NULL";
            }
            if (values[12].Length == 0) {
                email = "NULL";
            }
            if (values[14].Length == 0) {
                responsibleUserId = "NULL";
            }
            if (values[15].Length != 0) {
                desiredVisitDate = "'" + values[15].Substring(6, 4) + "-" + values[15].Substring(3, 2) + "-" + values[15].Substring(0, 2) + "'";
            }
            if (values[16].Length != 0) {
                desiredVisitTime = "'" + values[16] + "'";
            }
            if (values[0] == "create") {
                updateNested = true;
                // The new report copies its site's ekomnr and eejdnr into building_no_1 and
                // building_no_2, along with the house numbers and road code. house_no_1 is
                // inserted without quotes.
                string siteSql = "SELECT ekomnr, eejdnr, house_no_1, house_no_2, road_code FROM site WHERE site_seq_no = " + Session["site_seq_no"].ToString();
                DataSet site = GetDataFromService(siteSql, GetMd5Hash(siteSql));
                // A service failure named ERROR, or a missing site row, returns ERROR before
                // anything is written.
                if (site.DataSetName == "ERROR") {
                    return "ERROR";
                }
                if (site.Tables[0].Rows.Count == 0) {
                    return "ERROR";
                }
                // The new key goes into session before the INSERT runs, so GetReport below loads
                // the new report.
                string report_seq_no = GetSeqNoFromService("ver_report", GetMd5Hash("ver_report"));
                Session["report_seq_no"] = report_seq_no;
                string site_seq_no = Session["site_seq_no"].ToString();
                object[] siteValues = site.Tables[0].Rows[0].ItemArray;
                string buildingNo1 = "'" + siteValues[0].ToString() + "'";
                string buildingNo2 = "'" + siteValues[1].ToString() + "'";
                string houseNo1 = siteValues[2].ToString();
                string houseNo2 = "'" + siteValues[3].ToString() + "'";
                string roadCode = "'" + siteValues[4].ToString() + "'";
                string created = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
                string createdBy = "'WEB'";
                // ext_id starts as NULL, created is today and created_by is WEB.
                sqlList[0] = "INSERT INTO ver_report (report_seq_no, site_seq_no, building_no_1, building_no_2, house_no_1, house_no_2, road_code, report_date, report_time, init, name_type, closed, type_id, site_type_id, comments, name, telephone, mobile_phone, email, contact_informer, responsible_userid, desired_visit_date, desired_visit_time, ext_id, created, created_by) VALUES("
                    + report_seq_no + ", " + site_seq_no + ", " + buildingNo1 + ", " + buildingNo2 + ", "
                    + houseNo1 + ", " + houseNo2 + ", " + roadCode + ", " + reportDate + ", " + reportTime + ", "
                    + init + ", " + nameType + ", " + closed + ", " + typeId + ", " + siteTypeId + ", "
                    + comments + ", " + name + ", " + telephone + ", " + mobilePhone + ", " + email + ", "
                    + contactInformer + ", " + responsibleUserId + ", " + desiredVisitDate + ", " + desiredVisitTime
                    + ", NULL, " + created + ", " + createdBy + ")";
            } else {
                // An update keeps the current inspec selected when the report is reread.
                updateNested = false;
                string report_seq_no = Session["report_seq_no"].ToString();
                string changed = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
                string changedBy = "'WEB'";
                string closedDate = "NULL";
                // closed_date is set to today when the report is saved as closed, and cleared to
                // NULL on any save as open.
                if (values[5] == "1") {
                    closedDate = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
                }
                // The executor id is looked up in ver_login for the logged-in user, with quotes
                // doubled inside the literal.
                string executor = "(select rh_Bekaempelsesudfoerende_Id from ver_login where userid = '" + Session["user"].ToString().Replace("'", "''") + "')";
                sqlList[0] = "UPDATE ver_report SET report_date = " + reportDate
                    + ", report_time = " + reportTime
                    + ", init = " + init
                    + ", name_type = " + nameType
                    + ", closed = " + closed
                    + ", type_id = " + typeId
                    + ", site_type_id = " + siteTypeId
                    + ", comments = " + comments
                    + ", name = " + name
                    + ", telephone = " + telephone
                    + ", mobile_phone = " + mobilePhone
                    + ", email = " + email
                    + ", contact_informer = " + contactInformer
                    + ", responsible_userid = " + responsibleUserId
                    + ", desired_visit_date = " + desiredVisitDate
                    + ", desired_visit_time = " + desiredVisitTime
                    + ", ext_id = " + extId
                    + ", closed_date = " + closedDate
                    + ", rh_Bekaempelsesudfoerende_Id = " + executor
                    + ", changed = " + changed
                    + ", changed_by = " + changedBy
                    + " WHERE report_seq_no = " + report_seq_no;
            }
        } catch {
            throw new Exception(sessionExpiredMessage);
        }
        // The hash covers the statements concatenated in array order, which matches what
        // SetMultipleDataToService sends.
        string allSql = string.Concat(sqlList);
        if (SetMultipleDataToService(sqlList, GetMd5Hash(allSql)) < 0) {
            return "ERROR: Unable to create/update report!";
        }
        // On create, the reread selects the latest inspec, and a new report has none. On update,
        // the current inspec is kept.
        return GetReport(Session["report_seq_no"].ToString(), updateNested);
    }
    
    /// <summary>
    ///GetSaveInspec method.
    ///</summary>
    private string GetSaveInspec(string arguments) {
        // Follows the same pattern as GetSaveReport, with a second INSERT for an optional
        // follow-up inspec.
        string[] sqlList = new string[1];
        string[] values = CleanString(arguments).Split('\t');
        // With the integration flag on, no inspec of a closed report may be created or changed.
        if (Session["RHIntegrationEnabled"].ToString() == "true" && IsReportClosed(Session["report_seq_no"].ToString())) {
            if (values[0] == "create") {
                return "INFORMATION:\nDu forsøger at oprette et besøg til en anmeldelse der er afsluttet.\nDet er ikke tilladt at redigere i afsluttede anmeldelser, da de er indberettet til den fællesoffentlige rottedatabase.";
            }
            return "INFORMATION:\nDu forsøger at redigere et besøg der tilhører en anmeldelse der er afsluttet.\nDet er ikke tilladt at redigere i afsluttede anmeldelser, da de er indberettet til den fællesoffentlige rottedatabase.";
        }
        // Field 20 set to 1 asks for a follow-up inspec, with its date in field 21 and its time in
        // field 22.
        if (values[20].Equals("1")) {
            sqlList = new string[2];
        }
        // Field 4 arrives in the inverted sense produced by GetSql_select_inspec and is flipped
        // back: '1' stores nobody_home '0', and anything else stores '1'.
        if (values[4].Equals("1")) {
            values[4] = "0";
        } else {
            values[4] = "1";
        }
        try {
            // Fields after the date and time: 3 executed, 5 type, 6 site type, 7 infect type, 8
            // init, 9 guide, 10 enforce wanted, 11 sewer defect letter, 12 comments, 13 infect
            // cause, 14 resident informed, 15 and 16 the two rh reason ids.
            string date = values[1].Substring(6, 4) + "-" + values[1].Substring(3, 2) + "-" + values[1].Substring(0, 2);
            string inspecDate = "'" + date + "'";
            string inspecTime = "'" + date + " " + values[2] + "'";
            string executed = "'" + values[3] + "'";
            string nobodyHome = "'" + values[4] + "'";
            string typeId = "'" + values[5] + "'";
            string siteTypeId = "'" + values[6] + "'";
            string infectTypeId = "'" + values[7] + "'";
            string init = "'" + values[8] + "'";
            string guide = "'" + values[9] + "'";
            string enforceWanted = "'" + values[10] + "'";
            string sewerDefect = "'" + values[11] + "'";
            string comments = "'" + values[12] + "'";
            string infectCauseTypeId = "'" + values[13] + "'";
            string residentInformed = "'" + values[14] + "'";
            string noCombatReason = "'" + values[15] + "'";
            string noSmokeTestReason = "'" + values[16] + "'";
            // These optional fields store NULL when empty, while guide, enforce_wanted and the
            // others keep an empty quoted string.
            if (values[2].Length == 0) {
                inspecTime = "NULL";
            }
            if (values[8].Length == 0) {
                init = "NULL";
            }
            if (values[12].Length == 0) {
                comments = "NULL";
            }
            if (values[13].Length == 0) {
                infectCauseTypeId = "NULL";
            }
            if (values[15].Length == 0) {
                noCombatReason = "NULL";
            }
            if (values[16].Length == 0) {
                noSmokeTestReason = "NULL";
            }
            if (values[0] == "create") {
                // The new key goes into session first, so the receipts and the final reread use
                // it.
                string insp_seq_no = GetSeqNoFromService("ver_inspec", GetMd5Hash("ver_inspec"));
                Session["insp_seq_no"] = insp_seq_no;
                string report_seq_no = Session["report_seq_no"].ToString();
                string created = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
                string createdBy = "'WEB'";
                // An INSERT ... SELECT without FROM inserts exactly one row of these values.
                sqlList[0] = "INSERT INTO ver_inspec( insp_seq_no, report_seq_no, inspec_date, inspec_time, executed, nobody_home, type_id, site_type_id, infect_type_id, init, guide, enforce_wanted, sewer_defect, comments, infect_cause_type_id, resident_informed_of_poison, rh_IngenBekaempelseAarsag_Id, rh_IngenRoegProeveAarsag_Id, created, created_by) SELECT "
                    + insp_seq_no + ", " + report_seq_no + ", " + inspecDate + ", " + inspecTime + ", "
                    + executed + ", " + nobodyHome + ", " + typeId + ", " + siteTypeId + ", "
                    + infectTypeId + ", " + init + ", " + guide + ", " + enforceWanted + ", "
                    + sewerDefect + ", " + comments + ", " + infectCauseTypeId + ", " + residentInformed + ", "
                    + noCombatReason + ", " + noSmokeTestReason + ", " + created + ", " + createdBy;
            } else {
                string insp_seq_no = Session["insp_seq_no"].ToString();
                string changed = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
                string changedBy = "'WEB'";
                sqlList[0] = "UPDATE ver_inspec SET inspec_date = " + inspecDate
                    + ", inspec_time = " + inspecTime
                    + ", executed = " + executed
                    + ", nobody_home = " + nobodyHome
                    + ", type_id = " + typeId
                    + ", site_type_id = " + siteTypeId
                    + ", infect_type_id = " + infectTypeId
                    + ", init = " + init
                    + ", guide = " + guide
                    + ", enforce_wanted = " + enforceWanted
                    + ", sewer_defect = " + sewerDefect
                    + ", comments = " + comments
                    + ", infect_cause_type_id = " + infectCauseTypeId
                    + ", resident_informed_of_poison = " + residentInformed
                    + ", rh_IngenBekaempelseAarsag_Id = " + noCombatReason
                    + ", rh_IngenRoegProeveAarsag_Id = " + noSmokeTestReason
                    + ", changed = " + changed
                    + ", changed_by = " + changedBy
                    + " WHERE insp_seq_no = " + insp_seq_no;
            }
            if (values[20].Equals("1")) {
                // The follow-up gets its own key, but it is not stored in session, so the reply
                // still shows the main inspec.
                string followUpSeqNo = GetSeqNoFromService("ver_inspec", GetMd5Hash("ver_inspec"));
                string report_seq_no = Session["report_seq_no"].ToString();
                string created = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
                string createdBy = "'WEB'";
                // The follow-up date is reordered from dd-MM-yyyy like the main date, and an empty
                // field 22 stores a NULL time.
                string followUpDate = values[21].Substring(6, 4) + "-" + values[21].Substring(3, 2) + "-" + values[21].Substring(0, 2);
                string followUpInspecDate = "'" + followUpDate + "'";
                string followUpInspecTime = "'" + followUpDate + " " + values[22] + "'";
                // The follow-up starts as not executed, nobody home, with no infect type, no guide
                // or enforce request, no comments and the resident not informed. Type, site type,
                // init, sewer defect and infect cause are copied from the saved inspec, and the
                // two rh reason columns are left unset.
                string followUpExecuted = "'0'";
                string followUpNobodyHome = "'1'";
                string followUpInfectTypeId = "NULL";
                string followUpGuide = "'0'";
                string followUpEnforceWanted = "'0'";
                string followUpComments = "NULL";
                string followUpResidentInformed = "'0'";
                if (values[22].Length == 0) {
                    followUpInspecTime = "NULL";
                }
                sqlList[1] = "INSERT INTO ver_inspec( insp_seq_no, report_seq_no, inspec_date, inspec_time, executed, nobody_home, type_id, site_type_id, infect_type_id, init, guide, enforce_wanted, sewer_defect, comments, infect_cause_type_id, resident_informed_of_poison, created, created_by) SELECT "
                    + followUpSeqNo + ", " + report_seq_no + ", " + followUpInspecDate + ", " + followUpInspecTime + ", "
                    + followUpExecuted + ", " + followUpNobodyHome + ", " + typeId + ", " + siteTypeId + ", "
                    + followUpInfectTypeId + ", " + init + ", " + followUpGuide + ", " + followUpEnforceWanted + ", "
                    + sewerDefect + ", " + followUpComments + ", " + infectCauseTypeId + ", " + followUpResidentInformed + ", "
                    + created + ", " + createdBy;
            }
        } catch {
            throw new Exception(sessionExpiredMessage);
        }
        string allSql = string.Concat(sqlList);
        if (SetMultipleDataToService(sqlList, GetMd5Hash(allSql)) < 0) {
            return "ERROR: Unable to create/update inspec!";
        }
        // When a new inspec or follow-up was added and the session flag is 'true', the report's
        // printed date is cleared. The result of that write is not checked.
        if (values[0].Equals("create") || values[20].Equals("1")) {
            if (Session["ResetPrintIconOnNewVisitEnabled"].ToString() == "true") {
                string resetSql = "UPDATE ver_report SET report_printed_date = NULL WHERE report_seq_no = " + Session["report_seq_no"].ToString();
                SetDataToService(resetSql, GetMd5Hash(resetSql));
            }
        }
        // The enforce-wanted receipt goes out on every save with field 10 at 1, for new and
        // updated inspecs alike, and its mail result is ignored.
        if (values[10] == "1") {
            SendEnforceWantedReceipt(Session["insp_seq_no"].ToString());
        }
        // Only a newly created inspec can send the sewer-defect receipt, and only when its letter
        // appears in GetSendSewerDefectValues. The length check keeps an empty letter out, since
        // Contains("") is always true.
        if (values[0] == "create" && values[11].Length > 0 && GetSendSewerDefectValues().Contains(values[11])) {
            SendSewerDefectReceipt(Session["insp_seq_no"].ToString());
        }
        // The reply rereads the main inspec together with its lists.
        return GetInspec(Session["insp_seq_no"].ToString());
    }
    
    /// <summary>
    ///GetSaveCombat method.
    ///</summary>
    private string GetSaveCombat(string arguments) {
        string sql = "";
        // Fields: 0 mode, 1 combat type, 2 amount, 3 depot, 4 number of depots, 5 trap type, 6
        // traps set, 7 comments.
        string[] values = CleanString(arguments).Split('\t');
        // While the integration flag is on, combats of an inspec whose report is closed cannot be
        // created or changed.
        if (Session["RHIntegrationEnabled"].ToString() == "true" && IsReportClosed(Session["report_seq_no"].ToString())) {
            if (values[0] == "create") {
                return "INFORMATION:\nDu forsøger at oprette en bekæmpelse til et besøg hvis anmeldelse er afsluttet.\nDet er ikke tilladt at redigere i afsluttede anmeldelser, da de er indberettet til den fællesoffentlige rottedatabase.";
            }
            return "INFORMATION:\nDu forsøger at redigere en bekæmpelse der tilhøre et besøg hvis anmeldelse er afsluttet.\nDet er ikke tilladt at redigere i afsluttede anmeldelser, da de er indberettet til den fællesoffentlige rottedatabase.";
        }
        try {
            string combatTypeId = "'" + values[1] + "'";
            // A decimal comma becomes a dot, so '1,5' is stored as '1.5'.
            string amount = "'" + values[2].Replace(",", ".") + "'";
            string depot = "'" + values[3] + "'";
            string noOfDepot = "'" + values[4] + "'";
            string typeTrap = "'" + values[5] + "'";
            string noTrapsSet = "'" + values[6] + "'";
            string comments = "'" + values[7] + "'";
            if (values[2].Length == 0) {
                amount = "NULL";
            }
            if (values[4].Length == 0) {
                noOfDepot = "NULL";
            }
            if (values[6].Length == 0) {
                noTrapsSet = "NULL";
            }
            if (values[7].Length == 0) {
                comments = "NULL";
            }
            if (values[0].Equals("create")) {
                // The new key is kept in session, so a following edit targets this combat.
                string combat_seq_no = GetSeqNoFromService("ver_combat", GetMd5Hash("ver_combat"));
                Session["combat_seq_no"] = combat_seq_no;
                string insp_seq_no = Session["insp_seq_no"].ToString();
                string created = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
                string createdBy = "'WEB'";
                sql = "INSERT INTO ver_combat (combat_seq_no, insp_seq_no, combat_type_id, amount, depot, no_of_depot, type_trap, no_traps_set, comments, created, created_by) VALUES ("
                    + combat_seq_no + ", " + insp_seq_no + ", " + combatTypeId + ", " + amount + ", "
                    + depot + ", " + noOfDepot + ", " + typeTrap + ", " + noTrapsSet + ", "
                    + comments + ", " + created + ", " + createdBy + ")";
            } else {
                // Updates the combat last opened through GetCombat or created here.
                string combat_seq_no = Session["combat_seq_no"].ToString();
                string changed = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
                string changedBy = "'WEB'";
                sql = "UPDATE ver_combat SET combat_type_id = " + combatTypeId
                    + ", amount = " + amount
                    + ", depot = " + depot
                    + ", no_of_depot = " + noOfDepot
                    + ", type_trap = " + typeTrap
                    + ", no_traps_set = " + noTrapsSet
                    + ", comments = " + comments
                    + ", changed = " + changed
                    + ", changed_by = " + changedBy
                    + " WHERE combat_seq_no = " + combat_seq_no;
            }
        } catch {
            throw new Exception(sessionExpiredMessage);
        }
        // On success, the refreshed combat list is returned, newest first.
        if (SetDataToService(sql, GetMd5Hash(sql)) < 0) {
            return "ERROR: Unable to create/update inspec!";
        }
        return GetCombatList(Session["insp_seq_no"].ToString(), "ver_combat.combat_seq_no DESC");
    }
    
    /// <summary>
    ///GetSaveExam method.
    ///</summary>
    private string GetSaveExam(string arguments) {
        string sql = "";
        // Fields: 0 mode, 1 exam type id.
        string[] values = CleanString(arguments).Split('\t');
        if (Session["RHIntegrationEnabled"].ToString() == "true" && IsReportClosed(Session["report_seq_no"].ToString())) {
            if (values[0] == "create") {
                return "INFORMATION:\nDu forsøger at oprette en undersøgelse til et besøg hvis anmeldelse er afsluttet.\nDet er ikke tilladt at redigere i afsluttede anmeldelser, da de er indberettet til den fællesoffentlige rottedatabase.";
            }
            return "INFORMATION:\nDu forsøger at redigere en undersøgelse der tilhøre et besøg hvis anmeldelse er afsluttet.\nDet er ikke tilladt at redigere i afsluttede anmeldelser, da de er indberettet til den fællesoffentlige rottedatabase.";
        }
        try {
            string examTypeId = "'" + values[1] + "'";
            string insp_seq_no = Session["insp_seq_no"].ToString();
            if (values[0].Equals("create")) {
                // A type already recorded for this inspec is refused, so each type appears at most
                // once per inspec.
                if (ExamExists(values[1], Session["insp_seq_no"].ToString())) {
                    return "ERROR: Undersøgelse eksisterer allerede!";
                }
                Session["exam_type_id"] = values[1];
                string created = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
                string createdBy = "'WEB'";
                sql = "INSERT INTO ver_exam (insp_seq_no, exam_type_id, created, created_by) VALUES ("
                    + insp_seq_no + ", " + examTypeId + ", " + created + ", " + createdBy + ")";
            } else {
                // On update, the same check also refuses the type the row already has, since that
                // type exists.
                if (ExamExists(values[1], Session["insp_seq_no"].ToString())) {
                    return "ERROR: Undersøgelse eksisterer allerede!";
                }
                // The row to change is found by the old type from session, with quotes doubled.
                // Session then moves to the new type before the write.
                string oldExamTypeId = "'" + Session["exam_type_id"].ToString().Replace("'", "''") + "'";
                Session["exam_type_id"] = values[1];
                string changed = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
                string changedBy = "'WEB'";
                sql = "UPDATE ver_exam SET exam_type_id = " + examTypeId
                    + ", changed = " + changed
                    + ", changed_by = " + changedBy
                    + " WHERE insp_seq_no = " + insp_seq_no
                    + " AND exam_type_id = " + oldExamTypeId;
            }
        } catch {
            throw new Exception(sessionExpiredMessage);
        }
        if (SetDataToService(sql, GetMd5Hash(sql)) < 0) {
            return "ERROR: Unable to create/update exam!";
        }
        // On success, the refreshed exam list is returned.
        return GetExamList(Session["insp_seq_no"].ToString());
    }
    
    /// <summary>
    ///ExamExists method.
    ///</summary>
    private bool ExamExists(string exam_type_id, string insp_seq_no) {
        // True when the inspec already has a row of this exam type.
        string sql = GetSql_select_examExists(exam_type_id, insp_seq_no);
        DataSet dataSet = GetDataFromService(sql, GetMd5Hash(sql));
        return dataSet.Tables[0].Rows.Count > 0;
    }
    
    /// <summary>
    ///GetPrint method.
    ///</summary>
    private string GetPrint(string arguments) {
        // Only field 0, the print option, is read. The site and report keys come from session and
        // are stored as one-element arrays under separate print keys. The returned text carries no
        // data.
        string[] values = arguments.Split('\t');
        string[] siteSeqNos = new string[1];
        string[] reportSeqNos = new string[1];
        siteSeqNos[0] = Session["site_seq_no"].ToString();
        reportSeqNos[0] = Session["report_seq_no"].ToString();
        Session["printOption"] = values[0];
        Session["print_site_seq_no"] = siteSeqNos;
        Session["print_report_seq_no"] = reportSeqNos;
        return "Hello from print";
    }
    
    /// <summary>
    ///GetReopenReport method.
    ///</summary>
    private string GetReopenReport() {
        int maxDaysToReopenReport;
        // Reopening is allowed only inside the IsReportReopenAllowed window. Then closed is reset
        // to '0' and closed_date to NULL, the write result is not checked, and the report is
        // reread with the current inspec kept.
        if (!IsReportReopenAllowed(Session["report_seq_no"].ToString(), out maxDaysToReopenReport)) {
            if (maxDaysToReopenReport == 0) {
                return "INFORMATION:\nDet er ikke tilladt at genåbne en afsluttet anmeldelse.";
            }
            return "INFORMATION:\nDet er ikke tilladt at genåbne afsluttede anmeldelser mere end " + maxDaysToReopenReport.ToString() + " dage efter at anmeldelsen er oprettet.";
        }
        string sql = "UPDATE ver_report SET ver_report.closed = '0', ver_report.closed_date = null WHERE ver_report.report_seq_no = " + Session["report_seq_no"].ToString();
        SetDataToService(sql, GetMd5Hash(sql));
        return GetReport(Session["report_seq_no"].ToString(), false);
    }
    
    /// <summary>
    ///CreateHeader_Report method.
    ///</summary>
    private string CreateHeader_Report() {
        // Each header cell's onclick asks the client to reload the list with an ORDER BY text that
        // IsSafeOrderBy accepts. Dato and Tid both sort by date and then time, newest first.
        return "<div style=\"padding-bottom:2px; padding-left:1px; cursor:default;\"><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:70px;\" onclick=\"GetReportList('CONVERT(VARCHAR, ver_report.report_date, 102) DESC, CONVERT(VARCHAR, ver_report.report_time, 108) DESC')\">Dato</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:38px;\" onclick=\"GetReportList('CONVERT(VARCHAR, ver_report.report_date, 102) DESC, CONVERT(VARCHAR, ver_report.report_time, 108) DESC')\">Tid</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:70px;\" onclick=\"GetReportList('ver_types.type_name')\">Type</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:350px;\" onclick=\"GetReportList('ver_report.comments')\">Bemærkning</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:50px;\" onclick=\"GetReportList('closed DESC')\">Afsluttet</div><br style=\"clear:both;\" /></div>";
    }
    
    /// <summary>
    ///CreateHeader_Inspec method.
    ///</summary>
    private string CreateHeader_Inspec() {
        // The same kind of sorting headers for the inspec list, with widths matching the cells in
        // CreateRecord_Inspec.
        return "<div style=\"padding-bottom:2px; padding-left:1px; cursor:default;\"><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:70px;\" onclick=\"GetInspecList('CONVERT(VARCHAR, ver_inspec.inspec_date, 102) DESC, CONVERT(VARCHAR, ver_inspec.inspec_time, 108) DESC')\">Dato</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:38px;\" onclick=\"GetInspecList('CONVERT(VARCHAR, ver_inspec.inspec_date, 102) DESC, CONVERT(VARCHAR, ver_inspec.inspec_time, 108) DESC')\">Tid</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:80px;\" onclick=\"GetInspecList('ver_infect_type.infect_type_name')\">Befængt</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:70px;\" onclick=\"GetInspecList('ver_sitetype.site_type_name')\">Lokalitet</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:274px;\" onclick=\"GetInspecList('ver_inspec.comments')\">Bemærkning</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:44px;\" onclick=\"GetInspecList('executed DESC')\">Udført</div><br style=\"clear:both;\" /></div>";
    }
    
    /// <summary>
    ///CreateHeader_Combat method.
    ///</summary>
    private string CreateHeader_Combat() {
        // Combat headers sort by name, amount, depot, trap type and trap count, with widths
        // matching CreateRecord_Combat.
        return "<div style=\"padding-bottom:2px; padding-left:1px; cursor:default;\"><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:140px;\" onclick=\"GetCombatList('ver_combat_type.combat_type_name')\">Bekæmpelsesmiddel</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:30px;\" onclick=\"GetCombatList('ver_combat.amount DESC')\">kg.</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:40px;\" onclick=\"GetCombatList('depot DESC')\">Depot</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:75px;\" onclick=\"GetCombatList('ver_type_trap.type_name')\">Fældetype</div><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:34px;\" onclick=\"GetCombatList('ver_combat.no_traps_set DESC')\">-antal</div><br style=\"clear:both;\" /></div>";
    }
    
    /// <summary>
    ///CreateHeader_Exam method.
    ///</summary>
    private string CreateHeader_Exam() {
        // The exam header has no sort handler.
        return "<div style=\"padding-bottom:2px; padding-left:1px; cursor:default;\"><div class=\"labelReadOnly\" style=\"float:left; padding-left:2px; width:183px;\">Type</div><br style=\"clear:both;\" /></div>";
    }
    
    /// <summary>
    ///CreateRecord_Report method.
    ///</summary>
    private string CreateRecord_Report(object[] parms, string cssClass, int i) {
        // The row of the selected report gets recordMark instead of its alternating class. The
        // same class is passed to OnMouseOut, so the mark returns when the pointer leaves.
        if (Session["report_seq_no"].ToString().Equals(parms[0].ToString())) {
            cssClass = "recordMark";
        }
        Common.FillEmptyCells(ref parms);
        return "<div><div style=\"float:left;\" class=\"" + cssClass
            + "\" onmouseover=\"OnMouseOver(this)\" onmouseout=\"OnMouseOut(this, '" + cssClass
            + "')\" onclick=\"if(!windowopen()){GetReport('" + parms[0].ToString()
            + "');}\"><div class=\"recordCell\" style=\"width:70px;\">" + parms[1].ToString()
            + "</div><div class=\"recordCell\" style=\"width:38px;\">" + parms[2].ToString()
            + "</div><div class=\"recordCell\" style=\"width:70px;\">" + parms[3].ToString()
            + "</div><div class=\"recordCell\" style=\"width:350px;\">" + parms[4].ToString()
            + "</div><div class=\"recordCell\" style=\"width:50px;\">" + parms[5].ToString()
            + "</div><br style=\"clear:both;\" /></div><br style=\"clear:both;\" /></div>";
    }
    
    /// <summary>
    ///CreateRecord_Inspec method.
    ///</summary>
    private string CreateRecord_Inspec(object[] parms, string cssClass, int i) {
        // Marks the selected inspec in the same way.
        if (Session["insp_seq_no"].ToString().Equals(parms[0].ToString())) {
            cssClass = "recordMark";
        }
        Common.FillEmptyCells(ref parms);
        return "<div><div style=\"float:left;\" class=\"" + cssClass
            + "\" onmouseover=\"OnMouseOver(this)\" onmouseout=\"OnMouseOut(this, '" + cssClass
            + "')\" onclick=\"if(!windowopen()){GetInspec('" + parms[0].ToString()
            + "');}\"><div class=\"recordCell\" style=\"width:70px;\">" + parms[1].ToString()
            + "</div><div class=\"recordCell\" style=\"width:38px;\">" + parms[2].ToString()
            + "</div><div class=\"recordCell\" style=\"width:80px;\">" + parms[3].ToString()
            + "</div><div class=\"recordCell\" style=\"width:70px;\">" + parms[4].ToString()
            + "</div><div class=\"recordCell\" style=\"width:274px;\">" + parms[5].ToString()
            + "</div><div class=\"recordCell\" style=\"width:44px;\">" + parms[6].ToString()
            + "</div><br style=\"clear:both;\" /></div><br style=\"clear:both;\" /></div>";
    }
    
    /// <summary>
    ///CreateRecord_Combat method.
    ///</summary>
    private string CreateRecord_Combat(object[] parms, string cssClass, int i) {
        // Combat rows are never marked; a click passes combat_seq_no to the client GetCombat.
        Common.FillEmptyCells(ref parms);
        return "<div><div style=\"float:left;\" class=\"" + cssClass
            + "\" onmouseover=\"OnMouseOver(this)\" onmouseout=\"OnMouseOut(this, '" + cssClass
            + "')\" onclick=\"if(!windowopen()){GetCombat('" + parms[0].ToString()
            + "');}\"><div class=\"recordCell\" style=\"width:140px;\">" + parms[1].ToString()
            + "</div><div class=\"recordCell\" style=\"width:30px;\">" + parms[2].ToString()
            + "</div><div class=\"recordCell\" style=\"width:40px;\">" + parms[3].ToString()
            + "</div><div class=\"recordCell\" style=\"width:75px;\">" + parms[4].ToString()
            + "</div><div class=\"recordCell\" style=\"width:34px;\">" + parms[5].ToString()
            + "</div><br style=\"clear:both;\" /></div><br style=\"clear:both;\" /></div>";
    }
    
    /// <summary>
    ///CreateRecord_Exam method.
    ///</summary>
    private string CreateRecord_Exam(object[] parms, string cssClass, int i) {
        // The key passed on click is the exam type id, which GetExam stores as the row to edit.
        Common.FillEmptyCells(ref parms);
        return "<div><div style=\"float:left;\" class=\"" + cssClass
            + "\" onmouseover=\"OnMouseOver(this)\" onmouseout=\"OnMouseOut(this, '" + cssClass
            + "')\" onclick=\"if(!windowopen()){GetExam('" + parms[0].ToString()
            + "');}\"><div class=\"recordCell\" style=\"width:183px;\">" + parms[1].ToString()
            + "</div><br style=\"clear:both;\" /></div><br style=\"clear:both;\" /></div>";
    }
    
    /// <summary>
    ///CreateList method.
    ///</summary>
    private string CreateList(string sql, string recordHeader, global::Address.RecordMethod recordMethod) {
        // ERROR from the service gives ERROR, and no rows give an empty string with no header, so
        // the client gets nothing to draw.
        DataSet dataSet = GetDataFromService(sql, GetMd5Hash(sql));
        if (dataSet.DataSetName == "ERROR") {
            return "ERROR";
        }
        if (dataSet.Tables[0].Rows.Count == 0) {
            return "";
        }
        // The header comes first, then a scroll box sized for the record kind: 178px tall for
        // reports and inspecs, 60px for combats and exams.
        StringBuilder list = new StringBuilder(recordHeader);
        switch (recordMethod) {
            case RecordMethod.Report:
                list.Append("<div style=\"max-height:178px; overflow:auto; width:606px; border: #7f7db9 1px solid;\"><div style=\"width: 588px;\">");
                break;
            case RecordMethod.Inspec:
                list.Append("<div style=\"max-height:178px; overflow:auto; width:606px; border: #7f7db9 1px solid;\"><div style=\"width: 588px;\">");
                break;
            case RecordMethod.Combat:
                list.Append("<div style=\"max-height:60px; overflow:auto; width:347px; border: #7f7db9 1px solid;\"><div style=\"width: 329px;\">");
                break;
            case RecordMethod.Exam:
                list.Append("<div style=\"max-height:60px; overflow:auto; width:203px; border: #7f7db9 1px solid;\"><div style=\"width: 184px;\">");
                break;
        }
        // Rows alternate record1 and record2 by index, so index 0 gets record1, 1 gets record2 and
        // 2 gets record1. Angle brackets are stripped from every value first.
        for (int index = 0; index < dataSet.Tables[0].Rows.Count; index++) {
            object[] values = RemoveExtraHTMLTagsFromData(dataSet.Tables[0].Rows[index].ItemArray);
            switch (recordMethod) {
                case RecordMethod.Report:
                    list.Append(CreateRecord_Report(values, cssClass[index % 2], index));
                    break;
                case RecordMethod.Inspec:
                    list.Append(CreateRecord_Inspec(values, cssClass[index % 2], index));
                    break;
                case RecordMethod.Combat:
                    list.Append(CreateRecord_Combat(values, cssClass[index % 2], index));
                    break;
                case RecordMethod.Exam:
                    list.Append(CreateRecord_Exam(values, cssClass[index % 2], index));
                    break;
            }
        }
        // Closes the two divs opened for the scroll box.
        list.Append("</div></div>");
        return list.ToString();
    }
    
    /// <summary>
    ///RemoveExtraHTMLTagsFromData method.
    ///</summary>
    private object[] RemoveExtraHTMLTagsFromData(object[] parms) {
        // Returns every value as text with every < and > removed, and DBNull as empty text.
        object[] result = new object[parms.Length];
        for (int index = 0; index < parms.Length; index++) {
            result[index] = parms[index].ToString().Replace("<", "").Replace(">", "");
        }
        return result;
    }
    
    /// <summary>
    ///SendMail method.
    ///</summary>
    private bool SendMail(string from, string to, string subject, string body) {
        // The body is sent as ASCII bytes and hashed as the text those bytes decode to, so a
        // non-ASCII character is '?' in both. The substitute service also gets the path of the
        // Config folder.
        byte[] bodyBytes = Encoding.ASCII.GetBytes(body);
        string asciiBody = Encoding.ASCII.GetString(bodyBytes);
        string hash = GetMd5Hash(from + to + subject + asciiBody);
        if (useWsSubstitude) {
            return wsSubstitute.SendMail(from, to, subject, bodyBytes, hash, Server.MapPath("Config"));
        }
        return webService.SendMail(from, to, subject, bodyBytes, hash);
    }
    
    /// <summary>
    ///CreateSewerDefectReceipt method.
    ///</summary>
    private string CreateSewerDefectReceipt(string insp_seq_no) {
        // Fills the template from setting 09 by replacing every #address;, #inspecDate;,
        // #inspecTime; and #sewerDefect; placeholder, then converts Æ, Ø and Å to entities. The
        // query row must exist, because Rows[0] is read unchecked.
        string sql = GetSql_select_sewerDefect(insp_seq_no);
        object[] values = GetDataFromService(sql, GetMd5Hash(sql)).Tables[0].Rows[0].ItemArray;
        string address = values[0].ToString();
        string inspecDate = values[1].ToString();
        string inspecTime = values[2].ToString();
        string sewerDefect = values[3].ToString();
        string receipt = GetWebSetting("09");
        receipt = receipt.Replace("#address;", address);
        receipt = receipt.Replace("#inspecDate;", inspecDate);
        receipt = receipt.Replace("#inspecTime;", inspecTime);
        receipt = receipt.Replace("#sewerDefect;", sewerDefect);
        return ChangeSpecialCharToCode(receipt);
    }
    
    /// <summary>
    ///SendSewerDefectMail method.
    ///</summary>
    private bool SendSewerDefectMail(string body) {
        // The sender comes from setting 01, the subject from 08 with letters spelled out, and the
        // recipients from 07 with spaces removed and split on commas.
        string from = GetWebSetting("01");
        string subject = ReplaceDanishLetters(GetWebSetting("08"));
        string recipients = GetWebSetting("07").Replace(" ", "");
        string[] addresses = recipients.Split(',');
        // An empty recipient setting sends nothing and returns false.
        if (recipients.Length == 0) {
            return false;
        }
        bool sent = true;
        foreach (string to in addresses) {
            // SendMail runs before the &&, so every address is tried even after a failure. The
            // result is true only if every send succeeded.
            sent = SendMail(from, to, subject, body) && sent;
        }
        return sent;
    }
    
    /// <summary>
    ///SendSewerDefectReceipt method.
    ///</summary>
    private bool SendSewerDefectReceipt(string insp_seq_no) {
        // Builds the receipt and sends it in one step; GetSaveInspec ignores the result.
        return SendSewerDefectMail(CreateSewerDefectReceipt(insp_seq_no));
    }
    
    /// <summary>
    ///CreateEnforceWantedReceipt method.
    ///</summary>
    private string CreateEnforceWantedReceipt(string insp_seq_no) {
        // Fills the template from setting 19 in the same way, with #enforceWanted; in place of the
        // sewer letter.
        string sql = GetSql_select_enforceWanted(insp_seq_no);
        object[] values = GetDataFromService(sql, GetMd5Hash(sql)).Tables[0].Rows[0].ItemArray;
        string address = values[0].ToString();
        string inspecDate = values[1].ToString();
        string inspecTime = values[2].ToString();
        string enforceWanted = values[3].ToString();
        string receipt = GetWebSetting("19");
        receipt = receipt.Replace("#address;", address);
        receipt = receipt.Replace("#inspecDate;", inspecDate);
        receipt = receipt.Replace("#inspecTime;", inspecTime);
        receipt = receipt.Replace("#enforceWanted;", enforceWanted);
        return ChangeSpecialCharToCode(receipt);
    }
    
    /// <summary>
    ///SendEnforceWantedMail method.
    ///</summary>
    private bool SendEnforceWantedMail(string body) {
        // Settings 01, 18 and 17 supply the sender, subject and recipients, which are handled as
        // in SendSewerDefectMail.
        string from = GetWebSetting("01");
        string subject = ReplaceDanishLetters(GetWebSetting("18"));
        string recipients = GetWebSetting("17").Replace(" ", "");
        string[] addresses = recipients.Split(',');
        if (recipients.Length == 0) {
            return false;
        }
        bool sent = true;
        foreach (string to in addresses) {
            sent = SendMail(from, to, subject, body) && sent;
        }
        return sent;
    }
    
    /// <summary>
    ///SendEnforceWantedReceipt method.
    ///</summary>
    private bool SendEnforceWantedReceipt(string insp_seq_no) {
        // GetSaveInspec calls this whenever field 10 is 1, passing the inspec key held in session.
        return SendEnforceWantedMail(CreateEnforceWantedReceipt(insp_seq_no));
    }
}

#pragma warning restore 1591
