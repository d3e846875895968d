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

    /// <summary>One reply frame: main and sub command, the fields in order, an optional length.</summary>
    public class ReplyFrame
    {
        public int Main;
        public int Sub;
        public int? Length;
        public List<ReplyField> Fields = new List<ReplyField>();
    }

    /// <summary>
    /// The reply script: for each request (server, main, sub) the frames to send back.
    /// Lines: '#' comment (to the line's end); "on login|game|any main sub" starts a request; "send main sub" starts a
    /// reply frame of it; "byte|short|int|uint|long|float|string value" adds a field to that frame;
    /// "length n" writes n as the frame's length instead of the real one.
    /// </summary>
    public class ReplyScript
    {
        static readonly string[] s_types = { "byte", "short", "int", "uint", "long", "float", "string" };
        readonly Dictionary<string, List<ReplyFrame>> m_replies = new Dictionary<string, List<ReplyFrame>>();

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
                        if (!script.m_replies.TryGetValue(key, out request))
                        {
                            request = new List<ReplyFrame>();
                            script.m_replies[key] = request;
                        }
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

        static string Key(string server, int main, int sub)
        {
            return server + " " + main + " " + sub;
        }

        /// <summary>The frames that answer a request to this server; none when the script has none.</summary>
        public List<ReplyFrame> Replies(string server, int main, int sub)
        {
            List<ReplyFrame> frames;
            if (m_replies.TryGetValue(Key(server, main, sub), out frames)) return frames;
            if (m_replies.TryGetValue(Key("any", main, sub), out frames)) return frames;
            return new List<ReplyFrame>();
        }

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
