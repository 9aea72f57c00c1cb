/*
 * Holds an expression as a chain of tokens that it either owns as a private copy or only
 * references, depending on the virtual GetOwnsTokens. SetTokens, Clear and GetMemorySize each
 * check that ownership flag when called, so an owned chain is copied on assignment, freed on
 * clearing and counted in the size, while a borrowed chain is only stored and dropped. Dispose
 * clears once, guarded by Disposed_. The static constructor forces the edbexpr type's initializer
 * to run, and the nested fh class keeps one static instance and can create new TEDBExpr objects.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
    [TUnitName("Evberel.TelriTia.Data.Engine.edbexpr")]
    public class TEDBExpr : IDisposable
    {
        /// <summary>
        /// Head of the token chain; when OwnsTokens is true this object frees it in Clear,
        /// otherwise it only holds a reference.
        /// </summary>
        internal TEDBExprToken FTokens;
        /// <summary>
        /// Set after the first Dispose so that later calls skip Clear and do not free the chain
        /// twice.
        /// </summary>
        protected internal bool Disposed_;

        protected internal virtual string GetTypeName()
        {
            return "expression";
        }

        /// <summary>
        /// Defaults to true. SetTokens and Clear each read this at call time, so a copied chain is
        /// freed by Clear only if this still returns true then.
        /// </summary>
        protected internal virtual bool GetOwnsTokens()
        {
            return true;
        }

        /// <summary>
        /// Empty in the base class, so reported errors are ignored unless a subclass overrides
        /// this.
        /// </summary>
        protected internal virtual void ExpressionError([In] string Msg, int Line, int Col)
        {
        }

        protected internal virtual void SetTokens(TEDBExprToken TokensToSet)
        {
            // Clearing first releases any previously owned chain before FTokens is overwritten.
            Clear();
            if (OwnsTokens)
            {
                // An owning expression keeps its own copy, so the caller's chain stays the
                // caller's to change or free.
                FTokens = edbexpr.CopyTokens(TokensToSet);
            }
            else
            {
                FTokens = TokensToSet;
            }
        }

        /// <summary>
        /// Only owned tokens count; a borrowed or null chain gives 0.
        /// </summary>
        protected internal virtual int GetMemorySize()
        {
            int result = 0;
            if (OwnsTokens && FTokens != null)
            {
                result += FTokens.MemorySize;
            }
            return result;
        }

        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                Clear();
                Disposed_ = true;
            }
        }

        [Browsable(false)]
        public TEDBExprToken Tokens
        {
            set
            {
                SetTokens(value);
            }
            get
            {
                return FTokens;
            }
        }

        [Browsable(false)]
        public string TypeName
        {
            get
            {
                return GetTypeName();
            }
        }

        [Browsable(false)]
        public bool OwnsTokens
        {
            get
            {
                return GetOwnsTokens();
            }
        }

        [Browsable(false)]
        public int MemorySize
        {
            get
            {
                return GetMemorySize();
            }
        }

        public virtual void Clear()
        {
            if (OwnsTokens)
            {
                // FTokens is passed by reference so the callee can update the field itself.
                edbexpr.FreeTokens(ref FTokens);
            }
            else
            {
                FTokens = null;
            }
        }

        /// <summary>
        /// When CopyReferences is false nothing is copied. Going through SetTokens means an owning
        /// target copies the source chain while a non-owning one shares it.
        /// </summary>
        public virtual void Assign(TEDBExpr FromExpr, [DefaultParameterValue(true)] bool CopyReferences)
        {
            if (CopyReferences)
            {
                SetTokens(FromExpr.FTokens);
            }
        }

        public virtual bool Compare(TEDBExpr ExprToCompare)
        {
            // ExprToCompare must be non-null, because its field is read directly.
            return edbexpr.CompareTokens(FTokens, ExprToCompare.FTokens);
        }

        /// <summary>
        /// Empty in the base class; nothing is written.
        /// </summary>
        public virtual void Save(TEDBMemoryStream Stream)
        {
        }

        /// <summary>
        /// Empty in the base class; nothing is read.
        /// </summary>
        public virtual void Load(TEDBMemoryStream Stream)
        {
        }

        public void Free()
        {
            TObjectHelper.Free(this);
        }

        [return: TAliasType(typeof(g))]
        public g ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        [TMethod(4u)]
        public static string ClassName(fh Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [TMethod(4u)]
        public static bool ClassNameIs(fh Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [TMethod(4u)]
        [return: TAliasType(typeof(g))]
        public static g ClassParent(fh Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethod(4u)]
        public static Type ClassInfo(fh Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethod(4u)]
        public static bool InheritsFrom(fh Self, g AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }

        [TMethod(4u)]
        public static System.Reflection.MemberInfo MethodAddress(fh Self, [In] string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }

        [TMethod(4u)]
        public static string MethodName(fh Self, System.Reflection.MemberInfo ACode)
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

        static TEDBExpr()
        {
            // Runs the edbexpr class constructor whenever TEDBExpr is first initialized.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbexpr).TypeHandle);
        }

        [ComVisible(false)]
        [CLSCompliant(false)]
        public class fh : g
        {
            public static fh abx;

            public fh()
            {
                // Records TEDBExpr's type handle in the inherited FInstanceTypeHandle.
                FInstanceTypeHandle = typeof(TEDBExpr).TypeHandle;
            }

            static fh()
            {
                // abx is set before the outer class constructor runs, so it exists once that
                // constructor starts.
                abx = new fh();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBExpr).TypeHandle);
            }

            public virtual object xg()
            {
                // Returns a new expression with no tokens, typed as object.
                TEDBExpr Result = new TEDBExpr();
                return Result;
            }
        }
    }
}
