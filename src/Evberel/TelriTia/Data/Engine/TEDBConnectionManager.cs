using System ;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	// 
	// <summary> Helps manage process level connection information. </summary>
	// 
	public class TEDBConnectionManager : TEDBHandleObject, IDisposable
	{
		#region Protected Internal Declarations
		// GetName 
		// 
		// <summary> Returns the connection name. </summary>
		internal string GetName()
		{
			string Result;


			// Values are stored in the attribute list, so they take effect at the next Connect,
			// not on an open session.
			Result = edbconnmgr.GetStringAttribute( FAttributes, "NAME", "NETProvider" );

			return( Result );
		}


		// SetName 
		// 
		// <summary> Sets the connection name. </summary>
		internal void SetName([In]string Value)
		{
			edbconnmgr.SetStringAttribute( FAttributes, "NAME", Value );
		}


		// GetDescription 
		// 
		// <summary> Returns the connection description. </summary>
		internal string GetDescription()
		{
			string Result;


			Result = edbconnmgr.GetStringAttribute( FAttributes, "DESCRIPTION", ".NET Data Provider Connection" );

			return( Result );
		}


		// SetDescription 
		// 
		// <summary> Sets the connection description. </summary>
		internal void SetDescription([In]string Value)
		{
			edbconnmgr.SetStringAttribute( FAttributes, "DESCRIPTION", Value );
		}


		// GetCharacterSet 
		// 
		// <summary> Returns the session's character set. </summary>
		internal int GetCharacterSet()
		{
			int Result;


			// -1 marks that no session exists, as opposed to any character set value.
			if( FSessionManager != null )
			{
				Result = FSessionManager.CharacterSet;
			}
			else
			{
				Result = -1;
			}
			return( Result );
		}


		// GetDefaultCollationName 
		// 
		// <summary> Returns the session's default collation name. </summary>
		internal string GetDefaultCollationName()
		{
			string Result;


			if( FSessionManager != null )
			{
				Result = FSessionManager.GetCollationName( 0 );
			}
			else
			{
				// UNI is returned as the default collation name when no session exists.
				Result = "UNI";
			}
			return( Result );
		}


		// GetConnectionType 
		// 
		// <summary> Returns the connection type. </summary>
		internal string GetConnectionType()
		{
			string Result;


			Result = edbconnmgr.GetStringAttribute( FAttributes, "TYPE", "LOCAL" );

			return( Result );
		}


		// SetConnectionType 
		// 
		// <summary> Sets the connection type. </summary>
		internal void SetConnectionType([In]string Value)
		{
			edbconnmgr.SetStringAttribute( FAttributes, "TYPE", Value );
		}


		// GetConnectionTimeout 
		// 
		// <summary> Returns the connection timeout. </summary>
		internal int GetConnectionTimeout()
		{
			int Result;


			// The default is 15 when CONNECTTIMEOUT is not set. Changing it does not affect a
			// session that is already open.
			Result = edbconnmgr.GetIntegerAttribute( FAttributes, "CONNECTTIMEOUT", 15 );

			return( Result );
		}


		// SetConnectionTimeout 
		// 
		// <summary> Sets the connection timeout. </summary>
		internal void SetConnectionTimeout(int Value)
		{
			edbconnmgr.SetIntegerAttribute( FAttributes, "CONNECTTIMEOUT", Value );
		}


		// SetCurrentDatabaseName 
		// 
		// <summary> Switches the connection to the specified database. </summary>
		internal void SetCurrentDatabaseName([In]string Value)
		{
			// Setting the same name again, compared without regard to case, does nothing, so the
			// database is not reopened.
			if( ! edbstring.SameString( Value, FCurrentDatabaseName ) )
			{
				// While disconnected only the name is stored; it is used by the next OpenDatabase.
				if( FState != TEDBConnectionState.csConnected )
				{
					FCurrentDatabaseName = Value;
				}
				else
				{
					// When connected, the open database is closed before the name changes and then
					// reopened under the new name. If the open fails, the new name is kept and no
					// database is open.
					CloseDatabase();

					FCurrentDatabaseName = Value;

					OpenDatabase();
				}
			}
		}


		// GetServerName 
		// 
		// <summary> Returns the remote server name. </summary>
		internal string GetServerName()
		{
			string Result;


			if( ( FSessionManager != null ) && ( FSessionManager is TEDBRemoteSessionManager ) )
			{
				Result = ( FSessionManager as TEDBRemoteSessionManager ).GetRemoteServerName();
			}
			else
			{
				Result = "";
			}
			return( Result );
		}


		// GetServerDescription 
		// 
		// <summary> Returns the remote server description. </summary>
		internal string GetServerDescription()
		{
			string Result;


			if( ( FSessionManager != null ) && ( FSessionManager is TEDBRemoteSessionManager ) )
			{
				Result = ( FSessionManager as TEDBRemoteSessionManager ).GetRemoteServerDescription();
			}
			else
			{
				Result = "";
			}
			return( Result );
		}


		// GetServerVersion 
		// 
		// <summary> Returns the remote server version. </summary>
		internal string GetServerVersion()
		{
			string Result;
			TEDBRemoteSessionManager LSessionManager;


			if( ( FSessionManager != null ) && ( FSessionManager is TEDBRemoteSessionManager ) )
			{
				LSessionManager = FSessionManager as TEDBRemoteSessionManager;

				// The engine version is formatted with no decimals, then padded to two places
				// after a "." before the build number is appended.
				Result = edbstring.FormatString( "%s Build %s", new string [] {
				                                                 edbstring.PadDecimal( edbstring.DecimalToSQLStr( LSessionManager.ServerEngineVersion, 0 ), 2, "." ),
				                                                 edbstring.IntToString( LSessionManager.ServerEngineBuild ) });
			}
			else
			{
				Result = "";
			}
			return( Result );
		}


		// GetServerDateTime 
		// 
		// <summary> Returns the remote server date time. </summary>
		internal TDateTime GetServerDateTime()
		{
			TDateTime Result;
			TEDBRemoteSessionManager LSessionManager;


			if( ( FSessionManager != null ) && ( FSessionManager is TEDBRemoteSessionManager ) )
			{
				LSessionManager = FSessionManager as TEDBRemoteSessionManager;
				Result = LSessionManager.GetRemoteDateTime();
			}
			else
			{
				// Local or missing sessions report a zero date time rather than raising an error.
				Result = (TDateTime) 0;
			}
			return( Result );
		}


		// GetServerUTCDateTime 
		// 
		// <summary> Returns the remote server UTC date time. </summary>
		internal TDateTime GetServerUTCDateTime()
		{
			TDateTime Result;
			TEDBRemoteSessionManager LSessionManager;


			if( ( FSessionManager != null ) && ( FSessionManager is TEDBRemoteSessionManager ) )
			{
				LSessionManager = FSessionManager as TEDBRemoteSessionManager;
				Result = LSessionManager.GetRemoteUTCDateTime();
			}
			else
			{
				Result = (TDateTime) 0;
			}
			return( Result );
		}


		// GetSessionID 
		// 
		// <summary> Returns the current session ID. </summary>
		internal int GetSessionID()
		{
			int Result;


			if( FSessionManager != null )
			{
				if( FSessionManager is TEDBLocalSessionManager )
				{
					Result = ( FSessionManager as TEDBLocalSessionManager ).Handle;
				}
				else
				{
					if( FSessionManager is TEDBRemoteSessionManager )
					{
						Result = ( FSessionManager as TEDBRemoteSessionManager ).ServerHandle;
					}
					else
					{
						// A session that is neither local nor remote, or no session at all,
						// reports an ID of 0.
						Result = 0;
					}
				}
			}
			else
			{
				Result = 0;
			}
			return( Result );
		}


		// GetCurrentUserName 
		// 
		// <summary> Returns the current user name. </summary>
		internal string GetCurrentUserName()
		{
			string Result;


			if( FSessionManager != null )
			{
				Result = FSessionManager.CurrentUserName;
			}
			else
			{
				Result = "";
			}
			return( Result );
		}


		// SetAutoCommit 
		// 
		// <summary> Sets the auto commit setting. </summary>
		internal void SetAutoCommit(bool Value)
		{
			// The commit runs only when the value actually changes, and only while connected with
			// a transaction in progress.
			if( Value != FAutoCommit )
			{
				FAutoCommit = Value;

				if( ( FState == TEDBConnectionState.csConnected ) && FInTransaction )
				{
					FDatabaseManager.Commit( true, false );

					FInTransaction = false;
				}
			}
		}
		#endregion

		#region Protected Internal Properties
		#endregion

		#region Protected Internal Methods
		// ODBCVersion 
		// 
		// <summary> Sets/Returns the ODBC Version </summary>
		protected internal int ODBCVersion
		{
			get
			{
				int Result = FODBCVersion;

				return( Result );
			}
			set
			{
				FODBCVersion = value;
			}
		}


		// DoHandledLogin 
		// 
		// <summary> Invoked during the login process to request login credentials if required form the host application. </summary>
		protected internal virtual void DoHandledLogin(ref bool Handled, ref string UserName, ref string Password, ref bool Continue)
		{
			// The default implementation declines to handle the login and stops it; override this
			// to supply credentials.
			Handled = false;
			Continue = false;
		}


		// DoRemoteTimeout 
		// 
		// <summary> Invoked when remote session timeouts occur </summary>
		protected internal virtual void DoRemoteTimeout(ref bool StayConnected)
		{
			// By default a remote timeout disconnects the session.
			StayConnected = false;
		}


		// DoHandledRemoteReconnect 
		// 
		// <summary> Invoked when remote session reconnects are attempted </summary>
		protected internal virtual void DoHandledRemoteReconnect(ref bool Handled, ref bool Continue, ref bool StopAsking)
		{
			// By default reconnect attempts are neither handled nor continued.
			Handled = false;
			Continue = false;
		}


		// DoRemoteSendProgress 
		// 
		// <summary> Invoked during sending of data to the remote server </summary>
		protected internal virtual void DoRemoteSendProgress(int NumBytes, int PercentDone)
		{
		}


		// DoRemoteReceiveProgress 
		// 
		// <summary> Invoked during receiving of data from the remote server </summary>
		protected internal virtual void DoRemoteReceiveProgress(int NumBytes, int PercentDone)
		{
		}


		// DoRemoteTrace 
		// 
		// <summary> Invoked when tracing remote communications traffic </summary>
		protected internal virtual void DoRemoteTrace(TEDBCommsTrace Trace)
		{
		}
		#endregion

		#region Constructors
		// Class reference of the connection manager; the provider's connection manager derives its
		// own from it.
		[CLSCompliant(false), ComVisible(false)]
		public class rq : TEDBHandleObject.jd
		{
			public static rq aod;

			public rq()
			{
				FInstanceTypeHandle = typeof(TEDBConnectionManager).TypeHandle;
				FClassParent = TEDBHandleObject.jd.afr;
			}

			static rq()
			{
				aod = new rq();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBConnectionManager).TypeHandle);
			}
		}

		// Create 
		// 
		// <summary> Initializes the object. </summary>
		public TEDBConnectionManager()
		{
			// A new object starts in the allocated state with an empty attribute list, so Connect
			// can be called at once.
			FState = TEDBConnectionState.csAllocated;

			FCurrentDatabaseName = "";

			FAttributes = new TEDBStringsList( );

			FReadOnly = false;
		}
		#endregion

		#region Destructors
		// Destroy 
		// 
		// <summary> Cleans up the object. </summary>
		public virtual void Dispose()
		{
			if( ! Disposed_ )
			{
				// Disconnect runs before the attributes are freed, and the Disposed_ flag makes a
				// second Dispose call do nothing.
				Disconnect();

				object tmpFAttributes = FAttributes; edbcommon.FreeAndNil( ref tmpFAttributes ); FAttributes = tmpFAttributes as TEDBStringsList;

				Disposed_ = true;
			}
		}
		#endregion

		#region Internal Declarations - Backing variables
		internal TEDBSessionManager FSessionManager;
		internal TEDBDatabaseManager FDatabaseManager;
		internal TEDBStringsList FAttributes;
		internal bool FReadOnly;
		internal string FCurrentDatabaseName;
		internal TEDBConnectionState FState;
		internal bool FAutoCommit;
		internal bool FInTransaction;
		internal int FODBCVersion;
		protected internal bool Disposed_;
		#endregion

		#region Public Properties
		// SessionManager 
		// 
		// <summary> Returns the JET style session manager. </summary>
		[Browsable( false )]
		public TEDBSessionManager SessionManager
		{
			get
			{
				TEDBSessionManager Result = FSessionManager;
				return( Result );
			}
		}


		// DatabaseManager 
		// 
		// <summary> Returns the ADBMS style session manager. </summary>
		[Browsable( false )]
		public TEDBDatabaseManager DatabaseManager
		{
			get
			{
				TEDBDatabaseManager Result = FDatabaseManager;
				return( Result );
			}
		}


		// Attributes 
		// 
		// <summary> Returns the connection attributes. </summary>
		[Browsable( false )]
		public TEDBStringsList Attributes
		{
			get
			{
				TEDBStringsList Result = FAttributes;
				return( Result );
			}
		}


		// ReadOnly 
		// 
		// <summary> Sets/Returns the readonly setting. </summary>
		[Browsable( false )]
		public bool ReadOnly
		{
			get
			{
				bool Result =FReadOnly;

				return( Result );
			}
			set
			{
				FReadOnly = value;
			}
		}


		// Name 
		// 
		// <summary> Sets/Returns the connection name. </summary>
		[Browsable( false )]
		public string Name
		{
			get
			{
				string Result = GetName();

				return( Result );
			}
			[param: In]
			set
			{
				SetName( value );
			}
		}


		// Description 
		// 
		// <summary> Sets/Returns the connection description. </summary>
		[Browsable( false )]
		public string Description
		{
			get
			{
				string Result = GetDescription();

				return( Result );
			}
			[param: In]
			set
			{
				SetDescription( value );
			}
		}


		// CharacterSet 
		// 
		// <summary> Returns the current session character set. </summary>
		[Browsable( false )]
		public int CharacterSet
		{
			get
			{
				int Result = GetCharacterSet();

				return( Result );
			}
		}


		// DefaultCollationName 
		// 
		// <summary> Returns the default session collation name. </summary>
		[Browsable( false )]
		public string DefaultCollationName
		{
			get
			{
				string Result = GetDefaultCollationName();

				return( Result );
			}
		}


		// ConnectionType 
		// 
		// <summary> Sets/Returns the connection type. </summary>
		[Browsable( false )]
		public string ConnectionType
		{
			get
			{
				string Result = GetConnectionType();

				return( Result );
			}
			[param: In]
			set
			{
				SetConnectionType( value );
			}
		}


		// ConnectionTimeout 
		// 
		// <summary> Sets/Returns the connection timeout. </summary>
		[Browsable( false )]
		public int ConnectionTimeout
		{
			get
			{
				int Result = GetConnectionTimeout();

				return( Result );
			}
			set
			{
				SetConnectionTimeout( value );
			}
		}


		// CurrentDatabaseName 
		// 
		// <summary> Sets/Returns the current database. </summary>
		[Browsable( false )]
		public string CurrentDatabaseName
		{
			get
			{
				string Result = FCurrentDatabaseName;

				return( Result );
			}
			[param: In]
			set
			{
				SetCurrentDatabaseName( value );
			}
		}


		// ServerName 
		// 
		// <summary> Returns the connected server name. </summary>
		[Browsable( false )]
		public string ServerName
		{
			get
			{
				string Result = GetServerName();

				return( Result );
			}
		}


		// ServerDescription 
		// 
		// <summary> Returns the connected server description. </summary>
		[Browsable( false )]
		public string ServerDescription
		{
			get
			{
				string Result = GetServerDescription();

				return( Result );
			}
		}


		// ServerVersion 
		// 
		// <summary> Returns the connected server version. </summary>
		[Browsable( false )]
		public string ServerVersion
		{
			get
			{
				string Result = GetServerVersion();

				return( Result );
			}
		}


		// ServerDateTime 
		// 
		// <summary> Returns the connected server date time. </summary>
		[Browsable( false )]
		public TDateTime ServerDateTime
		{
			get
			{
				TDateTime Result = GetServerDateTime();

				return( Result );
			}
		}


		// ServerUTCDateTime 
		// 
		// <summary> Returns the connected server UTC date time. </summary>
		[Browsable( false )]
		public TDateTime ServerUTCDateTime
		{
			get
			{
				TDateTime Result = GetServerUTCDateTime();

				return( Result );
			}
		}


		// SessionID 
		// 
		// <summary> Returns the session ID to handle session operations in the engine. </summary>
		[Browsable( false )]
		public int SessionID
		{
			get
			{
				int Result = GetSessionID();

				return( Result );
			}
		}


		// CurrentUserName 
		// 
		// <summary> Returns the current user name - may be zero length string for unauthenticated users </summary>
		[Browsable( false )]
		public string CurrentUserName
		{
			get
			{
				string Result = GetCurrentUserName();

				return( Result );
			}
		}


		// State 
		// 
		// <summary> Returns the connection state </summary>
		[Browsable( false )]
		public TEDBConnectionState State
		{
			get
			{
				TEDBConnectionState Result =FState;

				return( Result );
			}
		}


		// AutoCommit 
		// 
		// <summary> Sets/Returns the auto commit setting. </summary>
		[Browsable( false )]
		public bool AutoCommit
		{
			get
			{
				bool Result = FAutoCommit;

				return( Result );
			}
			set
			{
				SetAutoCommit( value );
			}
		}


		// InTransaction 
		// 
		// <summary> Returns whether a transaction is in progress. </summary>
		[Browsable( false )]
		public bool InTransaction
		{
			get
			{
				bool Result = FInTransaction;

				return( Result );
			}
		}
		#endregion

		#region Public Methods
		// Connect 
		// 
		// <summary> Connects to the engine and opens any required databases. </summary>
		public virtual void Connect()
		{
			TEDBRemoteSessionManager LRemoteSessionManager;
			TEDBLocalSessionEngineManagerSettings LLocalSessionManagerSettings;
			TEDBSessionManager LSessionManager;
			int LIndex;
			string[] LCategories = null;
			int LLogCategories;


			// Connect does nothing unless the object is in the allocated state, so calling it on
			// an open connection has no effect.
			if( FState == TEDBConnectionState.csAllocated )
			{
				// Only a TYPE of REMOTE (ignoring case) creates a remote session; any other value,
				// including a missing one, creates a mixed session.
				if( edbstring.SameString( edbconnmgr.GetStringAttribute( FAttributes, "TYPE", "LOCAL" ), "REMOTE" ) )
				{
					FSessionManager = new TEDBRemoteSessionManager( edbconnmgr.EngineManager, false );
				}
				else
				{
					FSessionManager = new TEDBMixedSessionManager( edbconnmgr.EngineManager, false, true );
				}
				try
				{
					if( FSessionManager is TEDBRemoteSessionManager )
					{
						LRemoteSessionManager = FSessionManager as TEDBRemoteSessionManager;

						// Any CHARSET value other than UNICODE selects ANSI.
						if( edbstring.SameString( edbconnmgr.GetStringAttribute( FAttributes, "CHARSET", "UNICODE" ), "UNICODE" ) )
						{
							LRemoteSessionManager.Settings.CharacterSet =  TEDBCharacterSet.csUnicode;
						}
						else
						{
							LRemoteSessionManager.Settings.CharacterSet =  TEDBCharacterSet.csAnsi;
						}
						// Each attribute falls back to the session manager's own current value, so
						// an attribute that is not set leaves that default in place.
						LRemoteSessionManager.Host = edbconnmgr.GetStringAttribute( FAttributes, "HOST", LRemoteSessionManager.Host );
						LRemoteSessionManager.Address = edbconnmgr.GetStringAttribute( FAttributes, "ADDRESS", LRemoteSessionManager.Address );
						LRemoteSessionManager.Port = edbconnmgr.GetIntegerAttribute( FAttributes, "PORT", LRemoteSessionManager.Port );
						LRemoteSessionManager.Service = edbconnmgr.GetStringAttribute( FAttributes, "SERVICE", LRemoteSessionManager.Service );
						LRemoteSessionManager.ConnectionTimeout = edbconnmgr.GetIntegerAttribute( FAttributes, "CONNECTTIMEOUT", LRemoteSessionManager.ConnectionTimeout );
						LRemoteSessionManager.Ping = edbconnmgr.GetBooleanAttribute( FAttributes, "PING", LRemoteSessionManager.Ping );
						LRemoteSessionManager.PingInterval = edbconnmgr.GetIntegerAttribute( FAttributes, "PINGINTERVAL", LRemoteSessionManager.PingInterval );
						LRemoteSessionManager.Timeout = edbconnmgr.GetIntegerAttribute( FAttributes, "TIMEOUT", LRemoteSessionManager.Timeout );
						LRemoteSessionManager.Settings.Signature = edbconnmgr.GetStringAttribute( FAttributes, "SIGNATURE", LRemoteSessionManager.Settings.Signature );
						LRemoteSessionManager.Encrypted = edbconnmgr.GetBooleanAttribute( FAttributes, "ENCRYPTED", LRemoteSessionManager.Encrypted );
						LRemoteSessionManager.Settings.CommsEncryptionPassword = edbconnmgr.GetStringAttribute( FAttributes, "ENCRYPTSRVPWD", LRemoteSessionManager.Settings.CommsEncryptionPassword );
						LRemoteSessionManager.Compression = edbconnmgr.GetIntegerAttribute( FAttributes, "COMPRESSION", LRemoteSessionManager.Compression );
						LRemoteSessionManager.Tracing = edbconnmgr.GetBooleanAttribute( FAttributes, "TRACE", LRemoteSessionManager.Tracing );
						// The remote events are routed to the virtual Do* methods, so a subclass
						// can handle them by overriding those methods.
						LRemoteSessionManager.set_OnSendProgress(new TEDBRemoteSessionProgressEvent( DoRemoteSendProgress ));
						LRemoteSessionManager.set_OnReceiveProgress(new TEDBRemoteSessionProgressEvent( DoRemoteReceiveProgress ));
						LRemoteSessionManager.set_OnTrace(new TEDBCommsTraceEvent( DoRemoteTrace ));
						LRemoteSessionManager.set_OnTimeout(new TEDBRemoteSessionTimeoutEvent( DoRemoteTimeout ));
						LRemoteSessionManager.set_OnReconnect(new TEDBHandledRemoteSessionReconnectEvent( DoHandledRemoteReconnect ));
					}
					else
					{
						if( FSessionManager is TEDBMixedSessionManager )
						{
							LLocalSessionManagerSettings = ( FSessionManager as TEDBMixedSessionManager ).Settings;

							if( edbstring.SameString( edbconnmgr.GetStringAttribute( FAttributes, "CHARSET", "UNICODE" ), "UNICODE" ) )
							{
								LLocalSessionManagerSettings.CharacterSet =  TEDBCharacterSet.csUnicode;
							}
							else
							{
								LLocalSessionManagerSettings.CharacterSet =  TEDBCharacterSet.csAnsi;
							}
							LLocalSessionManagerSettings.ConfigMemory = edbconnmgr.GetBooleanAttribute( FAttributes, "CONFIGMEMORY", LLocalSessionManagerSettings.ConfigMemory );
							LLocalSessionManagerSettings.ConfigPath = edbconnmgr.GetStringAttribute( FAttributes, "CONFIGPATH", LLocalSessionManagerSettings.ConfigPath );
							LLocalSessionManagerSettings.TempTablesPath = edbconnmgr.GetStringAttribute( FAttributes, "TEMPPATH", LLocalSessionManagerSettings.TempTablesPath );
							LLocalSessionManagerSettings.LargeFileSupport = edbconnmgr.GetBooleanAttribute( FAttributes, "LARGEFILES", LLocalSessionManagerSettings.LargeFileSupport );
							LLocalSessionManagerSettings.StandardNullBehavior = edbconnmgr.GetBooleanAttribute( FAttributes, "STANDARDNULL", LLocalSessionManagerSettings.StandardNullBehavior );
							LLocalSessionManagerSettings.ShowCatalogInfo = edbconnmgr.GetBooleanAttribute( FAttributes, "CATALOGINFO", LLocalSessionManagerSettings.ShowCatalogInfo );
							LLocalSessionManagerSettings.CacheModuleDLLs = edbconnmgr.GetBooleanAttribute( FAttributes, "CACHEMODULES", LLocalSessionManagerSettings.CacheModuleDLLs );
							LLocalSessionManagerSettings.ConfigName = edbconnmgr.GetStringAttribute( FAttributes, "CONFIGNAME", LLocalSessionManagerSettings.ConfigName );
							LLocalSessionManagerSettings.ConfigExtension = edbconnmgr.GetStringAttribute( FAttributes, "CONFIGEXT", LLocalSessionManagerSettings.ConfigExtension );
							LLocalSessionManagerSettings.LockExtension = edbconnmgr.GetStringAttribute( FAttributes, "LOCKEXT", LLocalSessionManagerSettings.LockExtension );
							LLocalSessionManagerSettings.LogExtension = edbconnmgr.GetStringAttribute( FAttributes, "LOGEXT", LLocalSessionManagerSettings.LogExtension );
							LLocalSessionManagerSettings.MaximumLogFileSize = edbconnmgr.GetIntegerAttribute( FAttributes, "MAXLOGSIZE", LLocalSessionManagerSettings.MaximumLogFileSize );
							// LOGCATS is a comma-separated list such as "INFO,ERROR". Matching
							// ignores case, and unknown entries are skipped without an error, so a
							// list of only unknown names gives an empty category set.
							edbstring.StringToStringsArray( edbconnmgr.GetStringAttribute( FAttributes, "LOGCATS", "INFO,WARN,ERROR" ), ref LCategories, "," );
							// Categories are accumulated from zero, so the default categories of
							// the settings object are replaced rather than extended.
							LLogCategories = 0;

							for (LIndex = 0; LIndex <= ( LCategories != null ? LCategories.Length : 0 ) - 1; ++LIndex)
							{
								if( edbstring.SameString( LCategories[LIndex], "INFO" ) )
								{
									edbenginemgr.SetCategory( ref LLogCategories, TEDBLogCategory.lcInfo );
								}
								else
								{
									if( edbstring.SameString( LCategories[LIndex], "WARN" ) )
									{
										edbenginemgr.SetCategory( ref LLogCategories, TEDBLogCategory.lcWarning );
									}
									else
									{
										if( edbstring.SameString( LCategories[LIndex], "ERROR" ) )
										{
											edbenginemgr.SetCategory( ref LLogCategories, TEDBLogCategory.lcError );
										}
									}
								}
							}
							LLocalSessionManagerSettings.LogCategories = LLogCategories;
							LLocalSessionManagerSettings.CatalogName = edbconnmgr.GetStringAttribute( FAttributes, "CATALOGNAME", LLocalSessionManagerSettings.CatalogName );
							LLocalSessionManagerSettings.CatalogExtension = edbconnmgr.GetStringAttribute( FAttributes, "CATALOGEXT", LLocalSessionManagerSettings.CatalogExtension );
							LLocalSessionManagerSettings.BackupExtension = edbconnmgr.GetStringAttribute( FAttributes, "BACKUPEXT", LLocalSessionManagerSettings.BackupExtension );
							LLocalSessionManagerSettings.UpdateExtension = edbconnmgr.GetStringAttribute( FAttributes, "UPDATEEXT", LLocalSessionManagerSettings.UpdateExtension );
							LLocalSessionManagerSettings.RowExtension = edbconnmgr.GetStringAttribute( FAttributes, "TABLEEXT", LLocalSessionManagerSettings.RowExtension );
							LLocalSessionManagerSettings.IndexExtension = edbconnmgr.GetStringAttribute( FAttributes, "INDEXEXT", LLocalSessionManagerSettings.IndexExtension );
							LLocalSessionManagerSettings.BlobExtension = edbconnmgr.GetStringAttribute( FAttributes, "BLOBEXT", LLocalSessionManagerSettings.BlobExtension );
							LLocalSessionManagerSettings.PublishExtension = edbconnmgr.GetStringAttribute( FAttributes, "PUBLISHEXT", LLocalSessionManagerSettings.PublishExtension );
							LLocalSessionManagerSettings.Signature = edbconnmgr.GetStringAttribute( FAttributes, "SIGNATURE", LLocalSessionManagerSettings.Signature );
							LLocalSessionManagerSettings.EncryptionPassword = edbconnmgr.GetStringAttribute( FAttributes, "ENCRYPTPWD", LLocalSessionManagerSettings.EncryptionPassword );
							// Local sessions reuse the file encryption password for communications
							// encryption; no separate attribute for it is read on this path.
							LLocalSessionManagerSettings.CommsEncryptionPassword = LLocalSessionManagerSettings.EncryptionPassword;
						}
					}
					// Settings from this point on are shared by remote and local sessions.
					LSessionManager = FSessionManager;

					// Any ROWLOCKPROTOCOL value other than PESSIMISTIC, including a misspelt one,
					// selects optimistic locking.
					if( edbstring.SameString( edbconnmgr.GetStringAttribute( FAttributes, "ROWLOCKPROTOCOL", "PESSIMISTIC" ), "PESSIMISTIC" ) )
					{
						LSessionManager.RowLockProtocol = TEDBRowLockProtocol.rpPessimistic;
					}
					else
					{
						LSessionManager.RowLockProtocol = TEDBRowLockProtocol.rpOptimistic;
					}
					LSessionManager.RowLockRetries = edbconnmgr.GetIntegerAttribute( FAttributes, "ROWLOCKRETRIES", LSessionManager.RowLockRetries );
					LSessionManager.RowLockWait = edbconnmgr.GetIntegerAttribute( FAttributes, "ROWLOCKWAIT", LSessionManager.RowLockWait );
					// These three settings fall back to false rather than to the session manager's
					// current values, so an attribute left out always turns the feature off.
					LSessionManager.DetectRowChanges = edbconnmgr.GetBooleanAttribute( FAttributes, "DETECTROWCHANGES", false );
					LSessionManager.FlushWrites = edbconnmgr.GetBooleanAttribute( FAttributes, "FLUSHWRITES", false );
					LSessionManager.KeepTablesOpen = edbconnmgr.GetBooleanAttribute( FAttributes, "KEEPTABLESOPEN", false );
					// The session is identified to the engine as the computer name and process ID,
					// for example "WS01:4120", followed by this connection's name and description.
					LSessionManager.Open( ( edbconnmgr.EngineManager.Environment.ComputerName + ":" + edbstring.IntToString( edbconnmgr.EngineManager.Environment.ProcessID ) ), Name, Description );
					// The login handler is attached after Open and before Login, so the host
					// application can be asked for credentials during the login.
					LSessionManager.set_OnLogin(new TEDBHandledLoginEvent( DoHandledLogin ));
					// UID and PWD default to empty strings when they are absent from the
					// attributes.
					LSessionManager.Login( edbconnmgr.GetStringAttribute( FAttributes, "UID", "" ), edbconnmgr.GetStringAttribute( FAttributes, "PWD", "" ) );
					FReadOnly = edbconnmgr.GetBooleanAttribute( FAttributes, "READONLY", false );
					// Only the name is recorded here; no database is opened until OpenDatabase is
					// called. Without a DATABASE the session works in the configuration database.
					FCurrentDatabaseName = edbconnmgr.GetStringAttribute( FAttributes, "DATABASE", "Configuration" );
					// The state changes to connected only after login succeeds, so a failed login
					// never leaves the object marked as connected.
					FState = TEDBConnectionState.csConnected;
				}
				catch
				{
					// Any failure while configuring, opening or logging in tears the half-built
					// session down, so the object returns to the allocated state and Connect can
					// be called again; the original exception is then rethrown unchanged.
					Disconnect();
					throw;
				}
			}
		}


		// Disconnect 
		// 
		// <summary> Disconnects from the engine. </summary>
		public virtual void Disconnect()
		{
			TEDBSessionManager LSessionManager;


			if( FState == TEDBConnectionState.csConnected )
			{
				CloseDatabase();

				LSessionManager = FSessionManager;

				LSessionManager.Logout();

				LSessionManager.Close();
			}
			// The session manager is freed and set to null whether or not the connection was open,
			// so this also cleans up after a Connect that failed before reaching the connected
			// state.
			object tmpFSessionManager = FSessionManager; edbcommon.FreeAndNil( ref tmpFSessionManager ); FSessionManager = tmpFSessionManager as TEDBSessionManager;

			FState = TEDBConnectionState.csAllocated;
		}


		// OpenDatabase 
		// 
		// <summary> Opens the current database. </summary>
		public virtual void OpenDatabase()
		{
			// Calling this again while a database is open does nothing. It requires a session, so
			// it must follow a successful Connect.
			if( FDatabaseManager == null )
			{
				// The database is opened with a shared lock.
				FDatabaseManager = FSessionManager.OpenDatabase( FCurrentDatabaseName, TEDBLockType.ltShared );
			}
		}


		// CloseDatabase 
		// 
		// <summary> Closes the current database. </summary>
		public virtual void CloseDatabase()
		{
			if( FDatabaseManager != null )
			{
				// The manager is passed by reference so the session can clear the field once the
				// database is closed.
				FSessionManager.CloseDatabase( ref FDatabaseManager );
			}
		}


		// StartTransaction 
		// 
		// <summary> Starts a transaction, locking tables in the database for update. </summary>
		public virtual void StartTransaction([In]string[] TableNames)
		{
			// Without an open database no transaction is started and InTransaction stays false.
			if( FDatabaseManager != null )
			{
				// -1 is passed as the wait argument of the engine call.
				FDatabaseManager.StartTransaction( TableNames, -1 );

				FInTransaction = true;
			}
		}


		// Commit 
		// 
		// <summary> Commits the current transaction. </summary>
		public virtual void Commit([DefaultParameterValue(true)]bool ForceFlush)
		{
			if( FDatabaseManager != null )
			{
				FDatabaseManager.Commit( ForceFlush, false );
			}
			// The flag is cleared even when there is no open database, so the object never reports
			// a transaction it cannot commit.
			FInTransaction = false;
		}


		// Rollback 
		// 
		// <summary> Rolls back the current transaction. </summary>
		public virtual void Rollback()
		{
			if( FDatabaseManager != null )
			{
				FDatabaseManager.Rollback();
			}
			// The flag is cleared even when there is no open database to roll back.
			FInTransaction = false;
		}
		#endregion
	}
}
