/*
 * Turns a CSV byte asset into a lookup table of buff templates keyed by id, filled on a background
 * thread. The constructor stores the bytes and LoadConfigurationFile starts a worker that parses
 * them into the shared dictionary. getBuffDic hands out that same dictionary.
 */
using System.Collections.Generic;
using System.Threading;
using Assets.Script.Lib.Log;

namespace Assets.Script.Lib.LoadFile
{
    public class LoadBuff : LoadFile
    {
        private Logger log = LoggerFactory.GetInstance().GetLogger(typeof(LoadBuff));

        private Thread m_Thread = null;

        private Dictionary<int, BaseBuffTemplate> buff = new Dictionary<int, BaseBuffTemplate>();

        private byte[] asset;

        public LoadBuff(byte[] asset)
        {
            this.asset = asset;
        }

        public void LoadConfigurationFile()
        {
            m_Thread = new Thread(Run);
            m_Thread.Start();
        }

        private void Run()
        {
            Thread.Sleep(10);

            // Ids are unique here: the first row with an id is kept and each later duplicate is
            // only logged.
            BaseBuffTemplate[] buffArray = CsvImporter.Parser<BaseBuffTemplate>(asset);
            foreach (BaseBuffTemplate _buff in buffArray)
            {
                if (!buff.ContainsKey(_buff.m_nId))
                {
                    buff.Add(_buff.m_nId, _buff);
                }
                else
                {
                    log.Error("_buff m_nId is error:" + _buff.m_nId);
                }
            }

            // This lookup needs id 100103 in the parsed table.
            log.Debug("buff:" + buff[100103].m_strIcon);
        }

        /// <summary>
        /// Returns the live dictionary, so callers only see every row once Run has finished.
        /// </summary>
        public Dictionary<int, BaseBuffTemplate> getBuffDic()
        {
            return buff;
        }
         
    }
}
