/*
 * Creates the stage-four map node. It loads the model, places the node at the origin and fills the
 * data slots with layout values stored as invariant-culture strings. data[39] holds the outer map
 * bounds in the six-number format that CLastBossBlit1 reads from the map node. CStage4_move, set
 * as the work delegate, rebuilds the world matrix in phase 1 and retires the node through phases 2
 * and 3.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using XNA_tasklist_test;

namespace XNA_TANK
{
    public class CStage4
    {
        /// <summary>
        /// Indices into Task_node.data for the item counter and the item placement strings.
        /// RESPORN_CNT is the slot holding how many respawn points exist.
        /// </summary>
        public const int ITEM_COUNT = 9;
        public const int ITEM_ORDER1 = 10;
        public const int ITEM_ORDER2 = 11;
        public const int ITEM_ORDER3 = 12;
        public const int ITEM_ORDER4 = 13;
        public const int ITEM_ORDER5 = 14;
        public const int RESPORN_CNT = 62;

        SOLLETRO_InGame ingame;

        Model model;

        public CStage4( SOLLETRO_InGame ingame)
        {
            this.ingame = ingame;
            this.model = ingame.Game.Content.Load<Model>("Content//model//XNA_TANK_Stage4");
        }

        public Task_node Add_task(int task_num)
        {
            Task_node node = new Task_node();

            node.node_num = task_num;
            node.node_live = 1;
            node.node_type = SOLLETRO_InGame.MODEL;
            node.node_subtype = "Stage4";
            node.node_visible = true;
            node.pos = new Vector3(0.0f, 0.0f, 0.0f);
            node.angle = new Vector3(0.0f, 0.0f, 0.0f);
            node.scale = new Vector3(1.0f, 1.0f, 1.0f);
            node.model = model;
            node.phase = 1;

            // Slots 0 to 7 form four X,Z pairs: (0,850), (0,-850), (850,0) and (-850,0).
            node.data[0] = "0.0".ToString(System.Globalization.CultureInfo.InvariantCulture);                                     //建物同士の生成される際の座標の重なりを防ぐために使用
            node.data[1] = "850.0".ToString(System.Globalization.CultureInfo.InvariantCulture);                                   //建物同士の生成される際の座標の重なりを防ぐために使用
            node.data[2] = "0.0".ToString(System.Globalization.CultureInfo.InvariantCulture);                                     //建物同士の生成される際の座標の重なりを防ぐために使用
            node.data[3] = "-850.0".ToString(System.Globalization.CultureInfo.InvariantCulture);                                    //建物同士の生成される際の座標の重なりを防ぐために使用
            node.data[4] = "850.0".ToString(System.Globalization.CultureInfo.InvariantCulture);                                    //建物同士の生成される際の座標の重なりを防ぐために使用
            node.data[5] = "0.0".ToString(System.Globalization.CultureInfo.InvariantCulture);                                     //建物同士の生成される際の座標の重なりを防ぐために使用
            node.data[6] = "-850.0".ToString(System.Globalization.CultureInfo.InvariantCulture);                                    //建物同士の生成される際の座標の重なりを防ぐために使用
            node.data[7] = "0.0".ToString(System.Globalization.CultureInfo.InvariantCulture);                                     //建物同士の生成される際の座標の重なりを防ぐために使用

            // The item threshold is 5, stored as a string like every other slot.
            node.data[ITEM_COUNT] = (5).ToString(System.Globalization.CultureInfo.InvariantCulture);                                        //回数が指定の数に達すると出現する様に設定

            // Each order string holds four comma-separated numbers. ORDER2 to ORDER5 use ±857.14
            // for the second and fourth values, one combination of signs each.
            node.data[ITEM_ORDER1] = "0.0,0.0,25.0,0.0".ToString(System.Globalization.CultureInfo.InvariantCulture);                        //1人現出時の出現位置
            node.data[ITEM_ORDER2] = "0.0,-857.14,25.0,-857.14".ToString(System.Globalization.CultureInfo.InvariantCulture);                //2人同時出現時の出現位置
            node.data[ITEM_ORDER3] = "0.0,857.14,25.0,-857.14".ToString(System.Globalization.CultureInfo.InvariantCulture);                 //3人同時出現時の出現位置
            node.data[ITEM_ORDER4] = "0.0,-857.14,25.0,857.14".ToString(System.Globalization.CultureInfo.InvariantCulture);                 //3人同時出現時の出現位置
            node.data[ITEM_ORDER5] = "0.0,857.14,25.0,857.14".ToString(System.Globalization.CultureInfo.InvariantCulture);                 //3人同時出現時の出現位置

            // Four item regions, one per quadrant, each given as min X,Y,Z then max X,Y,Z. For
            // example, the first spans -715 to -143 on X and Z and 0 to 200 on Y.
            node.data[19] = "-715.0,0.0,-715.0,-143.0,200.0,-143.0".ToString(System.Globalization.CultureInfo.InvariantCulture);               //アイテム生成位置(左奥)
            node.data[20] = "143.0,0.0,-715.0,715.0,200.0,-143.0".ToString(System.Globalization.CultureInfo.InvariantCulture);                 //アイテム生成位置(右奥)
            node.data[21] = "-715.0,0.0,143.0,-143.0,200.0,715.0".ToString(System.Globalization.CultureInfo.InvariantCulture);                 //アイテム生成位置(左前)
            node.data[22] = "143.0,0.0,143.0,715.0,200.0,715.0".ToString(System.Globalization.CultureInfo.InvariantCulture);                   //アイテム生成位置(右前)

            // These bounds use the same six-number order and span 2000 units across X and Z and
            // 1000 units in height.
            node.data[39] = "-1000.0,0.0,-1000.0,1000.0,1000.0,1000.0".ToString(System.Globalization.CultureInfo.InvariantCulture);             //x左,y左,z左,x右,y右,z右 マップ外側の制限
            // CStage4_move uses this count to size its position array and writes to indices 0 and
            // 1, so the value must stay at 2 or more.
            node.data[RESPORN_CNT] = (4).ToString(System.Globalization.CultureInfo.InvariantCulture);                                                       //リスポーン可能地点の数
            node.data[63] = (4).ToString(System.Globalization.CultureInfo.InvariantCulture);                                                       //アイテム出現可能地点の数

            node.work = CStage4_move;

            return node;
        }
        public void CStage4_move(Task_node node)
        {
            int resporn_count = int.Parse(node.data[RESPORN_CNT], System.Globalization.CultureInfo.InvariantCulture);
            // Only the first two respawn pairs are parsed and written back on each update. Written
            // back as floats, they lose the trailing ".0", so "850.0" becomes "850" after the
            // first call.
            Vector3[] position = new Vector3[resporn_count];
            position[0].X = float.Parse(node.data[0], System.Globalization.CultureInfo.InvariantCulture);
            position[0].Z = float.Parse(node.data[1], System.Globalization.CultureInfo.InvariantCulture);
            position[1].X = float.Parse(node.data[2], System.Globalization.CultureInfo.InvariantCulture);
            position[1].Z = float.Parse(node.data[3], System.Globalization.CultureInfo.InvariantCulture);

                        
            if(node.phase == 1){
                // The world matrix has no scale term. With the default angle and origin position
                // it is the identity.
                node.matWorld[0] = Matrix.CreateRotationY(node.angle.Y) * Matrix.CreateTranslation(node.pos);
            }
            // Setting phase 2 from outside retires the node: it moves to phase 3 and node_live
            // becomes 0 in this same call.
            if(node.phase == 2){
                node.phase = 3;
            }

            if(node.phase == 3){
                node.node_live = 0;
            }


            node.data[0] = position[0].X.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[1] = position[0].Z.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[2] = position[1].X.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[3] = position[1].Z.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
