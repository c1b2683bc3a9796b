/*
 * Runs a tutorial over the game screen and tracks which tutorials have been viewed. Play starts
 * FadeOut, which hides the game once the wipe ends; Main creates a Tutorial task, opens it, and
 * exits it when it reports closed; FadeIn shows the game again and returns to Idle. The viewed
 * flags are a bitmask copied from Work.systemData.tutorialFlags on awake, changed locally, and
 * written back only by Save.
 */
using UnityEngine;

namespace Evlelia{
	public class TutorialManager : Task{
		private enum Phase{
			Idle = 0,
			FadeOut,
			Main,
			FadeIn,
			ConfirmDialog,
		}

		/// <summary>
		/// The values index Tutorial's page table and pick the flag bit, e.g. Topping = 2 uses bit
		/// 1 &lt;&lt; 2 = 4.
		/// </summary>
		public enum Type{
			None = -1,
			Shop,
			Recipe,
			Topping,
			OrderMiss,
			TimeAttack,
			Endless,
			
			Num
		}

		private YesNoDialog f_confirmDialog = null;
		private Tutorial f_tutorial = null;

		private int f_tutorialFlags = 0;
		private TutorialManager.Type f_type = TutorialManager.Type.None;

		//=========================================================================
		// 初期化関数.
		//=========================================================================
		public override void OnAwake(){
			base.OnAwake();

			f_tutorialFlags = Work.systemData.tutorialFlags;
		}

		public override void OnUpdate(){
			base.OnUpdate();
			switch((Phase)GetPhase()){
			case Phase.FadeOut:			_FadeOut();			break;
			case Phase.Main:			_Main();			break;
			case Phase.FadeIn:			_FadeIn();			break;
			case Phase.ConfirmDialog:	_ConfirmDialog();	break;
			default:break;
			}
		}
		
		public override void OnDestroy(){
			base.OnDestroy();
		}

		//=========================================================================
		// プライベート関数.
		//=========================================================================
		private void _FadeOut(){
			if(GetPhaseTime() == 0){
				Work.wipe.Play(Wipe.Type.CustomColorFadeOut);
			}else if(!Work.wipe.IsPlaying()){
				if(Work.game != null){
					Work.game.Hide();
				}
				SetPhase((int)Phase.Main);
			}
		}

		private void _Main(){
			// The Tutorial task is created on the first Main update and polled on later ones.
			if(f_tutorial == null){
				f_tutorial = AddTask("Tutorial", "tutorial") as Tutorial;
				f_tutorial.Open(f_type);
			}else if(f_tutorial.IsClosed()){
				f_tutorial.Exit();
				f_tutorial = null;
				SetPhase((int)Phase.FadeIn);
			}
		}

		private void _FadeIn(){
			if(GetPhaseTime() == 0){
				if(Work.game != null){
					Work.game.Show();
				}
				Work.wipe.Play(Wipe.Type.CustomColorFadeIn);
			}else if(!Work.wipe.IsPlaying()){
				SetPhase((int)Phase.Idle);
			}
		}

		private void _ConfirmDialog(){
			//	確認ダイアログ.
		}

		//=========================================================================
		// パブリック関数.
		//=========================================================================
		public void Play(Type type){
			f_type = type;
			SetPhase((int)Phase.FadeOut);
		}
		public bool IsPlaying(){
			return GetPhase() != (int)Phase.Idle;
		}
		/**
		 * チュートリアル閲覧設定.
		 */
		public void SetView(TutorialManager.Type type, bool viewed){
			// The shift count is masked to 0-31 to stay within an int; IsViewed tests the unmasked
			// bit, which is the same bit for every type from Shop to Endless.
			if(viewed){
				//	Viewerにセット
				f_tutorialFlags |= (1 << ((int)type & 31));
			}else{
				f_tutorialFlags &= ~(1 << ((int)type & 31));
			}
		}
		
		/**
		 * チュートリアル閲覧状態.
		 */
		public bool IsViewed(TutorialManager.Type type){
			if(type != TutorialManager.Type.None){
				return (((f_tutorialFlags & (1 << (int)type)) == 0) == false);
			}
			//	常にfalse.
			return false;
		}

		public void Save(){
			// Writes only when the flags changed; updated must be set because SaveSystemData skips
			// entities not marked updated.
			if(f_tutorialFlags != Work.systemData.tutorialFlags){
				Work.systemData.updated = true;
				Work.systemData.tutorialFlags = f_tutorialFlags;
				Work.Save(Work.SaveType.System);
			}
		}

		public void Reset(){
			// Drops local changes made since the last Save by reloading the stored flags.
			f_tutorialFlags = Work.systemData.tutorialFlags;
		}
	}
}
