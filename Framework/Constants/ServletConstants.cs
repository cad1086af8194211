namespace Framework.Constants
{
    /// <summary>
    /// Static Class	defining the servlets used in the application
    /// for making WebServiceCall
    /// </summary>
    public sealed class ServletConstants
    {
        private ServletConstants()
        {
        }

        /// <summary>
        /// Native App Servlet
        /// Combines Device Registration Servlet & Command Servlet together
        /// The appplication uses the following to fetch commands
        /// Command Servlet : http://{0}:{1}/mdm/wpnativeappserver?REQUEST_TYPE=CheckIn&UDID={2}
        /// 
        /// Use the following URL& Parameter during Agent registration Phase 1 & Phase 2
        /// 
        /// NativeAppServlet - http://{0}:{1}/mdm/wpnativeappserver
        /// 
        /// Use the following command during the agent registration Phase 3 of the enrollment
        /// NativeAppServlet - http://{0}:{1}/mdm/nativeappserver?requestType=RegistrationStatusUpdate&UDID={2}&RegistrationStatus={3}&RegistrationType=DEDICATED
        /// </summary>
        public const string NativeAppServlet = "/mdm/wpnativeappserver";
        public const string AppCatalogServlet = "/mdm/acs";

        /// <summary>
        /// Device Registration Servlet
        /// The application uses the following URL & Parameters during Enrollment Phase 1 and Phase 2
        /// These queries are handled by the server. The URL remains the same for anareoid based clients.
        /// </summary>
        public const string DeviceRegistrationServlet = "/mdm/wp/drs";

    }

    
}
