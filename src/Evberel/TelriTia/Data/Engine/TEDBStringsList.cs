/*
 * Keeps an ordered list of strings in a backing array that SetCapacity sizes with BlockOffset and
 * the overridable expand count and only grows, until FreeStrings drops it. FCount marks how many
 * leading slots hold entries. The list can be read and written as comma text: each item is quoted
 * on output, and quoted or bare items are split on input. Entries can also be looked up as
 * name=value pairs through a linear search that uses the overridable CompareStrings. Add, Delete,
 * Clear and Assign report changes through the empty virtual StringsModified, and Save and Load
 * move the count and entries through a TEDBMemoryStream.
 */
namespace Evberel.TelriTia.Data.Engine
{
  using System;
  using Borland.Delphi;
  
  [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbstring")]
  public partial class TEDBStringsList : System.IDisposable
  {
    /// <summary>
    /// The static constructor creates the shared instance ut and forces TEDBStringsList's type
    /// initializer to run; sp builds a new list with the parameterless constructor.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.CLSCompliant(false)]
    public class cf : Borland.Delphi.g
    {
      public static TEDBStringsList.cf ut;
      static cf()
      {
        ut = new TEDBStringsList.cf() ;
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBStringsList).TypeHandle);
      }
      /// <summary>
      /// create a new instance of class, set FInstanceTypeHandle to instance type
      /// </summary>
      public cf()
      {
        FInstanceTypeHandle = typeof(TEDBStringsList).TypeHandle;
      }
      /// <summary>
      /// yield a new instance of TEDBStringsList class.
      /// </summary>
      public virtual object sp()
      {
        object result = new TEDBStringsList();

        return result;
      }
    }
    /// <summary>
    /// Parse state of SetCommaText: the text, its length and the 1-based position of the next item.
    /// </summary>
    internal struct l
    {
      public string Value;
      public int ValueLength;
      public int I;
    }

    /// <summary>
    /// Its length equals FCapacity, it is null before the first growth and after FreeStrings, and
    /// only slots 0 to FCount - 1 hold entries.
    /// </summary>
    internal string[] FStrings;
    
    internal int FCapacity;
    
    internal int FCount;
    
    protected internal bool Disposed_;
    
    internal void SetCapacity(int Value)
    {
      System.Int32 i;
      string[] NewStrings;
      // GetExpandCount (16 unless overridden) goes to BlockOffset with the request, and the array
      // is replaced only when the result exceeds FCapacity, so a smaller request never shrinks the
      // list or drops entries.
      Value = Units.edbcommon.BlockOffset(Value, GetExpandCount());
      if (Value > FCapacity)
      {
        NewStrings = new string[Value< 0 ? 0 : Value];
        if (Value > 0 && FStrings != null)
        {
          i = FStrings.Length;
          // Value exceeds FCapacity, which equals the old length, so this clamp keeps every old
          // slot.
          if (i > Value)
          {
            i = Value;
          }
          if (i > 0)
          {
            System.Array.Copy(FStrings, NewStrings, i);
          }
        }
        FStrings = NewStrings;
        FCapacity = Value;
      }
    }
    
    /// <summary>
    /// Releases every entry and the storage; the list is empty afterwards.
    /// </summary>
    internal void FreeStrings()
    {
      // StringsModified is not called here; Clear adds that call, while SetCommaText and Dispose
      // call this reset directly.
      FStrings = null;
      FCapacity = 0;
      FCount = 0;
    }
    
    internal string GetCommaText()
    {
      System.Int32 i;
      System.Int32 StopIndex;
      string result;
      if (FCount > 0)
      {
        // Each entry goes through QuotedString with '"', and the results are joined by ',' with no
        // spaces; a single entry gives its quoted form alone.
        result = Units.edbstring.QuotedString(FStrings[0],'"');
        StopIndex = FCount - 1;
        i = 1;
        if ( StopIndex >= i )
        {
          // StopIndex is raised one past the last index so the do-while ends after index FCount -
          // 1; every counting loop below uses the same pattern.
          StopIndex++;
          do
          {
            result = result + ',' + (Units.edbstring.QuotedString(FStrings[i],'"'));
            i++;
          }
          while (!( i == StopIndex ));
        }
      }
      else
      {
        result = "";
      }
      return result;
    }
    
    internal void SetCommaText([System.Runtime.InteropServices.In]string Value)
    {
      l R = default(l);
      R.Value = Value;
      // The list is emptied first, so a null or empty Value leaves it empty; each item is appended
      // with Add, which calls StringsModified once per item.
      FreeStrings();
      R.ValueLength = R.Value != null ? R.Value.Length : 0 ;
      R.I = 1;
      if (R.I <= R.ValueLength)
      {
        do
        {
          // Each call consumes one item and its trailing comma. For "a,b",c the first call
          // extracts a,b and leaves R.I at 7, the second extracts c. A trailing comma, as in a,
          // adds no extra entry, while a lone , adds one empty entry.
          Add(ExtractCommaItem(ref R));
        }
        while (!( R.I > R.ValueLength ));
      }
    }
    
    internal string GetName(System.Int32 Index)
    {
      // The array access is bounded by Capacity rather than Count, and an entry without '=' has an
      // empty name.
      string result = ParseName(FStrings[Index]);
      return result;
    }
    
    /// <summary>
    /// Returns the value of the first entry whose name CompareStrings matches. Null means no match,
    /// including on an empty list, while "" means a match with an empty value; for [x=1, y=2],
    /// GetValue("y") gives "2".
    /// </summary>
    internal string GetValue([System.Runtime.InteropServices.In]string Name)
    {
      System.Int32 i;
      System.Int32 StopIndex;
      string result = null;
      StopIndex = FCount - 1;
      i = 0;
      if ( StopIndex >= i )
      {
        StopIndex++;
        do
        {
          if (CompareStrings(ParseName(FStrings[i]), Name))
          {
            result = ParseValue(FStrings[i]);
            break;
          }
          else
          {
            i++;
          }
        }
        while (!( i == StopIndex ));
      }
      return result;
    }
    
    /// <summary>
    /// Only the first matching entry is rewritten, keeping the stored name's spelling rather than
    /// Name's; with no match nothing is added, and StringsModified is not called.
    /// </summary>
    internal void SetValue([System.Runtime.InteropServices.In]string Name, [System.Runtime.InteropServices.In]string Value)
    {
      System.Int32 i;
      System.Int32 StopIndex;
      StopIndex = FCount - 1;
      i = 0;
      if ( StopIndex >= i )
      {
        StopIndex++;
        do
        {
          if (CompareStrings(ParseName(FStrings[i]), Name))
          {
            FStrings[i] = ParseName(FStrings[i]) + '=' + (Value);
            break;
          }
          else
          {
            i++;
          }
        }
        while (!( i == StopIndex ));
      }
    }
    
    internal string GetText()
    {
      // Passing FCount limits the join to used slots, ignoring spare capacity.
      string result = Units.edbstring.StringsArrayToString(FStrings, FCount);
      return result;
    }
    
    /// <summary>
    /// current capacity of list
    /// </summary>
    protected internal System.Int32 Capacity
    {
      get
      {
        System.Int32 result = FCapacity;
        return result;
      }
      set
      {
        SetCapacity(value);
      }
    }
    
    /// <summary>
    /// override to change list expand behavior
    /// </summary>
    protected internal virtual System.Int32 GetExpandCount()
    {
      System.Int32 result = 16;
      return result;
    }
    
    /// <summary>
    /// Override when using non standard comparison
    /// </summary>
    protected internal virtual bool CompareStrings([System.Runtime.InteropServices.In]string Value1, [System.Runtime.InteropServices.In]string Value2)
    {
      // IndexOf, Remove, GetValue and SetValue all match through this, so an override changes all
      // of them.
      bool result = Units.edbstring.SameString(Value1, Value2);
      return result;
    }
    
    /// <summary>
    /// Override to use non standard separators
    /// </summary>
    protected internal virtual string GetCommaString([System.Runtime.InteropServices.In]string Value)
    {
      System.Int32 i;
      System.Boolean QuoteString;
      string result;
      result = Value;
      QuoteString = false;
      // A null or empty Value skips the loop and is returned unchanged, with no quotes added.
      i = result != null ? result.Length : 0 ;
      if (i >= 1)
      {
        // The scan runs from the last character to the first. At each '"' alp is called with "\""
        // and the 1-based position i. Any '"' or CommaTextChars member sets QuoteString, which
        // wraps the whole result in '"'.
        do
        {
          if (result[i - 1] == '"')
          {
            Borland.Delphi.Units.System.alp("\"", ref result, i);
            QuoteString = true;
          }
          else if (Units.edbstring.CommaTextChars.CharInSet(result[i - 1]))
          {
            QuoteString = true;
          }
          i--;
        }
        while (!( i == 0 ));
      }
      if (QuoteString)
      {
        result = '"' + result + '"';
      }
      return result;
    }
    
    /// <summary>
    /// Override if list uses specific names & value separators
    /// </summary>
    protected internal virtual string ParseName([System.Runtime.InteropServices.In]string Value)
    {
      System.Int32 AlPos;
      string result = "";
      // When StringPos gives no positive position, ParseName and ParseValue both return "", so
      // such an entry matches by name only if CompareStrings accepts an empty name.
      AlPos = Units.edbstring.StringPos("=", Value);
      if (AlPos > 0)
      {
        result = Borland.Delphi.Units.System.alh(Value, 1, AlPos - 1);
      }
      return result;
    }
    
    /// <summary>
    /// Override if list uses specific names & value separators
    /// </summary>
    protected internal virtual string ParseValue([System.Runtime.InteropServices.In]string Value)
    {
      System.Int32 AlPos;
      string result = "";
      AlPos = Units.edbstring.StringPos("=", Value);
      if (AlPos > 0)
      {
        result = Borland.Delphi.Units.System.alh(Value, AlPos + 1, Value != null ? Value.Length : 0 );
      }
      return result;
    }
    
    /// <summary>
    /// Override when list is modified, so sub-classes can react
    /// </summary>
    protected internal virtual void StringsModified()
    {
    }
    
    public virtual void Dispose()
    {
      // Disposed_ makes repeated calls do nothing.
      if (!Disposed_)
      {
        FreeStrings();
        Disposed_ = true;
      }
    }
    
    /// <summary>
    /// number of strings in list
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public System.Int32 Count
    {
      get
      {
        System.Int32 result = FCount;
        return result;
      }
    }
    
    [System.ComponentModel.Browsable(false)]
    public string[] Strings
    {
      // Returns the backing array itself: it may be null, its length is Capacity, and only indexes
      // below Count are entries; writes through it skip StringsModified.
      get
      {
        string[] result = FStrings;
        return result;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public string CommaText
    {
      get
      {
        string result = GetCommaText();
        return result;
      }
      [param: System.Runtime.InteropServices.In]
      set
      {
        SetCommaText(value);
      }
    }
    
    /// <summary>
    /// The indexer, exposed under the name Names, returns only the name part of the entry at Index,
    /// not the whole entry.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Names")]
    [System.ComponentModel.Browsable(false)]
    public string this[int Index]
    {
      get
      {
        string result = GetName(Index);
        return result;
      }
    }
    
    
    
    [System.Runtime.CompilerServices.SpecialName]
    public string get_Values([System.Runtime.InteropServices.In]string Name)
    {
      string result = GetValue(Name);
      return result;
    }
    
    [System.Runtime.CompilerServices.SpecialName]
    public void set_Values([System.Runtime.InteropServices.In]string Name, [System.Runtime.InteropServices.In]string Value)
    {
      SetValue(Name, Value);
    }
    
    /// <summary>
    /// The part after '=' of the entry at Index ('' when the entry has no '=').
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public string get_ValueFromIndex(System.Int32 Index)
    {
      string result = ParseValue(FStrings[Index]);
      return result;
    }
    
    /// <summary>
    /// Strings joined into a single standard string
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public string Text
    {
      get
      {
        string result = GetText();
        return result;
      }
    }
    
    /// <summary>
    /// FCount is raised first so SetCapacity grows the array before slot FCount - 1 is written; a
    /// null Value passes a length of 0 to alh.
    /// </summary>
    public void Add([System.Runtime.InteropServices.In]string Value)
    {
      FCount++;
      SetCapacity(FCount);
      FStrings[FCount - 1] = Borland.Delphi.Units.System.alh(Value, 1, Value != null ? Value.Length : 0 );
      StringsModified();
    }
    
    /// <summary>
    /// Entries after Index move down one slot, the old last slot becomes "", and FCount drops while
    /// Capacity stays. For [a,b,c], Delete(0) gives [b,c] with slot 2 set to ""; deleting the last
    /// index skips the copy.
    /// </summary>
    public unsafe void Delete(System.Int32 Index)
    {
      string tempVar_4;
      if (Index < FCount - 1)
      {
        System.Array.Copy(FStrings, Index + 1, FStrings, Index, FCount - (Index + 1));
      }
      if ((tempVar_4 = FStrings[FCount - 1]) == null)
      {
        tempVar_4 = string.Empty;
      }
      // Length is never negative, so Substring(0, 0) always runs and the slot ends as an empty
      // string, whether it held null or text.
      if (0 > tempVar_4.Length)
      {
        tempVar_4 = tempVar_4.PadRight(0);
      }
      else
      {
        tempVar_4 = tempVar_4.Substring(0, 0);
      }
      FStrings[FCount - 1] = tempVar_4;
      FCount--;
      StringsModified();
    }
    
    /// <summary>
    /// Only the first entry CompareStrings matches is deleted; the result says whether one was
    /// found.
    /// </summary>
    public bool Remove([System.Runtime.InteropServices.In]string Value)
    {
      System.Int32 i;
      System.Boolean Result;
      Result = false;
      i = IndexOf(Value);
      if (i != - 1)
      {
        Delete(i);
        Result = true;
      }
      return Result;
    }
    
    public System.Int32 IndexOf([System.Runtime.InteropServices.In]string Value)
    {
      System.Int32 i;
      System.Int32 StopIndex;
      System.Int32 Result;
      // -1 is kept when nothing matches, including on an empty list; otherwise the lowest matching
      // index is returned.
      Result = - 1;
      StopIndex = FCount - 1;
      i = 0;
      if ( StopIndex >= i )
      {
        StopIndex++;
        do
        {
          if (CompareStrings(FStrings[i], Value))
          {
            Result = i;
            break;
          }
          else
          {
            i++;
          }
        }
        while (!( i == StopIndex ));
      }
      return Result;
    }
    
    public void Clear()
    {
      FreeStrings();
      StringsModified();
    }
    
    public void Assign(TEDBStringsList Source)
    {
      System.Int32 i;
      System.Int32 StopIndex;
      // StringsModified runs for this Clear, for each Add below and once more at the end.
      Clear();
      SetCapacity(Source.Capacity);
      StopIndex = Source.Count - 1;
      i = 0;
      if ( StopIndex >= i )
      {
        StopIndex++;
        do
        {
          Add(Source.Strings[i]);
          i++;
        }
        while (!( i == StopIndex ));
      }
      StringsModified();
    }
    
    public void Save(TEDBMemoryStream Stream)
    {
      System.Int32 i;
      System.Int32 StopIndex;
      // The layout is the count, then the first Count entries in order; Load reads it back in the
      // same order.
      Stream.WriteInteger(FCount);
      StopIndex = FCount - 1;
      i = 0;
      if ( StopIndex >= i )
      {
        StopIndex++;
        do
        {
          Stream.WriteString(FStrings[i], 0, false);
          i++;
        }
        while (!( i == StopIndex ));
      }
    }
    
    public void Load(TEDBMemoryStream Stream)
    {
      System.Int32 i;
      System.Int32 StopIndex;
      // The count is read before SetCapacity so the array can hold it. Old entries are not cleared
      // first: slots are overwritten in place, capacity never shrinks, and StringsModified is not
      // called.
      FCount = Stream.ReadInteger();
      SetCapacity(FCount);
      StopIndex = FCount - 1;
      i = 0;
      if ( StopIndex >= i )
      {
        StopIndex++;
        do
        {
          Stream.ReadString(ref FStrings[i], false);
          i++;
        }
        while (!( i == StopIndex ));
      }
    }
    
    public void Free()
    {
    // Forwards to TObjectHelper.Free; ClassType below forwards to TObjectHelper in the same way.
    Borland.Delphi.TObjectHelper.Free(this);;
    }
    
    [return:Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
    public Borland.Delphi.g ClassType()
    {
      return Borland.Delphi.TObjectHelper.ClassType(this);
    }
    
    /// <summary>
    /// This and each static helper below take a cf reference as Self and forward to the matching
    /// TObjectHelper method.
    /// </summary>
    [Borland.Delphi.TMethod(4u)]
    public static string ClassName(TEDBStringsList.cf Self)
    {
      return Borland.Delphi.TObjectHelper.ClassName(Self);
    }
    
    [Borland.Delphi.TMethod(4u)]
    public static bool ClassNameIs(TEDBStringsList.cf Self, [System.Runtime.InteropServices.In]string Name)
    {
      return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
    }
    
    [Borland.Delphi.TMethod(4u)]
    [return:Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
    public static g ClassParent(TEDBStringsList.cf Self)
    {
      return Borland.Delphi.TObjectHelper.ClassParent(Self);
    }
    
    [Borland.Delphi.TMethod(4u)]
    public static System.Type ClassInfo(TEDBStringsList.cf Self)
    {
      return Borland.Delphi.TObjectHelper.ClassInfo(Self);
    }
    
    [Borland.Delphi.TMethod(4u)]
    public static bool InheritsFrom(TEDBStringsList.cf Self, Borland.Delphi.g AClass)
    {
      return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
    }
    
    [Borland.Delphi.TMethod(4u)]
    public static System.Reflection.MemberInfo MethodAddress(TEDBStringsList.cf Self, [System.Runtime.InteropServices.In]string AName)
    {
      return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
    }
    
    [Borland.Delphi.TMethod(4u)]
    public static string MethodName(TEDBStringsList.cf Self, System.Reflection.MemberInfo ACode)
    {
      return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
    }
    
    public object FieldAddress([System.Runtime.InteropServices.In]string AName)
    {
      return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
    }
    
    public void Dispatch(ref object Message)
    {
      Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
    }
    static TEDBStringsList()
    {
      // Forces the Units.edbstring type initializer to run, since the list calls its static
      // members such as QuotedString, SameString and CommaTextChars.
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.edbstring).TypeHandle);
    }
    public TEDBStringsList()
    {
    }
    /// <summary>
    /// Reads one item starting at R.I and leaves R.I at the start of the next. A quoted item runs
    /// to the next single '"', keeping commas, and a bare item runs to the next ','. Either way the
    /// result then goes through ConvertQuotes.
    /// </summary>
    private static string ExtractCommaItem(ref l R)
    {
      string result = "";
      if (R.Value[R.I - 1] == '"')
      {
        R.I = R.I + 1;
        if (R.I <= R.ValueLength)
        {
          do
          {
            if (R.Value[R.I - 1] == '"')
            {
              R.I = R.I + 1;
              // A doubled quote adds one '"' and continues, while a single one ends the item; for
              // "x""y" the result is x"y.
              if ( R.I <= R.ValueLength && R.Value[R.I - 1] == '"' )
              {
                result += new String(R.Value[R.I - 1],1);
                R.I = R.I + 1;
              }
              else
              {
                break;
              }
            }
            else
            {
              result += new String(R.Value[R.I - 1],1);
              R.I = R.I + 1;
            }
          }
          while (!( R.I > R.ValueLength ));
        }
        // Only a comma directly after the closing quote is skipped; any other character stays at
        // R.I and starts the next item, so "a"b,c yields a, b and c.
        if ( R.I <= R.ValueLength && R.Value[R.I - 1] == ',' )
        {
          R.I = R.I + 1;
        }
      }
      else
      {
        while (R.I <= R.ValueLength && R.Value[R.I - 1] != ',')
        {
          result += new String(R.Value[R.I - 1],1);
          R.I = R.I + 1;
        }
        if (R.I <= R.ValueLength)
        {
          R.I = R.I + 1;
        }
      }
      result = Units.edbstring.ConvertQuotes('"', result);
      return result;
    }
  }
}
