#pragma warning disable 1591


/// <summary>
///Rotte_start class.
///</summary>
public partial class Rotte_start {
    
    /// <summary>
    ///div_progVers control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_progVers;
    
    /// <summary>
    ///HiddenField_ShowPlannedVisitsSplashEnabled control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.HiddenField HiddenField_ShowPlannedVisitsSplashEnabled;
    
    /// <summary>
    ///div_plannedVisitsMine control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_plannedVisitsMine;
    
    /// <summary>
    ///div_plannedVisitsNotDistributed control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_plannedVisitsNotDistributed;
    
    /// <summary>
    ///div_plannedVisitsAll control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_plannedVisitsAll;
    
    /// <summary>
    ///div_Button_DisplayMap control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_Button_DisplayMap;
    
    /// <summary>
    ///DropDownList_District control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_District;
    
    /// <summary>
    ///DropDownList_Firm control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_Firm;
    
    /// <summary>
    ///TextBox_PostalCode control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_PostalCode;
    
    /// <summary>
    ///TextBox_Address control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_Address;
    
    /// <summary>
    ///TextBox_DateFrom control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_DateFrom;
    
    /// <summary>
    ///TextBox_DateTo control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox TextBox_DateTo;
    
    /// <summary>
    ///DropDownList_District_List control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_District_List;
    
    /// <summary>
    ///DropDownList_Firm_List control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_Firm_List;
    
    /// <summary>
    ///DropDownList_Zone_List control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_Zone_List;
    
    /// <summary>
    ///CheckBox_ShowAll control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.CheckBox CheckBox_ShowAll;
    
    /// <summary>
    ///div_liste_box control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_liste_box;
    
    /// <summary>
    ///panelHeadText_Anmeldelse control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl panelHeadText_Anmeldelse;
    
    /// <summary>
    ///div_anmeldelser control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_anmeldelser;
    
    /// <summary>
    ///div_Button_PrintSelected control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_Button_PrintSelected;
    
    /// <summary>
    ///DropDownList_AssignTo control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_AssignTo;
    
    /// <summary>
    ///DropDownList_SiteEjendomstype control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_SiteEjendomstype;
    
    /// <summary>
    ///DropDownList_InspecSiteType control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecSiteType;
    
    /// <summary>
    ///DropDownList_InspecInfectType control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecInfectType;
    
    /// <summary>
    ///DropDownList_InspecInfectCauseType control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_InspecInfectCauseType;
    
    /// <summary>
    ///DropDownList_CombatType control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_CombatType;
    
    /// <summary>
    ///DropDownList_CombatTypeTrap control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_CombatTypeTrap;
    
    /// <summary>
    ///DropDownList_ExamType control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_ExamType;
    
    /// <summary>
    ///DropDownList_IngenRoegproeveAarsag control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList DropDownList_IngenRoegproeveAarsag;
    
    /// <summary>
    ///HiddenField_site_seq_no control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.HiddenField HiddenField_site_seq_no;
    
    /// <summary>
    ///HiddenField_report_seq_no control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.HiddenField HiddenField_report_seq_no;
    
    /// <summary>
    ///HiddenField_insp_seq_no_init control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.HiddenField HiddenField_insp_seq_no_init;
    
    /// <summary>
    ///HiddenField_road_code control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.HiddenField HiddenField_road_code;
    
    /// <summary>
    ///HiddenField_house_no_1 control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.HiddenField HiddenField_house_no_1;
    
    /// <summary>
    ///HiddenField_house_no_2 control.
    ///</summary>
    /// <remarks>
    ///Auto-generated field.
    ///To modify move field declaration from designer file to code-behind file.
    ///</remarks>
    protected global::System.Web.UI.WebControls.HiddenField HiddenField_house_no_2;
}

#pragma warning restore 1591
