using System;
using System.Diagnostics;

namespace Framework.AppDebug
{
    /// <summary>
    /// A Singleton class that writes the app's log lines, each with its time, to the debug output.
    /// </summary>
    public class AppLogger
    {
        #region Properties

        /// <summary>
        /// Returns the instance of the logger object
        /// </summary>
        public static AppLogger Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AppLogger();
                }

                return instance;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes a time-stamped line to the debug output
        /// </summary>
        /// <param name="logData">The message to log</param>
        public void WriteLogData(string logData)
        {
            Debug.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " : " + logData);
        }

        #endregion

        #region Fields

        private static AppLogger instance; // The singleton AppLogger instance

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the AppLogger class. Private since only this single instance of this class must exist.
        /// </summary>
        private AppLogger()
        {
        }

        #endregion
    }
}
