/*
 * Defines a configuration object that can be locked, and the collection of data types in a catalog
 * configuration. TEDBLockableConfigObject keeps a bit set of the lock types it holds, a
 * transaction lock count floored at zero, and an attributes string. Save, Load, Compare, Assign
 * and GetMemorySize each call the base first and then handle the attributes string. TEDBDataTypes
 * holds TEDBDataType items and creates new ones bound to its Config. Each nested helper class
 * creates one static instance of itself in its static constructor, and its xg methods create the
 * outer type with or without an owner config.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using System.IO;
	using System.Security.Cryptography;
	using System.IO.Compression;
	using Borland.Delphi;
	using Literal = System.String;
	using TOverflow = System.Exception;
	using Evberel.TelriTia.Data.Engine.Units;
	
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBLockableConfigObject : TEDBConfigObject
	{
		/// <summary>
		/// Attributes string, saved and loaded only when UseAttributes is true; it is also copied,
		/// compared and counted in the memory size.
		/// </summary>
		internal String FAttributes;
		internal TEDBLockStates FLockState;
		/// <summary>
		/// Never drops below zero, because DecTransactionLockCount ignores a decrement at zero.
		/// </summary>
		internal int FTransactionLockCount;
		
		
		[System.ComponentModel.Browsable(false)]
		public bool UseAttributes
			{
				get
					{
						return GetUseAttributes();
					}
				
			}
		[System.ComponentModel.Browsable(false)]
		public String Attributes
			{
				get
					{
						return FAttributes;
					}
				
				set
					{
						SetAttributes(value);
					}
				
			}
		[System.ComponentModel.Browsable(false)]
		public TEDBLockStates LockState
			{
				get
					{
						return FLockState;
					}
				
			}
		[System.ComponentModel.Browsable(false)]
		public int TransactionLockCount
			{
				get
					{
						return FTransactionLockCount;
					}
				
			}
		
		
		internal void  SetAttributes(String Value)
		{
			// The ordinal comparison means that assigning an equal string leaves Modified
			// untouched, so only a real change marks the object as modified.
			if (System.String.CompareOrdinal(Value, FAttributes) != 0)
			{
				FAttributes = Value;
				Modified = true;
			}
		}
		/// <summary>
		/// Returns 0 for every lock type. The method is virtual, so a derived type can supply its
		/// own offset.
		/// </summary>
		public virtual int GetLockOffset(TEDBLockType LockType)
		{
			int Result = 0;
			return Result;
		}
		public virtual int GetLockRange(TEDBLockType LockType)
		{
			int Result = 0;
			return Result;
		}
		/// <summary>
		/// Read, write and transaction locks get 32768 retries and shared and exclusive locks get
		/// 256; any other lock type gets 0.
		/// </summary>
		public virtual int GetLockRetries(TEDBLockType LockType)
		{
			int Result = 0;
			switch (LockType)
			{
				
				case TEDBLockType.ltRead: 
				case TEDBLockType.ltWrite: 
				case TEDBLockType.ltTransaction: 
					
					Result = 32768; 
					break;
				
				case TEDBLockType.ltShared: case TEDBLockType.ltExclusive:
					
					Result = 256; 
					break;
				}
			return Result;
		}
		/// <summary>
		/// All five listed lock types share a wait time of 3; any other lock type gets 0.
		/// </summary>
		public virtual int GetLockWaitTime(TEDBLockType LockType)
		{
			int Result = 0;
			switch (LockType)
			{
				
				case TEDBLockType.ltRead: 
				case TEDBLockType.ltWrite: 
				case TEDBLockType.ltTransaction: 
				case TEDBLockType.ltShared: case TEDBLockType.ltExclusive:
					
					Result = 3; 
					break;
				}
			return Result;
		}
		/// <summary>
		/// Always throws error 300. The longer message that names the parent is used only when both
		/// ParentTypeName and ParentName are non-empty. TEDBLockTypeNames is indexed by the lock
		/// type's ordinal.
		/// </summary>
		public virtual void  LockError(TEDBLockType LockType)
		{
			if ((String.CompareOrdinal(ParentTypeName, "") != 0) && (String.CompareOrdinal(ParentName, "") != 0))
				throw new EEDBException(300, edbstring.FormatString("Cannot lock the %s %s in the %s %s for %s access", new string[]{TypeName, FName, ParentTypeName, ParentName, edbconfig.TEDBLockTypeNames[(int) LockType]}));
			else
				throw new EEDBException(300, edbstring.FormatString("Cannot lock the %s %s for %s access", new string[]{TypeName, FName, edbconfig.TEDBLockTypeNames[(int) LockType]}));
		}
		/// <summary>
		/// Works the same way as LockError, but always throws error 301 with unlock wording.
		/// </summary>
		public virtual void  UnlockError(TEDBLockType LockType)
		{
			if ((String.CompareOrdinal(ParentTypeName, "") != 0) && (String.CompareOrdinal(ParentName, "") != 0))
				throw new EEDBException(301, edbstring.FormatString("Cannot unlock the %s %s in the %s %s for %s access", new string[]{TypeName, FName, ParentTypeName, ParentName, edbconfig.TEDBLockTypeNames[(int) LockType]}));
			else
				throw new EEDBException(301, edbstring.FormatString("Cannot unlock the %s %s for %s access", new string[]{TypeName, FName, edbconfig.TEDBLockTypeNames[(int) LockType]}));
		}
		/// <summary>
		/// Records in LockState that the lock manager now holds a lock of this type on the object.
		/// The state bit of a lock type is the type's ordinal less one, as ltNone has no bit.
		/// </summary>
		public virtual void  Lock(TEDBLockType LockType)
		{
			// Example: a lock type with ordinal 3 sets bit 2, which has the value 4. ltNone is
			// skipped because it has no bit to set.
			if (LockType != TEDBLockType.ltNone)
				FLockState = FLockState | (TEDBLockStates) (1 << ((int) LockType - 1));
		}
		/// <summary>
		/// Clears the state bit that Lock set for this lock type.
		/// </summary>
		public virtual void  Unlock(TEDBLockType LockType)
		{
			// Uses the same shift as Lock, so a Lock followed by an Unlock of the same type
			// restores the earlier state, and bits of other lock types are kept.
			if (LockType != TEDBLockType.ltNone)
				FLockState = FLockState & ~(TEDBLockStates) (1 << ((int) LockType - 1));
		}
		public virtual void  IncTransactionLockCount()
		{
			FTransactionLockCount++;
		}
		/// <summary>
		/// An extra decrement at zero is ignored rather than making the count negative.
		/// </summary>
		public virtual void  DecTransactionLockCount()
		{
			if (FTransactionLockCount > 0)
				FTransactionLockCount--;
		}
		/// <summary>
		/// Returns false here, so by default Save and Load skip the attributes string. A derived
		/// type must return true to persist it.
		/// </summary>
		protected internal virtual bool GetUseAttributes()
		{
			bool Result = false;
			return Result;
		}
		public TEDBLockableConfigObject(TEDBConfig OwnerConfig):base(OwnerConfig)
		{
		}
		public TEDBLockableConfigObject():base()
		{
		}
		/// <summary>
		/// Runs the type initializer of edbconfig before this class is used, because the lock error
		/// messages read edbconfig.TEDBLockTypeNames.
		/// </summary>
		static TEDBLockableConfigObject()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		[System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
		public class ek:TEDBConfigObject.ei
		{
			/// <summary>
			/// Set once by the static constructor of ek.
			/// </summary>
			public static TEDBLockableConfigObject.ek aba;
			public ek()
			{
				// Records the type handle of the outer class that xg instantiates.
				FInstanceTypeHandle = typeof(TEDBLockableConfigObject).TypeHandle;
				FClassParent = TEDBConfigObject.ei.aay;
			}
			public override System.Object xg(TEDBConfig OwnerConfig)
			{
				System.Object Result;
				Result = new TEDBLockableConfigObject(OwnerConfig);
				return Result;
			}
			public virtual object xg()
			{
				System.Object Result;
				Result = new TEDBLockableConfigObject();
				return Result;
			}
			/// <summary>
			/// Creates the single instance first, and then runs the outer class's type initializer.
			/// </summary>
			static ek()
			{
				aba = new TEDBLockableConfigObject.ek();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBLockableConfigObject).TypeHandle);
			}
		}
		/// <summary>
		/// Adds the size of the attributes string to the base estimate.
		/// </summary>
		protected internal override int GetMemorySize()
		{
			int Result = base.GetMemorySize();
			Result += edbstring.StringSize(FAttributes);
			return Result;
		}
		public override void  Assign(TEDBConfigObject FromObject, [System.Runtime.InteropServices.DefaultParameterValue(true), System.Runtime.InteropServices.Optional]bool CopyReferences)
		{
			// Only the attributes string is copied here. Lock state and the transaction lock count
			// stay as they were on this object.
			base.Assign(FromObject, CopyReferences);
			if (FromObject is TEDBLockableConfigObject)
				FAttributes = ((TEDBLockableConfigObject) FromObject).FAttributes;
		}
		public override bool Compare(TEDBConfigObject ObjectToCompare, [System.Runtime.InteropServices.DefaultParameterValue(true), System.Runtime.InteropServices.Optional]bool CompareID)
		{
			// The attributes are checked only when the base comparison already matched and the
			// other object is also lockable. Any other object is judged by the base result alone.
			bool Result = base.Compare(ObjectToCompare, CompareID);
			if (Result)
			{
				if (ObjectToCompare is TEDBLockableConfigObject)
				{
					if (!edbstring.SameString(FAttributes, ((TEDBLockableConfigObject) ObjectToCompare).FAttributes))
						Result = false;
				}
			}
			return Result;
		}
		public override void  Save(TEDBMemoryStream Stream, [System.Runtime.InteropServices.DefaultParameterValue(false), System.Runtime.InteropServices.Optional]bool CRCOnly)
		{
			base.Save(Stream, CRCOnly);
			if (UseAttributes)
			{
				// CRCOnly skips the attributes, so they never affect a checksum that is computed
				// through Save.
				if (!CRCOnly)
					Stream.WriteString(FAttributes, 0, false, 0);
			}
		}
		public override void  Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			if (UseAttributes)
			{
				// Streams whose ConfigVersion is below 2.04 carry no attributes, and FAttributes
				// keeps its current value. Save writes the attributes whenever UseAttributes is
				// true, so any change here must stay in step with Save.
				if (ConfigVersion >= (Borland.Delphi.Currency) 2.04)
					Stream.ReadString(ref FAttributes, false, 0);
			}
		}
	}
	
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBDataTypes:TEDBConfigObjects
	{
		internal TEDBDataType GetDataType(int Index)
		{
			// The as cast yields null for an item that is not a TEDBDataType, instead of throwing.
			return Objects[Index] as TEDBDataType;
		}
		
		
		[System.Runtime.CompilerServices.IndexerName("DataType"), System.ComponentModel.Browsable(false)]
		public TEDBDataType this[int Index]
			{
				get
					{
						return GetDataType(Index);
					}
				
			}
		
		public TEDBDataTypes(TEDBConfig OwnerConfig):base(OwnerConfig)
		{
		}
		public TEDBDataTypes():base()
		{
		}
		protected internal override String GetTypeName()
		{
			String Result = "data type";
			return Result;
		}
		/// <summary>
		/// Every new item is bound to this collection's Config.
		/// </summary>
		protected internal override TEDBConfigObject CreateObject()
		{
			TEDBConfigObject Result = null;
			Result = new TEDBDataType(Config);
			return Result;
		}
		/// <summary>
		/// Like the static constructor of TEDBLockableConfigObject, this makes sure edbconfig is
		/// initialized first.
		/// </summary>
		static TEDBDataTypes()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		[System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
		public class el:TEDBConfigObjects.eh
		{
			public static TEDBDataTypes.el abb;
			public el()
			{
				FInstanceTypeHandle = typeof(TEDBDataTypes).TypeHandle;
				FClassParent = TEDBConfigObjects.eh.aax;
			}
			public override String GetTableName()
			{
				String Result = "";
				Result = "DataTypes";
				return Result;
			}
			/// <summary>
			/// Defines the layout of the DataTypes table: the block and buffer sizes, three columns
			/// and one index. The block size depends on the catalog's character set.
			/// </summary>
			public override void  BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TEDBColumn Column = null;
				TEDBIndex Index = null;
				TEDBIndexColumn IndexColumn = null;
				TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				// The columns are added in a fixed order, Name, Description and then BinarySize.
				// The index below picks its column by position, so reordering these adds changes
				// which column is indexed.
				Column = (TEDBColumn) TableToUse.Columns.GetNewObject();
				Column.Name = "Name";
				Column.DataType = 1;
				Column.Length = 40;
				// Name values that differ only in case count as equal in this column.
				Column.IgnoreCase = true;
				TableToUse.Columns.Add(Column);
				Column = (TEDBColumn) TableToUse.Columns.GetNewObject();
				Column.Name = "Description";
				Column.DataType = 3;
				Column.SubType = 150;
				TableToUse.Columns.Add(Column);
				Column = (TEDBColumn) TableToUse.Columns.GetNewObject();
				Column.Name = "BinarySize";
				Column.DataType = 6;
				TableToUse.Columns.Add(Column);
				Index = (TEDBIndex) TableToUse.Indexes.GetNewObject();
				Index.Name = "Name";
				Index.IndexType = 0;
				IndexColumn = (TEDBIndexColumn) Index.IndexColumns.GetNewObject();
				// The column is picked by position in Columns, not by name.
				IndexColumn.SourceColumn = TableToUse.Columns[1];
				Index.IndexColumns.Add(IndexColumn);
				TableToUse.Indexes.Add(Index);
			}
			public override System.Object xg(TEDBConfig OwnerConfig)
			{
				System.Object Result;
				Result = new TEDBDataTypes(OwnerConfig);
				return Result;
			}
			public virtual object xg()
			{
				System.Object Result;
				Result = new TEDBDataTypes();
				return Result;
			}
			/// <summary>
			/// Creates abb once, and then runs TEDBDataTypes' type initializer.
			/// </summary>
			static el()
			{
				abb = new TEDBDataTypes.el();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBDataTypes).TypeHandle);
			}
		}
	}
}
