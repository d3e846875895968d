/*
 * Parses a CSV byte asset of partner templates into a dictionary keyed by id, with the work done
 * on a separate thread. Construction only keeps the bytes; LoadConfigurationFile starts the
 * thread, and getPartnerDic exposes the dictionary that thread fills.
 */
using System.Collections.Generic;
using System.Threading;
using Assets.Script.Lib.Log;

namespace Assets.Script.Lib.LoadFile
{
    public class LoadPartner : LoadFile
    {
        private Logger log = LoggerFactory.GetInstance().GetLogger(typeof(LoadPartner));

        private Thread m_Thread = null;

        /// <summary>
        /// Written only by the worker thread in Run.
        /// </summary>
        private Dictionary<int, BasePartnerTemplate> partner = new Dictionary<int, BasePartnerTemplate>();

        private byte[] asset;

        public LoadPartner(byte[] asset)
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

            BasePartnerTemplate[] partnerArray = CsvImporter.Parser<BasePartnerTemplate>(asset);
            foreach (BasePartnerTemplate _partner in partnerArray)
            {
                // A repeated id keeps the first template and logs the repeat rather than throwing
                // from Add.
                if (!partner.ContainsKey(_partner.m_nId))
                {
                    partner.Add(_partner.m_nId, _partner);
                }
                else
                {
                    log.Error("_partner m_nId is error:" + _partner.m_nId);
                }
            }

            // Relies on partner id 1070021 being present.
            log.Debug("partner:" + partner[1070021].m_strName);
        }

        /// <summary>
        /// Contents depend on whether the worker has completed.
        /// </summary>
        public Dictionary<int, BasePartnerTemplate> getPartnerDic()
        {
            return partner;
        }
    }
}
