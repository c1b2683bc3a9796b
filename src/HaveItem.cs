/*
 * Draws the item a player is dragging. While in the Touch phase, the sprite follows a touch
 * pointer and swaps to its hit or non-hit image. Entering Idle hides it and clears the hit flag.
 * Callers choose the item with SetItemType, start tracking with Touch and a touch number, and
 * report overlap through SetAreaHit. The Oil item rocks back and forth while it overlaps instead
 * of swapping images.
 */
using UnityEngine;

namespace Evlelia {
	public class HaveItem : Task {
		public enum Type {
			OrderMiss,
			HurryUp,

			Num
		};

		private enum Phase {
			Idle,
			Touch
		};

		private const int SPRITE_ITEM = 0;
		private const int SPRITE_MAX = 2;

		static readonly float LAYER_TOUCH = ConstParams.LAYER_GAME_EFFECT - 10.0f;

		/// <summary>
		/// The row is the ItemType's integer value. Column 0 is the non-hit image and column 1 the
		/// hit image.
		/// </summary>
		static string[,] ItemSpriteNames = {
			{ "item_griddle_a_01_t01", "item_griddle_a_01_t02" },
			{ "item_griddle_b_01_t01", "item_griddle_b_01_t02" },
			{ "item_griddle_c_01_t01", "item_griddle_c_01_t02" },
			{ "item_griddle_d_01_t01", "item_griddle_d_01_t02" },
			{ "item_topping_a_01_t01", "item_topping_a_01_t02" },
			{ "item_topping_b_01_t01", "item_topping_b_01_t02" },
			{ "item_topping_d_01_t01", "item_topping_d_01_t02" },
			{ "item_topping_c_01_t01", "item_topping_c_01_t02" }
		};

		int			f_touchID;
		int			f_touchNo;
		bool		f_areaHit;
		int			f_animationCount;
		int			f_area;
		Sprite[]	f_sprites = new Sprite[SPRITE_MAX];

		ConstParams.ItemType f_itemType = ConstParams.ItemType.None;

		public override void OnAwake() {
			base.OnAwake();
			for (int i = 0; i < f_sprites.Length; i++) {
				f_sprites[i] = AddSprite("Sprite", "sprite");
			}

			f_sprites[SPRITE_ITEM].SetImage("menu_item_griddle");
			f_sprites[SPRITE_ITEM].SetPosition(0, 0, LAYER_TOUCH);
			f_sprites[SPRITE_ITEM].SetVisible(false);
			// GetComponentsInChildren includes the root itself, but the parent check skips it, so
			// only direct children move to the menu camera layer.
			UnityEngine.Transform[] transforms = f_sprites[SPRITE_ITEM].GetGameObject().transform.GetComponentsInChildren<UnityEngine.Transform>();
			foreach (UnityEngine.Transform t in transforms) {
				if (t.parent != f_sprites[SPRITE_ITEM].GetGameObject().transform) {
					continue;
				}
				t.gameObject.layer = ConstParams.CAMERA_LAYER_MENU;
			}
		}

		public override void OnStart() {
			base.OnStart();
		}

		public override void OnUpdate() {
			base.OnUpdate();

			switch ((Phase)GetPhase()) {
			case Phase.Idle:
				_Idle();
				break;
			case Phase.Touch:
				_Touch();
				break;
			}
		}

		public override void OnDestroy() {
			base.OnDestroy();
		}

		void _Idle() {
			// Runs only on the first Idle frame, so Show can still reveal the sprite later.
			if (GetPhaseTime() == 0) {
				SetAreaHit(false);
				f_sprites[SPRITE_ITEM].SetVisible(false);
			}
		}

		void _Touch() {
			// While an item is held and the touch hasn't ended, a ray is cast from the menu camera
			// through the touch point. The sprite hides when the first collider hit is named
			// "Button" and shows over anything else or nothing.
			if (f_itemType != ConstParams.ItemType.None && touchPointer.GetTouchStatus(f_touchNo) != TouchStatus.END) {
				Ray ray = Work.menuCamera.ScreenPointToRay(Work.menuCamera.WorldToScreenPoint(touchPointer.GetTouchPosition(f_touchNo)));
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit)) {
					f_sprites[SPRITE_ITEM].SetVisible(hit.collider.gameObject.name != "Button");
				} else {
					f_sprites[SPRITE_ITEM].SetVisible(true);
				}
			}
			switch (f_itemType) {
			case ConstParams.ItemType.Oil:
				// This triangle wave sweeps the angle between -22° and 23° over 45 counts. Count 0
				// gives 22, which becomes 0°. Count 12 gives 46, folded to 44, which becomes 22°.
				// Count 34 gives 0, which becomes -22°. The count advances only while the area is
				// hit.
				int Rotation = (f_animationCount * 2 + 22) % 90;
				if (Rotation > 45) {
					Rotation = 45 - (Rotation - 45);
				}
				f_sprites[SPRITE_ITEM].SetRotation(0, 0, Rotation - 22);

				if (f_areaHit) {
					f_animationCount++;
				}
				break;
			case ConstParams.ItemType.Dough:
			case ConstParams.ItemType.Pick:
			case ConstParams.ItemType.Sauce:
			case ConstParams.ItemType.Mayonnaise:
			case ConstParams.ItemType.Driebonito:
			case ConstParams.ItemType.Seaweed:
				f_sprites[SPRITE_ITEM].SetImageFromSpriteName(GetItemSpriteName(f_itemType, f_areaHit));
				break;
			case ConstParams.ItemType.Octopus:
				break;
			}

			// The position follows the touch every frame, even when no item type is set.
			Vector2 Position = (Vector2)touchPointer.GetTouchPosition(f_touchNo);
			f_sprites[SPRITE_ITEM].SetPosition(Position.x, Position.y, LAYER_TOUCH);
		}

		string GetItemSpriteName(ConstParams.ItemType itemType, bool hit) {
			// In Shop mode with the Bakabon guest on Hard level, the Driebonito item uses this
			// separate image pair instead of the table.
			if (Work.gameMode == ConstParams.GameMode.Shop && Work.guestType == Guest.Type.Bakabon && Work.gameLevel == ConstParams.GameLevel.Hard && itemType == ConstParams.ItemType.Driebonito) {
				if (hit) {
					return "item_topping_d_02_t02";
				} else {
					return "item_topping_d_02_t01";
				}
			}

			// Convert.ToInt32 turns the bool into column 0 or 1.
			return ItemSpriteNames[(int)itemType, System.Convert.ToInt32(hit)];
		}

		public void Idle() {
			SetPhase((int)Phase.Idle);
		}

		public bool IsIdle() {
			return GetPhase() == (int)Phase.Idle;
		}

		public void Touch(int touchNo) {
			f_touchNo = touchNo;
			SetPhase((int)Phase.Touch);
		}

		public bool IsTouching() {
			return GetPhase() == (int)Phase.Touch;
		}

		public void Show() {
			f_sprites[SPRITE_ITEM].SetVisible(true);
		}

		public void Hide() {
			f_sprites[SPRITE_ITEM].SetVisible(false);
		}

		public void SetItemType(ConstParams.ItemType itemType) {
			f_itemType = itemType;
			if (itemType != ConstParams.ItemType.None) {
				string SpriteName = GetItemSpriteName(itemType, false);
				// Seaweed and Driebonito start with their hit image. Every other type starts with
				// the non-hit image.
				if (itemType == ConstParams.ItemType.Seaweed || itemType == ConstParams.ItemType.Driebonito) {
					SpriteName = GetItemSpriteName(itemType, true);
				}
				f_sprites[SPRITE_ITEM].SetImageFromSpriteName(SpriteName);
				f_sprites[SPRITE_ITEM].SetRotation(0.0f, 0.0f, 0.0f);
				// The sprite is parked at the camera rect's width and height until the next _Touch
				// frame moves it to the touch point.
				f_sprites[SPRITE_ITEM].SetPosition(Work.menuCamera.rect.width, Work.menuCamera.rect.height, LAYER_TOUCH);
			}
		}

		public ConstParams.ItemType GetItemType() {
			return f_itemType;
		}

		public void SetTouchID(int touchID) {
			f_touchID = touchID;
		}

		public int GetTouchID() {
			return f_touchID;
		}

		public void SetPosition(float x, float y) {
			f_sprites[SPRITE_ITEM].SetPosition(x, y, LAYER_TOUCH);
		}

		public void SetPosition(Vector2 point) {
			SetPosition(point.x, point.y);
		}

		/// <summary>
		/// _Touch reads this flag to pick the image and to advance the Oil animation, and entering
		/// Idle resets it to false.
		/// </summary>
		public void SetAreaHit(bool hit) {
			f_areaHit = hit;
		}

		public int GetArea() {
			return f_area;
		}
	}
}
