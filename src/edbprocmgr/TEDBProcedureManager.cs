/*
 * Serves as the abstract base for running a procedure: a derived class supplies the parameter
 * values, the elapsed time and Execute, which returns a TEDBCursor. The constructor obtains the
 * parameter values once, Dispose frees them, and the three Want flags start false and are only
 * stored here for derived classes to read.
 */
using System;
using System.ComponentModel;
using Borland.Delphi;
using edbcommon;
using edbcursor;
using edbparam;

namespace edbprocmgr
{
    [TUnitName("edbprocmgr")]
    public abstract class TEDBProcedureManager : TEDBSignedObject
    {
        internal TEDBParamValues FParamValues;
        internal bool FWantProgress;
        internal bool FWantStatusMessages;
        internal bool FWantLogMessages;

        /// <summary>
        /// Called from the base constructor before any derived constructor body has run, so an
        /// override must not rely on fields that the derived constructor sets.
        /// </summary>
        protected internal abstract TEDBParamValues CreateParamValues();

        public TEDBProcedureManager()
        {
            FParamValues = CreateParamValues();
        }

        public override void Dispose()
        {
            if ( !Disposed_ )
            {
                // The parameter values are freed before base disposal runs; the object-typed
                // temporary is needed because the ref parameter is declared as object. The
                // Disposed_ check makes a second call do nothing.
                object tempRefParam_ = (object)(FParamValues);
                global::edbcommon.Units.edbcommon.FreeAndNil(ref tempRefParam_);
                FParamValues = tempRefParam_ as TEDBParamValues;
                base.Dispose();
                Disposed_ = (bool)(true);
            };
        }

        protected internal abstract uint GetElapsedTime();

        public abstract TEDBCursor Execute();

        static TEDBProcedureManager()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::edbprocmgr.Units.edbprocmgr).TypeHandle);
        }

        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class ProcedureManagerClass : TEDBSignedObject.cq
        {
            public static TEDBProcedureManager.ProcedureManagerClass Instance;

            public ProcedureManagerClass()
            {
                FInstanceTypeHandle = typeof(TEDBProcedureManager).TypeHandle;
                FClassParent = TEDBSignedObject.cq.vd;
            }

            static ProcedureManagerClass()
            {
                Instance = new TEDBProcedureManager.ProcedureManagerClass();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBProcedureManager).TypeHandle);
            }

            /// <summary>
            /// Returns null instead of an instance, because the class is abstract.
            /// </summary>
            public override object sp()
            {
                object o = null;
                return o;
            }

        }

        [Browsable(false)]
        public TEDBParamValues ParamValues
        {
            get
            {
                TEDBParamValues result;

                result = FParamValues;
                return result;
            }
        }

        [Browsable(false)]
        public bool WantProgress
        {
            get
            {
                bool result;

                result = FWantProgress;
                return result;
            }

            set
            {
                FWantProgress = value;
            }
        }

        [Browsable(false)]
        public bool WantStatusMessages
        {
            get
            {
                bool result;

                result = FWantStatusMessages;
                return result;
            }

            set
            {
                FWantStatusMessages = value;
            }
        }

        [Browsable(false)]
        public bool WantLogMessages
        {
            get
            {
                bool result;

                result = FWantLogMessages;
                return result;
            }

            set
            {
                FWantLogMessages = value;
            }
        }

        [Browsable(false)]
        public uint ElapsedTime
        {
            get
            {
                uint result;

                // Asked of the derived class on every read; nothing is cached.
                result = GetElapsedTime();
                return result;
            }
        }
    }
}
