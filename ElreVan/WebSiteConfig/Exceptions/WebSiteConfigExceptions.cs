using System;

namespace WebSiteConfig.Exceptions
{
    /// <summary>No IIS web site has the identifier given (a metabase path /w3svc/N or the number N).</summary>
    public class WebSiteNotFoundException : Exception
    {
        public WebSiteNotFoundException(string siteIdentifier)
            : base("No web site has the identifier '" + siteIdentifier + "'.") { }
    }

    /// <summary>aspnet_regiis could not be run, or it reported a failure.</summary>
    public class AspNetRegistrationException : Exception
    {
        public AspNetRegistrationException(string message, Exception innerException = null)
            : base(message, innerException) { }
    }
}
