/*
 * Stores a set of 1-based positions as a tree of 256-bit bitmaps. Nodes at levels 0 to 2 are
 * branches whose bitmap marks which children hold set positions, and level-3 leaves hold the
 * actual bits plus an optional object per bit. Each public operation recurses from the node it is
 * called on. NavigateNextNode or NavigatePriorNode splits a position into a child index and an
 * offset inside that child, and (Node - 1) * GetBranchEntryBits() is added back when a found
 * offset climbs out. Child and object arrays grow on demand through CheckNode and PutObject, and
 * FMinimal decides whether emptied children are freed or kept cleared for reuse. Save and Load
 * walk children in the same ascending order.
 */
using System;
using Evberel.TelriTia.Data.Engine.Units;
using Borland.Delphi;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Evberel.TelriTia.Data.Engine
{
    /// <summary>
    /// Every mutating method keeps one rule: at a branch, a set bit n in FBitmap means FNodes[n] is
    /// a live child, so lookups index FNodes without a null check. The reverse need not hold,
    /// because with FMinimal false a cleared child stays in its slot.
    /// </summary>
    [TUnitName("Evberel.TelriTia.Data.Engine.edbcommon")]
    public class TEDBSparseBitmapNode : System.IDisposable
    {
        /// <summary>
        /// Depth in the tree; children get their owner's level plus one, and every method treats
        /// values below 3 as a branch and 3 or more as a leaf.
        /// </summary>
        internal int FLevel;
        /// <summary>
        /// At a branch, bit n marks child n as holding set positions; at a leaf, it holds the
        /// positions themselves. It is 256 bits between calls, and bulk operations narrow BitCount
        /// only inside try/finally blocks.
        /// </summary>
        internal TEDBBitmap FBitmap;
        /// <summary>
        /// The owner passed to the constructor; only UpperNode reads it.
        /// </summary>
        internal TEDBSparseBitmapNode FUpperNode;
        /// <summary>
        /// Passed on to every child; FreeNode releases an emptied child when true and only clears
        /// it when false.
        /// </summary>
        internal bool FMinimal;
        /// <summary>
        /// Passed on to every child; decides whether PutObject, FreeObjects and Dispose release
        /// stored objects or just drop the references.
        /// </summary>
        internal bool FOwnsObjects;
        /// <summary>
        /// Child slots indexed by the branch bit number that NavigateNextNode and NavigatePriorNode
        /// return.
        /// </summary>
        internal TEDBSparseBitmapNode[] FNodes;
        /// <summary>
        /// Count of child slots in use; it only grows, except that FreeNodes sets it back to 0.
        /// </summary>
        internal int FNumNodes;
        internal int FNodeCapacity;
        /// <summary>
        /// Used at leaves only, indexed by the same position numbers as the leaf bitmap.
        /// </summary>
        internal object[] FObjects;
        /// <summary>
        /// Count of object slots in use; GetObject answers null at or past it.
        /// </summary>
        internal int FNumObjects;
        internal int FObjectCapacity;
        /// <summary>
        /// Set by Dispose so that a second call does nothing.
        /// </summary>
        protected internal bool Disposed_;

        /// <summary>
        /// Grows FNodes to the size edbcommon.BlockOffset gives for Value with 32, and never
        /// shrinks it: a size at or below FNodeCapacity does nothing. Existing children are copied
        /// into the new array in order.
        /// </summary>
        internal void SetNodeCapacity(int Value)
        {
            // The comparison and the stored capacity use this adjusted value, not the caller's
            // request.
            Value = edbcommon.BlockOffset(Value, 32);
            if (Value > FNodeCapacity)
            {
                TEDBSparseBitmapNode self = this;
                TEDBSparseBitmapNode[] oldNodes = self.FNodes;

                int newLength = Value;
                // A negative size would make the allocation throw, so it is floored at 0, and the
                // copy is skipped because Value > 0 fails.
                if (Value < 0)
                {
                    newLength = 0;
                }

                TEDBSparseBitmapNode[] newNodes = new TEDBSparseBitmapNode[newLength];
                TEDBSparseBitmapNode[] dest = newNodes;
                if (Value > 0 && oldNodes != null)
                {
                    int length;
                    // Copies no more than Value entries, even if the old array is longer.
                    if ((length = oldNodes.Length) > Value)
                        length = Value;

                    if (length > 0)
                    {
                        System.Array.Copy(oldNodes, dest, length);
                    }
                }
                self.FNodes = newNodes;
                FNodeCapacity = Value;
            }
        }

        /// <summary>
        /// Raises the count of used child slots and never lowers it, then asks SetNodeCapacity for
        /// room for that many.
        /// </summary>
        internal void SetNumNodes(int Value)
        {
            if (Value > FNumNodes)
            {
                FNumNodes = Value;
                SetNodeCapacity(Value);
            }
        }

        /// <summary>
        /// Makes FNodes[Value] a live child before a caller writes through it. It grows the slot
        /// count to Value + 1 and, for an empty slot, creates a child one level deeper with this
        /// node as owner and the same FMinimal and FOwnsObjects flags. A child kept by FreeNode in
        /// non-minimal mode is reused as it is.
        /// </summary>
        internal void CheckNode(int Value)
        {
            SetNumNodes(Value + 1);
            if (FNodes[Value] == null)
            {
                FNodes[Value] = new TEDBSparseBitmapNode(this, FLevel + 1, FMinimal, FOwnsObjects);
            }
        }

        /// <summary>
        /// Empties child Value once its branch bit is to be cleared. With FMinimal the child is
        /// released and the slot emptied; otherwise the child stays allocated, and ClearBits drops
        /// its bits and objects, so a later CheckNode reuses it. An index at or past FNumNodes is
        /// ignored.
        /// </summary>
        internal void FreeNode(int Value)
        {
            if (Value < FNumNodes)
            {
                if (FMinimal)
                {
                    object node = FNodes[Value];
                    // FreeAndNil works on an untyped local, so its result is copied back into the
                    // typed slot.
                    edbcommon.FreeAndNil(ref node);
                    FNodes[Value] = node as TEDBSparseBitmapNode;
                }
                else if (FNodes[Value] != null)
                {
                    FNodes[Value].ClearBits();
                }
            }
        }

        /// <summary>
        /// Releases every slot from 0 to FNumNodes - 1, empty slots included. FNumNodes is set to 0
        /// in the finally block even if releasing a child throws. The array and FNodeCapacity are
        /// kept.
        /// </summary>
        internal void FreeNodes()
        {
            try
            {
                int first = 0;
                int index = first;
                int stop = FNumNodes - 1;
                if (stop >= index)
                {
                    stop++;
                    do
                    {
                        object node = FNodes[index];
                        edbcommon.FreeAndNil(ref node);
                        FNodes[index] = node as TEDBSparseBitmapNode;
                        index++;
                    }
                    while (index != stop);
                }
            }
            finally
            {
                FNumNodes = 0;
            }
        }

        /// <summary>
        /// Same growth rule as SetNodeCapacity, applied to the leaf's object array.
        /// </summary>
        internal void SetObjectCapacity(int Value)
        {
            Value = edbcommon.BlockOffset(Value, 32);
            if (Value > FObjectCapacity)
            {
                TEDBSparseBitmapNode self = this;
                object[] oldObjects = self.FObjects;

                int newLength = Value;
                if (Value < 0)
                {
                    newLength = 0;
                }

                object[] newObjects = new object[newLength];
                object[] dest = newObjects;
                if ((Value > 0) && (oldObjects != null))
                {
                    int length;
                    if ((length = oldObjects.Length) > Value)
                    {
                        length = Value;
                    }

                    if (length > 0)
                    {
                        Array.Copy(oldObjects, dest, length);
                    }
                }
                self.FObjects = newObjects;
                FObjectCapacity = Value;
            }
        }

        /// <summary>
        /// Raises the used object count and never lowers it, then grows capacity to match.
        /// </summary>
        internal void SetNumObjects(int Value)
        {
            if (Value > FNumObjects)
            {
                FNumObjects = Value;
                SetObjectCapacity(Value);
            }
        }

        /// <summary>
        /// Stores or removes the object tied to leaf position Value. A non-null object first
        /// releases any previous occupant when this node owns its objects and FreeStoredObject is
        /// true, then extends the used range to Value + 1 and stores the reference itself. A null
        /// object only affects indexes already in range: an owned slot with FreeStoredObject true
        /// is released, and otherwise the reference is dropped unreleased. A null past the range is
        /// a no-op.
        /// </summary>
        internal void PutObject(int Value, object ObjectToStore, [Optional, DefaultParameterValue(true)] bool FreeStoredObject)
        {
            if (ObjectToStore != null)
            {
                // Only a slot already in range can hold an earlier object to release.
                if ((Value < FNumObjects) && FOwnsObjects)
                {
                    if (FreeStoredObject)
                    {
                        object stored = FObjects[Value];
                        edbcommon.FreeAndNil(ref stored);
                        FObjects[Value] = stored;
                    }
                }
                SetNumObjects(Value + 1);
                FObjects[Value] = ObjectToStore;
            }
            else if (Value < FNumObjects)
            {
                if (FOwnsObjects & FreeStoredObject)
                {
                    object stored = FObjects[Value];
                    edbcommon.FreeAndNil(ref stored);
                    FObjects[Value] = stored;
                }
                else
                {
                    FObjects[Value] = null;
                }
            }
        }

        /// <summary>
        /// A position whose bit is set but that never received an object also reads as null here.
        /// </summary>
        internal object GetObject(int Value)
        {
            object result;
            if (Value < FNumObjects)
            {
                result = FObjects[Value];
            }
            else
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Releases stored objects only when this node owns them; either way FNumObjects drops to
        /// 0. In the owning case this happens in finally, so a failure while releasing still
        /// empties the range.
        /// </summary>
        internal void FreeObjects()
        {
            if (FOwnsObjects)
            {
                try
                {
                    int first = 0;
                    int index = first;
                    int stop = FNumObjects - 1;
                    if (stop >= index)
                    {
                        stop++;
                        do
                        {
                            object stored = FObjects[index];
                            edbcommon.FreeAndNil(ref stored);
                            FObjects[index] = stored;
                            index++;
                        }
                        while (index != stop);
                    }
                }
                finally
                {
                    FNumObjects = 0;
                }
            }
            else
            {
                FNumObjects = 0;
            }
        }

        protected internal TEDBSparseBitmapNode UpperNode
        {
            get
            {
                TEDBSparseBitmapNode node = FUpperNode;
                return node;
            }
        }

        /// <summary>
        /// A value below the current count has no effect, because SetNumNodes only grows.
        /// </summary>
        protected internal int NumNodes
        {
            get
            {
                int count = FNumNodes;
                return count;
            }
            set
            {
                SetNumNodes(value);
            }
        }

        /// <summary>
        /// A value below the current count has no effect, because SetNumObjects only grows.
        /// </summary>
        protected internal int NumObjects
        {
            get
            {
                int count = FNumObjects;
                return count;
            }
            set
            {
                SetNumObjects(value);
            }
        }

        /// <summary>
        /// Number of positions each child of this branch covers. It comes from
        /// edbcommon.BITMAP_NODE_SPACE for this level, shifted right by 7 at level 0 and by 8 at
        /// deeper levels. Both Navigate methods and every conversion back to a global position use
        /// this same figure.
        /// </summary>
        protected internal int GetBranchEntryBits()
        {
            int bits;
            if (FLevel == 0)
            {
                bits = (int)(edbcommon.BITMAP_NODE_SPACE[FLevel] >> 7);
            }
            else
            {
                bits = (int)(edbcommon.BITMAP_NODE_SPACE[FLevel] >> 8);
            }
            return bits;
        }

        /// <summary>
        /// Splits a non-zero position into a 1-based child index, which it returns, and an offset
        /// from 1 to entryBits inside that child, which it leaves in Value. Value 0 means "from the
        /// end": it returns child 256 and leaves Value 0, which a leaf turns into 0x101.
        /// </summary>
        protected internal int NavigatePriorNode(ref int Value)
        {
            int result;
            if (Value != 0)
            {
                int entryBits = GetBranchEntryBits();
                int node = Value / entryBits;
                // An exact multiple stays in the lower child. With entryBits 10, Value 20 gives
                // child 2 at offset 10, while Value 21 gives child 3 at offset 1.
                if ((Value % entryBits) == 0)
                {
                    Value -= (node - 1) * entryBits;
                }
                else
                {
                    Value -= node * entryBits;
                    node++;
                }
                result = node;
            }
            else
            {
                // 256 is the last child index a 0x100-bit branch bitmap can mark.
                result = 0x100;
            }
            return result;
        }

        /// <summary>
        /// Same split as NavigatePriorNode; only Value 0 differs, returning child 1 with offset 0
        /// so the search begins at the start.
        /// </summary>
        protected internal int NavigateNextNode(ref int Value)
        {
            int result;
            if (Value != 0)
            {
                int entryBits = GetBranchEntryBits();
                int node = Value / entryBits;
                if ((Value % entryBits) == 0)
                {
                    Value -= (node - 1) * entryBits;
                }
                else
                {
                    Value -= node * entryBits;
                    node++;
                }
                result = node;
            }
            else
            {
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Every bitmap starts with 256 bits, one per possible child at a branch or one per
        /// position at a leaf.
        /// </summary>
        public TEDBSparseBitmapNode(TEDBSparseBitmapNode Owner, int NodeLevel, [Optional, DefaultParameterValue(true)] bool Minimal, [Optional, DefaultParameterValue(true)] bool OwnsObjects)
        {
            FUpperNode = Owner;
            FLevel = NodeLevel;
            FBitmap = new TEDBBitmap();
            FBitmap.BitCount = 0x100;
            FMinimal = Minimal;
            FOwnsObjects = OwnsObjects;
        }

        /// <summary>
        /// Runs edbcommon's static constructor first, so its tables, BITMAP_NODE_SPACE among them,
        /// are ready before any node reads them.
        /// </summary>
        static TEDBSparseBitmapNode()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edbcommon).TypeHandle);
        }

        /// <summary>
        /// Releases children, then stored objects, then the bitmap. Objects this node does not own
        /// are dropped by FreeObjects without being released.
        /// </summary>
        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                FreeNodes();
                FreeObjects();
                object bitmap = FBitmap;
                edbcommon.FreeAndNil(ref bitmap);
                FBitmap = bitmap as TEDBBitmap;
                Disposed_ = true;
            }
        }
        #region Methods

        /// <summary>
        /// Descends one child per branch level. A clear branch bit answers false at once without
        /// visiting deeper levels, and only the leaf bitmap can answer true. With entryBits 10,
        /// position 23 goes to child 3 at offset 3.
        /// </summary>
        public bool BitSet(int Value)
        {
            int Node;
            bool result;
            if (FLevel < 3)
            {
                Node = NavigateNextNode(ref Value);
                if (FBitmap.BitSet(Node))
                {
                    result = FNodes[Node].BitSet(Value);
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = FBitmap.BitSet(Value);
            }
            return result;
        }

        /// <summary>
        /// StoredObject is written only when the leaf bit is set, so a false result leaves the
        /// caller's value unchanged.
        /// </summary>
        public bool BitSet(int Value, ref object StoredObject)
        {
            bool result;
            if (FLevel < 3)
            {
                int Node = NavigateNextNode(ref Value);
                if (FBitmap.BitSet(Node))
                {
                    result = FNodes[Node].BitSet(Value, ref StoredObject);
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = FBitmap.BitSet(Value);
                if (result)
                {
                    StoredObject = GetObject(Value);
                }
            }
            return result;
        }

        /// <summary>
        /// The branch bit is set before CheckNode creates the child; the rule that a set branch bit
        /// has a live child holds again once CheckNode returns.
        /// </summary>
        public void SetBit(int Value)
        {
            if (FLevel < 3)
            {
                int Node = NavigateNextNode(ref Value);
                FBitmap.SetBit(Node);
                CheckNode(Node);
                FNodes[Node].SetBit(Value);
            }
            else
            {
                FBitmap.SetBit(Value);
            }
        }

        /// <summary>
        /// At the leaf, a null StoredObject with FreeStoredObject true releases an owned object
        /// already at that position.
        /// </summary>
        public void SetBit(int Value, object StoredObject, [Optional, DefaultParameterValue(true)] bool FreeStoredObject)
        {
            if (FLevel < 3)
            {
                int Node = NavigateNextNode(ref Value);
                FBitmap.SetBit(Node);
                CheckNode(Node);
                FNodes[Node].SetBit(Value, StoredObject, FreeStoredObject);
            }
            else
            {
                FBitmap.SetBit(Value);
                PutObject(Value, StoredObject, FreeStoredObject);
            }
        }

        /// <summary>
        /// Returns true when this node has become empty, which tells its owner to free it. A branch
        /// frees the child and clears its own bit only when the child reports itself empty. It
        /// answers false if the child still has bits or the branch bit was already clear. A leaf
        /// drops or releases any stored object, clears the bit, and answers true whenever no bits
        /// remain, even if the bit was already clear.
        /// </summary>
        public bool ClearBit(int Value, [Optional, DefaultParameterValue(true)] bool FreeStoredObject)
        {
            int Node;
            bool result;
            if (FLevel < 3)
            {
                Node = NavigateNextNode(ref Value);
                result = false;
                // The && keeps FNodes[Node] from being read while the branch bit is clear, when
                // the slot may be null.
                if (FBitmap.BitSet(Node) && FNodes[Node].ClearBit(Value, FreeStoredObject))
                {
                    FreeNode(Node);
                    FBitmap.ClearBit(Node);
                    // Lets the owner free this branch in turn when its last child went away.
                    result = FBitmap.TotalBitsSet() == 0;
                }
                return result;
            }
            else
            {
                PutObject(Value, null, FreeStoredObject);
                FBitmap.ClearBit(Value);
                return FBitmap.TotalBitsSet() == 0;
            }
        }

        /// <summary>
        /// At a branch, sums the children under set branch bits, so the figure counts set positions
        /// in the whole subtree; branch bits themselves are not counted.
        /// </summary>
        public int TotalBitsSet()
        {
            int result;
            if (FLevel < 3)
            {
                result = 0;
                int index = 0;
                // Starting from 0 visits every set branch bit in ascending order.
                while (FBitmap.NextBitSet(ref index))
                {
                    result += FNodes[index].TotalBitsSet();
                }
            }
            else
            {
                result = FBitmap.TotalBitsSet();
            }
            return result;
        }

        /// <summary>
        /// Finds the next set position following Value and writes it back, returning false if none
        /// exists. A branch first asks the child holding Value. When that child has nothing
        /// further, it jumps to the next set branch bit and asks that child from offset 0, so
        /// absent children are skipped unvisited.
        /// </summary>
        public bool NextBitSet(ref int Value)
        {
            bool result;
            if (FLevel < 3)
            {
                int Node = NavigateNextNode(ref Value);
                result = false;
                while (!result)
                {
                    if (FBitmap.BitSet(Node))
                    {
                        result = FNodes[Node].NextBitSet(ref Value);
                    }
                    if (!result)
                    {
                        if (FBitmap.NextBitSet(ref Node))
                        {
                            // Offset 0 makes the new child search from its start.
                            Value = 0;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                if (result)
                {
                    int entryBits = GetBranchEntryBits();
                    // Converts the child's offset to a global position: offset 4 in child 3 with
                    // entryBits 10 gives 4 + 2 * 10 = 24.
                    Value += (Node - 1) * entryBits;
                }
            }
            else
            {
                result = FBitmap.NextBitSet(ref Value);
            }
            return result;
        }

        /// <summary>
        /// Same walk as NextBitSet; the leaf also hands back the object at the found position, or
        /// null if it has none.
        /// </summary>
        public bool NextBitSet(ref int Value, ref object StoredObject)
        {
            bool result;
            if (FLevel < 3)
            {
                int Node = NavigateNextNode(ref Value);
                result = false;
                while (!result)
                {
                    if (FBitmap.BitSet(Node))
                    {
                        result = FNodes[Node].NextBitSet(ref Value, ref StoredObject);
                    }
                    if (!result)
                    {
                        if (FBitmap.NextBitSet(ref Node))
                        {
                            Value = 0;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                if (result)
                {
                    int entryBits = GetBranchEntryBits();
                    Value += (Node - 1) * entryBits;
                }
            }
            else
            {
                result = FBitmap.NextBitSet(ref Value);
                if (result)
                {
                    StoredObject = GetObject(Value);
                }
            }
            return result;
        }

        /// <summary>
        /// An absent child answers at once with the next offset, since it has no set bits. A
        /// present child with no later clear bit moves the search to the next child index, whether
        /// or not its branch bit is set. The result is false only after child 256 has been tried.
        /// </summary>
        public bool NextBitClear(ref int Value)
        {
            bool result;
            if (FLevel < 3)
            {
                int Node = NavigateNextNode(ref Value);
                result = false;
                while (!result)
                {
                    if (FBitmap.BitSet(Node))
                    {
                        result = FNodes[Node].NextBitClear(ref Value);
                    }
                    else
                    {
                        // From a fresh start at offset 0 this gives offset 1, the first position
                        // of the absent child.
                        Value++;
                        result = true;
                    }
                    if (!result)
                    {
                        if (Node < FBitmap.BitCount)
                        {
                            Node++;
                            Value = 0;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                if (result)
                {
                    int entryBits = GetBranchEntryBits();
                    Value += (Node - 1) * entryBits;
                }
            }
            else
            {
                result = FBitmap.NextBitClear(ref Value);
            }
            return result;
        }

        /// <summary>
        /// Collects a run of set positions starting at Value through the leaf bitmap's NextBitsSet,
        /// which updates ResultValue. The branch crosses into another child only while ResultValue
        /// is below MaxBits and the next set branch bit is exactly Node + 1, so children 4 then 5
        /// continue a run but 4 then 6 end it. It does not skip forward: if the child holding the
        /// start is absent, the answer is false. The result is the last child's answer, and Value
        /// is converted with that child's index.
        /// </summary>
        public bool NextBitsSet(ref int Value, ref int ResultValue, int MaxBits)
        {
            bool result;
            if (FLevel < 3)
            {
                int priorNode;
                int Node = NavigateNextNode(ref Value);
                result = true;
                while (result)
                {
                    if (FBitmap.BitSet(Node))
                    {
                        result = FNodes[Node].NextBitsSet(ref Value, ref ResultValue, MaxBits);
                    }
                    else
                    {
                        result = false;
                    }
                    if (result)
                    {
                        if (ResultValue >= MaxBits)
                        {
                            break;
                        }
                        priorNode = Node;
                        if (!FBitmap.NextBitSet(ref Node) || ((Node != (priorNode + 1))))
                        {
                            break;
                        }
                        Value = 0;
                    }
                }
                if (result)
                {
                    int entryBits = GetBranchEntryBits();
                    Value += (Node - 1) * entryBits;
                }
            }
            else
            {
                result = FBitmap.NextBitsSet(ref Value, ref ResultValue, MaxBits);
            }
            return result;
        }

        /// <summary>
        /// Mirror of NextBitSet searching downward. Value 0 means "from the end", and stepping back
        /// to an earlier set child resets Value to 0 so that child is searched from its last
        /// position.
        /// </summary>
        public bool PriorBitSet(ref int Value)
        {
            bool result;
            if (FLevel < 3)
            {
                int Node = NavigatePriorNode(ref Value);
                result = false;
                while (!result)
                {
                    if (FBitmap.BitSet(Node))
                    {
                        result = FNodes[Node].PriorBitSet(ref Value);
                    }
                    if (!result)
                    {
                        if (FBitmap.PriorBitSet(ref Node))
                        {
                            Value = 0;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                if (result)
                {
                    int entryBits = GetBranchEntryBits();
                    Value += (Node - 1) * entryBits;
                }
            }
            else
            {
                // 0x101 lies past the leaf's 256 bits, so the backward search covers the whole
                // leaf.
                if (Value == 0)
                {
                    Value = 0x101;
                }
                result = FBitmap.PriorBitSet(ref Value);
            }
            return result;
        }

        /// <summary>
        /// Same walk as PriorBitSet; the leaf also hands back the object at the found position, or
        /// null if it has none.
        /// </summary>
        public bool PriorBitSet(ref int Value, ref object StoredObject)
        {
            bool result;
            if (FLevel < 3)
            {
                int Node = NavigatePriorNode(ref Value);
                result = false;
                while (!result)
                {
                    if (FBitmap.BitSet(Node))
                    {
                        result = FNodes[Node].PriorBitSet(ref Value, ref StoredObject);
                    }
                    if (!result)
                    {
                        if (FBitmap.PriorBitSet(ref Node))
                        {
                            Value = 0;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                if (result)
                {
                    int entryBits = GetBranchEntryBits();
                    Value += (Node - 1) * entryBits;
                }
            }
            else
            {
                if (Value == 0)
                {
                    Value = 0x101;
                }
                result = FBitmap.PriorBitSet(ref Value);
                if (result)
                {
                    StoredObject = GetObject(Value);
                }
            }
            return result;
        }

        /// <summary>
        /// Mirror of NextBitClear. An absent child answers with the offset minus one, and a child
        /// with no earlier clear bit moves the search to child Node - 1 whatever its branch bit.
        /// The result is false only after child 1 has been tried.
        /// </summary>
        public bool PriorBitClear(ref int Value)
        {
            bool result;
            if (FLevel < 3)
            {
                int Node = NavigatePriorNode(ref Value);
                result = false;
                while (!result)
                {
                    if (FBitmap.BitSet(Node))
                    {
                        result = FNodes[Node].PriorBitClear(ref Value);
                    }
                    else
                    {
                        Value--;
                        result = true;
                    }
                    if (!result)
                    {
                        if (Node > 1)
                        {
                            Node--;
                            Value = 0;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                if (result)
                {
                    int entryBits = GetBranchEntryBits();
                    Value += (Node - 1) * entryBits;
                }
            }
            else
            {
                if (Value == 0)
                {
                    Value = 0x101;
                }
                result = FBitmap.PriorBitClear(ref Value);
            }
            return result;
        }

        /// <summary>
        /// Mirror of NextBitsSet going downward. The run continues only into child Node - 1, and
        /// only while ResultValue is below MaxBits.
        /// </summary>
        public bool PriorBitsSet(ref int Value, ref int ResultValue, int MaxBits)
        {
            bool result;
            if (FLevel < 3)
            {
                int priorNode;
                int Node = NavigatePriorNode(ref Value);
                result = true;
                while (result)
                {
                    if (FBitmap.BitSet(Node))
                    {
                        result = FNodes[Node].PriorBitsSet(ref Value, ref ResultValue, MaxBits);
                    }
                    else
                    {
                        result = false;
                    }
                    if (result)
                    {
                        if (ResultValue >= MaxBits)
                        {
                            break;
                        }
                        priorNode = Node;
                        if (!FBitmap.PriorBitSet(ref Node) || ((Node != priorNode - 1)))
                        {
                            break;
                        }
                        Value = 0;
                    }
                }
                if (result)
                {
                    int entryBits = GetBranchEntryBits();
                    Value += (Node - 1) * entryBits;
                }
            }
            else
            {
                if (Value == 0)
                {
                    Value = 0x101;
                }
                result = FBitmap.PriorBitsSet(ref Value, ref ResultValue, MaxBits);
            }
            return result;
        }

        /// <summary>
        /// Keeps only positions also set in Source, over positions 1 to Value; children past the
        /// one holding Value are left untouched. Children before lastNode are combined across their
        /// full entryBits span, and lastNode up to its offset. A child absent in Source, or one
        /// that comes back empty, is freed and its branch bit cleared. Source needs the same level
        /// layout, as its FNodes are read wherever its branch bits are set.
        /// </summary>
        public bool AndBits(TEDBSparseBitmapNode Source, int Value)
        {
            int index;
            int stop;
            int lastNode;
            int entryBits;
            bool result;
            if (FLevel < 3)
            {
                lastNode = NavigateNextNode(ref Value);
                entryBits = GetBranchEntryBits();
                int first = 1;
                stop = lastNode - 1;
                index = first;
                if (stop >= index)
                {
                    stop++;
                    do
                    {
                        if (FBitmap.BitSet(index))
                        {
                            if (Source.FBitmap.BitSet(index))
                            {
                                if (!FNodes[index].AndBits(Source.FNodes[index], entryBits))
                                {
                                    FreeNode(index);
                                    FBitmap.ClearBit(index);
                                }
                            }
                            else
                            {
                                FreeNode(index);
                                FBitmap.ClearBit(index);
                            }
                        }
                        index++;
                    }
                    while (index != stop);
                }
                if (FBitmap.BitSet(lastNode))
                {
                    if (Source.FBitmap.BitSet(lastNode))
                    {
                        if (!FNodes[lastNode].AndBits(Source.FNodes[lastNode], Value))
                        {
                            FreeNode(lastNode);
                            FBitmap.ClearBit(lastNode);
                        }
                    }
                    else
                    {
                        FreeNode(lastNode);
                        FBitmap.ClearBit(lastNode);
                    }
                }
                // Counting with BitCount set to lastNode limits the answer to the range just
                // processed, and the finally restores 256 even if counting throws.
                FBitmap.BitCount = lastNode;
                try
                {
                    result = FBitmap.TotalBitsSet() > 0;
                }
                finally
                {
                    FBitmap.BitCount = 0x100;
                }
            }
            else
            {
                // The leaf bitmap works on Value bits for the AND and the count, then is set back
                // to 256.
                FBitmap.BitCount = Value;
                try
                {
                    FBitmap.AndBits(Source.FBitmap);
                    result = FBitmap.TotalBitsSet() > 0;
                }
                finally
                {
                    FBitmap.BitCount = 0x100;
                }
            }
            return result;
        }

        /// <summary>
        /// Adds Source's positions 1 to Value. Only a child where Source has the branch bit is
        /// created, combined and marked; where only this node has it, nothing needs to change. The
        /// branch bit is set after the child reports a non-empty result, and an empty child is
        /// freed instead.
        /// </summary>
        public bool OrBits(TEDBSparseBitmapNode Source, int Value)
        {
            int index;
            int stop;
            int lastNode;
            int entryBits;
            bool result;
            if (FLevel < 3)
            {
                lastNode = NavigateNextNode(ref Value);
                entryBits = GetBranchEntryBits();
                int first = 1;
                stop = lastNode - 1;
                index = first;
                if (stop >= index)
                {
                    stop++;
                    do
                    {
                        if (FBitmap.BitSet(index) || Source.FBitmap.BitSet(index))
                        {
                            if (Source.FBitmap.BitSet(index))
                            {
                                CheckNode(index);
                                if (!FNodes[index].OrBits(Source.FNodes[index], entryBits))
                                {
                                    FreeNode(index);
                                    FBitmap.ClearBit(index);
                                }
                                else
                                {
                                    FBitmap.SetBit(index);
                                }
                            }
                        }
                        index++;
                    }
                    while (index != stop);
                }
                if (FBitmap.BitSet(lastNode) || Source.FBitmap.BitSet(lastNode))
                {
                    if (Source.FBitmap.BitSet(lastNode))
                    {
                        CheckNode(lastNode);
                        if (!FNodes[lastNode].OrBits(Source.FNodes[lastNode], Value))
                        {
                            FreeNode(lastNode);
                            FBitmap.ClearBit(lastNode);
                        }
                        else
                        {
                            FBitmap.SetBit(lastNode);
                        }
                    }
                }
                FBitmap.BitCount = lastNode;
                try
                {
                    result = FBitmap.TotalBitsSet() > 0;
                }
                finally
                {
                    FBitmap.BitCount = 0x100;
                }
            }
            else
            {
                // The leaf bitmap works on Value bits for the OR and the count, then is set back
                // to 256.
                FBitmap.BitCount = Value;
                try
                {
                    FBitmap.OrBits(Source.FBitmap);
                    result = FBitmap.TotalBitsSet() > 0;
                }
                finally
                {
                    FBitmap.BitCount = 0x100;
                }
            }
            return result;
        }

        /// <summary>
        /// Inverts positions 1 to Value and returns whether anything in that range is set
        /// afterward. Every child up to the one holding Value is created first, because an absent
        /// child stands for clear positions that must become set. Children that come out empty are
        /// freed and their branch bits cleared; the rest are marked set.
        /// </summary>
        public bool NotBits(int Value)
        {
            int index;
            int stop;
            int lastNode;
            int entryBits;
            bool result;
            if (FLevel < 3)
            {
                lastNode = NavigateNextNode(ref Value);
                entryBits = GetBranchEntryBits();
                int first = 1;
                stop = lastNode - 1;
                index = first;
                if (stop >= index)
                {
                    stop++;
                    do
                    {
                        CheckNode(index);
                        if (!FNodes[index].NotBits(entryBits))
                        {
                            FreeNode(index);
                            FBitmap.ClearBit(index);
                        }
                        else
                        {
                            FBitmap.SetBit(index);
                        }
                        index++;
                    }
                    while (index != stop);
                }
                CheckNode(lastNode);
                if (!FNodes[lastNode].NotBits(Value))
                {
                    FreeNode(lastNode);
                    FBitmap.ClearBit(lastNode);
                }
                else
                {
                    FBitmap.SetBit(lastNode);
                }
                FBitmap.BitCount = lastNode;
                try
                {
                    result = FBitmap.TotalBitsSet() > 0;
                }
                finally
                {
                    FBitmap.BitCount = 0x100;
                }
            }
            else
            {
                // The leaf bitmap works on Value bits for the inversion and the count, so bits
                // past Value keep their state once 256 is restored.
                FBitmap.BitCount = Value;
                try
                {
                    FBitmap.NotBits();
                    result = FBitmap.TotalBitsSet() > 0;
                }
                finally
                {
                    FBitmap.BitCount = 0x100;
                }
            }
            return result;
        }

        /// <summary>
        /// Empties the subtree. A branch hands each set child to FreeNode, which frees it or keeps
        /// it cleared according to FMinimal, then clears its own bits. A leaf releases or drops its
        /// objects through FreeObjects first.
        /// </summary>
        public void ClearBits()
        {
            if (FLevel < 3)
            {
                int index = 0;
                while (FBitmap.NextBitSet(ref index))
                {
                    FreeNode(index);
                }
                FBitmap.ClearBits();
            }
            else
            {
                FreeObjects();
                FBitmap.ClearBits();
            }
        }

        /// <summary>
        /// Sets every position from 1 to Value; positions above Value are not cleared. Children
        /// before the one holding Value are filled across their whole span and that child up to its
        /// offset. Then the branch bitmap's first Node bits are set with BitCount narrowed and
        /// restored in finally. With entryBits 10 and Value 25, children 1 and 2 are filled and
        /// child 3 up to offset 5.
        /// </summary>
        public void SetBits(int Value)
        {
            int index;
            int stop;
            if (FLevel < 3)
            {
                int Node = NavigateNextNode(ref Value);
                int Offset = GetBranchEntryBits();
                int first = 1;
                stop = Node - 1;
                index = first;
                if (stop >= index)
                {
                    stop++;
                    do
                    {
                        CheckNode(index);
                        FNodes[index].SetBits(Offset);
                        index++;
                    }
                    while (index != stop);
                }
                CheckNode(Node);
                FNodes[Node].SetBits(Value);
                FBitmap.BitCount = Node;
                try
                {
                    FBitmap.SetBits();
                }
                finally
                {
                    FBitmap.BitCount = 0x100;
                }
            }
            else
            {
                FBitmap.BitCount = Value;
                try
                {
                    FBitmap.SetBits();
                }
                finally
                {
                    FBitmap.BitCount = 0x100;
                }
            }
        }

        /// <summary>
        /// Copies Source's level, bitmap and layout into this subtree. Surplus children past
        /// Source's count are freed, and each Source child is copied recursively into a child
        /// created here, or freed here if Source has none. At a leaf, PutObject is called with
        /// FreeStoredObject true, so this node's owned objects are released before the reference
        /// held by Source is stored; the object itself is not duplicated.
        /// </summary>
        public void Assign(TEDBSparseBitmapNode Source)
        {
            FLevel = Source.FLevel;
            FBitmap.Assign(Source.FBitmap);

            int index;
            if (FLevel < 3)
            {
                // Walks down from this node's last slot to index Source.FNumNodes: with 5 slots
                // here and 3 in Source, slots 4 and 3 are freed.
                int lastNode = FNumNodes - 1;
                int stopNode = Source.FNumNodes;
                index = lastNode;
                if (stopNode <= index)
                {
                    stopNode--;
                    do
                    {
                        FreeNode(index);
                        index--;
                    }
                    while (index != stopNode);
                }
                int firstNode = 0;
                int endNode = Source.FNumNodes - 1;
                index = firstNode;
                if (endNode >= index)
                {
                    endNode++;
                    do
                    {
                        if (Source.FNodes[index] != null)
                        {
                            // CheckNode creates a missing child at this level plus one; the
                            // recursive Assign then copies the level from Source.
                            CheckNode(index);
                            FNodes[index].Assign(Source.FNodes[index]);
                        }
                        else
                        {
                            FreeNode(index);
                        }
                        index++;
                    }
                    while (index != endNode);
                }
            }
            else
            {
                // Same descending release for object slots past Source's count; FNumObjects itself
                // is not lowered.
                int lastObject = FNumObjects - 1;
                int stopObject = Source.FNumObjects;
                index = lastObject;
                if (stopObject <= index)
                {
                    stopObject--;
                    do
                    {
                        PutObject(index, null, true);
                        index--;
                    }
                    while (index != stopObject);
                }

                int firstObject = 0;
                int endObject = Source.FNumObjects - 1;
                index = firstObject;
                if (endObject >= index)
                {
                    endObject++;
                    do
                    {
                        if (Source.FObjects[index] != null)
                        {
                            PutObject(index, Source.FObjects[index], true);
                        }
                        else
                        {
                            PutObject(index, null, true);
                        }
                        index++;
                    }
                    while (index != endObject);
                }
            }
        }

        /// <summary>
        /// Writes the level, the bitmap, then each child in ascending order of its branch bit,
        /// depth first. Leaf objects are not written, only bits.
        /// </summary>
        public void Save(TEDBStream Stream)
        {
            Stream.WriteInteger(FLevel);
            FBitmap.Save(Stream);
            if (FLevel < 3)
            {
                int Node = 0;
                while (FBitmap.NextBitSet(ref Node))
                {
                    FNodes[Node].Save(Stream);
                }
            }
        }

        /// <summary>
        /// Reads in the order Save writes. The loaded level replaces FLevel before the branch or
        /// leaf choice, and each set branch bit creates or reuses a child that loads its own
        /// subtree. Children already present under bits the loaded bitmap leaves clear stay in
        /// their slots.
        /// </summary>
        public void Load(TEDBStream Stream)
        {
            Stream.ReadInteger(ref FLevel);
            FBitmap.Load(Stream);
            if (FLevel >= 3)
            {
                return;
            }
            int index = 0;
            while (FBitmap.NextBitSet(ref index))
            {
                CheckNode(index);
                FNodes[index].Load(Stream);
            }
        }

        /// <summary>
        /// Builds text for the subtree with CR LF between lines: the label passed in, the level,
        /// the count of set bits in this node's own bitmap (not the subtree), and the set bit
        /// numbers. A branch then appends each set child's dump, labelled with its index.
        /// </summary>
        public string Dump(int Node)
        {
            string result = "Node: " + edbstring.IntToString(Node) + "\r\n" + "Level: " + edbstring.IntToString(FLevel) + "\r\n" + "Total Bits Set: " + edbstring.IntToString(FBitmap.TotalBitsSet()) + "\r\n" + "Bit Set:";
            if (FLevel < 3)
            {
                int index = 0;
                while (FBitmap.NextBitSet(ref index))
                {
                    result = result + " " + edbstring.IntToString(index);
                }
                index = 0;
                while (FBitmap.NextBitSet(ref index))
                {
                    result = result + "\r\n" + "\r\n" + FNodes[index].Dump(index);
                }
            }
            else
            {
                int index = 0;
                while (FBitmap.NextBitSet(ref index))
                {
                    // A stored integer is shown as it is, any other object by its identity number,
                    // and a bit without an object as 0.
                    object stored = GetObject(index);
                    result = result + "\r\n" + "\r\n" + edbstring.IntToString(index) + ": " + edbstring.IntToString(stored is int number ? number : RuntimeHelpers.GetHashCode(stored));
                }
            }
            return result;
        }

        #endregion

        #region Box Stuff

        public void Free()
        {
            Borland.Delphi.TObjectHelper.Free(this);
        }

        /// <summary>
        /// These members forward to Borland.Delphi.TObjectHelper, passing this instance or the ja
        /// object they receive.
        /// </summary>
        [return: TAliasType(typeof(Borland.Delphi.g))]
        public g ClassType()
        {
            return Borland.Delphi.TObjectHelper.ClassType(this);
        }

        [TMethod(4u)]
        public static string ClassName(ja Self)
        {
            return Borland.Delphi.TObjectHelper.ClassName(Self);
        }

        [TMethod(4u)]
        public static bool ClassNameIs(ja Self, [In] string Name)
        {
            return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
        }

        [TMethod(4u)]
        [return: TAliasType(typeof(g))]
        public static g ClassParent(ja Self)
        {
            return Borland.Delphi.TObjectHelper.ClassParent(Self);
        }

        [TMethod(4u)]
        public static Type ClassInfo(ja Self)
        {
            return Borland.Delphi.TObjectHelper.ClassInfo(Self);
        }

        [TMethod(4u)]
        public static bool InheritsFrom(ja Self, g AClass)
        {
            return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
        }

        [TMethod(4u)]
        public static System.Reflection.MemberInfo MethodAddress(ja Self, [In] string AName)
        {
            return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
        }

        [TMethod(4u)]
        public static string MethodName(ja Self, System.Reflection.MemberInfo ACode)
        {
            return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
        }

        public object FieldAddress([In] string AName)
        {
            return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref object Message)
        {
            Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }

        /// <summary>
        /// Class object for TEDBSparseBitmapNode: its constructor records the node type's handle in
        /// FInstanceTypeHandle, and xg builds a node from the same arguments as the node
        /// constructor.
        /// </summary>
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class ja : g
        {
            public static ja afo;

            public ja()
            {
                FInstanceTypeHandle = typeof(TEDBSparseBitmapNode).TypeHandle;
            }

            /// <summary>
            /// Creates the shared instance afo, then makes sure the node type's static constructor,
            /// and through it edbcommon's, has run.
            /// </summary>
            static ja()
            {
                ja.afo = new ja();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBSparseBitmapNode).TypeHandle);
            }

            /// <summary>
            /// Returns the new node typed as object; Minimal and OwnsObjects default to true, as in
            /// the node constructor.
            /// </summary>
            public virtual object xg(TEDBSparseBitmapNode Owner, int NodeLevel, [Optional, DefaultParameterValue(true)] bool Minimal, [Optional, DefaultParameterValue(true)] bool OwnsObjects)
            {
                object node = new TEDBSparseBitmapNode(Owner, NodeLevel, Minimal, OwnsObjects);
                return node;
            }
        }

        #endregion

    }
}
