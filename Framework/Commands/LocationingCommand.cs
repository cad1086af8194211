using System;
using System.Threading.Tasks;
using Framework.AppDebug;
using Framework.Commands.Payload;
using Framework.Constants;
using Windows.Devices.Geolocation;

namespace Framework.Commands
{
    /// <summary>
    /// Answers the GetLocation command with the phone's position, or an error when location is off
    /// </summary>
    public class LocationingCommand : Command
    {
        #region Public Methods

        /// <summary>
        /// This method handles the GetLocation command
        /// </summary>
        /// <param name="request">The command request</param>
        /// <param name="response">The command response</param>
        public async override Task DoCommand(CommandRequest request, CommandResponse response)
        {
            Geolocator geolocator = new Geolocator();
            try
            {
                Geoposition position = await geolocator.GetGeopositionAsync();
                response.AddResponseDataItem("Latitude", position.Coordinate.Latitude);
                response.AddResponseDataItem("Longitude", position.Coordinate.Longitude);
            }
            catch (UnauthorizedAccessException ex)
            {
                AppLogger.Instance.WriteLogData("Location is off : " + ex.Message);
                response.Status = ResponseStatus.Error;
                response.AddResponseDataItem(ResponseDataKeys.ErrorCode, ErrorCodes.LocationServicesDisabledInPhone);
                response.AddResponseDataItem(ResponseDataKeys.ErrorMessage, ErrorConstants.LocationServicesDisabledInPhone);
            }
        }

        #endregion
    }
}
