/*
 * Represents one table in a query expression as a cursor-backed value. Open takes a shared
 * database lock and a query cursor. FirstRow, LastRow, NextRow, PriorRow and RefreshRow move
 * through the cursor's rows and step past any row whose status is not rsOk. Joined tables come
 * from the table token's third argument, and each join target's value is used as a
 * TEDBCursorValue. Moving this cursor steps the joins like an odometer, from the last join
 * backward, and moves the driving row only when every join combination is used up. The Continue
 * flag passes by reference through all of these calls, and when WantProgress is set it is
 * refreshed from the session's progress check, so a false value ends any scan.
 */
namespace Evberel.TelriTia.Data.Engine
{
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.ComponentModel;


/// <summary>
/// Status byte of a cursor row: 0 is a live row (status 1 marks a deleted one).
/// </summary>
public static class TEDBRowStatus
{
	/// <summary>
	/// The row-stepping helpers compare FActiveRow.Status against this value and step past any row
	/// with another status.
	/// </summary>
	public const byte rsOk = 0;
}

[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
/* unit Evberel.TelriTia.Data.Engine.edblocal */
public class  TEDBCursorValue
  : TEDBReferenceValue
{
	/// <summary>
	/// Supplies the context whose current database manager Open uses, either directly or through
	/// its session manager.
	/// </summary>
	internal TEDBLocalExprEvaluator FEvaluator;
	/// <summary>
	/// Set only while open, to either the current database manager or one opened by name; Dispose,
	/// or a failed Open, closes it and clears the field.
	/// </summary>
	internal TEDBLocalDatabaseManager FDatabaseManager;
	/// <summary>
	/// Null until Open succeeds; while it is null, GetValue raises the closed-cursor error.
	/// </summary>
	internal TEDBLocalCursor FCursor;
	/// <summary>
	/// A single row buffer that GetCurrentRow overwrites on every move, so anything holding it sees
	/// the latest row read.
	/// </summary>
	internal TEDBCursorRow FActiveRow;
	/// <summary>
	/// Table token: its third argument token lists the joins, and its name, line and column go into
	/// the closed-cursor error.
	/// </summary>
	internal TEDBExprToken FToken;
	
	/// <summary>
	/// Puts one join target on its first row and returns whether it got one; a left outer join with
	/// no row still counts as positioned.
	/// </summary>
	internal  bool InitializeJoin(TEDBExprToken Token, bool WantProgress, ref bool Continue){
    bool Result;

    Result = true;
    TEDBCursorValue CursorValue = Token.TargetToken.Value as TEDBCursorValue;
    if (Token.TokenOperator != TEDBTokenOperator.toCROSSJOIN)
    {
      // Cross joins activate no filter. For other joins a false result here goes into Continue,
      // and the join is not moved to its first row.
      Continue = CursorValue.Cursor.ActivateQueryFilter(((TEDBQueryFilter)Token.FilterObject).Handle, WantProgress);
      if (!(Continue))
      {
        return Result;
      }
    }

    Result = CursorValue.FirstRow(WantProgress, ref Continue);
    if (!(Result))
    {
      if (Token.TokenOperator == TEDBTokenOperator.toLEFTOUTERJOIN)
      {
        Result = true;
      }
    }
    return Result;
  }
	
	/// <summary>
	/// Returns true only if every join is positioned. After the first failure the remaining joins
	/// are still initialized, but their results no longer affect the result; a false Continue ends
	/// the loop early.
	/// </summary>
	internal  bool InitializeJoins(bool WantProgress, ref bool Continue){
		bool Result;
    TEDBExprToken JoinsToken;
    int Counter;

    Result = true;
    JoinsToken = FToken.ArgumentTokens[2];

    Counter = 0;
    for (int _stop = JoinsToken.NumArguments - 1; Counter <= _stop; Counter++)
    {
      if (Result)
      {
        Result = InitializeJoin(JoinsToken.ArgumentTokens[Counter], WantProgress, ref Continue);
      }
      else
      {
        InitializeJoin(JoinsToken.ArgumentTokens[Counter], WantProgress, ref Continue);
      }

      if (!(Continue))
      {
        break;
      }
    }
    return Result;
	}
	
	/// <summary>
	/// Initializes every join and ignores the results; FirstRow, LastRow and RefreshRow call it
	/// when this cursor has run past its rows.
	/// </summary>
	internal  void InitializeAllJoins(bool WantProgress, ref bool Continue){
    TEDBExprToken JoinsToken;
    int Counter;

    JoinsToken = FToken.ArgumentTokens[2];

    Counter = 0;
    for (int _stop = JoinsToken.NumArguments - 1; Counter <= _stop; Counter++)
    {
      InitializeJoin(JoinsToken.ArgumentTokens[Counter], WantProgress, ref Continue);

      if (!(Continue))
      {
        break;
      }
    }

    return;
  }
	
	/// <summary>
	/// Advances the join at JoinPos, and when it runs out, recursively advances the earlier joins
	/// and restarts this one from its first row; a position below zero returns false to mean every
	/// combination is used up. Example with joins A (a1, a2) and B (b1, b2) at (a1, b2): B.NextRow
	/// fails, A moves to a2, then B.FirstRow gives (a2, b1).
	/// </summary>
	internal  bool PriorJoinNextRow(int JoinPos, bool WantProgress, ref bool Continue){
    bool Result;

    if (JoinPos < 0)
    {
      Result = false;
      return Result;
    }

    TEDBExprToken JoinToken = FToken.ArgumentTokens[2].ArgumentTokens[JoinPos];

    Result = (JoinToken.TargetToken.Value as TEDBCursorValue).NextRow(WantProgress, ref Continue);
    if (!(Result))
    {
      Result = PriorJoinNextRow(JoinPos - 1, WantProgress, ref Continue);

      if (Result)
      {
        Result = (JoinToken.TargetToken.Value as TEDBCursorValue).FirstRow(WantProgress, ref Continue);
        if (!(Result))
        {
          if (JoinToken.TokenOperator == TEDBTokenOperator.toLEFTOUTERJOIN)
          {
            Result = true;
          }
        }
      }
    }
    return Result;
	}
	
	/// <summary>
	/// Mirror of PriorJoinNextRow that steps backward: when a join runs out, the earlier joins move
	/// back and this join restarts from its last row.
	/// </summary>
	internal  bool PriorJoinPriorRow(int JoinPos, bool WantProgress, ref bool Continue){
		bool Result;
    
    if (JoinPos < 0)
    {
      Result = false;
      return Result;
    }

    TEDBExprToken JoinToken = FToken.ArgumentTokens[2].ArgumentTokens[JoinPos];

    Result = (JoinToken.TargetToken.Value as TEDBCursorValue).PriorRow(WantProgress, ref Continue);
    if (!(Result))
    {
      Result = PriorJoinPriorRow(JoinPos - 1, WantProgress, ref Continue);

      if (Result)
      {
        Result = (JoinToken.TargetToken.Value as TEDBCursorValue).LastRow(WantProgress, ref Continue);
        if (!(Result))
        {
          if (JoinToken.TokenOperator == TEDBTokenOperator.toLEFTOUTERJOIN)
          {
            Result = true;
          }
        }
      }
    }
    return Result;
	}
	
	/// <summary>
	/// Moves to the first rsOk row. If there is none, the cursor ends at EoF and FActiveRow holds
	/// the last row read.
	/// </summary>
	internal  void GetFirstRow(){
		TEDBLocalCursor LocalCursor;
    
    LocalCursor = FCursor;

    LocalCursor.First();
    LocalCursor.GetCurrentRow(FActiveRow, false);

    while (FActiveRow.Status != TEDBRowStatus.rsOk && !LocalCursor.EoF)
    {
      LocalCursor.Next();
      LocalCursor.GetCurrentRow(FActiveRow, false);
    }
  }
	
	/// <summary>
	/// Moves to the last rsOk row. If there is none, the cursor ends at BoF.
	/// </summary>
	internal  void GetLastRow(){
		TEDBLocalCursor LocalCursor;
    
    LocalCursor = FCursor;

    LocalCursor.Last();
    LocalCursor.GetCurrentRow(FActiveRow, false);
    
    while (FActiveRow.Status != TEDBRowStatus.rsOk && !LocalCursor.BoF)
    {
      LocalCursor.Prior();
      LocalCursor.GetCurrentRow(FActiveRow, false);
    }
	}
	
	/// <summary>
	/// Always moves at least once, then keeps moving while the row read is not rsOk and EoF is not
	/// reached.
	/// </summary>
	internal  void GetNextRow(){
		TEDBLocalCursor LocalCursor;
    
    LocalCursor = FCursor;

    do
    {
      LocalCursor.Next();
      LocalCursor.GetCurrentRow(FActiveRow, false);
    } while (!(FActiveRow.Status == TEDBRowStatus.rsOk || LocalCursor.EoF));
  }
	
	/// <summary>
	/// Always moves back at least once, then keeps moving back past rows that are not rsOk until
	/// BoF.
	/// </summary>
	internal  void GetPriorRow(){
		TEDBLocalCursor LocalCursor;
    
    LocalCursor = FCursor;

    do
    {
      LocalCursor.Prior();
      LocalCursor.GetCurrentRow(FActiveRow, false);
    } while (FActiveRow.Status != TEDBRowStatus.rsOk && !LocalCursor.BoF);
	}

	/// <summary>
	/// Never returns normally; the exception message names the cursor and the token's line and
	/// column.
	/// </summary>
	protected internal void CursorNotOpenError([In] string CursorName, int Line, int Column){
		throw new EEDBException(
      1000,
      Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString(
        "An error occurred with the cursor %s at line %s and column %s (%s)",
        new string[] {CursorName, Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(Line), Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(Column), "An attempt was made to access a closed cursor"}));
  }
	
	/// <summary>
	/// Reads the active row's value at the source position of the cursor's first column, so it only
	/// reflects the row last read by GetCurrentRow.
	/// </summary>
	protected internal override TEDBValue GetValue(){
		TEDBValue Result;

    Result = null;
    if (FCursor != null)
    {
      Result = FActiveRow.Values.Items[FCursor.CursorColumns[0].SourceColumn.Position];
    }
    else
    {
      CursorNotOpenError(FToken.Name, FToken.Line, FToken.Col);
    }
    return Result;
	}
	
	/// <summary>
	/// Only stores the evaluator and token; no database or cursor is opened until Open.
	/// </summary>
	public  TEDBCursorValue(TEDBLocalExprEvaluator EvaluatorToUse, int CharacterSetToUse, TEDBExprToken TableToken) : 
		base(CharacterSetToUse)
	{
		FEvaluator = EvaluatorToUse;
    FToken = TableToken;
  }
	
	public override void Dispose()
	{
		// Disposed_ makes repeated calls do nothing.
		if (!(Disposed_))
    {
      // FreeAndNil takes an object by reference, so each field passes through an object local and
      // is assigned back, which leaves the field null.
      object ActiveRowObject = FActiveRow;
      Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref ActiveRowObject);
      FActiveRow = ActiveRowObject as TEDBCursorRow;

      // The row is freed before the cursor that created it.
      object CursorObject = FCursor;
      Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref CursorObject);
      FCursor = CursorObject as TEDBLocalCursor;

      // Releases the shared lock that Open took on the database.
      if (FDatabaseManager != null)
      {
        FDatabaseManager.Close(false);
        FDatabaseManager = null;
      }
      
      base.Dispose();
      Disposed_ = true;
    }
	}

	[Browsable(false)]
	public TEDBLocalDatabaseManager DatabaseManager{get{
		TEDBLocalDatabaseManager Result;

    Result = FDatabaseManager;
    return Result;
	}
	}

	[Browsable(false)]
	public TEDBLocalCursor Cursor{get{
		TEDBLocalCursor Result;

    Result = FCursor;
    return Result;
	}
	}

	[Browsable(false)]
	public TEDBCursorRow ActiveRow{get{
		TEDBCursorRow Result;

    Result = FActiveRow;
    return Result;
	}
	}

	public  void Open(){
		if (FCursor == null)
    {
      // A named database is opened through the session; otherwise the current database is used.
      // Both are opened with a shared lock.
      if (!String.IsNullOrEmpty(FToken.DatabaseName))
      {
        FDatabaseManager = (FEvaluator.Context.CurrentDatabaseManager.SessionManager.OpenDatabase(FToken.DatabaseName, TEDBLockType.ltShared) as TEDBLocalDatabaseManager);
      }
      else
      {
        FDatabaseManager = FEvaluator.Context.CurrentDatabaseManager;
        FDatabaseManager.Open(TEDBLockType.ltShared);
      }

      // If the table or its row cannot be created, the database is closed again so the shared
      // lock is not kept.
      try
      {
		  FCursor = FDatabaseManager.OpenQueryTable(FToken.SourceName, FToken.Name, false) as TEDBLocalCursor;
        FActiveRow = FCursor.CreateRow(true);
      }
      catch (Exception)
	  {
		  FDatabaseManager.Close(false);
        FDatabaseManager = null;
        throw;
      }
    }
    else
    {
      // A second Open keeps the existing cursor and only refreshes it. The live result of a
      // derived table whose query has parameters also has its filters evaluated again, since
      // new parameter values change no table that Refresh looks at.
      FCursor.Refresh();
      if ((FCursor.QueryManager != null) && FCursor.QueryManager.LiveResult && FCursor.QueryManager.AlwaysExecuteOnce)
        FCursor.InternalRefresh(true);
    }

    // Puts the cursor on the first physical row without stepping past rows that are not rsOk,
    // unlike FirstRow.
    FCursor.First();
    FCursor.GetCurrentRow(FActiveRow, false);
	}
	
	/// <summary>
	/// If the first rsOk row has no matching join combination, the driving cursor steps forward
	/// until one matches, EoF is reached or Continue goes false. The result is that of the last
	/// InitializeJoins call.
	/// </summary>
	public  bool FirstRow(bool WantProgress, ref bool Continue){
    bool Result;
    TEDBLocalCursor LocalCursor;

    LocalCursor = FCursor;
    
    GetFirstRow();

    if (LocalCursor.EoF)
    {
      Result = false;

      // The joins are reset only when this token is not equal to the first argument of its parent
      // token.
      if (!FToken.Equals(FToken.UpperToken.ArgumentTokens[0]))
      {
        InitializeAllJoins(WantProgress, ref Continue);
      }
    }
    else
    {
      Result = true;

      if (FToken.ArgumentTokens[2].NumArguments > 0)
      {
		  while (Continue && !LocalCursor.EoF)
		  {
			  Result = InitializeJoins(WantProgress, ref Continue);
			  if (!Result)
			  {
				  GetNextRow();
			  }
			  else
			  {
				  break;
			  }
			  if (WantProgress)
			  {
				  Continue = FDatabaseManager.SessionManager.CheckProgressInterval();
			  }
		  }
      }
    }

    return Result;
  }
	
	/// <summary>
	/// Backward counterpart of FirstRow. On BoF the joins are reset without checking the parent
	/// token.
	/// </summary>
	public  bool LastRow(bool WantProgress, ref bool Continue){
    bool Result;
    TEDBLocalCursor LocalCursor;

    LocalCursor = FCursor;
    
    GetLastRow();

    if (LocalCursor.BoF)
    {
      Result = false;

      InitializeAllJoins(WantProgress, ref Continue);
    }
    else
    {
      Result = true;

      if (FToken.ArgumentTokens[2].NumArguments > 0)
      {
		  while (Continue && !LocalCursor.BoF)
		  {

			  Result = InitializeJoins(WantProgress, ref Continue);
			  if (!Result)
			  {
				  GetPriorRow();
			  }
			  else
			  {
				  break;
			  }
			  if (WantProgress)
			  {
				  Continue = FDatabaseManager.SessionManager.CheckProgressInterval();
			  }
		  }
      }
    }

    return Result;
	}
	
	public  bool NextRow(bool WantProgress, ref bool Continue){
    bool Result;
    TEDBLocalCursor LocalCursor;
    TEDBExprToken JoinsToken;

    LocalCursor = FCursor;
    JoinsToken = FToken.ArgumentTokens[2];

    if (JoinsToken.NumArguments > 0)
    {
      // Tries the next join combination on the same driving row before moving the driving row.
      Result = PriorJoinNextRow(JoinsToken.NumArguments - 1, WantProgress, ref Continue);
      
      if (!Result)
      {
        // All combinations are used up, so the driving row moves on, and each later rsOk row is
        // tried until its joins can all be positioned.
        GetNextRow();

		while (Continue && !LocalCursor.EoF)
        {
          Result = InitializeJoins(WantProgress, ref Continue);
          if (Result)
          {
            break;
          }

          GetNextRow();

          if (WantProgress)
          {
            Continue = FDatabaseManager.SessionManager.CheckProgressInterval();
          }
        }
      }
    }
    else
    {
      // Without joins, the result is simply whether an rsOk row was reached before EoF.
      GetNextRow();
      Result = !LocalCursor.EoF;
    }

    return Result;
	}
	
	/// <summary>
	/// Backward counterpart of NextRow: it steps the joins back first, then moves the driving row
	/// back until some combination matches.
	/// </summary>
	public  bool PriorRow(bool WantProgress, ref bool Continue){
    bool Result;
    TEDBLocalCursor LocalCursor;
    TEDBExprToken JoinsToken;

    LocalCursor = FCursor;
    JoinsToken = FToken.ArgumentTokens[2];

    if (JoinsToken.NumArguments > 0)
    {
      Result = PriorJoinPriorRow(JoinsToken.NumArguments - 1, WantProgress, ref Continue);
      
      if (!Result)
      {
        GetPriorRow();

		while (Continue && !LocalCursor.BoF)
        {
          Result = InitializeJoins(WantProgress, ref Continue);
          if (Result)
          {
            break;
          }

          GetPriorRow();

          if (WantProgress)
          {
            Continue = FDatabaseManager.SessionManager.CheckProgressInterval();
          }
        }
      }
    }
    else
    {
      GetPriorRow();
      Result = !LocalCursor.BoF;
    }

    return Result;
	}
	
	/// <summary>
	/// Rereads the current row without moving. If its joins cannot be matched, scanning continues
	/// forward as in FirstRow.
	/// </summary>
	public  bool RefreshRow(bool WantProgress, ref bool Continue){
    bool Result;
    TEDBLocalCursor LocalCursor;

    LocalCursor = FCursor;

    LocalCursor.GetCurrentRow(FActiveRow, false);

    if (LocalCursor.EoF)
    {
      Result = false;

      InitializeAllJoins(WantProgress, ref Continue);
    }
    else
    {
      Result = true;

      if (FToken.ArgumentTokens[2].NumArguments > 0)
      {
		  while (Continue && !LocalCursor.EoF)
		  {
			  Result = InitializeJoins(WantProgress, ref Continue);
			  if (!Result)
			  {
				  GetNextRow();
			  }
			  else
			  {
				  break;
			  }
			  if (WantProgress)
			  {
				  Continue = FDatabaseManager.SessionManager.CheckProgressInterval();
			  }
		  }
      }
    }

    return Result;
	}
	
	/// <summary>
	/// Makes sure the unit class's static constructor has run before this type is used.
	/// </summary>
	static TEDBCursorValue()
	{
		RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
	}
	
	[ComVisible(false)]
	[CLSCompliant(false)]
	public class MetaClass : TEDBReferenceValue.mz
	{
		/// <summary>
		/// Records TEDBCursorValue as the instance type, with its parent taken from the base
		/// metaclass.
		/// </summary>
		public MetaClass()
		{
			FInstanceTypeHandle = typeof(TEDBCursorValue).TypeHandle;
			FClassParent = TEDBReferenceValue.mz.ajn;
		}
		
		/// <summary>
		/// Creates the single Instance and then makes sure TEDBCursorValue's own class constructor
		/// has run.
		/// </summary>
		static MetaClass()
		{
			Instance = new TEDBCursorValue.MetaClass();
			RuntimeHelpers.RunClassConstructor(typeof(TEDBCursorValue).TypeHandle);
		}
		
		/// <summary>
		/// Creates a cursor value from the given arguments without opening it.
		/// </summary>
		public override object xg(TEDBLocalExprEvaluator EvaluatorToUse, int CharacterSetToUse, TEDBExprToken TableToken)
		{
			return new TEDBCursorValue(EvaluatorToUse, CharacterSetToUse, TableToken);
		}
		public static TEDBCursorValue.MetaClass Instance;
	}
}
}
