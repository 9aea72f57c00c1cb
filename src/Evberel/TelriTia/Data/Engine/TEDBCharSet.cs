/*
 * Keeps a set of characters as bits in a TEDBBitmap, where character code v occupies bit v + 1,
 * and rebuilds the set as a string on demand. Adding a character grows the bitmap when needed. A
 * membership test for a code at or beyond the bitmap's BitCount returns false. Dispose frees the
 * bitmap once, so later calls do nothing.
 */
using System;
using System.ComponentModel;
using System.Text;
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
  [TUnitName("Evberel.TelriTia.Data.Engine.edbstring")]
  public class TEDBCharSet : IDisposable
  {
    /// <summary>
    /// Starts with 256 bits; AddChar and AddCharRange may raise BitCount, but nothing here lowers
    /// it.
    /// </summary>
    TEDBBitmap FBitmap;
    protected internal bool Disposed_;

    String GetAsString()
    {
      String Result = default(String);
      {
        int Bit;
        StringBuilder s = new StringBuilder();
        try
        {
          Bit = 0;
          // Bit starts at 0 and NextBitSet moves it to each set bit in turn; subtracting one
          // undoes the +1 offset, so bit 98 yields 'a'.
          while (FBitmap.NextBitSet(ref Bit))
            s.Append((char)(Bit - 1));
          Result = s.ToString();
        }
        finally
        {
          Object Object_s = s;
          edbcommon.FreeAndNil(ref Object_s);
          s = Object_s as StringBuilder;
        }
      }
      return Result;
    }
    
    #region Construction and Destruction

    public TEDBCharSet() : base()
    {
      FBitmap = new TEDBBitmap();
      FBitmap.BitCount = 256;
    }

    #region IDisposable Members

    public virtual void Dispose()
    {
      if (!Disposed_)
      {
        {
          Object Object_FBitmap = FBitmap;
          edbcommon.FreeAndNil(ref Object_FBitmap);
          FBitmap = Object_FBitmap as TEDBBitmap;
        }
        
        Disposed_ = true;
      }
    }
    #endregion

    #endregion

    [Browsable(false)]
    public String AsString { get { return GetAsString();  } }

    public void AddChar(char Value)
    {
      TEDBBitmap LBitmap = FBitmap;
      // BitCount must cover Value + 1 before SetBit; for 'a' (97) it becomes Max(256, 98), so it
      // stays 256.
      LBitmap.BitCount = edbmath.Max(LBitmap.BitCount, Value + 1);
      LBitmap.SetBit(Value + 1);
    }
    
    public void AddCharRange(char FromValue, char ToValue)
    {
      int I, HighBitNumber;
      TEDBBitmap LBitmap = FBitmap;
      LBitmap.BitCount = edbmath.Max(LBitmap.BitCount, ToValue + 1);
      I = FromValue + 1;
      // Both ends are included: AddCharRange('a','c') sets bits 98, 99 and 100, and if FromValue
      // is above ToValue nothing is set.
      for (HighBitNumber = ToValue + 1; I <= HighBitNumber; (I)++)
        LBitmap.SetBit(I);
    }
    
    public void RemoveChar(char Value)
    {
      TEDBBitmap LBitmap = FBitmap;
      LBitmap.ClearBit(Value + 1);
    }
    
    public bool CharInSet(AnsiChar Value)
    {
      bool Result;
      // The byte cast keeps the tested code within 0..255.
      if ((byte)Value < FBitmap.BitCount)
        Result = FBitmap.BitSet((byte)Value + 1);
      else
        Result = false;
      return Result;
    }
    
    public bool CharInSet(char Value)
    {
      bool Result;
      if (Value < FBitmap.BitCount)
        Result = FBitmap.BitSet(Value + 1);
      else
        Result = false;
      return Result;
    }
  }
}
