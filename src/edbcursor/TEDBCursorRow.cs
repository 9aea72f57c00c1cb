/*
 * Models one cursor row in memory. The row owns a raw stream sized to the cursor's RowsetRowSize
 * and a set of row values laid over that stream after the header. It also holds a bookmark list
 * that reuses the row's own value objects for the bookmark columns, plus a key values list. Five
 * header fields (number, status, version and two counters) travel together with the values through
 * Assign, Compare, Save and Load. Dispose frees the parts in reverse order of construction. The
 * static class-level methods pass the metaclass on to TObjectHelper.
 */
using Borland.Delphi;
using edbcommon;
using edbvalue;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace edbcursor
{
	[Borland.Delphi.TUnitName("edbcursor")]
	public class TEDBCursorRow : IDisposable
	{
		[ComVisible(false), CLSCompliant(false)]
		public class MetaTEDBCursorRow : Borland.Delphi.g
		{
			public static TEDBCursorRow.MetaTEDBCursorRow Instance;

			public MetaTEDBCursorRow()
			  : base()
			{
				FInstanceTypeHandle = typeof(TEDBCursorRow).TypeHandle;
			}

			static MetaTEDBCursorRow()
			{
				TEDBCursorRow.MetaTEDBCursorRow.Instance = new TEDBCursorRow.MetaTEDBCursorRow();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBCursorRow).TypeHandle);
			}

			public virtual object sp(TEDBCursor Owner)
			{
				object Result = (object)new TEDBCursorRow(Owner);
				return Result;
			}

			public virtual object sp()
			{
				object Result = (object)new TEDBCursorRow();
				return Result;
			}
		}

		internal TEDBCursor FCursor;
		/// <summary>
		/// Buffer that FValues reads and writes; its size comes from the cursor when the row is
		/// built.
		/// </summary>
		internal TEDBMemoryStream FRawStream;
		internal int FNumber;
		internal byte FStatus;
		internal int FVersion;
		internal int FUpdateCounter;
		internal int FInternalCounter;
		internal TEDBCursorRowValues FValues;
		/// <summary>
		/// Holds references to items of FValues rather than separate values.
		/// </summary>
		internal TEDBBookmarkValues FBookmarkValues;
		internal TEDBCursorKeyValues FKeyValues;
		/// <summary>
		/// Set once Dispose has run, so a second call returns at once.
		/// </summary>
		protected internal bool Disposed_;

		protected internal TEDBMemoryStream RawStream
		{
			get
			{
				TEDBMemoryStream Result = this.FRawStream;
				return Result;
			}
		}

		/// <summary>
		/// Virtual so subclasses can change it; the constructor passes this value to the row values
		/// as the header size.
		/// </summary>
		protected internal virtual int GetHeaderSize()
		{
			int Result = 17;
			return Result;
		}

		protected internal int HeaderSize
		{
			get
			{
				int Result = this.GetHeaderSize();
				return Result;
			}
		}

		/// <summary>
		/// Order matters: the stream is sized before the values are laid over it, and the values
		/// exist before the bookmark list refers to them. The cursor's Columns and BookmarkColumns
		/// must be ready at this point.
		/// </summary>
		public TEDBCursorRow(TEDBCursor Owner)
		{
			this.FCursor = Owner;
			this.FRawStream = new TEDBMemoryStream();
			this.FRawStream.Size = this.FCursor.Columns.RowsetRowSize;
			this.FValues = new TEDBCursorRowValues(this, this.FRawStream, this.HeaderSize);
			this.FValues.CreateValueObjects();
			this.FBookmarkValues = new TEDBBookmarkValues(this);
			int I = 0;
			// No bookmark columns gives Last = -1, leaving the bookmark list empty.
			int Last = this.FCursor.BookmarkColumns.Count - 1;
			if (Last >= I)
			{
				++Last;
				do
				{
					// Example: bookmark columns whose source columns have Positions 0 and 3 add
					// value items 0 and 3, in that order.
					this.FBookmarkValues.Add(this.FValues.Items[this.FCursor.BookmarkColumns[I].SourceColumn.Position]);
					++I;
				}
				while (I != Last);
			}
			this.FKeyValues = new TEDBCursorKeyValues(this);
		}

		/// <summary>
		/// Class-level helpers that pass the metaclass on to TObjectHelper.
		/// </summary>
		[TMethod(4u)]
		public static string ClassName(TEDBCursorRow.MetaTEDBCursorRow Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(4u)]
		public static bool ClassNameIs(TEDBCursorRow.MetaTEDBCursorRow Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(4u)]
		[return: TAliasType(typeof(Borland.Delphi.g))]
		public static Borland.Delphi.g ClassParent(TEDBCursorRow.MetaTEDBCursorRow Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(4u)]
		public static Type ClassInfo(TEDBCursorRow.MetaTEDBCursorRow Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethod(4u)]
		public static bool InheritsFrom(TEDBCursorRow.MetaTEDBCursorRow Self, Borland.Delphi.g AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(4u)]
		public static MemberInfo MethodAddress(TEDBCursorRow.MetaTEDBCursorRow Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(4u)]
		public static string MethodName(TEDBCursorRow.MetaTEDBCursorRow Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public virtual void Dispose()
		{
			// Key and bookmark lists are freed before FValues, whose items they refer to, and the
			// stream FValues uses is freed last.
			if (this.Disposed_)
				return;
			// FreeAndNil takes an object by ref, so each field goes through a local variable and
			// the nulled result is copied back.
			object instance1 = (object)this.FKeyValues;
			edbcommon.Units.edbcommon.FreeAndNil(ref instance1);
			this.FKeyValues = instance1 as TEDBCursorKeyValues;
			object instance2 = (object)this.FBookmarkValues;
			edbcommon.Units.edbcommon.FreeAndNil(ref instance2);
			this.FBookmarkValues = instance2 as TEDBBookmarkValues;
			object instance3 = (object)this.FValues;
			edbcommon.Units.edbcommon.FreeAndNil(ref instance3);
			this.FValues = instance3 as TEDBCursorRowValues;
			object instance4 = (object)this.FRawStream;
			edbcommon.Units.edbcommon.FreeAndNil(ref instance4);
			this.FRawStream = instance4 as TEDBMemoryStream;
			this.Disposed_ = true;
		}

		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress((object)this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch((object)this, ref Message);
		}

		[Browsable(false)]
		public TEDBCursor Cursor
		{
			get
			{
				TEDBCursor Result = this.FCursor;
				return Result;
			}
		}

		[Browsable(false)]
		public int Number
		{
			get
			{
				int Result = this.FNumber;
				return Result;
			}
			set
			{
				this.FNumber = value;
			}
		}

		[Browsable(false)]
		public byte Status
		{
			get
			{
				byte Result = this.FStatus;
				return Result;
			}
			set
			{
				this.FStatus = value;
			}
		}

		[Browsable(false)]
		public int Version
		{
			get
			{
				int Result = this.FVersion;
				return Result;
			}
			set
			{
				this.FVersion = value;
			}
		}

		[Browsable(false)]
		public int UpdateCounter
		{
			get
			{
				int Result = this.FUpdateCounter;
				return Result;
			}
			set
			{
				this.FUpdateCounter = value;
			}
		}

		[Browsable(false)]
		public int InternalCounter
		{
			get
			{
				int Result = this.FInternalCounter;
				return Result;
			}
			set
			{
				this.FInternalCounter = value;
			}
		}

		[Browsable(false)]
		public TEDBCursorRowValues Values
		{
			get
			{
				TEDBCursorRowValues Result = this.FValues;
				return Result;
			}
		}

		[Browsable(false)]
		public TEDBBookmarkValues BookmarkValues
		{
			get
			{
				TEDBBookmarkValues Result = this.FBookmarkValues;
				return Result;
			}
		}

		[Browsable(false)]
		public TEDBCursorKeyValues KeyValues
		{
			get
			{
				TEDBCursorKeyValues Result = this.FKeyValues;
				return Result;
			}
		}

		public virtual void Assign(TEDBCursorRow FromRow)
		{
			// Copies the header fields and the values only; the cursor, stream, bookmark list and
			// key list stay with this row.
			this.FNumber = FromRow.FNumber;
			this.FStatus = FromRow.FStatus;
			this.FVersion = FromRow.FVersion;
			this.FUpdateCounter = FromRow.FUpdateCounter;
			this.FInternalCounter = FromRow.FInternalCounter;
			this.FValues.Assign((TEDBValues)FromRow.FValues);
		}

		/// <summary>
		/// True only when all five header fields are equal and the values compare as 0, with no
		/// partial length and case sensitive.
		/// </summary>
		public bool Compare(TEDBCursorRow RowToCompare)
		{
			bool Result = true;
			if (this.FNumber != RowToCompare.FNumber || (int)this.FStatus != (int)RowToCompare.FStatus || (this.FVersion != RowToCompare.FVersion || this.FUpdateCounter != RowToCompare.FUpdateCounter) || (this.FInternalCounter != RowToCompare.FInternalCounter || this.FValues.Compare((TEDBValues)RowToCompare.FValues, 0, false) != 0))
				Result = false;
			return Result;
		}

		/// <summary>
		/// Clears only the values; number, status, version and counters keep their current values.
		/// </summary>
		public void Initialize()
		{
			this.FValues.Clear();
		}

		/// <summary>
		/// Writes number, status byte, version, update counter and internal counter, then the
		/// values. Load must read them back in this exact order.
		/// </summary>
		public virtual void Save(TEDBMemoryStream Stream)
		{
			Stream.WriteInteger(this.FNumber);
			Stream.WriteByte(this.FStatus);
			Stream.WriteInteger(this.FVersion);
			Stream.WriteInteger(this.FUpdateCounter);
			Stream.WriteInteger(this.FInternalCounter);
			this.FValues.Save(Stream, false);
		}

		public virtual void Load(TEDBMemoryStream Stream)
		{
			this.FNumber = Stream.ReadInteger();
			this.FStatus = Stream.ReadByte();
			this.FVersion = Stream.ReadInteger();
			this.FUpdateCounter = Stream.ReadInteger();
			this.FInternalCounter = Stream.ReadInteger();
			this.FValues.Load(Stream, false);
		}

		/// <summary>
		/// Same layout, but StreamModified is passed on to the values; the single-argument forms
		/// pass false.
		/// </summary>
		public virtual void Save(TEDBMemoryStream Stream, bool StreamModified)
		{
			Stream.WriteInteger(this.FNumber);
			Stream.WriteByte(this.FStatus);
			Stream.WriteInteger(this.FVersion);
			Stream.WriteInteger(this.FUpdateCounter);
			Stream.WriteInteger(this.FInternalCounter);
			this.FValues.Save(Stream, StreamModified);
		}

		public virtual void Load(TEDBMemoryStream Stream, bool StreamModified)
		{
			this.FNumber = Stream.ReadInteger();
			this.FStatus = Stream.ReadByte();
			this.FVersion = Stream.ReadInteger();
			this.FUpdateCounter = Stream.ReadInteger();
			this.FInternalCounter = Stream.ReadInteger();
			this.FValues.Load(Stream, StreamModified);
		}

		public void Free()
		{
			TObjectHelper.Free((object)this);
		}

		[return: TAliasType(typeof(Borland.Delphi.g))]
		public Borland.Delphi.g ClassType()
		{
			return TObjectHelper.ClassType((object)this);
		}

		static TEDBCursorRow()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Units.edbcursor).TypeHandle);
		}

		/// <summary>
		/// Leaves the cursor, stream and value lists null; only the owner constructor builds them.
		/// </summary>
		public TEDBCursorRow()
		{
		}
	}
}
