/*
 * Wraps the app's local settings container and its local folder. The settings methods are
 * synchronous and keyed by string: values are written as strings, read back through ToString, and
 * come back as null when absent. The file methods are async; they log exceptions and swallow them,
 * returning an empty string or false instead. WipeDataIfKeySet reads the wipe flag from settings
 * and clears all app data when the flag is true.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Storage;
using Framework.Constants;

namespace Framework.Utilities
{
	public sealed class DataStore
	{
		private DataStore ()
		{
		}
		/// <summary>
		/// Returns null for a missing key, so callers must check before dereferencing; a stored
		/// non-string value comes back as its ToString text.
		/// </summary>
		public static string GetValueFromLocalSettings (string key)
		{
			ApplicationDataContainer appDataContainer = ApplicationData.Current.LocalSettings;
			if (appDataContainer.Values.ContainsKey (key)) {
				return appDataContainer.Values [key].ToString ();
			}
			return null;
		}
		public static void StoreValueInLocalSettings (string key, string value)
		{
			string logData = "";
			// This check only picks the wording of the log line; the indexer assignment below adds
			// or overwrites either way.
			if (ContainsKey (key)) {
				logData += "Updating local setting key : " + key + " with value : " + value;
			} else {
				logData += "Adding local setting key : " + key + " with value : " + value;
			}


			AppDebug.AppLogger.Instance.WriteLogData (logData);
			ApplicationDataContainer appSettingsContainer = ApplicationData.Current.LocalSettings;
			appSettingsContainer.Values [key] = value;
		}
		public static bool ContainsKey (string key)
		{
			ApplicationDataContainer appDataContainer = ApplicationData.Current.LocalSettings;
			if (appDataContainer.Values.ContainsKey (key)) {
				return true;
			} 
			return false;
		}
		/// <summary>
		/// GetFileAsync throws when the file is missing, and that exception is caught. A missing
		/// file, a read failure and an empty file therefore all yield string.Empty.
		/// </summary>
		public static async Task<String> ReadValueFromLocalFileAsync (string fileName)
		{
			StorageFolder folder = ApplicationData.Current.LocalFolder;
			try {
				var storageFile = await folder.GetFileAsync (fileName);
				if (storageFile != null) {
					var textValue = await FileIO.ReadTextAsync (storageFile);

					return textValue;
				}

			} catch (Exception e) {
				AppDebug.AppLogger.Instance.WriteLogData ("Exception caught : " + e.Message);
				AppDebug.AppLogger.Instance.WriteLogData ("Stack Trace : " + e.StackTrace);
			}
			return string.Empty;
		}
		public static async Task StoreValueInLocalFileAsync (string fileName, string value)
		{
			StorageFolder folder = ApplicationData.Current.LocalFolder;
			try {
				// ReplaceExisting overwrites any earlier contents. Failures are only logged, so
				// the caller cannot tell that the write did not happen.
				StorageFile storageFile = await folder.CreateFileAsync (fileName, CreationCollisionOption.ReplaceExisting);
				AppDebug.AppLogger.Instance.WriteLogData ("Writing value in local file [" + fileName + "] : " + value);
				await FileIO.WriteTextAsync (storageFile, value);

			} catch (Exception e) {
				AppDebug.AppLogger.Instance.WriteLogData ("Exception caught : " + e.Message);
				AppDebug.AppLogger.Instance.WriteLogData ("Stack Trace : " + e.StackTrace);
			}
		}
		/// <summary>
		/// Tests for existence by trying to open the file; a missing file raises an exception that
		/// is logged before false is returned.
		/// </summary>
		public static async Task<bool> ContainsFile (string fileName)
		{
			StorageFolder folder = ApplicationData.Current.LocalFolder;
			try {
				var storageFile = await folder.GetFileAsync (fileName);
				if (storageFile != null) {
					return true;
				}

			} catch (Exception e) {
				AppDebug.AppLogger.Instance.WriteLogData ("Checking File : " + fileName);
				AppDebug.AppLogger.Instance.WriteLogData ("Exception caught : " + e.Message);
				AppDebug.AppLogger.Instance.WriteLogData ("Stack Trace : " + e.StackTrace);
			}
			return false;
		}
		public async static Task<bool> DeleteFile (string fileName)
		{
			StorageFolder folder = ApplicationData.Current.LocalFolder;
			try {
				// The file is opened a second time after ContainsFile succeeds. PermanentDelete
				// removes it without going to the recycle bin. The method returns false both when
				// the file is absent and when deletion fails.
				if (await ContainsFile (fileName)) {
					var storageFile = await folder.GetFileAsync (fileName);
					await storageFile.DeleteAsync (StorageDeleteOption.PermanentDelete);
					return true;
				}

			} catch (Exception e) {
				AppDebug.AppLogger.Instance.WriteLogData ("Exception caught : " + e.Message);
				AppDebug.AppLogger.Instance.WriteLogData ("Stack Trace : " + e.StackTrace);
			}
			return false;
		}
		public async static Task WipeDataIfKeySet ()
		{
			if (DataStore.ContainsKey (LocalDataConstants.IsWipeCommandReceived)) {
				String strWiped = DataStore.GetValueFromLocalSettings (LocalDataConstants.IsWipeCommandReceived);
				// The stored value must equal "True", ignoring case. ClearAsync erases all app
				// data stores, including this flag, so the wipe runs only once.
				if (strWiped.Equals (bool.TrueString, StringComparison.OrdinalIgnoreCase)) {
					AppDebug.AppLogger.Instance.WriteLogData ("Wiping app data...");
					await ApplicationData.Current.ClearAsync ();
				}
			}
		}
	}
}
