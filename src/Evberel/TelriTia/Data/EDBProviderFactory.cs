/*
 * Exposes the provider's concrete connection, command, parameter, adapter, command-builder and
 * connection-string-builder types through the standard DbProviderFactory contract, so generic
 * ADO.NET code can build them without naming them. The shared Instance is set in the static
 * constructor once the main unit has been initialised, and each Create method returns a new object
 * on every call.
 */
using System;
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Evberel.TelriTia.Data
{
	[TUnitName("Evberel.TelriTia.Data.main")]
	public class EDBProviderFactory: DbProviderFactory
	{
		/// <summary>
		/// Assigned by the static constructor; it is public and writable, so any code that
		/// reassigns it changes what later readers get.
		/// </summary>
		public static EDBProviderFactory Instance;

		public override bool CanCreateDataSourceEnumerator
		{
			get
			{
				// No data source enumerator is offered; CreateDataSourceEnumerator is not
				// overridden, and the base version returns null.
				bool Result = false;
				return Result;
			}
		}

		public override DbConnection CreateConnection()
		{
			DbConnection Result = new EDBConnection();
			return Result;
		}

		public override DbCommand CreateCommand()
		{
			DbCommand Result = new EDBCommand();
			return Result;
		}

		public override DbParameter CreateParameter()
		{
			DbParameter Result = new EDBParameter();
			return Result;
		}

		public override DbDataAdapter CreateDataAdapter()
		{
			DbDataAdapter Result = new EDBDataAdapter();
			return Result;
		}

		public override DbCommandBuilder CreateCommandBuilder()
		{
			DbCommandBuilder Result = new EDBCommandBuilder();
			return Result;
		}

		public override DbConnectionStringBuilder CreateConnectionStringBuilder()
		{
			DbConnectionStringBuilder Result = new EDBConnectionStringBuilder();
			return Result;
		}

		#region Constructors (non Delphi)
		[ComVisible(false), CLSCompliant(false)]
		public class EDBProviderFactoryMeta: g
		{
			public static EDBProviderFactoryMeta ClassInstance;

			public EDBProviderFactoryMeta()
			{
				FInstanceTypeHandle = typeof(EDBProviderFactory).TypeHandle;
			}

			static EDBProviderFactoryMeta()
			{
				ClassInstance = new EDBProviderFactoryMeta();
				global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EDBProviderFactory).TypeHandle);
			}

			public virtual object CreateInstance() { return new EDBProviderFactory(); }
		}
		#endregion Constructors (non Delphi)

		#region Class Constructor
		static EDBProviderFactory()
		{
			// Forces initialization of Evberel.TelriTia.Data.main unit.
			RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Units.main).TypeHandle);
			// Created after the unit initialisation above, so the factory instance exists only
			// once the unit's class constructor has run.
			Instance = new EDBProviderFactory();
		}
		#endregion Class Constructor
	}
}
