/*
 * Runs parsed statements of a procedural SQL dialect against the current database: privilege and
 * role grants and revokes, IF and the LOOP, REPEAT and WHILE loops, cursor INSERT, UPDATE, OPEN
 * and PREPARE, table import, repair, optimize and restore, transactions, and progress and message
 * callbacks. Each Evaluate method reads operands from fixed positions in Token.ArgumentTokens and
 * calls EvaluateNextToken on a sub-expression before reading its Value. Work goes to
 * FCurDatabaseManager or its session manager. ITERATE, LEAVE and RAISE return their own token
 * instead of null, and each loop checks the returned token's SourceToken to decide whether to
 * continue, stop, or pass the token outward. Most administrative statements hand any exception to
 * HandleException with a unit code and then rethrow it.
 */
namespace edblocal
{
using System;
using System.Runtime.CompilerServices;

using edbexpr;
using edbcursor;
using Units = edbexpr.Units.edbexpr;

public partial class TEDBDatabaseEvaluator : edbeval.TEDBExprEvaluator
{
	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateGRANTPRIVILEGES(TEDBExprToken Token)
	{
		int x, xstop;
		int y, ystop;
		int privNumber;
		TEDBLocalDatabaseManager dbManager;

		TEDBExprToken Result = null;

		// The manager is captured once, so the catch block reports to the same manager even if a
		// grant fails partway through.
		dbManager = 
			FCurDatabaseManager;

		try
		{
			// Argument 0 lists privilege names, argument 1 is the target object, and argument 2
			// lists grantees. Every privilege goes to every grantee, so 2 privileges and 3
			// grantees make 6 grant calls.
			for (y = 0, ystop = Token.ArgumentTokens[0].NumArguments - 1; y <= ystop; ++y)
			{
				// The privilege number is looked up once per privilege name, outside the grantee
				// loop.
				privNumber = 
					edbconfig.Units.edbconfig.GetPrivilegeNumber
					(Token.ArgumentTokens[0].ArgumentTokens[y].Name);

				for (x = 0, xstop = Token.ArgumentTokens[2].NumArguments - 1; x <= xstop; ++x)
				{
					// The target's token type selects the object kind. Token types other than the
					// five listed cases grant nothing.
					switch (Token.ArgumentTokens[1].TokenType)
					{
						case TEDBTokenType.ttDATABASE:

							// Database privileges go through the session manager with a config
							// object type. Table, view, procedure and function privileges go
							// through the database manager with a catalog object type.
							dbManager.SessionManager.GrantPrivilege
							(Token.ArgumentTokens[2].ArgumentTokens[x].Name,
							Token.ArgumentTokens[1].Name, 
							edbconfig.TEDBPrivilegedConfigObjectType.otDatabase, 
							privNumber);
							
							break;

						case TEDBTokenType.ttTABLE:

							dbManager.GrantPrivilege
							(Token.ArgumentTokens[2].ArgumentTokens[x].Name, 
							Token.ArgumentTokens[1].Name, 
							edbconfig.TEDBPrivilegedCatalogObjectType.otTable, 
							privNumber);

							break;

						case TEDBTokenType.ttVIEW:

							dbManager.GrantPrivilege
							(Token.ArgumentTokens[2].ArgumentTokens[x].Name,
							Token.ArgumentTokens[1].Name, 
							edbconfig.TEDBPrivilegedCatalogObjectType.otView, 
							privNumber);

							break;
						
						case TEDBTokenType.ttPROCEDURE:
							
							dbManager.GrantPrivilege
							(Token.ArgumentTokens[2].ArgumentTokens[x].Name,
							Token.ArgumentTokens[1].Name, 
							edbconfig.TEDBPrivilegedCatalogObjectType.otProcedure, 
							privNumber);

							break;
						
						case TEDBTokenType.ttFUNCTION:
							
							dbManager.GrantPrivilege
							(Token.ArgumentTokens[2].ArgumentTokens[x].Name,
							Token.ArgumentTokens[1].Name, 
							edbconfig.TEDBPrivilegedCatalogObjectType.otFunction, 
							privNumber);

							break;
					}
				}
			}
		}
		catch (Exception E)
		{
			Borland.Delphi.Units.System.ahy = E;
			// Grants made before the failure stay in place. The exception is reported under
			// ucGrantPrivileges and rethrown so the caller still sees it.
			dbManager.SessionManager.HandleException
			(E, 
			TUnitCode.ucGrantPrivileges);
			throw;
		}
		// A null result tells enclosing blocks and loops that no control-flow signal was raised.
		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateGRANTROLES(TEDBExprToken Token)
	{
		int x, xstop;
		int y, ystop;
		TEDBLocalSessionManager sessionManager;
		TEDBExprToken Result = null;

		// Every grant in this statement uses the one session manager captured here.
		sessionManager = FCurDatabaseManager.SessionManager;

		try
		{
			// Argument 0 lists roles and argument 1 lists grantees. GrantRole takes the grantee
			// first and the role second, and each role is given to each grantee.
			for (y = 0, ystop = Token.ArgumentTokens[0].NumArguments - 1; y <= ystop; ++y)
			{
				for (x = 0, xstop = Token.ArgumentTokens[1].NumArguments - 1; x <= xstop; ++x)
				{
					sessionManager.GrantRole
					(Token.ArgumentTokens[1].ArgumentTokens[x].Name,
					Token.ArgumentTokens[0].ArgumentTokens[y].Name);
				}
			}
		}
		catch (Exception E)
		{
			Borland.Delphi.Units.System.ahy = E;
			sessionManager.HandleException
			(E, 
			TUnitCode.ucGrantRoles);
			throw;
		}
		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateIF(TEDBExprToken Token)
	{
		int x;
		TEDBExprToken IfExprToken;
		int xstop;

		TEDBExprToken Result = null;
		// Argument 0 holds one condition per branch, matched by index to the statement blocks in
		// argument 1.
		IfExprToken = Token.ArgumentTokens[0];
		for (x = 0, xstop = IfExprToken.NumArguments - 1; x <= xstop; ++x)
		{
			// A null condition slot marks a branch with no test, such as ELSE, and its block runs
			// without a check.
			if (IfExprToken.ArgumentTokens[x] != null)
			{
				EvaluateNextToken(IfExprToken.ArgumentTokens[x]);
				
				// The first true condition wins, and conditions after it are never evaluated. For
				// conditions [false, true, null], entries 0 and 1 are evaluated, block 1 runs, and
				// the loop stops.
				if (IfExprToken.ArgumentTokens[x].Value.AsBoolean)
				{
					TEDBExprToken StatementBlock = Token.ArgumentTokens[1];
					Result = EvaluateBlock(StatementBlock.ArgumentTokens[x]);
					break;
				}
			}
			else
			{
				TEDBExprToken StatementBlock = Token.ArgumentTokens[1];
				Result = EvaluateBlock(StatementBlock.ArgumentTokens[x]);
			}
		}
		
		// The block's result, such as a LEAVE token, is returned so an enclosing loop can act on
		// it. The result is null when no branch ran.
		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateIMPORTTABLE(TEDBExprToken Token)
	{
		int x, xstop;
		
		TEDBExprToken ColumnsToken;		
		string[] ColumnNames = new string[0];
		char ColumnDelimiter = (char)0x0;
		char StringDelimiter = (char)0x0;
		string DateFormat = "";
		string TimeFormat = "";
		string AMString = "";
		string PMString = "";
		char DecimalChar = (char)0x0;
		string TrueString = "";
		string FalseString = "";
		bool ContainCol = false;
		int LimitRecords = 0;
		TEDBExprToken OptionalsToken;

		TEDBLocalDatabaseManager dbManager;

		TEDBExprToken Result = null;

		dbManager = FCurDatabaseManager;

		try
		{			
			// Argument 1 is the file expression. Its string value is passed to ImportTable as the
			// second argument.
			EvaluateNextToken(Token.ArgumentTokens[1]);
			
			// The column list is optional. Without it, an empty array is passed.
			if (Token.ArgumentTokens[2] != null)
			{
				ColumnsToken = Token.ArgumentTokens[2];
				
				ColumnNames = new string[ColumnsToken.NumArguments];

				for (x = 0, xstop = ColumnsToken.NumArguments - 1; x <= xstop; ++x)
					ColumnNames[x] = ColumnsToken.ArgumentTokens[x].Name;
			}
			else
			{
				ColumnNames = new string[0];
			}

			if (Token.ArgumentTokens[3] != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[3]);
				// Only the first character of the evaluated string is used, so ';;' yields ';'.
				// The default is a comma.
				ColumnDelimiter = Token.ArgumentTokens[3].Value.AsString[0];
			}
			else
				ColumnDelimiter = ',';

			if (Token.ArgumentTokens[4] != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[4]);
				// This follows the same first-character rule, with a double quote as the default.
				StringDelimiter = Token.ArgumentTokens[4].Value.AsString[0];
			}
			else
				StringDelimiter = '"';
			
			if (Token.ArgumentTokens[5] != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[5]);
				DateFormat = Token.ArgumentTokens[5].Value.AsString;
			}
			else
				DateFormat = "yyyy-mm-dd";
			
			// The AM and PM strings are children of the time-format token itself, so they can only
			// be given together with a time format. Either way, missing ones default to "AM" and
			// "PM".
			if (Token.ArgumentTokens[6] != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[6]);
				TimeFormat = Token.ArgumentTokens[6].Value.AsString;
				
				OptionalsToken = Token.ArgumentTokens[6];
				if (OptionalsToken.ArgumentTokens[0] != null)
				{
					EvaluateNextToken(OptionalsToken.ArgumentTokens[0]);
					AMString = OptionalsToken.ArgumentTokens[0].Value.AsString;
				}
				else
					AMString = "AM";
				
				if (OptionalsToken.ArgumentTokens[1] != null)
				{
					EvaluateNextToken(OptionalsToken.ArgumentTokens[1]);
					PMString = OptionalsToken.ArgumentTokens[1].Value.AsString;
				}
				else
					PMString = "PM";
			}
			else
			{
				TimeFormat = "hh:mm:ss.zzz n";
				AMString = "AM";
				PMString = "PM";
			}

			// The decimal separator is the first character of the given string, or '.' by default.
			if (Token.ArgumentTokens[7] != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[7]);
				DecimalChar = Token.ArgumentTokens[7].Value.AsString[0];
			}
			else
				DecimalChar = '.'; 
			
			// The true and false strings are the two children of argument 8. Each one that is
			// missing falls back to "TRUE" or "FALSE".
			if (Token.ArgumentTokens[8] != null)
			{
				OptionalsToken = Token.ArgumentTokens[8];
				
				if (OptionalsToken.ArgumentTokens[0] != null)
				{
					EvaluateNextToken(OptionalsToken.ArgumentTokens[0]);
					TrueString = OptionalsToken.ArgumentTokens[0].Value.AsString;
				}
				else
					TrueString = "TRUE";
				
				if (OptionalsToken.ArgumentTokens[1] != null)
				{
					EvaluateNextToken(OptionalsToken.ArgumentTokens[1]);
					FalseString = OptionalsToken.ArgumentTokens[1].Value.AsString;
				}
				else
					FalseString = "FALSE";
			}
			else
			{
				TrueString = "TRUE";
				FalseString = "FALSE";
			}
			
			// Only the presence of argument 9 matters. Its value is never evaluated.
			if (Token.ArgumentTokens[9] != null)
				ContainCol = true;
			else
				ContainCol = false;
			
			// -1 is passed when no record limit was given.
			if (Token.ArgumentTokens[10] != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[10]);
				LimitRecords = Token.ArgumentTokens[10].Value.AsInteger;
			}
			else
				LimitRecords = -1;
			
			// The table is named by argument 0's Name, not by an evaluated value.
			dbManager.ImportTable
			(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Value.AsString,
			ColumnNames, ColumnDelimiter, StringDelimiter, DateFormat, TimeFormat, AMString, 
			PMString, DecimalChar, TrueString, FalseString, ContainCol, LimitRecords);
		}
		catch (Exception E)
		{
			Borland.Delphi.Units.System.ahy = E;
			dbManager.SessionManager.HandleException
			(E, 
			TUnitCode.ucImportTable);
			throw;
		}
		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateINSERT(TEDBExprToken Token)
	{
		TEDBExprToken UpdateToken, InsertExprToken;
		TEDBStatementValue cursorStatement;
		TEDBCursorColumn insertColumn;
		 int x, xstop;
		  
		TEDBExprToken Result = null;
		
		// The cursor reference's SourceToken is its declaration, and that declaration's argument 1
		// holds the statement value that owns the result cursor.
		cursorStatement = Token.ArgumentTokens[0].SourceToken.ArgumentTokens
			[1].Value as TEDBStatementValue;		

		// The cursor must be open before its row buffer is touched.
		cursorStatement.CheckCursorOpen(Token.ArgumentTokens[0].SourceToken.Name);
		
		// The row buffer is reset first, so columns not named in the INSERT start from initialized
		// values rather than from a previous row.
		cursorStatement.ResultCursorRow.Initialize();

		InsertExprToken = Token.ArgumentTokens[1];
		// Each entry in argument 1 is an assignment, and its right side is evaluated before the
		// target column is resolved.
		for (x = 0, xstop = InsertExprToken.NumArguments - 1; x <= xstop; ++x)
		{			
			UpdateToken = InsertExprToken.ArgumentTokens[x];
			EvaluateNextToken(UpdateToken.RightToken);

			// With a column name, the target is found by name. Without one, the x-th value goes to
			// the x-th cursor column.
			if (UpdateToken.LeftToken != null)
			{
				insertColumn = cursorStatement.ResultCursor.CursorColumns.FindByName(UpdateToken.LeftToken.Name, true) as TEDBCursorColumn;
			}
			else
				insertColumn = cursorStatement.ResultCursor.CursorColumns[x];

			// The value is written at the source column's position, because the row buffer is
			// indexed by source column rather than by cursor column.
			cursorStatement.ResultCursorRow.Values.Items[insertColumn.SourceColumn.Position].Assign(UpdateToken.RightToken.Value);
		}

		// One row is inserted after all values are assigned. There is no catch here, so failures
		// propagate as they are.
		cursorStatement.ResultCursor.Insert(cursorStatement.ResultCursorRow);

		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateITERATE(TEDBExprToken Token)
	{	
		// ITERATE returns its own token. The enclosing loop compares its SourceToken and
		// TokenOperator with itself to decide whether to continue.
		TEDBExprToken Result = Token;
		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateLEAVE(TEDBExprToken Token)
	{
		// LEAVE returns its own token. A loop whose SourceToken matches stops and clears the
		// token, and any other loop passes it outward.
		TEDBExprToken Result = Token;
		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateLOOP(TEDBExprToken Token)
	{
		TEDBExprToken Result = null;
		// The loop has no condition. Only a non-null block result ends it.
		while
			(true)
		{
			Result = EvaluateBlock(Token.ArgumentTokens[0]);
			
			// A null result means the block finished normally, so the body runs again.
			if (Result != null)
			{
				// A signal aimed at this loop either continues (ITERATE) or ends the loop with
				// null (anything else, such as LEAVE). A signal aimed elsewhere breaks out and is
				// returned upward.
				if (Result.SourceToken == Token)
				{
					if (Result.TokenOperator == TEDBTokenOperator.toITERATE)
					{
						continue;
					}
					else
					{
						Result = null;
						break;
					}
				}
				else
					break;
			}
		}
	
		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateMIGRATEDB(TEDBExprToken Token)
	{
		TEDBLocalDatabaseManager dbManager;

		TEDBExprToken Result = null;

		dbManager = FCurDatabaseManager;

		try
		{
			// Argument 0 is evaluated, but its Name is what gets passed. Argument 1 is passed as a
			// token, and argument 2 matters only by whether it is present.
			EvaluateNextToken(Token.ArgumentTokens[0]);

			dbManager.Migrate
			(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1], 
			 Token.ArgumentTokens[2] != null);
		}
        catch (Exception E)
		{
			Borland.Delphi.Units.System.ahy = E;
			dbManager.SessionManager.HandleException
			(E,
			TUnitCode.ucMigrateDatabase);
			throw;
		}
		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateOPEN(TEDBExprToken Token)
	{
		TEDBStatementValue cursorStatement;

		TEDBExprToken Result = null;
		// The cursor declaration's argument 1 holds the statement value to execute.
		cursorStatement = Token.ArgumentTokens[0].SourceToken.ArgumentTokens[1].Value as TEDBStatementValue;
		// Argument 1 is passed to Execute together with the line and column of the cursor
		// reference.
		cursorStatement.Execute(Token.ArgumentTokens[1], Token.ArgumentTokens[0].Line, Token.ArgumentTokens[0].Col);
		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateOPTIMIZETABLE(TEDBExprToken Token)
	{
		TEDBLocalDatabaseManager dbManager;

		TEDBExprToken Result = null;

		dbManager = FCurDatabaseManager;

		try
		{
			// The second name is optional, and an empty string is passed when it is absent.
			if (Token.ArgumentTokens[1] != null)
				dbManager.OptimizeTable
				(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name);
			else
				dbManager.OptimizeTable
				(Token.ArgumentTokens[0].Name, "");
		}
        catch (Exception E)
		{
			Borland.Delphi.Units.System.ahy = E;
			dbManager.SessionManager.HandleException
			(E,
			TUnitCode.ucOptimizeTable);
			throw;
		}
		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluatePREPARE(TEDBExprToken Token)
	{
		TEDBExprToken FirstOperandToken, LastOperandToken;
		TEDBStatementValue cursorStatement;
		TEDBExprToken Result = null;
		
		// The statement text is an expression, so it is evaluated before its string value is read.
		EvaluateNextToken(Token.ArgumentTokens[1]);

		// Here the statement value is the SourceToken's own Value, unlike OPEN, INSERT and UPDATE,
		// which read the declaration's argument 1.
		cursorStatement = Token.ArgumentTokens[0].SourceToken.Value as TEDBStatementValue;

		// The line and column come from the leftmost token of the expression, so positions point
		// to where the text starts, while the text itself comes from the whole expression's value.
		FirstOperandToken = Units.GetLeftMostToken(Token.ArgumentTokens[1]);

		LastOperandToken = Token.ArgumentTokens[1];

		cursorStatement.Prepare(
					LastOperandToken.Value.AsString,
					FirstOperandToken.Line,
					FirstOperandToken.Col);

		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateRAISE(TEDBExprToken Token)
	{
		// RAISE returns its own token. The loops in this class do not match it to themselves, so
		// it passes outward through them.
		TEDBExprToken Result = Token;
		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateREMOVESESSION(TEDBExprToken Token)
	{
		TEDBExprToken Result = null;

		// The argument is evaluated, and its integer value selects the server session to remove.
		EvaluateNextToken(Token.ArgumentTokens[0]);
		
		FCurDatabaseManager.SessionManager.RemoveServerSession
		(Token.ArgumentTokens[0].Value.AsInteger);

		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateREPAIRTABLE(TEDBExprToken Token)
	{
		TEDBLocalDatabaseManager dbManager;

		TEDBExprToken Result = null;

		dbManager = FCurDatabaseManager;

		try
		{
			// Only the table name is passed. Errors are reported under ucRepairTable and rethrown.
			dbManager.RepairTable
			(Token.ArgumentTokens[0].Name);
		}
        catch (Exception E)
		{
			Borland.Delphi.Units.System.ahy = E;
			dbManager.SessionManager.HandleException
			(E,
			TUnitCode.ucRepairTable);
			throw;
		}
		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateREPEAT(TEDBExprToken Token)
	{
		TEDBExprToken Result;
		
		// The body always runs at least once, because the UNTIL test comes after it.
		do
		{
			Result = EvaluateBlock(Token.ArgumentTokens[0]);
			if (Result != null)
			{
				if (Result.SourceToken == Token)
				{ 
					// In a do-while loop, continue jumps straight to the UNTIL test, so the test
					// is evaluated here before continuing.
					if (Result.TokenOperator == TEDBTokenOperator.toITERATE)
					{
						EvaluateNextToken(Token.ArgumentTokens[1]);
						Result = null;
						continue;
					}
					else
					{
						// Any other signal aimed at this loop, such as LEAVE, ends it without
						// passing the token upward.
						Result = null;
						break;
					} 
				}
				else
					break;
			}

			// The loop ends once the UNTIL condition evaluates true.
			EvaluateNextToken(Token.ArgumentTokens[1]);
		}
		while (!Token.ArgumentTokens[1].Value.AsBoolean);
	
		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateRESTOREDB(TEDBExprToken Token)
	{
		int x, xstop;

		TEDBExprToken TableNamesToken;		
		
		string[] TableNames = new string[0];
		string TableNameStr;
		string CatalogName;

		TEDBLocalSessionManager sessionManager;
		TEDBExprToken Result = null;

		sessionManager = FCurDatabaseManager.SessionManager;
		
		try
		{
			// Argument 2 is the path expression. Arguments 0 and 1 are used by Name without
			// evaluation.
			EvaluateNextToken(Token.ArgumentTokens[2]);

			// The optional table list fills both the array passed to the restore and the text
			// written to the log.
			if (Token.ArgumentTokens[3] != null)
			{
				TableNamesToken = Token.ArgumentTokens[3];
				
				TableNames = new string[TableNamesToken.NumArguments];

				TableNameStr = "";
				
				for (x = 0, xstop = TableNamesToken.NumArguments - 1; x <= xstop; ++x)
				{
					TableNames[x] = TableNamesToken.ArgumentTokens[x].Name;
				
					// Table names are joined with ", " to make the log text.
					edbstring.Units.edbstring.AppendString
					(TableNamesToken.ArgumentTokens[x].Name, ref TableNameStr, ", ");
				}
			}
			else
			{
				TableNames = new string[0];

				// With no list, an empty array is passed and the log says "All Tables".
				TableNameStr = "All Tables";
			}

			// Whether argument 4 is present decides whether the catalog is restored too.
			sessionManager.RestoreDatabase
			(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name, 
			Token.ArgumentTokens[2].Value.AsString, TableNames, 
			Token.ArgumentTokens[4] != null);

			if (Token.ArgumentTokens[4] != null)
				CatalogName = "Yes";
			else
				CatalogName = "No";

			// The log entry is written only after RestoreDatabase returns, so a failed restore is
			// never logged as a success here.
			sessionManager.LogEvent(0, 
										 TUnitCode.ucRestoreDatabase, 0, 
										 edbstring.Units.edbstring.FormatString
										 ("Database: %s Backup Name: %s Path: %s Tables: %s Catalog Included: %s", 
										 new string[] {
										 Token.ArgumentTokens[0].Name,
										 Token.ArgumentTokens[1].Name,
										 Token.ArgumentTokens[2].Value.AsString, 
										 TableNameStr, CatalogName }));
		}
        catch (Exception E)
		{
			Borland.Delphi.Units.System.ahy = E;
			sessionManager.HandleException
			(E,
			TUnitCode.ucRestoreDatabase);
			throw;
		}
		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateREVOKEPRIVILEGES(TEDBExprToken Token)
	{
		int x, xstop;
		int y, ystop;
		int privNumber;
		TEDBLocalDatabaseManager dbManager;
		
		TEDBExprToken Result = null;

		dbManager = FCurDatabaseManager;

		try
		{
			// Mirrors EvaluateGRANTPRIVILEGES: every privilege in argument 0 is revoked from every
			// grantee in argument 2 on the object in argument 1.
			for (y = 0, ystop = Token.ArgumentTokens[0].NumArguments - 1; y <= ystop; ++y)
			{
				privNumber = 
					edbconfig.Units.edbconfig.GetPrivilegeNumber
					(Token.ArgumentTokens[0].ArgumentTokens[y].Name);

				for (x = 0, xstop = Token.ArgumentTokens[2].NumArguments - 1; x <= xstop; ++x)
				{
					switch (Token.ArgumentTokens[1].TokenType)
					{
						case TEDBTokenType.ttDATABASE:

							// Database privileges go through the session manager, and catalog
							// objects go through the database manager.
							dbManager.SessionManager.RevokePrivilege
							(Token.ArgumentTokens[2].ArgumentTokens[x].Name,
							Token.ArgumentTokens[1].Name, 
							edbconfig.TEDBPrivilegedConfigObjectType.otDatabase, 
							privNumber);
							
							break;

						case TEDBTokenType.ttTABLE:

							dbManager.RevokePrivilege
							(Token.ArgumentTokens[2].ArgumentTokens[x].Name, 
							Token.ArgumentTokens[1].Name, 
							edbconfig.TEDBPrivilegedCatalogObjectType.otTable, 
							privNumber);

							break;

						case TEDBTokenType.ttVIEW:

							dbManager.RevokePrivilege
							(Token.ArgumentTokens[2].ArgumentTokens[x].Name,
							Token.ArgumentTokens[1].Name, 
							edbconfig.TEDBPrivilegedCatalogObjectType.otView, 
							privNumber);

							break;
						
						case TEDBTokenType.ttPROCEDURE:
							
							dbManager.RevokePrivilege
							(Token.ArgumentTokens[2].ArgumentTokens[x].Name,
							Token.ArgumentTokens[1].Name, 
							edbconfig.TEDBPrivilegedCatalogObjectType.otProcedure, 
							privNumber);

							break;
						
						case TEDBTokenType.ttFUNCTION:
							
							dbManager.RevokePrivilege
							(Token.ArgumentTokens[2].ArgumentTokens[x].Name,
							Token.ArgumentTokens[1].Name, 
							edbconfig.TEDBPrivilegedCatalogObjectType.otFunction, 
							privNumber);

							break;
					}
				}
			}
		}
        catch (Exception E)
		{
			Borland.Delphi.Units.System.ahy = E;
			// Revokes made before the failure stay in place. The error is reported under
			// ucRevokePrivileges and rethrown.
			dbManager.SessionManager.HandleException
			(E, 
			TUnitCode.ucRevokePrivileges);
			throw;
		}
		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateREVOKEROLES(TEDBExprToken Token)
	{
		int x, xstop;		
		int y, ystop;
		TEDBLocalSessionManager sessionManager;
		
		TEDBExprToken Result = null;

		sessionManager = FCurDatabaseManager.SessionManager;
		
		try
		{
			// Each role in argument 0 is revoked from each grantee in argument 1. RevokeRole takes
			// the grantee first.
			for (y = 0, ystop = Token.ArgumentTokens[0].NumArguments - 1; y <= ystop; ++y)
			{
				for (x = 0, xstop = Token.ArgumentTokens[1].NumArguments - 1; x <= xstop; ++x)
				{
					sessionManager.RevokeRole
					(Token.ArgumentTokens[1].ArgumentTokens[x].Name, 
					Token.ArgumentTokens[0].ArgumentTokens[y].Name);
				}
			}
		}
        catch (Exception E)
		{
			Borland.Delphi.Units.System.ahy = E;
			sessionManager.HandleException
			(E, 
			TUnitCode.ucRevokeRoles);
			throw;
		}
		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateROLLBACK(TEDBExprToken Token)
	{
		TEDBExprToken Result = null;

		// The transaction on the current database manager is rolled back. There is no catch here.
		FCurDatabaseManager.Rollback();

		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateSET(TEDBExprToken Token)
	{
		TEDBExprToken UpdateToken;
		 int x, xstop;
		 
		TEDBExprToken Result = null;
		
		// Unlike INSERT and UPDATE, the assignments are the token's own arguments, not a nested
		// list.
		for (x = 0, xstop = Token.NumArguments - 1; x <= xstop; ++x)
		{
			UpdateToken = Token.ArgumentTokens[x];
			// The left side is evaluated so its Value refers to the target. The right-side value
			// is then assigned into it.
			EvaluateNextToken(UpdateToken.LeftToken);
			EvaluateNextToken(UpdateToken.RightToken);

			UpdateToken.LeftToken.Value.Assign(UpdateToken.RightToken.Value);
		}

		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateSETLOGMSG(TEDBExprToken Token)
	{
		TEDBExprToken Result = null;

		// The message is evaluated even when no handler is attached.
		EvaluateNextToken(Token.ArgumentTokens[0]);

		// The log handler is optional, and without one the message is dropped.
		if (FContext.OnLogMessage != null)
			FContext.OnLogMessage(Token.ArgumentTokens[0].Value.AsString);

		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateSETPROGRESS(TEDBExprToken Token)
	{
		TEDBExprToken Result = null;

		EvaluateNextToken(Token.ArgumentTokens[0]);

		if (FContext.OnProgress != null)
		{
			// Continue starts true, and the handler may clear it to request an abort.
			bool Continue = true;
			FContext.OnProgress
			(Token.ArgumentTokens[0].Value.AsInteger, 
			ref Continue);
			
			// Aborted is set only when a progress handler exists. Without one it keeps its
			// previous value.
			FContext.Aborted = !Continue;
		}

		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateSETSTATUSMSG(TEDBExprToken Token)
	{
		TEDBExprToken Result = null;

		EvaluateNextToken(Token.ArgumentTokens[0]);

		// The status handler is optional, in the same way as the log handler.
		if (FContext.OnStatusMessage != null)	
			FContext.OnStatusMessage(Token.ArgumentTokens[0].Value.AsString);

		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateSTARTTRANS(TEDBExprToken Token)
	{
		int x, xstop;
		TEDBExprToken TableNamesToken;		
		string[] TableNames = new string[0];
		TEDBLocalDatabaseManager dbManager;

		TEDBExprToken Result = null;

		dbManager = FCurDatabaseManager;

		// The table list is optional. Without it, an empty array is passed to StartTransaction.
		if (Token.ArgumentTokens[0] != null)
		{
			TableNamesToken = Token.ArgumentTokens[0];
			
			TableNames = new string[TableNamesToken.NumArguments];

			for (x = 0, xstop = TableNamesToken.NumArguments - 1; x <= xstop; ++x)
				TableNames[x] = TableNamesToken.ArgumentTokens[x].Name;
		}
		else
		{
			TableNames = new string[0];
		}

		dbManager.StartTransaction(TableNames);

		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateUNPREPARE(TEDBExprToken Token)
	{
		TEDBStatementValue cursorStatement;
		
		TEDBExprToken Result = null;

		// UNPREPARE reads the statement value the same way PREPARE does, from the SourceToken's
		// own Value.
		cursorStatement = Token.ArgumentTokens[0].SourceToken.Value 
			as TEDBStatementValue;
		
		cursorStatement.UnPrepare();

		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateUPDATE(TEDBExprToken Token)
	{
		TEDBExprToken UpdateToken;
		TEDBExprToken UpdateExprToken;
		TEDBStatementValue cursorStatement;
		 int x, xstop;
		TEDBCursorColumn updateColumn;		
		TEDBExprToken Result = null;
		
		cursorStatement = Token.ArgumentTokens[0].SourceToken.ArgumentTokens
			[1].Value as TEDBStatementValue;

		cursorStatement.CheckCursorOpen(Token.ArgumentTokens[0].SourceToken.Name);

		// The current row is loaded into the buffer first, so columns not named in the UPDATE keep
		// their stored values. This load happens outside the try.
		cursorStatement.ResultCursor.GetCurrentRow(cursorStatement.ResultCursorRow, true);
		
		try
		{
			UpdateExprToken = Token.ArgumentTokens[1];
			for (x = 0, xstop = UpdateExprToken.NumArguments - 1; x <= xstop; ++x)
			{
				UpdateToken = UpdateExprToken.ArgumentTokens[x];
				EvaluateNextToken(UpdateToken.RightToken);

				// Unlike INSERT, every UPDATE assignment names its column, so the lookup is always
				// by name.
				updateColumn = cursorStatement.ResultCursor.CursorColumns.FindByName(UpdateToken.LeftToken.Name, true) as TEDBCursorColumn;

				cursorStatement.ResultCursorRow.Values.Items[updateColumn.SourceColumn.Position].Assign(UpdateToken.RightToken.Value);
			}

			// One Update call writes all the assigned values together.
			cursorStatement.ResultCursor.Update(cursorStatement.ResultCursorRow);
		}
        catch (Exception E)
		{
			// If E is a RuntimeWrappedException, the object it wraps is stored instead of E.
			Borland.Delphi.Units.System.ahy = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
			// On failure, the pending row change is cancelled before the exception is rethrown.
			cursorStatement.ResultCursor.Cancel(cursorStatement.ResultCursorRow);
			throw;
		}
		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateUSEDB(TEDBExprToken Token)
	{
		TEDBExprToken Result = null;

		// ResetDatabase runs every time, even when the database does not change.
		ResetDatabase();

		// With no name given, or with the current database's name (compared with SameString), the
		// current manager is kept.
		if (Token.ArgumentTokens[0] != null &&
			!edbstring.Units.edbstring.SameString
			(Token.ArgumentTokens[0].Name, FCurDatabaseManager.Database.Name))
		{
			TEDBLocalSessionManager sessionManager;
			
			// The new database is opened through FDatabaseManager's session manager with a shared
			// lock. The result replaces FCurDatabaseManager for the statements that follow.
			sessionManager = FDatabaseManager.SessionManager;

			FCurDatabaseManager = sessionManager.OpenDatabase
				(Token.ArgumentTokens[0].Name, edbconfig.TEDBLockType.ltShared) as
				TEDBLocalDatabaseManager;
		}

		return Result;
	}

	/// <param name="Token">
	/// the expression token to evaluate
	/// </param>
	protected internal TEDBExprToken EvaluateWHILE(TEDBExprToken Token)
	{
		TEDBExprToken Result = null;

		// The condition is evaluated before the first test, so a false condition means the body
		// never runs.
		EvaluateNextToken(Token.ArgumentTokens[0]);
		// The condition is evaluated again at the end of each pass. An ITERATE evaluates it
		// before continuing, so the loop never retests a stale value.
		while (Token.ArgumentTokens[0].Value.AsBoolean)
		{
			Result = EvaluateBlock(Token.ArgumentTokens[1]);
			
			if (Result != null)
			{
				if (Result.SourceToken == Token)
				{
					if (Result.TokenOperator == TEDBTokenOperator.toITERATE)
					{
						EvaluateNextToken(Token.ArgumentTokens[0]);
						Result = null;
						continue;
					}
					else
					{
						// A LEAVE aimed at this loop ends it with null. Signals aimed elsewhere
						// break out and are returned.
						Result = null;
						break;
					}
				}
				else
					break;
			}

			// This re-evaluates the condition after a normal pass through the body.
			EvaluateNextToken(Token.ArgumentTokens[0]);
		}
		
		return Result;
	}

	/// <summary>
	/// TEDBExprEvaluator.InitializeValue
	/// </summary>
	/// <param name="Token">
	/// the expression to initialize
	/// </param>
	protected internal override void InitializeValue(TEDBExprToken Token)
	{
		// Token types not listed here need no preparation.
		switch (Token.TokenType)
		{
			case TEDBTokenType.ttFUNCREF:

				// Only function references with the toUDF operator get a routine value prepared.
				if (Token.TokenOperator == TEDBTokenOperator.toUDF)
				{
					GetValue(Token);

					(Token.Value as TEDBRoutineRefValue).Prepare();
				}

				break;

			case TEDBTokenType.ttPROCREF:

				// GetValue must come before Prepare, because Prepare is called on the value it
				// sets on the token.
				GetValue(Token);
				(Token.Value as TEDBRoutineRefValue).Prepare();
				
				break;
			
			case TEDBTokenType.ttQUERY:

				// Query tokens are always prepared as query manager values.
				GetValue(Token);
				(Token.Value as TEDBQueryManagerValue).Prepare();

				break;

			case TEDBTokenType.ttDYNPARAMREF:

				// Dynamic parameter references only get their value, with no Prepare step.
				GetValue(Token);

				break;
		}
	}
	
	/// <summary>
	/// TEDBExprEvaluator.EvaluateFuncRef
	/// </summary>
	/// <param name="Token">
	/// the token to evaluate
	/// </param>
	protected internal override void EvaluateFuncRef(TEDBExprToken Token)
	{
		// The routine runs with this evaluator, so its body is evaluated in the current database
		// context.
		TEDBRoutineRefValue Value = 
			Token.Value as TEDBRoutineRefValue;

		Value.Execute(this);
	}

	/// <summary>
	/// evaluates a procedure reference
	/// </summary>
	/// <param name="Token">
	/// the expression to evaluate
	/// </param>
	protected internal void EvaluateProcRef(TEDBExprToken Token)
	{
		// Procedure references run the same way as function references, through the routine
		// value's Execute.
		TEDBRoutineRefValue Value = 
			Token.Value as TEDBRoutineRefValue;

		Value.Execute(this);
	}

    /// <summary>
	/// evaluates formal function parameters
	/// </summary>
	/// <param name="Token">
	/// the expression to evaluate
	/// </param>
	protected internal void EvaluateParams(TEDBExprToken Token)
	{
		// For each argument in order, Push runs and then EvaluateNextToken evaluates that
		// argument.
		for (int x = 0, n = Token.NumArguments - 1; x <= n; ++x)
		{
			Push(Token.ArgumentTokens[x]);
			EvaluateNextToken(Token.ArgumentTokens[x]);
		}
	}
}
}
