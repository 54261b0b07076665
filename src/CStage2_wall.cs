/*
 * Builds a wall model task that slides diagonally and loops between two fixed positions, with
 * CStage2_wall_move run as its per-frame work delegate.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNA_tasklist_test;

namespace XNA_TANK
{
	public class CStage2_wall
	{
		SOLLETRO_InGame ingame;

		Model model;		// コンストラクタでStage2_wallのモデルを読み込みたい

		public CStage2_wall( SOLLETRO_InGame ingame )
		{
			this.ingame = ingame;
			model = this.ingame.Game.Content.Load <Model> ( "Content//model//XNA_TANK_Stage2_wall" );
		}
		public Task_node Add_task( int task_num , Vector3 pos )
		{
			Task_node task_node;
			task_node = new Task_node();

			task_node.node_num = task_num;						// 生成したタスクにプログラム側が番号を記録
			task_node.node_live = 1;							// task_nodeに代入されているintは「dead」「live」「standby」を示すフラグなので、有効化
			task_node.node_type = SOLLETRO_InGame.MODEL;							// タスク番号の下に拡張タスクモデルが描画対象からはずれるのを防ぐため拡張(3Dモデル)だけ0
			task_node.node_subtype = "Stage2_wall";				// タスクの判断用文字列なので、「Stage2_wall」を指定する。
			task_node.node_visible = true;						// trueで表示、falseで非表示
			task_node.pos = pos;								// 3D空間上の位置
			task_node.angle = Vector3.Zero;						// x軸、y軸、z軸に関する角度。Degree
			task_node.scale = new Vector3 ( 1.0f , 1.0f , 1.0f );	// x方向、y方向、z方向に関するスケール
			task_node.model = model;							// ダンプを実施するモデルのデータ（モデルデータを流し込む「器」。）

			task_node.phase = 1;								// 1がモデルの動作。2は死亡判定と爆発タスク

			// 移動パターンをdele_workに登録。
			task_node.work = CStage2_wall_move;

			return task_node;
		}

// *************************************************************************************
// ********
// ******** movepatternとdele_work
// ********
// *************************************************************************************

		public void CStage2_wall_move( Task_node node )
		{
			if ( node.phase == 1 )
			{
				// Each call moves the wall 10 down and 10 left while Y is at or above -3181.995;
				// the test below runs in the same call, so the step that crosses the limit is
				// replaced at once.
				if ( node.pos.Y >= -3181.995f )
				{
					node.pos.Y -= 10.0f;
					node.pos.X -= 10.0f;
				}

				// The wall then jumps back to 3181.995 on X and Y; from there, the Y span of
				// 6363.99 takes 637 calls, and the 637th reaches -3188.005 and wraps.
				if ( node.pos.Y < -3181.995f )
				{
					node.pos.Y = 3181.995f;
					node.pos.X = 3181.995f;
				}

				// Only translation is applied; angle and scale are left out of the world matrix.
				node.matWorld [ 0 ] = Matrix.CreateTranslation ( node.pos );

			}

            if ( node.phase == 2 )
            {
				// Phase 2 has no effect of its own here and falls through to phase 3 in the same
				// call, which clears node_live.
				node.phase = 3;
            }

            if ( node.phase == 3 )
            {
                node.node_live = 0;
            }
            
		}

    }
}
