/*
 * Drives the page that shows a device's app summary after enrollment. The constructor records the
 * agent version code, builds the refresh and about buttons, and starts background setup without
 * waiting for it. That setup registers three background tasks one after another, subscribes to
 * push-task completion, then runs a command handshake and loads the stored app summary JSON. The
 * summary fills two collections bound to the status and category list boxes. Refresh clicks and
 * push-task completions reload the same stored summary. OnNavigatedTo separately reads the saved
 * login data into Enrollment.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using VelsaBex.Resources;
using VelsaBex.ViewModels;
using VelsaBex.Utilities;
using Newtonsoft.Json;
using Framework.Utilities;
using Framework.Enrollment;
using VelsaBex.Models;
using Framework.AppDebug;
using Framework.Handlers;
using Framework.Constants;
using Windows.ApplicationModel.Background;

namespace VelsaBex
{
    public partial class AppListPage : PhoneApplicationPage
    {
        /// <summary>
        /// Filled from the login data saved in local settings each time the page is navigated to.
        /// </summary>
        public EnrollmentData Enrollment { get; set; }

        /// <summary>
        /// Both collections are cleared and refilled in place on every load. The same instances
        /// stay bound as the list boxes' DataContext.
        /// </summary>
        ObservableCollection<InstallationStatus> appSummary = new ObservableCollection<InstallationStatus>();
        ObservableCollection<AppCategoryList> appCategory = new ObservableCollection<AppCategoryList>();

        // Constructor
        public AppListPage()
        {
            InitializeComponent();
            MakeApplicationBar();
            DataStore.StoreValueInLocalSettings(LocalDataConstants.AgentVersionCode, AgentProperties.AgentVersionCode.ToString());
            // DoPreliminaryTasks is async void, so the constructor returns before the task
            // registrations and the handshake finish.
            DoPreliminaryTasks();
        }

    

        private void MakeApplicationBar()
        {
            var refreshButton = new ApplicationBarIconButton(new Uri("/Assets/refresh.png", UriKind.Relative));
            refreshButton.Text = AppResources.AppBarTextRefresh;
            refreshButton.Click += new EventHandler(refreshButton_Click);

            var aboutButton = new ApplicationBarIconButton(new Uri("/Assets/questionmark.png", UriKind.Relative));
            aboutButton.Text = AppResources.AppBarTextAbout;
            aboutButton.Click += new EventHandler(aboutButton_Click);

            this.ApplicationBar.Buttons.Add(refreshButton);
            this.ApplicationBar.Buttons.Add(aboutButton);
        }


     

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // Coming from enrollment, the pages that led here are left off the back stack.
            while (e.NavigationMode == NavigationMode.New && NavigationService.RemoveBackEntry() != null)
            {
            }
            string loginData = DataStore.GetValueFromLocalSettings(LocalDataConstants.LoginData);
            Enrollment = JsonConvert.DeserializeObject<EnrollmentData>(loginData);

            // This changes only the deserialized object; nothing here writes the new state back to
            // local settings.
            Enrollment.EnrollmentState=EnrollmentState.EnrollmentCompleted;
        }

        /// <summary>
        /// The registrations are awaited in sequence, so each task is registered only after the
        /// previous one completes.
        /// </summary>
        private async void DoPreliminaryTasks()
        {
            //1. First store the agent version number in the Data store.

            //2. Create Push notification & Maintenance tasks.
            //3. Handle Agent Servicing Complete task.

            DataStore.StoreValueInLocalSettings(LocalDataConstants.AgentVersion, AgentProperties.GetCurrentAgentVersion());
            BackgroundTaskInitializer backgroundTaskInitializer = new BackgroundTaskInitializer();
            await backgroundTaskInitializer.InitializeServicingCompleteTask();
            await backgroundTaskInitializer.InitializePushNotificationHandlerTask();
            await backgroundTaskInitializer.InitializeMaintenanceHandlerTask(BackgroundTaskConstants.MaintenanceWaitIntervalMinutes);
            // The handler is attached only after all three registrations have finished.
            backgroundTaskInitializer.PushNotificationTaskCompleted += backgroundTask_PushNotificationTaskCompleted;

            //5. Send idle to server & update UI.
           SendIdleToServerAndUpdateUI();

        }

        void backgroundTask_PushNotificationTaskCompleted(BackgroundTaskRegistration sender, BackgroundTaskCompletedEventArgs args)
        {
            // Background task completion can be reported off the UI thread. BeginInvoke runs
            // UpdateUI on the page's dispatcher, where the list boxes may be touched.
            Dispatcher.BeginInvoke(() =>
            {
                UpdateUI();
            });
           
        }

        /// <summary>
        /// The progress bar stays visible across the handshake. If no summary has been stored yet,
        /// the lists are left as they were.
        /// </summary>
        private async void SendIdleToServerAndUpdateUI()
        {
            AppLogger.Instance.WriteLogData("Sending idle to server on app open...");
            ShowProgressBar(true);
            await CommandHandler.Instance.InitiateCommandHandshake();
            this.DataContext = App.ViewModel;

            if (DataStore.ContainsKey(LocalDataConstants.AppSummary))
            {
                string appSummaryJsonStr = DataStore.GetValueFromLocalSettings(LocalDataConstants.AppSummary);
                LoadAppSummary(appSummaryJsonStr);
            }
            ShowProgressBar(false);
        }

        /// <summary>
        /// The expected JSON shape is
        /// {"AppStatus":{"Installed":"3","YetToInstall":"1"},"AppCategory":[{"CategoryName":"Tools","CategoryAppCount":"2","CategoryKey":"k"}]}.
        /// From that input the lists show "yet to install 1", "installed 3" and one row labelled
        /// from key k with count 2.
        /// </summary>
        private void LoadAppSummary(string appSummaryJsonStr)
        {
            string yetToInstall = String.Empty;
            string installed = String.Empty;
            List<Dictionary<string, string>> categoryCountDict;
            try
            {

                var application = JsonConvert.DeserializeObject<Dictionary<string, object>>(appSummaryJsonStr);
                // A nested object comes back from the first parse as a JObject; ToString turns it
                // back into JSON text, which is parsed again into string pairs.
                string appCount = application["AppStatus"].ToString();
                var appStatus = JsonConvert.DeserializeObject<Dictionary<string, string>>(appCount);
                installed = appStatus["Installed"];
                yetToInstall = appStatus["YetToInstall"];

                string appCategoryCount = application["AppCategory"].ToString();
                categoryCountDict = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(appCategoryCount);
            }
            catch (Exception ex)
            {
                // Malformed JSON or a missing key lands here. Both counts are then blank and the
                // category list shows only its placeholder row, so the page still renders.
                yetToInstall = string.Empty;
                installed = string.Empty;
                categoryCountDict = new List<Dictionary<string, string>>();
                AppLogger.Instance.WriteLogData("Exception caught : " + ex.Message);
            }
            LoadAppInstallationStatus(yetToInstall, installed);
            // Disabling the list boxes keeps these rows display-only and not selectable.
            InstallationStatusListBox.IsEnabled = false;
            this.InstallationStatusListBox.DataContext = this.appSummary;
            LoadAppCategoryList(categoryCountDict);
            CategoryListBox.IsEnabled = false;
            this.CategoryListBox.DataContext = this.appCategory;
        }

        private void LoadAppCategoryList(List<Dictionary<string, string>> categoryCountDict)
        {
            appCategory.Clear();


            // With no categories, a single localized placeholder row with an empty count is shown
            // instead of an empty list.
            if (categoryCountDict.Count == 0)
            {
                appCategory.Add(new AppCategoryList() { Label = LocalizationMap.Instance.GetAppCategoryNameForKey("dc.mdm.NoAppDistributed"), Count = string.Empty });
            }
            else
            {

                foreach (Dictionary<string, string> category in categoryCountDict)
                {
                    // Each entry must have all three keys, because a missing key throws
                    // KeyNotFoundException from the indexer. This runs after LoadAppSummary's try
                    // block has ended.
                    string categoryName = category["CategoryName"];
                    string categoryCount = category["CategoryAppCount"];
                    string categoryKey = category["CategoryKey"];

                    // The label comes from looking up CategoryKey in the localization map, not
                    // from the category name.
                    appCategory.Add(new AppCategoryList() { Label = LocalizationMap.Instance.GetAppCategoryNameForKey(categoryKey), Count = categoryCount });
                }
            }
        }

        private void LoadAppInstallationStatus(string yetToInstallCount, string installedCount)
        {
            // There are always exactly two rows, in this order: yet to install, then installed.
            appSummary.Clear();
            appSummary.Add(new InstallationStatus(AppResources.YetToInstall, yetToInstallCount));
            appSummary.Add(new InstallationStatus(AppResources.Installed, installedCount));
        }

        private void ItemSelected(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0 && e.AddedItems[0] != null)
            {
                var selectedApp = e.AddedItems[0] as AppPackage;
                // The item's Id travels to the app detail page as the id query parameter.
                NavigationService.Navigate(new Uri("/AppPage.xaml?id=" + selectedApp.Id, UriKind.Relative));
                (sender as LongListSelector).SelectedItem = null;
            }
        }
        /// <summary>
        /// Builds the about text as the title, a line break, then "Version : " and the current
        /// agent version.
        /// </summary>
        private void aboutButton_Click(object sender, EventArgs e)
        {
            string messageBoxText = AppResources.ApplicationTitle;
            messageBoxText += Environment.NewLine;
            messageBoxText += AppResources.Version + " : "+ AgentProperties.GetCurrentAgentVersion();
            
            MessageBox.Show(messageBoxText, AppResources.AboutFensaNia, MessageBoxButton.OK);
        }

        private void refreshButton_Click(object sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// This reload uses a new AppPackageViewModel rather than App.ViewModel. It skips the
        /// handshake and the progress bar, and only re-reads the summary already stored.
        /// </summary>
        private void UpdateUI()
        {
            DataContext = new AppPackageViewModel();
            if (DataStore.ContainsKey(LocalDataConstants.AppSummary))
            {
                string appSummaryJsonStr = DataStore.GetValueFromLocalSettings(LocalDataConstants.AppSummary);
                LoadAppSummary(appSummaryJsonStr);
            }
        }

        /// <summary>
        /// IsEnabled and Visibility are toggled together; Collapsed also removes the bar from the
        /// layout.
        /// </summary>
        private void ShowProgressBar(bool isVisible)
        {
            if (isVisible)
            {
                LoadingBar.IsEnabled = true;
                LoadingBar.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                LoadingBar.IsEnabled = false;
                LoadingBar.Visibility = System.Windows.Visibility.Collapsed;
            }
        }


    }
}
