using Framework.Enrollment;
using Framework.Messages.Payload;
using System.Threading.Tasks;

namespace Framework.Messages
{
    /// <summary>
    /// A message object that is sent to the server when an app registration to MDM server is done by the app.
    /// </summary>
    public class AppRegistrationCompleteMessage : Message
    {
        #region Properties

        public string EnrollmentRequestId { get; set; }
        public string RegistrationType { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Method to construct a MessageRequest object in form of list of name-value pairs so request can be sent to the server.
        /// </summary>
        /// <returns></returns>
        public override async Task<MessageRequest> MakeMessageRequest()
        {
            MessageRequest result = new MessageRequest();

            // Version and request type are fixed. The server identifies this message as
            // "MdmClientDetails", not by the class name.
            result.MessageVersion = "2.0";
            result.MessageRequestType = "MdmClientDetails";

            // The wire keys differ from the property names; the ID key ends in upper-case "ID".
            // Null values are handed to AddMessageRequestItem unchanged.
            result.AddMessageRequestItem("RegistrationType", RegistrationType);
            result.AddMessageRequestItem("EnrollmentRequestID", EnrollmentRequestId);

            return result;
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Constructs the AppRegistrationComplete message object.
        /// </summary>
        /// <param name="enrollmentData">Enrollment data object that contains the values necessary to construct the AppRegistration message</param>
        public AppRegistrationCompleteMessage(EnrollmentData enrollmentData) : base()
        {
            // Values are copied once here, so later changes to enrollmentData are not reflected. A
            // null enrollmentData throws NullReferenceException.
            EnrollmentRequestId = enrollmentData.EnrollmentRequestId;
            RegistrationType = enrollmentData.RegistrationType;
        }
        #endregion
    }
}
