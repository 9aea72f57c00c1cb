/*
 * Turns the declarations that follow CREATE TRIGGER, INDEX, TEXT INDEX, TABLE, VIEW, FUNCTION and
 * PROCEDURE, and the body of ALTER TABLE, into children of a caller-supplied parse tree node. Each
 * method reads keywords in a fixed order through the shared scanner helpers (SkipSymbol,
 * CheckSymbol, ErrorIfNotSkipSymbol, SkipToken) and appends one argument per clause to the node.
 * When an optional clause is absent, the method appends null, so each later clause keeps the same
 * argument position. Trigger, view, function and procedure parsing also calls MarkLiteral before
 * the body and then stores LiteralString in TokenConstant.
 */
namespace Evberel.TelriTia.Data.Engine
{
	public partial class TEDBExprParser
	{
		/// <summary>
		/// Parses a trigger declaration.
		/// </summary>
		/// <param name="Token">
		/// The parse tree node.
		/// </param>
		/// <param name="ParseOptions">
		/// Indicates the types of SQL statements that may be parsed and further
		/// modifies the results of a successful parse.
		/// </param>
		/// <remarks>
		/// <para>
		/// Parses a trigger declaration.
		/// </para>
		/// <para>
		/// <seealso cref="Evberel.TelriTia.Data.Engine.TEDBExprParser"/>
		/// </para>
		/// </remarks>
		protected internal void ParseTrigger(TEDBExprToken Token, TEDBParseOptions ParseOptions)
		{
			TEDBExprToken TriggerToken;
			// The trigger name token becomes the node's first argument. The timing keyword below
			// is recorded on this token's TokenOperator rather than on the node itself.
			TriggerToken = this.ParseTriggerName();
			Token.AddArgument(TriggerToken);
			// The keywords are tested in order BEFORE, AFTER, ERROR, INSTEAD. Each accepted branch
			// sets the operator and then lets ParseTriggerEvent read the event into TriggerToken.
			if (this.SkipSymbol("BEFORE")) {
				TriggerToken.TokenOperator = TEDBTokenOperator.toBEFORE;
				this.ParseTriggerEvent(ref TriggerToken);
			} else if (this.SkipSymbol("AFTER")) {
				TriggerToken.TokenOperator = TEDBTokenOperator.toAFTER;
				this.ParseTriggerEvent(ref TriggerToken);
			} else if (this.SkipSymbol("ERROR")) {
				TriggerToken.TokenOperator = TEDBTokenOperator.toERROR;
				this.ParseTriggerEvent(ref TriggerToken);
			} else if (this.SkipSymbol("INSTEAD")) {
				// INSTEAD is only accepted as the two-word form INSTEAD OF, so INSTEAD followed by
				// anything else reaches ErrorIfNotSkipSymbol.
				this.ErrorIfNotSkipSymbol("OF");
				TriggerToken.TokenOperator = TEDBTokenOperator.toINSTEADOF;
				this.ParseTriggerEvent(ref TriggerToken);
			} else {
				// Reached when no timing keyword matches; it names the four accepted forms as the
				// expected input.
				this.ExpectedExpression("BEFORE, AFTER, ERROR, INSTEAD OF");
			}
			TEDBExprToken ColumnToken;
			TEDBExprToken ColumnNamesToken;
			TEDBExprToken RowVariableNameToken;
			TEDBTokenOperator Operator;
			// The operator is read back from TriggerToken, so the column-list decision below
			// depends on the timing branch taken above.
			Operator = TriggerToken.TokenOperator;
			if ((Operator == TEDBTokenOperator.toBEFORE || Operator == TEDBTokenOperator.toAFTER || Operator == TEDBTokenOperator.toINSTEADOF)) {
				int TriggerEvent = TriggerToken.TokenID;
				// An OF column list is accepted only when ParseTriggerEvent left TokenID 2 or 4 on
				// a BEFORE, AFTER or INSTEAD OF trigger. For ERROR triggers, or for any other
				// event id, the second node argument is always null.
				if ((TriggerEvent == 0x2 || TriggerEvent == 0x4)) {
					if (this.SkipSymbol("OF")) {
						ColumnNamesToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						Token.AddArgument(ColumnNamesToken);
						// The double negation reduces to "repeat while a comma was skipped", so
						// the list is one or more column names separated by commas.
						do {
							ColumnToken = this.ParseColumnName();
							ColumnNamesToken.AddArgument(ColumnToken);
						} while (!(!this.SkipToken(',')));
					} else {
						// Both the no-OF case and the two outer else branches append null, so the
						// table name always lands in the third node argument.
						Token.AddArgument(null);
					}
				} else {
					Token.AddArgument(null);
				}
			} else {
				Token.AddArgument(null);
			}
			this.ErrorIfNotSkipSymbol("ON");
			// The table name is parsed with the caller's options minus bit 0x400. Index and text
			// index declarations clear the same bit.
			Token.AddArgument(this.ParseTableName((TEDBParseOptions) (((int) ParseOptions) & ~0x400), ""));
			// The optional AT value is the fourth node argument, or null when AT is absent.
			if (this.SkipSymbol("AT")) {
				Token.AddArgument(this.ParseValue((TEDBParseOptions) (0x0)));
			} else {
				Token.AddArgument(null);
			}
			// Only ERROR triggers add poAllowExceptionHandling to the options for the condition;
			// the other timings pass ParseOptions unchanged.
			if ((TriggerToken.TokenOperator == TEDBTokenOperator.toERROR)) {
				Token.AddArgument(this.ParseTriggerCondition((TEDBParseOptions) (((int) ParseOptions) | (int)TEDBParseOptions.poAllowExceptionHandling)));
			} else {
				Token.AddArgument(this.ParseTriggerCondition((TEDBParseOptions) (ParseOptions)));
			}
			// Trigger parameters are parsed with poNoParameters and appended to TriggerToken after
			// whatever ParseTriggerEvent added to it.
			TriggerToken.AddArgument(this.ParseParams(TEDBParseOptions.poNoParameters));
			ColumnNamesToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
			TriggerToken.AddArgument(ColumnNamesToken);
			// Two row variable tokens with TokenID 0 and 1 are created for every trigger and
			// grouped in one clause, independent of the source text.
			RowVariableNameToken = this.GetNewExprToken(TEDBTokenType.ttROWVARIABLE, TEDBTokenOperator.toNONE);
			RowVariableNameToken.TokenID = 0;
			ColumnNamesToken.AddArgument(RowVariableNameToken);
			RowVariableNameToken = this.GetNewExprToken(TEDBTokenType.ttROWVARIABLE, TEDBTokenOperator.toNONE);
			RowVariableNameToken.TokenID = 1;
			ColumnNamesToken.AddArgument(RowVariableNameToken);
			// Three null placeholders fill the trigger token slots between the row variable clause
			// and the routine body.
			TriggerToken.AddArgument(null);
			TriggerToken.AddArgument(null);
			TriggerToken.AddArgument(null);
			// MarkLiteral runs after every clause up to the body has been parsed, so the
			// LiteralString read below follows the routine text only.
			this.MarkLiteral();
			if ((TriggerToken.TokenOperator == TEDBTokenOperator.toERROR)) {
				// ERROR triggers parse their routine with bits 0x2000100 added to the caller's
				// options; the other timings use the options as given.
				TriggerToken.AddArgument(this.ParseRoutine((TEDBParseOptions) (((int) ParseOptions) | 0x2000100)));
			} else {
				TriggerToken.AddArgument(this.ParseRoutine(ParseOptions));
			}
			// The stored text is the quoted trigger name, a CR LF pair, then LiteralString. It is
			// assembled before DESCRIPTION is parsed.
			Token.TokenConstant = "TRIGGER \"" + TriggerToken.Name + "\"" + "\r\n" + this.LiteralString;
			// DESCRIPTION is the last node argument, or null. The trigger node therefore ends with
			// six arguments: trigger, columns, table, AT, condition, description.
			if (this.SkipSymbol("DESCRIPTION")) {
				Token.AddArgument(this.ParseValue((TEDBParseOptions) (0x0)));
			} else {
				Token.AddArgument(null);
			}
		}
		
		/// <summary>
		/// Parses an index extension declaration.
		/// </summary>
		/// <param name="Token">
		/// The parse tree node.
		/// </param>
		/// <remarks>
		/// <para>
		/// Parses an index extension declaration.
		/// </para>
		/// <para>
		/// <seealso cref="Evberel.TelriTia.Data.Engine.TEDBExprParser"/>
		/// </para>
		/// </remarks>
		protected internal void ParseIndexExtensions(TEDBExprToken Token)
		{
			TEDBExprToken ConstantToken;
			// Appends exactly one argument: a boolean constant TRUE when the three words NO BACKUP
			// FILES appear, otherwise null.
			if (this.SkipSymbol("NO")) {
				this.ErrorIfNotSkipSymbol("BACKUP");
				this.ErrorIfNotSkipSymbol("FILES");
				ConstantToken = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
				ConstantToken.DataType = TEDBDataType.dtBoolean;
				ConstantToken.TokenConstant = "TRUE";
				Token.AddArgument(ConstantToken);
			} else {
				Token.AddArgument(null);
			}
		}
		
		/// <summary>
		/// Parses an index declaration.
		/// </summary>
		/// <param name="Token">
		/// The parse tree node.
		/// </param>
		/// <param name="ParseOptions">
		/// Indicates the types of SQL statements that may be parsed and further
		/// modifies the results of a successful parse.
		/// </param>
		/// <remarks>
		/// <para>
		/// Parses an index declaration.
		/// </para>
		/// <para>
		/// <seealso cref="Evberel.TelriTia.Data.Engine.TEDBExprParser"/>
		/// </para>
		/// </remarks>
		protected internal void ParseIndex(TEDBExprToken Token, TEDBParseOptions ParseOptions)
		{
			TEDBExprToken ColumnToken;
			TEDBExprToken ColumnNamesToken;
			// The argument order is index name, table, column clause, description, three nulls,
			// then the extension argument. That makes eight arguments, matching ParseTextIndex
			// slot for slot.
			Token.AddArgument(this.ParseIndexName());
			this.ErrorIfNotSkipSymbol("ON");
			Token.AddArgument(this.ParseTableName((TEDBParseOptions) (((int) ParseOptions) & ~0x400), ""));
			this.ErrorIfNotSkipToken('(');
			ColumnNamesToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
			Token.AddArgument(ColumnNamesToken);
			do {
				ColumnToken = this.ParseColumnName();
				ColumnNamesToken.AddArgument(ColumnToken);
				// Each column receives a null argument before its options are parsed, which keeps
				// the option results at a fixed position on the column token.
				ColumnToken.AddArgument(null);
				// Only plain indexes pass poAllowDirection to the column options; the text index
				// passes no options.
				this.ParseColumnOptions(ColumnToken, TEDBParseOptions.poAllowDirection);
			} while (!(!this.SkipToken(',')));
			this.ErrorIfNotSkipToken(')');
			if (this.SkipSymbol("DESCRIPTION")) {
				Token.AddArgument(this.ParseValue((TEDBParseOptions) (0x0)));
			} else {
				Token.AddArgument(null);
			}
			// These three nulls hold the positions that ParseTextIndex fills with word length,
			// filter column and word generator.
			Token.AddArgument(null);
			Token.AddArgument(null);
			Token.AddArgument(null);
			this.ParseIndexExtensions(Token);
		}
		
		/// <summary>
		/// Parses a text index declaration.
		/// </summary>
		/// <param name="Token">
		/// The parse tree node.
		/// </param>
		/// <param name="ParseOptions">
		/// Indicates the types of SQL statements that may be parsed and further
		/// modifies the results of a successful parse.
		/// </param>
		/// <remarks>
		/// <para>
		/// Parses a text index declaration.
		/// </para>
		/// <para>
		/// <seealso cref="Evberel.TelriTia.Data.Engine.TEDBExprParser"/>
		/// </para>
		/// </remarks>
		protected internal void ParseTextIndex(TEDBExprToken Token, TEDBParseOptions ParseOptions)
		{
			TEDBExprToken ColumnToken;
			TEDBExprToken ColumnNamesToken;
			Token.AddArgument(this.ParseIndexName());
			this.ErrorIfNotSkipSymbol("ON");
			Token.AddArgument(this.ParseTableName((TEDBParseOptions) (((int) ParseOptions) & ~0x400), ""));
			this.ErrorIfNotSkipToken('(');
			ColumnNamesToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
			Token.AddArgument(ColumnNamesToken);
			// A text index takes exactly one column. Unlike ParseIndex there is no comma loop, so
			// a second column reaches the ')' check.
			ColumnToken = this.ParseColumnName();
			ColumnNamesToken.AddArgument(ColumnToken);
			ColumnToken.AddArgument(null);
			this.ParseColumnOptions(ColumnToken, (TEDBParseOptions) (0x0));
			this.ErrorIfNotSkipToken(')');
			if (this.SkipSymbol("DESCRIPTION")) {
				Token.AddArgument(this.ParseValue((TEDBParseOptions) (0x0)));
			} else {
				Token.AddArgument(null);
			}
			// INDEXED WORD LENGTH, FILTER TYPE COLUMN and WORD GENERATOR are tried in this fixed
			// order. Each is optional and appends its value or null.
			if (this.SkipSymbol("INDEXED")) {
				this.ErrorIfNotSkipSymbol("WORD");
				this.ErrorIfNotSkipSymbol("LENGTH");
				Token.AddArgument(this.ParseValue((TEDBParseOptions) (0x0)));
			} else {
				Token.AddArgument(null);
			}
			if (this.SkipSymbol("FILTER")) {
				this.ErrorIfNotSkipSymbol("TYPE");
				this.ErrorIfNotSkipSymbol("COLUMN");
				Token.AddArgument(this.ParseColumnName());
			} else {
				Token.AddArgument(null);
			}
			if (this.SkipSymbol("WORD")) {
				this.ErrorIfNotSkipSymbol("GENERATOR");
				Token.AddArgument(this.ParseWordGeneratorName());
			} else {
				Token.AddArgument(null);
			}
			// The extension argument is appended last, as in ParseIndex, so both index node shapes
			// end at the eighth argument.
			this.ParseIndexExtensions(Token);
		}
		
		/// <summary>
		/// Parses a CREATE TABLE declaration.
		/// </summary>
		/// <param name="Token">
		/// The parse tree node.
		/// </param>
		/// <param name="ParseOptions">
		/// Indicates the types of SQL statements that may be parsed and further
		/// modifies the results of a successful parse.
		/// </param>
		/// <remarks>
		/// <para>
		/// Parses a CREATE TABLE declaration.
		/// </para>
		/// <para>
		/// <seealso cref="Evberel.TelriTia.Data.Engine.TEDBExprParser"/>
		/// </para>
		/// </remarks>
		protected internal void ParseTableCreate(TEDBExprToken Token, TEDBParseOptions ParseOptions)
		{
			TEDBExprToken LikeToken;
			TEDBExprToken ColumnConstraintsToken;
			TEDBExprToken ColumnToken;
			TEDBExprToken ConstraintToken;
			TEDBExprToken ConstraintsToken;
			// The node starts with null, null and the column clause. AS later replaces the first
			// null with the query clause, and FROM replaces the column clause in the third slot
			// with the data clause.
			Token.AddArgument(null);
			Token.AddArgument(null);
			TEDBExprToken ColumnsToken;
			ColumnsToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
			Token.AddArgument(ColumnsToken);
			TEDBExprToken QueryToken;
			TEDBExprToken QueryClauseToken;
			TEDBExprToken DataToken;
			TEDBExprToken PublishedUpdatesToken;
			// CheckSymbol only inspects the current token, so NextToken is called explicitly after
			// the clause token has been placed.
			if (this.CheckSymbol("AS")) {
				QueryToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
				Token.SetArgument(1, QueryToken);
				this.NextToken();
				if (this.SkipToken('(')) {
					TEDBExprToken BoundQueryToken;
					// The query options add poNoOrderBy and poNoRange to the caller's options and
					// then clear bit 0x4000000. The parenthesized and the bare forms use identical
					// options.
					BoundQueryToken = this.ParseQuery((TEDBParseOptions) (((int) ((int) ParseOptions | (int) (TEDBParseOptions.poNoOrderBy | TEDBParseOptions.poNoRange))) & ~0x4000000));
					// Only the parenthesized form marks the query with Parentheses, so the two
					// forms differ in that flag.
					BoundQueryToken.Parentheses = true;
					QueryToken.AddArgument(BoundQueryToken);
					this.ErrorIfNotSkipToken(')');
				} else {
					TEDBExprToken UnboundQueryToken;
					UnboundQueryToken = this.ParseQuery((TEDBParseOptions) (((int) ((int) ParseOptions | (int) (TEDBParseOptions.poNoOrderBy | TEDBParseOptions.poNoRange))) & ~0x4000000));
					QueryToken.AddArgument(UnboundQueryToken);
				}
				// WITH is mandatory after the query. WITH NO DATA appends null, while WITH DATA
				// appends an empty clause as the second query argument.
				this.ErrorIfNotSkipSymbol("WITH");
				if (this.SkipSymbol("NO")) {
					this.ErrorIfNotSkipSymbol("DATA");
					QueryToken.AddArgument(null);
				} else {
					this.ErrorIfNotSkipSymbol("DATA");
					QueryClauseToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					QueryToken.AddArgument(QueryClauseToken);
				}
			} else if (this.CheckSymbol("FROM")) {
				DataToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
				// SetArgument(2) overwrites the column clause created above, so a FROM table has a
				// data clause in that slot instead of a column list.
				Token.SetArgument(2, DataToken);
				this.NextToken();
				// PUBLISHED UPDATES gives the data clause three arguments: an optional TABLES list
				// (or null) followed by two nulls.
				if (this.SkipSymbol("PUBLISHED")) {
					this.ErrorIfNotSkipSymbol("UPDATES");
					if (this.SkipSymbol("TABLES")) {
						PublishedUpdatesToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						DataToken.AddArgument(PublishedUpdatesToken);
						do {
							// Each published table name is parsed with no options; the list
							// repeats while commas are skipped.
							PublishedUpdatesToken.AddArgument(this.ParseTableName((TEDBParseOptions) (0x0), ""));
						} while (!(!this.SkipToken(',')));
					} else {
						DataToken.AddArgument(null);
					}
					DataToken.AddArgument(null);
					DataToken.AddArgument(null);
				} else if (this.SkipSymbol("UPDATES")) {
					// UPDATES gives the data clause null, the updates name, and the store name
					// that follows the required IN STORE.
					DataToken.AddArgument(null);
					DataToken.AddArgument(this.ParseUpdatesName());
					this.ErrorIfNotSkipSymbol("IN");
					this.ErrorIfNotSkipSymbol("STORE");
					DataToken.AddArgument(this.ParseStoreName());
				}
			} else {
				// The column list is parenthesized. Each comma-separated element is wrapped in its
				// own ttCLAUSE/toADD token before being appended to the column clause.
				this.ErrorIfNotSkipToken('(');
				do {
					// An element that starts with a constraint keyword becomes a table constraint,
					// parsed with poColumnsRequired. Its error and description are then appended
					// to it.
					if (this.CheckSymbol("CONSTRAINT") || this.CheckSymbol("PRIMARY") || this.CheckSymbol("UNIQUE") || this.CheckSymbol("FOREIGN") || this.CheckSymbol("CHECK")) {
						ConstraintsToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toADD);
						ColumnsToken.AddArgument(ConstraintsToken);
						ConstraintToken = this.ParseConstraint((TEDBParseOptions) (((int) ParseOptions) | (int)TEDBParseOptions.poColumnsRequired));
						ConstraintsToken.AddArgument(ConstraintToken);
						ConstraintToken.AddArgument(this.ParseConstraintError());
						ConstraintToken.AddArgument(this.ParseConstraintDescription());
					} else if (this.SkipSymbol("LIKE")) {
						ConstraintsToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toADD);
						ColumnsToken.AddArgument(ConstraintsToken);
						// LIKE copies from a named table. The six null slots appended next stand
						// for IDENTITY, DEFAULTS, GENERATED, CONSTRAINTS, INDEXES and TRIGGERS, in
						// that order.
						LikeToken = this.ParseTableName(ParseOptions, "");
						ConstraintsToken.AddArgument(LikeToken);
						LikeToken.AddArgument(null);
						LikeToken.AddArgument(null);
						LikeToken.AddArgument(null);
						LikeToken.AddArgument(null);
						LikeToken.AddArgument(null);
						LikeToken.AddArgument(null);
						// The loop runs while at least one of the six slots is still null and the
						// next word is INCLUDING or EXCLUDING. Once all six are set, a further
						// INCLUDING is left unconsumed here.
						while ((LikeToken.ArgumentTokens[0] == null || LikeToken.ArgumentTokens[1] == null || LikeToken.ArgumentTokens[2] == null || LikeToken.ArgumentTokens[3] == null || LikeToken.ArgumentTokens[4] == null || LikeToken.ArgumentTokens[5] == null) && (this.CheckSymbol("INCLUDING") || this.CheckSymbol("EXCLUDING"))) {
							string ExpectingString;
							if (this.SkipSymbol("INCLUDING")) {
								// Each slot test comes before SkipSymbol, so an option that is
								// already included is not consumed again. For example, a second
								// INCLUDING DEFAULTS falls through to the expected-list branch.
								if (LikeToken.ArgumentTokens[0] == null && this.SkipSymbol("IDENTITY")) {
									LikeToken.SetArgument(0, this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
								} else if (LikeToken.ArgumentTokens[1] == null && this.SkipSymbol("DEFAULTS")) {
									LikeToken.SetArgument(1, this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
								} else if (LikeToken.ArgumentTokens[2] == null && this.SkipSymbol("GENERATED")) {
									LikeToken.SetArgument(2, this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
								} else if (LikeToken.ArgumentTokens[3] == null && this.SkipSymbol("CONSTRAINTS")) {
									LikeToken.SetArgument(3, this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
								} else if (LikeToken.ArgumentTokens[4] == null && this.SkipSymbol("INDEXES")) {
									LikeToken.SetArgument(4, this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
								} else if (LikeToken.ArgumentTokens[5] == null && this.SkipSymbol("TRIGGERS")) {
									LikeToken.SetArgument(5, this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
								} else {
									// The expected list names only the options whose slots are
									// still null. After INCLUDING IDENTITY and INCLUDING DEFAULTS,
									// it reads GENERATED, CONSTRAINTS, INDEXES, TRIGGERS.
									ExpectingString = "";
									if (LikeToken.ArgumentTokens[0] == null) {
										this.AddExpected(ref ExpectingString, "IDENTITY");
									}
									if (LikeToken.ArgumentTokens[1] == null) {
										this.AddExpected(ref ExpectingString, "DEFAULTS");
									}
									if (LikeToken.ArgumentTokens[2] == null) {
										this.AddExpected(ref ExpectingString, "GENERATED");
									}
									if (LikeToken.ArgumentTokens[3] == null) {
										this.AddExpected(ref ExpectingString, "CONSTRAINTS");
									}
									if (LikeToken.ArgumentTokens[4] == null) {
										this.AddExpected(ref ExpectingString, "INDEXES");
									}
									if (LikeToken.ArgumentTokens[5] == null) {
										this.AddExpected(ref ExpectingString, "TRIGGERS");
									}
									if (ExpectingString != "") {
										this.ExpectedExpression(ExpectingString);
									}
								}
							} else if (this.SkipSymbol("EXCLUDING")) {
								// EXCLUDING consumes any one of the six option words but sets no
								// slot, so an excluded option keeps null exactly as if it had not
								// been mentioned.
								if (!(this.SkipSymbol("IDENTITY") || this.SkipSymbol("DEFAULTS") || this.SkipSymbol("GENERATED") || this.SkipSymbol("CONSTRAINTS") || this.SkipSymbol("INDEXES") || this.SkipSymbol("TRIGGERS"))) {
									ExpectingString = "";
									if (LikeToken.ArgumentTokens[0] == null) {
										this.AddExpected(ref ExpectingString, "IDENTITY");
									}
									if (LikeToken.ArgumentTokens[1] == null) {
										this.AddExpected(ref ExpectingString, "DEFAULTS");
									}
									if (LikeToken.ArgumentTokens[2] == null) {
										this.AddExpected(ref ExpectingString, "GENERATED");
									}
									if (LikeToken.ArgumentTokens[3] == null) {
										this.AddExpected(ref ExpectingString, "CONSTRAINTS");
									}
									if (LikeToken.ArgumentTokens[4] == null) {
										this.AddExpected(ref ExpectingString, "INDEXES");
									}
									if (LikeToken.ArgumentTokens[5] == null) {
										this.AddExpected(ref ExpectingString, "TRIGGERS");
									}
									if (ExpectingString != "") {
										this.ExpectedExpression(ExpectingString);
									}
								}
							}
						}
					} else {
						// A column definition appends, in order, the data type, compress, then
						// generated, computed or default, then required, the constraint clause or
						// null, and the description.
						ConstraintsToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toADD);
						ColumnsToken.AddArgument(ConstraintsToken);
						ColumnToken = this.ParseColumnName();
						ConstraintsToken.AddArgument(ColumnToken);
						DataToken = this.GetNewExprToken(TEDBTokenType.ttDATATYPE, TEDBTokenOperator.toNONE);
						ColumnToken.AddArgument(DataToken);
						// ParseDataType fills the ttDATATYPE token in place, which is already
						// attached as the column's first appended argument.
						this.ParseDataType(DataToken, ParseOptions, false, true);
						ColumnToken.AddArgument(this.ParseColumnCompress());
						// GENERATED and COMPUTED are peeked with CheckSymbol and left for their
						// own parsers to consume. Otherwise ParseColumnDefault(true) fills that
						// same slot.
						if (this.CheckSymbol("GENERATED")) {
							ColumnToken.AddArgument(this.ParseColumnGenerate());
						} else if (this.CheckSymbol("COMPUTED")) {
							ColumnToken.AddArgument(this.ParseColumnCompute());
						} else {
							ColumnToken.AddArgument(this.ParseColumnDefault(true));
						}
						ColumnToken.AddArgument(this.ParseColumnRequired());
						// Column constraints are parsed until a column-option keyword, a comma,
						// ')', the line terminator or '\0' appears. The if and the while test the
						// same set, so the clause exists only when it holds at least one
						// constraint.
						if (!(this.CheckSymbol("DESCRIPTION") || this.CheckSymbol("VERSION")) && !(this.CheckSymbol("READONLY") || this.CheckSymbol("READWRITE")) && !(this.CheckSymbol("ENCRYPTED") || this.CheckSymbol("UNENCRYPTED")) && !this.CheckSymbol("INDEX") && !this.CheckSymbol("BLOB") && !this.CheckSymbol("PUBLISH") && !this.CheckSymbol("MAX") && !this.CheckSymbol("ATTRIBUTES") && !this.CheckToken(',') && !this.CheckToken(')') && !this.CheckToken(this.LineTerm()) && !this.CheckToken('\0')) {
							ColumnConstraintsToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
							ColumnToken.AddArgument(ColumnConstraintsToken);
							while (!(this.CheckSymbol("DESCRIPTION") || this.CheckSymbol("VERSION")) && !(this.CheckSymbol("READONLY") || this.CheckSymbol("READWRITE")) && !(this.CheckSymbol("ENCRYPTED") || this.CheckSymbol("UNENCRYPTED")) && !this.CheckSymbol("INDEX") && !this.CheckSymbol("BLOB") && !this.CheckSymbol("PUBLISH") && !this.CheckSymbol("MAX") && !this.CheckSymbol("ATTRIBUTES") && !this.CheckToken(',') && !this.CheckToken(')') && !this.CheckToken(this.LineTerm()) && !this.CheckToken('\0')) {
								// Because & binds tighter than |, this clears bit 0x2000 from the
								// caller's options and then sets bit 0x4000.
								ConstraintToken = this.ParseConstraint((TEDBParseOptions) (((int) ParseOptions) & ~0x2000 | 0x4000));
								ColumnConstraintsToken.AddArgument(ConstraintToken);
								// An inline column constraint gets only an error argument, while a
								// table-level constraint also gets a description.
								ConstraintToken.AddArgument(this.ParseConstraintError());
							}
						} else {
							ColumnToken.AddArgument(null);
						}
						ColumnToken.AddArgument(this.ParseColumnDescription());
					}
				} while (!(!this.SkipToken(',')));
				this.ErrorIfNotSkipToken(')');
			}
		}
		
		/// <summary>
		/// Parses an ALTER TABLE declaration.
		/// </summary>
		/// <param name="Token">
		/// The parse tree node.
		/// </param>
		/// <param name="ParseOptions">
		/// Indicates the types of SQL statements that may be parsed and further
		/// modifies the results of a successful parse.
		/// </param>
		/// <remarks>
		/// <para>
		/// Parses an ALTER TABLE declaration.
		/// </para>
		/// <para>
		/// <seealso cref="Evberel.TelriTia.Data.Engine.TEDBExprParser"/>
		/// </para>
		/// </remarks>
		protected internal void ParseTableAlter(TEDBExprToken Token, TEDBParseOptions ParseOptions)
		{
			TEDBExprToken AlterToken;
			TEDBExprToken ConstraintToken;
			TEDBExprToken ColumnToken;
			TEDBExprToken NamedConstraintToken;
			TEDBExprToken ColumnDataToken;
			TEDBExprToken ColumnConstraintsToken;
			bool IsAfterFirstComma;
			// ALTER TABLE uses the same three-slot node shape as CREATE TABLE, with each action
			// appended to the clause in the third slot.
			Token.AddArgument(null);
			Token.AddArgument(null);
			TEDBExprToken ColumnsToken;
			ColumnsToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
			Token.AddArgument(ColumnsToken);
			// The flag lets the first item be something other than an action keyword without an
			// error. After a comma, ADD, ALTER, RENAME or DROP is required.
			IsAfterFirstComma = false;
			while (true) {
				{
					// Each action becomes a ttCLAUSE token, and the matched keyword is recorded as
					// its operator.
					if (this.CheckSymbol("ADD") || this.CheckSymbol("ALTER") || this.CheckSymbol("RENAME") || this.CheckSymbol("DROP")) {
						AlterToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						ColumnsToken.AddArgument(AlterToken);
						if (this.SkipSymbol("ADD")) {
							AlterToken.TokenOperator = TEDBTokenOperator.toADD;
						} else if (this.SkipSymbol("ALTER")) {
							AlterToken.TokenOperator = TEDBTokenOperator.toALTER;
						} else if (this.SkipSymbol("RENAME")) {
							AlterToken.TokenOperator = TEDBTokenOperator.toRENAME;
						} else if (this.SkipSymbol("DROP")) {
							AlterToken.TokenOperator = TEDBTokenOperator.toDROP;
						}
						// A constraint keyword switches to constraint actions. Only ADD parses a
						// full constraint; ALTER, RENAME and DROP demand the word CONSTRAINT and a
						// name.
						if (this.CheckSymbol("CONSTRAINT") || this.CheckSymbol("PRIMARY") || this.CheckSymbol("UNIQUE") || this.CheckSymbol("FOREIGN") || this.CheckSymbol("CHECK")) {
							if ((AlterToken.TokenOperator == TEDBTokenOperator.toADD)) {
								ConstraintToken = this.ParseConstraint((TEDBParseOptions) (((int) ParseOptions) | (int)TEDBParseOptions.poColumnsRequired));
								AlterToken.AddArgument(ConstraintToken);
								ConstraintToken.AddArgument(this.ParseConstraintError());
								ConstraintToken.AddArgument(this.ParseConstraintDescription());
							} else if ((AlterToken.TokenOperator == TEDBTokenOperator.toALTER)) {
								this.ErrorIfNotSkipSymbol("CONSTRAINT");
								NamedConstraintToken = this.ParseConstraintName();
								AlterToken.AddArgument(NamedConstraintToken);
								// ALTER CONSTRAINT name AS re-parses the constraint options into
								// the named token, with poColumnsRequired, and then appends an
								// error and a description.
								if (this.SkipSymbol("AS")) {
									this.ParseConstraintOptions(NamedConstraintToken, (TEDBParseOptions) (((int) ParseOptions) | (int)TEDBParseOptions.poColumnsRequired));
									NamedConstraintToken.AddArgument(this.ParseConstraintError());
									NamedConstraintToken.AddArgument(this.ParseConstraintDescription());
								} else {
									// Without AS, DESCRIPTION is required. The five nulls put the
									// new description at the sixth appended position and mark the
									// token with toSETDESC.
									this.ErrorIfNotSkipSymbol("DESCRIPTION");
									NamedConstraintToken.TokenOperator = TEDBTokenOperator.toSETDESC;
									NamedConstraintToken.AddArgument(null);
									NamedConstraintToken.AddArgument(null);
									NamedConstraintToken.AddArgument(null);
									NamedConstraintToken.AddArgument(null);
									NamedConstraintToken.AddArgument(null);
									NamedConstraintToken.AddArgument(this.ParseValue((TEDBParseOptions) (0x0)));
								}
							} else if ((AlterToken.TokenOperator == TEDBTokenOperator.toRENAME)) {
								this.ErrorIfNotSkipSymbol("CONSTRAINT");
								NamedConstraintToken = this.ParseConstraintName();
								AlterToken.AddArgument(NamedConstraintToken);
								this.ErrorIfNotSkipSymbol("TO");
								// RENAME CONSTRAINT appends the new name, parsed after TO, to the
								// old name's token.
								NamedConstraintToken.AddArgument(this.ParseConstraintName());
							} else if ((AlterToken.TokenOperator == TEDBTokenOperator.toDROP)) {
								this.ErrorIfNotSkipSymbol("CONSTRAINT");
								NamedConstraintToken = this.ParseConstraintName();
								AlterToken.AddArgument(NamedConstraintToken);
							}
						} else {
							// The COLUMN keyword is optional, so ADD c and ADD COLUMN c produce
							// the same tree.
							this.SkipSymbol("COLUMN");
							ColumnToken = this.ParseColumnName();
							AlterToken.AddArgument(ColumnToken);
							// ADD always reads a full column definition. ALTER reads one only
							// after AS, and SkipSymbol is evaluated here only for ALTER because of
							// the || short circuit.
							if (((AlterToken.TokenOperator == TEDBTokenOperator.toADD || (AlterToken.TokenOperator == TEDBTokenOperator.toALTER && this.SkipSymbol("AS"))))) {
								ColumnDataToken = this.GetNewExprToken(TEDBTokenType.ttDATATYPE, TEDBTokenOperator.toNONE);
								ColumnToken.AddArgument(ColumnDataToken);
								this.ParseDataType(ColumnDataToken, ParseOptions, false, true);
								ColumnToken.AddArgument(this.ParseColumnCompress());
								if (this.CheckSymbol("GENERATED")) {
									ColumnToken.AddArgument(this.ParseColumnGenerate());
								} else if (this.CheckSymbol("COMPUTED")) {
									ColumnToken.AddArgument(this.ParseColumnCompute());
								} else {
									ColumnToken.AddArgument(this.ParseColumnDefault(true));
								}
								ColumnToken.AddArgument(this.ParseColumnRequired());
								// This stop set differs from CREATE TABLE. It adds AT and NO and
								// drops ')', since ALTER TABLE items are not enclosed in
								// parentheses.
								if (!(this.CheckSymbol("DESCRIPTION") || this.CheckSymbol("AT") || this.CheckSymbol("VERSION")) && !(this.CheckSymbol("READONLY") || this.CheckSymbol("READWRITE")) && !(this.CheckSymbol("ENCRYPTED") || this.CheckSymbol("UNENCRYPTED")) && !this.CheckSymbol("INDEX") && !this.CheckSymbol("BLOB") && !this.CheckSymbol("PUBLISH") && !this.CheckSymbol("MAX") && !this.CheckSymbol("ATTRIBUTES") && !this.CheckSymbol("NO") && !this.CheckToken(',') && !this.CheckToken(this.LineTerm()) && !this.CheckToken('\0')) {
									ColumnConstraintsToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
									ColumnToken.AddArgument(ColumnConstraintsToken);
									while (!(this.CheckSymbol("DESCRIPTION") || this.CheckSymbol("AT") || this.CheckSymbol("VERSION")) && !(this.CheckSymbol("READONLY") || this.CheckSymbol("READWRITE")) && !(this.CheckSymbol("ENCRYPTED") || this.CheckSymbol("UNENCRYPTED")) && !this.CheckSymbol("INDEX") && !this.CheckSymbol("BLOB") && !this.CheckSymbol("PUBLISH") && !this.CheckSymbol("MAX") && !this.CheckSymbol("ATTRIBUTES") && !this.CheckSymbol("NO") && !this.CheckToken(',') && !this.CheckToken(this.LineTerm()) && !this.CheckToken('\0')) {
										// As in CREATE TABLE, this clears bit 0x2000 and then sets
										// bit 0x4000 on the caller's options.
										ConstraintToken = this.ParseConstraint((TEDBParseOptions) (((int) ParseOptions) & ~0x2000 | 0x4000));
										ColumnConstraintsToken.AddArgument(ConstraintToken);
										ConstraintToken.AddArgument(this.ParseConstraintError());
									}
								} else {
									ColumnToken.AddArgument(null);
								}
								ColumnToken.AddArgument(this.ParseColumnDescription());
								// Only ADD accepts an AT position. ALTER ... AS appends null
								// there, and a final null follows for both, for eight appended
								// arguments in all.
								if ((AlterToken.TokenOperator == TEDBTokenOperator.toADD)) {
									if (this.SkipSymbol("AT")) {
										ColumnToken.AddArgument(this.ParseValue((TEDBParseOptions) (0x0)));
									} else {
										ColumnToken.AddArgument(null);
									}
								} else {
									ColumnToken.AddArgument(null);
								}
								ColumnToken.AddArgument(null);
							} else if ((AlterToken.TokenOperator == TEDBTokenOperator.toALTER)) {
								// Each ALTER form without AS also appends eight arguments, with
								// its value at the slot a full definition uses. For example, SET
								// fills slot 2 (default), DESCRIPTION fills slot 5 and MOVE TO
								// fills slot 6 (AT).
								ColumnToken.AddArgument(null);
								ColumnToken.AddArgument(null);
								// MOVE TO puts its target position in slot 6, the same slot ADD
								// uses for AT, and sets toMOVECOLUMN.
								if (this.SkipSymbol("MOVE")) {
									this.ErrorIfNotSkipSymbol("TO");
									ColumnToken.TokenOperator = TEDBTokenOperator.toMOVECOLUMN;
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(this.ParseValue((TEDBParseOptions) (0x0)));
									ColumnToken.AddArgument(null);
								} else if (this.SkipSymbol("SET")) {
									ColumnToken.TokenOperator = TEDBTokenOperator.toSETDEFAULT;
									// ParseColumnDefault is called with false here but with true
									// in full definitions.
									ColumnToken.AddArgument(this.ParseColumnDefault(false));
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(null);
								} else if (this.SkipSymbol("DROP")) {
									// DROP DEFAULT carries no value, so all six remaining slots
									// are null and only the toDROPDEFAULT operator carries
									// meaning.
									this.ErrorIfNotSkipSymbol("DEFAULT");
									ColumnToken.TokenOperator = TEDBTokenOperator.toDROPDEFAULT;
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(null);
								} else if (this.SkipSymbol("DESCRIPTION")) {
									ColumnToken.TokenOperator = TEDBTokenOperator.toSETDESC;
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(this.ParseValue((TEDBParseOptions) (0x0)));
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(null);
								} else if (this.SkipSymbol("RESTART")) {
									// RESTART WITH puts its value in the eighth slot, which full
									// definitions always leave null.
									this.ErrorIfNotSkipSymbol("WITH");
									ColumnToken.TokenOperator = TEDBTokenOperator.toRESTARTIDENTITY;
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(null);
									ColumnToken.AddArgument(this.ParseValue((TEDBParseOptions) (0x0)));
								} else {
									// Reached when ALTER COLUMN is followed by no known form; the
									// message lists the five accepted forms.
									this.ExpectedExpression("SET, DROP, MOVE, DESCRIPTION, RESTART");
								}
							} else if ((AlterToken.TokenOperator == TEDBTokenOperator.toRENAME)) {
								this.ErrorIfNotSkipSymbol("TO");
								// RENAME COLUMN appends only the new name after TO, so this column
								// token has one appended argument instead of eight.
								ColumnToken.AddArgument(this.ParseColumnName());
							}
						}
					} else if (IsAfterFirstComma) {
						// Raised only for the second and later items: the first item may lack an
						// action keyword without an error.
						this.ExpectedExpression("ADD, ALTER, RENAME, DROP");
					}
					// The loop ends at the first position where no comma follows; the flag is set
					// only after a comma has been consumed.
					if (!(this.SkipToken(','))) break;
					IsAfterFirstComma = true;
				}
			}
		}
		
		/// <summary>
		/// Parses a view declaration.
		/// </summary>
		/// <param name="Token">
		/// The parse tree node.
		/// </param>
		/// <param name="ParseOptions">
		/// Indicates the types of SQL statements that may be parsed and further
		/// modifies the results of a successful parse.
		/// </param>
		/// <remarks>
		/// <para>
		/// Parses a view declaration.
		/// </para>
		/// <para>
		/// <seealso cref="Evberel.TelriTia.Data.Engine.TEDBExprParser"/>
		/// </para>
		/// </remarks>
		protected internal void ParseView(TEDBExprToken Token, TEDBParseOptions ParseOptions)
		{
			TEDBExprToken OptionToken;
			// The view node is built as name, query, check option, description, version and
			// attributes, with null for each absent optional clause.
			Token.AddArgument(this.ParseViewName());
			this.ErrorIfNotSkipSymbol("AS");
			// MarkLiteral is placed right after AS, so the TokenConstant stored below is
			// LiteralString read after the query has been parsed.
			this.MarkLiteral();
			// The query is parsed with the caller's options minus bits 0x204.
			Token.AddArgument(this.ParseQuery((TEDBParseOptions) (((int) ParseOptions) & ~0x204)));
			Token.TokenConstant = this.LiteralString;
			// WITH CHECK OPTION stores boolean TRUE and WITHOUT CHECK OPTION stores FALSE; null
			// means neither was given.
			if (this.SkipSymbol("WITH")) {
				this.ErrorIfNotSkipSymbol("CHECK");
				this.ErrorIfNotSkipSymbol("OPTION");
				OptionToken = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
				OptionToken.DataType = TEDBDataType.dtBoolean;
				OptionToken.TokenConstant = "TRUE";
				Token.AddArgument(OptionToken);
			} else if (this.SkipSymbol("WITHOUT")) {
				this.ErrorIfNotSkipSymbol("CHECK");
				this.ErrorIfNotSkipSymbol("OPTION");
				OptionToken = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
				OptionToken.DataType = TEDBDataType.dtBoolean;
				OptionToken.TokenConstant = "FALSE";
				Token.AddArgument(OptionToken);
			} else {
				Token.AddArgument(null);
			}
			// DESCRIPTION, VERSION and ATTRIBUTES are tried only in this order, each at most once,
			// and each appends its value or null.
			if (this.SkipSymbol("DESCRIPTION")) {
				Token.AddArgument(this.ParseValue((TEDBParseOptions) (0x0)));
			} else {
				Token.AddArgument(null);
			}
			if (this.SkipSymbol("VERSION")) {
				Token.AddArgument(this.ParseValue((TEDBParseOptions) (0x0)));
			} else {
				Token.AddArgument(null);
			}
			if (this.SkipSymbol("ATTRIBUTES")) {
				Token.AddArgument(this.ParseValue((TEDBParseOptions) (0x0)));
			} else {
				Token.AddArgument(null);
			}
		}
		
		/// <summary>
		/// Parses a function declaration.
		/// </summary>
		/// <param name="Token">
		/// The parse tree node.
		/// </param>
		/// <param name="ParseOptions">
		/// Indicates the types of SQL statements that may be parsed and further
		/// modifies the results of a successful parse.
		/// </param>
		/// <remarks>
		/// <para>
		/// Parses a function declaration.
		/// </para>
		/// <para>
		/// <seealso cref="Evberel.TelriTia.Data.Engine.TEDBExprParser"/>
		/// </para>
		/// </remarks>
		protected internal void ParseFunction(TEDBExprToken Token, TEDBParseOptions ParseOptions)
		{
			TEDBExprToken FunctionToken;
			// The function token collects params, null, returns, null, an external module name or
			// null, and a routine or null. The node collects the function token, then description,
			// version and attributes.
			FunctionToken = this.ParseFunctionName();
			Token.AddArgument(FunctionToken);
			// MarkLiteral runs before the parameter list, so the stored text starts at the
			// parameters rather than at the name.
			this.MarkLiteral();
			FunctionToken.AddArgument(this.ParseParams(TEDBParseOptions.poAllowOutParameters));
			FunctionToken.AddArgument(null);
			// RETURNS is mandatory and its type is parsed with no options.
			this.ErrorIfNotSkipSymbol("RETURNS");
			FunctionToken.AddArgument(this.ParseReturns((TEDBParseOptions) (0x0)));
			FunctionToken.AddArgument(null);
			// EXTERNAL NAME stores a module name and leaves the routine slot null. Otherwise the
			// module slot is null and a routine body is parsed with poRequireReturn added.
			if (this.SkipSymbol("EXTERNAL")) {
				this.ErrorIfNotSkipSymbol("NAME");
				FunctionToken.AddArgument(this.ParseModuleName());
				FunctionToken.AddArgument(null);
			} else {
				FunctionToken.AddArgument(null);
				FunctionToken.AddArgument(this.ParseRoutine((TEDBParseOptions) (((int) ParseOptions) | (int)TEDBParseOptions.poRequireReturn)));
			}
			// The stored text is FUNCTION, the quoted name, a space and LiteralString. It is built
			// before the trailing DESCRIPTION, VERSION and ATTRIBUTES clauses are parsed.
			Token.TokenConstant = "FUNCTION \"" + FunctionToken.Name + "\"" + " " + this.LiteralString;
			if (this.SkipSymbol("DESCRIPTION")) {
				Token.AddArgument(this.ParseValue((TEDBParseOptions) (0x0)));
			} else {
				Token.AddArgument(null);
			}
			if (this.SkipSymbol("VERSION")) {
				Token.AddArgument(this.ParseValue((TEDBParseOptions) (0x0)));
			} else {
				Token.AddArgument(null);
			}
			if (this.SkipSymbol("ATTRIBUTES")) {
				Token.AddArgument(this.ParseValue((TEDBParseOptions) (0x0)));
			} else {
				Token.AddArgument(null);
			}
		}
		
		/// <summary>
		/// Parses a procedure declaration.
		/// </summary>
		/// <param name="Token">
		/// The parse tree node.
		/// </param>
		/// <param name="ParseOptions">
		/// Indicates the types of SQL statements that may be parsed and further
		/// modifies the results of a successful parse.
		/// </param>
		/// <remarks>
		/// <para>
		/// Parses a procedure declaration.
		/// </para>
		/// <para>
		/// <seealso cref="Evberel.TelriTia.Data.Engine.TEDBExprParser"/>
		/// </para>
		/// </remarks>
		protected internal void ParseProcedure(TEDBExprToken Token, TEDBParseOptions ParseOptions)
		{
			TEDBExprToken ProcedureToken;
			// The procedure token has the same six-slot layout as a function, but the second
			// through fourth slots are always null because there is no RETURNS clause.
			ProcedureToken = this.ParseProcedureName();
			Token.AddArgument(ProcedureToken);
			// As in ParseFunction, MarkLiteral precedes the parameters, which are parsed with
			// poAllowOutParameters.
			this.MarkLiteral();
			ProcedureToken.AddArgument(this.ParseParams(TEDBParseOptions.poAllowOutParameters));
			ProcedureToken.AddArgument(null);
			ProcedureToken.AddArgument(null);
			ProcedureToken.AddArgument(null);
			// EXTERNAL NAME fills the module slot and leaves the routine slot null. Otherwise the
			// module slot is null and the routine is parsed with poAllowCursorReturn instead of
			// poRequireReturn.
			if (this.SkipSymbol("EXTERNAL")) {
				this.ErrorIfNotSkipSymbol("NAME");
				ProcedureToken.AddArgument(this.ParseModuleName());
				ProcedureToken.AddArgument(null);
			} else {
				ProcedureToken.AddArgument(null);
				ProcedureToken.AddArgument(this.ParseRoutine((TEDBParseOptions) (((int) ParseOptions) | (int)TEDBParseOptions.poAllowCursorReturn)));
			}
			// The stored text is PROCEDURE, the quoted name, a space and LiteralString, read
			// before the optional DESCRIPTION, VERSION and ATTRIBUTES clauses.
			Token.TokenConstant = "PROCEDURE \"" + ProcedureToken.Name + "\"" + " " + this.LiteralString;
			if (this.SkipSymbol("DESCRIPTION")) {
				Token.AddArgument(this.ParseValue((TEDBParseOptions) (0x0)));
			} else {
				Token.AddArgument(null);
			}
			if (this.SkipSymbol("VERSION")) {
				Token.AddArgument(this.ParseValue((TEDBParseOptions) (0x0)));
			} else {
				Token.AddArgument(null);
			}
			if (this.SkipSymbol("ATTRIBUTES")) {
				Token.AddArgument(this.ParseValue((TEDBParseOptions) (0x0)));
			} else {
				Token.AddArgument(null);
			}
		}
	}
}
