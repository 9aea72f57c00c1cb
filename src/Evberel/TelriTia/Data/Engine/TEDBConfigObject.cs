/*
 * Defines the base catalog object for the engine. Each object holds an ID, a name, a description,
 * some flags and a dependency list that is built on demand, and it reads its character set,
 * version and Modified flag from the TEDBConfig that owns it. The ID, name and description setters
 * set Modified, but that only reaches the owner when SetModified's conditions hold. Save and Load
 * use one fixed field order, and GetCRC32 hashes a reduced Save. UpdateDependencies fills the list
 * once through the overridable SetDependencies, and FProcessingDependencies stops re-entry. Most
 * hooks here are empty, and the nested classes create instances.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;

namespace Evberel.TelriTia.Data.Engine
{
    using Evberel.TelriTia.Data.Engine.Units;
    
    
    /// <summary>
    /// The public properties go through virtual Get/Set methods, so a subclass changes a property's
    /// behaviour by overriding the method behind it.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBConfigObject : IDisposable
    {
        /// <summary>
        /// Owning config. It stays null when the parameterless constructor is used. In that case
        /// the character set reads as -1, the version reads as 0, Modified reads false and AssignID
        /// does nothing.
        /// </summary>
        internal Evberel.TelriTia.Data.Engine.TEDBConfig FConfig;
        
        /// <summary>
        /// The owner constructor sets this to -1. The parameterless constructor leaves it at 0.
        /// Assign copies it from the source object.
        /// </summary>
        internal int FPosition;
        
        internal int FNewPosition;
        
        /// <summary>
        /// Set to true only at the end of Load.
        /// </summary>
        internal bool FLoaded;
        
        internal bool FRemoved;
        
        /// <summary>
        /// A value of 0 means no ID has been assigned yet. AssignID fills it only in that case.
        /// </summary>
        internal int FID;
        
        /// <summary>
        /// Must be non-null for SetModified to forward to the owner. The parent name lookups also
        /// walk through it.
        /// </summary>
        internal Evberel.TelriTia.Data.Engine.TEDBConfigObject FParent;
        
        internal string FName;
        
        /// <summary>
        /// Load sets this to the loaded name. SetName and Assign leave it unchanged.
        /// </summary>
        internal string FInternalName;
        
        internal string FDescription;
        
        internal bool FHidden;
        
        internal bool FReadOnly;
        
        internal bool FSystemObject;
        
        internal bool FTemporary;
        
        internal bool FTemporaryForSession;
        
        /// <summary>
        /// Stays null until GetDependencies creates it, so every direct use checks for null or goes
        /// through HasDependencies.
        /// </summary>
        internal TEDBSelectedConfigObjects FDependencies;
        
        /// <summary>
        /// Guard flag that stops UpdateDependencies, DependencyExists, AlterDependencies and
        /// DropDependencies from re-entering while one of them is running on this object.
        /// </summary>
        internal bool FProcessingDependencies;
        
        /// <summary>
        /// Cache flag meaning the list is already built. ResetReferences and DropDependencies clear
        /// it so the next UpdateDependencies rebuilds the list.
        /// </summary>
        internal bool FDependenciesSet;
        
        /// <summary>
        /// AddObjects resets this to 0. DependencyExists with OrderedOnly looks only at
        /// dependencies whose order is still 0.
        /// </summary>
        internal int FDependencyOrder;
        
        /// <summary>
        /// Makes Dispose run its body at most once.
        /// </summary>
        protected internal bool Disposed_;
        
        static TEDBConfigObject()
        {
            // Runs the edbconfig unit's class constructor before this type is first used, so that
            // unit's initialisation has happened before any object exists.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
        }
        
        public TEDBConfigObject()
        {
        }
        
        public TEDBConfigObject(Evberel.TelriTia.Data.Engine.TEDBConfig OwnerConfig)
        {
            // The owner is stored as given. The constructor does not check it for null.
            this.FConfig = OwnerConfig;
            // -1 marks an object that has no position yet.
            this.FPosition = -1;
        }
        
        public virtual void Dispose()
        {
            if (!this.Disposed_)
            {
                // FreeAndNil takes an object by ref, so the field goes through a temporary and is
                // written back afterwards.
                object tempVar1 = this.FDependencies;
                Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempVar1);
                this.FDependencies = (TEDBSelectedConfigObjects) tempVar1;
                this.Disposed_ = true;
            }
        }
        
        /// <summary>
        /// Setting the same ID again does nothing. A new ID sets Modified, which SetModified may
        /// still decline to pass to the owner.
        /// </summary>
        internal void SetID(int Value)
        {
            if (Value != this.FID)
            {
                this.FID = Value;
                this.Modified = true;
            }
        }
        
        /// <summary>
        /// Hashes only what Save writes with CRCOnly true: the name when NameRequired holds, and
        /// Hidden. Changes to the ID, description or ReadOnly therefore leave the CRC unchanged.
        /// </summary>
        internal uint GetCRC32()
        {
            uint Result;
            TEDBMemoryStream LMemoryStream;
            // The stream takes the config's character set, which is -1 when there is no owner.
            LMemoryStream = new TEDBMemoryStream(this.ConfigCharacterSet);
            try
            {
                LMemoryStream.BlockSize = 16384;
                {
                    this.Save(LMemoryStream, true);
                }
                // The CRC is computed over the whole stream that Save just filled, with 0 as the
                // argument.
                Result = LMemoryStream.CalculateCRC32(0);
            }
            finally
            {
                // The finally block frees the stream even when Save or the CRC calculation throws.
                object tempVar1 = LMemoryStream;
                Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempVar1);
                LMemoryStream = (TEDBMemoryStream) tempVar1;
            }
            return Result;
        }
        
        /// <summary>
        /// The comparison uses Value before trailing spaces are removed, but only the trimmed text
        /// is stored in FName.
        /// </summary>
        internal void SetName([In] string Value)
        {
            if (Borland.Delphi.Units.System.asp(Value, this.FName) != 0)
            {
                this.FName = Evberel.TelriTia.Data.Engine.Units.edbstring.RTrimString(Value, ' ');
                this.Modified = true;
            }
        }
        
        /// <summary>
        /// The description is stored as given, with no trimming, unlike the name.
        /// </summary>
        internal void SetDescription([In] string Value)
        {
            if (Borland.Delphi.Units.System.asp(Value, this.FDescription) != 0)
            {
                this.FDescription = Value;
                this.Modified = true;
            }
        }
        
        /// <summary>
        /// Always throws error code 100 in this class. The longer message, which names the parent,
        /// is used only when both ParentTypeName and ParentName are non-empty. Line and Column are
        /// passed unchanged to the exception.
        /// </summary>
        protected internal virtual void ValidateError([In] string Msg, [Optional, DefaultParameterValue(0)] int Line, [Optional, DefaultParameterValue(0)] int Column)
        {
            if (((Borland.Delphi.Units.System.asp(this.ParentTypeName, "") != 0) && (Borland.Delphi.Units.System.asp(this.ParentName, "") != 0)))
            {
                throw new EEDBException(100, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("There is an error in the metadata for the %s %s in the %s %s (%s)", new string[] {
                            this.TypeName, 
                            this.FName, 
                            this.ParentTypeName, 
                            this.ParentName, 
                            Msg}), Line, Column);
            }
            throw new EEDBException(100, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("There is an error in the metadata for the %s %s (%s)", new string[] {
                        this.TypeName, 
                        this.FName, 
                        Msg}), Line, Column);
        }
        
        protected internal void CheckEngineVersion(Currency VersionToCheck)
        {
            // Only versions strictly above 2.05 fail. For example, 2.05 passes and 2.06 throws
            // through ValidateError.
            if ((VersionToCheck > ((Currency) (2.05))))
            {
                this.ValidateError("The object has been updated by a newer version of the engine", 0, 0);
            }
        }
        
        /// <summary>
        /// Returns -1 when there is no owning config. GetCRC32 passes that value to its stream.
        /// </summary>
        protected internal virtual int GetConfigCharacterSet()
        {
            int Result;
            if ((this.FConfig != null))
            {
                Result = this.FConfig.CharacterSet;
            }
            else
            {
                Result = -1;
            }
            return Result;
        }
        
        /// <summary>
        /// Returns a version of 0 when there is no owner.
        /// </summary>
        protected internal virtual Currency GetConfigVersion()
        {
            Currency Result;
            if ((this.FConfig != null))
            {
                Result = this.FConfig.Version;
            }
            else
            {
                Result = ((Currency) (0d));
            }
            return Result;
        }
        
        /// <summary>
        /// Reads the owner's flag, so Modified reports whether the whole config has changed, not
        /// just this object.
        /// </summary>
        protected internal virtual bool GetModified()
        {
            bool Result;
            if ((this.FConfig != null))
            {
                Result = this.FConfig.Modified;
            }
            else
            {
                Result = false;
            }
            return Result;
        }
        
        /// <summary>
        /// The value reaches the owner only when the object has both a config and a parent, and is
        /// neither a system object, a temporary object nor a session-temporary object. For example,
        /// renaming a temporary object never marks the config modified.
        /// </summary>
        protected internal virtual void SetModified(bool Value)
        {
            if ((((this.FConfig != null) && (this.FParent != null)) 
                        && (!((this.FSystemObject || this.FTemporary)) 
                        && !(this.FTemporaryForSession))))
            {
                this.FConfig.Modified = Value;
            }
        }
        
        protected internal virtual void SetHidden(bool Value)
        {
            this.FHidden = Value;
        }
        
        protected internal virtual void SetReadOnly(bool Value)
        {
            this.FReadOnly = Value;
        }
        
        protected internal virtual void SetSystemObject(bool Value)
        {
            this.FSystemObject = Value;
        }
        
        protected internal virtual void SetTemporary(bool Value)
        {
            this.FTemporary = Value;
        }
        
        protected internal virtual void SetTemporaryForSession(bool Value)
        {
            this.FTemporaryForSession = Value;
        }
        
        /// <summary>
        /// Always throws error code 406 in this class. The parent is named in the message only when
        /// both parent strings are non-empty.
        /// </summary>
        protected internal virtual void InvalidNameError([In] string InvalidName)
        {
            if (((Borland.Delphi.Units.System.asp(this.ParentTypeName, "") != 0) && (Borland.Delphi.Units.System.asp(this.ParentName, "") != 0)))
            {
                throw new EEDBException(406, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("Invalid %s identifier \'%s\' in the %s %s", new string[] {
                            this.TypeName, 
                            InvalidName, 
                            this.ParentTypeName, 
                            this.ParentName}));
            }
            throw new EEDBException(406, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("Invalid %s identifier \'%s\'", new string[] {
                        this.TypeName, 
                        InvalidName}));
        }
        
        protected internal virtual string GetName()
        {
            string Result;
            Result = this.FName;
            return Result;
        }
        
        /// <summary>
        /// The base class always returns true. Save, Load and ValidateName branch on this value.
        /// </summary>
        protected internal virtual bool GetNameRequired()
        {
            bool Result;
            Result = true;
            return Result;
        }
        
        protected internal virtual bool GetNameValidation()
        {
            bool Result;
            Result = true;
            return Result;
        }
        
        /// <summary>
        /// The base type name "object" is used in every error message built here unless a subclass
        /// overrides it.
        /// </summary>
        protected internal virtual string GetTypeName()
        {
            string Result;
            Result = "object";
            return Result;
        }
        
        /// <summary>
        /// When the parent is a TEDBConfigObjects collection, the lookup moves on to that
        /// collection's own parent name, so the collection level is skipped. It repeats through
        /// nested collections until a non-collection parent supplies its name, or until a missing
        /// parent yields "".
        /// </summary>
        protected internal virtual string GetParentName()
        {
            string Result;
            if ((this.Parent != null))
            {
                if (((object)this.Parent is TEDBConfigObjects))
                {
                    Result = this.Parent.ParentName;
                }
                else
                {
                    Result = this.Parent.Name;
                }
            }
            else
            {
                Result = "";
            }
            return Result;
        }
        
        /// <summary>
        /// Uses the same climb as GetParentName, but returns the type name of the first parent that
        /// is not a collection.
        /// </summary>
        protected internal virtual string GetParentTypeName()
        {
            string Result;
            if ((this.Parent != null))
            {
                if (((object)this.Parent is TEDBConfigObjects))
                {
                    Result = this.Parent.ParentTypeName;
                }
                else
                {
                    Result = this.Parent.TypeName;
                }
            }
            else
            {
                Result = "";
            }
            return Result;
        }
        
        /// <summary>
        /// Always throws error code 200 in this class. It uses the same rule as ValidateError for
        /// choosing the message.
        /// </summary>
        protected internal virtual void SystemObjectError()
        {
            if (((Borland.Delphi.Units.System.asp(this.ParentTypeName, "") != 0) && (Borland.Delphi.Units.System.asp(this.ParentName, "") != 0)))
            {
                throw new EEDBException(200, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("This operation cannot be performed on the system %s %s in the %s %s or any privileges granted to it", new string[] {
                            this.TypeName, 
                            this.FName, 
                            this.ParentTypeName, 
                            this.ParentName}));
            }
            throw new EEDBException(200, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("This operation cannot be performed on the system %s %s or any privileges granted to it", new string[] {
                        this.TypeName, 
                        this.FName}));
        }
        
        /// <summary>
        /// Clears the entries but keeps the list object. Resetting FDependenciesSet makes the next
        /// UpdateDependencies call SetDependencies again.
        /// </summary>
        protected internal virtual void ResetReferences()
        {
            if (this.HasDependencies)
            {
                this.FDependencies.Clear();
            }
            this.FDependenciesSet = false;
        }
        
        /// <summary>
        /// Does not create the list, unlike the Dependencies property. A null list counts the same
        /// as an empty one.
        /// </summary>
        protected internal virtual bool GetHasDependencies()
        {
            bool Result;
            if (((this.FDependencies != null) 
                        && (this.FDependencies.Count > 0)))
            {
                Result = true;
            }
            else
            {
                Result = false;
            }
            return Result;
        }
        
        /// <summary>
        /// Builds this object's own list first. Then, for each entry, it asks that entry's
        /// DependencyParentObject whether it depends back on this object, and stops at the first
        /// match.
        /// </summary>
        protected internal virtual bool GetHasMutualDependencies()
        {
            int I1;
            int T1;
            bool Result;
            Result = false;
            this.UpdateDependencies();
            if (this.HasDependencies)
            {
                int tempVar1 = 0;
                // T1 is raised to Count and used as an exclusive bound. For example, a Count of 3
                // checks indexes 0, 1 and 2, and a Count of 0 skips the loop.
                T1 = ((this.Dependencies.Count - 1));
                I1 = tempVar1;
                if ((T1 >= I1))
                {
                    T1 += 1;
                    do
                    {
                        // DependencyExists on the other object runs that object's
                        // UpdateDependencies. If that object is already processing dependencies,
                        // the call returns false.
                        if (this.Dependencies[I1].DependencyParentObject.DependencyExists(this, false))
                        {
                            Result = true;
                            break;
                        }
                        I1 += 1;
                    }
                    while ((I1 != T1));
                }
            }
            return Result;
        }
        
        /// <summary>
        /// Reading this creates an empty list tied to the owning config on first use, even when
        /// nothing is ever added to it.
        /// </summary>
        protected internal virtual TEDBSelectedConfigObjects GetDependencies()
        {
            TEDBSelectedConfigObjects Result;
            if ((this.FDependencies == null))
            {
                this.FDependencies = new TEDBSelectedConfigObjects(this.FConfig);
            }
            Result = this.FDependencies;
            return Result;
        }
        
        /// <summary>
        /// Empty in the base class, so a plain object ends up with no dependencies.
        /// UpdateDependencies is this method's only caller here.
        /// </summary>
        protected internal virtual void SetDependencies()
        {
        }
        
        /// <summary>
        /// Empty hook. AlterDependencies runs it under the FProcessingDependencies guard.
        /// </summary>
        protected internal virtual void RenameDependencies([In] string NewName)
        {
        }
        
        /// <summary>
        /// Empty hook. ResetID runs it while FID still holds the old ID and NewID holds the
        /// replacement.
        /// </summary>
        protected internal virtual void ResetDependencies(int NewID)
        {
        }
        
        /// <summary>
        /// Empty hook. DropDependencies runs it and then marks the list as not built.
        /// </summary>
        protected internal virtual void DeleteDependencies()
        {
        }
        
        /// <summary>
        /// The base class returns the object itself, which makes IsDependentObject an identity
        /// check unless this is overridden.
        /// </summary>
        protected internal virtual Evberel.TelriTia.Data.Engine.TEDBConfigObject GetDependencyParentObject()
        {
            TEDBConfigObject Result;
            Result = this;
            return Result;
        }
        
        protected internal virtual void AddDependenciesToObject(Evberel.TelriTia.Data.Engine.TEDBConfigObject TargetObject)
        {
        }
        
        protected internal virtual void ResetDependenciesToObject(Evberel.TelriTia.Data.Engine.TEDBConfigObject TargetObject, int NewID)
        {
        }
        
        protected internal virtual void RenameDependenciesToObject(Evberel.TelriTia.Data.Engine.TEDBConfigObject TargetObject, [In] string NewName)
        {
        }
        
        protected internal virtual void DeleteDependenciesToObject(Evberel.TelriTia.Data.Engine.TEDBConfigObject TargetObject)
        {
        }
        
        /// <summary>
        /// Always throws error code 201. One of four messages is chosen depending on whether this
        /// object and DependentObject each have both a parent type name and a parent name. The
        /// dependent object's name is read through Name, and this object's through FName.
        /// </summary>
        protected internal virtual void DependencyError(Evberel.TelriTia.Data.Engine.TEDBConfigObject DependentObject, [In] string OperationName)
        {
            if (((Borland.Delphi.Units.System.asp(DependentObject.ParentTypeName, "") != 0) && (Borland.Delphi.Units.System.asp(DependentObject.ParentName, "") != 0)))
            {
                if (((Borland.Delphi.Units.System.asp(this.ParentTypeName, "") != 0) 
                            && (Borland.Delphi.Units.System.asp(this.ParentName, "") != 0)))
                {
                    throw new EEDBException(201, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s in the %s %s cannot be %s because it is still referenced by the %s %s in the %s %s", new string[] {
                                this.TypeName, 
                                this.FName, 
                                this.ParentTypeName, 
                                this.ParentName, 
                                OperationName, 
                                DependentObject.TypeName, 
                                DependentObject.Name, 
                                DependentObject.ParentTypeName, 
                                DependentObject.ParentName}));
                }
                throw new EEDBException(201, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s cannot be %s because it is still referenced by the %s %s in the %s %s", new string[] {
                            this.TypeName, 
                            this.FName, 
                            OperationName, 
                            DependentObject.TypeName, 
                            DependentObject.Name, 
                            DependentObject.ParentTypeName, 
                            DependentObject.ParentName}));
            }
            if (((Borland.Delphi.Units.System.asp(this.ParentTypeName, "") != 0) && (Borland.Delphi.Units.System.asp(this.ParentName, "") != 0)))
            {
                throw new EEDBException(201, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s in the %s %s cannot be %s because it is still referenced by the %s %s", new string[] {
                            this.TypeName, 
                            this.FName, 
                            this.ParentTypeName, 
                            this.ParentName, 
                            OperationName, 
                            DependentObject.TypeName, 
                            DependentObject.Name}));
            }
            throw new EEDBException(201, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s cannot be %s because it is still referenced by the %s %s", new string[] {
                        this.TypeName, 
                        this.FName, 
                        OperationName, 
                        DependentObject.TypeName, 
                        DependentObject.Name}));
        }
        
        /// <summary>
        /// Matches when this object is SourceObject. It also matches when DependencyParentObject
        /// has been overridden to return some other object P and SourceObject is P. The second test
        /// is skipped when the parent object is this object itself.
        /// </summary>
        protected internal virtual bool IsDependentObject(Evberel.TelriTia.Data.Engine.TEDBConfigObject SourceObject)
        {
            bool Result;
            Result = object.Equals(((object) (this)), ((object) (SourceObject)));
            if (!(Result) && !object.Equals(((object) (this.DependencyParentObject)), ((object) (this))))
            {
                Result = object.Equals(((object) (this.DependencyParentObject)), ((object) (SourceObject)));
            }
            return Result;
        }
        
        /// <summary>
        /// Hidden objects are left out. Each object that is added starts with a DependencyOrder of
        /// 0.
        /// </summary>
        protected internal virtual void AddObjects(TEDBSelectedConfigObjects ObjectsList)
        {
            if (!this.FHidden)
            {
                this.FDependencyOrder = 0;
                ObjectsList.Add(this);
            }
        }
        
        /// <summary>
        /// Trailing spaces are removed first, and then the result is trimmed with "\r\n".
        /// </summary>
        protected internal string TrimCatalogExpression([In] string Value)
        {
            string Result;
            Result = Evberel.TelriTia.Data.Engine.Units.edbstring.RTrimString(Evberel.TelriTia.Data.Engine.Units.edbstring.RTrimString(Value, ' '), "\r\n");
            return Result;
        }
        
        /// <summary>
        /// The default statement terminator is '!'. The base class builds nothing.
        /// </summary>
        protected internal virtual void BuildAlterSQL(int OperationType, [Optional, DefaultParameterValue(null)] Evberel.TelriTia.Data.Engine.TEDBConfigObject TargetObject, [In] [Optional, DefaultParameterValue('!')] char StatementTerminator)
        {
        }
        
        /// <summary>
        /// Runs only when there is an owner and the ID is 0, so a second call does not take another
        /// ID. FID is written directly, so Modified is not set.
        /// </summary>
        protected internal virtual void AssignID()
        {
            if (((this.FConfig != null) && (this.FID == 0)))
            {
                this.FID = this.FConfig.GetNextID();
            }
        }
        
        /// <summary>
        /// Adds up the sizes of the three strings, plus the list's own MemorySize when the list
        /// exists. No list adds nothing.
        /// </summary>
        protected internal virtual int GetMemorySize()
        {
            int Result;
            Result = 0;
            Result += Evberel.TelriTia.Data.Engine.Units.edbstring.StringSize(this.FName);
            Result += Evberel.TelriTia.Data.Engine.Units.edbstring.StringSize(this.FInternalName);
            Result += Evberel.TelriTia.Data.Engine.Units.edbstring.StringSize(this.FDescription);
            if ((this.FDependencies != null))
            {
                Result += this.FDependencies.MemorySize;
            }
            return Result;
        }
        
        protected internal virtual int GetMemoryCount()
        {
            int Result;
            Result = 1;
            return Result;
        }
        
        protected internal virtual bool IsValidIdentifier([In] string Value)
        {
            bool Result;
            Result = Evberel.TelriTia.Data.Engine.Units.edbstring.ValidIdentifier(Value);
            return Result;
        }
        
        /// <summary>
        /// An empty name fails only when NameRequired is true. A non-empty name fails when
        /// NameValidation is on and either the identifier check fails or the object is not
        /// temporary and the name is longer than 40 characters. For example, a valid 41-character
        /// name passes only on a temporary object.
        /// </summary>
        protected internal virtual void ValidateName([In] string NewName)
        {
            // InvalidNameError throws in this class, so an empty required name never reaches the
            // checks below.
            if ((this.NameRequired && (Borland.Delphi.Units.System.asp(NewName, "") == 0)))
            {
                this.InvalidNameError(NewName);
            }
            if (((Borland.Delphi.Units.System.asp(NewName, "") != 0) 
                        && this.NameValidation))
            {
                if ((!(this.IsValidIdentifier(NewName)) 
                            || (!(this.FTemporary) 
                            && ((NewName == null ? 0 : NewName.Length) > 40))))
                {
                    this.InvalidNameError(NewName);
                }
            }
        }
        
        [Browsable(false)]
        public Evberel.TelriTia.Data.Engine.TEDBConfig Config
        {
            get
            {
                return this.FConfig;
            }
        }
        
        /// <summary>
        /// Calls the owner every time it is read, and returns -1 when there is no owner.
        /// </summary>
        [Browsable(false)]
        public int ConfigCharacterSet
        {
            get
            {
                return this.GetConfigCharacterSet();
            }
        }
        
        [Browsable(false)]
        public Currency ConfigVersion
        {
            get
            {
                return this.GetConfigVersion();
            }
        }
        
        [Browsable(false)]
        public int Position
        {
            get
            {
                return this.FPosition;
            }
            set
            {
                this.FPosition = value;
            }
        }
        
        [Browsable(false)]
        public int NewPosition
        {
            get
            {
                return this.FNewPosition;
            }
            set
            {
                this.FNewPosition = value;
            }
        }
        
        [Browsable(false)]
        public bool Loaded
        {
            get
            {
                return this.FLoaded;
            }
            set
            {
                this.FLoaded = value;
            }
        }
        
        [Browsable(false)]
        public bool Removed
        {
            get
            {
                return this.FRemoved;
            }
            set
            {
                this.FRemoved = value;
            }
        }
        
        /// <summary>
        /// The setter goes through SetID, so only an actual change sets Modified. Assign, Load,
        /// AssignID and ResetID write FID without setting it.
        /// </summary>
        [Browsable(false)]
        public int ID
        {
            get
            {
                return this.FID;
            }
            set
            {
                this.SetID(value);
            }
        }
        
        /// <summary>
        /// Computed again on every read by running Save into a new stream.
        /// </summary>
        [Browsable(false)]
        public uint CRC32
        {
            get
            {
                return this.GetCRC32();
            }
        }
        
        [Browsable(false)]
        public Evberel.TelriTia.Data.Engine.TEDBConfigObject Parent
        {
            get
            {
                return this.FParent;
            }
            set
            {
                this.FParent = value;
            }
        }
        
        [Browsable(false)]
        public bool NameValidation
        {
            get
            {
                return this.GetNameValidation();
            }
        }
        
        [Browsable(false)]
        public bool NameRequired
        {
            get
            {
                return this.GetNameRequired();
            }
        }
        
        /// <summary>
        /// The setter goes through SetName, which trims trailing spaces.
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            get
            {
                return this.GetName();
            }
            [param: In]
            set
            {
                this.SetName(value);
            }
        }
        
        [Browsable(false)]
        public string InternalName
        {
            get
            {
                return this.FInternalName;
            }
            set
            {
                this.FInternalName = value;
            }
        }
        
        [Browsable(false)]
        public string TypeName
        {
            get
            {
                return this.GetTypeName();
            }
        }
        
        [Browsable(false)]
        public string ParentName
        {
            get
            {
                return this.GetParentName();
            }
        }
        
        [Browsable(false)]
        public string ParentTypeName
        {
            get
            {
                return this.GetParentTypeName();
            }
        }
        
        [Browsable(false)]
        public string Description
        {
            get
            {
                return this.FDescription;
            }
            [param: In]
            set
            {
                this.SetDescription(value);
            }
        }
        
        [Browsable(false)]
        public bool Hidden
        {
            get
            {
                return this.FHidden;
            }
            set
            {
                this.SetHidden(value);
            }
        }
        
        [Browsable(false)]
        public bool ReadOnly
        {
            get
            {
                return this.FReadOnly;
            }
            set
            {
                this.SetReadOnly(value);
            }
        }
        
        [Browsable(false)]
        public bool SystemObject
        {
            get
            {
                return this.FSystemObject;
            }
            set
            {
                this.SetSystemObject(value);
            }
        }
        
        [Browsable(false)]
        public bool Temporary
        {
            get
            {
                return this.FTemporary;
            }
            set
            {
                this.SetTemporary(value);
            }
        }
        
        [Browsable(false)]
        public bool TemporaryForSession
        {
            get
            {
                return this.FTemporaryForSession;
            }
            set
            {
                this.SetTemporaryForSession(value);
            }
        }
        
        /// <summary>
        /// The getter reads the owner's flag. The setter is filtered by the conditions in
        /// SetModified.
        /// </summary>
        [Browsable(false)]
        public bool Modified
        {
            get
            {
                return this.GetModified();
            }
            set
            {
                this.SetModified(value);
            }
        }
        
        [Browsable(false)]
        public bool HasDependencies
        {
            get
            {
                return this.GetHasDependencies();
            }
        }
        
        /// <summary>
        /// May build the dependency list for this object and for the objects it depends on.
        /// </summary>
        [Browsable(false)]
        public bool HasMutualDependencies
        {
            get
            {
                return this.GetHasMutualDependencies();
            }
        }
        
        [Browsable(false)]
        public Evberel.TelriTia.Data.Engine.TEDBConfigObject DependencyParentObject
        {
            get
            {
                return this.GetDependencyParentObject();
            }
        }
        
        /// <summary>
        /// Creates the list on first read. Use HasDependencies to test for entries without creating
        /// it.
        /// </summary>
        [Browsable(false)]
        public TEDBSelectedConfigObjects Dependencies
        {
            get
            {
                return this.GetDependencies();
            }
        }
        
        [Browsable(false)]
        public int DependencyOrder
        {
            get
            {
                return this.FDependencyOrder;
            }
            set
            {
                this.FDependencyOrder = value;
            }
        }
        
        [Browsable(false)]
        public int MemorySize
        {
            get
            {
                return this.GetMemorySize();
            }
        }
        
        [Browsable(false)]
        public int MemoryCount
        {
            get
            {
                return this.GetMemoryCount();
            }
        }
        
        /// <summary>
        /// Only clears the dependency cache. The ID, name and flags are kept.
        /// </summary>
        public virtual void Reset()
        {
            this.ResetReferences();
        }
        
        /// <summary>
        /// For example, if FID is 7 and GetNextID returns 12, FID is set to 0 so that AssignID
        /// takes 12. FID is then put back to 7 while ResetDependencies(12) runs, so the hooks see
        /// both IDs. The finally block sets it to 12 even if a hook throws. Modified is never set
        /// here.
        /// </summary>
        public virtual void ResetID()
        {
            int LOldID = this.FID;
            int LNewID;
            this.FID = 0;
            this.AssignID();
            LNewID = this.FID;
            this.FID = LOldID;
            try
            {
                this.ResetDependencies(LNewID);
            }
            finally
            {
                this.FID = LNewID;
            }
        }
        
        /// <summary>
        /// Copies the position, ID, name, description, Hidden and ReadOnly directly. The internal
        /// name, system and temporary flags, parent and config are left unchanged. Afterwards it
        /// requests Modified and clears the dependency cache.
        /// </summary>
        public virtual void Assign(Evberel.TelriTia.Data.Engine.TEDBConfigObject FromObject, [Optional, DefaultParameterValue(true)] bool CopyReferences)
        {
            this.FPosition = FromObject.FPosition;
            this.FID = FromObject.FID;
            this.FName = FromObject.FName;
            this.FDescription = FromObject.FDescription;
            this.FHidden = FromObject.FHidden;
            this.FReadOnly = FromObject.FReadOnly;
            this.Modified = true;
            this.ResetReferences();
        }
        
        /// <summary>
        /// Compares the ID only when CompareID is true, then the names through SameString, then the
        /// descriptions. Hidden and ReadOnly are not compared.
        /// </summary>
        public virtual bool Compare(Evberel.TelriTia.Data.Engine.TEDBConfigObject ObjectToCompare, [Optional, DefaultParameterValue(true)] bool CompareID)
        {
            bool Result;
            Result = true;
            if (((CompareID && (this.FID != ObjectToCompare.FID)) 
                        || (!(Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(this.FName, ObjectToCompare.FName)) 
                        || (Borland.Delphi.Units.System.asp(this.FDescription, ObjectToCompare.FDescription) != 0))))
            {
                Result = false;
            }
            return Result;
        }
        
        /// <summary>
        /// Two objects count as the same when their ClassType results are equal and SameString
        /// accepts their names. The ID and description are ignored.
        /// </summary>
        public virtual bool Same(Evberel.TelriTia.Data.Engine.TEDBConfigObject ObjectToCompare)
        {
            bool Result;
            Result = true;
            if ((!(object.Equals(((object) (ObjectToCompare.ClassType())), ((object) (this.ClassType())))) 
                        || !(Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(this.FName, ObjectToCompare.FName))))
            {
                Result = false;
            }
            return Result;
        }
        
        /// <summary>
        /// The full layout is ID, then name and description when NameRequired holds, then Hidden
        /// and ReadOnly. Load reads in this same order, so both methods must change together. The
        /// CRC layout is a separate, shorter one.
        /// </summary>
        public virtual void Save(TEDBMemoryStream Stream, [Optional, DefaultParameterValue(false)] bool CRCOnly)
        {
            if (CRCOnly)
            {
                if (this.NameRequired)
                {
                    Stream.WriteString(this.FName, 0, false, 0);
                }
                Stream.WriteBoolean(this.FHidden);
            }
            else
            {
                Stream.WriteInteger(this.FID);
                if (this.NameRequired)
                {
                    Stream.WriteString(this.FName, 0, false, 0);
                    Stream.WriteString(this.FDescription, 0, false, 0);
                }
                Stream.WriteBoolean(this.FHidden);
                Stream.WriteBoolean(this.FReadOnly);
            }
        }
        
        /// <summary>
        /// Reads the layout that Save writes. Fields are set directly, so Modified is not touched.
        /// The dependency cache is cleared because the loaded data can differ from what built it.
        /// </summary>
        public virtual void Load(TEDBMemoryStream Stream)
        {
            this.FID = Stream.ReadInteger();
            if (this.NameRequired)
            {
                Stream.ReadString(ref this.FName, false, 0);
                // The internal name is set to the name exactly as it was stored.
                this.FInternalName = this.FName;
                Stream.ReadString(ref this.FDescription, false, 0);
            }
            this.FHidden = Stream.ReadBoolean();
            this.FReadOnly = Stream.ReadBoolean();
            this.ResetReferences();
            this.FLoaded = true;
        }
        
        /// <summary>
        /// Returns the leading integer without moving the stream, because the finally block
        /// restores the position even if the read fails. This relies on the full Save layout
        /// starting with the ID.
        /// </summary>
        public int PeekID(TEDBMemoryStream Stream)
        {
            int LPosition = Stream.Position;
            try
            {
                return Stream.ReadInteger();
            }
            finally
            {
                Stream.Position = LPosition;
            }
        }
        
        public virtual void Validate()
        {
            this.ValidateName(this.FName);
        }
        
        public virtual void Compile()
        {
        }
        
        public virtual void Decompile()
        {
        }
        
        public virtual void CheckSystemObject()
        {
            if (this.FSystemObject)
            {
                this.SystemObjectError();
            }
        }
        
        /// <summary>
        /// Runs only when the list is not built yet and no dependency operation is in progress.
        /// FDependenciesSet is set only after SetDependencies returns, so a failure leaves it false
        /// and the next call tries again. The guard flag is always cleared afterwards.
        /// </summary>
        public virtual void UpdateDependencies()
        {
            if ((!(this.FDependenciesSet) && !(this.FProcessingDependencies)))
            {
                this.FProcessingDependencies = true;
                try
                {
                    this.SetDependencies();
                    if (this.HasDependencies)
                    {
                        // The list is sorted by ID before duplicates are removed.
                        this.FDependencies.SortByID();
                        this.FDependencies.RemoveDuplicates();
                    }
                    this.FDependenciesSet = true;
                }
                finally
                {
                    this.FProcessingDependencies = false;
                }
            }
        }
        
        /// <summary>
        /// Throws for the first dependency only, after sorting, and does nothing when the list is
        /// empty.
        /// </summary>
        public virtual void CheckDependencies([In] string OperationName)
        {
            this.UpdateDependencies();
            if (this.HasDependencies)
            {
                this.DependencyError(this.FDependencies[0], OperationName);
            }
        }
        
        /// <summary>
        /// Unlike DropDependencies, this leaves FDependenciesSet as it is, so the cached list stays
        /// in use after a rename.
        /// </summary>
        public virtual void AlterDependencies([In] string NewName)
        {
            if (!this.FProcessingDependencies)
            {
                this.FProcessingDependencies = true;
                try
                {
                    this.RenameDependencies(NewName);
                }
                finally
                {
                    this.FProcessingDependencies = false;
                }
            }
        }
        
        public virtual void DropDependencies()
        {
            if (!this.FProcessingDependencies)
            {
                this.FProcessingDependencies = true;
                try
                {
                    // Clearing the flag after the hook makes the next UpdateDependencies rebuild
                    // the list.
                    this.DeleteDependencies();
                    this.FDependenciesSet = false;
                }
                finally
                {
                    this.FProcessingDependencies = false;
                }
            }
        }
        
        /// <summary>
        /// Checks only this object's direct dependencies, each through IsDependentObject, and does
        /// not follow them further. When OrderedOnly is true, only entries whose DependencyOrder is
        /// 0 are considered.
        /// </summary>
        public virtual bool DependencyExists(Evberel.TelriTia.Data.Engine.TEDBConfigObject SourceObject, [Optional, DefaultParameterValue(false)] bool OrderedOnly)
        {
            bool Result;
            Result = false;
            // This must run before the guard is set, because UpdateDependencies does nothing while
            // FProcessingDependencies is true.
            this.UpdateDependencies();
            // If this object is already inside a dependency operation, for example in a cycle
            // where A checks B and B checks A, the method returns false instead of recursing.
            if (!this.FProcessingDependencies)
            {
                this.FProcessingDependencies = true;
                try
                {
                    if (this.HasDependencies)
                    {
                        for (int I = 0; I <= (this.FDependencies.Count - 1); I++)
                        {
                            if ((!(OrderedOnly) || (this.FDependencies[I].DependencyOrder == 0)))
                            {
                                if (this.FDependencies[I].IsDependentObject(SourceObject))
                                {
                                    Result = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                finally
                {
                    this.FProcessingDependencies = false;
                }
            }
            return Result;
        }
        
        /// <summary>
        /// All five SQL builders return "" in the base class, so a plain object contributes no
        /// statements.
        /// </summary>
        public virtual string GetCreateSQL([Optional, DefaultParameterValue(true)] bool IncludeDependentObjects, [Optional, DefaultParameterValue(false)] bool DependentObjectsOnly, [Optional, DefaultParameterValue(false)] bool Restricted)
        {
            return "";
        }
        
        public virtual string GetPostCreateSQL()
        {
            return "";
        }
        
        public virtual string GetAlterSQL()
        {
            return "";
        }
        
        public virtual string GetPreDropSQL()
        {
            return "";
        }
        
        public virtual string GetDropSQL([Optional, DefaultParameterValue(true)] bool IncludeDependentObjects, [Optional, DefaultParameterValue(false)] bool DependentObjectsOnly)
        {
            return "";
        }
        
        /// <summary>
        /// Delegates to the Borland.Delphi object helper.
        /// </summary>
        public void Free()
        {
            Borland.Delphi.TObjectHelper.Free(this);
        }
        
        /// <summary>
        /// Same compares objects by the value this returns.
        /// </summary>
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
        public Borland.Delphi.TClass ClassType()
        {
            return Borland.Delphi.TObjectHelper.ClassType(this);
        }
        
        /// <summary>
        /// These class-level methods take the metaclass as Self and pass it to TObjectHelper.
        /// </summary>
        [Borland.Delphi.TMethodAttribute(4u)]
        public static string ClassName(Evberel.TelriTia.Data.Engine.TEDBConfigObject.MetaTEDBConfigObject Self)
        {
            return Borland.Delphi.TObjectHelper.ClassName(Self);
        }
        
        [Borland.Delphi.TMethodAttribute(4u)]
        public static bool ClassNameIs(Evberel.TelriTia.Data.Engine.TEDBConfigObject.MetaTEDBConfigObject Self, [In] string Name)
        {
            return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
        }
        
        [Borland.Delphi.TMethodAttribute(4u)]
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
        public static Borland.Delphi.TClass ClassParent(Evberel.TelriTia.Data.Engine.TEDBConfigObject.MetaTEDBConfigObject Self)
        {
            return Borland.Delphi.TObjectHelper.ClassParent(Self);
        }
        
        [Borland.Delphi.TMethodAttribute(4u)]
        public static Type ClassInfo(Evberel.TelriTia.Data.Engine.TEDBConfigObject.MetaTEDBConfigObject Self)
        {
            return Borland.Delphi.TObjectHelper.ClassInfo(Self);
        }
        
        [Borland.Delphi.TMethodAttribute(4u)]
        public static bool InheritsFrom(Evberel.TelriTia.Data.Engine.TEDBConfigObject.MetaTEDBConfigObject Self, Borland.Delphi.TClass AClass)
        {
            return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
        }
        
        [Borland.Delphi.TMethodAttribute(4u)]
        public static System.Reflection.MemberInfo MethodAddress(Evberel.TelriTia.Data.Engine.TEDBConfigObject.MetaTEDBConfigObject Self, [In] string AName)
        {
            return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
        }
        
        [Borland.Delphi.TMethodAttribute(4u)]
        public static string MethodName(Evberel.TelriTia.Data.Engine.TEDBConfigObject.MetaTEDBConfigObject Self, System.Reflection.MemberInfo ACode)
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
        /// Class reference for TEDBConfigObject. Its Create overloads mirror the two constructors.
        /// </summary>
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class MetaTEDBConfigObject : Borland.Delphi.TClass
        {
            /// <summary>
            /// The single instance, created by the static constructor.
            /// </summary>
            public static Evberel.TelriTia.Data.Engine.TEDBConfigObject.MetaTEDBConfigObject Instance;
            
            public MetaTEDBConfigObject()
            {
                // Ties this reference to the TEDBConfigObject type.
                this.FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBConfigObject).TypeHandle;
            }
            
            static MetaTEDBConfigObject()
            {
                Evberel.TelriTia.Data.Engine.TEDBConfigObject.MetaTEDBConfigObject.Instance = new Evberel.TelriTia.Data.Engine.TEDBConfigObject.MetaTEDBConfigObject();
                // Running the outer class's static constructor also runs the edbconfig unit's
                // initialisation through it.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBConfigObject).TypeHandle);
            }
            
            public virtual object Create(Evberel.TelriTia.Data.Engine.TEDBConfig OwnerConfig)
            {
                object Result;
                // Creates an owned object with a position of -1.
                Result = new Evberel.TelriTia.Data.Engine.TEDBConfigObject(OwnerConfig);
                return Result;
            }
            
            public virtual object Create()
            {
                object Result;
                // Creates an object with no owner, so the owner-dependent values fall back to
                // their defaults.
                Result = new Evberel.TelriTia.Data.Engine.TEDBConfigObject();
                return Result;
            }
        }
        
        /// <summary>
        /// Class reference that the config object classes derive their own from. The xg
        /// overloads create an instance of the class referred to, with or without an owner
        /// config.
        /// </summary>
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class ei : Evberel.TelriTia.Data.Engine.TEDBConfigObject.MetaTEDBConfigObject
        {
            /// <summary>
            /// Assigned once by the static constructor below.
            /// </summary>
            public static Evberel.TelriTia.Data.Engine.TEDBConfigObject.ei aay;
            
            public ei()
            {
                // Like its base, this points at TEDBConfigObject itself rather than a subclass.
                this.FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBConfigObject).TypeHandle;
            }
            
            static ei()
            {
                Evberel.TelriTia.Data.Engine.TEDBConfigObject.ei.aay = new Evberel.TelriTia.Data.Engine.TEDBConfigObject.ei();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBConfigObject).TypeHandle);
            }
            
            public virtual object xg(Evberel.TelriTia.Data.Engine.TEDBConfig OwnerConfig)
            {
                object Result;
                // Gives the same result as the base class's Create with an owner.
                Result = new Evberel.TelriTia.Data.Engine.TEDBConfigObject(OwnerConfig);
                return Result;
            }
            
            public virtual object xg()
            {
                object Result;
                // Gives the same result as the base class's parameterless Create.
                Result = new Evberel.TelriTia.Data.Engine.TEDBConfigObject();
                return Result;
            }
        }
    }
}
