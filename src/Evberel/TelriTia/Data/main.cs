using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data
{
    /// <remarks>
    /// <para><b>(Evberel.TelriTia.Data.main.EDBTransaction)  EDBTransaction Object</b></para>
    /// <para>This class encapsulates a transaction in the database, exposing members to allow you to start a transaction
    ///  on a database as well as commit or rollback any changes you make while the transaction is started.</para>
    /// <para>See Also: EDBConnection.StartTransaction</para>
    /// </remarks>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.main")]
    public class EDBTransaction : DbTransaction
    {
        internal EDBConnection _Connection;
        
        /// <summary>
        /// This internal method checks to make sure there is a valid connection object and if not, throws an exception.
        ///  It is used internall by TelriTia.
        /// </summary>
        internal void CheckConnection()
        {
            if (_Connection == null)
                throw new InvalidOperationException(
                    "No connection assigned to this command");
        }
        
        protected internal EDBTransaction(EDBConnection Connection)
        {
            this._Connection = Connection;
            // The check runs before the start call, so a null connection raises
            // InvalidOperationException rather than a NullReferenceException from
            // InternalStartTransaction.
            this.CheckConnection();
            // An empty table list is passed, so no tables are named for this transaction.
            this._Connection.InternalStartTransaction(edbtype.EmptyEDBStringsArray);
        }
        
        protected internal EDBTransaction(EDBConnection Connection, IsolationLevel IsolationLevel)
        {
            this._Connection = Connection;
            this.CheckConnection();
            this._Connection.InternalStartTransaction(edbtype.EmptyEDBStringsArray);
        }
        
        protected internal EDBTransaction(EDBConnection Connection, [In] params string[] Tables)
        {
            this._Connection = Connection;
            this.CheckConnection();
            // Because of params, a call with no table names passes an empty array. An explicit
            // null is passed on unchanged.
            this._Connection.InternalStartTransaction(Tables);
        }
        
        /// <summary>This overridable method will be called when the object is being destroyed, and can be used
		///  by your custom derived classes to add custom logic</summary>
		protected override void Dispose(bool Disposing)
        {
            // Disposing does not commit or roll back; it only forwards to the base class.
            base.Dispose(Disposing);
        }
        
        /// <summary>This public property returns the connection object that this transaction is associated with</summary>
        protected override DbConnection DbConnection
        {
            get
            {
                DbConnection result = this._Connection;
                return result;
            }
        }
        
        /// <summary>This public property always returns Serializable because TelriTia always uses serializable isolation</summary>
        public override IsolationLevel IsolationLevel
        {
            get
            {
                IsolationLevel result = IsolationLevel.Serializable;
                return result;
            }
        }
        
        /// <summary>This public method will commit all changes to tables made while the transaction is started</summary>
        public override void Commit()
        {
            // The flag selects the outcome. True keeps the changes; Rollback passes false to
            // discard them. Both calls go through the same connection the transaction was started
            // on.
            this._Connection.InternalEndTransaction(true);
        }
        
        /// <summary>This public method will roll back all changes to tables made while this transaction is started</summary>
        public override void Rollback()
        {
            this._Connection.InternalEndTransaction(false);
        }

        static EDBTransaction()
        {
            // This forces the class constructor of Units.main to run before this type is used, so
            // that unit's setup is done first. The same pattern appears in the two event argument
            // classes.
            RuntimeHelpers.RunClassConstructor(typeof(Units.main).TypeHandle);
        }

        #region Nested Types
        [System.CLSCompliant(false), ComVisible(false)]
        public class EDBTransactionClass : TDelphiClass
        {
            public static EDBTransactionClass Instance;
            public EDBTransactionClass()
            {
                // Records which type this class object describes and creates.
                this.FInstanceTypeHandle = typeof(EDBTransaction).TypeHandle;
            }
            static EDBTransactionClass()
            {
                // The single shared instance is created first. Then the described type's class
                // constructor is run, which in turn runs the one for Units.main.
                Instance = new EDBTransactionClass();
				RuntimeHelpers.RunClassConstructor(typeof(EDBTransaction).TypeHandle);
            }
            /// <summary>
            /// The Create overloads mirror the constructors one for one and return the new object
            /// as object. They are virtual so a derived class object can create a derived type.
            /// </summary>
            protected internal virtual object Create(EDBConnection Connection)
            {
                object result = new EDBTransaction(Connection);
                return result;
            }
            protected internal virtual object Create(EDBConnection Connection, IsolationLevel IsolationLevel)
            {
                object result = new EDBTransaction(Connection, IsolationLevel);
                return result;
            }
            /// <summary>
            /// As with the constructor, calling with no table names yields an empty array.
            /// </summary>
            protected internal virtual object Create(EDBConnection Connection, [In] params string[] Tables)
            {
                object result = new EDBTransaction(Connection, Tables);
                return result;
            }
        }

        #endregion Nested Types
    }

    /// <remarks>
    /// <para><b>(Evberel.TelriTia.Data.main.TEDBProgressEventArgs) EDBProgressEventArgs Class</b></para>
    /// <para>The event argument class used by operations that cause the OnProgress event to be triggered.  Info about the progress indicator can
    /// be obtained by looking at this object.  Setting the Continue flag to false in the OnProgress event asks the operation to stop.</para>
    /// </remarks>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.main")]
    public class EDBProgressEventArgs : EventArgs
    {
        internal int _PercentDone;
        internal bool _Continue;
        
        
        /// <summary>
        /// This constructor is used internally by TelriTia.  It is not meant to be called by TelriTia Application Developers.
        /// </summary>
        public EDBProgressEventArgs(int ProgressPercentDone)
        {
            // Continue starts as true, so an operation is asked to stop only when a handler sets
            // it to false.
            this._Continue = true;
            // The value is stored as given. It is not clamped to the range 0 to 100.
            this._PercentDone = ProgressPercentDone;
        }
        
        /// <summary>This public read-only property returns the progress indicator that you can use to inform a user about what the
		/// TelriTia Engine is percentage-wise through an operation</summary>				
		[Browsable(false)]
        public int PercentDone
        {
            get
            {
                int result = this._PercentDone;
                return result;
            }
        }
        
        /// <summary>
        /// This public property allows you to either enable to allow an operation that supports being stopped during the OnProgress event
        /// to continue (the default value) or disable to stop it.
        /// </summary>
        [Browsable(false)]
        public bool Continue
        {
            get
            {
                bool result = this._Continue;
                return result;
            }
            
            set
            {
                this._Continue = value;
            }
        }

        static EDBProgressEventArgs()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Units.main).TypeHandle);
        }

        #region Nested Types
        [System.CLSCompliant(false), ComVisible(false)]
        public class EDBProgressEventArgsClass : TDelphiClass
        {
            public static EDBProgressEventArgsClass Instance;
            public EDBProgressEventArgsClass()
            {
                this.FInstanceTypeHandle = typeof(EDBProgressEventArgs).TypeHandle;
            }
            static EDBProgressEventArgsClass()
            {
                // Same order as the transaction class: the shared instance first, then the
                // described type's class constructor.
                Instance = new EDBProgressEventArgsClass();
				RuntimeHelpers.RunClassConstructor(typeof(EDBProgressEventArgs).TypeHandle);
            }
            public virtual object Create(int ProgressPercentDone)
            {
                object result = new EDBProgressEventArgs(ProgressPercentDone);
                return result;
            }
        }

        #endregion Nested Types
    }

    /// <remarks>
    /// <para><b>(Evberel.TelriTia.Data.main.EDBMessageEventArgs) EDBMessageEventArgs Class</b></para>
    /// <para>The event parameter that is passed to methods that are hooked up to the OnMessage event.  This object contains a string
    /// property called Message that is the string contents of the message.</para>
    /// </remarks>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.main")]
    public class EDBMessageEventArgs : EventArgs
    {
        internal string _Message;
        
        
        /// <summary>
        /// This constructor is used internally by TelriTia.  It is not meant to be called by TelriTia Application Developers.
        /// </summary>
        public EDBMessageEventArgs([In] string Msg)
        {
            // The message is stored as given, so a null Msg reaches Message as null.
            this._Message = Msg;
        }
        
        /// <summary>
        /// A read only public property that contains the string contents of the message that was issued during the OnMessage event.
        /// </summary>
		[Browsable(false)]
        public string Message
        {
            get
            {
                string result = this._Message;
                return result;
            }
        }

        static EDBMessageEventArgs()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Units.main).TypeHandle);
        }
        
        #region Nested Types
        [System.CLSCompliant(false), ComVisible(false)]
        public class EDBMessageEventArgsClass : TDelphiClass
        {
            public static EDBMessageEventArgsClass Instance;
            public EDBMessageEventArgsClass()
            {
                this.FInstanceTypeHandle = typeof(EDBMessageEventArgs).TypeHandle;
            }
            static EDBMessageEventArgsClass()
            {
                // Same order as the other class objects: the shared instance first, then the
                // described type's class constructor.
                Instance = new EDBMessageEventArgsClass();
				RuntimeHelpers.RunClassConstructor(typeof(EDBMessageEventArgs).TypeHandle);
            }
            public virtual object Create([In] string Msg)
            {
                object result = new EDBMessageEventArgs(Msg);
                return result;
            }
        }

        #endregion Nested Types
    }

    /// <summary>
    /// Raised with the progress of a command or a remote procedure. Clearing E.Continue asks the
    /// operation to stop.
    /// </summary>
    public delegate void EDBProgressEvent(object Sender, EDBProgressEventArgs E);

    /// <summary>Raised for each status message that an operation sends.</summary>
    public delegate void EDBStatusMessageEvent(object Sender, EDBMessageEventArgs E);

    /// <summary>Raised for each log message that an operation sends.</summary>
    public delegate void EDBLogMessageEvent(object Sender, EDBMessageEventArgs E);
}
