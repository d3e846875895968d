using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Assets.Script.Lib.Log
{
    /// <summary>
    /// The log file under Application.persistentDataPath. Lines wait in a list and are appended to
    /// the file a batch at a time; after StopWriteFile they only collect, and WriteLastInList writes
    /// what is left.
    /// </summary>
    public class LoggerView
    {
        private const int BATCH = 20;

        private static LoggerView instance = new LoggerView();

        private List<string> m_list = new List<string>();

        private bool m_isStopWrite = false;

        public static LoggerView GetInstance()
        {
            return instance;
        }

        private string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "log.txt"); }
        }

        public void Add(string line)
        {
            lock (m_list)
            {
                m_list.Add(line);
                if (!m_isStopWrite && m_list.Count >= BATCH)
                    Flush();
            }
        }

        /// <summary>
        /// Starts a new log: removes the file of the last run.
        /// </summary>
        public void DeleteFile()
        {
            lock (m_list)
            {
                File.Delete(FilePath);
            }
        }

        public void StopWriteFile()
        {
            lock (m_list)
            {
                m_isStopWrite = true;
            }
        }

        public void WriteLastInList()
        {
            lock (m_list)
            {
                Flush();
            }
        }

        private void Flush()
        {
            if (m_list.Count == 0)
                return;
            File.AppendAllText(FilePath, string.Join("\n", m_list.ToArray()) + "\n");
            m_list.Clear();
        }
    }
}
