/*
 * Holds one node of a tree of expression tokens: its kind and operator, a type description (data
 * type, subtype, length, scale and a collation value that carries locale flags), optimizer
 * bookkeeping, source position, naming fields, a value, and links to a left child, a right child
 * and a growable list of argument tokens. Attaching a child or argument through the setters and
 * the argument methods also points that token's UpperToken back at this node, so the tree can be
 * walked both ways. Type setters skip unchanged values and hand several type fields by reference
 * to type helper routines, so changing one can adjust the others. Assign copies one node onto
 * another and can share or drop its children, Compare tests two nodes field by field without
 * descending into them, and MemorySize adds up the strings, value and owned subtree.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{
    /// <summary>
    /// Expression tree node with Delphi-style object helpers; a node owns its FValue, which Dispose
    /// frees, but Dispose does not touch the left, right or argument tokens.
    /// </summary>
    [TUnitName("Evberel.TelriTia.Data.Engine.edbexpr")]
    public class TEDBExprToken : IDisposable
    {
        /// <summary>
        /// Text of the token; GetNullConstant matches it against "NULL", and Compare checks it for
        /// constant tokens when IncludeConstant is true.
        /// </summary>
        internal string FTokenConstant;
        internal TEDBTokenType FTokenType;
        internal TEDBTokenOperator FTokenOperator;
        internal int FTokenID;
        internal int FDataType;
        internal int FSubType;
        internal int FLength;
        internal int FScale;
        /// <summary>
        /// Collation value whose flags 20 to 23 are read and changed by the IgnoreCase,
        /// IgnoreAccent, IgnoreKana and IgnoreWidth accessors; the type helpers may also rewrite it
        /// when data type or subtype change.
        /// </summary>
        internal int FCollation;
        internal int FPartialLength;
        internal int FOptimizeType;
        internal int FLastOptimizeType;
        internal int FOptimizeCount;
        internal long FOptimizeCost;
        internal string FOptimizeName;
        internal string FOptimizeHintName;
        internal int FOptimizeNumber;
        internal bool FOptimizeWhere;
        internal TEDBExprToken FOptimizeWhereSource;
        internal int FLevel;
        internal bool FParentheses;
        internal int FLine;
        internal int FCol;
        internal int FExprPos;
        internal bool FBreakpoint;
        internal string FDatabaseName;
        internal bool FDatabaseOpen;
        internal string FSourceName;
        /// <summary>
        /// Source and target links are plain references: Assign copies them as they are, and
        /// GetMemorySize does not follow them.
        /// </summary>
        internal TEDBExprToken FSourceToken;
        internal TEDBExprToken FTargetToken;
        internal string FName;
        internal string FOriginName;
        internal int FID;
        internal string FCorrelationName;
        internal string FCorrelationDescription;
        internal int FPosition;
        internal bool FHidden;
        /// <summary>
        /// Parent link, set on a child by SetLeftToken, SetRightToken, AddArgument, InsertArgument
        /// and SetArgument; GetMemorySize never follows it, so a child pointing back at its parent
        /// does not cause endless recursion.
        /// </summary>
        internal TEDBExprToken FUpperToken;
        internal TEDBExprToken FLeftToken;
        internal TEDBExprToken FRightToken;
        /// <summary>
        /// Count of argument slots in use; FArgumentTokensCapacity is the allocated length, and the
        /// argument methods keep the count no larger than that length.
        /// </summary>
        internal int FNumArguments;
        internal int FArgumentTokensCapacity;
        internal TEDBExprToken[] FArgumentTokens;
        /// <summary>
        /// Value owned by this token: Dispose frees it, and GetMemorySize counts it only when it is
        /// a TEDBContainedValue.
        /// </summary>
        internal TEDBValue FValue;
        internal object FFilterObject;
        /// <summary>
        /// Token most recently copied from by Assign; there is no public setter, so Assign is the
        /// only place it changes.
        /// </summary>
        internal TEDBExprToken FAssignedToken;
        /// <summary>
        /// Set by Dispose so that a second call does not free FValue again.
        /// </summary>
        protected internal bool Disposed_;

        /// <summary>
        /// Passes the new data type to AssignDataType together with references to subtype, length,
        /// scale and collation, so a data type change can reset those fields as well; an equal
        /// value skips the call entirely.
        /// </summary>
        internal void SetDataType(int Value)
        {
            if (Value != FDataType)
            {
                // Receives an output of the helper that this token does not store.
                int unused = default(int);
                Evberel.TelriTia.Data.Engine.Units.edbtypefunc.AssignDataType(1, Value,
                                                                               ref FDataType, ref FSubType, ref FLength,
                                                                               ref unused, ref FScale, ref FCollation);
            }
        }

        /// <summary>
        /// Same pattern as SetDataType, but the current FDataType is passed in so the helper can
        /// check the subtype against it and adjust length, scale and collation.
        /// </summary>
        internal void SetSubType(int Value)
        {
            if (Value != FSubType)
            {
                int unused = default(int);
                Evberel.TelriTia.Data.Engine.Units.edbtypefunc.AssignSubType(1, FDataType, Value, ref FSubType,
                                                                              ref FLength, ref unused, ref FScale, ref FCollation);
            }
        }

        /// <summary>
        /// Length is checked against the current data type and subtype; only FLength and a
        /// discarded output are written back.
        /// </summary>
        internal void SetLength(int Value)
        {
            if (Value != FLength)
            {
                int unused = default(int);
                Evberel.TelriTia.Data.Engine.Units.edbtypefunc.AssignLength(1, FDataType, FSubType, Value, ref FLength,
                                                                             ref unused, false);
            }
        }

        /// <summary>
        /// Only FScale is passed by reference here, so a scale change never alters the other type
        /// fields.
        /// </summary>
        internal void SetScale(int Value)
        {
            if (Value != FScale)
            {
                Evberel.TelriTia.Data.Engine.Units.edbtypefunc.AssignScale(FDataType, FSubType, Value, ref FScale);
            }
        }

        /// <summary>
        /// Reads locale flag 20 of FCollation; the four Ignore pairs use flags 20, 21, 22 and 23 of
        /// the same value, so changing one leaves the other three as they were.
        /// </summary>
        internal bool GetIgnoreCase()
        {
            bool result = default(bool);
            result = Evberel.TelriTia.Data.Engine.Units.edbenv.GetLocaleFlag(FCollation, 20);
            return result;
        }

        /// <summary>
        /// Sets or clears flag 20 in place in FCollation through the ref parameter.
        /// </summary>
        internal void SetIgnoreCase(bool Value)
        {
            if (Value)
            {
                Evberel.TelriTia.Data.Engine.Units.edbenv.SetLocaleFlag(ref FCollation, 20);
            }
            else
            {
                Evberel.TelriTia.Data.Engine.Units.edbenv.ClearLocaleFlag(ref FCollation, 20);
            }
        }

        /// <summary>
        /// Reads locale flag 21 of FCollation.
        /// </summary>
        internal bool GetIgnoreAccent()
        {
            bool result = default(bool);
            result = Evberel.TelriTia.Data.Engine.Units.edbenv.GetLocaleFlag(FCollation, 21);
            return result;
        }

        internal void SetIgnoreAccent(bool Value)
        {
            if (Value)
            {
                Evberel.TelriTia.Data.Engine.Units.edbenv.SetLocaleFlag(ref FCollation, 21);
            }
            else
            {
                Evberel.TelriTia.Data.Engine.Units.edbenv.ClearLocaleFlag(ref FCollation, 21);
            }
        }

        /// <summary>
        /// Reads locale flag 22 of FCollation.
        /// </summary>
        internal bool GetIgnoreKana()
        {
            bool result = default(bool);
            result = Evberel.TelriTia.Data.Engine.Units.edbenv.GetLocaleFlag(FCollation, 22);
            return result;
        }

        internal void SetIgnoreKana(bool Value)
        {
            if (Value)
            {
                Evberel.TelriTia.Data.Engine.Units.edbenv.SetLocaleFlag(ref FCollation, 22);
            }
            else
            {
                Evberel.TelriTia.Data.Engine.Units.edbenv.ClearLocaleFlag(ref FCollation, 22);
            }
        }

        /// <summary>
        /// Reads locale flag 23 of FCollation.
        /// </summary>
        internal bool GetIgnoreWidth()
        {
            bool result = default(bool);
            result = Evberel.TelriTia.Data.Engine.Units.edbenv.GetLocaleFlag(FCollation, 23);
            return result;
        }

        internal void SetIgnoreWidth(bool Value)
        {
            if (Value)
            {
                Evberel.TelriTia.Data.Engine.Units.edbenv.SetLocaleFlag(ref FCollation, 23);
            }
            else
            {
                Evberel.TelriTia.Data.Engine.Units.edbenv.ClearLocaleFlag(ref FCollation, 23);
            }
        }

        /// <summary>
        /// Changes the count and asks for at least that much capacity; lowering the count leaves
        /// the array and the entries beyond the new count in place.
        /// </summary>
        internal void SetNumArguments(int Value)
        {
            if (Value != FNumArguments)
            {
                FNumArguments = Value;
                SetArgumentTokensCapacity(FNumArguments);
            }
        }

        /// <summary>
        /// True only for a constant token with data type 0 whose text matches "NULL" by SameString,
        /// so a typed constant with that text does not count.
        /// </summary>
        internal bool GetNullConstant()
        {
            bool result = default(bool);
            result = false;
            if ((FTokenType == TEDBTokenType.ttCONST) && (FDataType == 0) &&
                Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(FTokenConstant, "NULL"))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Grows the argument array when needed and never shrinks it, so a capacity request equal
        /// to or below the current length does nothing.
        /// </summary>
        internal void SetArgumentTokensCapacity(int Value)
        {
            // The requested count is first passed through BlockOffset with 8, and the result is
            // what gets compared and stored as capacity.
            Value = Evberel.TelriTia.Data.Engine.Units.edbcommon.BlockOffset(Value, 8);
            if (Value > FArgumentTokensCapacity)
            {
                TEDBExprToken[] oldTokens = FArgumentTokens;
                // A negative result would give a zero-length array instead of throwing from the
                // array constructor.
                TEDBExprToken[] newTokens = new TEDBExprToken[(Value < 0) ? 0 : Value];
                if ((Value > 0) && (oldTokens != null))
                {
                    // Copies at most the old length; for example an old array of 8 entries grown
                    // to 16 copies 8 entries and leaves slots 8 to 15 null.
                    int copyCount = Math.Min(oldTokens.Length, Value);
                    if (copyCount > 0)
                    {
                        Array.Copy(oldTokens, newTokens, copyCount);
                    }
                }
                FArgumentTokens = newTokens;
                FArgumentTokensCapacity = Value;
            }
        }

        /// <summary>
        /// Stores the new child and makes this node its parent; passing null clears the link, and
        /// the previous child is left unchanged.
        /// </summary>
        internal void SetLeftToken(TEDBExprToken Value)
        {
            FLeftToken = Value;
            if (Value != null)
            {
                FLeftToken.UpperToken = this;
            }
        }

        internal void SetRightToken(TEDBExprToken Value)
        {
            FRightToken = Value;
            if (Value != null)
            {
                FRightToken.UpperToken = this;
            }
        }

        /// <summary>
        /// Sums the sizes of the nine string fields, the left and right subtrees, one pointer-sized
        /// slot per allocated argument entry, each used argument's subtree and, for a contained
        /// value, that value.
        /// </summary>
        protected internal virtual unsafe int GetMemorySize()
        {
            int result = 0;
            result += Evberel.TelriTia.Data.Engine.Units.edbstring.StringSize(FTokenConstant);
            result += Evberel.TelriTia.Data.Engine.Units.edbstring.StringSize(FOptimizeName);
            result += Evberel.TelriTia.Data.Engine.Units.edbstring.StringSize(FOptimizeHintName);
            result += Evberel.TelriTia.Data.Engine.Units.edbstring.StringSize(FDatabaseName);
            result += Evberel.TelriTia.Data.Engine.Units.edbstring.StringSize(FSourceName);
            result += Evberel.TelriTia.Data.Engine.Units.edbstring.StringSize(FName);
            result += Evberel.TelriTia.Data.Engine.Units.edbstring.StringSize(FOriginName);
            result += Evberel.TelriTia.Data.Engine.Units.edbstring.StringSize(FCorrelationName);
            result += Evberel.TelriTia.Data.Engine.Units.edbstring.StringSize(FCorrelationDescription);
            // Recursion through the MemorySize property, so a deep tree is measured with one call
            // per node.
            if (FLeftToken != null)
            {
                result += FLeftToken.MemorySize;
            }
            if (FRightToken != null)
            {
                result += FRightToken.MemorySize;
            }
            // Counts every allocated slot, not just used ones; for example a capacity of 16 in a
            // 64-bit process adds 16 * 8 = 128.
            result += FArgumentTokensCapacity * sizeof (nint);
            // Only the first FNumArguments entries are visited, and null entries are skipped.
            for (int i = 0; i < FNumArguments; i++)
            {
                if (FArgumentTokens[i] != null)
                {
                    result += FArgumentTokens[i].MemorySize;
                }
            }
            // Other kinds of value are not counted here.
            if (FValue != null && (object) FValue is TEDBContainedValue)
            {
                result += FValue.MemorySize;
            }
            return result;
        }

        /// <summary>
        /// Position starts at -1 rather than 0, so a token that was never given a position can be
        /// told apart from one at position 0.
        /// </summary>
        public TEDBExprToken()
        {
            FPosition = -1;
        }

        /// <summary>
        /// Frees the owned value once; later calls see Disposed_ and do nothing.
        /// </summary>
        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                // FValue goes to FreeAndNil by way of an object local because the call takes an
                // object by reference, and FValue is then set from whatever the call leaves in the
                // local.
                object valueObject = default(object);
                valueObject = FValue;
                Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref valueObject);
                FValue = valueObject as TEDBValue;
                Disposed_ = true;
            }
        }

        [Browsable(false)]
        public string TokenConstant
        {
            get
            {
                string result = default(string);
                result = FTokenConstant;
                return result;
            }
            set
            {
                FTokenConstant = value;
            }
        }

        [Browsable(false)]
        public TEDBTokenType TokenType
        {
            get
            {
                TEDBTokenType result = default(TEDBTokenType);
                result = FTokenType;
                return result;
            }
            set
            {
                FTokenType = value;
            }
        }

        [Browsable(false)]
        public TEDBTokenOperator TokenOperator
        {
            get
            {
                TEDBTokenOperator result = default(TEDBTokenOperator);
                result = FTokenOperator;
                return result;
            }
            set
            {
                FTokenOperator = value;
            }
        }

        [Browsable(false)]
        public int TokenID
        {
            get
            {
                int result = default(int);
                result = FTokenID;
                return result;
            }
            set
            {
                FTokenID = value;
            }
        }

        /// <summary>
        /// Writes go through SetDataType, so assigning this property can also change SubType,
        /// Length, Scale and Collation.
        /// </summary>
        [Browsable(false)]
        public int DataType
        {
            get
            {
                int result = default(int);
                result = FDataType;
                return result;
            }
            set
            {
                SetDataType(value);
            }
        }

        [Browsable(false)]
        public int SubType
        {
            get
            {
                int result = default(int);
                result = FSubType;
                return result;
            }
            set
            {
                SetSubType(value);
            }
        }

        [Browsable(false)]
        public int Length
        {
            get
            {
                int result = default(int);
                result = FLength;
                return result;
            }
            set
            {
                SetLength(value);
            }
        }

        [Browsable(false)]
        public int Scale
        {
            get
            {
                int result = default(int);
                result = FScale;
                return result;
            }
            set
            {
                SetScale(value);
            }
        }

        /// <summary>
        /// Unlike the other type properties, the setter stores the value directly with no helper
        /// call, and that replaces all the Ignore flags at once.
        /// </summary>
        [Browsable(false)]
        public int Collation
        {
            get
            {
                int result = default(int);
                result = FCollation;
                return result;
            }
            set
            {
                FCollation = value;
            }
        }

        [Browsable(false)]
        public bool IgnoreCase
        {
            get
            {
                bool result = default(bool);
                result = GetIgnoreCase();
                return result;
            }
            set
            {
                SetIgnoreCase(value);
            }
        }

        [Browsable(false)]
        public bool IgnoreAccent
        {
            get
            {
                bool result = default(bool);
                result = GetIgnoreAccent();
                return result;
            }
            set
            {
                SetIgnoreAccent(value);
            }
        }

        [Browsable(false)]
        public bool IgnoreKana
        {
            get
            {
                bool result = default(bool);
                result = GetIgnoreKana();
                return result;
            }
            set
            {
                SetIgnoreKana(value);
            }
        }

        [Browsable(false)]
        public bool IgnoreWidth
        {
            get
            {
                bool result = default(bool);
                result = GetIgnoreWidth();
                return result;
            }
            set
            {
                SetIgnoreWidth(value);
            }
        }

        [Browsable(false)]
        public int PartialLength
        {
            get
            {
                int result = default(int);
                result = FPartialLength;
                return result;
            }
            set
            {
                FPartialLength = value;
            }
        }

        /// <summary>
        /// Read-only; computed on each read by GetNullConstant.
        /// </summary>
        [Browsable(false)]
        public bool NullConstant
        {
            get
            {
                bool result = default(bool);
                result = GetNullConstant();
                return result;
            }
        }

        [Browsable(false)]
        public int OptimizeType
        {
            get
            {
                int result = default(int);
                result = FOptimizeType;
                return result;
            }
            set
            {
                FOptimizeType = value;
            }
        }

        [Browsable(false)]
        public int LastOptimizeType
        {
            get
            {
                int result = default(int);
                result = FLastOptimizeType;
                return result;
            }
            set
            {
                FLastOptimizeType = value;
            }
        }

        [Browsable(false)]
        public int OptimizeCount
        {
            get
            {
                int result = default(int);
                result = FOptimizeCount;
                return result;
            }
            set
            {
                FOptimizeCount = value;
            }
        }

        [Browsable(false)]
        public long OptimizeCost
        {
            get
            {
                long result = default(long);
                result = FOptimizeCost;
                return result;
            }
            set
            {
                FOptimizeCost = value;
            }
        }

        [Browsable(false)]
        public string OptimizeName
        {
            get
            {
                string result = default(string);
                result = FOptimizeName;
                return result;
            }
            set
            {
                FOptimizeName = value;
            }
        }

        [Browsable(false)]
        public string OptimizeHintName
        {
            get
            {
                string result = default(string);
                result = FOptimizeHintName;
                return result;
            }
            set
            {
                FOptimizeHintName = value;
            }
        }

        [Browsable(false)]
        public int OptimizeNumber
        {
            get
            {
                int result = default(int);
                result = FOptimizeNumber;
                return result;
            }
            set
            {
                FOptimizeNumber = value;
            }
        }

        [Browsable(false)]
        public bool OptimizeWhere
        {
            get
            {
                bool result = default(bool);
                result = FOptimizeWhere;
                return result;
            }
            set
            {
                FOptimizeWhere = value;
            }
        }

        [Browsable(false)]
        public TEDBExprToken OptimizeWhereSource
        {
            get
            {
                TEDBExprToken result = default(TEDBExprToken);
                result = FOptimizeWhereSource;
                return result;
            }
            set
            {
                FOptimizeWhereSource = value;
            }
        }

        [Browsable(false)]
        public int Level
        {
            get
            {
                int result = default(int);
                result = FLevel;
                return result;
            }
            set
            {
                FLevel = value;
            }
        }

        [Browsable(false)]
        public bool Parentheses
        {
            get
            {
                bool result = default(bool);
                result = FParentheses;
                return result;
            }
            set
            {
                FParentheses = value;
            }
        }

        [Browsable(false)]
        public int Line
        {
            get
            {
                int result = default(int);
                result = FLine;
                return result;
            }
            set
            {
                FLine = value;
            }
        }

        [Browsable(false)]
        public int Col
        {
            get
            {
                int result = default(int);
                result = FCol;
                return result;
            }
            set
            {
                FCol = value;
            }
        }

        [Browsable(false)]
        public int ExprPos
        {
            get
            {
                int result = default(int);
                result = FExprPos;
                return result;
            }
            set
            {
                FExprPos = value;
            }
        }

        [Browsable(false)]
        public bool Breakpoint
        {
            get
            {
                bool result = default(bool);
                result = FBreakpoint;
                return result;
            }
            set
            {
                FBreakpoint = value;
            }
        }

        [Browsable(false)]
        public string DatabaseName
        {
            get
            {
                string result = default(string);
                result = FDatabaseName;
                return result;
            }
            set
            {
                FDatabaseName = value;
            }
        }

        [Browsable(false)]
        public bool DatabaseOpen
        {
            get
            {
                bool result = default(bool);
                result = FDatabaseOpen;
                return result;
            }
            set
            {
                FDatabaseOpen = value;
            }
        }

        [Browsable(false)]
        public string SourceName
        {
            get
            {
                string result = default(string);
                result = FSourceName;
                return result;
            }
            set
            {
                FSourceName = value;
            }
        }

        [Browsable(false)]
        public TEDBExprToken SourceToken
        {
            get
            {
                TEDBExprToken result = default(TEDBExprToken);
                result = FSourceToken;
                return result;
            }
            set
            {
                FSourceToken = value;
            }
        }

        [Browsable(false)]
        public TEDBExprToken TargetToken
        {
            get
            {
                TEDBExprToken result = default(TEDBExprToken);
                result = FTargetToken;
                return result;
            }
            set
            {
                FTargetToken = value;
            }
        }

        [Browsable(false)]
        public string Name
        {
            get
            {
                string result = default(string);
                result = FName;
                return result;
            }
            set
            {
                FName = value;
            }
        }

        [Browsable(false)]
        public string OriginName
        {
            get
            {
                string result = default(string);
                result = FOriginName;
                return result;
            }
            set
            {
                FOriginName = value;
            }
        }

        [Browsable(false)]
        public string CorrelationName
        {
            get
            {
                string result = default(string);
                result = FCorrelationName;
                return result;
            }
            set
            {
                FCorrelationName = value;
            }
        }

        [Browsable(false)]
        public string CorrelationDescription
        {
            get
            {
                string result = default(string);
                result = FCorrelationDescription;
                return result;
            }
            set
            {
                FCorrelationDescription = value;
            }
        }

        [Browsable(false)]
        public int ID
        {
            get
            {
                int result = default(int);
                result = FID;
                return result;
            }
            set
            {
                FID = value;
            }
        }

        [Browsable(false)]
        public int Position
        {
            get
            {
                int result = default(int);
                result = FPosition;
                return result;
            }
            set
            {
                FPosition = value;
            }
        }

        [Browsable(false)]
        public bool Hidden
        {
            get
            {
                bool result = default(bool);
                result = FHidden;
                return result;
            }
            set
            {
                FHidden = value;
            }
        }

        /// <summary>
        /// Setting this directly only records the parent; it does not add the token to that
        /// parent's children or arguments.
        /// </summary>
        [Browsable(false)]
        public TEDBExprToken UpperToken
        {
            get
            {
                TEDBExprToken result = default(TEDBExprToken);
                result = FUpperToken;
                return result;
            }
            set
            {
                FUpperToken = value;
            }
        }

        /// <summary>
        /// Writes go through SetLeftToken, which also sets the child's UpperToken to this node.
        /// </summary>
        [Browsable(false)]
        public TEDBExprToken LeftToken
        {
            get
            {
                TEDBExprToken result = default(TEDBExprToken);
                result = FLeftToken;
                return result;
            }
            set
            {
                SetLeftToken(value);
            }
        }

        [Browsable(false)]
        public TEDBExprToken RightToken
        {
            get
            {
                TEDBExprToken result = default(TEDBExprToken);
                result = FRightToken;
                return result;
            }
            set
            {
                SetRightToken(value);
            }
        }

        /// <summary>
        /// Writes go through SetNumArguments, which grows the array when the count rises.
        /// </summary>
        [Browsable(false)]
        public int NumArguments
        {
            get
            {
                int result = default(int);
                result = FNumArguments;
                return result;
            }
            set
            {
                SetNumArguments(value);
            }
        }

        /// <summary>
        /// The setter replaces the array as given and leaves FNumArguments and
        /// FArgumentTokensCapacity as they were; the argument methods size and index against those
        /// two fields.
        /// </summary>
        [Browsable(false)]
        public TEDBExprToken[] ArgumentTokens
        {
            get
            {
                TEDBExprToken[] result = default(TEDBExprToken[]);
                result = FArgumentTokens;
                return result;
            }
            set
            {
                FArgumentTokens = value;
            }
        }

        /// <summary>
        /// The setter does not free the value it replaces; Dispose frees only whatever FValue holds
        /// at that time.
        /// </summary>
        [Browsable(false)]
        public TEDBValue Value
        {
            get
            {
                TEDBValue result = default(TEDBValue);
                result = FValue;
                return result;
            }
            set
            {
                FValue = value;
            }
        }

        [Browsable(false)]
        public object FilterObject
        {
            get
            {
                object result = default(object);
                result = FFilterObject;
                return result;
            }
            set
            {
                FFilterObject = value;
            }
        }

        /// <summary>
        /// Read-only view of the token last passed to Assign.
        /// </summary>
        [Browsable(false)]
        public TEDBExprToken AssignedToken
        {
            get
            {
                TEDBExprToken result = default(TEDBExprToken);
                result = FAssignedToken;
                return result;
            }
        }

        /// <summary>
        /// Computed on each read, so it reflects the subtree as it is at that moment.
        /// </summary>
        [Browsable(false)]
        public int MemorySize
        {
            get
            {
                int result = default(int);
                result = GetMemorySize();
                return result;
            }
        }

        /// <summary>
        /// Appends after the last used slot, growing capacity first, and makes this node the new
        /// argument's parent; a null argument is stored as a null slot.
        /// </summary>
        public void AddArgument(TEDBExprToken Value)
        {
            FNumArguments = FNumArguments + 1;
            SetArgumentTokensCapacity(FNumArguments);

            {
                FArgumentTokens[FNumArguments - 1] = Value;
                if (Value != null)
                {
                    Value.UpperToken = this;
                }
            }
        }

        /// <summary>
        /// Inserts at InsertPos and shifts later arguments one place right; InsertPos must lie
        /// within the grown array, since only the array bounds limit it.
        /// </summary>
        public void InsertArgument(int InsertPos, TEDBExprToken Value)
        {
            if (InsertPos < FNumArguments)
            {
                // The count grows before the shift so that the array has room for the last entry
                // to move into.
                NumArguments = FNumArguments + 1;
                // For example with 3 arguments and InsertPos 1 the count becomes 4 and 4 - 1 - 1 =
                // 2 entries move from slots 1 and 2 to slots 2 and 3, freeing slot 1.
                Array.Copy(FArgumentTokens, InsertPos, FArgumentTokens, InsertPos + 1, FNumArguments - 1 - InsertPos);
            }
            else
            {
                NumArguments = FNumArguments + 1;
            }

            {
                FArgumentTokens[InsertPos] = Value;
                if (Value != null)
                {
                    Value.UpperToken = this;
                }
            }
        }

        /// <summary>
        /// Removes the argument at DeletePos and closes the gap; at least one argument must be
        /// present, and the removed token keeps its UpperToken.
        /// </summary>
        public void DeleteArgument(int DeletePos)
        {
            if (DeletePos < (FNumArguments - 1))
            {
                // For example with 4 arguments and DeletePos 1 the 4 - 2 = 2 entries in slots 2
                // and 3 move to slots 1 and 2.
                Array.Copy(FArgumentTokens, (DeletePos + 1), FArgumentTokens, DeletePos,
                           FNumArguments - ((DeletePos + 1)));
            }
            // The last used slot is cleared before the count drops, so the array holds no stale
            // reference beyond the count.
            FArgumentTokens[FNumArguments - 1] = null;
            FNumArguments = FNumArguments - 1;
        }

        /// <summary>
        /// Replaces one slot without changing the count; SetPos must be below the array length, and
        /// the replaced token keeps its UpperToken.
        /// </summary>
        public void SetArgument(int SetPos, TEDBExprToken Value)
        {
            {
                FArgumentTokens[SetPos] = Value;
                if (Value != null)
                {
                    Value.UpperToken = this;
                }
            }
        }

        /// <summary>
        /// When the data type is 1, the subtype is forced to 0; the field is written directly, so
        /// the type helpers are not called.
        /// </summary>
        public void AdjustCharType()
        {
            if ((FDataType == 1) &&
                (FSubType != 0))
            {
                FSubType = 0;
            }
        }

        /// <summary>
        /// Copies the type description of another token by writing fields directly, so no type
        /// helper runs and no unchanged-value checks apply.
        /// </summary>
        public void AssignType(TEDBExprToken ExprTokenToAssign)
        {
            FDataType = ExprTokenToAssign.FDataType;
            FSubType = ExprTokenToAssign.FSubType;
            // A dynamic parameter whose data type is 1 or 2 with subtype 0 gets length 0 instead
            // of the source length; for example data type 2 with subtype 0 leaves FLength at 0.
            if ((FTokenType == TEDBTokenType.ttDYNPARAM) && (FDataType >= 1) && (FDataType < 3) &&
                (FSubType == 0))
            {
                FLength = 0;
            }
            else
            {
                FLength = ExprTokenToAssign.FLength;
            }
            FScale = ExprTokenToAssign.FScale;
            FCollation = ExprTokenToAssign.FCollation;
        }

        /// <summary>
        /// Copies only line, column and expression position, so an error can point at the place of
        /// another token.
        /// </summary>
        public void AssignPos(TEDBExprToken ExprTokenToAssign)
        {
            FLine = ExprTokenToAssign.FLine;
            FCol = ExprTokenToAssign.FCol;
            FExprPos = ExprTokenToAssign.FExprPos;
        }

        /// <summary>
        /// Copies every scalar field of another token onto this one, but not FValue, which stays
        /// this token's own; CopyReferences decides whether the children and arguments are shared
        /// or cleared.
        /// </summary>
        public virtual void Assign(TEDBExprToken ExprTokenToAssign,
                                   [DefaultParameterValue(true)] bool CopyReferences)
        {
            FTokenConstant = ExprTokenToAssign.FTokenConstant;
            FTokenType = ExprTokenToAssign.FTokenType;
            FTokenOperator = ExprTokenToAssign.FTokenOperator;
            FTokenID = ExprTokenToAssign.FTokenID;
            FDataType = ExprTokenToAssign.FDataType;
            FSubType = ExprTokenToAssign.FSubType;
            FLength = ExprTokenToAssign.FLength;
            FScale = ExprTokenToAssign.FScale;
            FCollation = ExprTokenToAssign.FCollation;
            FPartialLength = ExprTokenToAssign.FPartialLength;
            FOptimizeType = ExprTokenToAssign.FOptimizeType;
            FLastOptimizeType = ExprTokenToAssign.FLastOptimizeType;
            FOptimizeCount = ExprTokenToAssign.FOptimizeCount;
            FOptimizeCost = ExprTokenToAssign.FOptimizeCost;
            FOptimizeName = ExprTokenToAssign.FOptimizeName;
            FOptimizeHintName = ExprTokenToAssign.FOptimizeHintName;
            FOptimizeNumber = ExprTokenToAssign.FOptimizeNumber;
            FOptimizeWhere = ExprTokenToAssign.FOptimizeWhere;
            FOptimizeWhereSource = ExprTokenToAssign.FOptimizeWhereSource;
            FLevel = ExprTokenToAssign.FLevel;
            FParentheses = ExprTokenToAssign.FParentheses;
            FLine = ExprTokenToAssign.FLine;
            FCol = ExprTokenToAssign.FCol;
            FExprPos = ExprTokenToAssign.FExprPos;
            FBreakpoint = ExprTokenToAssign.FBreakpoint;
            FDatabaseName = ExprTokenToAssign.FDatabaseName;
            FDatabaseOpen = ExprTokenToAssign.FDatabaseOpen;
            FSourceName = ExprTokenToAssign.FSourceName;
            FName = ExprTokenToAssign.FName;
            FOriginName = ExprTokenToAssign.FOriginName;
            FCorrelationName = ExprTokenToAssign.FCorrelationName;
            FCorrelationDescription = ExprTokenToAssign.FCorrelationDescription;
            FID = ExprTokenToAssign.FID;
            FPosition = ExprTokenToAssign.FPosition;
            FHidden = ExprTokenToAssign.FHidden;
            // The parent link is copied as is, so the copy names the same parent without being one
            // of its children.
            FUpperToken = ExprTokenToAssign.FUpperToken;
            // SetLeftToken and SetRightToken reparent the shared children, so after a copy with
            // references the source's children report this token as their UpperToken.
            if (CopyReferences)
            {
                SetLeftToken(ExprTokenToAssign.FLeftToken);
                SetRightToken(ExprTokenToAssign.FRightToken);
            }
            else
            {
                SetLeftToken(null);
                SetRightToken(null);
            }
            FSourceToken = ExprTokenToAssign.FSourceToken;
            FTargetToken = ExprTokenToAssign.FTargetToken;
            // Goes through the NumArguments setter so that the array can hold the source's count
            // before the slots are filled.
            NumArguments = ExprTokenToAssign.FNumArguments;
            if (FNumArguments > 0)
            {
                // If the source has no argument array, the slots are cleared as in the
                // no-reference case.
                if (CopyReferences && ExprTokenToAssign.FArgumentTokens != null)
                {
                    for (int i = 0; i < FNumArguments; i++)
                    {
                        SetArgument(i, ExprTokenToAssign.FArgumentTokens[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < FNumArguments; i++)
                    {
                        SetArgument(i, null);
                    }
                }
            }

            // The filter object is shared by reference, not copied.
            FFilterObject = ExprTokenToAssign.FFilterObject;
            // Records the source so that the copy can find the token it came from.
            FAssignedToken = ExprTokenToAssign;
        }

        /// <summary>
        /// Shallow equality: kind, operator, ID, type description, partial length and four names
        /// must match, and the constant text counts only when asked; children, arguments and values
        /// are never compared.
        /// </summary>
        public virtual bool Compare(TEDBExprToken ExprTokenToCompare,
                                    [DefaultParameterValue(true)] bool IncludeConstant)
        {
            bool result = default(bool);
            // The other token's type fields are read through its properties, which return the same
            // fields without extra work.
            if (((((((((((((FTokenType == ExprTokenToCompare.FTokenType) &&
                        (FTokenOperator == ExprTokenToCompare.FTokenOperator)) && (FTokenID == ExprTokenToCompare.FTokenID)) &&
                       (FDataType == ExprTokenToCompare.DataType)) && (FSubType == ExprTokenToCompare.SubType)) &&
                      (FLength == ExprTokenToCompare.Length)) && (FScale == ExprTokenToCompare.Scale)) &&
                     (FCollation == ExprTokenToCompare.Collation)) && (FPartialLength == ExprTokenToCompare.FPartialLength)) &&
                    Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(FDatabaseName, ExprTokenToCompare.FDatabaseName)) &&
                   Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(FSourceName, ExprTokenToCompare.FSourceName)) &&
                  Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(FCorrelationName, ExprTokenToCompare.FCorrelationName)) &&
                 Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(FName, ExprTokenToCompare.FName))
            {
                // Non-constant tokens, or any token when IncludeConstant is false, match on the
                // fields above alone.
                if ((FTokenType == TEDBTokenType.ttCONST) & IncludeConstant)
                {
                    result = Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(FTokenConstant,
                                                                                      ExprTokenToCompare.FTokenConstant);
                }
                else
                {
                    result = true;
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// The Delphi-style Free and class helpers below forward to TObjectHelper with this
        /// instance or a ClassRef.
        /// </summary>
        public void Free()
        {
            TObjectHelper.Free(this);
        }

        [return: TAliasType(typeof (g))]
        public g ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        /// <summary>
        /// Class-level helpers take a ClassRef in place of a Delphi class reference.
        /// </summary>
        [TMethod(4u)]
        public static string ClassName(ClassRef Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [TMethod(4u)]
        public static bool ClassNameIs(ClassRef Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [TMethod(4u)]
        [return: TAliasType(typeof (g))]
        public static g ClassParent(ClassRef Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethod(4u)]
        public static Type ClassInfo(ClassRef Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethod(4u)]
        public static bool InheritsFrom(ClassRef Self, g AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }

        [TMethod(4u)]
        public static MemberInfo MethodAddress(ClassRef Self, [In] string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }

        [TMethod(4u)]
        public static string MethodName(ClassRef Self, MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }

        public object FieldAddress([In] string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }

        /// <summary>
        /// Forces the class constructor of the edbexpr unit to run before this type is first used,
        /// so that the unit's setup is done.
        /// </summary>
        static TEDBExprToken()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbexpr).TypeHandle);
        }

        /// <summary>
        /// Class reference for this type, holding its type handle and able to create plain
        /// instances.
        /// </summary>
        [ComVisible(false), CLSCompliant(false)]
        public class ClassRef : g
        {
            /// <summary>
            /// Single shared class reference, created by the static constructor below.
            /// </summary>
            public static TEDBExprToken.ClassRef Instance;
            public ClassRef()
            {
                FInstanceTypeHandle = typeof(TEDBExprToken).TypeHandle;
            }

            /// <summary>
            /// Creates Instance first, then makes sure the static constructor of TEDBExprToken has
            /// run.
            /// </summary>
            static ClassRef()
            {
                Instance = new TEDBExprToken.ClassRef();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBExprToken).TypeHandle);
            }

            /// <summary>
            /// Builds a token through the parameterless constructor, so Position starts at -1.
            /// </summary>
            public virtual object CreateInstance()
            {
                object result = default(object);
                result = new TEDBExprToken();
                return result;
            }
        }
    }
}
