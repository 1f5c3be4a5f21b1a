// Stand-in for the XInputDotNetPure gamepad library (native Windows code, not served by NuGet):
// it drives no device, it only keeps each pad's motor levels so the start can show the rumble.
using System.Collections.Generic;

namespace XInputDotNetPure
{
    public enum PlayerIndex
    {
        One,
        Two
    }

    public static class GamePad
    {
        internal static readonly Dictionary<PlayerIndex, (float left, float right)> Vibration = new Dictionary<PlayerIndex, (float, float)>();

        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
            => Vibration[playerIndex] = (leftMotor, rightMotor);
    }
}
