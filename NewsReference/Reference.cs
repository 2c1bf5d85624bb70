namespace NewsReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void GetFaqCompletedEventHandler(object sender, GetFaqCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void GetListFaqsCompletedEventHandler(object sender, GetListFaqsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void GetListNewsCompletedEventHandler(object sender, GetListNewsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void GetListTipsCompletedEventHandler(object sender, GetListTipsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void GetNewUserCompletedEventHandler(object sender, GetNewUserCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void GetNewsCompletedEventHandler(object sender, GetNewsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void GetTipCompletedEventHandler(object sender, GetTipCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void IsRunningCompletedEventHandler(object sender, IsRunningCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void LogActiveApplicationVersionCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void LogDatabaseVersionCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.9149" +
        "")]
    public delegate void LogInactiveApplicationVersionCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
