/*
 * Subclasses the ANTLR DefaultErrorStrategy to turn parser errors into readable sentences.
 * Examples are "The expression is not complete", "Did not expect ..." and "Perhaps you should
 * write ...". Each report method checks or enters error-recovery mode, builds a message and passes
 * it to the parser's error listeners. Format and ElementName turn the set of expected token types
 * into a readable list of names.
 */
using ZallaRen.Common.Extensions;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Atn;
using System.Collections.Generic;
using System.Text;

namespace ZallaRen.Analytics.DynamicText;

public class DynamicTextErrorStrategy : DefaultErrorStrategy
{
    #region Reporting

    /// <summary>
    /// Sends each recognition exception type to its own report method. Any other type falls back to
    /// the exception's own message.
    /// </summary>
    public override void ReportError(Parser recognizer, RecognitionException e)
    {
        // Mostly copied from DefaultErrorStrategy
        // if we've already reported an error and have not matched a token
        // yet successfully, don't report any errors.
        if (InErrorRecoveryMode(recognizer))
            return; // don't report spurious errors
        // Entering the error condition silences every later report until the parser matches a
        // token again.
        BeginErrorCondition(recognizer);
        if (e is NoViableAltException noViableEx)
            ReportNoViableAlternative(recognizer, noViableEx);
        else if (e is InputMismatchException inputMismatchEx)
            ReportInputMismatch(recognizer, inputMismatchEx);
        else if (e is FailedPredicateException failedPredEx)
            ReportFailedPredicate(recognizer, failedPredEx);
        else
            NotifyErrorListeners(recognizer, e.Message, e);
    }

    protected override void ReportNoViableAlternative(Parser recognizer, NoViableAltException e)
    {
        string input;
        // The start token is checked here, not the offending one. An alternative that began at end
        // of input is reported as incomplete.
        if (e.StartToken.Type == TokenConstants.EOF)
            input = "The expression is not complete. ";
        else
            input = "Did not expect " + GetTokenErrorDisplay(e.OffendingToken) + ".";

        NotifyErrorListeners(recognizer, input, e);
    }

    /// <summary>
    /// At end of input, an empty expected set gives only "The expression is not complete. " with
    /// its trailing space.
    /// </summary>
    protected override void ReportInputMismatch(Parser recognizer, InputMismatchException e)
    {
        IntervalSet expected = e.GetExpectedTokens();

        string message;
        if (e.OffendingToken.Type == TokenConstants.EOF)
        {
            message = "The expression is not complete. ";
            if (expected.Count > 0)
            {
                message += "Perhaps you should write " + Format(expected, recognizer.Vocabulary) + ".";
            }
        }
        else
        {
            // If ending the expression was allowed, no alternatives are suggested, because "end of
            // input" would be a useless hint.
            if (expected.Contains(TokenConstants.EOF))
            {
                message = "Did not expect " + GetTokenErrorDisplay(e.OffendingToken) + ".";
            }
            else
            {
                message = "Did not expect " + GetTokenErrorDisplay(e.OffendingToken) + ". Perhaps you should write " +
                          Format(expected, recognizer.Vocabulary) + " instead.";
            }
        }

        NotifyErrorListeners(recognizer, message, e);
    }

    protected override void ReportFailedPredicate(Parser recognizer, FailedPredicateException e)
    {
        // The rule name comes from the parser's current rule context at the moment the predicate
        // fails.
        string ruleName = recognizer.RuleNames[recognizer.RuleContext.RuleIndex];
        string msg = "Rule " + ruleName + " failed. " + e.Message;
        NotifyErrorListeners(recognizer, msg, e);
    }

    protected override void ReportUnwantedToken(Parser recognizer)
    {
        // Copied from DefaultErrorStrategy
        if (InErrorRecoveryMode(recognizer))
            return;

        BeginErrorCondition(recognizer);

        // Unwanted and missing tokens carry no exception. The current token is passed straight to
        // the parser's listeners with a null exception.
        IToken t = recognizer.CurrentToken;
        IntervalSet expecting = GetExpectedTokens(recognizer);
        string msg;
        if (t.Type == TokenConstants.EOF)
        {
            msg = "The expression is not complete. Perhaps you should write " +
                  Format(expecting, recognizer.Vocabulary) + ".";
        }
        else if (expecting.Contains(TokenConstants.EOF))
        {
            msg = "Did not expect " + GetTokenErrorDisplay(t) + ".";
        }
        else
        {
            msg = "Did not expect " + GetTokenErrorDisplay(t) + ". Perhaps you should write " +
                  Format(expecting, recognizer.Vocabulary) + ".";
        }

        recognizer.NotifyErrorListeners(t, msg, null);
    }

    protected override void ReportMissingToken(Parser recognizer)
    {
        // Copied from DefaultErrorStrategy
        if (InErrorRecoveryMode(recognizer))
            return;

        BeginErrorCondition(recognizer);

        IToken t = recognizer.CurrentToken;
        IntervalSet expecting = GetExpectedTokens(recognizer);
        string msg;

        // This ordering differs from ReportUnwantedToken. When end is expected and the current
        // token is also EOF, the "end before" message wins over "not complete".
        if (expecting.Contains(TokenConstants.EOF))
        {
            msg = "Expected the expression to end before " + GetTokenErrorDisplay(t) + ".";
        }
        else if (t.Type == TokenConstants.EOF)
        {
            msg = "The expression is not complete. Perhaps you should write " +
                  Format(expecting, recognizer.Vocabulary) + ".";
        }
        else
        {
            msg = "Expected " + Format(expecting, recognizer.Vocabulary) + " before " + GetTokenErrorDisplay(t) + ".";
        }

        recognizer.NotifyErrorListeners(t, msg, null);
    }

    /// <summary>
    /// Expands every interval into its token types, in order, and names each one. The names are
    /// joined with commas, and the last is joined with " or ". For the names A, B and C the result
    /// is "A, B or C". One name gives just that name, and an empty set gives an empty string.
    /// </summary>
    private static string Format(IntervalSet expectedTokens, IVocabulary vocabulary)
    {
        List<string> expectedTokenStrings = new List<string>();

        foreach (var interval in expectedTokens.GetIntervals())
        {
            int a = interval.a;
            int b = interval.b;

            if (a == b)
            {
                expectedTokenStrings.Add(ElementName(vocabulary, a));
            }
            else
            {
                for (int i = a; i <= b; ++i)
                {
                    expectedTokenStrings.Add(ElementName(vocabulary, i));
                }
            }
        }

        var sb = new StringBuilder();
        sb.AppendJoin(", ", expectedTokenStrings.TakeAllButLast(1));

        // For a single name the join above adds nothing, so the name is added here without " or ".
        if (expectedTokenStrings.Count == 1)
        {
            sb.Append(expectedTokenStrings[0]);
        }
        else if (expectedTokenStrings.Count > 1)
        {
            sb.Append(" or ").Append(expectedTokenStrings[^1]);
        }

        return sb.ToString();
    }

    private static string ElementName(IVocabulary vocabulary, int a)
    {
        // The EOF and EPSILON markers, and a few specific token types, get fixed wording. All
        // other types use the vocabulary's display name.
        return a switch
        {
            TokenConstants.EOF => "<EOF>",
            TokenConstants.EPSILON => "<EPSILON>",

            4 => "s or c",
            11 => "a parameter name",
            12 => "an argument",
            13 => "a quoted argument",
            _ => vocabulary.GetDisplayName(a)
        };
    }

    #endregion
}
