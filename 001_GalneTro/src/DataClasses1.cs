/*
 * Maps LINQ to SQL entity classes onto tables: failed notification registrations on domain
 * controllers, failed lockout mail notifications, possible lockout sources and an application
 * error log. Each change-tracked entity raises PropertyChanging before a field update and
 * PropertyChanged after it, so a listening DataContext can see edits as they happen. Foreign-key
 * columns and their EntityRef associations are kept in step. Assigning an association copies the
 * parent's key into the key field and moves this entity between the parents' child collections.
 * Assigning a key directly is refused once the association has been loaded or assigned. ErrorLogDB
 * is a plain mapped row that raises no notifications.
 */
namespace GalneTro
{
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Data;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.ComponentModel;
    using System;
    using System.DirectoryServices;

    /// <summary>
    /// Row for a domain controller on which notification registration failed; DomainId links it to
    /// a DomainDB, whose NotifyRegistrationFailedDCs collection holds it in memory.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute()]
    public class NotifyRegistrationFailedDC : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One shared args object with an empty property name serves every PropertyChanging call,
        /// so no object is allocated per change; the empty name reports the entity as a whole as
        /// changing.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private long _FailureNotificationID;

        private long _DomainId;

        private string _UserName;

        private string _Password;

        private string _RootDCName;

        private string _DCName;

        /// <summary>
        /// Reference to the parent DomainDB, kept equal to _DomainId by the DomainDB property
        /// setter.
        /// </summary>
        private EntityRef<DomainDB> _DomainDB;

        public NotifyRegistrationFailedDC()
        {
            // A default EntityRef starts with nothing loaded or assigned, which is what lets
            // DomainId be set freely until DomainDB is touched.
            this._DomainDB = default(EntityRef<DomainDB>);
        }

        /// <summary>
        /// Identity primary key filled in by the database; AutoSync.OnInsert reads the generated
        /// value back into this property after the insert, so it stays 0 until then.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FailureNotificationID", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public long FailureNotificationID
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this._FailureNotificationID;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set
            {
                // Events fire only when the value really changes, so assigning the same id again
                // leaves the entity unmodified.
                if ((this._FailureNotificationID != value))
                {
                    // PropertyChanging comes before the field is written so a listener can capture
                    // the entity's state before the new value lands.
                    this.SendPropertyChanging();
                    this._FailureNotificationID = value;
                    this.SendPropertyChanged("FailureNotificationID");
                }
            }
        }

        /// <summary>
        /// Foreign key to DomainDB.DomainId; it takes the parent's value whenever the DomainDB
        /// association is assigned.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DomainId", DbType="BigInt NOT NULL ")]
        public long DomainId
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this._DomainId;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set
            {
                if ((this._DomainId != value))
                {
                    // Once the association has been loaded or assigned, the key may change only
                    // through the DomainDB property, and this setter throws instead. For example,
                    // after DomainDB is set to a domain with id 7, setting DomainId to 8 throws,
                    // while setting it to 7 returns at the earlier equality check.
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserName", DbType="NVarChar(255)")]
        public string UserName
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this._UserName;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set
            {
                // String inequality compares content, so assigning an equal string that is a
                // different instance raises no events.
                if ((this._UserName != value))
                {
                    this.SendPropertyChanging();
                    this._UserName = value;
                    this.SendPropertyChanged("UserName");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Password", DbType="NVarChar(255)")]
        public string Password
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this._Password;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set
            {
                if ((this._Password != value))
                {
                    this.SendPropertyChanging();
                    this._Password = value;
                    this.SendPropertyChanged("Password");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RootDCName", DbType="NVarChar(255)")]
        public string RootDCName
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this._RootDCName;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set
            {
                if ((this._RootDCName != value))
                {
                    this.SendPropertyChanging();
                    this._RootDCName = value;
                    this.SendPropertyChanged("RootDCName");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DCName", DbType="NVarChar(255)")]
        public string DCName
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this._DCName;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set
            {
                if ((this._DCName != value))
                {
                    this.SendPropertyChanging();
                    this._DCName = value;
                    this.SendPropertyChanged("DCName");
                }
            }
        }

        /// <summary>
        /// Association to the parent domain through DomainId; as the foreign-key side, this
        /// entity's key follows whatever parent is assigned here.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="DomainDB_NotifyRegistrationFailedDC", Storage="_DomainDB", ThisKey="DomainId", OtherKey="DomainId", IsForeignKey=true)]
        public DomainDB DomainDB
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this._DomainDB.Entity;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set
            {
                DomainDB previousValue = this._DomainDB.Entity;
                // The body runs when the parent changes, or on the first assignment even when old
                // and new are both null, so that the reference becomes marked as assigned; setting
                // null on a new entity therefore still runs and leaves DomainId at 0.
                if (((previousValue != value) 
                            || (this._DomainDB.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // The reference is cleared before the old parent's collection is updated,
                        // so if that update calls back into this setter, the comparison sees null
                        // against null on an assigned reference and returns without repeating the
                        // work.
                        this._DomainDB.Entity = null;
                        previousValue.NotifyRegistrationFailedDCs.Remove(this);
                    }
                    this._DomainDB.Entity = value;
                    if ((value != null))
                    {
                        // Adding to the new parent's collection keeps both sides of the relation
                        // consistent in memory before anything is submitted.
                        value.NotifyRegistrationFailedDCs.Add(this);
                        // The backing field is written directly because the DomainId setter would
                        // throw now that the reference is assigned. With a parent whose DomainId
                        // is 7, this row's DomainId becomes 7.
                        this._DomainId = value.DomainId;
                    }
                    else
                    {
                        // With no parent the key falls back to 0, the default of long.
                        this._DomainId = default(long);
                    }
                    this.SendPropertyChanged("DomainDB");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected virtual void SendPropertyChanging()
        {
            // The event is raised only when a listener is attached, and the shared empty args are
            // passed every time.
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                // A fresh args object carries the name of the property just changed, for example
                // DomainDB once the association setter finishes.
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Records a lockout mail notification that failed to send; LockedItemId ties it to a
    /// LockedAccountDetail, whose SendingMailNotificationFailureLogs collection holds it in memory.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute()]
    public class SendingMailNotificationFailureLog : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private long _LockedItemId;

        private string _FailureLog;

        private long _NotificationFailureId;

        private EntityRef<LockedAccountDetail> _LockedAccountDetail;

        public SendingMailNotificationFailureLog()
        {
            this._LockedAccountDetail = default(EntityRef<LockedAccountDetail>);
        }

        /// <summary>
        /// Foreign key to LockedAccountDetail.LockedItemId. UpdateCheck.Never leaves this column
        /// out of the optimistic concurrency check, so a change to it in the database does not make
        /// an update or delete of this row fail.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LockedItemId", DbType="BigInt ", UpdateCheck=UpdateCheck.Never)]
        public long LockedItemId
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this._LockedItemId;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set
            {
                if ((this._LockedItemId != value))
                {
                    // As with the other foreign keys, direct edits are refused after the
                    // LockedAccountDetail reference has been loaded or assigned.
                    if (this._LockedAccountDetail.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._LockedItemId = value;
                    this.SendPropertyChanged("LockedItemId");
                }
            }
        }

        /// <summary>
        /// CanBeNull=false maps the failure text as not nullable; the column holds up to 4000
        /// characters.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FailureLog", DbType="NVarChar(4000)", CanBeNull=false)]
        public string FailureLog
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this._FailureLog;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set
            {
                if ((this._FailureLog != value))
                {
                    this.SendPropertyChanging();
                    this._FailureLog = value;
                    this.SendPropertyChanged("FailureLog");
                }
            }
        }

        /// <summary>
        /// Identity primary key generated by the database on insert; no AutoSync setting is given
        /// here, unlike the identity keys of the other two tracked entities.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NotificationFailureId", DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public long NotificationFailureId
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this._NotificationFailureId;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set
            {
                if ((this._NotificationFailureId != value))
                {
                    this.SendPropertyChanging();
                    this._NotificationFailureId = value;
                    this.SendPropertyChanged("NotificationFailureId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="LockedAccountDetail_SendingMailNotificationFailureLog", Storage="_LockedAccountDetail", ThisKey="LockedItemId", OtherKey="LockedItemId", IsForeignKey=true)]
        public LockedAccountDetail LockedAccountDetail
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this._LockedAccountDetail.Entity;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set
            {
                LockedAccountDetail previousValue = this._LockedAccountDetail.Entity;
                // Same pattern as NotifyRegistrationFailedDC.DomainDB: detach from the old
                // detail's collection, attach to the new detail's collection and copy its
                // LockedItemId into the key field.
                if (((previousValue != value) 
                            || (this._LockedAccountDetail.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._LockedAccountDetail.Entity = null;
                        previousValue.SendingMailNotificationFailureLogs.Remove(this);
                    }
                    this._LockedAccountDetail.Entity = value;
                    if ((value != null))
                    {
                        value.SendingMailNotificationFailureLogs.Add(this);
                        this._LockedItemId = value.LockedItemId;
                    }
                    else
                    {
                        // Detaching resets the key to 0, the default of long.
                        this._LockedItemId = default(long);
                    }
                    this.SendPropertyChanged("LockedAccountDetail");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Links one possible-source text to up to three parents at once: a LockoutReasonTable through
    /// ReasonID, a LockedAccountDetail through LockedItemId and an EventLog through EventLogID.
    /// Each association setter keeps its own key in step and leaves the other two untouched.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute()]
    public class PossibleSourcesTable : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private long _PossibleSourcesID;
        /// <summary>
        /// The three key fields are Nullable&lt;long&gt;, so null means no link, and detaching an
        /// association returns its key to null rather than 0.
        /// </summary>
        private Nullable<long> _LockedItemId;
        private Nullable<long> _ReasonID;
        /// <summary>
        /// _DomainId is the field behind the EventLogID property and is filled from
        /// EventLog.EventLogId.
        /// </summary>
        private Nullable<long> _DomainId;
        private string _PossibleSources;

        /// <summary>
        /// Each of the three references guards its own key: once loaded or assigned, only the
        /// matching association property may change that key.
        /// </summary>
        private EntityRef<LockoutReasonTable> _LockoutReasonTable;

        private EntityRef<LockedAccountDetail> _LockedAccountDetail;

        private EntityRef<EventLog> _EventLog;

        public PossibleSourcesTable()
        {
            this._LockoutReasonTable = default(EntityRef<LockoutReasonTable>);
            this._LockedAccountDetail = default(EntityRef<LockedAccountDetail>);
            this._EventLog = default(EntityRef<EventLog>);
        }

        /// <summary>
        /// Identity primary key; AutoSync.OnInsert copies the database-generated value back after
        /// the insert.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PossibleSourcesID", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public long PossibleSourcesID
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this._PossibleSourcesID;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set
            {
                if ((this._PossibleSourcesID != value))
                {
                    this.SendPropertyChanging();
                    this._PossibleSourcesID = value;
                    this.SendPropertyChanged("PossibleSourcesID");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LockedItemId", DbType="BigInt ", UpdateCheck=UpdateCheck.Never)]
        public Nullable<long> LockedItemId
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this._LockedItemId;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set
            {
                // Nullable comparison treats null against null as equal and null against 5 as
                // different, so clearing a key that is already null raises no events.
                if ((this._LockedItemId != value))
                {
                    if (this._LockedAccountDetail.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._LockedItemId = value;
                    this.SendPropertyChanged("LockedItemId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReasonID", DbType="BigInt ")]
        public Nullable<long> ReasonID
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this._ReasonID;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set
            {
                if ((this._ReasonID != value))
                {
                    // Direct edits of ReasonID are refused after the LockoutReasonTable reference
                    // is loaded or assigned.
                    if (this._LockoutReasonTable.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._ReasonID = value;
                    this.SendPropertyChanged("ReasonID");
                }
            }
        }

        /// <summary>
        /// Storage points at _DomainId, so the EventLogID value lives in that field; with no Name
        /// given, LINQ to SQL maps the column under the member name EventLogID.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DomainId", DbType="BigInt ")]
        public Nullable<long> EventLogID
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this._DomainId;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set
            {
                if ((this._DomainId != value))
                {
                    // Guarded by the EventLog reference, not by any domain reference, matching the
                    // association declared on EventLog.
                    if (this._EventLog.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._DomainId = value;
                    // The notification names EventLogID, the public property, not the backing
                    // field.
                    this.SendPropertyChanged("EventLogID");
                }
            }
        }

        /// <summary>
        /// Free text of possible sources, up to 1000 characters and nullable.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PossibleSources", DbType="NVarChar(1000)")]
        public string PossibleSources
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this._PossibleSources;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set
            {
                if ((this._PossibleSources != value))
                {
                    this.SendPropertyChanging();
                    this._PossibleSources = value;
                    this.SendPropertyChanged("PossibleSources");
                }
            }
        }

        /// <summary>
        /// Association to the lockout reason through ReasonID, matched against
        /// LockoutReasonTable.ReasonID.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="LockoutReasonTable_PossibleSourcesTable", Storage="_LockoutReasonTable", ThisKey="ReasonID", OtherKey="ReasonID", IsForeignKey=true)]
        public LockoutReasonTable LockoutReasonTable
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this._LockoutReasonTable.Entity;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set
            {
                LockoutReasonTable previousValue = this._LockoutReasonTable.Entity;
                // The body runs on a real change or on the first assignment, so assigning null to
                // a new entity marks the reference as assigned and leaves ReasonID null.
                if (((previousValue != value) 
                            || (this._LockoutReasonTable.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._LockoutReasonTable.Entity = null;
                        // The old reason's collection is updated after the reference is cleared,
                        // so a callback into this setter finds nothing left to change.
                        previousValue.PossibleSourcesTables.Remove(this);
                    }
                    this._LockoutReasonTable.Entity = value;
                    if ((value != null))
                    {
                        value.PossibleSourcesTables.Add(this);
                        // A reason with ReasonID 3 leaves this row's ReasonID at 3; the field is
                        // written directly because the ReasonID setter would throw now that the
                        // reference is assigned.
                        this._ReasonID = value.ReasonID;
                    }
                    else
                    {
                        // Detaching leaves ReasonID null rather than 0.
                        this._ReasonID = default(Nullable<long>);
                    }
                    this.SendPropertyChanged("LockoutReasonTable");
                }
            }
        }

        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="LockedAccountDetail_PossibleSourcesTable", Storage="_LockedAccountDetail", ThisKey="LockedItemId", OtherKey="LockedItemId", IsForeignKey=true)]
        public LockedAccountDetail LockedAccountDetail
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this._LockedAccountDetail.Entity;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set
            {
                LockedAccountDetail previousValue = this._LockedAccountDetail.Entity;
                // Same flow as the reason association, keyed on LockedItemId; a detail with id 12
                // sets LockedItemId to 12.
                if (((previousValue != value) 
                            || (this._LockedAccountDetail.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._LockedAccountDetail.Entity = null;
                        previousValue.PossibleSourcesTables.Remove(this);
                    }
                    this._LockedAccountDetail.Entity = value;
                    if ((value != null))
                    {
                        value.PossibleSourcesTables.Add(this);
                        this._LockedItemId = value.LockedItemId;
                    }
                    else
                    {
                        // Detaching leaves LockedItemId null.
                        this._LockedItemId = default(Nullable<long>);
                    }
                    this.SendPropertyChanged("LockedAccountDetail");
                }
            }
        }

        /// <summary>
        /// ThisKey EventLogID is matched against OtherKey EventLogId on EventLog; the two names
        /// differ only in letter case.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="EventLog_PossibleSourcesTable", Storage="_EventLog", ThisKey="EventLogID", OtherKey="EventLogId", IsForeignKey=true)]
        public EventLog EventLog
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get
            {
                return this._EventLog.Entity;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set
            {
                EventLog previousValue = this._EventLog.Entity;
                if (((previousValue != value) 
                            || (this._EventLog.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._EventLog.Entity = null;
                        previousValue.PossibleSourcesTables.Remove(this);
                    }
                    this._EventLog.Entity = value;
                    if ((value != null))
                    {
                        value.PossibleSourcesTables.Add(this);
                        // EventLog.EventLogId is copied into _DomainId, the field behind
                        // EventLogID; a log with id 42 leaves EventLogID at 42.
                        this._DomainId = value.EventLogId;
                    }
                    else
                    {
                        // Detaching leaves EventLogID null.
                        this._DomainId = default(Nullable<long>);
                    }
                    this.SendPropertyChanged("EventLog");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }



    #region ERROR LOG

    /// <summary>
    /// Error entry mapped with the short Table and Column attributes; it implements no change
    /// notifications, so its setters only store values.
    /// </summary>
    [Table]
    public class ErrorLogDB
    {
        private DateTime? _ErrorTime;
        private string _FunctionName;
        private string _Message;
        private string _StackTrace;
        /// <summary>
        /// All fields start null, so every column is null until set.
        /// </summary>
        public ErrorLogDB()
        {
        }

        /// <summary>
        /// Nullable DateTime, so an entry may be stored without a time.
        /// </summary>
        [Column(Storage = "_ErrorTime", DbType="DateTime")]
        public DateTime? ErrorTime
        {
            get
            {
                return this._ErrorTime;
            }
            set
            {
                // The comparison only skips redundant writes; since no events are raised it has no
                // other effect.
                if ((this._ErrorTime != value))
                {
                    this._ErrorTime = value;
                }
            }
        }

        /// <summary>
        /// Name of the function that reported the error, up to 1000 characters.
        /// </summary>
        [Column(Storage = "_FunctionName", DbType="NVarChar(1000)")]
        public string FunctionName
        {
            get
            {
                return this._FunctionName;
            }
            set
            {
                if ((this._FunctionName != value))
                {
                    this._FunctionName = value;
                }
            }
        }

        /// <summary>
        /// Message and StackTrace each hold up to 3000 characters.
        /// </summary>
        [Column(Storage = "_Message", DbType="NVarChar(3000)")]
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
                    this._Message = value;
                }
            }
        }

        [Column(Storage = "_StackTrace", DbType="NVarChar(3000)")]
        public string StackTrace
        {
            get
            {
                return this._StackTrace;
            }
            set
            {
                if ((this._StackTrace != value))
                {
                    this._StackTrace = value;
                }
            }
        }
    }

    #endregion
}
