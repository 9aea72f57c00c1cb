/*
 * Represents one column listed by a trigger, and stores it only as a column ID. The column object
 * is looked up on first read from the table four Parent links up, and cached until ResetReferences
 * clears the cache. Setting Column updates the ID, and marks the object modified only when the ID
 * differs. Save, Load, Assign, Compare and ReferencesObject all work on the ID and never on the
 * cached object.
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
    public class TEDBTriggerColumn : TEDBCatalogObject
    {
        /// <summary>
        /// Cache only; it is not saved or copied and may be null until GetColumn fills it.
        /// </summary>
        internal TEDBColumn FColumn;
        internal System.Int32 FColumnID;
        
        /// <summary>
        /// The lookup by FColumnID runs only while the cache is null, so later reads reuse the same
        /// object. The object four Parent links up must be a TEDBBaseTable.
        /// </summary>
        internal TEDBColumn GetColumn() {
            if (FColumn == null)
            {
                FColumn = ( Parent.Parent.Parent.Parent as TEDBBaseTable ).Columns.FindByID(FColumnID, true) as TEDBColumn;
            }
            
            TEDBColumn result = FColumn;
            return result;
        }
        
        /// <summary>
        /// Value must not be null, since its ID is read. The cache is set every time, but Modified
        /// changes only when the ID is new; for example, setting a column with ID 5 over ID 5 marks
        /// nothing.
        /// </summary>
        internal void SetColumn(TEDBColumn Value) {
            FColumn = Value;
            if (FColumn.ID != FColumnID)
            {
                FColumnID = FColumn.ID;
                Modified = true;
            }
        }
        
        protected internal System.Int32 ColumnID {
            get {
                System.Int32 result = FColumnID;
                return result;
            }
        }
        
        protected internal override System.String GetTypeName() {
            String result = "trigger column";
            return result;
        }
        
        /// <summary>
        /// No name is needed; an entry is identified by its column ID.
        /// </summary>
        protected internal override System.Boolean GetNameRequired() {
            bool result = false;
            return result;
        }
        
        /// <summary>
        /// Drops only the cached object and keeps FColumnID, so the next Column read looks the
        /// column up again.
        /// </summary>
        protected internal override void ResetReferences() {
            FColumn = null;
        }
        
        [System.ComponentModel.Browsable(false)]
        public TEDBColumn Column {
            get {
                TEDBColumn result = GetColumn();
                return result;
            }
            set {
                SetColumn(value);
            }
        }
        
        /// <summary>
        /// Copies the ID but not the cached object, so the copy resolves its own column on first
        /// use.
        /// </summary>
        public override void Assign(TEDBConfigObject FromObject)
        {
            base.Assign(FromObject);
            if (FromObject is TEDBTriggerColumn)
            {
                FColumnID = ( FromObject as TEDBTriggerColumn ).FColumnID;
            }
        }
        
        /// <summary>
        /// Does not call base.Compare, so only the type and the column ID count. Two entries with
        /// the same ID compare equal whatever else they hold.
        /// </summary>
        public override System.Boolean Compare(TEDBConfigObject ObjectToCompare)
        {
            bool result = false;
            if (ObjectToCompare is TEDBTriggerColumn)
            {
                result = true;
                if (FColumnID != ( ObjectToCompare as TEDBTriggerColumn ).FColumnID)
                {
                    result = false;
                }
            }
            
            return result;
        }
        
        /// <summary>
        /// The ID follows the base data in the stream; Load reads it back from the same position.
        /// </summary>
        public override void Save(TEDBMemoryStream Stream)
        {
            base.Save(Stream);
            Stream.WriteInteger(FColumnID);
        }
        
        public override void Load(TEDBMemoryStream Stream)
        {
            base.Load(Stream);
            FColumnID = Stream.ReadInteger();
        }
        
        public override void Validate()
        {
            base.Validate();
        }
        
        /// <summary>
        /// Matches any TEDBColumn with the same ID and leaves ReferencingObject untouched.
        /// TEDBTrigger.ReferencesObject replaces ReferencingObject with the trigger when its column
        /// list reports a match.
        /// </summary>
        public override System.Boolean ReferencesObject(TEDBConfigObject ObjectToCheck, ref TEDBConfigObject ReferencingObject)
        {
            bool result = ObjectToCheck is TEDBColumn && FColumnID == ObjectToCheck.ID;
            return result;
        }
        
        static TEDBTriggerColumn() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
        }
        
        public TEDBTriggerColumn(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
                base(OwnerConfig, OwnerCatalog)
        {
        }
        
        public TEDBTriggerColumn(TEDBConfig OwnerConfig) : 
                base(OwnerConfig)
        {
        }
        
        public TEDBTriggerColumn()
        {
        }
        
        /// <summary>
        /// Stands for TEDBTriggerColumn: it records that type's handle, yc holds the single
        /// instance, and the sp overloads build entries through the matching constructors.
        /// </summary>
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class fq : TEDBCatalogObject.ep
        {
            
            public fq() : 
                    base()
            {
                FInstanceTypeHandle = typeof(TEDBTriggerColumn).TypeHandle;
                FClassParent = TEDBCatalogObject.ep.xb;
            }
            public static TEDBTriggerColumn.fq yc;
            
            static fq()
            {
                TEDBTriggerColumn.fq.yc = new TEDBTriggerColumn.fq();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBTriggerColumn).TypeHandle);
            }
            
            public override System.Object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            {
                Object result = new TEDBTriggerColumn(OwnerConfig, OwnerCatalog);
                return result;
            }
            
            public override System.Object sp(TEDBConfig OwnerConfig)
            {
                Object result = new TEDBTriggerColumn(OwnerConfig);
                return result;
            }
            
            public virtual System.Object sp()
            {
                Object result = new TEDBTriggerColumn();
                return result;
            }
        }
    }
}
