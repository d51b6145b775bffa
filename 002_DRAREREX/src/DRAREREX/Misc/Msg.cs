/*
 * Turns one core-link line into a source type, id, action and ordered parameters, and back. Parse
 * splits the header and scans name<value> pairs, SetParam stores them keeping first-set order, and
 * ToString writes them out in that order.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DRAREREX.Misc
{
    /// <summary>
    /// Сообщение канала с ядром. Одна строка: TYPE|ID|ACTION|name&lt;value&gt;,name&lt;value&gt;
    /// (без параметров: TYPE|ID|ACTION|). Значение кончается первой '&gt;', за которой идёт ',' или
    /// конец строки.
    /// </summary>
    public class Msg
    {
        private readonly List<KeyValuePair<string, string>> _params = new List<KeyValuePair<string, string>>();

        public Msg(string type, string id, string action)
        {
            SourceType = type;
            SourceId = id;
            Action = action;
        }

        public string SourceType { get; private set; }

        public string SourceId { get; private set; }

        public string Action { get; private set; }

        /// <summary>
        /// Значение параметра (null, если его нет)
        /// </summary>
        public string GetParam(string name)
        {
            // The first parameter with that name wins.
            int index = _params.FindIndex(p => p.Key == name);
            return index < 0 ? null : _params[index].Value;
        }

        /// <summary>
        /// Задать параметр; заданный раньше заменяется на своём месте
        /// </summary>
        public void SetParam(string name, string value)
        {
            int index = _params.FindIndex(p => p.Key == name);
            KeyValuePair<string, string> param = new KeyValuePair<string, string>(name, value);
            // Replacing in place keeps the order that ToString writes.
            if (index < 0) _params.Add(param); else _params[index] = param;
        }

        public override string ToString()
        {
            // The trailing '|' is always written; with no parameters the line ends there.
            StringBuilder line = new StringBuilder(String.Format("{0}|{1}|{2}|", SourceType, SourceId, Action));
            for (int i = 0; i < _params.Count; i++)
                line.AppendFormat("{0}{1}<{2}>", i == 0 ? "" : ",", _params[i].Key, _params[i].Value);
            return line.ToString();
        }

        /// <summary>
        /// Разбор строки; null, если в ней меньше трёх полей
        /// </summary>
        public static Msg Parse(string line)
        {
            // At most four fields are made, so '|' inside parameter values stays intact.
            string[] fields = line.Split(new[] { '|' }, 4);
            if (fields.Length < 3) return null;

            Msg msg = new Msg(fields[0], fields[1], fields[2]);
            // A line with only three fields has no parameters.
            string text = fields.Length == 4 ? fields[3] : String.Empty;
            int pos = 0;
            while (pos < text.Length)
            {
                int open = text.IndexOf('<', pos);
                if (open < 0) break;
                int close = open;
                // Skips any '>' that is not followed by ',' or the end of the text. For
                // a<x>y>,b<z>, the '>' at index 3 is skipped, so a gets "x>y". Then pos becomes 7,
                // and b gets "z".
                do { close = text.IndexOf('>', close + 1); }
                while (close >= 0 && close + 1 < text.Length && text[close + 1] != ',');
                // A value without a closing '>' ends parsing, and the rest of the text is dropped.
                if (close < 0) break;
                msg.SetParam(text.Substring(pos, open - pos), text.Substring(open + 1, close - open - 1));
                // Steps over the '>' and the comma after it.
                pos = close + 2;
            }
            return msg;
        }
    }
}
