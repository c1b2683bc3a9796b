using UnityEngine;

namespace Evlelia
{
	/// <summary>
	/// System-wide settings, and the shared objects every task reaches through Base
	/// (soundPlayer, touchPointer, gameScreen).
	/// </summary>
	public static class SystemWork
	{
		// Frame rate, the time base of every tween and timer: Task.OnAwake sets it as
		// Application.targetFrameRate, and the Move methods turn frames into seconds with it.
		// 30: Game.AddScore splits each second of cook time at frames 10/20, 40/50, 70/80 and
		// 120/150 (thirds of a second at 30), and the time bonus of 1500 a second adds 50 a frame.
		// Guest needs more than 7 (% FPS == 7) and Ball divides it by 5.
		public const int FPS = 30;
		// Touch slots; TouchPointer fills slots 0 and 1 (its own TOUCH_MAX is 2).
		public const int TOUCH_MAX = 2;
		// Draws the bounding boxes of animation sprites.
		public const bool DEBUG_MODE = false;
		// Layers: 2D is the menu layer (ConstParams.CAMERA_LAYER_MENU), 3D the default layer.
		public const int RENDER_TARGET_2D = (int)Work.RenderTarget.RenderMenu;
		public const int RENDER_TARGET_3D = (int)Work.RenderTarget.RenderDefault;
		// Held updates before a button repeats; no caller implies a value: half a second.
		public const int BUTTON_REPEAT_FRAME = FPS / 2;

		// Set once by Task.OnAwake.
		public static SoundPlayer soundPlayer = null;
		public static TouchPointer touchPointer = null;
		// Nothing sets it; Sprite then keeps a position scale of 1.
		public static GameScreen gameScreen = null;
	}
}
