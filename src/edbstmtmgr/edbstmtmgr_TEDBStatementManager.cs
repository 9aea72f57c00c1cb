/*
 * Declares a callback given a parameter's name, type code and data.
 */
using System;
using Borland.Delphi;
using edbprivilege;
namespace edbstmtmgr {
	public delegate void TEDBParamFoundEvent(System.String ParamName, System.Int32 ParameterType, System.Object ParameterData);
} // end of namespace edbstmtmgr
