/*
 * Shows one app package, chosen by the id in the page's query string, and lets the user ask the
 * server to install or update it. On navigation the package is looked up through the shared view
 * model and set as DataContext, which UpdateUI then reads to set the install button. A click reads
 * the button's label back to choose between an install and an update message. It then confirms
 * with the user, sends the message to the app catalog servlet while a progress bar shows, and
 * reports whether the server acknowledged it.
 */
using Framework.Handlers;
using Framework.Messages;
using Framework.Messages.Payload;
using Framework.Constants;
using Microsoft.Phone.Controls;
using VelsaBex.Models;
using VelsaBex.Resources;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace VelsaBex
{
    public partial class AppPage : PhoneApplicationPage
    {
        // Constructor
        public AppPage()
        {
            InitializeComponent();
        }

        protected override async void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            string id = "";

            // Without an id in the query string, DataContext stays unset and the button keeps its
            // XAML state.
            if(this.NavigationContext.QueryString.TryGetValue("id", out id))
            {
                DataContext = await App.ViewModel.FindPackage(id);
                // UpdateUI runs only after FindPackage completes, because it reads the package
                // back from DataContext.
                UpdateUI();
            }
        }

        private void UpdateUI()
        {
            AppPackage package = DataContext as AppPackage;

            // Installed hides and disables the button, while New and Update set its label, which
            // InstallButton_Click later depends on; any other status leaves the button as it was.
            switch(package.Status)
            {
                case AppPackageStatus.Installed:
                    InstallButton.Visibility = Visibility.Collapsed;
                    InstallButton.IsEnabled = false;
                    break;
                case AppPackageStatus.New:
                    InstallButton.Content = VelsaBex.Resources.AppResources.Install;
                    InstallButton.IsEnabled = true;
                    break;
                case AppPackageStatus.Update:
                    InstallButton.Content = VelsaBex.Resources.AppResources.Update;
                    InstallButton.IsEnabled = true;
                    break;
            }
        }

        private void InstallButton_Click(object sender, RoutedEventArgs e)
        {
            AppPackage package = DataContext as AppPackage;
            // The button's visible text doubles as the requested action, so the labels set in
            // UpdateUI decide which message is sent.
            string action = InstallButton.Content.ToString();
            InitiateInstall(package, action);
        }

        private async void InitiateInstall(AppPackage pkg, string action)
        {
            MessageBoxResult result = MessageBox.Show(AppResources.InstallAppQuestion + " " + pkg.Name + "?", AppResources.AppInstallation, MessageBoxButton.OKCancel);

            if (result == MessageBoxResult.OK)
            {
                Message message = null;

                // Any label other than the Install resource, compared case-insensitively, is sent
                // as an update request.
                if(action.Equals(AppResources.Install, StringComparison.OrdinalIgnoreCase))
                {
                    message = new InstallApplicationMessage(pkg.AppId.ToString());
                }
                else
                {
                    message = new UpdateApplicationMessage(pkg.AppId.ToString());
                }
                
                MessageRequest request = await message.MakeMessageRequest();

                // The progress bar covers only the server round trip, not the building of the
                // request.
                ShowProgressBar(true);
                MessageResponse response = await MessageHandler.Instance.SendMessageToServer(request, ServletConstants.AppCatalogServlet);
                ShowProgressBar(false);

                // Success needs a response object that was created and has the status
                // Acknowledged; the button then shows Installing... and is disabled.
                if (!response.IsObjectCreationError && response.Status.Equals("Acknowledged"))
                {
                    MessageBox.Show(AppResources.InstallRequestSent, AppResources.AppInstallation, MessageBoxButton.OK);
                    InstallButton.Content = AppResources.Installing + "...";
                    InstallButton.IsEnabled = false;
                }
                else
                {
                    MessageBox.Show(AppResources.InstallRequestFailed, AppResources.AppInstallation, MessageBoxButton.OK);
                }
            }
        }

        /// <summary>
        /// Keeps the loading bar's IsEnabled and Visibility in step, on or off together.
        /// </summary>
        private void ShowProgressBar(bool isVisible)
        {
            if (isVisible)
            {
                LoadingBar.IsEnabled = true;
                LoadingBar.Visibility = Visibility.Visible;
            }
            else
            {
                LoadingBar.IsEnabled = false;
                LoadingBar.Visibility = Visibility.Collapsed;
            }
        }
    }
}
