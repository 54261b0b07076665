/*
 * Creates and runs the task node for an arena map; the model is loaded once in the constructor and
 * shared by every node that Add_task builds. Add_task stores the map layout as invariant-culture
 * strings in node.data: four respawn points as x,z pairs in slots 0 to 7, with their count in the
 * RESPORN_CNT slot, item spawn entries in slots 10 to 14, and wall data in slot 39. CMap01_move
 * sets the world matrix during phase 1 and ends the node once phase reaches 2.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using XNA_tasklist_test;

namespace XNA_TANK
{
public class CMap01
{
	private SOLLETRO_InGame ingame;

    public CMap01(SOLLETRO_InGame ingame)
    {
		this.ingame = ingame;

		//モデル
		model = ingame.Game.Content.Load<Microsoft.Xna.Framework.Graphics.Model>("Content//model//XNA_TANK_Arena01");


    }

	public const int ITEM_COUNT = 9;

	//戦車アイテム発生地点
	public const int ITEM_ORDER1 = 10;
	public const int ITEM_ORDER2 = 11;
	public const int ITEM_ORDER3 = 12;
	public const int ITEM_ORDER4 = 13;
	public const int ITEM_ORDER5 = 14;

	public const int COLI_WALL = 39;


	private Model model;

	/// <summary>
	/// ノード生成
	/// タスクへの指示に使用する
	/// </summary>
	/// <returns></returns>
	public Task_node Add_task(int task_num)
	{
		//タスクノードの初期化
		Task_node node = new Task_node();

		//プロパティの初期化
		node.node_num = task_num;
		node.node_live = 1;
		node.node_type = SOLLETRO_InGame.MODEL;
		node.node_subtype = "map01";
		node.node_visible = true;

		//描画位置の登録
		node.pos = Vector3.Zero;
		node.angle = Vector3.Zero;
		node.scale = new Vector3(1f, 1f, 1f);

		//描画するモデルの指定
		node.model = model;

		//動作シーケンスの初期化
		node.phase = 1;

		//各移動処理に対して設定している変数をここで入力することで、実行時の指示が可能になる。
		node.data[0] = ("0.0").ToString(System.Globalization.CultureInfo.InvariantCulture);
		// Slots 0 to 7 hold respawn point n at n*2 (x) and n*2+1 (z), which is how CalcRespawnPos
		// reads them. The four points are (0,850), (0,-850), (850,0) and (-850,0).
		node.data[1] = ("850.0").ToString(System.Globalization.CultureInfo.InvariantCulture);

		node.data[2] = ("0.0").ToString(System.Globalization.CultureInfo.InvariantCulture);
		node.data[3] = ("-850.0").ToString(System.Globalization.CultureInfo.InvariantCulture);

		node.data[4] = ("850.0").ToString(System.Globalization.CultureInfo.InvariantCulture);
		node.data[5] = ("0.0").ToString(System.Globalization.CultureInfo.InvariantCulture);

		node.data[6] = ("-850.0").ToString(System.Globalization.CultureInfo.InvariantCulture);
		node.data[7] = ("0.0").ToString(System.Globalization.CultureInfo.InvariantCulture);

		//そのほかの動作指示
		node.data[ITEM_COUNT] = (5).ToString(System.Globalization.CultureInfo.InvariantCulture);



		// The item count above is 5, matching these five entries, each a comma-separated string of
		// four numbers.
		node.data[ITEM_ORDER1] = ("0.0,0.0,25.0,0.0").ToString(System.Globalization.CultureInfo.InvariantCulture);
		node.data[ITEM_ORDER2] = ("0.0,-857.14,25.0,-857.14").ToString(System.Globalization.CultureInfo.InvariantCulture);
		node.data[ITEM_ORDER3] = ("0.0,857.14,25.0,-857.14").ToString(System.Globalization.CultureInfo.InvariantCulture);
		node.data[ITEM_ORDER4] = ("0.0,-857.14,25.0,857.14").ToString(System.Globalization.CultureInfo.InvariantCulture);
		node.data[ITEM_ORDER5] = ("0.0,857.14,25.0,857.14").ToString(System.Globalization.CultureInfo.InvariantCulture);



        node.data[COLI_WALL] = ("-1000.0,0.0,-1000.0,1000.0,1000.0,1000.0").ToString(System.Globalization.CultureInfo.InvariantCulture);

		//爆発の発生場所を指定
		node.data[SOLLETRO_InGame.RESPORN_CNT] = (4).ToString(System.Globalization.CultureInfo.InvariantCulture);
		// The RESPORN_CNT value above must equal the number of x,z pairs stored, because respawn
		// lookups pick an index below it.
		node.data[63] = (0).ToString(System.Globalization.CultureInfo.InvariantCulture);//0のときリスポーン地点に置く

		//移動処理
		node.work = new dele_work(CMap01_move);

		return node;
	}
	public void CMap01_move(Task_node node)
	{
		int max = int.Parse(node.data[SOLLETRO_InGame.RESPORN_CNT], System.Globalization.CultureInfo.InvariantCulture);

		// The arrays take their size from the stored respawn count, but indexes 0 and 1 are filled
		// below, so the count must be at least 2.
		float[] wallx = new float[max];
		float[] wallz = new float[max];

		wallx[0] = float.Parse(node.data[0], System.Globalization.CultureInfo.InvariantCulture);
		wallz[0] = float.Parse(node.data[1], System.Globalization.CultureInfo.InvariantCulture);

		wallx[1] = float.Parse(node.data[2], System.Globalization.CultureInfo.InvariantCulture);
		wallz[1] = float.Parse(node.data[3], System.Globalization.CultureInfo.InvariantCulture);

		//モデル初期化
		if (node.phase == 1)
		{
			// Rotation about Y is applied before translation. With the zero angle and position set
			// by Add_task, this gives the identity matrix.
			node.matWorld[0] = Matrix.CreateRotationY(node.angle.Y) * Matrix.CreateTranslation(node.pos);
														
		}

		if (node.phase == 2)
		{
			node.phase = 3;
		}

		if (node.phase == 3)
		{
			node.node_live = 0;
		}

		// Values are written back in float's invariant format, so "850.0" becomes "850" after the
		// first run. Readers must parse these slots as numbers rather than compare them as text.
		node.data[0] = wallx[0].ToString(System.Globalization.CultureInfo.InvariantCulture);
		node.data[1] = wallz[0].ToString(System.Globalization.CultureInfo.InvariantCulture);

		node.data[2] = wallx[1].ToString(System.Globalization.CultureInfo.InvariantCulture);
		node.data[3] = wallz[1].ToString(System.Globalization.CultureInfo.InvariantCulture);

	}
}
}
