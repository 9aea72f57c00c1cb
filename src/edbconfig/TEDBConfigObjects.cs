/*
 * Keeps an ordered, growable array of configuration objects and treats that array as one
 * configuration object in its own right. Add, Insert, Delete and Load go through the low-level
 * array helpers (IncCount, InsertObject, DeleteObject) and then renumber each entry's Position.
 * FOwnsObjects is fixed once in the constructor and splits almost every operation in two. An
 * owning list checks limits and names, assigns IDs, frees its entries and sets Modified. A
 * non-owning list only stores references. Flag changes, validation, compile steps and reference
 * checks are passed on to each entry in turn.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Classes;
using edbconfig.Units;
using edbcommon.Units;
using edberror.Units;
using edbstring.Units;
using edbmath.Units;
namespace edbconfig
{
	[Borland.Delphi.TUnitName("edbconfig")]
	public class TEDBConfigObjects : TEDBConfigObject, System.IDisposable
	{
		/// <summary>
		/// Number of live entries; slots from FCount up to FCapacity are spare.
		/// </summary>
		internal int FCount = 0;
		internal int FCapacity = 0;
		internal TEDBConfigObject[] FObjects;
		internal bool FOwnsObjects = false;
		/// <summary>
		/// Last ID handed out to an entry of a temporary list; each new one comes from
		/// WrapIncInteger on this value.
		/// </summary>
		internal int FLastLocalID = 0;
		protected internal bool Disposed_ = false;
		/// <summary>
		/// Sets Position to the array index for every entry from StartAt to the end. Callers pass
		/// the first index that moved, so entries before it keep their numbers.
		/// </summary>
		internal void ResetPositions([DefaultParameterValue(0)] int StartAt)
		{
			int i = 0;
			int h = 0;
			int j = 0;
			j = StartAt;
			h = FCount - 1;
			i = j;
			if (h >= i)
			{
				h += 1;
				do
				{
					FObjects[i].Position = i;
					i++;
				} while(!(i == h));
			}
		}
		
		internal void SetCapacity(int Value)
		{
			TEDBConfigObject[] NewObjects = null;
			int i = 0;
			// The requested size goes through BlockOffset with 8 first. Capacity only ever grows
			// here, so a smaller Value leaves the array alone.
			Value = edbcommon.Units.edbcommon.BlockOffset(Value, 8);
			if (Value > FCapacity)
			{
				NewObjects = new TEDBConfigObject[Value < 0 ? 0 : Value];
				if (Value > 0 && FObjects != null)
				{
					// Copies no more than the old array holds and no more than the new one can
					// take, then swaps in the new array.
					i = FObjects.Length;
					if (i > Value)
					{
						i = Value;
					}
					if (i > 0)
					{
						System.Array.Copy((System.Array)(FObjects), (System.Array)(NewObjects), i);
					}
				}
				FObjects = NewObjects;
				FCapacity = Value;
			}
		}
		/// <summary>
		/// Raises the count before growing the array, so the slot at FCount - 1 exists for the
		/// caller to fill.
		/// </summary>
		internal void IncCount()
		{
			FCount = FCount + 1;
			SetCapacity(FCount);
		}
		/// <summary>
		/// Only owning lists become Modified when the count changes; a non-owning list just
		/// resizes.
		/// </summary>
		internal void SetCount(int Value)
		{
			if (Value != FCount)
			{
				AdjustCount(Value);
				if (FOwnsObjects)
				{
					Modified = true;
				}
			}
		}
		/// <summary>
		/// When shrinking, an owning list frees its entries from the last one back down to index
		/// Value. For 5 entries and Value 2, slots 4, 3 and 2 are freed. A non-owning list only
		/// lowers FCount and leaves the slots as they are.
		/// </summary>
		internal void AdjustCount(int Value)
		{
			int i = 0;
			int k = 0;
			object ObjectToFree = null;
			int j = 0;
			int l = 0;
			if (Value < FCount)
			{
				if (FOwnsObjects)
				{
					k = FCount - 1;
					j = Value;
					i = k;
					if (j <= i)
					{
						j -= 1;
						do
						{
							ObjectToFree = FObjects[i];
							edbcommon.Units.edbcommon.FreeAndNil(ref ObjectToFree);
							FObjects[i] = ObjectToFree as TEDBConfigObject;
							i--;
						} while(!(i == j));
					}
				}
			}
			else if (Value > FCount)
			{
				// When growing, an owning list fills each new slot with a fresh object from
				// GetNewObject and sets its index. A non-owning list leaves the new slots as the
				// array already holds them.
				SetCapacity(Value);
				if (FOwnsObjects)
				{
					l = Value - 1;
					i = FCount;
					if (l >= i)
					{
						l += 1;
						do
						{
							FObjects[i] = GetNewObject();
							FObjects[i].Position = i;
							i++;
						} while(!(i == l));
					}
				}
			}
			FCount = Value;
		}
		internal void AddObject(TEDBConfigObject NewObject)
		{
			IncCount();
			FObjects[FCount - 1] = NewObject;
		}
		/// <summary>
		/// IncCount has already raised FCount, so the copy moves FCount - 1 - InsertPos entries up
		/// by one. Going from 3 to 4 entries with InsertPos 1 moves slots 1 and 2 to slots 2 and 3.
		/// Positions are not renumbered here.
		/// </summary>
		internal void InsertObject(int InsertPos, TEDBConfigObject NewObject)
		{
			IncCount();
			System.Array.Copy((System.Array)(FObjects), InsertPos, (System.Array)(FObjects), InsertPos + 1, FCount - 1 - InsertPos);
			FObjects[InsertPos] = NewObject;
		}
		/// <summary>
		/// Moves the entries after DeletePos down by one and clears the old last slot. Deleting
		/// slot 1 of 4 moves slots 2 and 3 to 1 and 2, then nulls slot 3. Nothing is freed here.
		/// </summary>
		internal void DeleteObject(int DeletePos)
		{
			if (DeletePos < FCount - 1)
			{
				System.Array.Copy((System.Array)(FObjects), DeletePos + 1, (System.Array)(FObjects), DeletePos, FCount - (DeletePos + 1));
			}
			FObjects[FCount - 1] = null;
			FCount--;
		}
		/// <summary>
		/// Quicksort on the middle element as pivot. It recurses into the left part and loops on
		/// the right part instead of recursing. Equal entries may change order.
		/// </summary>
		internal void QuickSort(int Left, int Right, TEDBConfigObjectsCompare CompareFunction)
		{
			int i = 0;
			int j = 0;
			TEDBConfigObject Pivot = null;
			TEDBConfigObject Temp = null;
			do
			{
				i = Left;
				j = Right;
				// Unsigned shift gives the midpoint; for Left 0 and Right 5 the pivot is slot 2.
				Pivot = FObjects[(int)((uint)(Left + Right) >> 1)];
				do
				{
					while (CompareFunction(FObjects[i], Pivot) < 0)
					{
						i++;
					}
					while (CompareFunction(FObjects[j], Pivot) > 0)
					{
						j--;
					}
					if (i <= j)
					{
						Temp = FObjects[i];
						FObjects[i] = FObjects[j];
						FObjects[j] = Temp;
						i++;
						j--;
					}
				} while(!(i > j));
				if (Left < j)
				{
					QuickSort(Left, j, CompareFunction);
				}
				Left = i;
			} while(!(i >= Right));
		}
		/// <summary>
		/// Frees from the last entry down to the first, then empties the list. The array itself
		/// stays allocated.
		/// </summary>
		internal void FreeObjects()
		{
			int i = 0;
			object ObjectToFree = null;
			i = FCount - 1;
			if (i >= 0)
			{
				do
				{
					ObjectToFree = FObjects[i];
					edbcommon.Units.edbcommon.FreeAndNil(ref ObjectToFree);
					FObjects[i] = ObjectToFree as TEDBConfigObject;
					i--;
				} while(!(i == -1));
			}
			FCount = 0;
		}
		/// <summary>
		/// Compares every ordered pair of distinct entries, so n entries take n*(n-1) checks. It
		/// throws on the first duplicate it finds.
		/// </summary>
		internal void CheckForDuplicateObjects()
		{
			int i = 0;
			int h = 0;
			int j = 0;
			int k = 0;
			i = 0;
			k = FCount - 1;
			j = i;
			if (k >= j)
			{
				k += 1;
				do
				{
					h = 0;
					i = FCount - 1;
					if (i >= h)
					{
						i += 1;
						do
						{
							if (h != j)
							{
								if (CheckForDuplicate(FObjects[j], FObjects[h]))
								{
									DuplicateObjectError(FObjects[h]);
								}
							}
							h++;
						} while(!(h == i));
					}
					j++;
				} while(!(j == k));
			}
		}
		internal void CheckMaximumObjects()
		{
			// Fires when the count equals the limit. Add and Insert call it before storing, so a
			// list can hold at most MaximumObjectsAllowed entries.
			if (FCount == MaximumObjectsAllowed())
			{
				TooManyObjectsError();
			}
		}
		/// <summary>
		/// Entries of a temporary list get local IDs, and only when their ID is still 0. Others ask
		/// the entry to assign its own ID.
		/// </summary>
		internal void AssignObjectID(TEDBConfigObject ObjectToAssign)
		{
			if (Temporary)
			{
				if (ObjectToAssign.ID == 0)
				{
					FLastLocalID = edbmath.Units.edbmath.WrapIncInteger(FLastLocalID, 1);
					ObjectToAssign.ID = FLastLocalID;
				}
			}
			else
			{
				ObjectToAssign.AssignID();
			}
		}
		
		/// <summary>
		/// Owned entries are freed once; later calls do nothing because of Disposed_.
		/// </summary>
		public virtual void Dispose()
		{
			if (!Disposed_)
			{
				if (FOwnsObjects)
				{
					FreeObjects();
				}
				Disposed_ = true;
			}
		}
		/// <summary>
		/// After the base setter runs, the same flag is pushed to every current entry. The two
		/// methods that follow do the same for Temporary and TemporaryForSession.
		/// </summary>
		protected internal override void SetSystemObject(bool Value)
		{
			int i = 0;
			int h = 0;
			int j = 0;
			base.SetSystemObject(Value);
			h = 0;
			i = FCount - 1;
			j = h;
			if (i >= j)
			{
				i += 1;
				do
				{
					FObjects[j].SystemObject = Value;
					j++;
				} while(!(j == i));
			}
		}
		protected internal override void SetTemporary(bool Value)
		{
			int i = 0;
			int h = 0;
			int j = 0;
			base.SetTemporary(Value);
			h = 0;
			i = FCount - 1;
			j = h;
			if (i >= j)
			{
				i += 1;
				do
				{
					FObjects[j].Temporary = Value;
					j++;
				} while(!(j == i));
			}
		}
		protected internal override void SetTemporaryForSession(bool Value)
		{
			int i = 0;
			int h = 0;
			int j = 0;
			base.SetTemporaryForSession(Value);
			h = 0;
			i = FCount - 1;
			j = h;
			if (i >= j)
			{
				i += 1;
				do
				{
					FObjects[j].TemporaryForSession = Value;
					j++;
				} while(!(j == i));
			}
		}
		protected internal virtual TEDBConfigObject CreateObject()
		{
			TEDBConfigObject Result = null;
			return Result;
		}
		/// <summary>
		/// Throws through DuplicateObjectError if NewObject matches any current entry by
		/// CheckForDuplicate.
		/// </summary>
		protected internal virtual void CheckForDuplicateObject(TEDBConfigObject NewObject)
		{
			int i = 0;
			int h = 0;
			i = 0;
			h = FCount - 1;
			if (h >= i)
			{
				h += 1;
				do
				{
					if (CheckForDuplicate(NewObject, FObjects[i]))
					{
						DuplicateObjectError(FObjects[i]);
					}
					i++;
				} while(!(i == h));
			}
		}
		/// <summary>
		/// Two entries count as duplicates when SameString says their names match.
		/// </summary>
		protected internal virtual bool CheckForDuplicate(TEDBConfigObject NewObject, TEDBConfigObject ExistingObject)
		{
			bool Result = false;
			if (edbstring.Units.edbstring.SameString(NewObject.Name, ExistingObject.Name))
			{
				Result = true;
			}
			return Result;
		}
		protected internal virtual void DuplicateObjectError(TEDBConfigObject ExistingObject)
		{
			throw new edberror.EEDBException(400, edbstring.Units.edbstring.FormatString("The %s %s already exists", new string[]{ExistingObject.TypeName, ExistingObject.Name}));
		}
		protected internal virtual void ObjectIDNotFoundError(int ObjectID)
		{
			throw new edberror.EEDBException(401, edbstring.Units.edbstring.FormatString("The %s %s does not exist", new string[]{TypeName, edbstring.Units.edbstring.IntToString(ObjectID)}));
		}
		protected internal virtual void ObjectNameNotFoundError(string ObjectName)
		{
			throw new edberror.EEDBException(401, edbstring.Units.edbstring.FormatString("The %s %s does not exist", new string[]{TypeName, ObjectName}));
		}
		protected internal virtual void TooManyObjectsError()
		{
			throw new edberror.EEDBException(405, edbstring.Units.edbstring.FormatString("The maximum number of %ss has been reached (%s)", new string[]{TypeName, edbstring.Units.edbstring.IntToString(MaximumObjectsAllowed())}));
		}
		/// <summary>
		/// Default limit is int.MaxValue.
		/// </summary>
		protected internal virtual int MaximumObjectsAllowed()
		{
			int Result = 0;
			Result = int.MaxValue;
			return Result;
		}
		protected internal override bool GetNameRequired()
		{
			bool Result = false;
			Result = false;
			return Result;
		}
		protected internal virtual bool GetOwnsObjects()
		{
			bool Result = false;
			Result = true;
			return Result;
		}
		protected internal virtual void ObjectsChanged()
		{
		}
		/// <summary>
		/// Left empty, so a list object takes no ID of its own.
		/// </summary>
		protected internal override void AssignID()
		{
		}
		
		public TEDBConfigObjects(TEDBConfig OwnerConfig)
		:
		base(OwnerConfig)
		{
			// Calls a virtual, so a derived type's GetOwnsObjects decides ownership. The
			// parameterless constructor skips this and leaves FOwnsObjects false.
			FOwnsObjects = GetOwnsObjects();
		}
		[System.ComponentModel.Browsable(false)]
		public bool OwnsObjects
		{
			get
			{
				bool Result = false;
				Result = FOwnsObjects;
				return Result;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public int Count
		{
			get
			{
				int Result = 0;
				Result = FCount;
				return Result;
			}
			set
			{
				SetCount(value);
			}
		}
		[System.ComponentModel.Browsable(false)]
		public TEDBConfigObject[] Objects
		{
			get
			{
				TEDBConfigObject[] Result = null;
				Result = FObjects;
				return Result;
			}
		}
		/// <summary>
		/// Linear search that returns the first entry with a matching ID. If nothing matches, it
		/// throws by default, or returns null when RaiseException is false.
		/// </summary>
		public virtual TEDBConfigObject FindByID(int SearchID, [DefaultParameterValue(true)] bool RaiseException)
		{
			int i = 0;
			int h = 0;
			TEDBConfigObject Result = null;
			i = 0;
			h = FCount - 1;
			if (h >= i)
			{
				h += 1;
				do
				{
					if (FObjects[i].ID == SearchID)
					{
						Result = FObjects[i];
						break;
					}
					i++;
				} while(!(i == h));
			}
			if (Result == null & RaiseException)
			{
				ObjectIDNotFoundError(SearchID);
			}
			return Result;
		}
		/// <summary>
		/// Same search by name, using SameString for the comparison.
		/// </summary>
		public virtual TEDBConfigObject FindByName(string SearchName, [DefaultParameterValue(true)] bool RaiseException)
		{
			int i = 0;
			int h = 0;
			TEDBConfigObject Result = null;
			i = 0;
			h = FCount - 1;
			if (h >= i)
			{
				h += 1;
				do
				{
					if (edbstring.Units.edbstring.SameString(FObjects[i].Name, SearchName))
					{
						Result = FObjects[i];
						break;
					}
					i++;
				} while(!(i == h));
			}
			if (Result == null & RaiseException)
			{
				ObjectNameNotFoundError(SearchName);
			}
			return Result;
		}
		/// <summary>
		/// An owning list frees its entries. A non-owning list only nulls its live slots and resets
		/// the count.
		/// </summary>
		public virtual void Clear()
		{
			if (FOwnsObjects)
			{
				FreeObjects();
			}
			else
			{
				if (FObjects != null)
				{
					System.Array.Clear((System.Array)(FObjects), 0, FCount);
				}
				FCount = 0;
			}
			ObjectsChanged();
		}
		/// <summary>
		/// Tries Prefix plus 1, 2, 3 and so on, and returns the first name no entry uses. With
		/// "Table1" and "Table2" taken, the result is "Table3".
		/// </summary>
		public string GetUniqueName(string Prefix)
		{
			int i = 0;
			int h = 0;
			bool j = false;
			int k = 0;
			string Result = "";
			i = 1;
			do
			{
				Result = Prefix + edbstring.Units.edbstring.IntToString(i);
				j = false;
				k = 0;
				h = FCount - 1;
				if (h >= k)
				{
					h += 1;
					do
					{
						if (edbstring.Units.edbstring.SameString(FObjects[k].Name, Result))
						{
							j = true;
							break;
						}
						k++;
					} while(!(k == h));
				}
				if (!j)
				{
					break;
				}
				i++;
			} while(i < int.MaxValue);
			return Result;
		}
		/// <summary>
		/// Takes candidate numbers from GetNextUniqueNumber rather than counting up. Each candidate
		/// goes through MakeValidIdentifier and is checked against InternalName, not Name.
		/// </summary>
		public string GetUniqueInternalName(string Prefix)
		{
			int i = 0;
			int h = 0;
			bool j = false;
			int k = 0;
			string Result = "";
			i = edbconfig.Units.edbconfig.GetNextUniqueNumber();
			while (true)
			{
				Result = edbstring.Units.edbstring.MakeValidIdentifier(Prefix + edbstring.Units.edbstring.IntToString(i));
				j = false;
				k = 0;
				h = FCount - 1;
				if (h >= k)
				{
					h += 1;
					do
					{
						if (edbstring.Units.edbstring.SameString(FObjects[k].InternalName, Result))
						{
							j = true;
							break;
						}
						k++;
					} while(!(k == h));
				}
				if (!j)
				{
					break;
				}
				i = edbconfig.Units.edbconfig.GetNextUniqueNumber();
			}
			return Result;
		}
		/// <summary>
		/// Gets a new entry from the CreateObject factory, then copies this list's parent link and
		/// its three flags onto it.
		/// </summary>
		public virtual TEDBConfigObject GetNewObject()
		{
			TEDBConfigObject Result = null;
			Result = CreateObject();
			Result.Parent = this;
			Result.SystemObject = SystemObject;
			Result.Temporary = Temporary;
			Result.TemporaryForSession = TemporaryForSession;
			return Result;
		}
		/// <summary>
		/// For an owning list the order matters: limit, name check, parent, inherited flags,
		/// Position, ID, Validate, then storing. Any failure before AddObject leaves the list
		/// unchanged. Flags are only switched on, never off. A non-owning list skips every check.
		/// </summary>
		public virtual void Add(TEDBConfigObject NewObject)
		{
			if (FOwnsObjects)
			{
				CheckMaximumObjects();
				CheckForDuplicateObject(NewObject);
				NewObject.Parent = this;
				if (SystemObject & !NewObject.SystemObject)
				{
					NewObject.SystemObject = SystemObject;
				}
				if (Temporary & !NewObject.Temporary)
				{
					NewObject.Temporary = Temporary;
				}
				NewObject.Position = FCount;
				AssignObjectID(NewObject);
				NewObject.Validate();
				AddObject(NewObject);
				if (!NewObject.SystemObject & !NewObject.Temporary)
				{
					Modified = true;
				}
			}
			else
			{
				AddObject(NewObject);
			}
			// Hook run after every change to the list's contents; empty here.
			ObjectsChanged();
		}
		/// <summary>
		/// Same steps as Add, but after the shift the entries behind InsertPos are renumbered.
		/// </summary>
		public virtual void Insert(int InsertPos, TEDBConfigObject NewObject)
		{
			if (FOwnsObjects)
			{
				CheckMaximumObjects();
				CheckForDuplicateObject(NewObject);
				NewObject.Parent = this;
				if (SystemObject & !NewObject.SystemObject)
				{
					NewObject.SystemObject = SystemObject;
				}
				if (Temporary & !NewObject.Temporary)
				{
					NewObject.Temporary = Temporary;
				}
				NewObject.Position = InsertPos;
				AssignObjectID(NewObject);
				NewObject.Validate();
				InsertObject(InsertPos, NewObject);
				ResetPositions(InsertPos + 1);
				if (!NewObject.SystemObject & !NewObject.Temporary)
				{
					Modified = true;
				}
			}
			else
			{
				InsertObject(InsertPos, NewObject);
			}
			ObjectsChanged();
		}
		/// <summary>
		/// Looks for another entry that already has NewName, and throws if one exists. A non-owning
		/// list does not search, so the rename always goes ahead.
		/// </summary>
		public virtual void Rename(TEDBConfigObject ObjectToRename, string NewName)
		{
			int i = 0;
			int h = 0;
			TEDBConfigObject j = null;
			if (FOwnsObjects)
			{
				i = 0;
				h = FCount - 1;
				if (h >= i)
				{
					h += 1;
					do
					{
						if (FObjects[i] != ObjectToRename)
						{
							if (edbstring.Units.edbstring.SameString(FObjects[i].Name, NewName))
							{
								j = FObjects[i];
								break;
							}
						}
						i++;
					} while(!(i == h));
				}
			}
			if (j == null)
			{
				ObjectToRename.Name = NewName;
			}
			else
			{
				DuplicateObjectError(j);
			}
		}
		/// <summary>
		/// Only owning lists renumber the later entries and set Modified. The removed entry is not
		/// freed here.
		/// </summary>
		public virtual void Delete(int DeletePos)
		{
			DeleteObject(DeletePos);
			if (FOwnsObjects)
			{
				ResetPositions(DeletePos);
				Modified = true;
			}
			ObjectsChanged();
		}
		/// <summary>
		/// Deletes the slot given by the object's own Position. This relies on Position matching
		/// its index, which this class keeps up to date only for owning lists.
		/// </summary>
		public void Remove(TEDBConfigObject ObjectToRemove)
		{
			Delete(ObjectToRemove.Position);
			ObjectToRemove.Removed();
		}
		public void Sort(TEDBConfigObjectsCompare CompareFunction)
		{
			if (FCount > 0)
			{
				QuickSort(0, FCount - 1, CompareFunction);
				if (FOwnsObjects)
				{
					ResetPositions(0);
				}
			}
		}
		/// <summary>
		/// Setting Count resizes through SetCount, which in an owning list creates or frees
		/// entries. An owning list then copies each source entry into its own entry with Assign. A
		/// non-owning list copies the references.
		/// </summary>
		public override void Assign(TEDBConfigObject FromObject)
		{
			int i = 0;
			int h = 0;
			if (FromObject is TEDBConfigObjects)
			{
				Count = ((TEDBConfigObjects)FromObject).FCount;
				if (FOwnsObjects)
				{
					i = 0;
					h = FCount - 1;
					if (h >= i)
					{
						h += 1;
						do
						{
							FObjects[i].Assign(((TEDBConfigObjects)FromObject).FObjects[i]);
							i++;
						} while(!(i == h));
					}
				}
				else
				{
					i = 0;
					h = FCount - 1;
					if (h >= i)
					{
						h += 1;
						do
						{
							FObjects[i] = ((TEDBConfigObjects)FromObject).FObjects[i];
							i++;
						} while(!(i == h));
					}
				}
			}
			ObjectsChanged();
		}
		/// <summary>
		/// Lists with different counts are unequal; otherwise both branches compare entries index
		/// by index.
		/// </summary>
		public override bool Compare(TEDBConfigObject ObjectToCompare)
		{
			int i = 0;
			int h = 0;
			bool Result = false;
			if (ObjectToCompare is TEDBConfigObjects)
			{
				Result = FCount == ((TEDBConfigObjects)ObjectToCompare).FCount;
				if (Result && FOwnsObjects)
				{
					i = 0;
					h = FCount - 1;
					if (h >= i)
					{
						h += 1;
						do
						{
							Result = FObjects[i].Compare(((TEDBConfigObjects)ObjectToCompare).FObjects[i]);
							if (!Result)
							{
								break;
							}
							i++;
						} while(!(i == h));
					}
				}
				else if (Result)
				{
					i = 0;
					h = FCount - 1;
					if (h >= i)
					{
						h += 1;
						do
						{
							Result = object.Equals(FObjects[i], ((TEDBConfigObjects)ObjectToCompare).FObjects[i]);
							if (!Result)
							{
								break;
							}
							i++;
						} while(!(i == h));
					}
				}
			}
			return Result;
		}
		/// <summary>
		/// Writes the number of non-system entries, then saves each of them in order. For entries
		/// [S, A, B] where only S is a system object, it writes 2, then A, then B. A non-owning
		/// list writes nothing.
		/// </summary>
		public override void Save(edbcommon.TEDBMemoryStream Stream)
		{
			int i = 0;
			int h = 0;
			int j = 0;
			int k = 0;
			if (FOwnsObjects)
			{
				i = 0;
				j = 0;
				h = FCount - 1;
				if (h >= i)
				{
					h += 1;
					do
					{
						if (!FObjects[i].SystemObject)
						{
							j += 1;
						}
						i++;
					} while(!(i == h));
				}
				Stream.WriteInteger(j);
				if (j > 0)
				{
					k = 0;
					i = FCount - 1;
					if (i >= k)
					{
						i += 1;
						do
						{
							if (!FObjects[k].SystemObject)
							{
								FObjects[k].Save(Stream);
							}
							k++;
						} while(!(k == i));
					}
				}
			}
		}
		/// <summary>
		/// If the list is empty, it creates LoadCount entries and loads them in order. Otherwise it
		/// merges the stream into the existing entries by ID, keeping the objects that match.
		/// </summary>
		public override void Load(edbcommon.TEDBMemoryStream Stream)
		{
			int i = 0;
			int LoadCount = 0;
			int k = 0;
			int LoadID = 0;
			int l = 0;
			TEDBConfigObject LoadObject = null;
			bool Found = false;
			int Offset = 0;
			object ObjectToFree = null;
			if (FOwnsObjects)
			{
				LoadCount = Stream.ReadInteger();
				if (LoadCount > 0 & FCount == 0)
				{
					AdjustCount(LoadCount);
					i = 0;
					l = FCount - 1;
					if (l >= i)
					{
						l += 1;
						do
						{
							FObjects[i].Load(Stream);
							FObjects[i].Position = i;
							i++;
						} while(!(i == l));
					}
				}
				else
				{
					// Offset becomes one past the last system entry found. Entries read from the
					// stream are placed from that index on.
					Offset = 0;
					i = 0;
					l = FCount - 1;
					if (l >= i)
					{
						l += 1;
						do
						{
							FObjects[i].Loaded = false;
							if (FObjects[i].SystemObject)
							{
								Offset = i + 1;
							}
							i++;
						} while(!(i == l));
					}
					i = 0;
					while (i < LoadCount)
					{
						// For each stream entry, searches from the target slot onward for an entry
						// with the same ID. A match is moved to the target slot; otherwise a new
						// object goes there. Example: for [S, A(5), B(7)] and stream IDs 7, 9,
						// Offset is 1. B moves to slot 1, and a new entry goes to slot 2, giving
						// [S, B, N, A].
						LoadID = PeekID(Stream);
						Found = false;
						LoadObject = null;
						l = FCount - 1;
						k = Offset + i;
						if (l >= k)
						{
							l += 1;
							do
							{
								if (LoadID == FObjects[k].ID)
								{
									Found = true;
									LoadObject = FObjects[k];
									DeleteObject(k);
									break;
								}
								k++;
							} while(!(k == l));
						}
						if (!Found)
						{
							LoadObject = GetNewObject();
						}
						LoadObject.Position = Offset + i;
						InsertObject(Offset + i, LoadObject);
						LoadObject.Load(Stream);
						i++;
					}
					// Walks backward so that deletions do not shift entries still to be visited.
					// Each non-system entry still flagged as not loaded is reported to Config,
					// removed and freed, as A would be in the example.
					i = FCount - 1;
					if (i >= 0)
					{
						do
						{
							if (!FObjects[i].Loaded)
							{
								if (!FObjects[i].SystemObject)
								{
									LoadObject = FObjects[i];
									Config.DoObjectRemoved(LoadObject);
									DeleteObject(i);
									ObjectToFree = LoadObject;
									edbcommon.Units.edbcommon.FreeAndNil(ref ObjectToFree);
									LoadObject = ObjectToFree as TEDBConfigObject;
								}
							}
							i--;
						} while(!(i == -1));
					}
				}
			}
			ObjectsChanged();
		}
		/// <summary>
		/// An owning list checks the limit and duplicate names across all its entries, then
		/// validates each entry.
		/// </summary>
		public override void Validate()
		{
			int i = 0;
			int j = 0;
			int k = 0;
			base.Validate();
			if (FOwnsObjects)
			{
				CheckMaximumObjects();
				CheckForDuplicateObjects();
				k = 0;
				j = FCount - 1;
				i = k;
				if (j >= i)
				{
					j += 1;
					do
					{
						FObjects[i].Validate();
						i++;
					} while(!(i == j));
				}
			}
		}
		public override void Compile()
		{
			int i = 0;
			int j = 0;
			int k = 0;
			k = 0;
			j = FCount - 1;
			i = k;
			if (j >= i)
			{
				j += 1;
				do
				{
					FObjects[i].Compile();
					i++;
				} while(!(i == j));
			}
		}
		public override void Decompile()
		{
			int i = 0;
			int j = 0;
			int k = 0;
			k = 0;
			j = FCount - 1;
			i = k;
			if (j >= i)
			{
				j += 1;
				do
				{
					FObjects[i].Decompile();
					i++;
				} while(!(i == j));
			}
		}
		/// <summary>
		/// Returns true at the first entry that reports a reference; that entry's call fills
		/// ReferencingObject.
		/// </summary>
		public override bool ReferencesObject(TEDBConfigObject ObjectToCheck, ref TEDBConfigObject ReferencingObject)
		{
			int i = 0;
			int h = 0;
			bool Result = false;
			int j = 0;
			i = 0;
			j = FCount - 1;
			h = i;
			if (j >= h)
			{
				j += 1;
				do
				{
					if (FObjects[h].ReferencesObject(ObjectToCheck, ref ReferencingObject))
					{
						Result = true;
						break;
					}
					h++;
				} while(!(h == j));
			}
			return Result;
		}
		
		public TEDBConfigObjects()
		{
		}
		
		//Class Methods
		[System.Runtime.InteropServices.ComVisibleAttribute(false), CLSCompliantAttribute(false)]
		public class dv : TEDBConfigObject.dw
		{
			public static TEDBConfigObjects.dv wh = new TEDBConfigObjects.dv();
			public dv()
			{
				FInstanceTypeHandle = typeof(TEDBConfigObjects).TypeHandle;
				FClassParent = TEDBConfigObject.dw.wi;
			}
			
			public override System.Object sp(TEDBConfig OwnerConfig)
			{
				System.Object Result = default(System.Object);
				Result = new TEDBConfigObjects(OwnerConfig);
				return Result;
			}
			
			/// <summary>
			/// Returns an empty table name, and BuildTable below does nothing.
			/// </summary>
			public virtual string GetTableName()
			{
				string Result = "";
				Result = "";
				return Result;
			}
			
			public virtual void BuildTable(TEDBCatalog CatalogToUse, edbdatabase.Units.edbdatabase.TEDBBaseTable TableToUse)
			{
			}
			public virtual System.Object sp()
			{
				System.Object Result = default(System.Object);
				Result = new TEDBConfigObjects();
				return Result;
			}
		}
	}
	
}
