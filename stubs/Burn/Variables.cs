// Stands in for the setup engine (WiX Burn): its variable table (numbers, strings and versions),
// the formatting of "[Name]" references and the evaluation of conditions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Burn
{
	internal sealed class Variables
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		public object this[string name]
		{
			get
			{
				lock (this.values)
				{
					return this.values.TryGetValue(name, out var value) ? value : null;
				}
			}
			set
			{
				lock (this.values)
				{
					if (value == null)
					{
						this.values.Remove(name);
					}
					else
					{
						this.values[name] = value;
					}
				}
			}
		}

		public static string AsString(object value)
		{
			return value is Version version ? version.ToString() : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public static bool TryGetNumber(object value, out long number)
		{
			number = 0;

			switch (value)
			{
				case long l:
					number = l;
					return true;
				case Version v:
					number = VersionToLong(v);
					return true;
				case string s:
					return long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out number);
				default:
					return false;
			}
		}

		public static bool TryGetVersion(object value, out Version version)
		{
			version = null;

			switch (value)
			{
				case Version v:
					version = v;
					return true;
				case long l:
					version = LongToVersion(l);
					return true;
				case string s when Version.TryParse(s.TrimStart('v', 'V'), out var parsed):
					version = Description.ParseVersion(parsed.ToString());
					return true;
				default:
					return false;
			}
		}

		public static long VersionToLong(Version v)
		{
			return ((long)(ushort)v.Major << 48) | ((long)(ushort)v.Minor << 32) | ((long)(ushort)Math.Max(0, v.Build) << 16) | (ushort)Math.Max(0, v.Revision);
		}

		public static Version LongToVersion(long l)
		{
			return new Version((int)((l >> 48) & 0xFFFF), (int)((l >> 32) & 0xFFFF), (int)((l >> 16) & 0xFFFF), (int)(l & 0xFFFF));
		}

		// A description value is a number when it reads as one, a version when asked for, else a string.
		public static object FromDescription(string value, string type)
		{
			switch (type?.ToLowerInvariant())
			{
				case "version":
					return Description.ParseVersion(value);
				case "string":
					return value;
				case "numeric":
					return long.Parse(value, CultureInfo.InvariantCulture);
				default:
					return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) ? (object)number : value;
			}
		}

		// "[Name]" becomes the variable's value (nothing when unset), a string value formatted in turn;
		// "[\x]" becomes x.
		public string Format(string text, int depth = 0)
		{
			return Regex.Replace(text ?? string.Empty, @"\[(\\.|[^\[\]]+)\]", match =>
			{
				var inner = match.Groups[1].Value;
				var value = inner.StartsWith("\\") ? null : this[inner];

				return inner.StartsWith("\\") ? inner.Substring(1)
					: value is string s && depth < 20 ? this.Format(s, depth + 1)
					: AsString(value) ?? string.Empty;
			});
		}

		public bool Evaluate(string condition)
		{
			return new ConditionParser(this, condition).Parse();
		}

		// The part of the engine's condition language that bundles use: variables, quoted strings,
		// numbers, versions (v1.2.3), comparisons (= <> < <= > >=), AND, OR, NOT and parentheses.
		private sealed class ConditionParser
		{
			/// <summary>
			/// The engine's condition language also has case-insensitive forms of the comparisons,
			/// written with a leading ~, and the substring and bitwise operators &gt;&lt;, &lt;&lt;
			/// and &gt;&gt;; this stub's tokens include none of them. A ~ matches no token, so the
			/// constructor throws a FormatException; &gt;&lt; reads as &gt; followed by &lt;, and
			/// Operand then throws on the &lt;.
			/// </summary>
			private static readonly Regex Token = new Regex(@"\G\s*(?:(?<op><>|<=|>=|=|<|>)|(?<p>[()])|""(?<str>[^""]*)""|(?<ver>[vV]\d+(?:\.\d+){0,3})(?![\w.])|(?<num>-?\d+)(?![\w.])|(?<id>[A-Za-z_][\w.]*))");

			private readonly Variables variables;
			private readonly List<Match> tokens = new List<Match>();
			private int position;

			public ConditionParser(Variables variables, string condition)
			{
				this.variables = variables;
				var text = condition ?? string.Empty;
				var index = 0;

				while (text.Substring(index).Trim().Length > 0)
				{
					var match = Token.Match(text, index);

					if (!match.Success)
					{
						throw new FormatException($"Bad condition at {index}: {text}");
					}

					this.tokens.Add(match);
					index = match.Index + match.Length;
				}
			}

			public bool Parse()
			{
				var result = this.Or();

				if (this.position != this.tokens.Count)
				{
					throw new FormatException("Unexpected text in condition: " + this.tokens[this.position].Value);
				}

				return result;
			}

			private Match Peek => this.position < this.tokens.Count ? this.tokens[this.position] : null;

			private bool IsKeyword(string keyword)
			{
				return this.Peek != null && this.Peek.Groups["id"].Success && string.Equals(this.Peek.Groups["id"].Value, keyword, StringComparison.OrdinalIgnoreCase);
			}

			private bool Or()
			{
				var result = this.And();

				while (this.IsKeyword("OR"))
				{
					this.position++;
					result = this.And() | result;
				}

				return result;
			}

			private bool And()
			{
				var result = this.Not();

				while (this.IsKeyword("AND"))
				{
					this.position++;
					result = this.Not() & result;
				}

				return result;
			}

			private bool Not()
			{
				if (this.IsKeyword("NOT"))
				{
					this.position++;
					return !this.Not();
				}

				if (this.Peek?.Groups["p"].Value == "(")
				{
					this.position++;
					var result = this.Or();

					if (this.Peek?.Groups["p"].Value != ")")
					{
						throw new FormatException("Missing ) in condition");
					}

					this.position++;
					return result;
				}

				var left = this.Operand();

				if (this.Peek?.Groups["op"].Success != true)
				{
					return IsTrue(left);
				}

				var op = this.tokens[this.position++].Groups["op"].Value;
				return Compare(left, op, this.Operand());
			}

			private object Operand()
			{
				var token = this.Peek ?? throw new FormatException("Condition ends too early");

				if (token.Groups["op"].Success || token.Groups["p"].Success || this.IsKeyword("AND") || this.IsKeyword("OR") || this.IsKeyword("NOT"))
				{
					throw new FormatException("Expected a value in condition, found " + token.Value);
				}

				this.position++;

				return token.Groups["str"].Success ? token.Groups["str"].Value
					: token.Groups["ver"].Success ? (object)Description.ParseVersion(token.Groups["ver"].Value)
					: token.Groups["num"].Success ? long.Parse(token.Groups["num"].Value, CultureInfo.InvariantCulture)
					: this.variables[token.Groups["id"].Value];
			}

			private static bool IsTrue(object value)
			{
				switch (value)
				{
					case long l:
						return l != 0;
					case Version v:
						return VersionToLong(v) != 0;
					case string s:
						return s.Length > 0;
					default:
						return false;
				}
			}

			private static bool Compare(object left, string op, object right)
			{
				if (left == null || right == null)
				{
					return op == "<>" ? left != right : left == null && right == null && op == "=";
				}

				int order;

				if (left is Version || right is Version)
				{
					if (!TryGetVersion(left, out var l) || !TryGetVersion(right, out var r))
					{
						return op == "<>";
					}

					order = l.CompareTo(r);
				}
				else if (!(left is string && right is string) && TryGetNumber(left, out var ln) && TryGetNumber(right, out var rn))
				{
					order = ln.CompareTo(rn);
				}
				else
				{
					order = string.Compare(AsString(left), AsString(right), StringComparison.Ordinal);
				}

				switch (op)
				{
					case "=":
						return order == 0;
					case "<>":
						return order != 0;
					case "<":
						return order < 0;
					case "<=":
						return order <= 0;
					case ">":
						return order > 0;
					case ">=":
						return order >= 0;
					default:
						throw new FormatException("Operator not supported for these values: " + op);
				}
			}
		}
	}
}
