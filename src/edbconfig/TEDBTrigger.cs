/*
 * Models one table trigger. It stores an action time, an action type (GetTypeName labels 1, 2 and
 * 3 as INSERT, UPDATE and DELETE), a list of trigger columns, a condition expression, a routine
 * definition and a list of collected old-row columns. The two-argument constructor creates the
 * four sub-objects and links them back to the trigger, and Dispose frees them. Save and Load
 * handle the same fields in the same order, and the trigger columns appear in the stream only for
 * action type 2. During Compile, TEDBTriggerExpr forwards its CheckForRowColumn and ColumnFound
 * hooks here, which bind row names and fill FOldRowColumns. Compile then sorts that list and
 * removes duplicates.
 */
namespace edbconfig
{
    using System;
    using System.Runtime.InteropServices;
    using Borland.Delphi;
    using edbcommon;
    using static edbcommon.Units.edbcommon;
    using static edbconfig.Units.edbconfig;
    using static edbstring.Units.edbstring;
    
    [Borland.Delphi.TUnitName("edbconfig")]
    public class TEDBTrigger : TEDBCatalogObject, System.IDisposable
    {
        /// <summary>
        /// Validate accepts only 1 or 2; the setter does no range check.
        /// </summary>
        internal System.Int32 FActionTime;
        /// <summary>
        /// Must be 1, 2 or 3 to pass Validate. It also decides which row names CheckForRowColumn
        /// binds, and a value of 2 alone puts the trigger columns into the stream.
        /// </summary>
        internal System.Int32 FActionType;
        internal TEDBTriggerColumns FTriggerColumns;
        internal TEDBTriggerExpr FConditionExpr;
        internal TEDBTriggerRoutine FDefinition;
        internal TEDBSelectedColumns FOldRowColumns;
        /// <summary>
        /// Plain flag that is read and written only through Executing; this class has no other
        /// logic for it.
        /// </summary>
        internal System.Boolean FExecuting;
        /// <summary>
        /// Guards Dispose so the sub-objects are freed only once; a second call does nothing.
        /// </summary>
        protected internal Boolean Disposed_ = false;
        
        /// <summary>
        /// Sets Modified only when the value actually changes, so assigning the current value
        /// leaves the object unmodified. Range checks happen in Validate, not here.
        /// </summary>
        internal void SetActionTime(System.Int32 Value) {
            if (Value != FActionTime)
            {
                FActionTime = Value;
                Modified = true;
            }
        }
        
        internal void SetActionType(System.Int32 Value) {
            if (Value != FActionType)
            {
                FActionType = Value;
                Modified = true;
            }
        }
        
        /// <summary>
        /// This override and the two after it apply the flag to the trigger and then pass it to the
        /// trigger columns. The columns then always carry the same system, temporary and
        /// session-temporary state as their trigger.
        /// </summary>
        protected internal override void SetSystemObject(System.Boolean Value) {
            base.SetSystemObject(Value);
            FTriggerColumns.SetSystemObject(Value);
        }
        
        protected internal override void SetTemporary(System.Boolean Value) {
            base.SetTemporary(Value);
            FTriggerColumns.SetTemporary(Value);
        }
        
        protected internal override void SetTemporaryForSession(System.Boolean Value) {
            base.SetTemporaryForSession(Value);
            FTriggerColumns.SetTemporaryForSession(Value);
        }
        
        /// <summary>
        /// Any action type other than 1, 2 or 3 leaves result at default(String) and returns null.
        /// </summary>
        protected internal override System.String GetTypeName() {
            String result = default(String);
            switch (FActionType)
            {
                case 1 : 
                    result = "INSERT trigger";
                    break;
                
                case 2 : 
                    result = "UPDATE trigger";
                    break;
                
                case 3 : 
                    result = "DELETE trigger";
                    break;
            }
            
            return result;
        }
        
        /// <summary>
        /// Virtual, so a subclass can replace the error; both helpers pass 0, 0 as the extra
        /// ValidateError arguments.
        /// </summary>
        protected internal virtual void TriggerActionTimeError() {
            ValidateError("The trigger action time is invalid", 0, 0);
        }
        
        protected internal virtual void TriggerActionTypeError() {
            ValidateError("The trigger action type is invalid", 0, 0);
        }
        
        /// <summary>
        /// Called from TEDBTriggerExpr.CheckForRowColumn. It retypes the token as ttROWCOLUMNREF in
        /// every case, and only then binds SourceToken to one of the two arguments of the
        /// definition's second argument token: NewRow maps to index 1 and OldRow to index 0. Type 1
        /// binds only NewRow, type 2 binds both, and type 3 binds only OldRow. Any other name, for
        /// example OldRow in an INSERT trigger, leaves SourceToken unchanged.
        /// </summary>
        protected internal void CheckForRowColumn(edbexpr.TEDBExprToken Token) {
            Token.TokenType = edbexpr.TEDBTokenType.ttROWCOLUMNREF;
            switch (FActionType)
            {
                case 1 : 
                    if (SameString("NewRow", Token.SourceName))
                    {
                        // Assumes FDefinition.Tokens already holds at least two argument tokens,
                        // and that the second one has at least two arguments of its own.
                        edbexpr.TEDBExprToken _token = FDefinition.Tokens.ArgumentTokens[1];
                        Token.SourceToken = _token.ArgumentTokens[1];
                    }
                    
                    break;
                
                case 2 : 
                    if (SameString("OldRow", Token.SourceName))
                    {
                        edbexpr.TEDBExprToken _token = FDefinition.Tokens.ArgumentTokens[1];
                        Token.SourceToken = _token.ArgumentTokens[0];
                    }
                    else
                    {
                        if (SameString("NewRow", Token.SourceName))
                        {
                            edbexpr.TEDBExprToken _token_0 = FDefinition.Tokens.ArgumentTokens[1];
                            Token.SourceToken = _token_0.ArgumentTokens[1];
                        }
                    }
                    
                    break;
                
                case 3 : 
                    if (SameString("OldRow", Token.SourceName))
                    {
                        edbexpr.TEDBExprToken _token = FDefinition.Tokens.ArgumentTokens[1];
                        Token.SourceToken = _token.ArgumentTokens[0];
                    }
                    
                    break;
            }
        }
        
        /// <summary>
        /// Called from TEDBTriggerExpr.ColumnFound. It records only row-column tokens whose source
        /// token has TokenID 0, and uses Token.Position to index the table's columns. A computed
        /// column adds each of its ReferencedColumns instead of itself; for example, one whose
        /// ReferencedColumns hold A and B adds A and B. Duplicates may collect here, and Compile
        /// removes them.
        /// </summary>
        protected internal void ColumnFound(edbexpr.TEDBExprToken Token) {
            if (Token.TokenType == edbexpr.TEDBTokenType.ttROWCOLUMNREF && Token.SourceToken.TokenID == 0)
            {
                // Requires the trigger's grandparent to be a TEDBBaseTable whose column positions
                // match Token.Position.
                TEDBColumn column = ( Parent.Parent as TEDBBaseTable ).Columns[Token.Position];
                if (column.Computed)
                {
                    for (int I = 0; I < column.ReferencedColumns.Count; I++)
                    {
                        FOldRowColumns.Add(column.ReferencedColumns[I]);
                    }
                }
                else
                {
                    FOldRowColumns.Add(column);
                }
            }
        }
        
        /// <summary>
        /// After this clear, only the next Compile refills the list.
        /// </summary>
        protected internal override void ResetReferences() {
            FOldRowColumns.Clear();
        }
        
        /// <summary>
        /// Links each sub-object back to this trigger: the column list through Parent, and both
        /// expression objects through their constructor argument. Both expression objects also get
        /// the owning catalog, and both column lists share this trigger's config and catalog.
        /// </summary>
        public TEDBTrigger(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
                base(OwnerConfig, OwnerCatalog)
        {
            FTriggerColumns = new TEDBTriggerColumns(OwnerConfig, OwnerCatalog);
            FTriggerColumns.Parent = this;
            FConditionExpr = new TEDBTriggerExpr(this);
            FConditionExpr.Catalog = OwnerCatalog;
            FDefinition = new TEDBTriggerRoutine(this);
            FDefinition.Catalog = OwnerCatalog;
            FOldRowColumns = new TEDBSelectedColumns(OwnerConfig, OwnerCatalog);
        }
        
        /// <summary>
        /// Frees the sub-objects in reverse order of creation. Each field goes through an object
        /// local because FreeAndNil takes a ref object, and the local is then written back to the
        /// field.
        /// </summary>
        public virtual void Dispose() {
            if (!Disposed_)
            {
                object for_local = FOldRowColumns;
                FreeAndNil(ref for_local);
                FOldRowColumns = for_local as TEDBSelectedColumns;
                object for_local_0 = FDefinition;
                FreeAndNil(ref for_local_0);
                FDefinition = for_local_0 as TEDBTriggerRoutine;
                object for_local_1 = FConditionExpr;
                FreeAndNil(ref for_local_1);
                FConditionExpr = for_local_1 as TEDBTriggerExpr;
                object for_local_2 = FTriggerColumns;
                FreeAndNil(ref for_local_2);
                FTriggerColumns = for_local_2 as TEDBTriggerColumns;
                Disposed_ = true;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public System.Int32 ActionTime {
            get {
                System.Int32 result = FActionTime;
                return result;
            }
            set {
                SetActionTime(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public System.Int32 ActionType {
            get {
                System.Int32 result = FActionType;
                return result;
            }
            set {
                SetActionType(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public TEDBTriggerColumns TriggerColumns {
            get {
                TEDBTriggerColumns result = FTriggerColumns;
                return result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public TEDBTriggerExpr ConditionExpr {
            get {
                TEDBTriggerExpr result = FConditionExpr;
                return result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public TEDBTriggerRoutine Definition {
            get {
                TEDBTriggerRoutine result = FDefinition;
                return result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public TEDBSelectedColumns OldRowColumns {
            get {
                TEDBSelectedColumns result = FOldRowColumns;
                return result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public System.Boolean Executing {
            get {
                System.Boolean result = FExecuting;
                return result;
            }
            set {
                FExecuting = value;
            }
        }
        
        /// <summary>
        /// Copies the scalar fields by value and hands each sub-object to its own Assign, so the
        /// two triggers keep separate sub-objects. If the source is not a TEDBTrigger, only the
        /// base part is copied.
        /// </summary>
        public override void Assign(TEDBConfigObject FromObject)
        {
            base.Assign(FromObject);
            if (FromObject is TEDBTrigger)
            {
                FActionTime = ( FromObject as TEDBTrigger ).FActionTime;
                FActionType = ( FromObject as TEDBTrigger ).FActionType;
                FTriggerColumns.Assign(( FromObject as TEDBTrigger ).FTriggerColumns);
                FConditionExpr.Assign(( FromObject as TEDBTrigger ).FConditionExpr);
                FDefinition.Assign(( FromObject as TEDBTrigger ).FDefinition);
                FOldRowColumns.Assign(( FromObject as TEDBTrigger ).FOldRowColumns);
            }
        }
        
        /// <summary>
        /// Starts from the base result and can only turn it false. FOldRowColumns is not compared,
        /// although Assign copies it.
        /// </summary>
        public override System.Boolean Compare(TEDBConfigObject ObjectToCompare)
        {
            bool result = base.Compare(ObjectToCompare);
            if (result && ObjectToCompare is TEDBTrigger)
            {
                if (FActionTime != ( ObjectToCompare as TEDBTrigger ).FActionTime || FActionType != ( ObjectToCompare as TEDBTrigger ).FActionType || !FTriggerColumns.Compare(( ObjectToCompare as TEDBTrigger ).FTriggerColumns) || !FConditionExpr.Compare(( ObjectToCompare as TEDBTrigger ).FConditionExpr) || !FDefinition.Compare(( ObjectToCompare as TEDBTrigger ).FDefinition))
                {
                    result = false;
                }
            }
            
            return result;
        }
        
        /// <summary>
        /// The stream order is base data, action time, action type, the trigger columns only for
        /// type 2, then the condition, then the definition. Load relies on exactly this order, so
        /// the two methods must change together.
        /// </summary>
        public override void Save(TEDBMemoryStream Stream)
        {
            base.Save(Stream);
            Stream.WriteInteger(FActionTime);
            Stream.WriteInteger(FActionType);
            if (FActionType == 2)
            {
                FTriggerColumns.Save(Stream);
            }
            
            FConditionExpr.Save(Stream);
            FDefinition.Save(Stream);
        }
        
        /// <summary>
        /// The action type must be read before the trigger columns, because it decides whether they
        /// are in the stream at all. For any other type, the existing column list is left as it is.
        /// </summary>
        public override void Load(TEDBMemoryStream Stream)
        {
            base.Load(Stream);
            FActionTime = Stream.ReadInteger();
            FActionType = Stream.ReadInteger();
            if (FActionType == 2)
            {
                FTriggerColumns.Load(Stream);
            }
            
            FConditionExpr.Load(Stream);
            FDefinition.Load(Stream);
        }
        
        /// <summary>
        /// Checks ranges only: action time must be 1 or 2, and action type must be 1, 2 or 3. For
        /// example, an action time of 0 calls TriggerActionTimeError.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            switch (FActionTime)
            {
                case 1 : 
                case 2 : 
                    break;
                
                default : 
                    TriggerActionTimeError();
                    break;
            }
            
            switch (FActionType)
            {
                case 1 : 
                case 2 : 
                case 3 : 
                    break;
                
                default : 
                    TriggerActionTypeError();
                    break;
            }
        }
        
        /// <summary>
        /// Clears the old-row list first so the callbacks made during recompilation start from
        /// empty. A null or empty condition is skipped. The collected columns are then sorted by ID
        /// and duplicates dropped, so entries A, B, A leave A and B in ID order.
        /// </summary>
        public override void Compile()
        {
            FOldRowColumns.Clear();
            FDefinition.Recompile();
            if (!String.IsNullOrEmpty(FConditionExpr.Expression))
            {
                FConditionExpr.Recompile();
            }
            
            TEDBSelectedColumns Columns = FOldRowColumns;
            Columns.SortByID();
            Columns.RemoveDuplicates();
        }
        
        public override void Decompile()
        {
            FOldRowColumns.Clear();
            FDefinition.Decompile();
            if (!String.IsNullOrEmpty(FConditionExpr.Expression))
            {
                FConditionExpr.Decompile();
            }
        }
        
        /// <summary>
        /// Checks only the trigger columns; the condition and the definition are not checked. On a
        /// match, ReferencingObject is overwritten with this trigger, so the caller sees the
        /// trigger rather than the column.
        /// </summary>
        public override System.Boolean ReferencesObject(TEDBConfigObject ObjectToCheck, ref TEDBConfigObject ReferencingObject)
        {
            bool result = FTriggerColumns.ReferencesObject(ObjectToCheck, ref ReferencingObject);
            if (result)
            {
                ReferencingObject = this;
            }
            
            return result;
        }
        
        static TEDBTrigger() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
        }
        
        /// <summary>
        /// This constructor and the parameterless one create no sub-objects, so their fields stay
        /// null. The methods above that use those fields expect the two-argument constructor.
        /// </summary>
        public TEDBTrigger(TEDBConfig OwnerConfig) : 
                base(OwnerConfig)
        {
        }
        
        public TEDBTrigger()
        {
        }
        
        /// <summary>
        /// Stands for TEDBTrigger: its constructor records TEDBTrigger's type handle, ya holds the
        /// one instance made by its static constructor, and each sp overload builds a trigger
        /// through the matching constructor. Only the two-argument sp yields a trigger with
        /// sub-objects.
        /// </summary>
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class fo : TEDBCatalogObject.ep
        {
            
            public fo() : 
                    base()
            {
                FInstanceTypeHandle = typeof(TEDBTrigger).TypeHandle;
                FClassParent = TEDBCatalogObject.ep.xb;
            }
            public static TEDBTrigger.fo ya;
            
            static fo()
            {
                TEDBTrigger.fo.ya = new TEDBTrigger.fo();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBTrigger).TypeHandle);
            }
            
            public override System.Object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            {
                Object result = new TEDBTrigger(OwnerConfig, OwnerCatalog);
                return result;
            }
            
            public override System.Object sp(TEDBConfig OwnerConfig)
            {
                Object result = new TEDBTrigger(OwnerConfig);
                return result;
            }
            
            public virtual System.Object sp()
            {
                Object result = new TEDBTrigger();
                return result;
            }
        }
    }
}
