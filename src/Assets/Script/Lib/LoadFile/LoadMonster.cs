/*
 * Builds an id-to-monster-template table from a CSV byte asset, parsing on its own thread.
 * LoadConfigurationFile launches Run, which writes into the dictionary field that getMonsterDic
 * returns by reference. Nothing here tells the caller when loading is done.
 */
using System.Collections.Generic;
using System.Threading;
using Assets.Script.Lib.Log;

namespace Assets.Script.Lib.LoadFile
{
    public class LoadMonster : LoadFile
    {
        private Logger log = LoggerFactory.GetInstance().GetLogger(typeof(LoadMonster));

        private Thread m_Thread = null;

        private Dictionary<int, BaseMonsterTemplate> monster = new Dictionary<int, BaseMonsterTemplate>();

        private byte[] asset;

        public LoadMonster(byte[] asset)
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

            BaseMonsterTemplate[] monsterArray = CsvImporter.Parser<BaseMonsterTemplate>(asset);
            foreach (BaseMonsterTemplate _monster in monsterArray)
            {
                // For duplicate ids the earliest row stays in the table and later ones are logged
                // as errors.
                if (!monster.ContainsKey(_monster.m_nId))
                {
                    monster.Add(_monster.m_nId, _monster);
                }
                else
                {
                    log.Error("_monster m_nId is error:" + _monster.m_nId);
                }
            }

            // Expects monster id 1050131 to exist after parsing.
            log.Debug("monster:" + monster[1050131].m_strName);
        }

        /// <summary>
        /// Gives out the same instance Run writes into, not a copy.
        /// </summary>
        public Dictionary<int, BaseMonsterTemplate> getMonsterDic()
        {
            return monster;
        }
    }
}
