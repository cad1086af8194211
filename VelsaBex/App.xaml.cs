using Framework.AppDebug;
using Framework.Constants;
using Framework.Enrollment;
using Framework.Messages.Payload;
using Framework.Utilities;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Navigation;

namespace VelsaBex
{
    public partial class App : Application
    {
        private static VelsaBex.ViewModels.AppPackageViewModel viewModel = null;

        /// <summary>
        /// A static ViewModel used by the views to bind against.
        /// </summary>
        /// <returns>The AppPackageViewModel object.</returns>
        public static VelsaBex.ViewModels.AppPackageViewModel ViewModel
        {
            get
            {
                // Delay creation of the view model until necessary
                if (viewModel == null)
                {
                    viewModel = new VelsaBex.ViewModels.AppPackageViewModel();
                }
                return viewModel;
            }
        }

        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public static PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// Constructor for the Application object.
        /// </summary>
        public App()
        {
            // Global handler for uncaught exceptions.
            UnhandledException += Application_UnhandledException;

            // Standard Silverlight initialization
            InitializeComponent();

            System.Threading.Thread.Sleep(2000);
            // Phone-specific initialization
            InitializePhoneApplication();

            // Language display initialization
            InitializeLanguage();

            // Show graphics profiling information while debugging.
            if (Debugger.IsAttached)
            {
                // Display the current frame rate counters.
                Application.Current.Host.Settings.EnableFrameRateCounter = true;

                // Prevent the screen from turning off while under the debugger by disabling
                // the application's idle detection.
                // Caution:- Use this under debug mode only. Application that disables user idle detection will continue to run
                // and consume battery power when the user is not using the phone.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        // Code to execute when the application is launching (eg, from Start)
        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            CheckForWipeAndLaunchApp();
        }

        private async void CheckForWipeAndLaunchApp()
        {
            await DataStore.WipeDataIfKeySet();

            // Frame has not been initialised. So navigating to a different Uri will throw Exception
            // Hence the CustomUriMapper has to set on the Frame during instantiation.
            RootFrame.UriMapper = new CustomUriMapper();
        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            if (e.IsApplicationInstancePreserved == false)
            {
                CheckForWipeAndLaunchApp();
            }
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                AppLogger.Instance.WriteLogData("Unhandled Exception : " + e.ExceptionObject.Message);
                AppLogger.Instance.WriteLogData("Stack Trace : " + e.ExceptionObject.StackTrace);

                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }
        }

        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Handle reset requests for clearing the backstack
            RootFrame.Navigated += CheckForResetNavigation;

            // Ensure we don't initialize again
            phoneApplicationInitialized = true;

            UpdateAppLanguage();
        }

        public static void UpdateAppLanguage()
        {
            AppLogger.Instance.WriteLogData("Updating app language...");
            bool isLanguagePackEnabled = true;
            if (DataStore.ContainsKey(LocalDataConstants.IsLanguagePackEnabled))
            {
                isLanguagePackEnabled = bool.Parse(DataStore.GetValueFromLocalSettings(LocalDataConstants.IsLanguagePackEnabled));
                if (!isLanguagePackEnabled)
                {
                    // If the culture is set by the phone's language pack,
                    // change it to English while displaying the UI
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                    Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                }
            }
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        private void CheckForResetNavigation(object sender, NavigationEventArgs e)
        {
            // If the app has received a 'reset' navigation, then we need to check
            // on the next navigation to see if the page stack should be reset
            if (e.NavigationMode == NavigationMode.Reset)
                RootFrame.Navigated += ClearBackStackAfterReset;
        }

        private void ClearBackStackAfterReset(object sender, NavigationEventArgs e)
        {
            // Unregister the event so it doesn't get called again
            RootFrame.Navigated -= ClearBackStackAfterReset;

            // Only clear the stack for 'new' (forward) and 'refresh' navigations
            if (e.NavigationMode != NavigationMode.New && e.NavigationMode != NavigationMode.Refresh)
                return;

            // For UI consistency, clear the entire page stack
            while (RootFrame.RemoveBackEntry() != null)
            {
                // do nothing
            }
        }

        #endregion

        // Initialize the app's font and flow direction as defined in its localized resource strings.
        //
        // To ensure that the font of your application is aligned with its supported languages and that the
        // FlowDirection for each of those languages follows its traditional direction, ResourceLanguage
        // and ResourceFlowDirection should be initialized in each resx file to match these values with that
        // file's culture. For example:
        //
        // AppResources.es-ES.resx
        //    ResourceLanguage's value should be "es-ES"
        //    ResourceFlowDirection's value should be "LeftToRight"
        //
        // AppResources.ar-SA.resx
        //     ResourceLanguage's value should be "ar-SA"
        //     ResourceFlowDirection's value should be "RightToLeft"
        //
        // For more info on localizing Windows Phone apps see http://go.microsoft.com/fwlink/?LinkId=262072.
        //
        private void InitializeLanguage()
        {
            try
            {
                // Set the font to match the display language defined by the
                // ResourceLanguage resource string for each supported language.
                //
                // Fall back to the font of the neutral language if the Display
                // language of the phone is not supported.
                //
                // If a compiler error is hit then ResourceLanguage is missing from
                // the resource file.
                RootFrame.Language = XmlLanguage.GetLanguage(VelsaBex.Resources.AppResources.ResourceLanguage);

                // Set the FlowDirection of all elements under the root frame based
                // on the ResourceFlowDirection resource string for each
                // supported language.
                //
                // If a compiler error is hit then ResourceFlowDirection is missing from
                // the resource file.
                FlowDirection flow = (FlowDirection)Enum.Parse(typeof(FlowDirection), VelsaBex.Resources.AppResources.ResourceFlowDirection);
                RootFrame.FlowDirection = flow;
            }
            catch
            {
                // If an exception is caught here it is most likely due to either
                // ResourceLangauge not being correctly set to a supported language
                // code or ResourceFlowDirection is set to a value other than LeftToRight
                // or RightToLeft.

                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }

                throw;
            }
        }

        public class CustomUriMapper : UriMapperBase
        {
            public override Uri MapUri(Uri uri)
            {
                if (uri.OriginalString == "/EntryPage.xaml")
                {
                    if (DataStore.ContainsKey(LocalDataConstants.LoginData))
                    {
                        uri = GetUri(uri);
                    }
                    else
                    {
                        uri = GetLegacyUpdateUri(uri);
                    }
                }

                return uri;
            }

            private Uri GetUri(Uri uri)
            {
                if (DataStore.ContainsKey(LocalDataConstants.LoginData))
                {
                    string loginData = DataStore.GetValueFromLocalSettings(LocalDataConstants.LoginData);
                    EnrollmentData enrollData = JsonConvert.DeserializeObject<EnrollmentData>(loginData);
                    AppLogger.Instance.WriteLogData("Current EnrollmentState : " + enrollData.EnrollmentState);
                    switch (enrollData.EnrollmentState)
                    {
                        case EnrollmentState.BLANK:
                        case EnrollmentState.URL_OBTAINED:
                        case EnrollmentState.IDENTITY_AUTHENTICATION_COMPLETE:
                            uri = new Uri("/DiscoverPage.xaml", UriKind.Relative);
                            break;
                        case EnrollmentState.DEVICE_ENROLLMENT_COMPLETE:
                            uri = new Uri("/EnrollPage.xaml", UriKind.Relative);
                            break;
                        case EnrollmentState.CERTIFICATE_OBTAINED:
                            uri = new Uri("/AppsListPage.xaml", UriKind.Relative);
                            break;
                        default:
                            uri = new Uri("/DiscoverPage.xaml", UriKind.Relative);
                            break;
                    }
                }
                else
                {
                    uri = new Uri("/DiscoverPage.xaml", UriKind.Relative);
                }

                AppLogger.Instance.WriteLogData("Uri returned : " + uri);
                return uri;
            }

            private Uri GetLegacyUpdateUri(Uri uri)
            {
                Task<string> tResult = Task.Run(() => DataStore.ReadValueFromLocalFileAsync(LocalDataConstants.LegacyDataFile));
                tResult.Wait();

                string fileContent = tResult.Result;

                if (!fileContent.Equals(string.Empty))
                {
                    try
                    {
                        Dictionary<string, string> dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(fileContent);
                        EnrollmentData enrollData = new EnrollmentData();
                        enrollData.ServerUrl = dict["ServerUrl"];
                        enrollData.Udid = dict["DeviceID"];
                        if (DataStore.ContainsKey(LocalDataConstants.IsLanguagePackEnabled))
                        {
                            enrollData.IsLanguagePackEnabled =  bool.Parse(DataStore.GetValueFromLocalSettings(LocalDataConstants.IsLanguagePackEnabled));
                        }
                        else
                        {
                            enrollData.IsLanguagePackEnabled = false;
                        }

                        enrollData.EnrollmentState = EnrollmentState.CERTIFICATE_OBTAINED;
                        enrollData.StoreLoginData();

                        enrollData.PopulateFrequentKeys();

                        uri = new Uri("/AppsListPage.xaml", UriKind.Relative);
                    }
                    catch(Exception ex)
                    {
                        AppLogger.Instance.WriteLogData("Exception caught : " + ex.Message);
                        AppLogger.Instance.WriteLogData("Stack Trace : " + ex.StackTrace);

                        uri = new Uri("/DiscoverPage.xaml", UriKind.Relative);
                    }
                }
                else
                {
                    uri = GetUri(uri);
                }

                return uri;
            }
        }
    }
}
