// Part of the Team Foundation Server stand-in: evaluates the work item query language that the
// package and its stored queries use: SELECT [f], ... FROM WorkItems, an optional WHERE with =, <>,
// CONTAINS (substring, any case), AND, OR and parentheses over 'text' and numbers, and an optional
// ORDER BY [f] [ASC|DESC], ... . Fields go by reference name or name; @project and @me are macros.
using System;
using System.Collections.Generic;
using System.Text;

namespace Microsoft.TeamFoundation.WorkItemTracking.Client
{
    internal class Wiql
    {
        private WorkItemStore store;
        private string projectName;
        private string userName;
        private List<string> tokens = new List<string>();
        private int position;

        public Wiql(WorkItemStore store, string text, string projectName, string userName)
        {
            this.store = store;
            this.projectName = projectName;
            this.userName = userName;
            Tokenize(text);
        }

        private class Condition
        {
            public string Operator;
            public Condition Left;
            public Condition Right;
            public FieldDefinition Field;
            public string Value;

            public bool Matches(WorkItem workItem)
            {
                if (Operator == "AND")
                    return Left.Matches(workItem) && Right.Matches(workItem);
                if (Operator == "OR")
                    return Left.Matches(workItem) || Right.Matches(workItem);
                string actual = Convert.ToString(workItem[Field.ReferenceName]);
                if (Operator == "CONTAINS")
                    return actual.IndexOf(Value, StringComparison.OrdinalIgnoreCase) >= 0;
                // Values compare as text even for integer fields, so [System.Id] = 05 does not
                // match an item with Id 5 here, while the real query engine compares the numbers
                // and would match it.
                bool equal = string.Compare(actual, Value, true) == 0;
                return Operator == "=" ? equal : !equal;
            }
        }

        private void Tokenize(string text)
        {
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '[')
                {
                    int end = text.IndexOf(']', i);
                    if (end < 0)
                        throw Error("a ] is missing");
                    tokens.Add(text.Substring(i, end - i + 1));
                    i = end + 1;
                }
                else if (c == '\'')
                {
                    StringBuilder value = new StringBuilder("'");
                    i++;
                    while (true)
                    {
                        if (i >= text.Length)
                            throw Error("a ' is missing");
                        if (text[i] == '\'' && i + 1 < text.Length && text[i + 1] == '\'')
                        {
                            value.Append('\'');
                            i += 2;
                        }
                        else if (text[i] == '\'')
                        {
                            i++;
                            break;
                        }
                        else
                        {
                            value.Append(text[i++]);
                        }
                    }
                    tokens.Add(value.ToString());
                }
                else if (c == '<' && i + 1 < text.Length && text[i + 1] == '>')
                {
                    tokens.Add("<>");
                    i += 2;
                }
                else if (c == ',' || c == '(' || c == ')' || c == '=')
                {
                    tokens.Add(c.ToString());
                    i++;
                }
                else if (char.IsLetterOrDigit(c) || c == '@' || c == '-' || c == '.' || c == '_')
                {
                    int start = i;
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '@' || text[i] == '-' || text[i] == '.' || text[i] == '_'))
                        i++;
                    tokens.Add(text.Substring(start, i - start));
                }
                else
                {
                    throw Error("'" + c + "' is not expected");
                }
            }
        }

        private Exception Error(string message)
        {
            return new InvalidOperationException("Bad WIQL: " + message + ".");
        }

        private string Peek()
        {
            return position < tokens.Count ? tokens[position] : null;
        }

        private bool Accept(string word)
        {
            if (Peek() != null && string.Compare(Peek(), word, true) == 0)
            {
                position++;
                return true;
            }
            return false;
        }

        private void Expect(string word)
        {
            if (!Accept(word))
                throw Error("expected " + word + " at " + (Peek() == null ? "the end" : Peek()));
        }

        private FieldDefinition Field()
        {
            string token = Peek();
            if (token == null || !token.StartsWith("["))
                throw Error("expected a [field] at " + (token == null ? "the end" : token));
            position++;
            return store.FieldDefinitions[token.Substring(1, token.Length - 2)];
        }

        private string Value()
        {
            string token = Peek();
            if (token == null)
                throw Error("expected a value at the end");
            position++;
            if (token.StartsWith("'"))
                return token.Substring(1);
            if (string.Compare(token, "@project", true) == 0 && projectName != null)
                return projectName;
            if (string.Compare(token, "@me", true) == 0)
                return userName;
            double number;
            if (double.TryParse(token, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
                return token;
            throw Error("'" + token + "' is not a value");
        }

        private Condition Or()
        {
            Condition condition = And();
            while (Accept("OR"))
            {
                Condition or = new Condition();
                or.Operator = "OR";
                or.Left = condition;
                or.Right = And();
                condition = or;
            }
            return condition;
        }

        private Condition And()
        {
            Condition condition = Comparison();
            while (Accept("AND"))
            {
                Condition and = new Condition();
                and.Operator = "AND";
                and.Left = condition;
                and.Right = Comparison();
                condition = and;
            }
            return condition;
        }

        private Condition Comparison()
        {
            if (Accept("("))
            {
                Condition inner = Or();
                Expect(")");
                return inner;
            }
            Condition condition = new Condition();
            condition.Field = Field();
            if (Accept("="))
                condition.Operator = "=";
            else if (Accept("<>"))
                condition.Operator = "<>";
            else if (Accept("CONTAINS"))
                condition.Operator = "CONTAINS";
            else
                throw Error("expected =, <> or CONTAINS at " + (Peek() == null ? "the end" : Peek()));
            condition.Value = Value();
            return condition;
        }

        public WorkItemCollection Run(List<WorkItem> workItems)
        {
            List<FieldDefinition> fields = new List<FieldDefinition>();
            Expect("SELECT");
            do
            {
                fields.Add(Field());
            } while (Accept(","));
            Expect("FROM");
            Expect("WorkItems");
            Condition condition = null;
            if (Accept("WHERE"))
                condition = Or();
            List<FieldDefinition> orderFields = new List<FieldDefinition>();
            List<bool> descending = new List<bool>();
            if (Accept("ORDER"))
            {
                Expect("BY");
                do
                {
                    orderFields.Add(Field());
                    bool down = Accept("DESC");
                    if (!down)
                        Accept("ASC");
                    descending.Add(down);
                } while (Accept(","));
            }
            if (Peek() != null)
                throw Error("'" + Peek() + "' is not expected");

            List<WorkItem> result = new List<WorkItem>();
            foreach (WorkItem workItem in workItems)
            {
                if (condition == null || condition.Matches(workItem))
                    result.Add(workItem);
            }
            if (orderFields.Count > 0)
                result.Sort(delegate(WorkItem a, WorkItem b)
            {
                for (int i = 0; i < orderFields.Count; i++)
                {
                    int order = Compare(orderFields[i], a, b);
                    if (order != 0)
                        return descending[i] ? -order : order;
                }
                return 0;
            });
            return new WorkItemCollection(fields, result);
        }

        private static int Compare(FieldDefinition field, WorkItem a, WorkItem b)
        {
            string x = Convert.ToString(a[field.ReferenceName]);
            string y = Convert.ToString(b[field.ReferenceName]);
            double dx, dy;
            if (field.FieldType == FieldType.Integer && double.TryParse(x, out dx) && double.TryParse(y, out dy))
                return dx.CompareTo(dy);
            // Fields other than integers, dates included, order as text without regard to case, so
            // 10/1 sorts before 9/1 here; the real work item store orders dates by time.
            return string.Compare(x, y, StringComparison.OrdinalIgnoreCase);
        }
    }
}
