/*
 * Holds the catalog's routines as a privileged catalog-object collection, read by position through
 * a TEDBRoutine indexer. Its hg descriptor creates instances only through the two-argument xg,
 * which matches the single constructor. Its class initializers run the edbconfig static setup
 * first, then the TEDBRoutines static setup.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Borland.Delphi;
using System.Runtime.CompilerServices;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBRoutines : TEDBPrivilegedCatalogObjects 
	{
	
	static TEDBRoutines() 
	{
		RuntimeHelpers.RunClassConstructor(typeof(Units.edbconfig).TypeHandle);
	}
	
	[ComVisible(false), CLSCompliant(false)]
	public new class hg : TEDBPrivilegedCatalogObjects.eo
	{
		public override  Object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
		
		{
			Object  Result = null;
			Result = new TEDBRoutines(OwnerConfig, OwnerCatalog);
			return Result;
		}
		
		public hg() 
		
		{
			FInstanceTypeHandle = typeof(TEDBRoutines).TypeHandle;
			FClassParent = TEDBPrivilegedCatalogObjects.eo.abe;
		}
		public static hg adx = new hg();
		static hg()
		{
			RuntimeHelpers.RunClassConstructor(typeof(TEDBRoutines).TypeHandle);		}
	}
	
	internal TEDBRoutine GetRoutine( int Index)
	
	{

		return Objects[Index] as TEDBRoutine;
	}
	
	protected internal override  string GetTypeName()
	
	{

		return "routine" ;
	}
	
	/// <summary>
	/// Tells the base class that this collection does not own the routines it lists.
	/// </summary>
	protected internal override  bool GetOwnsObjects()
	
	{

		return false;
	}
	
	protected internal override  int MaximumObjectsAllowed()
	
	{

		// Gives the base class an upper bound of 4096 entries for this collection.
		return 4096;
	}
	
	[IndexerName("Routine")]
	[Browsable(false)]
	public TEDBRoutine this [int Index]
	
	{
		get
		{
			return GetRoutine(Index);
		}

	}
	public TEDBRoutines(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog):base(OwnerConfig, OwnerCatalog) 
	
	{
	}
	
	}
}
