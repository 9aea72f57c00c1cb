/*
 * Checks and rewrites the parsed token tree of a query or routine. It binds ITERATE, LEAVE and
 * RETRY to an enclosing block or loop, and it rejects repeated table names in a table list. It
 * also moves conditions out of join lists and the WHERE clause into the filter list of the one
 * table they touch. ReduceJoins and ReduceWhere drop each condition that AddWhereTableToken
 * accepts from its old list, and ConsolidateWhere folds each list into one AND chain. The
 * select-list methods match expressions to select columns, add hidden columns for aggregates and
 * unmatched expressions, and turn matched tokens into references; PushJoins moves joins to the
 * table GetOptimalDriverTable picks.
 */
using System;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
    public partial class TEDBExprValidater
    {
        /// <summary>
        /// Binds a jump token to its target by walking out from the innermost enclosing block until
        /// one binds. LEAVE binds to a matching NAMED block, or to a LOOP, REPEAT or WHILE whose
        /// name matches; an unnamed jump takes the first one met. ITERATE binds only to those loops
        /// and is reported when it reaches a matching NAMED block. RETRY skips both tests and binds
        /// to the outermost block. A jump that stays unbound is reported as invalid.
        /// </summary>
        internal void SetJumpSourceToken(TEDBExprToken JumpToken)
        {
            TEDBExprToken UpperToken;
            TEDBExprToken BlockToken = edbexpr.GetParentBlockToken(JumpToken);
            if (BlockToken != null)
            {
                do
                {
                    // RETRY is not bound on the way up; only the outermost block reached further
                    // below takes it.
                    if (JumpToken.TokenOperator != TEDBTokenOperator.toRETRY)
                    {
                        // A NAMED block matches an unnamed jump or one whose name equals the
                        // block's name under SameString.
                        if (BlockToken.TokenOperator == TEDBTokenOperator.toNAMED && (Borland.Delphi.Units.System.asp(JumpToken.Name, "") == 0 || edbstring.SameString(BlockToken.Name, JumpToken.Name)))
                        {
                            if (JumpToken.TokenOperator == TEDBTokenOperator.toLEAVE)
                            {
                                JumpToken.SourceToken = BlockToken;
                            }
                            else
                            {
                                InvalidToken(JumpToken, "ITERATE not allowed in non-looping statement block");
                            }
                        }
                        else
                        {
                            // Otherwise the block may be a loop's body, so the token above it is
                            // tested for a loop with a matching name.
                            UpperToken = BlockToken.UpperToken;
                            switch (UpperToken.TokenOperator)
                            {
                                case TEDBTokenOperator.toLOOP:
                                case TEDBTokenOperator.toREPEAT:
                                case TEDBTokenOperator.toWHILE:
                                    if (Borland.Delphi.Units.System.asp(JumpToken.Name, "") == 0 || edbstring.SameString(UpperToken.Name, JumpToken.Name))
                                    {
                                        JumpToken.SourceToken = BlockToken.UpperToken;
                                    }

                                    break;
                            }
                        }
                    }

                    // Still unbound: step up one block, remembering the one just left, so that
                    // RETRY can take the outermost block once no parent remains.
                    if (JumpToken.SourceToken == null)
                    {
                        UpperToken = BlockToken;
                        BlockToken = edbexpr.GetParentBlockToken(UpperToken);
                        if (BlockToken == null && JumpToken.TokenOperator == TEDBTokenOperator.toRETRY)
                        {
                            JumpToken.SourceToken = UpperToken;
                        }
                    }
                    else
                    {
                        // Clearing BlockToken ends the walk at the first binding.
                        BlockToken = null;
                    }
                } while (BlockToken != null);
            }

            // An unbound jump that carries a name refers to a label that no enclosing block or
            // loop has.
            if (JumpToken.SourceToken == null)
            {
                if (Borland.Delphi.Units.System.asp(JumpToken.Name, "") != 0)
                {
                    InvalidToken(JumpToken, "the referenced label does not exist");
                }
                else
                {
                    InvalidToken(JumpToken, "ITERATE or LEAVE not allowed outside of block");
                }
            }
        }

        /// <summary>
        /// Tells whether a condition compares columns of two different tables of the same query,
        /// looking through AND, OR and unary operators. For a comparison with columns on both
        /// sides, each column on the left is paired with each column on the right. For example, a.x
        /// = b.y counts, while a.x = a.y does not, and neither does a test against an outer query's
        /// column, whose parent query differs. Other token types give false.
        /// </summary>
        internal bool ContainsJoins(TEDBExprToken Token)
        {
            bool ReturnValue = false;
            TEDBExprToken ColumnToken, SecondColumnToken;
            switch (Token.TokenType)
            {
                case TEDBTokenType.ttBINARY:
                    switch (Token.TokenOperator)
                    {
                        case TEDBTokenOperator.toAND:
                        case TEDBTokenOperator.toOR:
                            if (ContainsJoins(Token.LeftToken) || ContainsJoins(Token.RightToken))
                            {
                                ReturnValue = true;
                            }

                            break;
                        case TEDBTokenOperator.toEQ:
                        case TEDBTokenOperator.toNE:
                        case TEDBTokenOperator.toGT:
                        case TEDBTokenOperator.toLT:
                        case TEDBTokenOperator.toGE:
                        case TEDBTokenOperator.toLE:
                            if (edbexpr.ContainsColumns(Token.LeftToken) && edbexpr.ContainsColumns(Token.RightToken))
                            {
                                // GetColumnToken is called with null to get the first column and
                                // with the previous column to get the next, returning null at the
                                // end.
                                ColumnToken = edbexpr.GetColumnToken(Token.LeftToken, null);
                                if (ColumnToken != null)
                                {
                                    do
                                    {
                                        SecondColumnToken = edbexpr.GetColumnToken(Token.RightToken, null);
                                        if (SecondColumnToken != null)
                                        {
                                            do
                                            {
                                                if (!object.Equals(ColumnToken.SourceToken, SecondColumnToken.SourceToken) && object.Equals(edbexpr.GetParentQueryToken(ColumnToken.SourceToken), edbexpr.GetParentQueryToken(SecondColumnToken.SourceToken)))
                                                {
                                                    ReturnValue = true;
                                                    // One qualifying pair is enough, so the search stops
                                                    // here.
                                                    return ReturnValue;
                                                }

                                                SecondColumnToken = edbexpr.GetColumnToken(Token.RightToken, SecondColumnToken);
                                            } while (SecondColumnToken != null);
                                        }

                                        ColumnToken = edbexpr.GetColumnToken(Token.LeftToken, ColumnToken);
                                    } while (ColumnToken != null);
                                }
                            }

                            break;
                    }

                    break;
                case TEDBTokenType.ttUNARY:
                    ReturnValue = ContainsJoins(Token.LeftToken);
                    break;
            }

            return ReturnValue;
        }

        /// <summary>
        /// Reports TableToken when the name it is known by matches that of a table listed before it
        /// in argument 6 of QueryToken, the table list. A table is known by its correlation name
        /// when it has one, and by its table name otherwise; the four branches cover each pairing.
        /// For example, FROM t1, t2 AS t1 clashes because the second table's correlation name
        /// equals the first table's name.
        /// </summary>
        internal void CheckForDuplicateTableCorrelationName(TEDBExprToken QueryToken, TEDBExprToken TableToken)
        {
            if (QueryToken.ArgumentTokens[6] != null)
            {
                int Index, LastIndex;
                TEDBExprToken FromToken;
                FromToken = QueryToken.ArgumentTokens[6];
                LastIndex = FromToken.NumArguments - 1;
                // Only entries before TableToken are compared, because the loop stops on reaching
                // it, so a clash is reported once, on the later table. If TableToken is not in the
                // list, every entry is compared.
                for (Index = 0; Index <= LastIndex; Index += 1)
                {
                    if (!object.Equals(FromToken.ArgumentTokens[Index], TableToken))
                    {
                        if (Borland.Delphi.Units.System.asp(TableToken.CorrelationName, "") != 0 && Borland.Delphi.Units.System.asp(FromToken.ArgumentTokens[Index].CorrelationName, "") != 0)
                        {
                            if (edbstring.SameString(TableToken.CorrelationName, FromToken.ArgumentTokens[Index].CorrelationName))
                            {
                                InvalidToken(TableToken, "duplicate table or table correlation name found");
                            }
                        }
                        else if (Borland.Delphi.Units.System.asp(TableToken.CorrelationName, "") != 0 && Borland.Delphi.Units.System.asp(FromToken.ArgumentTokens[Index].CorrelationName, "") == 0)
                        {
                            // Here an alias on one side meets a plain table name on the other; the
                            // next branch is the mirror case.
                            if (edbstring.SameString(TableToken.CorrelationName, FromToken.ArgumentTokens[Index].Name))
                            {
                                InvalidToken(TableToken, "duplicate table or table correlation name found");
                            }
                        }
                        else if (Borland.Delphi.Units.System.asp(TableToken.CorrelationName, "") == 0 && Borland.Delphi.Units.System.asp(FromToken.ArgumentTokens[Index].CorrelationName, "") != 0)
                        {
                            if (edbstring.SameString(TableToken.Name, FromToken.ArgumentTokens[Index].CorrelationName))
                            {
                                InvalidToken(TableToken, "duplicate table or table correlation name found");
                            }
                        }
                        else if (Borland.Delphi.Units.System.asp(TableToken.CorrelationName, "") == 0 && Borland.Delphi.Units.System.asp(FromToken.ArgumentTokens[Index].CorrelationName, "") == 0)
                        {
                            if (edbstring.SameString(TableToken.Name, FromToken.ArgumentTokens[Index].Name))
                            {
                                InvalidToken(TableToken, "duplicate table or table correlation name found");
                            }
                        }
                    }
                    else if (object.Equals(FromToken.ArgumentTokens[Index], TableToken))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// For each table, passes the non-cross joins in its join list (argument 2 of the table
        /// token) to ReduceJoin, which moves their conditions out, then tidies the joins that are
        /// left with no conditions.
        /// </summary>
        internal void ReduceJoins(TEDBExprToken QueryToken)
        {
            if (QueryToken.ArgumentTokens[6] != null)
            {
                int Index, LastIndex, JoinToken;
                TEDBExprToken FromToken, TableToken, JoinListToken, RemappedToken;
                object FreedObject;
                FromToken = QueryToken.ArgumentTokens[6];
                LastIndex = FromToken.NumArguments - 1;
                for (Index = 0; Index <= LastIndex; Index += 1)
                {
                    TableToken = FromToken.ArgumentTokens[Index];
                    JoinListToken = TableToken.ArgumentTokens[2];
                    JoinToken = 0;
                    // A manual index is used because a deleted join lets the next one slide into
                    // the current slot.
                    while (JoinToken < JoinListToken.NumArguments)
                    {
                        RemappedToken = JoinListToken.ArgumentTokens[JoinToken];
                        if (RemappedToken.TokenOperator != TEDBTokenOperator.toCROSSJOIN)
                        {
                            ReduceJoin(QueryToken, TableToken, RemappedToken);
                            if (RemappedToken.NumArguments == 0)
                            {
                                // An emptied join is dropped when others remain, but the last one
                                // is kept as a CROSSJOIN, so this loop never empties the list. For
                                // example, a single INNER JOIN whose only condition moved to a
                                // table filter becomes a CROSSJOIN.
                                if (JoinListToken.NumArguments > 1)
                                {
                                    // The join is detached before it is freed, and the index stays
                                    // put for the join that slid into its place.
                                    JoinListToken.DeleteArgument(JoinToken);
                                    FreedObject = RemappedToken;
                                    edbcommon.FreeAndNil(ref FreedObject);
                                }
                                else
                                {
                                    RemappedToken.TokenOperator = TEDBTokenOperator.toCROSSJOIN;
                                    JoinToken += 1;
                                }
                            }
                            else
                            {
                                JoinToken += 1;
                            }
                        }
                        else
                        {
                            JoinToken += 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes each condition of one join to ReduceNextJoinToken and removes the ones it reports
        /// as taken, so only conditions that must stay in the join remain. The index advances only
        /// when a condition stays.
        /// </summary>
        internal void ReduceJoin(TEDBExprToken QueryToken, TEDBExprToken TableToken, TEDBExprToken JoinToken)
        {
            int Index = 0;
            while (Index < JoinToken.NumArguments)
            {
                if (ReduceNextJoinToken(QueryToken, TableToken, JoinToken, JoinToken.ArgumentTokens[Index], false))
                {
                    JoinToken.DeleteArgument(Index);
                }
                else
                {
                    Index += 1;
                }
            }
        }

        /// <summary>
        /// Decides whether one join condition can leave the join. True means the token was handed
        /// to another list by AddWhereTableToken or was freed, and the caller must drop it from its
        /// own list. False means the token stays, possibly narrowed. When NoWhereExpressions is
        /// set, no part of this subtree is moved.
        /// </summary>
        internal bool ReduceNextJoinToken(TEDBExprToken QueryToken, TEDBExprToken TableToken, TEDBExprToken JoinToken, TEDBExprToken Token, bool NoWhereExpressions)
        {
            bool ReturnValue = false;
            bool RemainingLeft, RemainingRight;
            TEDBExprToken HoldToken, OldToken, NewToken;
            object FreedObject;
            switch (Token.TokenType)
            {
                case TEDBTokenType.ttBINARY:
                    switch (Token.TokenOperator)
                    {
                        case TEDBTokenOperator.toAND:
                        case TEDBTokenOperator.toOR:
                            // An OR that spans several tables is left whole, since neither branch
                            // can be tested on one table alone.
                            if (!(Token.TokenOperator == TEDBTokenOperator.toOR && edbexpr.ReferencesMultipleTables(Token)))
                            {
                                // A connective over a single table that holds no join and no
                                // correlated subquery can be moved out as a whole.
                                if (!NoWhereExpressions && !edbexpr.ReferencesMultipleTables(Token) && !ContainsJoins(Token.LeftToken) && !ContainsJoins(Token.RightToken) && !edbexpr.ContainsCorrelatedQueries(Token))
                                {
                                    ReturnValue = AddWhereTableToken(QueryToken, Token, JoinToken);
                                }
                                else
                                {
                                    // Under an OR, the branches are visited with moves forbidden,
                                    // because taking out one side of an OR would change which rows
                                    // it admits; under an AND, each conjunct may move on its own.
                                    if (Token.TokenOperator == TEDBTokenOperator.toOR)
                                    {
                                        RemainingLeft = ReduceNextJoinToken(QueryToken, TableToken, JoinToken, Token.LeftToken, true);
                                        RemainingRight = ReduceNextJoinToken(QueryToken, TableToken, JoinToken, Token.RightToken, true);
                                    }
                                    else
                                    {
                                        RemainingLeft = ReduceNextJoinToken(QueryToken, TableToken, JoinToken, Token.LeftToken, NoWhereExpressions);
                                        RemainingRight = ReduceNextJoinToken(QueryToken, TableToken, JoinToken, Token.RightToken, NoWhereExpressions);
                                    }

                                    // RemainingLeft and RemainingRight are true when that side was
                                    // taken away. If only the left went, the node takes on the
                                    // right operand's content and that operand is freed, so x AND
                                    // y with x moved becomes just y. UpperToken is saved before
                                    // Assign and put back after it, keeping the node under its own
                                    // parent.
                                    if (RemainingLeft && !RemainingRight)
                                    {
                                        HoldToken = Token.UpperToken;
                                        OldToken = Token.RightToken;
                                        Token.Assign(OldToken, true);
                                        FreedObject = OldToken;
                                        edbcommon.FreeAndNil(ref FreedObject);
                                        Token.UpperToken = HoldToken;
                                        ReturnValue = false;
                                    }
                                    else if (RemainingRight && !RemainingLeft)
                                    {
                                        // Mirror case: only the right side went, so the node
                                        // becomes its left operand.
                                        HoldToken = Token.UpperToken;
                                        NewToken = Token.LeftToken;
                                        Token.Assign(NewToken, true);
                                        FreedObject = NewToken;
                                        edbcommon.FreeAndNil(ref FreedObject);
                                        Token.UpperToken = HoldToken;
                                        ReturnValue = false;
                                    }
                                    else if (RemainingLeft & RemainingRight)
                                    {
                                        // Both sides went, so the connective itself is freed and
                                        // reported as taken.
                                        OldToken = Token;
                                        FreedObject = OldToken;
                                        edbcommon.FreeAndNil(ref FreedObject);
                                        ReturnValue = true;
                                    }
                                }
                            }

                            break;
                        case TEDBTokenOperator.toEQ:
                        case TEDBTokenOperator.toNE:
                        case TEDBTokenOperator.toGT:
                        case TEDBTokenOperator.toLT:
                        case TEDBTokenOperator.toGE:
                        case TEDBTokenOperator.toLE:
                            // Only a comparison with columns on exactly one side can move, such as
                            // x > 5. A comparison with columns on both sides, such as a.x = b.y,
                            // is a join condition and stays.
                            if ((edbexpr.ContainsColumns(Token.LeftToken) && !edbexpr.ContainsColumns(Token.RightToken)) || (edbexpr.ContainsColumns(Token.RightToken) && !edbexpr.ContainsColumns(Token.LeftToken)))
                            {
                                // When the columns are only on the right,
                                // ReverseBinaryTokenOperator is applied to the comparison before
                                // it is handed on.
                                if (!edbexpr.ContainsColumns(Token.LeftToken) && edbexpr.ContainsColumns(Token.RightToken))
                                {
                                    edbexpr.ReverseBinaryTokenOperator(Token);
                                }

                                if (!NoWhereExpressions && !edbexpr.ReferencesMultipleTables(Token) && !edbexpr.ContainsCorrelatedQueries(Token))
                                {
                                    ReturnValue = AddWhereTableToken(QueryToken, Token, JoinToken);
                                }
                            }

                            break;
                    }

                    break;
                case TEDBTokenType.ttEXTBINARY:
                case TEDBTokenType.ttROWVALUE:
                    // Extended binary and row value conditions move whole when they touch one
                    // table and hold no correlated subquery; any other token type stays in the
                    // join.
                    if (!NoWhereExpressions && !edbexpr.ReferencesMultipleTables(Token) && !edbexpr.ContainsCorrelatedQueries(Token))
                    {
                        ReturnValue = AddWhereTableToken(QueryToken, Token, JoinToken);
                    }

                    break;
            }

            return ReturnValue;
        }

        /// <summary>
        /// Walks the conditions listed in argument 7 of QueryToken, the WHERE clause, and passes
        /// each to ReduceNextWhereToken. Each condition that was moved or freed is deleted from the
        /// list. The index advances only when a condition stays, since a deletion shifts the next
        /// one into its slot.
        /// </summary>
        internal void ReduceWhere(TEDBExprToken QueryToken)
        {
            int Index;
            TEDBExprToken WhereToken;
            WhereToken = QueryToken.ArgumentTokens[7];
            Index = 0;
            while (Index < WhereToken.NumArguments)
            {
                if (ReduceNextWhereToken(QueryToken, WhereToken.ArgumentTokens[Index]))
                {
                    WhereToken.DeleteArgument(Index);
                }
                else
                {
                    Index += 1;
                }
            }
        }

        /// <summary>
        /// Appends a condition to a table's filter list (argument 1 of the table token) or to the
        /// WHERE clause. It returns true when it did so, and the caller must then remove the token
        /// from where it was. JoinToken is the join the condition came from, or null for a WHERE
        /// condition.
        /// </summary>
        internal bool AddWhereTableToken(TEDBExprToken QueryToken, TEDBExprToken Token, [System.Runtime.InteropServices.DefaultParameterValue(null)] TEDBExprToken JoinToken)
        {
            TEDBExprToken TargetToken, ColumnToken;
            bool Result = false;
            TargetToken = null;
            ColumnToken = null;
            // The target table is the source of the first column that belongs to this query, and
            // columns of outer queries are skipped. With no such column, as in a condition on
            // constants and parameters only, the first table of the table list is used.
            do
            {
                ColumnToken = edbexpr.GetColumnToken(Token, ColumnToken);
                if (ColumnToken != null)
                {
                    if (object.Equals(edbexpr.GetParentQueryToken(ColumnToken.SourceToken), QueryToken))
                    {
                        TargetToken = ColumnToken.SourceToken;
                    }
                }
                else
                {
                    TargetToken = QueryToken.ArgumentTokens[6].ArgumentTokens[0];
                }
            } while (TargetToken == null);

            // A table that is not the target of a LEFT OUTER JOIN takes the condition when it
            // comes from the WHERE clause or from an INNER JOIN. A condition from an outer join's
            // ON clause is left there, since filtering such a table before that join would drop
            // rows the join keeps.
            if (!edbexpr.TargetOfOuterJoin(QueryToken, TEDBTokenOperator.toLEFTOUTERJOIN, TargetToken))
            {
                if (JoinToken == null || (JoinToken != null && JoinToken.TokenOperator == TEDBTokenOperator.toINNERJOIN))
                {
                    TargetToken.ArgumentTokens[1].AddArgument(Token);
                    Result = true;
                }
            }
            else if (JoinToken != null)
            {
                // For the table an outer join fills in, a WHERE condition matches no branch and
                // stays in the WHERE clause, which runs after the join. A condition from an INNER
                // JOIN goes to the WHERE clause, created as an empty ttCLAUSE token if the query
                // has none. A condition from any other join kind goes to the table's filter list.
                if (JoinToken.TokenOperator == TEDBTokenOperator.toINNERJOIN)
                {
                    if (QueryToken.ArgumentTokens[7] == null)
                    {
                        TEDBExprToken ClauseToken = new TEDBExprToken();
                        ClauseToken.TokenType = TEDBTokenType.ttCLAUSE;
                        QueryToken.SetArgument(7, ClauseToken);
                    }

                    QueryToken.ArgumentTokens[7].AddArgument(Token);
                    Result = true;
                }
                else
                {
                    TargetToken.ArgumentTokens[1].AddArgument(Token);
                    Result = true;
                }
            }

            return Result;
        }

        /// <summary>
        /// Decides whether one WHERE condition can move to a single table's filter list, using the
        /// same return rule as ReduceNextJoinToken.
        /// </summary>
        internal bool ReduceNextWhereToken(TEDBExprToken QueryToken, TEDBExprToken Token)
        {
            bool ReturnValue;
            // A condition with no columns and no correlated subquery, such as a test on constants
            // and parameters, goes to the first table through AddWhereTableToken.
            if (!edbexpr.ContainsColumns(Token) && !edbexpr.ContainsCorrelatedQueries(Token))
            {
                ReturnValue = AddWhereTableToken(QueryToken, Token, null);
            }
            else
            {
                ReturnValue = false;
                bool RemainingLeft, RemainingRight;
                TEDBExprToken HoldToken, OldToken, NewToken;
                object FreedObject;
                switch (Token.TokenType)
                {
                    case TEDBTokenType.ttBINARY:
                        switch (Token.TokenOperator)
                        {
                            case TEDBTokenOperator.toAND:
                            case TEDBTokenOperator.toOR:
                                // A connective that joins tables, spans several tables or holds a
                                // correlated subquery cannot move whole. An AND is split and each
                                // side is tried alone, while an OR stays in the WHERE clause
                                // unchanged.
                                if (ContainsJoins(Token) || edbexpr.ContainsCorrelatedQueries(Token) || edbexpr.ReferencesMultipleTables(Token))
                                {
                                    if (Token.TokenOperator == TEDBTokenOperator.toAND)
                                    {
                                        RemainingLeft = ReduceNextWhereToken(QueryToken, Token.LeftToken);
                                        RemainingRight = ReduceNextWhereToken(QueryToken, Token.RightToken);
                                        // As in ReduceNextJoinToken, a side that moved is dropped
                                        // from the node, and if both sides moved the node is freed
                                        // and reported as taken.
                                        if (RemainingLeft && !RemainingRight)
                                        {
                                            HoldToken = Token.UpperToken;
                                            OldToken = Token.RightToken;
                                            Token.Assign(OldToken, true);
                                            FreedObject = OldToken;
                                            edbcommon.FreeAndNil(ref FreedObject);
                                            Token.UpperToken = HoldToken;
                                            ReturnValue = false;
                                        }
                                        else if (RemainingRight && !RemainingLeft)
                                        {
                                            HoldToken = Token.UpperToken;
                                            NewToken = Token.LeftToken;
                                            Token.Assign(NewToken, true);
                                            FreedObject = NewToken;
                                            edbcommon.FreeAndNil(ref FreedObject);
                                            Token.UpperToken = HoldToken;
                                            ReturnValue = false;
                                        }
                                        else if (RemainingLeft & RemainingRight)
                                        {
                                            OldToken = Token;
                                            FreedObject = OldToken;
                                            edbcommon.FreeAndNil(ref FreedObject);
                                            ReturnValue = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // A connective confined to one table, with no join or
                                    // correlated subquery, moves whole, for example a.x > 1 OR a.y
                                    // < 2.
                                    ReturnValue = AddWhereTableToken(QueryToken, Token, null);
                                }

                                break;
                            case TEDBTokenOperator.toEQ:
                            case TEDBTokenOperator.toNE:
                            case TEDBTokenOperator.toGT:
                            case TEDBTokenOperator.toLT:
                            case TEDBTokenOperator.toGE:
                            case TEDBTokenOperator.toLE:
                                if (!edbexpr.ContainsColumns(Token.LeftToken) && edbexpr.ContainsColumns(Token.RightToken))
                                {
                                    edbexpr.ReverseBinaryTokenOperator(Token);
                                }

                                // Comparisons between columns of two tables of this query stay in
                                // the WHERE clause as join conditions.
                                if (!ContainsJoins(Token) && !edbexpr.ContainsCorrelatedQueries(Token) && !edbexpr.ReferencesMultipleTables(Token))
                                {
                                    ReturnValue = AddWhereTableToken(QueryToken, Token, null);
                                }

                                break;
                        }

                        break;
                    case TEDBTokenType.ttEXTBINARY:
                        if (!edbexpr.ContainsCorrelatedQueries(Token) && !edbexpr.ReferencesMultipleTables(Token))
                        {
                            ReturnValue = AddWhereTableToken(QueryToken, Token, null);
                        }

                        break;
                    // Function calls and row values move on the same terms; other token types,
                    // such as unary operators, stay.
                    case TEDBTokenType.ttFUNCREF:
                    case TEDBTokenType.ttROWVALUE:
                        if (!edbexpr.ContainsCorrelatedQueries(Token) && !edbexpr.ReferencesMultipleTables(Token))
                        {
                            ReturnValue = AddWhereTableToken(QueryToken, Token, null);
                        }

                        break;
                }
            }

            return ReturnValue;
        }

        /// <summary>
        /// Turns each table's filter list and the WHERE clause, any of which may hold several
        /// separately moved conditions, into a single AND expression through ConsolidateTokens.
        /// </summary>
        internal void ConsolidateWhere(TEDBExprToken QueryToken)
        {
            if (QueryToken.ArgumentTokens[6] != null)
            {
                int Index, LastIndex;
                TEDBExprToken FromToken;
                FromToken = QueryToken.ArgumentTokens[6];
                LastIndex = FromToken.NumArguments - 1;
                for (Index = 0; Index <= LastIndex; Index += 1)
                {
                    ConsolidateTokens(FromToken.ArgumentTokens[Index].ArgumentTokens[1]);
                }
            }

            if (QueryToken.ArgumentTokens[7] != null)
            {
                ConsolidateTokens(QueryToken.ArgumentTokens[7]);
            }
        }

        /// <summary>
        /// Folds a list token's arguments into its first slot from left to right as a left-deep AND
        /// chain. For example, [a, b, c] becomes [a AND b, c] and then [(a AND b) AND c]. A list of
        /// zero or one argument is left as it is.
        /// </summary>
        internal void ConsolidateTokens(TEDBExprToken Token)
        {
            while (Token.NumArguments > 1)
            {
                Token.ArgumentTokens[0] = edbexpr.CreateBinaryToken(TEDBTokenOperator.toAND, Token.ArgumentTokens[0], Token.ArgumentTokens[1]);
                Token.DeleteArgument(1);
            }
        }

        /// <summary>
        /// Runs the correlation name, null constant and, for a SELECT DISTINCT list, blob type
        /// checks on one select column, then copies the type and position of its expression.
        /// </summary>
        internal void ValidateSelectColumn(TEDBExprToken QueryToken, TEDBExprToken Token)
        {
            AssignSelectColumnCorrelationName(Token);
            CheckNullConstantTokenType(Token.ArgumentTokens[0]);
            if (QueryToken.ArgumentTokens[2].TokenOperator == TEDBTokenOperator.toDISTINCT)
            {
                CheckNonBlobTypes(Token.ArgumentTokens[0]);
            }

            Token.AssignType(Token.ArgumentTokens[0]);
            Token.AssignPos(Token.ArgumentTokens[0]);
            // An aggregate keeps its value in the slot of the select column it is directly under,
            // so one inside the column's expression becomes a reference to a hidden select column
            // of its own. That column is added after this one, as the columns that refer to others
            // are evaluated from the last to the first.
            TEDBExprToken AggregateToken = edbexpr.GetAggregateToken(Token.ArgumentTokens[0]);
            // The loop ends when no aggregate is left or when the one found is the whole
            // expression. Each pass turns the found aggregate into a select column reference, so
            // it is not found again. For example, SUM(x) + COUNT(*) adds two hidden columns and
            // becomes the sum of two references.
            while ((AggregateToken != null) && (AggregateToken != Token.ArgumentTokens[0]))
            {
                AssignSelectColumnSourceToken(AggregateToken, AddSelectColumn(QueryToken, AggregateToken), true);
                AggregateToken = edbexpr.GetAggregateToken(Token.ArgumentTokens[0]);
            }
        }

        /// <summary>
        /// Appends to the select list (argument 2 of QueryToken) a hidden select column holding a
        /// copy of Token's expression, and returns it. Position is read from the argument count of
        /// its UpperToken after the add, so with three columns present the new one gets position 3.
        /// The copy is validated before the column, so the column takes its type from a checked
        /// expression. Validating the column may in turn add hidden columns for aggregates nested
        /// in the copy.
        /// </summary>
        internal TEDBExprToken AddSelectColumn(TEDBExprToken QueryToken, TEDBExprToken Token)
        {
            TEDBExprToken ListToken, ReturnValue;
            ListToken = QueryToken.ArgumentTokens[2];
            ReturnValue = new TEDBExprToken();
            ListToken.AddArgument(ReturnValue);
            ReturnValue.TokenType = TEDBTokenType.ttSELECTCOLUMN;
            ReturnValue.Position = ReturnValue.UpperToken.NumArguments - 1;
            ReturnValue.Hidden = true;
            ReturnValue.AddArgument(edbexpr.CopyTokens(Token));
            ValidateNextToken(ReturnValue.ArgumentTokens[0]);
            ValidateSelectColumn(QueryToken, ReturnValue);
            return ReturnValue;
        }

        /// <summary>
        /// Turns Token in place into a ttSELECTCOLUMNREF to SelectToken. Its operator, constant and
        /// source name are cleared, its type is taken from the select column, and its operands and
        /// arguments are each unlinked from it before FreeTokens gets them, so the token keeps no
        /// subtree of its own.
        /// </summary>
        internal void AssignSelectColumnSourceToken(TEDBExprToken Token, TEDBExprToken SelectToken, [System.Runtime.InteropServices.DefaultParameterValue(true)] bool AllowBlobs)
        {
            Token.TokenType = TEDBTokenType.ttSELECTCOLUMNREF;
            Token.TokenOperator = TEDBTokenOperator.toNONE;
            Token.TokenConstant = "";
            Token.SourceName = "";
            Token.SourceToken = SelectToken;
            Token.AssignType(Token.SourceToken);
            int Index;
            TEDBExprToken ArgumentToken;
            ArgumentToken = Token.LeftToken;
            Token.LeftToken = null;
            edbexpr.FreeTokens(ref ArgumentToken);
            ArgumentToken = Token.RightToken;
            Token.RightToken = null;
            edbexpr.FreeTokens(ref ArgumentToken);
            // Arguments are removed from the last one down, so each deletion leaves the lower
            // indexes unchanged.
            for (Index = Token.NumArguments - 1; Index >= 0; Index -= 1)
            {
                ArgumentToken = Token.ArgumentTokens[Index];
                Token.DeleteArgument(Index);
                edbexpr.FreeTokens(ref ArgumentToken);
            }

            // Blob types are rejected only when the caller passes AllowBlobs false, and the check
            // sees the type just copied from the select column.
            if (!AllowBlobs)
            {
                CheckNonBlobTypes(Token);
            }
        }

        /// <summary>
        /// Points Token at the select column it stands for, adding a hidden column when none
        /// matches. With UseCorrelationNames set, an unqualified column reference is first matched
        /// against select column correlation names, such as total for a column SUM(x) AS total.
        /// Otherwise, or failing that, expressions are compared in list order and the first match
        /// wins. AddSourceTokensOnly leaves Token unchanged on a match, but an unmatched token
        /// still gets a new hidden column.
        /// </summary>
        internal void SetSelectColumnSourceToken(TEDBExprToken QueryToken, TEDBExprToken Token, [System.Runtime.InteropServices.DefaultParameterValue(true)] bool UseCorrelationNames, [System.Runtime.InteropServices.DefaultParameterValue(true)] bool AllowBlobs, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool AddSourceTokensOnly)
        {
            int Index, LastIndex;
            TEDBExprToken ListToken;
            ListToken = QueryToken.ArgumentTokens[2];
            if (UseCorrelationNames)
            {
                LastIndex = ListToken.NumArguments - 1;
                for (Index = 0; Index <= LastIndex; Index += 1)
                {
                    if (Token.TokenType == TEDBTokenType.ttCOLUMNREF && Borland.Delphi.Units.System.asp(Token.SourceName, "") == 0 && Borland.Delphi.Units.System.asp(ListToken.ArgumentTokens[Index].CorrelationName, "") != 0 && edbstring.SameString(Token.Name, ListToken.ArgumentTokens[Index].CorrelationName))
                    {
                        if (!AddSourceTokensOnly)
                        {
                            AssignSelectColumnSourceToken(Token, ListToken.ArgumentTokens[Index], AllowBlobs);
                        }

                        return;
                    }
                }
            }

            LastIndex = ListToken.NumArguments - 1;
            for (Index = 0; Index <= LastIndex; Index += 1)
            {
                // With UseCorrelationNames set, ValidateNextToken runs on Token before each
                // comparison; with an empty list it does not run at all.
                if (UseCorrelationNames)
                {
                    ValidateNextToken(Token);
                }

                if (CompareSelectExpression(Token, ListToken.ArgumentTokens[Index].ArgumentTokens[0]))
                {
                    if (!AddSourceTokensOnly)
                    {
                        AssignSelectColumnSourceToken(Token, ListToken.ArgumentTokens[Index], AllowBlobs);
                    }

                    return;
                }
            }

            // No select column matched, so the expression is copied into a new hidden column and
            // Token becomes a reference to it.
            AssignSelectColumnSourceToken(Token, AddSelectColumn(QueryToken, Token), AllowBlobs);
        }

        /// <summary>
        /// Compares two expressions structurally. Columns match on source and name, UDFs also on
        /// name, aggregates also on DISTINCT, and subqueries never match.
        /// </summary>
        internal bool CompareSelectExpression(TEDBExprToken FirstToken, TEDBExprToken SecondToken)
        {
            bool ReturnValue = false;
            int LastIndex;
            // Tokens that differ in type or operator, or a null on either side, never match; a
            // type with no case below matches on type and operator alone.
            if (FirstToken != null && SecondToken != null && FirstToken.TokenType == SecondToken.TokenType && FirstToken.TokenOperator == SecondToken.TokenOperator)
            {
                ReturnValue = true;
                int Index;
                switch (FirstToken.TokenType)
                {
                    case TEDBTokenType.ttUNARY:
                        ReturnValue = CompareSelectExpression(FirstToken.LeftToken, SecondToken.LeftToken);
                        break;
                    case TEDBTokenType.ttBINARY:
                        ReturnValue = CompareSelectExpression(FirstToken.LeftToken, SecondToken.LeftToken) && CompareSelectExpression(FirstToken.RightToken, SecondToken.RightToken);
                        break;
                    case TEDBTokenType.ttEXTBINARY:
                    case TEDBTokenType.ttROWVALUE:
                    case TEDBTokenType.ttFUNCREF:
                        if (FirstToken.TokenOperator == TEDBTokenOperator.toUDF)
                        {
                            ReturnValue = edbstring.SameString(FirstToken.Name, SecondToken.Name);
                        }
                        else
                        {
                            // An aggregate keeps DISTINCT in TokenID, so SUM(DISTINCT x) is not SUM(x).
                            ReturnValue = FirstToken.TokenID == SecondToken.TokenID;
                        }

                        if (ReturnValue)
                        {
                            // Arguments are compared pairwise by index. A null argument in
                            // FirstToken is skipped without looking at SecondToken's, and the
                            // first mismatch stops the loop.
                            if (FirstToken.NumArguments == SecondToken.NumArguments)
                            {
                                LastIndex = FirstToken.NumArguments - 1;
                                for (Index = 0; Index <= LastIndex; Index += 1)
                                {
                                    if (FirstToken.ArgumentTokens[Index] != null)
                                    {
                                        ReturnValue = CompareSelectExpression(FirstToken.ArgumentTokens[Index], SecondToken.ArgumentTokens[Index]);
                                        if (!ReturnValue)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                ReturnValue = false;
                            }
                        }

                        break;
                    case TEDBTokenType.ttCOLUMNREF:
                    case TEDBTokenType.ttROWCOLUMNREF:
                        ReturnValue = object.Equals(FirstToken.SourceToken, SecondToken.SourceToken) && edbstring.SameString(FirstToken.Name, SecondToken.Name);
                        break;
                    case TEDBTokenType.ttCONST:
                        // Constants match on their text under SameString.
                        ReturnValue = edbstring.SameString(FirstToken.TokenConstant, SecondToken.TokenConstant);
                        break;
                    case TEDBTokenType.ttSELECTCOLUMNREF:
                    case TEDBTokenType.ttPARAMREF:
                    case TEDBTokenType.ttVARIABLEREF:
                        // References to select columns, parameters and variables match only when
                        // they point at the same source token.
                        ReturnValue = object.Equals(FirstToken.SourceToken, SecondToken.SourceToken);
                        break;
                    case TEDBTokenType.ttQUERY:
                        ReturnValue = false;
                        break;
                }
            }

            return ReturnValue;
        }

        /// <summary>
        /// Counts the visible select columns of a list token and leaves out hidden ones. For
        /// example, three listed columns plus two hidden aggregate columns give 3.
        /// </summary>
        internal int GetSelectColumnCount(TEDBExprToken Token)
        {
            int Index;
            int ReturnValue = 0;
            int LastIndex = Token.NumArguments - 1;
            for (Index = 0; Index <= LastIndex; Index += 1)
            {
                if (!Token.ArgumentTokens[Index].Hidden)
                {
                    ReturnValue += 1;
                }
            }

            return ReturnValue;
        }

        /// <summary>
        /// Picks the table PushJoins moves a join to. Scanning the table list from last to first,
        /// it returns the first table that the join depends on and whose Position is below that of
        /// the join's target. For example, with a, b and c at positions 0, 1 and 2, a join
        /// targeting c that depends on a and b gets b. It returns null when there is no table list
        /// or no such table.
        /// </summary>
        internal TEDBExprToken GetOptimalDriverTable(TEDBExprToken QueryToken, TEDBExprToken JoinToken)
        {
            TEDBExprToken ReturnValue = null;
            if (QueryToken.ArgumentTokens[6] != null)
            {
                int Index;
                TEDBExprToken FromToken;
                FromToken = QueryToken.ArgumentTokens[6];
                for (Index = FromToken.NumArguments - 1; Index >= 0; Index -= 1)
                {
                    if (edbexpr.JoinDependsUponTable(JoinToken, FromToken.ArgumentTokens[Index]) && FromToken.ArgumentTokens[Index].Position < JoinToken.TargetToken.Position)
                    {
                        ReturnValue = FromToken.ArgumentTokens[Index];
                        break;
                    }
                }
            }

            return ReturnValue;
        }

        /// <summary>
        /// Moves each non-cross join in TableToken's join list to the join list of the table
        /// GetOptimalDriverTable picks for it, inserting it where GetJoinPosition says. Joins with
        /// no such table stay where they are.
        /// </summary>
        internal void PushJoins(TEDBExprToken QueryToken, TEDBExprToken TableToken)
        {
            int Index;
            TEDBExprToken JoinToken, NewTargetToken, MovedToken;
            JoinToken = TableToken.ArgumentTokens[2];
            // The list is walked from the end so that deleting a moved join does not shift the
            // joins still to be visited.
            for (Index = JoinToken.NumArguments - 1; Index >= 0; Index -= 1)
            {
                if (JoinToken.ArgumentTokens[Index].TokenOperator != TEDBTokenOperator.toCROSSJOIN)
                {
                    NewTargetToken = GetOptimalDriverTable(QueryToken, JoinToken.ArgumentTokens[Index]);
                    if (NewTargetToken != null)
                    {
                        MovedToken = JoinToken.ArgumentTokens[Index];
                        JoinToken.DeleteArgument(Index);
                        NewTargetToken.ArgumentTokens[2].InsertArgument(edbexpr.GetJoinPosition(NewTargetToken, MovedToken), MovedToken);
                    }
                }
            }
        }
    }
}
