/*
 * Builds and updates a HUD sprite task that shows one player's tank HP as a bar whose horizontal
 * scale shrinks with remaining health. Add_task creates the node, stores the owner player number,
 * the tank's maximum HP and the starting X scale as invariant-culture strings in node.data, and
 * sets CLifeBar_move as the node's work. On each call, CLifeBar_move parses those strings back,
 * reads the owning tank's current HP from the shared task_buffer through the in-game object, and
 * rescales the bar. The bar is hidden while that player is respawning.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using XNA_tasklist_test;

namespace XNA_TANK
{
/// <summary>
/// CLifeBar:タンクライフのバー
/// </summary>
public class CLifeBar
{
	private SOLLETRO_InGame ingame;

	public CLifeBar(SOLLETRO_InGame ingame)
    {
        /*コンストラクタ*/
		this.ingame = ingame;
        
		/*スプライトロード*/
		texture = ingame.Game.Content.Load<Texture2D>("Content//sprite//LifeBar");
    }

	/// <summary>
	/// These are indexes into node.data: slot 0 holds the owner player number, slot 2 the maximum
	/// HP and slot BAR_SIZE_X the full-health X scale.
	/// </summary>
	public static int OWNER_PLAYER = 0;
	public static int ALPHA = 1;
	public static int BAR_SIZE_X = 10;

	private Texture2D texture;

	public Task_node Add_task(int task_num, Vector3 pos, int player, SOLLETRO_InGame.TankOder tankoderseet,int gamemode)
	{
		//タスクノードの初期化
		Task_node node = new Task_node();

		//プロパティの初期化
		node.node_num = task_num;
		node.node_live = 1;
		node.node_type = SOLLETRO_InGame.SPRITE;
		node.node_subtype = "HUD";
		node.node_visible = true;

		//描画位置の登録
		node.pos = pos;
		node.angle = Vector3.Zero;

		// The mode sets both axes of the scale, and its X value is saved below as the full-health
		// width. Any other mode leaves scale as the new Task_node has it.
		switch (gamemode)
		{
			case SOLLETRO_InGame.SINGLE_PLAY:
			case SOLLETRO_InGame.MULTI_PLAY_1:
				//pvpかタイムアタックの時
				node.scale = new Vector3(1f, 1f, 1f);
				break;

			case SOLLETRO_InGame.MULTI_PLAY_2:
				//特訓の時
				node.scale = new Vector3(1f, 0.5f, 1f);
				break;

			case SOLLETRO_InGame.MULTI_PLAY_3:
			case SOLLETRO_InGame.MULTI_PLAY_4:
				//ラウンド表示の時、およびスコア表示の時
				node.scale = new Vector3(0.5f, 0.5f, 1f);
				break;

			default:
				break;

		}
		//描画するモデルの指定
		node.model = null;
		node.sprite = texture;
		// The source rectangle covers the whole texture, so the drawn length of the bar depends
		// only on scale.X.
		node.rect = new Rectangle(0, 0, node.sprite.Width, node.sprite.Height);

		//動作シーケンスの初期化
		node.phase = 1;

		//プレイヤー番号
		node.data[OWNER_PLAYER] = player.ToString(System.Globalization.CultureInfo.InvariantCulture);

		//戦車の最大体力を取得
		node.data[2] = tankoderseet.HP.ToString(System.Globalization.CultureInfo.InvariantCulture);

		//スプライトの大きさを記録
		node.data[BAR_SIZE_X] = node.scale.X.ToString(System.Globalization.CultureInfo.InvariantCulture);

		//移動処理
		node.work = new dele_work(CLifeBar_move);

		return node;

	}
	public void CLifeBar_move(Task_node node)
	{
		int owner_player = int.Parse(node.data[OWNER_PLAYER], System.Globalization.CultureInfo.InvariantCulture);
		float max_hp = float.Parse(node.data[2], System.Globalization.CultureInfo.InvariantCulture);
		float bar_size_x = float.Parse(node.data[BAR_SIZE_X], System.Globalization.CultureInfo.InvariantCulture);

		//モデル初期化
		if (node.phase == 1)
		{
			switch (owner_player)
			{
				//############ 1ＰのHPバー DrawPositionをそれぞれ参照させる
				case 1:
					//リスポーンフラグオフの時
					if (ingame.flg_p1respawn == false)
					{
						// The width is the saved full-health scale times current HP over max HP.
						// For example, a base of 0.5 with 40 of 100 HP gives 0.2.
						node.scale.X = bar_size_x * (float)(double.Parse(ingame.task_buffer[ingame.tasknum_p1].data[CTank.HP], System.Globalization.CultureInfo.InvariantCulture) / max_hp);
					}
					else
					{
						//リスポーンフラグオンの時、バーを消す。
						node.scale.X = 0;
					}
					break;

				//############ 2ＰのHPバー
				case 2:
					//リスポーンフラグオフの時
					if (ingame.flg_p2respawn == false)
					{
						node.scale.X = bar_size_x * (float)(double.Parse(ingame.task_buffer[ingame.tasknum_p2].data[CTank.HP], System.Globalization.CultureInfo.InvariantCulture) / max_hp);
					}
					else
					{
						//リスポーンフラグオンの時、バーを消す。
						node.scale.X = 0;
					}

					break;

				//############ 3ＰのHPバー
				case 3:
					//リスポーンフラグオフの時
					if (ingame.flg_p3respawn == false)
					{
						node.scale.X = bar_size_x * (float)(double.Parse(ingame.task_buffer[ingame.tasknum_p3].data[CTank.HP], System.Globalization.CultureInfo.InvariantCulture) / max_hp);
					}
					else
					{
						//リスポーンフラグオンの時、バーを消す。
						node.scale.X = 0;
					}

					break;

				//############ 4ＰのHPバー
				case 4:
					//リスポーンフラグオフの時
					if (ingame.flg_p4respawn == false)
					{
						node.scale.X = bar_size_x * (float)(double.Parse(ingame.task_buffer[ingame.tasknum_p4].data[CTank.HP], System.Globalization.CultureInfo.InvariantCulture) / max_hp);
					}
					else
					{
						//リスポーンフラグオンの時、バーを消す。
						node.scale.X = 0;
					}
					break;

				default:
					break;

			}


		}

		//モデル処理
		if (node.phase == 2)
		{
			// Phase 2 falls straight through to the phase 3 check in the same call, so the node is
			// marked dead on the first run after phase becomes 2.
			node.phase = 3;
		}

		if (node.phase == 3)
		{
			node.node_live = 0;
		}

		//保存用データをいじる場合はノードにセットしてるこの形式↓で
		node.data[OWNER_PLAYER] = owner_player.ToString(System.Globalization.CultureInfo.InvariantCulture);
		node.data[BAR_SIZE_X] = bar_size_x.ToString(System.Globalization.CultureInfo.InvariantCulture);

	}


}
}
