using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.Protocols;
using System.Security;

namespace ElreVan
{
    /// <summary>
    /// Watches one domain controller for directory changes: an LDAP search carrying the change
    /// notification control stays open on the connection, and every changed object the controller
    /// reports is raised as ObjectChanged. The names are kept as given, for the owner to match.
    /// </summary>
    public class ElreVanADChangeNotifier : IDisposable
    {
        public readonly DirectoryEntry _domainEntry;
        public readonly string _domainName;
        public readonly string _rootDCName;
        public readonly string _dcName;

        private readonly LdapConnection connection;
        private readonly List<IAsyncResult> requests = new List<IAsyncResult>();
        private bool disposed;

        public event EventHandler<ObjectChangedEventArgs> ObjectChanged;

        /// <summary>The credentials travel on the connection; the remaining arguments name the watched controller.</summary>
        public ElreVanADChangeNotifier(LdapConnection connection, DirectoryEntry domainEntry, string domainName, string rootDCName, string dcName, bool isRootDc, string userName, SecureString password, List<string> dcs)
        {
            this.connection = connection;
            this.connection.AutoBind = true;
            _domainEntry = domainEntry;
            _domainName = domainName;
            _rootDCName = rootDCName;
            _dcName = dcName;
        }

        /// <summary>Starts the notification search on baseDN; it runs until Dispose.</summary>
        public void Register(string baseDN, System.DirectoryServices.Protocols.SearchScope scope)
        {
            SearchRequest request = new SearchRequest(baseDN, "(objectClass=*)", scope, null);
            request.Controls.Add(new DirectoryNotificationControl());
            IAsyncResult result = connection.BeginSendRequest(request, TimeSpan.FromDays(1),
                PartialResultProcessing.ReturnPartialResultsAndNotifyCallback, Notify, request);
            requests.Add(result);
        }

        private void Notify(IAsyncResult result)
        {
            if (disposed)
                return;
            PartialResultsCollection changes = connection.GetPartialResults(result);
            if (changes == null)
                return;
            foreach (object change in changes)
            {
                SearchResultEntry entry = change as SearchResultEntry;
                if (entry != null && ObjectChanged != null)
                    ObjectChanged(this, new ObjectChangedEventArgs(entry));
            }
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            foreach (IAsyncResult result in requests)
                connection.Abort(result);
            connection.Dispose();
        }
    }

    /// <summary>The changed object a controller reported.</summary>
    public class ObjectChangedEventArgs : EventArgs
    {
        public ObjectChangedEventArgs(SearchResultEntry result)
        {
            Result = result;
        }

        public SearchResultEntry Result { get; private set; }
    }
}
