using System;
using System.Collections;
using Microsoft.Xna.Framework;
using XNA_tasklist_test;

namespace XNA_TANK
    {
    /// <summary>
    /// This class provides collection about calculating function.
    /// </summary>
    public class CGameMath
    {



        /// <summary>
        /// 文字列から Vector3形式に変換する
        /// </summary>
        public static Vector3 StringToVec3(string strVector)
        {
            //"X:0 Y:0 Z:0"を想定

            //Xの文字が何番目にあるかを調べる
            int indexX = strVector.IndexOf("X:");

            //Yの文字が何番目にあるかを調べる
            int indexY = strVector.IndexOf("Y:");

            //Zの文字が何番目にあるかを調べる
            int indexZ = strVector.IndexOf("Z:");

            //文字列を取り出して数値に変換
            float x = float.Parse(strVector.Substring(indexX + 2, indexY - indexX - 2));
            //文字列を取り出して数値に変換
            float y = float.Parse(strVector.Substring(indexY + 2, indexZ - indexY - 2));
            //文字列を取り出して数値に変換
            float z = float.Parse(strVector.Substring(indexZ + 2, strVector.Length - 1 - indexZ - 2));

            // Expects the Vector3.ToString form "{X:1 Y:2 Z:3}". The last value stops one
            // character before the end to drop the brace: length 13, indexZ 9, Substring(11, 1)
            // gives "3".
            Vector3 vResult = new Vector3(x, y, z);
            return vResult;
        }

        /// <summary>
        /// 文字列から Quaternion形式に変換する
        /// </summary>
        public static Quaternion StringToQuaternion(string strQuaternion)
        {
            //"X:0 Y:0 Z:0 W:0"を想定

            //Xの文字が何番目にあるかを調べる
            int indexX = strQuaternion.IndexOf("X:");

            //Yの文字が何番目にあるかを調べる
            int indexY = strQuaternion.IndexOf("Y:");

            //Zの文字が何番目にあるかを調べる
            int indexZ = strQuaternion.IndexOf("Z:");

            //Wの文字が何番目にあるかを調べる
            int indexW = strQuaternion.IndexOf("W:");


            //文字列を取り出して数値に変換
            float x = float.Parse(strQuaternion.Substring(indexX + 2, indexY - indexX - 2));
            //文字列を取り出して数値に変換
            float y = float.Parse(strQuaternion.Substring(indexY + 2, indexZ - indexY - 2));
            //文字列を取り出して数値に変換
            float z = float.Parse(strQuaternion.Substring(indexZ + 2, indexW - indexZ - 2));
            //文字列を取り出して数値に変換
            float w = float.Parse(strQuaternion.Substring(indexW + 2, strQuaternion.Length - 1 - indexW - 2));

            // Same layout with W last. The final value again excludes the closing character.
            Quaternion vResult = new Quaternion(x, y, z, w);
            return vResult;
        }

        /// <summary>
        /// 座標ｘから座標yに方向を向かせるのに必要なクォータニオンの計算回転処理
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="target"></param>
        /// <param name="currentAngle"></param>
        /// <param name="turnSpeed"></param>
        /// <returns></returns>
        public static Quaternion LookAtTarget(Vector3 origin, Vector3 target, Quaternion currentAngle, float turnSpeed)
        {
            // if the origin and target are the exact same position the direction vector would be 0,0,0 (NaN once normalized), so there is nothing to turn toward
            if (origin == target) return currentAngle;

            // calculate direction from origin (model/turret/etc) to target (target vector/position/mousePosition)
            Vector3 direction = Vector3.Normalize(origin - target);

            // if the direction is straight up or down, Vector3.Up cannot serve as the up vector, so one across the direction is used instead
            Vector3 up = (Math.Abs(Vector3.Dot(direction, Vector3.Up)) != 1) ? Vector3.Up : Vector3.Cross(Vector3.Forward, direction);

            // create rotation matrix using direction
            Matrix lookAt = Matrix.CreateWorld(Vector3.Zero, direction, up);

            // convert rotation matrix to quaternion
            Quaternion qLookAt = Quaternion.CreateFromRotationMatrix(lookAt);

            // Spin our current angle toward our newly calculated angle (current to new with the alpha/turnSpeed value, where closer to 0 is slower)
            return Quaternion.Lerp(currentAngle, qLookAt, turnSpeed);
         
        }



        /// <summary>
        /// 各プレイヤーの順位を返す関数
        /// </summary>
        /// <param name="PlayersScore">プレイヤーの得点</param>
        /// <returns></returns>
        public static RankSeet[] CalcPlayerRanking(int[] PlayersScore)
        {
            //点数列を配列に
            ArrayList list = new ArrayList();
            // Always four entries. The code reads list[0..3] and PlayersScore[0..3], so fewer than
            // four scores throws.
            RankSeet[] mRankSeet = new RankSeet[4];

            for (int i = 0; i < PlayersScore.GetLength(0); i++)
            {
                list.Add(PlayersScore[i]);
            }

            //List sorts
            list.Sort(new MyGreater());

            //得点が同じ場合は重複を削除
            int count = 4;
            // After sorting, equal scores are adjacent. Each equal pair marks the earlier one with
            // -1, so each score value is kept only once.
            if ((int)list[0] == (int)list[1])
            {
                list[0] = -1;
                count--;
            }
            if ((int)list[1] == (int)list[2])
            {
                list[1] = -1;
                count--;
            }
            if ((int)list[2] == (int)list[3])
            {
                list[2] = -1;
                count--;
            }


            //選別
            int[] selected = new int[count];
            // count now becomes the write index into selected.
            count = 0;
            for (int i = 0; i <= 3; i++)
            {
                if ((int)list[i] != -1)
                {
                    selected[count] = (int)list[i];
                    count++;
                }
            }

            //ソート
            int num = 0;
            // Each distinct score is matched against all four players. Tied players share a rank
            // and the next score takes the following number, e.g. two players tied on the first
            // score both get Rank 1 and the next gets Rank 2.
            for (int i = 0; i <= count - 1; i++)
            {
                for (int j = 0; j <= 3; j++)
                {
                    if (selected[i] == PlayersScore[j])
                    {
                        mRankSeet[num].Rank = i + 1;
                        mRankSeet[num].Player = j + 1;
                        mRankSeet[num].Score = selected[i];
                        // Each player matches exactly one distinct score, so num ends at 4 and
                        // every slot is filled.
                        num++;
                    }
                }
            }//完了

            return mRankSeet;
        } //public RankSeet[] CGameMath.CalcPlayerRanking(int[] PlayersScore) //関数終わり


    }  //class CGameMath //クラスの終わり

}
