/*
 * Parses built-in functions with fixed result types, SELECT, and the INSERT, UPDATE and DELETE
 * statements, turning each into a tree of TEDBExprToken objects. Each function parser is entered
 * with the current token on the function keyword and consumes it with NextToken. It then sets the
 * ttFUNCREF token's DataType, and sometimes its Length, Scale or SubType. Finally it reads a
 * required or optional parenthesized argument list through shared helpers such as ParseCursorRef,
 * ParseStatementRef and ParsePlusMinus. The DML parsers build a ttDYNSTATEMENT token around a
 * ttQUERY token whose arguments sit at fixed positions, with null or empty ttCLAUSE tokens filling
 * the slots a statement does not use. Each method that allocates a token wraps the remaining
 * parsing in a catch that passes the partly built tree to edbexpr.FreeTokens and rethrows, so a
 * parse error does not leave the caller holding a half-built tree.
 */
namespace Evberel.TelriTia.Data.Engine {
    public partial class TEDBExprParser {
        /// <summary>
        /// Requires exactly one cursor reference in parentheses: COLCOUNT(c) yields a token with
        /// one argument, and a missing '(' fails at ErrorIfNotSkipToken. DataType code 6 is shared
        /// with ROWCOUNT, ERRORCODE and LASTIDENTITY.
        /// </summary>
        internal TEDBExprToken ParseCOLCOUNT(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            // Allocated before the try, so a failure here leaves nothing for the catch block to
            // release.
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCOLCOUNT);
            try {
                // Consumes the COLCOUNT keyword itself, so the next token checked is the opening
                // parenthesis.
                this.NextToken();
                Result.DataType= 6;
                this.ErrorIfNotSkipToken('(');
                Result.AddArgument(this.ParseCursorRef());
                this.ErrorIfNotSkipToken(')');
            } catch (System.Exception __e) {
                // Unwraps a non-Exception value carried in RuntimeWrappedException so that the
                // object stored in the static aps field is the thrown value itself. The partly
                // built Result then goes to FreeTokens. The same pattern is repeated in every
                // catch block in this file.
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                // A bare throw rethrows the original exception with its stack trace intact, after
                // the cleanup above has run.
                throw;
                
            }
            return Result;
        }
        
        /// <summary>
        /// Takes two arguments in a fixed order, a cursor reference and then a general expression,
        /// separated by a comma. COLNAME(c, 1 + 1) yields argument 0 = the cursor reference and
        /// argument 1 = the 1 + 1 expression, because the AddArgument call order fixes the index.
        /// </summary>
        internal TEDBExprToken ParseCOLNAME(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCOLNAME);
            try {
                this.NextToken();
                Result.DataType= 1;
                this.ErrorIfNotSkipToken('(');
                Result.AddArgument(this.ParseCursorRef());
                this.ErrorIfNotSkipToken(',');
                // The second argument is parsed at the ParsePlusMinus level with the caller's
                // options, while ParseCursorRef takes no options at all.
                Result.AddArgument(this.ParsePlusMinus(ParseOptions));
                this.ErrorIfNotSkipToken(')');
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
            }
            return Result;
            
        }
        
        /// <summary>
        /// Allowed only when the caller passes poAllowExceptionHandling. The check runs before
        /// Result is allocated, so a rejection here happens outside the try and needs no cleanup.
        /// </summary>
        internal TEDBExprToken ParseERRORCODE(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            if ((ParseOptions & TEDBParseOptions.poAllowExceptionHandling) == 0) {
                this.InvalidExpr("exception handling statements and functions not allowed");
            }
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toERRORCODE);
            try {
                this.NextToken();
                Result.DataType= 6;
                // The parentheses are optional: ERRORCODE and ERRORCODE() produce the same token
                // with no arguments, but once '(' is consumed the very next token must be ')'.
                if (this.SkipToken('(')) {
                    this.ErrorIfNotSkipToken(')');
                }
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
            }
            return Result;
        }
        
        /// <summary>
        /// Same gate and optional-parentheses shape as ParseERRORCODE. It differs only in its
        /// operator and in DataType 1, which it shares with COLNAME, CURCOMPUTER, CURDATABASE,
        /// CURGUID and CURUSER.
        /// </summary>
        internal TEDBExprToken ParseERRORMSG(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            if ((ParseOptions & TEDBParseOptions.poAllowExceptionHandling) == 0) {
                this.InvalidExpr("exception handling statements and functions not allowed");
            }
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toERRORMSG);
            try {
                this.NextToken();
                Result.DataType= 1;
                if (this.SkipToken('(')) {
                    this.ErrorIfNotSkipToken(')');
                }
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
            }
            return Result;
        }
        
        /// <summary>
        /// Unlike ERRORCODE and ERRORMSG, this function is not gated by poAllowExceptionHandling.
        /// Its DataType 4 matches BOF, EOF, SENSITIVE, STMTRESULT and LOADINGUPDATES.
        /// </summary>
        internal TEDBExprToken ParseABORTED(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toABORTED);
            try {
                this.NextToken();
                Result.DataType= 4;
                if (this.SkipToken('(')) {
                    this.ErrorIfNotSkipToken(')');
                }
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
            }
            return Result;
        }
        
        /// <summary>
        /// Both arguments are general expressions parsed at the ParsePlusMinus level with the
        /// caller's options, unlike COLNAME, whose first argument must be a cursor reference. The
        /// comma is mandatory, so a single-argument call fails at ErrorIfNotSkipToken(',').
        /// </summary>
        internal TEDBExprToken ParseLASTIDENTITY(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toLASTIDENTITY);
            try {
                this.NextToken();
                Result.DataType= 6;
                this.ErrorIfNotSkipToken('(');
                Result.AddArgument(this.ParsePlusMinus(ParseOptions));
                this.ErrorIfNotSkipToken(',');
                Result.AddArgument(this.ParsePlusMinus(ParseOptions));
                this.ErrorIfNotSkipToken(')');
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
            }
            return Result;
        }
        
        /// <summary>
        /// Same optional-parentheses, no-argument shape as ParseABORTED; only the operator differs.
        /// </summary>
        internal TEDBExprToken ParseLOADINGUPDATES(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toLOADINGUPDATES);
            try {
                this.NextToken();
                Result.DataType= 4;
                if (this.SkipToken('(')) {
                    this.ErrorIfNotSkipToken(')');
                }
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
            }
            return Result;
        }
        
        /// <summary>
        /// Requires a cursor reference in parentheses, just like COLCOUNT, but uses DataType 4
        /// instead of 6.
        /// </summary>
        internal TEDBExprToken ParseBOF(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toBOF);
            try {
                this.NextToken();
                Result.DataType= 4;
                this.ErrorIfNotSkipToken('(');
                Result.AddArgument(this.ParseCursorRef());
                this.ErrorIfNotSkipToken(')');
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
            }
            return Result;
        }
        
        /// <summary>
        /// Identical to ParseBOF apart from the operator, so any change to one should normally be
        /// mirrored in the other.
        /// </summary>
        internal TEDBExprToken ParseEOF(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toEOF);
            try {
                this.NextToken();
                Result.DataType= 4;
                this.ErrorIfNotSkipToken('(');
                Result.AddArgument(this.ParseCursorRef());
                this.ErrorIfNotSkipToken(')');
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
            }
            return Result;
        }
        
        /// <summary>
        /// Same single-cursor-argument shape and DataType 6 as ParseCOLCOUNT.
        /// </summary>
        internal TEDBExprToken ParseROWCOUNT(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toROWCOUNT);
            try {
                this.NextToken();
                Result.DataType= 6;
                this.ErrorIfNotSkipToken('(');
                Result.AddArgument(this.ParseCursorRef());
                this.ErrorIfNotSkipToken(')');
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
            }
            return Result;
        }
        
        /// <summary>
        /// Same single-cursor-argument shape and DataType 4 as ParseBOF and ParseEOF.
        /// </summary>
        internal TEDBExprToken ParseSENSITIVE(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toSENSITIVE);
            try {
                this.NextToken();
                Result.DataType= 4;
                this.ErrorIfNotSkipToken('(');
                Result.AddArgument(this.ParseCursorRef());
                this.ErrorIfNotSkipToken(')');
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
            }
            return Result;
        }
        
        /// <summary>
        /// Its one required argument comes from ParseStatementRef rather than ParseCursorRef, so
        /// ROWSAFFECTED names a statement, not a cursor.
        /// </summary>
        internal TEDBExprToken ParseROWSAFFECTED(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toROWSAFFECTED);
            try {
                this.NextToken();
                Result.DataType= 6;
                this.ErrorIfNotSkipToken('(');
                Result.AddArgument(this.ParseStatementRef());
                this.ErrorIfNotSkipToken(')');
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
            }
            return Result;
        }
        
        /// <summary>
        /// Shares the statement-reference argument of ROWSAFFECTED but uses DataType 4 instead of
        /// 6.
        /// </summary>
        internal TEDBExprToken ParseSTMTRESULT(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toSTMTRESULT);
            try {
                this.NextToken();
                Result.DataType= 4;
                this.ErrorIfNotSkipToken('(');
                Result.AddArgument(this.ParseStatementRef());
                this.ErrorIfNotSkipToken(')');
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
            }
            return Result;
        }
        
        /// <summary>
        /// Sets Length from edbenv.MAX_USERNAME_LENGTH, whereas CURDATABASE and CURUSER use a
        /// literal 40. These three are the only functions in this file that set Length.
        /// </summary>
        internal TEDBExprToken ParseCURCOMPUTER(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCURCOMPUTER);
            try {
                this.NextToken();
                Result.DataType= 1;
                // Length is set after DataType and before the optional parentheses are read, so it
                // is in place even when the call is written without ().
                Result.Length= Evberel.TelriTia.Data.Engine.Units.edbenv.MAX_USERNAME_LENGTH;
                if (this.SkipToken('(')) {
                    this.ErrorIfNotSkipToken(')');
                }
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
            }
            return Result;
        }
        
        /// <summary>
        /// Same shape as ParseCURUSER: DataType 1, a fixed Length of 40 and optional empty
        /// parentheses.
        /// </summary>
        internal TEDBExprToken ParseCURDATABASE(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCURDATABASE);
            try {
                this.NextToken();
                Result.DataType= 1;
                Result.Length= 40;
                if (this.SkipToken('(')) {
                    this.ErrorIfNotSkipToken(')');
                }
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
            }
            return Result;
        }
        
        /// <summary>
        /// Accepts an optional UTC qualifier. CURDATE and CURDATE() give a token with no arguments,
        /// while CURDATE(UTC) gives one ttCONST argument whose TokenConstant is "UTC". Any other
        /// word inside the parentheses is left unconsumed and fails at ErrorIfNotSkipToken(')').
        /// </summary>
        internal TEDBExprToken ParseCURDATE(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            TEDBExprToken Constant;
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCURDATE);
            try {
                this.NextToken();
                Result.DataType= 10;
                if (this.SkipToken('(')) {
                    if (this.SkipSymbol("UTC")) {
                        Constant = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                        // The constant is attached to Result right after allocation, so if the
                        // closing-parenthesis check then throws, the tree handed to FreeTokens
                        // already includes it. Setting TokenConstant afterwards is fine because
                        // Result holds the same object.
                        Result.AddArgument(Constant);
                        Constant.TokenConstant="UTC";
                    }
                    this.ErrorIfNotSkipToken(')');
                }
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
                
            }
            return Result;
        }
        
        /// <summary>
        /// Same optional UTC handling as ParseCURDATE; only the operator and DataType 11 differ.
        /// </summary>
        internal TEDBExprToken ParseCURTIME(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            TEDBExprToken Constant;
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCURTIME);
            try {
                this.NextToken();
                Result.DataType= 11;
                if (this.SkipToken('(')) {
                    if (this.SkipSymbol("UTC")) {
                        Constant = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                        Result.AddArgument(Constant);
                        Constant.TokenConstant = "UTC";
                    }
                    this.ErrorIfNotSkipToken(')');
                }
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
                
            }
            return Result;
        }
        
        /// <summary>
        /// Same optional UTC handling as ParseCURDATE and ParseCURTIME, with DataType 12.
        /// </summary>
        internal TEDBExprToken ParseCURTIMESTAMP(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            TEDBExprToken Constant;
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCURTIMESTAMP);
            try {
                this.NextToken();
                Result.DataType= 12;
                if (this.SkipToken('(')) {
                    if (this.SkipSymbol("UTC")) {
                        Constant = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                        Result.AddArgument(Constant);
                        Constant.TokenConstant = "UTC";
                    }
                    this.ErrorIfNotSkipToken(')');
                }
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
                
            }
            return Result;
        }
        
        /// <summary>
        /// Sets a SubType of 140 on DataType 1 instead of a Length. It is the only function in this
        /// file that sets SubType.
        /// </summary>
        internal TEDBExprToken ParseCURGUID(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCURGUID);
            try {
                this.NextToken();
                Result.DataType= 1;
                Result.SubType= 140;
                if (this.SkipToken('(')) {
                    this.ErrorIfNotSkipToken(')');
                }
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
            }
            return Result;
        }
        
        /// <summary>
        /// DataType 1 with a fixed Length of 40 and optional empty parentheses, matching
        /// ParseCURDATABASE.
        /// </summary>
        internal TEDBExprToken ParseCURUSER(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCURUSER);
            try {
                this.NextToken();
                Result.DataType= 1;
                Result.Length= 40;
                if (this.SkipToken('(')) {
                    this.ErrorIfNotSkipToken(')');
                }
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
            }
            return Result;
        }
        
        /// <summary>
        /// The only function here that sets Scale, paired with DataType 9.
        /// </summary>
        internal TEDBExprToken ParseCURVERSION(TEDBParseOptions ParseOptions) {
            TEDBExprToken Result;
            Result = this.GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCURVERSION);
            try {
                this.NextToken();
                Result.DataType= 9;
                Result.Scale=2;
                if (this.SkipToken('(')) {
                    this.ErrorIfNotSkipToken(')');
                }
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
            }
            return Result;
        }

		/// <summary>
		/// Leaves the SELECT keyword unconsumed for ParseQuery to read. ParseINSERT relies on the
		/// same entry state when it calls ParseQuery after CheckSymbol("SELECT"). Nothing is
		/// allocated here, so no catch block is needed.
		/// </summary>
		internal TEDBExprToken ParseSELECT(TEDBParseOptions ParseOptions)
		{
			if ((ParseOptions & TEDBParseOptions.poAllowQueries) == 0)
			{
				InvalidExpr("query expression not allowed");
			}
			TEDBExprToken Result = this.ParseQuery(ParseOptions);
			return Result;
		}

		/// <summary>
		/// Builds the ttQUERY argument list in a fixed slot order. For example, INSERT INTO T (A,
		/// B) VALUES (1, 2) yields [clause, clause, ColRefs{A, B}, Fields{(1, 2)}, null, null,
		/// TableRefs{T}]. With a SELECT source, slot 4 is replaced by the query and Fields stays
		/// empty.
		/// </summary>
		internal TEDBExprToken ParseINSERT(TEDBParseOptions ParseOptions) {
            var Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toINSERT);
            try {
                this.NextToken();
                this.ErrorIfNotSkipSymbol("INTO");
                // The slot order must match ParseUPDATE and ParseDELETE, and SetArgument(4, ...)
                // below depends on it, so these AddArgument calls must not be reordered.
                var Query = this.GetNewExprToken(TEDBTokenType.ttQUERY, TEDBTokenOperator.toNONE);
                Result.AddArgument(Query);
                Query.AddArgument(this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
                Query.AddArgument(this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
                var ColRefs = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                Query.AddArgument(ColRefs);
                var Fields = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                Query.AddArgument(Fields);
                // Slots 4 and 5 start as null; slot 4 is overwritten only when the rows come from
                // a query.
                Query.AddArgument(null);
                Query.AddArgument(null);
                var TableRefs = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                Query.AddArgument(TableRefs);
                // INSERT has no ParseTableRefCorrelation step, so no alias is read after the
                // target table name, unlike UPDATE and DELETE.
                var TableRef = this.ParseTableRef(ParseOptions);
                TableRefs.AddArgument(TableRef);
                // The three padding arguments (null, clause, clause) follow whatever ParseTableRef
                // added, matching the padding in UPDATE and DELETE.
                TableRef.AddArgument(null);
                TableRef.AddArgument(this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
                TableRef.AddArgument(this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
                // The column list is optional. CheckToken only looks at the next token, and
                // SkipToken then consumes it. Columns are parsed with poAllowTableQualifier alone,
                // ignoring the caller's options.
                if (this.CheckToken('(')) {
                    this.SkipToken('(');
                    do {
                        ColRefs.AddArgument(this.ParseColumnRef(TEDBParseOptions.poAllowTableQualifier));
                    } while (this.SkipToken(','));
                    this.ErrorIfNotSkipToken(')');
                }
                // Each ParseValue call reads one row, and the comma loop allows several rows:
                // VALUES (1, 2), (3, 4) leaves Fields with two arguments. Parameters and row
                // values are added to the caller's options, and poForceRowValues is also forced
                // on.
                if (this.SkipSymbol("VALUES")) {
                    do {
                        Fields.AddArgument(this.ParseValue(ParseOptions | (TEDBParseOptions.poAllowParameters | TEDBParseOptions.poAllowRowValues | TEDBParseOptions.poForceRowValues)));
                    } while (this.SkipToken(','));
                } else if (this.CheckToken('(') || this.CheckSymbol("SELECT")) {
                    if (this.SkipToken('(')) {
						// poAllowParameters is removed for a query source, whereas the VALUES
						// branch adds it.
						Query.SetArgument(4, this.ParseQuery(ParseOptions & ~TEDBParseOptions.poAllowParameters));
                        // The two branches differ only in this Parentheses flag, which records
                        // that the source query was written inside brackets.
                        Query.ArgumentTokens[4].Parentheses = true;
                        this.ErrorIfNotSkipToken(')');
                    } else {
						Query.SetArgument(4, this.ParseQuery(ParseOptions & ~TEDBParseOptions.poAllowParameters));
                    }
                } else {
                    // Reached when the table and optional column list are followed by neither
                    // VALUES nor a query.
                    this.ExpectedExpression("VALUES, SELECT");
                }
            } catch (System.Exception __e) {
                object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
                
            }
            return Result;
        }

		/// <summary>
		/// Uses the same first seven query slots as ParseINSERT and adds an eighth slot for WHERE.
		/// Unlike INSERT, the target table may carry a correlation parsed by
		/// ParseTableRefCorrelation.
		/// </summary>
		internal TEDBExprToken ParseUPDATE(TEDBParseOptions ParseOptions) {
			var Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toUPDATE);
			try {
				this.NextToken();
				TEDBExprToken Query = this.GetNewExprToken(TEDBTokenType.ttQUERY, TEDBTokenOperator.toNONE);
				Result.AddArgument(Query);
				Query.AddArgument(this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
				Query.AddArgument(this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
				TEDBExprToken ColRefs = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
				Query.AddArgument(ColRefs);
				TEDBExprToken Fields = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
				Query.AddArgument(Fields);
				Query.AddArgument(null);
				Query.AddArgument(null);
				TEDBExprToken TableRefs = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
				Query.AddArgument(TableRefs);
				TEDBExprToken TableRef = this.ParseTableRef(ParseOptions);
				TableRefs.AddArgument(TableRef);
				// Runs before the three padding arguments are appended, so they still come after
				// everything the table reference itself contributes.
				this.ParseTableRefCorrelation(TableRef, false);
				TableRef.AddArgument(null);
				TableRef.AddArgument(this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
				TableRef.AddArgument(this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
				// SET is mandatory; an UPDATE without it fails here before any assignment is read.
				this.ErrorIfNotSkipSymbol("SET");
				// ColRefs and Fields grow in lockstep, so ColRefs[i] pairs with Fields[i]. SET A =
				// 1, B = X + 1 gives ColRefs [A, B] and Fields [1, X + 1]. A missing '=' fails
				// before Fields gains its entry.
				do
				{
					// The assignment target is parsed with only the table-qualifier and row-value
					// options. The value on the right is parsed at the ParseOr level with the
					// caller's options plus parameters and row values.
					ColRefs.AddArgument(this.ParseValue(TEDBParseOptions.poAllowTableQualifier | TEDBParseOptions.poAllowRowValues));
					this.ErrorIfNotSkipToken('=');
					Fields.AddArgument(this.ParseOr(ParseOptions | (TEDBParseOptions.poAllowParameters | TEDBParseOptions.poAllowRowValues)));
				}
				while (this.SkipToken(','));
				// The WHERE condition is wrapped in its own ttCLAUSE token. Without WHERE, a null
				// is added so the query always has the eighth slot, the same count as DELETE.
				if (this.SkipSymbol("WHERE"))
				{
					TEDBExprToken WhereCriteria = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					Query.AddArgument(WhereCriteria);
					WhereCriteria.AddArgument(this.ParseWhere(ParseOptions));
				}
				else
				{
					Query.AddArgument(null);
				}
			}
			catch (System.Exception __e) {
                    object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                    Borland.Delphi.Units.System.aps =E;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}

		/// <summary>
		/// NextToken runs outside any try, and Result stays null until FROM or FILE is recognized,
		/// so an error at that point has no token to free.
		/// </summary>
		internal TEDBExprToken ParseDELETE(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = null;
			this.NextToken();
			if (this.SkipSymbol("FROM"))
			{
				Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDELETE);
				try
				{
					// Slots 2 to 5 are null because DELETE FROM has no column or value lists.
					// TableRefs still lands in slot 6 and WHERE in slot 7, as in ParseUPDATE.
					TEDBExprToken Query = this.GetNewExprToken(TEDBTokenType.ttQUERY, TEDBTokenOperator.toNONE);
					Result.AddArgument(Query);
					Query.AddArgument(this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
					Query.AddArgument(this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
					Query.AddArgument(null);
					Query.AddArgument(null);
					Query.AddArgument(null);
					Query.AddArgument(null);
					TEDBExprToken TableRefs = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					Query.AddArgument(TableRefs);
					TEDBExprToken TableRef = this.ParseTableRef(ParseOptions);
					TableRefs.AddArgument(TableRef);
					// Like ParseUPDATE, DELETE FROM allows a correlation after the table name,
					// read before the padding arguments are added.
					this.ParseTableRefCorrelation(TableRef, false);
					TableRef.AddArgument(null);
					TableRef.AddArgument(this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
					TableRef.AddArgument(this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
					// Same WHERE handling as ParseUPDATE: a wrapped clause, or null to keep the
					// slot.
					if (this.SkipSymbol("WHERE"))
					{
						TEDBExprToken WhereCriteria = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						Query.AddArgument(WhereCriteria);
						WhereCriteria.AddArgument(this.ParseWhere(ParseOptions));
					}
					else
					{
						Query.AddArgument(null);
					}
				}
				catch (System.Exception __e) {
                    object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                    Borland.Delphi.Units.System.aps =E;
                    // Each DELETE form has its own catch because Result is allocated inside the
                    // branch, after the form keyword has been recognized.
                    Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
					throw;
				}
			}
			else if (this.SkipSymbol("FILE"))
			{
				// DELETE FILE name FROM STORE store produces a two-argument token: the file name
				// first, then the store name. FROM and STORE are both required, in that order.
				Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDELETEFILE);
				try
				{
					Result.AddArgument(this.ParseFileName());
					this.ErrorIfNotSkipSymbol("FROM");
					this.ErrorIfNotSkipSymbol("STORE");
					Result.AddArgument(this.ParseStoreName());
				}
				catch (System.Exception __e) {
                    object E = __e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)__e).WrappedException : __e;
                    Borland.Delphi.Units.System.aps =E;
                    Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
					throw;
				}
			}
			else
			{
				// Reached when DELETE is followed by neither FROM nor FILE; no token has been
				// allocated on this path.
				this.ExpectedExpression("FROM, FILE");
			}
			return Result;
		}
    }
}
