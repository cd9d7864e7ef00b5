using UnityEngine;
using Xunit;

// Joystick_2 follows the steering finger that PlatformUtils picks out of the touches.
public class JoystickTests
{
	public class Driver : MonoBehaviour
	{
		public Joystick_2 joy;

		public void Start() { joy.InitJoystick(); }

		public void Update()
		{
			PlatformUtils.UpdateTouches();
			PlatformUtils.UpdateMovingTouch();
			joy.UpdateInternal();
		}
	}

	// The stick appears where the finger lands; on a 1024 px high screen a 64 px knob grows to 80
	// and travels 60 px. Below the dead zone it reads 0, beyond the radius it stays at the edge.
	[Theory]
	[InlineData(6, 0)]
	[InlineData(30, 0.375f)]
	[InlineData(120, 1)]
	public void DeadZoneAndRadius(float dx, float expected)
	{
		TestEngine.Reset(600, 1024);
		PlatformUtils.InitTouch();
		Joystick_2 joy = null;
		TestEngine.Scene(() => {
			GameObject go = new GameObject("joystick");
			GUITexture knob = go.AddComponent<GUITexture>();
			knob.pixelInset = new Rect(0, 0, 64, 64);
			GUITexture outline = new GameObject("outline").AddComponent<GUITexture>();
			outline.pixelInset = new Rect(0, 0, 96, 96);
			joy = go.AddComponent<Joystick_2>();
			joy.gui_texture = knob;
			joy.gui_texture_outline = outline;
			joy.deadZone = new Vector2(0.2f, 0.2f);
			go.AddComponent<Driver>().joy = joy;
		});
		EngineHost.QueueDrag(new Vector2(100, 700), new Vector2(100 + dx, 700), 1);
		TestEngine.Frames(2);
		Assert.Equal(expected, joy.position.x, 3);
		Assert.Equal(0, joy.position.y, 3);
		TestEngine.Frames(1);
		Assert.Equal(-1, PlatformUtils.GetTouchFingerId());
		Assert.False(joy.gui_texture.enabled);
	}
}
