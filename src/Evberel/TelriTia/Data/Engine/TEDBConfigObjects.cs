/*
 * Keeps an ordered, growable array of configuration objects that is itself a configuration object,
 * so a collection can sit inside a configuration tree like any other item. The constructor decides
 * once, through GetOwnsObjects, whether the collection owns its children or only holds references.
 * An owning collection creates, checks, numbers, validates, saves, loads and frees its children
 * and sets Modified when they change. A reference-only collection just stores and drops entries.
 * Add, Insert, Delete and Load keep each owned child's Position equal to its array index, and most
 * lifecycle and dependency calls are passed on to every child in index order.
 */
using System;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;


namespace Evberel.TelriTia.Data.Engine
{

  /// <summary>
  ///  Config Objects Object
  /// </summary>
  [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class TEDBConfigObjects : TEDBConfigObject
  {
    #region Construction and Destruction

    /// <summary>
    /// Describes the collection type: the constructor records the TEDBConfigObjects type handle and
    /// takes TEDBConfigObject.ei.aay as FClassParent, and both xg overloads return a new
    /// collection. GetTableName returns an empty string and BuildTable does nothing.
    /// </summary>
    [CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class eh : TEDBConfigObject.ei
    {
      /// <summary>
      /// Shared instance, created when eh's type initializer runs.
      /// </summary>
      public static TEDBConfigObjects.eh aax = new TEDBConfigObjects.eh();

      public eh()
      {
        FInstanceTypeHandle = typeof(TEDBConfigObjects).TypeHandle;
        FClassParent = TEDBConfigObject.ei.aay;
      }
      /// <summary>
      /// Forces the TEDBConfigObjects type initializer to run first, which in turn runs the
      /// edbconfig initializer.
      /// </summary>
      static eh()
      {
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBConfigObjects).TypeHandle);
      }

      /// <summary>
      /// Returns a collection bound to OwnerConfig, so FOwnsObjects is set from GetOwnsObjects.
      /// </summary>
      public override object xg(TEDBConfig OwnerConfig) { object result; result = new TEDBConfigObjects(OwnerConfig); return result; }

      public virtual string GetTableName() { string result; result = ""; return result; }

      public virtual void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
      {
      }
      
      /// <summary>
      /// Uses the parameterless constructor, which leaves FOwnsObjects at its default of false.
      /// </summary>
      public virtual object xg() { object result; result = new TEDBConfigObjects(); return result; }
    }

    static TEDBConfigObjects()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
    }

    /// <summary>
    /// Nothing in this class sets FOwnsObjects on this path, so the collection behaves as
    /// reference-only.
    /// </summary>
    public TEDBConfigObjects() {}

    /// <summary>
    /// Ownership is fixed here by a virtual call, so a subclass override of GetOwnsObjects runs
    /// before the subclass constructor body.
    /// </summary>
    public TEDBConfigObjects(TEDBConfig OwnerConfig) : base(OwnerConfig)
    {
      FOwnsObjects = GetOwnsObjects();
    }

    /// <summary>
    /// Owned children are freed before base disposal, and Disposed_ keeps a second Dispose call
    /// from freeing them again.
    /// </summary>
    public override void Dispose()
    {
      if (!Disposed_)
      {
        if (FOwnsObjects) FreeObjects();

        base.Dispose();
        
        Disposed_ = true;
      }
    }
    #endregion

    #region Variables

    /// <summary>
    /// Number of used slots; entries at or beyond FCount are not part of the collection.
    /// </summary>
    internal int FCount;

    /// <summary>
    /// Allocated length of FObjects, kept in step with the array by SetCapacity.
    /// </summary>
    internal int FCapacity;

    internal TEDBConfigObject[] FObjects;

    /// <summary>
    /// When false, the collection never creates, validates, saves, loads or frees its entries.
    /// </summary>
    internal bool FOwnsObjects;

    /// <summary>
    /// Last ID handed to a temporary child by AssignObjectID.
    /// </summary>
    internal int FLastLocalID;
	
    #endregion
    
    #region Properties

    [System.ComponentModel.Browsable(false)]
    public bool OwnsObjects
    {
      get { return FOwnsObjects; }
    }

    [System.ComponentModel.Browsable(false)]
    public int Count
    {
      get { return FCount; }
      set { SetCount(value); }
    }

    [System.ComponentModel.Browsable(false)]
    public TEDBConfigObject[] Objects
    {
      get { return FObjects; }
    }

    /// <summary>
    /// Renumbers Position for slots StartAt through FCount-1 after a shift; when StartAt is at or
    /// past FCount, nothing happens.
    /// </summary>
    internal void ResetPositions([System.Runtime.InteropServices.DefaultParameterValue(0)] int StartAt)
    {
      int i;
      i = StartAt;
      int stop = FCount - 1;
      // The guard skips empty ranges, and stop is raised one past the last index so the do-while
      // can stop on equality.
      if (i <= stop)
      {
        int step = 1;
        stop += step;
        do
        {
          {
            FObjects[i].Position = i;
          }
          i += step;
        }
        while (!(i == stop));
      }
    }


    /// <summary>
    /// Only grows the array; a request at or below FCapacity leaves it untouched. The requested
    /// size passes through edbcommon.BlockOffset with block size 8, and the first min(old length,
    /// new size) references are copied into the new array.
    /// </summary>
    internal void SetCapacity(int Value)
    {
      Value = edbcommon.BlockOffset(Value, 8);
      if ((Value > FCapacity))
      {
        TEDBConfigObjects self = this;
        TEDBConfigObject[] oldObjects = self.FObjects;
        int newLength = ((Value < 0) ? 0 : Value);
        var newObjects = new TEDBConfigObject[newLength];
        TEDBConfigObject[] target = newObjects;
        if ((Value > 0) && (oldObjects != null))
        {
          int copyCount;
          if ((copyCount = oldObjects.Length) > Value)
          {
            copyCount = Value;
          }
          if (copyCount > 0)
          {
            Array.Copy(oldObjects, target, copyCount);
          }
        }
        self.FObjects = newObjects;
        FCapacity = Value;
      }
    }

    /// <summary>
    /// Raises the count first so that slot FCount-1 exists when the caller writes into it.
    /// </summary>
    internal void IncCount()
    {
      FCount++;
      SetCapacity(FCount);
    }

    /// <summary>
    /// Does nothing when the count is unchanged; only an owning collection is marked Modified.
    /// </summary>
    internal void SetCount(int Value)
    {
      if ((Value != FCount))
      {
        AdjustCount(Value);
        if (FOwnsObjects) Modified = true;
      }
    }

    /// <summary>
    /// Shrinking frees owned entries from the top down to index Value; for example, going from 5 to
    /// 2 frees slots 4, 3 and 2. A reference-only collection just lowers FCount and leaves the
    /// slots as they are. Growing ensures capacity, and an owning collection fills each new slot
    /// from GetNewObject with its Position set.
    /// </summary>
    internal void AdjustCount(int Value)
    {
      int i, low;
      if ((Value < FCount))
      {
        if (FOwnsObjects)
        {
          int stop = FCount - 1;
          low = Value;
          i = stop;
          if ((low <= i))
          {
            // Lowering the bound by one makes the loop include index Value itself.
            low--;
            do
            {
              {
                object __o = FObjects[i];
                edbcommon.FreeAndNil(ref __o);
                // Writes back whatever reference FreeAndNil leaves, so the slot no longer points
                // at the freed object.
                FObjects[i] = (__o as TEDBConfigObject);
              }
              i--;
            }
            while (!(i == low));
          }
        }
      }
      else
      {
        if ((Value > FCount))
        {
          SetCapacity(Value);
          if (FOwnsObjects)
          {
            int stop = FCount;
            int step = Value - 1;
            i = stop;
            if ((i <= step))
            {
              step++;
              do
              {
                FObjects[i] = GetNewObject();
                FObjects[i].Position = i;
                i += 1;
              }
              while (!(i == step));
            }
          }
        }
      }
      FCount = Value;
    }

    /// <summary>
    /// Raw append with no limit, duplicate or ID checks; Add performs those first.
    /// </summary>
    internal void AddObject(TEDBConfigObject NewObject)
    {
      IncCount();
      FObjects[FCount - 1] = NewObject;
    }

    /// <summary>
    /// Example: with 3 entries, inserting at 1 raises FCount to 4, copies (4-1)-1 = 2 entries from
    /// slots 1..2 into 2..3, then writes slot 1. Inserting at the old count copies nothing. Shifted
    /// entries keep their old Position until ResetPositions runs.
    /// </summary>
    internal void InsertObject(int InsertPos, TEDBConfigObject NewObject)
    {
      IncCount();
      if ((InsertPos < FCount - 1))
      {
        Array.Copy(FObjects, InsertPos, FObjects, InsertPos + 1, (FCount - 1) - InsertPos);
      }
      FObjects[InsertPos] = NewObject;
    }

    /// <summary>
    /// Example: with 4 entries, deleting slot 1 copies 4-2 = 2 entries from 2..3 into 1..2, clears
    /// slot 3 and leaves FCount at 3. The removed object is neither freed nor renumbered here.
    /// </summary>
    internal void DeleteObject(int DeletePos)
    {
      if ((DeletePos < FCount - 1))
      {
        Array.Copy(FObjects, DeletePos + 1, FObjects, DeletePos, FCount - (DeletePos + 1));
      }
      FObjects[FCount - 1] = null;
      FCount--;
    }

    /// <summary>
    /// In-place quicksort around the middle element. A negative comparison result means the item
    /// sorts before the pivot, and a positive one means it sorts after. The left part is sorted by
    /// recursion, and the right part by looping again with Left = i, until i reaches Right. Equal
    /// items can change order.
    /// </summary>
    internal void QuickSort(int Left, int Right, TEDBConfigObjectsCompare CompareFunction)
    {
      int i;
      do
      {
        i = Left;
        int j;
        j = Right;
        TEDBConfigObject pivot;
        pivot = FObjects[(Left + Right) >> 1];
        do
        {
          for (; (CompareFunction(FObjects[i], pivot) < 0); i++)
          {
          }
          for (; (CompareFunction(FObjects[j], pivot) > 0); j--)
          {
          }
          if ((i <= j))
          {
            TEDBConfigObject temp;
            temp = FObjects[i];
            FObjects[i] = FObjects[j];
            FObjects[j] = temp;
            i++;
            j--;
          }
        }
        while (!(i > j));
        if ((Left < j))
        {
          QuickSort(Left, j, CompareFunction);
        }
        Left = i;
      }
      while (!(i >= Right));
    }
    

    /// <summary>
    /// Frees from the last entry down to the first and resets the count. The array and FCapacity
    /// are kept for reuse.
    /// </summary>
    internal void FreeObjects()
    {
      {
        int i = FCount - 1;
        if (i >= 0)
        {
          do
          {
            {
              object __o = FObjects[i];
              edbcommon.FreeAndNil(ref __o);
              FObjects[i] = (__o as TEDBConfigObject);
            }
            i--;
          }
          while (!(i == -1));
        }
      }
      FCount = 0;
    }

    /// <summary>
    /// Raises when the collection already holds exactly MaximumObjectsAllowed entries; Add and
    /// Insert call it before appending.
    /// </summary>
    internal void CheckMaximumObjects()
    {
      if (FCount == MaximumObjectsAllowed()) TooManyObjectsError();
    }

    /// <summary>
    /// A temporary child without an ID (0) gets the value WrapIncInteger returns from FLastLocalID
    /// and 1, which also becomes the new FLastLocalID. A temporary child with a nonzero ID keeps
    /// it. A non-temporary child numbers itself through its own AssignID.
    /// </summary>
    internal void AssignObjectID(TEDBConfigObject ObjectToAssign)
    {
      if (ObjectToAssign.Temporary)
      {
        if ((ObjectToAssign.ID == 0))
        {
          FLastLocalID = edbmath.WrapIncInteger(FLastLocalID, 1);
          ObjectToAssign.ID = FLastLocalID;
        }
      }
      else
      {
        ObjectToAssign.AssignID();
      }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Sets the flag on the collection, then on every current child. Children added later inherit
    /// it through GetNewObject or Add.
    /// </summary>
    protected internal override void SetSystemObject(bool Value)
    {
      base.SetSystemObject(Value);
      int stop = FCount - 1;
      int i = 0;
      int start = i;
      if (start <= stop)
      {
        stop++;
        do
        {
          {
            FObjects[i].SystemObject = Value;
          }
          i++;
        }
        while (!(i == stop));
      }
    }

    /// <summary>
    /// Same propagation as SetSystemObject, for the Temporary flag.
    /// </summary>
    protected internal override void SetTemporary(bool Value)
    {
      base.SetTemporary(Value);
      int stop = FCount - 1;
      int i = 0;
      int start = i;
      if (start <= stop)
      {
        stop++;
        do
        {
          {
            FObjects[i].Temporary = Value;
          }
          i++;
        }
        while (!(i == stop));
      }
    }

    /// <summary>
    /// Same propagation, for TemporaryForSession.
    /// </summary>
    protected internal override void SetTemporaryForSession(bool Value)
    {
      base.SetTemporaryForSession(Value);
      int stop = FCount - 1;
      int i = 0;
      int start = i;
      if (start <= stop)
      {
        stop++;
        do
        {
          {
            FObjects[i].TemporaryForSession = Value;
          }
          i++;
        }
        while (!(i == stop));
      }
    }

    /// <summary>
    /// Returns null by default. GetNewObject dereferences the result, so an owning collection that
    /// grows through AdjustCount or Load needs an override that returns an instance.
    /// </summary>
    protected internal virtual TEDBConfigObject CreateObject()
    {
      TEDBConfigObject result;
      result = null;
      return result;

    }

    /// <summary>
    /// Compares the incoming object against every current entry and raises on the first match. Add
    /// and Insert call it before appending, so the new object is never compared with itself.
    /// </summary>
    protected internal virtual void CheckForDuplicateObject(TEDBConfigObject NewObject)
    {
      {
        int i, stop = FCount - 1;
        int start = 0;
        i = start;
        if (i <= stop)
        {
          stop++;
          do
          {
            {
              if (CheckForDuplicate(NewObject, FObjects[i])) DuplicateObjectError(FObjects[i]);
            }
            i++;
          }
          while (!(i == stop));
        }
      }
    }

    /// <summary>
    /// Default rule: two objects clash when edbstring.SameString says their Names match.
    /// </summary>
    protected internal virtual bool CheckForDuplicate(TEDBConfigObject NewObject, TEDBConfigObject ExistingObject)
    {
      bool result;
      result = false;
      if (edbstring.SameString(NewObject.Name, ExistingObject.Name)) result = true;
      return result;
    }

    /// <summary>
    /// Always throws error 400. The message names the parent only when both ParentTypeName and
    /// ParentName are non-empty, and FormatString fills the %s markers in argument order.
    /// </summary>
    protected internal virtual void DuplicateObjectError(TEDBConfigObject ExistingObject)
    {
      string[] argsV;
      if ((!string.IsNullOrEmpty(ParentTypeName) && !string.IsNullOrEmpty(ParentName)))
      {
        int errorCode = 400;
        string message = "The %s %s already exists in the %s %s";
        argsV = new string[] 
				{
					ExistingObject.TypeName, ExistingObject.Name, ParentTypeName, ParentName};
        throw new EEDBException(errorCode, edbstring.FormatString(message, argsV));
      }
      else
      {
        int errorCode2 = 400;
        string message2 = "The %s %s already exists";
        string[] tmpVar = new string[2];
        argsV = tmpVar;
        argsV[0] = ExistingObject.TypeName; argsV[1] = ExistingObject.Name;
        throw new EEDBException(errorCode2, edbstring.FormatString(message2, argsV));
      }
    }

    /// <summary>
    /// Throws error 401 using this collection's own TypeName and the ID rendered as text.
    /// </summary>
    protected internal virtual void ObjectIDNotFoundError(int ObjectID)
    {
      string[] argsV;
      if ((!string.IsNullOrEmpty(ParentTypeName) && !string.IsNullOrEmpty(ParentName)))
      {
        int errorCode = 401;
        string message = "The %s %s does not exist in the %s %s";
        argsV = new string[] 
				{
					TypeName, edbstring.IntToString(ObjectID), ParentTypeName, ParentName};
        throw new EEDBException(errorCode, edbstring.FormatString(message, argsV));
      }
      else
      {
        int errorCode2 = 401;
        string message2 = "The %s %s does not exist";
        string[] tmpVar = new string[2];
        argsV = tmpVar;
        argsV[0] = TypeName; argsV[1] = edbstring.IntToString(ObjectID);
        throw new EEDBException(errorCode2, edbstring.FormatString(message2, argsV));
      }
    }

    /// <summary>
    /// Same as ObjectIDNotFoundError, but names the missing object by the searched string.
    /// </summary>
    protected internal virtual void ObjectNameNotFoundError([System.Runtime.InteropServices.In] string ObjectName)
    {
      string[] argsV;
      if ((!string.IsNullOrEmpty(ParentTypeName) && !string.IsNullOrEmpty(ParentName)))
      {
        int errorCode = 401;
        string message = "The %s %s does not exist in the %s %s";
        argsV = new string[] 
				{
					TypeName, ObjectName, ParentTypeName, ParentName};
        throw new EEDBException(errorCode, edbstring.FormatString(message, argsV));
      }
      else
      {
        int errorCode2 = 401;
        string message2 = "The %s %s does not exist";
        string[] tmpVar = new string[2];
        argsV = tmpVar;
        argsV[0] = TypeName; argsV[1] = ObjectName;
        throw new EEDBException(errorCode2, edbstring.FormatString(message2, argsV));
      }
    }

    /// <summary>
    /// Throws error 405. The message adds "s" after TypeName to form a plural and ends with the
    /// limit from MaximumObjectsAllowed.
    /// </summary>
    protected internal virtual void TooManyObjectsError()
    {
      string[] argsV;
      if ((!string.IsNullOrEmpty(ParentTypeName) && !string.IsNullOrEmpty(ParentName)))
      {
        int errorCode = 405;
        string message = "The maximum number of %ss in the %s %s has been reached (%s)";
        argsV = new string[] 
				{
					TypeName, ParentTypeName, ParentName, edbstring.IntToString(MaximumObjectsAllowed())};
        throw new EEDBException(errorCode, edbstring.FormatString(message, argsV));
      }
      else
      {
        int errorCode2 = 405;
        string message2 = "The maximum number of %ss has been reached (%s)";
        string[] tmpVar = new string[2];
        argsV = tmpVar;
        argsV[0] = TypeName; argsV[1] = edbstring.IntToString(MaximumObjectsAllowed());
        throw new EEDBException(errorCode2, edbstring.FormatString(message2, argsV));
      }
    }

    /// <summary>
    /// No practical limit by default; a subclass override lowers it, and CheckMaximumObjects
    /// enforces it.
    /// </summary>
    protected internal virtual int MaximumObjectsAllowed()
    {
      int result;
      result = Int32.MaxValue;
      return result;
    }

    /// <summary>
    /// The collection itself does not need a name to pass validation.
    /// </summary>
    protected internal override bool GetNameRequired()
    {
      bool result;
      result = false;
      return result;
    }

    /// <summary>
    /// Owning by default; read once in the owner-config constructor.
    /// </summary>
    protected internal virtual bool GetOwnsObjects()
    {
      bool result;
      result = true;
      return result;
    }

    /// <summary>
    /// Hook with no default behaviour, called at the end of Clear, Add, Insert, Delete (and so
    /// Remove), Assign and Load.
    /// </summary>
    protected internal virtual void ObjectsChanged()
    {
    }

    /// <summary>
    /// Left empty, so the collection takes no ID of its own when it is added somewhere.
    /// </summary>
    protected internal override void AssignID()
    {
    }

    /// <summary>
    /// Uses the Parent's Name when a Parent is set, and otherwise the base result.
    /// </summary>
    protected internal override string GetParentName()
    {
      string result;
      if ((Parent != null))
      {
        result = Parent.Name;
      }
      else
      {
        result = base.GetParentName();
      }
      return result;
    }

    /// <summary>
    /// Asks every child except TargetObject itself to add its dependencies to the target, so an
    /// object is not recorded as depending on itself.
    /// </summary>
    protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject)
    {
      {
        int i, stop = FCount - 1;
        int start = 0;
        i = start;
        if (i <= stop)
        {
          stop++;
          do
          {
            {
              if (!object.Equals(FObjects[i], TargetObject)) FObjects[i].AddDependenciesToObject(TargetObject);
            }
            i++;
          }
          while (!(i == stop));
        }
      }
    }

    /// <summary>
    /// Passes the ID change for TargetObject on to every child.
    /// </summary>
    protected internal override void ResetDependenciesToObject(TEDBConfigObject TargetObject, int NewID)
    {
      int stop = FCount - 1;
      int i = 0;
      int start = i;
      if (start <= stop)
      {
        stop++;
        do
        {
          {
            FObjects[i].ResetDependenciesToObject(TargetObject, NewID);
          }
          i++;
        }
        while (!(i == stop));
      }
    }

    /// <summary>
    /// Passes the rename of TargetObject on to every child.
    /// </summary>
    protected internal override void RenameDependenciesToObject(TEDBConfigObject TargetObject, [System.Runtime.InteropServices.In] string NewName)
    {
      int stop = FCount - 1;
      int i = 0;
      int start = i;
      if (start <= stop)
      {
        stop++;
        do
        {
          {
            FObjects[i].RenameDependenciesToObject(TargetObject, NewName);
          }
          i++;
        }
        while (!(i == stop));
      }
    }

    /// <summary>
    /// Asks every child to drop its dependencies on TargetObject.
    /// </summary>
    protected internal override void DeleteDependenciesToObject(TEDBConfigObject TargetObject)
    {
      int stop = FCount - 1;
      int i = 0;
      int start = i;
      if (start <= stop)
      {
        stop++;
        do
        {
          {
            FObjects[i].DeleteDependenciesToObject(TargetObject);
          }
          i++;
        }
        while (!(i == stop));
      }
    }

    /// <summary>
    /// Lets every child add itself and anything it contains to ObjectsList.
    /// </summary>
    protected internal override void AddObjects(TEDBSelectedConfigObjects ObjectsList)
    {
      int stop = FCount - 1;
      int i = 0;
      int start = i;
      if (start <= stop)
      {
        stop++;
        do
        {
          {
            FObjects[i].AddObjects(ObjectsList);
          }
          i++;
        }
        while (!(i == stop));
      }
    }

    /// <summary>
    /// Adds one pointer per allocated slot (capacity, not count), so with capacity 16 on a 64-bit
    /// process the array adds 128 bytes. Children's sizes count only when they are owned.
    /// </summary>
    protected internal override unsafe int GetMemorySize()
    {
      int i;
      int result;
      result = base.GetMemorySize();
      result += FCapacity * sizeof(IntPtr);
      if (FOwnsObjects)
      {
        int stop = FCount - 1;
        int start = 0;
        i = start;
        if (i <= stop)
        {
          stop++;
          do
          {
            result += FObjects[i].MemorySize;
            i++;
          }
          while (!(i == stop));
        }
      }
      return result;
    }

    /// <summary>
    /// An owning collection adds one per child plus each child's own count; a reference-only
    /// collection adds nothing.
    /// </summary>
    protected internal override int GetMemoryCount()
    {
      int i;
      int result;
      result = base.GetMemoryCount();
      if (FOwnsObjects)
      {
        result += FCount;
        int stop = FCount - 1;
        int start = 0;
        i = start;
        if (i <= stop)
        {
          stop++;
          do
          {
            result += FObjects[i].MemoryCount;
            i++;
          }
          while (!(i == stop));
        }
      }
      return result;
    }
    #endregion
    #region Public Methods
    /// <summary>
    /// Linear search that returns the first child with a matching ID. When nothing matches, it
    /// returns null if RaiseException is false and throws error 401 otherwise.
    /// </summary>
    public virtual TEDBConfigObject FindByID(int SearchID, [System.Runtime.InteropServices.DefaultParameterValue(true)] bool RaiseException)
    {
      int i, stop;
      TEDBConfigObject result;
      result = null;
      int start = 0;
      stop = FCount - 1;
      i = start;
      if (i <= stop)
      {
        stop++;
        do
        {
          if ((FObjects[i].ID == SearchID))
          {
            result = FObjects[i];
            break;
          }
          i++;
        }
        while (!(i == stop));
      }
      if ((result == null) & RaiseException) ObjectIDNotFoundError(SearchID);
      return result;
    }

    /// <summary>
    /// Same search by Name through edbstring.SameString; a miss with RaiseException set throws
    /// ObjectNameNotFoundError.
    /// </summary>
    public virtual TEDBConfigObject FindByName([System.Runtime.InteropServices.In] string SearchName, [System.Runtime.InteropServices.DefaultParameterValue(true)] bool RaiseException)
    {
      int i, stop;
      TEDBConfigObject result;
      result = null;
      int start = 0;
      stop = FCount - 1;
      i = start;
      if (i <= stop)
      {
        stop++;
        do
        {
          if (edbstring.SameString(FObjects[i].Name, SearchName))
          {
            result = FObjects[i];
            break;
          }
          i++;
        }
        while (!(i == stop));
      }
      if ((result == null) & RaiseException) ObjectNameNotFoundError(SearchName);
      return result;
    }

    /// <summary>
    /// Same search by InternalName, reporting a miss with the name-not-found error.
    /// </summary>
    public virtual TEDBConfigObject FindByInternalName([System.Runtime.InteropServices.In] string SearchName, [System.Runtime.InteropServices.DefaultParameterValue(true)] bool RaiseException)
    {
      int i, stop;
      TEDBConfigObject result;
      result = null;
      int start = 0;
      stop = FCount - 1;
      i = start;
      if (i <= stop)
      {
        stop++;
        do
        {
          if (edbstring.SameString(FObjects[i].InternalName, SearchName))
          {
            result = FObjects[i];
            break;
          }
          i++;
        }
        while (!(i == stop));
      }
      if ((result == null) & RaiseException) ObjectNameNotFoundError(SearchName);
      return result;
    }

    /// <summary>
    /// An owning collection frees its children and is marked Modified. A reference-only collection
    /// only clears the used slots, and the objects themselves live on.
    /// </summary>
    public virtual void Clear()
    {
      if (FOwnsObjects)
      {
        FreeObjects();
        Modified = true;
      }
      else
      {
        if (FObjects != null) Array.Clear(FObjects, 0, FCount);
        FCount = 0;
      }
      ObjectsChanged();
    }

    /// <summary>
    /// Tries Prefix1, Prefix2 and so on, returning the first candidate that no child uses as its
    /// Name. For example, with "Field1" and "Field2" present, "Field" yields "Field3". If num
    /// reaches Int32.MaxValue, the last candidate is returned unchecked.
    /// </summary>
    public string GetUniqueName([System.Runtime.InteropServices.In] string Prefix)
    {
      int i;
      bool ext;
      int num = 1;
      string result;
      do
      {
        result = (Prefix + edbstring.IntToString(num));
        ext = false;
        {
          int stop = FCount - 1;
          int start = 0;
          i = start;
          if (i <= stop)
          {
            stop++;
            do
            {
              if (edbstring.SameString(FObjects[i].Name, result))
              {
                ext = true;
                break;
              }
              i++;
            }
            while (!(i == stop));
          }
        }
        if (!ext) break;
        num++;
      }
      while (!(num >= Int32.MaxValue));
      return result;
    }

    /// <summary>
    /// Numbers come from edbconfig.GetNextUniqueNumber rather than counting from 1, and each
    /// candidate passes through MakeValidIdentifier. The loop has no upper bound and ends only when
    /// no child's InternalName matches.
    /// </summary>
    public string GetUniqueInternalName([System.Runtime.InteropServices.In] string Prefix)
    {
      int i, stop;
      bool ext;
      int num = edbconfig.GetNextUniqueNumber();
      string result;
      while (true)
      {
        result = edbstring.MakeValidIdentifier((Prefix + edbstring.IntToString(num)));
        ext = false;
        int ix = 0;
        stop = FCount - 1;
        i = ix;
        if (i <= stop)
        {
          stop++;
          do
          {
            if (edbstring.SameString(FObjects[i].InternalName, result))
            {
              ext = true;
              break;
            }
            i++;
          }
          while (!(i == stop));
        }
        if (!ext) break;
        num = edbconfig.GetNextUniqueNumber();
      }
      return result;
    }

    /// <summary>
    /// Builds a child parented to this collection that inherits its SystemObject, Temporary and
    /// TemporaryForSession flags. The child is not placed in the array.
    /// </summary>
    public virtual TEDBConfigObject GetNewObject()
    {
      TEDBConfigObject result;
      result = CreateObject();
      result.Parent = this;
      result.SystemObject = SystemObject;
      result.Temporary = Temporary;
      result.TemporaryForSession = TemporaryForSession;
      return result;
    }

    /// <summary>
    /// Only owned children are renumbered; the collection's own ID is untouched.
    /// </summary>
    public override void ResetID()
    {
      if (FOwnsObjects)
      {
        int stop = FCount - 1;
        int i = 0;
        int start = i;
        if (start <= stop)
        {
          stop++;
          do
          {
            {
              FObjects[i].ResetID();
            }
            i++;
          }
          while (!(i == stop));
        }
      }
    }

    /// <summary>
    /// For an owning collection the order matters: limit and duplicate checks, then parenting, flag
    /// inheritance (flags are only switched on), ID assignment and validation all happen before
    /// AddObject, so a throw leaves the array and count unchanged. Only a persistent child, neither
    /// system nor temporary, marks the collection Modified. A reference-only collection appends
    /// without checks.
    /// </summary>
    public virtual void Add(TEDBConfigObject NewObject)
    {
      if (FOwnsObjects)
      {
        CheckMaximumObjects();
        CheckForDuplicateObject(NewObject);
        NewObject.Parent = this;
        if (SystemObject && !NewObject.SystemObject) NewObject.SystemObject = SystemObject;
        if (Temporary && !NewObject.Temporary) NewObject.Temporary = Temporary;
        AssignObjectID(NewObject);
        NewObject.Validate();
        NewObject.Position = FCount;
        AddObject(NewObject);
        if (!NewObject.SystemObject && !NewObject.Temporary) Modified = true;
      }
      else
      {
        AddObject(NewObject);
      }
      ObjectsChanged();
    }

    /// <summary>
    /// Same checks as Add, then a shift-insert. Example: inserting at 1 into 3 entries gives the
    /// new child Position 1, and ResetPositions(2) renumbers the two moved entries to 2 and 3.
    /// </summary>
    public virtual void Insert(int InsertPos, TEDBConfigObject NewObject)
    {
      if (FOwnsObjects)
      {
        CheckMaximumObjects();
        CheckForDuplicateObject(NewObject);
        NewObject.Parent = this;
        if (SystemObject && !NewObject.SystemObject) NewObject.SystemObject = SystemObject;
        if (Temporary && !NewObject.Temporary) NewObject.Temporary = Temporary;
        AssignObjectID(NewObject);
        NewObject.Validate();
        NewObject.Position = InsertPos;
        InsertObject(InsertPos, NewObject);
        ResetPositions(InsertPos + 1);
        if (!NewObject.SystemObject && !NewObject.Temporary) Modified = true;
      }
      else
      {
        InsertObject(InsertPos, NewObject);
      }
      ObjectsChanged();
    }

    /// <summary>
    /// Validates NewName first. In an owning collection it then looks for another child already
    /// using that name; the object being renamed is skipped, so keeping its own name passes. A
    /// reference-only collection only runs ValidateName.
    /// </summary>
    public virtual void CheckRename(TEDBConfigObject ObjectToRename, [System.Runtime.InteropServices.In] string NewName)
    {
      ValidateName(NewName);
      int i, stop;
      TEDBConfigObject duplicateObject;
      duplicateObject = null;
      if (FOwnsObjects)
      {
        int ix = 0;
        stop = FCount - 1;
        i = ix;
        if (i <= stop)
        {
          stop++;
          do
          {
            if (!object.Equals(FObjects[i], ObjectToRename) && edbstring.SameString(FObjects[i].Name, NewName))
            {
              duplicateObject = FObjects[i];
              break;
            }
            i++;
          }
          while (!(i == stop));
        }
      }
      if ((duplicateObject != null)) DuplicateObjectError(duplicateObject);
    }

    /// <summary>
    /// Removes the entry without freeing it, so the caller keeps the object. An owning collection
    /// renumbers from DeletePos and is marked Modified.
    /// </summary>
    public virtual void Delete(int DeletePos)
    {
      DeleteObject(DeletePos);
      if (FOwnsObjects)
      {
        ResetPositions(DeletePos);
        Modified = true;
      }
      ObjectsChanged();
    }

    /// <summary>
    /// An owning collection finds the slot from the object's stored Position, so that Position must
    /// match its index; the object is then flagged Removed. A reference-only collection searches
    /// from the end for the same reference and deletes only the first hit.
    /// </summary>
    public void Remove(TEDBConfigObject ObjectToRemove)
    {
      if (FOwnsObjects)
      {
        Delete(ObjectToRemove.Position);
        ObjectToRemove.Removed = true;
      }
      else
      {
        int i = FCount - 1;
        if (i >= 0)
        {
          do
          {
            {
              if (object.Equals(FObjects[i], ObjectToRemove))
              {
                Delete(i);
                break;
              }
            }
            i--;
          }
          while (!(i == -1));
        }
      }
    }

    /// <summary>
    /// Skips an empty collection. Sort leaves each child's Position as it was, since ResetPositions
    /// is not called here.
    /// </summary>
    public void Sort(TEDBConfigObjectsCompare CompareFunction)
    {
      if ((FCount > 0))
      {
        QuickSort(0, FCount - 1, CompareFunction);
      }
    }

    /// <summary>
    /// Resets the collection, then every child in index order.
    /// </summary>
    public override void Reset()
    {
      base.Reset();
      int stop = FCount - 1;
      int i = 0;
      int start = i;
      if (start <= stop)
      {
        stop++;
        do
        {
          {
            FObjects[i].Reset();
          }
          i++;
        }
        while (!(i == stop));
      }
    }

    /// <summary>
    /// Acts only when the source is also a collection. Setting Count goes through SetCount, which
    /// creates or frees owned children to match the source count. Owned children then copy the
    /// source child at the same index; reference-only collections copy the references.
    /// ObjectsChanged fires even for a non-collection source.
    /// </summary>
    public override void Assign(TEDBConfigObject FromObject, [System.Runtime.InteropServices.DefaultParameterValue(true)] bool CopyReferences)
    {
      if (FromObject is TEDBConfigObjects)
      {
        Count = (FromObject as TEDBConfigObjects).FCount;
        int i, stop;
        if (FOwnsObjects)
        {
          stop = FCount - 1;
          int start = 0;
          i = start;
          if (i <= stop)
          {
            stop++;
            do
            {
              {
                TEDBConfigObject store = FObjects[i];
                store.Assign((FromObject as TEDBConfigObjects).FObjects[i], CopyReferences);
              }
              i++;
            }
            while (!(i == stop));
          }
        }
        else
        {
          int ix = 0;
          stop = FCount - 1;
          i = ix;
          if (i <= stop)
          {
            stop++;
            do
            {
              FObjects[i] = (FromObject as TEDBConfigObjects).FObjects[i];
              i++;
            }
            while (!(i == stop));
          }
        }
      }
      ObjectsChanged();
    }

    /// <summary>
    /// Equal only when both are collections with the same count and matching entries in the same
    /// order. Owned entries are compared deeply with CompareID; reference-only entries must be the
    /// same references.
    /// </summary>
    public override bool Compare(TEDBConfigObject ObjectToCompare, [System.Runtime.InteropServices.DefaultParameterValue(true)] bool CompareID)
    {
      int i, stop;
      bool result;
      if (ObjectToCompare is TEDBConfigObjects)
      {
        if ((ObjectToCompare as TEDBConfigObjects).Count != FCount)
        {
          result = false;
        }
        else
        {
          result = true;
          if (FOwnsObjects)
          {
            int start = 0;
            stop = FCount - 1;
            i = start;
            if (i <= stop)
            {
              stop++;
              do
              {
                result = FObjects[i].Compare((ObjectToCompare as TEDBConfigObjects).FObjects[i], CompareID);
                if (!result) break;
                i++;
              }
              while (!(i == stop));
            }
          }
          else
          {
            int start = 0;
            stop = FCount - 1;
            i = start;
            if (i <= stop)
            {
              stop++;
              do
              {
                result = object.Equals(FObjects[i], (ObjectToCompare as TEDBConfigObjects).FObjects[i]);
                if (!result) break;
                i++;
              }
              while (!(i == stop));
            }
          }
        }
      }
      else
      {
        result = false;
      }
      return result;
    }

    /// <summary>
    /// Makes two passes because the count must precede the items. Example: 5 children with 2 system
    /// objects writes 3 and then those 3 children. System objects are never written, and a
    /// reference-only collection writes nothing.
    /// </summary>
    public override void Save(TEDBMemoryStream Stream, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool CRCOnly)
    {
      if (FOwnsObjects)
      {
        int i, stop;
        int itemsCount = 0;
        int start = 0;
        stop = FCount - 1;
        i = start;
        if (i <= stop)
        {
          stop++;
          do
          {
            if (!FObjects[i].SystemObject) itemsCount++;
            i++;
          }
          while (!(i == stop));
        }
        Stream.WriteInteger(itemsCount);
        if (itemsCount > 0)
        {
          int ix = 0;
          stop = FCount - 1;
          i = ix;
          if (i <= stop)
          {
            stop++;
            do
            {
              if (!FObjects[i].SystemObject) FObjects[i].Save(Stream, CRCOnly);
              i++;
            }
            while (!(i == stop));
          }
        }
      }
    }

    /// <summary>
    /// Reads the count that Save wrote. An empty owning collection creates that many children and
    /// loads them in order. Otherwise existing children are matched by ID so their instances are
    /// reused, and children the stream no longer contains are removed.
    /// </summary>
    public override void Load(TEDBMemoryStream Stream)
    {
      if (FOwnsObjects)
      {
        int i, j, last;
        int itemsCount = Stream.ReadInteger();
        if ((itemsCount > 0) && (FCount == 0))
        {
          AdjustCount(itemsCount);
          {
            int start = 0;
            int stop = FCount - 1;
            i = start;
            if (i <= stop)
            {
              stop++;
              do
              {
                TEDBConfigObject store = FObjects[i];
                store.Load(Stream);
                store.Position = i;
                i++;
              }
              while (!(i == stop));
            }
          }
        }
        else
        {
          // Items from the stream are placed after the last system child, since system children
          // are never saved.
          int firstPos = 0;
          {
            int stop = FCount - 1;
            int start = 0;
            i = start;
            if (i <= stop)
            {
              stop++;
              do
              {
                // Clearing Loaded marks every child as a candidate for removal until the stream
                // reaches it.
                FObjects[i].Loaded = false;
                if (FObjects[i].SystemObject) firstPos = i + 1;
                i++;
              }
              while (!(i == stop));
            }
          }
          i = 0;
          if (i < itemsCount)
          {
            do
            {
              int newID = PeekID(Stream);
              bool found = false;
              TEDBConfigObject newObject = null;
              // The search starts at the target slot because earlier slots already hold items
              // placed during this load. Example: existing IDs [1,2,3] and a stream of 3 then 1: 3
              // moves to slot 0, giving [3,1,2]; 1 is found in slot 1 and stays there; 2 is never
              // loaded and is swept out.
              int ix = firstPos + i;
              last = FCount - 1;
              j = ix;
              if (j <= last)
              {
                last++;
                do
                {
                  if (newID == FObjects[j].ID)
                  {
                    found = true;
                    newObject = FObjects[j];
                    DeleteObject(j);
                    break;
                  }
                  j++;
                }
                while (!(j == last));
              }
              // An ID with no existing match gets a fresh child from GetNewObject.
              if (!found) newObject = GetNewObject();
              newObject.Position = firstPos + i;
              InsertObject(firstPos + i, newObject);
              newObject.Load(Stream);
              i++;
            }
            while (!(i >= itemsCount));
          }
          // Walks backwards so DeleteObject's shifting does not skip entries. Config is told of
          // each removal before the child is taken out and freed.
          i = FCount - 1;
          if (i >= 0)
          {
            do
            {
              {
                if (!FObjects[i].Loaded && !FObjects[i].SystemObject)
                {
                  TEDBConfigObject removedObject = FObjects[i];
                  Config.DoObjectRemoved(removedObject);
                  DeleteObject(i);
                  {
                    object __o = removedObject;
                    edbcommon.FreeAndNil(ref __o);
                    removedObject = (__o as TEDBConfigObject);
                  }
                }
              }
              i--;
            }
            while (!(i == -1));
          }
        }
      }
      ObjectsChanged();
    }

    /// <summary>
    /// Validates the collection, rechecks the limit, then validates every owned child.
    /// </summary>
    public override void Validate()
    {
      base.Validate();
      if (FOwnsObjects)
      {
        CheckMaximumObjects();
        int stop = FCount - 1;
        int i = 0;
        int start = i;
        if (start <= stop)
        {
          stop++;
          do
          {
            {
              FObjects[i].Validate();
            }
            i++;
          }
          while (!(i == stop));
        }
      }
    }

    /// <summary>
    /// Compiles every child in index order.
    /// </summary>
    public override void Compile()
    {
      int stop = FCount - 1;
      int i = 0;
      int start = i;
      if (start <= stop)
      {
        stop++;
        do
        {
          {
            FObjects[i].Compile();
          }
          i++;
        }
        while (!(i == stop));
      }
    }

    public override void Decompile()
    {
      int stop = FCount - 1;
      int i = 0;
      int start = i;
      if (start <= stop)
      {
        stop++;
        do
        {
          {
            FObjects[i].Decompile();
          }
          i++;
        }
        while (!(i == stop));
      }
    }

    /// <summary>
    /// True as soon as any child reports the dependency; the remaining children are not asked.
    /// </summary>
    public override bool DependencyExists(TEDBConfigObject SourceObject, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool OrderedOnly)
    {
      int i, stop;
      bool result;
      result = false;
      int start = 0;
      stop = FCount - 1;
      i = start;
      if (i <= stop)
      {
        stop++;
        do
        {
          if (FObjects[i].DependencyExists(SourceObject, OrderedOnly))
          {
            result = true;
            break;
          }
          i++;
        }
        while (!(i == stop));
      }
      return result;
    }

    /// <summary>
    /// Separator placed between children's SQL: a comma followed by a carriage return and line
    /// feed.
    /// </summary>
    public virtual string GetCreateSQLSeparator()
    {
      string result;
      result = ",\r\n";
      return result;
    }

    /// <summary>
    /// Joins the non-empty SQL of non-hidden children with GetCreateSQLSeparator. For example,
    /// child results "A", "" and "B" give "A,\r\nB". No children yields an empty string.
    /// </summary>
    public override string GetCreateSQL([System.Runtime.InteropServices.DefaultParameterValue(true)] bool IncludeDependentObjects, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool DependentObjectsOnly, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool Restricted)
    {
      int i, stop;
      string result;
      result = "";
      int start = 0;
      stop = FCount - 1;
      i = start;
      if (i <= stop)
      {
        stop++;
        do
        {
          if (!FObjects[i].Hidden)
          {
            string tempString = FObjects[i].GetCreateSQL(IncludeDependentObjects, DependentObjectsOnly, Restricted);
            if (!string.IsNullOrEmpty(tempString))
            {
              if ((result != ""))
              {
                result += (GetCreateSQLSeparator() + tempString);
              }
              else
              {
                result = tempString;
              }
            }
          }
          i++;
        }
        while (!(i == stop));
      }
      return result;
    }

    /// <summary>
    /// Built the same way as GetCreateSQL and uses the same GetCreateSQLSeparator, so overriding
    /// that separator changes drop output too.
    /// </summary>
    public override string GetDropSQL([System.Runtime.InteropServices.DefaultParameterValue(true)] bool IncludeDependentObjects, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool DependentObjectsOnly)
    {
      int i, stop;
      string result;
      result = "";
      int start = 0;
      stop = FCount - 1;
      i = start;
      if (i <= stop)
      {
        stop++;
        do
        {
          if (!FObjects[i].Hidden)
          {
            string tempString = FObjects[i].GetDropSQL(IncludeDependentObjects, DependentObjectsOnly);
            if (!string.IsNullOrEmpty(tempString))
            {
              if ((result != ""))
              {
                result += (GetCreateSQLSeparator() + tempString);
              }
              else
              {
                result = tempString;
              }
            }
          }
          i++;
        }
        while (!(i == stop));
      }
      return result;
    }

    #endregion
  }
}
