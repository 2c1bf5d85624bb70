namespace WebReference {
    #pragma warning disable 1591
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void ConnectedToDBCompletedEventHandler(object sender, ConnectedToDBCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void GetCompletedEventHandler(object sender, GetCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void GetMultipleCompletedEventHandler(object sender, GetMultipleCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void GetMultipleSeq_noCompletedEventHandler(object sender, GetMultipleSeq_noCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void GetSeq_noCompletedEventHandler(object sender, GetSeq_noCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void GetWsVersionCompletedEventHandler(object sender, GetWsVersionCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void SaveFileToDBCompletedEventHandler(object sender, SaveFileToDBCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void SendMailCompletedEventHandler(object sender, SendMailCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void SetCompletedEventHandler(object sender, SetCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void SetMultipleCompletedEventHandler(object sender, SetMultipleCompletedEventArgs e);
    #pragma warning restore 1591
}
