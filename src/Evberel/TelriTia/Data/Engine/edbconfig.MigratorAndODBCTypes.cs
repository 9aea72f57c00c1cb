/*
 * Defines three configuration table types, for the SQLTypes, MigratorParams and MigratorTables
 * tables. Each outer class only passes its constructor arguments to its base, and its nested
 * class-reference type supplies the table name, builds the schema and creates instances through
 * xg. BuildTable sets the block and buffer sizes, adds the columns in order and then adds indexes
 * that pick their column by position in Columns. For that reason, each index definition depends on
 * the column order above it. The static constructors chain from the nested type to the outer type
 * and then to edbconfig's class constructor.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Table object for the SQLTypes table; the schema itself comes from BuildTable in the nested
	/// class.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBODBCTypes : TEDBDataTypes
	{
		static TEDBODBCTypes()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		/// <summary>
		/// Binds the table object to its owner config through the base constructor. The
		/// parameterless form below is the one that xg() uses.
		/// </summary>
		public TEDBODBCTypes(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		public TEDBODBCTypes()
		{
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class TEDBODBCTypesClass : el
		{
			public static TEDBODBCTypesClass Instance;
			public TEDBODBCTypesClass()
			{
				FInstanceTypeHandle = typeof(TEDBODBCTypes).TypeHandle;
				FClassParent = el.abb;
			}

			static TEDBODBCTypesClass()
			{
				Instance = new TEDBODBCTypesClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBODBCTypes).TypeHandle);
			}

			/// <summary>
			/// Fixed name of the table that this type builds.
			/// </summary>
			public override string GetTableName()
			{
				string Result = "SQLTypes";
				return Result;
			}

			/// <summary>
			/// Defines the twenty columns and two indexes of the SQLTypes table on TableToUse.
			/// CatalogToUse supplies only the character set used to size blob blocks.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				Object _TmpObjA;
				Object _TmpObjB;
				// The blob block size follows the catalog's configuration character set. The row,
				// index and blob buffer limits are fixed, with the same values in all three
				// builders.
				TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				// Each column is created by the collection, configured and then added, and the
				// order of the Add calls fixes each column's position.
				_TmpObjA = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with1 = _TmpObjA as TEDBColumn;
					with1.Name = "TYPE_NAME";
					with1.DataType = 1;
					with1.Length = 40;
					// In this table, only TYPE_NAME and LOCAL_TYPE_NAME have IgnoreCase set.
					with1.IgnoreCase = true;
					TableToUse.Columns.Add(with1);
				}
				_TmpObjB = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with2 = _TmpObjB as TEDBColumn;
					with2.Name = "DATA_TYPE";
					with2.DataType = 5;
					TableToUse.Columns.Add(with2);
				}
				_TmpObjB = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with3 = _TmpObjB as TEDBColumn;
					with3.Name = "COLUMN_SIZE";
					with3.DataType = 6;
					TableToUse.Columns.Add(with3);
				}
				_TmpObjB = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with4 = _TmpObjB as TEDBColumn;
					with4.Name = "LITERAL_PREFIX";
					with4.DataType = 1;
					with4.Length = 30;
					TableToUse.Columns.Add(with4);
				}
				_TmpObjB = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with5 = _TmpObjB as TEDBColumn;
					with5.Name = "LITERAL_SUFFIX";
					with5.DataType = 1;
					with5.Length = 30;
					TableToUse.Columns.Add(with5);
				}
				_TmpObjB = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with6 = _TmpObjB as TEDBColumn;
					with6.Name = "CREATE_PARAMS";
					with6.DataType = 1;
					with6.Length = 30;
					TableToUse.Columns.Add(with6);
				}
				_TmpObjB = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with7 = _TmpObjB as TEDBColumn;
					with7.Name = "NULLABLE";
					with7.DataType = 5;
					TableToUse.Columns.Add(with7);
				}
				_TmpObjB = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with8 = _TmpObjB as TEDBColumn;
					with8.Name = "CASE_SENSITIVE";
					with8.DataType = 5;
					TableToUse.Columns.Add(with8);
				}
				_TmpObjB = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with9 = _TmpObjB as TEDBColumn;
					with9.Name = "SEARCHABLE";
					with9.DataType = 5;
					TableToUse.Columns.Add(with9);
				}
				_TmpObjB = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with10 = _TmpObjB as TEDBColumn;
					with10.Name = "UNSIGNED_ATTRIBUTE";
					with10.DataType = 5;
					TableToUse.Columns.Add(with10);
				}
				_TmpObjB = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with11 = _TmpObjB as TEDBColumn;
					with11.Name = "FIXED_PREC_SCALE";
					with11.DataType = 5;
					TableToUse.Columns.Add(with11);
				}
				_TmpObjB = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with12 = _TmpObjB as TEDBColumn;
					with12.Name = "AUTO_UNIQUE_VALUE";
					with12.DataType = 5;
					TableToUse.Columns.Add(with12);
				}
				_TmpObjB = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with13 = _TmpObjB as TEDBColumn;
					with13.Name = "LOCAL_TYPE_NAME";
					with13.DataType = 1;
					with13.Length = 40;
					with13.IgnoreCase = true;
					TableToUse.Columns.Add(with13);
				}
				_TmpObjB = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with14 = _TmpObjB as TEDBColumn;
					with14.Name = "MINIMUM_SCALE";
					with14.DataType = 5;
					TableToUse.Columns.Add(with14);
				}
				_TmpObjB = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with15 = _TmpObjB as TEDBColumn;
					with15.Name = "MAXIMUM_SCALE";
					with15.DataType = 5;
					TableToUse.Columns.Add(with15);
				}
				_TmpObjB = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with16 = _TmpObjB as TEDBColumn;
					with16.Name = "SQL_DATA_TYPE";
					with16.DataType = 5;
					TableToUse.Columns.Add(with16);
				}
				_TmpObjB = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with17 = _TmpObjB as TEDBColumn;
					with17.Name = "SQL_DATETIME_SUB";
					with17.DataType = 5;
					TableToUse.Columns.Add(with17);
				}
				_TmpObjB = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with18 = _TmpObjB as TEDBColumn;
					with18.Name = "NUM_PREC_RADIX";
					with18.DataType = 5;
					TableToUse.Columns.Add(with18);
				}
				_TmpObjB = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with19 = _TmpObjB as TEDBColumn;
					with19.Name = "INTERVAL_PRECISION";
					with19.DataType = 5;
					TableToUse.Columns.Add(with19);
				}
				_TmpObjB = TableToUse.Columns.GetNewObject();
				{
					// REMARKS is the only column here that gets a SubType, and it is given no
					// Length.
					TEDBColumn with20 = _TmpObjB as TEDBColumn;
					with20.Name = "REMARKS";
					with20.DataType = 3;
					with20.SubType = 150;
					TableToUse.Columns.Add(with20);
				}
				// Single-column index built on Columns[2]. The position, not the name, selects the
				// column, so inserting or moving a column above changes what is indexed.
				_TmpObjB = TableToUse.Indexes.GetNewObject();
				{
					TEDBIndex with21 = _TmpObjB as TEDBIndex;
					with21.Name = "ODBC";
					with21.IndexType = 0;
					{
						TEDBIndexColumn with22 = with21.IndexColumns.GetNewObject() as TEDBIndexColumn;
						with22.SourceColumn = TableToUse.Columns[2];
						with21.IndexColumns.Add(with22);
					}
					TableToUse.Indexes.Add(with21);
				}
				// The second index takes Columns[1]. Both indexes use IndexType 0 and have one
				// column each.
				_TmpObjB = TableToUse.Indexes.GetNewObject();
				{
					TEDBIndex with23 = _TmpObjB as TEDBIndex;
					with23.Name = "TYPE_NAME";
					with23.IndexType = 0;
					{
						TEDBIndexColumn with24 = with23.IndexColumns.GetNewObject() as TEDBIndexColumn;
						with24.SourceColumn = TableToUse.Columns[1];
						with23.IndexColumns.Add(with24);
					}
					TableToUse.Indexes.Add(with23);
				}
			}

			/// <summary>
			/// Creates a table object bound to the given owner config. The parameterless overload
			/// below creates one without an owner.
			/// </summary>
			public override Object xg(TEDBConfig OwnerConfig)
			{
				Object Result = new TEDBODBCTypes(OwnerConfig);
				return Result;
			}

			public virtual Object xg()
			{
				Object Result = new TEDBODBCTypes();
				return Result;
			}
		}
	}
	/// <summary>
	/// Table object for the MigratorParams table; like the other two types, it adds nothing beyond
	/// its base.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBMigratorParams : TEDBConfigObjects
	{
		static TEDBMigratorParams()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		public TEDBMigratorParams(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		public TEDBMigratorParams()
		{
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class TEDBMigratorParamsClass : eh
		{
			public static TEDBMigratorParamsClass Instance;
			public TEDBMigratorParamsClass()
			{
				FInstanceTypeHandle = typeof(TEDBMigratorParams).TypeHandle;
				FClassParent = eh.aax;
			}

			static TEDBMigratorParamsClass()
			{
				Instance = new TEDBMigratorParamsClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBMigratorParams).TypeHandle);
			}

			public override string GetTableName()
			{
				string Result = "MigratorParams";
				return Result;
			}

			/// <summary>
			/// Builds nine columns. Name, Mode, Type and Collation are text columns with IgnoreCase
			/// set. Length, Precision, Scale and OrdinalPos have DataType 6 and no Length.
			/// DefaultValue is a 60-character column without IgnoreCase.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				Object _TmpObjA;
				Object _TmpObjC;
				TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				_TmpObjA = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with1 = _TmpObjA as TEDBColumn;
					with1.Name = "Name";
					with1.DataType = 1;
					with1.Length = 40;
					with1.IgnoreCase = true;
					TableToUse.Columns.Add(with1);
				}
				_TmpObjA = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with2 = _TmpObjA as TEDBColumn;
					with2.Name = "Mode";
					with2.DataType = 1;
					with2.Length = 15;
					with2.IgnoreCase = true;
					TableToUse.Columns.Add(with2);
				}
				_TmpObjA = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with3 = _TmpObjA as TEDBColumn;
					with3.Name = "Type";
					with3.DataType = 1;
					with3.Length = 30;
					with3.IgnoreCase = true;
					TableToUse.Columns.Add(with3);
				}
				_TmpObjA = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with4 = _TmpObjA as TEDBColumn;
					with4.Name = "Collation";
					with4.DataType = 1;
					with4.Length = 40;
					with4.IgnoreCase = true;
					TableToUse.Columns.Add(with4);
				}
				_TmpObjA = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with5 = _TmpObjA as TEDBColumn;
					with5.Name = "Length";
					with5.DataType = 6;
					TableToUse.Columns.Add(with5);
				}
				_TmpObjA = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with6 = _TmpObjA as TEDBColumn;
					with6.Name = "Precision";
					with6.DataType = 6;
					TableToUse.Columns.Add(with6);
				}
				_TmpObjA = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with7 = _TmpObjA as TEDBColumn;
					with7.Name = "Scale";
					with7.DataType = 6;
					TableToUse.Columns.Add(with7);
				}
				_TmpObjA = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with8 = _TmpObjA as TEDBColumn;
					with8.Name = "DefaultValue";
					with8.DataType = 1;
					with8.Length = 60;
					TableToUse.Columns.Add(with8);
				}
				_TmpObjA = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with9 = _TmpObjA as TEDBColumn;
					with9.Name = "OrdinalPos";
					with9.DataType = 6;
					TableToUse.Columns.Add(with9);
				}
				// One index named Name, built on Columns[1]. Moving the first column would change
				// the column this index covers.
				_TmpObjC = TableToUse.Indexes.GetNewObject();
				{
					TEDBIndex with10 = _TmpObjC as TEDBIndex;
					with10.Name = "Name";
					with10.IndexType = 0;
					{
						TEDBIndexColumn with11 = with10.IndexColumns.GetNewObject() as TEDBIndexColumn;
						with11.SourceColumn = TableToUse.Columns[1];
						with10.IndexColumns.Add(with11);
					}
					TableToUse.Indexes.Add(with10);
				}
			}

			/// <summary>
			/// Creates a MigratorParams table object for the given owner; the overload without an
			/// argument leaves the owner unset.
			/// </summary>
			public override Object xg(TEDBConfig OwnerConfig)
			{
				Object Result = new TEDBMigratorParams(OwnerConfig);
				return Result;
			}

			public virtual Object xg()
			{
				Object Result = new TEDBMigratorParams();
				return Result;
			}
		}
	}
	/// <summary>
	/// Table object for the MigratorTables table.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBMigratorTables : TEDBConfigObjects
	{
		static TEDBMigratorTables()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		public TEDBMigratorTables(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		public TEDBMigratorTables()
		{
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class TEDBMigratorTablesClass : eh
		{
			public static TEDBMigratorTablesClass Instance;
			public TEDBMigratorTablesClass()
			{
				FInstanceTypeHandle = typeof(TEDBMigratorTables).TypeHandle;
				FClassParent = eh.aax;
			}

			static TEDBMigratorTablesClass()
			{
				Instance = new TEDBMigratorTablesClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBMigratorTables).TypeHandle);
			}

			public override string GetTableName()
			{
				string Result = "MigratorTables";
				return Result;
			}

			/// <summary>
			/// The smallest of the three schemas: one 40-character Name column with IgnoreCase set,
			/// and one index over Columns[1].
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				Object _TmpObjA;
				Object _TmpObjB;
				TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				_TmpObjA = TableToUse.Columns.GetNewObject();
				{
					TEDBColumn with1 = _TmpObjA as TEDBColumn;
					with1.Name = "Name";
					with1.DataType = 1;
					with1.Length = 40;
					with1.IgnoreCase = true;
					TableToUse.Columns.Add(with1);
				}
				_TmpObjB = TableToUse.Indexes.GetNewObject();
				{
					TEDBIndex with2 = _TmpObjB as TEDBIndex;
					with2.Name = "Name";
					with2.IndexType = 0;
					{
						TEDBIndexColumn with3 = with2.IndexColumns.GetNewObject() as TEDBIndexColumn;
						with3.SourceColumn = TableToUse.Columns[1];
						with2.IndexColumns.Add(with3);
					}
					TableToUse.Indexes.Add(with2);
				}
			}

			/// <summary>
			/// Creates a MigratorTables table object bound to the given owner config.
			/// </summary>
			public override Object xg(TEDBConfig OwnerConfig)
			{
				Object Result = new TEDBMigratorTables(OwnerConfig);
				return Result;
			}

			public virtual Object xg()
			{
				Object Result = new TEDBMigratorTables();
				return Result;
			}
		}
	}
}
