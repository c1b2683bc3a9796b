/*
 * Shows one numbered order icon: a frame menu sprite and six balloon sprites attached to named
 * anchor points inside the frame. Open scales and fades the frame in over 5 frames. On frame 5 it
 * sets the number from the index and builds each balloon's visible parts from GuestDataManager's
 * topping table for the current level and index, then moves to Main, which does nothing. SetIndex
 * must be called before Open reaches frame 5. Complete plays a pop animation on the frame's
 * completion effect, and OnDestroy explicitly destroys the frame object, which SetFrameParent may
 * have moved under another parent.
 */
using UnityEngine;

namespace Evlelia {
	public class OrderBall : Task {
		private enum Phase {
			Open,
			Main,
			Complete,
		}
		private const int MENU_FRAME = 0;
		private const int MENU_BALL_LT = 1;
		private const int MENU_BALL_RT = 2;
		private const int MENU_BALL_LC = 3;
		private const int MENU_BALL_RC = 4;
		private const int MENU_BALL_LB = 5;
		private const int MENU_BALL_RB = 6;
		private const int MENU_MAX = 7;

		/// <summary>
		/// Indexed by part j. Part 0 is always visible, and parts 1 to 4 follow topping flag
		/// columns 0 to 3.
		/// </summary>
		static string[] BallPartsNames = { "icon_item_00", "icon_item_01", "icon_item_02", "icon_item_04", "icon_item_03" };
		/// <summary>
		/// These depths are applied per part only in the Shop, Bakabon, Hard case.
		/// </summary>
		static int[] EelPartsDepths = { 0, 1, 3, 2, 4 };

		int	f_index;
		int	f_orderType;
		int f_scrollStartPosition;
		MenuSprite[]	f_menuSprites = new MenuSprite[MENU_MAX];
		bool[]			f_toppings = new bool[4];
		/// <summary>
		/// Indexed by [game level, order index]. An entry can be null.
		/// </summary>
		GuestDataManager.ToppingInfo[,]	f_toppingInfos;
		bool f_sePlayed;

		public override void OnAwake() {
			base.OnAwake();
			CreateSprite();

			f_toppingInfos = GuestDataManager.GetToppingInfos(Work.guestType);
		}

		public override void OnStart() {
			base.OnStart();
		}

		public override void OnUpdate() {
			base.OnUpdate();

			switch ((Phase)GetPhase()) {
			case Phase.Open:
				_Open();
				break;

			case Phase.Main:
				_Main();
				break;

			case Phase.Complete:
				_Complete();
				break;
			}
		}

		public override void OnDestroy() {
			base.OnDestroy();
			Destroy(f_menuSprites[MENU_FRAME].GetGameObject("menu_play_FrameIcon"));
		}

		void _Open() {
			if (GetPhaseTime() == 0) {
				f_menuSprites[MENU_FRAME].SetVisible(true);
				f_menuSprites[MENU_FRAME].MoveScale("menu_play_FrameIcon", 1.0f, 1.0f, 1.0f, 5, MoveMode.Sub, MoveLoopType.None);
				f_menuSprites[MENU_FRAME].MoveAlpha(255, 5, MoveMode.Sub);
			} else if (GetPhaseTime() == 5) {
				// The number sprite uses the 1-based index, so index 0 selects
				// "number_m_pink_0_1_m".
				f_menuSprites[MENU_FRAME].ChangeSprite("icon_m_pink0", "number_m_pink_0_" + (f_index + 1) + "_m");
				f_menuSprites[MENU_FRAME].SetVisible("icon_m_pink0", true);
				f_menuSprites[MENU_FRAME].SetAlpha("icon_m_pink0", 255.0f);

				// Balloon i attaches to anchor RadiusNames[i-1], so balloon 5 uses "06" and
				// balloon 6 uses "05".
				string[] RadiusNames = { "01", "02", "03", "04", "06", "05" };
				for (int i = 1; i <= 6; i++) {
					f_menuSprites[i].SetMenu("menu_icon_balloon");
					f_menuSprites[i].SetParent(f_menuSprites[0].GetGameObject(RadiusNames[i - 1]));
					// A 0.01 step per balloon gives each a distinct z, from -15.01 for balloon 1
					// to -15.06 for balloon 6.
					f_menuSprites[i].SetPosition(0, 0, -15.0f - i * 0.01f);

					if (Work.gameMode == ConstParams.GameMode.Shop && Work.guestType == Guest.Type.Bakabon && Work.gameLevel == ConstParams.GameLevel.Hard) {
						f_menuSprites[i].ChangeSprite("icon_item_04", "balloon_icon_eel");
					}

					// With no entry for this level and index, the balloons keep the default part
					// visibility of their menu.
					if (f_toppingInfos[(int)Work.gameLevel, f_index] != null) {
						for (int j = 0; j < 5; j++) {
							bool Visible = false;
							if (j == 0) {
								Visible = true;
							} else {
								// The row is the balloon, the column the topping, and a true flag
								// shows that part.
								if (f_toppingInfos[(int)Work.gameLevel, f_index].parameters[i - 1, j - 1]) {
									Visible = true;
								}
							}

							f_menuSprites[i].SetVisible(BallPartsNames[j], Visible);
							f_menuSprites[i].SetScale(1.0f, 1.0f, 1.0f);

							if (Work.gameMode == ConstParams.GameMode.Shop && Work.guestType == Guest.Type.Bakabon && Work.gameLevel == ConstParams.GameLevel.Hard) {
								f_menuSprites[i].SetDepth(EelPartsDepths[j], BallPartsNames[j]);
							}
						}
					}
				}
				SetPhase((int)Phase.Main);
			}
		}

		void _Main() {
		}

		void _Complete() {
			// The effect starts at 0.8 times its scale and grows to 1.1 times over 5 frames. On
			// frame 5 the scale read then is divided by 1.1, so a base of 1 that reached 1.1
			// settles at 1.0.
			if (GetPhaseTime() == 0) {
				f_menuSprites[MENU_FRAME].SetVisible("eff_complete", true);
				Vector3 Scale = f_menuSprites[MENU_FRAME].GetScale("eff_complete");
				f_menuSprites[MENU_FRAME].SetScale("eff_complete", Scale.x * 0.8f, Scale.y * 0.8f, 1.0f);
				f_menuSprites[MENU_FRAME].MoveScale("eff_complete", Scale.x * 1.1f, Scale.y * 1.1f, 1.0f, 5, MoveMode.Sub, MoveLoopType.None);
				f_menuSprites[MENU_FRAME].SetAlpha("eff_complete", 255.0f);
				// The sound plays only when Complete was called with sePlayed true, which is the
				// default.
				if (f_sePlayed) {
					soundPlayer.PlaySeOneShot("se_decision");
				}
			} else if (GetPhaseTime() == 5) {
				Vector3 Scale = f_menuSprites[MENU_FRAME].GetScale("eff_complete");
				f_menuSprites[MENU_FRAME].MoveScale("eff_complete", Scale.x / 1.1f, Scale.y / 1.1f, 1.0f, 5, MoveMode.Sub, MoveLoopType.None);
			}
		}

		void CreateSprite() {
			for (int i = 0; i < f_menuSprites.Length; i++) {
				f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite");
			}
			// The frame starts at zero scale, zero alpha and hidden, with the number and
			// completion effect hidden, so _Open can grow and fade it in.
			f_menuSprites[MENU_FRAME].SetMenu("menu_play_FrameIcon");
			f_menuSprites[MENU_FRAME].SetPosition(0, 0, OrderBalloon.LAYER_ORDER - 0.5f);
			f_menuSprites[MENU_FRAME].SetScale("menu_play_FrameIcon", 0.0f, 0.0f, 1.0f);
			f_menuSprites[MENU_FRAME].SetAlpha(0.0f);
			f_menuSprites[MENU_FRAME].SetVisible(false);
			f_menuSprites[MENU_FRAME].SetVisible("icon_m_pink0", false);
			f_menuSprites[MENU_FRAME].SetVisible("eff_complete", false);
		}

		public void Complete(bool sePlayed = true) {
			f_sePlayed = sePlayed;
			SetPhase((int)Phase.Complete);
		}

		public void Show() {
			for (int i = 0; i < f_menuSprites.Length; i++) {
				f_menuSprites[i].SetVisible(true);
			}
		}

		public void Hide() {
			for (int i = 0; i < f_menuSprites.Length; i++) {
				f_menuSprites[i].SetVisible(false);
			}
		}

		public void SetIndex(int index) {
			f_index = index;
		}

		public int GetIndex() {
			return f_index;
		}

		public void SetOrderID(int orderType) {
			f_orderType = orderType;
		}

		public int GetOrderType() {
			return f_orderType;
		}

		/// <summary>
		/// Moves the frame object under the given parent, at the x offset with y and z zeroed in
		/// the parent's local space.
		/// </summary>
		public void SetFrameParent(GameObject parent, float offsetX) {
			GameObject Frame = f_menuSprites[MENU_FRAME].GetGameObject("menu_play_FrameIcon");
			Frame.transform.parent = parent.transform;
			Vector3 Position = Frame.transform.localPosition;
			Position.x = offsetX;
			Position.y = 0.0f;
			Position.z = 0.0f;
			Frame.transform.localPosition = Position;
		}
	}
}
