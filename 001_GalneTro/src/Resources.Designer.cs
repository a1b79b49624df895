namespace GalneTro {
    using System;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;
    
    
    [global::System.Data.Linq.Mapping.TableAttribute(Name="")]
    public class LockedAccountDetail : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {

        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

        private long _LockedItemId;

        private string _UserName;

        private string _DCName;

        private string _DisplayName;

        private System.DateTime _LockoutTime;

        private int _LockoutDuration;

        private int _LockoutThreshold;

        private string _SiteName;

        private string _Status;

        private long _DomainId;

        private System.Nullable<System.DateTime> _UnlockedTime;

        private string _UnlockedType;

        private EntitySet<LockoutReasonTable> _LockoutReasonTables;

        private EntitySet<SendingMailNotificationFailureLog> _SendingMailNotificationFailureLogs;

        private EntitySet<PossibleSourcesTable> _PossibleSourcesTables;

        private EntityRef<DomainDB> _DomainDB;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public LockedAccountDetail() {
            _LockoutReasonTables = new EntitySet<LockoutReasonTable>(new Action<LockoutReasonTable>(this.attach_LockoutReasonTables), new Action<LockoutReasonTable>(this.detach_LockoutReasonTables));
            _SendingMailNotificationFailureLogs = new EntitySet<SendingMailNotificationFailureLog>(new Action<SendingMailNotificationFailureLog>(this.attach_SendingMailNotificationFailureLogs), new Action<SendingMailNotificationFailureLog>(this.detach_SendingMailNotificationFailureLogs));
            _PossibleSourcesTables = new EntitySet<PossibleSourcesTable>(new Action<PossibleSourcesTable>(this.attach_PossibleSourcesTables), new Action<PossibleSourcesTable>(this.detach_PossibleSourcesTables));
            _DomainDB = default(EntityRef<DomainDB>);
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(UpdateCheck=UpdateCheck.Never, Storage="_LockedItemId", DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public long LockedItemId {
            get {
                return this._LockedItemId;
            }
            set {
                if ((this._LockedItemId != value)) {
                    this.SendPropertyChanging();
                    this._LockedItemId = value;
                    this.SendPropertyChanged("LockedItemId");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(UpdateCheck=UpdateCheck.Never, Storage="_UserName", DbType="NVarChar(255)", CanBeNull=false)]
        public string UserName {
            get {
                return this._UserName;
            }
            set {
                if ((this._UserName != value)) {
                    this.SendPropertyChanging();
                    this._UserName = value;
                    this.SendPropertyChanged("UserName");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(UpdateCheck=UpdateCheck.Never, Storage="_DCName", DbType="NVarChar(255)", CanBeNull=false)]
        public string DCName {
            get {
                return this._DCName;
            }
            set {
                if ((this._DCName != value)) {
                    this.SendPropertyChanging();
                    this._DCName = value;
                    this.SendPropertyChanged("DCName");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(UpdateCheck=UpdateCheck.Never, Storage="_DisplayName", DbType="NVarChar(255)", CanBeNull=false)]
        public string DisplayName {
            get {
                return this._DisplayName;
            }
            set {
                if ((this._DisplayName != value)) {
                    this.SendPropertyChanging();
                    this._DisplayName = value;
                    this.SendPropertyChanged("DisplayName");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(UpdateCheck=UpdateCheck.Never, Storage="_LockoutTime", DbType="DateTime")]
        public System.DateTime LockoutTime {
            get {
                return this._LockoutTime;
            }
            set {
                if ((this._LockoutTime != value)) {
                    this.SendPropertyChanging();
                    this._LockoutTime = value;
                    this.SendPropertyChanged("LockoutTime");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(UpdateCheck=UpdateCheck.Never, Storage="_LockoutDuration", DbType="Int")]
        public int LockoutDuration {
            get {
                return this._LockoutDuration;
            }
            set {
                if ((this._LockoutDuration != value)) {
                    this.SendPropertyChanging();
                    this._LockoutDuration = value;
                    this.SendPropertyChanged("LockoutDuration");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(UpdateCheck=UpdateCheck.Never, Storage="_LockoutThreshold", DbType="Int")]
        public int LockoutThreshold {
            get {
                return this._LockoutThreshold;
            }
            set {
                if ((this._LockoutThreshold != value)) {
                    this.SendPropertyChanging();
                    this._LockoutThreshold = value;
                    this.SendPropertyChanged("LockoutThreshold");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(UpdateCheck=UpdateCheck.Never, Storage="_SiteName", DbType="NVarChar(255)", CanBeNull=false)]
        public string SiteName {
            get {
                return this._SiteName;
            }
            set {
                if ((this._SiteName != value)) {
                    this.SendPropertyChanging();
                    this._SiteName = value;
                    this.SendPropertyChanged("SiteName");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(UpdateCheck=UpdateCheck.Never, Storage="_Status", DbType="NVarChar(255)")]
        public string Status {
            get {
                return this._Status;
            }
            set {
                if ((this._Status != value)) {
                    this.SendPropertyChanging();
                    this._Status = value;
                    this.SendPropertyChanged("Status");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DomainId", DbType="BigInt NOT NULL ")]
        public long DomainId {
            get {
                return this._DomainId;
            }
            set {
                if ((this._DomainId != value)) {
                    if (this._DomainDB.HasLoadedOrAssignedValue) {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._DomainId = value;
                    this.SendPropertyChanged("DomainId");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(UpdateCheck=UpdateCheck.Never, Storage="_UnlockedTime", DbType="DateTime")]
        public System.Nullable<System.DateTime> UnlockedTime {
            get {
                return this._UnlockedTime;
            }
            set {
                if ((this._UnlockedTime != value)) {
                    this.SendPropertyChanging();
                    this._UnlockedTime = value;
                    this.SendPropertyChanged("UnlockedTime");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(UpdateCheck=UpdateCheck.Never, Storage="_UnlockedType", DbType="NVarChar(255)", CanBeNull=false)]
        public string UnlockedType {
            get {
                return this._UnlockedType;
            }
            set {
                if ((this._UnlockedType != value)) {
                    this.SendPropertyChanging();
                    this._UnlockedType = value;
                    this.SendPropertyChanged("UnlockedType");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="LockedAccountDetail_LockoutReasonTable", Storage="_LockoutReasonTables", ThisKey="LockedItemId", OtherKey="LockedItemId")]
        public EntitySet<LockoutReasonTable> LockoutReasonTables {
            get {
                return this._LockoutReasonTables;
            }
            set {
                this._LockoutReasonTables.Assign(value);
            }
        }
        
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="LockedAccountDetail_SendingMailNotificationFailureLog", Storage="_SendingMailNotificationFailureLogs", ThisKey="LockedItemId", OtherKey="LockedItemId")]
        public EntitySet<SendingMailNotificationFailureLog> SendingMailNotificationFailureLogs {
            get {
                return this._SendingMailNotificationFailureLogs;
            }
            set {
                this._SendingMailNotificationFailureLogs.Assign(value);
            }
        }
        
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="LockedAccountDetail_PossibleSourcesTable", Storage="_PossibleSourcesTables", ThisKey="LockedItemId", OtherKey="LockedItemId")]
        public EntitySet<PossibleSourcesTable> PossibleSourcesTables {
            get {
                return this._PossibleSourcesTables;
            }
            set {
                this._PossibleSourcesTables.Assign(value);
            }
        }
        
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="DomainDB_LockedAccountDetail", Storage="_DomainDB", ThisKey="DomainId", OtherKey="DomainId", IsForeignKey=true)]
        public DomainDB DomainDB {
            get {
                return this._DomainDB.Entity;
            }
            set {
                DomainDB previousValue = this._DomainDB.Entity;
                if (((previousValue != value) 
                            || (this._DomainDB.HasLoadedOrAssignedValue == false))) {
                    this.SendPropertyChanging();
                    if ((previousValue != null)) {
                        this._DomainDB.Entity = null;
                        previousValue.LockedAccountDetails.Remove(this);
                    }
                    this._DomainDB.Entity = value;
                    if ((value != null)) {
                        value.LockedAccountDetails.Add(this);
                        this._DomainId = value.DomainId;
                    }
                    else {
                        this._DomainId = default(long);
                    }
                    this.SendPropertyChanged("DomainDB");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected virtual void SendPropertyChanging() {
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        protected virtual void SendPropertyChanged(String propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void attach_LockoutReasonTables(LockoutReasonTable entity) {
            this.SendPropertyChanging();
            entity.LockedAccountDetail = this;
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void detach_LockoutReasonTables(LockoutReasonTable entity) {
            this.SendPropertyChanging();
            entity.LockedAccountDetail = null;
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void attach_SendingMailNotificationFailureLogs(SendingMailNotificationFailureLog entity) {
            this.SendPropertyChanging();
            entity.LockedAccountDetail = this;
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void detach_SendingMailNotificationFailureLogs(SendingMailNotificationFailureLog entity) {
            this.SendPropertyChanging();
            entity.LockedAccountDetail = null;
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void attach_PossibleSourcesTables(PossibleSourcesTable entity) {
            this.SendPropertyChanging();
            entity.LockedAccountDetail = this;
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void detach_PossibleSourcesTables(PossibleSourcesTable entity) {
            this.SendPropertyChanging();
            entity.LockedAccountDetail = null;
        }
    }
    
    [global::System.Data.Linq.Mapping.TableAttribute(Name="")]
    public class LockoutReasonTable : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {

        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

        private long _ReasonID;

        private long _LockedItemId;

        private long _RecordId;

        private int _EventId;

        private System.DateTime _FailureTime;

        private string _Reason;

        private string _SourceName;

        private string _PreauthFailureCode;

        private EntitySet<PossibleSourcesTable> _PossibleSourcesTables;

        private EntityRef<LockedAccountDetail> _LockedAccountDetail;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public LockoutReasonTable() {
            _PossibleSourcesTables = new EntitySet<PossibleSourcesTable>(new Action<PossibleSourcesTable>(this.attach_PossibleSourcesTables), new Action<PossibleSourcesTable>(this.detach_PossibleSourcesTables));
            _LockedAccountDetail = default(EntityRef<LockedAccountDetail>);
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReasonID", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public long ReasonID {
            get {
                return this._ReasonID;
            }
            set {
                if ((this._ReasonID != value)) {
                    this.SendPropertyChanging();
                    this._ReasonID = value;
                    this.SendPropertyChanged("ReasonID");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(UpdateCheck=UpdateCheck.Never, Storage="_LockedItemId", DbType="BigInt NOT NULL ")]
        public long LockedItemId {
            get {
                return this._LockedItemId;
            }
            set {
                if ((this._LockedItemId != value)) {
                    if (this._LockedAccountDetail.HasLoadedOrAssignedValue) {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._LockedItemId = value;
                    this.SendPropertyChanged("LockedItemId");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecordId", DbType="BigInt")]
        public long RecordId {
            get {
                return this._RecordId;
            }
            set {
                if ((this._RecordId != value)) {
                    this.SendPropertyChanging();
                    this._RecordId = value;
                    this.SendPropertyChanged("RecordId");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventId", DbType="Int")]
        public int EventId {
            get {
                return this._EventId;
            }
            set {
                if ((this._EventId != value)) {
                    this.SendPropertyChanging();
                    this._EventId = value;
                    this.SendPropertyChanged("EventId");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FailureTime", DbType="DateTime")]
        public System.DateTime FailureTime {
            get {
                return this._FailureTime;
            }
            set {
                if ((this._FailureTime != value)) {
                    this.SendPropertyChanging();
                    this._FailureTime = value;
                    this.SendPropertyChanged("FailureTime");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reason", DbType="NVarChar(1000)")]
        public string Reason {
            get {
                return this._Reason;
            }
            set {
                if ((this._Reason != value)) {
                    this.SendPropertyChanging();
                    this._Reason = value;
                    this.SendPropertyChanged("Reason");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SourceName", DbType="NVarChar(255)")]
        public string SourceName {
            get {
                return this._SourceName;
            }
            set {
                if ((this._SourceName != value)) {
                    this.SendPropertyChanging();
                    this._SourceName = value;
                    this.SendPropertyChanged("SourceName");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PreauthFailureCode", DbType="NVarChar(255)")]
        public string PreauthFailureCode {
            get {
                return this._PreauthFailureCode;
            }
            set {
                if ((this._PreauthFailureCode != value)) {
                    this.SendPropertyChanging();
                    this._PreauthFailureCode = value;
                    this.SendPropertyChanged("PreauthFailureCode");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="LockoutReasonTable_PossibleSourcesTable", Storage="_PossibleSourcesTables", ThisKey="ReasonID", OtherKey="ReasonID")]
        public EntitySet<PossibleSourcesTable> PossibleSourcesTables {
            get {
                return this._PossibleSourcesTables;
            }
            set {
                this._PossibleSourcesTables.Assign(value);
            }
        }
        
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="LockedAccountDetail_LockoutReasonTable", Storage="_LockedAccountDetail", ThisKey="LockedItemId", OtherKey="LockedItemId", IsForeignKey=true)]
        public LockedAccountDetail LockedAccountDetail {
            get {
                return this._LockedAccountDetail.Entity;
            }
            set {
                LockedAccountDetail previousValue = this._LockedAccountDetail.Entity;
                if (((previousValue != value) 
                            || (this._LockedAccountDetail.HasLoadedOrAssignedValue == false))) {
                    this.SendPropertyChanging();
                    if ((previousValue != null)) {
                        this._LockedAccountDetail.Entity = null;
                        previousValue.LockoutReasonTables.Remove(this);
                    }
                    this._LockedAccountDetail.Entity = value;
                    if ((value != null)) {
                        value.LockoutReasonTables.Add(this);
                        this._LockedItemId = value.LockedItemId;
                    }
                    else {
                        this._LockedItemId = default(long);
                    }
                    this.SendPropertyChanged("LockedAccountDetail");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected virtual void SendPropertyChanging() {
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        protected virtual void SendPropertyChanged(String propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void attach_PossibleSourcesTables(PossibleSourcesTable entity) {
            this.SendPropertyChanging();
            entity.LockoutReasonTable = this;
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void detach_PossibleSourcesTables(PossibleSourcesTable entity) {
            this.SendPropertyChanging();
            entity.LockoutReasonTable = null;
        }
    }
}
#pragma warning restore 1591
