/*
 * Creates task-list nodes for a wall model and supplies the update that moves them. The
 * constructor loads the model once, and Add_task shares that model with every node it builds. Each
 * node's work delegate is CStage4_wall_move: in phase 1 it scrolls the node downward and wraps it
 * back to the top, and in phase 2 or 3 it clears node_live.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace XNA_TANK
{
	public class CStage4_wall
	{
		// ゲームの状態
		private SOLLETRO_InGame ingame;		// ゲーム全体の状態


		// 壁のモデル
		private Model model;
		
		// コンストラクタ
		public CStage4_wall(SOLLETRO_InGame ingame)
		{	// ゲーム状態
			this.ingame = ingame;

			model = ingame.Game.Content.Load<Model>("Content//model//XNA_TANK_Stage4_wall");
		}

		public XNA_tasklist_test.Task_node Add_task(int task_num, Vector3 pos)
		{

			// ノード作成
			XNA_tasklist_test.Task_node n = new XNA_tasklist_test.Task_node();

			n.node_num = task_num;
			n.node_live = 1;
			n.node_type = SOLLETRO_InGame.MODEL;						//　マップのノード
			n.node_subtype = "map04_wall";			//	マップ―ノード

			n.node_visible = true;

			n.pos = pos;
			n.angle = Vector3.Zero;										// 角度
			// X and Z are widened by 1.2 while Y keeps its size; in phase 1 the world matrix uses
			// only this scale and pos, so angle has no effect.
			n.scale = new Vector3(1.2f, 1.0f, 1.2f);
			n.model = model;											// モデル
			n.phase = 1;
			n.work = CStage4_wall_move;									// イベント用

			return n;
		}

		public void CStage4_wall_move(XNA_tasklist_test.Task_node node)
		{

			if (node.phase == 1)
			{
				// 箱の移動
				if (node.pos.Y >= -2000)
				{
					node.pos.Y -= 10;
				}
				// The wrap check runs after the step, so Y = -1995 becomes -2005 and then 2000
				// within one call.
				if (node.pos.Y <= -2000)
				{
					node.pos.Y = 2000;
				}

				node.matWorld[0] = Matrix.CreateScale(node.scale) * Matrix.CreateTranslation(node.pos);
			}

			// Phase 2 falls through to the phase 3 check in the same call, so the node is marked
			// dead at once.
			if (node.phase == 2)
			{
				node.phase = 3;
			}


			if (node.phase == 3)
			{

				node.node_live = 0;
			}
		}

	}
}
