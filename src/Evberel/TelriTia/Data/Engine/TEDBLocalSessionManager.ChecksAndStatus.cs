/*
 * Guards and status reporting for the local session manager. Each Check method tests one condition
 * and calls the matching error method only when the test fails. The condition comes from the
 * configuration (FConfig), the current user (FCurrentUser), the session's Opened flag or a
 * privileged object. ReadOnlyError, OpenError, ModuleError and PrivilegeError always throw an
 * EEDBException with a numeric code and a message built by edbstring.FormatString. HandleException
 * does not rethrow: it writes an exception to LogEvent. Each Status method maps a
 * TEDBCommandManager.StatusStages value to at most one StatusMessage call, and any other Stage
 * value sends nothing.
 */
namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	///  The EDB local session manager.
	/// </summary>
	public partial class TEDBLocalSessionManager : TEDBEngineSessionManager
	{
		/// <summary>
		///  Checks administrator privileges.
		/// </summary>
		protected internal void CheckAdministrator(string OperationName)
		{
			// Whether the user is an administrator is decided by the configuration for the user
			// held in FCurrentUser. Only when that test fails is AdministratorError reached, so
			// the caller passes the operation name it wants shown in the error.
			if (!FConfig.IsAdministrator(FCurrentUser))
			{
				// AdministratorError gets only the operation name. The user and the configuration
				// are not passed, so any detail about them in the error has to come from that
				// method itself.
				AdministratorError(OperationName);
			}
		}

		/// <summary>
		///  Raises a read only error.
		/// </summary>
		protected internal virtual void ReadOnlyError(string OperationName)
		{
			// Throws with code 403 on every call. The three %s slots take, in order, the
			// configuration's TypeName, its Name and the operation. For example "database",
			// "Sales" and "Create Table" give "The database Sales is read-only and this operation
			// cannot be performed (Create Table)". Because the method is virtual, a derived class
			// can replace it, and CheckNotReadOnly then stops the caller only if the override
			// throws.
			throw new Evberel.TelriTia.Data.Engine.EEDBException(403, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s is read-only and this operation cannot be performed (%s)", new string[] {FConfig.TypeName, FConfig.Name, OperationName}));
		}

		/// <summary>
		///  Checks the configuration a not read only.
		/// </summary>
		protected internal void CheckNotReadOnly(string OperationName)
		{
			// ReadOnly is read from FConfig on each call rather than cached, so a change to the
			// flag affects the next check. Nothing happens when the flag is false.
			if (FConfig.ReadOnly)
			{
				ReadOnlyError(OperationName);
			}
		}

		/// <summary>
		///  Raises an open error.
		/// </summary>
		protected internal void OpenError(string OperationName)
		{
			// Unlike ReadOnlyError, the first slot is the literal "session" and the second is this
			// manager's own Name, so the message describes the session rather than the
			// configuration. Code 408 is thrown on every call.
			throw new Evberel.TelriTia.Data.Engine.EEDBException(408, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s cannot be open when performing this operation (%s)", new string[] {"session", Name, OperationName}));
		}

		/// <summary>
		///  Checks that the session is not opened.
		/// </summary>
		protected internal void CheckNotOpened(string OperationName)
		{
			// Raises only while Opened is true, so an operation guarded by this runs only on a
			// session that is not open. The check holds at the moment of the call and does not
			// keep the session closed afterwards.
			if (Opened)
			{
				OpenError(OperationName);
			}
		}

		/// <summary>
		///  Raises a module error.
		/// </summary>
		protected internal void ModuleError(Evberel.TelriTia.Data.Engine.TEDBModule Module, string Msg)
		{
			// Throws code 202 with the module's TypeName and Name and with Msg as the bracketed
			// detail. Module must not be null, because both of its properties are read while the
			// message is built, before the throw.
			throw new Evberel.TelriTia.Data.Engine.EEDBException(202, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new string[] {Module.TypeName, Module.Name, Msg}));
		}

		/// <summary>
		///  Raises a privilege error.
		/// </summary>
		protected internal virtual void PrivilegeError(string OperationName)
		{
			// The message names only the operation, not the user, the object or the privilege, so
			// any of those a caller wants shown must be placed in OperationName. Being virtual
			// like ReadOnlyError, an override decides whether CheckPrivilege actually stops the
			// caller.
			throw new Evberel.TelriTia.Data.Engine.EEDBException(503, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The current user does not have the proper privileges to perform this operation (%s)", new string[] {OperationName}));
		}

		/// <summary>
		///  Checks the privileges.
		/// </summary>
		protected internal void CheckPrivilege(Evberel.TelriTia.Data.Engine.TEDBPrivilegedConfigObject PrivilegedObject, int PrivilegeToCheck, string OperationName)
		{
			// The privilege test is delegated to the object itself, with the current user and the
			// privilege value passed through unchanged. PrivilegedObject must not be null. The
			// privilege value never reaches the error message.
			if (!PrivilegedObject.CheckPrivilege(FCurrentUser, PrivilegeToCheck))
			{
				PrivilegeError(OperationName);
			}
		}

		/// <summary>
		///  Handles an exception raized by the engine/session manager.
		/// </summary>
		protected internal void HandleException(System.Exception E, int FunctionCode)
		{
			// Logs an exception and never rethrows it, so the caller decides whether to propagate
			// it. E must not be null: a null value fails the type test, and the else branch then
			// reads its Message.
			if (E is Evberel.TelriTia.Data.Engine.EEDBException)
			{
				// The as-cast cannot yield null here because the is-test above has already passed,
				// so LocalE is used without a null check.
				Evberel.TelriTia.Data.Engine.EEDBException LocalE = E as Evberel.TelriTia.Data.Engine.EEDBException;
				// Engine exceptions with code 1005 are dropped without a log entry. Every other
				// engine code is logged with its own code and ErrorMsg. For example ErrorCode 503
				// from PrivilegeError is logged as LogEvent(2, FunctionCode, 503, that message
				// text).
				if (LocalE.ErrorCode != 1005)
				{
					LogEvent(2, FunctionCode, LocalE.ErrorCode, LocalE.ErrorMsg);
				}
			}
			else
			{
				// Exceptions of any other type have no ErrorCode, so the fixed code 9999 is logged
				// together with the exception's Message. The first argument 2 and FunctionCode are
				// the same as on the engine path.
				LogEvent(2, FunctionCode, 9999, E.Message);
			}			
		}

		/// <summary>
		///  Generates an execute status.
		/// </summary>
		protected internal void ExecuteStatus(int Stage, Evberel.TelriTia.Data.Engine.TEDBCompiledExpr ExprObject, bool ShowTime = false, uint ElapsedTime = 0, bool ShowRowCount = false, int AffectedRowCount = 0)
		{
			// ElapsedTime is divided by 1000 and reported as seconds. Dividing by a double keeps
			// the fraction: 2500 gives 2.5, where integer division would give 2. The value is
			// computed for every stage but used only when ShowTime is true.
			double FloatTime = ElapsedTime / 1000d;
			// Stage is compared with the integer values of StatusStages. A value that matches none
			// of the three cases leaves the switch without sending any message.
			switch (Stage)
			{
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
				{
					// The begin message uses only the expression's TypeName. The time and
					// row-count arguments are ignored at this stage.
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("Executing the %s...", new string[] {ExprObject.TypeName}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
				{
					// Three message forms depend on the flags. ShowTime with ShowRowCount shows
					// rows and time, and ShowTime alone shows only the stop time. Without ShowTime
					// neither appears, because ShowRowCount is tested only inside this branch.
					if (ShowTime)
					{
						if (ShowRowCount)
						{
							// Example: TypeName "statement", AffectedRowCount 12 and ElapsedTime
							// 1500 fill the slots with "statement", IntToString(12) and
							// FloatToString(1.5), in that order.
							StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The execution of the %s did not complete, %s rows were affected in %s seconds", new string[] {ExprObject.TypeName, Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(AffectedRowCount), Evberel.TelriTia.Data.Engine.Units.edbstring.FloatToString(FloatTime)}), false);
						}
						else
						{
							StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The execution of the %s did not complete and was stopped at %s seconds", new string[] {ExprObject.TypeName, Evberel.TelriTia.Data.Engine.Units.edbstring.FloatToString(FloatTime)}), false);
						}
					}
					else
					{
						StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The execution of the %s did not complete", new string[] {ExprObject.TypeName}), false);
					}
					break;
				}
				
				// The success stage follows the same flag rules as the error stage, so a row count
				// is reported only when ShowTime is also true. AffectedRowCount defaults to 0 and
				// is printed as given.
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
				{
					if (ShowTime)
					{
						if (ShowRowCount)
						{
							StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s was executed successfully, %s rows were affected in %s seconds", new string[] {ExprObject.TypeName, Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(AffectedRowCount), Evberel.TelriTia.Data.Engine.Units.edbstring.FloatToString(FloatTime)}), false);
						}
						else
						{
							StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s was executed successfully in %s seconds", new string[] {ExprObject.TypeName, Evberel.TelriTia.Data.Engine.Units.edbstring.FloatToString(FloatTime)}), false);
						}
					}
					else
					{
						StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s was executed successfully", new string[] {ExprObject.TypeName}), false);
					}
					break;
				}
			}
		}

		/// <summary>
		///  Generates a create status.
		/// </summary>
		protected internal void CreateStatus(int Stage, Evberel.TelriTia.Data.Engine.TEDBConfigObject NewObject)
		{
			// The verb and noun are passed as arguments, and the templates are the same strings
			// used by the other Status methods. Example: TypeName "table" and Name "Customers"
			// give "Creating the table Customers..." at ssBegin and "The table Customers was
			// created successfully" on success.
			switch (Stage)
			{
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the %s %s...", new string[] {"Creating", NewObject.TypeName, NewObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the %s %s did not complete", new string[] {"creation", NewObject.TypeName, NewObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s was %s successfully", new string[] {NewObject.TypeName, NewObject.Name, "created"}), false);
					break;
				}
			}
		}

		/// <summary>
		///  Generates an alter status.
		/// </summary>
		protected internal void AlterStatus(int Stage, Evberel.TelriTia.Data.Engine.TEDBConfigObject ExistingObject, string Operation = "")
		{
			// A nonzero result from comparing Operation with the empty string selects the branch
			// that appends " - " and Operation to the object name. The else branch shows the plain
			// name.
			if (Borland.Delphi.Units.System.asp(Operation, "") != 0)
			{
				switch (Stage)
				{
					case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
					{
						// Only the begin message carries the Operation text. For example, Name
						// "Orders" with Operation "Add Column" fills the third slot with "Orders -
						// Add Column". The error and success messages below are identical to those
						// in the other branch.
						StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the %s %s...", new string[] {"Altering", ExistingObject.TypeName, ExistingObject.Name + " - " + Operation}), false);
						break;
					}
					
					case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
					{
						StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the %s %s did not complete", new string[] {"alteration", ExistingObject.TypeName, ExistingObject.Name}), false);
						break;
					}
					
					case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
					{
						StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s was %s successfully", new string[] {ExistingObject.TypeName, ExistingObject.Name, "altered"}), false);
						break;
					}
				}
			}
			else
			{
				// Here the name is shown alone at every stage, so the two branches differ only in
				// the ssBegin text.
				switch (Stage)
				{
					case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
					{
						StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the %s %s...", new string[] {"Altering", ExistingObject.TypeName, ExistingObject.Name}), false);
						break;
					}
					
					case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
					{
						StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the %s %s did not complete", new string[] {"alteration", ExistingObject.TypeName, ExistingObject.Name}), false);
						break;
					}
					
					case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
					{
						StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s was %s successfully", new string[] {ExistingObject.TypeName, ExistingObject.Name, "altered"}), false);
						break;
					}
				}
			}			
		}

		/// <summary>
		///  Generates a drop status.
		/// </summary>
		protected internal void DropStatus(int Stage, Evberel.TelriTia.Data.Engine.TEDBConfigObject ExistingObject)
		{
			// Follows the same three-stage pattern as CreateStatus with the words "Dropping",
			// "drop" and "dropped". ExistingObject must be non-null at every stage, because its
			// TypeName and Name are read to build each message.
			switch (Stage)
			{
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the %s %s...", new string[] {"Dropping", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the %s %s did not complete", new string[] {"drop", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s was %s successfully", new string[] {ExistingObject.TypeName, ExistingObject.Name, "dropped"}), false);
					break;
				}
			}
		}

		/// <summary>
		///  Generates a rename status.
		/// </summary>
		protected internal void RenameStatus(int Stage, Evberel.TelriTia.Data.Engine.TEDBConfigObject ExistingObject)
		{
			// Every stage reads ExistingObject.Name at the time of the call. The name shown
			// therefore depends on whether the caller passes the object before or after it takes
			// its new name.
			switch (Stage)
			{
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the %s %s...", new string[] {"Renaming", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the %s %s did not complete", new string[] {"rename", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s was %s successfully", new string[] {ExistingObject.TypeName, ExistingObject.Name, "renamed"}), false);
					break;
				}
			}
		}

		/// <summary>
		///  Generates an empty status.
		/// </summary>
		protected internal void EmptyStatus(int Stage, Evberel.TelriTia.Data.Engine.TEDBConfigObject ExistingObject)
		{
			// The noun slot takes the given word exactly as written. For example, a table "Log"
			// gives "The empty of the table Log did not complete" at the error stage and "The
			// table Log was emptied successfully" on success.
			switch (Stage)
			{
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the %s %s...", new string[] {"Emptying", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the %s %s did not complete", new string[] {"empty", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s was %s successfully", new string[] {ExistingObject.TypeName, ExistingObject.Name, "emptied"}), false);
					break;
				}
			}
		}

		/// <summary>
		///  Returns a repair result string.
		/// </summary>
		protected internal string RepairResult(bool ErrorRepaired)
		{
			// Maps the flag to one of two fixed labels: "Fixed" for true and "Not Fixed" for
			// false. It only returns the label, and no status message is sent here.
			string Result;
			if (ErrorRepaired)
			{
				Result = "Fixed";
			}
			else
			{
				Result = "Not Fixed";
			}
			return Result;
		}

		/// <summary>
		///  Generates a verify status.
		/// </summary>
		protected internal void VerifyStatus(int Stage, Evberel.TelriTia.Data.Engine.TEDBConfigObject ExistingObject, string Operation = "")
		{
			// Has the same branch structure as AlterStatus: the Operation text appears only in the
			// ssBegin message. The error and success messages are identical in both branches.
			if (Borland.Delphi.Units.System.asp(Operation, "") != 0)
			{
				switch (Stage)
				{
					case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
					{
						// Example: TypeName "table", Name "Customers" and Operation "Indexes" give
						// "Verifying the table Customers - Indexes...".
						StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the %s %s...", new string[] {"Verifying", ExistingObject.TypeName, ExistingObject.Name + " - " + Operation}), false);
						break;
					}
					
					case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
					{
						StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the %s %s did not complete", new string[] {"verify", ExistingObject.TypeName, ExistingObject.Name}), false);
						break;
					}
					
					case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
					{
						StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s was %s successfully", new string[] {ExistingObject.TypeName, ExistingObject.Name, "verified"}), false);
						break;
					}
				}
			}
			else
			{
				switch (Stage)
				{
					case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
					{
						StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the %s %s...", new string[] {"Verifying", ExistingObject.TypeName, ExistingObject.Name}), false);
						break;
					}
					
					case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
					{
						StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the %s %s did not complete", new string[] {"verify", ExistingObject.TypeName, ExistingObject.Name}), false);
						break;
					}
					
					case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
					{
						StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s was %s successfully", new string[] {ExistingObject.TypeName, ExistingObject.Name, "verified"}), false);
						break;
					}
				}
			}			
		}

		/// <summary>
		///  Generates an optimize status.
		/// </summary>
		protected internal void OptimizeStatus(int Stage, Evberel.TelriTia.Data.Engine.TEDBConfigObject ExistingObject)
		{
			// Uses "Optimizing", "optimization" and "optimized" in the shared templates. For
			// example, a table "Orders" gives "Optimizing the table Orders..." and then "The table
			// Orders was optimized successfully".
			switch (Stage)
			{
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the %s %s...", new string[] {"Optimizing", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the %s %s did not complete", new string[] {"optimization", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s was %s successfully", new string[] {ExistingObject.TypeName, ExistingObject.Name, "optimized"}), false);
					break;
				}
			}
		}

		/// <summary>
		///  Generates an import status.
		/// </summary>
		protected internal void ImportStatus(int Stage, Evberel.TelriTia.Data.Engine.TEDBConfigObject ExistingObject)
		{
			// Uses "Importing", "import" and "imported". ExistingObject names the object being
			// imported into, and its TypeName and Name are read at every stage.
			switch (Stage)
			{
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the %s %s...", new string[] {"Importing", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the %s %s did not complete", new string[] {"import", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s was %s successfully", new string[] {ExistingObject.TypeName, ExistingObject.Name, "imported"}), false);
					break;
				}
			}
		}

		/// <summary>
		///  Generates an export status.
		/// </summary>
		protected internal void ExportStatus(int Stage, Evberel.TelriTia.Data.Engine.TEDBConfigObject ExistingObject)
		{
			// Uses "Exporting", "export" and "exported" in the same three templates. Any Stage
			// outside the three cases sends nothing.
			switch (Stage)
			{
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the %s %s...", new string[] {"Exporting", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the %s %s did not complete", new string[] {"export", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s was %s successfully", new string[] {ExistingObject.TypeName, ExistingObject.Name, "exported"}), false);
					break;
				}
			}
		}
		
		/// <summary>
		///  Generates a backup status.
		/// </summary>
		protected internal void BackupStatus(int Stage, Evberel.TelriTia.Data.Engine.TEDBConfigObject ExistingObject)
		{
			// The two-word verbs "Backing up" and "back up" each fill the single first slot. For
			// example, a database "Sales" gives "Backing up the database Sales..." and, on
			// failure, "The back up of the database Sales did not complete".
			switch (Stage)
			{
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the %s %s...", new string[] {"Backing up", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the %s %s did not complete", new string[] {"back up", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s was %s successfully", new string[] {ExistingObject.TypeName, ExistingObject.Name, "backed up"}), false);
					break;
				}
			}
		}

		/// <summary>
		///  Generates a restore status.
		/// </summary>
		protected internal void RestoreStatus(int Stage, Evberel.TelriTia.Data.Engine.TEDBConfigObject ExistingObject)
		{
			// Uses "Restoring", "restore" and "restored". The message names ExistingObject only,
			// with no source for the restore.
			switch (Stage)
			{
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the %s %s...", new string[] {"Restoring", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the %s %s did not complete", new string[] {"restore", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s was %s successfully", new string[] {ExistingObject.TypeName, ExistingObject.Name, "restored"}), false);
					break;
				}
			}
		}

		/// <summary>
		///  Generates a compare status.
		/// </summary>
		protected internal void CompareStatus(int Stage, Evberel.TelriTia.Data.Engine.TEDBConfigObject ExistingObject, Evberel.TelriTia.Data.Engine.TEDBConfigObject TargetObject)
		{
			// Takes a second object and uses five-slot templates. The success template puts the
			// verb in the third slot, before the target: tables "A" and "B" give "The table A was
			// compared successfully to the table B". Both objects must be non-null at every stage.
			switch (Stage)
			{
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the %s %s to the %s %s...", new string[] {"Comparing", ExistingObject.TypeName, ExistingObject.Name, TargetObject.TypeName, TargetObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the %s %s to the %s %s did not complete", new string[] {"comparison", ExistingObject.TypeName, ExistingObject.Name, TargetObject.TypeName, TargetObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s was %s successfully to the %s %s", new string[] {ExistingObject.TypeName, ExistingObject.Name, "compared", TargetObject.TypeName, TargetObject.Name}), false);
					break;
				}
			}
		}

		/// <summary>
		///  Generates a migrate status.
		/// </summary>
		protected internal void MigrateStatus(int Stage, Evberel.TelriTia.Data.Engine.TEDBConfigObject ExistingObject)
		{
			// Uses "Migrating", "migrate" and "migrated". Only ExistingObject is named, so the
			// message shows no source or target of the migration.
			switch (Stage)
			{
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the %s %s...", new string[] {"Migrating", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the %s %s did not complete", new string[] {"migrate", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s was %s successfully", new string[] {ExistingObject.TypeName, ExistingObject.Name, "migrated"}), false);
					break;
				}
			}
		}		
		
		/// <summary>
		///  Generates a publish status.
		/// </summary>
		protected internal void PublishStatus(int Stage, Evberel.TelriTia.Data.Engine.TEDBConfigObject ExistingObject)
		{
			// Uses "Publishing", "publish" and "published", for example "The table Orders was
			// published successfully".
			switch (Stage)
			{
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the %s %s...", new string[] {"Publishing", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the %s %s did not complete", new string[] {"publish", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s was %s successfully", new string[] {ExistingObject.TypeName, ExistingObject.Name, "published"}), false);
					break;
				}
			}
		}
		
		/// <summary>
		///  Generates an unpublish status.
		/// </summary>
		protected internal void UnpublishStatus(int Stage, Evberel.TelriTia.Data.Engine.TEDBConfigObject ExistingObject)
		{
			// Mirrors PublishStatus with "Unpublishing", "unpublish" and "unpublished".
			switch (Stage)
			{
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the %s %s...", new string[] {"Unpublishing", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the %s %s did not complete", new string[] {"unpublish", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s was %s successfully", new string[] {ExistingObject.TypeName, ExistingObject.Name, "unpublished"}), false);
					break;
				}
			}
		}

		/// <summary>
		///  Generates a Save Updates status.
		/// </summary>
		protected internal void SaveUpdatesStatus(int Stage, Evberel.TelriTia.Data.Engine.TEDBConfigObject ExistingObject)
		{
			// The first slot carries "Saving updates for", so the begin message reads like "Saving
			// updates for the table Orders...". The success word is just "saved", which gives "The
			// table Orders was saved successfully".
			switch (Stage)
			{
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the %s %s...", new string[] {"Saving updates for", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the %s %s did not complete", new string[] {"updates save", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s was %s successfully", new string[] {ExistingObject.TypeName, ExistingObject.Name, "saved"}), false);
					break;
				}
			}
		}
		
		/// <summary>
		///  Generates a Load Updates status.
		/// </summary>
		protected internal void LoadUpdatesStatus(int Stage, Evberel.TelriTia.Data.Engine.TEDBConfigObject ExistingObject)
		{
			// Mirrors SaveUpdatesStatus. "Loading updates for" fills the first slot, "updates
			// load" is the noun in the error message and "loaded" is the success word.
			switch (Stage)
			{
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssBegin):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the %s %s...", new string[] {"Loading updates for", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteError):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the %s %s did not complete", new string[] {"updates load", ExistingObject.TypeName, ExistingObject.Name}), false);
					break;
				}
				
				case (int) (Evberel.TelriTia.Data.Engine.TEDBCommandManager.StatusStages.ssCompleteSuccess):
				{
					StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s was %s successfully", new string[] {ExistingObject.TypeName, ExistingObject.Name, "loaded"}), false);
					break;
				}
			}
		}		
	}
}
