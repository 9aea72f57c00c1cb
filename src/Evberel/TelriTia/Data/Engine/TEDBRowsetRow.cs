/*
 * Holds one fixed-size row buffer owned by a TEDBRowsetManager. Besides the base buffer data it
 * carries a status byte, version, update counter and internal counter. Save writes these after the
 * base fields and Load reads them back in the same order. The row ID is stored inside the buffer
 * stream right after the header, behind a flag byte, and the setters mark the row Modified only
 * when a value changes.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;
using Evberel.TelriTia.Data.Engine;
namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBRowsetRow : TEDBTableFileBuffer
	{
		internal TEDBRowsetManager FRowsetManager;
		internal byte FStatus;
		internal int FVersion;
		internal int FUpdateCounter;
		internal int FInternalCounter;
		/// <summary>
		/// Skips the flag byte at HeaderSize and reads the integer after it, matching the layout
		/// SetRowID writes.
		/// </summary>
		internal int GetRowID()
		{
			TEDBMemoryStream vStream = BufferStream;
			vStream.Position = HeaderSize + 1;
			int Result = vStream.ReadInteger();
			return Result;
		}
		
		internal void SetRowID(int Value)
		{
			TEDBMemoryStream vStream = BufferStream;
			// Writes the flag as true and then the ID, so GetRowID finds it at HeaderSize + 1.
			vStream.Position = HeaderSize;
			vStream.WriteBoolean(true);
			vStream.WriteInteger(Value);
			Modified = true;
		}
		
		internal void SetStatus(byte Value)
		{
			if (Value != FStatus)
			{
				FStatus = Value;
				Modified = true;
			}
		}
		
		internal void SetVersion(int Value)
		{
			if (Value != FVersion)
			{
				FVersion = Value;
				Modified = true;
			}
		}
		
		internal void SetUpdateCounter(int Value)
		{
			if (Value != FUpdateCounter)
			{
				FUpdateCounter = Value;
				Modified = true;
			}
		}
		
		internal void SetInternalCounter(int Value)
		{
			if (Value != FInternalCounter)
			{
				FInternalCounter = Value;
				Modified = true;
			}
		}
		
		protected internal override int GetHeaderSize()
		{
			int Result = 17;
			return Result;
		}

		
		public TEDBRowsetRow(TEDBTableFileManager Owner) : base(Owner)
		{
			// The cast throws unless the owner is a TEDBRowsetManager.
			FRowsetManager = ((TEDBRowsetManager) Owner);
		}

		
		/// <summary>
		/// The Disposed_ check makes repeated Dispose calls do nothing.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				base.Dispose();
				Disposed_ = true;
			}
		}
		
		[Browsable(false)]
		public TEDBRowsetManager RowsetManager
		{
			get	{
				TEDBRowsetManager Result = FRowsetManager;
				return Result;
			}
		}
		
		[Browsable(false)]
		public int RowID
		{
			get	{
				int Result = GetRowID();
				return Result;
			}
			set	{
				SetRowID(value);
			}
		}
		
		[Browsable(false)]
		public byte Status
		{
			get	{
				byte Result = FStatus;
				return Result;
			}
			set	{
				SetStatus(value);
			}
		}
		
		[Browsable(false)]
		public int Version
		{
			get	{
				int Result = FVersion;
				return Result;
			}
			set	{
				SetVersion(value);
			}
		}
		
		[Browsable(false)]
		public int UpdateCounter
		{
			get	{
				int Result = FUpdateCounter;
				return Result;
			}
			set	{
				SetUpdateCounter(value);
			}
		}
		
		[Browsable(false)]
		public int InternalCounter
		{
			get	{
				int Result = FInternalCounter;
				return Result;
			}
			set	{
				SetInternalCounter(value);
			}
		}
		
		/// <summary>
		/// Advances through WrapIncInteger; IncUpdateCounter does the same for the update counter.
		/// </summary>
		public void IncVersion()
		{
			FVersion = edbmath.WrapIncInteger(FVersion, 1);
			Modified = true;
		}

		
		public void IncUpdateCounter()
		{
			FUpdateCounter = edbmath.WrapIncInteger(FUpdateCounter, 1);
			Modified = true;
		}

		public virtual void Assign(TEDBRowsetRow FromRow)
		{
			base.Assign(FromRow);
			FStatus = FromRow.FStatus;
			FVersion = FromRow.FVersion;
			FUpdateCounter = FromRow.FUpdateCounter;
			FInternalCounter = FromRow.FInternalCounter;
		}
		/// <summary>
		/// Requires the base comparison to pass and all four extra fields to be equal.
		/// </summary>
		public virtual bool Compare(TEDBRowsetRow RowToCompare)
		{
			bool Result = base.Compare(RowToCompare);
			if (Result)
			{
				if (FStatus != RowToCompare.FStatus || FVersion != RowToCompare.FVersion || FUpdateCounter != RowToCompare.FUpdateCounter || FInternalCounter != RowToCompare.FInternalCounter)
					Result = false;
			}
			return Result;
		}
		/// <summary>
		/// Clears the counters. A row with status 1, as on the free chain, becomes 4, and any other
		/// status becomes 0; GetNextFreeRow relies on this when it reuses a row.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			FVersion = 0;
			FUpdateCounter = 0;
			FInternalCounter = 0;
			if (FStatus == (byte) 1)
				FStatus = (byte) 4;
			else
				FStatus = (byte) 0;
		}

		/// <summary>
		/// Field order here must match Load.
		/// </summary>
		public override void Save(TEDBMemoryStream Stream)
		{
			base.Save(Stream);
			Stream.WriteByte(FStatus);
			Stream.WriteInteger(FVersion);
			Stream.WriteInteger(FUpdateCounter);
			Stream.WriteInteger(FInternalCounter);
		}

		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			FStatus = Stream.ReadByte();
			FVersion = Stream.ReadInteger();
			FUpdateCounter = Stream.ReadInteger();
			FInternalCounter = Stream.ReadInteger();
		}
		static TEDBRowsetRow()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
		#region " unit edblocal Unit VTable "
		/// <summary>
		/// Its static constructor stores one instance in all. Each instance records TEDBRowsetRow's
		/// type handle and parent entry, and xg builds a new TEDBRowsetRow for the given owner.
		/// </summary>
		[ComVisible(false)][CLSCompliant(false)]
		public class oz : TEDBTableFileBuffer.ni
		{
			public new static TEDBRowsetRow.oz all;
			public oz() : base()
			{
				FInstanceTypeHandle = typeof(TEDBRowsetRow).TypeHandle;
				FClassParent = TEDBTableFileBuffer.ni.ajw;
			}
			static oz()
			{
				all = new TEDBRowsetRow.oz();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRowsetRow).TypeHandle);
			}
			public override object xg(TEDBTableFileManager Owner)
			{
				object Result = new TEDBRowsetRow(Owner);
				return Result;
			}
		}
		#endregion
	}
}
