/*
 * Runs the results screen shown after a round as a phase machine that advances one frame at a
 * time. OnAwake loads menus, images and language text, works out the star count in shop mode and
 * builds the sprites. OnUpdate then calls the handler for the current Phase; each handler sets up
 * on phase time 0 and calls SetPhase when its timeline ends. Shop mode counts up balls, scores and
 * stars, while the other mode shows the time-attack top three. Both can then pass through a record
 * effect, an optional Twitter post with a screenshot, the button menu, rewards or an interstitial
 * ad, a fade-out and a once-a-day server check, and finally call Exit with the chosen ExitCode.
 * Game state is read from and written to the static Work object; OnDestroy releases everything
 * OnAwake acquired.
 */
using System;
using UnityEngine;
using JsonFx.Json;
using System.Collections;
using System.Collections.Generic;
using NendUnityPlugin.AD;
using NendUnityPlugin.Common;

namespace Evlelia
{
	/// <summary>
	/// Task whose result is the ExitCode passed to Exit once the player picks a button and every
	/// follow-up phase (reward, ad, server check) has finished.
	/// </summary>
	public class Result : Task
	{
		/// <summary>
		/// The value handed to Exit. The Select button gives Guest in shop mode and Menu otherwise;
		/// Retry and Next map directly.
		/// </summary>
		public enum ExitCode
		{
			Menu,
			Retry,
			Next,
			Guest,
		}

		/// <summary>
		/// The phase order is load-bearing. OnUpdate's tap-to-skip checks compare ranges, so
		/// BallCountUp up to RecordUpdate (exclusive) covers the four shop count-ups, and
		/// TimeAttackBallCountUp up to CharaTalk covers the time-attack count-up and
		/// RecordOverwrite. Inserting or moving a value changes which phases can be skipped.
		/// </summary>
		enum Phase
		{
			FadeIn,
			MenuOpen,
			BallCountUp,
			TechnicleScoreCountUp,
			BonusScoreCountUp,
			TotalScoreCountUp,
			RecordUpdate,
			PostConfirm,
			Screenshot,
			ScreenshotTrans,
			PostWait,
			TimeAttackOpen,
			TimeAttackBallCountUp,
			RecordOverwrite,
			CharaTalk,
			StarCountUp,
			StarCountUpClose,
			ButtonOpen,
			MenuSelect,
			SpecialRewardInfo,
			Advertise,
			FadeOut,
			Reward,
			ConnectBakatakoCheck,
		}

		/// <summary>
		/// Indices into f_menuSprites. MENU_MAX is the array length that CreateSprite fills.
		/// </summary>
		const int MENU_WINDOW = 0;
		const int MENU_STAR = 1;
		const int MENU_MAX = 2;

		/// <summary>
		/// Indices into f_sprites. SPRITE_MAX is the array length.
		/// </summary>
		const int SPRITE_BG = 0;
		const int SPRITE_FADE = 1;
		const int SPRITE_GUEST = 2;
		const int SPRITE_MAX = 3;

		/// <summary>
		/// Frame counts for the rolling-number animations. In _BallCountUp each of the four small
		/// rows gets 5 frames and the large number rolls for 25.
		/// </summary>
		static readonly int TIME_BALL_COUNT_UP = 5;
		static readonly int TIME_SCORE_COUNT_UP = 10;
		static readonly int TIME_BONUS_EFFECT_INTERVAL = 20;

		/// <summary>
		/// Dialogs are created lazily when their phase starts and are set back to null after Exit.
		/// A null value means the next entry into that phase opens a fresh dialog.
		/// </summary>
		YesNoDialog f_confirmDialog;
		OKDialog f_okDialog;
		Result.ExitCode f_exitCode;
		tk2dSprite f_faceSprite;
		/// <summary>
		/// The Reward task is non-null only while one is open. f_rewardType chooses which reward
		/// _Reward opens next.
		/// </summary>
		Reward f_reward;
		Reward.Type f_rewardType;
		int f_bonusEffectIndex;
		/// <summary>
		/// Counted once in OnAwake from the non-zero entries of Work.bonusScores, not counting the
		/// excluded types.
		/// </summary>
		int f_bonusEffectCount;
		/// <summary>
		/// Face suffix indexed by f_starMax (0 to 3), so it needs exactly four entries. Two and
		/// three stars share the same face.
		/// </summary>
		static string[] GuestFaceNames = { "bad", "late", "good", "good" };
		/// <summary>
		/// Stars earned, from 0 to 3. It is computed in OnAwake and stays at 0 outside shop mode or
		/// when time ran out.
		/// </summary>
		int f_starMax;
		/// <summary>
		/// Number of stars already revealed by _StarCountUp. It counts up from 0 to f_starMax
		/// across that phase's frames.
		/// </summary>
		int f_tempStarCount;
		/// <summary>
		/// Accumulated angle in degrees, increased by 10 each frame, that drives the telop wobble
		/// in _StarCountUpClose.
		/// </summary>
		int f_rotateCount;
		/// <summary>
		/// Handle of the best-score effect, or UNSET when none is playing. Every place that stops
		/// the effect resets it to UNSET.
		/// </summary>
		int f_effectID = ConstParams.UNSET;
		/// <summary>
		/// Whether the Next button may be shown and enabled. It is decided once in OnAwake.
		/// </summary>
		bool f_nextEnabled = true;
		/// <summary>
		/// Set true when _Advertise requests an ad. The ad listeners clear it, and _Advertise
		/// leaves the phase once it is false.
		/// </summary>
		bool f_adShown;
		/// <summary>
		/// True only after the player chose Yes to posting. When set, the interstitial ad is
		/// skipped on the way out.
		/// </summary>
		bool f_posted;
		/// <summary>
		/// _PostWait stays in place while this is true. OnPostCancel and OnPostDone clear it.
		/// </summary>
		bool f_postDialogShown;
		/// <summary>
		/// Completion and outcome flags written by the WriteTexture coroutine and polled by
		/// _ScreenshotTrans and _PostWait.
		/// </summary>
		bool f_textureLoaded;
		bool f_textureLoadSuccess;
		/// <summary>
		/// Filled in OnAwake. The exact value "Japanese" selects the jp text set; any other
		/// language uses en.
		/// </summary>
		string f_systemLanguage = string.Empty;
		/// <summary>
		/// Loaded and unloaded as a group through pdb in both modes.
		/// </summary>
		static string[] MenuNames = { "dialog_bonus", "dialog_NewBestScore" };
		MenuSprite[] f_menuSprites = new MenuSprite[MENU_MAX];
		Sprite[] f_sprites = new Sprite[SPRITE_MAX];
		/// <summary>
		/// Screen capture object created in _Screenshot and destroyed in OnDestroy when present.
		/// </summary>
		CaptureObject f_captureObject;
		/// <summary>
		/// Server request in flight during _ConnectBakatakoCheck, or null when none is pending.
		/// </summary>
		WWW f_www;

		/// <summary>
		/// Loads resources before CreateSprite runs, because SetMenu and SetImage there refer to
		/// names that must already be loaded. The mode decides which menus and texts are loaded.
		/// </summary>
		public override void OnAwake()
		{
			base.OnAwake();

			// リソースを読み込む
			pdb.LoadMenu(Result.MenuNames, "MenuPrefabs/result/");
			pdb.LoadImage("dialog_bonus_balloon", "SpritePrefabs/image/result/assets/");
			pdb.LoadMenu("menu_dialog_02", "MenuPrefabs/common/");
			f_systemLanguage = Application.systemLanguage.ToString();
			// Only shop mode loads the star dialog and the guest's result image, and only it
			// computes stars.
			if (Work.gameMode == ConstParams.GameMode.Shop)
			{
				pdb.LoadMenu("menu_result", "MenuPrefabs/result/");
				pdb.LoadMenu("dialog_star", "MenuPrefabs/result/");
				// The guest ID is zero-padded to three digits, so ID 7 gives "guest_result_007".
				// CreateSprite builds the same name.
				pdb.LoadImage("guest_result_" + string.Format("{0:D3}", GuestDataManager.GetID(Work.guestType, Work.gameLevel)), "SpritePrefabs/image/gimmick/assets/");

				// 星の取得数を計算する
				if (Work.gameTimeup)
				{
					// A round that timed out earns no stars whatever its score.
					f_starMax = 0;
				}
				else
				{
					// Checks the three rank thresholds in order and keeps the last one the score
					// reaches. With thresholds 1000, 2000 and 3000 and a total of 2500, f_starMax
					// ends at 2.
					int score = Work.gameTechnicleScore + Work.gameBonusScore;
					for (int i = 0; i < 3; i++)
					{
						int minScore = GuestDataManager.GetRankScore(Work.guestType, Work.gameLevel, i);
						if (score >= minScore) f_starMax = i + 1;
					}
				}
			}
			else
			{
				pdb.LoadMenu("menu_result_sa", "MenuPrefabs/result/");
			}
			LoadText();

			// スプライトを作成する
			CreateSprite();

			// ボーナス演出の数をカウントする
			for (int i = 0; i < (int)ConstParams.BonusType.Num; i++)
			{
				// Nine bonus slots are scanned but Perfect6, Perfect24 and Finish36 are never counted
				// as effects.
				if (Work.bonusScores[i] > 0 && i != (int)ConstParams.BonusType.Perfect6 && i != (int)ConstParams.BonusType.Perfect24 && i != (int)ConstParams.BonusType.Finish36) f_bonusEffectCount++;
			}

			// ネクストが表示できるか
			f_nextEnabled = (Work.gameMode == ConstParams.GameMode.Shop);
			// Next is offered only in shop mode, not for the Gourmet guest, and not when the
			// following guest type at this level is locked. The check relies on guest types being
			// numbered consecutively.
			if (f_nextEnabled)
			{
				if (Work.guestType == Guest.Type.Gourmet) f_nextEnabled = false;
				else if (Work.gameData.GetStageState((Guest.Type)(Work.guestType + 1), Work.gameLevel) == ConstParams.StageState.Lock) f_nextEnabled = false;
			}
			if (!f_nextEnabled)
			{
				// Hidden now so the button stays off even before _ButtonOpen sets its visibility
				// from f_nextEnabled.
				f_menuSprites[MENU_WINDOW].SetVisible("button_Next", false);
			}

			// ボタンを無効化する
			Disable();

			// リスナーを登録する
			if (NendAdInterstitial.Instance)
			{
				// The ad plugin is a shared singleton. These handlers are removed in OnDestroy so
				// it does not call back into a finished task.
				NendAdInterstitial.Instance.AdLoaded += OnFinishLoadInterstitialAd;
				NendAdInterstitial.Instance.AdShown += OnShowInterstitialAd;
				NendAdInterstitial.Instance.AdClicked += OnClickInterstitialAd;
			}
		}

		/// <summary>
		/// Runs the current phase's handler first, then applies tap-to-skip. A skip's SetPhase
		/// therefore overrides whatever the handler chose in the same frame.
		/// </summary>
		public override void OnUpdate()
		{
			base.OnUpdate();

			switch ((Result.Phase)GetPhase())
			{
				case Phase.FadeIn: _FadeIn(); break;
				case Phase.MenuOpen: _MenuOpen(); break;
				case Phase.BallCountUp: _BallCountUp(); break;
				case Phase.TechnicleScoreCountUp: _TechnicleScoreCountUp(); break;
				case Phase.BonusScoreCountUp: _BonusScoreCountUp(); break;
				case Phase.TotalScoreCountUp: _TotalScoreCountUp(); break;
				case Phase.RecordUpdate: _RecordUpdate(); break;
				case Phase.PostConfirm: _PostConfirm(); break;
				case Phase.Screenshot: _Screenshot(); break;
				case Phase.ScreenshotTrans: _ScreenshotTrans(); break;
				case Phase.PostWait: _PostWait(); break;
				case Phase.TimeAttackOpen: _TimeAttackOpen(); break;
				case Phase.TimeAttackBallCountUp: _TimeAttackBallCountUp(); break;
				case Phase.RecordOverwrite: _RecordOverwrite(); break;
				case Phase.CharaTalk: _CharaTalk(); break;
				case Phase.StarCountUp: _StarCountUp(); break;
				case Phase.StarCountUpClose: _StarCountUpClose(); break;
				case Phase.ButtonOpen: _ButtonOpen(); break;
				case Phase.MenuSelect: _MenuSelect(); break;
				case Phase.SpecialRewardInfo: _SpecialRewardInfo(); break;
				case Phase.Advertise: _Advertise(); break;
				case Phase.FadeOut: _FadeOut(); break;
				case Phase.Reward: _Reward(); break;
				case Phase.ConnectBakatakoCheck: _ConnectBakatakoCheck(); break;
			}

			// 数え上げの高速表示
			if (GetPhase() >= (int)Phase.BallCountUp && GetPhase() < (int)Phase.RecordUpdate)
			{
				// A tap during any shop count-up writes every final number at once and jumps to
				// the phase the count-up would have reached, using the same stageScoreUpdated
				// branch as _TotalScoreCountUp.
				if (touchPointer.GetTouchStatus(0) == TouchStatus.Began)
				{
					f_menuSprites[MENU_WINDOW].SetVisible("number_00_l_red_0", true);
					f_menuSprites[MENU_WINDOW].SetVisible("number_02_s_olive_0", true);
					f_menuSprites[MENU_WINDOW].SetVisible("number_03_s_olive_0", true);
					f_menuSprites[MENU_WINDOW].SetVisible("number_04_s_olive_0", true);
					f_menuSprites[MENU_WINDOW].SetVisible("number_05_s_olive_0", true);
					f_menuSprites[MENU_WINDOW].SetNumberValue("number_00_l_red_0", Work.ballMax, MenuSprite.AlignmentType.Center, false);
					f_menuSprites[MENU_WINDOW].SetNumberValue("number_02_s_olive_0", Work.ballCounts[3], MenuSprite.AlignmentType.Center, false);
					f_menuSprites[MENU_WINDOW].SetNumberValue("number_03_s_olive_0", Work.ballCounts[2], MenuSprite.AlignmentType.Center, false);
					f_menuSprites[MENU_WINDOW].SetNumberValue("number_04_s_olive_0", Work.ballCounts[1], MenuSprite.AlignmentType.Center, false);
					f_menuSprites[MENU_WINDOW].SetNumberValue("number_05_s_olive_0", Work.ballCounts[0], MenuSprite.AlignmentType.Center, false);
					f_menuSprites[MENU_WINDOW].SetVisible("number_00_s_olive_0", true);
					f_menuSprites[MENU_WINDOW].SetNumberValue("number_00_s_olive_0", Work.gameTechnicleScore, MenuSprite.AlignmentType.Right, false);
					f_menuSprites[MENU_WINDOW].SetVisible("number_01_s_olive_0", true);
					f_menuSprites[MENU_WINDOW].SetNumberValue("number_01_s_olive_0", Work.gameBonusScore, MenuSprite.AlignmentType.Right, false);
					f_menuSprites[MENU_WINDOW].SetVisible("number_01_l_red_0", true);
					f_menuSprites[MENU_WINDOW].SetNumberValue("number_01_l_red_0", Work.gameTechnicleScore + Work.gameBonusScore, MenuSprite.AlignmentType.Right, false);

					// レコード登録へ移動する
					if (Work.stageScoreUpdated) SetPhase((int)Phase.RecordUpdate);

					// 星の数え上げフェーズへ移動する
					else SetPhase((int)Phase.StarCountUp);
				}
			}
			else if (GetPhase() >= (int)Phase.TimeAttackBallCountUp && GetPhase() < (int)Phase.CharaTalk)
			{
				// A tap during the time-attack count-up or the record rewrite puts the digits into
				// the end state of RecordOverwrite (full alpha, 48 by 56 scale, new scores,
				// highlight bar at full width) before moving on.
				if (touchPointer.GetTouchStatus(0) == TouchStatus.Began)
				{
					f_menuSprites[MENU_WINDOW].SetVisible("number_00_l_red_0", true);
					f_menuSprites[MENU_WINDOW].SetNumberValue("number_00_l_red_0", Work.ballMax, MenuSprite.AlignmentType.Center, false);

					// UNSET means no top-three entry changed, so there is no record animation to
					// finish and the flow goes straight to the buttons.
					int overwriteRank = GetOverwriteRank();
					if (overwriteRank != ConstParams.UNSET)
					{
						// Rank 0 gives "number_01_s_olive_0". The objects named "0", "1" and "2"
						// are looked up under that number.
						string numberName = "number_" + string.Format("{0:D2}", overwriteRank + 1) + "_s_olive_0";
						int[] scores = Work.gameData.GetTimeAttackScores(Work.timeMode);
						for (int i = 0; i < 3; i++)
						{
							MenuSprite.ObjectInfo objectInfo = f_menuSprites[MENU_WINDOW].GetObjectInfo(string.Empty + (i), numberName);
							f_menuSprites[MENU_WINDOW].CancelMoveAlpha(objectInfo);
							f_menuSprites[MENU_WINDOW].CancelMoveScale(objectInfo);
							f_menuSprites[MENU_WINDOW].SetAlpha(objectInfo, 255f);
							f_menuSprites[MENU_WINDOW].SetScale(objectInfo, 48f, 56f, 1f);
							f_menuSprites[MENU_WINDOW].SetNumberValue("number_" + string.Format("{0:D2}", i + 1) + "_s_olive_0", scores[i], MenuSprite.AlignmentType.Right, false);
						}
						// Rank 1 gives "eff_newscore_base2", the highlight bar behind the second
						// row.
						string baseName = "eff_newscore_base" + (GetOverwriteRank() + 1);
						f_menuSprites[MENU_WINDOW].SetVisible(baseName, true);
						f_menuSprites[MENU_WINDOW].CancelMoveScale(baseName);
						f_menuSprites[MENU_WINDOW].SetScale(baseName, 480f, 64f, 1f);

						// レコード更新メッセージフェーズへ移動する
						SetPhase((int)Phase.CharaTalk);
					}

					// ファイトシートボタンの表示へ移動する
					else SetPhase((int)Phase.ButtonOpen);
				}
			}
			else if (GetPhase() == (int)Phase.StarCountUp)
			{
				// A tap during the star count-up cancels every running tween and shows the
				// finished star dialog: the balloon, all earned stars lit, the telop for
				// f_starMax, the dimming at half alpha and the guest in place with its final face.
				if (touchPointer.GetTouchStatus(0) == TouchStatus.Began)
				{
					f_menuSprites[MENU_STAR].SetVisible(true);
					f_menuSprites[MENU_STAR].SetVisible("img_balloon", true);
					f_menuSprites[MENU_STAR].SetVisible("star", true);
					f_menuSprites[MENU_STAR].SetVisible("img_shine", true);
					f_menuSprites[MENU_STAR].SetVisible("telop", true);
					f_menuSprites[MENU_STAR].CancelMoveScale("img_balloon");
					f_menuSprites[MENU_STAR].SetScale("img_balloon", 610f, 296f, 1f);
					f_menuSprites[MENU_STAR].CancelMoveScale("star");
					f_menuSprites[MENU_STAR].SetScale("star", 1f, 1f, 1f);
					f_menuSprites[MENU_STAR].CancelMoveAlpha("img_shine");
					f_menuSprites[MENU_STAR].SetAlpha("img_shine", 255f);
					f_menuSprites[MENU_STAR].ChangeSprite("telop", "eff_star_telop" + f_starMax);
					f_menuSprites[MENU_STAR].CancelMoveScale("telop");
					f_menuSprites[MENU_STAR].SetScale("telop", 377f, 97f, 1f);
					f_sprites[SPRITE_FADE].SetVisible(true);
					f_sprites[SPRITE_FADE].CancelMoveAlpha();
					f_sprites[SPRITE_FADE].SetAlpha(128f);
					f_sprites[SPRITE_GUEST].GetGameObject().SetActive(true);
					f_sprites[SPRITE_GUEST].CancelMovePosition();
					f_sprites[SPRITE_GUEST].SetPosition(0f, -30f, ConstParams.LAYER_MAIN_UI -100f);
					// Builds the same face name that _StarCountUp sets at the end of its timeline.
					f_faceSprite.SetSprite("guest_" + string.Format("{0:D3}", GuestDataManager.GetID(Work.guestType, Work.gameLevel)) + "_" + GuestFaceNames[f_starMax]);
					for (int i = 0; i < f_starMax; i++)
					{
						f_menuSprites[MENU_STAR].CancelMoveScale(string.Empty + (i + 1));
						f_menuSprites[MENU_STAR].SetScale(string.Empty + (i + 1), 112f, 108f, 1f);
						if (i < f_starMax) f_menuSprites[MENU_STAR].ChangeSprite(string.Empty + (i + 1), "eff_star_on");
					}

					// 星の演出終了フェーズへ移動する
					SetPhase((int)Phase.StarCountUpClose);
				}
			}
			else if (GetPhase() == (int)Phase.StarCountUpClose
				&& GetPhaseTime() < 50)
			{
				// Jumping to frame 50 brings _StarCountUpClose's closing animation at frame 60 ten
				// frames later. The telop wobble keeps running until then.
				if (touchPointer.GetTouchStatus(0) == TouchStatus.Began)
				{
					SetPhaseTime(50);
				}
			}
		}

		public override void OnResume()
		{
		}

		/// <summary>
		/// Stops any running effect, unloads the same resources OnAwake loaded for the mode,
		/// detaches the ad listeners and destroys the capture.
		/// </summary>
		public override void OnDestroy()
		{
			base.OnDestroy();

			// エフェクトを停止する
			if (f_effectID != ConstParams.UNSET) Work.effectManager.StopEffect(f_effectID);

			// リソースを解放する
			pdb.UnloadMenu(Result.MenuNames);
			pdb.UnloadImage("dialog_bonus_balloon");
			pdb.UnloadMenu("menu_dialog_02");
			// Both language variants are unloaded, whichever LoadText picked; a name not loaded
			// is passed over.
			pdb.UnloadText("system_text_jp");
			pdb.UnloadText("guest_name_jp");
			pdb.UnloadText("level_name_jp");
			pdb.UnloadText("time_jp");
			pdb.UnloadText("system_text_en");
			pdb.UnloadText("guest_name_en");
			pdb.UnloadText("level_name_en");
			pdb.UnloadText("time_en");
			if (Work.gameMode == ConstParams.GameMode.Shop)
			{
				pdb.UnloadMenu("menu_result");
				pdb.UnloadMenu("dialog_star");
				// Unloads the result image of every guest type at this level, which includes the
				// one image OnAwake loaded.
				for (int i = 0; i < (int)Guest.Type.Num; i++)
				{
					pdb.UnloadImage("guest_result_" + string.Format("{0:D3}", GuestDataManager.GetID((Guest.Type)i, Work.gameLevel)));
				}
			}
			else
			{
				pdb.UnloadMenu("menu_result_sa");
			}

			// リスナーを登録解除する
			if (NendAdInterstitial.Instance)
			{
				// Must mirror the subscriptions made in OnAwake, handler for handler.
				NendAdInterstitial.Instance.AdLoaded -= OnFinishLoadInterstitialAd;
				NendAdInterstitial.Instance.AdShown -= OnShowInterstitialAd;
				NendAdInterstitial.Instance.AdClicked -= OnClickInterstitialAd;
			}

			//　スクショを削除する
			if (f_captureObject) Destroy(f_captureObject);
		}

		/// <summary>
		/// Starts the fade-in wipe and shows the window and background on the first frame, then
		/// waits until the wipe stops before choosing the mode's opening phase.
		/// </summary>
		void _FadeIn()
		{
			if (GetPhaseTime() == 0)
			{
				Work.wipe.Play(Wipe.Type.CustomColorFadeIn);
				Work.ShowAd();
				f_menuSprites[MENU_WINDOW].SetVisible(true);
				f_sprites[SPRITE_BG].SetVisible(true);
			}
			else if (!Work.wipe.IsPlaying())
			{
				if (Work.gameMode == ConstParams.GameMode.Shop) SetPhase((int)Phase.MenuOpen);
				else SetPhase((int)Phase.TimeAttackOpen);
			}
		}

		/// <summary>
		/// The character icon slides up over 10 frames from a point its own height plus 10 below
		/// its layout position. At frame 10 the title grows from zero scale and fades in, and at
		/// frame 20 the count-up starts.
		/// </summary>
		void _MenuOpen()
		{
			if (GetPhaseTime() == 0)
			{
				Vector3 position = f_menuSprites[MENU_WINDOW].GetPosition("icon_chara");
				f_menuSprites[MENU_WINDOW].SetVisible("icon_chara", true);
				f_menuSprites[MENU_WINDOW].SetPosition("icon_chara", position.x, position.y - f_menuSprites[MENU_WINDOW].GetScale("icon_chara").y - 10f, position.z);
				f_menuSprites[MENU_WINDOW].MovePosition("icon_chara", position, 10, MoveMode.Sub, MoveLoopType.None, 0);
			}
			else if (GetPhaseTime() == 10)
			{
				Vector3 scale = f_menuSprites[MENU_WINDOW].GetScale("title_today");
				f_menuSprites[MENU_WINDOW].SetVisible("title_today", true);
				f_menuSprites[MENU_WINDOW].SetScale("title_today", 0f, 0f, 1f);
				f_menuSprites[MENU_WINDOW].SetAlpha("title_today", 0f);
				f_menuSprites[MENU_WINDOW].MoveScale("title_today", scale, 10, MoveMode.Sub, MoveLoopType.None, 0);
				f_menuSprites[MENU_WINDOW].MoveAlpha("title_today", 255f, 5, MoveMode.Sub, MoveLoopType.None, 0);
			}
			else if (GetPhaseTime() >= 20)
			{
				SetPhase((int)Phase.BallCountUp);
			}
		}

		/// <summary>
		/// The large number rolls random values on frames 0 to 24 and settles on ballMax at 25. The
		/// small rows roll in 5-frame blocks and settle at the end of their block: ballCounts[3] at
		/// 5, [2] at 10, [1] at 15 and [0] at 20. Frames 21 to 29 do nothing, and frame 30 moves
		/// on.
		/// </summary>
		void _BallCountUp()
		{
				if (GetPhaseTime() == 0)
				{
					f_menuSprites[MENU_WINDOW].SetVisible("number_00_l_red_0", true);
					f_menuSprites[MENU_WINDOW].SetVisible("number_02_s_olive_0", true);
				}

				if (GetPhaseTime() < TIME_BALL_COUNT_UP * 5)
				{
					f_menuSprites[MENU_WINDOW].SetNumberValue("number_00_l_red_0", UnityEngine.Random.Range(0, 100), MenuSprite.AlignmentType.Center, false);
					// A tick sound on every even frame while numbers roll.
					if (GetPhaseTime() % 2 == 0) soundPlayer.PlaySe("se_select", 0.0f, false, SoundPlayer.SeChannel.Play1);
				}
				else if (GetPhaseTime() == TIME_BALL_COUNT_UP * 5) f_menuSprites[MENU_WINDOW].SetNumberValue("number_00_l_red_0", Work.ballMax, MenuSprite.AlignmentType.Center, false);
				if (GetPhaseTime() <= TIME_BALL_COUNT_UP)
				{
					f_menuSprites[MENU_WINDOW].SetNumberValue("number_02_s_olive_0", UnityEngine.Random.Range(0, 100), MenuSprite.AlignmentType.Center, false);
					if (GetPhaseTime() == TIME_BALL_COUNT_UP) f_menuSprites[MENU_WINDOW].SetNumberValue("number_02_s_olive_0", Work.ballCounts[3], MenuSprite.AlignmentType.Center, false);
				}

				else if (GetPhaseTime() <= TIME_BALL_COUNT_UP * 2)
				{
					// Each row becomes visible on the first frame of its own block, so the rows
					// appear one after another.
					if (GetPhaseTime() == TIME_BALL_COUNT_UP + 1) f_menuSprites[MENU_WINDOW].SetVisible("number_03_s_olive_0", true);
					f_menuSprites[MENU_WINDOW].SetNumberValue("number_03_s_olive_0", UnityEngine.Random.Range(0, 100), MenuSprite.AlignmentType.Center, false);
					if (GetPhaseTime() == TIME_BALL_COUNT_UP * 2) f_menuSprites[MENU_WINDOW].SetNumberValue("number_03_s_olive_0", Work.ballCounts[2], MenuSprite.AlignmentType.Center, false);
				}
				else if (GetPhaseTime() <= TIME_BALL_COUNT_UP * 3)
				{
					if (GetPhaseTime() == TIME_BALL_COUNT_UP * 2 + 1) f_menuSprites[MENU_WINDOW].SetVisible("number_04_s_olive_0", true);
					f_menuSprites[MENU_WINDOW].SetNumberValue("number_04_s_olive_0", UnityEngine.Random.Range(0, 100), MenuSprite.AlignmentType.Center, false);
					if (GetPhaseTime() == TIME_BALL_COUNT_UP * 3) f_menuSprites[MENU_WINDOW].SetNumberValue("number_04_s_olive_0", Work.ballCounts[1], MenuSprite.AlignmentType.Center, false);
				}
				else if (GetPhaseTime() <= TIME_BALL_COUNT_UP * 4)
				{
					if (GetPhaseTime() == TIME_BALL_COUNT_UP * 3 + 1) f_menuSprites[MENU_WINDOW].SetVisible("number_05_s_olive_0", true);
					f_menuSprites[MENU_WINDOW].SetNumberValue("number_05_s_olive_0", UnityEngine.Random.Range(0, 100), MenuSprite.AlignmentType.Center, false);
					if (GetPhaseTime() == TIME_BALL_COUNT_UP * 4) f_menuSprites[MENU_WINDOW].SetNumberValue("number_05_s_olive_0", Work.ballCounts[0], MenuSprite.AlignmentType.Center, false);
				}
				else if (GetPhaseTime() == TIME_BALL_COUNT_UP * 6) SetPhase((int)Phase.TechnicleScoreCountUp);
		}

		/// <summary>
		/// Shows random values up to 9,999,999 for 10 frames, then on frame 10 writes the real
		/// technical score, plays the score sound and advances in the same frame.
		/// </summary>
		void _TechnicleScoreCountUp()
		{
			if (GetPhaseTime() == 0) f_menuSprites[MENU_WINDOW].SetVisible("number_00_s_olive_0", true);
			if (GetPhaseTime() < TIME_SCORE_COUNT_UP)
			{
				f_menuSprites[MENU_WINDOW].SetNumberValue("number_00_s_olive_0", UnityEngine.Random.Range(0, 10000000), MenuSprite.AlignmentType.Right, false);
				if (GetPhaseTime() % 2 == 0) soundPlayer.PlaySe("se_select", 0.0f, false, SoundPlayer.SeChannel.Play1);
			}
			else if (GetPhaseTime() == TIME_SCORE_COUNT_UP)
			{
				soundPlayer.PlaySe("se_score", 0.0f, false, SoundPlayer.SeChannel.Unset);
				f_menuSprites[MENU_WINDOW].SetNumberValue("number_00_s_olive_0", Work.gameTechnicleScore, MenuSprite.AlignmentType.Right, false);
				SetPhase((int)Phase.BonusScoreCountUp);
			}
		}

		/// <summary>
		/// Same 10-frame timeline as the technical score, for the bonus score.
		/// </summary>
		void _BonusScoreCountUp()
		{
			if (GetPhaseTime() == 0) f_menuSprites[MENU_WINDOW].SetVisible("number_01_s_olive_0", true);
			if (GetPhaseTime() < TIME_SCORE_COUNT_UP)
			{
				f_menuSprites[MENU_WINDOW].SetNumberValue("number_01_s_olive_0", UnityEngine.Random.Range(0, 10000000), MenuSprite.AlignmentType.Right, false);
				if (GetPhaseTime() % 2 == 0) soundPlayer.PlaySe("se_select", 0.0f, false, SoundPlayer.SeChannel.Play1);
			}
			else if (GetPhaseTime() == TIME_SCORE_COUNT_UP)
			{
				soundPlayer.PlaySe("se_score", 0.0f, false, SoundPlayer.SeChannel.Unset);
				f_menuSprites[MENU_WINDOW].SetNumberValue("number_01_s_olive_0", Work.gameBonusScore, MenuSprite.AlignmentType.Right, false);
				SetPhase((int)Phase.TotalScoreCountUp);
			}
		}

		/// <summary>
		/// Same timeline for the total. Here the plain else fires from frame 10 onward, and the
		/// next phase depends on whether this round set a new stage best.
		/// </summary>
		void _TotalScoreCountUp()
		{
			if (GetPhaseTime() == 0) f_menuSprites[MENU_WINDOW].SetVisible("number_01_l_red_0", true);
			if (GetPhaseTime() < TIME_SCORE_COUNT_UP)
			{
				f_menuSprites[MENU_WINDOW].SetNumberValue("number_01_l_red_0", UnityEngine.Random.Range(0, 10000000), MenuSprite.AlignmentType.Right, false);
				if (GetPhaseTime() % 2 == 0) soundPlayer.PlaySe("se_select", 0.0f, false, SoundPlayer.SeChannel.Play1);
			}
			else
			{
				soundPlayer.PlaySe("se_score", 0.0f, false, SoundPlayer.SeChannel.Unset);
				f_menuSprites[MENU_WINDOW].SetNumberValue("number_01_l_red_0", Work.gameTechnicleScore + Work.gameBonusScore, MenuSprite.AlignmentType.Right, false);
				if (Work.stageScoreUpdated) SetPhase((int)Phase.RecordUpdate);
				else SetPhase((int)Phase.StarCountUp);
			}
		}

		/// <summary>
		/// Plays the best-score effect at a fixed screen position with the previous total, and
		/// keeps its handle so PostConfirm, ButtonOpen or OnDestroy can stop it. The phase moves on
		/// after 15 frames.
		/// </summary>
		void _RecordUpdate()
		{
			if (GetPhaseTime() == 0)
			{
				f_effectID = Work.effectManager.PlayEffect(
					Effect.Type.BestScore, 78f, -86f, ConstParams.LAYER_GAME_EFFECT-10f,
					null, Work.lastTotalScore);
				soundPlayer.PlaySe("jingle_score", 0.0f, false, SoundPlayer.SeChannel.Unset);
			}
			else if (GetPhaseTime() >= 15)
			{
				SetPhase((int)Phase.PostConfirm);
			}

		}

		/// <summary>
		/// The dialog goes through three frame states: create it, close it once an item is chosen,
		/// then act on the choice when it reports closed. If posting to Twitter is not possible, no
		/// dialog opens and the flow goes to the mode's next phase.
		/// </summary>
		void _PostConfirm()
		{
			if (f_confirmDialog == null)
			{
				f_posted = false;

				// SNSと連携していないと完了
				if (SocialConnector.CanPostToType(SocialConnector.ServiceType.Twitter))
				{
					// Reached from RecordUpdate in shop mode and from CharaTalk in time attack, so
					// either mode can post.
					f_confirmDialog = AddTask("YesNoDialog", "yesNoDialog") as YesNoDialog;
					f_confirmDialog.Open(YesNoDialog.Type.Twitter);
				}
				else if (Work.gameMode == ConstParams.GameMode.Shop) SetPhase((int)Phase.StarCountUp);
				else SetPhase((int)Phase.ButtonOpen);
			}
			else if (f_confirmDialog.IsMenuDecided())
			{
				f_confirmDialog.Close(Dialog.CloseOption.Default);
			}
			else if (f_confirmDialog.IsClosed())
			{
				Work.effectManager.StopEffect(f_effectID);
				f_effectID = ConstParams.UNSET;
				if (f_confirmDialog.GetSelectedMenu() == YesNoDialog.MenuItem.Yes)
				{
					f_postDialogShown = false;
					f_posted = true;

					//スクリーンショットを取る
					SetPhase((int)Phase.Screenshot);
				}
				else if (Work.gameMode == ConstParams.GameMode.Shop) SetPhase((int)Phase.StarCountUp);
				else SetPhase((int)Phase.ButtonOpen);
				// Exiting and clearing the field lets a later entry into this phase open a fresh
				// dialog.
				f_confirmDialog.Exit();
				f_confirmDialog = null;
			}
		}

		/// <summary>
		/// Starts a capture from the menu camera on the first call and polls it on later frames,
		/// saving it as "image" once it is done.
		/// </summary>
		void _Screenshot()
		{
			if (f_captureObject == null)
			{
				f_captureObject = CaptureObject.Start(Work.menuCamera);
			}
			else if (f_captureObject.IsCaptured())
			{
				f_captureObject.Save("image");
				SetPhase((int)Phase.ScreenshotTrans);
			}
		}

		/// <summary>
		/// Starts WriteTexture once on frame 0 and waits for it to finish. f_textureLoaded is set
		/// even on failure, so this phase does not stall.
		/// </summary>
		void _ScreenshotTrans()
		{
			if (GetPhaseTime() == 0)
			{
				f_textureLoaded = false;
				f_textureLoadSuccess = false;
				StartCoroutine("WriteTexture");
			}
			else if (f_textureLoaded)
			{
				SetPhase((int)Phase.PostWait);
			}
		}

		void _PostWait()
		{
			if (GetPhaseTime() == 0)
			{
				// すぐに抜けないとボタンが押せない
				SetPhaseTime(1);

				// The image path stays null when the copy failed, so the post goes out as text
				// only.
				string image = null;
				if (f_textureLoadSuccess)
				{
					image = Application.persistentDataPath + "/image.png";
				}

				SocialConnector.PostMessage(SocialConnector.ServiceType.Twitter, GetTweetText(), null, image);
			}
			else if (!f_postDialogShown)
			{
				if (Work.gameMode == ConstParams.GameMode.Shop) SetPhase((int)Phase.StarCountUp);
				else SetPhase((int)Phase.ButtonOpen);
			}
		}

		/// <summary>
		/// The character slides up 200 units over 10 frames. At frame 10 the balloon grows from
		/// zero scale and fades in, and from frame 21 the count-up starts.
		/// </summary>
		void _TimeAttackOpen()
		{
			if (GetPhaseTime() == 0)
			{
				f_menuSprites[MENU_WINDOW].SetVisible("img_chara", true);
				Vector3 position = f_menuSprites[MENU_WINDOW].GetPosition("img_chara");
				f_menuSprites[MENU_WINDOW].SetPosition("img_chara", position.x, position.y - 200f, position.z);
				f_menuSprites[MENU_WINDOW].MovePosition("img_chara", position, 10, MoveMode.Sub, MoveLoopType.None, 0);
			}
			else if (GetPhaseTime() == 10)
			{
				f_menuSprites[MENU_WINDOW].SetVisible("img_balloon", true);
				Vector3 scale = f_menuSprites[MENU_WINDOW].GetScale("img_balloon");
				f_menuSprites[MENU_WINDOW].SetScale("img_balloon", 0f, 0f, 0f);
				f_menuSprites[MENU_WINDOW].MoveScale("img_balloon", scale, 10, MoveMode.Sub, MoveLoopType.None, 0);
				f_menuSprites[MENU_WINDOW].SetAlpha("img_balloon", 0f);
				f_menuSprites[MENU_WINDOW].MoveAlpha("img_balloon", 255f, 5, MoveMode.Sub, MoveLoopType.None, 0);
			}
			else if (GetPhaseTime() > 20)
			{
				SetPhase((int)Phase.TimeAttackBallCountUp);
			}
		}

		/// <summary>
		/// Rolls the ball number through random values up to 999 on frames 0 to 4 and settles on
		/// ballMax with a score sound at frame 5. From frame 6 it branches on whether a top-three
		/// entry changed.
		/// </summary>
		void _TimeAttackBallCountUp()
		{
			if (GetPhaseTime() == 0) f_menuSprites[MENU_WINDOW].SetVisible("number_00_l_red_0", true);
			if (GetPhaseTime() <= TIME_BALL_COUNT_UP)
			{
				f_menuSprites[MENU_WINDOW].SetNumberValue("number_00_l_red_0", UnityEngine.Random.Range(0, 1000), MenuSprite.AlignmentType.Center, false);
				if (GetPhaseTime() == TIME_BALL_COUNT_UP)
				{
					soundPlayer.PlaySe("se_score", 0.0f, false, SoundPlayer.SeChannel.Unset);
					f_menuSprites[MENU_WINDOW].SetNumberValue("number_00_l_red_0", Work.ballMax, MenuSprite.AlignmentType.Center, false);
				}
				else if (GetPhaseTime() % 2 == 0) soundPlayer.PlaySe("se_select", 0.0f, false, SoundPlayer.SeChannel.Play1);
			}
			else if (GetPhaseTime() > TIME_BALL_COUNT_UP)
			{
				int overwriteRank = GetOverwriteRank();
				if (overwriteRank != ConstParams.UNSET) SetPhase((int)Phase.RecordOverwrite);
				else SetPhase((int)Phase.ButtonOpen);
			}
		}

		/// <summary>
		/// Timeline for a changed top-three entry. Frame 0 fades out the digits of the changed row
		/// over 10 frames. Frame 16 writes all three saved scores and fades those digits back in at
		/// double size, shrinking to normal over 20 frames. Frame 26 grows that row's highlight bar
		/// from zero width over 7 frames. After frame 40 it moves on.
		/// </summary>
		void _RecordOverwrite()
		{
			if (GetPhaseTime() == 0)
			{
				int overwriteRank = GetOverwriteRank();
				string numberName = "number_" + string.Format("{0:D2}", overwriteRank + 1) + "_s_olive_0";
				for (int i = 0; i < 3; i++)
				{
					MenuSprite.ObjectInfo objectInfo = f_menuSprites[MENU_WINDOW].GetObjectInfo(string.Empty + (i), numberName);
					f_menuSprites[MENU_WINDOW].MoveAlpha(objectInfo, 0f, 10, MoveMode.Sub, MoveLoopType.None, 0);
				}
			}
			else if (GetPhaseTime() == 16)
			{
				int overwriteRank = GetOverwriteRank();
				string numberName = "number_" + string.Format("{0:D2}", overwriteRank + 1) + "_s_olive_0";
				int[] scores = Work.gameData.GetTimeAttackScores(Work.timeMode);
				for (int i = 0; i < 3; i++)
				{
					MenuSprite.ObjectInfo objectInfo = f_menuSprites[MENU_WINDOW].GetObjectInfo(string.Empty + (i), numberName);
					f_menuSprites[MENU_WINDOW].MoveAlpha(objectInfo, 255f, 20, MoveMode.Add, MoveLoopType.None, 0);
					Vector3 scale = objectInfo.gameObject.transform.localScale;
					f_menuSprites[MENU_WINDOW].SetScale(objectInfo, scale.x * 2f, scale.y * 2f, scale.z);
					f_menuSprites[MENU_WINDOW].MoveScale(objectInfo, scale.x, scale.y, scale.z, 20, MoveMode.Add, MoveLoopType.None, 0);
					f_menuSprites[MENU_WINDOW].SetNumberValue("number_" + string.Format("{0:D2}", i + 1) + "_s_olive_0", scores[i], MenuSprite.AlignmentType.Right, false);
				}
			}
			else if (GetPhaseTime() == 26)
			{
				string baseName = "eff_newscore_base" + (GetOverwriteRank() + 1);
				f_menuSprites[MENU_WINDOW].SetVisible(baseName, true);
				Vector3 scale = f_menuSprites[MENU_WINDOW].GetScale(baseName);
				f_menuSprites[MENU_WINDOW].SetScale(baseName, 0f, scale.y, scale.z);
				f_menuSprites[MENU_WINDOW].MoveScale(baseName, scale, 7, MoveMode.Sub, MoveLoopType.None, 0);
				soundPlayer.PlaySe("jingle_score", 0f, false, SoundPlayer.SeChannel.Unset);
			}
			else if (GetPhaseTime() > 40)
			{
				SetPhase((int)Phase.CharaTalk);
			}
		}

		/// <summary>
		/// Pops the character's speech balloon from 60 percent scale over 10 frames and puts the
		/// digits of every row into their final state. After frame 10 it moves to the post prompt.
		/// </summary>
		void _CharaTalk()
		{
			if (GetPhaseTime() == 0)
			{
				f_menuSprites[MENU_WINDOW].SetVisible("eff_newscore_talk", true);
				Vector3 scale = f_menuSprites[MENU_WINDOW].GetScale("eff_newscore_talk");
				f_menuSprites[MENU_WINDOW].SetScale("eff_newscore_talk", scale.x * 0.6f, scale.y * 0.6f, scale.z);
				f_menuSprites[MENU_WINDOW].MoveScale("eff_newscore_talk", scale.x, scale.y, scale.z, 10, MoveMode.OutBack, MoveLoopType.None, 0);
				for (int i = 0; i < 3; i++)
				{
					MenuSprite.ObjectInfo objectInfo = f_menuSprites[MENU_WINDOW].GetObjectInfo(string.Empty + (i), "number_" + string.Format("{0:D2}", i + 1) + "_s_olive_0");
					f_menuSprites[MENU_WINDOW].SetAlpha(objectInfo, 255f);
					f_menuSprites[MENU_WINDOW].SetScale(objectInfo, 48f, 56f, 1f);
				}
			}
			else if (GetPhaseTime() > (10))
			{
				SetPhase((int)Phase.PostConfirm);
			}
		}

		/// <summary>
		/// Shows the star dialog, dimming and guest on frame 0. Star k starts growing at frame 15 +
		/// 15(k-1) and lights up 11 frames later. With 2 stars, star 1 grows at 15 and lights at
		/// 26, star 2 grows at 30 and lights at 41, the telop appears at 15 + 15·3 + 10 = 70, and
		/// the phase ends at 86.
		/// </summary>
		void _StarCountUp()
		{
			if (GetPhaseTime() == 0)
			{
				f_menuSprites[MENU_STAR].SetVisible(true);
				f_menuSprites[MENU_STAR].SetVisible("img_balloon", true);
				f_menuSprites[MENU_STAR].SetVisible("star", true);
				Vector3 scale = f_menuSprites[MENU_STAR].GetScale("img_balloon");
				f_menuSprites[MENU_STAR].SetScale("img_balloon", scale.x * 0.6f, scale.y * 0.6f, scale.z);
				f_menuSprites[MENU_STAR].MoveScale("img_balloon", scale, 7, MoveMode.Sub, MoveLoopType.None, 0);
				f_menuSprites[MENU_STAR].SetScale("star", 0.6f, 0.6f, 1f);
				f_menuSprites[MENU_STAR].MoveScale("star", 1f, 1f, 1f, 7, MoveMode.Sub, MoveLoopType.None, 0);
				f_sprites[SPRITE_FADE].SetVisible(true);
				f_sprites[SPRITE_FADE].SetAlpha(0f);
				f_sprites[SPRITE_FADE].MoveAlpha(128f, 10, MoveMode.Sub);
				f_sprites[SPRITE_GUEST].GetGameObject().SetActive(true);
				// The guest starts one camera height below the screen and slides up to y = -30.
				f_sprites[SPRITE_GUEST].SetPosition(0f, -Work.menuCamera.rect.height, ConstParams.LAYER_MAIN_UI - 100f);
				f_sprites[SPRITE_GUEST].MovePosition(0f, -30f, ConstParams.LAYER_MAIN_UI - 100f, 10, MoveMode.OutBack);

				f_faceSprite.SetSprite("guest_" + string.Format("{0:D3}", GuestDataManager.GetID(Work.guestType, Work.gameLevel)) + "_normal");
				soundPlayer.PlaySe("se_octopus", 0f, false, SoundPlayer.SeChannel.Unset);
			}

			// 星が登場していく
			if (f_tempStarCount <= f_starMax && f_starMax > 0)
			{
				// Each frame, the next star is due 15 frames after the previous one. Only one star
				// can start per frame because the counter advances just when its exact frame
				// matches.
				int time = 15 * f_tempStarCount;
				if (GetPhaseTime() == (15 + time) && f_tempStarCount < f_starMax)
				{
					f_tempStarCount++;
					Vector3 scale = f_menuSprites[MENU_STAR].GetScale(string.Empty + f_tempStarCount);
					f_menuSprites[MENU_STAR].MoveScale(string.Empty + f_tempStarCount, scale.x * 1.5f, scale.y * 1.5f, scale.z, 10, MoveMode.OutCubic, MoveLoopType.None, 0);
				}
				// Eleven frames after a star starts growing, it swaps to the lit sprite and
				// shrinks back to 112 by 108.
				if (f_tempStarCount > 0 && GetPhaseTime() == (15 + 15 * (f_tempStarCount - 1) + 10 + 1))
				{
					soundPlayer.PlaySe("se_score", 0.0f, false, SoundPlayer.SeChannel.Unset);
					f_menuSprites[MENU_STAR].ChangeSprite(string.Empty + f_tempStarCount, "eff_star_on");
					Vector3 scale = f_menuSprites[MENU_STAR].GetScale(string.Empty + f_tempStarCount);
					f_menuSprites[MENU_STAR].MoveScale(string.Empty + f_tempStarCount, 112, 108, scale.z, 7, MoveMode.InCubic, MoveLoopType.None, 0);
				}
			}

			// 星の数え上げが終わって、テロップが登場していく
			int time2 = 15 + 15 * (f_starMax + 1) + 10;
			if (GetPhaseTime() == time2)
			{
				// Three stars play the good jingle plus an extra sound; one or two stars play the
				// good jingle alone.
				switch (f_starMax)
				{
					case 0: soundPlayer.PlaySe("jingle_angry", 0f, false, SoundPlayer.SeChannel.Unset); break;
					case 1:
					case 2: soundPlayer.PlaySe("jingle_good", 0f, false, SoundPlayer.SeChannel.Unset); break;
					case 3:
						soundPlayer.PlaySe("jingle_good", 0f, false, SoundPlayer.SeChannel.Unset);
						soundPlayer.PlaySe("se_count_start", 0f, false, SoundPlayer.SeChannel.Unset);
						break;
				}
				f_menuSprites[MENU_STAR].SetVisible("img_shine", true);
				f_menuSprites[MENU_STAR].SetVisible("telop", true);
				f_menuSprites[MENU_STAR].SetAlpha("img_shine", 0f);
				f_menuSprites[MENU_STAR].MoveAlpha("img_shine", 255f, 5, MoveMode.Sub, MoveLoopType.None, 0);
				Vector3 scale = f_menuSprites[MENU_STAR].GetScale("telop");
				f_menuSprites[MENU_STAR].ChangeSprite("telop", "eff_star_telop" + f_starMax);
				f_menuSprites[MENU_STAR].SetScale("telop", scale.x * 0.6f, scale.y * 0.6f, scale.z);
				f_menuSprites[MENU_STAR].MoveScale("telop", scale.x, scale.y, scale.z, 15, MoveMode.OutBack, MoveLoopType.None, 0);
				f_faceSprite.SetSprite("guest_" + string.Format("{0:D3}", GuestDataManager.GetID(Work.guestType, Work.gameLevel)) + "_" + GuestFaceNames[f_starMax]);
			}
			else if (GetPhaseTime() > (time2 + 15))
			{
				SetPhase((int)Phase.StarCountUpClose);
			}
		}

		/// <summary>
		/// The telop wobbles until frame 67. At frame 60 the balloon, stars and telop shrink, the
		/// shine and dimming fade and the guest drops off the screen over 7 frames. At frame 67
		/// they are hidden, and after frame 70 the buttons open.
		/// </summary>
		void _StarCountUpClose()
		{
			if (GetPhaseTime() == 0)
			{
				for (int i = 0; i < f_starMax; i++) f_menuSprites[MENU_STAR].SetScale(string.Empty + (i), 112, 108, 1f);
			}
			if (GetPhaseTime() < 67)
			{

				// The angle grows by 10 degrees each frame and swings plus or minus 5 degrees;
				// after 9 frames it is 90, giving a tilt of 5 degrees.
				float rotate = Mathf.Sin(((f_rotateCount += 10) * Mathf.PI / 180f)) * 5f;
				f_menuSprites[MENU_STAR].SetRotation("telop", 0, 0, rotate);
			}
			if (GetPhaseTime() == 60)
			{
				Vector3 scale = f_menuSprites[MENU_WINDOW].GetScale("eff_newscore_talk");
				f_menuSprites[MENU_STAR].MoveScale("img_balloon", scale.x * 0.4f, scale.y * 0.4f, scale.z, 7, MoveMode.Add, MoveLoopType.None, 0);
				f_menuSprites[MENU_STAR].MoveScale("star", 0.4f, 0.4f, 1f, 7, MoveMode.Add, MoveLoopType.None, 0);
				scale = f_menuSprites[MENU_STAR].GetScale("telop");
				f_menuSprites[MENU_STAR].MoveScale("telop", scale.x * 0.4f, scale.y * 0.4f, scale.z, 7, MoveMode.Add, MoveLoopType.None, 0);
				f_menuSprites[MENU_STAR].MoveAlpha("img_shine", 0f, 5, MoveMode.Add, MoveLoopType.None, 0);
				f_sprites[SPRITE_FADE].MoveAlpha(0, 7, MoveMode.Add);
				f_sprites[SPRITE_GUEST].MovePosition(0, -Work.menuCamera.rect.height, ConstParams.LAYER_MAIN_UI - 100, 7, MoveMode.InBack);
			}
			else if (GetPhaseTime() == 67)
			{
				f_menuSprites[MENU_STAR].SetVisible(false);
				f_sprites[SPRITE_FADE].SetVisible(false);
				f_sprites[SPRITE_GUEST].GetGameObject().SetActive(false);
			}
			else if (GetPhaseTime() > 70)
			{
				SetPhase((int)Phase.ButtonOpen);
			}
		}

		/// <summary>
		/// Slides the three buttons up 200 units over 10 frames and stops any effect still playing.
		/// The menu opens once the Select button stops moving.
		/// </summary>
		void _ButtonOpen()
		{
			if (GetPhaseTime() == 0)
			{
				f_menuSprites[MENU_WINDOW].SetVisible("button_Select", true);
				f_menuSprites[MENU_WINDOW].SetVisible("button_Retry", true);
				f_menuSprites[MENU_WINDOW].SetVisible("button_Next", f_nextEnabled);
				Vector3 position = f_menuSprites[MENU_WINDOW].GetPosition("button_Select");
				f_menuSprites[MENU_WINDOW].SetPosition("button_Select", position.x, position.y - 200f, position.z);
				f_menuSprites[MENU_WINDOW].MovePosition("button_Select", position, 10, MoveMode.Sub, MoveLoopType.None, 0);
				position = f_menuSprites[MENU_WINDOW].GetPosition("button_Retry");
				f_menuSprites[MENU_WINDOW].SetPosition("button_Retry", position.x, position.y - 200f, position.z);
				f_menuSprites[MENU_WINDOW].MovePosition("button_Retry", position, 10, MoveMode.Sub, MoveLoopType.None, 0);
				position = f_menuSprites[MENU_WINDOW].GetPosition("button_Next");
				f_menuSprites[MENU_WINDOW].SetPosition("button_Next", position.x, position.y - 200f, position.z);
				f_menuSprites[MENU_WINDOW].MovePosition("button_Next", position, 10, MoveMode.Sub, MoveLoopType.None, 0);

				// エフェクトを止める
				if (f_effectID != ConstParams.UNSET)
				{
					Work.effectManager.StopEffect(f_effectID);
					f_effectID = ConstParams.UNSET;
				}
			}
			else if (!f_menuSprites[MENU_WINDOW].IsPositionMoving("button_Select"))
			{
				SetPhase((int)Phase.MenuSelect);
			}
		}

		/// <summary>
		/// Buttons become clickable only here, on frame 0. If several buttons report decided in the
		/// same frame, Select wins over Retry and Retry over Next.
		/// </summary>
		void _MenuSelect()
		{
			if (GetPhaseTime() == 0)
			{
				Enable();
			}

			bool selected = false;
			if (f_menuSprites[MENU_WINDOW].IsButtonDecided("button_Select"))
			{
				selected = true;
				f_exitCode = Work.gameMode == ConstParams.GameMode.Shop ? ExitCode.Guest : ExitCode.Menu;
			}
			else if (f_menuSprites[MENU_WINDOW].IsButtonDecided("button_Retry"))
			{
				selected = true;
				f_exitCode = ExitCode.Retry;
			}
			else if (f_menuSprites[MENU_WINDOW].IsButtonDecided("button_Next"))
			{
				selected = true;
				f_exitCode = ExitCode.Next;
			}
			if (selected)
			{
				// The special reward notice is shown when the Cororo or Bakabon stage is below
				// rank 3 and its reward has not been viewed. As written, the shop-mode test
				// applies only to the Cororo clause. Otherwise a player who posted skips the ad.
				if (Work.gameMode == ConstParams.GameMode.Shop && Work.guestType == Guest.Type.Cororo && Work.gameData.GetStageRank(Guest.Type.Cororo, Work.gameLevel) < 3 && !Work.systemData.cororoRewardViews[(int)Work.gameLevel] || Work.guestType == Guest.Type.Bakabon && Work.gameData.GetStageRank(Guest.Type.Bakabon, Work.gameLevel) < 3 && !Work.systemData.bakabonRewardViews[(int)Work.gameLevel])
				{
					SetPhase((int)Phase.SpecialRewardInfo);
				}
				else if (!f_posted)
				{
					SetPhase((int)Phase.Advertise);
				}
				else
				{
					SetPhase((int)Phase.FadeOut);
				}
			}
		}

		/// <summary>
		/// Same three-state dialog lifecycle as _PostConfirm, then the same choice between an ad
		/// and the fade-out.
		/// </summary>
		void _SpecialRewardInfo()
		{
			if (f_okDialog == null)
			{
				f_okDialog = AddTask("OKDialog", "okDialog") as OKDialog;
				f_okDialog.Open(OKDialog.Type.SpecialRewardInfo);
			}
			else if (f_okDialog.IsMenuDecided())
			{
				f_okDialog.Close(Dialog.CloseOption.Default);
			}
			else if (f_okDialog.IsClosed()) 
			{
				f_okDialog.Exit();
				f_okDialog = null;
				if (!f_posted) SetPhase((int)Phase.Advertise);
				else SetPhase((int)Phase.FadeOut);
			}
		}

		/// <summary>
		/// Disables the buttons and the back key while the ad is up and assumes success until a
		/// listener says otherwise. From frame 11, once f_adShown is false, the back key comes back
		/// and the fade-out begins.
		/// </summary>
		void _Advertise()
		{
			if (GetPhaseTime() == 0)
			{
				// ボタンを無効化してバックキーをできないようにする
				Disable();
				Work.backKeyEnabled = false;

				f_adShown = true;
				// 広告を表示する
				StartCoroutine("ShowAdvertise");
	
			}
			// 広告表示に失敗していたらFadeOutフェイズへ
			else if (GetPhaseTime() > (10) && !f_adShown)
			{
				Work.backKeyEnabled = true;
				SetPhase((int)Phase.FadeOut);
			}
		}

		/// <summary>
		/// Requests the interstitial for the configured spot and finishes after one frame. The
		/// outcome arrives through OnShowInterstitialAd.
		/// </summary>
		IEnumerator ShowAdvertise() {

			NendAdInterstitial.Instance.Show(ConstParams.INTERSTITIAL_AD_SPOT_ID);

			yield return 0;
		}

		/// <summary>
		/// Once the fade-out wipe ends, the ad banner is hidden unless returning to the top menu.
		/// In shop mode it then checks, in order, for any reward not yet viewed: the level reward
		/// (every guest except Bakabon at rank 2 or more), then the Cororo or Bakabon reward for
		/// the current guest at rank 3.
		/// </summary>
		void _FadeOut()
		{
			if (GetPhaseTime() == 0)
			{
				Work.wipe.Play(Wipe.Type.CustomColorFadeOut);
				Disable();
			}
			else if (!Work.wipe.IsPlaying())
			{
				// TOP以外に戻ったら広告消去
				if (f_exitCode != ExitCode.Menu)
				{
					Work.HideAd();
				}
					
				if (Work.gameMode == ConstParams.GameMode.Shop)
				{
					if (!Work.systemData.rewardViews[(int)Work.gameLevel])
					{
						bool finishAll = true;
						for (int i = 0; i < (int)Guest.Type.Num; i++)
						{
							if (i != (int)Guest.Type.Bakabon && Work.gameData.GetStageRank((Guest.Type)i, Work.gameLevel) < 2)
							{
								finishAll = false;
								break;
							}
						}
						if (finishAll)
						{
							f_rewardType = Reward.Type.Default;
							SetPhase((int)Phase.Reward);
							return;
						}
					}
					if (Work.guestType == Guest.Type.Cororo && !Work.systemData.cororoRewardViews[(int)Work.gameLevel] && Work.gameData.GetStageRank(Guest.Type.Cororo, Work.gameLevel) >= 3)
					{
						f_rewardType = Reward.Type.Cororo;
						SetPhase((int)Phase.Reward);
						return;
					}
					if (Work.guestType == Guest.Type.Bakabon && !Work.systemData.bakabonRewardViews[(int)Work.gameLevel] && Work.gameData.GetStageRank(Guest.Type.Bakabon, Work.gameLevel) >= 3)
					{
						f_rewardType = Reward.Type.Bakabon;
						SetPhase((int)Phase.Reward);
						return;
					}
				}
	
				// バカボン出現チェックを一日一回行う
				if (Work.bakatakoCheckTime.Year != DateTime.Now.Year || 
					Work.bakatakoCheckTime.Month != DateTime.Now.Month || 
					Work.bakatakoCheckTime.Day != DateTime.Now.Day)
				{
					SetPhase((int)Phase.ConnectBakatakoCheck);
				}
				else
				{
					Exit((int)f_exitCode);
				}
			}
		}

		/// <summary>
		/// The first frame opens a Reward task and hides every sprite of this screen. When the
		/// reward exits, its view flag is set and system data saved. If another rank-3 reward is
		/// still unseen, only f_rewardType changes: f_reward is null again, so the next frame opens
		/// that reward while the phase stays Reward.
		/// </summary>
		void _Reward()
		{
			if (f_reward == null)
			{
				// 報酬発生時広告を消去しておく
				Work.HideAd();

				f_reward = AddTask("Reward", "reward") as Reward;
				f_reward.Open(f_rewardType, Work.gameLevel, Reward.OpenOption.Default);
				for (int i = 0; i < f_menuSprites.Length; i++) f_menuSprites[i].SetVisible(false);
				for (int i = 0; i < f_sprites.Length; i++) f_sprites[i].SetVisible(false);
			}
			else if (f_reward.IsExited())
			{
				f_reward = null;
				// 報酬を閉じたら広告表示.
				if (f_exitCode == ExitCode.Menu)
				{
					// Brings the banner back only when the exit leads to the menu, matching the
					// HideAd rule in _FadeOut.
					Work.ShowAd();
				}

				if (f_rewardType == Reward.Type.Default) Work.systemData.rewardViews[(int)Work.gameLevel] = true;
				else if (f_rewardType == Reward.Type.Cororo) Work.systemData.cororoRewardViews[(int)Work.gameLevel] = true;
				else if (f_rewardType == Reward.Type.Bakabon) Work.systemData.bakabonRewardViews[(int)Work.gameLevel] = true;
				Work.systemData.updated = true;
				Work.Save(Work.SaveType.System);

				if (!Work.systemData.cororoRewardViews[(int)Work.gameLevel] && Work.gameData.GetStageRank(Guest.Type.Cororo, Work.gameLevel) >= 3)
				{
					f_rewardType = Reward.Type.Cororo;
				}
				else if (!Work.systemData.bakabonRewardViews[(int)Work.gameLevel] && Work.gameData.GetStageRank(Guest.Type.Bakabon, Work.gameLevel) >= 3)
				{
					f_rewardType = Reward.Type.Bakabon;
				}
				else
				{
					// バカボン出現チェックを一日一回行う
					if (Work.bakatakoCheckTime.Year != DateTime.Now.Year || 
						Work.bakatakoCheckTime.Month != DateTime.Now.Month || 
						Work.bakatakoCheckTime.Day != DateTime.Now.Day)
					{
						SetPhase((int)Phase.ConnectBakatakoCheck);
					}
					else
					{
						Exit((int)f_exitCode);
					}
				}
			}
		}

		/// <summary>
		/// Stamps today's check time before sending the request, so today counts as checked even if
		/// the request fails or times out. On a finished response the flag is set from the body; on
		/// timeout a fixed calendar window counts as appearance.
		/// </summary>
		void _ConnectBakatakoCheck()
		{
			if (f_www == null)
			{
				Work.bakatakoCheckTime = DateTime.Now;
				Work.bakabonAppeared = false;
				f_www = new WWW("http://check-server.example/kurutako/bakabon_ver_check.php");
			}
			else if (f_www.isDone)
			{					
				byte[] bytes = f_www.bytes;
				string str = System.Text.Encoding.UTF8.GetString(bytes);
				// Only a body matching "TRUE\n" marks the guest as appeared; any other text leaves
				// it false.
				Work.bakabonAppeared = str.CompareTo("TRUE\n") == 0;
				f_www = null;
				Exit((int)f_exitCode);
			}
			// タイムアウトしたら終了
			else if (GetPhaseTime() >= Work.TIME_OUT)
			{
				// 可能性のある日時の場合はバカボン出現とすませる
				if (Work.bakatakoCheckTime.Year == 2016)
				{
					if (Work.bakatakoCheckTime.Month == 2 && Work.bakatakoCheckTime.Day >= 21 ||
						Work.bakatakoCheckTime.Month == 3 && Work.bakatakoCheckTime.Day <= 21)
					{
						Work.bakabonAppeared = true;
					}
				}

				// バカボンが出現しないならコロコロに切り替える
				if (!Work.bakabonAppeared && Work.guestType == Guest.Type.Bakabon && f_exitCode != ExitCode.Next)
				{
					Work.guestType = Guest.Type.Cororo;
				}
				f_www.Dispose();
				f_www = null;
				Exit((int)f_exitCode);
			}
		}
		/// <summary>
		/// Creates MENU_MAX menu sprites and SPRITE_MAX sprites, loads the mode's menu into them
		/// and hides every element that a later phase reveals with an animation.
		/// </summary>
		void CreateSprite()
		{
			for (int i = 0; i < f_menuSprites.Length; i++)
			{
				f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite");
			}
			for (int i = 0; i < f_sprites.Length; i++)
			{
				f_sprites[i] = AddSprite("Sprite", "sprite");
			}
			if (Work.gameMode == ConstParams.GameMode.Shop)
			{
				// メニューの作成
				f_menuSprites[MENU_WINDOW].SetMenu("menu_result");
				f_menuSprites[MENU_WINDOW].SetPosition(0f, 0f, ConstParams.LAYER_MAIN_UI);
				f_menuSprites[MENU_WINDOW].SetVisible(false);
				f_menuSprites[MENU_WINDOW].SetVisible("title_today", false);
				f_menuSprites[MENU_WINDOW].SetVisible("icon_chara", false);
				f_menuSprites[MENU_WINDOW].SetVisible("number_00_l_red_0", false);
				f_menuSprites[MENU_WINDOW].SetVisible("number_02_s_olive_0", false);
				f_menuSprites[MENU_WINDOW].SetVisible("number_03_s_olive_0", false);
				f_menuSprites[MENU_WINDOW].SetVisible("number_04_s_olive_0", false);
				f_menuSprites[MENU_WINDOW].SetVisible("number_05_s_olive_0", false);
				f_menuSprites[MENU_WINDOW].SetVisible("number_00_s_olive_0", false);
				f_menuSprites[MENU_WINDOW].SetVisible("number_01_s_olive_0", false);
				f_menuSprites[MENU_WINDOW].SetVisible("number_01_l_red_0", false);
				f_menuSprites[MENU_WINDOW].SetVisible("button_Select", false);
				f_menuSprites[MENU_WINDOW].SetVisible("button_Retry", false);
				f_menuSprites[MENU_WINDOW].SetVisible("button_Next", false);
				f_menuSprites[MENU_WINDOW].SetButtonSound("button_Select", "se_select", MenuSprite.ButtonEventType.Touched);
				f_menuSprites[MENU_WINDOW].SetButtonSound("button_Select", "se_decision", MenuSprite.ButtonEventType.Decided);
				f_menuSprites[MENU_WINDOW].SetButtonSound("button_Retry", "se_select", MenuSprite.ButtonEventType.Touched);
				f_menuSprites[MENU_WINDOW].SetButtonSound("button_Retry", "se_decision", MenuSprite.ButtonEventType.Decided);
				f_menuSprites[MENU_WINDOW].SetButtonSound("button_Next", "se_select", MenuSprite.ButtonEventType.Touched);
				f_menuSprites[MENU_WINDOW].SetButtonSound("button_Next", "se_decision", MenuSprite.ButtonEventType.Decided);

				// ボタン(影含む)の位置を移動して座標を0,0,0に戻す
				foreach (Transform child in f_menuSprites[MENU_WINDOW].GetGameObject("menu_result").transform)
				{
					GameObject button = child.gameObject;
					if (button.name.IndexOf("button_") >= 0)
					{
						Vector3 position = f_menuSprites[MENU_WINDOW].GetPosition(button.name);
						f_menuSprites[MENU_WINDOW].SetPosition(f_menuSprites[MENU_WINDOW].GetObjectInfo(Utility.FindChildObject("Button", button)), position);
						f_menuSprites[MENU_WINDOW].SetPosition(f_menuSprites[MENU_WINDOW].GetObjectInfo(Utility.FindChildObject("Shadow", button)), position);
						f_menuSprites[MENU_WINDOW].SetPosition(button.name, 0f, 0f, 0f);
					}
				}
				f_menuSprites[MENU_WINDOW].ChangeSprite(f_menuSprites[MENU_WINDOW].GetObjectInfo("Background", "button_Select"), "btn_sq_select");

				// 星メニューの作成
				f_menuSprites[MENU_STAR].SetMenu("dialog_star");
				f_menuSprites[MENU_STAR].SetPosition(0f, 0f, ConstParams.LAYER_MAIN_UI - 100f);
				f_menuSprites[MENU_STAR].SetVisible(false);
				f_menuSprites[MENU_STAR].SetVisible("img_shine", false);
				f_menuSprites[MENU_STAR].SetVisible("img_balloon", false);
				f_menuSprites[MENU_STAR].SetVisible("telop", false);
				f_menuSprites[MENU_STAR].SetVisible("star", false);

				// ファード用スプライトの作成
				f_sprites[SPRITE_FADE].SetImage("plane_sprite");
				f_sprites[SPRITE_FADE].SetPosition(0f, 0f, ConstParams.LAYER_MAIN_UI - 95);
				f_sprites[SPRITE_FADE].SetScale(Work.menuCamera.rect.width * 0.5f, Work.menuCamera.rect.height * 0.25f, 1f);
				f_sprites[SPRITE_FADE].SetColor(Color.black);
				f_sprites[SPRITE_FADE].SetVisible(false);

				// ゲストスプライトの作成
				string guestIDText = string.Format("{0:D3}", GuestDataManager.GetID(Work.guestType, Work.gameLevel));
				f_sprites[SPRITE_GUEST].SetImage("guest_result_" + guestIDText);
				f_sprites[SPRITE_GUEST].SetPosition(0f, 0f, ConstParams.LAYER_MAIN_UI - 100f);
				f_sprites[SPRITE_GUEST].GetGameObject().SetActive(false);
				// f_faceSprite stays null when the guest image has no child with this face name.
				GameObject faceObj = Utility.FindChildObject("guest_" + guestIDText + "face", f_sprites[SPRITE_GUEST].GetGameObject());
				if (faceObj != null) f_faceSprite = faceObj.GetComponent<tk2dSprite>();
			}
			else
			{
				// メニューの作成
				f_menuSprites[MENU_WINDOW].SetMenu("menu_result_sa");
				f_menuSprites[MENU_WINDOW].SetPosition(0f, 0f, ConstParams.LAYER_MAIN_UI);
				f_menuSprites[MENU_WINDOW].SetVisible(false);
				f_menuSprites[MENU_WINDOW].SetVisible("button_Select", false);
				f_menuSprites[MENU_WINDOW].SetVisible("button_Retry", false);
				f_menuSprites[MENU_WINDOW].SetVisible("img_chara", false);
				f_menuSprites[MENU_WINDOW].SetVisible("img_balloon", false);
				f_menuSprites[MENU_WINDOW].SetVisible("number_00_l_red_0", false);
				f_menuSprites[MENU_WINDOW].SetVisible("eff_newscore_talk", false);
				f_menuSprites[MENU_WINDOW].SetVisible("eff_newscore_base1", false);
				f_menuSprites[MENU_WINDOW].SetVisible("eff_newscore_base2", false);
				f_menuSprites[MENU_WINDOW].SetVisible("eff_newscore_base3", false);
				// Time attack starts by showing the top three from before this round.
				// RecordOverwrite or a skip later replaces them with the saved scores.
				f_menuSprites[MENU_WINDOW].SetNumberValue("number_01_s_olive_0", Work.lastTimeAttackScores[0], MenuSprite.AlignmentType.Right, false);
				f_menuSprites[MENU_WINDOW].SetNumberValue("number_02_s_olive_0", Work.lastTimeAttackScores[1], MenuSprite.AlignmentType.Right, false);
				f_menuSprites[MENU_WINDOW].SetNumberValue("number_03_s_olive_0", Work.lastTimeAttackScores[2], MenuSprite.AlignmentType.Right, false);
				f_menuSprites[MENU_WINDOW].SetButtonSound("button_Select", "se_select", MenuSprite.ButtonEventType.Touched);
				f_menuSprites[MENU_WINDOW].SetButtonSound("button_Select", "se_decision", MenuSprite.ButtonEventType.Decided);
				f_menuSprites[MENU_WINDOW].SetButtonSound("button_Retry", "se_select", MenuSprite.ButtonEventType.Touched);
				f_menuSprites[MENU_WINDOW].SetButtonSound("button_Retry", "se_decision", MenuSprite.ButtonEventType.Decided);
				f_menuSprites[MENU_WINDOW].ChangeSprite(f_menuSprites[MENU_WINDOW].GetObjectInfo("Background", "button_Select"), "btn_sq_menu");
			}

			// 背景用スプライトの作成
			f_sprites[SPRITE_BG].SetImage("plane_sprite");
			f_sprites[SPRITE_BG].SetPosition(0f, 0f, ConstParams.LAYER_BG);
			f_sprites[SPRITE_BG].SetScale(Work.menuCamera.rect.width * 0.5f, Work.menuCamera.rect.height * 0.5f, 1f);
			f_sprites[SPRITE_BG].SetColor(ConstParams.COLOR_BG);
			f_sprites[SPRITE_BG].SetVisible(false);

			// レイヤー設定
			Work.ChangeObjectLayer(f_sprites[SPRITE_BG].GetGameObject(), ConstParams.CAMERA_LAYER_MENU);
		}

		/// <summary>
		/// Next is enabled only when f_nextEnabled is true. Disable turns off all three buttons
		/// regardless.
		/// </summary>
		void Enable()
		{
			f_menuSprites[MENU_WINDOW].EnableButton("button_Select");
			f_menuSprites[MENU_WINDOW].EnableButton("button_Retry");
			if (f_nextEnabled) f_menuSprites[MENU_WINDOW].EnableButton("button_Next");
		}

		void Disable()
		{
			f_menuSprites[MENU_WINDOW].DisableButton("button_Select");
			f_menuSprites[MENU_WINDOW].DisableButton("button_Retry");
			f_menuSprites[MENU_WINDOW].DisableButton("button_Next");
		}

		/// <summary>
		/// Compares the top three from before this round with the saved ones and returns the first
		/// index that differs. With previous 500, 400, 300 and saved 500, 450, 400 it returns 1. It
		/// returns UNSET when nothing changed, and several phases call it again and get the same
		/// answer.
		/// </summary>
		int GetOverwriteRank()
		{
			int[] scores = Work.gameData.GetTimeAttackScores(Work.timeMode);

			// ゲームデータの前回のスコアと比べて上位3つが変化していたらその階級へ
			for (int i = 0; i < 3; i++)
			{
				if (Work.lastTimeAttackScores[i] != scores[i]) return i;
			}
			return ConstParams.UNSET;
		}

		/// <summary>
		/// Loads the system text in both modes, plus guest and level names in shop mode or time
		/// names otherwise. The suffix follows f_systemLanguage.
		/// </summary>
		void LoadText()
		{
			string fix = f_systemLanguage == "Japanese" ? "jp" : "en";
			pdb.LoadText("system_text_" + fix, "TextPrefabs/");
			if (Work.gameMode == ConstParams.GameMode.Shop)
			{
				pdb.LoadText("guest_name_" + fix, "TextPrefabs/");
				pdb.LoadText("level_name_" + fix, "TextPrefabs/");
			}
			else pdb.LoadText("time_" + fix, "TextPrefabs/");
		}

		/// <summary>
		/// Takes the system text entry indexed by game mode as a template and fills its
		/// placeholders. In shop mode, a technical score of 1200 plus a bonus of 300 puts "1500" in
		/// SCORE, with DIFFICULTY and GUEST taken from the level and guest name tables. Time attack
		/// fills SCORE with ballMax and TIME from the time table.
		/// </summary>
		string GetTweetText()
		{
			string fix = f_systemLanguage == "Japanese" ? "jp" : "en";
			string text = Utility.GetText("system_text_" + fix, (int)Work.gameMode);
			if (Work.gameMode == ConstParams.GameMode.Shop)
			{
				text = Utility.ReplaceStringThatReferToParameter(text, "SCORE", string.Empty + (Work.gameTechnicleScore + Work.gameBonusScore));
				text = Utility.ReplaceStringThatReferToParameter(text, "DIFFICULTY", Utility.GetText("level_name_" + fix, (int)Work.gameLevel));
				text = Utility.ReplaceStringThatReferToParameter(text, "GUEST", Utility.GetText("guest_name_" + fix, (int)Work.guestType));
			}
			else
			{
				text = Utility.ReplaceStringThatReferToParameter(text, "SCORE",  string.Empty + Work.ballMax);
				text = Utility.ReplaceStringThatReferToParameter(text, "TIME", Utility.GetText("time_" + fix, (int)Work.timeMode));
			}
			return text;
		}

		/// <summary>
		/// Reads the saved capture from the user directory through a file URL and copies its bytes
		/// to image.png in persistentDataPath, the path _PostWait posts. Success is recorded only
		/// when the read reports no error, but completion is always flagged.
		/// </summary>
		IEnumerator WriteTexture()
		{
			WWW www = new WWW("file://" + FileManager.GetUserDir() + "image.png");
			while (!www.isDone) yield return null;
			if (www.error == null)
			{
				f_textureLoadSuccess = true;
				System.IO.File.WriteAllBytes(Application.persistentDataPath + "/image.png", www.bytes);
			}
			f_textureLoaded = true;
		}

		//-------------
		// 以下リスナー
		// -------------

		public void OnFinishLoadInterstitialAd(object sender, NendAdInterstitialLoadEventArgs args)
		{			
		}

		/// <summary>
		/// Clicking the ad counts as leaving it, which lets _Advertise continue to the fade-out.
		/// </summary>
		public void OnClickInterstitialAd(object sender, NendAdInterstitialClickEventArgs args)
		{
			// 広告画面を消したら次のシーンへ
			f_adShown = false;
		}

		/// <summary>
		/// Any result other than success clears the flag, so a failed show moves _Advertise on
		/// after its 10-frame wait.
		/// </summary>
		public void OnShowInterstitialAd(object sender, NendAdInterstitialShowEventArgs args)
		{
			Debug.Log("-----------------> RESULT : " + args.ShowResult );
			f_adShown = (args.ShowResult == NendAdInterstitialShowResult.AD_SHOW_SUCCESS);
		}
		/// <summary>
		/// Either post callback ends the wait in _PostWait.
		/// </summary>
		public void OnPostCancel()
		{
			f_postDialogShown = false;
		}
		public void OnPostDone()
		{
			f_postDialogShown = false;
		}
	}
}
