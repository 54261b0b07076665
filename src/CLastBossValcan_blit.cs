/*
 * Creates and drives a small bullet task that flies straight out from the node that fired it,
 * damages any player tank it touches, and dies when it leaves the field or touches a fixed
 * obstacle. Add_task copies the firing node's position, rotation and forward vector, then installs
 * CLastBossValcan_blit_move as the node's work delegate, which the task list calls each frame.
 * Every per-bullet number is kept as an invariant-culture string in node.data. Each call parses
 * these strings at the start and writes them back at the end. Collision data for players, the
 * field boundary and obstacles comes from other nodes in ingame.task_buffer, with the map node
 * found at ingame.tasknum_map.
 */
using System;
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using XNA_tasklist_test;

namespace XNA_TANK
{
	public class CLastBossValcan_blit
	{
        /// <summary>
        /// Index into data where the firing node's node_subtype is kept; the move method compares
        /// it with "LastBoss" to decide whether a kill adds to a score.
        /// </summary>
        public const int OWNER = 10;               
        Game1 game;
        SOLLETRO_InGame ingame;

		Model model;		// コンストラクタで弾の3Dモデルを入れるmodel型の変数「model」を宣言

		public CLastBossValcan_blit( Game1 game, SOLLETRO_InGame ingame )
		{
            this.game = game;
			this.ingame = ingame;
			// The model is loaded once per instance, and the same Model reference is handed to
			// every bullet that Add_task creates.
			model = this.ingame.Game.Content.Load <Model> ( "Content//model//valcan_blit" );
		}
		/// <summary>
		/// uppernode must be non-null, and so must its node_subtype; the bullet starts at the
		/// shooter's position and faces the same way.
		/// </summary>
		public Task_node Add_task( int task_num , Task_node uppernode )	// 弾を生成する。(task_numはingameから指定)
		{

			Task_node task_node;			// task_nodeを基本クラスとして利用するので、task_node型の変数「task_node」を宣言
			task_node = new Task_node();

			task_node.node_num = task_num;						// 生成したタスクにプログラム側が番号を記録
			task_node.node_live = 1;							// task_nodeに代入されているintは「dead」「live」「standby」を示すフラグなので、有効化
			task_node.node_type = SOLLETRO_InGame.MODEL;							// タスク番号の下に拡張タスクモデルが描画対象からはずれるのを防ぐため拡張(3Dモデル)だけ0
			task_node.node_subtype = "LastBossValcan_blit";				// タスクの判断用文字列なので、「LastBossValcan_blit」を指定する。
			task_node.node_visible = true;						// trueで表示、falseで非表示


            task_node.pos = uppernode.pos;	// 3D空間上の位置
            task_node.angle = uppernode.angle;                      // x軸、y軸、z軸に関する角度。Degree
            task_node.q_angle = uppernode.q_angle;	// 親機のクォータニオンを引き継ぐ
            task_node.scale = new Vector3 ( 0.2f , 0.2f , 0.2f );            // x方向、y方向、z方向に関するスケール
            task_node.Forward = uppernode.Forward;	// 親機の前方向を引き継ぐ

            // 当たり判定球体を初期化してそれぞれ代入しておく。
            task_node.coli_cercle.Center = task_node.pos;
            // With scale 0.2 the hit sphere radius is 8.0 × 0.2 = 1.6; the field check later
            // shrinks the boundary by twice this, 3.2.
            task_node.coli_cercle.Radius = 8.0f * task_node.scale.X;
            

			task_node.model = model;							// ダンプを実施するモデルのデータ（モデルデータを流し込む「器」。）

			task_node.phase = 1;								// 1が弾の動作。

			// 他のタスクと連携したい場合は独自変数を設定する。0はshotの移動速度、2はダメージ量
            task_node.data[0] = "10.0".ToString ( CultureInfo.InvariantCulture );
            task_node.data[1] = "0.5".ToString ( CultureInfo.InvariantCulture );
            task_node.data[2] = "5.0".ToString ( CultureInfo.InvariantCulture );
            task_node.data[OWNER] = uppernode.node_subtype.ToString ( CultureInfo.InvariantCulture );   // 所持主を登録

			// 移動パターンをdele_workに登録。
			task_node.work = CLastBossValcan_blit_move;

			return task_node;
		}

// *************************************************************************************
// ********
// ******** movepatternとdele_work
// ********
// *************************************************************************************

		// 破壊するまで直進
		public void CLastBossValcan_blit_move( Task_node node )
		{
			// State is parsed from strings on every call, so malformed text in these slots throws
			// here.
			float velocity = float.Parse ( node.data [ 0 ] , CultureInfo.InvariantCulture );
			double atk_p1 = double.Parse ( node.data [ 1 ] , CultureInfo.InvariantCulture );
			double atk_p2 = double.Parse ( node.data [ 2 ] , CultureInfo.InvariantCulture );

			// A bullet can pass through phases 1, 2 and 3 within one call: a hit sets phase 2,
			// phase 2 plays the sound and sets 3, and phase 3 clears node_live, so the bullet is
			// gone after the call that found the hit.
			if ( node.phase == 1 )
			{
                // 前方向に直進
                node.pos += node.Forward * velocity;

                // 当たり判定球体の再設定
                node.coli_cercle.Center = node.pos;

                // 行列の設定
                node.matWorld[0] = Matrix.CreateScale(node.scale) * Matrix.CreateFromQuaternion(node.q_angle) * Matrix.CreateTranslation ( node.pos );


                // プレイヤーへの命中判定
                for ( int i = 0 ; i <= ingame.task_buffer.Count-1 ; i++ )
                {
                    // Player1に命中
                    if ( ingame.task_buffer [ i ].node_subtype == "Player1" && node.coli_cercle.Intersects ( ingame.task_buffer [ i ].coli_cercle ) && ( ingame.flg_p1respawn==false ) )
                    {
                        // Example: HP "20" minus atk_p2 5.0 gives 15, written back as "15"; HP 5
                        // gives 0, which counts as a kill because the test is hp <= 0.
                        double hp = double.Parse ( ingame.task_buffer [ i ].data [ CTank.HP ] , CultureInfo.InvariantCulture );

                        // In god mode the HP is left unchanged but is still written back, and the
                        // bullet still dies, so a god-mode player absorbs the shot.
                        if ( bool.Parse ( ingame.task_buffer [ i ].data [ CTank.FLG_GODMODE ] ) == false )
                        {
                            hp -= atk_p2;
                        }

                        if ( hp <= 0 )
                        {
                            // もしラスボスの弾で死んだのなら
                            if ( node.data [ OWNER ] == "LastBoss" )
                            {
                                ingame.cnt_p2score += 1;	// プレイヤー2の点数を加算
                            }
                            ingame.task_buffer [ i ].phase = 2;		// プレイヤー1の機体を死なせるならphase==2で破棄へ移行
                        }
                        ingame.task_buffer [ i ].data [ CTank.HP ] = hp.ToString ( CultureInfo.InvariantCulture );
                        node.phase = 2;		// 弾タスクphase==2→爆発を起こす弾死亡処理へ
                    }

                    // Player2に命中
                    if ( ingame.task_buffer [ i ].node_subtype == "Player2" && node.coli_cercle.Intersects ( ingame.task_buffer [ i ].coli_cercle ) && ( ingame.flg_p2respawn == false ) )
                    {
                        // Same steps as the Player1 branch; only the subtype, respawn flag and
                        // score counter differ.
                        double hp = double.Parse ( ingame.task_buffer [ i ].data [ CTank.HP ] , CultureInfo.InvariantCulture );

                        if ( bool.Parse ( ingame.task_buffer [ i ].data [ CTank.FLG_GODMODE ] ) == false )
                        {
                            hp -= atk_p2;
                        }

                        if ( hp <= 0 )
                        {
                            // もしラスボスの弾で死んだのなら
                            if ( node.data [ OWNER ] == "LastBoss" )
                            {
                                ingame.cnt_p3score += 1;	// プレイヤー3の点数を加算
                            }
                            ingame.task_buffer [ i ].phase = 2;			// プレイヤー2の機体を死なせるならphase==2で破棄へ移行
                        }
                        ingame.task_buffer [ i ].data [ CTank.HP ] = hp.ToString ( CultureInfo.InvariantCulture );
                        node.phase = 2;		// 弾タスクphase==2→爆発を起こす弾死亡処理へ
                    }

                    // Player3に命中
                    if ( ingame.task_buffer [ i ].node_subtype == "Player3" && node.coli_cercle.Intersects ( ingame.task_buffer [ i ].coli_cercle ) && ( ingame.flg_p3respawn == false ) )
                    {
                        double hp = double.Parse ( ingame.task_buffer [ i ].data [ CTank.HP ] , CultureInfo.InvariantCulture );

                        if ( bool.Parse ( ingame.task_buffer [ i ].data [ CTank.FLG_GODMODE ] ) == false )
                        {
                            hp -= atk_p2;
                        }

                        if ( hp <= 0 )
                        {
                            // もしラスボスの弾で死んだのなら
                            if ( node.data [ OWNER ] == "LastBoss" )
                            {
                                ingame.cnt_p4score += 1;	// プレイヤー4の点数を加算
                            }
                            ingame.task_buffer [ i ].phase = 2;			// プレイヤー3の機体を死なせるならphase==2で破棄へ移行
                        }
                        ingame.task_buffer [ i ].data [ CTank.HP ] = hp.ToString ( CultureInfo.InvariantCulture );
                        node.phase = 2;		// 弾タスクphase==2→爆発を起こす弾死亡処理へ
                    }

                    // Player4に命中
                    if ( ingame.task_buffer [ i ].node_subtype == "Player4" && node.coli_cercle.Intersects ( ingame.task_buffer [ i ].coli_cercle ) && ( ingame.flg_p4respawn == false ) )
                    {
                        double hp = double.Parse ( ingame.task_buffer [ i ].data [ CTank.HP ] , CultureInfo.InvariantCulture );

                        if ( bool.Parse ( ingame.task_buffer [ i ].data [ CTank.FLG_GODMODE ] ) == false )
                        {
                            hp -= atk_p2;
                        }

                        if ( hp <= 0 )
                        {
                            // もしラスボスの弾で死んだのなら
                            if ( node.data [ OWNER ] == "LastBoss" )
                            {
                                ingame.cnt_p1score += 1;	// プレイヤー1の点数を加算
                            }
                            ingame.task_buffer [ i ].phase = 2;			// プレイヤー4の機体を死なせるならphase==2で破棄へ移行
                        }
                        ingame.task_buffer [ i ].data [ CTank.HP ] = hp.ToString ( CultureInfo.InvariantCulture );
                        node.phase = 2;		// 弾タスクphase==2→爆発を起こす弾死亡処理へ
                    }
                    
                }

                // フィールド外部に出たら死亡
                float[] map = new float[ 6 ];
                // data[39] of the map node holds six comma-separated numbers, min X,Y,Z then max
                // X,Y,Z; more than six fields would overrun map, and fewer leave the rest at 0.
                int arr = 0;
                foreach ( string map_data in ingame.task_buffer [ ingame.tasknum_map ].data [ 39 ].Split ( ',' ))
                {
                    map [arr] = float.Parse ( map_data , CultureInfo.InvariantCulture );
                    arr++;
                }
                BoundingBox field_box = new BoundingBox();
                // The X and Z limits are pulled in by twice the hit radius and Y is not; for
                // Stage5's boundary of -1000..1000 at scale 1, the shrunk X and Z range is
                // -996.8..996.8.
                field_box.Min.X = map[0] * ingame.task_buffer[ingame.tasknum_map].scale.X + node.coli_cercle.Radius * 2;
                field_box.Min.Y = map[1] * ingame.task_buffer[ingame.tasknum_map].scale.Y;
                field_box.Min.Z = map[2] * ingame.task_buffer[ingame.tasknum_map].scale.Z + node.coli_cercle.Radius * 2;
                field_box.Max.X = map[3] * ingame.task_buffer[ingame.tasknum_map].scale.X - node.coli_cercle.Radius * 2;
                field_box.Max.Y = map[4] * ingame.task_buffer[ingame.tasknum_map].scale.Y;
                field_box.Max.Z = map[5] * ingame.task_buffer[ingame.tasknum_map].scale.Z - node.coli_cercle.Radius * 2;
                // The bullet dies only once its sphere no longer touches the shrunk box at all, so
                // for Stage5 this happens at the earliest when the centre passes 998.4, still
                // inside the real boundary.
                if ( node.coli_cercle.Intersects ( field_box ) == false )
                {
                    node.phase = 2;	// 弾タスクphase==2→爆発を起こす弾死亡処理へ
                }

                // 固定障害物
                for (int j = 0; j <= int.Parse(ingame.task_buffer[ingame.tasknum_map].data[63], CultureInfo.InvariantCulture) - 1; j++)
                {
                    // data[63] gives the obstacle count, and each obstacle sits at data[19 + j] in
                    // the same six-number min/max format; Stage5 sets 6, so data[19] to data[24]
                    // are read.
                    float[] map_ob = new float[6];
                    int arr_ob = 0;
                    foreach (string map_data in ingame.task_buffer[ingame.tasknum_map].data[19 + j].Split(','))
                    {
                        map_ob[arr_ob] = float.Parse(map_data, CultureInfo.InvariantCulture);
                        arr_ob++;
                    }
                    BoundingBox obstacle_box = new BoundingBox();
                    // Obstacle boxes are scaled by the map node's scale but not shrunk, so
                    // touching even an edge sets phase 2.
                    obstacle_box.Min.X = map_ob[0] * ingame.task_buffer[ingame.tasknum_map].scale.X;
                    obstacle_box.Min.Y = map_ob[1] * ingame.task_buffer[ingame.tasknum_map].scale.Y;
                    obstacle_box.Min.Z = map_ob[2] * ingame.task_buffer[ingame.tasknum_map].scale.Z;
                    obstacle_box.Max.X = map_ob[3] * ingame.task_buffer[ingame.tasknum_map].scale.X;
                    obstacle_box.Max.Y = map_ob[4] * ingame.task_buffer[ingame.tasknum_map].scale.Y;
                    obstacle_box.Max.Z = map_ob[5] * ingame.task_buffer[ingame.tasknum_map].scale.Z;
                    if (node.coli_cercle.Intersects(obstacle_box))
                    {
                        node.phase = 2;	// 弾タスクphase==2→爆発を起こす弾死亡処理へ
                    }
                }
			}
   

			// This runs in the same call as the test that set phase 2, and it moves straight on to
			// phase 3, so the sound is started once per bullet.
			if ( node.phase == 2 )
			{
                //---サウンド関係
                Random r;
                int sound_random;
                string cuename;

                r = new Random();
                // Next(1) returns 0, and both cases name the same cue, so metal05 is chosen every
                // time.
                sound_random = r.Next ( 1 );
                switch ( sound_random )
                {
                    default:
                    case 0:
                        cuename = "metal05";
                        break;
                    case 1:
                        cuename = "metal05";
                        break;
                }
                // Only single play places the sound at the bullet, through the emitter shared on
                // game; other modes play it without 3D placement.
                if ( ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY )			// 0:通常
                {
                    // 3D用の座標
                    game.emitter.Position = node.pos;
                    // キューの読込
                    Cue cue = game.XACTSB.GetCue( cuename );
                    // 読み込んだサウンドに音の発生位置を付加する
                    cue.Apply3D ( game.listener , game.emitter );
                    // キューの再生
                    cue.Play ();
                }
                else
                {
                    // キューの読込
                    Cue cue = game.XACTSB.GetCue( cuename );
                    // キューの再生
                    cue.Play ();
                }
				node.phase = 3;
			}

			if ( node.phase == 3 )
			{
				// Clearing node_live marks the task as dead for the task list.
				node.node_live = 0;
			}

            // Values are written back so the next call parses the same numbers, though the text
            // can change, e.g. "10.0" comes back as "10".
            node.data [ 0 ] = velocity.ToString ( CultureInfo.InvariantCulture );
            node.data [ 1 ] = atk_p1.ToString ( CultureInfo.InvariantCulture );
            node.data [ 2 ] = atk_p2.ToString ( CultureInfo.InvariantCulture );

		}

        /// <summary>
        /// 弾丸のクォータニオンと方向ベクトル(Forward)を計算して貰うための処理
        /// </summary>
        /// <param name="origin">射撃をする機体の現在位置。普通のtask_node.posならOK</param>
        /// <param name="target">ターゲットの位置</param>
        /// <param name="currentAngle">弾丸自身(task_node.q_angle)を渡してあげる</param>
        /// <param name="turnSpeed">回転速度。大きいほど早く回る</param>
        private Quaternion LookAtTarget(Vector3 origin, Vector3 target, Quaternion currentAngle, float turnSpeed)
        {
            // Gives the direction from target toward origin; origin and target must differ, since
            // a zero vector cannot be normalized.
            var direction = Vector3.Normalize(origin - target);

            // Up serves as the up axis unless direction points exactly straight up or down, where
            // the two would be parallel; then the cross product with Forward supplies a
            // perpendicular axis.
            var axis = Math.Abs(Vector3.Dot(direction, Vector3.Up)) != 1
                ? Vector3.Up
                : Vector3.Cross(Vector3.Forward, direction);

            // CreateWorld at the origin yields a pure rotation whose forward is direction, which
            // is then turned into the goal quaternion.
            var worldMatrix = Matrix.CreateWorld(Vector3.Zero, direction, axis);

            var targetAngle = Quaternion.CreateFromRotationMatrix(worldMatrix);

            // turnSpeed is the blend fraction per call: 0 keeps currentAngle, 1 returns
            // targetAngle, and 0.5 lands halfway.
            return Quaternion.Lerp(currentAngle, targetAngle, turnSpeed);
        }

		
	}
}
