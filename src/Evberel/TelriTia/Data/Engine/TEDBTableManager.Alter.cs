/*
 * Alters a table by moving its rows, indexes, key constraints, identity seeds and published
 * updates from this table manager into a second manager that holds the altered table definition.
 * Each Alter method walks this manager's rowset or published-update blocks in order and converts
 * or checks each item against NewTableManager's definition. On success it copies the matching
 * header to the new manager and marks it modified. AlterState flags on the new table decide which
 * index and constraint steps run, and whether indexes are built from the new rowset or from this
 * one. The blob and published-update readers and writers share scratch compression streams, which
 * are emptied after each use.
 */
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using System.Data.OleDb;
	using System.Runtime.CompilerServices;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Printing;
	
	
	


	using Evberel.TelriTia.Data.Engine.Units;
	
	public partial class TEDBTableManager : TEDBVirtualTableManager
	{
		
		/// <summary>
		/// Copies every row whose Status is not 1 into NewTableManager through InsertRow, then runs
		/// delayed constraint checks and AlterPublishedUpdates. It returns false when progress is
		/// cancelled or a later step fails. Row-level errors are logged and then rethrown.
		/// </summary>
		public bool Alter(TEDBTableManager NewTableManager)
		{
			bool result;
			int i;
			int j;
			int k;
			int NewRowNumber = 0, NewRowVersion = 0, NewRowPosition = 0;
			TEDBIndex I;
			TEDBRowsetRow OldRow;
			TEDBRowsetRowValues NewRowValues;
			TEDBRowsetRow NewRow;
			TEDBRowsetRowValues OldRowValues;
			
			// Result set indexes on the new table are dropped first. Walking backward lets Remove
			// delete the current entry without shifting the entries still to be visited.
			i = NewTableManager.Table.Indexes.Count - 1;
		    if (i >= 0) {
		        do {
		            I = NewTableManager.Table.Indexes[i];
					if (I.ResultSetIndex) {
						if (NewTableManager.IndexManager().DropIndex(I.Position)) {
							NewTableManager.DeleteKeyValues(I.Position);
							NewTableManager.DeleteIndexNavigator(I.Position);
							NewTableManager.Table.Indexes.Remove(I);
							// FreeAndNil takes a ref object, so the index passes through a
							// temporary variable and is cast back afterwards.
							object tempRefVar_ = I;
							edbcommon.FreeAndNil(ref tempRefVar_);
							I = (TEDBIndex)(tempRefVar_ as TEDBIndex);
						}
					}
		            i--;
		        } while (!(i == -1));
		    }
			
			// One row and one value set are reused for every old row. The outer finally frees them
			// even when a row throws.
			NewRow = NewTableManager.CreateNewRow();
	        NewRowValues = new TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, NewTableManager.Table.Columns, true);
	        NewRowValues.Row = NewRow;
	        try {
				OldRowValues = new TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, FTable.Columns, true);
				try {
					result = true;
					// The loop also stops once result turns false after a progress check, and that
					// skips every post-loop step.
					for (k = 1; result && k <= FRowsetManager.LastNumber; k++) {
						OldRow = FRowsetManager.GetRow(k, true, 1, FRowsetManager.MaxReadAheadBuffers);
						try {
							if (OldRow.Status != 1) {
								OldRowValues.Row = OldRow;
								// Both are reset for each row so values from the previous row
								// don't carry over; columns with OldPosition -1 keep this cleared
								// state.
								NewRow.Initialize();
								NewRowValues.Clear();
								var Self = NewRowValues;
								for (int TempCtr = 0; TempCtr <= Self.Count - 1; TempCtr ++) {
									i = TempCtr;
									// New column i takes its value from the old column at
									// OldPosition. For example, a new column with OldPosition 2
									// copies OldRowValues.Items[2], while -1 marks a column with
									// no source in the old table.
									if (NewTableManager.Table.Columns[i].OldPosition != -1) {
										try {
											Self.Items[i].Assign(OldRowValues.Items[NewTableManager.Table.Columns[i].OldPosition]);
										} catch (Exception E) {
											Borland.Delphi.Units.System.aps = E;
											Self.Items[i].Null = true;
											j = FTable.Indexes.GetIndexNumberForType(1);
											this.SetKeyValues(OldRowValues, j, true);
											if (E is EEDBException) {
												this.DatabaseManager.SessionManager.LogMessage(edbstring.FormatString("The value for the %s column has been set to NULL for the row %s due to an error (%s)", new string[] { (string)(NewTableManager.Table.Columns[i].Name), (string)(edblocal.KeyValuesAsString(FKeyValues[j])), (string)((E as EEDBException).ErrorMsg) }));
											} else {
												this.DatabaseManager.SessionManager.LogMessage(edbstring.FormatString("The value for the %s column has been set to NULL for the row %s due to an error (%s)", new string[] { (string)(NewTableManager.Table.Columns[i].Name), (string)(edblocal.KeyValuesAsString(FKeyValues[j])), (string)(E.Message) }));
											}
											Borland.Delphi.Units.System.aps = null;
										}
									}
								}
								NewTableManager.InsertRow(NewRowValues, ref NewRowNumber, ref NewRowVersion, ref NewRowPosition, true);
							}
						} catch (Exception E) {
							Borland.Delphi.Units.System.aps = E;
							j = FTable.Indexes.GetIndexNumberForType(1);
							this.SetKeyValues(OldRowValues, j, true);
							this.DatabaseManager.SessionManager.LogMessage(edbstring.FormatString("The alteration could not complete due to an error with the row %s (%s)", new string[] { (string)(edblocal.KeyValuesAsString(FKeyValues[j])), (string)(E.Message) }));
							throw;
						} finally {
							FRowsetManager.PutRow(OldRow);
						}
						// Progress is the percentage of row numbers visited, passed through apv
						// and cast to int. For example, row 50 of 200 gives 25.
						result = DatabaseManager.SessionManager.CheckProgressInterval((int)Borland.Delphi.Units.System.apv((double)(k) / (double)(FRowsetManager.LastNumber) * 100));
					}
					if (result) {
						// When the table defers constraint checks, they run once over all inserted
						// rows after the copy.
						if (NewTableManager.Table.DelayedConstraintCheck) {
							result = NewTableManager.CheckTableConstraints(TEDBTableOperation.toInsertRow, "Checking constraints", "The alteration could not complete due to an error with the row %s (%s)");
						}
						if (result) {
							result = AlterPublishedUpdates(NewTableManager);
						}
						// Headers are copied and the manager is marked modified only when the
						// copy, the constraint check and the published updates all returned true.
						if (result) {
							NewTableManager.CopyHeaders(this);
							NewTableManager.SetModified();
						}
					}
				} finally {
					object tempRefVar_2 = OldRowValues;
					edbcommon.FreeAndNil(ref tempRefVar_2);
					OldRowValues = (TEDBRowsetRowValues)(tempRefVar_2 as TEDBRowsetRowValues);
				}
			} finally {
				object tempRefVar_3 = NewRowValues;
				edbcommon.FreeAndNil(ref tempRefVar_3);
				NewRowValues = (TEDBRowsetRowValues)(tempRefVar_3 as TEDBRowsetRowValues);
				object tempRefVar_4 = NewRow;
				edbcommon.FreeAndNil(ref tempRefVar_4);
				NewRow = (TEDBRowsetRow)(tempRefVar_4 as TEDBRowsetRow);
			}
			return result;
		}

		/// <summary>
		/// Writes altered rows straight into free rows of NewTableManager's rowset instead of going
		/// through InsertRow. Rows whose Status is not 1 get converted column values, then
		/// identity, last, generated and default values, then required-column and non-key
		/// constraint checks, and finally their blobs are saved. Rows with Status 1 are copied as
		/// they are.
		/// </summary>
		public bool AlterRows(TEDBTableManager NewTableManager)
		{
			bool result = false;
			int i;
			int j;
			int k;
			TEDBRowsetRow OldRow;
			TEDBRowsetRow NewRow;
			TEDBRowsetRowValues OldRowValues;
			TEDBRowsetRowValues NewRowValues;
			
			TEDBLocalSessionManager SM = DatabaseManager.SessionManager;
			SM.AlterStatus(0, FTable, "Altering rows");
			SM.StartProgress();
			try {
				NewRowValues = new TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, NewTableManager.Table.Columns, true);
				OldRowValues = new TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, FTable.Columns, true);
				try {
					result = true;
					for (k = 1; result && k <= FRowsetManager.LastNumber; k++) {
						OldRow = FRowsetManager.GetRow(k, true, 1, FRowsetManager.MaxReadAheadBuffers);
						OldRowValues.Row = OldRow;
						// One new row is taken for every old row number, so the new rowset
						// receives a row for each old one in the same order. Both rows are
						// released in the finally block.
						NewRow = NewTableManager.RowsetManager().GetNextFreeRow();
						NewRowValues.Row = NewRow;
						try {
							if (OldRow.Status != 1) {
								NewRowValues.Clear();
								var Self = NewRowValues;
								for (int TempCtr = 0; TempCtr <= Self.Count - 1; TempCtr ++) {
									i = TempCtr;
									if (NewTableManager.Table.Columns[i].OldPosition != -1) {
										try {
											Self.Items[i].Assign(OldRowValues.Items[NewTableManager.Table.Columns[i].OldPosition]);
										} catch (Exception E) {
											Borland.Delphi.Units.System.aps = E;
											Self.Items[i].Null = true;
											j = FTable.Indexes.GetIndexNumberForType(1);
											this.SetKeyValues(OldRowValues, j, true);
											if (E is EEDBException) {
												DatabaseManager.SessionManager.LogMessage(edbstring.FormatString("The value for the %s column has been set to NULL for the row %s due to an error (%s)", new string[] { (string)(NewTableManager.Table.Columns[i].Name), (string)(edblocal.KeyValuesAsString(FKeyValues[j])), (string)((E as EEDBException).ErrorMsg) }));
											} else {
												DatabaseManager.SessionManager.LogMessage(edbstring.FormatString("The value for the %s column has been set to NULL for the row %s due to an error (%s)", new string[] { (string)(NewTableManager.Table.Columns[i].Name), (string)(edblocal.KeyValuesAsString(FKeyValues[j])), (string)(E.Message) }));
											}
											Borland.Delphi.Units.System.aps = null;
										}
									}
								}
								// Identity, last values, generated values and defaults are filled
								// in before the required-column and constraint checks, so those
								// checks see the completed row.
								NewTableManager.SetIdentity(NewRowValues);
								NewTableManager.RowsetManager().SetLastValues(NewRowValues);
								NewTableManager.SetGenerated(NewRowValues, true);
								NewTableManager.SetDefaults(NewRowValues);
								NewTableManager.CheckAlteredRequiredColumns(NewTableManager.Table, NewRowValues);
								NewTableManager.CheckAlteredNonKeyConstraints(NewTableManager.Table, NewRowValues);
								// Blob streams are saved under the new row's Version.
								NewRowValues.SaveBlobStreams(NewRow.Version);
							} else {
								// Rows with Status 1 are copied whole with Assign, and the value
								// set is cleared so it holds nothing from the previous row.
								NewRow.Assign(OldRow);
								NewRowValues.Clear();
							}
							// Every row taken from the new rowset is flagged Modified, whether it
							// was converted or copied.
							NewRow.Modified = true;
						} catch (Exception E) {
							Borland.Delphi.Units.System.aps = E;
							j = FTable.Indexes.GetIndexNumberForType(1);
							this.SetKeyValues(OldRowValues, j, true);
							this.DatabaseManager.SessionManager.LogMessage(edbstring.FormatString("The alteration could not complete due to an error with the row %s (%s)", new string[] { (string)(edblocal.KeyValuesAsString(FKeyValues[j])), (string)(E.Message) }));
							throw;
						} finally {
							FRowsetManager.PutRow(OldRow);
							NewTableManager.RowsetManager().PutRow(NewRow);
						}
						result = DatabaseManager.SessionManager.CheckProgressInterval((int)Borland.Delphi.Units.System.apv((double)(k) / (double)(FRowsetManager.LastNumber) * 100));
					}
					if (result) {
						// The new rowset takes over the old header and row count only when every
						// row was written and progress was not cancelled.
						NewTableManager.RowsetManager().CopyHeader(FRowsetManager);
						NewTableManager.RowsetManager().SetRowCount(FRowsetManager.RowCount);
						NewTableManager.SetModified();
					}
				} finally {
					object tempRefVar_ = OldRowValues;
					edbcommon.FreeAndNil(ref tempRefVar_);
					OldRowValues = (TEDBRowsetRowValues)(tempRefVar_ as TEDBRowsetRowValues);
					object tempRefVar_2 = NewRowValues;
					edbcommon.FreeAndNil(ref tempRefVar_2);
					NewRowValues = (TEDBRowsetRowValues)(tempRefVar_2 as TEDBRowsetRowValues);
				}
			} finally {
				DatabaseManager.SessionManager.EndProgress();
			}
			return result;
		}

		/// <summary>
		/// Rebuilds or alters indexes on NewTableManager as AlterState selects. With
		/// asRebuildAllIndexes set, every index of the new table is built from scratch. Otherwise
		/// the indexes are backed up, result set indexes may be dropped, and only altered indexes
		/// of type 0 or 4 are altered and rebuilt. Indexes are built from the new rowset when
		/// asRebuildRows is set, and from this manager's rowset otherwise.
		/// </summary>
		public bool AlterIndexes(TEDBTableManager NewTableManager)
		{
			bool result;
			int i;
			TEDBLocalSessionManager SM;
			int j;
			TEDBIndex I, NewIndex;
			int OldKeySize;
			
			if ((NewTableManager.Table.AlterState & TEDBAlterStates.asRebuildAllIndexes) != 0) {
				result = true;
				if ((NewTableManager.Table.AlterState & TEDBAlterStates.asIndexesDropped) != 0) {
					i = NewTableManager.Table.Indexes.Count - 1;
                    if (i >= 0) {
                        do {
                            I = NewTableManager.Table.Indexes[i];
							if (I.ResultSetIndex) {
								result = NewTableManager.IndexManager().DropIndex(I.Position);
								if (result) {
									NewTableManager.DeleteKeyValues(I.Position);
									NewTableManager.DeleteIndexNavigator(I.Position);
									NewTableManager.Table.Indexes.Remove(I);
									object tempRefVar_ = I;
									edbcommon.FreeAndNil(ref tempRefVar_);
									I = (TEDBIndex)(tempRefVar_ as TEDBIndex);
								}
							}
                            i--;
                        } while (!(i == -1));
                    }
				}
				 // Each index gets its own status message and its own progress range.
				 var Self = NewTableManager.Table.Indexes;
                for (int TempCtr = 0; TempCtr <= Self.Count - 1; TempCtr ++) {
                    j = TempCtr;
                    I = Self[j];
                    SM = DatabaseManager.SessionManager;
                    SM.AlterStatus(0, FTable, edbstring.FormatString("Altering %s %s", new string[] { (string)( I.TypeName), (string)( I.Name) }));
                    SM.StartProgress();
                    try {
                        if ((NewTableManager.Table.AlterState & TEDBAlterStates.asRebuildRows) != 0) {
                            // BuildNormalIndex sits before the && so that every index is still
                            // built after an earlier one returned false; the overall result is
                            // false if any build failed.
                            result = NewTableManager.BuildNormalIndex(NewTableManager.RowsetManager(), I) && result;
                        } else {
                            result = NewTableManager.BuildNormalIndex(RowsetManager(), I) && result;
                        }
                    } finally {
                        DatabaseManager.SessionManager.EndProgress();
                    }
                }
			} else {
				// If BackupIndexes returns false, all index work and the header copy are skipped.
				result = this.BackupIndexes(NewTableManager);
				if (result) {
					if ((NewTableManager.Table.AlterState & TEDBAlterStates.asIndexesDropped) != 0) {
						i = NewTableManager.Table.Indexes.Count - 1;
						if (i >= 0) {
							do {
								I = NewTableManager.Table.Indexes[i];
								if (I.ResultSetIndex) {
									result = NewTableManager.IndexManager().DropIndex(I.Position);
									if (result) {
										NewTableManager.DeleteKeyValues(I.Position);
										NewTableManager.DeleteIndexNavigator(I.Position);
										NewTableManager.Table.Indexes.Remove(I);
										object tempRefVar_2 = I;
										edbcommon.FreeAndNil(ref tempRefVar_2);
										I = (TEDBIndex)(tempRefVar_2 as TEDBIndex);
									}
								}
								i--;
							} while (!(i == -1));
						}
					}
					if ((NewTableManager.Table.AlterState & TEDBAlterStates.asIndexesAltered) != 0) {
						 var Self = NewTableManager.Table.Indexes;
						for (int TempCtr = 0; TempCtr <= Self.Count - 1; TempCtr ++) {
							i = TempCtr;
							I = Self[i];
							if (I.Altered) {
								switch (I.IndexType) {
									case 0:
									case 4:
										// The matching index is looked up by ID in this manager's
										// table. An altered index with no match is left as it is.
										NewIndex = (TEDBIndex)(FTable.Indexes.FindByID(I.ID, false) as TEDBIndex);
										if (NewIndex != null) {
											SM = DatabaseManager.SessionManager;
											SM.AlterStatus(0, FTable, edbstring.FormatString("Altering %s %s", new string[] { (string)( I.TypeName), (string)( I.Name) }));
											SM.StartProgress();
											try {
												// AlterIndex runs while the index temporarily
												// carries the key size of the matching index in this
												// manager's table. The finally restores the new key
												// size even if AlterIndex throws.
												OldKeySize = I.IndexColumns.KeySize;
												I.IndexColumns.KeySize = NewIndex.IndexColumns.KeySize;
												try {
													NewTableManager.IndexManager().AlterIndex(i);
												} finally {
													I.IndexColumns.KeySize = OldKeySize;
												}
												if ((NewTableManager.Table.AlterState & TEDBAlterStates.asRebuildRows) != 0) {
													result = NewTableManager.BuildNormalIndex(NewTableManager.RowsetManager(), I) && result;
												} else {
													result = NewTableManager.BuildNormalIndex(RowsetManager(), I) && result;
												}
											} finally {
												DatabaseManager.SessionManager.EndProgress();
											}
										}
										break;
								}
							}
						}
					}
				}
			}
			// The index header is copied and the manager is marked modified only on overall
			// success.
			if (result) {
				NewTableManager.IndexManager().CopyHeader(FIndexManager);
				NewTableManager.SetModified();
			}
			return result;
		}
		
		/// <summary>
		/// Applies changes to key constraints of types 1, 2 and 3 on NewTableManager by dropping,
		/// adding or altering their enforcing indexes. Constraints are matched between the two
		/// tables by ID, and each change gets its own status message and progress range.
		/// </summary>
		public bool AlterConstraints(TEDBTableManager NewTableManager)
		{
			TEDBConstraint C;
			int i;
			bool result;
			TEDBIndex I;
			TEDBConstraint NewC;
			int OldKeySize;
			TEDBLocalSessionManager SM;
			
			// When any of these index flags is set, BackupIndexes is not called here. With none of
			// them set, it runs first, and a false result skips all constraint work.
			if ((NewTableManager.Table.AlterState & TEDBAlterStates.asRebuildAllIndexes) != 0 || (NewTableManager.Table.AlterState & TEDBAlterStates.asIndexesAltered) != 0 || (NewTableManager.Table.AlterState & TEDBAlterStates.asIndexesDropped) != 0) {
				result = true;
			} else {
				result = this.BackupIndexes(NewTableManager);
			}
			if (result) {
				// A constraint in this table whose ID no longer exists in the new table loses its
				// enforcing index, which is found in the new table by the index's ID.
				if ((NewTableManager.Table.AlterState & TEDBAlterStates.asKeyConstraintDropped) != 0) {
					 var Self = FTable.Constraints;
                    for (int TempCtr = 0; TempCtr <= Self.Count - 1; TempCtr ++) {
                        i = TempCtr;
                        C = Self[i];
                        switch (C.ConstraintType) {
                            case 1:
                            case 2:
                            case 3:
                                if (NewTableManager.Table.Constraints.FindByID(C.ID, false) == null) {
                                    SM = DatabaseManager.SessionManager;
                                    SM.AlterStatus(0, FTable, edbstring.FormatString("Dropping %s %s", new string[] { (string)( C.ConstraintTypeName), (string)( C.Name) }));
                                    SM.StartProgress();
                                    try {
                                        I = (TEDBIndex)(NewTableManager.Table.Indexes.FindByID(C.EnforcingIndex.ID, true) as TEDBIndex);
                                        result = NewTableManager.IndexManager().DropIndex(I.Position);
                                        if (result) {
                                            NewTableManager.DeleteKeyValues(I.Position);
                                            NewTableManager.DeleteIndexNavigator(I.Position);
                                            NewTableManager.Table.Indexes.Remove(I);
                                            object tempRefVar_ = I;
                                            edbcommon.FreeAndNil(ref tempRefVar_);
                                            I = (TEDBIndex)(tempRefVar_ as TEDBIndex);
                                        }
                                    } finally {
                                        DatabaseManager.SessionManager.EndProgress();
                                    }
                                }
                                break;
                        }
                    }
				}
				if ((NewTableManager.Table.AlterState & TEDBAlterStates.asKeyConstraintAdded) != 0) {
					var Self2 = NewTableManager.Table.Constraints;
					for (int TempCtr2 = 0; TempCtr2 <= Self2.Count - 1; TempCtr2 ++) {
						i = TempCtr2;
						C = Self2[i];
						switch (C.ConstraintType) {
							case 1:
							case 2:
							case 3:
								// A constraint whose ID exists only in the new table gets a
								// freshly created enforcing index.
								if (FTable.Constraints.FindByID(C.ID, false) == null) {
									SM = DatabaseManager.SessionManager;
									SM.AlterStatus(0, FTable, edbstring.FormatString("Adding %s %s", new string[] { (string)( C.ConstraintTypeName), (string)( C.Name) }));
									SM.StartProgress();
									try {
										I = (TEDBIndex)(NewTableManager.Table.Indexes.GetNewObject() as TEDBIndex);
										try {
											I.Hidden = C.Hidden;
											NewTableManager.AlterConstraintIndex(C, I);
											NewTableManager.Table.Indexes.Add(I);
										} catch (Exception EE) {
											Borland.Delphi.Units.System.aps = EE;
											object tempRefVar_2 = I;
											edbcommon.FreeAndNil(ref tempRefVar_2);
											I = (TEDBIndex)(tempRefVar_2 as TEDBIndex);
											throw;
										}
										// The index now has a Position, so navigator and key-value
										// slots are added at that Position before the index is
										// created and built.
										C.EnforcingIndex = I;
										NewTableManager.AddIndexNavigator(I.Position);
										NewTableManager.AddKeyValues(I.Position);
										NewTableManager.IndexManager().CreateIndex(I.Position);
										if ((NewTableManager.Table.AlterState & TEDBAlterStates.asRebuildRows) != 0) {
											result = NewTableManager.BuildConstraintIndex(NewTableManager.RowsetManager(), C) && result;
										} else {
											result = NewTableManager.BuildConstraintIndex(RowsetManager(), C) && result;
										}
									} finally {
										DatabaseManager.SessionManager.EndProgress();
									}
								}
								break;
						}
					}
				}
				if ((NewTableManager.Table.AlterState & TEDBAlterStates.asKeyConstraintAltered) != 0) {
					 var Self3 = NewTableManager.Table.Constraints;
					for (int TempCtr3 = 0; TempCtr3 <= Self3.Count - 1; TempCtr3 ++) {
						i = TempCtr3;
						C = Self3[i];
						if (C.Altered) {
							switch (C.ConstraintType) {
								case 1:
								case 2:
								case 3:
									NewC = (TEDBConstraint)(FTable.Constraints.FindByID(C.ID, false) as TEDBConstraint);
									if (NewC != null) {
										SM = DatabaseManager.SessionManager;
										SM.AlterStatus(0, FTable, edbstring.FormatString("Altering %s %s", new string[] { (string)( C.ConstraintTypeName), (string)( C.Name) }));
										SM.StartProgress();
										try {
											// Uses the same key-size swap as AlterIndexes.
											// AlterIndex sees the key size of the matching
											// constraint's enforcing index in this table, and the
											// finally restores the new size.
											OldKeySize = C.EnforcingIndex.IndexColumns.KeySize;
											C.EnforcingIndex.IndexColumns.KeySize = NewC.EnforcingIndex.IndexColumns.KeySize;
											try {
												NewTableManager.IndexManager().AlterIndex(C.EnforcingIndex.Position);
											} finally {
												C.EnforcingIndex.IndexColumns.KeySize = OldKeySize;
											}
											if ((NewTableManager.Table.AlterState & TEDBAlterStates.asRebuildRows) != 0) {
												result = NewTableManager.BuildConstraintIndex(NewTableManager.RowsetManager(), C) && result;
											} else {
												result = NewTableManager.BuildConstraintIndex(RowsetManager(), C) && result;
											}
										} finally {
											DatabaseManager.SessionManager.EndProgress();
										}
									}
									break;
							}
						}
					}
				}
				if (result) {
					NewTableManager.IndexManager().CopyHeader(FIndexManager);
					NewTableManager.SetModified();
				}
			}
			return result;
		}

		/// <summary>
		/// Checks every row whose Status is not 1 in this table against NewTable's required columns
		/// and non-key constraints, without writing anything. It returns true unless a row fails,
		/// in which case the row's key is logged and the exception rethrown. Unlike the other row
		/// loops, no progress check can stop it early.
		/// </summary>
		public bool AlterCheckConstraints(TEDBBaseTable NewTable)
		{
			TEDBRowsetRow OldRow;
			int k;
			bool result;
			int j;
			TEDBRowsetRowValues OldRowValues;
			
			TEDBLocalSessionManager SM = DatabaseManager.SessionManager;
			SM.AlterStatus(0, FTable, "Altering check constraints");
			SM.StartProgress();
			try {
				TEDBBaseTable Table = FTable;
				OldRowValues = new TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, Table.Columns, true);
				try {
					result = true;
					for (k = 1; result && k <= FRowsetManager.LastNumber; k++) {
						OldRow = FRowsetManager.GetRow(k, true, 1, FRowsetManager.MaxReadAheadBuffers);
						try {
							if (OldRow.Status != 1) {
								OldRowValues.Row = OldRow;
								CheckAlteredRequiredColumns(NewTable, OldRowValues);
								CheckAlteredNonKeyConstraints(NewTable, OldRowValues);
							}
						} catch (Exception E) {
							Borland.Delphi.Units.System.aps = E;
							j = FTable.Indexes.GetIndexNumberForType(1);
							SetKeyValues(OldRowValues, j, true);
							DatabaseManager.SessionManager.LogMessage(edbstring.FormatString("The alteration could not complete due to an error with the row %s (%s)", new string[] { (string)(edblocal.KeyValuesAsString(FKeyValues[j])), (string)(E.Message) }));
							throw;
						} finally {
							FRowsetManager.PutRow(OldRow);
						}
					}
				} finally {
					object tempRefVar_ = OldRowValues;
					edbcommon.FreeAndNil(ref tempRefVar_);
					OldRowValues = (TEDBRowsetRowValues)(tempRefVar_ as TEDBRowsetRowValues);
				}
			} finally {
				DatabaseManager.SessionManager.EndProgress();
			}
			return result;
		}

		/// <summary>
		/// For each identity column flagged AlterRestartIdentity, resets this rowset's last value
		/// at the column's position to the column's seed. Always returns true.
		/// </summary>
		public bool AlterIdentityColumns(TEDBBaseTable NewTable)
		{
			TEDBColumn C;
			int k;
			bool result = true;
			int i;
			if (NewTable.Columns.HasIdentityColumns) {
				int TempCtr = 0;
				// The upper bound i is read once as Count-1 before the loop starts.
				for (i = NewTable.Columns.IdentityColumns.Count - 1; TempCtr <= i; TempCtr ++) {
					k = TempCtr;
					C = NewTable.Columns.IdentityColumns[k];
					if (C.AlterRestartIdentity) {
						FRowsetManager.SetLastValue(C.Position, C.SeedValue);
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Re-encodes every published-update block into NewTableManager. Each block is decompressed
		/// when this table's PublishCompression is above zero, then written with the new table's
		/// compression level.
		/// </summary>
		public bool AlterPublishedUpdates(TEDBTableManager NewTableManager)
		{
			bool result = true;
			int k;

			TEDBLocalSessionManager SM = DatabaseManager.SessionManager;
			SM.AlterStatus(0, FTable, "Altering published updates");
			SM.StartProgress();
			try {
				try {
					k = 1;
					while (result && k <= FPublishedUpdatesManager.LastNumber) {
						// k advances only through this ref argument, because the loop has no
						// increment of its own.
						ReadPublishedUpdatesStream(ref k, FPublishedUpdatesStream, (FTable.PublishCompression > 0));
						NewTableManager.WritePublishedUpdatesStream(FPublishedUpdatesStream, NewTableManager.Table.PublishCompression);
						result = DatabaseManager.SessionManager.CheckProgressInterval((int)Borland.Delphi.Units.System.apv((double)(k) / (double)(FPublishedUpdatesManager.LastNumber) * 100));
					}
					if (result) {
						NewTableManager.PublishedUpdatesManager().CopyHeader(FPublishedUpdatesManager);
						NewTableManager.SetModified();
					}
				} finally {
					// The shared FPublishedUpdatesStream buffer is emptied even after an error.
					FPublishedUpdatesStream.Size = 0;
				}
			} finally {
				DatabaseManager.SessionManager.EndProgress();
			}
			return result;
		}
		
		/// <summary>
		/// Reads a blob's blocks into BlobStream, decompressing through the shared
		/// FBlobCompressStream when Decompress is true. It does nothing when the table has no blob
		/// columns; otherwise the finally releases the read lock on every exit.
		/// </summary>
		public override void ReadBlobStream(int RowVersion, int BlockNumber, TEDBMemoryStream BlobStream, bool Decompress)
		{
			TEDBCompressionManager CM;
			
			if (FTable.Columns.HasBlobColumns) {
				try {
					if (Decompress) {
						FBlobManager.ReadStream(RowVersion, BlockNumber, FBlobCompressStream);
						// An empty stored stream leaves BlobStream exactly as the caller passed
						// it.
						if (FBlobCompressStream.Size > 0) {
							CM = DatabaseManager.SessionManager.CompressionManager;
							try {
								FBlobCompressStream.Position = 0;
								// BlobStream is truncated before decompressing so no earlier
								// content remains after the new data.
								BlobStream.Size = 0;
								CM.Decompress(FBlobCompressStream, BlobStream);
							} finally {
								FBlobCompressStream.Size = 0;
							}
						}
					} else {
						FBlobManager.ReadStream(RowVersion, BlockNumber, BlobStream);
					}
				} finally {
					UnlockObject(TEDBLockType.ltRead);
				}
			}
		}
		
		/// <summary>
		/// Stores BlobStream for the row version and returns the stored byte count in
		/// CompressedSize, with BlockNumber passed by reference to the blob manager. It compresses
		/// only a non-empty stream with BlobCompression above zero, and does nothing if the table
		/// has no blob columns.
		/// </summary>
		public override void WriteBlobStream(int RowVersion, ref int BlockNumber, TEDBMemoryStream BlobStream, int BlobCompression, ref int CompressedSize)
		{
			TEDBCompressionManager CM;
			
			if (FTable.Columns.HasBlobColumns) {
				if (BlobStream.Size > 0 && BlobCompression > 0) {
					CM = DatabaseManager.SessionManager.CompressionManager;
					try {
						// The compression level is set on the session's shared manager before each
						// compress call.
						CM.CompressionLevel = BlobCompression;
						BlobStream.Position = 0;
						CM.Compress(BlobStream, FBlobCompressStream);
						FBlobCompressStream.Position = 0;						
						FBlobManager.WriteStream(RowVersion, ref BlockNumber, FBlobCompressStream);
						// CompressedSize is the compressed length; for example, a blob that
						// compresses to 300 bytes reports 300.
						CompressedSize = (int)FBlobCompressStream.Size;
					} finally {
						FBlobCompressStream.Size = 0;
					}
				} else {
					// An empty blob is written only when it already has a block number, so an
					// empty blob with BlockNumber 0 writes nothing. CompressedSize is then the raw
					// size, which is 0 for an empty blob.
					if (BlobStream.Size > 0 || BlockNumber != 0) {
						FBlobManager.WriteStream(RowVersion, ref BlockNumber, BlobStream);
					}
					CompressedSize = (int)BlobStream.Size;
				}
			}
		}

		/// <summary>
		/// Follows the same pattern as ReadBlobStream, but for published updates. BlockNumber is
		/// passed by reference so AlterPublishedUpdates continues from where this read stops. It
		/// does nothing unless the table is published.
		/// </summary>
		public override void ReadPublishedUpdatesStream(ref int BlockNumber, TEDBMemoryStream PublishedUpdatesStream, bool Decompress)
		{
			TEDBCompressionManager CM;

			if (FTable.IsPublished) {
				try {
					if (Decompress) {
						FPublishedUpdatesManager.ReadStream(ref BlockNumber, FPublishedUpdatesCompressStream);
						if (FPublishedUpdatesCompressStream.Size > 0) {
							CM = DatabaseManager.SessionManager.CompressionManager;
							try {
								FPublishedUpdatesCompressStream.Position = 0;
								PublishedUpdatesStream.Size = 0;
								CM.Decompress(FPublishedUpdatesCompressStream, PublishedUpdatesStream);
							} finally {
								FPublishedUpdatesCompressStream.Size = 0;
							}
						}
					} else {
						FPublishedUpdatesManager.ReadStream(ref BlockNumber, PublishedUpdatesStream);
					}
				} finally {
					UnlockObject(TEDBLockType.ltRead);
				}
			}
		}
	}
}
