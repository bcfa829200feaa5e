// A plain stand-in for the game's server: a reply is its fields joined with '¿', numbers written invariantly.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameServer
{
    public class Reply
    {
        public const char Separator = '¿';
        public const int Success = 1;

        private readonly List<string> fields = new List<string>();

        // A reply starting with the result code 1.
        public static Reply Ok() { return new Reply().Add(Success); }

        // A refusal: the result code alone.
        public static string Code(int resultCode) { return Field(resultCode); }

        public Reply Add(params object[] values)
        {
            foreach (object v in values)
                fields.Add(Field(v));
            return this;
        }

        public override string ToString() { return string.Join(Separator.ToString(), fields); }

        public static implicit operator string(Reply reply) { return reply.ToString(); }

        public static string Join(params object[] values) { return new Reply().Add(values).ToString(); }

        // One value as the client parses it: invariant numbers, bools as 1/0, dates as yyyy-MM-dd HH:mm:ss.
        public static string Field(object v)
        {
            if (v == null)
                return string.Empty;
            if (v is bool)
                return (bool)v ? "1" : "0";
            if (v is DateTime)
                return ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (v is float)
                return ((float)v).ToString("R", CultureInfo.InvariantCulture);
            if (v is double)
                return ((double)v).ToString("R", CultureInfo.InvariantCulture);
            IFormattable f = v as IFormattable;
            if (f != null)
                return f.ToString(null, CultureInfo.InvariantCulture);
            return v.ToString();
        }
    }
}
