/*
 * Tokenizes JSON text for a caller that reads it one token at a time. Initialize loads the text
 * and reads the first token. Each NextToken skips blanks, then dispatches on the next character to
 * the string, number or symbol scanner, or takes that single character as the token. FPos, FStart
 * and FEnd are 1-based positions in FText, and FStart and FEnd are 0 when there is no token. The
 * Check, Skip and ErrorIfNot methods test, consume or demand the current token, and every error is
 * raised through ParseError.
 */
namespace Evberel.TelriTia.Data.Engine {
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbstring")]
public class TEDBJSONParser {
  internal string FText;
  internal int FTextLength;
  internal int FPos;
  internal int FStart;
  internal int FEnd;
  /// <summary>
  /// Kind of the current token: '\x0' when none is left, '\x1' symbol, '\x2' string, '\x3' integer,
  /// '\x4' float, and otherwise the punctuation character itself, such as '{' or ','.
  /// </summary>
  internal char FToken;

/// <summary>
/// A CR LF pair is passed over as a single step of two positions; every other character moves one
/// position.
/// </summary>
internal void IncPos()
{
  char LChar = this.FText[(this.FPos-1)];
  if (LChar =='\n')
    this.FPos += 1;
  else
    if (LChar =='\r')
    {
      this.FPos += 1;
      if ((this.FPos <= this.FTextLength) && (this.FText[(this.FPos-1)] =='\n'))
        this.FPos += 1;
    }
    else
      this.FPos += 1;
}

/// <summary>
/// Any character at or below a space counts as a blank, so tabs, line breaks and other control
/// characters are skipped.
/// </summary>
internal void SkipBlanks()
{
  while (this.FPos <= this.FTextLength && this.FText[(this.FPos-1)] <=' ')
    IncPos();
}

/// <summary>
/// For a string token the quotes are dropped before unescaping: a token spanning positions 5 to 8
/// passes start 6 and count 2. Other kinds return the inclusive span from FStart to FEnd, and no
/// token gives an empty string.
/// </summary>
internal string GetTokenString()
{
  string Result = null;
  if ((this.FStart !=0) && (this.FEnd !=0))
  {
    if (this.FToken =='\x2')
      Result =  Evberel.TelriTia.Data.Engine.Units.edbstring.UnEscapeJSON(Borland.Delphi.Units.System.atb(this.FText,this.FStart+1,this.FEnd-(this.FStart+1)));
    else
      Result =  Borland.Delphi.Units.System.atb(this.FText,this.FStart,(this.FEnd-this.FStart)+1);
  }
  else
    Result  = "";
  return Result;
}

internal string GetTokenLiteral()
{
  string Result = null;
  if ((this.FStart !=0) && (this.FEnd !=0))
    Result =  Borland.Delphi.Units.System.atb(this.FText,this.FStart,(this.FEnd-this.FStart)+1);
  else
    Result  = "";
  return Result;
}

/// <summary>
/// A quote directly preceded by a backslash is kept as part of the string. The next quote closes it
/// and leaves FPos just past it. The error offset is FStart - 1, the 0-based position of the
/// opening quote.
/// </summary>
internal void ParseString()
{
  this.FStart = this.FPos;
  this.FEnd = 0;
  this.FPos += 1;
  // The loop runs through the last character, so a closing quote in the final position of the text
  // is matched. A string with no closing quote is reported as unterminated.
  while (this.FPos <= this.FTextLength)
  {
    if (this.FText[(this.FPos-1)] =='"')
      if (this.FText[((this.FPos-1)-1)] !='\\')
      {
        this.FEnd = this.FPos;
        this.FPos += 1;
        break;
      }
      else
        this.FPos += 1;
    else
      this.FPos += 1;
  }
  this.FToken = '\x2';
  if (this.FEnd ==0)
    ParseError("Unterminated string at "+Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString((this.FStart-1)));
}

/// <summary>
/// FEnd moves to the last digit consumed; with no digits it keeps its earlier value.
/// </summary>
internal void ParseDigits()
{
  while (this.FPos <= this.FTextLength)
    if ((this.FText[(this.FPos-1)] >='0') && (this.FText[(this.FPos-1)] <='9'))
    {
      this.FEnd = this.FPos;
      this.FPos += 1;
    }
    else
      break;
}

internal bool ParseChar(char Value)
{
  bool Result;
  // This uses the same bound as the other scanners, so a match on the final character of
  // the text is accepted.
  if ((this.FPos <= this.FTextLength) && (this.FText[(this.FPos-1)] ==Value))
  {
    // FEnd moves only on a match, so a failed probe such as ParseChar('.') leaves the token end at
    // the last digit.
    Result = true;
    this.FEnd = this.FPos;
    this.FPos += 1;
  }
  else
    Result = false;
  return Result;
}

/// <summary>
/// Example: "-12.5e3" spans all seven characters as a float, while "12" is an integer. An exponent
/// is looked for only after a decimal point, and no sign is read after it. So "12e3" gives the
/// integer 12, then the symbol e. If the text ends right after the minus, FToken stays '\x0'.
/// </summary>
internal void ParseNumber()
{
  this.FStart = this.FPos;
  this.FEnd = 0;
  ParseChar('-');
  if (this.FPos <= this.FTextLength)
  {
    ParseDigits();
    this.FToken = '\x3';
    if (ParseChar('.'))
    {
      ParseDigits();
      this.FToken = '\x4';
      if (ParseChar('e') || ParseChar('E'))
        ParseDigits();
    }
  }
  if (this.FEnd ==0)
    this.FEnd = this.FPos-1;
}

internal void ParseAlphaChars()
{
  while (this.FPos <= this.FTextLength)
    if (((this.FText[(this.FPos-1)] >='A') && (this.FText[(this.FPos-1)] <='Z')) || ((this.FText[(this.FPos-1)] >='a') && (this.FText[(this.FPos-1)] <='z')))
    {
      this.FEnd = this.FPos;
      this.FPos += 1;
    }
    else
      break;
}

/// <summary>
/// Only letters are consumed, so true, false and null come back as symbols and can be matched with
/// CheckSymbol.
/// </summary>
internal void ParseSymbol()
{
  this.FStart = this.FPos;
  this.FEnd = 0;
  this.FToken = '\x1';
  ParseAlphaChars();
}

/// <summary>
/// Virtual, so a subclass can change how errors are raised. The base version formats Msg into its
/// message and throws EEDBException.
/// </summary>
protected internal virtual void ParseError([In] string Msg)
{
  string LFormat = "JSON parse error (%s)";
  string[] LArgs = new string[1];
  LArgs[0] = Msg;
  throw new EEDBException(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString(LFormat,LArgs));
}

[Browsable(false)]  
public char Token
  { get {
      return this.FToken; }
  }

[Browsable(false)]  
public string TokenString
  { get {
      return this.GetTokenString(); }
  }

[Browsable(false)]  
public string TokenLiteral
  { get {
      return this.GetTokenLiteral(); }
  }

/// <summary>
/// A null text counts as length 0 and yields token '\x0' at once. When this returns, the first
/// token has already been read.
/// </summary>
public void Initialize([In] string TextToParse)
{
  this.FText = TextToParse;
  this.FTextLength = (this.FText != null) ? this.FText.Length : 0;
  this.FToken = '\x0';
  this.FPos = 1;
  this.FStart = 0;
  this.FEnd = 0;
  this.NextToken();
}

/// <summary>
/// At the end of the text, Token is '\x0' and FStart and FEnd are 0, which ExpectedTokenError
/// reports as "Missing". A one-character token gets FStart equal to FEnd.
/// </summary>
public void NextToken()
{
  {
    this.FToken = '\x0';
    this.FStart = 0;
    this.FEnd = 0;
    if (this.FPos <= this.FTextLength)
    {
      this.SkipBlanks();
      if (this.FPos <= this.FTextLength)
        if (this.FText[(this.FPos-1)] =='"')
          this.ParseString();
        else
          if (((this.FText[(this.FPos-1)] =='-')) || (((this.FText[(this.FPos-1)] >='0') && (this.FText[(this.FPos-
            1)] <='9'))))
            this.ParseNumber();
          else
            if (((this.FText[(this.FPos-1)] >='A') && (this.FText[(this.FPos-1)] <='Z')) || ((this.FText[(this.FPos-
              1)] >='a') && (this.FText[(this.FPos-1)] <='z')))
              this.ParseSymbol();
            else
            {
              this.FStart = this.FPos;
              this.FEnd = this.FPos;
              this.FToken = this.FText[(this.FPos-1)];
              this.FPos++;
            }
    }
  }
}

public bool CheckToken(char Value)
{
  return (this.FToken ==Value);
}

/// <summary>
/// Only string tokens can match, and the comparison uses the unescaped text without its quotes.
/// </summary>
public bool CheckString([In] string Value)
{
  return ((this.FToken =='\x2') && Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(this.TokenString,Value));
}

public bool CheckSymbol([In] string Value)
{
  return ((this.FToken =='\x1') && Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(this.TokenString,Value));
}

/// <summary>
/// Codes '\x1' to '\x4' are named by kind, and any other code is shown quoted. The message gives
/// the literal found and its 0-based offset, FStart - 1.
/// </summary>
public void ExpectedTokenError(char Value)
{
  string LText = null;
  switch (Value) {
    case '\x1': LText = "Symbol"; break;
    case '\x2': LText = "String"; break;
    case '\x3': LText = "Integer"; break;
    case '\x4': LText = "Float"; break;
    default: LText = "\""+Borland.Delphi.Units.System.atn(Value)+"\""; break;
  }
  if ((this.FStart ==0) || (this.FEnd ==0))
    this.ParseError("Missing "+LText);
  else
    this.ParseError("Expected "+LText+", instead found "+this.TokenLiteral+" at "+Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString((this.FStart-1)));
}

public void ExpectedError([In] string Value)
{
  string LText = "\""+Value+"\"";
  if ((this.FStart ==0) || (this.FEnd ==0))
    this.ParseError("Missing "+LText);
  else
    this.ParseError("Expected "+LText+", instead found "+this.TokenLiteral+" at "+Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString((this.FStart-1)));
}

/// <summary>
/// Throws when the current token is not of kind Value; the position does not advance.
/// </summary>
public void ErrorIfNotToken(char Value)
{
  if (! this.CheckToken(Value))
    this.ExpectedTokenError(Value);
}

public void ErrorIfNotString([In] string Value)
{
  if (! this.CheckString(Value))
    this.ExpectedError(Value);
}

public void ErrorIfNotSymbol([In] string Value)
{
  if (! this.CheckSymbol(Value))
    this.ExpectedError(Value);
}

/// <summary>
/// The Skip methods advance only on a match and report whether they did, which suits optional
/// tokens. The ErrorIfNotSkip methods instead require the token and then advance past it.
/// </summary>
public bool SkipToken(char Value)
{
  {
    bool Result = false;
    if (this.CheckToken(Value))
    {
      Result = true;
      this.NextToken();
    }
    return Result;
  }
}

public bool SkipString([In] string Value)
{
  {
    bool Result = false;
    if (this.CheckString(Value))
    {
      Result = true;
      this.NextToken();
    }
    return Result;
  }
}

public bool SkipSymbol([In] string Value)
{
  {
    bool Result = false;
    if (this.CheckSymbol(Value))
    {
      Result = true;
      this.NextToken();
    }
    return Result;
  }
}

public void ErrorIfNotSkipToken(char Value)
{
  {
    this.ErrorIfNotToken(Value);
    this.NextToken();
  }
}

public void ErrorIfNotSkipString([In] string Value)
{
  {
    this.ErrorIfNotString(Value);
    this.NextToken();
  }
}

public void ErrorIfNotSkipSymbol([In] string Value)
{
  {
    this.ErrorIfNotSymbol(Value);
    this.NextToken();
  }
}

public void Free()
{
  Borland.Delphi.TObjectHelper.Free(this);
}

[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
public Borland.Delphi.g ClassType()
{
  return Borland.Delphi.TObjectHelper.ClassType(this);
}

[Borland.Delphi.TMethodAttribute(4u)]  
public static string ClassName(TEDBJSONParser.TClassTEDBJSONParser Self)
{
  return Borland.Delphi.TObjectHelper.ClassName(Self);
}

[Borland.Delphi.TMethodAttribute(4u)]  
public static bool ClassNameIs(TEDBJSONParser.TClassTEDBJSONParser Self, [In] string Name)
{
  return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
}

[Borland.Delphi.TMethodAttribute(4u)]  
[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
public static Borland.Delphi.g ClassParent(TEDBJSONParser.TClassTEDBJSONParser Self)
{
  return Borland.Delphi.TObjectHelper.ClassParent(Self);
}

[Borland.Delphi.TMethodAttribute(4u)]  
public static Type ClassInfo(TEDBJSONParser.TClassTEDBJSONParser Self)
{
  return Borland.Delphi.TObjectHelper.ClassInfo(Self);
}

[Borland.Delphi.TMethodAttribute(4u)]  
public static bool InheritsFrom(TEDBJSONParser.TClassTEDBJSONParser Self, Borland.Delphi.g AClass)
{
  return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
}

[Borland.Delphi.TMethodAttribute(4u)]  
public static System.Reflection.MemberInfo MethodAddress(TEDBJSONParser.TClassTEDBJSONParser Self, [In] string AName)
{
  return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
}

[Borland.Delphi.TMethodAttribute(4u)]  
public static string MethodName(TEDBJSONParser.TClassTEDBJSONParser Self, System.Reflection.MemberInfo ACode)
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

static TEDBJSONParser()
{
  RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbstring).TypeHandle);
}

[CLSCompliant(false)]  
[ComVisible(false)]  
public class TClassTEDBJSONParser : Borland.Delphi.g 
{
  public static TEDBJSONParser.TClassTEDBJSONParser Instance;
  public TClassTEDBJSONParser()
  {
    FInstanceTypeHandle = typeof(TEDBJSONParser).TypeHandle;
  }

  static TClassTEDBJSONParser()
  {
    Instance = new TEDBJSONParser.TClassTEDBJSONParser();
    RuntimeHelpers.RunClassConstructor(typeof(TEDBJSONParser).TypeHandle);
  }

  public virtual object Create()
  {
    return new TEDBJSONParser();
  }

}

} }
