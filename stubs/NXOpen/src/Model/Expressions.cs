// Stand-in for the NX host API: expressions (named values a part's features follow) and units.
// A right-hand side is evaluated for real: numbers, other expressions of the part by name,
// + - * / ( ), and the functions point(x,y,z), abs, sqrt, sin, cos, tan (degrees).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen
{
    /// <summary>A named expression: Name = RightHandSide. Builders' own expressions have no name
    /// and are not in the part's list, but still read the part's expressions by name.</summary>
    [PartFileKind("expression")]
    public partial class Expression : NXObject
    {
        private string rightHandSide = "0";

        public Expression()
        {
        }

        internal Expression(BasePart scope, string type, string rightHandSide)
        {
            StandInScope = scope;
            Type = type ?? "Number";
            this.rightHandSide = rightHandSide ?? "0";
        }

        /// <summary>The part whose expressions the right-hand side reads.</summary>
        public BasePart StandInScope { get; set; }

        /// <summary>"Number", "Point", "String" ...</summary>
        public string Type { get; set; } = "Number";

        public bool StandInIsSystem { get; set; }

        public Unit Units { get; set; }

        public string RightHandSide
        {
            get => rightHandSide;
            set
            {
                rightHandSide = value ?? string.Empty;
                // Setting a named expression that the part lists regenerates the part's features
                // at once here. In NX the model changes only when an update is run through the
                // session's update manager.
                if (StandInScope is Part part && Name.Length > 0 && part.StandInObjects.Contains(this))
                {
                    part.Features.StandInUpdate(this);
                }
            }
        }

        /// <summary>The value of a number expression.</summary>
        public double Value
        {
            get
            {
                var v = StandInEvaluate();
                return v.Length == 0 ? 0 : v[0];
            }
            set => RightHandSide = value.ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>The value of a point expression.</summary>
        public Point3d PointValue
        {
            get
            {
                var v = StandInEvaluate();
                return new Point3d(v.Length > 0 ? v[0] : 0, v.Length > 1 ? v[1] : 0, v.Length > 2 ? v[2] : 0);
            }
        }

        /// <summary>The right-hand side's value: one number, or three for a point.</summary>
        public double[] StandInEvaluate()
        {
            return ExpressionEvaluator.Evaluate(RightHandSide, StandInScope, new HashSet<string>(StringComparer.OrdinalIgnoreCase) { Name });
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.Set("type", Type);
            record.Set("rhs", RightHandSide);
            if (StandInIsSystem)
            {
                record.Set("system", true);
            }

            if (Units != null)
            {
                record.Set("unit", Units.Name);
            }
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return new Expression(part, record.Get("type", "Number"), record.Get("rhs", "0"))
            {
                StandInIsSystem = record.GetBool("system"),
                Units = record.Has("unit") ? ((Part)part).UnitCollection.FindObject(record.Get("unit")) : null
            };
        }
    }

    /// <summary>The expressions of a part.</summary>
    public partial class ExpressionCollection : IEnumerable<Expression>
    {
        private readonly BasePart owner;

        internal ExpressionCollection(BasePart owner)
        {
            this.owner = owner;
        }

        public IEnumerator<Expression> GetEnumerator()
        {
            return Model.ObjectsOf<Expression>(owner).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public Expression[] ToArray()
        {
            return Model.ObjectsOf<Expression>(owner).ToArray();
        }

        /// <summary>Makes an expression from "name=value" (the name is made up when the text has none).</summary>
        public Expression CreateExpression(string type, string equation)
        {
            return Create(type, equation, false);
        }

        public Expression CreateSystemExpression(string type, string equation)
        {
            return Create(type, equation, true);
        }

        /// <summary>The expression with this name, or null.</summary>
        public Expression FindObject(string name)
        {
            // A name that no expression has gives null here, while NX's FindObject throws an
            // NXException.
            return Model.ObjectsOf<Expression>(owner).FirstOrDefault(e => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public void Delete(Expression expression)
        {
            Model.Delete(expression);
        }

        public void EditWithUnits(Expression expression, Unit unit, string rightHandSide)
        {
            if (unit != null)
            {
                expression.Units = unit;
            }

            expression.RightHandSide = rightHandSide;
        }

        /// <summary>A builder's own expression: no name, not listed, reads this part's expressions.</summary>
        public Expression StandInCreateUnnamed(string rightHandSide)
        {
            return new Expression(owner, "Number", rightHandSide);
        }

        /// <summary>Evaluates a value text (a number or an expression) with this part's expressions.</summary>
        public double StandInEvaluate(string text)
        {
            var v = ExpressionEvaluator.Evaluate(text, owner, new HashSet<string>(StringComparer.OrdinalIgnoreCase));
            return v.Length == 0 ? 0 : v[0];
        }

        private Expression Create(string type, string equation, bool system)
        {
            equation = equation ?? string.Empty;
            int eq = equation.IndexOf('=');
            string name = eq > 0 ? equation.Substring(0, eq).Trim() : string.Empty;
            string rhs = eq > 0 ? equation.Substring(eq + 1).Trim() : equation.Trim();
            if (name.Length == 0)
            {
                int n = 0;
                do
                {
                    name = "p" + n++;
                }
                while (FindObject(name) != null);
            }
            else if (FindObject(name) != null)
            {
                throw new NXException(1050017, "An expression named " + name + " exists already");
            }

            var e = new Expression(owner, type, rhs) { StandInIsSystem = system };
            e.SetName(name);
            ExpressionEvaluator.Evaluate(rhs, owner, new HashSet<string>(StringComparer.OrdinalIgnoreCase) { name });
            return Model.Add(owner, e);
        }
    }

    /// <summary>A unit of measure, found by name.</summary>
    public partial class Unit : NXObject
    {
        internal Unit(string name)
        {
            SetName(name);
        }
    }

    /// <summary>The units a part knows (made on first use, one object per name).</summary>
    public partial class UnitCollection : IEnumerable<Unit>
    {
        private readonly Dictionary<string, Unit> units = new Dictionary<string, Unit>(StringComparer.OrdinalIgnoreCase);

        internal UnitCollection(BasePart owner)
        {
        }

        public Unit FindObject(string name)
        {
            // Any name gives a unit here, made and remembered on first use, so a misspelt name
            // never fails. NX's FindObject throws for a unit name it does not know.
            if (!units.TryGetValue(name ?? string.Empty, out var unit))
            {
                unit = new Unit(name);
                units[name ?? string.Empty] = unit;
            }

            return unit;
        }

        public IEnumerator<Unit> GetEnumerator()
        {
            return units.Values.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace NXOpen.StandIn
{
    /// <summary>Evaluates an expression's right-hand side (see the file's head).</summary>
    public static class ExpressionEvaluator
    {
        /// <summary>
        /// Only numbers and three-number points come out here. Quoted text, which NX evaluates for
        /// String expressions, and NX's if/else conditions both end in a syntax error.
        /// </summary>
        public static double[] Evaluate(string text, BasePart scope, HashSet<string> visiting)
        {
            var parser = new Parser(text ?? string.Empty, scope, visiting);
            var value = parser.ParseExpression();
            parser.SkipSpaces();
            if (!parser.AtEnd)
            {
                throw new NXException(1050001, "Syntax error in expression: " + text);
            }

            return value;
        }

        private sealed class Parser
        {
            private readonly string s;
            private readonly BasePart scope;
            private readonly HashSet<string> visiting;
            private int i;

            public Parser(string s, BasePart scope, HashSet<string> visiting)
            {
                this.s = s;
                this.scope = scope;
                this.visiting = visiting;
            }

            public bool AtEnd => i >= s.Length;

            public void SkipSpaces()
            {
                while (i < s.Length && char.IsWhiteSpace(s[i]))
                {
                    i++;
                }
            }

            public double[] ParseExpression()
            {
                var v = ParseTerm();
                while (true)
                {
                    SkipSpaces();
                    if (AtEnd || (s[i] != '+' && s[i] != '-'))
                    {
                        return v;
                    }

                    char op = s[i++];
                    var w = ParseTerm();
                    v = Combine(v, w, (a, b) => op == '+' ? a + b : a - b);
                }
            }

            /// <summary>
            /// Only + - * / are operators here. NX expressions also take ^ for a power; here ^
            /// stops the parse and fails as a syntax error.
            /// </summary>
            private double[] ParseTerm()
            {
                var v = ParseFactor();
                while (true)
                {
                    SkipSpaces();
                    if (AtEnd || (s[i] != '*' && s[i] != '/'))
                    {
                        return v;
                    }

                    char op = s[i++];
                    var w = ParseFactor();
                    v = Combine(v, w, (a, b) => op == '*' ? a * b : a / b);
                }
            }

            private double[] ParseFactor()
            {
                SkipSpaces();
                if (AtEnd)
                {
                    throw new NXException(1050001, "Syntax error in expression: " + s);
                }

                char c = s[i];
                if (c == '-' || c == '+')
                {
                    i++;
                    var v = ParseFactor();
                    return c == '-' ? v.Select(x => -x).ToArray() : v;
                }

                if (c == '(')
                {
                    i++;
                    var v = ParseExpression();
                    Expect(')');
                    return v;
                }

                if (char.IsDigit(c) || c == '.')
                {
                    int start = i;
                    while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.' || ((s[i] == 'e' || s[i] == 'E') && i + 1 < s.Length && (char.IsDigit(s[i + 1]) || s[i + 1] == '-' || s[i + 1] == '+'))))
                    {
                        if (s[i] == 'e' || s[i] == 'E')
                        {
                            i++;
                        }

                        i++;
                    }

                    return new[] { double.Parse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture) };
                }

                if (char.IsLetter(c) || c == '_')
                {
                    int start = i;
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_'))
                    {
                        i++;
                    }

                    string name = s.Substring(start, i - start);
                    SkipSpaces();
                    if (!AtEnd && s[i] == '(')
                    {
                        i++;
                        var args = new List<double[]>();
                        SkipSpaces();
                        if (!AtEnd && s[i] == ')')
                        {
                            i++;
                        }
                        else
                        {
                            while (true)
                            {
                                args.Add(ParseExpression());
                                SkipSpaces();
                                if (!AtEnd && s[i] == ',')
                                {
                                    i++;
                                    continue;
                                }

                                Expect(')');
                                break;
                            }
                        }

                        return Call(name, args);
                    }

                    return Lookup(name);
                }

                throw new NXException(1050001, "Syntax error in expression: " + s);
            }

            private void Expect(char c)
            {
                SkipSpaces();
                if (AtEnd || s[i] != c)
                {
                    throw new NXException(1050001, "Syntax error in expression: " + s);
                }

                i++;
            }

            private double[] Call(string name, List<double[]> args)
            {
                double A(int k) => args.Count > k && args[k].Length > 0 ? args[k][0] : 0;
                // Only these names are known as functions here, and any other name throws code
                // 1050002, while NX offers many more built-in functions. A missing argument reads
                // as 0, and extra arguments are ignored.
                switch (name.ToLowerInvariant())
                {
                    case "point":
                    case "vector":
                        return new[] { A(0), A(1), A(2) };
                    case "abs": return new[] { Math.Abs(A(0)) };
                    case "sqrt": return new[] { Math.Sqrt(A(0)) };
                    case "sin": return new[] { Math.Sin(A(0) * Math.PI / 180) };
                    case "cos": return new[] { Math.Cos(A(0) * Math.PI / 180) };
                    case "tan": return new[] { Math.Tan(A(0) * Math.PI / 180) };
                    case "min": return new[] { Math.Min(A(0), A(1)) };
                    case "max": return new[] { Math.Max(A(0), A(1)) };
                    default: throw new NXException(1050002, "Unknown function in expression: " + name);
                }
            }

            private double[] Lookup(string name)
            {
                if (string.Equals(name, "pi", StringComparison.OrdinalIgnoreCase))
                {
                    return new[] { Math.PI };
                }

                var e = scope == null ? null : Model.ObjectsOf<Expression>(scope).FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                if (e == null)
                {
                    throw new NXException(1050003, "No expression named " + name);
                }

                if (!visiting.Add(name))
                {
                    throw new NXException(1050004, "Expression refers to itself: " + name);
                }

                var v = Evaluate(e.RightHandSide, scope, visiting);
                visiting.Remove(name);
                return v;
            }

            private static double[] Combine(double[] a, double[] b, Func<double, double, double> f)
            {
                if (a.Length == b.Length)
                {
                    return a.Select((x, k) => f(x, b[k])).ToArray();
                }

                return a.Length == 1 ? b.Select(y => f(a[0], y)).ToArray() : a.Select(x => f(x, b[0])).ToArray();
            }
        }
    }
}
