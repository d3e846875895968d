// Stands in for the game's login server and game server: listens on 127.0.0.1 on a login port and a
// game port, reads each request frame with Cache's framing, logs it and answers it with the frames
// the reply script lists for it. It knows nothing of the game beyond the script.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServerStandIn
{
    public class ReplyServer
    {
        const int HEAD_LENGTH = 12;
        const int MAX_FRAME = 1024 * 1024;

        readonly ReplyScript m_script;
        readonly TcpListener m_login;
        readonly TcpListener m_game;
        readonly List<TcpClient> m_clients = new List<TcpClient>();
        volatile bool m_running;

        /// <summary>Port 0 takes a free port; LoginPort and GamePort tell which after Start.</summary>
        public ReplyServer(int loginPort, int gamePort, ReplyScript script)
        {
            m_script = script;
            m_login = new TcpListener(IPAddress.Loopback, loginPort);
            m_game = new TcpListener(IPAddress.Loopback, gamePort);
        }

        public int LoginPort { get { return ((IPEndPoint)m_login.LocalEndpoint).Port; } }
        public int GamePort { get { return ((IPEndPoint)m_game.LocalEndpoint).Port; } }

        public void Start()
        {
            m_running = true;
            m_login.Start();
            m_game.Start();
            StartThread(() => Accept(m_login, "login"));
            StartThread(() => Accept(m_game, "game"));
            Log("listening on 127.0.0.1: login port " + LoginPort + ", game port " + GamePort);
        }

        public void Stop()
        {
            m_running = false;
            m_login.Stop();
            m_game.Stop();
            lock (m_clients)
            {
                foreach (TcpClient client in m_clients) client.Close();
                m_clients.Clear();
            }
        }

        static void StartThread(ThreadStart run)
        {
            Thread thread = new Thread(run);
            thread.IsBackground = true;
            thread.Start();
        }

        static void Log(string text)
        {
            Console.WriteLine("[GameServer] " + text);
        }

        void Accept(TcpListener listener, string server)
        {
            while (m_running)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                lock (m_clients) m_clients.Add(client);
                Log(server + ": client connected");
                StartThread(() => Serve(client, server));
            }
        }

        void Serve(TcpClient client, string server)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                byte[] head = new byte[4];
                List<KeyValuePair<string, byte[]>> sent = new List<KeyValuePair<string, byte[]>>();
                while (m_running && ReadFully(stream, head, 0, 4))
                {
                    int length = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(head, 0));
                    if (length < HEAD_LENGTH || length > MAX_FRAME)
                    {
                        Log(server + ": bad frame length " + length + ", closing");
                        break;
                    }
                    Cache cache = new Cache(length);
                    Array.Copy(head, cache.m_Buffer, 4);
                    if (!ReadFully(stream, cache.m_Buffer, 4, length - 4)) break;
                    cache.m_nCount = length;

                    int main, sub, len;
                    cache.BeginRead(out main, out sub, out len);
                    byte[] body = new byte[length - HEAD_LENGTH];
                    Array.Copy(cache.m_Buffer, HEAD_LENGTH, body, 0, body.Length);
                    List<ReplyFrame> replies = m_script.Replies(server, main, sub, body, Substitute, sent);
                    sent.Add(new KeyValuePair<string, byte[]>(main + " " + sub, body));
                    Log(server + ": request main " + main + " sub " + sub + " length " + len + ", " + replies.Count + " reply frame(s)");
                    // The frames from the first delayed one on go out later, while the next requests are answered.
                    int later = replies.FindIndex(f => f.Delay > 0);
                    Send(stream, server, later < 0 ? replies : replies.GetRange(0, later));
                    if (later >= 0) StartThread(() => Send(stream, server, replies.GetRange(later, replies.Count - later)));
                }
            }
            catch (Exception e)
            {
                if (m_running) Log(server + ": " + e.Message);
            }
            client.Close();
            Log(server + ": client closed");
        }

        void Send(NetworkStream stream, string server, List<ReplyFrame> frames)
        {
            try
            {
                foreach (ReplyFrame frame in frames)
                {
                    if (frame.Delay > 0) Thread.Sleep(frame.Delay * 1000);
                    byte[] bytes = ReplyScript.Encode(frame, Substitute);
                    lock (stream) stream.Write(bytes, 0, bytes.Length);
                    Log(server + ": reply main " + frame.Main + " sub " + frame.Sub + " length " + bytes.Length);
                }
            }
            catch (Exception e)
            {
                if (m_running) Log(server + ": " + e.Message);
            }
        }

        string Substitute(string value)
        {
            return value.Replace("{gameport}", GamePort.ToString()).Replace("{loginport}", LoginPort.ToString());
        }

        static bool ReadFully(Stream stream, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int n = stream.Read(buffer, offset, count);
                if (n <= 0) return false;
                offset += n;
                count -= n;
            }
            return true;
        }
    }
}
