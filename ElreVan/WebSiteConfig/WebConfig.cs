namespace WebSiteConfig
{
    /// <summary>Fixed names of the web client inside IIS.</summary>
    public static class WebConfig
    {
        /// <summary>The page that checks the user, appended to a site or virtual directory URL.</summary>
        public const string VirtualDirectoryValidation = "/" + LoginPage;

        /// <summary>The identifier of IIS's Default Web Site, preselected in the setup's site list.</summary>
        public const string DefaultWebsiteSelector = "/w3svc/1";

        internal const string LoginPage = "Login.aspx";
    }
}
