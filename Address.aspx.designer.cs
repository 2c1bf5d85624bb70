#pragma warning disable 1591


/// <summary>
///Address class.
///</summary>
public partial class Address {
    
    /// <summary>
    ///webService field.
    ///</summary>
    private global::WebReference.Service_GeoEnvironWse webService = new global::WebReference.Service_GeoEnvironWse();
    
    /// <summary>
    ///div_progVers control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.HtmlControls.HtmlAnchor div_progVers;
    
    /// <summary>
    ///div_init control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_init;
    
    /// <summary>
    ///TextBox_SiteAddress control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteAddress;
    
    /// <summary>
    ///TextBox_SiteBBRZone control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteBBRZone;
    
    /// <summary>
    ///TextBox_SiteName control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteName;
    
    /// <summary>
    ///TextBox_SiteBBRUse control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteBBRUse;
    
    /// <summary>
    ///TextBox_SiteZip control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteZip;
    
    /// <summary>
    ///TextBox_SiteTown control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteTown;
    
    /// <summary>
    ///TextBox_SiteBBRDrain control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteBBRDrain;
    
    /// <summary>
    ///TextBox_SiteEstateNo control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteEstateNo;
    
    /// <summary>
    ///DropDownList_SiteUse control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_SiteUse;
    
    /// <summary>
    ///DropDownList_SiteDistrict control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_SiteDistrict;
    
    /// <summary>
    ///DropDownList_SiteFirm control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_SiteFirm;
    
    /// <summary>
    ///TextBox_SiteSikring control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteSikring;
    
    /// <summary>
    ///DropDownList_SiteEjendomstype control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_SiteEjendomstype;
    
    /// <summary>
    ///TextBox_SiteComments control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteComments;
    
    /// <summary>
    ///TextBox_ReportDate control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportDate;
    
    /// <summary>
    ///TextBox_ReportTime control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportTime;
    
    /// <summary>
    ///TextBox_ReportInit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportInit;
    
    /// <summary>
    ///DropDownList_ReportNameType control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_ReportNameType;
    
    /// <summary>
    ///DropDownList_ReportClosed control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_ReportClosed;
    
    /// <summary>
    ///DropDownList_ReportCaseworker control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_ReportCaseworker;
    
    /// <summary>
    ///TextBox_ReportClosedDate control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportClosedDate;
    
    /// <summary>
    ///DropDownList_ReportType control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_ReportType;
    
    /// <summary>
    ///TextBox_ReportName control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportName;
    
    /// <summary>
    ///DropDownList_ReportSiteType control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_ReportSiteType;
    
    /// <summary>
    ///TextBox_ReportTelephone control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportTelephone;
    
    /// <summary>
    ///TextBox_ReportMobilePhone control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportMobilePhone;
    
    /// <summary>
    ///TextBox_ReportComments control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportComments;
    
    /// <summary>
    ///TextBox_ReportEmail control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportEmail;
    
    /// <summary>
    ///DropDownList_ReportContactInformer control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_ReportContactInformer;
    
    /// <summary>
    ///TextBox_ReportVisitDate control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportVisitDate;
    
    /// <summary>
    ///DropDownList_ReportVisitTime control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_ReportVisitTime;
    
    /// <summary>
    ///TextBox_ReportReportSeqNo control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportReportSeqNo;
    
    /// <summary>
    ///TextBox_InspecDate control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_InspecDate;
    
    /// <summary>
    ///TextBox_InspecTime control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_InspecTime;
    
    /// <summary>
    ///TextBox_InspecInit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_InspecInit;
    
    /// <summary>
    ///DropDownList_InspecExecuted control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecExecuted;
    
    /// <summary>
    ///DropDownList_InspecNobodyHome control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecNobodyHome;
    
    /// <summary>
    ///DropDownList_InspecType control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecType;
    
    /// <summary>
    ///DropDownList_InspecGuide control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecGuide;
    
    /// <summary>
    ///DropDownList_InspecSiteType control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecSiteType;
    
    /// <summary>
    ///DropDownList_InspecEnforceWanted control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecEnforceWanted;
    
    /// <summary>
    ///DropDownList_InspecInfectType control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecInfectType;
    
    /// <summary>
    ///DropDownList_InspecSewerDefect control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecSewerDefect;
    
    /// <summary>
    ///DropDownList_InspecInfectCauseType control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecInfectCauseType;
    
    /// <summary>
    ///DropDownList_InspecResidentInformed control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecResidentInformed;
    
    /// <summary>
    ///DropDownList_InspecIngenBekaempelseAarsag control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecIngenBekaempelseAarsag;
    
    /// <summary>
    ///DropDownList_InspecIngenRoegproeveAarsag control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecIngenRoegproeveAarsag;
    
    /// <summary>
    ///TextBox_InspecComments control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_InspecComments;
    
    /// <summary>
    ///TextBox_SiteAddressEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteAddressEdit;
    
    /// <summary>
    ///TextBox_SiteBBRZoneEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteBBRZoneEdit;
    
    /// <summary>
    ///TextBox_SiteNameEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteNameEdit;
    
    /// <summary>
    ///TextBox_SiteBBRUseEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteBBRUseEdit;
    
    /// <summary>
    ///TextBox_SiteZipEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteZipEdit;
    
    /// <summary>
    ///TextBox_SiteTownEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteTownEdit;
    
    /// <summary>
    ///TextBox_SiteBBRDrainEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteBBRDrainEdit;
    
    /// <summary>
    ///TextBox_SiteEstateNoEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteEstateNoEdit;
    
    /// <summary>
    ///DropDownList_SiteUseEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_SiteUseEdit;
    
    /// <summary>
    ///DropDownList_SiteDistrictEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_SiteDistrictEdit;
    
    /// <summary>
    ///DropDownList_SiteFirmEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_SiteFirmEdit;
    
    /// <summary>
    ///TextBox_SiteSikringEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteSikringEdit;
    
    /// <summary>
    ///DropDownList_SiteEjendomstypeEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_SiteEjendomstypeEdit;
    
    /// <summary>
    ///TextBox_SiteCommentsEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_SiteCommentsEdit;
    
    /// <summary>
    ///TextBox_ReportDateEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportDateEdit;
    
    /// <summary>
    ///TextBox_ReportTimeEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportTimeEdit;
    
    /// <summary>
    ///TextBox_ReportInitEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportInitEdit;
    
    /// <summary>
    ///DropDownList_ReportNameTypeEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_ReportNameTypeEdit;
    
    /// <summary>
    ///DropDownList_ReportClosedEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_ReportClosedEdit;
    
    /// <summary>
    ///DropDownList_ReportCaseworkerEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_ReportCaseworkerEdit;
    
    /// <summary>
    ///TextBox_ReportClosedDateEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportClosedDateEdit;
    
    /// <summary>
    ///DropDownList_ReportTypeEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_ReportTypeEdit;
    
    /// <summary>
    ///TextBox_ReportNameEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportNameEdit;
    
    /// <summary>
    ///DropDownList_ReportSiteTypeEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_ReportSiteTypeEdit;
    
    /// <summary>
    ///TextBox_ReportTelephoneEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportTelephoneEdit;
    
    /// <summary>
    ///TextBox_ReportMobilePhoneEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportMobilePhoneEdit;
    
    /// <summary>
    ///TextBox_ReportCommentsEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportCommentsEdit;
    
    /// <summary>
    ///TextBox_ReportEmailEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportEmailEdit;
    
    /// <summary>
    ///DropDownList_ReportContactInformerEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_ReportContactInformerEdit;
    
    /// <summary>
    ///TextBox_ReportVisitDateEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_ReportVisitDateEdit;
    
    /// <summary>
    ///DropDownList_ReportVisitTimeEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_ReportVisitTimeEdit;
    
    /// <summary>
    ///TextBox_InspecDateEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_InspecDateEdit;
    
    /// <summary>
    ///TextBox_InspecTimeEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_InspecTimeEdit;
    
    /// <summary>
    ///TextBox_InspecInitEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_InspecInitEdit;
    
    /// <summary>
    ///DropDownList_InspecExecutedEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecExecutedEdit;
    
    /// <summary>
    ///DropDownList_InspecNobodyHomeEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecNobodyHomeEdit;
    
    /// <summary>
    ///DropDownList_InspecTypeEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecTypeEdit;
    
    /// <summary>
    ///DropDownList_InspecGuideEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecGuideEdit;
    
    /// <summary>
    ///DropDownList_InspecSiteTypeEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecSiteTypeEdit;
    
    /// <summary>
    ///DropDownList_InspecEnforceWantedEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecEnforceWantedEdit;
    
    /// <summary>
    ///DropDownList_InspecInfectTypeEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecInfectTypeEdit;
    
    /// <summary>
    ///DropDownList_InspecSewerDefectEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecSewerDefectEdit;
    
    /// <summary>
    ///DropDownList_InspecInfectCauseTypeEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecInfectCauseTypeEdit;
    
    /// <summary>
    ///DropDownList_InspecResidentInformedEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecResidentInformedEdit;
    
    /// <summary>
    ///DropDownList_InspecIngenBekaempelseAarsagEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecIngenBekaempelseAarsagEdit;
    
    /// <summary>
    ///DropDownList_InspecIngenRoegproeveAarsagEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecIngenRoegproeveAarsagEdit;
    
    /// <summary>
    ///TextBox_InspecCommentsEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_InspecCommentsEdit;
    
    /// <summary>
    ///TextBox_InspecFollowUpDate control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_InspecFollowUpDate;
    
    /// <summary>
    ///TextBox_InspecFollowUpTime control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_InspecFollowUpTime;
    
    /// <summary>
    ///DropDownList_CombatCombatTypeIdEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_CombatCombatTypeIdEdit;
    
    /// <summary>
    ///TextBox_CombatAmountEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_CombatAmountEdit;
    
    /// <summary>
    ///DropDownList_CombatDepotEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_CombatDepotEdit;
    
    /// <summary>
    ///TextBox_CombatNoOfDepotEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_CombatNoOfDepotEdit;
    
    /// <summary>
    ///DropDownList_CombatTypeTrapEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_CombatTypeTrapEdit;
    
    /// <summary>
    ///TextBox_CombatNoTrapsSetEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_CombatNoTrapsSetEdit;
    
    /// <summary>
    ///TextBox_CombatCommentsEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_CombatCommentsEdit;
    
    /// <summary>
    ///DropDownList_ExamExamTypeIdEdit control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_ExamExamTypeIdEdit;
    
    /// <summary>
    ///HiddenFieldRHIntegrationEnabled control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox HiddenFieldRHIntegrationEnabled;
    
    /// <summary>
    ///HiddenFieldReportEditAllowed control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox HiddenFieldReportEditAllowed;
    
    /// <summary>
    ///form1 control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

#pragma warning restore 1591
