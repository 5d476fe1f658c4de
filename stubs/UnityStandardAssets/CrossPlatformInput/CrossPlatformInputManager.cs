// Stand-in for Standard Assets' CrossPlatformInput: the three calls that AlbusScript makes,
// handed on to the engine stand-in's Input. Leaves out virtual axes, touch and mobile controls.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxisRaw(string name) => Input.GetAxisRaw(name);
        public static bool GetButton(string name) => Input.GetButton(name);
        public static bool GetButtonDown(string name) => Input.GetButtonDown(name);
    }
}
