/*
 * Holds a target object together with a starting frame and a frame duration, as public fields with
 * no logic.
 */
using RotationManager;

namespace Client
{
	public class CameraFollowOrder
	{
		public object pTarget;
		public int iFromFrame;
		public int iFrameDuration;
	}
}
