/*
 * Builds the arena map task. The node carries the arena model and, in node.data, the collision
 * boxes that bullets read: data[39] holds the outer bounds, and data[63] gives how many obstacle
 * boxes are stored from data[19] on, each as six values, minimum X, Y, Z then maximum X, Y, Z.
 * CMap02_move only refreshes the world matrix in phase 1 and ends the node from phase 2 or 3.
 */
namespace XNA_TANK
{
    using System.Globalization;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;
    using XNA_tasklist_test;

    /// <summary>
    /// The ITEM_ORDER constants index node.data. Add_task fills ITEM_ORDER1 to ITEM_ORDER4 with
    /// four-value strings, unlike the six-value boxes stored from index 19.
    /// </summary>
    public class CMap02
    {
        /// <summary>
        /// マップ短形アイテム数定数
        /// </summary>
        public const int ITEM_COUNT = 9;

        /// <summary>
        /// マップ短形アイテムデータオーダー定数
        /// </summary>
        public const int ITEM_ORDER1 = 10;
        public const int ITEM_ORDER2 = 11;
        public const int ITEM_ORDER3 = 12;
        public const int ITEM_ORDER4 = 13;
        public const int ITEM_ORDER5 = 14;

        /// <summary>
        /// ゲームクラスへの参照
        /// </summary>
        private SOLLETRO_InGame ingame;

        private Model model;

        public CMap02(SOLLETRO_InGame ingame)
        {
            this.ingame = ingame;

            // Loaded once; every map node from Add_task shares this model.
            this.model = ingame.Game.Content.Load<Model>("Content//model//XNA_TANK_Arena02");

        }

        /// <summary>
        /// Creates the map node at the origin with no rotation and scale 1. Bullets multiply every
        /// box coordinate by this scale, so changing it resizes all collision boxes.
        /// </summary>
        public Task_node Add_task(int task_num)
        {
            Task_node node = new Task_node();

            node.node_num = task_num;
            node.node_live = 1;
            node.node_type = SOLLETRO_InGame.MODEL;
            node.node_subtype = "map02";
            node.node_visible = true;
            node.pos = Vector3.Zero;
            node.angle = Vector3.Zero;
            node.scale = new Vector3(1f, 1f, 1f);

            node.model = this.model;

            node.phase = 1;

            //マップ短形アイテム最大X座標
            node.data[0] = "0.0".ToString(CultureInfo.InvariantCulture); //各ステージを四分割して考えて
            //マップ短形アイテム最大Z座標                               //左奥のステージ1を原点としたイメージ
            node.data[1] = "850.0".ToString(CultureInfo.InvariantCulture);
            //マップ短形アイテム最小X座標
            node.data[2] = "0.0".ToString(CultureInfo.InvariantCulture);
            //マップ短形アイテム最小Z座標
            node.data[3] = "-850.0".ToString(CultureInfo.InvariantCulture);

            //マップ短形アイテムサイズ最大X座標
            node.data[4] = "850.0".ToString(CultureInfo.InvariantCulture);
            //マップ短形アイテムサイズ最大Y座標
            node.data[5] = "0.0".ToString(CultureInfo.InvariantCulture);
            //マップ短形アイテムサイズ最大Z座標
            node.data[6] = "-850.0".ToString(CultureInfo.InvariantCulture);
            //マップ短形アイテムサイズ最小Y座標
            node.data[7] = "0.0".ToString(CultureInfo.InvariantCulture);

            //マップ短形アイテム保存数
            node.data[ITEM_COUNT] = "4".ToString(CultureInfo.InvariantCulture);

            //マップ短形アイテム最大X座標//最大X座標//最小X座標//最大Z座標//最小Z座標
            node.data[ITEM_ORDER1] = "0.0,-857.14,25.0,-857.14".ToString(CultureInfo.InvariantCulture); //ステージ1の壁1
            node.data[ITEM_ORDER2] = "0.0,857.14,25.0,-857.14".ToString(CultureInfo.InvariantCulture);//ステージ1の壁2
            node.data[ITEM_ORDER3] = "0.0,-857.14,25.0,857.14".ToString(CultureInfo.InvariantCulture);//ステージ1の壁3
            node.data[ITEM_ORDER4] = "0.0,857.14,25.0,857.14".ToString(CultureInfo.InvariantCulture); //ステージ1の壁4

            //マップ短形アイテム最大X座標//最大X座標//最小X座標//最大Z座標//最小Z座標
            //ステージ2
            node.data[19] = "-142.86,0.0,-142.86,142.86,298.0,142.86".ToString(CultureInfo.InvariantCulture);//マップ1  
            // Box data[19] spans (-142.86, 0, -142.86) to (142.86, 298, 142.86), a block around
            // the centre; the other four lie between ±428.57 and ±714.29 on X and Z. Bullets read
            // exactly data[63] boxes starting here, so adding a box means filling data[24] and
            // raising data[63] from 5 to 6.
            node.data[20] = "-714.29,0.0,-714.29,-428.57,298.0,-428.57".ToString(CultureInfo.InvariantCulture);//マップ2   
            node.data[21] = "428.57,0.0,-714.29,714.29,298.0,-428.57".ToString(CultureInfo.InvariantCulture);//マップ3 
            node.data[22] = "-714.29,0.0,428.57,-428.57,298.0,714.29".ToString(CultureInfo.InvariantCulture);//マップ4   
            node.data[23] = "428.57,0.0,428.57,714.29,298.0,714.29".ToString(CultureInfo.InvariantCulture);//マップ5

            // Outer limit for bullets: X and Z from -1000 to 1000, Y from 0 to 1000; bullets
            // shrink X and Z by their own diameter before testing.
            node.data[39] = "-1000.0,0.0,-1000.0,1000.0,1000.0,1000.0".ToString(CultureInfo.InvariantCulture);//マップ外 

            //マップ短形アイテムセット総数
            node.data[SOLLETRO_InGame.RESPORN_CNT] = "4".ToString(CultureInfo.InvariantCulture);
            
            //マップ短形アイテムカウント
            node.data[63] = "5".ToString(CultureInfo.InvariantCulture);

            node.work = this.CMap02_move;

            return node;
        }

        /// <summary>
        /// The point array is sized from the RESPORN_CNT entry ("4"), which must be at least 2
        /// because point[0] and point[1] are written; only their X and Z are used.
        /// </summary>
        public void CMap02_move(Task_node node) //null:タスクノードポインタ
        {
            int max_num = int.Parse(node.data[SOLLETRO_InGame.RESPORN_CNT], CultureInfo.InvariantCulture);
            Vector3[] point = new Vector3[max_num];

            //マップ短形アイテムX座標最大保存
            point[0].X = float.Parse(node.data[0], CultureInfo.InvariantCulture);
            //マップ短形アイテムZ座標最大保存
            point[0].Z = float.Parse(node.data[1], CultureInfo.InvariantCulture);
            //マップ短形アイテムX座標最小保存
            point[1].X = float.Parse(node.data[2], CultureInfo.InvariantCulture);
            //マップ短形アイテムZ座標最小保存
            point[1].Z = float.Parse(node.data[3], CultureInfo.InvariantCulture);

            if (node.phase == 1)
            {
                //戦車3D行列ワールド空間座標値代入
                node.matWorld[0] = Matrix.CreateRotationY(node.angle.Y) * //Z軸回転(方向転換)
                                       Matrix.CreateTranslation(node.pos); //移動行列 の 合成
            }

            // Phase 2 moves straight to 3, and the next check clears node_live in the same call.
            if (node.phase == 2)
            {
                node.phase = 3;
            }

            //消滅処理からの分岐
            if (node.phase == 3)
            {
                node.node_live = 0;
            }

            // The four numbers come back unchanged, but their text is rewritten, e.g. "850.0"
            // becomes "850" and "-850.0" becomes "-850".
            node.data[0] = point[0].X.ToString(CultureInfo.InvariantCulture);
            node.data[1] = point[0].Z.ToString(CultureInfo.InvariantCulture);
            node.data[2] = point[1].X.ToString(CultureInfo.InvariantCulture);
            node.data[3] = point[1].Z.ToString(CultureInfo.InvariantCulture);

        }
    }
}
