/*
 * Serves as a base component that spawns child game objects by component type name, keeps the
 * owned ones in one list per kind (tasks, sprites, models, menu sprites, texts), and counts frames
 * for its lifetime and its current phase. Each frame, OnUpdate re-enables both counters, OnSuspend
 * or SetPhaseTime can block them, and OnLateUpdate advances whichever are still enabled before
 * acting on exit state. Exit marks the task and calls Exit on every listed child. A later
 * OnLateUpdate turns that mark into the destroy flag, and the one after that destroys the game
 * object. The static Exists and Get helpers search the whole scene by name, not these lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evlelia {
    //===============================================================================
    // タスク基礎クラス
    //===============================================================================
    public class Task : Evlelia.Base {
        //=============
        // メンバ変数
        //=============
        private List<Task>			    f_taskList	= new List<Task>();				// タスク配列
		/// <summary>
		/// Each kind of child has its own list. Exit empties all five, so a new kind of child must
		/// get both a list here and a RemoveAll call in Exit.
		/// </summary>
		private List<Sprite>			f_spriteList= new List<Sprite>();				// スプライトリスト
        private List<Model>			    f_modelList = new List<Model>();				// モデルリスト
		private List<MenuSprite>		f_menuSpriteList= new List<MenuSprite>();		// メニュースプライトリスト
		private List<Text>			    f_textList= new List<Text>();					// テキストリスト
        /// <summary>
        /// Phase values are integers chosen by subclasses. SetPhase records the previous value in
        /// f_lastPhase, and ReturnLastPhase swaps the two.
        /// </summary>
        private int					    f_phase;										// 処理フェーズ
        private int					    f_lastPhase;									// 分岐前の処理フェーズ
        /// <summary>
        /// Counted in frames: it goes up once per OnLateUpdate unless OnSuspend or SetPhaseTime
        /// cleared f_phaseTimeUpdatable earlier in the same frame.
        /// </summary>
        private int					    f_phaseTime;									// フェーズ内での経過フレーム
        private int					    f_lastPhaseTime;								// 一つ前のフェーズでの経過フレーム
        private int					    f_aliveTime;									// 生存時間
        /// <summary>
        /// Both updatable flags are re-armed in OnUpdate and guard only the increment of the
        /// current frame.
        /// </summary>
        private bool				    f_phaseTimeUpdatable;							// phaseTimeが更新可能か
        private bool				    f_aliveTimeUpdatable = true;					// aliveTimeが更新可能か
        /// <summary>
        /// Set by Exit. The next OnLateUpdate turns it into f_destroy, so destruction comes at
        /// least one late update after the exit request.
        /// </summary>
        private bool				    f_exited;										// 終了フラグ
        private bool				    f_destroy;										// 削除フラグ
        private int					    f_exitCode;										// 終了コード

        //=============
        // メソッド
        //=============
        /*-------------------------------------------------------
        //	OnAwake
        -------------------------------------------------------*/
        private static bool f_systemInit = false;
        /// <summary>
        /// Runs one-time setup for the whole process on the first Task instance to wake, because
        /// f_systemInit is static and shared by every subclass.
        /// </summary>
        public override void OnAwake() {
			if (f_systemInit == false) {
				// The flag is raised before the helpers below are created, so any Task-derived
				// object spawned here does not re-enter this block.
				f_systemInit = true;
				Application.targetFrameRate = SystemWork.FPS;
				Time.timeScale = 1.0f;
				// 効果音プレイヤー
				SystemWork.soundPlayer	= AddTask("SoundPlayer","soundPlayer",false) as SoundPlayer;
				// This object and the sound player above are created with owned false, so they are
				// not parented here and no Exit or RemoveAll call on this task reaches them.
				SystemWork.touchPointer	= AddSprite("TouchPointer","touchPointer",false) as TouchPointer;
			}
        }

        /*-------------------------------------------------------
        //	OnUpdate
        -------------------------------------------------------*/
        public override void OnUpdate() {
            // 時間を更新できるようにする。
            f_aliveTimeUpdatable = true;
            f_phaseTimeUpdatable = true;
        }

        /*-------------------------------------------------------
        //	OnLateUpdate
        -------------------------------------------------------*/
        public override void OnLateUpdate() {
            // 時間を進める
            if (f_aliveTimeUpdatable == true) {
                // Lifetime counts the late updates in which OnSuspend did not run after OnUpdate.
                f_aliveTime++;
            }
            // 時間を進める
            if (f_phaseTimeUpdatable == true) {
                f_phaseTime++;
            }
            
            // 破棄要求が出ていたら破棄する。
            if (f_destroy) {
                // Reached on the late update after the one that saw f_exited. Once the object is
                // destroyed, Unity's null check lets the parent prune it from its list on the
                // parent's next add or remove call.
                Destroy(gameObject);
			} else {
	            // この時点で終了しているなら、update処理も無効化する。
	            if (f_exited == true) {
					// Because destruction waits for the next late update, IsExited and GetExitCode
					// can still be read by other components for one more frame.
					f_destroy	= true;
					f_updated	= false;
				}
			}
		}

        /*-------------------------------------------------------
        //  OnSuspend
        -------------------------------------------------------*/
        public override void OnSuspend() {
            // 時間の更新を抑制する設定を反映する。
            f_aliveTimeUpdatable = false;
            // Blocks both counters for the rest of this frame only; OnUpdate re-enables them on
            // the next frame.
            f_phaseTimeUpdatable = false;
        }

		// タスク追加
		protected virtual Task AddTask(string componentName)
		{
			// Uses the component name as the object name, and the new task is owned by this one.
			return AddTask(componentName, null, true);
		}

		protected virtual Task AddTask(string componentName, string name)
		{
			return AddTask(componentName, name, true);
		}

		/// <summary>
		/// Creates a game object named name (componentName when name is null) and attaches the
		/// component whose type name is componentName. It returns that component as a Task, or null
		/// when the type cannot be found or is not a Task. When owned is true, the object is
		/// parented under this task's game object and tracked so that Exit reaches it.
		/// </summary>
		protected virtual Task AddTask(string componentName, string name, bool owned)
		{
			if (name == null) name = componentName;

			GameObject gameObject = new GameObject(name);
			if(gameObject != null){
				// AddComponent(string) looks the type up by name; the as cast yields null for a
				// component that is not a Task.
				Task task	= gameObject.AddComponent(componentName) as Task;
				if(task != null){
					if(owned){
						task.SetParent(base.gameObject);
						// nullのタスクを削除
						f_taskList.RemoveAll(delegate(Task e){
						    return e == null;
						});
						// リストに追加
						f_taskList.Add(task);
					}
					return task;
				}
			}
			return null;
		}

        // タスクを指定名で削除
        protected void RemoveTaskByName(string name)
        {
			// nullのタスクを削除
			f_taskList.RemoveAll(delegate(Task e){
			    return e == null;
			});
			// 指定名のものを削除
			foreach(Task e in f_taskList){
				// Name matching is exact. Every match gets Exit but stays in the list until it is
				// destroyed and pruned later.
				if(e.GetName() == name){
					e.Exit();
				}
			}
        }

        // すべてのタスクを削除
        protected void RemoveAllTask()
        {
			// nullのタスクを削除
			f_taskList.RemoveAll(delegate(Task e){
			    return e == null;
			});
			
			foreach(Task e in f_taskList){
				// Each child's Exit cascades into that child's own lists, so the whole owned
				// subtree is asked to end.
				e.Exit();
			}
			// The references are dropped at once, even though the children are destroyed only
			// after their own late updates.
			f_taskList.Clear();
        }

        // 指定したタスクが存在するか調べる。
		protected static bool ExistsTask(string name)
		{
			// Searches game object names across the scene, and GameObject.Find sees only active
			// objects. An unowned object, or one made elsewhere, also counts.
			return ExistsObject(name);
		}

        // 指定名のタスクを返す。
        protected static Task GetTask(string name)
        {
			// Returns null when no active object has this name, and also when the object found has
			// no Task component.
			GameObject gameObject = GameObject.Find(name);
			if(gameObject != null){
				Task task	= gameObject.GetComponent<Task>();
				if(task != null){
					return task;
				}
			}
			return null;
        }

		// スプライト追加
		protected virtual Sprite AddSprite(string componentName)
		{
			return AddSprite(componentName, null, true);
		}

		protected virtual Sprite AddSprite(string componentName, string name)
		{
			return AddSprite(componentName, name, true);
		}

		/// <summary>
		/// Follows the same steps as AddTask, with sprites tracked in f_spriteList so that
		/// RemoveAllSprite and Exit reach owned sprites.
		/// </summary>
		protected virtual Sprite AddSprite(string componentName, string name, bool owned)
		{
			if (name == null) name = componentName;

			GameObject gameObject = new GameObject(name);
			if(gameObject != null){
				Sprite sprite	= gameObject.AddComponent(componentName) as Sprite;
				if(sprite != null){
					if(owned){
						sprite.SetParent(base.gameObject);
						// nullのスプライトを削除
						f_spriteList.RemoveAll(delegate(Sprite e){
						    return e == null;
						});
						// リストに追加
						f_spriteList.Add(sprite);
					}
					return sprite;
				}
			}
			return null;
		}

        // スプライトを指定名で削除
        protected void RemoveSpriteByName(string name)
        {
			// nullのスプライトを削除
			f_spriteList.RemoveAll(delegate(Sprite e){
			    return e == null;
			});
			// 指定名のものを削除
			foreach(Sprite e in f_spriteList){
				if(e.GetName() == name){
					e.Exit();
				}
			}
        }

        // すべてのスプライトを削除
        protected void RemoveAllSprite()
        {
			// nullのスプライトを削除
			f_spriteList.RemoveAll(delegate(Sprite e){
			    return e == null;
			});
			
			foreach(Sprite e in f_spriteList){
				e.Exit();
			}
			f_spriteList.Clear();
        }

        // 指定したスプライトが存在するか調べる。
		protected static bool ExistsSprite(string name)
		{
			// Same search as ExistsObject; nothing checks that the object found is a sprite.
			return ExistsObject(name);
		}

        // 指定名のスプライトを返す。
        protected static Sprite GetSprite(string name)
        {
			GameObject gameObject = GameObject.Find(name);
			if(gameObject != null){
				// Returns null when no active object has this name, and also when the object found
				// has no Sprite component.
				Sprite sprite	= gameObject.GetComponent<Sprite>();
				if(sprite != null){
					return sprite;
				}
			}
			return null;
        }

		// モデル追加
		protected virtual Model AddModel(string componentName)
		{
			return AddModel(componentName, null, true);
		}

		protected virtual Model AddModel(string componentName, string name)
		{
			return AddModel(componentName, name, true);
		}

		/// <summary>
		/// Follows the same steps as AddTask, with models tracked in f_modelList.
		/// </summary>
		protected virtual Model AddModel(string componentName, string name, bool owned)
		{
			if (name == null) name = componentName;

			GameObject gameObject = new GameObject(name);
			if(gameObject != null){
				Model model	= gameObject.AddComponent(componentName) as Model;
				if(model != null){
					if(owned){
						model.SetParent(base.gameObject);
						// nullのモデルを削除
						f_modelList.RemoveAll(delegate(Model e){
						    return e == null;
						});
						// リストに追加
						f_modelList.Add(model);
					}
					return model;
				}
			}
			return null;
		}

        // モデルを指定名で削除
        protected void RemoveModelByName(string name)
        {
			// nullのモデルを削除
			f_modelList.RemoveAll(delegate(Model e){
			    return e == null;
			});
			// 指定名のものを削除
			foreach(Model e in f_modelList){
				if(e.GetName() == name){
					e.Exit();
				}
			}
        }

        // すべてのモデルを削除
        protected void RemoveAllModel()
        {
			// nullのモデルを削除
			f_modelList.RemoveAll(delegate(Model e){
			    return e == null;
			});
			
			foreach(Model e in f_modelList){
				e.Exit();
			}
			f_modelList.Clear();
        }

        // 指定したモデルが存在するか調べる。
		protected static bool ExistsModel(string name)
		{
			return ExistsObject(name);
		}

        // 指定名のモデルを返す。
        protected static Model GetModel(string name)
        {
			GameObject gameObject = GameObject.Find(name);
			if(gameObject != null){
				Model model	= gameObject.GetComponent<Model>();
				if(model != null){
					return model;
				}
			}
			return null;
        }

		// メニュースプライト追加
		protected virtual MenuSprite AddMenuSprite(string componentName)
		{
			return AddMenuSprite(componentName, null, true);
		}

		protected virtual MenuSprite AddMenuSprite(string componentName, string name)
		{
			return AddMenuSprite(componentName, name, true);
		}

		/// <summary>
		/// Unlike the other Add methods, the menu sprite is parented under the scene object named
		/// Panel instead of this task. It is added to f_menuSpriteList whether or not owned is
		/// true.
		/// </summary>
		protected virtual MenuSprite AddMenuSprite(string componentName, string name, bool owned)
		{
			if (name == null) name = componentName;

			GameObject gameObject = new GameObject(name);
			if(gameObject != null){
				MenuSprite menuSprite	= gameObject.AddComponent(componentName) as MenuSprite;
				if(menuSprite != null){
					// GameObject.Find returns null if no active object is named Panel, and
					// SetParent receives that value as is.
					GameObject panel	= GameObject.Find("Panel");
					menuSprite.SetParent(panel);
					// Sets a unit local scale once the sprite sits under the panel.
					menuSprite.transform.localScale = Vector3.one;
					// nullのメニュースプライトを削除
					f_menuSpriteList.RemoveAll(delegate(MenuSprite e){
					    return e == null;
					});
					// リストに追加
					f_menuSpriteList.Add(menuSprite);
	                if (owned == true)
	                {
						menuSprite.SetParent(panel);
						// nullのメニュースプライトを削除
						f_menuSpriteList.RemoveAll(delegate(MenuSprite e){
						    return e == null;
						});
						// リストに追加
						f_menuSpriteList.Add(menuSprite);
	                }
					return menuSprite;
				}
			}
			return null;
		}

        // メニュースプライトを指定名で削除
        protected void RemoveMenuSpriteByName(string name)
        {
			// nullのメニュースプライトを削除
			f_menuSpriteList.RemoveAll(delegate(MenuSprite e){
			    return e == null;
			});
			// 指定名のものを削除
			foreach(MenuSprite e in f_menuSpriteList){
				if(e.GetName() == name){
					e.Exit();
				}
			}
        }

        // すべてのメニュースプライトを削除
        protected void RemoveAllMenuSprite()
        {
			// nullのメニュースプライトを削除
			f_menuSpriteList.RemoveAll(delegate(MenuSprite e){
			    return e == null;
			});
			
			foreach(MenuSprite e in f_menuSpriteList){
				e.Exit();
			}
			f_menuSpriteList.Clear();
        }

        // 指定したメニュースプライトが存在するか調べる。
		protected static bool ExistsMenuSprite(string name)
		{
			return ExistsObject(name);
		}

        // 指定名のメニュースプライトを返す。
        protected static MenuSprite GetMenuSprite(string name)
        {
			GameObject gameObject = GameObject.Find(name);
			if(gameObject != null){
				MenuSprite menuSprite	= gameObject.GetComponent<MenuSprite>();
				if(menuSprite != null){
					return menuSprite;
				}
			}
			return null;
        }

		// テキスト追加
		protected virtual Text AddText(string componentName)
		{
			return AddText(componentName, null, true);
		}

		protected virtual Text AddText(string componentName, string name)
		{
			return AddText(componentName, name, true);
		}

		/// <summary>
		/// Follows the same steps as AddTask, with texts tracked in f_textList.
		/// </summary>
		protected virtual Text AddText(string componentName, string name, bool owned)
		{
			if (name == null) name = componentName;

			GameObject gameObject = new GameObject(name);
			if(gameObject != null){
				Text text	= gameObject.AddComponent(componentName) as Text;
				if(text != null){
					if(owned){
						text.SetParent(base.gameObject);
						// nullのテキストを削除
						f_textList.RemoveAll(delegate(Text e){
						    return e == null;
						});
						// リストに追加
						f_textList.Add(text);
					}
					return text;
				}
			}
			return null;
		}

        // テキストを指定名で削除
        protected void RemoveTextByName(string name)
        {
			// nullのテキストを削除
			f_textList.RemoveAll(delegate(Text e){
			    return e == null;
			});
			// 指定名のものを削除
			foreach(Text e in f_textList){
				if(e.GetName() == name){
					e.Exit();
				}
			}
        }

        // すべてのテキストを削除
        protected void RemoveAllText()
        {
			// nullのテキストを削除
			f_textList.RemoveAll(delegate(Text e){
			    return e == null;
			});
			
			foreach(Text e in f_textList){
				e.Exit();
			}
			f_textList.Clear();
        }

        // 指定したテキストが存在するか調べる。
		protected static bool ExistsText(string name)
		{
			return ExistsObject(name);
		}

        // 指定名のテキストを返す。
        protected static Text GetText(string name)
        {
			GameObject gameObject = GameObject.Find(name);
			if(gameObject != null){
				Text text	= gameObject.GetComponent<Text>();
				if(text != null){
					return text;
				}
			}
			return null;
        }

        // オブジェクトが存在するか調べる。
		protected static bool ExistsObject(string name)
		{
			// GameObject.Find only returns active objects, so an inactive object with this name
			// reads as absent.
			GameObject gameObject = GameObject.Find(name);
			return gameObject != null;
		}

        // 終了要求を出す。
        public void Exit() {
            // The parameterless form reports exit code -1.
            Exit(-1);
        }

        // 終了要求を出す。
        public void Exit(int exitCode) {
            // 終了コードを設定する。
            SetExitCode(exitCode);
            // 終了フラグを有効にする。
            f_exited = true;
            // 各配下のタスクに終了要求を送る。
            RemoveAllTask();
            // The lists are emptied in this order: tasks, sprites, models, texts, menu sprites.
            // Each child only receives its exit request here and ends during its own later late
            // updates.
            RemoveAllSprite();
            RemoveAllModel();
            RemoveAllText();
            RemoveAllMenuSprite();
        }

        // 終了しているか
        public bool IsExited() {
            return f_exited;
        }

        // 終了コードを設定する。
        private void SetExitCode(int exitCode) {
            f_exitCode = exitCode;
        }

        // 終了コードを返す。
        public int GetExitCode() {
            return f_exitCode;
        }

        // フェーズを設定する
        protected void SetPhase(int phase) {
            // Setting the current phase again does nothing and the phase time keeps counting; only
            // a change records lastPhase and restarts the count. Example: in phase 2 at frame 40,
            // SetPhase(5) gives phase 5, lastPhase 2, phaseTime 0 and lastPhaseTime 40.
            if (f_phase != phase) {
                // 直前phaseを更新
                f_lastPhase = f_phase;
                // phaseを更新
                f_phase = phase;
                // 時間をクリア
                SetPhaseTime(0);
            }
        }

        // フェーズを返す
        protected int GetPhase() {
            return f_phase;
        }

        // プロパティ設定
        protected int phase {
            get{ return GetPhase(); }
            set{ SetPhase(value); }
        }

        // 直前フェーズプロパティ取得
        protected int GetLastPhase() {
            return f_lastPhase;
        }

        // プロパティ設定
        protected int lastPhase {
            get{ return GetLastPhase(); }
        }

        // フェーズ内での経過フレーム数
        protected void SetPhaseTime(int phaseTime) {
            // 前回更新分を記録しておく。
            f_lastPhaseTime = f_phaseTime;
            // f_lastPhaseTime keeps the count being replaced so that ReturnLastPhase can restore
            // it. Clearing f_phaseTimeUpdatable stops this frame's OnLateUpdate from adding one,
            // so a count set to 0 during an update still reads 0 in the next frame's update.
            f_phaseTime = phaseTime;

            // さらにOnLateUpdateまでに一旦時間更新はしない
            f_phaseTimeUpdatable = false;
        }

        // フェーズの経過フレーム数取得
        protected int GetPhaseTime() {
            return f_phaseTime;
        }

        // プロパティ設定
        protected int phaseTime {
            get{ return GetPhaseTime(); }
        }

        // 直前フェーズに戻る
        protected void ReturnLastPhase() {
            // Swaps the current and previous phase together with their frame counts, and leaves
            // the updatable flag alone. Example: phase 5 at 10 frames, with last phase 2 at 30
            // frames, becomes phase 2 at 30 and last phase 5 at 10.
            int tempPhase, tempPhaseTime;
            // 入れ替え
            tempPhase = f_phase;
            f_phase = f_lastPhase;
            f_lastPhase = tempPhase;
            // frameも入れ替え
            tempPhaseTime = f_phaseTime;
            f_phaseTime = f_lastPhaseTime;
            f_lastPhaseTime = tempPhaseTime;
        }

        // 直前フェーズに戻る
        protected void ReturnLastPhase(int phaseTime) {
            // The swap moves f_lastPhaseTime into f_phaseTime, so the previous phase resumes at
            // the given count; passing 0 restarts it.
            f_lastPhaseTime = phaseTime;
            ReturnLastPhase();
        }

        // 生存時間取得
        protected int GetAliveTime() {
            return f_aliveTime;
        }

        // プロパティ設定
        protected int aliveTime {
            get{ return GetAliveTime(); }
        }

		// 不要なメモリを開放
		protected static void UnloadUnunsedAssets() {
	        // Resources.UnloadUnusedAssets starts an asynchronous unload of unreferenced assets,
	        // and the returned operation is not kept.
	        Resources.UnloadUnusedAssets();
		}

    }
}
