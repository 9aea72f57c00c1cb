/*
 * Keeps per-database lists of the cursors, statements, procedures and scripts a database has
 * handed out, so they can be freed together. TEDBDatabaseObjectsManager stores entries in an array
 * that never shrinks; each subclass sets the starting size and the growth step through two
 * overrides. RemoveAllObjects frees the entries from last to first. TEDBDatabaseManager owns one
 * list of each kind: Close empties all four and Dispose frees them. Each nested ...Class type is a
 * singleton metaclass whose static constructor forces the outer type's class constructor to run;
 * its CreateInstance builds an instance, or returns null for abstract types.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using Borland.Delphi;
using edbcommon;
using edbconfig;
using edbcursor;
using edbexpreval;
using edbstmtmgr;
using edbprocmgr;
using edbscriptmgr;
namespace edbdbmgr
{
	namespace Units		// units are really static classes
	{
		/// <summary>
		/// Static holder for the unit. Its static constructor is empty, and the other types' static
		/// constructors run it explicitly so it is initialized before them.
		/// </summary>
		public class edbdbmgr
		{
			static edbdbmgr()
			{
			}
		} // edbdbmgr
	} // Units

	[TUnitName("edbdbmgr")]
	public abstract class TEDBDatabaseObjectsManager : IDisposable
	{
		/// <summary>
		/// Set only while RemoveAllObjects is running. RemoveObject checks it and then does
		/// nothing, so the array is not shifted underneath that loop's descending index.
		/// </summary>
		internal bool FFreeing;
		/// <summary>
		/// Number of live entries, held at indexes 0 to FNumObjects - 1. Slots at or past this
		/// count are not part of the list.
		/// </summary>
		internal int FNumObjects;
		/// <summary>
		/// Equals FObjects.Length after every reallocation. SetObjectsCapacity compares against it
		/// to decide whether to grow.
		/// </summary>
		internal int FObjectsCapacity;
		internal object[ ] FObjects;

		// Quasi-protected flags for derivation
		protected internal bool Disposed_;

		// Quasi-protected procedures for derivation
		protected internal abstract int GetDefaultCapacity();
		/// <summary>
		/// Both overrides are called from the base constructor, before any subclass constructor
		/// body runs. They must therefore not depend on subclass instance fields. The subclasses in
		/// this file return constants.
		/// </summary>
		protected internal abstract int GetCapacityExpandCount();

		/// <summary>
		/// Grows FObjects to at least the adjusted size and never shrinks it. The requested count
		/// is first passed through BlockOffset together with this manager's expand count. A
		/// reallocation happens only when that result exceeds the current capacity.
		/// </summary>
		internal void SetObjectsCapacity(int Value)
		{
			Value = edbcommon.Units.edbcommon.BlockOffset(Value, GetCapacityExpandCount());
			if ( Value > FObjectsCapacity )
			{
				TEDBDatabaseObjectsManager Mgr = this;
				object[ ] OldObjects = Mgr.FObjects;
				// A negative adjusted size gives an empty array instead of throwing.
				object[ ] NewObjects = new object[ ((Value < 0) ? 0 : Value) ];
				object[ ] result = NewObjects;
				if ( Value > 0 && OldObjects != null )
				{
					int q;
					// Copies the first min(old length, new size) entries into the new array.
					// Because the size only grows here, that is every old entry.
					if ( (q = OldObjects.Length) > Value )
					{
						q = Value;
					} // if
					if ( q > 0 )
					{
						Array.Copy(OldObjects, result, q);
					} // if
				} // if
				// The new array replaces the old one only after the copy. Capacity is recorded so
				// later calls with a smaller count skip reallocation.
				Mgr.FObjects = NewObjects;
				FObjectsCapacity = Value;
			} // if
		} // SetObjectsCapacity
		public TEDBDatabaseObjectsManager()
		{
			// Virtual call from the constructor. For example, TEDBCursorsManager passes 32 here,
			// so FObjects is allocated before the first AddObject.
			SetObjectsCapacity(GetDefaultCapacity());
		} // Create

		public virtual void Dispose()
		{
			// Makes a second Dispose a no-op, so entries are not freed twice.
			if ( !Disposed_ )
			{
				RemoveAllObjects();
				Disposed_ = true;
			} // if
		} // Dispose

		public void AddObject(object Value)
		{
			// The count is raised before the capacity call so that slot FNumObjects - 1 exists
			// when the value is stored. No duplicate check is made; the same object can be added
			// more than once.
			FNumObjects = FNumObjects + 1;
			SetObjectsCapacity(FNumObjects);
			FObjects[FNumObjects - 1] = Value;
		} // AddObject

		/// <summary>
		/// Returns true only if an entry was found and removed. If the object is absent, or
		/// RemoveAllObjects is in progress, it returns false and leaves the list unchanged.
		/// </summary>
		public bool RemoveObject(object Value)
		{
			int i, Count;
			// Scan to find it
			bool result = false;
			if ( !FFreeing )
			{
				for ( i = 0, Count = FNumObjects - 1; Count >= i; i++ )
				{
					// Uses object.Equals, so only the first matching entry is removed and any
					// later duplicates stay.
					if ( Equals(FObjects[i], Value) )
					{
						result = true;
						// Drop the entry
						if ( i < FNumObjects - 1 )
						{
							// Closes the gap, preserving order. For example, with 4 entries and a
							// match at i = 1, the entries at 2 and 3 move to 1 and 2.
							Array.Copy(FObjects, i + 1, FObjects, i, FNumObjects - (i + 1));
						} // if
						// Clears the now-duplicated last slot so the array keeps no reference to
						// the old last entry, then shrinks the count.
						FObjects[FNumObjects - 1] = null;
						FNumObjects = FNumObjects - 1;
						break;
					} // if
				} // for
			} // if
			return result;
		} // RemoveObject

		public void RemoveAllObjects()
		{
			// Set before freeing, so RemoveObject calls made while the entries are freed are
			// ignored.
			FFreeing = true;
			try
			{
				// Frees the newest entries first, the reverse of insertion order.
				for ( int PAC = FNumObjects - 1; PAC >= 0; PAC-- )
				{
					object TempObject1 = FObjects[PAC];
					// FreeAndNil takes the slot's value by reference, and whatever it leaves there
					// is written back into the array.
					edbcommon.Units.edbcommon.FreeAndNil(ref TempObject1);
					FObjects[PAC] = TempObject1;
				} // for
				// Reached only if every free succeeds. If one throws, the count is left unchanged,
				// while the finally block still clears FFreeing.
				FNumObjects = 0;
			}
			finally
			{
				FFreeing = false;
			} // try
		} // RemoveAllObjects


		// *** Delphi compatibility ***
		public void Free()
		{
			TObjectHelper.Free(this);
		} // Free

		[return: TAliasType(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		} // ClassType

		/// <summary>
		/// The class functions take the metaclass singleton as Self and forward to TObjectHelper,
		/// in the same way the instance members above pass this.
		/// </summary>
		[TMethod(MethodKind.mkClassFunction)]
		public static string ClassName(TEDBDatabaseObjectsManagerClass Self)
		{
			return TObjectHelper.ClassName(Self);
		} // ClassName

		[TMethod(MethodKind.mkClassFunction)]
		public static bool ClassNameIs(TEDBDatabaseObjectsManagerClass Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		} // ClassNameIs

		[TMethod(MethodKind.mkClassFunction)]
		[return: TAliasType(typeof(TClass))]
		public static TClass ClassParent(TEDBDatabaseObjectsManagerClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		} // ClassParent

		[TMethod(MethodKind.mkClassFunction)]
		public static Type ClassInfo(TEDBDatabaseObjectsManagerClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		} // ClassInfo

		[TMethod(MethodKind.mkClassFunction)]
		public static bool InheritsFrom(TEDBDatabaseObjectsManagerClass Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		} // InheritsFrom

		[TMethod(MethodKind.mkClassFunction)]
		public static MemberInfo MethodAddress(TEDBDatabaseObjectsManagerClass Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		} // MethodAddress

		[TMethod(MethodKind.mkClassFunction)]
		public static string MethodName(TEDBDatabaseObjectsManagerClass Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		} // MethodName

		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		} // FieldAddress

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		} // Dispatch

		[CLSCompliant(false), ComVisible(false)]
		public class TEDBDatabaseObjectsManagerClass : TClass
		{
			/// <summary>
			/// Singleton created by the static constructor below. Subclass metaclasses use it as
			/// their FClassParent.
			/// </summary>
			public static TEDBDatabaseObjectsManagerClass ObjectsManagerClass;

			public TEDBDatabaseObjectsManagerClass()
			{
				FInstanceTypeHandle = typeof(TEDBDatabaseObjectsManager).TypeHandle;
			}
			static TEDBDatabaseObjectsManagerClass()
			{
				ObjectsManagerClass = new TEDBDatabaseObjectsManagerClass();
				// Forces the described type's class constructor to run, which in turn runs the
				// unit's, once the metaclass exists.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBDatabaseObjectsManager).TypeHandle);
			}

			/// <summary>
			/// The described type is abstract, so no instance can be built here and null is
			/// returned. The subclass metaclasses override this.
			/// </summary>
			public virtual object CreateInstance()
			{
				object result;
				result = null;
				return result;
			}
		}

		static TEDBDatabaseObjectsManager()
		{
			// Ensures the unit's static constructor has run before this type is used. Every type
			// in this unit repeats this step.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbdbmgr.Units.edbdbmgr).TypeHandle);
		}
	} // TEDBDatabaseObjectsManager


	[TUnitName("edbdbmgr")]
	public class TEDBCursorsManager : TEDBDatabaseObjectsManager
	{
		// Quasi-protected procedures for derivation
		protected internal override int GetDefaultCapacity()
		{
			int result;
			// Starts with 32 slots, and 16 is the step passed to BlockOffset when the list grows.
			// The other managers use 16/8, 8/4 and 8/4.
			result = 32;
			return result;
		}
		protected internal override int GetCapacityExpandCount()
		{
			int result;
			result = 16;
			return result;
		}
		static TEDBCursorsManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbdbmgr.Units.edbdbmgr).TypeHandle);
		}

		[CLSCompliant(false), ComVisible(false)]
		public class TEDBCursorsManagerClass : TEDBDatabaseObjectsManagerClass
		{
			public static TEDBCursorsManagerClass CursorsManagerClass;

			public TEDBCursorsManagerClass()
			{
				FInstanceTypeHandle = typeof(TEDBCursorsManager).TypeHandle;
				// Links this metaclass to the base manager's metaclass singleton, so ClassParent
				// and InheritsFrom walk from the cursors manager to the objects manager.
				FClassParent = TEDBDatabaseObjectsManagerClass.ObjectsManagerClass;
			}
			static TEDBCursorsManagerClass()
			{
				CursorsManagerClass = new TEDBCursorsManagerClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCursorsManager).TypeHandle);
			}

			public override object CreateInstance()
			{
				object result;
				// Unlike the abstract base, this class can be constructed directly, so this
				// returns a new instance whose constructor allocates the default 32 slots.
				result = new TEDBCursorsManager();
				return result;
			}
		}
	} // TEDBCursorsManager


	[TUnitName("edbdbmgr")]
	public class TEDBStatementsManager : TEDBDatabaseObjectsManager
	{
		// Quasi-protected procedures for derivation
		protected internal override int GetDefaultCapacity()
		{
			int result;
			result = 16;
			return result;
		}
		protected internal override int GetCapacityExpandCount()
		{
			int result;
			result = 8;
			return result;
		}
		static TEDBStatementsManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbdbmgr.Units.edbdbmgr).TypeHandle);
		}

		[CLSCompliant(false), ComVisible(false)]
		public class TEDBStatementsManagerClass : TEDBDatabaseObjectsManagerClass
		{
			public static TEDBStatementsManagerClass StatementsManagerClass;

			public TEDBStatementsManagerClass()
			{
				FInstanceTypeHandle = typeof(TEDBStatementsManager).TypeHandle;
				FClassParent = TEDBDatabaseObjectsManagerClass.ObjectsManagerClass;
			}
			static TEDBStatementsManagerClass()
			{
				StatementsManagerClass = new TEDBStatementsManagerClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBStatementsManager).TypeHandle);
			}

			public override object CreateInstance()
			{
				object result;
				result = new TEDBStatementsManager();
				return result;
			}
		}
	} // TEDBStatementsManager


	[TUnitName("edbdbmgr")]
	public class TEDBProceduresManager : TEDBDatabaseObjectsManager
	{
		// Quasi-protected procedures for derivation
		protected internal override int GetDefaultCapacity()
		{
			int result;
			result = 8;
			return result;
		}
		protected internal override int GetCapacityExpandCount()
		{
			int result;
			result = 4;
			return result;
		}
		static TEDBProceduresManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbdbmgr.Units.edbdbmgr).TypeHandle);
		}

		[CLSCompliant(false), ComVisible(false)]
		public class TEDBProceduresManagerClass : TEDBDatabaseObjectsManagerClass
		{
			public static TEDBProceduresManagerClass ProceduresManagerClass;

			public TEDBProceduresManagerClass()
			{
				FInstanceTypeHandle = typeof(TEDBProceduresManager).TypeHandle;
				FClassParent = TEDBDatabaseObjectsManagerClass.ObjectsManagerClass;
			}
			static TEDBProceduresManagerClass()
			{
				ProceduresManagerClass = new TEDBProceduresManagerClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBProceduresManager).TypeHandle);
			}

			public override object CreateInstance()
			{
				object result;
				result = new TEDBProceduresManager();
				return result;
			}
		}
	} // TEDBProceduresManager


	[TUnitName("edbdbmgr")]
	public class TEDBScriptsManager : TEDBDatabaseObjectsManager
	{
		// Quasi-protected procedures for derivation
		protected internal override int GetDefaultCapacity()
		{
			int result;
			result = 8;
			return result;
		}
		protected internal override int GetCapacityExpandCount()
		{
			int result;
			result = 4;
			return result;
		}
		static TEDBScriptsManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbdbmgr.Units.edbdbmgr).TypeHandle);
		}

		[CLSCompliant(false), ComVisible(false)]
		public class TEDBScriptsManagerClass : TEDBDatabaseObjectsManagerClass
		{
			public static TEDBScriptsManagerClass ScriptsManagerClass;

			public TEDBScriptsManagerClass()
			{
				FInstanceTypeHandle = typeof(TEDBScriptsManager).TypeHandle;
				FClassParent = TEDBDatabaseObjectsManagerClass.ObjectsManagerClass;
			}
			static TEDBScriptsManagerClass()
			{
				ScriptsManagerClass = new TEDBScriptsManagerClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBScriptsManager).TypeHandle);
			}

			public override object CreateInstance()
			{
				object result;
				result = new TEDBScriptsManager();
				return result;
			}
		}
	} // TEDBScriptsManager


	[TUnitName("edbdbmgr")]
	public abstract class TEDBDatabaseManager : TEDBSignedObject
	{
		/// <summary>
		/// Reflects only whether Open or Close was called last. It is independent of the four
		/// object lists.
		/// </summary>
		internal bool FOpened;
		/// <summary>
		/// The four managers are created in the constructor and freed in Dispose. They are exposed
		/// read-only to subclasses through the properties below.
		/// </summary>
		internal TEDBCursorsManager FCursors;
		internal TEDBStatementsManager FStatements;
		internal TEDBProceduresManager FProcedures;
		internal TEDBScriptsManager FScripts;

		// Quasi-protected objects for derivation
		protected internal TEDBCursorsManager Cursors
		{
			get 
			{
				TEDBCursorsManager result = FCursors;
				return result;
			}
		} // Cursors
		protected internal TEDBStatementsManager Statements
		{
			get 
			{
				TEDBStatementsManager result = FStatements;
				return result;
			}
		} // Statements
		protected internal TEDBProceduresManager Procedures
		{
			get 
			{
				TEDBProceduresManager result = FProcedures;
				return result;
			}
		} // Procedures
		protected internal TEDBScriptsManager Scripts
		{
			get 
			{
				TEDBScriptsManager result = FScripts;
				return result;
			}
		} // Scripts

		// Abstract methods that must be overridden
		public abstract TEDBCursor OpenTable([In] string SchemaName, [In] string TableName, [DefaultParameterValue(false)] bool OpenReadOnly, [DefaultParameterValue(false)] bool OpenExclusive);
		public abstract TEDBStatementManager PrepareStatement([In] string StatementToPrepare);
		public abstract TEDBProcedureManager PrepareProcedure([In] string ProcedureToPrepare);
		public abstract TEDBScriptManager PrepareScript([In] string ScriptToPrepare);
		public abstract void StartTransaction([In] string[ ] TableNames);
		public abstract void Commit([DefaultParameterValue(true)] bool Flush, [DefaultParameterValue(false)] bool KeepLocks);
		public abstract void Rollback();
		/// <summary>
		/// Creates all four lists before any subclass constructor body runs, so overrides of the
		/// abstract methods can register objects with them.
		/// </summary>
		public TEDBDatabaseManager()
		{
			FCursors = new TEDBCursorsManager();
			FStatements = new TEDBStatementsManager();
			FProcedures = new TEDBProceduresManager();
			FScripts = new TEDBScriptsManager();
		} // Create

		/// <summary>
		/// Frees the managers in reverse of their creation order: scripts, procedures, statements,
		/// then cursors. base.Dispose runs only after all four are released.
		/// </summary>
		public override void Dispose()
		{
			if ( !Disposed_ )
			{
				object TempObject2 = FScripts;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject2);
				FScripts = TempObject2 as TEDBScriptsManager;
				object TempObject3 = FProcedures;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject3);
				FProcedures = TempObject3 as TEDBProceduresManager;
				object TempObject4 = FStatements;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject4);
				FStatements = TempObject4 as TEDBStatementsManager;
				object TempObject5 = FCursors;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject5);
				FCursors = TempObject5 as TEDBCursorsManager;
				base.Dispose();
				Disposed_ = true;
			} // if
		} // Dispose

		[Browsable(false)]
		public bool Opened
		{
			get 
			{
				bool result = FOpened;
				return result;
			}
		} // Opened
		/// <summary>
		/// Only sets the flag; subclasses override to do the real opening.
		/// </summary>
		public virtual void Open([DefaultParameterValue(TEDBLockType.ltNone)] TEDBLockType DatabaseLockType)
		{
			FOpened = true;
		} // Open

		/// <summary>
		/// Clears the flag first, then empties the lists in the same order Dispose frees them, so
		/// cursors are freed last. The managers themselves stay alive, so the database can be
		/// opened again.
		/// </summary>
		public virtual void Close([DefaultParameterValue(false)] bool ForceClose)
		{
			FOpened = false;
			FScripts.RemoveAllObjects();
			FProcedures.RemoveAllObjects();
			FStatements.RemoveAllObjects();
			FCursors.RemoveAllObjects();
		} // Close

		[CLSCompliant(false), ComVisible(false)]
		public class TEDBDatabaseManagerClass : TEDBSignedObject.cq
		{
			public static TEDBDatabaseManagerClass DatabaseManagerClass;

			public TEDBDatabaseManagerClass()
			{
				FInstanceTypeHandle = typeof(TEDBDatabaseManager).TypeHandle;
				FClassParent = TEDBSignedObject.cq.vd;
			}
			static TEDBDatabaseManagerClass()
			{
				DatabaseManagerClass = new TEDBDatabaseManagerClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBDatabaseManager).TypeHandle);
			}

			public override object sp()
			{
				object result;
				result = null;
				return result;
			}
		}

		/// <summary>
		/// As with the managers above, this runs the unit's static constructor before this type is
		/// first used.
		/// </summary>
		static TEDBDatabaseManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbdbmgr.Units.edbdbmgr).TypeHandle);
		}
	} // TEDBDatabaseManager
}
