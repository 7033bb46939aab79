/*
 * Tokenize scans the string once; text from '[' to the next ']' stays whole, each of + - * / ( )
 * ends the pending token and is emitted alone, and spaces only end tokens. "[a b]*2 + x" gives "[a
 * b]", "*", "2", "+", "x".
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core.Querying
{
	public class ExpressionParser
	{
		// splits an expression into tokens, keeping [field names] together
		private ExpressionParser()
		{ }

		static string SingleCharTokens = "+-*/() ";

		public static List<string> Tokenize(string expression)
		{
			List<string> tokens = new List<string>();
			if (string.IsNullOrEmpty(expression))
				return tokens;

			string currentToken = string.Empty;
			bool fieldNameNextToken = false;
			for (int i = 0; i < expression.Length; i++)
			{
				char character = expression[i];
				// Inside brackets, operators and spaces are kept, so an unclosed '[' takes in the
				// rest of the string.
				if (fieldNameNextToken)
				{
					currentToken += character;
					if (character == ']')
						fieldNameNextToken = false;
					continue;
				}

				if (character == '[')
				{
					currentToken += "[";
					fieldNameNextToken = true;
				}
				else if (SingleCharTokens.IndexOf(character) >= 0)
				{
					if (!string.IsNullOrWhiteSpace(currentToken))
						tokens.Add(currentToken);
					if (character != ' ')
						tokens.Add(character + "");
					currentToken = string.Empty;
				}
				else
				{
					currentToken += character;
				}
			}

			if (!string.IsNullOrWhiteSpace(currentToken))
			{
				tokens.Add(currentToken);
			}

			return tokens;
		}
	}
}
