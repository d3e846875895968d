/*
 * Each Logger tags a message with its type's name and applies string.Format when arguments are
 * given. It sends the text to the Unity console at the matching level, then hands a timestamped
 * line to the shared LoggerView, which batches lines into the log file.
 */
using System;

namespace Assets.Script.Lib.Log
{
    /// <summary>
    /// Logs through UnityEngine.Debug with the owning type's name, and keeps each line for the log
    /// file of LoggerView.
    /// </summary>
    public class Logger
    {
        private string m_strName;

        public Logger(Type type)
        {
            m_strName = type.Name;
        }

        public void Debug(string message, params object[] args)
        {
            Write("DEBUG", Format(m_strName, message, args));
        }

        public void Warn(string message, params object[] args)
        {
            Write("WARN", Format(m_strName, message, args));
        }

        public void Error(string message, params object[] args)
        {
            Write("ERROR", Format(m_strName, message, args));
        }

        /// <summary>
        /// Logging without an owning type.
        /// </summary>
        public static void Log(string message, params object[] args)
        {
            Write("DEBUG", Format(null, message, args));
        }

        private static string Format(string name, string message, object[] args)
        {
            // With no arguments the message is used as is, so braces need no escaping; with
            // arguments an unmatched brace throws FormatException.
            if (args != null && args.Length > 0)
                message = string.Format(message, args);
            // The static Log passes a null name and gets no prefix; e.g. name "Foo", message
            // "x={0}", argument 3 gives "[Foo] x=3".
            return name == null ? message : "[" + name + "] " + message;
        }

        private static void Write(string level, string text)
        {
            if (level == "WARN")
                UnityEngine.Debug.LogWarning(text);
            else if (level == "ERROR")
                UnityEngine.Debug.LogError(text);
            else
                UnityEngine.Debug.Log(text);
            // Any level other than WARN or ERROR goes to Debug.Log, but the level word is still
            // written into the file line.
            LoggerView.GetInstance().Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + " " + text);
        }
    }
}
