// Small replacement of the CnControls joystick package: the on-screen stick sets an axis, the
// scripts read it.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        // What the stick does when it is moved.
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
    }
}
