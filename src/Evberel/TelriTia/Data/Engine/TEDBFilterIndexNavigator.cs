/*
 * Counts and collects the table rows that match one filter condition by walking the active index
 * of the owning filter's table. The counting methods turn a comparison, LIKE, BETWEEN, IN, null
 * test or word search token into key values in FKeyValues, ask the base navigator for position
 * estimates at those keys and combine them arithmetically. The bitmap methods position the
 * navigator with Search, First or Last, walk it with Next or Prior, and set one bit per qualifying
 * entry. FKeyValues and FKeyValueCount are shared scratch state that the Assign helpers rewrite
 * before searches. Every scan restarts from scratch whenever a navigation call raises its flag,
 * and the full scans stop early when the session's progress check returns false.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Navigator used by a local filter to evaluate one condition against the index that is active
	/// when the navigator is built.
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBFilterIndexNavigator: TEDBIndexNavigator
	{
		/// <summary>
		/// Owning filter; supplies the cursor and character set, and in BuildOptimizedRangeBitmap
		/// the start and end keys.
		/// </summary>
		internal TEDBLocalFilter FFilter = default(TEDBLocalFilter);
		/// <summary>
		/// Scratch key buffer shared by every search in this class. It is created in the
		/// constructor for the active index and freed in Dispose, and its contents only describe
		/// the key loaded most recently.
		/// </summary>
		internal TEDBIndexKeyValues FKeyValues = default(TEDBIndexKeyValues);
		/// <summary>
		/// Number of leading key columns checked by Key.AnyNull and Key.AllNull in the bitmap
		/// scans.
		/// </summary>
		internal int FKeyValueCount = 0;
		/// <summary>
		/// Copied once from the session settings. When set, a null comparison value matches
		/// nothing, and index entries with a null in their first FKeyValueCount columns are left
		/// out of bitmaps.
		/// </summary>
		internal bool FStandardNullBehavior = false;
		/// <summary>
		/// A row value (a, b, c) gives 3, and a plain constant gives 1. This must run before a
		/// bitmap scan reads FKeyValueCount.
		/// </summary>
		internal void AssignKeyValueCount(TEDBExprToken Token)
		{
			if (Token.TokenType == TEDBTokenType.ttROWVALUE)
			{
				FKeyValueCount = Token.NumArguments;
			}
			else
			{
				FKeyValueCount = 1;
			}
		}
		
		/// <summary>
		/// Replaces the buffer with the comparison values of Token: every argument value of a row
		/// value in argument order, or else the token's single value.
		/// </summary>
		internal void AssignKeyValues(TEDBExprToken Token)
		{
			FKeyValues.DeleteAll();
			if (Token.TokenType == TEDBTokenType.ttROWVALUE)
			{
				int i = 0;
				// Loops i from 0 to NumArguments - 1, and the guard skips the body when there are
				// no arguments. With three arguments, upper becomes 3 after the increment and the
				// body runs for 0, 1 and 2.
				int upper = Token.NumArguments - 1;
				int lower = i;
				if (upper >= lower)
				{
					upper++;
					do
					{
						FKeyValues.Add(Token.ArgumentTokens[i].Value);
						i++;
					} while (i != upper);
				}
			}
			else
			{
				FKeyValues.Add(Token.Value);
			}
		}
		
		/// <summary>
		/// Turns the LIKE pattern in argument 1 into a key prefix. GetEndingWildCardLength rewrites
		/// the string through its ref parameter and returns the length stored in
		/// Token.PartialLength; later Search, Compare and estimate calls use that length to match
		/// only the leading part of a key. The rewritten string goes into LikeValue, which the
		/// callers have already placed in FKeyValues.
		/// </summary>
		internal void AssignPartialLikeString(TEDBExprToken Token, TEDBValue LikeValue)
		{
			char aEscapeCharacter = '\0';
			if (Token.NumArguments == 3)
			{
				// A third argument carries the escape character, taken as the first character of
				// its constant. Without one, the null character is passed.
				aEscapeCharacter = Token.ArgumentTokens[2].TokenConstant[0];
			}
			else
			{
				aEscapeCharacter = '\0';
			}
			string xValue = Token.ArgumentTokens[1].Value.AsString;
			Token.PartialLength = Evberel.TelriTia.Data.Engine.Units.edbstring.GetEndingWildCardLength(ref xValue, '%', aEscapeCharacter);
			LikeValue.AsString = xValue;
		}
		
		/// <summary>
		/// Word-search counterpart of AssignPartialLikeString: '*' is the trailing wildcard and
		/// there is no escape. The rewritten word becomes the key value, and Token.PartialLength
		/// receives the returned length.
		/// </summary>
		internal void AssignPartialContainsString(TEDBExprToken Token, TEDBValue ContainsValue, [System.Runtime.InteropServices.In] string SearchWord)
		{
			string xValue = SearchWord;
			Token.PartialLength = Evberel.TelriTia.Data.Engine.Units.edbstring.GetEndingWildCardLength(ref xValue, '*', '\0');
			ContainsValue.AsString = xValue;
		}
		
		/// <summary>
		/// Binds the navigator to the index manager of the filter cursor's table. It builds a key
		/// buffer in the session's character set for the index that is active at construction.
		/// </summary>
		public TEDBFilterIndexNavigator(TEDBLocalFilter OwnerFilter, int Number): base(OwnerFilter.Cursor.TableManager.IndexManager(), Number)
		{
			FFilter = OwnerFilter;
			// Text indexes get the contained key-values variant, and every other index type uses
			// the plain one.
			if (IndexManager.ActiveIndex.IndexType == TEDBIndexType.itText)
			{
				FKeyValues = new TEDBContainedIndexKeyValues(OwnerFilter.Cursor.TableManager.SessionManager.Settings.CharacterSet, IndexManager.ActiveIndex);
			}
			else
			{
				FKeyValues = new TEDBIndexKeyValues(OwnerFilter.Cursor.TableManager.SessionManager.Settings.CharacterSet, FIndexManager.ActiveIndex);
			}
			FStandardNullBehavior = OwnerFilter.Cursor.TableManager.SessionManager.Settings.StandardNullBehavior;
		}
		
		/// <summary>
		/// Frees the key buffer before the base class cleans up. The Disposed_ flag makes a second
		/// call do nothing.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				object keyValuesObject = FKeyValues;
				// FreeAndNil takes an object reference, so the field goes through a local and is
				// read back afterwards.
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref keyValuesObject);
				FKeyValues = keyValuesObject as TEDBIndexKeyValues;
				base.Dispose();
				Disposed_ = true;
			}
		}
		
		/// <summary>
		/// Estimates, without visiting rows, how many index entries satisfy Token. The code treats
		/// GetRowCountEstimate as the position where the key's entries start and
		/// GetNextRowCountEstimate as the position where they end. A matching range is therefore
		/// end minus start, and a complement is start plus RowCount minus end. Token types other
		/// than binary and extended binary give 0.
		/// </summary>
		public int CountOptimized(TEDBExprToken Token)
		{
			int Result = 0;
			int r = 0;
			int s = 0;
			bool IsMatching = false;
			s = 0;
			r = 0;
			Result = 0;
			try
			{
				switch (Token.TokenType)
				{
					case TEDBTokenType.ttBINARY:
						// Under standard null behavior, a comparison with a null, or with a row
						// value containing one, matches no rows. The estimate is then 0 without
						// touching the index.
						if (FStandardNullBehavior && Token.RightToken.Value.AnyNull)
						{
							Result = 0;
						}
						else
						{
							AssignKeyValues(Token.RightToken);
							TEDBTokenOperator tokenOperator = Token.TokenOperator;
							switch (tokenOperator)
							{
								case TEDBTokenOperator.toEQ:
									IsMatching = true;
									// The estimate calls may set IsMatching. When they do, the
									// pass is repeated from the start, and the loop exits only
									// after a pass in which no call set the flag. Every branch
									// below uses this same retry pattern.
									while (IsMatching)
									{
										IsMatching = false;
										s = GetRowCountEstimate(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase, ref IsMatching);
										if (!IsMatching)
										{
											r = GetNextRowCountEstimate(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase, ref IsMatching);
										}
									}
									// For example, a start of 40 and an end of 55 estimate 55 - 40
									// = 15 equal entries.
									Result = r - s;
									break;
								case TEDBTokenOperator.toLT:
									// On a descending first column, values below the key lie after
									// its entries, so the count is RowCount minus the end
									// position. An ascending column uses the start position alone.
									if (IndexManager.ActiveIndex.IndexColumns[0].Descending)
									{
										IsMatching = true;
										while (IsMatching)
										{
											IsMatching = false;
											s = GetNextRowCountEstimate(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase, ref IsMatching);
											if (!IsMatching)
											{
												r = RowCount;
											}
										}
										Result = r - s;
									}
									else
									{
										IsMatching = true;
										while (IsMatching)
										{
											IsMatching = false;
											r = GetRowCountEstimate(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase, ref IsMatching);
										}
										Result = r;
									}
									break;
								case TEDBTokenOperator.toLE:
									// Less-or-equal mirrors less-than with the key's own entries
									// included: RowCount minus the start when descending, the end
									// position when ascending.
									if (IndexManager.ActiveIndex.IndexColumns[0].Descending)
									{
										IsMatching = true;
										while (IsMatching)
										{
											IsMatching = false;
											s = GetRowCountEstimate(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase, ref IsMatching);
											if (!IsMatching)
											{
												r = RowCount;
											}
										}
										Result = r - s;
									}
									else
									{
										IsMatching = true;
										while (IsMatching)
										{
											IsMatching = false;
											r = GetNextRowCountEstimate(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase, ref IsMatching);
										}
										Result = r;
									}
									break;
								case TEDBTokenOperator.toGT:
									// Greater-than is the mirror of less-than: the start position
									// when descending, RowCount minus the end when ascending.
									if (IndexManager.ActiveIndex.IndexColumns[0].Descending)
									{
										IsMatching = true;
										while (IsMatching)
										{
											IsMatching = false;
											r = GetRowCountEstimate(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase, ref IsMatching);
										}
										Result = r;
									}
									else
									{
										IsMatching = true;
										while (IsMatching)
										{
											IsMatching = false;
											s = GetNextRowCountEstimate(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase, ref IsMatching);
											if (!IsMatching)
											{
												r = RowCount;
											}
										}
										Result = r - s;
									}
									break;
								case TEDBTokenOperator.toGE:
									// Greater-or-equal includes the key's own entries, so it uses
									// the end position when descending and RowCount minus the
									// start when ascending.
									if (IndexManager.ActiveIndex.IndexColumns[0].Descending)
									{
										IsMatching = true;
										while (IsMatching)
										{
											IsMatching = false;
											r = GetNextRowCountEstimate(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase, ref IsMatching);
										}
										Result = r;
									}
									else
									{
										IsMatching = true;
										while (IsMatching)
										{
											IsMatching = false;
											s = GetRowCountEstimate(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase, ref IsMatching);
											if (!IsMatching)
											{
												r = RowCount;
											}
										}
										Result = r - s;
									}
									break;
								case TEDBTokenOperator.toNE:
									// Not-equal counts everything outside the key's entries: the
									// part before them plus the part after. Result is reset on
									// each pass, so a retried pass does not add the first part
									// twice.
									IsMatching = true;
									while (IsMatching)
									{
										IsMatching = false;
										Result = 0;
										r = GetRowCountEstimate(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase, ref IsMatching);
										if (!IsMatching)
										{
											Result = r;
											s = GetNextRowCountEstimate(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase, ref IsMatching);
											if (!IsMatching)
											{
												r = RowCount;
											}
										}
									}
									// With RowCount 100, start 40 and end 55, this gives 40 + (100
									// - 55) = 85.
									Result += r - s;
									break;
							}
						}
						break;
					case TEDBTokenType.ttEXTBINARY:
						TEDBContainedValue ContainedValue = default(TEDBContainedValue);
						object likeValueObject, notLikeValueObject;
						switch (Token.TokenOperator)
						{
							case TEDBTokenOperator.toISNULL:
								// IS NULL takes its key from argument 1 and counts the entries
								// equal to it, like equality. Argument 0 supplies the case rule.
								AssignKeyValues(Token.ArgumentTokens[1]);
								IsMatching = true;
								while (IsMatching)
								{
									IsMatching = false;
									s = GetRowCountEstimate(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref IsMatching);
									if (!IsMatching)
									{
										r = GetNextRowCountEstimate(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref IsMatching);
									}
								}
								Result = r - s;
								break;
							case TEDBTokenOperator.toISNOTNULL:
								// IS NOT NULL is the complement of the IS NULL range, computed the
								// same way as not-equal.
								AssignKeyValues(Token.ArgumentTokens[1]);
								IsMatching = true;
								while (IsMatching)
								{
									IsMatching = false;
									Result = 0;
									r = GetRowCountEstimate(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref IsMatching);
									if (!IsMatching)
									{
										Result = r;
										s = GetNextRowCountEstimate(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref IsMatching);
										if (!IsMatching)
										{
											r = RowCount;
										}
									}
								}
								Result += r - s;
								break;
							case TEDBTokenOperator.toLIKE:
								// A null pattern under standard null behavior matches nothing.
								if (FStandardNullBehavior && Token.ArgumentTokens[1].Value.Null)
								{
									Result = 0;
								}
								else
								{
									// The prefix key is held in a temporary value typed like
									// argument 1, so index comparisons use its data type, length,
									// scale and collation. The finally block frees it on every
									// path.
									ContainedValue = new TEDBContainedValue(FFilter.Cursor.CharacterSet);
									try
									{
										ContainedValue.DataType = Token.ArgumentTokens[1].DataType;
										ContainedValue.SubType = Token.ArgumentTokens[1].SubType;
										ContainedValue.Length = Token.ArgumentTokens[1].Length;
										ContainedValue.Scale = Token.ArgumentTokens[1].Scale;
										ContainedValue.Collation = Token.ArgumentTokens[1].Collation;
										FKeyValues.DeleteAll();
										// The buffer is refilled with the temporary value before
										// AssignPartialLikeString writes the prefix into it. The
										// estimates below therefore search by that prefix.
										FKeyValues.Add(ContainedValue);
										AssignPartialLikeString(Token, ContainedValue);
										// A non-empty pattern that leaves an empty prefix cannot
										// narrow the index. The key is then set to null, and the
										// estimate becomes every entry outside the null range,
										// computed as for not-equal.
										if (Borland.Delphi.Units.System.asp(Token.ArgumentTokens[1].Value.AsString, "") != 0 && Borland.Delphi.Units.System.asp(ContainedValue.AsString, "") == 0)
										{
											ContainedValue.Null = true;
											IsMatching = true;
											while (IsMatching)
											{
												IsMatching = false;
												Result = 0;
												r = GetRowCountEstimate(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref IsMatching);
												if (!IsMatching)
												{
													Result = r;
													s = GetNextRowCountEstimate(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref IsMatching);
													if (!IsMatching)
													{
														r = RowCount;
													}
												}
											}
											Result += r - s;
										}
										else
										{
											// Otherwise the estimate is the range of entries
											// sharing the pattern's prefix, compared over
											// Token.PartialLength.
											IsMatching = true;
											while (IsMatching)
											{
												IsMatching = false;
												s = GetRowCountEstimate(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref IsMatching);
												if (!IsMatching)
												{
													r = GetNextRowCountEstimate(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref IsMatching);
												}
											}
											Result = r - s;
										}
									}
									finally
									{
										likeValueObject = ContainedValue;
										Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref likeValueObject);
										ContainedValue = likeValueObject as TEDBContainedValue;
									}
								}
								break;
							case TEDBTokenOperator.toNOTLIKE:
								ContainedValue = new TEDBContainedValue(FFilter.Cursor.CharacterSet);
								try
								{
									ContainedValue.DataType = Token.ArgumentTokens[1].DataType;
									ContainedValue.SubType = Token.ArgumentTokens[1].SubType;
									ContainedValue.Length = Token.ArgumentTokens[1].Length;
									ContainedValue.Scale = Token.ArgumentTokens[1].Scale;
									ContainedValue.Collation = Token.ArgumentTokens[1].Collation;
									FKeyValues.DeleteAll();
									FKeyValues.Add(ContainedValue);
									AssignPartialLikeString(Token, ContainedValue);
									// NOT LIKE estimates 0 for a null pattern, or for a non-empty
									// pattern that leaves no prefix. Otherwise it counts every
									// entry outside the prefix range, as not-equal does.
									if (Token.ArgumentTokens[1].Value.Null || Borland.Delphi.Units.System.asp(Token.ArgumentTokens[1].Value.AsString, "") != 0 && Borland.Delphi.Units.System.asp(ContainedValue.AsString, "") == 0)
									{
										Result = 0;
									}
									else
									{
										IsMatching = true;
										while (IsMatching)
										{
											IsMatching = false;
											Result = 0;
											r = GetRowCountEstimate(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref IsMatching);
											if (!IsMatching)
											{
												Result = r;
												s = GetNextRowCountEstimate(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref IsMatching);
												if (!IsMatching)
												{
													r = RowCount;
												}
											}
										}
										Result += r - s;
									}
								}
								finally
								{
									notLikeValueObject = ContainedValue;
									Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref notLikeValueObject);
									ContainedValue = notLikeValueObject as TEDBContainedValue;
								}
								break;
							case TEDBTokenOperator.toBETWEEN:
								// BETWEEN takes its start from the lower bound (argument 1) and
								// its end from the upper bound (argument 2). The buffer is
								// reloaded between the two calls, and a retry reloads both. A null
								// bound under standard null behavior gives 0.
								if (FStandardNullBehavior && (Token.ArgumentTokens[1].Value.AnyNull || Token.ArgumentTokens[2].Value.AnyNull))
								{
									Result = 0;
								}
								else
								{
									IsMatching = true;
									while (IsMatching)
									{
										IsMatching = false;
										AssignKeyValues(Token.ArgumentTokens[1]);
										s = GetRowCountEstimate(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref IsMatching);
										if (!IsMatching)
										{
											AssignKeyValues(Token.ArgumentTokens[2]);
											r = GetNextRowCountEstimate(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref IsMatching);
										}
									}
									Result = r - s;
								}
								break;
							case TEDBTokenOperator.toNOTBETWEEN:
								if (FStandardNullBehavior && (Token.ArgumentTokens[1].Value.AnyNull || Token.ArgumentTokens[2].Value.AnyNull))
								{
									Result = 0;
								}
								else
								{
									// NOT BETWEEN adds the entries before the lower bound to those
									// after the upper bound, in the same way as not-equal.
									IsMatching = true;
									while (IsMatching)
									{
										IsMatching = false;
										Result = 0;
										AssignKeyValues(Token.ArgumentTokens[1]);
										r = GetRowCountEstimate(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref IsMatching);
										if (!IsMatching)
										{
											Result = r;
											AssignKeyValues(Token.ArgumentTokens[2]);
											s = GetNextRowCountEstimate(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref IsMatching);
											if (!IsMatching)
											{
												r = RowCount;
											}
										}
									}
									Result += r - s;
								}
								break;
							// IN sums one equality range for each list item from argument 1 to
							// NumArguments - 1, and items holding a null add nothing. Items
							// matching 5 and 7 entries estimate 12, and an item repeated in the
							// list is counted each time.
							case TEDBTokenOperator.toIN:
								Result = 0;
								int first = 1;
								int upper = Token.NumArguments - 1;
								int i = first;
								if (upper >= i)
								{
									upper++;
									do
									{
										if (!Token.ArgumentTokens[i].Value.AnyNull)
										{
											AssignKeyValues(Token.ArgumentTokens[i]);
											IsMatching = true;
											while (IsMatching)
											{
												s = GetRowCountEstimate(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref IsMatching);
												if (!IsMatching)
												{
													r = GetNextRowCountEstimate(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref IsMatching);
												}
											}
											Result += r - s;
										}
										i++;
									} while (i != upper);
								}
								break;
						}
						break;
				}
				// A negative result is replaced by the index manager's AverageExternalKeys value
				// rather than returned.
				if (Result < 0)
				{
					Result = IndexManager.AverageExternalKeys;
				}
			}
			finally
			{
				// The read lock is released here on every exit, including exceptions, but this
				// method never takes it. It must therefore already be held when this is called.
				IndexManager.TableManager.UnlockObject(TEDBLockType.ltRead);
			}
			return Result;
		}
		
		/// <summary>
		/// Estimates a word search by summing, over every word in SearchWordList, the range of
		/// entries sharing that word's prefix. The operator is not consulted, so CONTAINS and
		/// CONTAINSANY give the same sum, and an empty word list gives 0.
		/// </summary>
		public int CountOptimizedContains(TEDBExprToken Token, TEDBWordList SearchWordList)
		{
			int Result = 0;
			bool IsMatching = false;
			Result = 0;
			int s = 0;
			int r;
			int I = 0;
			try
			{
				int first = 0;
				r = SearchWordList.NumWords - 1;
				int i = first;
				if (r >= i)
				{
					r++;
					do
					{
						TEDBWord Word = SearchWordList.Words[i];
						// The word is written into the first existing key value. Nothing here adds
						// one, so FKeyValues must already hold at least one item.
						AssignPartialContainsString(Token, FKeyValues.Items[0], Word.Value);
						IsMatching = true;
						while (IsMatching)
						{
							IsMatching = false;
							Result = GetRowCountEstimate(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref IsMatching);
							if (!IsMatching)
							{
								s = GetNextRowCountEstimate(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref IsMatching);
							}
						}
						I += s - Result;
						i++;
					} while (i != r);
				}
			}
			finally
			{
				// As in CountOptimized, the read lock is released here but not taken.
				IndexManager.TableManager.UnlockObject(TEDBLockType.ltRead);
			}
			return I;
		}
		
		/// <summary>
		/// Without an index to narrow by, the count is every row the navigator reports.
		/// </summary>
		public int CountUnoptimized(TEDBExprToken Token)
		{
			int Result = RowCount;
			return Result;
		}
		
		/// <summary>
		/// Fills Bitmap with the rows whose index entries satisfy Token, scanning only the part of
		/// the index the condition can reach. Result serves as the restart flag of the navigation
		/// calls, and each pass clears the bitmap first so a repeated pass leaves no stray bits.
		/// Forward walks use SetNextBitmapValue and backward walks SetPriorBitmapValue. Token types
		/// other than binary and extended binary leave Bitmap untouched.
		/// </summary>
		public bool BuildOptimizedBitmap(TEDBSparseBitmap Bitmap, TEDBExprToken Token, bool WantProgress)
		{
			bool Result = false;
			// The value actually returned; it stays true on every path.
			bool t = true;
			Result = false;
			switch (Token.TokenType)
			{
				case TEDBTokenType.ttBINARY:
					if (FStandardNullBehavior && Token.RightToken.Value.AnyNull)
					{
						Bitmap.ClearBits();
					}
					else
					{
						// The right-hand token decides both how many key columns are checked for
						// nulls and which values are searched.
						AssignKeyValueCount(Token.RightToken);
						AssignKeyValues(Token.RightToken);
						TEDBTokenOperator tokenOperator = Token.TokenOperator;
						switch (tokenOperator)
						{
							case TEDBTokenOperator.toEQ:
								Result = true;
								while (Result)
								{
									Result = false;
									Bitmap.ClearBits();
									// Only a zero result from Search starts the walk. The walk
									// then takes consecutive entries while they compare equal over
									// Token.PartialLength.
									if (Search(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase, ref Result) == 0)
									{
										while ((!(Result)) && (!(EoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase) == 0)
										{
											// Under standard null behavior, entries with a null in
											// their first FKeyValueCount columns are passed over
											// without setting a bit.
											if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
											{
												Key.SetNextBitmapValue(Bitmap);
											}
											Next(ref Result);
										}
									}
								}
								break;
							case TEDBTokenOperator.toLT:
								// Less-than walks backward from Last while Compare returns 1 on a
								// descending first column. On an ascending column it walks forward
								// from First while Compare returns -1.
								if (IndexManager.ActiveIndex.IndexColumns[0].Descending)
								{
									Result = true;
									while (Result)
									{
										Result = false;
										Bitmap.ClearBits();
										Last(ref Result);
										while ((!(Result)) && (!(BoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase) == 1)
										{
											if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
											{
												Key.SetPriorBitmapValue(Bitmap);
											}
											Prior(ref Result);
										}
									}
								}
								else
								{
									Result = true;
									while (Result)
									{
										Result = false;
										Bitmap.ClearBits();
										First(ref Result);
										while ((!(Result)) && (!(EoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase) == -1)
										{
											if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
											{
												Key.SetNextBitmapValue(Bitmap);
											}
											Next(ref Result);
										}
									}
								}
								break;
							case TEDBTokenOperator.toLE:
								// Less-or-equal walks in the same directions as less-than, but
								// carries on through the keys that compare equal.
								if (IndexManager.ActiveIndex.IndexColumns[0].Descending)
								{
									Result = true;
									while (Result)
									{
										Result = false;
										Bitmap.ClearBits();
										Last(ref Result);
										while ((!(Result)) && (!(BoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase) != -1)
										{
											if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
											{
												Key.SetPriorBitmapValue(Bitmap);
											}
											Prior(ref Result);
										}
									}
								}
								else
								{
									Result = true;
									while (Result)
									{
										Result = false;
										Bitmap.ClearBits();
										First(ref Result);
										while ((!(Result)) && (!(EoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase) != 1)
										{
											if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
											{
												Key.SetNextBitmapValue(Bitmap);
											}
											Next(ref Result);
										}
									}
								}
								break;
							case TEDBTokenOperator.toGT:
								// Greater-than reverses the directions used for less-than: forward
								// from First when descending, backward from Last when ascending.
								if (IndexManager.ActiveIndex.IndexColumns[0].Descending)
								{
									Result = true;
									while (Result)
									{
										Result = false;
										Bitmap.ClearBits();
										First(ref Result);
										while ((!(Result)) && (!(EoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase) == -1)
										{
											if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
											{
												Key.SetNextBitmapValue(Bitmap);
											}
											Next(ref Result);
										}
									}
								}
								else
								{
									Result = true;
									while (Result)
									{
										Result = false;
										Bitmap.ClearBits();
										Last(ref Result);
										while ((!(Result)) && (!(BoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase) == 1)
										{
											if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
											{
												Key.SetPriorBitmapValue(Bitmap);
											}
											Prior(ref Result);
										}
									}
								}
								break;
							case TEDBTokenOperator.toGE:
								if (IndexManager.ActiveIndex.IndexColumns[0].Descending)
								{
									Result = true;
									while (Result)
									{
										Result = false;
										Bitmap.ClearBits();
										First(ref Result);
										while ((!(Result)) && (!(EoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase) != 1)
										{
											if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
											{
												Key.SetNextBitmapValue(Bitmap);
											}
											Next(ref Result);
										}
									}
								}
								else
								{
									Result = true;
									while (Result)
									{
										Result = false;
										Bitmap.ClearBits();
										Last(ref Result);
										while ((!(Result)) && (!(BoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase) != -1)
										{
											if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
											{
												Key.SetPriorBitmapValue(Bitmap);
											}
											Prior(ref Result);
										}
									}
								}
								break;
							case TEDBTokenOperator.toNE:
								// Not-equal collects both ends of the index. One walk runs from
								// one end up to the key; unless that walk raised the restart flag,
								// a second walk runs from the other end back to the key.
								if (IndexManager.ActiveIndex.IndexColumns[0].Descending)
								{
									Result = true;
									while (Result)
									{
										Result = false;
										Bitmap.ClearBits();
										Last(ref Result);
										while ((!(Result)) && (!(BoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase) == 1)
										{
											if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
											{
												Key.SetPriorBitmapValue(Bitmap);
											}
											Prior(ref Result);
										}
										if (!Result)
										{
											First(ref Result);
											while ((!(Result)) && (!(EoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase) == -1)
											{
												if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
												{
													Key.SetNextBitmapValue(Bitmap);
												}
												Next(ref Result);
											}
										}
									}
								}
								else
								{
									Result = true;
									while (Result)
									{
										Result = false;
										Bitmap.ClearBits();
										First(ref Result);
										while ((!(Result)) && (!(EoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase) == -1)
										{
											if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
											{
												Key.SetNextBitmapValue(Bitmap);
											}
											Next(ref Result);
										}
										if (!Result)
										{
											Last(ref Result);
											while ((!(Result)) && (!(BoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.LeftToken.IgnoreCase) == 1)
											{
												if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
												{
													Key.SetPriorBitmapValue(Bitmap);
												}
												Prior(ref Result);
											}
										}
									}
								}
								break;
						}
					}
					break;
				case TEDBTokenType.ttEXTBINARY:
					// For extended operators, the null checks count the columns of argument 0, the
					// indexed side.
					AssignKeyValueCount(Token.ArgumentTokens[0]);
					TEDBContainedValue ContainedValue = default(TEDBContainedValue);
					TEDBSparseBitmap SubBitmap = default(TEDBSparseBitmap);
					object likeValueObject, notLikeValueObject, subBitmapObject;
					switch (Token.TokenOperator)
					{
						case TEDBTokenOperator.toISNULL:
							// IS NULL takes the run of all-null keys from the end of a descending
							// index or the start of an ascending one. The null filter is not
							// applied, because these are the entries wanted.
							if (IndexManager.ActiveIndex.IndexColumns[0].Descending)
							{
								Result = true;
								while (Result)
								{
									Result = false;
									Bitmap.ClearBits();
									Last(ref Result);
									while ((!(Result)) && (!(BoF)) && Key.AllNull(FKeyValueCount))
									{
										Key.SetPriorBitmapValue(Bitmap);
										Prior(ref Result);
									}
								}
							}
							else
							{
								Result = true;
								while (Result)
								{
									Result = false;
									Bitmap.ClearBits();
									First(ref Result);
									while ((!(Result)) && (!(EoF)) && Key.AllNull(FKeyValueCount))
									{
										Key.SetNextBitmapValue(Bitmap);
										Next(ref Result);
									}
								}
							}
							break;
						case TEDBTokenOperator.toISNOTNULL:
							// IS NOT NULL walks from the opposite end while no key column is null,
							// so the run stops at the first null found.
							if (IndexManager.ActiveIndex.IndexColumns[0].Descending)
							{
								Result = true;
								while (Result)
								{
									Result = false;
									Bitmap.ClearBits();
									First(ref Result);
									while ((!(Result)) && (!(EoF)) && !Key.AnyNull(FKeyValueCount))
									{
										Key.SetNextBitmapValue(Bitmap);
										Next(ref Result);
									}
								}
							}
							else
							{
								Result = true;
								while (Result)
								{
									Result = false;
									Bitmap.ClearBits();
									Last(ref Result);
									while ((!(Result)) && (!(BoF)) && !Key.AnyNull(FKeyValueCount))
									{
										Key.SetPriorBitmapValue(Bitmap);
										Prior(ref Result);
									}
								}
							}
							break;
						case TEDBTokenOperator.toLIKE:
							if (FStandardNullBehavior && Token.ArgumentTokens[1].Value.Null)
							{
								Bitmap.ClearBits();
							}
							else
							{
								ContainedValue = new TEDBContainedValue(FFilter.Cursor.CharacterSet);
								try
								{
									ContainedValue.DataType = Token.ArgumentTokens[1].DataType;
									ContainedValue.SubType = Token.ArgumentTokens[1].SubType;
									ContainedValue.Length = Token.ArgumentTokens[1].Length;
									ContainedValue.Scale = Token.ArgumentTokens[1].Scale;
									ContainedValue.Collation = Token.ArgumentTokens[1].Collation;
									FKeyValues.DeleteAll();
									FKeyValues.Add(ContainedValue);
									AssignPartialLikeString(Token, ContainedValue);
									// A non-empty pattern with an empty prefix selects the whole
									// index, walking from the non-null end. The walk stops at the
									// first null under standard null behavior and runs to the end
									// of the index otherwise.
									if (Borland.Delphi.Units.System.asp(Token.ArgumentTokens[1].Value.AsString, "") != 0 && !(Borland.Delphi.Units.System.asp(ContainedValue.AsString, "") != 0))
									{
										if (IndexManager.ActiveIndex.IndexColumns[0].Descending)
										{
											Result = true;
											while (Result)
											{
												Result = false;
												Bitmap.ClearBits();
												First(ref Result);
												while ((!(Result)) && (!(EoF)) && (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount)))
												{
													Key.SetNextBitmapValue(Bitmap);
													Next(ref Result);
												}
											}
										}
										else
										{
											Result = true;
											while (Result)
											{
												Result = false;
												Bitmap.ClearBits();
												Last(ref Result);
												while ((!(Result)) && (!(BoF)) && (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount)))
												{
													Key.SetPriorBitmapValue(Bitmap);
													Prior(ref Result);
												}
											}
										}
									}
									else
									{
										Result = true;
										while (Result)
										{
											Result = false;
											Bitmap.ClearBits();
											// With a usable prefix, the scan is the equality walk
											// over that prefix, as for toEQ.
											if (Search(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref Result) == 0)
											{
												while ((!(Result)) && (!(EoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) == 0)
												{
													if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
													{
														Key.SetNextBitmapValue(Bitmap);
													}
													Next(ref Result);
												}
											}
										}
									}
								}
								finally
								{
									likeValueObject = ContainedValue;
									Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref likeValueObject);
									ContainedValue = likeValueObject as TEDBContainedValue;
								}
							}
							break;
						case TEDBTokenOperator.toNOTLIKE:
							ContainedValue = new TEDBContainedValue(FFilter.Cursor.CharacterSet);
							try
							{
								ContainedValue.DataType = Token.ArgumentTokens[1].DataType;
								ContainedValue.SubType = Token.ArgumentTokens[1].SubType;
								ContainedValue.Length = Token.ArgumentTokens[1].Length;
								ContainedValue.Scale = Token.ArgumentTokens[1].Scale;
								ContainedValue.Collation = Token.ArgumentTokens[1].Collation;
								FKeyValues.DeleteAll();
								FKeyValues.Add(ContainedValue);
								AssignPartialLikeString(Token, ContainedValue);
								// NOT LIKE leaves Bitmap empty for a null pattern or for a
								// non-empty pattern with no prefix. Otherwise it takes everything
								// outside the prefix run, as not-equal does.
								if (Token.ArgumentTokens[1].Value.Null || Borland.Delphi.Units.System.asp(Token.ArgumentTokens[1].Value.AsString, "") != 0 && !(Borland.Delphi.Units.System.asp(ContainedValue.AsString, "") != 0))
								{
									Bitmap.ClearBits();
								}
								else
								{
									if (IndexManager.ActiveIndex.IndexColumns[0].Descending)
									{
										Result = true;
										while (Result)
										{
											Result = false;
											Bitmap.ClearBits();
											Last(ref Result);
											while ((!(Result)) && (!(BoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) == 1)
											{
												if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
												{
													Key.SetPriorBitmapValue(Bitmap);
												}
												Prior(ref Result);
											}
											if (!Result)
											{
												First(ref Result);
												while ((!(Result)) && (!(EoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) == -1)
												{
													if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
													{
														Key.SetNextBitmapValue(Bitmap);
													}
													Next(ref Result);
												}
											}
										}
									}
									else
									{
										Result = true;
										while (Result)
										{
											Result = false;
											Bitmap.ClearBits();
											First(ref Result);
											while ((!(Result)) && (!(EoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) == -1)
											{
												if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
												{
													Key.SetNextBitmapValue(Bitmap);
												}
												Next(ref Result);
											}
											if (!Result)
											{
												Last(ref Result);
												while ((!(Result)) && (!(BoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) == 1)
												{
													if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
													{
														Key.SetPriorBitmapValue(Bitmap);
													}
													Prior(ref Result);
												}
											}
										}
									}
								}
							}
							finally
							{
								notLikeValueObject = ContainedValue;
								Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref notLikeValueObject);
								ContainedValue = notLikeValueObject as TEDBContainedValue;
							}
							break;
						case TEDBTokenOperator.toBETWEEN:
							// BETWEEN on a descending column starts at the bound in argument 2 and
							// walks forward until a key compares as 1 against argument 1;
							// ascending columns swap the two bounds. The buffer is reloaded after
							// Search, so the walk compares against the other bound.
							if (FStandardNullBehavior && (Token.ArgumentTokens[1].Value.AnyNull || Token.ArgumentTokens[2].Value.AnyNull))
							{
								Bitmap.ClearBits();
							}
							else if (IndexManager.ActiveIndex.IndexColumns[0].Descending)
							{
								Result = true;
								while (Result)
								{
									Result = false;
									Bitmap.ClearBits();
									AssignKeyValues(Token.ArgumentTokens[2]);
									// A Search result of -1 skips the walk and leaves Bitmap
									// empty.
									if (Search(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref Result) != -1)
									{
										AssignKeyValues(Token.ArgumentTokens[1]);
										while ((!(Result)) && (!(EoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) != 1)
										{
											if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
											{
												Key.SetNextBitmapValue(Bitmap);
											}
											Next(ref Result);
										}
									}
								}
							}
							else
							{
								Result = true;
								while (Result)
								{
									Result = false;
									Bitmap.ClearBits();
									AssignKeyValues(Token.ArgumentTokens[1]);
									if (Search(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref Result) != -1)
									{
										AssignKeyValues(Token.ArgumentTokens[2]);
										while ((!(Result)) && (!(EoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) != 1)
										{
											if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
											{
												Key.SetNextBitmapValue(Bitmap);
											}
											Next(ref Result);
										}
									}
								}
							}
							break;
						case TEDBTokenOperator.toNOTBETWEEN:
							// NOT BETWEEN walks forward from First while keys are below the first
							// bound used, then backward from Last while they lie beyond the
							// second. A descending column takes argument 2 first, and an ascending
							// one takes argument 1 first.
							if (FStandardNullBehavior && (Token.ArgumentTokens[1].Value.AnyNull || Token.ArgumentTokens[2].Value.AnyNull))
							{
								Bitmap.ClearBits();
							}
							else if (IndexManager.ActiveIndex.IndexColumns[0].Descending)
							{
								Result = true;
								while (Result)
								{
									Result = false;
									Bitmap.ClearBits();
									AssignKeyValues(Token.ArgumentTokens[2]);
									First(ref Result);
									while ((!(Result)) && (!(EoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) == -1)
									{
										if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
										{
											Key.SetNextBitmapValue(Bitmap);
										}
										Next(ref Result);
									}
									if (!Result)
									{
										AssignKeyValues(Token.ArgumentTokens[1]);
										Last(ref Result);
										while ((!(Result)) && (!(BoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) == 1)
										{
											if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
											{
												Key.SetPriorBitmapValue(Bitmap);
											}
											Prior(ref Result);
										}
									}
								}
							}
							else
							{
								Result = true;
								while (Result)
								{
									Result = false;
									Bitmap.ClearBits();
									AssignKeyValues(Token.ArgumentTokens[1]);
									First(ref Result);
									while ((!(Result)) && (!(EoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) == -1)
									{
										if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
										{
											Key.SetNextBitmapValue(Bitmap);
										}
										Next(ref Result);
									}
									if (!Result)
									{
										AssignKeyValues(Token.ArgumentTokens[2]);
										Last(ref Result);
										while ((!(Result)) && (!(BoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) == 1)
										{
											if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
											{
												Key.SetPriorBitmapValue(Bitmap);
											}
											Prior(ref Result);
										}
									}
								}
							}
							break;
						case TEDBTokenOperator.toIN:
							// IN needs at least one list item after the indexed argument; with
							// none, the result is empty.
							if (Token.NumArguments > 1)
							{
								// Each item's matches are gathered in SubBitmap, sized like
								// Bitmap. They are copied into Bitmap for the first item and OR-ed
								// in for the rest, so Bitmap ends as the union. SubBitmap is freed
								// in finally.
								SubBitmap = new TEDBSparseBitmap(true, true, 0);
								try
								{
									SubBitmap.BitCount = Bitmap.BitCount;
									int first = 1;
									int upper = Token.NumArguments - 1;
									int i = first;
									if (upper >= i)
									{
										upper++;
										do
										{
											// A null item under standard null behavior contributes
											// an empty SubBitmap. It is still assigned or OR-ed,
											// so the first item always replaces Bitmap's earlier
											// contents.
											if (FStandardNullBehavior && Token.ArgumentTokens[i].Value.AnyNull)
											{
												SubBitmap.ClearBits();
											}
											else
											{
												AssignKeyValues(Token.ArgumentTokens[i]);
												Result = true;
												while (Result)
												{
													SubBitmap.ClearBits();
													Result = false;
													if (Search(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref Result) == 0)
													{
														while ((!(Result)) && (!(EoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) == 0)
														{
															if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
															{
																Key.SetNextBitmapValue(SubBitmap);
															}
															Next(ref Result);
														}
													}
												}
											}
											if (i > 1)
											{
												Bitmap.OrBits(SubBitmap);
											}
											else
											{
												Bitmap.Assign(SubBitmap);
											}
											i++;
										} while (i != upper);
									}
								}
								finally
								{
									subBitmapObject = SubBitmap;
									Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref subBitmapObject);
									SubBitmap = subBitmapObject as TEDBSparseBitmap;
								}
							}
							else
							{
								Bitmap.ClearBits();
							}
							break;
					}
					break;
			}
			return t;
		}
		
		/// <summary>
		/// Builds the rows matching a word search from the index, gathering each word's prefix run
		/// in SubBitmap. The first word's bits are copied into Bitmap; later words are AND-ed for
		/// CONTAINS and NOT CONTAINS, or OR-ed for the ANY forms. An empty word list leaves Bitmap
		/// cleared, and the method always returns true.
		/// </summary>
		public bool BuildOptimizedContainsBitmap(TEDBSparseBitmap Bitmap, TEDBExprToken Token, TEDBWordList SearchWordList, bool WantProgress)
		{
			bool t = true;
			bool IsMatching = false;
			IsMatching = false;
			TEDBSparseBitmap SubBitmap = new TEDBSparseBitmap(true, true, 0);
			try
			{
				SubBitmap.BitCount = Bitmap.BitCount;
				Bitmap.ClearBits();
				int first = 0;
				int upper = SearchWordList.NumWords - 1;
				int i = first;
				if (upper >= i)
				{
					upper++;
					do
					{
						TEDBWord Word = SearchWordList.Words[i];
						// As in CountOptimizedContains, FKeyValues must already hold an item for
						// the word to be written into.
						AssignPartialContainsString(Token, FKeyValues.Items[0], Word.Value);
						IsMatching = true;
						while (IsMatching)
						{
							IsMatching = false;
							SubBitmap.ClearBits();
							if (Search(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref IsMatching) == 0)
							{
								// Entries found by a word search are not filtered for nulls.
								while ((!(IsMatching)) && (!(EoF)) && Key.Compare(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) == 0)
								{
									Key.SetNextBitmapValue(SubBitmap);
									Next(ref IsMatching);
								}
							}
						}
						if (i > 0)
						{
							switch (Token.TokenOperator)
							{
								case TEDBTokenOperator.toCONTAINS:
								case TEDBTokenOperator.toNOTCONTAINS:
									Bitmap.AndBits(SubBitmap);
									break;
								case TEDBTokenOperator.toCONTAINSANY:
								case TEDBTokenOperator.toNOTCONTAINSANY:
									Bitmap.OrBits(SubBitmap);
									break;
							}
						}
						else
						{
							Bitmap.Assign(SubBitmap);
						}
						i++;
					} while (i != upper);
				}
			}
			finally
			{
				object subBitmapObject = SubBitmap;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref subBitmapObject);
				SubBitmap = subBitmapObject as TEDBSparseBitmap;
			}
			return t;
		}
		
		/// <summary>
		/// Fills Bitmap by visiting every index entry and testing it in code, for LIKE, NOT LIKE,
		/// NOT IN and MIN or MAX function references. The session's progress check runs after each
		/// entry, and a false result ends the scan. That false is returned, and Bitmap keeps what
		/// was collected so far. Other token types return true with Bitmap unchanged.
		/// </summary>
		public bool BuildUnoptimizedBitmap(TEDBSparseBitmap Bitmap, TEDBTokenOperator UpperOperator, TEDBExprToken Token, bool WantProgress)
		{
			bool Result = true;
			bool IsMatching = false;
			switch (Token.TokenType)
			{
				case TEDBTokenType.ttEXTBINARY:
					AssignKeyValueCount(Token.ArgumentTokens[0]);
					char EscapeCharacter = '\0';
					switch (Token.TokenOperator)
					{
						case TEDBTokenOperator.toLIKE:
							if (FStandardNullBehavior && Token.ArgumentTokens[1].Value.Null)
							{
								Bitmap.ClearBits();
							}
							else
							{
								if (Token.NumArguments == 3)
								{
									// The escape character is the first character of argument 2's
									// value; without one, the null character is passed.
									EscapeCharacter = Token.ArgumentTokens[2].Value.AsString[0];
								}
								else
								{
									EscapeCharacter = '\0';
								}
								IsMatching = true;
								while (IsMatching)
								{
									IsMatching = false;
									Bitmap.ClearBits();
									First(ref IsMatching);
									while ((Result) && (!(IsMatching)) && (!(EoF)))
									{
										if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
										{
											// LikeString matches the first key column against the
											// whole pattern using argument 0's collation. In the
											// pattern, '_' stands for one character and '%' for
											// any run.
											if (Evberel.TelriTia.Data.Engine.Units.edbstring.LikeString(Token.ArgumentTokens[0].Collation, Key.Items[0].AsString, Token.ArgumentTokens[1].Value.AsString, EscapeCharacter, '_', '%'))
											{
												Key.SetNextBitmapValue(Bitmap);
											}
										}
										Result = IndexManager.SessionManager.CheckProgressInterval();
										Next(ref IsMatching);
									}
								}
							}
							break;
						case TEDBTokenOperator.toNOTLIKE:
							if (FStandardNullBehavior && Token.ArgumentTokens[1].Value.Null)
							{
								Bitmap.ClearBits();
							}
							else
							{
								if (Token.NumArguments == 3)
								{
									EscapeCharacter = Token.ArgumentTokens[2].Value.AsString[0];
								}
								else
								{
									EscapeCharacter = '\0';
								}
								IsMatching = true;
								while (IsMatching)
								{
									IsMatching = false;
									Bitmap.ClearBits();
									First(ref IsMatching);
									while ((Result) && (!(IsMatching)) && (!(EoF)))
									{
										if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
										{
											// NOT LIKE sets the bit when the pattern does not
											// match. Rows skipped by the null filter are set in
											// neither case.
											if (!Evberel.TelriTia.Data.Engine.Units.edbstring.LikeString(Token.ArgumentTokens[0].Collation, Key.Items[0].AsString, Token.ArgumentTokens[1].Value.AsString, EscapeCharacter, '_', '%'))
											{
												Key.SetNextBitmapValue(Bitmap);
											}
										}
										Result = IndexManager.SessionManager.CheckProgressInterval();
										Next(ref IsMatching);
									}
								}
							}
							break;
						case TEDBTokenOperator.toNOTIN:
							IsMatching = true;
							while (IsMatching)
							{
								IsMatching = false;
								Bitmap.ClearBits();
								First(ref IsMatching);
								while ((Result) && (!(IsMatching)) && (!(EoF)))
								{
									if (!FStandardNullBehavior || !Key.AnyNull(FKeyValueCount))
									{
										// NOT IN sets an entry's bit only if no non-null list item
										// compares equal to it. The item loop is left at the first
										// match.
										bool B = false;
										int first = 1;
										int upper = Token.NumArguments - 1;
										int i = first;
										if (upper >= i)
										{
											upper++;
											do
											{
												if (!Token.ArgumentTokens[i].Value.AnyNull)
												{
													AssignKeyValues(Token.ArgumentTokens[i]);
													if (Key.Compare(FKeyValues, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) == 0)
													{
														B = true;
														break;
													}
												}
												i++;
											} while (i != upper);
										}
										if (!B)
										{
											Key.SetNextBitmapValue(Bitmap);
										}
									}
									Result = IndexManager.SessionManager.CheckProgressInterval();
									Next(ref IsMatching);
								}
							}
							break;
					}
					break;
				// MIN and MAX reduce the result to a single row. The walk starts from First when
				// that end holds the wanted extreme, that is MIN on an ascending column or MAX on
				// a descending one, and from Last otherwise.
				case TEDBTokenType.ttFUNCREF:
					if (UpperOperator == TEDBTokenOperator.toAND)
					{
						// Under AND, Bitmap already holds the rows allowed by the other
						// conditions, and the walk skips entries whose row is not set or whose
						// first key is null. Bitmap is then cut down to the one row reached, or
						// emptied if the walk ran off the end.
						if (Token.TokenOperator == TEDBTokenOperator.toMIN && !IndexManager.ActiveIndex.IndexColumns[0].Descending || Token.TokenOperator == TEDBTokenOperator.toMAX && IndexManager.ActiveIndex.IndexColumns[0].Descending)
						{
							IsMatching = true;
							while (IsMatching)
							{
								IsMatching = false;
								First(ref IsMatching);
								while ((Result) && (!(IsMatching)) && (!(EoF)) && (!Bitmap.BitSet(RowNumber) || Key.Items[0].Null))
								{
									Result = IndexManager.SessionManager.CheckProgressInterval();
									Next(ref IsMatching);
								}
							}
							// A cancelled progress check leaves Bitmap as it was.
							if (Result && !IsMatching)
							{
								Bitmap.ClearBits();
								if (!EoF)
								{
									Bitmap.SetBit(RowNumber);
								}
							}
						}
						else
						{
							IsMatching = true;
							while (IsMatching)
							{
								IsMatching = false;
								Last(ref IsMatching);
								while ((Result) && (!(IsMatching)) && (!(BoF)) && (!Bitmap.BitSet(RowNumber) || Key.Items[0].Null))
								{
									Result = IndexManager.SessionManager.CheckProgressInterval();
									Prior(ref IsMatching);
								}
							}
							if (Result && !IsMatching)
							{
								Bitmap.ClearBits();
								if (!BoF)
								{
									Bitmap.SetBit(RowNumber);
								}
							}
						}
					}
					else
					{
						// Without AND, earlier bits are discarded, and the first entry whose first
						// key is not null becomes the only row set.
						if (Token.TokenOperator == TEDBTokenOperator.toMIN && !IndexManager.ActiveIndex.IndexColumns[0].Descending || Token.TokenOperator == TEDBTokenOperator.toMAX && IndexManager.ActiveIndex.IndexColumns[0].Descending)
						{
							IsMatching = true;
							while (IsMatching)
							{
								IsMatching = false;
								Bitmap.ClearBits();
								First(ref IsMatching);
								while ((Result) && (!(IsMatching)) && (!(EoF)) && Key.Items[0].Null)
								{
									Result = IndexManager.SessionManager.CheckProgressInterval();
									Next(ref IsMatching);
								}
							}
							if (Result && !IsMatching && !EoF)
							{
								Bitmap.SetBit(RowNumber);
							}
						}
						else
						{
							IsMatching = true;
							while (IsMatching)
							{
								IsMatching = false;
								Bitmap.ClearBits();
								Last(ref IsMatching);
								while ((Result) && (!(IsMatching)) && (!(BoF)) && Key.Items[0].Null)
								{
									Result = IndexManager.SessionManager.CheckProgressInterval();
									Prior(ref IsMatching);
								}
							}
							if (Result && !IsMatching && !BoF)
							{
								Bitmap.SetBit(RowNumber);
							}
						}
					}
					break;
			}
			return Result;
		}
		
		/// <summary>
		/// Full-scan version of the word search: each entry's first key column is matched against
		/// each word using the index column's collation. '*' is the only wildcard, with no escape
		/// and no single-character wildcard. Words combine as in BuildOptimizedContainsBitmap. An
		/// empty word list leaves Bitmap untouched and returns true.
		/// </summary>
		public bool BuildUnoptimizedContainsBitmap(TEDBSparseBitmap Bitmap, TEDBExprToken Token, TEDBWordList SearchWordList, bool WantProgress)
		{
			bool Result = true;
			TEDBWord Word = default(TEDBWord);
			bool IsMatching = false;
			if (SearchWordList.NumWords > 0)
			{
				TEDBSparseBitmap SubBitmap = new TEDBSparseBitmap(true, true, 0);
				try
				{
					SubBitmap.BitCount = Bitmap.BitCount;
					Bitmap.ClearBits();
					for (int i = 0; i < SearchWordList.NumWords; i++)
					{
						Word = SearchWordList.Words[i];
						IsMatching = true;
						while (IsMatching)
						{
							IsMatching = false;
							SubBitmap.ClearBits();
							First(ref IsMatching);
							while ((Result) && (!(IsMatching)) && (!(EoF)))
							{
								if (Evberel.TelriTia.Data.Engine.Units.edbstring.LikeString(IndexManager.ActiveIndex.IndexColumns[0].Collation, Key.Items[0].AsString, Word.Value, '\0', '\0', '*'))
								{
									Key.SetNextBitmapValue(SubBitmap);
								}
								Result = IndexManager.SessionManager.CheckProgressInterval();
								Next(ref IsMatching);
							}
						}
						// After a cancelled progress check, the remaining words neither scan nor
						// change Bitmap, and false is returned.
						if (Result)
						{
							if (i > 0)
							{
								switch (Token.TokenOperator)
								{
									case TEDBTokenOperator.toCONTAINS:
									case TEDBTokenOperator.toNOTCONTAINS:
										Bitmap.AndBits(SubBitmap);
										break;
									case TEDBTokenOperator.toCONTAINSANY:
									case TEDBTokenOperator.toNOTCONTAINSANY:
										Bitmap.OrBits(SubBitmap);
										break;
								}
							}
							else
							{
								Bitmap.Assign(SubBitmap);
							}
						}
					}
				}
				finally
				{
					object subBitmapObject = SubBitmap;
					Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref subBitmapObject);
					SubBitmap = subBitmapObject as TEDBSparseBitmap;
				}
			}
			return Result;
		}
		/// <summary>
		/// Sets a bit for every entry from First to the end of the index. It stops early and
		/// returns false if the progress check returns false.
		/// </summary>
		public bool BuildNonDeletedBitmap(TEDBSparseBitmap Bitmap, bool WantProgress)
		{
			bool Result = true;
			bool IsMatching = false;
			IsMatching = true;
			while (IsMatching)
			{
				IsMatching = false;
				Bitmap.ClearBits();
				First(ref IsMatching);
				while ((Result) && (!(IsMatching)) && (!(EoF)))
				{
					Key.SetNextBitmapValue(Bitmap);
					Result = IndexManager.SessionManager.CheckProgressInterval();
					Next(ref IsMatching);
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Collects the rows between the start and end keys of the owning filter, which must be a
		/// TEDBRangeFilter for the casts to succeed. Keys are compared in full, with partial length
		/// 0, and case-sensitively. Entries are taken from the Search position while they do not
		/// compare beyond the end keys, and the method always returns true.
		/// </summary>
		public bool BuildOptimizedRangeBitmap(TEDBSparseBitmap Bitmap, bool WantProgress)
		{
			bool Result = false;
			bool IsMatching = false;
			Result = true;
			IsMatching = true;
			while (IsMatching)
			{
				IsMatching = false;
				Bitmap.ClearBits();
				if (Search(((TEDBRangeFilter) FFilter).StartKeyValues, 0, false, ref IsMatching) != -1)
				{
					while ((!(IsMatching)) && (!(EoF)) && Key.Compare(((TEDBRangeFilter) FFilter).EndKeyValues, 0, false) != 1)
					{
						Key.SetNextBitmapValue(Bitmap);
						Next(ref IsMatching);
					}
				}
			}
			return Result;
		}

		/// <summary>
		/// Forces the class constructor of the edblocal unit type to run before this class is used.
		/// </summary>
		static TEDBFilterIndexNavigator()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof (Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}

		/// <summary>
		/// pf creates TEDBFilterIndexNavigator instances through xg, with alr as its shared
		/// instance.
		/// </summary>
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class pf: Evberel.TelriTia.Data.Engine.TEDBIndexNavigator.oi
		{
			/// <summary>
			/// Single shared instance, created in the static constructor.
			/// </summary>
			public static Evberel.TelriTia.Data.Engine.TEDBFilterIndexNavigator.pf alr = default(Evberel.TelriTia.Data.Engine.TEDBFilterIndexNavigator.pf );

			public pf()
			{
				// Ties this object to the TEDBFilterIndexNavigator type handle and to oi.akw as
				// FClassParent.
				FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBFilterIndexNavigator).TypeHandle;
				FClassParent = Evberel.TelriTia.Data.Engine.TEDBIndexNavigator.oi.akw;
			}

			static pf()
			{
				alr = new Evberel.TelriTia.Data.Engine.TEDBFilterIndexNavigator.pf();
				// Creating alr and then running the navigator's class constructor means both
				// static setups have run once pf is first used.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBFilterIndexNavigator).TypeHandle);
			}

			/// <summary>
			/// Creates a navigator for the given filter and index number and returns it as object.
			/// </summary>
			public override object xg(Evberel.TelriTia.Data.Engine.TEDBLocalFilter OwnerFilter, int Number)
			{
				object Result = new Evberel.TelriTia.Data.Engine.TEDBFilterIndexNavigator(OwnerFilter, Number);
				return Result;
			}

		}

	}

}
