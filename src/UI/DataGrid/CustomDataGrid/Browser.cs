/*
 * Works out which kind of browser is being served and which grid client script file goes with it.
 * Either constructor first fixes the BrowserType, then calls InitializeScriptNames to build the
 * three candidate script paths from the owner's ScriptFilesPath. ScriptFileName then returns one
 * of those paths by type, so it must be read only after a constructor has run.
 */
namespace WebCtrl.UI.DataGrid.CustomDataGrid {
    internal class Browser {

        #region Data Members

        private string IE5ScriptName;
        private string NS6ScriptName;
        private string NS4ScriptName;

        internal string platform = "";
        internal BrowserType browserType = BrowserType.Unknown;

        #endregion

        #region Constructors

        internal Browser(ASPxGrid owner, BrowserType browserType, string platform) {
            this.browserType = browserType;
            InitializeScriptNames(owner);
            this.platform = platform;
        }

        /// <summary>
        /// Maps the browser string to a type: "IE6" and any unrecognised string become IE5,
        /// "Netscape6" and "Netscape5" both become Netscape5, and "IE5" splits on the minor
        /// version, e.g. 0.5 gives IE5 while 0.01 gives IE4.
        /// </summary>
        internal Browser(ASPxGrid owner, string strBrowserType, double minorVersion, string platform) {

            switch (strBrowserType) {

                case "IE6":
                    browserType = BrowserType.IE5;
                    break;

                case "IE5":
                    if (minorVersion >= 0.5) {
                        browserType = BrowserType.IE5;
                    }
                    else {
                        browserType = BrowserType.IE4;
                    }
                    break;

                case "IE4":
                    browserType = BrowserType.IE4;
                    break;
                
                case "Netscape6":
                case "Netscape5":
                    browserType = BrowserType.Netscape5;
                    break;

                case "Netscape4":
                    browserType = BrowserType.Netscape4;
                    break;

                default:
                    browserType = BrowserType.IE5;
                    break;

            }

            InitializeScriptNames(owner);

        }
        
        internal void InitializeScriptNames(ASPxGrid owner) {
                // ScriptFilesPath is prepended exactly as given, with no separator added, so it
                // has to end in one for the result to be a usable path.
                IE5ScriptName =  owner.ScriptFilesPath + "ASPxGridScript_1_5.js";
                NS6ScriptName =  owner.ScriptFilesPath + "ASPxGridScriptNS6_1_5.js";
                NS4ScriptName =  owner.ScriptFilesPath + "ASPxGridScriptNS4_1_5.js";
        }

        #endregion

        #region Properties

        internal string ScriptFileName {
            
            get {

                // IE4 and IE5 share one script and Netscape5 uses the NS6 file, so only three
                // files serve all five types.
                switch (browserType) {
            
                    case BrowserType.IE5:
                    case BrowserType.IE4:
                        return IE5ScriptName;

                    case BrowserType.Netscape5:
                        return NS6ScriptName;

                    case BrowserType.Netscape4:
                        return NS4ScriptName;

                    default:
                        return IE5ScriptName;

                }
            }

        }

        #endregion

    }

}
