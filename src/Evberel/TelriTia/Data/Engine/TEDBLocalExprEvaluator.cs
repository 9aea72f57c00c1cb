/*
 * Part of the local expression evaluator. It dispatches SQL control and DDL statement tokens to
 * handler methods through delegate tables, and creates the runtime value object that each kind of
 * token needs. It also owns the evaluator context, which callers swap with NewContext and put back
 * with RestoreContext, and a value stack that parks token values. For routine calls it copies
 * parameters in and out. Each ALTER handler shown follows the same pattern: a Begin call on the
 * database or session manager, evaluation of the statement's clauses, then End, or Cancel on
 * failure. In every case the error is passed to HandleException with a handler-specific code and
 * then rethrown.
 */
using System;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	public partial class TEDBLocalExprEvaluator : Evberel.TelriTia.Data.Engine.TEDBExprEvaluator
	{

    /// <summary>
    /// Stack of parked values. PushValue moves a token's value onto it, and PopValue moves the top
    /// item back into a token, freeing whatever value that token held before.
    /// </summary>
    internal Evberel.TelriTia.Data.Engine.TEDBValues FValueStack;

    /// <summary>
    /// The context every handler here reads: the current database manager, the current table, the
    /// Aborted flag and the notification callback. NewContext and RestoreContext replace it.
    /// </summary>
    internal Evberel.TelriTia.Data.Engine.TEDBEvaluatorContext FContext;

    /// <summary>
    /// Binds each control-statement slot to its handler. Slots 5 and 23 are not assigned by this
    /// method, so they keep whatever the table held before it ran.
    /// </summary>
    internal void BuildControlTable()
    {
      FControlTable[0] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateABORT);
      FControlTable[1] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateCALL);
      FControlTable[2] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateCASE);
      FControlTable[3] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateCLOSE);
      FControlTable[4] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateCOMMIT);
      FControlTable[6] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateDELETECURSOR);
      FControlTable[7] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateEXECUTE);
      FControlTable[8] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateEXECUTEIMMEDIATE);
      FControlTable[9] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateFETCH);
      FControlTable[10] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateFOR);
      FControlTable[11] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateIF);
      FControlTable[12] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateINSERTCURSOR);
      FControlTable[13] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateITERATE);
      FControlTable[14] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateLEAVE);
      FControlTable[15] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateLOGEVENT);
      FControlTable[16] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateLOOP);
      FControlTable[17] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateOPEN);
      FControlTable[18] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluatePREPARE);
      FControlTable[19] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateRAISE);
      FControlTable[20] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateREFRESH);
      FControlTable[21] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateREPEAT);
      FControlTable[22] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateRETRY);
      FControlTable[24] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateROLLBACK);
      FControlTable[25] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateSET);
      FControlTable[26] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateSETLOGMSG);
      FControlTable[27] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateSETPROGRESS);
      FControlTable[28] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateSETSTATUSMSG);
      FControlTable[29] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateSTARTTRANS);
      FControlTable[30] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateUNPREPARE);
      FControlTable[31] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateUPDATECURSOR);
      FControlTable[32] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateUSEDB);
      FControlTable[33] = new Evberel.TelriTia.Data.Engine.TEDBControlEvaluator(this.EvaluateWHILE);
    }

    /// <summary>
    /// Binds top-level statement slots. Slots 6, 15, 20, 31, 35, 36 and 39 are not set here. Slot 0
    /// (EvaluateALTER) does not do the work itself; it forwards to the alter sub-table built below.
    /// </summary>
    internal void BuildStatementsTable()
    {
      FStatementsTable[0] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateALTER);
      FStatementsTable[1] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateBACKUPDB);
      FStatementsTable[2] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateBACKUPSSTORE);
      FStatementsTable[3] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateCOMPAREDB);
      FStatementsTable[4] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateCOPYFILE);
      FStatementsTable[5] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateCREATE);
      FStatementsTable[7] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDELETEFILE);
      FStatementsTable[8] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDISABLE);
      FStatementsTable[9] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDISCONNECTSESSION);
      FStatementsTable[10] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDROP);
      FStatementsTable[11] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateEMPTYTABLE);
      FStatementsTable[12] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateENABLE);
      FStatementsTable[13] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateEXPORTTABLE);
      FStatementsTable[14] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateFILESSTORE);
      FStatementsTable[16] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateGRANTPRIVILEGES);
      FStatementsTable[17] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateGRANTROLES);
      FStatementsTable[18] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateIMPORTTABLE);
      FStatementsTable[19] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateINFOCOLLATE);
      FStatementsTable[21] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateLOADDBUPDATES);
      FStatementsTable[22] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateMIGRATEDB);
      FStatementsTable[23] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateOPTIMIZETABLE);
      FStatementsTable[24] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluatePUBLISH);
      FStatementsTable[25] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateREMOVESESSION);
      FStatementsTable[26] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRENAME);
      FStatementsTable[27] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRENAMEFILE);
      FStatementsTable[28] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateREPAIRTABLE);
      FStatementsTable[29] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRESET);
      FStatementsTable[30] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRESTOREDB);
      FStatementsTable[32] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateREVOKEPRIVILEGES);
      FStatementsTable[33] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateREVOKEROLES);
      FStatementsTable[34] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateSAVEDBUPDATES);
      FStatementsTable[37] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateSETMIGRATOR);
      FStatementsTable[38] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateUNPUBLISH);
      FStatementsTable[40] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateUPDATESSTORE);
      FStatementsTable[41] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateVERIFYTABLE);
    }

    /// <summary>
    /// Fills the CREATE sub-table. It uses the same object-kind numbering as the alter, drop and
    /// rename tables, for example 3 for job, 4 for store, 8 for table, 11 for trigger and 15 for
    /// module. Because each line writes its own slot, the order of the lines does not matter.
    /// </summary>
    internal void BuildCreateStatementsTable()
    {
      FCreateStatementsTable[0] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateCREATEDB);
      FCreateStatementsTable[1] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateCREATEFUNC);
      FCreateStatementsTable[2] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateCREATEINDEX);
      FCreateStatementsTable[3] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateCREATEJOB);
      FCreateStatementsTable[5] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateCREATEMIGRATOR);
      FCreateStatementsTable[15] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateCREATEMODULE);
      FCreateStatementsTable[6] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateCREATEPROC);
      FCreateStatementsTable[7] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateCREATEROLE);
      FCreateStatementsTable[4] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateCREATESTORE);
      FCreateStatementsTable[8] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateCREATETABLE);
      FCreateStatementsTable[9] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateCREATETEXTFILTER);
      FCreateStatementsTable[10] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateCREATETEXTINDEX);
      FCreateStatementsTable[11] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateCREATETRIGGER);
      FCreateStatementsTable[12] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateCREATEUSER);
      FCreateStatementsTable[13] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateCREATEVIEW);
      FCreateStatementsTable[14] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateCREATEWORDGEN);
    }

    /// <summary>
    /// Fills the ALTER sub-table that EvaluateALTER indexes with TokenID - 1. For example, a token
    /// with TokenID 9 lands in slot 8 and runs EvaluateALTERTABLE. All sixteen slots, 0 through 15,
    /// are filled.
    /// </summary>
    internal void BuildAlterStatementsTable()
    {
      FAlterStatementsTable[0] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateALTERDB);
      FAlterStatementsTable[1] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateALTERFUNC);
      FAlterStatementsTable[2] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateALTERINDEX);
      FAlterStatementsTable[3] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateALTERJOB);
      FAlterStatementsTable[5] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateALTERMIGRATOR);
      FAlterStatementsTable[15] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateALTERMODULE);
      FAlterStatementsTable[6] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateALTERPROC);
      FAlterStatementsTable[7] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateALTERROLE);
      FAlterStatementsTable[4] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateALTERSTORE);
      FAlterStatementsTable[8] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateALTERTABLE);
      FAlterStatementsTable[9] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateALTERTEXTFILTER);
      FAlterStatementsTable[10] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateALTERTEXTINDEX);
      FAlterStatementsTable[11] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateALTERTRIGGER);
      FAlterStatementsTable[12] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateALTERUSER);
      FAlterStatementsTable[13] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateALTERVIEW);
      FAlterStatementsTable[14] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateALTERWORDGEN);
    }

    /// <summary>
    /// Fills the DROP sub-table with the same kind numbering. Slot 10, which is text index in the
    /// create and alter tables, is set to null explicitly rather than bound to a handler.
    /// </summary>
    internal void BuildDropStatementsTable()
    {
      FDropStatementsTable[0] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDROPDB);
      FDropStatementsTable[1] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDROPFUNC);
      FDropStatementsTable[2] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDROPINDEX);
      FDropStatementsTable[3] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDROPJOB);
      FDropStatementsTable[5] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDROPMIGRATOR);
      FDropStatementsTable[15] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDROPMODULE);
      FDropStatementsTable[6] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDROPPROC);
      FDropStatementsTable[7] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDROPROLE);
      FDropStatementsTable[4] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDROPSTORE);
      FDropStatementsTable[8] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDROPTABLE);
      FDropStatementsTable[9] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDROPTEXTFILTER);
      FDropStatementsTable[10] = null;
      FDropStatementsTable[11] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDROPTRIGGER);
      FDropStatementsTable[12] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDROPUSER);
      FDropStatementsTable[13] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDROPVIEW);
      FDropStatementsTable[14] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDROPWORDGEN);
    }

    /// <summary>
    /// Fills the RENAME sub-table with the same kind numbering. As in the drop table, slot 10 is
    /// set to null explicitly.
    /// </summary>
    internal void BuildRenameStatementsTable()
    {
      FRenameStatementsTable[0] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRENAMEDB);
      FRenameStatementsTable[1] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRENAMEFUNC);
      FRenameStatementsTable[2] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRENAMEINDEX);
      FRenameStatementsTable[3] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRENAMEJOB);
      FRenameStatementsTable[5] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRENAMEMIGRATOR);
      FRenameStatementsTable[15] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRENAMEMODULE);
      FRenameStatementsTable[6] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRENAMEPROC);
      FRenameStatementsTable[7] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRENAMEROLE);
      FRenameStatementsTable[4] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRENAMESTORE);
      FRenameStatementsTable[8] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRENAMETABLE);
      FRenameStatementsTable[9] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRENAMETEXTFILTER);
      FRenameStatementsTable[10] = null;
      FRenameStatementsTable[11] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRENAMETRIGGER);
      FRenameStatementsTable[12] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRENAMEUSER);
      FRenameStatementsTable[13] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRENAMEVIEW);
      FRenameStatementsTable[14] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRENAMEWORDGEN);
    }

    /// <summary>
    /// Only the trigger (11) and job (3) kinds get ENABLE handlers. No other slot is written by
    /// this method.
    /// </summary>
    internal void BuildEnableStatementsTable()
    {
      FEnableStatementsTable[11] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateENABLETRIGGER);
      FEnableStatementsTable[3] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateENABLEJOB);
    }

    /// <summary>
    /// Mirrors the enable table: only trigger (11) and job (3) get DISABLE handlers.
    /// </summary>
    internal void BuildDisableStatementsTable()
    {
      FDisableStatementsTable[11] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDISABLETRIGGER);
      FDisableStatementsTable[3] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateDISABLEJOB);
    }

    /// <summary>
    /// Slot 16, for session statistics, lies past the 0 to 15 object-kind range the other
    /// sub-tables use. Slot 3 is the job kind, as elsewhere.
    /// </summary>
    internal void BuildResetStatementsTable()
    {
      FResetStatementsTable[16] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRESETSESSIONSTATS);
      FResetStatementsTable[3] = new Evberel.TelriTia.Data.Engine.TEDBStatementEvaluator(this.EvaluateRESETJOB);
    }

    /// <summary>
    /// Forwards a token and an optional exception to the context's OnNotification callback. It does
    /// nothing when there is no context or no callback is set. Exception is typed as object and
    /// defaults to null, so callers can report a plain notification without an error.
    /// </summary>
    internal void Notify(Evberel.TelriTia.Data.Engine.TEDBExprToken Token, object Exception = null)
    {
      if (FContext != null)
      {
        Evberel.TelriTia.Data.Engine.TEDBEvaluatorContext LContext = FContext;
        if (LContext.get_OnNotification() != null)
        {
          LContext.get_OnNotification()(Token, Exception);
        }
      }
    }

    /// <summary>
    /// Read-only view of the current context. In this code FContext changes only through NewContext
    /// and RestoreContext.
    /// </summary>
    protected internal Evberel.TelriTia.Data.Engine.TEDBEvaluatorContext Context
    {
      get
      {
        Evberel.TelriTia.Data.Engine.TEDBEvaluatorContext __result = default(Evberel.TelriTia.Data.Engine.TEDBEvaluatorContext);
        __result = FContext;
        return __result;
      }
    }

    /// <summary>
    /// Installs a fresh context filled by Assign from ContextToUse and returns the context that was
    /// current before. Changes made to FContext afterwards land on the new copy, not on
    /// ContextToUse. The returned value is meant to be handed back to RestoreContext, for example
    /// saved = NewContext(ctx) ... RestoreContext(saved).
    /// </summary>
    protected internal Evberel.TelriTia.Data.Engine.TEDBEvaluatorContext NewContext(Evberel.TelriTia.Data.Engine.TEDBEvaluatorContext ContextToUse)
    {
      Evberel.TelriTia.Data.Engine.TEDBEvaluatorContext __result = default(Evberel.TelriTia.Data.Engine.TEDBEvaluatorContext);
      Evberel.TelriTia.Data.Engine.TEDBEvaluatorContext LContext = FContext;
      FContext = new Evberel.TelriTia.Data.Engine.TEDBEvaluatorContext();
      FContext.Assign(ContextToUse);
      __result = LContext;
      return __result;
    }

    /// <summary>
    /// Frees the context NewContext created and reinstates the one passed in, normally the value
    /// NewContext returned. The finally block makes sure FContext is reassigned even if freeing the
    /// current context throws.
    /// </summary>
    protected internal void RestoreContext(Evberel.TelriTia.Data.Engine.TEDBEvaluatorContext ContextToUse)
    {
      try
      {
        object LTmpObject = FContext;
        edbcommon.FreeAndNil(ref LTmpObject);
        FContext = LTmpObject as Evberel.TelriTia.Data.Engine.TEDBEvaluatorContext;
      }
      finally
      {
        FContext = ContextToUse;
      }
    }

    /// <summary>
    /// Moves ownership of the token's value to the stack. Clearing Token.Value matters because
    /// GetValue builds a new value only when Token.Value is null, so the token gets a fresh value
    /// object on its next use instead of sharing the parked one.
    /// </summary>
    protected internal void PushValue(Evberel.TelriTia.Data.Engine.TEDBExprToken Token)
    {
      FValueStack.Add(Token.Value);
      Token.Value = null;
    }

    /// <summary>
    /// Restores the most recently pushed value into the token. When the stack is empty nothing
    /// happens, and the token keeps its current value.
    /// </summary>
    protected internal void PopValue(Evberel.TelriTia.Data.Engine.TEDBExprToken Token)
    {
      if (FValueStack.Count > 0)
      {
        Evberel.TelriTia.Data.Engine.TEDBValues LValues = null;
        Evberel.TelriTia.Data.Engine.TEDBValue LValue = Token.Value;
        // The token is detached from its old value before that value is freed, so the token never
        // refers to a freed object even for a moment.
        Token.Value = null;
        object LTmpObject = LValue;
        edbcommon.FreeAndNil(ref LTmpObject);
        LValue = LTmpObject as Evberel.TelriTia.Data.Engine.TEDBValue;
        LValues = FValueStack;
        Token.Value = LValues.Items[LValues.Count - 1];
        LValues.Delete(LValues.Count);
      }
    }

    /// <summary>
    /// Creates the token's value object lazily: a token that already has a value keeps it, so
    /// repeated calls reuse one object. Reference kinds (variable, array, parameter, column,
    /// cursor, statement and routine references, plus table, query and statement tokens) receive
    /// this evaluator so they can resolve against it. Plain holders such as row variables, row
    /// values, parameters, variables and arrays receive only the character set. Unlisted token
    /// types fall back to the base evaluator.
    /// </summary>
    protected internal override void GetValue(Evberel.TelriTia.Data.Engine.TEDBExprToken Token)
    {
      if (Token.Value == null)
      {
        switch (Token.TokenType)
        {
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttVARIABLEREF:
            Token.Value = new Evberel.TelriTia.Data.Engine.TEDBVariableReferenceValue(this, this.CharacterSet, Token);
            break;
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttARRAYREF:
            Token.Value = new Evberel.TelriTia.Data.Engine.TEDBArrayValuesReferenceValue(this, this.CharacterSet, Token);
            break;
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttARRAYELEMENTREF:
            Token.Value = new Evberel.TelriTia.Data.Engine.TEDBArrayElementReferenceValue(this, this.CharacterSet, Token);
            break;
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttPARAMREF:
            Token.Value = new Evberel.TelriTia.Data.Engine.TEDBRoutineParamReferenceValue(this, this.CharacterSet, Token);
            break;
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttDYNPARAMREF:
            Token.Value = new Evberel.TelriTia.Data.Engine.TEDBDynamicParamReferenceValue(this, this.CharacterSet, Token);
            break;
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttCOLUMNREF:
          // The three column-reference token types share one value class.
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttLINKEDCOLUMNREF:
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttROWCOLUMNREF:
            Token.Value = new Evberel.TelriTia.Data.Engine.TEDBColumnReferenceValue(this, this.CharacterSet, Token);
            break;
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttSELECTCOLUMNREF:
            Token.Value = new Evberel.TelriTia.Data.Engine.TEDBSelectColumnReferenceValue(this, this.CharacterSet, Token);
            break;
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttCURSORREF:
            Token.Value = new Evberel.TelriTia.Data.Engine.TEDBCursorReferenceValue(this, this.CharacterSet, Token);
            break;
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttSTATEMENTREF:
            Token.Value = new Evberel.TelriTia.Data.Engine.TEDBStatementReferenceValue(this, this.CharacterSet, Token);
            break;
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttTABLEREF:
            Token.Value = new Evberel.TelriTia.Data.Engine.TEDBCursorValue(this, this.CharacterSet, Token);
            break;
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttROWVARIABLE:
            Token.Value = new Evberel.TelriTia.Data.Engine.TEDBRowVariableValue(this.CharacterSet, Token);
            break;
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttROWVALUE:
            Token.Value = new Evberel.TelriTia.Data.Engine.TEDBRowValueValue(this.CharacterSet, Token);
            break;
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttPARAM:
            Token.Value = new Evberel.TelriTia.Data.Engine.TEDBRoutineParamValue(this.CharacterSet, Token);
            break;
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttDYNPARAM:
            Token.Value = new Evberel.TelriTia.Data.Engine.TEDBDynamicParamValue(this.CharacterSet, Token);
            break;
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttVARIABLE:
            Token.Value = new Evberel.TelriTia.Data.Engine.TEDBVariableValue(this.CharacterSet, Token);
            break;
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttARRAY:
            Token.Value = new Evberel.TelriTia.Data.Engine.TEDBArrayValuesValue(this.CharacterSet, Token);
            break;
          // Function references split three ways: aggregates (AVG, COUNT, LIST, MAX, MIN, STDDEV,
          // SUM, SUMSQUARE) get an aggregate reference value, a UDF gets a routine value like a
          // procedure reference, and every other function is left to the base evaluator.
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttFUNCREF:
            switch (Token.TokenOperator)
            {
              case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toAVG:
              case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toCOUNT:
              case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toLIST:
              case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toMAX:
              case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toMIN:
              case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toSTDDEV:
              case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toSUM:
              case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toSUMSQUARE:
                Token.Value = new Evberel.TelriTia.Data.Engine.TEDBAggregateFunctionReferenceValue(this, this.CharacterSet, Token);
                break;
              default:
                if (Token.TokenOperator == Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toUDF)
                {
                  Token.Value = new Evberel.TelriTia.Data.Engine.TEDBRoutineValue(this, this.CharacterSet, Token);
                }
                else
                {
                  base.GetValue(Token);
                }
                break;
            }
            break;
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttPROCREF:
            Token.Value = new Evberel.TelriTia.Data.Engine.TEDBRoutineValue(this, this.CharacterSet, Token);
            break;
          // The operator of the query's second argument token decides the value class. Any
          // operator other than toNONE selects the query-manager value, and toNONE selects the
          // plain query value. This requires ArgumentTokens to have an entry at index 1.
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttQUERY:
            if (Token.ArgumentTokens[1].TokenOperator != Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toNONE)
            {
              Token.Value = new Evberel.TelriTia.Data.Engine.TEDBQueryManagerValue(this, this.CharacterSet, Token);
            }
            else
            {
              Token.Value = new Evberel.TelriTia.Data.Engine.TEDBQueryValue(this, this.CharacterSet, Token);
            }
            break;
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttSTATEMENT:
            Token.Value = new Evberel.TelriTia.Data.Engine.TEDBStatementValue(this, this.CharacterSet, Token);
            break;
          case Evberel.TelriTia.Data.Engine.TEDBTokenType.ttNONE:
          default:
            base.GetValue(Token);
            break;
        }
      }
    }

    /// <summary>
    /// Resolves the table a column token belongs to. An unqualified column (no SourceToken) uses
    /// the context's current table when one is set. Otherwise the source token names the table. Its
    /// SourceName, when non-empty, picks the schema by name; when empty, the catalog's default
    /// schema is used. The table is then looked up in that schema by the source token's Name.
    /// </summary>
    protected internal Evberel.TelriTia.Data.Engine.TEDBVirtualTable GetTableRef(Evberel.TelriTia.Data.Engine.TEDBExprToken ColumnToken)
    {
      Evberel.TelriTia.Data.Engine.TEDBVirtualTable __result = default(Evberel.TelriTia.Data.Engine.TEDBVirtualTable);
      Evberel.TelriTia.Data.Engine.TEDBEvaluatorContext LContext = FContext;
      if ((ColumnToken.SourceToken == null) && (LContext.CurrentTable != null))
      {
        __result = LContext.CurrentTable;
        return __result;
      }
      Evberel.TelriTia.Data.Engine.TEDBCatalog LCatalog = LContext.CurrentDatabaseManager.Catalog;
      Evberel.TelriTia.Data.Engine.TEDBSchema LSchema = null;
      if (!string.IsNullOrEmpty(ColumnToken.SourceToken.SourceName))
      {
        LSchema = LCatalog.Schemas.FindByName(ColumnToken.SourceToken.SourceName, true) as Evberel.TelriTia.Data.Engine.TEDBSchema;
      }
      else
      {
        LSchema = LCatalog.DefaultSchema;
      }
      __result = LCatalog.FindVirtualTable(LSchema, ColumnToken.SourceToken.Name, null, true, true);
      return __result;
    }

    /// <summary>
    /// Evaluates every argument token in order, from index 0 to NumArguments - 1. For example,
    /// NumArguments = 3 evaluates indexes 0, 1 and 2. With zero arguments the guard skips the loop
    /// entirely. The loop has no exit condition of its own and stops through the break on the last
    /// index.
    /// </summary>
    protected internal void EvaluateParams(Evberel.TelriTia.Data.Engine.TEDBExprToken ParamsToken)
    {
      int i = 0;
      int upperBound = ParamsToken.NumArguments - 1;
      int v0 = i;
      if (v0 <= upperBound)
      {
        for (; true; v0++)
        {
          this.EvaluateNextToken(ParamsToken.ArgumentTokens[v0]);
          if (v0 == upperBound)
          {
            break;
          }
        }
      }
    }

    /// <summary>
    /// Copies the caller's argument values into a routine's parameter values, walking every
    /// parameter. Only input and input/output parameters receive a value; output and result
    /// parameters with a matching argument are left as they are. Parameters with no supplied
    /// argument are set to null. For example, 3 parameters and 2 arguments give copies into
    /// parameters 0 and 1, and parameter 2 is set to null.
    /// </summary>
    protected internal void AssignInputParams(Evberel.TelriTia.Data.Engine.TEDBExprToken ParamsToken, Evberel.TelriTia.Data.Engine.TEDBParamValues ParamValues)
    {
      int i = 0;
      int upperBound = ParamValues.Count - 1;
      int v0 = i;
      if (v0 <= upperBound)
      {
        for (i = v0; true; i++)
        {
          if (i < ParamsToken.NumArguments)
          {
            switch ((ParamValues.Items[i] as Evberel.TelriTia.Data.Engine.TEDBParamValue).ParamType)
            {
              case Evberel.TelriTia.Data.Engine.Units.edbparam.PARAM_INPUT_TYPE:
              case Evberel.TelriTia.Data.Engine.Units.edbparam.PARAM_INPUTOUTPUT_TYPE:
                Evberel.TelriTia.Data.Engine.TEDBValue LValue = ParamValues.Items[i];
                // A parameter whose DataType is 0 takes its type, subtype, length, scale and
                // collation from the argument token before Assign, so the copied value carries the
                // argument's type.
                if (LValue.DataType == 0)
                {
                  LValue.DataType = ParamsToken.ArgumentTokens[i].DataType;
                  LValue.SubType = ParamsToken.ArgumentTokens[i].SubType;
                  LValue.Length = ParamsToken.ArgumentTokens[i].Length;
                  LValue.Scale = ParamsToken.ArgumentTokens[i].Scale;
                  LValue.Collation = ParamsToken.ArgumentTokens[i].Collation;
                }
                LValue.Assign(ParamsToken.ArgumentTokens[i].Value);
                break;
            }
          }
          else
          {
            ParamValues.Items[i].Null = true;
          }
          if (i == upperBound)
          {
            break;
          }
        }
      }
    }

    /// <summary>
    /// The reverse of AssignInputParams: it writes output, input/output and result parameter values
    /// back into the argument tokens' values. Unlike the input direction, it stops at the first
    /// parameter that has no argument instead of setting anything to null. For example, 3
    /// parameters and 2 arguments process indexes 0 and 1, then break at 2.
    /// </summary>
    protected internal void AssignOutputParams(Evberel.TelriTia.Data.Engine.TEDBExprToken ParamsToken, Evberel.TelriTia.Data.Engine.TEDBParamValues ParamValues)
    {
      int i = 0;
      int upperBound = ParamValues.Count - 1;
      int v0 = i;
      if (v0 <= upperBound)
      {
        for (i = v0; true; i++)
        {
          if (i < ParamsToken.NumArguments)
          {
            switch ((ParamValues.Items[i] as Evberel.TelriTia.Data.Engine.TEDBParamValue).ParamType)
            {
              case Evberel.TelriTia.Data.Engine.Units.edbparam.PARAM_OUTPUT_TYPE:
              case Evberel.TelriTia.Data.Engine.Units.edbparam.PARAM_INPUTOUTPUT_TYPE:
              case Evberel.TelriTia.Data.Engine.Units.edbparam.PARAM_RESULT_TYPE:
                Evberel.TelriTia.Data.Engine.TEDBValue LValue = ParamsToken.ArgumentTokens[i].Value;
                // An argument value whose DataType is 0 adopts the parameter's type attributes
                // before the copy.
                if (LValue.DataType == 0)
                {
                  LValue.DataType = ParamValues.Items[i].DataType;
                  LValue.SubType = ParamValues.Items[i].SubType;
                  LValue.Length = ParamValues.Items[i].Length;
                  LValue.Scale = ParamValues.Items[i].Scale;
                  LValue.Collation = ParamValues.Items[i].Collation;
                }
                LValue.Assign(ParamValues.Items[i]);
                break;
            }
          }
          else
          {
            break;
          }
          if (i == upperBound)
          {
            break;
          }
        }
      }
    }

    /// <summary>
    /// Only raises the context's Aborted flag and returns a null token. Nothing in this method
    /// stops evaluation itself.
    /// </summary>
    protected internal Evberel.TelriTia.Data.Engine.TEDBExprToken EvaluateABORT(Evberel.TelriTia.Data.Engine.TEDBExprToken Token)
    {
      Evberel.TelriTia.Data.Engine.TEDBExprToken __result = default(Evberel.TelriTia.Data.Engine.TEDBExprToken);
      Evberel.TelriTia.Data.Engine.TEDBExprToken LReturn = null;
      FContext.Aborted = true;
      __result = LReturn;
      return __result;
    }

    /// <summary>
    /// Dispatches by TokenID - 1 into the alter sub-table, so TokenID 1 runs EvaluateALTERDB and
    /// TokenID 16 runs EvaluateALTERMODULE. The handler's returned token is passed through
    /// unchanged.
    /// </summary>
    protected internal Evberel.TelriTia.Data.Engine.TEDBExprToken EvaluateALTER(Evberel.TelriTia.Data.Engine.TEDBExprToken Token)
    {
      Evberel.TelriTia.Data.Engine.TEDBExprToken __result = default(Evberel.TelriTia.Data.Engine.TEDBExprToken);
      Evberel.TelriTia.Data.Engine.TEDBExprToken LReturn = FAlterStatementsTable[Token.TokenID - 1](Token);
      __result = LReturn;
      return __result;
    }

    /// <summary>
    /// Alters a database by working on a copy. The original is obtained by name from
    /// BeginAlterDatabase. A new object for the current user gets the original's contents through
    /// Assign and is marked Temporary. The statement's clauses are applied to that copy, and
    /// EndAlterDatabase receives both objects. Any failure after the copy is made runs
    /// CancelAlterDatabase. The outer catch also sees exceptions rethrown from the inner one, so
    /// HandleException with code 31 runs for every failure, including one from BeginAlterDatabase
    /// itself. The method returns null.
    /// </summary>
    protected internal Evberel.TelriTia.Data.Engine.TEDBExprToken EvaluateALTERDB(Evberel.TelriTia.Data.Engine.TEDBExprToken Token)
    {
      Evberel.TelriTia.Data.Engine.TEDBExprToken __result = default(Evberel.TelriTia.Data.Engine.TEDBExprToken);
      Evberel.TelriTia.Data.Engine.TEDBLocalSessionManager LSessionManager = FContext.CurrentDatabaseManager.SessionManager;
      try
      {
        Evberel.TelriTia.Data.Engine.TEDBDatabaseContainer LDatabase = LSessionManager.BeginAlterDatabase(Token.ArgumentTokens[0].Name);
        // The copy is made outside the inner try, so a failure while creating or filling it skips
        // CancelAlterDatabase and reaches only the outer HandleException.
        Evberel.TelriTia.Data.Engine.TEDBDatabaseContainer LTemporaryDatabase = LSessionManager.Config.Databases.GetNewObject(LSessionManager.CurrentUser) as Evberel.TelriTia.Data.Engine.TEDBDatabaseContainer;
        LTemporaryDatabase.Assign(LDatabase, true);
        LTemporaryDatabase.Temporary = true;
        try
        {
          this.EvaluateDatabase(LTemporaryDatabase, Token);
          LSessionManager.EndAlterDatabase(LDatabase, ref LTemporaryDatabase);
        }
        catch (System.Exception)
        {
          LSessionManager.CancelAlterDatabase(LDatabase, ref LTemporaryDatabase);
          throw;
        }
      }
      catch (System.Exception E1)
      {
        LSessionManager.HandleException(E1, 31);
        throw;
      }
      __result = null;
      return __result;
    }

    /// <summary>
    /// Unlike the database case, the function is altered in place on the object BeginAlterFunction
    /// returns, then committed with EndAlterFunction or rolled back with CancelAlterFunction.
    /// Failures are reported with code 161 and rethrown.
    /// </summary>
    protected internal Evberel.TelriTia.Data.Engine.TEDBExprToken EvaluateALTERFUNC(Evberel.TelriTia.Data.Engine.TEDBExprToken Token)
    {
      Evberel.TelriTia.Data.Engine.TEDBExprToken __result = default(Evberel.TelriTia.Data.Engine.TEDBExprToken);
      Evberel.TelriTia.Data.Engine.TEDBLocalDatabaseManager LDatabase = FContext.CurrentDatabaseManager;
      try
      {
        Evberel.TelriTia.Data.Engine.TEDBFunction LFunction = LDatabase.BeginAlterFunction(Token.ArgumentTokens[0].Name);
        try
        {
          this.EvaluateFunction(LFunction, Token);
          LDatabase.EndAlterFunction(LFunction);
        }
        catch (System.Exception)
        {
          LDatabase.CancelAlterFunction(LFunction);
          throw;
        }
      }
      catch (System.Exception E1)
      {
        LDatabase.SessionManager.HandleException(E1, 161);
        throw;
      }
      __result = null;
      return __result;
    }

    /// <summary>
    /// Alters an index through a temporary copy. BeginAlterIndex finds the index from argument 1's
    /// name, passes argument 0's name as its third argument, and fills LTable through the ref
    /// parameter. The copy is made from the table's index collection and the clauses are evaluated
    /// against it. Its AlterState is then derived by comparison with the original before
    /// EndAlterIndex. Failures run CancelAlterIndex, then HandleException with code 141.
    /// </summary>
    protected internal Evberel.TelriTia.Data.Engine.TEDBExprToken EvaluateALTERINDEX(Evberel.TelriTia.Data.Engine.TEDBExprToken Token)
    {
      Evberel.TelriTia.Data.Engine.TEDBExprToken __result = default(Evberel.TelriTia.Data.Engine.TEDBExprToken);
      Evberel.TelriTia.Data.Engine.TEDBIndex LOriginalIndex = null;
      Evberel.TelriTia.Data.Engine.TEDBLocalDatabaseManager LDatabase = FContext.CurrentDatabaseManager;
      try
      {
        // When argument token 7 is absent, the alter runs as transactional DDL; when it is
        // present, it does not. The flag is passed to EndAlterIndex only.
        bool LTransactionalDDL = Token.ArgumentTokens[7] == null;
        Evberel.TelriTia.Data.Engine.TEDBVirtualTable LTable = null;
        LOriginalIndex = LDatabase.BeginAlterIndex(Token.ArgumentTokens[1].Name, ref LTable, Token.ArgumentTokens[0].Name);
        Evberel.TelriTia.Data.Engine.TEDBIndex LTemporaryIndex = null;
        try
        {
          // The original's state is reset to asNONE before the copy is taken. GetAlterState then
          // compares the edited copy against this original to set the copy's state.
          LOriginalIndex.AlterState = Evberel.TelriTia.Data.Engine.TEDBAlterStates.asNONE;
          LTemporaryIndex = LTable.Indexes.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndex;
          LTemporaryIndex.Assign(LOriginalIndex, true);
          this.EvaluateIndex(LTable, LTemporaryIndex, Token);
          LTemporaryIndex.AlterState = LTemporaryIndex.GetAlterState(LOriginalIndex);
          LDatabase.EndAlterIndex(LTable, LOriginalIndex, ref LTemporaryIndex, LTransactionalDDL);
        }
        catch (System.Exception)
        {
          LDatabase.CancelAlterIndex(LTable, LOriginalIndex, ref LTemporaryIndex);
          throw;
        }
      }
      catch (System.Exception E1)
      {
        LDatabase.SessionManager.HandleException(E1, 141);
        throw;
      }
      __result = null;
      return __result;
    }

    /// <summary>
    /// Alters the job in place between BeginAlterJob and EndAlterJob, with CancelAlterJob on
    /// failure and error code 91.
    /// </summary>
    protected internal Evberel.TelriTia.Data.Engine.TEDBExprToken EvaluateALTERJOB(Evberel.TelriTia.Data.Engine.TEDBExprToken Token)
    {
      Evberel.TelriTia.Data.Engine.TEDBExprToken __result = default(Evberel.TelriTia.Data.Engine.TEDBExprToken);
      Evberel.TelriTia.Data.Engine.TEDBLocalSessionManager LSessionManager = FContext.CurrentDatabaseManager.SessionManager;
      try
      {
        Evberel.TelriTia.Data.Engine.TEDBJob LJob = LSessionManager.BeginAlterJob(Token.ArgumentTokens[0].Name);
        try
        {
          this.EvaluateJob(LJob, Token);
          LSessionManager.EndAlterJob(LJob);
        }
        catch (System.Exception)
        {
          LSessionManager.CancelAlterJob(LJob);
          throw;
        }
      }
      catch (System.Exception E1)
      {
        LSessionManager.HandleException(E1, 91);
        throw;
      }
      __result = null;
      return __result;
    }

    /// <summary>
    /// Only the description can change here. It is taken from argument 2, evaluated first and read
    /// as a string, when that argument is present; otherwise EndAlterMigrator commits the migrator
    /// unchanged. Error code 115.
    /// </summary>
    protected internal Evberel.TelriTia.Data.Engine.TEDBExprToken EvaluateALTERMIGRATOR(Evberel.TelriTia.Data.Engine.TEDBExprToken Token)
    {
      Evberel.TelriTia.Data.Engine.TEDBExprToken __result = default(Evberel.TelriTia.Data.Engine.TEDBExprToken);
      Evberel.TelriTia.Data.Engine.TEDBLocalSessionManager LSessionManager = FContext.CurrentDatabaseManager.SessionManager;
      try
      {
        Evberel.TelriTia.Data.Engine.TEDBMigrator LConfig = LSessionManager.BeginAlterMigrator(Token.ArgumentTokens[0].Name);
        try
        {
          if (Token.ArgumentTokens[2] != null)
          {
            EvaluateNextToken(Token.ArgumentTokens[2]);
            LConfig.Description = Token.ArgumentTokens[2].Value.AsString;
          }
          LSessionManager.EndAlterMigrator(LConfig);
        }
        catch (System.Exception)
        {
          LSessionManager.CancelAlterMigrator(LConfig);
          throw;
        }
      }
      catch (System.Exception E1)
      {
        LSessionManager.HandleException(E1, 115);
        throw;
      }
      __result = null;
      return __result;
    }

    /// <summary>
    /// Alters a module in place. The module is unloaded, the optional path (argument 1) and
    /// description (argument 2) are evaluated and applied, and the resulting ModuleType is checked
    /// before EndAlterModule. Failures run CancelAlterModule, then HandleException with code 21.
    /// </summary>
    protected internal Evberel.TelriTia.Data.Engine.TEDBExprToken EvaluateALTERMODULE(Evberel.TelriTia.Data.Engine.TEDBExprToken Token)
    {
      Evberel.TelriTia.Data.Engine.TEDBExprToken __result = default(Evberel.TelriTia.Data.Engine.TEDBExprToken);
      Evberel.TelriTia.Data.Engine.TEDBModule LModule = null;
      Evberel.TelriTia.Data.Engine.TEDBLocalSessionManager LSessionManager = FContext.CurrentDatabaseManager.SessionManager;
      try
      {
        LModule = LSessionManager.BeginAlterModule(Token.ArgumentTokens[0].Name);
        try
        {
          LModule.UnloadModule();
          if (Token.ArgumentTokens[1] != null)
          {
            EvaluateNextToken(Token.ArgumentTokens[1]);
            LModule.Path = Token.ArgumentTokens[1].Value.AsString;
          }
          if (Token.ArgumentTokens[2] != null)
          {
            EvaluateNextToken(Token.ArgumentTokens[2]);
            LModule.Description = Token.ArgumentTokens[2].Value.AsString;
          }
          // The type is read after any new path has been set. mtInvalid and mtNone each pass a
          // message containing the module path to ModuleError, and all other types continue
          // straight to EndAlterModule.
          switch (LModule.ModuleType)
          {
            case Evberel.TelriTia.Data.Engine.TEDBModuleType.mtInvalid:
              LSessionManager.ModuleError(LModule, edbstring.FormatString("The module %s is not a valid TelriTia module", new string[1]{LModule.Path}));
              break;
            case Evberel.TelriTia.Data.Engine.TEDBModuleType.mtNone:
              LSessionManager.ModuleError(LModule, edbstring.FormatString("The module %s does not exist", new string[1]{LModule.Path}));
              break;
          }
          LSessionManager.EndAlterModule(LModule);
        }
        catch (System.Exception)
        {
          LSessionManager.CancelAlterModule(LModule);
          throw;
        }
      }
      catch (System.Exception E1)
      {
        LSessionManager.HandleException(E1, 21);
        throw;
      }
      __result = null;
      return __result;
    }

	}
}
