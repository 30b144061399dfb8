using System.Collections.Generic;
using System.Threading.Tasks;
using RALBEREN.CodeData.Defibrillator.Communications.Shared;

namespace RALBEREN.CodeData.Defibrillator.Communications.Discovery
{
    /// <summary>
    /// Searches for devices for a fixed time; searchDuration is in milliseconds and defaults to
    /// 15000, which is 15 seconds.
    /// </summary>
    public interface IDiscoverer
    {
        /// <summary>
        ///     Discovers available device on Bluetooth.
        /// </summary>
        /// <param name="searchDuration">Duration of search in milliseconds.</param>
        /// <returns>List of available devices.</returns>
        IEnumerable<DeviceInfo> Discover(int searchDuration = 15000);

        /// <summary>
        ///     Discovers available device on Bluetooth.
        /// </summary>
        /// <param name="searchDuration">Duration of search in milliseconds.</param>
        /// <returns>List of available devices.</returns>
        Task<IEnumerable<DeviceInfo>> DiscoverAsync(int searchDuration = 15000);
    }
}
