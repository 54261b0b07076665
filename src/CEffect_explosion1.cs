/*
 * Animates a one-shot explosion as a camera-facing sprite that steps through 16 textures and then
 * retires its task node. The constructor loads a shared model and the textures once, and Add_task
 * builds a node that uses CEffect_explosion1_move as its work callback. Per-node state lives as
 * invariant-culture strings in node.data, which the move method parses on entry and writes back on
 * exit, so one instance can drive many explosions.
 */
using System;
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNA_TANK{
    public class CEffect_explosion1{
        SOLLETRO_InGame ingame=null;
        Model model=null;
        int seed;
        Random rnd;
        Texture2D[] tex_array = new Texture2D[16];

        /// <summary>
        /// TextureAssetNameArray needs at least 16 entries; each one is appended to the texture
        /// folder path and loaded, in order, as an animation frame.
        /// </summary>
        public CEffect_explosion1(SOLLETRO_InGame ingame,string[] TextureAssetNameArray)
        {
            this.ingame=ingame;
            model=ingame.Game.Content.Load<Model>("Content//model//builboard");
            for (int i = 0; i < 16; i++)
            {
                tex_array[i] = ingame.Game.Content.Load<Texture2D>("Content//texture//" + TextureAssetNameArray[i]);
            }
            seed = Environment.TickCount;
            rnd = new Random(seed);
        }
        public XNA_tasklist_test.Task_node Add_task(int task_num, Vector3 pos)
                                            
        {
            XNA_tasklist_test.Task_node node = new XNA_tasklist_test.Task_node();
            node.node_num = task_num;
            node.node_live = 1;
            node.node_type = SOLLETRO_InGame.BUILBOARD;
            node.node_subtype = "explosion1";
            node.node_visible = true;
            node.pos = pos;
            node.angle = Vector3.Zero;
            node.alpha = 0.75f;
            node.model =model;
            node.sprite =tex_array[0];
            node.phase = 1;
            // data[0] is the uniform scale, data[1] the current texture index and data[2] a
            // countdown to the next texture change; starting at 1 means the first call only
            // decrements it.
            node.data[0] = "3.0";
            node.data[1] = "0";
            node.data[2] = "1";
            node.work = new XNA_tasklist_test.dele_work(CEffect_explosion1_move);
            return node;
        }

        public void CEffect_explosion1_move(XNA_tasklist_test.Task_node node)
        {
            float scale = float.Parse(node.data[0], CultureInfo.InvariantCulture);
            int   Texture_num = int.Parse(node.data[1], CultureInfo.InvariantCulture);
            int   frame_count = int.Parse(node.data[2], CultureInfo.InvariantCulture);
            if (node.phase == 1)
            {
                // One world matrix is built per non-null camera, in matWorld slots 0 to 3, so each
                // viewport sees the sprite facing it. In a game mode not listed, the matrices keep
                // their old values but the animation still advances.
                switch (ingame.gamemode)
                {
                case SOLLETRO_InGame.SINGLE_PLAY:
                case SOLLETRO_InGame.MULTI_PLAY_1:
                case SOLLETRO_InGame.MULTI_PLAY_2:
                case SOLLETRO_InGame.MULTI_PLAY_3:
                case SOLLETRO_InGame.MULTI_PLAY_4:
                    if (ingame.camera1 != null)
                        node.matWorld[0] = Matrix.CreateScale(scale) *
                            Matrix.CreateBillboard(node.pos, ingame.camera1.Position, Vector3.Up, Vector3.Forward);
                    if (ingame.camera2 != null)
                        node.matWorld[1] = Matrix.CreateScale(scale) *
                            Matrix.CreateBillboard(node.pos, ingame.camera2.Position, Vector3.Up, Vector3.Forward);
                    if (ingame.camera3 != null)
                        node.matWorld[2] = Matrix.CreateScale(scale) *
                            Matrix.CreateBillboard(node.pos, ingame.camera3.Position, Vector3.Up, Vector3.Forward);
                    if (ingame.camera4 != null)
                        node.matWorld[3] = Matrix.CreateScale(scale) *
                            Matrix.CreateBillboard(node.pos, ingame.camera4.Position, Vector3.Up, Vector3.Forward);
                    break;
                }
                // The texture changes every second call: call 1 takes the countdown from 1 to 0,
                // and call 2 selects texture 1 and resets it to 1. Call 30 selects texture 15 and
                // ends phase 1.
                if (frame_count == 0)
                {
                    Texture_num++;
                    node.sprite = tex_array[Texture_num];
                    if (Texture_num >= 15)
                    {
                        node.phase = 2;
                        Texture_num = 0;
                    }
                    frame_count = 1;
                }
                else
                    frame_count--;
            }
            // These are separate ifs, not else-ifs, so reaching phase 2 above passes through phase
            // 3 and clears node_live in the same call.
            if (node.phase == 2)
            {
                node.phase = 3;
            }
            if (node.phase == 3)
            {
                node.node_live = 0;
            }
            node.data[0] = scale.ToString(CultureInfo.InvariantCulture);
            node.data[1] = (Texture_num).ToString(CultureInfo.InvariantCulture);
            node.data[2] = frame_count.ToString(CultureInfo.InvariantCulture);
        }
    }
    public struct RankSeet
    {
        public int Rank;
        public int Player;
        public int Score;
    }   
}
