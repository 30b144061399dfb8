// Stand-in for the flash-card reader behind SettingsForm's auto-detect (FlashTransfer), a device
// that cannot be had here. The memory window it suggests comes from the environment setting
// FLASH_MEMORY_WINDOW (hex, as SettingsForm shows it); without it, nothing is detected (0).
using System;
using System.Globalization;
using RALBEREN.CodeData.Transfer;

public sealed class FlashTransfer : IFlashTransfer
{
    int IFlashTransfer.SuggestedMemoryWindow
    {
        get
        {
            int window;
            string setting = Environment.GetEnvironmentVariable("FLASH_MEMORY_WINDOW");
            return int.TryParse(setting, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out window) ? window : 0;
        }
    }
}
