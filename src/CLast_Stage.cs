/*
 * Builds the last-stage map as a task node whose data slots hold layout for other tasks to read:
 * four spawn X/Z pairs, item block coordinates, one obstacle box and the map bounds. Add_task
 * fills these slots once. CLast_Stage_move rebuilds the world matrix during phase 1 and ends the
 * task once phase reaches 2 or 3.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Globalization;
using XNA_tasklist_test;
using XNA_TANK;

namespace XNA_TANK
{
    public class CLast_Stage
    {
        public const int ITEM_COUNT = 9;
        public const int ITEM_ORDER1 = 10;
        public const int ITEM_ORDER2 = 11;
        public const int ITEM_ORDER3 = 12;
        public const int ITEM_ORDER4 = 13;
        public const int ITEM_ORDER5 = 14;
        /// <summary>
        /// A local index for the respawn count; CMap03 uses SOLLETRO_InGame.RESPORN_CNT instead.
        /// </summary>
        public const int RESPORN_CNT = 62;


        SOLLETRO_InGame ingame;
        private Model model;
        public static Cue cue_BGM;
        public CLast_Stage(Game1 game, SOLLETRO_InGame ingame)
        {
            this.ingame = ingame;
              //モデルの読み込み
            this.model = ingame.Game.Content.Load<Model>("Content//model//XNA_TANK_Last_Stage");
        }

        /// <summary>
        /// Returns the node without adding it to the task buffer; the stage sits at the origin at
        /// scale 1.
        /// </summary>
        public Task_node Add_task(int task_num)
        {
            Task_node t = new Task_node();
            t.node_num = task_num;
            t.node_live = 1;
            t.node_type = SOLLETRO_InGame.MODEL;  //task
            t.node_subtype = "Last_Stage";
            t.node_visible = true;
            t.pos = Vector3.Zero;
            t.angle = Vector3.Zero;
            t.scale = new Vector3(1, 1, 1);
            t.model = this.model;
            t.phase = 1;
            // Spawn points as X/Z pairs in slots 0–7: (0, 850), (0, −850), (850, 0) and (−850, 0).
            t.data[0] = "0.0".ToString(CultureInfo.InvariantCulture);//x1
            t.data[1] = "850.0".ToString(CultureInfo.InvariantCulture);//z1
            t.data[2] = "0.0".ToString(CultureInfo.InvariantCulture);//x2
            t.data[3] = "-850.0".ToString(CultureInfo.InvariantCulture);//z2
            t.data[4] = "850.0".ToString(CultureInfo.InvariantCulture);//x3
            t.data[5] = "0.0".ToString(CultureInfo.InvariantCulture);//z3
            t.data[6] = "-850.0".ToString(CultureInfo.InvariantCulture);//x4
            t.data[7] = "0.0".ToString(CultureInfo.InvariantCulture); //z4

            /*各ブロック座標*/
            t.data[ITEM_COUNT] = "4".ToString(CultureInfo.InvariantCulture); //ブロック個数
            // Each block holds four comma-separated numbers, and ITEM_COUNT gives how many block
            // slots are filled.
            t.data[ITEM_ORDER1] = "0.0,-857.14,25.0,-857.14".ToString(CultureInfo.InvariantCulture);  //ブロック1
            t.data[ITEM_ORDER2] = "0.0,857.14,25.0,-857.14".ToString(CultureInfo.InvariantCulture);  //ブロック2
            t.data[ITEM_ORDER3] = "0.0,-857.14,25.0,857.14".ToString(CultureInfo.InvariantCulture);  //ブロック3
            t.data[ITEM_ORDER4] = "0.0,857.14,25.0,857.14".ToString(CultureInfo.InvariantCulture);   //ブロック4
            // Both boxes use min X,Y,Z then max X,Y,Z, the order the missile code parses; the
            // temple box has both Y values at 0.0.
            t.data[19] = "-423.80,0.0,-423.90,423.80,0.0,423.90".ToString(CultureInfo.InvariantCulture);  //神殿
            t.data[39] = "-1000.0,0.0,-1000.0,1000.0,1000.0,1000.0".ToString(CultureInfo.InvariantCulture); //マップ四隅

            /*リスポーンポイント個数*/
            t.data[RESPORN_CNT] = "4".ToString(CultureInfo.InvariantCulture); //リスポンポイント個数
            // A count of 1 makes obstacle readers look only at data[19].
            t.data[63] = "1".ToString(CultureInfo.InvariantCulture); //障害物個数

            t.work = this.CLast_Stage_move;

            return t;

        }  // end of public Task_node Add_task(int task_num)

        public void CLast_Stage_move(Task_node node)
        {

            /*リスポーン位置追加先メモリ確保*/
            int datacnt = int.Parse(node.data[RESPORN_CNT], CultureInfo.InvariantCulture);
            // datacnt must be at least 2, or the ypos[1] writes throw. Only the first two spawn
            // pairs are parsed and stored back.
            Vector3[] ypos = new Vector3[datacnt];

            /*必要なデータの読み込み*/
            ypos[0].X = float.Parse(node.data[0], CultureInfo.InvariantCulture);
            ypos[0].Z = float.Parse(node.data[1], CultureInfo.InvariantCulture);
            ypos[1].X = float.Parse(node.data[2], CultureInfo.InvariantCulture);
            ypos[1].Z = float.Parse(node.data[3], CultureInfo.InvariantCulture);

            if (node.phase == 1)
            {
                node.matWorld[0] = Matrix.CreateRotationY(node.angle.Y)
                                          * Matrix.CreateTranslation(node.pos); //ワールド変換
            }
            if (node.phase == 2)
            {
                // Phase 2 passes straight to 3 in the same call, so the task is marked dead
                // without an extra frame.
                node.phase = 3;
            }
            if (node.phase == 3)
            {

                node.node_live = 0;
            }

            /*データの書き戻し*/
            node.data[0] = ypos[0].X.ToString(CultureInfo.InvariantCulture);
            node.data[1] = ypos[0].Z.ToString(CultureInfo.InvariantCulture);
            node.data[2] = ypos[1].X.ToString(CultureInfo.InvariantCulture);
            node.data[3] = ypos[1].Z.ToString(CultureInfo.InvariantCulture);

        } // end of CLast_Stage_move

    } // end of class CLast_Stage
} // end of namespace XNA_TANK
