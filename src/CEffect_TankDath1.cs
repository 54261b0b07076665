/*
 * Plays a tank-destruction explosion as a camera-facing billboard. The constructor loads one quad
 * model and sixteen animation frames. Add_task builds a task node that shares these assets and
 * keeps its running state as invariant-culture strings in node.data. It points node.work at
 * CEffect_TankDath1_move, which on each call parses that state, advances the frame and timer, and
 * writes the state back. At timer values 0, 29 and 59 the move method re-aims the quad for every
 * existing camera and plays an explosion cue, so three bursts play one after another before the
 * node is marked dead.
 */
using System;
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
    public class CEffect_TankDath1 {
        private Game1 game;
        private SOLLETRO_InGame ingame;

        private Model model; // 爆発用平行四辺形ポリゴンの為のモデル

        private Texture2D[] tex_array = new Texture2D[16];//16コマ分の画像

        /// <summary>
        /// TextureAssetNameArray must hold at least sixteen names. Entries 0 to 15 are loaded in
        /// order from the texture folder and become the animation frames. The game parameter is
        /// kept for its emitter, listener and sound bank, which the move method uses.
        /// </summary>
        public CEffect_TankDath1(Game1 game,SOLLETRO_InGame ingame  ,String[] TextureAssetNameArray ) 
        {
            this.game = game;
            this.ingame = ingame;
            // Loaded once per effect object, so every node produced by Add_task shares this model
            // and the frame textures rather than loading its own.
            model = ingame.Game.Content.Load<Model>("Content//model//builboard");

            //コマ分の画像を格納する
            for (int i= 0;i<16;i++)
            {
                tex_array[i] = ingame.Game.Content.Load<Texture2D>("Content//texture//" + TextureAssetNameArray[i]);
            }
        }

        //CEffect_TankDath1のタスクノードを追加する
        public XNA_tasklist_test.Task_node Add_task(int task_num, Vector3 pos) 
        {
            // Add_task only builds and returns the node; inserting it into a task list is left to
            // the caller.
            Task_node node = new Task_node();

            // タスク生成
            node.node_num = task_num;
            node.node_live = 1;                                     // タスクを生存させる
            node.node_type = SOLLETRO_InGame.BUILBOARD;                                     // タスクの種類
            node.node_subtype = "Tank_Dath1";                       // サブタイプ
            node.node_visible = true;
            node.pos = pos;                      // 位置座標
            node.angle = Vector3.Zero;

            // The explosion quad is drawn at 75% opacity, and the move method never changes this
            // value.
            node.alpha = 0.75f;
            node.model = model; // 爆発用平行四辺形ポリゴンの為のモデルをセットする
            // Frame 0 is shown only until the first move call, which advances straight to frame 1.
            node.sprite = tex_array[0];
            node.phase = 1;              // 最初の動作状態
            // All four slots are strings so the state survives between calls. They must stay
            // parseable with the invariant culture, because the move method parses each one on
            // every call and writes them back.
            node.data[0] = "3.0".ToString(CultureInfo.InvariantCulture);       // 爆発平行平面の大きさ
            node.data[1] = 0.ToString(CultureInfo.InvariantCulture);    //コマ用の画像の格納場所
            node.data[2] = 16.ToString(CultureInfo.InvariantCulture);    //コマ用の画像の画像の格納限界
            node.data[3] = 0.ToString(CultureInfo.InvariantCulture);    //コマ描写のタイマー

            // Binding the delegate here is what makes the node run this class's move logic each
            // time its work is invoked.
            node.work = new dele_work(CEffect_TankDath1_move);// ローカル作業関数オーバーライド
            return node;
            //タスクノード追加ここまで
        }


        
        //構造体CEffect_TankDath1の動作処理
        public void CEffect_TankDath1_move(Task_node node) 
        {
            // State is rebuilt from the node's strings at the start of every call and written back
            // at the end. The values below are local copies, so any change without the final
            // write-back would be lost.
            float scale = float.Parse(node.data[0], CultureInfo.InvariantCulture);
            int tex_num = int.Parse(node.data[1], CultureInfo.InvariantCulture);    //画像ナンバー
            int tex_max = int.Parse(node.data[2], CultureInfo.InvariantCulture);    //最大Max枚数
            int Time = int.Parse(node.data[3], CultureInfo.InvariantCulture);    //インクリメント時間

            // 初期処理
            if (node.phase == 1) 
            {
                 //何フレーム目かによって処理を分ける
                //１フレーム目（タンクが破壊される瞬間）カメラ視点に爆発平行平面を向ける
                switch (Time)
                {
                    // Timer 0 is the first call after creation. The quad is placed exactly at the
                    // node position and turned toward each camera's Position.
                    case 0:
                        // Only the five listed modes update matrices. Any other gamemode value
                        // matches no case and the matrices keep their previous contents, while the
                        // sound below still plays.
                        switch (ingame.gamemode)
                        {
                            case SOLLETRO_InGame.SINGLE:
                            case SOLLETRO_InGame.VS_2P:
                            case SOLLETRO_InGame.VS_2P_2CPU:
                            case SOLLETRO_InGame.VS_4P:
                            case SOLLETRO_InGame.VS_3P_1CPU:

                                //カメラ１の爆発平行平面の角度を調整する
                                if (ingame.camera1 != null)
                                {
                                    // Scale is applied before the billboard rotation and
                                    // translation, so the quad is enlarged by 3 in its own space
                                    // and then placed. Each slot of matWorld belongs to one camera
                                    // (0 to 3), and a null camera leaves its slot untouched.
                                    node.matWorld[0] = Matrix.CreateScale(scale) * Matrix.CreateBillboard(node.pos, ingame.camera1.Position, Vector3.Up, Vector3.Forward);
                                }


                                //カメラ２の爆発平行平面の角度を調整する
                                if (ingame.camera2 != null)
                                {
                                    node.matWorld[1] = Matrix.CreateScale(scale) * Matrix.CreateBillboard(node.pos, ingame.camera2.Position, Vector3.Up, Vector3.Forward);
                                }

                                //カメラ３の爆発平行平面の角度を調整する
                                if (ingame.camera3 != null)
                                {
                                    node.matWorld[2] = Matrix.CreateScale(scale) * Matrix.CreateBillboard(node.pos, ingame.camera3.Position, Vector3.Up, Vector3.Forward);
                                }

                                //カメラ４の爆発平行平面の角度を調整する
                                if (ingame.camera4 != null)
                                {
                                    node.matWorld[3] = Matrix.CreateScale(scale) * Matrix.CreateBillboard(node.pos, ingame.camera4.Position, Vector3.Up, Vector3.Forward);
                                }

                                break;
                         }


                        //１人用の時だけは爆発音を位置付きで鳴らす
                        if (ingame.gamemode == SOLLETRO_InGame.SINGLE)
                        {
                            // Only single-player positions the sound: the shared emitter is moved
                            // to the explosion before the 3D cue is played against the listener.
                            // Split-screen modes play the cue without a position.
                            game.emitter.Position = node.pos;
                            game.XACTSB.PlayCue("bom32", game.listener, game.emitter);
                         }
                         else
                         {
                            game.XACTSB.GetCue("bom32").Play();
                         }

                        break;

                    // Timer 29 starts the second burst, offset by +100 on every axis from the node
                    // and aimed at each camera's ChaseTargetPosition rather than its Position.
                    case 29:
                        switch (ingame.gamemode)
                        {
                            case SOLLETRO_InGame.SINGLE:
                            case SOLLETRO_InGame.VS_2P:
                            case SOLLETRO_InGame.VS_2P_2CPU:
                            case SOLLETRO_InGame.VS_4P:
                            case SOLLETRO_InGame.VS_3P_1CPU:

                                //カメラ１の爆発平行平面の角度を調整する　//少しずらして２発目を出す
                                if (ingame.camera1 != null)
                                {
                                    node.matWorld[0] = Matrix.CreateScale(scale) * Matrix.CreateBillboard(new Vector3(node.pos.X + 100.0f, node.pos.Y + 100.0f, node.pos.Z + 100.0f), ingame.camera1.ChaseTargetPosition, Vector3.Up, Vector3.Forward);
                                 }


                                //カメラ２の爆発平行平面の角度を調整する
                                if (ingame.camera2 != null)
                                {
                                    node.matWorld[1] = Matrix.CreateScale(scale) * Matrix.CreateBillboard(new Vector3(node.pos.X + 100.0f, node.pos.Y + 100.0f, node.pos.Z + 100.0f), ingame.camera2.ChaseTargetPosition, Vector3.Up, Vector3.Forward);
                                }

                                //カメラ３の爆発平行平面の角度を調整する
                                if (ingame.camera3 != null)
                                {
                                    node.matWorld[2] = Matrix.CreateScale(scale) * Matrix.CreateBillboard(new Vector3(node.pos.X + 100.0f, node.pos.Y + 100.0f, node.pos.Z + 100.0f), ingame.camera3.ChaseTargetPosition, Vector3.Up, Vector3.Forward);
                                 }

                                //カメラ４の爆発平行平面の角度を調整する
                                if (ingame.camera4 != null)
                                {
                                    node.matWorld[3] = Matrix.CreateScale(scale) * Matrix.CreateBillboard(new Vector3(node.pos.X + 100.0f, node.pos.Y + 100.0f, node.pos.Z + 100.0f), ingame.camera4.ChaseTargetPosition, Vector3.Up, Vector3.Forward);
                                }

                                break;
                        }

                        //１人用の時だけは爆発音を位置付きで鳴らす

                        if (ingame.gamemode == SOLLETRO_InGame.SINGLE)
                        {
                            game.emitter.Position = node.pos;
                            game.XACTSB.PlayCue("bom32", game.listener, game.emitter);
                         } 
                        else
                        {
                            game.XACTSB.GetCue("bom32").Play();
                        }

                        break;

                    // Timer 59 is the last phase-1 call. It starts the third burst, offset by -100
                    // on every axis, and plays a different cue.
                    case 59:
                        switch (ingame.gamemode)
                        {
                            case SOLLETRO_InGame.SINGLE:
                            case SOLLETRO_InGame.VS_2P:
                            case SOLLETRO_InGame.VS_2P_2CPU:
                            case SOLLETRO_InGame.VS_4P:
                            case SOLLETRO_InGame.VS_3P_1CPU:

                                //カメラ１の爆発平行平面の角度を調整する //少しずらして３発目を出す
                                if (ingame.camera1 != null)
                                {
                                    node.matWorld[0] = Matrix.CreateScale(scale) * Matrix.CreateBillboard(new Vector3(node.pos.X - 100.0f, node.pos.Y - 100.0f, node.pos.Z - 100.0f), ingame.camera1.ChaseTargetPosition, Vector3.Up, Vector3.Forward);
                                 }


                                //カメラ２の爆発平行平面の角度を調整する
                                if (ingame.camera2 != null)
                                {
                                    node.matWorld[1] = Matrix.CreateScale(scale) * Matrix.CreateBillboard(new Vector3(node.pos.X - 100.0f, node.pos.Y - 100.0f, node.pos.Z - 100.0f), ingame.camera2.ChaseTargetPosition, Vector3.Up, Vector3.Forward);
                                 }

                                //カメラ３の爆発平行平面の角度を調整する
                                if (ingame.camera3 != null)
                                {
                                    node.matWorld[2] = Matrix.CreateScale(scale) * Matrix.CreateBillboard(new Vector3(node.pos.X - 100.0f, node.pos.Y - 100.0f, node.pos.Z - 100.0f), ingame.camera3.ChaseTargetPosition, Vector3.Up, Vector3.Forward);
                                 }

                                //カメラ４の爆発平行平面の角度を調整する
                                if (ingame.camera4 != null)
                                {
                                    node.matWorld[3] = Matrix.CreateScale(scale) * Matrix.CreateBillboard(new Vector3(node.pos.X - 100.0f, node.pos.Y - 100.0f, node.pos.Z - 100.0f), ingame.camera4.ChaseTargetPosition, Vector3.Up, Vector3.Forward);
                                }

                                break;
                        }

                        //１人用の時だけは爆発音を位置付きで鳴らす
                        if (ingame.gamemode == SOLLETRO_InGame.SINGLE)
                        {
                            game.emitter.Position = node.pos;
                            game.XACTSB.PlayCue("bom33", game.listener, game.emitter);
                         } 
                        else
                        {
                            game.XACTSB.GetCue("bom33").Play();
                        }

                        break;
                 }


                //コマ動く早さが指定したフレームになったらパラパラ段階に行く
                tex_num++;
                // The sprite is set before wrapping, so the index used here runs from 1 to 15. At
                // 14 it becomes 15, frame 15 is shown, then the index resets to 0 and the next
                // call shows frame 1 again; index 16 is never reached.
                node.sprite = tex_array[tex_num];
                if (tex_num >= 15)
                {
                    tex_num = 0;
                }
                // Time counts phase-1 calls. On the call that starts at 59 it becomes 60, and the
                // phase checks below then run in that same call.
                Time++;
                if (Time > 59)
                {
                    node.phase = 2;
                }
            }

           // 常時処理
            // 終了処理

            if (node.phase == 2)
            {
                // Phases 2 and 3 are checked one after another in the same call, so reaching phase
                // 2 leads straight to node_live = 0 with no further update. The effect therefore
                // lives for exactly 60 calls: Time 0 through 59.
                node.phase = 3;
            }

            // 消滅処理
            if (node.phase == 3)
            {
                //ポリゴン消滅
                node.node_live = 0;
            }


            // ローカルタスクデータの書き込み
            node.data[0] = scale.ToString(CultureInfo.InvariantCulture);
            // Writing back the wrapped frame index and the advanced timer is what lets the next
            // call continue the animation and reach the 29 and 59 bursts.
            node.data[1] = tex_num.ToString(CultureInfo.InvariantCulture);
            node.data[2] = tex_max.ToString(CultureInfo.InvariantCulture);
            node.data[3] = Time.ToString(CultureInfo.InvariantCulture);

            return;
            //構造体CEffect_TankDath1の動作処理ここまで

        }   //関数の終わり
    }   //　class　CEffect_TankDath1 //クラスの終わり
}  //namespace XNA_TANK
