using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;//基底クラス使えるようにするのに使用
using Microsoft.Xna.Framework.Input;//入力に使用
using Microsoft.Xna.Framework.Audio;
using System.Collections.Generic;//使用してるかは不明..

//追加-20130331-パーティクル関係

//追加-20130708-シーン遷移関係
using XNA_tasklist_test;

namespace XNA_TANK//XNA戦車ゲー
{

    public partial class SOLLETRO_InGame : DrawableGameComponent //表示するゲームコンポーネント
    {

        //戦車の発進順番
        private void InitTankOderSeet()
        {

            TankOderSeet[0].TankKind = 0; //戦車の種類
            TankOderSeet[0].Speed = 6.25f; //速度
            TankOderSeet[0].RotationSpeed =0.0262f; //回転値
            TankOderSeet[0].Attack1Power = 15.0f; // 攻撃１の威力
            TankOderSeet[0].Attack2Power = 0.5f;  // 攻撃２の威力
            TankOderSeet[0].Attack2HeatVal = 2f; //攻撃２の加算熱量
            TankOderSeet[0].HP = 100.0f; // 体力
            TankOderSeet[0].Attack1Pos = new Vector3(0.0f, 17.267f, 71.209f); // 制御パーツ破壊時の座標
            TankOderSeet[0].Attack2Pos = new Vector3(19.477f, 2.668f, 59.367f); // 制御パーツ破壊時の座標

            TankOderSeet[1].TankKind = 1; //戦車の種類
            TankOderSeet[1].Speed = 6.25f; //速度
            TankOderSeet[1].RotationSpeed = 0.0131f; //回転値
            TankOderSeet[1].Attack1Power = 22.5f; // 攻撃１の威力
            TankOderSeet[1].Attack2Power = 0.5f;  // 攻撃２の威力
            TankOderSeet[1].Attack2HeatVal = 2f; //攻撃２の加算熱量
            TankOderSeet[1].HP = 125.0f; // 体力
            TankOderSeet[1].Attack1Pos = new Vector3(0.0f, 9.839f, 32.953f); // 制御パーツ破壊時の座標
            TankOderSeet[1].Attack2Pos = new Vector3(20.596f, 11.949f, 59.367f); // 制御パーツ破壊時の座標

            TankOderSeet[2].TankKind = 2; //戦車の種類
            TankOderSeet[2].Speed = 9.375f; //速度
            TankOderSeet[2].RotationSpeed = 0.0393f; //回転値
            TankOderSeet[2].Attack1Power = 11.25f; // 攻撃１の威力
            TankOderSeet[2].Attack2Power = 0.25f;  // 攻撃２の威力
            TankOderSeet[2].Attack2HeatVal = 1.5f; //攻撃２の加算熱量
            TankOderSeet[2].HP = 80.0000011920929; // 体力
            TankOderSeet[2].Attack1Pos = new Vector3(0.0f, 17.045f, 21.034f); // 制御パーツ破壊時の座標
            TankOderSeet[2].Attack2Pos = new Vector3(19.098f, 7.528f, 53.388f); // 制御パーツ破壊時の座標

            TankOderSeet[3].TankKind = 3; //戦車の種類
            TankOderSeet[3].Speed = 6.25f; //速度
            TankOderSeet[3].RotationSpeed = 0.03275f; //回転値
            TankOderSeet[3].Attack1Power = 18.75f; // 攻撃１の威力
            TankOderSeet[3].Attack2Power = 0.625f;  // 攻撃２の威力
            TankOderSeet[3].Attack2HeatVal = 3f; //攻撃２の加算熱量
            TankOderSeet[3].HP = 100.0f; // 体力
            TankOderSeet[3].Attack1Pos = new Vector3(0.0f, 17.267f, 71.209f); // 制御パーツ破壊時の座標
            TankOderSeet[3].Attack2Pos = new Vector3(19.477f, 2.668f, 59.367f); // 制御パーツ破壊時の座標

            TankOderSeet[4].TankKind = 4; //戦車の種類
            TankOderSeet[4].Speed = 7.8125f; //速度
            TankOderSeet[4].RotationSpeed = 0.03275f; //回転値
            TankOderSeet[4].Attack1Power = 18.75f; // 攻撃１の威力
            TankOderSeet[4].Attack2Power = 0.625f;  // 攻撃２の威力
            TankOderSeet[4].Attack2HeatVal = 2f; //攻撃２の加算熱量
            TankOderSeet[4].HP = 100.0f; // 体力
            TankOderSeet[4].Attack1Pos = new Vector3(0.0f, 22.581f, 21.829f); // 制御パーツ破壊時の座標
            TankOderSeet[4].Attack2Pos = new Vector3(11.008f, 21.351f, 29.975f); // 制御パーツ破壊時の座標
        }

        //DrawScene
        protected void DrawScene(GameTime gameTime, CCamera camera, Matrix projection, int task_No,int player_num)
        {
            /*プリミティブを描画*/
            if (task_buffer[task_No].node_visible == true)
            {
                switch (task_buffer[task_No].node_type)
                {
                    case 0: //3Dモデル描画

                        foreach (ModelMesh mesh in task_buffer[task_No].model.Meshes)
                        {
                            foreach (BasicEffect effect in mesh.Effects)
                            {
                                /*主にModelを描画*/
                                effect.EnableDefaultLighting(); //デフォルトのライティング(光源なし描画なしになるのでfalse
                                effect.PreferPerPixelLighting = true;

                                effect.Alpha = task_buffer[task_No].alpha;
                                //ここはモデル毎設定-20130318-本来は別のクラス内に格納しておくようにする。
                                effect.World = task_buffer[task_No].matWorld[0];
                                effect.View = camera.View;
                                effect.Projection = projection;
                              
                            }
                            mesh.Draw();
                        }

                        break;

                    case 1: //2Dスプライト描画

                        sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);

                        Vector2 pos = new Vector2(task_buffer[task_No].pos.X, task_buffer[task_No].pos.Y);

                        sb.Draw(task_buffer[task_No].sprite, pos, task_buffer[task_No].rect, Color.White,
                            0f,
                            new Vector2(0f, 0f),
                            new Vector2(task_buffer[task_No].scale.X, task_buffer[task_No].scale.Y),
                           SpriteEffects.None, task_buffer[task_No].Depth);

                        sb.End();

                        break;

                    case 2: //二次元テキスト

                        

                        break;

                    case 3: //3D立体テキスト

                        foreach (ModelMesh mesh in task_buffer[task_No].model.Meshes)
                        {
                            foreach (BasicEffect effect in mesh.Effects)
                            {
                                effect.TextureEnabled = true; //テクスチャを貼り付ける
                                effect.Texture = task_buffer[task_No].sprite;//あるいはモデル内のテクスチャを送る
                                effect.Alpha = task_buffer[task_No].alpha;

                                switch (player_num)
                                {
                                    case 1: 
                                        effect.World = task_buffer[task_No].matWorld[0];
                                        break;
                                    case 2: 
                                        effect.World = task_buffer[task_No].matWorld[1];
                                        break;
                                    case 3 :
                                        effect.World = task_buffer[task_No].matWorld[2];
                                        break;
                                    case 4:
                                        effect.World = task_buffer[task_No].matWorld[3];
                                        break;
                                }

                                effect.View = camera.View;
                                effect.Projection = projection;
                            }

                            mesh.Draw();
                        }

                        break;

                    default: //ここには来ないはず。
                        break;
                }
            }//if (visible == true)
        }

        //StopTankSound
        private void StopTankSound(bool dispose)
        {
            if (SE_P1Move != null) { if (SE_P1Move.IsPlaying || SE_P1Move.IsPaused) { SE_P1Move.Stop(AudioStopOptions.AsAuthored); } }
            if (SE_P2Move != null) { if (SE_P2Move.IsPlaying || SE_P2Move.IsPaused) { SE_P2Move.Stop(AudioStopOptions.AsAuthored); } }
            if (SE_P3Move != null) { if (SE_P3Move.IsPlaying || SE_P3Move.IsPaused) { SE_P3Move.Stop(AudioStopOptions.AsAuthored); } }
            if (SE_P4Move != null) { if (SE_P4Move.IsPlaying || SE_P4Move.IsPaused) { SE_P4Move.Stop(AudioStopOptions.AsAuthored); } }
            
            if (SE_BossMove != null) {if (SE_BossMove.IsPlaying || SE_BossMove.IsPaused) { SE_BossMove.Stop(AudioStopOptions.AsAuthored); } }
        }
    }
}
