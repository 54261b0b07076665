using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNA_tasklist_test
{
    public class Task_node
    {
        public int node_num;  //ノード番号
        public int node_live; //生死
        public int node_type; //Task種類

        public string node_subtype; //Task詳細名称

        public bool node_visible; //見えてる状態

        public Vector3 pos;    //現在の位置座標
        public Vector3 oldpos; //ひとつ前の位置座標
        public Vector3 angle;  //角度座標
        public Quaternion q_angle; //クォタニュオン角度
        public Quaternion q_oldangle; //クォタニュオン角度
        public Vector3 scale;  //大きさ

        public Vector3 Forward;  //前方
        public Vector3 Backward; //後方
        public Vector3 Left;     //左方向
        public Vector3 Right;    //右方向
        public Vector3 Up;       //上方向
        public Vector3 Down;     //下方向

        public Model model;    //モデルファイル用変数

        public Texture2D sprite; //スプライトファイル用変数
        public float alpha = 1f;      //スプライトの透明度
        public float Depth = 1f;      //スプライトの優先順位
        public Rectangle rect;   //スプライト画像を切り出す為のRect


        public Matrix[] matWorld = new Matrix[4]; //ワールド行列


        public int phase;        //状態
        public string[] data = new string[64]; //文字列格納配列

        public BoundingSphere coli_cercle;

        public dele_work work;
    }
}
