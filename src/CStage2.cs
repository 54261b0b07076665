/*
 * Creates and updates the stage-two scene node. The constructor loads the stage model, Add_task
 * places a node at the origin and fills node.data with position, count and coordinate strings, and
 * CStage2_move is that node's per-frame work. The move method rebuilds the world matrix while in
 * phase 1, and a phase of 2 or 3 clears node_live within one frame. Apart from data[0] to data[3],
 * which it parses and writes back, the data strings are not touched after Add_task.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using XNA_tasklist_test;

namespace XNA_TANK
{
    //ステージその二クラス
    public class CStage2
    {
        //ITEM_COUNT	出現させる生成物の数
        public const int ITEM_COUNT = 9;
        //ITEM_ORDER*	それぞれ生成者の場所として使用する座標を指定する
        public const int ITEM_ORDER1 = 10;
        /// <summary>
        /// ITEM_ORDER1 to ITEM_ORDER5 are the consecutive data indices 10 to 14. Add_task fills
        /// indices 10 to 13, each with four comma-separated numbers.
        /// </summary>
        public const int ITEM_ORDER2 = 11;
        public const int ITEM_ORDER3 = 12;
        public const int ITEM_ORDER4 = 13;
        public const int ITEM_ORDER5 = 14;
        //RESPORN_CNT	何カウントごとに生成処理を行うか指定する
        public const int RESPORN_CNT = 62;

        SOLLETRO_InGame ingame;
        Model model;

        public CStage2(SOLLETRO_InGame ingame)
        {
            this.ingame = ingame;
            // Loaded once per instance and shared by every node that Add_task returns.
            model = ingame.Game.Content.Load<Model>("Content//model//XNA_TANK_Stage2");
        }


        public Task_node Add_task(int task_num) 
		{
            Task_node node = new Task_node();
            node.node_num = task_num;
            node.node_live = 1;
            node.node_type = SOLLETRO_InGame.MODEL;
            node.node_subtype = "Stage2";
            node.node_visible = true;
			node.pos = Vector3.Zero;
			node.angle = Vector3.Zero;
			node.scale = new Vector3(1.0f, 1.0f, 1.0f);
            node.model = model;

			node.phase = 1;
			// data[0] to data[7] hold four X/Z pairs: (0, 850), (0, -850), (850, 0) and (-850, 0).
			// Calling ToString with a format provider on a string returns the string itself, so
			// these literals are stored as written.
			node.data[0] = "0.0".ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[1] = "850.0".ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[2] = "0.0".ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[3] = "-850.0".ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[4] = "850.0".ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[5] = "0.0".ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[6] = "-850.0".ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[7] = "0.0".ToString(System.Globalization.CultureInfo.InvariantCulture);

			node.data[ITEM_COUNT] = 4.ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[ITEM_ORDER1] = "0.0,-857.14,25.0,-857.14".ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[ITEM_ORDER2] = "0.0,857.14,25.0,-857.14".ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[ITEM_ORDER3] = "0.0,-857.14,25.0,857.14".ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[ITEM_ORDER4] = "0.0,857.14,25.0,857.14".ToString(System.Globalization.CultureInfo.InvariantCulture);
			// data[19] to data[23] and data[39] each hold six comma-separated numbers, and in each
			// the first three are componentwise no greater than the last three.
			node.data[19] = "-142.86,0.0,-142.86,142.86,298.0,142.86".ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[20] = "-714.29,0.0,-714.29,-428.57,298.0,-428.57".ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[21] = "428.57,0.0,-714.29,714.29,298.0,-428.57".ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[22] = "-714.29,0.0,428.57,-428.57,298.0,714.29".ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[23] = "428.57,0.0,428.57,714.29,298.0,714.29".ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[39] = "-1000.0,0.0,-1000.0,1000.0,1000.0,1000.0".ToString(System.Globalization.CultureInfo.InvariantCulture);
			// data[RESPORN_CNT], index 62, is 4 and sets the array length in CStage2_move.
			node.data[RESPORN_CNT] = 4.ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[63] = 5.ToString(System.Globalization.CultureInfo.InvariantCulture);

            node.work = CStage2_move;

			return node;
		}

		public void CStage2_move(Task_node node)
		{
			int CNT_MAX = int.Parse(node.data[RESPORN_CNT], System.Globalization.CultureInfo.InvariantCulture);
			
			// Only elements 0 and 1 are filled, so data[62] must parse to at least 2 or the
			// indexing below throws.
			Vector3[] mission_pos = new Vector3[CNT_MAX];
			mission_pos[0].X = float.Parse(node.data[0], System.Globalization.CultureInfo.InvariantCulture);
			mission_pos[0].Z = float.Parse(node.data[1], System.Globalization.CultureInfo.InvariantCulture);
			mission_pos[1].X = float.Parse(node.data[2], System.Globalization.CultureInfo.InvariantCulture);
			mission_pos[1].Z = float.Parse(node.data[3], System.Globalization.CultureInfo.InvariantCulture);

			if (node.phase == 1)
			{
				// Only the Y angle and the position go into the matrix; scale is not applied.
				node.matWorld[0] = Matrix.CreateRotationY(node.angle.Y) * Matrix.CreateTranslation(node.pos); 
			}

			if (node.phase == 2)
			{
				// Phase 2 steps to 3, and the phase 3 check runs right after it, so node_live
				// becomes 0 in the same frame.
				node.phase = 3;
			}

			if (node.phase == 3)
			{
				node.node_live = 0;
			}

			// The trip through float changes the text but not the value: "850.0" is written back
			// as "850" after the first frame.
			node.data[0] = mission_pos[0].X.ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[1] = mission_pos[0].Z.ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[2] = mission_pos[1].X.ToString(System.Globalization.CultureInfo.InvariantCulture);
			node.data[3] = mission_pos[1].Z.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

	}
}
