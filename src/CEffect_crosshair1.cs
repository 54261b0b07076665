/*
 * Builds and drives a HUD sprite that marks where one player's tank is aiming. Add_task fills a
 * Task_node with the cross texture, stores the owner player and an alpha as invariant-culture
 * strings in node.data, and points node.work at CEffect_crosshair_move. In phase 1, that callback
 * reads the owner's tank from ingame.task_buffer and places a point 1000 units ahead along the
 * tank's Y rotation. It then projects that point into the player's split-screen viewport and
 * shifts it to the sprite's top-left corner. It also sets ingame.GraphicsDevice.Viewport as a side
 * effect, and hides the sprite while the owner respawns or the round is over.
 */
#region Using Directives
using System;
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNA_tasklist_test;
#endregion

namespace XNA_TANK {
	public class CEffect_crosshair1 {
		/// <summary>
		/// Slot indices into Task_node.data: slot 0 holds the owner player number and slot 1 holds
		/// the alpha, both as strings.
		/// </summary>
		public static int OWNER_PLAYER = 0;
		public static int ALPHA = 1;
		/// <summary>
		/// Loaded once per instance in the constructor; every node made by Add_task shares this
		/// texture.
		/// </summary>
		public Texture2D[] tex_array = new Texture2D[1]; // テクスチャ配列

		SOLLETRO_InGame ingame;
		//コンストラクタ
		public CEffect_crosshair1(SOLLETRO_InGame ingame) {
			// Kept for the task buffer, the four cameras, the respawn flags, the game mode and the
			// graphics device used on every placement call.
			this.ingame = ingame;
			//テクスチャのロード
			tex_array[0] = ingame.Game.Content.Load<Texture2D>("Content//sprite//cross");
		}

		//タスクリストに追加する 
		public Task_node Add_task(int task_num,int player) {
			// The player should be 1 to 4 to match the branches in CEffect_crosshair_move; any
			// other number matches none of them, so pos is never taken from a tank.
			Task_node temp = new Task_node();
			temp.node_num = task_num;
			temp.node_live = 1;
			temp.node_type = SOLLETRO_InGame.SPRITE;
			temp.node_subtype = "HUD";
			temp.node_visible = true;
			temp.pos = Vector3.Zero;
			temp.angle = Vector3.Zero;
			temp.scale = new Vector3(1, 1, 1);
			temp.model = null;
			temp.sprite = tex_array[0];
			temp.Depth = 0f;
			// The source rectangle covers the whole texture.
			temp.rect = new Rectangle(0, 0, temp.sprite.Width, temp.sprite.Height);
			// Phase 1 is the branch that recomputes the screen position on each call.
			temp.phase = 1;
			// Stored as text, so player 3 becomes "3" and is parsed back at the start of each
			// callback.
			temp.data[OWNER_PLAYER] = player.ToString(CultureInfo.InvariantCulture);
			temp.data[ALPHA] = "1.0";
			// The placement method takes the node itself as its argument and reads its state back
			// from node.data.
			temp.work = CEffect_crosshair_move;
			return temp;
		}

		public void CEffect_crosshair_move(Task_node node) {
			//データ展開
			int player =  int.Parse(node.data[OWNER_PLAYER], CultureInfo.InvariantCulture);
			float alpha = float.Parse(node.data[ALPHA], CultureInfo.InvariantCulture);

			// The world-space step below needs the owner to be alive; while a respawn flag is set,
			// pos is not recomputed for that player.
			if (node.phase == 1) {
				int target_num = 0;
//プレイヤ1の場合
			if (player == 1 && ingame.flg_p1respawn == false) {
				target_num = ingame.tasknum_p1;
				Matrix m = Matrix.CreateRotationY(ingame.task_buffer[target_num].angle.Y);
				Vector3 forward = Vector3.Transform(new Vector3(0, 0, 1), m);
				forward.Normalize();
				node.Forward = forward;
				node.pos = ingame.task_buffer[target_num].pos + forward * 1000; //1000m先へ飛ばす
			}
//プレイヤ2の場合
			else if (player == 2 && ingame.flg_p2respawn == false) {
				target_num = ingame.tasknum_p2;
				Matrix m = Matrix.CreateRotationY(ingame.task_buffer[target_num].angle.Y);
				Vector3 forward = Vector3.Transform(new Vector3(0, 0, 1), m);
				forward.Normalize();
				node.Forward = forward;
				node.pos = ingame.task_buffer[target_num].pos + forward * 1000; //1000m先へ飛ばす
			}
//プレイヤ3の場合
			else if (player == 3 && ingame.flg_p3respawn == false) {
				target_num = ingame.tasknum_p3;
				Matrix m = Matrix.CreateRotationY(ingame.task_buffer[target_num].angle.Y);
				Vector3 forward = Vector3.Transform(new Vector3(0, 0, 1), m);
				forward.Normalize();
				node.Forward = forward;
				node.pos = ingame.task_buffer[target_num].pos + forward * 1000; //1000m先へ飛ばす
			}
//プレイヤ4の場合
			else if (player == 4 && ingame.flg_p4respawn == false) {
				target_num = ingame.tasknum_p4;
				Matrix m = Matrix.CreateRotationY(ingame.task_buffer[target_num].angle.Y);
				Vector3 forward = Vector3.Transform(new Vector3(0, 0, 1), m);
				forward.Normalize();
				node.Forward = forward;
				node.pos = ingame.task_buffer[target_num].pos + forward * 1000; //1000m先へ飛ばす
			}
//プロジェクト分け

//プレイヤ1の場合
			if (player == 1 && ingame.flg_p1respawn == false) {
				switch (ingame.gamemode) {
//シングル
					case SOLLETRO_InGame.SINGLE_PLAY:
					case SOLLETRO_InGame.MULTI_PLAY_1:
						// The device viewport is assigned first because Project maps into the
						// current viewport's pixel rectangle. That viewport stays set on the
						// shared device after this method returns.
						ingame.GraphicsDevice.Viewport = SOLLETRO_InGame.defaultViewport;
						node.pos = ingame.GraphicsDevice.Viewport.Project(node.pos, ingame.camera1.Projection, ingame.camera1.View,Matrix.Identity);
						break;
					case SOLLETRO_InGame.MULTI_PLAY_2:
						ingame.GraphicsDevice.Viewport = SOLLETRO_InGame.UpViewport;
						node.pos = ingame.GraphicsDevice.Viewport.Project(node.pos, ingame.camera1.Projection, ingame.camera1.View,Matrix.Identity);
						// Only Y is adjusted for the top half: a projected Y of 300 becomes (300 +
						// 150) / 2 = 225, and X is unchanged.
						node.pos.Y = (node.pos.Y + 150) / 2;
						break;
					case SOLLETRO_InGame.MULTI_PLAY_3:
					case SOLLETRO_InGame.MULTI_PLAY_4:
						ingame.GraphicsDevice.Viewport = SOLLETRO_InGame.upleftViewport;
						node.pos = ingame.GraphicsDevice.Viewport.Project(node.pos, ingame.camera1.Projection, ingame.camera1.View,Matrix.Identity);
						// For the top-left quarter, a projected point (512, 300) becomes ((512 +
						// 256) / 2, (300 + 150) / 2) = (384, 225).
						node.pos.X = (node.pos.X + 256) / 2;
						node.pos.Y = (node.pos.Y + 150) / 2;
						break;
				}
			}
//プレイヤ2の場合
			if (player == 2 && ingame.flg_p2respawn == false) {
				switch (ingame.gamemode) {
//シングル
					case SOLLETRO_InGame.SINGLE_PLAY:
					case SOLLETRO_InGame.MULTI_PLAY_1:
						ingame.GraphicsDevice.Viewport = SOLLETRO_InGame.defaultViewport;
						node.pos = ingame.GraphicsDevice.Viewport.Project(node.pos, ingame.camera2.Projection, ingame.camera2.View,Matrix.Identity);
						break;
					case SOLLETRO_InGame.MULTI_PLAY_2:
//二人プレイ
						if (Game1.P1_isentried == true && Game1.P2_isentried == true && Game1.P3_isentried == false && Game1.P4_isentried == false) {
							ingame.GraphicsDevice.Viewport = SOLLETRO_InGame.BottomViewport;
							node.pos = ingame.GraphicsDevice.Viewport.Project(node.pos, ingame.camera2.Projection, ingame.camera2.View,Matrix.Identity);
							// For the bottom half, a projected Y of 300 becomes (300 - 150) / 2 =
							// 75.
							node.pos.Y = (node.pos.Y - 150) / 2;
						}
						if (Game1.P1_isentried == false && Game1.P2_isentried == true && Game1.P3_isentried == true && Game1.P4_isentried == false) {
							ingame.GraphicsDevice.Viewport = SOLLETRO_InGame.UpViewport;
							node.pos = ingame.GraphicsDevice.Viewport.Project(node.pos, ingame.camera2.Projection, ingame.camera2.View,Matrix.Identity);
							node.pos.Y = (node.pos.Y + 150) / 2;
						}
//三人プレイ(上分割)
						if (Game1.P1_isentried == false && Game1.P2_isentried == true && Game1.P3_isentried == false && Game1.P4_isentried == true) {
							ingame.GraphicsDevice.Viewport = SOLLETRO_InGame.UpViewport;
							node.pos = ingame.GraphicsDevice.Viewport.Project(node.pos, ingame.camera2.Projection, ingame.camera2.View,Matrix.Identity);
							node.pos.Y = (node.pos.Y + 150) / 2;
						}
						break;
					case SOLLETRO_InGame.MULTI_PLAY_3:
						ingame.GraphicsDevice.Viewport = SOLLETRO_InGame.uprightViewport;
						node.pos = ingame.GraphicsDevice.Viewport.Project(node.pos, ingame.camera2.Projection, ingame.camera2.View,Matrix.Identity);
						// For the right-hand viewports, X is shifted the other way: a projected X
						// of 512 becomes (512 - 256) / 2 = 128.
						node.pos.X = (node.pos.X - 256) / 2;
						node.pos.Y = (node.pos.Y + 150) / 2;
						break;
//四人プレイ
					case SOLLETRO_InGame.MULTI_PLAY_4:
						ingame.GraphicsDevice.Viewport = SOLLETRO_InGame.uprightViewport;
						node.pos = ingame.GraphicsDevice.Viewport.Project(node.pos, ingame.camera2.Projection, ingame.camera2.View,Matrix.Identity);
						node.pos.X = (node.pos.X - 256) / 2;
						node.pos.Y = (node.pos.Y + 150) / 2;
						break;
				}
			}
//プレイヤ3の場合
			if (player == 3 && ingame.flg_p3respawn == false) {
				switch (ingame.gamemode) {
//シングル
					case SOLLETRO_InGame.SINGLE_PLAY:
					case SOLLETRO_InGame.MULTI_PLAY_1:
						ingame.GraphicsDevice.Viewport = SOLLETRO_InGame.defaultViewport;
						node.pos = ingame.GraphicsDevice.Viewport.Project(node.pos, ingame.camera3.Projection, ingame.camera3.View,Matrix.Identity);
						break;
					case SOLLETRO_InGame.MULTI_PLAY_2:
//二人プレイ
						if (Game1.P1_isentried == true && Game1.P2_isentried == false && Game1.P3_isentried == true && Game1.P4_isentried == false) {
							ingame.GraphicsDevice.Viewport = SOLLETRO_InGame.BottomViewport;
							node.pos = ingame.GraphicsDevice.Viewport.Project(node.pos, ingame.camera3.Projection, ingame.camera3.View,Matrix.Identity);
							node.pos.Y = (node.pos.Y - 150) / 2;
						}
						if (Game1.P1_isentried == false && Game1.P2_isentried == true && Game1.P3_isentried == true && Game1.P4_isentried == false) {
							ingame.GraphicsDevice.Viewport = SOLLETRO_InGame.BottomViewport;
							node.pos = ingame.GraphicsDevice.Viewport.Project(node.pos, ingame.camera3.Projection, ingame.camera3.View,Matrix.Identity);
							node.pos.Y = (node.pos.Y - 150) / 2;
						}
//三人プレイ（上分割）
						if (Game1.P1_isentried == false && Game1.P2_isentried == false && Game1.P3_isentried == true && Game1.P4_isentried == true) {
							ingame.GraphicsDevice.Viewport = SOLLETRO_InGame.UpViewport;
							node.pos = ingame.GraphicsDevice.Viewport.Project(node.pos, ingame.camera3.Projection, ingame.camera3.View,Matrix.Identity);
							node.pos.Y = (node.pos.Y + 150) / 2;
						}
						break;
					case SOLLETRO_InGame.MULTI_PLAY_3:
					case SOLLETRO_InGame.MULTI_PLAY_4:
						ingame.GraphicsDevice.Viewport = SOLLETRO_InGame.downleftViewport;
						node.pos = ingame.GraphicsDevice.Viewport.Project(node.pos, ingame.camera3.Projection, ingame.camera3.View,Matrix.Identity);
						node.pos.X = (node.pos.X + 256) / 2;
						node.pos.Y = (node.pos.Y - 150) / 2;
						break;
				}
			}
//プレイヤ4の場合
			if (player == 4 && ingame.flg_p4respawn == false) {
				switch (ingame.gamemode) {
//シングル
					case SOLLETRO_InGame.SINGLE_PLAY:
					case SOLLETRO_InGame.MULTI_PLAY_1:
						ingame.GraphicsDevice.Viewport = SOLLETRO_InGame.defaultViewport;
						node.pos = ingame.GraphicsDevice.Viewport.Project(node.pos, ingame.camera4.Projection, ingame.camera4.View,Matrix.Identity);
						break;
					case SOLLETRO_InGame.MULTI_PLAY_2:
//二人プレイ
						if (Game1.P1_isentried == true && Game1.P2_isentried == false && Game1.P3_isentried == false && Game1.P4_isentried == true) {
							ingame.GraphicsDevice.Viewport = SOLLETRO_InGame.BottomViewport;
							node.pos = ingame.GraphicsDevice.Viewport.Project(node.pos, ingame.camera4.Projection, ingame.camera4.View,Matrix.Identity);
							node.pos.Y = (node.pos.Y - 150) / 2;
						}
						if (Game1.P1_isentried == false && Game1.P2_isentried == true && Game1.P3_isentried == false && Game1.P4_isentried == true) {
							ingame.GraphicsDevice.Viewport = SOLLETRO_InGame.BottomViewport;
							node.pos = ingame.GraphicsDevice.Viewport.Project(node.pos, ingame.camera4.Projection, ingame.camera4.View,Matrix.Identity);
							node.pos.Y = (node.pos.Y - 150) / 2;
						}
//三人プレイ(上分割)
						if (Game1.P1_isentried == false && Game1.P2_isentried == false && Game1.P3_isentried == true && Game1.P4_isentried == true) {
							ingame.GraphicsDevice.Viewport = SOLLETRO_InGame.BottomViewport;
							node.pos = ingame.GraphicsDevice.Viewport.Project(node.pos, ingame.camera4.Projection, ingame.camera4.View,Matrix.Identity);
							node.pos.Y = (node.pos.Y - 150) / 2;
						}
						break;
					case SOLLETRO_InGame.MULTI_PLAY_3:
					case SOLLETRO_InGame.MULTI_PLAY_4:
						ingame.GraphicsDevice.Viewport = SOLLETRO_InGame.downrightViewport;
						node.pos = ingame.GraphicsDevice.Viewport.Project(node.pos, ingame.camera4.Projection, ingame.camera4.View,Matrix.Identity);
						node.pos.X = (node.pos.X - 256) / 2;
						node.pos.Y = (node.pos.Y - 150) / 2;
						break;
				}
			}
//画像中心に合わせる
			node.pos.X = node.pos.X - tex_array[0].Width / 2;
			node.pos.Y = node.pos.Y - tex_array[0].Height / 2;
				// Visibility is reset to true on each call and then cleared below by any matching
				// respawn flag or the round-over flag.
				node.node_visible = true;
//リスポーンしていれば描画しない
			if (player == 1 && ingame.flg_p1respawn) {
				node.node_visible = false;
			}
			if (player == 2 && ingame.flg_p2respawn) {
				node.node_visible = false;
			}
			if (player == 3 && ingame.flg_p3respawn) {
				node.node_visible = false;
			}
			if (player == 4 && ingame.flg_p4respawn) {
				node.node_visible = false;
			}
//試合終了時には描画しない
			if (SOLLETRO_InGame.flg_roundover) { 
				node.node_visible = false;
			}
			}
//描画
			if (node.phase == 2) {
				node.phase++;
			}
//消去

			if (node.phase == 3) {
				node.node_live = 0;
			}
//データ格納
			node.data[OWNER_PLAYER] = player.ToString(CultureInfo.InvariantCulture);
			node.data[ALPHA] = alpha.ToString(CultureInfo.InvariantCulture);
		}

	}
}
