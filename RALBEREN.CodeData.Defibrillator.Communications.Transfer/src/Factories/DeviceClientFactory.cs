/*
 * Builds a device client from the device's communication type. Bluetooth gives an XSeries
 * Bluetooth client and HTTP gives an XSeries web client, and both are given the device address.
 */
using System;
using RALBEREN.CodeData.Defibrillator.Communications.Shared;
using RALBEREN.CodeData.Defibrillator.Communications.Transfer.Clients;
using RALBEREN.CodeData.Defibrillator.Communications.Transfer.Interfaces;

namespace RALBEREN.CodeData.Defibrillator.Communications.Transfer.Factories
{
    public class DeviceClientFactory
    {
        /// <summary>
        /// Passes the username and password through to the chosen client's constructor.
        /// </summary>
        public IDeviceClient CreateDeviceClient(DeviceInfo device, string username, string password)
        {
            switch (device.DeviceCommunicationType)
            {
                case DeviceCommunicationType.Bluetooth:
                    return new XSeriesBluetoothClient(device.Address, username, password);
                case DeviceCommunicationType.Http:
                    return new XSeriesWebClient(device.Address, username, password);
                default:
                    // Any other communication type has no client and throws
                    // ArgumentOutOfRangeException.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Makes the same choice as above, but builds the client from the address alone, without
        /// credentials.
        /// </summary>
        public IDeviceClient CreateDeviceClient(DeviceInfo device)
        {
            switch (device.DeviceCommunicationType)
            {
                case DeviceCommunicationType.Bluetooth:
                    return new XSeriesBluetoothClient(device.Address);
                case DeviceCommunicationType.Http:
                    return new XSeriesWebClient(device.Address);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
