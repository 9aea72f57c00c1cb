/*
 * Defines six reference values that fetch their underlying TEDBValue from an expression token each
 * time GetValue is called, instead of holding a value of their own. Each constructor stores the
 * evaluator and token, then sets data type, subtype, scale and collation from the token, its
 * source token or its source value, so the type metadata is in place before the first read. Each
 * class has a nested Meta: its xg override builds an instance from an evaluator, character set and
 * token, and its static constructor creates the Instance singleton and runs the outer class's
 * static constructor, which in turn runs the edblocal unit's static constructor. Most references
 * read the source token's value directly. The array-element reference evaluates its index
 * expression on every read, and the column reference chooses where to read by token type and
 * throws error 1011 when a row variable has no row values.
 */
using System;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{
    /// <summary>
    /// Represents a dynamic reference to a session variable in an execution context
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBVariableReferenceValue : TEDBReferenceValue
    {
        internal TEDBLocalExprEvaluator FEvaluator = null;
        /// <summary>
        /// Token whose SourceToken holds the variable; GetValue reads SourceToken.Value on every
        /// call, so later assignments to the variable are seen through this reference.
        /// </summary>
        internal TEDBExprToken FToken = null;

        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        new public class Meta : TEDBReferenceValue.mz
        {
            /// <summary>
            /// Singleton set by the static constructor below.
            /// </summary>
            public static TEDBVariableReferenceValue.Meta Instance = null;
            public Meta()
            {
                FInstanceTypeHandle = typeof(TEDBVariableReferenceValue).TypeHandle;
                FClassParent = TEDBReferenceValue.mz.ajn;
            }
            static Meta()
            {
                Instance = new TEDBVariableReferenceValue.Meta();
                // Runs after Instance is assigned, so the outer class's static constructor, and
                // the unit initialization it triggers, run once this meta object exists.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBVariableReferenceValue).TypeHandle);
            }
            /// <summary>
            /// Builds a reference of this class for the given evaluator, character set and token;
            /// the constructor reads Token.SourceToken at once, so the token must already have a
            /// source token.
            /// </summary>
            public override object xg(TEDBLocalExprEvaluator EvaluatorToUse, int CharacterSetToUse, TEDBExprToken Token)
            {
                object result = new TEDBVariableReferenceValue(EvaluatorToUse, CharacterSetToUse, Token);
                return result;
            }
        }

        static TEDBVariableReferenceValue()
        {
            // Ensures the edblocal unit's static constructor has run before this class is used.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
        }

        /// <summary>
        /// Returns whatever object the source token's Value holds at the moment of the call, so the
        /// result follows the variable's current contents.
        /// </summary>
        protected internal override TEDBValue GetValue()
        {
            TEDBValue result = null;
            result = FToken.SourceToken.Value;
            return result;
        }

        /// <summary>
        /// Creates a new instance of a reference value from an expression token
        /// </summary>
        public TEDBVariableReferenceValue(TEDBLocalExprEvaluator EvaluatorToUse, int CharacterSetToUse , TEDBExprToken Token) : base(CharacterSetToUse)
        {
            FEvaluator = EvaluatorToUse;
            FToken = Token;
            // Data type, subtype and scale come from the source token, while collation comes from
            // this token itself.
            SetDataType(FToken.SourceToken.DataType);
            SetSubType(FToken.SourceToken.SubType);
            SetScale(FToken.SourceToken.Scale);
            SetCollation(FToken.Collation);
        }
    }// TEDBVariableReferenceValue

    /// <summary>
    /// Represents a dynamic reference to an array of values in an execution context
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBArrayValuesReferenceValue : TEDBReferenceValue
    {
        internal TEDBLocalExprEvaluator FEvaluator = null;
        /// <summary>
        /// Token whose source token holds the whole array value.
        /// </summary>
        internal TEDBExprToken FToken = null;

        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        new public class Meta : TEDBReferenceValue.mz
        {
            public static TEDBArrayValuesReferenceValue.Meta Instance = null;
            public Meta()
            {
                FInstanceTypeHandle = typeof(TEDBArrayValuesReferenceValue).TypeHandle;
                FClassParent = TEDBReferenceValue.mz.ajn;
            }
            static Meta()
            {
                Instance = new TEDBArrayValuesReferenceValue.Meta();
                // Same ordering as the other metas: Instance exists before the outer class's
                // static constructor runs.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBArrayValuesReferenceValue).TypeHandle);
            }
            public override object xg(TEDBLocalExprEvaluator EvaluatorToUse, int CharacterSetToUse, TEDBExprToken Token)
            {
                object result = new TEDBArrayValuesReferenceValue(EvaluatorToUse, CharacterSetToUse, Token);
                return result;
            }
        }

        static TEDBArrayValuesReferenceValue()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
        }

        /// <summary>
        /// Casts the source value with as; if it is not a TEDBArrayValuesValue the cast yields null
        /// and reading Cardinality throws NullReferenceException.
        /// </summary>
        internal int GetCardinality()
        {
            int result = 0;
            result = (FToken.SourceToken.Value as TEDBArrayValuesValue).Cardinality;
            return result;
        }

        protected internal override TEDBValue GetValue()
        {
            TEDBValue result = null;
            // Returns the whole array value, not one element; element access goes through
            // TEDBArrayElementReferenceValue.
            result = FToken.SourceToken.Value;
            return result;
        }

        /// <summary>
        /// Creates a new instance of a reference value from an expression token
        /// </summary>
        public TEDBArrayValuesReferenceValue(TEDBLocalExprEvaluator EvaluatorToUse, int CharacterSetToUse , TEDBExprToken Token) : base(CharacterSetToUse)
        {
            FEvaluator = EvaluatorToUse;
            FToken = Token;
            // Type metadata is copied from the source token, collation from this token.
            SetDataType(FToken.SourceToken.DataType);
            SetSubType(FToken.SourceToken.SubType);
            SetScale(FToken.SourceToken.Scale);
            SetCollation(FToken.Collation);
        }

        /// <summary>
        /// Returns the number of elements in the array
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int Cardinality { get { return GetCardinality(); } }
    }// TEDBArrayValuesReferenceValue

    /// <summary>
    /// Represents a dynamic reference to an element in an array in an execution context
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBArrayElementReferenceValue : TEDBReferenceValue
    {
        internal TEDBLocalExprEvaluator FEvaluator = null;
        internal TEDBExprToken FToken = null;
        /// <summary>
        /// Index expression, taken as the first argument of FToken's first argument; it is
        /// evaluated again on every GetValue.
        /// </summary>
        internal TEDBExprToken FIndexToken = null;

        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        new public class Meta : TEDBReferenceValue.mz
        {
            public static TEDBArrayElementReferenceValue.Meta Instance = null;
            public Meta()
            {
                FInstanceTypeHandle = typeof(TEDBArrayElementReferenceValue).TypeHandle;
                FClassParent = TEDBReferenceValue.mz.ajn;
            }
            static Meta()
            {
                Instance = new TEDBArrayElementReferenceValue.Meta();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBArrayElementReferenceValue).TypeHandle);
            }
            public override object xg(TEDBLocalExprEvaluator EvaluatorToUse, int CharacterSetToUse, TEDBExprToken Token)
            {
                object result = new TEDBArrayElementReferenceValue(EvaluatorToUse, CharacterSetToUse, Token);
                return result;
            }
        }

        static TEDBArrayElementReferenceValue()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
        }

        protected internal override TEDBValue GetValue()
        {
            TEDBValue result = null;
            // The index must be evaluated before FIndexToken.Value is read, since Value holds the
            // result of the last evaluation; for an index expression i + 1 with i equal to 2,
            // evaluation sets the value to 3 and the indexer then receives 3.
            FEvaluator.EvaluateNextToken(FIndexToken);
            // The integer index is passed unchanged to the array's indexer, which decides the
            // index base and what an out-of-range index does.
            result = (FToken.SourceToken.Value as TEDBArrayValuesValue)[FIndexToken.Value.AsInteger];
            return result;
        }

        /// <summary>
        /// Creates a new instance of a reference value from an expression token
        /// </summary>
        public TEDBArrayElementReferenceValue(TEDBLocalExprEvaluator EvaluatorToUse, int CharacterSetToUse, TEDBExprToken Token) : base(CharacterSetToUse)
        {
            FEvaluator = EvaluatorToUse;
            FToken = Token;
            // Requires FToken to have at least one argument that itself has at least one argument;
            // otherwise this indexing throws while the reference is built.
            FIndexToken = FToken.ArgumentTokens[0].ArgumentTokens[0];
            // Element type metadata is copied from the array's source token.
            SetDataType(FToken.SourceToken.DataType);
            SetSubType(FToken.SourceToken.SubType);
            SetScale(FToken.SourceToken.Scale);
            SetCollation(FToken.Collation);
        }
    }// TEDBArrayElementReferenceValue


    /// <summary>
    /// Represents a dynamic reference to an input/output parameter in an execution context
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBRoutineParamReferenceValue : TEDBReferenceValue
    {
        internal TEDBLocalExprEvaluator FEvaluator = null;
        /// <summary>
        /// Token whose source token's Value is the parameter value this reference reads and
        /// exposes.
        /// </summary>
        internal TEDBExprToken FToken = null;

        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        new public class Meta : TEDBReferenceValue.mz
        {
            public static TEDBRoutineParamReferenceValue.Meta Instance = null;
            public Meta()
            {
                FInstanceTypeHandle = typeof(TEDBRoutineParamReferenceValue).TypeHandle;
                FClassParent = TEDBReferenceValue.mz.ajn;
            }
            static Meta()
            {
                Instance = new TEDBRoutineParamReferenceValue.Meta();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRoutineParamReferenceValue).TypeHandle);
            }
            public override object xg(TEDBLocalExprEvaluator EvaluatorToUse, int CharacterSetToUse, TEDBExprToken Token)
            {
                object result = new TEDBRoutineParamReferenceValue(EvaluatorToUse, CharacterSetToUse, Token);
                return result;
            }
        }

        static TEDBRoutineParamReferenceValue()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
        }

        /// <summary>
        /// Reads ParamType from the current parameter value; if the source value is not a
        /// TEDBParamValue the as cast gives null and the property read throws.
        /// </summary>
        internal int GetParamType()
        {
            int result = 0;
            result = (FToken.SourceToken.Value as TEDBParamValue).ParamType;
            return result;
        }

        /// <summary>
        /// Returns the parameter value object itself, so reads reflect its current contents.
        /// </summary>
        protected internal override TEDBValue GetValue()
        {
            TEDBValue result = null;
            result = FToken.SourceToken.Value;
            return result;
        }

        /// <summary>
        /// Creates a new instance of a reference value from an expression token
        /// </summary>
        public TEDBRoutineParamReferenceValue(TEDBLocalExprEvaluator EvaluatorToUse, int CharacterSetToUse, TEDBExprToken Token) : base(CharacterSetToUse)
        {
            FEvaluator = EvaluatorToUse;
            FToken = Token;
            // Unlike the other references, type metadata is read from the source token's Value
            // rather than from the source token, so that value must already exist when this
            // reference is constructed.
            SetDataType(FToken.SourceToken.Value.DataType);
            SetSubType(FToken.SourceToken.Value.SubType);
            SetScale(FToken.SourceToken.Value.Scale);
            SetCollation(FToken.Collation);
        }

        /// <summary>
        /// Returns the type of input/output parameter
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int ParamType { get { return GetParamType(); } }
    }// TEDBRoutineParamReferenceValue

    /// <summary>
    /// Represents a dynamic reference to a table/view column in an execution context
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBColumnReferenceValue : TEDBReferenceValue
    {
        internal TEDBLocalExprEvaluator FEvaluator = null;
        /// <summary>
        /// Token whose TokenType selects the branch in GetValue and whose Position gives the column
        /// index in the chosen row values.
        /// </summary>
        internal TEDBExprToken FToken = null;

        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        new public class Meta : TEDBReferenceValue.mz
        {
            public static TEDBColumnReferenceValue.Meta Instance = null;
            public Meta()
            {
                FInstanceTypeHandle = typeof(TEDBColumnReferenceValue).TypeHandle;
                FClassParent = TEDBReferenceValue.mz.ajn;
            }
            static Meta()
            {
                Instance = new TEDBColumnReferenceValue.Meta();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBColumnReferenceValue).TypeHandle);
            }
            public override object xg(TEDBLocalExprEvaluator EvaluatorToUse, int CharacterSetToUse, TEDBExprToken Token)
            {
                object result = new TEDBColumnReferenceValue(EvaluatorToUse, CharacterSetToUse, Token);
                return result;
            }
        }

        static TEDBColumnReferenceValue()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
        }

        /// <summary>
        /// Always throws EEDBException 1011 naming the row; it never returns normally.
        /// </summary>
        protected internal virtual void RowValueError([System.Runtime.InteropServices.In] string Name)
        {
            // Label used when the context's operation is none of insert, update or delete.
            string Operation = "All";
            TEDBTableOperation v1 = FEvaluator.Context.OperationType;
            switch (v1)
            {
                case TEDBTableOperation.toInsertRow:
                    Operation = "INSERT";
                    break;
                case TEDBTableOperation.toUpdateRow:
                    Operation = "UPDATE";
                    break;
                case TEDBTableOperation.toDeleteRow:
                    Operation = "DELETE";
                    break;
            }
            // With Name X during an update, the message reads: An error occurred with the row X
            // (The row value cannot be referenced in an UPDATE operation).
            throw new EEDBException(1011, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("An error occurred with the %s %s (%s)",
                new string[] { "row", Name, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The row value cannot be referenced in an %s operation", new string[] { Operation }) }));
        }


        /// <summary>
        /// Chooses the row to read from by token type; a token type not handled below leaves result
        /// null.
        /// </summary>
        protected internal override TEDBValue GetValue()
        {
            TEDBValue result = null;
            TEDBExprToken ExprToken = default(TEDBExprToken);
            switch (FToken.TokenType)
            {
                case TEDBTokenType.ttCOLUMNREF :
                    //Local Column Reference
                    if (FEvaluator.Context.CurrentRowValues != null)
                    {
                        // Row values set on the context take priority over the cursor's active
                        // row; FToken.Position indexes into them.
                        result = FEvaluator.Context.CurrentRowValues.Items[FToken.Position] as TEDBRowValue;
                    }
                    else
                    {
                        // With no current row values, falls back to the source cursor's active row
                        // at the same position.
                        ExprToken = FToken;
                        result = (ExprToken.SourceToken.Value as TEDBCursorValue).ActiveRow.Values.Items[ExprToken.Position] as TEDBRowValue;
                    }
                    break;
                // Linked columns always read from the source cursor's active row and ignore the
                // context's current row values.
                case TEDBTokenType.ttLINKEDCOLUMNREF :
                    //Linked Column Reference
                    result = (FToken.SourceToken.Value as TEDBCursorValue).ActiveRow.Values.Items[FToken.Position] as TEDBRowValue;
                    break;
                case TEDBTokenType.ttROWCOLUMNREF :
                    //INSERT/UPDATE/DELETE ROW Reference
                    ExprToken = FToken;
                    // A row variable with no row values is reported through RowValueError rather
                    // than being indexed.
                    if ((ExprToken.SourceToken.Value as TEDBRowVariableValue).RowValues == null)
                    {
                        // RowValueError throws, so the read below runs only when RowValues is set.
                        RowValueError(ExprToken.SourceName);
                    }
                    // The as cast yields null if the item is not a TEDBRowValue.
                    result = (ExprToken.SourceToken.Value as TEDBRowVariableValue).RowValues.Items[ExprToken.Position] as TEDBRowValue;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Creates a new instance of a reference value from an expression token
        /// </summary>
        public TEDBColumnReferenceValue(TEDBLocalExprEvaluator EvaluatorToUse, int CharacterSetToUse, TEDBExprToken Token) : base(CharacterSetToUse)
        {
            FEvaluator = EvaluatorToUse;
            FToken = Token;
            // Type metadata and collation all come from this token itself, not from its source
            // token.
            SetDataType(FToken.DataType);
            SetSubType(FToken.SubType);
            SetScale(FToken.Scale);
            SetCollation(FToken.Collation);
        }
    }// TEDBColumnReferenceValue

    /// <summary>
    /// Represents a dynamic reference to a result column in an execution context
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBSelectColumnReferenceValue : TEDBReferenceValue
    {
        internal TEDBLocalExprEvaluator FEvaluator = null;
        /// <summary>
        /// Token whose source token's Position locates the column within the context's result row
        /// values.
        /// </summary>
        internal TEDBExprToken FToken = null;

        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        new public class Meta : TEDBReferenceValue.mz
        {
            public static TEDBSelectColumnReferenceValue.Meta Instance = null;
            public Meta()
            {
                FInstanceTypeHandle = typeof(TEDBSelectColumnReferenceValue).TypeHandle;
                FClassParent = TEDBReferenceValue.mz.ajn;
            }
            static Meta()
            {
                Instance = new TEDBSelectColumnReferenceValue.Meta();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBSelectColumnReferenceValue).TypeHandle);
            }
            public override object xg(TEDBLocalExprEvaluator EvaluatorToUse, int CharacterSetToUse, TEDBExprToken Token)
            {
                object result = new TEDBSelectColumnReferenceValue(EvaluatorToUse, CharacterSetToUse, Token);
                return result;
            }
        }

        static TEDBSelectColumnReferenceValue()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
        }

        protected internal override TEDBValue GetValue()
        {
            TEDBValue result = null;
            // Result row items are offset by one from the source token's Position: Position 0
            // reads item 1 and Position 2 reads item 3, so item 0 is never reached through this
            // reference.
            result = FEvaluator.Context.ResultRowValues.Items[FToken.SourceToken.Position + 1];
            return result;
        }

        /// <summary>
        /// Creates a new instance of a reference value from an expression token
        /// </summary>
        public TEDBSelectColumnReferenceValue(TEDBLocalExprEvaluator EvaluatorToUse, int CharacterSetToUse, TEDBExprToken Token) : base(CharacterSetToUse)
        {
            FEvaluator = EvaluatorToUse;
            FToken = Token;
            SetDataType(FToken.SourceToken.DataType);
            SetSubType(FToken.SourceToken.SubType);
            SetScale(FToken.SourceToken.Scale);
            // Collation also comes from the source token here, whereas the other references take
            // it from FToken.
            SetCollation(FToken.SourceToken.Collation);
        }
    }// TEDBSelectColumnReferenceValue
}
