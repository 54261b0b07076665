/*
 * Creates a short-lived muzzle-flash billboard as a task-list node and animates it until it marks
 * itself dead. The constructor loads the billboard model and flash texture once. Add_task builds a
 * node that refers to them and binds CEffect_muzzleflash1_move as its work delegate. Each call of
 * that delegate reads scale, alpha and remaining lifetime back from the node's data strings,
 * rebuilds one camera-facing world matrix per existing camera, fades alpha and writes the values
 * back. All per-flash state lives in the node, so one instance can serve many flashes at once.
 */
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using XNA_tasklist_test;

namespace XNA_TANK
{
    //エフェクトクラスを宣言
    public class CEffect_MuzzleFlash1
    {
        /// <summary>
        /// Kept so each update can read the current game mode and the positions of up to four
        /// cameras.
        /// </summary>
        SOLLETRO_InGame ingame;
        /// <summary>
        /// Loaded once in the constructor and shared by every node this instance creates; Add_task
        /// assigns references to these assets rather than loading them again.
        /// </summary>
        Microsoft.Xna.Framework.Graphics.Model model;
        Texture2D[] tex_array = new Texture2D[1];

        //--------------------------------
        //発生クラスを初期化
        //--------------------------------
        public CEffect_MuzzleFlash1(SOLLETRO_InGame ingame)
        {
            this.ingame = ingame;

            model = ingame.Game.Content.Load<Model>("Content//model//builboard");
            tex_array[0] = ingame.Game.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Content//texture//muzzleflash1");
        }

        //--------------------------------
        //エフェクトをタスクリストに登録する
        //--------------------------------
        public Task_node Add_task(int task_num, Vector3 pos)
        {
            Task_node node = new Task_node();

            // task_num is stored as given and not checked. Add_task only builds and returns the
            // node, so the caller must place it in its task list.
            node.node_num = task_num;
            // node_live stays 1 until the move method sets it to 0.
            node.node_live = 1;

            node.node_type = SOLLETRO_InGame.BUILBOARD;
            node.node_subtype = "muzzleflash1";
            node.node_visible = true;
            
            node.pos = pos;
            node.angle = Vector3.Zero;
            node.scale = new Vector3(1.0f, 1.0f, 1.0f);
            node.alpha = 1.0f;
            node.model = model;
            node.sprite = tex_array[0];

            node.phase = 1;

            // Per-node state is kept as invariant-culture strings and parsed on every update. A
            // lifetime of 3 lets the flash run for four updates, as traced in the move method.
            node.data[0] = "1.0";                //拡大率
            node.data[1] = "1.0";                //透過性
            node.data[2] = "3";                  //ライフタイム

            //急速移動ワーク
            node.work = new dele_work(CEffect_muzzleflash1_move);

            return node;
        }

        //---------------------------------------------
        //発生クラス　移動作業
        //---------------------------------------------
        public void CEffect_muzzleflash1_move(Task_node node)
        {
            // Parsing with InvariantCulture matches the ToString calls at the end, so a value such
            // as 0.7 round-trips whatever the system locale.
            float scale = float.Parse(node.data[0], CultureInfo.InvariantCulture);            //拡大率
            float alpha = float.Parse(node.data[1], CultureInfo.InvariantCulture);            //透過性
            int alpha_stime = int.Parse(node.data[2], CultureInfo.InvariantCulture);          //ライフタイム

            if (node.phase == 1)
            {
                //--------------------------------
                //各画面カメラがある場合
                //--------------------------------
                //モード0	タイマン
                //モード1	1対1対1対1
                //モード2	2対2
                //モード3	2対1対1
                //モード4	3対1
                //--------------------------------
                switch (ingame.gamemode)
                {
                    //========================
                    //画面1ビルボード
                    //========================
                    case SOLLETRO_InGame.SINGLE_PLAY:
                    // All five listed modes share one path. Each camera that is not null gets its
                    // own billboard matrix in the matching matWorld slot (camera1 to 0 through
                    // camera4 to 3), so every split-screen view sees the flash facing it. In any
                    // other mode no matrix is updated, but the lifetime still counts down below.
                    case SOLLETRO_InGame.MULTI_PLAY_1:
                    case SOLLETRO_InGame.MULTI_PLAY_2:
                    case SOLLETRO_InGame.MULTI_PLAY_3:
                    case SOLLETRO_InGame.MULTI_PLAY_4:
                        if (ingame.camera1 != null)
                        {
                            // Scale is applied first, then the billboard transform, which both
                            // turns the quad toward the camera and places it at node.pos.
                            node.matWorld[0] = Matrix.CreateScale(scale) *
                                Matrix.CreateBillboard(node.pos,
                                    ingame.camera1.Position,
                                    Vector3.Up,
                                    Vector3.Forward);
                        }

                        //========================
                        //画面2ビルボード
                        //========================
                        if (ingame.camera2 != null)
                        {
                            node.matWorld[1] = Matrix.CreateScale(scale) *
                                Matrix.CreateBillboard(node.pos,
                                    ingame.camera2.Position,
                                    Vector3.Up,
                                    Vector3.Forward);
                        }

                        //========================
                        //画面3ビルボード
                        //========================
                        if (ingame.camera3 != null)
                        {
                            node.matWorld[2] = Matrix.CreateScale(scale) *
                                Matrix.CreateBillboard(node.pos,
                                    ingame.camera3.Position,
                                    Vector3.Up,
                                    Vector3.Forward);
                        }

                        //========================
                        //画面4ビルボード
                        //========================
                        if (ingame.camera4 != null)
                        {
                            node.matWorld[3] = Matrix.CreateScale(scale) *
                                Matrix.CreateBillboard(node.pos,
                                    ingame.camera4.Position,
                                    Vector3.Up,
                                    Vector3.Forward);
                        }
                        break;
                }

                //--------------------------------
                //ライフタイムが切れたら
                //--------------------------------
                if (alpha_stime <= 0)
                {
                    // Trace from lifetime 3: updates 1 to 3 bring it to 2, 1 and 0, and alpha to
                    // 0.7, 0.49 and 0.343. On update 4 the check sees 0 and sets phase 2, and the
                    // blocks below carry the node to phase 3 and node_live 0 in that same call,
                    // with alpha ending at 0.2401.
                    node.phase = 2;
                }
                alpha_stime--;

                // The fade is geometric, 30% per update, so alpha never reaches exactly 0; the
                // lifetime, not alpha, ends the flash.
                alpha *= 0.7f;
                node.alpha = alpha;
            }

            //--------------------------------
            //クラス待機中
            //--------------------------------
            if (node.phase == 2)
            {
                // Phases 2 and 3 are tested one after another in the same call, so a node entering
                // phase 2 is marked dead without waiting for another update.
                node.phase = 3;
            }

            //--------------------------------
            //削除
            //--------------------------------
            if (node.phase == 3)
            {
                node.node_live = 0;
            }

            // Scale is written back unchanged along with the updated alpha and lifetime, so the
            // next call parses the current state.
            node.data[0] = scale.ToString(CultureInfo.InvariantCulture);
            node.data[1] = alpha.ToString(CultureInfo.InvariantCulture);
            node.data[2] = alpha_stime.ToString(CultureInfo.InvariantCulture);
        }
    }
}
