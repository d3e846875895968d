/*
 * Loads skill templates from CSV bytes into an id-keyed dictionary on a worker thread. The bytes
 * passed to the constructor are parsed only after LoadConfigurationFile starts Run. The filled
 * dictionary is shared with callers through getSkillDic.
 */
using System.Collections.Generic;
using System.Threading;
using Assets.Script.Lib.Log;

namespace Assets.Script.Lib.LoadFile
{
    public class LoadSkill : LoadFile
    {
        private Logger log = LoggerFactory.GetInstance().GetLogger(typeof(LoadSkill));

        private Thread m_Thread = null;

        private Dictionary<int, BaseSkillTemplate> skill = new Dictionary<int, BaseSkillTemplate>();

        private byte[] asset;

        public LoadSkill(byte[] asset)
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

            BaseSkillTemplate[] skillArray = CsvImporter.Parser<BaseSkillTemplate>(asset);
            foreach (BaseSkillTemplate _skill in skillArray)
            {
                // The first skill seen for an id wins, and any duplicate is logged instead of
                // replacing it.
                if (!skill.ContainsKey(_skill.m_nId))
                {
                    skill.Add(_skill.m_nId, _skill);
                }
                else
                {
                    log.Error("_skill m_nId is error:" + _skill.m_nId);
                }
            }

            // This line needs skill id 10100501 to be present in the table.
            log.Debug("skillName:" + skill[10100501].m_strName);
        }

        /// <summary>
        /// Same object that Run fills, so read it once loading has ended.
        /// </summary>
        public Dictionary<int, BaseSkillTemplate> getSkillDic()
        {
            return skill;
        }
    }
}
