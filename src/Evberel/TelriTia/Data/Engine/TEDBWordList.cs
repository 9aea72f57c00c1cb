/*
 * Keeps a list of TEDBWord objects with no duplicates, ordered by CompareStrings under the list's
 * collation. The words are stored in an array whose length grows but never shrinks. Add and Remove
 * use the binary search in FindWord to get a position, and InsertWord and DeleteWord then shift
 * the array tail. FNumWords counts the used slots, and FWordsCapacity records the array length.
 * Built on this are a set difference, joining to and splitting from a separated string, and checks
 * for words containing wildcards.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbstring")]
	public class TEDBWordList : System.IDisposable
	{
		/// <summary>
		/// Collation ID passed to every CompareStrings call.
		/// </summary>
		internal int FCollation;
		/// <summary>
		/// Number of used slots at the start of FWords.
		/// </summary>
		internal int FNumWords;
		/// <summary>
		/// Current array length. SetWordsCapacity compares requests against it.
		/// </summary>
		internal int FWordsCapacity;
		internal TEDBWord[] FWords;

		protected internal bool Disposed_ /*=false*/;
		internal void SetWordsCapacity(int Value)
		{
			// The request is first passed through BlockOffset with a block size of 64. A result
			// that is not larger than the current capacity leaves the array unchanged, so the
			// array never shrinks.
			Value = Units.edbcommon.BlockOffset(Value, 64);
			if (Value > FWordsCapacity)
			{
				TEDBWord[] tempValue = FWords;
				// Allocates a new array and copies over the existing entries.
				FWords = new TEDBWord[(Value < 0) ? 0 : Value];
				if (Value > 0)
				{
					if (tempValue != null)
					{
						int CopyCount;
						if ((CopyCount = tempValue.Length) > Value)
						{
							CopyCount = Value;
						}
						if (CopyCount > 0)
						{
							System.Array.Copy(tempValue, FWords, CopyCount);
						}
					}
				}
				FWordsCapacity = Value;
			}
		}

		internal void FreeWords()
		{
			// Frees each used word from last to first and resets the count. The array keeps its
			// capacity.
			int i = FNumWords - 1;
			if (i >= 0)
			{
				do
				{
					object FreeObject = FWords[i];
					Units.edbcommon.FreeAndNil(ref FreeObject);
					FWords[i] = FreeObject as TEDBWord;
					i--;
				} while (i != -1);
			}
			FNumWords = 0;
		}

		internal void InsertWord(int InsertPos, TEDBWord Value)
		{
			// The count and capacity are increased before shifting, so there is room for the tail
			// to move right by one. Example: with 3 words, inserting at 1 copies the 2 words from
			// index 1 to index 2 and then stores the new word in slot 1. Inserting at the end
			// needs no shift.
			if (InsertPos < FNumWords)
			{
				FNumWords++;
				SetWordsCapacity(FNumWords);
				System.Array.Copy(FWords, InsertPos, FWords, InsertPos + 1, FNumWords - 1 - InsertPos);
			}
			else
			{
				FNumWords++;
				SetWordsCapacity(FNumWords);
			}
			FWords[InsertPos] = Value;
		}

		internal void DeleteWord(int DeletePos)
		{
			// Shifts the tail left over the deleted slot, then clears the old last slot so it no
			// longer holds a reference.
			if (DeletePos < FNumWords - 1)
			{
				System.Array.Copy(FWords, DeletePos + 1, FWords, DeletePos, FNumWords - (DeletePos + 1));
			}
			FWords[(FNumWords - 1)] = null;
			FNumWords--;
		}

		/// <summary>
		/// Binary search that returns the result of the last comparison. A result of 0 means a
		/// match at FindPos. Otherwise FindPos becomes the insertion point that keeps the order. An
		/// empty list gives 1 with FindPos 0. PartialLength is passed to CompareStrings unchanged.
		/// </summary>
		internal int FindWord([In] string Value, int PartialLength, ref int FindPos)
		{
			int result = 0;

			FindPos = 0;
			result = 1;
			if (FNumWords > 0)
			{
				int Low = 0;
				int High = FNumWords - 1;
				if (Low <= High)
				{
					do
					{
						FindPos = (Low + High) / 2;
						// Only -1, 0 and 1 change the bounds. The stored word is the left operand,
						// so -1 means it sorts before Value.
						result = Units.edbstring.CompareStrings(FCollation, FWords[FindPos].Value, Value, PartialLength, false);
						if (result == -1)
						{
							Low = FindPos + 1;
						}
						else
						{
							if (result == 0)
							{
								break;
							}
							else
							{
								if (result == 1)
								{
									High = FindPos - 1;
								}
							}
						}
					} while (Low <= High);
				}
				// When the last probe sorted before Value, the insertion point is the next slot.
				// Example: in [b,d], searching "c" ends with result 1 and FindPos 1, while
				// searching "e" ends with result -1, so FindPos moves from 1 to 2.
				if (result == -1 && FindPos < FNumWords)
				{
					FindPos = FindPos + 1;
				}
			}
			return result;
		}

		/// <summary>
		/// Quicksort around the middle element under the list's collation. It recurses into the
		/// left part and handles the right part by looping again. It requires Left &lt; Right,
		/// which Sort guarantees by checking for more than one word.
		/// </summary>
		internal void QuickSort(int Left, int Right)
		{
			int i, j;
			TEDBWord SplitWord;

			do
			{
				i = Left;
				j = Right;
				SplitWord = FWords[(Left + Right) / 2];
				do
				{
					while (Units.edbstring.CompareStrings(FCollation, FWords[i].Value, SplitWord.Value, 0, false) < 0)
					{
						i++;
					}
					while (Units.edbstring.CompareStrings(FCollation, FWords[j].Value, SplitWord.Value, 0, false) > 0)
					{
						j--;
					}
					// exchange;
					if (i <= j)
					{
						TEDBWord tempValue = FWords[i];
						FWords[i] = FWords[j];
						FWords[j] = tempValue;
						i++;
						j--;
					}
				} while (i <= j);
				if (Left < j)
				{
					QuickSort(Left, j);
				}
				Left = i;
			} while (i < Right);
		}

		/// <summary>
		/// The words array starts null and is allocated on the first insert.
		/// </summary>
		public TEDBWordList(int CollationToUse)
		{
			// inherited Create;

			FCollation = CollationToUse;
		}

		/// <summary>
		/// Frees the words only on the first call. Later calls do nothing.
		/// </summary>
		public virtual void Dispose()
		{
			if (!Disposed_)
			{
				FreeWords();
				Disposed_ = true;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int Collation
		{
			get
			{
				int result = FCollation;
				return result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int NumWords
		{
			get
			{
				int result = FNumWords;
				return result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBWord[] Words
		{
			get
			{
				TEDBWord[] result = FWords;
				return result;
			}
			set
			{
				FWords = value;
			}
		}

		/// <summary>
		/// Returns a new list, which the caller owns, holding this list's words that are not found
		/// in CompareWordList. The search uses CompareWordList's collation, and the result uses
		/// this list's collation. Example: {a,b,c} against {b} gives {a,c}.
		/// </summary>
		public TEDBWordList Difference(TEDBWordList CompareWordList)
		{
			int i;
			TEDBWordList result;
			int FindPos = 0;

			result = new TEDBWordList(FCollation);
			int LastIndex = FNumWords - 1;
			for (i = 0; i <= LastIndex; i++)
			{
				if (CompareWordList.FindWord(FWords[i].Value, 0, ref FindPos) != 0)
				{
					result.Add(FWords[i].Value);
				}
			}
			return result;
		}

		public void Sort()
		{
			if (FNumWords > 1)
			{
				QuickSort(0, FNumWords - 1);
			}
		}

		public void Add([In] string Value)
		{
			TEDBWord NewWord;
			int InsertPos = 0;

			// A word that is already present is ignored. Otherwise the new word goes in at the
			// binary-search insertion point, which keeps the list sorted.
			if (FindWord(Value, 0, ref InsertPos) != 0)
			{
				NewWord = new TEDBWord();
				NewWord.Value = Value;
				InsertWord(InsertPos, NewWord);
			}
		}

		public void Remove([In] string Value)
		{
			TEDBWord RemoveWord;
			int RemovePos = 0;

			// A value that is not found leaves the list unchanged. A found word is removed from
			// the array and then freed.
			if (FindWord(Value, 0, ref RemovePos) == 0)
			{
				RemoveWord = FWords[RemovePos];
				DeleteWord(RemovePos);
				object FreeObject = RemoveWord;
				Units.edbcommon.FreeAndNil(ref FreeObject);
				RemoveWord = FreeObject as TEDBWord;
			}
		}

		public bool Search([In] string Value, [Optional, DefaultParameterValue(0)] int PartialLength)
		{
			bool result = false;
			int FindPos = 0;

			// True only for an exact match under the collation, or for a match within
			// PartialLength as CompareStrings defines it.
			result = FindWord(Value, PartialLength, ref FindPos) == 0;
			return result;
		}

		/// <summary>
		/// Joins the words in list order with Separator between them and none at the ends, so
		/// ["a","b"] with "," gives "a,b". An empty list gives an empty string.
		/// </summary>
		public string ConvertToString([In] string Separator)
		{
			int i;
			string result;
			StringBuilder Phrase = new StringBuilder();
			try
			{
				int LastIndex = FNumWords - 1;
				for (i = 0; i <= LastIndex; i++)
				{
					if (i == 0)
					{
						Phrase.Append(FWords[i].Value);
					}
					else
					{
						Phrase.Append(Separator);
						Phrase.Append(FWords[i].Value);
					}
				}
				result = Phrase.ToString();
			}
			finally
			{
				object FreeObject = Phrase;
				Units.edbcommon.FreeAndNil(ref FreeObject);
				Phrase = FreeObject as StringBuilder;
			}
			return result;
		}

		public void ConvertFromString([In] string Value, [In] string Separator)
		{
			string Rest;

			Rest = Value;
			// Repeatedly takes the next piece off Rest with Extract and adds it. Because each
			// piece goes through Add, the list stays sorted and repeated pieces are kept once.
			while (!string.IsNullOrEmpty(Rest))
			{
				Add(Units.edbstring.Extract(ref Rest, Separator));
			}
		}

		/// <summary>
		/// True when any word has a '*' before its last character. Stops at the first such word.
		/// </summary>
		public bool ContainsWildcardWords()
		{
			int i;
			bool result = false;

			int LastIndex = FNumWords - 1;
			for (i = 0; i <= LastIndex; i++)
			{
				if (FWords[i].ContainsWildCard)
				{
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// True when any word ends in '*'. Stops at the first such word.
		/// </summary>
		public bool ContainsEndingWildcardWords()
		{
			int i;
			bool result = false;

			int LastIndex = FNumWords - 1;
			for (i = 0; i <= LastIndex; i++)
			{
				if (FWords[i].ContainsEndingWildCard)
				{
					result = true;
					break;
				}
			}
			return result;
		}

		// TObject implementation

		public void Free()
		{
			Borland.Delphi.TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethod(4u)]
		public static string ClassName(MetaTEDBWordList Self)
		{
			return Borland.Delphi.TObjectHelper.ClassName(Self);
		}

		[TMethod(4u)]
		public static bool ClassNameIs(MetaTEDBWordList Self, [In] string Name)
		{
			return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(4u)]
		[return: TAliasType(typeof(TClass))]
		public static TClass ClassParent(MetaTEDBWordList Self)
		{
			return Borland.Delphi.TObjectHelper.ClassParent(Self);
		}

		[TMethod(4u)]
		public static Type ClassInfo(MetaTEDBWordList Self)
		{
			return Borland.Delphi.TObjectHelper.ClassInfo(Self);
		}

		[TMethod(4u)]
		public static bool InheritsFrom(MetaTEDBWordList Self, TClass AClass)
		{
			return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(4u)]
		public static System.Reflection.MemberInfo MethodAddress(MetaTEDBWordList Self, [In] string AName)
		{
			return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(4u)]
		public static string MethodName(MetaTEDBWordList Self, System.Reflection.MemberInfo ACode)
		{
			return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([In] string AName)
		{
			return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		static TEDBWordList()
		{
			// Runs the edbstring unit's static initialisation before this class is used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.edbstring).TypeHandle);
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class MetaTEDBWordList : TClass
		{
			public static readonly MetaTEDBWordList Instance;
			public MetaTEDBWordList() :
				// inherited Create;
				base()
			{
				FInstanceTypeHandle = typeof(TEDBWordList).TypeHandle;
			}
			/// <summary>
			/// Creates an empty list that uses the given collation.
			/// </summary>
			public virtual object xg(int CollationToUse)
			{
				object result = new TEDBWordList(CollationToUse);
				return result;
			}

			static MetaTEDBWordList()
			{
				Instance = new MetaTEDBWordList();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBWordList).TypeHandle);
			}
		}

	}
}
