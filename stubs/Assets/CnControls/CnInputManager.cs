// Stand-in for the CnControls on-screen sticks package: its axes are the engine's input axes.
using UnityEngine;

namespace CnControls
{
	public static class CnInputManager
	{
		public static float GetAxis(string axisName)
		{
			return Input.GetAxis(axisName);
		}
	}
}
