// Stand-in for the engine's Time: game time and the frame step, set by Engine.Step.
namespace UnityEngine {
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = Engine.FrameTime;
	}
}
