/*
 * Public fields that other code fills in as probes run; nothing here checks their values.
 */
namespace GalneTro
{
	public class HostDetail
	{
		public bool isDomainController;

		public string domainName;

		public string hostName;

		public OSType hostOSType;

		public string pingStatus;

		public string PermissionStatus;

		public string APIEventLogAccessPermission;

		public string reason;
		/// <summary>
		/// Every string starts non-null, so statuses can be compared before any probe;
		/// isDomainController keeps the default false.
		/// </summary>
		public HostDetail()
		{
			this.domainName = string.Empty;
			this.hostName = string.Empty;
			this.hostOSType = OSType.NotFound;
			this.pingStatus = "NotConnected";
			this.PermissionStatus = "NotConnected";
			this.APIEventLogAccessPermission = "NotConnected";
			this.reason = string.Empty;
		}
	}
}
