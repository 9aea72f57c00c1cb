/*
 * Defines the catalog tables that hold each function's parameters and the privileges granted on
 * functions. Each public class pairs with a nested class whose single static instance is created
 * in that nested class's static constructor. That instance reports the table name and lays out the
 * columns and indexes in BuildTable. Its sp overloads create instances of the outer class. Both
 * static constructors make sure the outer type's class constructor, and through it the edbconfig
 * unit's class constructor, has run before any table is built.
 */
using System;
using Borland.Delphi;
using Borland.Delphi.System;
using edbcommon;
using edbconfig;
using edbtable;
using edbfile;
namespace edbconfig
{
	[Borland.Delphi.TUnitName("edbconfig")]
	public class TEDBFunctionParams : TEDBRoutineParams
	{
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public new class kk : TEDBRoutineParams.gc
		{
			/// <summary>
			/// Single shared descriptor instance, assigned once by the static constructor below
			/// before the outer type's class constructor is triggered.
			/// </summary>
			public static TEDBFunctionParams.kk act;
			public kk() : base()
			{
				// Records the handle of TEDBFunctionParams as the type this descriptor stands for.
				this.FInstanceTypeHandle = typeof(TEDBFunctionParams).TypeHandle;
				this.FClassParent = TEDBRoutineParams.gc.yo;
			}
			static kk()
			{
				act = new TEDBFunctionParams.kk();
				// Runs after act is assigned, so the outer static constructor, which forces the
				// edbconfig unit setup, starts with the descriptor already in place.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBFunctionParams).TypeHandle);
			}
			public override string GetTableName()
			{
				var functionResult = default(string);
				// The table is identified under this fixed name.
				functionResult = "FunctionParams";
				return functionResult;
			}

			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				// Block and buffer sizes are set on the table before any column is added. The
				// privileges table below uses the same four values.
				TableToUse.BlobBlockSize = 128;
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				{
					// Each column is obtained from the collection's factory and fully configured
					// before Add, so it enters the table with its final name, type, length and
					// case setting.
					TEDBColumn TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
					TempColumn.Name = "FunctionName";
					TempColumn.DataType = (int) edbtypes.TEDBFieldType.edbString;
					TempColumn.Length = 40;
					TempColumn.IgnoreCase = true;
					TableToUse.Columns.Add(TempColumn);
				}

				{
					TEDBColumn TempColumn_1 = TableToUse.Columns.GetNewObject() as TEDBColumn;
					TempColumn_1.Name = "Name";
					TempColumn_1.DataType = (int) edbtypes.TEDBFieldType.edbString;
					TempColumn_1.Length = 40;
					TempColumn_1.IgnoreCase = true;
					TableToUse.Columns.Add(TempColumn_1);
				}

				{
					TEDBColumn TempColumn_2 = TableToUse.Columns.GetNewObject() as TEDBColumn;
					TempColumn_2.Name = "Description";
					// Description is a stream column with the notes page subtype, so unlike the
					// string columns it gets no Length or IgnoreCase setting.
					TempColumn_2.DataType = (int) edbtypes.TEDBFieldType.edbStringStream;
					TempColumn_2.SubType = (int) edbstreams.TEDBStreamPageType.cNotes;
					TableToUse.Columns.Add(TempColumn_2);
				}

				{
					TEDBColumn TempColumn_3 = TableToUse.Columns.GetNewObject() as TEDBColumn;
					TempColumn_3.Name = "Mode";
					TempColumn_3.DataType = (int) edbtypes.TEDBFieldType.edbString;
					TempColumn_3.Length = 15;
					TempColumn_3.IgnoreCase = true;
					TableToUse.Columns.Add(TempColumn_3);
				}

				{
					TEDBColumn TempColumn_4 = TableToUse.Columns.GetNewObject() as TEDBColumn;
					TempColumn_4.Name = "Type";
					TempColumn_4.DataType = (int) edbtypes.TEDBFieldType.edbString;
					TempColumn_4.Length = 30;
					TempColumn_4.IgnoreCase = true;
					TableToUse.Columns.Add(TempColumn_4);
				}

				{
					TEDBColumn TempColumn_5 = TableToUse.Columns.GetNewObject() as TEDBColumn;
					TempColumn_5.Name = "Collation";
					TempColumn_5.DataType = (int) edbtypes.TEDBFieldType.edbString;
					TempColumn_5.Length = 40;
					TempColumn_5.IgnoreCase = true;
					TableToUse.Columns.Add(TempColumn_5);
				}

				{
					// Length, Precision and Scale are plain integer columns with no length or case
					// setting.
					TEDBColumn TempColumn_6 = TableToUse.Columns.GetNewObject() as TEDBColumn;
					TempColumn_6.Name = "Length";
					TempColumn_6.DataType = (int) edbtypes.TEDBFieldType.edbInteger;
					TableToUse.Columns.Add(TempColumn_6);
				}

				{
					TEDBColumn TempColumn_7 = TableToUse.Columns.GetNewObject() as TEDBColumn;
					TempColumn_7.Name = "Precision";
					TempColumn_7.DataType = (int) edbtypes.TEDBFieldType.edbInteger;
					TableToUse.Columns.Add(TempColumn_7);
				}

				{
					TEDBColumn TempColumn_8 = TableToUse.Columns.GetNewObject() as TEDBColumn;
					TempColumn_8.Name = "Scale";
					TempColumn_8.DataType = (int) edbtypes.TEDBFieldType.edbInteger;
					TableToUse.Columns.Add(TempColumn_8);
				}

				{
					// Index columns are picked by position in Columns, and those positions follow
					// the order of the Add calls above. Inserting or reordering a column changes
					// which column each index covers.
					edbfile.TEDBIndex TempIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
					TempIndex.Name = "FunctionName";
					TempIndex.IndexType = (int) edbtypes.TEDBConstraintType.edbPrimaryKey;
					edbfile.TEDBIndexColumn TempIndexColumn = TempIndex.IndexColumns.GetNewObject() as edbfile.TEDBIndexColumn;
					TempIndexColumn.SourceColumn = TableToUse.Columns[1];
					TempIndex.IndexColumns.Add(TempIndexColumn);
					TableToUse.Indexes.Add(TempIndex);
				}

				{
					// Built the same way as the index above, but named Name and pointing at
					// position 2, also with the primary-key constraint type.
					edbfile.TEDBIndex TempIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
					TempIndex.Name = "Name";
					TempIndex.IndexType = (int) edbtypes.TEDBConstraintType.edbPrimaryKey;
					edbfile.TEDBIndexColumn TempIndexColumn = TempIndex.IndexColumns.GetNewObject() as edbfile.TEDBIndexColumn;
					TempIndexColumn.SourceColumn = TableToUse.Columns[2];
					TempIndex.IndexColumns.Add(TempIndexColumn);
					TableToUse.Indexes.Add(TempIndex);
				}
			}

			/// <summary>
			/// Each factory overload returns a new TEDBFunctionParams, typed as object, built with
			/// the matching constructor. The two overloads with owner arguments override base
			/// versions, while the parameterless one is declared here as virtual.
			/// </summary>
			public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				var functionResult = default(object);
				functionResult = new TEDBFunctionParams(OwnerConfig, OwnerCatalog);
				return functionResult;
			}

			public override object sp(TEDBConfig OwnerConfig)
			{
				var functionResult = default(object);
				functionResult = new TEDBFunctionParams(OwnerConfig);
				return functionResult;
			}
			public virtual object sp()
			{
				var functionResult = default(object);
				functionResult = new TEDBFunctionParams();
				return functionResult;
			}
		}
		/// <summary>
		/// Forces the edbconfig unit's class constructor to run before this type is first used.
		/// </summary>
		static TEDBFunctionParams()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}

		/// <summary>
		/// All three constructors only forward to the base class, and this class adds no fields of
		/// its own.
		/// </summary>
		public TEDBFunctionParams(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
		{
		}

		public TEDBFunctionParams(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		public TEDBFunctionParams() : base()
		{
		}
	}

	[Borland.Delphi.TUnitName("edbconfig")]
	public class TEDBFunctionPrivileges : TEDBPrivileges
	{
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public new class kl : TEDBPrivileges.el
		{
			/// <summary>
			/// Single shared descriptor instance for TEDBFunctionPrivileges, assigned once in the
			/// static constructor below.
			/// </summary>
			public static TEDBFunctionPrivileges.kl acu;
			public kl() : base()
			{
				this.FInstanceTypeHandle = typeof(TEDBFunctionPrivileges).TypeHandle;
				this.FClassParent = TEDBPrivileges.el.wx;
			}
			static kl()
			{
				acu = new TEDBFunctionPrivileges.kl();
				// Triggers the outer static constructor only after acu is set, mirroring the order
				// used for the parameters table.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBFunctionPrivileges).TypeHandle);
			}
			public override string GetTableName()
			{
				var functionResult = default(string);
				functionResult = "FunctionPrivileges";
				return functionResult;
			}

			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TableToUse.BlobBlockSize = 128;
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				{
					// Four case-insensitive string columns are added in order: Name, Privilege,
					// GrantedTo and GrantedBy. Privilege is 15 long and the others are 40.
					TEDBColumn TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
					TempColumn.Name = "Name";
					TempColumn.DataType = (int) edbtypes.TEDBFieldType.edbString;
					TempColumn.Length = 40;
					TempColumn.IgnoreCase = true;
					TableToUse.Columns.Add(TempColumn);
				}

				{
					TEDBColumn TempColumn_1 = TableToUse.Columns.GetNewObject() as TEDBColumn;
					TempColumn_1.Name = "Privilege";
					TempColumn_1.DataType = (int) edbtypes.TEDBFieldType.edbString;
					TempColumn_1.Length = 15;
					TempColumn_1.IgnoreCase = true;
					TableToUse.Columns.Add(TempColumn_1);
				}

				{
					TEDBColumn TempColumn_2 = TableToUse.Columns.GetNewObject() as TEDBColumn;
					TempColumn_2.Name = "GrantedTo";
					TempColumn_2.DataType = (int) edbtypes.TEDBFieldType.edbString;
					TempColumn_2.Length = 40;
					TempColumn_2.IgnoreCase = true;
					TableToUse.Columns.Add(TempColumn_2);
				}

				{
					TEDBColumn TempColumn_3 = TableToUse.Columns.GetNewObject() as TEDBColumn;
					TempColumn_3.Name = "GrantedBy";
					TempColumn_3.DataType = (int) edbtypes.TEDBFieldType.edbString;
					TempColumn_3.Length = 40;
					TempColumn_3.IgnoreCase = true;
					TableToUse.Columns.Add(TempColumn_3);
				}

				{
					// Covers the column at position 1, counted by the order of the Add calls
					// above.
					edbfile.TEDBIndex TempIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
					TempIndex.Name = "Name";
					TempIndex.IndexType = (int) edbtypes.TEDBConstraintType.edbPrimaryKey;
					edbfile.TEDBIndexColumn TempIndexColumn = TempIndex.IndexColumns.GetNewObject() as edbfile.TEDBIndexColumn;
					TempIndexColumn.SourceColumn = TableToUse.Columns[1];
					TempIndex.IndexColumns.Add(TempIndexColumn);
					TableToUse.Indexes.Add(TempIndex);
				}

				{
					// Covers position 3. Reordering the four Add calls above changes which column
					// this index covers.
					edbfile.TEDBIndex TempIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
					TempIndex.Name = "GrantedTo";
					TempIndex.IndexType = (int) edbtypes.TEDBConstraintType.edbPrimaryKey;
					edbfile.TEDBIndexColumn TempIndexColumn = TempIndex.IndexColumns.GetNewObject() as edbfile.TEDBIndexColumn;
					TempIndexColumn.SourceColumn = TableToUse.Columns[3];
					TempIndex.IndexColumns.Add(TempIndexColumn);
					TableToUse.Indexes.Add(TempIndex);
				}
			}

			/// <summary>
			/// Only the owner-config overload is overridden here, unlike the parameters descriptor,
			/// which also accepts a catalog. sp() adds a parameterless form.
			/// </summary>
			public override object sp(TEDBConfig OwnerConfig)
			{
				var functionResult = default(object);
				functionResult = new TEDBFunctionPrivileges(OwnerConfig);
				return functionResult;
			}
			public virtual object sp()
			{
				var functionResult = default(object);
				functionResult = new TEDBFunctionPrivileges();
				return functionResult;
			}
		}
		/// <summary>
		/// Forces the edbconfig unit's class constructor to run before this type is first used.
		/// </summary>
		static TEDBFunctionPrivileges()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}

		public TEDBFunctionPrivileges(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		public TEDBFunctionPrivileges() : base()
		{
		}
	}
}
