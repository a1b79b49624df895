/*
 * Maps a domain and its computers to database rows and keeps both sides of their one-to-many link
 * in step while the context tracks edits. Every scalar setter skips equal values, then raises
 * PropertyChanging before writing the field and PropertyChanged after, which lets the DataContext
 * note which entities changed. A domain's child collections call back into attach and detach
 * handlers, and those set the child's back-reference. A computer's DomainDB setter adds or removes
 * the computer from the domain's collection and copies the key into DomainId. Either side can
 * therefore be edited and the other follows, with DomainDB as the way to move a computer.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Runtime.CompilerServices;
namespace GalneTro
{
	[Table(Name="")]
	public class DomainDB : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared argument object with an empty property name is passed on every
		/// PropertyChanging call, so no allocation happens per edit; listeners learn only that this
		/// entity is about to change, not which member.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _DomainId;
		
		private string _Name;
		
		private string _DomainDN;
		
		private EntitySet<Computer> _Computers;
		
		private EntitySet<ScopeDetailsTable> _ScopeDetailsTables;
		
		private EntitySet<LockedAccountDetail> _LockedAccountDetails;
		
		private EntitySet<NotifyRegistrationFailedDC> _NotifyRegistrationFailedDCs;
		/// <summary>
		/// Each child set is given the handlers that run when an item is added to or removed from
		/// it, which is how adding a Computer to Computers also points that computer back at this
		/// domain.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DomainDB()
		{
			this._Computers = new EntitySet<Computer>(new Action<Computer>(this.attach_Computers), new Action<Computer>(this.detach_Computers));
			this._ScopeDetailsTables = new EntitySet<ScopeDetailsTable>(new Action<ScopeDetailsTable>(this.attach_ScopeDetailsTables), new Action<ScopeDetailsTable>(this.detach_ScopeDetailsTables));
			this._LockedAccountDetails = new EntitySet<LockedAccountDetail>(new Action<LockedAccountDetail>(this.attach_LockedAccountDetails), new Action<LockedAccountDetail>(this.detach_LockedAccountDetails));
			this._NotifyRegistrationFailedDCs = new EntitySet<NotifyRegistrationFailedDC>(new Action<NotifyRegistrationFailedDC>(this.attach_NotifyRegistrationFailedDCs), new Action<NotifyRegistrationFailedDC>(this.detach_NotifyRegistrationFailedDCs));
		}
		
		/// <summary>
		/// The database fills this identity key, and AutoSync=OnInsert reads the new value back
		/// into the property after the insert, so a new domain reads 0 until changes are submitted.
		/// </summary>
		[Column(AutoSync=AutoSync.OnInsert, Storage="_DomainId", IsDbGenerated=true, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true)]
		public long DomainId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._DomainId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Writing the same value again raises no events, so the entity is not recorded as
				// modified.
				if ((this._DomainId != value))
				{
					this.SendPropertyChanging();
					this._DomainId = value;
					this.SendPropertyChanged("DomainId");
				}
			}
		}
		
		/// <summary>
		/// The DbType text, including Unique, shapes the schema when the context creates the
		/// database; with that constraint a duplicate Name is refused by the database on submit,
		/// not checked here.
		/// </summary>
		[Column(Storage="_Name", CanBeNull=false, DbType="NVarChar(255) NOT NULL Unique")]
		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._Name;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		[Column(Storage="_DomainDN", DbType="NVarChar(255)")]
		public string DomainDN
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._DomainDN;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if ((this._DomainDN != value))
				{
					this.SendPropertyChanging();
					this._DomainDN = value;
					this.SendPropertyChanged("DomainDN");
				}
			}
		}
		
		[Association(Name="DomainDB_Computer", Storage="_Computers", ThisKey="DomainId", OtherKey="DomainId")]
		public EntitySet<Computer> Computers
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._Computers;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Assign replaces the contents of the existing set rather than the set object, so
				// the detach handler runs for items dropped and the attach handler runs for items
				// added.
				this._Computers.Assign(value);
			}
		}
		
		[Association(Name="DomainDB_ScopeDetailsTable", Storage="_ScopeDetailsTables", ThisKey="DomainId", OtherKey="DomainId")]
		public EntitySet<ScopeDetailsTable> ScopeDetailsTables
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._ScopeDetailsTables;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._ScopeDetailsTables.Assign(value);
			}
		}
		
		[Association(Name="DomainDB_LockedAccountDetail", Storage="_LockedAccountDetails", ThisKey="DomainId", OtherKey="DomainId")]
		public EntitySet<LockedAccountDetail> LockedAccountDetails
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._LockedAccountDetails;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._LockedAccountDetails.Assign(value);
			}
		}
		
		[Association(Name="DomainDB_NotifyRegistrationFailedDC", Storage="_NotifyRegistrationFailedDCs", ThisKey="DomainId", OtherKey="DomainId")]
		public EntitySet<NotifyRegistrationFailedDC> NotifyRegistrationFailedDCs
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._NotifyRegistrationFailedDCs;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._NotifyRegistrationFailedDCs.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void SendPropertyChanging()
		{
			// The null check covers an entity that no listener, such as a context, is attached to
			// yet.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void attach_Computers(Computer entity)
		{
			// Raised on the domain before the child's back-reference changes; the
			// Computer.DomainDB setter then updates that computer's own key, so with a domain
			// whose DomainId is 3, an added computer ends with DomainId 3.
			this.SendPropertyChanging();
			entity.DomainDB = this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void detach_Computers(Computer entity)
		{
			this.SendPropertyChanging();
			// Clearing the back-reference resets that computer's DomainId to 0 through the
			// DomainDB setter until it is given another domain.
			entity.DomainDB = null;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void attach_ScopeDetailsTables(ScopeDetailsTable entity)
		{
			this.SendPropertyChanging();
			entity.DomainDB = this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void detach_ScopeDetailsTables(ScopeDetailsTable entity)
		{
			this.SendPropertyChanging();
			entity.DomainDB = null;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void attach_LockedAccountDetails(LockedAccountDetail entity)
		{
			this.SendPropertyChanging();
			entity.DomainDB = this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void detach_LockedAccountDetails(LockedAccountDetail entity)
		{
			this.SendPropertyChanging();
			entity.DomainDB = null;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void attach_NotifyRegistrationFailedDCs(NotifyRegistrationFailedDC entity)
		{
			this.SendPropertyChanging();
			entity.DomainDB = this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void detach_NotifyRegistrationFailedDCs(NotifyRegistrationFailedDC entity)
		{
			this.SendPropertyChanging();
			entity.DomainDB = null;
		}
	}
}
namespace GalneTro
{
	/// <summary>
	/// A computer row belongs to one domain through DomainId and has child DCSetting and EventLog
	/// rows keyed by ComputerId; its status columns hold free text of up to 255 characters.
	/// </summary>
	[Table]
	public class Computer : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _ComputerId;
		
		private string _Name;
		
		private long _DomainId;
		
		private System.Nullable<bool> _IsDomainController;
		
		private string _PingStatus;
		
		private string _OSType;
		
		private string _Reason;
		
		private string _EventLogAccessPermissionSetStatus;
		
		private string _EventLogReaderGroupAddedStatus;
		
		private EntitySet<DCSetting> _DCSettings;
		
		private EntitySet<EventLog> _EventLogs;
		
		/// <summary>
		/// Holds the parent domain. HasLoadedOrAssignedValue turns true once the domain is loaded
		/// from the database or set through DomainDB, and from then on DomainId can only change
		/// through DomainDB.
		/// </summary>
		private EntityRef<DomainDB> _DomainDB;
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Computer()
		{
			this._DCSettings = new EntitySet<DCSetting>(new Action<DCSetting>(this.attach_DCSettings), new Action<DCSetting>(this.detach_DCSettings));
			this._EventLogs = new EntitySet<EventLog>(new Action<EventLog>(this.attach_EventLogs), new Action<EventLog>(this.detach_EventLogs));
			this._DomainDB = default(EntityRef<DomainDB>);
		}
		
		[Column(AutoSync=AutoSync.OnInsert, Storage="_ComputerId", IsDbGenerated=true, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true)]
		public long ComputerId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._ComputerId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if ((this._ComputerId != value))
				{
					this.SendPropertyChanging();
					this._ComputerId = value;
					this.SendPropertyChanged("ComputerId");
				}
			}
		}
		
		[Column(Storage="_Name", CanBeNull=false, DbType="NVarChar(255) NOT NULL Unique")]
		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._Name;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		[Column(Storage="_DomainId", DbType="BigInt NOT NULL")]
		public long DomainId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._DomainId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Once the DomainDB reference is loaded or assigned, writing a different DomainId
				// directly throws ForeignKeyReferenceAlreadyHasValueException, so the key cannot
				// disagree with the referenced domain; writing the same value is still a silent
				// no-op.
				if ((this._DomainId != value))
				{
					if (this._DomainDB.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DomainId = value;
					this.SendPropertyChanged("DomainId");
				}
			}
		}
		
		[Column(Storage="_IsDomainController", DbType="bit")]
		public System.Nullable<bool> IsDomainController
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._IsDomainController;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// The nullable comparison treats null and false as different, so changing an
				// unknown value (null) to false still counts as an edit.
				if ((this._IsDomainController != value))
				{
					this.SendPropertyChanging();
					this._IsDomainController = value;
					this.SendPropertyChanged("IsDomainController");
				}
			}
		}
		
		[Column(Storage="_PingStatus", DbType="NVarChar(255)")]
		public string PingStatus
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._PingStatus;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if ((this._PingStatus != value))
				{
					this.SendPropertyChanging();
					this._PingStatus = value;
					this.SendPropertyChanged("PingStatus");
				}
			}
		}
		
		[Column(Storage="_OSType", DbType="NVarChar(255)")]
		public string OSType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._OSType;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if ((this._OSType != value))
				{
					this.SendPropertyChanging();
					this._OSType = value;
					this.SendPropertyChanged("OSType");
				}
			}
		}
		
		[Column(Storage="_Reason", DbType="NVarChar(255)")]
		public string Reason
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._Reason;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if ((this._Reason != value))
				{
					this.SendPropertyChanging();
					this._Reason = value;
					this.SendPropertyChanged("Reason");
				}
			}
		}
		
		/// <summary>
		/// With no Name given, the column takes the property name, so the database column is
		/// APIEventLogAccessPermission even though the backing field is
		/// _EventLogAccessPermissionSetStatus.
		/// </summary>
		[Column(Storage="_EventLogAccessPermissionSetStatus", CanBeNull=false, DbType="NVarChar(255)")]
		public string APIEventLogAccessPermission
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._EventLogAccessPermissionSetStatus;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if ((this._EventLogAccessPermissionSetStatus != value))
				{
					this.SendPropertyChanging();
					this._EventLogAccessPermissionSetStatus = value;
					this.SendPropertyChanged("APIEventLogAccessPermission");
				}
			}
		}
		
		/// <summary>
		/// Likewise stored in a column named PermissionStatus and backed by
		/// _EventLogReaderGroupAddedStatus; the change event also carries the property name.
		/// </summary>
		[Column(Storage="_EventLogReaderGroupAddedStatus", CanBeNull=false, DbType="NVarChar(255)")]
		public string PermissionStatus
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._EventLogReaderGroupAddedStatus;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if ((this._EventLogReaderGroupAddedStatus != value))
				{
					this.SendPropertyChanging();
					this._EventLogReaderGroupAddedStatus = value;
					this.SendPropertyChanged("PermissionStatus");
				}
			}
		}
		
		/// <summary>
		/// Child DCSetting rows match this computer on ComputerId; the attach and detach handlers
		/// set each one's Computer reference.
		/// </summary>
		[Association(Name="Computer_DCSetting", Storage="_DCSettings", ThisKey="ComputerId", OtherKey="ComputerId")]
		public EntitySet<DCSetting> DCSettings
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._DCSettings;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._DCSettings.Assign(value);
			}
		}
		
		[Association(Name="Computer_EventLog", Storage="_EventLogs", ThisKey="ComputerId", OtherKey="ComputerId")]
		public EntitySet<EventLog> EventLogs
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._EventLogs;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._EventLogs.Assign(value);
			}
		}
		
		[Association(Name="DomainDB_Computer", Storage="_DomainDB", ThisKey="DomainId", OtherKey="DomainId", IsForeignKey=true)]
		public DomainDB DomainDB
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._DomainDB.Entity;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				DomainDB previousValue = this._DomainDB.Entity;
				// Runs when the target differs, or when nothing has been loaded or assigned yet,
				// so assigning null the first time still marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._DomainDB.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the computer leaves the old domain's
						// set. Remove runs detach_Computers, which sets DomainDB to null again.
						// That nested call sees null equal to null with a value already assigned,
						// so it returns at once instead of looping.
						this._DomainDB.Entity = null;
						previousValue.Computers.Remove(this);
					}
					this._DomainDB.Entity = value;
					if ((value != null))
					{
						// Add runs attach_Computers, which sets DomainDB to this same domain; the
						// nested call finds the reference already equal and assigned and does
						// nothing. Moving a computer from domain 3 to domain 7 thus removes it
						// from domain 3's set, adds it to domain 7's set and leaves DomainId at 7.
						value.Computers.Add(this);
						this._DomainId = value.DomainId;
					}
					else
					{
						// With no domain, the key falls back to 0.
						this._DomainId = default(long);
					}
					this.SendPropertyChanged("DomainDB");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void attach_DCSettings(DCSetting entity)
		{
			this.SendPropertyChanging();
			// Sets the child's back-reference to this computer when a DCSetting is added to
			// DCSettings; the detach handler sets it to null when one is removed.
			entity.Computer = this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void detach_DCSettings(DCSetting entity)
		{
			this.SendPropertyChanging();
			entity.Computer = null;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void attach_EventLogs(EventLog entity)
		{
			this.SendPropertyChanging();
			// Works the same way for EventLogs: adding one points its Computer at this computer,
			// and removing one clears it.
			entity.Computer = this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void detach_EventLogs(EventLog entity)
		{
			this.SendPropertyChanging();
			entity.Computer = null;
		}
	}
}
#pragma warning restore 1591
