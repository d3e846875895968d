/*
 * One process-wide factory caches a Logger per Type, so every GetLogger call for the same type
 * returns the same instance.
 */
using System;
using System.Collections.Generic;

namespace Assets.Script.Lib.Log
{
    /// <summary>
    /// Hands out one Logger per type.
    /// </summary>
    public class LoggerFactory
    {
        private static LoggerFactory instance = new LoggerFactory();

        private Dictionary<Type, Logger> m_Loggers = new Dictionary<Type, Logger>();

        public static LoggerFactory GetInstance()
        {
            return instance;
        }

        public Logger GetLogger(Type type)
        {
            // The lock lets several threads share the dictionary; without it, two callers could
            // both miss the lookup and the second Add would throw.
            lock (m_Loggers)
            {
                Logger logger;
                if (!m_Loggers.TryGetValue(type, out logger))
                {
                    logger = new Logger(type);
                    m_Loggers.Add(type, logger);
                }
                return logger;
            }
        }
    }
}
