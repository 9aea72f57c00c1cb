/*
 * Forms the abstract base for executing a statement. The constructor creates the parameter values
 * through the derived class and turns on WantLiveResult, the only Want flag that starts true; the
 * others start false and are only stored here. The live-result state, execution plan, affected row
 * count and elapsed time are read through abstract getters on every access. Dispose frees the
 * parameter values before disposing the base.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Delphi;
using edbcommon;
using edbcursor;
using edbparam;

namespace edbstmtmgr
{
    [TUnitName("edbstmtmgr")]
    public abstract class TEDBStatementManager : TEDBSignedObject
    {
        internal TEDBParamValues FParamValues;
        /// <summary>
        /// The only Want flag with a non-false default, set in the constructor.
        /// </summary>
        internal bool FWantLiveResult;
        internal bool FWantConstrained;
        internal bool FWantExecutionPlan;
        internal bool FWantProgress;
        internal bool FWantStatusMessages;
        internal bool FWantLogMessages;

        /// <summary>
        /// Runs inside the base constructor ahead of any derived constructor body, so it cannot
        /// depend on state that the derived constructor sets.
        /// </summary>
        protected internal abstract TEDBParamValues CreateParamValues();

        protected internal abstract bool GetLiveResult();

        protected internal abstract string GetExecutionPlan();

        protected internal abstract int GetAffectedRowCount();

        protected internal abstract uint GetElapsedTime();

        public TEDBStatementManager()
        {
            FParamValues = CreateParamValues();
            // Set only after CreateParamValues returns, so the flag is still false while that
            // override runs.
            FWantLiveResult = true;
        }

        public override void Dispose()
        {
            if ( !Disposed_ )
            {
                // A ref argument must be a variable of exactly the parameter's object type, so the
                // field goes through a temporary and gets the value back; the Disposed_ guard
                // stops a second run.
                object tempRefParam_ = (object)(FParamValues);
                global::edbcommon.Units.edbcommon.FreeAndNil(ref tempRefParam_);
                FParamValues = tempRefParam_ as TEDBParamValues;
                base.Dispose();
                Disposed_ = (bool)(true);
            };
        }

        public abstract TEDBCursor Execute();

        static TEDBStatementManager()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::edbstmtmgr.Units.edbstmtmgr).TypeHandle);
        }

        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class StatementManagerClass : TEDBSignedObject.cq
        {
            public static TEDBStatementManager.StatementManagerClass Instance;

            public StatementManagerClass()
            {
                FInstanceTypeHandle = typeof(TEDBStatementManager).TypeHandle;
                FClassParent = TEDBSignedObject.cq.vd;
            }

            static StatementManagerClass()
            {
                Instance = new TEDBStatementManager.StatementManagerClass();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBStatementManager).TypeHandle);
            }

            /// <summary>
            /// Returns null, since an abstract class cannot be instantiated.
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
        public bool WantLiveResult
        {
            get
            {
                bool result;

                result = FWantLiveResult;
                return result;
            }

            set
            {
                FWantLiveResult = value;
            }
        }

        [Browsable(false)]
        public bool WantConstrained
        {
            get
            {
                bool result;

                result = FWantConstrained;
                return result;
            }

            set
            {
                FWantConstrained = value;
            }
        }

        [Browsable(false)]
        public bool WantExecutionPlan
        {
            get
            {
                bool result;

                result = FWantExecutionPlan;
                return result;
            }

            set
            {
                FWantExecutionPlan = value;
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
        public bool LiveResult
        {
            get
            {
                bool result;

                // Comes from GetLiveResult and is not taken from WantLiveResult in this class, so
                // the requested and reported values can differ.
                result = GetLiveResult();
                return result;
            }
        }

        [Browsable(false)]
        public string ExecutionPlan
        {
            get
            {
                string result;

                result = GetExecutionPlan();
                return result;
            }
        }

        [Browsable(false)]
        public int AffectedRowCount
        {
            get
            {
                int result;

                // Each read calls the derived getter again; no value is cached here.
                result = GetAffectedRowCount();
                return result;
            }
        }

        [Browsable(false)]
        public uint ElapsedTime
        {
            get
            {
                uint result;

                result = GetElapsedTime();
                return result;
            }
        }
    }
}
