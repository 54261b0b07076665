/*
 * Creates the Stage5 map task, whose node carries the stage layout as strings in data for other
 * tasks to read: respawn coordinates, item entries, obstacle boxes, the field boundary and their
 * counts. The bullet code reads the boundary from slot 39 and reads obstacles from slot 19 onward,
 * up to the count in slot 63. CStage5_move only sets the world matrix, round-trips the first two
 * respawn points through float parsing, and runs the phase 2 to 3 shutdown.
 */
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNA_tasklist_test;

namespace XNA_TANK
{
	public class CStage5
	{
		/// <summary>
		/// Slot indices into data: ITEM_ORDER1 to ITEM_ORDER5 take slots 10 to 14 and RESPORN_CNT
		/// is slot 62, while slots 19 to 24, 39 and 63 are used by number without constants.
		/// </summary>
		public const int ITEM_COUNT = 9;
        public const int ITEM_ORDER1 = 10;
        public const int ITEM_ORDER2 = 11;
        public const int ITEM_ORDER3 = 12;
        public const int ITEM_ORDER4 = 13;
        public const int ITEM_ORDER5 = 14;
        public const int RESPORN_CNT = 62;
		SOLLETRO_InGame ingame;

		Model model;		// コンストラクタでStage5のモデルを読み込みたい

		public CStage5( SOLLETRO_InGame ingame )
		{
			this.ingame = ingame;
			model = this.ingame.Game.Content.Load <Model> ( "Content//model//XNA_TANK_Stage5" );
		}
		public Task_node Add_task( int task_num )
		{
			Task_node task_node;
			task_node = new Task_node();

			task_node.node_num = task_num;							// 生成したタスクにプログラム側が番号を記録
			task_node.node_live = 1;								// task_nodeに代入されているintは「dead」「live」「standby」を示すフラグなので、有効化
			task_node.node_type = SOLLETRO_InGame.MODEL;								// タスク番号の下に拡張タスクモデルが描画対象からはずれるのを防ぐため拡張(3Dモデル)だけ0
			task_node.node_subtype = "Stage5";						// タスクの判断用文字列なので、「Stage5」を指定する。
			task_node.node_visible = true;							// trueで表示、falseで非表示
			task_node.pos = Vector3.Zero;							// 3D空間上の位置
			task_node.angle = Vector3.Zero;							// x軸、y軸、z軸に関する角度。Degree
			task_node.scale = new Vector3 ( 1.0f , 1.0f , 1.0f );	// x方向、y方向、z方向に関するスケール
			task_node.model = model;								// ダンプを実施するモデルのデータ（モデルデータを流し込む「器」。）

			task_node.phase = 1;									// 1がモデルの動作。2は死亡判定と爆発タスク

			// 他のタスクに渡したいデータは.data領域(string配列型)へ
            task_node.data [ 0 ] = "0.0".ToString ( CultureInfo.InvariantCulture );	// リスポーン地点1のX座標
            task_node.data [ 1 ] = "850.0".ToString ( CultureInfo.InvariantCulture );	// リスポーン地点1のZ座標
            task_node.data [ 2 ] = "0.0".ToString ( CultureInfo.InvariantCulture );	// リスポーン地点2のX座標
            task_node.data [ 3 ] = "-850.0".ToString ( CultureInfo.InvariantCulture );	// リスポーン地点2のZ座標
            // Slots 4 to 7 hold two more X,Z pairs in the same layout, giving the four points
            // counted in RESPORN_CNT.
            task_node.data [ 4 ] = "850.0".ToString ( CultureInfo.InvariantCulture );
            task_node.data [ 5 ] = "0.0".ToString ( CultureInfo.InvariantCulture );
            task_node.data [ 6 ] = "-850.0".ToString ( CultureInfo.InvariantCulture );
            task_node.data [ 7 ] = "0.0".ToString ( CultureInfo.InvariantCulture );

            // アイテム数
            task_node.data [ ITEM_COUNT ] = "5".ToString ( CultureInfo.InvariantCulture );	

            //--------------------------------------------------
            // Stage5　アイテム配置(ITEM_ORDER1-5)
            //--------------------------------------------------
            task_node.data [ CStage5.ITEM_ORDER1 ] = "0.0,0.0,25.0,0.0".ToString ( CultureInfo.InvariantCulture );
                      
            task_node.data [ CStage5.ITEM_ORDER2 ] = "0.0,-857.14,25.0,-857.14".ToString ( CultureInfo.InvariantCulture );
                      
            task_node.data [ CStage5.ITEM_ORDER3 ] = "0.0,857.14,25.0,-857.14".ToString ( CultureInfo.InvariantCulture );

            task_node.data [ CStage5.ITEM_ORDER4 ] = "0.0,-857.14,25.0,857.14".ToString ( CultureInfo.InvariantCulture );

            task_node.data [ CStage5.ITEM_ORDER5 ] = "0.0,857.14,25.0,857.14".ToString ( CultureInfo.InvariantCulture );

            //--------------------------------------------------
            // Stage5　障害物配置
            //--------------------------------------------------

            task_node.data[19] = "-714.29,0.0,428.57,-428.57,150.0,714.28".ToString ( CultureInfo.InvariantCulture );

            // Like data[19] above, each entry is min X,Y,Z then max X,Y,Z before the map scale is
            // applied; the first four boxes are 150 high and the last two are 100.
            task_node.data[20] = "-428.57,0.0,-428.57,-142.85,150.0,714.28".ToString ( CultureInfo.InvariantCulture );

            task_node.data[21] = "142.86,0.0,-714.29,428.57,150.0,428.57".ToString ( CultureInfo.InvariantCulture );

            task_node.data[22] = "428.57,0.0,-714.29,714.29,150.0,-428.58".ToString ( CultureInfo.InvariantCulture );

            task_node.data[23] = "900.89,0.0,-668.40,1249.18,100.0,-468.40".ToString ( CultureInfo.InvariantCulture );

            // This is the sixth and last obstacle; the bullet loop reads data[19 + j] for each j
            // below data[63], so adding a box here means raising data[63] to match.
            task_node.data[24] = "900.89,0.0,473.93,1247.18,100.0,673.93".ToString ( CultureInfo.InvariantCulture );

            //--------------------------------------------------
            // Stage5　ステージ境界線
            //--------------------------------------------------
            task_node.data[39] = "-1000.0,0.0,-1000.0,1000.0,1000.0,1000.0".ToString ( CultureInfo.InvariantCulture );
            
            //--------------------------------------------------
            // Stage RESPORN_CNT(リスポーン地点数)
            //--------------------------------------------------
			task_node.data[RESPORN_CNT] = "4".ToString ( CultureInfo.InvariantCulture );

            //--------------------------------------------------
            // Stage64(障害物配置数)
            //--------------------------------------------------
			task_node.data[63] = "6".ToString ( CultureInfo.InvariantCulture );

			// 移動パターンをdele_workに登録。
			task_node.work = CStage5_move;

			return task_node;
		}

// *************************************************************************************
// ********
// ******** movepatternとdele_work
// ********
// *************************************************************************************

		public void CStage5_move( Task_node node )
		{
			// res_cnt sizes the array, but only the first two points are read, so
			// data[RESPORN_CNT] must be at least 2 or index 1 below fails.
			int res_cnt = int.Parse(node.data[ RESPORN_CNT ], CultureInfo.InvariantCulture);
			Vector3[] res_point = new Vector3[res_cnt];
			res_point[0].X = float.Parse(node.data[0], CultureInfo.InvariantCulture);
			res_point[0].Z = float.Parse(node.data[1], CultureInfo.InvariantCulture);
			res_point[1].X = float.Parse(node.data[2], CultureInfo.InvariantCulture);
			res_point[1].Z = float.Parse(node.data[3], CultureInfo.InvariantCulture);

			if ( node.phase == 1 )
			{
				// With angle and pos both zero this is the identity matrix, so the stage is drawn
				// exactly where the model itself is defined.
				node.matWorld[0] = Matrix.CreateRotationY(node.angle.Y) * Matrix.CreateTranslation ( node.pos );
			}

            if ( node.phase == 2 )
            {
				// Phase 2 falls straight through to phase 3 in the same call, which clears
				// node_live.
				node.phase = 3;
            }

            if ( node.phase == 3 )
            {
                node.node_live = 0;
            }

            // Writing back changes the text: after the first call "850.0" becomes "850" and
            // "-850.0" becomes "-850", while slots 4 to 7 keep their original strings.
            node.data[0] = res_point[0].X.ToString(CultureInfo.InvariantCulture);
            node.data[1] = res_point[0].Z.ToString(CultureInfo.InvariantCulture);
            node.data[2] = res_point[1].X.ToString(CultureInfo.InvariantCulture);
            node.data[3] = res_point[1].Z.ToString(CultureInfo.InvariantCulture);
            
		}

	}
}
