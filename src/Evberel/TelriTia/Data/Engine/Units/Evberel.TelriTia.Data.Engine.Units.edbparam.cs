using Borland.Delphi;
using Borland.Delphi.Units;

using System.Resources;
using System.Runtime.CompilerServices;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine.Units
{
/// <summary>
/// Direction codes for routine parameters. INPUTOUTPUT (3) equals INPUT | OUTPUT (1 | 2), and
/// RESULT (4) uses a separate bit.
/// </summary>
public sealed class edbparam
{
	// Some param constants to indicate parameter direction
	/// <summary>Param isnt used</summary>
	public const byte PARAM_UNUSED_TYPE = (byte)0;
	/// <summary>Param is input</summary>
	public const byte PARAM_INPUT_TYPE = (byte)1;
	/// <summary>Param is output</summary>
	public const byte PARAM_OUTPUT_TYPE = (byte)2;
	/// <summary>Param is combination input/output</summary>
	public const byte PARAM_INPUTOUTPUT_TYPE = (byte)3;
	/// <summary>Param is the result of a method call</summary>
	public const byte PARAM_RESULT_TYPE = (byte)4;

	// helper typedefs
	private sealed class ParamValueTypes
	{
		private TEDBParamValue TEDBParamValue;
		private TEDBParamValues TEDBParamValues;
		private TEDBReferencedParamValues TEDBReferencedParamValues;
	}

	/// <summary>
	/// Runs the initializers of the units this one depends on, edbtypefunc among them, before
	/// InitializeUnit. The first call returns at once because this initializer is already running.
	/// </summary>
	static edbparam()
	{
		RuntimeHelpers.RunClassConstructor(typeof(edbparam).TypeHandle);
		RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
		RuntimeHelpers.RunClassConstructor(typeof(edbtype).TypeHandle);
		RuntimeHelpers.RunClassConstructor(typeof(edbcommon).TypeHandle);
		RuntimeHelpers.RunClassConstructor(typeof(edbvalue).TypeHandle);
		RuntimeHelpers.RunClassConstructor(typeof(edbtypefunc).TypeHandle);
		RuntimeHelpers.RunClassConstructor(typeof(edbconsts).TypeHandle);
		RuntimeHelpers.RunClassConstructor(typeof(edberror).TypeHandle);
		RuntimeHelpers.RunClassConstructor(typeof(edbstring).TypeHandle);
		InitializeUnit();
	}

	public static void InitializeUnit()
	{
	}
}


} // namespace Evberel.TelriTia.Data.Engine.Units
