/*
 * Holds the state of one named server procedure call: its name, the server thread running it, and
 * a set of parameter values. Initialize binds the thread and either creates the parameter set or
 * empties an existing one, so an instance can be reused across calls. The Send methods pass
 * progress, status and log messages to the bound thread. Dispose releases the parameter set once,
 * and the remaining members and the nested MetaClass hand class-level queries to TObjectHelper.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data.Common;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;
using Microsoft.Win32;

namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbserver")]
	public class TEDBServerEngineManagerProcedure : IDisposable
	{
		#region Variables

		internal TEDBServerThread FThread;
		internal string FName;
		internal TEDBParamValues FParamValues;
		#endregion

		#region Protected and Public Fields

		protected internal bool Disposed_;
		#endregion

		static TEDBServerEngineManagerProcedure()
		{
			// Runs the edbserver unit's static constructor so that unit is initialized before this
			// class is used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbserver).TypeHandle);
		}

		#region Methods

		public virtual void Dispose()
		{
			if (!Disposed_)
			{
				// FreeAndNil takes an object by reference, so the field is copied into a local,
				// freed there, and whatever remains is cast back into the field.
				object paramValues = FParamValues;
				edbcommon.FreeAndNil(ref paramValues);
				FParamValues = paramValues as TEDBParamValues;
				// Marking as disposed turns later Dispose calls into no-ops, so the parameter set
				// is released at most once.
				Disposed_ = true;
			}
		}

		[Browsable(false)]
		public string Name
		{
			get
			{
				string result = FName;
				return result;
			}
		}

		[Browsable(false)]
		public TEDBParamValues ParamValues
		{
			get
			{
				TEDBParamValues result = FParamValues;
				return result;
			}
		}

		public void Initialize([In] string NameOfProcedure, TEDBServerThread Thread)
		{
			FName = NameOfProcedure;
			FThread = Thread;
			// On the first call the set is built with the engine manager's character set, which
			// needs a non-null Thread, or the property chain throws NullReferenceException. On
			// later calls the existing values are cleared and the set keeps its original character
			// set.
			if (FParamValues == null)
			{
				FParamValues = new TEDBParamValues(FThread.EngineManager.Settings.CharacterSet);
			}
			else
			{
				FParamValues.RemoveAll();
			}
		}

		/// <summary>
		/// Continue is passed by reference straight to DoProgress, so any change made there reaches
		/// the caller. With no bound thread, Continue is left as it was.
		/// </summary>
		public void SendProgress(int PercentDone, ref bool Continue)
		{
			if (FThread != null)
			{
				FThread.DoProgress(PercentDone, ref Continue);
			}
		}

		public void SendStatusMessage([In] string StatusMsg)
		{
			if (FThread != null)
			{
				FThread.DoStatusMessage(StatusMsg);
			}
		}

		public void SendLogMessage([In] string LogMsg)
		{
			if (FThread != null)
			{
				FThread.DoLogMessage(LogMsg);
			}
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(Borland.Delphi.g))]
		public Borland.Delphi.g ClassType()
		{
			Borland.Delphi.g result = TObjectHelper.ClassType(this);
			return result;
		}

		/// <summary>
		/// Class-level methods take the MetaClass as Self and forward it to TObjectHelper.
		/// </summary>
		[TMethod(4u)]
		public static string ClassName(TEDBServerEngineManagerProcedure.MetaClass Self)
		{
			string result = TObjectHelper.ClassName(Self);
			return result;
		}

		[TMethod(4u)]
		public static bool ClassNameIs(TEDBServerEngineManagerProcedure.MetaClass Self, [In] string Name)
		{
			bool result = TObjectHelper.ClassNameIs(Self, Name);
			return result;
		}

		[TMethod(4u)]
		[return: TAliasType(typeof(Borland.Delphi.g))]
		public static Borland.Delphi.g ClassParent(TEDBServerEngineManagerProcedure.MetaClass Self)
		{
			Borland.Delphi.g result = TObjectHelper.ClassParent(Self);
			return result;
		}

		[TMethod(4u)]
		public static Type ClassInfo(TEDBServerEngineManagerProcedure.MetaClass Self)
		{
			Type result = TObjectHelper.ClassInfo(Self);
			return result;
		}

		[TMethod(4u)]
		public static bool InheritsFrom(TEDBServerEngineManagerProcedure.MetaClass Self, Borland.Delphi.g AClass)
		{
			bool result = TObjectHelper.InheritsFrom(Self, AClass);
			return result;
		}

		[TMethod(4u)]
		public static MemberInfo MethodAddress(TEDBServerEngineManagerProcedure.MetaClass Self, [In] string AName)
		{
			MemberInfo result = TObjectHelper.MethodAddress(Self, AName);
			return result;
		}

		[TMethod(4u)]
		public static string MethodName(TEDBServerEngineManagerProcedure.MetaClass Self, MemberInfo ACode)
		{
			string result = TObjectHelper.MethodName(Self, ACode);
			return result;
		}

		public Object FieldAddress([In] string AName)
		{
			Object result = TObjectHelper.FieldAddress(this, AName);
			return result;
		}

		public void Dispatch(ref Object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		#endregion

		[ComVisible(false), CLSCompliant(false)]
		public class MetaClass : Borland.Delphi.g
		{
			/// <summary>
			/// The one shared MetaClass, created by the static constructor below.
			/// </summary>
			public static TEDBServerEngineManagerProcedure.MetaClass Instance;

			public MetaClass() : base()
			{
				FInstanceTypeHandle = typeof(TEDBServerEngineManagerProcedure).TypeHandle;
			}

			static MetaClass()
			{
				Instance = new MetaClass();
				// Also runs the outer class's static constructor, which in turn initializes the
				// edbserver unit.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBServerEngineManagerProcedure).TypeHandle);
			}

			#region Methods

			/// <summary>
			/// The new instance has no name, thread or parameters until Initialize is called on it.
			/// </summary>
			public virtual Object CreateInstance()
			{
				Object result = new TEDBServerEngineManagerProcedure();
				return result;
			}

			#endregion
		}
	}
}
