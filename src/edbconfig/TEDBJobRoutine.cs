/*
 * Job routine whose catalog can switch while it is parsed, validated and run: FCatalog starts from
 * FOriginalCatalog, and naming a database switches it to that database's catalog. UseDatabase and
 * UnlockDatabase pair DoBeginReadCatalog with DoEndReadCatalog for databases other than the
 * current one, and an empty database name returns to the original catalog. Parse, Validate and
 * Unlock reset to the original catalog first, so a switch left over from earlier work never
 * carries into them.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using edbconfig;
using edbconfig.Units;
using edbexpr;
using edbstring;
using edbstring.Units;

namespace edbconfig
{
	[TUnitName("edbconfig")]
	public class TEDBJobRoutine : TEDBCatalogRoutine
	{
		/// <summary>
		/// Catalog that ResetCatalog restores; it is set from outside through OriginalCatalog.
		/// </summary>
		internal TEDBCatalog FOriginalCatalog;

		internal void ResetCatalog()
		{
			FCatalog = FOriginalCatalog;
		}

		protected internal override void UseDatabase(String DatabaseName)
		{
			if (!String.IsNullOrEmpty(DatabaseName))
			{
				TEDBDatabaseContainer TempContainer = FCatalog.Config.Databases.FindByName(DatabaseName, true) as TEDBDatabaseContainer;
				// Begin-read is skipped when the named database's catalog is already the current
				// one. UnlockDatabase applies the same test, which keeps the begin and end calls
				// paired.
				if (TempContainer.Catalog == null || !object.Equals((Object)TempContainer.Catalog, (Object)FCatalog))
				{
					FCatalog.Config.DoBeginReadCatalog(TempContainer);
				}
				FCatalog = TempContainer.Catalog;
			}
			else
			{
				ResetCatalog();
			}
		}

		protected internal override void UnlockDatabase(String DatabaseName)
		{
			if (!String.IsNullOrEmpty(DatabaseName))
			{
				TEDBDatabaseContainer TempContainer = FCatalog.Config.Databases.FindByName(DatabaseName, true) as TEDBDatabaseContainer;
				if (TempContainer.Catalog == null || !object.Equals((Object)TempContainer.Catalog, (Object)FCatalog))
				{
					FCatalog.Config.DoEndReadCatalog(TempContainer);
				}
				FCatalog = TempContainer.Catalog;
			}
			else
			{
				ResetCatalog();
			}
		}

		protected internal override String GetTypeName()
		{
			String Result = "job";
			return Result;
		}

		/// <summary>
		/// Parses with the configuration's shared parser. Database use and schema and table
		/// qualifiers are allowed, parameters are not, and the routine's end is checked.
		/// </summary>
		protected internal override TEDBExprToken Parse()
		{
			ResetCatalog();
			TEDBExprParser TempParser = FCatalog.Config.Parser;
			TempParser.Initialize(this);
			TEDBExprToken Result = TempParser.ParseJobRoutine(
															  TEDBParseOptions.poNoParameters 
															  | TEDBParseOptions.poAllowDatabaseUse 
															  | TEDBParseOptions.poAllowSchemaQualifier 
															  | TEDBParseOptions.poAllowTableQualifier 
															  | TEDBParseOptions.poCheckEndRoutine
				);
			return Result;
		}

		protected internal override void Validate()
		{
			ResetCatalog();
			base.Validate();
		}

		protected internal override void Unlock()
		{
			ResetCatalog();
			base.Unlock();
		}

		[Browsable(false)]
		public TEDBCatalog OriginalCatalog
		{
			get
			{
				TEDBCatalog result = FOriginalCatalog;
				return result;
			}
			set
			{
				FOriginalCatalog = value;
			}
		}

		static TEDBJobRoutine()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}

		public TEDBJobRoutine(TEDBConfigObject ParentObject)
			: base(ParentObject)
		{
		}

		public TEDBJobRoutine()
		{
		}

		[ComVisible(false), CLSCompliant(false)]
		public class TEDBJobRoutineClass : TEDBCatalogRoutine.fu
		{
			public static TEDBJobRoutine.TEDBJobRoutineClass Instance = new edbconfig.TEDBJobRoutine.TEDBJobRoutineClass();

			public TEDBJobRoutineClass()
			{
				FInstanceTypeHandle = typeof(TEDBJobRoutine).TypeHandle;
				FClassParent = TEDBCatalogRoutine.fu.yg;
			}

			static TEDBJobRoutineClass()
			{
				RuntimeHelpers.RunClassConstructor(typeof(TEDBJobRoutine).TypeHandle);
			}

			public override object sp(TEDBConfigObject ParentObject)
			{
				Object Result = new TEDBJobRoutine(ParentObject);
				return Result;
			}

			public override object sp()
			{
				Object Result = new TEDBJobRoutine();
				return Result;
			}
		}
	}
}
