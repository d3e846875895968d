// Stands in for the game's login server and game server: the reply script it answers from.
// The format is described at the top of replies.txt (and in Parse below).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace GameServerStandIn
{
    /// <summary>One field of a reply frame: its type and its value as written in the script.</summary>
    public class ReplyField
    {
        public string Type;
        public string Value;
    }

    /// <summary>The frames that answer a request whose body starts with the fields of Match (none: any body);
    /// with After, only once the connection has sent a request (AfterKey: "main sub") whose body starts with its fields.</summary>
    public class ReplyRule
    {
        public List<ReplyField> Match = new List<ReplyField>();
        public string AfterKey;
        public List<ReplyField> After = new List<ReplyField>();
        public List<ReplyFrame> Frames = new List<ReplyFrame>();
    }

    /// <summary>One reply frame: main and sub command, the fields in order, an optional length; Delay: the
    /// seconds it waits after the frame before it.</summary>
    public class ReplyFrame
    {
        public int Main;
        public int Sub;
        public int? Length;
        public int Delay;
        public List<ReplyField> Fields = new List<ReplyField>();
    }

    /// <summary>
    /// The reply script: for each request (server, main, sub) the frames to send back.
    /// Lines: '#' comment (to the line's end); "on login|game|any main sub [type value]..." starts a request, the
    /// optional pairs naming the request's leading fields (a string value one word or quoted); "send main sub" starts a
    /// reply frame of it; "byte|short|int|uint|long|float|string value" adds a field to that frame;
    /// "length n" writes n as the frame's length instead of the real one; "delay n" sends the frame n seconds
    /// after the one before it.
    /// </summary>
    public class ReplyScript
    {
        static readonly string[] s_types = { "byte", "short", "int", "uint", "long", "float", "string" };
        readonly Dictionary<string, List<ReplyRule>> m_replies = new Dictionary<string, List<ReplyRule>>();

        public static ReplyScript Load(string path)
        {
            return Parse(File.ReadAllText(path));
        }

        public static ReplyScript Parse(string text)
        {
            ReplyScript script = new ReplyScript();
            List<ReplyFrame> request = null;
            ReplyFrame frame = null;
            string[] lines = text.Replace("\r", "").Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = StripComment(lines[i]).Trim();
                if (line.Length == 0) continue;
                int space = line.IndexOf(' ');
                string word = space < 0 ? line : line.Substring(0, space);
                string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
                string[] args = rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    if (word == "on")
                    {
                        if (args[0] != "login" && args[0] != "game" && args[0] != "any") throw new FormatException("server must be login, game or any");
                        string key = Key(args[0], int.Parse(args[1]), int.Parse(args[2]));
                        int after = Array.IndexOf(args, "after");
                        List<ReplyField> match = Fields(args, 3, after < 0 ? args.Length : after);
                        string afterKey = after < 0 ? null : int.Parse(args[after + 1]) + " " + int.Parse(args[after + 2]);
                        List<ReplyField> afterFields = after < 0 ? new List<ReplyField>() : Fields(args, after + 3, args.Length);
                        List<ReplyRule> rules;
                        if (!script.m_replies.TryGetValue(key, out rules))
                        {
                            rules = new List<ReplyRule>();
                            script.m_replies[key] = rules;
                        }
                        ReplyRule rule = rules.Find(r => Same(r.Match, match) && r.AfterKey == afterKey && Same(r.After, afterFields));
                        if (rule == null)
                        {
                            rule = new ReplyRule { Match = match, AfterKey = afterKey, After = afterFields };
                            Encode(new ReplyFrame { Fields = match }, v => v); // a value that does not parse fails here
                            Encode(new ReplyFrame { Fields = afterFields }, v => v);
                            rules.Add(rule);
                        }
                        request = rule.Frames;
                        frame = null;
                    }
                    else if (word == "send")
                    {
                        if (request == null) throw new FormatException("send before on");
                        frame = new ReplyFrame { Main = int.Parse(args[0]), Sub = int.Parse(args[1]) };
                        request.Add(frame);
                    }
                    else if (word == "length")
                    {
                        if (frame == null) throw new FormatException("length before send");
                        frame.Length = int.Parse(args[0]);
                    }
                    else if (word == "delay")
                    {
                        if (frame == null) throw new FormatException("delay before send");
                        frame.Delay = int.Parse(args[0]);
                    }
                    else if (Array.IndexOf(s_types, word) >= 0)
                    {
                        if (frame == null) throw new FormatException("field before send");
                        if (word != "string" && args.Length != 1) throw new FormatException("one value expected");
                        frame.Fields.Add(new ReplyField { Type = word, Value = rest });
                    }
                    else
                    {
                        throw new FormatException("unknown word '" + word + "'");
                    }
                }
                catch (Exception e)
                {
                    if (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
                        throw new FormatException("reply script line " + (i + 1) + ": " + e.Message + ": " + line);
                    throw;
                }
            }
            return script;
        }

        /// <summary>'#' at a line's start or after a blank, outside double quotes, starts a comment.</summary>
        static string StripComment(string line)
        {
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '"') quoted = !quoted;
                else if (line[i] == '#' && !quoted && (i == 0 || char.IsWhiteSpace(line[i - 1]))) return line.Substring(0, i);
            }
            return line;
        }

        /// <summary>The type and value pairs of an on line's args from start to end.</summary>
        static List<ReplyField> Fields(string[] args, int start, int end)
        {
            if ((end - start) % 2 != 0) throw new FormatException("a request field is a type and a value");
            List<ReplyField> fields = new List<ReplyField>();
            for (int a = start; a < end; a += 2)
            {
                if (Array.IndexOf(s_types, args[a]) < 0) throw new FormatException("unknown type '" + args[a] + "'");
                fields.Add(new ReplyField { Type = args[a], Value = args[a + 1] });
            }
            return fields;
        }

        static string Key(string server, int main, int sub)
        {
            return server + " " + main + " " + sub;
        }

        static bool Same(List<ReplyField> a, List<ReplyField> b)
        {
            if (a.Count != b.Count) return false;
            for (int i = 0; i < a.Count; i++)
                if (a[i].Type != b[i].Type || a[i].Value != b[i].Value) return false;
            return true;
        }

        /// <summary>
        /// The frames that answer a request to this server with this body (the bytes after the header): of the
        /// requests listed for it whose named fields the body starts with, the one naming the most; none when no
        /// request listed matches. Requests listed for this server come before those listed for any. A request
        /// listed "after" another answers only once the connection has sent that one (sent: its earlier requests,
        /// "main sub" and body), and then before the same request listed without it or after one sent earlier.
        /// </summary>
        public List<ReplyFrame> Replies(string server, int main, int sub, byte[] body, Func<string, string> substitute,
            List<KeyValuePair<string, byte[]>> sent = null)
        {
            foreach (string key in new[] { Key(server, main, sub), Key("any", main, sub) })
            {
                List<ReplyRule> rules;
                if (!m_replies.TryGetValue(key, out rules)) continue;
                ReplyRule best = null;
                int bestAfter = -1;
                foreach (ReplyRule rule in rules)
                {
                    int after = rule.AfterKey == null ? -1 : (sent ?? new List<KeyValuePair<string, byte[]>>()).FindLastIndex(
                        r => r.Key == rule.AfterKey && StartsWith(r.Value, rule.After, substitute));
                    if (rule.AfterKey != null && after < 0) continue;
                    if ((best == null || after > bestAfter || after == bestAfter && rule.Match.Count > best.Match.Count) && StartsWith(body, rule.Match, substitute))
                    {
                        best = rule;
                        bestAfter = after;
                    }
                }
                if (best != null) return best.Frames;
            }
            return new List<ReplyFrame>();
        }

        /// <summary>Whether the body starts with the fields as Cache writes them.</summary>
        static bool StartsWith(byte[] body, List<ReplyField> fields, Func<string, string> substitute)
        {
            if (fields.Count == 0) return true;
            byte[] frame = Encode(new ReplyFrame { Fields = fields }, substitute);
            int length = frame.Length - HEAD_LENGTH;
            if (body.Length < length) return false;
            for (int i = 0; i < length; i++)
                if (body[i] != frame[HEAD_LENGTH + i]) return false;
            return true;
        }

        const int HEAD_LENGTH = 12;

        /// <summary>Writes one frame with Cache's framing: length, main, sub, then the fields.</summary>
        public static byte[] Encode(ReplyFrame frame, Func<string, string> substitute)
        {
            Cache cache = new Cache(1024 * 1024);
            cache.BeginWrite(0, frame.Main, frame.Sub);
            foreach (ReplyField field in frame.Fields)
            {
                string value = substitute(field.Value);
                switch (field.Type)
                {
                    case "byte": cache.WriteByte(byte.Parse(value)); break;
                    case "short": cache.WriteShort(short.Parse(value)); break;
                    case "int": cache.WriteInt(int.Parse(value)); break;
                    case "uint": cache.WriteInt(unchecked((int)uint.Parse(value))); break; // big-endian, as Cache.ReadUInt reads it
                    case "long": cache.WriteLong(long.Parse(value)); break;
                    case "float": cache.WriteFloat(float.Parse(value, CultureInfo.InvariantCulture)); break;
                    case "string":
                        if (value.Length >= 2 && value.StartsWith("\"") && value.EndsWith("\"")) value = value.Substring(1, value.Length - 2);
                        cache.WriteString(value, (short)System.Text.Encoding.UTF8.GetByteCount(value));
                        break;
                }
            }
            int length = frame.Length ?? cache.m_nCount;
            byte[] head = BitConverter.GetBytes(System.Net.IPAddress.HostToNetworkOrder(length));
            Array.Copy(head, 0, cache.m_Buffer, 0, 4);
            byte[] bytes = new byte[cache.m_nCount];
            Array.Copy(cache.m_Buffer, bytes, bytes.Length);
            return bytes;
        }
    }
}
