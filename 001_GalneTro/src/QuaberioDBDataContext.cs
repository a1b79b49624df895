/*
 * Gives the application one LINQ to SQL entry point to the local database. Each property hands
 * back the typed table for one entity class. Every context built with the short constructors
 * shares one mapping, read from the Table, Column and Association attributes on those classes.
 * Callers query or insert through these tables, and nothing reaches the database until a query is
 * enumerated or SubmitChanges is called on the context.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
namespace GalneTro
{
	public class QuaberioDBDataContext : System.Data.Linq.DataContext
	{
		/// <summary>
		/// Uses the shared static mapping, so the connection string or open connection is the only
		/// thing a caller supplies.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] 
		public QuaberioDBDataContext(string connection) : 
				base(connection, mappingSource)
		{
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)] 
		public QuaberioDBDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
		}
		
		/// <summary>
		/// The overloads that take a MappingSource let a caller supply a different mapping, such as
		/// an XML one, instead of the attributes on the entity classes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] 
		public QuaberioDBDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)] 
		public QuaberioDBDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
		
		/// <summary>
		/// Built once per application domain and passed to every context that uses the short
		/// constructors, so the attribute metadata is read once and then reused.
		/// </summary>
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
		public System.Data.Linq.Table<GalneTro.DomainDB> DomainDBs
		{
			[MethodImpl(MethodImplOptions.NoInlining)] 
			get
			{
				// GetTable returns this context's table for the entity type; a query built on it
				// runs nothing until its result is enumerated.
				return this.GetTable<GalneTro.DomainDB>();
			}
		}
		
		public System.Data.Linq.Table<GalneTro.Computer> Computers
		{
			[MethodImpl(MethodImplOptions.NoInlining)] 
			get
			{
				return this.GetTable<GalneTro.Computer>();
			}
		}
		
		public System.Data.Linq.Table<GalneTro.DCSetting> DCSettings
		{
			[MethodImpl(MethodImplOptions.NoInlining)] 
			get
			{
				return this.GetTable<GalneTro.DCSetting>();
			}
		}
		
		public System.Data.Linq.Table<GalneTro.ScopeDetailsTable> ScopeDetailsTables
		{
			[MethodImpl(MethodImplOptions.NoInlining)] 
			get
			{
				return this.GetTable<GalneTro.ScopeDetailsTable>();
			}
		}
		
		public System.Data.Linq.Table<GalneTro.ConfigMailServer> ConfigMailServers
		{
			[MethodImpl(MethodImplOptions.NoInlining)] 
			get
			{
				return this.GetTable<GalneTro.ConfigMailServer>();
			}
		}
		
		public System.Data.Linq.Table<GalneTro.GeneralSetting> GeneralSettings
		{
			[MethodImpl(MethodImplOptions.NoInlining)] 
			get
			{
				return this.GetTable<GalneTro.GeneralSetting>();
			}
		}
		
		public System.Data.Linq.Table<GalneTro.EventLog> EventLogs
		{
			[MethodImpl(MethodImplOptions.NoInlining)] 
			get
			{
				return this.GetTable<GalneTro.EventLog>();
			}
		}
		
		public System.Data.Linq.Table<GalneTro.LockedAccountDetail> LockedAccountDetails
		{
			[MethodImpl(MethodImplOptions.NoInlining)] 
			get
			{
				return this.GetTable<GalneTro.LockedAccountDetail>();
			}
		}
		
		public System.Data.Linq.Table<GalneTro.LockoutReasonTable> LockoutReasonTables
		{
			[MethodImpl(MethodImplOptions.NoInlining)] 
			get
			{
				return this.GetTable<GalneTro.LockoutReasonTable>();
			}
		}
		
		public System.Data.Linq.Table<GalneTro.NotifyRegistrationFailedDC> NotifyRegistrationFailedDCs
		{
			[MethodImpl(MethodImplOptions.NoInlining)] 
			get
			{
				return this.GetTable<GalneTro.NotifyRegistrationFailedDC>();
			}
		}
		
		public System.Data.Linq.Table<GalneTro.SendingMailNotificationFailureLog> SendingMailNotificationFailureLogs
		{
			[MethodImpl(MethodImplOptions.NoInlining)] 
			get
			{
				return this.GetTable<GalneTro.SendingMailNotificationFailureLog>();
			}
		}
		
		public System.Data.Linq.Table<GalneTro.PossibleSourcesTable> PossibleSourcesTables
		{
			[MethodImpl(MethodImplOptions.NoInlining)] 
			get
			{
				return this.GetTable<GalneTro.PossibleSourcesTable>();
			}
		}
		
		public System.Data.Linq.Table<GalneTro.ErrorLogDB> ErrorLogDBs
		{
			[MethodImpl(MethodImplOptions.NoInlining)] 
			get
			{
				return this.GetTable<GalneTro.ErrorLogDB>();
			}
		}
	}
}
#pragma warning restore 1591
