// Stand-in for the SteamVR plugin, not the plugin: the controllers are devices, so the host sets
// their buttons and touchpad here in place of a player's hands.
using System.Collections.Generic;
using UnityEngine;
using Valve.VR;

namespace Valve.VR {
    /// <summary>
    /// OpenVR's button ids; a button's mask is 1 shifted left by its id.
    /// </summary>
    public enum EVRButtonId {
        k_EButton_ApplicationMenu = 1,
        k_EButton_Grip = 2,
        k_EButton_A = 7,
        k_EButton_Axis0 = 32,
        k_EButton_Axis1 = 33,
    }
}

/// <summary>
/// Marks the object that follows the tracked controller with this index.
/// </summary>
public class SteamVR_TrackedObject : MonoBehaviour {
    public int index;
}

/// <summary>
/// The controllers' input, one Device for each index.
/// </summary>
public static class SteamVR_Controller {
    static readonly Dictionary<int, Device> devices = new Dictionary<int, Device>();

    public static Device Input(int deviceIndex)
    {
        if (!devices.TryGetValue(deviceIndex, out Device device))
        {
            device = new Device();
            devices[deviceIndex] = device;
        }
        return device;
    }

    /// <summary>
    /// Forgets the devices, as when the controllers are switched off: Input gives new ones.
    /// </summary>
    public static void Disconnect()
    {
        devices.Clear();
    }

    /// <summary>
    /// Button masks for GetPress, GetPressDown and GetPressUp.
    /// </summary>
    public static class ButtonMask {
        public const ulong ApplicationMenu = 1ul << (int)EVRButtonId.k_EButton_ApplicationMenu;
        public const ulong Grip = 1ul << (int)EVRButtonId.k_EButton_Grip;
    }

    /// <summary>
    /// One controller: the buttons the host holds and the axes it sets, read once a frame, so a
    /// press is down on the first frame it is held and up on the first frame after it is let go.
    /// </summary>
    public class Device {
        ulong held;
        ulong now;
        ulong before;
        int frame = -1;
        readonly Vector2[] axes = new Vector2[5];

        public void Hold(EVRButtonId button, bool down)
        {
            held = down ? held | Mask(button) : held & ~Mask(button);
        }

        public void SetAxis(EVRButtonId axis, Vector2 value)
        {
            axes[axis - EVRButtonId.k_EButton_Axis0] = value;
        }

        public Vector2 GetAxis(EVRButtonId buttonId) => axes[buttonId - EVRButtonId.k_EButton_Axis0];

        public bool GetPress(ulong buttonMask)
        {
            Read();
            return (now & buttonMask) != 0;
        }

        public bool GetPressDown(ulong buttonMask)
        {
            Read();
            return (now & ~before & buttonMask) != 0;
        }

        public bool GetPressUp(ulong buttonMask)
        {
            Read();
            return (before & ~now & buttonMask) != 0;
        }

        public bool GetPress(EVRButtonId buttonId) => GetPress(Mask(buttonId));

        public bool GetPressDown(EVRButtonId buttonId) => GetPressDown(Mask(buttonId));

        public bool GetPressUp(EVRButtonId buttonId) => GetPressUp(Mask(buttonId));

        static ulong Mask(EVRButtonId button) => 1ul << (int)button;

        void Read()
        {
            if (frame != Time.frameCount)
            {
                frame = Time.frameCount;
                before = now;
                now = held;
            }
        }
    }
}
