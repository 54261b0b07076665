/*
 * Drives a drifting smoke puff: a camera-facing sprite that grows, moves in a fixed direction and
 * fades out before its task node is retired. The constructor loads the shared model and a single
 * smoke texture, and Add_task builds the node and sets CEffect_smoke1_move as its work callback.
 * Per-node state (a stored scale, a direction, a speed and an alpha) is kept as strings in
 * node.data. It is parsed at the start of each move call and written back at the end.
 */
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNA_TANK{
    public class CEffect_smoke1{
        SOLLETRO_InGame ingame=null;
        Model model=null;
        Texture2D[] tex_array = new Texture2D[1];

        public CEffect_smoke1(SOLLETRO_InGame ingame)
        { 
            this.ingame=ingame;
            model=ingame.Game.Content.Load<Model>("Content//model//builboard");
            tex_array[0] = ingame.Game.Content.Load<Texture2D>("Content//texture//smoke");
        }
        public XNA_tasklist_test.Task_node Add_task(int task_num,
                                            Vector3 pos,
                                            float angle,
                                            float scale1,
                                            float scale2,
                                            Vector3 direction,float speed)
        {
            XNA_tasklist_test.Task_node node = new XNA_tasklist_test.Task_node();
            node.node_num = task_num;
            node.node_live = 1;
            node.node_type = SOLLETRO_InGame.BUILBOARD;
            node.node_subtype = "smoke1";
            node.node_visible = true;
            node.pos = pos;
            // Only the Z component of angle is used, as an in-plane spin, and the scale starts out
            // uniform at scale1.
            node.angle = new Vector3(0, 0, angle);
            node.scale = new Vector3(scale1, scale1, scale1);
            node.alpha = 1.0f;
            node.model =model;
            node.sprite =tex_array[0];
            node.phase = 1;
            // scale2 goes into data[0]; the move method parses it and writes it back, but it sizes
            // the sprite from node.scale instead.
            node.data[0] = scale2.ToString(CultureInfo.InvariantCulture);
            node.data[1] = direction.ToString().ToString();
            node.data[2] = speed.ToString(CultureInfo.InvariantCulture);
            // data[3] is the alpha that the move method counts down from, and node.alpha is
            // overwritten from it on the first call.
            node.data[3] = "1.0";
            node.work = new XNA_tasklist_test.dele_work(CEffect_smoke1_move);
            return node;
        }

        public void CEffect_smoke1_move(XNA_tasklist_test.Task_node node)
        {
            float scale = float.Parse(node.data[0], CultureInfo.InvariantCulture);
            // direction round-trips through Vector3.ToString and CGameMath.StringToVec3 on every
            // call, so both must agree on the text format.
            Vector3 direction = CGameMath.StringToVec3(node.data[1]);
            float speed = float.Parse(node.data[2], CultureInfo.InvariantCulture);
            float alpha = float.Parse(node.data[3], CultureInfo.InvariantCulture);
            
            if (node.phase == 1)
            {
                switch (ingame.gamemode)
                {
                case SOLLETRO_InGame.SINGLE_PLAY:
                case SOLLETRO_InGame.MULTI_PLAY_1:
                case SOLLETRO_InGame.MULTI_PLAY_2:
                case SOLLETRO_InGame.MULTI_PLAY_3:
                case SOLLETRO_InGame.MULTI_PLAY_4:
                    // The Z rotation comes after scaling and before the billboard transform, so it
                    // acts in model space. One matrix is built for each non-null camera.
                    if (ingame.camera1 != null)
                        node.matWorld[0] = Matrix.CreateScale(node.scale) * 
                            Matrix.CreateRotationZ(node.angle.Z) *
                            Matrix.CreateBillboard(node.pos, ingame.camera1.Position, Vector3.Up, Vector3.Forward);
                    if (ingame.camera2 != null)
                        node.matWorld[1] = Matrix.CreateScale(node.scale) * 
                            Matrix.CreateRotationZ(node.angle.Z) *
                            Matrix.CreateBillboard(node.pos, ingame.camera2.Position, Vector3.Up, Vector3.Forward);
                    if (ingame.camera3 != null)
                        node.matWorld[2] = Matrix.CreateScale(node.scale) * 
                            Matrix.CreateRotationZ(node.angle.Z) *
                            Matrix.CreateBillboard(node.pos, ingame.camera3.Position, Vector3.Up, Vector3.Forward);
                    if (ingame.camera4 != null)
                        node.matWorld[3] = Matrix.CreateScale(node.scale) * 
                            Matrix.CreateRotationZ(node.angle.Z) *
                            Matrix.CreateBillboard(node.pos, ingame.camera4.Position, Vector3.Up, Vector3.Forward);
                    break;
                }
                // Only X and Y grow, by 0.005 per call, while Z stays at scale1.
                node.scale.X += 0.005f;
                node.scale.Y += 0.005f;
                node.pos += direction * speed;
                // Alpha falls by 0.005 per call from 1.0, so it reaches zero after about 200
                // calls, and floating-point rounding may add one. Position, size and fade change
                // only while the node is in phase 1.
                alpha -= 0.005f;
                node.alpha = alpha;
                if (node.alpha <= 0.0f)
                {
                    node.phase = 2;
                }
            }
            // Separate ifs let phase 2 fall through to phase 3 and clear node_live within the same
            // call.
            if (node.phase == 2)
            {
                node.phase = 3;
            }
            if (node.phase == 3)
            {
                node.node_live = 0;
            }
            node.data[0] = scale.ToString(CultureInfo.InvariantCulture);
            node.data[1] = direction.ToString();
            node.data[2] = speed.ToString(CultureInfo.InvariantCulture);
            node.data[3] = alpha.ToString(CultureInfo.InvariantCulture);
        }
    }
}
