/*
 * Parses the FUNCTION, PROCEDURE, SCRIPT, JOB and TRIGGER forms of routine text into one
 * expression token whose argument slots follow a shared layout: slot 0 the parameter list, slot 1
 * a trigger clause, slot 2 a RETURNS clause, slot 4 an external module name and slot 5 the body,
 * with null in every unused slot. Fixed positions let TEDBRoutine's BuildParams, BuildResultParam
 * and BuildModule read each part by index. On any failure a parser frees its partly built token
 * and rethrows. The remaining members pass object services to Borland.Delphi.TObjectHelper.
 */
namespace edbexpr {
    using System;
    using Borland.Delphi;
    using Borland.Delphi.System;
    using edbconfig.Units;
    using edbexpr.Units;
    
    
    public partial class TEDBExprParser {
        
        /// <summary>
        /// Slots are 0 params, 1 null, 2 RETURNS and 3 null, then either 4 module and 5 null for
        /// EXTERNAL NAME, or 4 null and 5 a body parsed with poRequireReturn added. Parameters are
        /// parsed with poNone, where procedures pass poAllowOutParameters.
        /// </summary>
        public TEDBExprToken ParseFunctionRoutine(TEDBParseOptions ParseOptions) {
            TEDBExprToken result = default(TEDBExprToken);
            if (this.SkipSymbol("FUNCTION")) {
                result = this.ParseFunctionName();
                try {
                    result.AddArgument(this.ParseParams(TEDBParseOptions.poNone));
                    result.AddArgument(null);
                    this.ErrorIfNotSkipSymbol("RETURNS");
                    result.AddArgument(this.ParseReturns(TEDBParseOptions.poNone));
                    result.AddArgument(null);
                    // The null comes after the module in one branch and before the body in the
                    // other, so the module always lands in slot 4 and the body in slot 5.
                    if (this.SkipSymbol("EXTERNAL")) {
                        this.ErrorIfNotSkipSymbol("NAME");
                        result.AddArgument(this.ParseModuleName());
                        result.AddArgument(null);
                    }
                    else {
                        result.AddArgument(null);
                        result.AddArgument(this.ParseRoutine((ParseOptions 
                                        | TEDBParseOptions.poRequireReturn)));
                    }
                }
                catch (System.Exception E) {
                    // Records the exception, unwrapped from any RuntimeWrappedException, in ahy,
                    // frees the partial token so nothing built so far is left behind, and rethrows
                    // the original exception.
                    Borland.Delphi.Units.System.ahy = ((E is System.Runtime.CompilerServices.RuntimeWrappedException) ? ((System.Runtime.CompilerServices.RuntimeWrappedException)(E)).WrappedException : E);
                    Units.edbexpr.FreeTokens(ref result);
                    throw ;
                }
            }
            else {
                // No token is built without the keyword; if this call returns, result keeps its
                // default null.
                this.ExpectedExpression("FUNCTION");
            }
            return result;
        }
        
        /// <summary>
        /// Same layout as a function minus RETURNS: slots 1 to 3 are null, and the body receives
        /// ParseOptions unchanged.
        /// </summary>
        public TEDBExprToken ParseProcedureRoutine(TEDBParseOptions ParseOptions) {
            TEDBExprToken result = default(TEDBExprToken);
            if (this.SkipSymbol("PROCEDURE")) {
                result = this.ParseProcedureName();
                try {
                    result.AddArgument(this.ParseParams(TEDBParseOptions.poAllowOutParameters));
                    result.AddArgument(null);
                    result.AddArgument(null);
                    result.AddArgument(null);
                    if (this.SkipSymbol("EXTERNAL")) {
                        this.ErrorIfNotSkipSymbol("NAME");
                        result.AddArgument(this.ParseModuleName());
                        result.AddArgument(null);
                    }
                    else {
                        result.AddArgument(null);
                        result.AddArgument(this.ParseRoutine(ParseOptions));
                    }
                }
                catch (System.Exception E) {
                    Borland.Delphi.Units.System.ahy = ((E is System.Runtime.CompilerServices.RuntimeWrappedException) ? ((System.Runtime.CompilerServices.RuntimeWrappedException)(E)).WrappedException : E);
                    Units.edbexpr.FreeTokens(ref result);
                    throw ;
                }
            }
            else {
                this.ExpectedExpression("PROCEDURE");
            }
            return result;
        }
        
        /// <summary>
        /// A script has no name token, so a new ttSCRIPT token becomes the root; it has no EXTERNAL
        /// form, so slots 1 to 4 are null and the body goes straight to slot 5.
        /// </summary>
        public TEDBExprToken ParseScriptRoutine(TEDBParseOptions ParseOptions) {
            TEDBExprToken result = default(TEDBExprToken);
            if (this.SkipSymbol("SCRIPT")) {
                result = this.GetNewExprToken(TEDBTokenType.ttSCRIPT, TEDBTokenOperator.toNONE);
                try {
                    result.AddArgument(this.ParseParams(TEDBParseOptions.poAllowOutParameters));
                    result.AddArgument(null);
                    result.AddArgument(null);
                    result.AddArgument(null);
                    result.AddArgument(null);
                    result.AddArgument(this.ParseRoutine(ParseOptions));
                }
                catch (System.Exception E) {
                    Borland.Delphi.Units.System.ahy = ((E is System.Runtime.CompilerServices.RuntimeWrappedException) ? ((System.Runtime.CompilerServices.RuntimeWrappedException)(E)).WrappedException : E);
                    Units.edbexpr.FreeTokens(ref result);
                    throw ;
                }
            }
            else {
                this.ExpectedExpression("SCRIPT");
            }
            return result;
        }
        
        /// <summary>
        /// Parameters are parsed with poNoParameters, yet slot 0 still receives the ParseParams
        /// result, which keeps the body at slot 5.
        /// </summary>
        public TEDBExprToken ParseJobRoutine(TEDBParseOptions ParseOptions) {
            TEDBExprToken result = default(TEDBExprToken);
            if (this.SkipSymbol("JOB")) {
                result = this.ParseJobName();
                try {
                    result.AddArgument(this.ParseParams(TEDBParseOptions.poNoParameters));
                    result.AddArgument(null);
                    result.AddArgument(null);
                    result.AddArgument(null);
                    result.AddArgument(null);
                    result.AddArgument(this.ParseRoutine(ParseOptions));
                }
                catch (System.Exception E) {
                    Borland.Delphi.Units.System.ahy = ((E is System.Runtime.CompilerServices.RuntimeWrappedException) ? ((System.Runtime.CompilerServices.RuntimeWrappedException)(E)).WrappedException : E);
                    Units.edbexpr.FreeTokens(ref result);
                    throw ;
                }
            }
            else {
                this.ExpectedExpression("JOB");
            }
            return result;
        }
        
        /// <summary>
        /// Slot 1 holds a ttCLAUSE token with two ttROW children, TokenID 0 and then 1; slots 2 to
        /// 4 are null and the body sits in slot 5, as in the other forms.
        /// </summary>
        public TEDBExprToken ParseTriggerRoutine(TEDBParseOptions ParseOptions) {
            TEDBExprToken Clause = default(TEDBExprToken);
            TEDBExprToken ClauseToken = default(TEDBExprToken);
            TEDBExprToken result = default(TEDBExprToken);
            if (this.SkipSymbol("TRIGGER")) {
                result = this.ParseTriggerName();
                try {
                    result.AddArgument(this.ParseParams(TEDBParseOptions.poNoParameters));
                    Clause = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    result.AddArgument(Clause);
                    ClauseToken = this.GetNewExprToken(TEDBTokenType.ttROW, TEDBTokenOperator.toNONE);
                    ClauseToken.TokenID = 0;
                    Clause.AddArgument(ClauseToken);
                    ClauseToken = this.GetNewExprToken(TEDBTokenType.ttROW, TEDBTokenOperator.toNONE);
                    ClauseToken.TokenID = 1;
                    Clause.AddArgument(ClauseToken);
                    result.AddArgument(null);
                    result.AddArgument(null);
                    result.AddArgument(null);
                    result.AddArgument(this.ParseRoutine(ParseOptions));
                }
                catch (System.Exception E) {
                    Borland.Delphi.Units.System.ahy = ((E is System.Runtime.CompilerServices.RuntimeWrappedException) ? ((System.Runtime.CompilerServices.RuntimeWrappedException)(E)).WrappedException : E);
                    Units.edbexpr.FreeTokens(ref result);
                    throw ;
                }
            }
            else {
                this.ExpectedExpression("TRIGGER");
            }
            return result;
        }
        
        /// <summary>
        /// These instance members forward to TObjectHelper with this parser as the object.
        /// </summary>
        public void Free() {
            Borland.Delphi.TObjectHelper.Free(this);
        }
        
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
        public Borland.Delphi.g ClassType() {
            Borland.Delphi.g result = Borland.Delphi.TObjectHelper.ClassType(this);
            return result;
        }
        
        /// <summary>
        /// The class-level helpers take the fw companion as Self instead of a parser instance.
        /// </summary>
        [Borland.Delphi.TMethodAttribute(((byte)(4)))]
        public static string ClassName(TEDBExprParser.fw Self) {
            string result = Borland.Delphi.TObjectHelper.ClassName(Self);
            return result;
        }
        
        [Borland.Delphi.TMethodAttribute(((byte)(4)))]
        public static bool ClassNameIs(TEDBExprParser.fw Self, [System.Runtime.InteropServices.In()] string Name) {
            bool result = Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
            return result;
        }
        
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
        [Borland.Delphi.TMethodAttribute(((byte)(4)))]
        public static Borland.Delphi.g ClassParent(TEDBExprParser.fw Self) {
            Borland.Delphi.g result = Borland.Delphi.TObjectHelper.ClassParent(Self);
            return result;
        }
        
        [Borland.Delphi.TMethodAttribute(((byte)(4)))]
        public static System.Type ClassInfo(TEDBExprParser.fw Self) {
            System.Type result = Borland.Delphi.TObjectHelper.ClassInfo(Self);
            return result;
        }
        
        [Borland.Delphi.TMethodAttribute(((byte)(4)))]
        public static bool InheritsFrom(TEDBExprParser.fw Self, Borland.Delphi.g AClass) {
            bool result = Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
            return result;
        }
        
        [Borland.Delphi.TMethodAttribute(((byte)(4)))]
        public static System.Reflection.MemberInfo MethodAddress(TEDBExprParser.fw Self, [System.Runtime.InteropServices.In()] string AName) {
            System.Reflection.MemberInfo result = Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
            return result;
        }
        
        [Borland.Delphi.TMethodAttribute(((byte)(4)))]
        public static string MethodName(TEDBExprParser.fw Self, System.Reflection.MemberInfo ACode) {
            string result = Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
            return result;
        }
        
        public object FieldAddress([System.Runtime.InteropServices.In()] string AName) {
            object result = Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
            return result;
        }
        
        public void Dispatch(ref object Message) {
            Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }
        
        /// <summary>
        /// Ensures the edbexpr unit's class constructor runs before this type is used.
        /// </summary>
        static TEDBExprParser() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.edbexpr).TypeHandle);
        }
        
        public TEDBExprParser() {
        }
        
        /// <summary>
        /// Companion whose sp returns a new TEDBExprParser; its static constructor creates the
        /// shared yi instance, then runs TEDBExprParser's static constructor.
        /// </summary>
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class fw : Borland.Delphi.g {
            
            public static TEDBExprParser.fw yi;
            
            public fw() {
                this.FInstanceTypeHandle = typeof(TEDBExprParser).TypeHandle;
            }
            
            static fw() {
                yi = new TEDBExprParser.fw();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBExprParser).TypeHandle);
            }
            
            public virtual object sp() {
                object result = new TEDBExprParser();
                return result;
            }
        }
    }
}
