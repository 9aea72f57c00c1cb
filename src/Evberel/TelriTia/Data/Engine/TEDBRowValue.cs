/*
 * A database row keeps one of these values for each column, holding the owning row collection and
 * the column definition. The constructor copies the column's data type, subtype, scale and
 * collation into the value, and keeps the starting collation so ResetCollation can restore it.
 * Truncation, range, conversion and read-only failures are all thrown as EEDBException code 1011,
 * with the column name in the message. SetModified marks the value dirty, marks the row values of
 * every referencing column dirty as well, and then flags the owning collection. Blob members do
 * nothing in this base class.
 */
namespace Evberel.TelriTia.Data.Engine
{
    using System;
    using System.Security.Cryptography;
    using System.Runtime.InteropServices;
    using Evberel.TelriTia.Data;
    using Evberel.TelriTia.Data.Engine;
    using Evberel.TelriTia.Data.Engine.Units;

    using Borland.Delphi;
    /// <summary>
    /// Row data value base class 
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbrow")]
    public abstract class TEDBRowValue : TEDBValue
    {
        /// <summary>
        /// Each instance records TEDBRowValue's type handle and uses TEDBValue.dr.aah as its class
        /// parent; aat holds one shared instance.
        /// </summary>
        [ComVisible(false), CLSCompliant(false)]
        public class ed : TEDBValue.dr
        {
            public static TEDBRowValue.ed aat = new TEDBRowValue.ed();
            
            public ed()
            {
                this.FInstanceTypeHandle = typeof(TEDBRowValue).TypeHandle;
                this.FClassParent = TEDBValue.dr.aah;
            }

            /// <summary>
            /// Forces TEDBRowValue's static constructor to run, which in turn runs edbrow's, before
            /// this class is used.
            /// </summary>
            static ed()
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRowValue).TypeHandle);
            }

            public virtual object xg(TEDBRowValues Owner, TEDBColumn ColumnToUse)
            {
                object NewInstance = null;
                return NewInstance;
            }

		}
        /// <summary>
        /// The owning collection; SetModified indexes its Items by a column's Position and sets its
        /// FModified flag.
        /// </summary>
        internal TEDBRowValues FRowValues;
        internal TEDBColumn FColumn;
        /// <summary>
        /// The collation taken from the column at construction, kept so ResetCollation can undo
        /// later changes to Collation.
        /// </summary>
        internal int FOriginalCollation;
        internal bool FModified;
        /// <summary>
        /// Holds the previous value of FModified, captured at the start of each SetModified call
        /// that gets past the re-entrancy guard.
        /// </summary>
        internal bool FLastModified;
        /// <summary>
        /// True only while SetModified is running on this instance, so a recursive call back into
        /// the same value is ignored.
        /// </summary>
        internal bool FSettingModified = false;

        /// <summary>
        /// Each concrete row value supplies its own blob stream, and the BlobStream property
        /// returns it.
        /// </summary>
        protected internal abstract TEDBMemoryStream GetBlobStream();

        /// <summary>
        /// Always throws. When Assignment is true the message quotes the offending value; otherwise
        /// it gives a generic truncation text. Both forms name the column.
        /// </summary>
        protected internal override void TruncationError([In] string ErrorValue, [Optional, DefaultParameterValue(false)] bool Assignment)
        {
            if (Assignment)
            {
                throw new EEDBException(1011, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new string[] { "column", Column.Name, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The value %s would result in truncation", new string[] { ErrorValue })}));
            }
            else
            {
                throw new EEDBException(1011, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new string[] { "column", Column.Name, "The value would result in truncation" }));
            }
        }

        /// <summary>
        /// Always throws. The message names the column's data type, which comes from DataType and
        /// SubType, and it includes ErrorValue only when Assignment is true.
        /// </summary>
        protected internal override void RangeError([In] string ErrorValue, [Optional, DefaultParameterValue(false)] bool Assignment)
        {
            if (Assignment)
            {
                throw new EEDBException(1011, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new string[] { "column", Column.Name, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The value %s is out of the range of permissible values for the %s type", new string[] { ErrorValue, Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToString(DataType, SubType) })}));
            }
            else
            {
                throw new EEDBException(1011, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new string[] { "column", Column.Name, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The value is out of the range of permissible values for the %s type", new string[] { Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToString(DataType, SubType) })}));
            }
        }

        /// <summary>
        /// Always throws, with the same message layout as the other errors; ErrorValue appears only
        /// for assignments.
        /// </summary>
        protected internal override void ConversionError([In] string ErrorValue, [Optional, DefaultParameterValue(false)] bool Assignment)
        {
            if (Assignment)
            {
                throw new EEDBException(1011, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new string[] { "column", Column.Name, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("A conversion error occurred with the value %s", new string[] { ErrorValue })}));
            }
            else
            {
                throw new EEDBException(1011, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new string[] { "column", Column.Name, "A conversion error occurred with the value" }));
            }
        }

        protected internal virtual void ReadOnlyError()
        {
            throw new EEDBException(1011, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new string[] { "column", Column.Name, "The assignment target is read-only" }));
        }

        /// <summary>
        /// Callers use this before writing; a read-only column makes it throw through
        /// ReadOnlyError.
        /// </summary>
        protected internal virtual void CheckNotReadOnly()
        {
            if (Column.ReadOnly)
            {
                this.ReadOnlyError();
            }
        }

        /// <summary>
        /// Setting false only records the flags. Setting true also spreads to the row values of
        /// referencing columns and to the owning collection. Spreading happens through their
        /// Modified property, so it continues down chains of references.
        /// </summary>
        protected internal virtual void SetModified(bool Value)
        {
            // If a referencing column points back to this value, the recursive Modified assignment
            // lands here while the flag is set and does nothing, so the spreading cannot loop
            // forever.
            if (!FSettingModified)
            {
                FSettingModified = true;
                try
                {
                    // This is captured before the new value is stored, so LastModified reports the
                    // state before this call.
                    FLastModified = FModified;
                    FModified = Value;
                    if (FModified)
                    {
                        TEDBColumn InstanceToUse = FColumn;
                        int ToValue;
                        if (InstanceToUse.HasReferencingColumns)
                        {
                            int I = 0;
                            ToValue = InstanceToUse.ReferencingColumns.Count - 1;
                            var Threshold = I;
                            if (ToValue >= Threshold)
                            {
                                ToValue++;
                                // Each referencing column's Position selects its value in the same
                                // row, and that value is cast to TEDBRowValue and marked modified.
                                do
                                {
                                    (FRowValues.Items[InstanceToUse.ReferencingColumns[I].Position] as TEDBRowValue).Modified = true;
                                    I++;
                                }
                                while (!(I == ToValue));
                            }
                        }

                        // The field is written directly, so the whole row is marked changed
                        // without calling back into any setter.
                        FRowValues.FModified = true;
                    }
                }
                finally
                {
                    // The flag is cleared in finally, so an exception during spreading does not
                    // leave this value ignoring later SetModified calls.
                    FSettingModified = false;
                }
            }
        }

        /// <summary>
        /// The base class has no blob, so it reports block number 0 and size 0, and the matching
        /// setters discard the value; subclasses override these.
        /// </summary>
        protected internal virtual int GetBlobBlockNumber()
        {
            int ReturnValue = 0;
            return ReturnValue;
        }

        protected internal virtual void SetBlobBlockNumber(int NewBlockNumber)
        {
        }

        protected internal virtual int GetBlobSize()
        {
            int ReturnValue = 0;
            return ReturnValue;
        }

        protected internal virtual void SetBlobSize(int NewBlobSize)
        {
        }
        /// <summary>
        /// The character set comes from the owner. Type details are copied from the column once, so
        /// later changes to the column do not reach an existing value.
        /// </summary>
        public TEDBRowValue(TEDBRowValues Owner, TEDBColumn ColumnToUse) : base(Owner.CharacterSet)
        {
            FRowValues = Owner;
            FColumn = ColumnToUse;
            DataType = FColumn.DataType;
            SubType = FColumn.SubType;
            Scale = FColumn.Scale;
            Collation = FColumn.Collation;
            FOriginalCollation = FColumn.Collation;
        }

        /// <summary>
        /// Disposed_ makes a second Dispose call do nothing.
        /// </summary>
        public override void Dispose()
        {
            if (!Disposed_)
            {
                base.Dispose();
                Disposed_ = true;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public TEDBRowValues RowValues
        {
            get
            {
                TEDBRowValues ReturnValue = FRowValues;
                return ReturnValue;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public TEDBColumn Column
        {
            get
            {
                TEDBColumn ReturnValue = FColumn;
                return ReturnValue;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public TEDBMemoryStream BlobStream
        {
            get
            {
                TEDBMemoryStream ReturnValue = GetBlobStream();
                return ReturnValue;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int BlobBlockNumber
        {
            get
            {
                int ReturnValue = GetBlobBlockNumber();
                return ReturnValue;
            }
            set
            {
                SetBlobBlockNumber(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int BlobSize
        {
            get
            {
                int ReturnValue = GetBlobSize();
                return ReturnValue;
            }
            set
            {
                SetBlobSize(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool Modified
        {
            get
            {
                bool ReturnValue = FModified;
                return ReturnValue;
            }
            set
            {
                SetModified(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool LastModified
        {
            get
            {
                bool ReturnValue = FLastModified;
                return ReturnValue;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int OriginalCollation
        {
            get
            {
                int ReturnValue = FOriginalCollation;
                return ReturnValue;
            }
        }

        public void ResetCollation()
        {
            Collation = FOriginalCollation;
        }

        /// <summary>
        /// Clears the dirty flag directly, without touching LastModified and without spreading to
        /// other values, then releases any loaded blob data.
        /// </summary>
        public virtual void Reset()
        {
            FModified = false;
            UnloadBlobStream();
        }

        /// <summary>
        /// The base versions of LoadBlobStream, SaveBlobStream and UnloadBlobStream do nothing, so
        /// Reset is safe to call on values that have no blob.
        /// </summary>
        public virtual void LoadBlobStream()
        {
        }
                public virtual void SaveBlobStream(int RowVersion)
        {
        }

        public virtual void UnloadBlobStream()
        {
        }

		/// <summary>
		/// Makes sure edbrow's static initialisation has run before any TEDBRowValue member is
		/// used.
		/// </summary>
		static TEDBRowValue()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbrow).TypeHandle);
		}
	}
}
