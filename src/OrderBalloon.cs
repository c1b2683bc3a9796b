/*
 * Shows a guest's order balloon on the play screen, either as a text message or as a scrolling row
 * of order balls. Callers switch it between phases with Open, Activate, CompleteOrder and Close.
 * OnUpdate then runs the handler for the current phase frame by frame, timing its steps with
 * GetPhaseTime. In ball mode, topping info passed in through SetOrderInfo is turned into one
 * OrderBall per order and one packed topping code per tray slot, which callers read back through
 * GetOrderTopping and GetOrderStatus.
 */
using UnityEngine;

namespace Evlelia
{
	public class OrderBalloon : Task
	{
		/// <summary>
		/// Used as the z position of the balloon, set once in CreateSprite.
		/// </summary>
		public static readonly float LAYER_ORDER = ConstParams.LAYER_MAIN_UI - 5.0f;

		public enum Type
		{
			Message,
			Ball,
		}

		public enum OrderStatus
		{
			Unset = -1,
			Activate,
			CompleteRequest,
			Completed,
		}

		public enum TextType
		{
			Order,
			ResultNormal,
			ResultBad,
			ResultGood,
			ResultVeryGood,
		}

		// テキストの名前
		private static string[] GuestTextNames = new string[]
		{
			"greeting",
			"normal",
			"bad",
			"good",
			"verygood",
		};

		private enum Phase
		{
			Idle,
			Open,
			Main,
			OrderComplete,
		}

		private const int MENU_BALLOON = 0;

		private const int MENU_MAX = 1;

		private const int SPRITE_TEXT = 0;

		private const int SPRITE_MAX = 1;

		private MenuSprite[] f_menuSprites = new MenuSprite[MENU_MAX];

		private Sprite[] f_sprites = new Sprite[SPRITE_MAX];

		private GameObject f_gridObject;

		private UIDraggablePanel f_draggablePanel;

		private UIGrid f_uiGrid;

		private OrderBall[] f_orderBalls;

		// 注文のリスト（商品ID）
		private int[] f_orderIDs = new int[10];

		// 注文のリスト（商品）
		private int[,] f_orderToppings = new int[10, 6];

		// 注文状況
		private OrderStatus[] f_orderStatuses = new OrderStatus[10];

		/// <summary>
		/// Indexed as [game level, order index]; a null entry means there is no order in that slot.
		/// </summary>
		private GuestDataManager.ToppingInfo[,] f_toppingInfos;

		private Guest.Type f_guestType = Guest.Type.Unset;
		
		// 吹き出しのモード
		private Type f_type;

		// 表示するテキストのモード
		private TextType f_textType;

		// 注文完了している処理部分
		private int f_orderCompleteIndex;

		/// <summary>
		/// Index of the next ball to create while opening; it counts up to f_size.
		/// </summary>
		private int f_tempOrderIndex;

		/// <summary>
		/// Number of non-null topping entries for the current game level, counted when a ball-mode
		/// open starts.
		/// </summary>
		private int f_size;

		private bool f_sePlayed;

		public override void OnAwake()
		{
			base.OnAwake();

			CreateSprite();
		}

		public override void OnStart()
		{
			base.OnStart();
		}

		public override void OnUpdate()
		{
			base.OnUpdate();
			
			switch ((Phase)GetPhase())
			{
				case Phase.Open:
					_Open();
					break;
				case Phase.Main:
					_Main();
					break;
				case Phase.OrderComplete:
					_OrderComplete();
					break;
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		/// <summary>
		/// Message mode grows the balloon from zero scale over 5 frames, then shows the text and
		/// moves to Main at frame 5. Ball mode rebuilds the balls at frame 0 and creates one every
		/// 20 frames, at frames 9, 29, 49 and so on. It checks for completion at 18, 38 and so on.
		/// With three orders the balls appear at frames 9, 29 and 49, and the phase moves to Main
		/// at frame 58.
		/// </summary>
		private void _Open()
		{
			if (f_type == Type.Message)
			{
				if (GetPhaseTime() == 0)
				{
					DisableScroll();
					f_menuSprites[MENU_BALLOON].SetVisible(true);
					f_menuSprites[MENU_BALLOON].SetScale(0.0f, 0.0f, 1.0f);
					// 5F
					f_menuSprites[MENU_BALLOON].MoveScale(1.0f, 1.0f, 1.0f, 5, MoveMode.Sub);
					f_sprites[SPRITE_TEXT].SetVisible(false);
				}
				else if (GetPhaseTime() == 5)
				{
					f_sprites[SPRITE_TEXT].SetVisible(true);
					// 効果音「se_oil」をとりあえず注文が出た時にならしてます
					soundPlayer.PlaySe("se_oil");
					SetPhase((int)Phase.Main);
				}
			}
			else
			{
				if (GetPhaseTime() == 0)
				{
					// Balls from an earlier open are exited first, because the array is replaced
					// just below.
					if (f_orderBalls != null)
					{
						for (int i = 0; i < f_orderBalls.Length; i++)
						{
							if (f_orderBalls[i] != null)
							{
								f_orderBalls[i].Exit();
							}
						}
					}

					f_size = 0;

					for (int i = 0; i < GuestDataManager.GUEST_ORDER_MAX; i++)
					{
						if (f_toppingInfos[(int)Work.gameLevel, i] != null)
						{
							f_size++;
						}
					}

					f_orderBalls = new OrderBall[f_size];
					f_tempOrderIndex = 0;

					for (int i = 0; i < f_size; i++)
					{
						f_orderStatuses[i] = OrderStatus.Activate;
					}

					DisableScroll();
					f_menuSprites[MENU_BALLOON].SetVisible(true);
					f_menuSprites[MENU_BALLOON].SetScale(1f, 1f, 1f);
					f_menuSprites[MENU_BALLOON].SetAlpha(255f);
					f_sprites[SPRITE_TEXT].SetVisible(false);
				}

				// For the first two balls, the list is shifted left by half a cell and the clip is
				// moved the opposite way, so one or two balls sit centred. Each later ball instead
				// tweens the clip one cell further over 8 frames, with UpdateValue applying every
				// step.
				if (GetPhaseTime() % 20 == 9)
				{
					// 効果音「se_octopus」をとりあえず注文が出た時にならしてます
					soundPlayer.PlaySe("se_octopus");
					CreateOrderBall(f_tempOrderIndex++);

					float add = 0f;

					UIPanel panel = f_menuSprites[MENU_BALLOON].GetGameObject("SelectMenu_ScrollList").GetComponent<UIPanel>();
					Vector4 clipRange = panel.clipRange;

					if (f_size > 1)
					{
						if (f_tempOrderIndex <= 2)
						{
							add = -f_uiGrid.cellWidth / 2f;
							Vector3 pos = f_menuSprites[MENU_BALLOON].GetPosition("SelectMenu_ScrollList");
							f_menuSprites[MENU_BALLOON].SetPosition("SelectMenu_ScrollList", add, pos.y, 0f);

							clipRange.x = -add;
							panel.clipRange = clipRange;
						}
						else
						{
							iTween.ValueTo(gameObject, iTween.Hash("from", -clipRange.x, "to", -clipRange.x - f_uiGrid.cellWidth, "easeType", "easeOutQuad", "time", 8f / SystemWork.FPS, "onupdate", "UpdateValue"));
						}
					}
				}
				else if (GetPhaseTime() % 20 == 18)
				{
					if (f_tempOrderIndex >= f_size)
					{
						SetPhase((int)Phase.Main);
					}
				}
			}
		}

		private void _Main()
		{
			if (GetPhaseTime() == 0 && f_type == Type.Ball)
			{
				EnableScroll();
			}

			// The turn sound plays only when a released drag is still moving faster than 5 units.
			if (touchPointer.GetTouchStatus() == TouchStatus.Ended && f_menuSprites[MENU_BALLOON].IsVisible())
			{
				if (f_draggablePanel.currentMomentum.magnitude > 5f)
				{
					soundPlayer.PlaySeOneShot("se_turn");
				}
			}
		}

		/// <summary>
		/// Frame 0 disables scrolling and starts the ball's completion. Frame 2 marks the order
		/// Completed. Frame 3 clears the index and returns to Main.
		/// </summary>
		private void _OrderComplete()
		{
			if (GetPhaseTime() == 0)
			{
				DisableScroll();
				f_orderBalls[f_orderCompleteIndex].Complete(f_sePlayed);
			}
			else if (GetPhaseTime() == 2)
			{
				f_orderStatuses[f_orderCompleteIndex] = OrderStatus.Completed;
			}
			else if (GetPhaseTime() == 3)
			{
				f_orderCompleteIndex = ConstParams.UNSET;
				SetPhase((int)Phase.Main);
			}
		}

		private void CreateSprite()
		{
			for (int i = 0; i < f_menuSprites.Length; i++)
			{
				f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite");
			}

			for (int i = 0; i < f_sprites.Length; i++)
			{
				f_sprites[i] = AddSprite("Sprite", "sprite");
			}

			f_menuSprites[MENU_BALLOON].SetMenu("menu_play_top_FrameBalloon");
			f_menuSprites[MENU_BALLOON].SetPosition(0f, 0f, LAYER_ORDER);
			f_menuSprites[MENU_BALLOON].SetVisible(false);
			f_gridObject = f_menuSprites[MENU_BALLOON].GetGameObject("Grid_ScrollList");
			f_uiGrid = f_gridObject.GetComponent<UIGrid>();

			GameObject scrollListObject = f_menuSprites[MENU_BALLOON].GetGameObject("SelectMenu_ScrollList");
			f_draggablePanel = scrollListObject.GetComponent<UIDraggablePanel>();

			// The image name zero-pads the guest ID to three digits, so ID 7 gives
			// guest_comment_007.
			f_sprites[SPRITE_TEXT].SetImage(string.Format("guest_comment_{0:D3}", GuestDataManager.GetID(Work.guestType, Work.gameLevel)));

			// レイヤー変更
			Transform[] children = f_sprites[SPRITE_TEXT].GetGameObject().transform.GetComponentsInChildren<Transform>();
			foreach (Transform child in children)
			{
				if (child.parent != f_sprites[SPRITE_TEXT].GetGameObject().transform)
				{
					continue;
				}

				child.gameObject.layer = ConstParams.CAMERA_LAYER_MENU;
			}

			// The text sprite is placed where the balloon's img_00 element sits, but at the
			// game-effect depth.
			Vector3 dummyImagePos = f_menuSprites[MENU_BALLOON].GetPosition("img_00");
			f_sprites[SPRITE_TEXT].SetPosition(dummyImagePos.x, dummyImagePos.y, ConstParams.LAYER_GAME_EFFECT);
			f_sprites[SPRITE_TEXT].SetVisible(false);
		}

		/// <summary>
		/// Each ball is offset in the grid by index times the cell width. Each tray slot's topping
		/// flags are packed into one int, with topping 0 at 4096, topping 1 at 256, topping 2 at 16
		/// and topping 3 at 1. So toppings 0 and 2 give 4112.
		/// </summary>
		private void CreateOrderBall(int index)
		{
			f_orderBalls[index] = AddTask("OrderBall", "orderBall_" + index) as OrderBall;
			f_orderBalls[index].SetFrameParent(f_gridObject, index * f_uiGrid.cellWidth);
			f_orderBalls[index].SetOrderID(f_orderIDs[index]);
			f_orderBalls[index].SetIndex(index);

			int[] ordered = new int[6];
			for (int j = 0; j < Game.TRAY_PUT_MAX; j++)
			{
				for (int i = 0; i < GuestDataManager.ToppingInfo.TOPPING_NUM; i++)
				{
					if (f_toppingInfos[(int)Work.gameLevel, index] != null)
					{
						if (f_toppingInfos[(int)Work.gameLevel, index].parameters[j, i])
						{
							switch (i)
							{
								case 0:
									ordered[j] += 4096;
									break;
								case 1:
									ordered[j] += 256;
									break;
								case 2:
									ordered[j] += 16;
									break;
								case 3:
									++ordered[j];
									break;
							}
						}
					}
				}
			}

			// Sorting makes the stored codes independent of which tray slot each pattern came
			// from. Only the first TRAY_PUT_MAX sorted values are kept.
			System.Array.Sort(ordered);

			for (int i = 0; i < Game.TRAY_PUT_MAX; i++)
			{
				f_orderToppings[index, i] = ordered[i];
			}
		}

		/// <summary>
		/// Returns every order array to its empty state, so a later open starts clean. Exits the
		/// live balls, zeroes toppings and IDs, marks all statuses Unset, and puts the scroll panel
		/// back at zero with no momentum.
		/// </summary>
		private void Reset()
		{
			if (f_orderBalls != null)
			{
				for (int i = 0; i < f_orderBalls.Length; i++)
				{
					if (f_orderBalls[i] != null)
					{
						f_orderBalls[i].Exit();
					}
				}
			}

			int x = f_orderToppings.GetLength(0);
			int y = f_orderToppings.GetLength(1);

			for (int i = 0; i < x; i++)
			{
				for (int j = 0; j < y; j++)
				{
					f_orderToppings[i, j] = 0;
				}
			}

			for (int i = 0; i < f_orderStatuses.Length; i++)
			{
				f_orderStatuses[i] = OrderStatus.Unset;
				f_orderIDs[i] = 0;
			}

			f_orderBalls = null;
			f_toppingInfos = null;
			f_orderCompleteIndex = 0;
			f_guestType = Guest.Type.Unset;
			f_tempOrderIndex = 0;

			f_draggablePanel.currentMomentum = Vector3.zero;
			f_draggablePanel.DisableSpring();
			UpdateValue(0);
		}

		/// <summary>
		/// Moves the panel by value and the clip centre by minus value, so the visible window stays
		/// put while the content shifts. Reset and the opening tween both rely on this.
		/// </summary>
		private void UpdateValue(float value)
		{
			Vector3 position = f_draggablePanel.transform.localPosition;
			position.x = value;
			f_draggablePanel.transform.localPosition = position;

			Vector4 clipRange = f_draggablePanel.panel.clipRange;
			clipRange.x = -value;
			f_draggablePanel.panel.clipRange = clipRange;
		}

		public void Idle()
		{
			SetPhase((int)Phase.Idle);
		}

		public bool IsIdle()
		{
			return GetPhase() == (int)Phase.Idle;
		}

		public void Open(Type type)
		{
			f_type = type;

			SetPhase((int)Phase.Open);
		}

		/// <summary>
		/// Identical to Open: the phase is re-entered, which rebuilds the balloon for the given
		/// type.
		/// </summary>
		public void ReOpen(Type type)
		{
			f_type = type;

			SetPhase((int)Phase.Open);
		}

		public bool IsOpen()
		{
			return GetPhase() == (int)Phase.Open;
		}

		public void Activate()
		{
			SetPhase((int)Phase.Main);
		}

		public bool IsActivate()
		{
			return GetPhase() == (int)Phase.Main;
		}

		/// <summary>
		/// Hides the visuals before Reset, then returns to Idle, so no phase handler runs on the
		/// cleared arrays.
		/// </summary>
		public void Close()
		{
			f_menuSprites[MENU_BALLOON].SetVisible(false);
			f_sprites[SPRITE_TEXT].SetVisible(false);

			Reset();
			SetPhase((int)Phase.Idle);
		}

		/// <summary>
		/// orderIndex must name a ball that exists in f_orderBalls, because _OrderComplete indexes
		/// it on its first frame.
		/// </summary>
		public void CompleteOrder(int orderIndex, bool sePlayed = true)
		{
			f_orderCompleteIndex = orderIndex;
			f_sePlayed = sePlayed;
			SetPhase((int)Phase.OrderComplete);
		}

		public bool IsCompleteOrder()
		{
			return GetPhase() == (int)Phase.OrderComplete;
		}

		public void Show()
		{
			for (int i = 0; i < f_menuSprites.Length; i++)
			{
				f_menuSprites[i].SetVisible(true);
			}

			for (int i = 0; i < f_sprites.Length; i++)
			{
				f_sprites[i].SetVisible(true);
			}
		}

		public void Hide()
		{
			for (int i = 0; i < f_menuSprites.Length; i++)
			{
				f_menuSprites[i].SetVisible(false);
			}

			for (int i = 0; i < f_sprites.Length; i++)
			{
				f_sprites[i].SetVisible(false);
			}
		}

		public void SetTextType(Guest.Type guestType, TextType textType)
		{
			f_guestType = guestType;
			f_textType = textType;

			// The sprite name appends the text key. For guest ID 7 and ResultGood this gives
			// guest_comment_007_good.
			f_sprites[SPRITE_TEXT].SetImageFromSpriteName(string.Format("guest_comment_{0:D3}", GuestDataManager.GetID(guestType, Work.gameLevel)) + "_" + GuestTextNames[(int)textType]);
		}

		public void SetOrderInfo(GuestDataManager.ToppingInfo[,] toppingInfos)
		{
			f_toppingInfos = toppingInfos;
		}

		public int GetOrderList(int index)
		{
			return f_orderIDs[index];
		}

		public int GetOrderMax()
		{
			return f_size;
		}

		public void SetOrderStatus(int index, OrderStatus orderStatus)
		{
			f_orderStatuses[index] = orderStatus;
		}

		public OrderStatus GetOrderStatus(int index)
		{
			return f_orderStatuses[index];
		}

		public int GetOrderTopping(int index, int ballIndex)
		{
			return f_orderToppings[index, ballIndex];
		}

		public void EnableScroll()
		{
			f_draggablePanel.enabled = true;
		}

		public void DisableScroll()
		{
			f_draggablePanel.enabled = false;
		}

		public void SetParent(GameObject parentObject)
		{
			for (int i = 0; i < f_menuSprites.Length; i++)
			{
				f_menuSprites[i].SetParent(parentObject);
			}
		}

		public void SetPosition(float x, float y, float z)
		{
			f_menuSprites[MENU_BALLOON].SetPosition(x, y, z);
		}

		/// <summary>
		/// Only lists with more than two orders are moved. With a cell width of 100 and orderIndex
		/// 2, the list moves to x -200 and the clip centre moves to 200.
		/// </summary>
		public void SetCenter(int orderIndex)
		{
			// そこそこ長い注文のときは行う
			if (f_size > 2)
			{
				// スクロールの初期位置を表示させる
				UIPanel panel = f_menuSprites[MENU_BALLOON].GetGameObject("SelectMenu_ScrollList").GetComponent<UIPanel>();
				Vector4 clipRange = panel.clipRange;

				float add = -f_uiGrid.cellWidth * orderIndex;

				Vector3 pos = f_menuSprites[MENU_BALLOON].GetPosition("SelectMenu_ScrollList");
				f_menuSprites[MENU_BALLOON].SetPosition("SelectMenu_ScrollList", add, pos.y, 0f);

				clipRange.x = -add;
				panel.clipRange = clipRange;
			}
		}
	}
}
