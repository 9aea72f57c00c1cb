// Replacement of the Delphi runtime library piece: class references (metaclasses) and TObject's helper methods, written from the callers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Borland.Delphi
{
	/// <summary>
	/// Base of every class reference. A converted class declares a nested subclass that sets
	/// FInstanceTypeHandle (and FClassParent when it names its parent's reference) and keeps one
	/// shared instance. Two references to the same class are equal.
	/// </summary>
	public class g
	{
		public RuntimeTypeHandle FInstanceTypeHandle;
		public g FClassParent;

		public g()
		{
		}

		public Type InstanceType
		{
			get { return FInstanceTypeHandle.Value == IntPtr.Zero ? null : Type.GetTypeFromHandle(FInstanceTypeHandle); }
		}

		public override bool Equals(object obj)
		{
			g Other = obj as g;
			return Other != null && Other.FInstanceTypeHandle.Equals(FInstanceTypeHandle);
		}

		public override int GetHashCode()
		{
			return FInstanceTypeHandle.GetHashCode();
		}

		public override string ToString()
		{
			return TObjectHelper.ClassName(this);
		}
	}

	/// <summary>Class reference (Delphi "class of TObject").</summary>
	public class TClass : g
	{
	}

	/// <summary>Class reference under the name some converted units use.</summary>
	public class TDelphiClass : g
	{
	}

	/// <summary>
	/// A class reference as returned by TObjectHelper: it converts to whichever reference base
	/// the caller declares (g, TClass, TDelphiClass). When the class's own reference
	/// object is of another base, an equal reference of the wanted base is made once and kept.
	/// </summary>
	public sealed class TClassValue
	{
		public readonly g Value;

		internal TClassValue(g Value)
		{
			this.Value = Value;
		}

		private static readonly Dictionary<KeyValuePair<Type, Type>, g> FAliases = new Dictionary<KeyValuePair<Type, Type>, g>();

		private static T As<T>(TClassValue Ref) where T : g, new()
		{
			if (Ref == null || Ref.Value == null)
				return null;
			T Result = Ref.Value as T;
			if (Result != null)
				return Result;
			KeyValuePair<Type, Type> Key = new KeyValuePair<Type, Type>(Ref.Value.InstanceType, typeof(T));
			lock (FAliases)
			{
				g Found;
				if (!FAliases.TryGetValue(Key, out Found))
				{
					Found = new T();
					Found.FInstanceTypeHandle = Ref.Value.FInstanceTypeHandle;
					Found.FClassParent = Ref.Value.FClassParent;
					FAliases.Add(Key, Found);
				}
				return (T)Found;
			}
		}

		public static implicit operator g(TClassValue Ref) { return Ref == null ? null : Ref.Value; }

		public static implicit operator TClass(TClassValue Ref) { return As<TClass>(Ref); }

		public static implicit operator TDelphiClass(TClassValue Ref) { return As<TDelphiClass>(Ref); }
	}

	/// <summary>The methods every Delphi object has (TObject), for converted classes.</summary>
	public static class TObjectHelper
	{
		private static readonly Dictionary<Type, g> FClassRefs = new Dictionary<Type, g>();

		/// <summary>
		/// The class reference of AType: the shared instance of the nested reference class the
		/// converted class declares for itself, or a plain one when it declares none.
		/// </summary>
		public static g GetClassRef(Type AType)
		{
			if (AType == null)
				return null;
			lock (FClassRefs)
			{
				g Result;
				if (FClassRefs.TryGetValue(AType, out Result))
					return Result;
			}
			g Found = FindDeclaredClassRef(AType);
			if (Found == null)
			{
				Found = new g();
				Found.FInstanceTypeHandle = AType.TypeHandle;
			}
			lock (FClassRefs)
			{
				g Result;
				if (FClassRefs.TryGetValue(AType, out Result))
					return Result;
				FClassRefs.Add(AType, Found);
				return Found;
			}
		}

		private static g FindDeclaredClassRef(Type AType)
		{
			const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly;
			foreach (Type Nested in AType.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!typeof(g).IsAssignableFrom(Nested) || Nested.IsAbstract || Nested.ContainsGenericParameters)
					continue;
				try
				{
					// A shared instance kept in a static field of the reference class itself.
					foreach (FieldInfo Field in Nested.GetFields(Flags))
					{
						if (Nested.IsAssignableFrom(Field.FieldType))
						{
							global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(Nested.TypeHandle);
							g Value = Field.GetValue(null) as g;
							if (Value != null && Value.InstanceType == AType)
								return Value;
						}
					}
					ConstructorInfo Ctor = Nested.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
					if (Ctor != null)
					{
						g Value = (g)Ctor.Invoke(null);
						if (Value.InstanceType == AType)
							return Value;
					}
				}
				catch (TargetInvocationException)
				{
				}
				catch (TypeInitializationException)
				{
				}
			}
			return null;
		}

		private static Type TypeOf(g Self)
		{
			return Self == null ? null : Self.InstanceType;
		}

		public static TClassValue ClassType(object Self)
		{
			return Self == null ? null : new TClassValue(GetClassRef(Self.GetType()));
		}

		public static string ClassName(g Self)
		{
			Type T = TypeOf(Self);
			return T == null ? string.Empty : T.Name;
		}

		public static bool ClassNameIs(g Self, string Name)
		{
			return string.Equals(ClassName(Self), Name, StringComparison.OrdinalIgnoreCase);
		}

		public static TClassValue ClassParent(g Self)
		{
			if (Self == null)
				return null;
			if (Self.FClassParent != null)
				return new TClassValue(Self.FClassParent);
			Type T = TypeOf(Self);
			if (T == null || T.BaseType == null)
				return null;
			return new TClassValue(GetClassRef(T.BaseType));
		}

		public static Type ClassInfo(g Self)
		{
			return TypeOf(Self);
		}

		public static bool InheritsFrom(g Self, g AClass)
		{
			Type T = TypeOf(Self);
			Type A = TypeOf(AClass);
			return T != null && A != null && A.IsAssignableFrom(T);
		}

		public static MemberInfo MethodAddress(g Self, string AName)
		{
			Type T = TypeOf(Self);
			if (T == null || string.IsNullOrEmpty(AName))
				return null;
			foreach (MethodInfo Method in T.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static))
			{
				if (string.Equals(Method.Name, AName, StringComparison.OrdinalIgnoreCase))
					return Method;
			}
			return null;
		}

		public static string MethodName(g Self, MemberInfo ACode)
		{
			return ACode == null ? string.Empty : ACode.Name;
		}

		/// <summary>The value of the named field of Self (null when there is no such field).</summary>
		public static object FieldAddress(object Self, string AName)
		{
			if (Self == null || string.IsNullOrEmpty(AName))
				return null;
			for (Type T = Self.GetType(); T != null; T = T.BaseType)
			{
				foreach (FieldInfo Field in T.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					if (string.Equals(Field.Name, AName, StringComparison.OrdinalIgnoreCase))
						return Field.GetValue(Self);
				}
			}
			return null;
		}

		/// <summary>
		/// Hands the message to the object's DefaultHandler(ref object) when it has one; an
		/// object without a handler ignores the message, as TObject does.
		/// </summary>
		public static void Dispatch(object Self, ref object Message)
		{
			if (Self == null)
				return;
			MethodInfo Handler = Self.GetType().GetMethod("DefaultHandler", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(object).MakeByRefType() }, null);
			if (Handler != null)
			{
				object[] Args = new object[] { Message };
				Handler.Invoke(Self, Args);
				Message = Args[0];
			}
		}

		/// <summary>Free: releases the object (Dispose) when it holds anything to release.</summary>
		public static void Free(object Self)
		{
			IDisposable Disposable = Self as IDisposable;
			if (Disposable != null)
				Disposable.Dispose();
		}
	}

	/// <summary>Array helpers used by converted code (SetLength on dynamic arrays).</summary>
	public static class ObjectHelpers
	{
		/// <summary>
		/// Returns NewArray after copying into it as many leading elements of OldArray as fit:
		/// the callers pass the array with its new length (and new elements' start values).
		/// </summary>
		public static Array ChangeArrayLength(Array OldArray, Array NewArray)
		{
			if (OldArray != null && NewArray != null)
				Array.Copy(OldArray, NewArray, Math.Min(OldArray.Length, NewArray.Length));
			return NewArray;
		}
	}
}
