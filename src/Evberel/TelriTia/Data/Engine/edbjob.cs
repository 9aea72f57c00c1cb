/*
 * Defines routines attached to configuration objects, plus a job routine that names itself after
 * its parent. TEDBConfigRoutine.Parse runs the config's shared parser over the routine as a job
 * routine. It adds poConvertDynamic only when the parent is a TEDBJob whose RoutineVersion is
 * below 2.04. The nested im and JobRoutineClass singletons act as class descriptors that construct
 * routines, and JobRoutineClass is chained to im.afc as its parent.
 */
using System;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{
	using Object = System.Object;
	using Element = System.Object;
	
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBJobRoutine : TEDBConfigRoutine
	{
		protected internal override string GetTypeName()
		{
			// For example, a parent named Backup gives "Backup job", and with no parent the result
			// is just "job".
			string result = (Parent != null ? Parent.Name + " " : "") + "job";
			return result;
		}
		
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class JobRoutineClass:TEDBConfigRoutine.im
		{
			public JobRoutineClass()
			{
				FInstanceTypeHandle = typeof(TEDBJobRoutine).TypeHandle;
				// Links this descriptor to the TEDBConfigRoutine descriptor afc as its parent.
				FClassParent = TEDBConfigRoutine.im.afc;
			}
			public static TEDBJobRoutine.JobRoutineClass Instance;
			static JobRoutineClass()
			{
				Instance = new TEDBJobRoutine.JobRoutineClass();
				// Instance is set before TEDBJobRoutine's static constructor is forced, and that
				// constructor in turn runs the edbconfig unit's initializer.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBJobRoutine).TypeHandle);
			}
			/// <summary>
			/// Creates a job routine owned by ParentObject; the overload below creates one with no
			/// parent.
			/// </summary>
			public override object xg(TEDBConfigObject ParentObject)
			{
				object result = new TEDBJobRoutine(ParentObject);
				return result;
			}
			public override object xg()
			{
				object result = new TEDBJobRoutine();
				return result;
			}
		}
		static TEDBJobRoutine()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		public TEDBJobRoutine(TEDBConfigObject ParentObject):base(ParentObject)
		{
		}
		public TEDBJobRoutine():base()
		{
		}
	}
	
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBConfigRoutine : TEDBCatalogRoutine
	{
		protected internal override TEDBExprToken Parse()
		{
			// The parser belongs to the catalog's config and is shared, so Initialize must bind it
			// to this routine before ParseJobRoutine is called.
			TEDBExprParser Parser = FCatalog.Config.Parser;
			Parser.Initialize(this);
			TEDBExprToken result;
			// All three branches pass the same base options; only the first also passes
			// poConvertDynamic.
			if (Parent != null)
			{
				// A parent that is not a TEDBJob, or a job with RoutineVersion 2.04 or above, goes
				// to the else branch. For example, version 2.03 parses with poConvertDynamic and
				// 2.04 parses without it.
				if (((Parent as TEDBJob)) != null && ((Parent as TEDBJob)).RoutineVersion < (Borland.Delphi.Currency)2.04)
				{
					result = Parser.ParseJobRoutine(TEDBParseOptions.poNoParameters | TEDBParseOptions.poAllowDatabaseUse | TEDBParseOptions.poAllowSchemaQualifier | TEDBParseOptions.poAllowTableQualifier | TEDBParseOptions.poCheckEndRoutine | TEDBParseOptions.poConvertDynamic);
				}
				else
				{
					result = Parser.ParseJobRoutine(TEDBParseOptions.poNoParameters | TEDBParseOptions.poAllowDatabaseUse | TEDBParseOptions.poAllowSchemaQualifier | TEDBParseOptions.poAllowTableQualifier | TEDBParseOptions.poCheckEndRoutine);
				}
			}
			else
			{
				result = Parser.ParseJobRoutine(TEDBParseOptions.poNoParameters | TEDBParseOptions.poAllowDatabaseUse | TEDBParseOptions.poAllowSchemaQualifier | TEDBParseOptions.poAllowTableQualifier | TEDBParseOptions.poCheckEndRoutine);
			}
			return result;
		}
		
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class im:TEDBCatalogRoutine.gg
		{
			public im()
			{
				FInstanceTypeHandle = typeof(TEDBConfigRoutine).TypeHandle;
				FClassParent = TEDBCatalogRoutine.gg.acw;
			}
			/// <summary>
			/// Shared descriptor for TEDBConfigRoutine, which JobRoutineClass uses as its parent.
			/// </summary>
			public static TEDBConfigRoutine.im afc;
			static im()
			{
				afc = new TEDBConfigRoutine.im();
				// afc is assigned before TEDBConfigRoutine's static constructor is forced, and
				// that constructor runs the edbconfig unit's initializer.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBConfigRoutine).TypeHandle);
			}
			public override object xg(TEDBConfigObject ParentObject)
			{
				object result = new TEDBConfigRoutine(ParentObject);
				return result;
			}
			public override object xg()
			{
				object result = new TEDBConfigRoutine();
				return result;
			}
		}
		static TEDBConfigRoutine()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		public TEDBConfigRoutine(TEDBConfigObject ParentObject):base(ParentObject)
		{
		}
		public TEDBConfigRoutine():base()
		{
		}
	}
}
