namespace NewsReference {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.9149")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="GeoEnviron_WebService")]
    public partial class NewsRecord {
        private string news_seq_noField;

        private string newsTypeNameField;

        private string newsDateField;

        private string newsFlagField;

        private string headlineField;

        private string newsTextField;

        private string newsLinkField;

        private string importanceField;

        public string news_seq_no {
            get {
                return this.news_seq_noField;
            }
            set {
                this.news_seq_noField = value;
            }
        }

        public string newsTypeName {
            get {
                return this.newsTypeNameField;
            }
            set {
                this.newsTypeNameField = value;
            }
        }

        public string newsDate {
            get {
                return this.newsDateField;
            }
            set {
                this.newsDateField = value;
            }
        }

        public string newsFlag {
            get {
                return this.newsFlagField;
            }
            set {
                this.newsFlagField = value;
            }
        }

        public string headline {
            get {
                return this.headlineField;
            }
            set {
                this.headlineField = value;
            }
        }

        public string newsText {
            get {
                return this.newsTextField;
            }
            set {
                this.newsTextField = value;
            }
        }

        public string newsLink {
            get {
                return this.newsLinkField;
            }
            set {
                this.newsLinkField = value;
            }
        }

        public string importance {
            get {
                return this.importanceField;
            }
            set {
                this.importanceField = value;
            }
        }
    }
}
