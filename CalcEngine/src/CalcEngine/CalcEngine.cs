/*
 * Turns a formula string into a tree of Expression nodes by recursive descent and then evaluates
 * the tree in decimal. Parsing runs from ParseAdd down through ParseMul, ParseUnary and ParsePower
 * to ParseAtom, each level calling the next, so lower levels bind tighter. The only state is _text
 * and _pos, which Parse resets, so one instance parses one formula at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CalcEngine
{
    /// <summary>
    /// Evaluates numeric formulas in decimal arithmetic: + - * / ^, parentheses and unary minus.
    /// Anything else (names, functions, stray characters) throws.
    /// </summary>
    public class CalcEngine
    {
        private string _text;
        private int _pos;

        public object Evaluate(string expression)
        {
            return Parse(expression).Evaluate();
        }

        public Expression Parse(string expression)
        {
            if (expression == null) throw new ArgumentNullException("expression");
            _text = expression;
            _pos = 0;
            Expression e = ParseAdd();
            SkipSpaces();
            // Stray trailing input is rejected here: in "2 3" parsing stops after 2 and this
            // throws "Unexpected '3' at 2".
            if (_pos < _text.Length) throw new FormatException("Unexpected '" + _text[_pos] + "' at " + _pos);
            return e;
        }

        private Expression ParseAdd()
        {
            Expression left = ParseMul();
            for (char c; (c = Peek()) == '+' || c == '-';)
            {
                _pos++;
                left = new BinaryExpression(c, left, ParseMul());
            }
            return left;
        }

        private Expression ParseMul()
        {
            Expression left = ParseUnary();
            for (char c; (c = Peek()) == '*' || c == '/';)
            {
                _pos++;
                left = new BinaryExpression(c, left, ParseUnary());
            }
            return left;
        }

        /// <summary>
        /// Unary sign sits above ParsePower, so -2^2 parses as -(2^2) and gives -4.
        /// </summary>
        private Expression ParseUnary()
        {
            char c = Peek();
            if (c == '-' || c == '+')
            {
                _pos++;
                Expression operand = ParseUnary();
                // Negation becomes 0 - operand, and a unary plus adds no node.
                return c == '-' ? new BinaryExpression('-', new Expression(0m), operand) : operand;
            }
            return ParsePower();
        }

        private Expression ParsePower()
        {
            Expression left = ParseAtom();
            while (Peek() == '^')
            {
                _pos++;
                // The right side goes back through ParseUnary, so 2^-1 is allowed and 2^3^2 groups
                // to the right as 2^9 = 512.
                left = new BinaryExpression('^', left, ParseUnary());
            }
            return left;
        }

        private Expression ParseAtom()
        {
            char c = Peek();
            if (c == '(')
            {
                _pos++;
                Expression inner = ParseAdd();
                if (Peek() != ')') throw new FormatException("Missing ')'");
                _pos++;
                return inner;
            }
            int start = _pos;
            while (_pos < _text.Length && (char.IsDigit(_text[_pos]) || _text[_pos] == '.')) _pos++;
            // Nothing numeric at this point, such as ")" or the end of the text, means a malformed
            // formula.
            if (start == _pos) throw new FormatException(_pos < _text.Length ? "Unexpected '" + _text[_pos] + "' at " + _pos : "Unexpected end of formula");
            // Text such as "1.2.3" passes the scan above but makes decimal.Parse throw a
            // FormatException.
            return new Expression(decimal.Parse(_text.Substring(start, _pos - start), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture));
        }

        private char Peek()
        {
            SkipSpaces();
            // '\0' stands for end of input and matches no operator.
            return _pos < _text.Length ? _text[_pos] : '\0';
        }

        private void SkipSpaces()
        {
            while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos])) _pos++;
        }
    }

    /// <summary>
    /// A parsed formula node; this base holds a constant.
    /// </summary>
    public class Expression
    {
        private readonly decimal _value;

        public Expression(decimal value)
        {
            _value = value;
        }

        public virtual object Evaluate()
        {
            return _value;
        }
    }

    internal class BinaryExpression : Expression
    {
        private readonly char _op;
        private readonly Expression _left, _right;

        /// <summary>
        /// The base constant is never read, because Evaluate is overridden.
        /// </summary>
        public BinaryExpression(char op, Expression left, Expression right) : base(0m)
        {
            _op = op;
            _left = left;
            _right = right;
        }

        public override object Evaluate()
        {
            decimal a = (decimal)_left.Evaluate(), b = (decimal)_right.Evaluate();
            switch (_op)
            {
                case '+': return a + b;
                case '-': return a - b;
                case '*': return a * b;
                case '/': return a / b;
                // Any operator other than the four above is treated as '^', the only other one the
                // parser builds.
                default: return Power(a, b);
            }
        }

        private static decimal Power(decimal a, decimal b)
        {
            // Fractional exponents and exponents beyond 64 go through double, so precision can be
            // lost, and a negative base with a fractional exponent yields NaN, which the decimal
            // cast rejects with an OverflowException.
            if (b != decimal.Truncate(b) || Math.Abs(b) > 64) return (decimal)Math.Pow((double)a, (double)b);
            decimal result = 1m;
            for (int i = 0; i < Math.Abs(b); i++) result *= a;
            // For a negative exponent the loop builds the positive power and inverts it: 2^-2
            // gives 4, then 1/4 = 0.25.
            return b < 0 ? 1m / result : result;
        }
    }
}
