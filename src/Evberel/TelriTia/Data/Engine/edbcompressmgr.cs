/*
 * Builds fixed table descriptors for the compression manager. Three static descriptors copy code
 * tables and extra-bit counts from arrays on edbcompressmgr into a resizable TEDBTree. A fixed
 * inflate tree packs two tables into one 544-entry TEDBInflateTree. Both tree types resize by
 * reallocating and keeping the overlapping prefix. A descriptor owns its tree and releases it in
 * Dispose.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;

using Borland.Delphi;
using Borland.Delphi.Units;

namespace Evberel.TelriTia.Data.Engine
{
	public class TEDBDataTypeSet : TUniqueTypeModifier
	{
	
	}
	
	public class TEDBSubTypeSet : TUniqueTypeModifier
	{
	
	}

	public struct TEDBTreeDataItem
	{
		public UInt16 Freq;

		public UInt16 Len;
	}

	public struct TEDBInflateTreeItem
	{
		public byte Exop;

		public byte Bits;

		public UInt32 Base;
	}

	public class TEDBStaticLTreeDesc : TEDBStaticTreeDesc
	{
		/// <summary>
		/// Fills a 288-entry tree and a 29-entry extra-bits array from STATIC_L_TREE and
		/// EXTRA_L_BITS. FTree already exists here because the base constructor runs first and
		/// creates it at size 0.
		/// </summary>
		public TEDBStaticLTreeDesc()
		{
			int iIndex;
			FTree.Size = 288;

			for (iIndex = 0; iIndex <= FTree.Size - 1; iIndex++)
			{
				FTree.Data[iIndex] = edbcompressmgr.STATIC_L_TREE[iIndex];
			}

			FExtraBits = new int[29];

			for (iIndex = 0; iIndex <= FExtraBits.Length - 1; iIndex++)
			{
				FExtraBits[iIndex] = edbcompressmgr.EXTRA_L_BITS[iIndex];
			}

			FExtraBase = 257;
			FElems = 286;
			FMaxLength = 15;
		}
	}

	/// <summary>
	/// The base constructor sets only an empty tree. FExtraBits stays null until a subclass fills
	/// it, so the indexer throws on a bare instance.
	/// </summary>
	public class TEDBStaticTreeDesc : IDisposable
	{
		internal TEDBTree FTree;

		 internal int[] FExtraBits;

		internal int FExtraBase;

		internal int FElems;

		internal int FMaxLength;

		protected internal bool Disposed_ = false;

		[Browsable(false)]
		public TEDBTree Tree
		{
			 
			get
			{
				TEDBTree Result = default(TEDBTree);
				 
				Result = FTree;
				return Result;
			}
		}

		/// <summary>
		/// IndexerName exposes this indexer as ExtraBits to other .NET languages. Index must lie
		/// from 0 to FExtraBits.Length - 1, for example 0 to 28 for the L descriptor.
		/// </summary>
		[IndexerName("ExtraBits")]
		[Browsable(false)]
		public int this[int Index]
		{
			get
			{
				int Result = 0;
				Result = GetExtraBits(Index);
				return Result;
			}
			set
			{
				SetExtraBits(Index, value);
			}
		}

		internal int GetExtraBits(int Index)
		{
			int Result = 0;
			Result = FExtraBits[Index];
			return Result;
		}

		internal void SetExtraBits(int Index, int ExtraBit)
		{
			FExtraBits[Index] = ExtraBit;
		}

		[Browsable(false)]
		public int ExtraBase
		{
			 
			get
			{
				int Result = 0;
				 
				Result = FExtraBase;
				return Result;
			}
		}

		[Browsable(false)]
		public int Elems
		{
			 
			get
			{
				int Result = 0;
				 
				Result = FElems;
				return Result;
			}
		}

		[Browsable(false)]
		public int MaxLength
		{
			 
			get
			{
				int Result = 0;
				 
				Result = FMaxLength;
				return Result;
			}
		}
		public TEDBStaticTreeDesc()
		{
			 
			FTree = new TEDBTree(0);
		}

		public virtual void Dispose()
		{
			if (!Disposed_)
			{
				// A ref argument must have exactly the type object, which is why the temporary is
				// used. Whatever FreeAndNil leaves in it is written back to FTree, and Disposed_
				// keeps a second call from repeating this.
				object _TempObject = FTree;
				edbcommon.FreeAndNil(ref _TempObject);
				FTree = _TempObject as TEDBTree;
				Disposed_ = true;
			}
		}

		public void Free()
		{
			Dispose();
		}
	}

	public class TEDBTree
	{
		[Browsable(false)]
		public Int32 Size
		{
			 
			get
			{
				Int32 Result = 0;
				 
				Result = GetSize();
				return Result;
			}
			 
			set
			{
				SetSize(value);
			}
		}

		[Browsable(false)]
		public TEDBTreeDataItem[] Data
		{
			 
			get
			{
				TEDBTreeDataItem[] Result = default(TEDBTreeDataItem[]);
				 
				Result = FTreeData;
				return Result;
			}
			 
			set
			{
				FTreeData = value;
			}
		}

		internal TEDBTreeDataItem[] FTreeData;

		internal Int32 GetSize()
		{
			Int32 Result = 0;
			Result = (FTreeData != null ? FTreeData.Length : 0);
			return Result;
		}

		/// <summary>
		/// Always allocates a new array, and negative sizes become 0. The overlapping prefix is
		/// kept: shrinking 288 to 30 keeps entries 0 to 29, and growing pads with default items.
		/// </summary>
		internal void SetSize(Int32 Value)
		{
			TEDBTreeDataItem[] NewData = new TEDBTreeDataItem[Value < 0 ? 0 : Value];
			if (Value > 0 && FTreeData != null)
			{
				Array.Copy(FTreeData, NewData, Math.Min(FTreeData.Length, Value));
			}
			FTreeData = NewData;
		}
		public TEDBTree( int InitialSize )
		{
			SetSize(InitialSize);
		}
	}

	public class TEDBStaticDTreeDesc : TEDBStaticTreeDesc
	{
		public TEDBStaticDTreeDesc()
		{
			int iIndex;
			FTree.Size = 30;

			for (iIndex = 0; iIndex <= FTree.Size - 1; iIndex++)
			{
				FTree.Data[iIndex] = edbcompressmgr.STATIC_D_TREE[iIndex];
			}

			FExtraBits = new int[30];

			for (iIndex = 0; iIndex <= FExtraBits.Length - 1; iIndex++)
			{
				FExtraBits[iIndex] = edbcompressmgr.EXTRA_D_BITS[iIndex];
			}

			FExtraBase = 0;
			FElems = 30;
			FMaxLength = 15;
		}
	}

	public class TEDBStaticBLTreeDesc : TEDBStaticTreeDesc
	{
		/// <summary>
		/// Only the extra bits are filled here, so FTree keeps the size 0 set by the base
		/// constructor.
		/// </summary>
		public TEDBStaticBLTreeDesc()
		{
			int iIndex;

			FExtraBits = new int[19];

			for (iIndex = 0; iIndex <= FExtraBits.Length - 1; iIndex++)
			{
				FExtraBits[iIndex] = edbcompressmgr.EXTRA_BL_BITS[iIndex];
			}

			FExtraBase = 0;
			FElems = 19;
			FMaxLength = 7;
		}
	}

	public class TEDBFixedInflateTree : TEDBInflateTree
	{
		/// <summary>
		/// Entries 0 to 511 come from FIXED_L_TREE and entries 512 to 543 from FIXED_D_TREE. The
		/// latter's index is shifted by 512, so entry 512 holds FIXED_D_TREE[0].
		/// </summary>
		public TEDBFixedInflateTree()
		{
			int i;
			Size = 544;

			for (i = 0; i <= 512 - 1; i++)
			{
				FData[i] = edbcompressmgr.FIXED_L_TREE[i];
			}

			for (i = 512; i <= 544 - 1; i++)
			{
				FData[i] = edbcompressmgr.FIXED_D_TREE[i - 512];
			}
		}
	}

	public class TEDBInflateTree
	{
		 internal TEDBInflateTreeItem[] FData;

		internal int FSize;

		[Browsable(false)]
		public TEDBInflateTreeItem[] Data
		{
			 
			get
			{
				TEDBInflateTreeItem[] Result = default(TEDBInflateTreeItem[]);
				 
				Result = FData;
				return Result;
			}
			 
			set
			{
				FData = value;
			}
		}

		 [Browsable(false)]
		 public int Size
		 {
			 get
			 {
				 int Result = 0;
				 Result = FSize;
				 return Result;
			 }
			 set
			 {
				 SetSize(value);
			 }
		 }

		/// <summary>
		/// Reallocates only when the size changes, so setting 0 on a fresh tree leaves FData null.
		/// Otherwise it keeps the overlapping prefix, as TEDBTree.SetSize does.
		/// </summary>
		internal void SetSize(int Value)
		{
			if (Value != FSize)
			{
				TEDBInflateTreeItem[] NewData = new TEDBInflateTreeItem[Value < 0 ? 0 : Value];
				if (Value > 0 && FData != null)
				{
					Array.Copy(FData, NewData, Math.Min(FData.Length, Value));
				}
				FData = NewData;
				FSize = Value;
			}
		}
	}
}
