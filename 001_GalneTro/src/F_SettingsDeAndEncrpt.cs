/*
 * Defines four entity classes that LINQ to SQL maps to database tables: domain controller query
 * state, per-domain credentials and root controller, mail server settings, and named string
 * settings. Each property setter follows the same order: call a partial hook with the new value,
 * raise PropertyChanging, store the field, raise PropertyChanged, then call a second hook. That
 * lets a DataContext's change tracker record the old state before the first edit and then know
 * which rows to update on SubmitChanges. DCSetting and ScopeDetailsTable also keep a foreign-key
 * value and an entity reference in step, and add or remove themselves in the parent's child
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;


namespace GalneTro
{
    [global::System.Data.Linq.Mapping.TableAttribute(Name="")]
    public partial class DCSetting : INotifyPropertyChanged, INotifyPropertyChanging
    {
        
        /// <summary>
        /// One shared instance with an empty property name is passed on every PropertyChanging
        /// event. Listeners learn that the record is about to change, but not which property, which
        /// is enough for a tracker to copy the record's state before the first edit.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        private bool _UseForQuery;
        
        /// <summary>
        /// Nullable, so a controller that has never been queried keeps null here rather than
        /// DateTime.MinValue, and the DateTime column stores NULL.
        /// </summary>
        private System.Nullable<System.DateTime> _LastQueryTime;
        
        private long _LastRecordId;
        
        private long _DCSettingId;
        
        private long _ComputerId;
        
        /// <summary>
        /// Holds the related Computer. It also tracks whether that reference was ever loaded or
        /// assigned, and the ComputerId setter checks that flag.
        /// </summary>
        private EntityRef<Computer> _Computer;
        
        #region Extensibility Method Definitions
        /// <summary>
        /// A partial method with no implementing declaration is removed together with every call to
        /// it, so these hooks cost nothing unless another part of this partial class implements
        /// them.
        /// </summary>
        partial void OnCreated();
        partial void OnUseForQueryChanging(bool value);
        partial void OnUseForQueryChanged();
        partial void OnLastQueryTimeChanging(System.Nullable<System.DateTime> value);
        partial void OnLastQueryTimeChanged();
        partial void OnLastRecordIdChanging(long value);
        partial void OnLastRecordIdChanged();
        partial void OnDCSettingIdChanging(long value);
        partial void OnDCSettingIdChanged();
        partial void OnComputerIdChanging(long value);
        partial void OnComputerIdChanged();
        #endregion
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public DCSetting()
        {
            // A default EntityRef holds no entity and reports HasLoadedOrAssignedValue as false,
            // so ComputerId can be set freely until Computer is assigned or loaded.
            this._Computer = default(EntityRef<Computer>);
            OnCreated();
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UseForQuery", DbType="Bit")]
        public bool UseForQuery
        {
            get
            {
                return this._UseForQuery;
            }
            set
            {
                // An equal value returns at once with no hook calls and no events, so assigning
                // true twice marks the record changed only once.
                if ((this._UseForQuery != value))
                {
                    // The Changing hook runs before the event and the store, so it sees the old
                    // field value and the new value side by side. The Changed hook runs last,
                    // after listeners have been told of the new value.
                    this.OnUseForQueryChanging(value);
                    this.SendPropertyChanging();
                    this._UseForQuery = value;
                    this.SendPropertyChanged("UseForQuery");
                    this.OnUseForQueryChanged();
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastQueryTime", DbType="DateTime")]
        public System.Nullable<System.DateTime> LastQueryTime
        {
            get
            {
                return this._LastQueryTime;
            }
            set
            {
                // Lifted comparison of nullable dates: null to null counts as equal and does
                // nothing, while null to a date, or a date to null, counts as a change and raises
                // both events.
                if ((this._LastQueryTime != value))
                {
                    this.OnLastQueryTimeChanging(value);
                    this.SendPropertyChanging();
                    this._LastQueryTime = value;
                    this.SendPropertyChanged("LastQueryTime");
                    this.OnLastQueryTimeChanged();
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastRecordId", DbType="BigInt")]
        public long LastRecordId
        {
            get
            {
                return this._LastRecordId;
            }
            set
            {
                if ((this._LastRecordId != value))
                {
                    this.OnLastRecordIdChanging(value);
                    this.SendPropertyChanging();
                    // Assigned directly, with no check on range or direction, so a caller can move
                    // this number back as well as forward.
                    this._LastRecordId = value;
                    this.SendPropertyChanged("LastRecordId");
                    this.OnLastRecordIdChanged();
                }
            }
        }
        
        /// <summary>
        /// The database assigns this identity on insert, and AutoSync.OnInsert copies it back into
        /// the property after SubmitChanges. A new, unsaved record reads 0.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DCSettingId", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public long DCSettingId
        {
            get
            {
                return this._DCSettingId;
            }
            set
            {
                if ((this._DCSettingId != value))
                {
                    this.OnDCSettingIdChanging(value);
                    this.SendPropertyChanging();
                    this._DCSettingId = value;
                    this.SendPropertyChanged("DCSettingId");
                    this.OnDCSettingIdChanged();
                }
            }
        }
        
        /// <summary>
        /// The column declaration marks ComputerId as unique, so the table holds at most one
        /// DCSetting row per computer id, even though the parent exposes DCSettings as a
        /// collection.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ComputerId", DbType="BigInt NOT NULL Unique")]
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
                    // Once Computer has been loaded or assigned, the id may only change through
                    // the Computer property. Changing it here would leave the id and the reference
                    // pointing at different computers, so this throws
                    // ForeignKeyReferenceAlreadyHasValueException instead.
                    if (this._Computer.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.OnComputerIdChanging(value);
                    this.SendPropertyChanging();
                    this._ComputerId = value;
                    this.SendPropertyChanged("ComputerId");
                    this.OnComputerIdChanged();
                }
            }
        }
        
        /// <summary>
        /// Links ComputerId to Computer.ComputerId. IsForeignKey marks this side as the child, so
        /// the id stored here is the one written to the table.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="Computer_DCSetting", Storage="_Computer", ThisKey="ComputerId", OtherKey="ComputerId", IsForeignKey=true)]
        public Computer Computer
        {
            get
            {
                // When the record is attached to a DataContext with deferred loading, reading
                // Entity can fetch the computer from the database on first access. Otherwise it
                // returns whatever was assigned, or null.
                return this._Computer.Entity;
            }
            set
            {
                Computer previousValue = this._Computer.Entity;
                // Runs if the computer differs, or if nothing was ever loaded or assigned. The
                // second case lets a first assignment of null still mark the reference as
                // assigned.
                if (((previousValue != value) 
                            || (this._Computer.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // The reference is cleared before Remove runs. If Remove calls back into
                        // this setter, the previous value is then null and the reference counts as
                        // assigned, so the condition above is false and the call returns without
                        // recursing.
                        this._Computer.Entity = null;
                        previousValue.DCSettings.Remove(this);
                    }
                    this._Computer.Entity = value;
                    if ((value != null))
                    {
                        // Adds this record to the new parent's collection, then copies the
                        // parent's key into the field directly. Going through the ComputerId
                        // property would throw, because the reference now holds a value. For
                        // example, assigning a computer whose ComputerId is 7 sets _ComputerId to
                        // 7.
                        value.DCSettings.Add(this);
                        this._ComputerId = value.ComputerId;
                    }
                    else
                    {
                        // Detaching sets the id to 0. No change event is raised for ComputerId
                        // itself; only "Computer" is reported below.
                        this._ComputerId = default(long);
                    }
                    this.SendPropertyChanged("Computer");
                }
            }
        }
        
        public event PropertyChangingEventHandler PropertyChanging;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Does nothing when there are no subscribers. Otherwise it sends the shared empty-name
        /// arguments described above.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// Allocates new arguments that carry the property name, so bound views can refresh only
        /// that property. It does nothing when there are no subscribers.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    [Table(Name = "ScopeDetailsTables")]
    public partial class ScopeDetailsTable : INotifyPropertyChanged, INotifyPropertyChanging
    {
        /// <summary>
        /// Same shared empty-name arguments as in DCSetting, held separately for this class.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private long _ScopeDetailID;

        private long _DomainId;

        private string _UserName;

        private string _Password;

        /// <summary>
        /// Not nullable, so a new record reads false until it is set. It is stored as a bit column.
        /// </summary>
        private bool _isDomainAdmin;

        private string _RootDc;

        /// <summary>
        /// Reference to the owning DomainDB row, kept in step with DomainId by the two setters
        /// below.
        /// </summary>
        private EntityRef<DomainDB> _DomainDB;

        #region Extensibility Method Definitions
        partial void OnCreated();
        partial void OnScopeDetailIDChanging(long value);
        partial void OnScopeDetailIDChanged();
        partial void OnDomainIdChanging(long value);
        partial void OnDomainIdChanged();
        partial void OnUserNameChanging(string value);
        partial void OnUserNameChanged();
        partial void OnPasswordChanging(string value);
        partial void OnPasswordChanged();
        partial void OnisDomainAdminChanging(bool value);
        partial void OnisDomainAdminChanged();
        partial void OnRootDcChanging(string value);
        partial void OnRootDcChanged();
        #endregion

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public ScopeDetailsTable()
        {
            // Starts with no domain loaded or assigned, so DomainId can be set directly until
            // DomainDB is assigned or read from a loaded row.
            this._DomainDB = default(EntityRef<DomainDB>);
            OnCreated();
        }

        /// <summary>
        /// Database-assigned identity, synced back after insert. It reads 0 until the record is
        /// saved.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ScopeDetailID", AutoSync = AutoSync.OnInsert, DbType = "BigInt NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public long ScopeDetailID
        {
            get
            {
                return this._ScopeDetailID;
            }
            set
            {
                if ((this._ScopeDetailID != value))
                {
                    this.OnScopeDetailIDChanging(value);
                    this.SendPropertyChanging();
                    this._ScopeDetailID = value;
                    this.SendPropertyChanged("ScopeDetailID");
                    this.OnScopeDetailIDChanged();
                }
            }
        }

        /// <summary>
        /// The column is NOT NULL, but the field defaults to 0, so a record must get a real domain
        /// id or a DomainDB before it is saved.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DomainId", DbType = "BigInt NOT NULL ")]
        public long DomainId
        {
            get
            {
                return this._DomainId;
            }
            set
            {
                if ((this._DomainId != value))
                {
                    // Blocks changing the id while a DomainDB is loaded or assigned, because the
                    // two would then disagree. Reassign DomainDB instead.
                    if (this._DomainDB.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.OnDomainIdChanging(value);
                    this.SendPropertyChanging();
                    this._DomainId = value;
                    this.SendPropertyChanged("DomainId");
                    this.OnDomainIdChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_UserName", DbType = "NVarChar(255)")]
        public string UserName
        {
            get
            {
                return this._UserName;
            }
            set
            {
                // String != compares values ordinally, so assigning an equal string raises
                // nothing, while "Admin" to "admin" counts as a change. Null to an empty string
                // also counts as a change.
                if ((this._UserName != value))
                {
                    this.OnUserNameChanging(value);
                    this.SendPropertyChanging();
                    this._UserName = value;
                    this.SendPropertyChanged("UserName");
                    this.OnUserNameChanged();
                }
            }
        }

        /// <summary>
        /// The setter stores the string exactly as given. The column allows up to 255 characters.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Password", DbType = "NVarChar(255)")]
        public string Password
        {
            get
            {
                return this._Password;
            }
            set
            {
                if ((this._Password != value))
                {
                    this.OnPasswordChanging(value);
                    this.SendPropertyChanging();
                    this._Password = value;
                    this.SendPropertyChanged("Password");
                    this.OnPasswordChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_isDomainAdmin", DbType = "bit")]
        public bool isDomainAdmin
        {
            get
            {
                return this._isDomainAdmin;
            }
            set
            {
                if ((this._isDomainAdmin != value))
                {
                    this.OnisDomainAdminChanging(value);
                    this.SendPropertyChanging();
                    this._isDomainAdmin = value;
                    this.SendPropertyChanged("isDomainAdmin");
                    this.OnisDomainAdminChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_RootDc", DbType = "NVarChar(255)")]
        public string RootDc
        {
            get
            {
                return this._RootDc;
            }
            set
            {
                if ((this._RootDc != value))
                {
                    this.OnRootDcChanging(value);
                    this.SendPropertyChanging();
                    this._RootDc = value;
                    this.SendPropertyChanged("RootDc");
                    this.OnRootDcChanged();
                }
            }
        }

        /// <summary>
        /// Links DomainId to DomainDB.DomainId, with this class as the foreign-key side. The
        /// DomainDB parent exposes the reverse collection ScopeDetailsTables.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "DomainDB_ScopeDetailsTable", Storage = "_DomainDB", ThisKey = "DomainId", OtherKey = "DomainId", IsForeignKey = true)]
        public DomainDB DomainDB
        {
            get
            {
                return this._DomainDB.Entity;
            }
            set
            {
                DomainDB previousValue = this._DomainDB.Entity;
                // Also proceeds when the same value is assigned but nothing was ever loaded or
                // assigned, so the reference is marked as set.
                if (((previousValue != value)
                            || (this._DomainDB.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // Cleared before removal so that any call back into this setter from
                        // Remove finds null with the reference marked as set, and stops.
                        this._DomainDB.Entity = null;
                        previousValue.ScopeDetailsTables.Remove(this);
                    }
                    this._DomainDB.Entity = value;
                    if ((value != null))
                    {
                        // Joins the new domain's collection and copies its key into the field
                        // directly, bypassing the DomainId guard. For example, a domain with
                        // DomainId 3 leaves _DomainId at 3.
                        value.ScopeDetailsTables.Add(this);
                        this._DomainId = value.DomainId;
                    }
                    else
                    {
                        // Unlinking leaves DomainId at 0. Because the column is NOT NULL, saving
                        // in this state stores 0 rather than NULL.
                        this._DomainId = default(long);
                    }
                    this.SendPropertyChanged("DomainDB");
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
                // Reports the changed property by name.
                this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    [global::System.Data.Linq.Mapping.TableAttribute()]
    public partial class ConfigMailServer : INotifyPropertyChanged, INotifyPropertyChanging
    {
        /// <summary>
        /// Same empty-name PropertyChanging arguments, held separately for this class.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        private string _mailServer;
        
        /// <summary>
        /// Stored as a nullable decimal in a numeric column, so a port can be left unset (null).
        /// Callers that need an integer port must convert it.
        /// </summary>
        private System.Nullable<decimal> _portAddress;
        
        private System.Nullable<decimal> _timeOut;
        
        private string _userName;
        
        private string _passWord;
        
        /// <summary>
        /// Three states: null means not set, which is different from an explicit false.
        /// </summary>
        private System.Nullable<bool> _isUseSSL;
        
        private System.Nullable<bool> _isHighPriority;
        
        private long _settingsId;
        
        #region Extensibility Method Definitions
        partial void OnCreated();
        partial void OnmailServerChanging(string value);
        partial void OnmailServerChanged();
        partial void OnportAddressChanging(System.Nullable<decimal> value);
        partial void OnportAddressChanged();
        partial void OntimeOutChanging(System.Nullable<decimal> value);
        partial void OntimeOutChanged();
        partial void OnuserNameChanging(string value);
        partial void OnuserNameChanged();
        partial void OnpassWordChanging(string value);
        partial void OnpassWordChanged();
        partial void OnisUseSSLChanging(System.Nullable<bool> value);
        partial void OnisUseSSLChanged();
        partial void OnisHighPriorityChanging(System.Nullable<bool> value);
        partial void OnisHighPriorityChanged();
        partial void OnsettingsIdChanging(long value);
        partial void OnsettingsIdChanged();
        #endregion

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public ConfigMailServer()
        {
            // There are no associations here, so the constructor only calls the creation hook.
            OnCreated();
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_mailServer", DbType="NVarChar(255)")]
        public string mailServer
        {
            get
            {
                return this._mailServer;
            }
            set
            {
                if ((this._mailServer != value))
                {
                    this.OnmailServerChanging(value);
                    this.SendPropertyChanging();
                    this._mailServer = value;
                    this.SendPropertyChanged("mailServer");
                    this.OnmailServerChanged();
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_portAddress", DbType="numeric")]
        public System.Nullable<decimal> portAddress
        {
            get
            {
                return this._portAddress;
            }
            set
            {
                // Nullable decimal comparison: 25 to 25.0 is equal and does nothing, while null to
                // 25 counts as a change.
                if ((this._portAddress != value))
                {
                    this.OnportAddressChanging(value);
                    this.SendPropertyChanging();
                    this._portAddress = value;
                    this.SendPropertyChanged("portAddress");
                    this.OnportAddressChanged();
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_timeOut", DbType="numeric")]
        public System.Nullable<decimal> timeOut
        {
            get
            {
                return this._timeOut;
            }
            set
            {
                if ((this._timeOut != value))
                {
                    this.OntimeOutChanging(value);
                    this.SendPropertyChanging();
                    this._timeOut = value;
                    this.SendPropertyChanged("timeOut");
                    this.OntimeOutChanged();
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_userName", DbType="NVarChar(1000)")]
        public string userName
        {
            get
            {
                return this._userName;
            }
            set
            {
                // Ordinal string comparison, so a change of case alone raises the events.
                if ((this._userName != value))
                {
                    this.OnuserNameChanging(value);
                    this.SendPropertyChanging();
                    this._userName = value;
                    this.SendPropertyChanged("userName");
                    this.OnuserNameChanged();
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_passWord", DbType="NVarChar(1000)")]
        public string passWord
        {
            get
            {
                return this._passWord;
            }
            set
            {
                // Stored as given in an NVarChar(1000) column, with no transformation in this
                // class.
                if ((this._passWord != value))
                {
                    this.OnpassWordChanging(value);
                    this.SendPropertyChanging();
                    this._passWord = value;
                    this.SendPropertyChanged("passWord");
                    this.OnpassWordChanged();
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_isUseSSL", DbType="bit")]
        public System.Nullable<bool> isUseSSL
        {
            get
            {
                return this._isUseSSL;
            }
            set
            {
                // null to false counts as a change here, because nullable bools compare null as
                // different from both true and false.
                if ((this._isUseSSL != value))
                {
                    this.OnisUseSSLChanging(value);
                    this.SendPropertyChanging();
                    this._isUseSSL = value;
                    this.SendPropertyChanged("isUseSSL");
                    this.OnisUseSSLChanged();
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_isHighPriority", DbType="bit")]
        public System.Nullable<bool> isHighPriority
        {
            get
            {
                return this._isHighPriority;
            }
            set
            {
                if ((this._isHighPriority != value))
                {
                    this.OnisHighPriorityChanging(value);
                    this.SendPropertyChanging();
                    this._isHighPriority = value;
                    this.SendPropertyChanged("isHighPriority");
                    this.OnisHighPriorityChanged();
                }
            }
        }
        
        /// <summary>
        /// Database-assigned identity, read back into the property after insert. It reads 0 before
        /// the record is saved.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_settingsId", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public long settingsId
        {
            get
            {
                return this._settingsId;
            }
            set
            {
                if ((this._settingsId != value))
                {
                    this.OnsettingsIdChanging(value);
                    this.SendPropertyChanging();
                    this._settingsId = value;
                    this.SendPropertyChanged("settingsId");
                    this.OnsettingsIdChanged();
                }
            }
        }
        
        public event PropertyChangingEventHandler PropertyChanging;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                // Shared empty-name arguments: a tracker learns that this record is about to
                // change, without knowing which member.
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [global::System.Data.Linq.Mapping.TableAttribute(Name="")]
    public partial class GeneralSetting : INotifyPropertyChanged, INotifyPropertyChanging
    {
        /// <summary>
        /// Same shared empty-name arguments, held separately for this class.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        private long _SettingId;
        
        private string _Name;
        
        private string _Value;
        
        #region Extensibility Method Definitions
        partial void OnCreated();
        partial void OnSettingIdChanging(long value);
        partial void OnSettingIdChanged();
        partial void OnNameChanging(string value);
        partial void OnNameChanged();
        partial void OnValueChanging(string value);
        partial void OnValueChanged();
        #endregion
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public GeneralSetting()
        {
            OnCreated();
        }
        
        /// <summary>
        /// Database-assigned key, filled in after SubmitChanges inserts the row.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SettingId", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public long SettingId
        {
            get
            {
                return this._SettingId;
            }
            set
            {
                if ((this._SettingId != value))
                {
                    this.OnSettingIdChanging(value);
                    this.SendPropertyChanging();
                    this._SettingId = value;
                    this.SendPropertyChanged("SettingId");
                    this.OnSettingIdChanged();
                }
            }
        }
        
        /// <summary>
        /// CanBeNull=false and the unique column declaration make Name a required, one-per-table
        /// key. Two settings with the same name cannot both be stored, so a lookup by name matches
        /// at most one row.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", CanBeNull=false, DbType="NVarChar(255) NOT NULL Unique")]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                // Ordinal comparison, so renaming "Theme" to "theme" counts as a change and sends
                // both events.
                if ((this._Name != value))
                {
                    this.OnNameChanging(value);
                    this.SendPropertyChanging();
                    this._Name = value;
                    this.SendPropertyChanged("Name");
                    this.OnNameChanged();
                }
            }
        }
        
        /// <summary>
        /// The mapping declares Value non-nullable, but the setter itself accepts null. Values are
        /// plain strings of up to 2000 characters, and any typed value must be converted to text.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Value", CanBeNull=false, DbType="NVarChar(2000)")]
        public string Value
        {
            get
            {
                return this._Value;
            }
            set
            {
                if ((this._Value != value))
                {
                    this.OnValueChanging(value);
                    this.SendPropertyChanging();
                    this._Value = value;
                    this.SendPropertyChanged("Value");
                    this.OnValueChanged();
                }
            }
        }
        
        public event PropertyChangingEventHandler PropertyChanging;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Does nothing without subscribers. Otherwise it sends the shared empty-name arguments
        /// before the field is overwritten.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// Raised after the store with the property's name, so listeners read the new value.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
#pragma warning restore 1591
