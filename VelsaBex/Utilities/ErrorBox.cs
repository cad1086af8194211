namespace VelsaBex.Utilities
{
    using System.Windows;

    public class ErrorBox
    {
        #region Declarations

        /// <summary>
        /// The _instance.
        /// </summary>
        private static ErrorBox instance;
        #endregion 

        #region Constructors and Destructors

        /// <summary>
        ///   Prevents a default instance of the <see cref="ErrorBox" /> class from being created.
        /// </summary>
        private ErrorBox()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        ///   Gets Instance.
        /// </summary>
        public static ErrorBox Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ErrorBox();
                }

                return instance;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///   The show error message for key.
        /// </summary>
        /// <param name="key"> The key.</param>
        /// <param name="buttonOption"> The button option.</param>
        /// <returns> Result of message box ie. OK or Button pressed</returns>
        public MessageBoxResult ShowErrorMessageForKey(string key, MessageBoxButton buttonOption = MessageBoxButton.OK)
        {
            string message = LocalizationMap.Instance.GetErrorMessageForKey(key);
            string caption = LocalizationMap.Instance.GetErrorCaptionForKey(key);
            return MessageBox.Show(message, caption, buttonOption);
        }

        #endregion
    }
}
