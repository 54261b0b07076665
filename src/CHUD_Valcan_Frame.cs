/*
 * Builds a HUD sprite node that draws the HUD_ValcanCounter frame texture, which the constructor
 * loads once. Add_task returns a sprite-type node sized for the game mode, with owner player and
 * alpha stored as strings. The move method round-trips that state and handles the end of the
 * node's life. This class never moves the node out of phase 1; only once phase 2 is set elsewhere
 * does the next move call mark the node dead.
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
    public class CHUD_Valcan_Frame {

        SOLLETRO_InGame ingame;

        private Texture2D texture;  //追加マシンガン残り弾数の枠の画像を格納する変数

         public CHUD_Valcan_Frame(SOLLETRO_InGame ingame   )
        {
            this.ingame = ingame;
            texture = ingame.Game.Content.Load<Texture2D>("Content//sprite//HUD_ValcanCounter//HUD_ValcanCounter_Frame");
        }
 
        /// <summary>
        /// CHUD_Valcan_Frame構造体のタスクノードを追加する
        /// </summary>
        public Task_node Add_task(int task_num, Vector3 pos, int player, int gamemode ) 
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
                // Single and two-player modes draw at full size. Three-player mode halves only the
                // height, and the two-plus-CPU and four-player modes halve both axes. Any other
                // mode leaves node.scale at the Task_node default.
                node.scale = new Vector3(1.0f, 1.0f, 1.0f);
            }

            //3PlayerMode
            else if (gamemode == SOLLETRO_InGame.VS_3P_1CPU)
            {
                node.scale = new Vector3(1.0f, 0.50f, 1.0f);
            }
            else if (gamemode == SOLLETRO_InGame.VS_2P_2CPU || gamemode == SOLLETRO_InGame.VS_4P)
            {
                node.scale = new Vector3(0.50f, 0.50f, 1.0f);
            }


            node.model = null;
            node.sprite = texture;

            // The source rectangle covers the whole texture, so the frame is drawn uncropped
            // before scaling.
            node.rect = new Rectangle(0, 0, node.sprite.Width, node.sprite.Height);
            node.phase = 1;              // 最初の動作状態
            // The slots come from the static OWNER_PLAYER and ALPHA indices, so the move method
            // must read the same indices.
            node.data[OWNER_PLAYER] = player.ToString(CultureInfo.InvariantCulture);                  // 所有プレイヤー番号
            node.data[ALPHA] = "1.0".ToString(CultureInfo.InvariantCulture);                           //透明度初期化

            node.work = new dele_work(CHUD_Valcan_Frame_move);// ローカル作業関数オーバーライド

            return node;
        }         //Task_node CHUD_Valcan_Frame.Add_task(int task_num, Vector3 pos, int player, int gamemode )



        //構造体 CHUD_Valcan_Frameの動作処理
        public void CHUD_Valcan_Frame_move(Task_node node)
        {


            // ローカルタスクデータの読み込み
            int player = int.Parse(node.data[OWNER_PLAYER], CultureInfo.InvariantCulture);                  // 所有プレイヤー番号
            // Both values are parsed here and written back unchanged at the end, which keeps them
            // in invariant-culture form.
            float alpha = float.Parse(node.data[ALPHA], CultureInfo.InvariantCulture);                      //透明度

            // 初期処理
            if (node.phase == 1)
            {
            }

            // 常時処理
            

            // 終了処理

            if (node.phase == 2)
            {
                // Phase 2 and phase 3 are handled in the same call, so the node is marked dead as
                // soon as phase 2 is seen.
                node.phase = 3;



            }

            // 消滅処理
            if (node.phase == 3)
            {
                node.node_live = 0;
            }



            // ローカルタスクデータの書き込み
            node.data[OWNER_PLAYER] = player.ToString(CultureInfo.InvariantCulture);
            node.data[ALPHA] = alpha.ToString(CultureInfo.InvariantCulture);

 
            return;
        }

        /// <summary>
        /// These are indices into node.data, shared by Add_task and the move method.
        /// </summary>
        public static int OWNER_PLAYER = 0;   // 所有プレイヤー番号の格納場所
        public static int ALPHA = 1;          // 透明度の格納場所

    }   // class CHUD_Valcan_Frame

}  // namespace XNA_TANK
