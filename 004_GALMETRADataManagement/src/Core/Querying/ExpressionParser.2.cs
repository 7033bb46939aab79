/*
 * Splits an arithmetic expression into a list of tokens. The operators and parentheses each become
 * a one-character token, and spaces only separate tokens. Text from '[' through the next ']' is
 * kept whole as one token, brackets included. Example: "[a b]*2" gives "[a b]", "*", "2".
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace GALMETRA.DataManagement.Core.Querying
{
  public class ExpressionParser
  {
    private static string SingleCharTokens = "+-*/() ";

    private ExpressionParser()
    {
    }

    public static List<string> Tokenize(string expression)
    {
      List<string> tokenizedExpression = new List<string>();
      if (string.IsNullOrEmpty(expression))
      {
        return tokenizedExpression;
      }

      string currentToken = string.Empty;
      bool inName = false;

      for (int i = 0; i < expression.Length; i++)
      {
        var c = expression[i];
        // Inside brackets every character, even an operator or a space, is added to the token. If
        // there is no closing ']', the rest of the string becomes one token.
        if (inName)
        {
          currentToken += c.ToString();

          // ] indicates end of name
          if (c == ']')
            inName = false;

          continue;
        }

        if (c == '[')
        {
          currentToken += "[";
          inName = true;
        }
        else if (SingleCharTokens.IndexOf(c) >= 0)
        {
          // This check keeps empty tokens out when two separators are adjacent, as in "a + b".
          if (!string.IsNullOrWhiteSpace(currentToken))
            tokenizedExpression.Add(currentToken);
          if (c != ' ')
            tokenizedExpression.Add(c.ToString());
          currentToken = string.Empty;
        }
        else
          currentToken += c.ToString();
      }

      // This adds the last token, which no separator ended.
      if (!string.IsNullOrWhiteSpace(currentToken))
        tokenizedExpression.Add(currentToken);

      return tokenizedExpression;
    }
  }
}
