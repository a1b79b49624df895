using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;
using System;

namespace GalneTro
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="")]
	public class EventLog : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _EventLogId;
		
		private int _EventId;
		
		private long _RecordId;
		
		private string _MachineName;
		
		private string _UserName;
		
		private System.DateTime _TimeGenerated;
		
		private string _SourceIP;
		
		private string _Message;
		
		private long _ComputerId;

        private string _Reason;

        private bool _IsOtherDcWithPrimaryAuth;

        private string _PreauthFailureCode;
        
		private EntitySet<PossibleSourcesTable> _PossibleSourcesTables;
		
		private EntityRef<Computer> _Computer;
		
		public EventLog()
		{
			this._PossibleSourcesTables = new EntitySet<PossibleSourcesTable>(new Action<PossibleSourcesTable>(this.attach_PossibleSourcesTables), new Action<PossibleSourcesTable>(this.detach_PossibleSourcesTables));
			this._Computer = default(EntityRef<Computer>);
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(AutoSync=AutoSync.OnInsert, Name="EvengLogId", Storage="_EventLogId", IsDbGenerated=true, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true)]
		public long EventLogId
		{
			get
			{
				return this._EventLogId;
			}
			set
			{
				if ((this._EventLogId != value))
				{
					this.SendPropertyChanging();
					this._EventLogId = value;
					this.SendPropertyChanged("EventLogId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventId", DbType="Int")]
		public int EventId
		{
			get
			{
				return this._EventId;
			}
			set
			{
				if ((this._EventId != value))
				{
					this.SendPropertyChanging();
					this._EventId = value;
					this.SendPropertyChanged("EventId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecordId", DbType="BigInt")]
		public long RecordId
		{
			get
			{
				return this._RecordId;
			}
			set
			{
				if ((this._RecordId != value))
				{
					this.SendPropertyChanging();
					this._RecordId = value;
					this.SendPropertyChanged("RecordId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MachineName", CanBeNull=false, DbType="NVarChar(255)")]
		public string MachineName
		{
			get
			{
				return this._MachineName;
			}
			set
			{
				if ((this._MachineName != value))
				{
					this.SendPropertyChanging();
					this._MachineName = value;
					this.SendPropertyChanged("MachineName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserName", CanBeNull=false, DbType="NVarChar(255)")]
		public string UserName
		{
			get
			{
				return this._UserName;
			}
			set
			{
				if ((this._UserName != value))
				{
					this.SendPropertyChanging();
					this._UserName = value;
					this.SendPropertyChanged("UserName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeGenerated", DbType="DateTime")]
		public System.DateTime TimeGenerated
		{
			get
			{
				return this._TimeGenerated;
			}
			set
			{
				if ((this._TimeGenerated != value))
				{
					this.SendPropertyChanging();
					this._TimeGenerated = value;
					this.SendPropertyChanged("TimeGenerated");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SourceIP", CanBeNull=false, DbType="NVarChar(255)")]
		public string SourceIP
		{
			get
			{
				return this._SourceIP;
			}
			set
			{
				if ((this._SourceIP != value))
				{
					this.SendPropertyChanging();
					this._SourceIP = value;
					this.SendPropertyChanged("SourceIP");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Message", CanBeNull=false, DbType="NVarChar(3000)")]
		public string Message
		{
			get
			{
				return this._Message;
			}
			set
			{
				if ((this._Message != value))
				{
					this.SendPropertyChanging();
					this._Message = value;
					this.SendPropertyChanged("Message");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ComputerId", DbType="BigInt NOT NULL")]
		public long ComputerId
		{
			get
			{
				return this._ComputerId;
			}
			set
			{
				if ((this._ComputerId != value))
				{
					if (this._Computer.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ComputerId = value;
					this.SendPropertyChanged("ComputerId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(UpdateCheck=UpdateCheck.Never, Storage="_Reason", CanBeNull=false, DbType="NVarChar(4000)")]
		public string Reason
		{
			get
			{
				return this._Reason;
			}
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsOtherDcWithPrimaryAuth", DbType="bit")]
		public bool IsOtherDcWithPrimaryAuth
		{
			get
			{
				return this._IsOtherDcWithPrimaryAuth;
			}
			set
			{
				if ((this._IsOtherDcWithPrimaryAuth != value))
				{
					this.SendPropertyChanging();
					this._IsOtherDcWithPrimaryAuth = value;
					this.SendPropertyChanged("IsOtherDcWithPrimaryAuth");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PreauthFailureCode", DbType="NVarChar(255)")]
		public string PreauthFailureCode
		{
			get
			{
				return this._PreauthFailureCode;
			}
			set
			{
				if ((this._PreauthFailureCode != value))
				{
					this.SendPropertyChanging();
					this._PreauthFailureCode = value;
					this.SendPropertyChanged("PreauthFailureCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EventLog_PossibleSourcesTable", Storage="_PossibleSourcesTables", ThisKey="EventLogId", OtherKey="EventLogID")]
		public EntitySet<PossibleSourcesTable> PossibleSourcesTables
		{
			get
			{
				return this._PossibleSourcesTables;
			}
			set
			{
				this._PossibleSourcesTables.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Computer_EventLog", Storage="_Computer", ThisKey="ComputerId", OtherKey="ComputerId", IsForeignKey=true)]
		public Computer Computer
		{
			get
			{
				return this._Computer.Entity;
			}
			set
			{
				Computer previousValue = this._Computer.Entity;
				if (((previousValue != value) 
							|| (this._Computer.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Computer.Entity = null;
						previousValue.EventLogs.Remove(this);
					}
					this._Computer.Entity = value;
					if ((value != null))
					{
						value.EventLogs.Add(this);
						this._ComputerId = value.ComputerId;
					}
					else
					{
						this._ComputerId = default(long);
					}
					this.SendPropertyChanged("Computer");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void attach_PossibleSourcesTables(PossibleSourcesTable entity)
		{
			this.SendPropertyChanging();
			entity.EventLog = this;
		}
		
		private void detach_PossibleSourcesTables(PossibleSourcesTable entity)
		{
			this.SendPropertyChanging();
			entity.EventLog = null;
		}
	}
}
