/*
 * Keeps a manager's table file buffers in an array sorted by ascending buffer Number, so a buffer
 * is found by binary search and a new one goes in at the position that keeps that order.
 * FindBuffer gives the match index, or on a miss the insert position that InsertBuffer expects.
 * InsertBuffer and DeleteBuffer shift the tail of the array and set or clear each buffer's
 * TableFileBufferBucket back-reference. FreeBuffers frees either only modified buffers, unlinking
 * each from the owning manager's chain first, or every buffer; Dispose does the latter once.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.ComponentModel;

using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine {
	//
	// TEDBTableFileBufferBucket
	//
	[Borland.Delphi.TUnitName( "Evberel.TelriTia.Data.Engine.edblocal" )]
	public class TEDBTableFileBufferBucket : IDisposable {
		//
		// TEDBTableFileBufferBucket
		//
		internal TEDBTableFileManager FTableFileManager; /* owner table file manager */
		internal int FBufferCount; /* number of pointers in the list */
		internal int FBufferCapacity; /* allocated space for the list */
		/// <summary>
		/// Slots from FBufferCount up to FBufferCapacity - 1 are unused, and the array stays null
		/// until the first insert.
		/// </summary>
		internal TEDBTableFileBuffer[] FBuffers; /* list of available buffer pointers */
		//
		// TEDBTableFileBufferBucket
		//
		internal void SetBufferCapacity( int Value ) {
			TEDBTableFileBuffer[] LTempBuffers;
			
			Value = edbcommon.BlockOffset(Value, 8);
			if (Value > FBufferCapacity) {
				LTempBuffers = FBuffers;
				FBuffers = new TEDBTableFileBuffer[Value];
				if (Value > 0 && LTempBuffers != null) {
					int LMin;
					
					LMin = LTempBuffers.Length;
					if (LMin > Value) {
						LMin = Value;
					}
					if (LMin > 0) {
						Array.Copy(LTempBuffers, FBuffers, LMin);
					}
				}
				FBufferCapacity = Value;
			}
		}
		// - public constructor
		public TEDBTableFileBufferBucket( TEDBTableFileManager Owner ) {
			FTableFileManager = Owner;
		}
		
		protected internal bool Disposed_ = false;
		// - public destructor
		public virtual void Dispose() {
			if (!Disposed_) {
				FreeBuffers(false);
				Disposed_ = true;
			}
		}
		
		[Browsable(false)]
		public TEDBTableFileManager TableFileManager {
			get {
				TEDBTableFileManager Result;
				
				Result = FTableFileManager;
				return Result;
			}
		}
		
		[Browsable(false)]
		public int BufferCount {
			get {
				int Result;
				
				Result = FBufferCount;
				return Result;
			}
		}
		
		[Browsable(false)]
		public TEDBTableFileBuffer[] Buffers {
			get {
				TEDBTableFileBuffer[] Result;
				
				Result = FBuffers;
				return Result;
			}
		}
		
		/// <summary>
		/// Binary search over the first FBufferCount entries, which must be in ascending Number
		/// order. It returns true with BufferIndex on the match, or false with BufferIndex set to
		/// where a buffer with BufferNum would be inserted.
		/// </summary>
		public bool FindBuffer( int BufferNum, ref int BufferIndex ) {
			bool Result;
			int LCompare;
			int LLow;
			int LHigh;
			
			Result = false;
			// An empty list gives false with index 0.
			BufferIndex = 0;
			if (FBufferCount != 0) {
				LCompare = -1;
				LLow = 0;
				LHigh = FBufferCount - 1;
				if (LLow <= LHigh) {
					while (true) {
						BufferIndex = (LLow + LHigh) / 2;
						if (FBuffers[BufferIndex].Number < BufferNum) {
							LCompare = -1;
							LLow = BufferIndex + 1;
						}
						else if (FBuffers[BufferIndex].Number > BufferNum) {
							LCompare = 1;
							LHigh = BufferIndex - 1;
						}
						else {
							LCompare = 0;
							Result = true;
							break;
						}
						if (!(LLow <= LHigh))break;
					}
				}
				// LCompare -1 means the last probed Number was below BufferNum, so the insert
				// point is just after it. For Numbers 3, 7, 9: BufferNum 10 ends on index 2 and
				// becomes 3, while BufferNum 8 ends on index 2 with LCompare 1 and stays at 2,
				// before 9.
				if (LCompare == -1 && BufferIndex < FBufferCount) {
					BufferIndex = BufferIndex + 1;
				}
			}
			return Result;
		}
		
		/// <summary>
		/// InsertPos should come from FindBuffer so the order holds. The count is raised before the
		/// capacity check so there is room for the shifted last element; for example, count 3 and
		/// InsertPos 1 move entries 1..2 to 2..3.
		/// </summary>
		public void InsertBuffer( int InsertPos, TEDBTableFileBuffer Value ) {
			if (InsertPos < FBufferCount) {
				FBufferCount++;
				SetBufferCapacity(FBufferCount);
				Array.Copy(FBuffers, InsertPos, FBuffers, InsertPos + 1, FBufferCount - 1 - InsertPos);
			}
			else {
				FBufferCount++;
				SetBufferCapacity(FBufferCount);
			}
			FBuffers[InsertPos] = Value;
			// DeleteBuffer clears this back-reference again.
			Value.TableFileBufferBucket = this;
		}
		
		/// <summary>
		/// Moves later entries down one slot and nulls the vacated last slot. Capacity is kept.
		/// </summary>
		public void DeleteBuffer( int DeletePos ) {
			FBuffers[DeletePos].TableFileBufferBucket = null;
			if (DeletePos < FBufferCount - 1) {
				Array.Copy(FBuffers, DeletePos + 1, FBuffers, DeletePos, FBufferCount - (DeletePos + 1));
			}
			FBuffers[FBufferCount - 1] = null;
			FBufferCount--;
		}

		public void FreeBuffers( [Optional, DefaultParameterValue(false)] bool ModifiedOnly ) {
			int LIndex;
			TEDBTableFileBuffer LBuffer;
			object LBufferObject;
			
			if (ModifiedOnly) {
				// Walks backwards so the shifting done by DeleteBuffer never moves an unvisited
				// buffer into an index already passed.
				for ( LIndex = FBufferCount - 1; LIndex >= 0; LIndex-- ) {
					if (FBuffers[LIndex].Modified) {
						LBuffer = FBuffers[LIndex];
						// The buffer leaves the manager's chain before it is removed from this
						// list and freed.
						FTableFileManager.DeleteBufferFromChain(LBuffer);
						DeleteBuffer(LIndex);
						LBufferObject = LBuffer;
						edbcommon.FreeAndNil(ref LBufferObject);
					}
				}
			}
			else {
				try {
					// Frees every buffer without calling DeleteBuffer or DeleteBufferFromChain.
					// Each slot receives whatever FreeAndNil leaves in the variable.
					for ( LIndex = FBufferCount - 1; LIndex >= 0; LIndex-- ) {
						object _Dummy = FBuffers[LIndex];
						edbcommon.FreeAndNil(ref _Dummy);
						FBuffers[LIndex] = _Dummy as TEDBTableFileBuffer;
					}
				}
				finally {
					// Runs even if freeing a buffer throws, so the list reads as empty afterwards.
					FBufferCount = 0;
				}
			}
		}
		// - compatibility method
		public void Free() {
			TObjectHelper.Free( this );
		}
		// - compatibility method
		[return: TAliasType( typeof( Borland.Delphi.g ) )]
		public Borland.Delphi.g ClassType() {
			return TObjectHelper.ClassType( this );
		}
		// - compatibility method
		[TMethod( 4u )]
		public static String ClassName( MetaClass Self ) {
			return TObjectHelper.ClassName( Self );
		}
		// - compatibility method
		[TMethod( 4u )]
		public static bool ClassNameIs( MetaClass Self, [In] String Name ) {
			return TObjectHelper.ClassNameIs( Self, Name );
		}
		// - compatibility method
		[TMethod( 4u )]
		[return: TAliasType( typeof( Borland.Delphi.g ) )]
		public static Borland.Delphi.g ClassParent( MetaClass Self ) {
			return TObjectHelper.ClassParent( Self );
		}
		// - compatibility method
		[TMethod( 4u )]
		public static System.Type ClassInfo( MetaClass Self ) {
			return TObjectHelper.ClassInfo( Self );
		}
		// - compatibility method
		[TMethod( 4u )]
		public static bool InheritsFrom( MetaClass Self, Borland.Delphi.g AClass ) {
			return TObjectHelper.InheritsFrom( Self, AClass );
		}
		// - compatibility method
		[TMethod( 4u )]
		public static System.Reflection.MemberInfo MethodAddress( MetaClass Self, [In] String AName ) {
			return TObjectHelper.MethodAddress( Self, AName );
		}
		// - compatibility method
		[TMethod( 4u )]
		public static string MethodName( MetaClass Self, System.Reflection.MemberInfo ACode ) {
			return TObjectHelper.MethodName( Self, ACode );
		}
		// - compatibility method
		public Object FieldAddress( [In] String AName ) {
			return TObjectHelper.FieldAddress( this, AName );
		}
		// - compatibility method
		public void Dispatch( ref object Message ) {
			TObjectHelper.Dispatch( this, ref Message );
		}
		//
		// TEDBTableFileBufferBucket.MetaClass
		//
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaClass : Borland.Delphi.g {
			/// <summary>
			/// Shared instance, built once by the static constructor.
			/// </summary>
			public static MetaClass Instance;
			
			// ~constructor
			public MetaClass () {
				FInstanceTypeHandle = typeof( TEDBTableFileBufferBucket ).TypeHandle;
			}
			
			static MetaClass() {
				Instance = new MetaClass(  );
			}

			/// <summary>
			/// Builds a bucket for the given manager, the same as calling the public constructor.
			/// </summary>
			public virtual Object CreateInstance( TEDBTableFileManager Owner ) {
				object Result;
				
				Result = new TEDBTableFileBufferBucket( Owner );
				return Result;
			}
		}// TEDBTableFileBufferBucket.MetaClass
	} //TEDBTableFileBufferBucket
} //Evberel.TelriTia.Data.Engine
