/*
 * Gives a local table cursor ordered and positioned by one of its indexes, keeping one index
 * navigator and one reusable key buffer per index and switching between them by the active index
 * number. Navigation, searches and bookmark moves all share one loop: the navigator step reports
 * through a ref flag whether it had to reposition, and if so InternalRefresh runs and the step is
 * retried until it completes cleanly. The row is then aligned with the rowset, the read lock on
 * the table manager is released in a finally block, and filters are validated last. Key ranges and
 * sequence ranges are applied as two bitmap filters registered at construction and switched on and
 * off by SetRange and SetSequenceRange.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Borland.Delphi;
using edbconfig;
using edbcursor;
using edbexpr;
using edbnavigate;
using edbrow;
using edbvalue;

namespace edblocal
{
	[TUnitName("edblocal")]
	public class TEDBIndexedLocalCursor : TEDBLocalCursor
	{
		/// <summary>
		/// Index into Indexes, FIndexNavigators and FKeyValues; it stays -1 from construction until
		/// SetActiveIndex assigns an index.
		/// </summary>
		internal Int32
			FActiveIndex;
		/// <summary>
		/// One navigator and one key buffer per index, both at the same position as the index in
		/// Indexes.
		/// </summary>
		internal TEDBCursorIndexNavigator[]
			FIndexNavigators;
		internal TEDBIndexKeyValues[]
			FKeyValues;
		internal TEDBRangeFilter
			FRangeFilter;
		internal TEDBSequenceRangeFilter
			FSequenceRangeFilter;
		/// <summary>
		/// Starts true. SynchronizeToBookmark does work only while this is false, and sets it back
		/// to true afterwards.
		/// </summary>
		internal Boolean
			FSynchronized;
		internal TEDBCursorRow
			FSynchronizeRow;
		/// <summary>
		/// Fills the key buffer of an index (the active one when -1) from a full row by reading
		/// each index column at its source column position. For example, an index over the columns
		/// at positions 3 and 1 gives the key [Items[3], Items[1]]. For index types 0, 2 and 3 the
		/// key also carries the RowID taken from Items[0]; for other types RowID is 0.
		/// </summary>
		internal void SetKeyValues(TEDBRowValues RowValues, [DefaultParameterValue(-1)] Int32 IndexNumber)
		{
			if (IndexNumber == -1)
			{
				IndexNumber = FActiveIndex;
			}
			TEDBIndex LIndex = Indexes[IndexNumber];
			// The buffer is reused, so it is emptied before the new key is added.
			FKeyValues[IndexNumber].DeleteAll();
			{
				Int32 stop = LIndex.IndexColumns.Count - 1;
				for (Int32 I = 0; I	<= stop; I++)
				{
					FKeyValues[IndexNumber].Add(RowValues.Items[LIndex.IndexColumns[I].SourceColumn.Position]);
				}
			}
			switch (LIndex.IndexType)
			{
				case 0:
				case 2:
				case 3:
					{
						FKeyValues[IndexNumber].RowID = RowValues.Items[0].AsInteger;
						break;
					}
				default:
					{
						FKeyValues[IndexNumber].RowID = 0;
						break;
					}
			}
		}
		protected internal TEDBRangeFilter RangeFilter
		{
			get
			{
				Object result = FRangeFilter;return (TEDBRangeFilter) result;
			}
		}
		
		/// <summary>
		/// BOF, EOF and row number are those of the active index navigator, so these getters need
		/// an active index to have been set.
		/// </summary>
		protected internal override Boolean GetBOF()
		{
			Object result = FIndexNavigators[FActiveIndex].BoF;return (Boolean) result;
		}
		
		protected internal override Boolean GetEOF()
		{
			Object result = FIndexNavigators[FActiveIndex].EoF;return (Boolean) result;
		}
		
		protected internal override Int32 GetRowNumber()
		{
			Object result = FIndexNavigators[FActiveIndex].RowNumber;return (Int32) result;
		}
		
		/// <summary>
		/// Moves one row forward in index order. If InternalRefresh reports a change, the navigator
		/// is first realigned to the current row so that the step starts from that row.
		/// </summary>
		protected internal override void InternalNext()
		{
			try
			{
				try
				{
					if (InternalRefresh())
					{
						RepositionActiveRow();
					}
					Boolean Repositioned = true;
					while (Repositioned)
					{
						Repositioned = false;
						TEDBIndexNavigator LIndexNavigator = FIndexNavigators[FActiveIndex];
						// When Next does not set the flag, ValidatePosition gets a chance to set
						// it. A set flag refreshes and retries the step.
						LIndexNavigator.Next(ref Repositioned);
						if (!Repositioned)
						{
							LIndexNavigator.ValidatePosition(1, ref Repositioned);
						}
						if (Repositioned)
						{
							InternalRefresh();
						}
						base.RepositionActiveRow();
					}
				}
				finally
				{
					// Runs even when navigation throws. The catch below then passes the exception
					// to the session manager with this method's code and rethrows it.
					FTableManager.UnlockObject(TEDBLockType.ltRead);
				}
			}
			catch (System.Exception e)
			{
				System.Exception E = e;
				TEDBLocalSessionManager SessionManager = FTableManager.DatabaseManager.SessionManager;
				SessionManager.HandleException(E, 212);
				throw;
			}
		}
		
		/// <summary>
		/// Mirror of InternalNext. It uses Prior and passes 2 instead of 1 to ValidatePosition.
		/// </summary>
		protected internal override void InternalPrior()
		{
			try
			{
				try
				{
					if (InternalRefresh())
					{
						RepositionActiveRow();
					}
					Boolean Repositioned = true;
					while (Repositioned)
					{
						Repositioned = false;
						TEDBIndexNavigator LIndexNavigator = FIndexNavigators[FActiveIndex];
						LIndexNavigator.Prior(ref Repositioned);
						if (!Repositioned)
						{
							LIndexNavigator.ValidatePosition(2, ref Repositioned);
						}
						if (Repositioned)
						{
							InternalRefresh();
						}
						base.RepositionActiveRow();
					}
				}
				finally
				{
					FTableManager.UnlockObject(TEDBLockType.ltRead);
				}
			}
			catch (System.Exception e)
			{
				System.Exception E = e;
				TEDBLocalSessionManager SessionManager = FTableManager.DatabaseManager.SessionManager;
				SessionManager.HandleException(E, 213);
				throw;
			}
		}
		
		protected internal override Int32 GetReadAhead(Int32 Direction, Int32 MaxReadAhead)
		{
			Object result = FIndexNavigators[FActiveIndex].GetReadAhead(Direction, MaxReadAhead);return (Int32) result;
		}
		
		/// <summary>
		/// Realigns the active index navigator to the current rowset row. It rebuilds the row's key
		/// and searches for the first entry that is equal or greater. With no current row it only
		/// validates the position. The loop repeats after each refresh, and the base class aligns
		/// the rowset at the end.
		/// </summary>
		protected internal override void RepositionActiveRow()
		{
			Boolean Repositioned = true;
			while (Repositioned)
			{
				Repositioned = false;
				if (FRowsetNavigator.Row != null)
				{
					SetKeyValues(RowsetNavigator.Row.Values, -1);
					TEDBIndexNavigator LIndexNavigator = FIndexNavigators[FActiveIndex];
					try
					{
						LIndexNavigator.Search(TEDBSearchType.stEqualGreater, (TEDBKeyValues) FKeyValues[FActiveIndex], 0, false, ref Repositioned);
						if (!Repositioned)
						{
							LIndexNavigator.ValidatePosition(0, ref Repositioned);
						}
					}
					finally
					{
						// Runs on both success and failure, so the search levels are always
						// cleared.
						LIndexNavigator.ClearLevels(false);
					}
				}
				else
				{
					TEDBIndexNavigator LIndexNavigator = FIndexNavigators[FActiveIndex];
					LIndexNavigator.ValidatePosition(0, ref Repositioned);
				}
				if (Repositioned)
				{
					InternalRefresh();
				}
			}
			base.RepositionActiveRow();
		}
		
		protected internal override Int32 GetActiveIndex()
		{
			Object result = FActiveIndex;return (Int32) result;
		}
		
		/// <summary>
		/// Switching to the same index does nothing. Otherwise the range on the old index is
		/// cancelled, because ranges are stored per navigator. The new index is then recorded in
		/// the base class and in the field before RepositionActiveRow, so the current row is found
		/// again in the new index order.
		/// </summary>
		protected internal override void SetActiveIndex(Int32 Value)
		{
			try
			{
				try
				{
					if (Value != FActiveIndex)
					{
						InternalRefresh();
						if (FActiveIndex != -1)
						{
							FIndexNavigators[FActiveIndex].CancelRange();
						}
						base.SetActiveIndex(Value);
						FActiveIndex = Value;
						RepositionActiveRow();
					}
				}
				finally
				{
					FTableManager.UnlockObject(TEDBLockType.ltRead);
				}
			}
			catch (System.Exception e)
			{
				System.Exception E = e;
				TEDBLocalSessionManager SessionManager = FTableManager.DatabaseManager.SessionManager;
				SessionManager.HandleException(E, 200);
				throw;
			}
			// Runs after the lock has been released and outside the exception handler.
			ValidateFilteredPosition(0);
		}
		
		protected internal override Boolean GetRangeInEffect()
		{
			Object result = FIndexNavigators[FActiveIndex].RangeInEffect;return (Boolean) result;
		}
		
		protected internal override TEDBKeyValues GetRangeStartValues()
		{
			Object result = FIndexNavigators[FActiveIndex].RangeStartKeyValues;return (TEDBKeyValues) result;
		}
		
		protected internal override TEDBKeyValues GetRangeEndValues()
		{
			Object result = FIndexNavigators[FActiveIndex].RangeEndKeyValues;return (TEDBKeyValues) result;
		}
		
		/// <summary>
		/// Both arrays are sized by the index count, with 0 when Indexes is null. Each key buffer's
		/// capacity is set to its index's column count, which is the number of entries SetKeyValues
		/// adds.
		/// </summary>
		public TEDBIndexedLocalCursor(TEDBVirtualTableManager TableManagerToUse, [In] String CursorName, [DefaultParameterValue(false)] Boolean OpenReadOnly, [DefaultParameterValue(false)] Boolean OpenExclusive) : base(TableManagerToUse, CursorName, OpenReadOnly, OpenExclusive)
		{
			FIndexNavigators = new TEDBCursorIndexNavigator[((Indexes != null)? Indexes.Count : 0)];
			FKeyValues = new TEDBIndexKeyValues[((Indexes != null)? Indexes.Count : 0)];
			{
				Int32 stop = Indexes.Count - 1;
				for (Int32 I = 0; I	<= stop; I++)
				{
					FIndexNavigators[I] = new TEDBCursorIndexNavigator(this, TableManager.IndexManager(), I);
					FKeyValues[I] = new TEDBIndexKeyValues(Indexes[I]);
					FKeyValues[I].Capacity = Indexes[I].IndexColumns.Count;
				}
			}
			// Both filters are registered here but start inactive. SetRange and SetSequenceRange
			// activate them.
			FRangeFilter = new TEDBRangeFilter(this);
			AddFilter(FRangeFilter);
			FSequenceRangeFilter = new TEDBSequenceRangeFilter(this);
			AddFilter(FSequenceRangeFilter);
			FActiveIndex = -1;
			FSynchronized = true;
		}
		
		/// <summary>
		/// Frees every navigator and key buffer, then the synchronize row, then the base cursor.
		/// The Disposed_ guard makes a second call do nothing.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				Object LObject = null;
				{
					Int32 stop = Indexes.Count - 1;
					for (Int32 I = 0; I	<= stop; I++)
					{
						LObject = FIndexNavigators[I];
						edbcommon.Units.edbcommon.FreeAndNil(ref LObject);
						// FreeAndNil works on an object reference, so the nulled result is written
						// back into the typed array slot.
						FIndexNavigators[I] = LObject as TEDBCursorIndexNavigator;
						FKeyValues[I].DeleteAll();
						LObject = FKeyValues[I];
						edbcommon.Units.edbcommon.FreeAndNil(ref LObject);
						FKeyValues[I] = LObject as TEDBIndexKeyValues;
					}
				}
				LObject = FSynchronizeRow;
				edbcommon.Units.edbcommon.FreeAndNil(ref LObject);
				FSynchronizeRow = LObject as TEDBCursorRow;
				base.Dispose();
			Disposed_ = true;
			}
		}
		
		[Browsable(false)]
		public Boolean Synchronized
		{
			get
			{
				Object result = FSynchronized;return (Boolean) result;
			}
			set
				{
				FSynchronized = value;
			}
		}
		
		[Browsable(false)]
		public TEDBCursorRow SynchronizeRow
		{
			get
			{
				Object result = FSynchronizeRow;return (TEDBCursorRow) result;
			}
		}
		
		/// <summary>
		/// Positions the active navigator on its first entry and retries after each refresh. The
		/// rowset is aligned only once, after the loop, and filters are then validated with
		/// argument 1.
		/// </summary>
		public override void First()
		{
			try
			{
				try
				{
					InternalRefresh();
					Boolean Repositioned = true;
					while (Repositioned)
					{
						Repositioned = false;
						TEDBIndexNavigator LIndexNavigator = FIndexNavigators[FActiveIndex];
						LIndexNavigator.First(ref Repositioned);
						if (!Repositioned)
						{
							LIndexNavigator.ValidatePosition(1, ref Repositioned);
						}
						if (Repositioned)
						{
							InternalRefresh();
						}
					}
					base.RepositionActiveRow();
				}
				finally
				{
					FTableManager.UnlockObject(TEDBLockType.ltRead);
				}
			}
			catch (System.Exception e)
			{
				System.Exception E = e;
				TEDBLocalSessionManager SessionManager = FTableManager.DatabaseManager.SessionManager;
				SessionManager.HandleException(E, 210);
				throw;
			}
			ValidateFilteredPosition(1);
		}
		
		/// <summary>
		/// Next and Prior add filter validation to the internal moves, with the same argument (1 or
		/// 2) that their navigator steps pass to ValidatePosition.
		/// </summary>
		public override void Next()
		{
			InternalNext();
			ValidateFilteredPosition(1);
		}
		
		public override void Prior()
		{
			InternalPrior();
			ValidateFilteredPosition(2);
		}
		
		/// <summary>
		/// Mirror of First, using Last and argument 2.
		/// </summary>
		public override void Last()
		{
			try
			{
				try
				{
					InternalRefresh();
					Boolean Repositioned = true;
					while (Repositioned)
					{
						Repositioned = false;
						TEDBIndexNavigator LIndexNavigator = FIndexNavigators[FActiveIndex];
						LIndexNavigator.Last(ref Repositioned);
						if (!Repositioned)
						{
							LIndexNavigator.ValidatePosition(2, ref Repositioned);
						}
						if (Repositioned)
						{
							InternalRefresh();
						}
					}
					base.RepositionActiveRow();
				}
				finally
				{
					FTableManager.UnlockObject(TEDBLockType.ltRead);
				}
			}
			catch (System.Exception e)
			{
				System.Exception E = e;
				TEDBLocalSessionManager SessionManager = FTableManager.DatabaseManager.SessionManager;
				SessionManager.HandleException(E, 211);
				throw;
			}
			ValidateFilteredPosition(2);
		}
		
		/// <summary>
		/// Builds the current row's key for the given index (the active one when -1) and compares
		/// it with Values. The optional partial length and case setting are passed through to the
		/// compare. With CompareRowID, Values must be TEDBKeyValues so that its RowID can be
		/// compared too. With no current row the result is false.
		/// </summary>
		public Boolean MatchingKeyValues(TEDBValues Values, [DefaultParameterValue(0)] Int32 PartialLength, [DefaultParameterValue(false)] Boolean CaseInsensitive, [DefaultParameterValue(-1)] Int32 IndexNumber, [DefaultParameterValue(false)] Boolean CompareRowID)
		{
			Boolean Result = false;
			if (IndexNumber == -1)
			{
				IndexNumber = FActiveIndex;
			}
			if (RowsetNavigator.Row != null)
			{
				SetKeyValues(RowsetNavigator.Row.Values, IndexNumber);
				Result = FKeyValues[IndexNumber].Compare(Values, PartialLength, CaseInsensitive) == 0;
				if (Result && CompareRowID)
				{
					Result = FKeyValues[IndexNumber].RowID == ((Values) as TEDBKeyValues).RowID;
				}
			}
			else
			{
				Result = false;
			}
			return Result;
		}
		
		/// <summary>
		/// Searches for the first entry equal to or greater than the bookmark and aligns the rowset
		/// to it. The result is true only if the rowset ends up on the same row number as the
		/// navigator, so a bookmark whose row cannot be reached gives false.
		/// </summary>
		public override Boolean SetToBookmark(TEDBKeyValues BookmarkValues)
		{
			Boolean Result;
			try
			{
				TEDBIndexNavigator IndexNavigator = FIndexNavigators[FActiveIndex];
				try
				{
					InternalRefresh();
					Boolean Repositioned = true;
					while (Repositioned)
					{
						Repositioned = false;
						IndexNavigator.Search(TEDBSearchType.stEqualGreater, BookmarkValues, 0, false, ref Repositioned);
						if (Repositioned)
						{
							InternalRefresh();
						}
					}
					base.RepositionActiveRow();
					Result = FRowsetNavigator.RowNumber == IndexNavigator.RowNumber;
				}
				finally
				{
					FTableManager.UnlockObject(TEDBLockType.ltRead);
				}
			}
			catch (System.Exception e)
			{
				System.Exception E = e;
				TEDBLocalSessionManager SessionManager = FTableManager.DatabaseManager.SessionManager;
				SessionManager.HandleException(E, 217);
				throw;
			}
			ValidateFilteredPosition(0);
			return Result;
		}
		
		/// <summary>
		/// Allocates the row returned by SynchronizeRow. Dispose frees it.
		/// </summary>
		public void CreateSynchronizeRow()
		{
			FSynchronizeRow = CreateRow();
		}
		
		/// <summary>
		/// Like SetToBookmark, but it also restores the bookmark's BOF and EOF flags on the
		/// navigator. It runs only while Synchronized is false, and it sets Synchronized back to
		/// true even if the move throws. It has no exception handler of its own and does not
		/// validate filters.
		/// </summary>
		public void SynchronizeToBookmark(TEDBKeyValues BookmarkValues, Boolean BookmarkBOF, Boolean BookmarkEOF)
		{
			if (!FSynchronized)
			{
				try
				{
					TEDBIndexNavigator IndexNavigator = FIndexNavigators[FActiveIndex];
					try
					{
						InternalRefresh();
						Boolean Repositioned = true;
						while (Repositioned)
						{
							Repositioned = false;
							IndexNavigator.Search(TEDBSearchType.stEqualGreater, BookmarkValues, 0, false, ref Repositioned);
							if (!Repositioned)
							{
								IndexNavigator.SetFlags(BookmarkBOF, BookmarkEOF, ref Repositioned);
							}
							if (Repositioned)
							{
								InternalRefresh();
							}
						}
						base.RepositionActiveRow();
					}
					finally
					{
						FTableManager.UnlockObject(TEDBLockType.ltRead);
					}
				}
				finally
				{
					FSynchronized = true;
				}
			}
		}
		
		/// <summary>
		/// Moves the active navigator to a sequence number, with the same refresh-and-retry loop
		/// and final validation as the other positioning methods.
		/// </summary>
		public override void SetToSequenceNumber(Int32 Value)
		{
			try
			{
				try
				{
					InternalRefresh();
					Boolean Repositioned = true;
					while (Repositioned)
					{
						Repositioned = false;
						TEDBIndexNavigator LIndexNavigator = FIndexNavigators[FActiveIndex];
						LIndexNavigator.GotoSequenceNumber(Value, ref Repositioned);
						if (!Repositioned)
						{
							LIndexNavigator.ValidatePosition(0, ref Repositioned);
						}
						if (Repositioned)
						{
							InternalRefresh();
						}
					}
					base.RepositionActiveRow();
				}
				finally
				{
					FTableManager.UnlockObject(TEDBLockType.ltRead);
				}
			}
			catch (System.Exception e)
			{
				System.Exception E = e;
				TEDBLocalSessionManager SessionManager = FTableManager.DatabaseManager.SessionManager;
				SessionManager.HandleException(E, 214);
				throw;
			}
			ValidateFilteredPosition(0);
		}
		
		/// <summary>
		/// Builds the active index key from a full row, then positions on the first entry that is
		/// equal or greater. Because SetKeyValues runs before the lock is released, a failure there
		/// still reaches the finally block.
		/// </summary>
		public override void SetToRowValues(TEDBRowValues Values)
		{
			try
			{
				TEDBIndexNavigator IndexNavigator = FIndexNavigators[FActiveIndex];
				try
				{
					SetKeyValues(Values, -1);
					InternalRefresh();
					Boolean Repositioned = true;
					while (Repositioned)
					{
						Repositioned = false;
						IndexNavigator.Search(TEDBSearchType.stEqualGreater, (TEDBKeyValues) FKeyValues[FActiveIndex], 0, false, ref Repositioned);
						if (Repositioned)
						{
							InternalRefresh();
						}
					}
					base.RepositionActiveRow();
				}
				finally
				{
					FTableManager.UnlockObject(TEDBLockType.ltRead);
				}
			}
			catch (System.Exception e)
			{
				System.Exception E = e;
				TEDBLocalSessionManager SessionManager = FTableManager.DatabaseManager.SessionManager;
				SessionManager.HandleException(E, 216);
				throw;
			}
			ValidateFilteredPosition(0);
		}
		
		/// <summary>
		/// Searches with an index that GetIndexForColumns picks for the columns and case setting,
		/// which may differ from the active index. When no index fits, it falls back to the base
		/// class Locate.
		/// </summary>
		public override Boolean Locate(TEDBMappedCursorColumns ColumnsToSearch, TEDBValues ColumnValues, [DefaultParameterValue(0)] Int32 PartialLength, [DefaultParameterValue(false)] Boolean CaseInsensitive)
		{
			Boolean Result;
			try
			{
				TEDBIndex LIndex = GetIndexForColumns(ColumnsToSearch, CaseInsensitive);
				if (LIndex != null)
				{
					try
					{
						TEDBIndexNavigator LIndexNavigator = FIndexNavigators[LIndex.Position];
						Result = false;
						InternalRefresh();
						Boolean Repositioned = true;
						while (Repositioned)
						{
							Repositioned = false;
							Result = LIndexNavigator.Search(TEDBSearchType.stEqualGreater, ColumnValues, PartialLength, CaseInsensitive, ref Repositioned) == 0;
							if (Repositioned)
							{
								InternalRefresh();
							}
							else if (Result)
							{
								// A key match is accepted only if the rowset can actually move to
								// that row. If it cannot, the loop walks forward while the keys
								// still match, and stops at the first row the rowset reaches or at
								// EOF.
								base.RepositionNewRow(LIndexNavigator.RowNumber);
								if (FRowsetNavigator.RowNumber == LIndexNavigator.RowNumber)
								{
									Result = true;
								}
								else
								{
									Result = false;
								}
								while (!Result && !LIndexNavigator.EoF)
								{
									LIndexNavigator.Next(ref Repositioned);
									if (Repositioned)
									{
										// A repositioning raised inside the inner walk leaves the
										// flag set, so the outer loop refreshes and repeats the
										// whole search.
										break;
									}
									else
									{
										base.RepositionNewRow(LIndexNavigator.RowNumber);
										if (FRowsetNavigator.RowNumber == LIndexNavigator.RowNumber)
										{
											Result = true;
										}
										else
										{
											Result = false;
										}
										// Once the walk has passed the matching keys, the result
										// is false even if the rowset reached a row.
										if (((TEDBKeyValues) LIndexNavigator.Key).Compare(ColumnValues, PartialLength, CaseInsensitive) != 0)
										{
											Result = false;
											break;
										}
									}
								}
							}
						}
					}
					finally
					{
						FTableManager.UnlockObject(TEDBLockType.ltRead);
					}
				}
				else
				{
					Result = base.Locate(ColumnsToSearch, ColumnValues, PartialLength, CaseInsensitive);
				}
			}
			catch (System.Exception e)
			{
				System.Exception E = e;
				TEDBLocalSessionManager SessionManager = FTableManager.DatabaseManager.SessionManager;
				SessionManager.HandleException(E, 218);
				throw;
			}
			ValidateFilteredPosition(0);
			return Result;
		}
		
		/// <summary>
		/// Always true when no range is set on the active index. Otherwise the row's key is rebuilt
		/// and must compare as 0 against the navigator's range.
		/// </summary>
		public override Boolean CheckWithinRange(TEDBRowValues RowValues)
		{
			Boolean Result = true;
			if (FIndexNavigators[FActiveIndex].RangeInEffect)
			{
				SetKeyValues(RowValues, -1);
				Result = FIndexNavigators[FActiveIndex].CheckRange(FKeyValues[FActiveIndex]) == 0;
			}
			return Result;
		}
		
		/// <summary>
		/// Searches the active index for key values. With NearestMatch and a last key column whose
		/// DataType is 1, the partial length is the length of that last string value. For example,
		/// a last value of "Sm" gives partial length 2.
		/// </summary>
		public override Boolean Find(TEDBKeyValues Values, [DefaultParameterValue(false)] Boolean NearestMatch, [DefaultParameterValue(false)] Boolean CaseInsensitive)
		{
			Boolean Result;
			try
			{
				TEDBIndexNavigator IndexNavigator = FIndexNavigators[FActiveIndex];
				try
				{
					Int32 ColumnPartialLength = 0;
					// The shared index manager is pointed at the active index before its
					// ActiveIndex is read for the column lookup.
					IndexNavigator.IndexManager.IndexNumber = FActiveIndex;
					if (NearestMatch && Values.Count > 0)
					{
						TEDBIndex ActiveIndex = IndexNavigator.IndexManager.ActiveIndex;
						TEDBColumn IDataType = ActiveIndex.IndexColumns[Values.Count - 1].SourceColumn;
						if (IDataType.DataType == 1)
						{
							ColumnPartialLength = edbstring.Units.edbstring.StringLength(Values.Items[Values.Count - 1].AsString);
						}
					}
					else
					{
						ColumnPartialLength = 0;
					}
					Result = false;
					InternalRefresh();
					Boolean Repositioned = true;
					while (Repositioned)
					{
						Repositioned = false;
						Result = IndexNavigator.Search(TEDBSearchType.stEqualGreater, Values, ColumnPartialLength, CaseInsensitive, ref Repositioned) == 0;
						if (Repositioned)
						{
							InternalRefresh();
						}
						else if (Result || NearestMatch)
						{
							// With NearestMatch the row reached is kept even without an exact
							// match. The walk below only covers entries whose key still compares
							// equal, and it checks the compare before each step.
							base.RepositionActiveRow();
							if (FRowsetNavigator.RowNumber == IndexNavigator.RowNumber)
							{
								Result = true;
							}
							else
							{
								Result = false;
							}
							while (!Result && !IndexNavigator.EoF && ((TEDBKeyValues) IndexNavigator.Key).Compare(Values, ColumnPartialLength, CaseInsensitive) == 0)
							{
								IndexNavigator.Next(ref Repositioned);
								if (Repositioned)
								{
									break;
								}
								else
								{
									base.RepositionActiveRow();
									if (FRowsetNavigator.RowNumber == IndexNavigator.RowNumber)
									{
										Result = true;
									}
									else
									{
										Result = false;
									}
								}
							}
						}
					}
				}
				finally
				{
					FTableManager.UnlockObject(TEDBLockType.ltRead);
				}
			}
			catch (System.Exception e)
			{
				System.Exception E = e;
				TEDBLocalSessionManager SessionManager = FTableManager.DatabaseManager.SessionManager;
				SessionManager.HandleException(E, 219);
				throw;
			}
			ValidateFilteredPosition(0);
			return Result;
		}
		
		/// <summary>
		/// The range is stored on the active navigator first, and then the range filter is
		/// activated so that its bitmap is built from that range.
		/// </summary>
		public override void SetRange(TEDBKeyValues StartValues, TEDBKeyValues EndValues)
		{
			try
			{
				FIndexNavigators[FActiveIndex].SetRange(StartValues, EndValues);
				ActivateFilter(RangeFilter);
			}
			catch (System.Exception e)
			{
				System.Exception E = e;
				TEDBLocalSessionManager SessionManager = FTableManager.DatabaseManager.SessionManager;
				SessionManager.HandleException(E, 220);
				throw;
			}
		}
		
		/// <summary>
		/// Clears the range on the active navigator and deactivates the range filter.
		/// SetActiveIndex also cancels the old navigator's range when switching.
		/// </summary>
		public override void CancelRange()
		{
			try
			{
				FIndexNavigators[FActiveIndex].CancelRange();
				DeactivateFilter(RangeFilter);
			}
			catch (System.Exception e)
			{
				System.Exception E = e;
				TEDBLocalSessionManager SessionManager = FTableManager.DatabaseManager.SessionManager;
				SessionManager.HandleException(E, 221);
				throw;
			}
		}
		
		/// <summary>
		/// Stores the bounds in the inherited sequence number fields before activation, because the
		/// filter's Update reads them from the cursor.
		/// </summary>
		public override void SetSequenceRange(Int32 StartSeqNumber, Int32 EndSeqNumber)
		{
			try
			{
				FStartSequenceNumber = StartSeqNumber;
				FEndSequenceNumber = EndSeqNumber;
				ActivateFilter(FSequenceRangeFilter);
			}
			catch (System.Exception e)
			{
				System.Exception E = e;
				TEDBLocalSessionManager SessionManager = FTableManager.DatabaseManager.SessionManager;
				SessionManager.HandleException(E, 226);
				throw;
			}
		}
		
		public override void CancelSequenceRange()
		{
			try
			{
				DeactivateFilter(FSequenceRangeFilter);
			}
			catch (System.Exception e)
			{
				System.Exception E = e;
				TEDBLocalSessionManager SessionManager = FTableManager.DatabaseManager.SessionManager;
				SessionManager.HandleException(E, 227);
				throw;
			}
		}
		
	}

	/// <summary>
	/// Index navigator that defers to its owning cursor for the row count and for an extra
	/// row-validity check.
	/// </summary>
	[TUnitName("edblocal")]
	public class TEDBCursorIndexNavigator : TEDBIndexNavigator
	{
		internal TEDBLocalCursor
			FCursor;
		protected internal override Int32 GetRowCount()
		{
			Object result = FCursor.RowCount;return (Int32) result;
		}
		
		/// <summary>
		/// A row is valid only if both the base navigator and the cursor accept it. The cursor is
		/// asked only when the base check passes.
		/// </summary>
		protected internal override Boolean RowValid(Int32 ExistingRowNumber)
		{
			Boolean Result = base.RowValid(ExistingRowNumber);
			if (Result)
			{
				Result = FCursor.RowValid(ExistingRowNumber);
			}
			return Result;
		}
		
		public TEDBCursorIndexNavigator(TEDBLocalCursor OwnerCursor, TEDBIndexManager Owner, Int32 Number) : base(Owner, Number)
		{
			FCursor = OwnerCursor;
		}
	}

	/// <summary>
	/// Filter that limits the cursor to the key range of the active index. Update builds the bitmap
	/// in bulk from the range, while CheckRow and UpdateRow test single rows through
	/// CheckWithinRange.
	/// </summary>
	[TUnitName("edblocal")]
	public class TEDBRangeFilter : TEDBLocalFilter
	{
		public override void Update(TEDBTokenOperator UpperOperator)
		{
			TEDBLocalCursor WithVar0 = Cursor;
			GetIndexNavigator(WithVar0.ActiveIndex).BuildRangeBitmap(Bitmap, WithVar0.RangeStartValues, WithVar0.RangeEndValues);
		}
		
		public override Boolean CheckRow(TEDBRowValues RowValues)
		{
			Boolean result = base.CheckRow(RowValues);
			if (result)
			{
				result = Cursor.CheckWithinRange(RowValues);
			}
			return result;
		}
		
		/// <summary>
		/// After the base update, clears the row's bit when its new values have left the range.
		/// </summary>
		public override void UpdateRow(Int32 RowNumber, TEDBRowValues RowValues)
		{
			base.UpdateRow(RowNumber, RowValues);
			TEDBLocalCursor WithVar0 = Cursor;
			if (!WithVar0.CheckWithinRange(RowValues))
			{
				Bitmap.ClearBit(RowNumber);
			}
		}
		
		public TEDBRangeFilter(TEDBLocalCursor OwnerCursor) : base(OwnerCursor)
		{
		}
	}

	/// <summary>
	/// Builds its bitmap from the cursor's start and end sequence numbers on the active index.
	/// CheckRow and UpdateRow are inherited unchanged, so single rows are still tested with
	/// CheckWithinRange.
	/// </summary>
	[TUnitName("edblocal")]
	public class TEDBSequenceRangeFilter : TEDBRangeFilter
	{
		public override void Update(TEDBTokenOperator UpperOperator)
		{
			TEDBLocalCursor WithVar0 = Cursor;
			GetIndexNavigator(WithVar0.ActiveIndex).BuildSequenceRangeBitmap(Bitmap, WithVar0.StartSequenceNumber, WithVar0.EndSequenceNumber);
		}
		
		public TEDBSequenceRangeFilter(TEDBLocalCursor OwnerCursor) : base(OwnerCursor)
		{
		}
	}
}
