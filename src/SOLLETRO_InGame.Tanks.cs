/*
 * Holds state shared by the in-game screen, plus helpers that spawn tanks and leave the match.
 * Static fields keep the round timer, the time limit, the round-over and score flags, and the
 * per-player viewports. TankOder carries per-tank settings, and its HP also becomes the life bar's
 * maximum. Respawn positions are read from the map task's node.data, and tanks are added to
 * task_buffer together with their shadow effects. Each Call...Screen method stops controller
 * vibration, then adds a screen component that is created once and kept in Game1.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using XNA_tasklist_test;

namespace XNA_TANK
{
	public partial class SOLLETRO_InGame : DrawableGameComponent
	{
		public static int OWNER_PLAYER = 0;
		public static int ALPHA = 1;
		public static long cnt_roundcount = 0; //ラウンド経過時間格納
		/// <summary>
		/// This is copied from Game1.selecttimelimit_num when the class's statics are first
		/// initialized and does not follow later changes to it.
		/// </summary>
		public static double timelimit = Game1.selecttimelimit_num; //ゲームの制限時間

		//時間切れ、スコア表示フラグ
		public static bool flg_roundover = false;
		/// <summary>
		/// Holds four entries, one per player slot, matching the four viewports below.
		/// </summary>
		public static bool[] flg_showscore = new bool[4];

		//分割画面表示
		public static Viewport[] PlayersViewport = new Viewport[4];

		public struct StageOder
		{
			/// <summary>
			/// マップステージ番号
			/// </summary>
			public int MapNum;
			/// <summary>
			/// 敵タンクの生成数
			/// </summary>
			public int EnemyTankNum;
		}

		/// <summary>
		/// There is one of these per tank kind, and AddTank picks TankOderSeet[TankKind] for kinds
		/// 0 to 4.
		/// </summary>
		public struct TankOder
		{
			/// <summary>
			/// タンクのモード選択
			/// </summary>
			public int TankKind;

			/// <summary>
			/// 戦車の速度
			/// </summary>
			public float Speed;
			/// <summary>
			/// 戦車の回頭速度
			/// </summary>
			public float RotationSpeed;
			/// <summary>
			/// 戦車の攻撃力（メイン弾）
			/// </summary>
			public float Attack1Power;
			/// <summary>
			/// 戦車の攻撃力（サブ弾）
			/// </summary>
			public float Attack2Power;
			/// <summary>
			/// サブ攻撃一発の熱量配分
			/// </summary>
			public float Attack2HeatVal;
			/// <summary>
			/// 戦車のＨＰ
			/// </summary>
			public double HP;
			/// <summary>
			/// 戦車弾頭オフセット位置
			/// </summary>
			public Vector3 Attack1Pos;

			public Vector3 Attack2Pos;
		}

		/// <summary>
		/// 出現位置計算
		/// </summary>
		/// <returns>戦車リスポンポジション</returns>
		private Vector3 CalcRespawnPos()
		{
			// A new clock-seeded Random is made on every call, so two calls very close together
			// may roll the same value. The repeat check below still turns such a repeat into a
			// different point.
			Random rand = new Random();
			int posnum = rand.Next(int.Parse(task_buffer[tasknum_map].data[RESPORN_CNT], System.Globalization.CultureInfo.InvariantCulture));

			//前回生成位置と比較
			if (posnum != prevrespawnpos)
			{
				prevrespawnpos = posnum;

			}
			else
			{
				// A repeat moves on to the next index and wraps to 0. With 4 points and
				// prevrespawnpos 3, a roll of 3 becomes 4, which exceeds 3, so it wraps to 0.
				posnum++;
				if (posnum > int.Parse(task_buffer[tasknum_map].data[RESPORN_CNT], System.Globalization.CultureInfo.InvariantCulture) - 1)
				{
					posnum = 0;
				}
				prevrespawnpos = posnum;
			}

			// Reads the chosen point from the map node's x,z pairs at slots posnum*2 and
			// posnum*2+1. Y is always 0.
			return new Vector3()
			{
				X = float.Parse(task_buffer[tasknum_map].data[posnum * 2], System.Globalization.CultureInfo.InvariantCulture),
				Y = 0,
				Z = float.Parse(task_buffer[tasknum_map].data[posnum * 2 + 1], System.Globalization.CultureInfo.InvariantCulture),
			};
		}

		/// <summary>
		/// 出現位置計算（任意の番号を指定する）
		/// </summary>
		/// <param name="PosNum">出現番号を引数に</param>
		/// <returns>戦車リスポンポジション</returns>
		private Vector3 CalcRespawnPos(int PosNum)
		{
			// This version neither range-checks nor updates prevrespawnpos, so the caller must
			// pass an index below the map's RESPORN_CNT.
			return new Vector3()
			{
				X = float.Parse(task_buffer[tasknum_map].data[PosNum * 2], System.Globalization.CultureInfo.InvariantCulture),
				Y = 0,
				Z = float.Parse(task_buffer[tasknum_map].data[PosNum * 2 + 1], System.Globalization.CultureInfo.InvariantCulture),
			};
		}

		/// <summary>
		/// 戦車を追加する
		/// ※１　新しいタスクノードを作り、初期化する
		/// ※２　終わったらタスクリストへ登録する！
		/// </summary>
		/// <param name="TankKind">タンクの機体形式</param>
		/// <param name="PlayerNum">どのプレイヤーのタンクか</param>
		/// <param name="position">出現位置</param>
		/// <param name="ControlDevice">操作デバイス</param>
		private void AddTank(int TankKind, int PlayerNum, Vector3 position, int ControlDevice)
		{
			//自分のHP参照先を決める
			string ownertank = "";
			// A PlayerNum not listed below leaves the name empty and the task number 0.
			int owner_tasknumber = 0;
			switch (PlayerNum)
			{
				case PLAYER1:
					ownertank = "Player1";
					owner_tasknumber = tasknum_p1;
					break;

				case PLAYER2:
					ownertank = "Player2";
					owner_tasknumber = tasknum_p2;
					break;

				case PLAYER3:
					ownertank = "Player3";
					owner_tasknumber = tasknum_p3;
					break;

				case PLAYER4:
					ownertank = "Player4";
					owner_tasknumber = tasknum_p4;
					break;

			}

			//タンクモデルを判定して生成
			switch (TankKind)
			{
				// Each tank gets task_buffer.Count as its number, so its node_num equals its index
				// in the list. Its shadow takes its start position from the entry at the player's
				// stored task number, so that number must already point at a valid entry.
				case 0://通常兵器１

					//戦車タスクを起こす
					task_buffer.Add(task_tank.Add_task(task_buffer.Count, ownertank, position, ControlDevice,TankOderSeet[0]));

					//影エフェクトを描画する
					task_buffer.Add(task_effect_tank_shadow.Add_task(task_buffer.Count, TankKind, task_buffer[owner_tasknumber].pos ,PlayerNum));

					break;
				case 1://通常兵器２

					//戦車タスクを起こす
					task_buffer.Add(task_tank.Add_task(task_buffer.Count, ownertank, position, ControlDevice, TankOderSeet[1]));

					//影エフェクトを描画する
					task_buffer.Add(task_effect_tank_shadow.Add_task(task_buffer.Count, TankKind, task_buffer[owner_tasknumber].pos, PlayerNum));


					break;
				case 2://老兵

					//戦車タスクを起こす
					task_buffer.Add(task_tank.Add_task(task_buffer.Count, ownertank, position, ControlDevice, TankOderSeet[2]));

					//影エフェクトを描画する
					task_buffer.Add(task_effect_tank_shadow.Add_task(task_buffer.Count, TankKind, task_buffer[owner_tasknumber].pos, PlayerNum));
					break;
				case 3://工兵

					//戦車タスクを起こす
					task_buffer.Add(task_tank.Add_task(task_buffer.Count, ownertank, position, ControlDevice,TankOderSeet[3]));

					//影エフェクトを描画する
					task_buffer.Add(task_effect_tank_shadow.Add_task(task_buffer.Count, TankKind, task_buffer[owner_tasknumber].pos, PlayerNum));


					break;
				case 4://狙撃兵

					//戦車タスクを起こす
					task_buffer.Add(task_tank.Add_task(task_buffer.Count, ownertank, position, ControlDevice,TankOderSeet[4]));

					//影エフェクトを描画する
					task_buffer.Add(task_effect_tank_shadow.Add_task(task_buffer.Count, TankKind, task_buffer[owner_tasknumber].pos, PlayerNum));
					break;

				//ボス戦車
				case 5:
					// The boss uses a fixed name and position, ignores the player mapping above,
					// and gets no shadow.
					task_buffer.Add(task_lastboss.Add_task(task_buffer.Count, "LastBoss", new Vector3(0, 141.56f, 0), ControlDevice));
					break;
			}

		}

		/// <summary>
		/// 再生するBGMを選ぶ
		/// </summary>
		/// <returns>曲番号（曲が無いときは-1）</returns>
		private int SelectBGM()
		{
			int songnum = 0;
			Random rand = new Random(Environment.TickCount);

			mediaSources = Microsoft.Xna.Framework.Media.MediaSource.GetAvailableMediaSources();
			if (mediaSources.Count > 0)
			{
				//ローカルのメディアライブラリを探す
				foreach (Microsoft.Xna.Framework.Media.MediaSource source in mediaSources)
				{
					if (source.MediaSourceType == Microsoft.Xna.Framework.Media.MediaSourceType.LocalDevice)
					{
						medialib = new Microsoft.Xna.Framework.Media.MediaLibrary(source);
						break;
					}
				}

				if (medialib.Songs.Count > 0)
				{
					// The upper bound is exclusive, so the result stays between 0 and Songs.Count
					// - 1.
					songnum = rand.Next(0, medialib.Songs.Count);
				}
				else
				{
					songnum = -1;
				}
			}
			else
			{
				songnum = -1;
			}

			return songnum;
		}

		/// <summary>
		/// タイトル画面を呼び出し
		/// また、生成されたタンクのエンジン音を消去する
		/// </summary>
		private void CallTitleScreen()
		{
			// Only this exit stops the tank engine sounds; all four exits clear rumble on all four
			// pads so it does not carry into the next screen.
			StopTankSound(true);

			//コントローラの振動を止める
			GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
			GamePad.SetVibration(PlayerIndex.Two, 0f, 0f);
			GamePad.SetVibration(PlayerIndex.Three, 0f, 0f);
			GamePad.SetVibration(PlayerIndex.Four, 0f, 0f);


			//タイトル画面呼び出し
			if (Game1.titlescreen_main == null)
			{
				// The screen is created once and kept in Game1, so later calls reuse the same
				// component, and each call adds it to game.Components again.
				Game1.titlescreen_main = new SOLLETRO_TitleScreen_main(this.game);
			}
			this.game.Components.Add(Game1.titlescreen_main);
		}

		/// <summary>
		/// マップセレクト画面を呼び出し
		/// </summary>
		private void CallMapSelectScreen()
		{


			//コントローラの振動を止める
			GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
			GamePad.SetVibration(PlayerIndex.Two, 0f, 0f);
			GamePad.SetVibration(PlayerIndex.Three, 0f, 0f);
			GamePad.SetVibration(PlayerIndex.Four, 0f, 0f);


			//マップセレクト画面呼び出し
			if (Game1.mapselectscreen == null)
			{
				Game1.mapselectscreen = new SOLLETRO_MapSelectScreen(this.game);
			}
			this.game.Components.Add(Game1.mapselectscreen);
		}

		/// <summary>
		/// プレイヤーエントリー画面を呼び出し
		/// </summary>
		private void CallPlayerEntryScreen()
		{


			//コントローラの振動を止める
			GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
			GamePad.SetVibration(PlayerIndex.Two, 0f, 0f);
			GamePad.SetVibration(PlayerIndex.Three, 0f, 0f);
			GamePad.SetVibration(PlayerIndex.Four, 0f, 0f);


			//プレイヤーエントリー画面呼び出し
			if (Game1.playerentryscreen == null)
			{
				// The screen is built once with the argument 2, and later calls reuse that
				// instance in whatever state it holds.
				Game1.playerentryscreen = new SOLLETRO_PlayerEntryScreen(this.game, 2);
			}
			this.game.Components.Add(Game1.playerentryscreen);
		}

		/// <summary>
		/// エンディング画面を呼び出し
		/// </summary>
		private void CallEndingScreen()
		{

			//コントローラの振動を止める
			GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
			GamePad.SetVibration(PlayerIndex.Two, 0f, 0f);
			GamePad.SetVibration(PlayerIndex.Three, 0f, 0f);
			GamePad.SetVibration(PlayerIndex.Four, 0f, 0f);


			//エンディング画面呼び出し
			if (Game1.endingscreen == null)
			{
				Game1.endingscreen = new SOLLETRO_EndingScreen(this.game);
			}
			this.game.Components.Add(Game1.endingscreen);
		}


	}
}
