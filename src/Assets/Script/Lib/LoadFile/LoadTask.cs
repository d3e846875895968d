/*
 * Reads task templates out of a CSV byte asset into a dictionary keyed by id, using a background
 * thread. LoadConfigurationFile spawns Run to parse and insert the rows, and getTaskDic returns
 * that dictionary directly.
 */
using System.Collections.Generic;
using System.Threading;
using Assets.Script.Lib.Log;

namespace Assets.Script.Lib.LoadFile
{
    public class LoadTask : LoadFile
    {
        private Logger log = LoggerFactory.GetInstance().GetLogger(typeof(LoadTask));

        private Thread m_Thread = null;

        private Dictionary<int, BaseTaskTemplate> task = new Dictionary<int, BaseTaskTemplate>();

        private byte[] asset;

        public LoadTask(byte[] asset)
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

            BaseTaskTemplate[] taskArray = CsvImporter.Parser<BaseTaskTemplate>(asset);
            foreach (BaseTaskTemplate _task in taskArray)
            {
                // If an id repeats, the earlier task is kept and the later one is logged.
                if (!task.ContainsKey(_task.m_nId))
                {
                    task.Add(_task.m_nId, _task);
                }
                else
                {
                    log.Error("_task m_nId is error:" + _task.m_nId);
                }
            }

            // Assumes task id 100008 was loaded.
            log.Debug("task:" + task[100008].m_strTaskname);
        }

        /// <summary>
        /// Returns the instance being filled by Run, which may still be running.
        /// </summary>
        public Dictionary<int, BaseTaskTemplate> getTaskDic()
        {
            return task;
        }
    }
}
