/*
 * Creates the background sprite of a tank life bar as a HUD node. The constructor loads the
 * texture once. Add_task returns a node scaled to the game mode, with owner player and alpha
 * stored as strings. The move method does nothing while the node is in phase 1; once the node is
 * in phase 2, a single move call carries it through phase 3 and clears node_live.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using XNA_tasklist_test;

using System.Globalization;
namespace XNA_TANK
    {
    /// <summary>
    /// タンクライフバーの背景を描く構造体
    /// </summary>
    public class CLifeBar_back
    {

        SOLLETRO_InGame ingame;

        /// <summary>
        /// Public, so other code can read the loaded texture. Every node from Add_task points to
        /// this same instance.
        /// </summary>
        public Texture2D texture;  //構造体の画像を格納する変数

         public CLifeBar_back(SOLLETRO_InGame ingame   )  //コンストラクタ
        {
            this.ingame = ingame;
            texture = ingame.Game.Content.Load<Texture2D>("Content//sprite//LifeBar_Back");
        }
 
        /// <summary>
        /// CLifeBar_back構造体のタスクノードを追加する
        /// </summary>
        public Task_node Add_task(int task_num, Vector3 pos, int player ,int gamemode )
        {

            Task_node node = new Task_node();

            // タスク生成
            node.node_num = task_num;
            node.node_live = 1;                                     // タスクを生存させる
            node.node_type = SOLLETRO_InGame.SPRITE;                                     // タスクの種類　ヘッドアップディスプレイタイプ
            node.node_subtype = "HUD";                              // サブタイプ
            node.node_visible = true;
            node.pos = pos;                      // 位置座標
            node.angle = Vector3.Zero;

            //1PlayerMode・2PlayerMode
            if (gamemode == SOLLETRO_InGame.SINGLE || gamemode == SOLLETRO_InGame.VS_2P)
            {
                // Same sizing as the other HUD parts: full size for one or two players, half
                // height for three, and half on both axes for two-plus-CPU and four players. Other
                // modes keep the default scale.
                node.scale = new Vector3(1.0f, 1.0f, 1.0f);
            }

            //3PlayerMode
            else if (gamemode == SOLLETRO_InGame.VS_3P_1CPU)
            {
                node.scale = new Vector3(1.0f, 0.50f, 1.0f);
            }
            else if(gamemode == SOLLETRO_InGame.VS_2P_2CPU || gamemode == SOLLETRO_InGame.VS_4P )
            {
                node.scale = new Vector3(0.50f, 0.50f, 1.0f);
            }


            node.model = null;
            node.sprite = texture;

            // Uses the whole texture as the source rectangle.
            node.rect = new Rectangle(0, 0, node.sprite.Width, node.sprite.Height);
            node.phase = 1;              // 最初の動作状態
            // Stored as invariant-culture strings at the slots named by OWNER_PLAYER and ALPHA.
            node.data[OWNER_PLAYER] = player.ToString(CultureInfo.InvariantCulture);                   // 所有プレイヤー番号
            node.data[ALPHA] = "1.0".ToString(CultureInfo.InvariantCulture);                           //透明度初期化

            node.work = new dele_work(CLifeBar_back_move);// ローカル作業関数オーバーライド

            return node;
        }         //Task_node CLifeBar_back.Add_task(int task_num, Vector3 pos, int player, int gamemode )



        //構造体 CLifeBar_backの動作処理
        public void CLifeBar_back_move(Task_node node)
        {


            // 初期処理
            if (node.phase == 1)
            {
                // 初期化はノード作成の引数時に済ましているので、ここでは何もしない
            }

            // 常時処理

            // 終了処理

            if (node.phase == 2)
            {
                // Setting phase 3 here makes the check below run in the same call, so the node
                // dies on the first call that sees phase 2.
                node.phase = 3;


            }

            // 消滅処理
            if (node.phase == 3)
            {
                node.node_live = 0;
            }


        }

        /// <summary>
        /// These are indices into node.data and must match the slots that Add_task writes.
        /// </summary>
        public static int OWNER_PLAYER = 0;   // 所有プレイヤー番号の格納場所
        public static int ALPHA = 1;          // 透明度の格納場所

    }   // class CLifeBar_back

}  // namespace XNA_TANK
