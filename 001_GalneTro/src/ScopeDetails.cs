/*
 * Holds where and as whom the directory is queried: the domain name and distinguished name, the
 * controller, the user name, the password and a domain-admin flag. It converts these to and from a
 * single Scope XML element. GetScopeDetailAsXElement writes each value as an attribute, encrypting
 * the password with EncryptDecrypt and writing a null user name or password as an empty attribute.
 * GetScopeDetails reverses this, decrypting the password into a SecureString and mapping empty
 * values back to null, so a saved scope reads back with the same values.
 */
using ElreVan;
using ElreVan.ElreVanSystem.Security;
using ElreVan.Utilities;
using System;
using System.Security;
using System.Xml.Linq;

namespace GalneTro
{
  [Serializable]
  public class ScopeDetails
  {
    /// <summary>
    /// Element and attribute names shared by the reader and the writer; renaming one stops scopes
    /// saved under the old name from being read.
    /// </summary>
    private static readonly string eltScope = "Scope";
    private static readonly string attrDomainName = "DomainName";
    private static readonly string attrDomainController = "DomainController";
    private static readonly string attrUserName = "UserName";
    private static readonly string attrPassword = "Password";
    private static readonly string attrDomainDN = "DomainDN";
    private static readonly string attrIsDomainAdmin = "IsDomainAdmin";

    private string userName ;
    /// <summary>
    /// The password is kept as a SecureString and becomes plain text only to be encrypted for XML
    /// or to bind to a controller.
    /// </summary>
    private SecureString password;
    public string DomainDN
    {
      get { return domainDN; }
      set { domainDN = value; }
    }
    private string domainDN = string.Empty;
    public string DomainName
    {
      get { return domainName; }
      set { domainName = value; }
    }
    private string domainName = string.Empty;

    public string DomainController
    {
      get { return domainController; }
      set { domainController = value; }
    }
    private string domainController = string.Empty;
    public string UserName
    {
      get { return userName; }
      set { userName = value; }
    }
    public SecureString Password
    {
      get { return password; }
      set { password = value; }
    }
    /// <summary>
    /// Nullable, but the getter turns an unset value into false and stores it, so callers always
    /// see false until the flag is set.
    /// </summary>
    private bool? isDomainAdmin = null;
    public bool IsDomainAdmin
    {
      get
      {
        if(!isDomainAdmin.HasValue)
          isDomainAdmin = false;
        return isDomainAdmin.Value;
      }
      set
      {
        isDomainAdmin = value;
      }
    }




    #region Constructor

    public ScopeDetails()
    {
    }

    public ScopeDetails(string domainname, string domaindn, string dcname, string username, SecureString password)
    {
      DomainName = domainname;
      DomainDN = domaindn;
      DomainController = dcname;
      UserName = username;
      Password = password;
    }

    #endregion

    #region Public Method Static

    /// <summary>
    /// Parses the text first, so malformed XML throws from XElement.Parse before any value is read.
    /// </summary>
    public static ScopeDetails GetScopeDetails(string xElementString)
    {
      return GetScopeDetails(XElement.Parse(xElementString));
    }

    public static ScopeDetails GetScopeDetails(XElement xElement)
    {
      if(Constants.IsDebugEnabled)
        Tracer.LogEntrace();

      ScopeDetails scopeDetails = new ScopeDetails();
      // These four attributes are required: XElement.Attribute returns null for an absent one, so
      // reading Value throws. IsDomainAdmin must hold text bool.Parse accepts, such as the True or
      // False the writer emits.
      scopeDetails.DomainName = xElement.Attribute(attrDomainName).Value;
      scopeDetails.DomainDN = xElement.Attribute(attrDomainDN).Value;
      scopeDetails.DomainController = xElement.Attribute(attrDomainController).Value;
      scopeDetails.IsDomainAdmin = bool.Parse(xElement.Attribute(attrIsDomainAdmin).Value);
      string userName = string.Empty;
      // UserName is optional: a missing attribute throws here and is caught, which leaves the
      // empty string, so the name becomes null just as it does for an empty attribute.
      try
      {
        userName = xElement.Attribute(attrUserName).Value;
      }
      catch(Exception ex)
      {
        if(Constants.IsDebugEnabled)
          Tracer.LogException(ex);
      }
      if(userName.Equals(string.Empty))
        scopeDetails.UserName = null;
      else
        scopeDetails.UserName = userName;
      EncryptDecrypt enDe = new EncryptDecrypt();
      string password = string.Empty;
      try
      {
        password=xElement.Attribute(attrPassword).Value;
      }
      catch (Exception ex)
      {
      }
     
      // An empty value means no password was stored and gives null. Otherwise the attribute holds
      // ciphertext written by GetScopeDetailAsXElement, which is decrypted with the same
      // EncryptDecryptKey and then wrapped in a SecureString.
      if (password.Equals(string.Empty))
        scopeDetails.Password = null;
      else
        scopeDetails.Password = SecureStringUtil.GetSecureStringFromPasswordString(enDe.Decrypt(password, EncryptDecrypt.EncryptDecryptKey));
      
        
        if(Constants.IsDebugEnabled)
          Tracer.LogExit(scopeDetails.DomainName, scopeDetails.DomainController, scopeDetails.DomainDN);
      return scopeDetails;
    }

    /// <summary>
    /// Builds the element that GetScopeDetails reads back. DomainName, DomainDN and
    /// DomainController must be non-null, because XAttribute rejects a null value.
    /// </summary>
    public static XElement GetScopeDetailAsXElement(ScopeDetails scopeDetails)
    {
      Tracer.LogEntrace();
      XElement scopeElement = new XElement(eltScope);
      scopeElement.Add(new XAttribute(attrDomainName, scopeDetails.DomainName));
      scopeElement.Add(new XAttribute(attrDomainDN, scopeDetails.DomainDN));
      scopeElement.Add(new XAttribute(attrDomainController, scopeDetails.DomainController));
      // Null and empty names are both written as an empty attribute, and the reader turns that
      // into null.
      if(string.IsNullOrEmpty(scopeDetails.UserName))
        scopeElement.Add(new XAttribute(attrUserName, string.Empty));
      else
        scopeElement.Add(new XAttribute(attrUserName, scopeDetails.UserName));
      if(scopeDetails.Password == null)
        scopeElement.Add(new XAttribute(attrPassword, string.Empty));
      else
      {

        EncryptDecrypt enDe = new EncryptDecrypt();
        string encryptPassword = enDe.Encrypt(SecureStringUtil.GetPasswordStringFromSecureString(scopeDetails.Password), EncryptDecrypt.EncryptDecryptKey);
        scopeElement.Add(new XAttribute(attrPassword, encryptPassword));
      }
      // bool.ToString writes True or False, which bool.Parse reads back.
      scopeElement.Add(new XAttribute(attrIsDomainAdmin, scopeDetails.IsDomainAdmin.ToString()));
      Tracer.LogExit();
      return scopeElement;
    }

    #endregion
  }
}
