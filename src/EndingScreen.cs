/*
 * Plays the ending as a game component driven by phases: explosions over the boss scene, a fade to
 * white, then white to black, scrolling credits, a closing message, and finally the title screen.
 * Initialize takes the in-game component out of the game. LoadContent loads the models, textures
 * and fonts and then lays out the credits, which needs font_24 to be loaded already. Update moves
 * Phase forward and advances its timers and counters. Draw reads the same Phase, camera matrices,
 * sprite frame index and fade alpha to choose what it renders.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
#endregion

namespace XNA_TANK
{
	public class SOLLETRO_EndingScreen : DrawableGameComponent
	{
		// Window関係
		private const float WindowsizeX = 1024;
		/// <summary>
		/// The back buffer is 1024 by 600, so the credits are centred on X 512 and start at Y 600,
		/// the bottom edge.
		/// </summary>
		private const float WindowsizeY = 600;

		private Game1 game;
		
		private SpriteBatch sb;

		// ３Ｄモデル・行列
		private Model map;
		private Model boss;
		private Model builboard;

		private Matrix matMap;
		private Matrix matBoss;
		/// <summary>
		/// World matrix that turns the explosion quad toward the camera; Update rebuilds it in
		/// phase 1 each time the sprite frame advances.
		/// </summary>
		private Matrix matBuilboard;


		// 爆発スプライト
		private Texture2D[] explosion = new Texture2D[16];

		/// <summary>
		/// Asset names for the explosion frames; LoadContent loads the first 15, and the frame
		/// counter wraps after 14, so those are the ones shown.
		/// </summary>
		private string[] str_explosion = {	"smoke01",
											"smoke02",
											"smoke03",
											"smoke04",
											"smoke05",
											"smoke06",
											"smoke07",
											"smoke08",
											"smoke09",
											"smoke10",
											"smoke11",
											"smoke12",
											"smoke13",
											"smoke14",
											"smoke15",
											"smoke16" };

		/// <summary>
		/// Current explosion frame, from 0 to 14; when it is 0, Update picks a new explosion
		/// position and starts its sound.
		/// </summary>
		private int cnt_explosionSprite;

		/// <summary>
		/// Seeded from the tick count, so the camera shake and the explosion positions differ from
		/// run to run.
		/// </summary>
		private int seed;
		private Random rnd;
		private GamePadState padstate;

		/// <summary>
		/// One credit line: its text, its screen position, and the origin that centres the text on
		/// that position.
		/// </summary>
		private struct StaffRoll
		{
			public string str_ENG;
			public Vector2 pos;
			public Vector2 origin;
		}

		private StaffRoll[]	str_staffroll;

		/// <summary>
		/// Milliseconds built up since the explosion frame last advanced.
		/// </summary>
		private float cnt_flametime;
		/// <summary>
		/// Current stage: 1 explosions, 2 fade to white, 3 white to black, 4 credits scroll, 5
		/// closing message.
		/// </summary>
		private int Phase;

		// フェード用カウンター
		private Texture2D tex_FadeMask_Black;
		private Texture2D tex_FadeMask_White;
		/// <summary>
		/// Overlay alpha from 0 to 1; it is reset to 0 when phase 2 ends, so phase 3 can count up
		/// from zero again.
		/// </summary>
		private float cnt_FadeAlpha;

		// カメラ状態

		private struct EndingCamera
		{
			public Vector3 pos, angle, lookat;
			public float aspectratio;
			public float nearClip;
			public float farClip;
			public float FOV;

			public Matrix mat_View, mat_proj;
		}

		private EndingCamera endingcamera;

		/// <summary>
		/// Seconds spent in phase 1; at 15 the sequence moves to phase 2.
		/// </summary>
		private float cnt_Phase1Time;

		private float cnt_Phase5Time;

		// 爆発の位置
		private Vector3 builboardPos = Vector3.Zero;

		// サウンド
		private Cue cue_explosion;

		// フォント
		private SpriteFont font_12;
		private SpriteFont font_14;
		private SpriteFont font_24;

		public SOLLETRO_EndingScreen(Game1 game)
			: base(game)
		{
			this.game = game;
		
			// ウインドウサイズの変更
			game.Graphics.PreferredBackBufferWidth = (int)WindowsizeX;
			game.Graphics.PreferredBackBufferHeight = (int)WindowsizeY;

			seed = Environment.TickCount;
			rnd = new Random(seed);

			// カメラの初期化
			endingcamera = new EndingCamera();
			endingcamera.pos = new Vector3(0.0f, 141.56f, 1000);
			endingcamera.angle = Vector3.Zero;
			// 1.706666 is 1024 / 600, the back buffer's aspect ratio.
			endingcamera.aspectratio = 1.706666f;
			endingcamera.nearClip = 1;
			endingcamera.farClip = 10000;
			endingcamera.FOV = 45.0f;
			endingcamera.lookat = Vector3.Zero;

			// カメラの初期設定
			endingcamera.mat_View = Matrix.CreateLookAt(endingcamera.pos, endingcamera.lookat, Vector3.Up);
			endingcamera.mat_proj = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(endingcamera.FOV), endingcamera.aspectratio, endingcamera.nearClip, endingcamera.farClip);

		}

		public override void Initialize()
		{
			// イベント駆動ゲームは相性が悪いので主人公も削除する
			game.Components.Remove(Game1.ingame);
			Game1.ingame = null;

			// コントローラーはエンディング開始時
			padstate = new GamePadState();
			padstate = GamePad.GetState(PlayerIndex.One);

			// スプライトカウンタ初期化
			cnt_explosionSprite = 0;
			cnt_flametime = 0;

			// フェーズ初期化
			Phase = 1;

			// Phase1初期化
			cnt_Phase1Time = 0;

			// フェードカラー
			cnt_FadeAlpha = 0;

			base.Initialize();
		}

		protected override void LoadContent()
		{
			base.LoadContent();

			// スプライトバッチ
			sb = new SpriteBatch(game.Graphics.GraphicsDevice);

			// 3Dモデル・行列
			boss = game.Content.Load<Model>("Content//model//LastBoss");
			matBoss = Matrix.CreateTranslation(0, 141.56f, 0);

			map = game.Content.Load<Model>("Content//model//XNA_TANK_Last_Stage");
			matMap = Matrix.CreateTranslation(0, 0, 0);

			builboard = game.Content.Load<Model>("Content//model//builboard");
			// The first billboard faces the camera's starting position; Update replaces this
			// matrix once phase 1 runs.
			matBuilboard = Matrix.CreateBillboard(Vector3.Zero, endingcamera.pos, Vector3.Up, Vector3.Forward) *	Matrix.CreateTranslation(0, 0, 0);
			// フェード関係のテクスチャ
			tex_FadeMask_Black = game.Content.Load<Texture2D>("Content//sprite//FadeMask");
			tex_FadeMask_White = game.Content.Load<Texture2D>("Content//sprite//FadeMask_White");

			// スプライトテクスチャ
			for (int i = 0; i < 15; i++)
			{
				explosion[i] = game.Content.Load<Texture2D>("Content//texture//" + str_explosion[i]);

			}

			// フォント
			font_12 = game.Content.Load<SpriteFont>("Content//font//font_12");
			font_14 = game.Content.Load<SpriteFont>("Content//font//font_14");
			font_24 = game.Content.Load<SpriteFont>("Content//font//font_24");

			// This has to follow the font loads, because InitStaffRoll measures each line with
			// font_24.
			InitStaffRoll();
		
		}

		protected override void UnloadContent()
		{
			base.UnloadContent();
		}

		public override void Update(GameTime gameTime)
		{
			switch (Phase)
			{
				case 1:

					// 適当に振動させる
					Vector3 shake = new Vector3(0, 0, 0);
					// Next(-20, 20) returns -20 to 19, so the camera jitters by up to 20 units in
					// X and Y on each update.
					shake.X = rnd.Next(-20, 20);
					shake.Y = rnd.Next(-20, 20);

					// Resetting to the base position before adding the shake keeps the jitter from
					// building up from one update to the next.
					endingcamera.pos = new Vector3(0, 141.56f, 1000);
					endingcamera.pos = endingcamera.pos + shake;
					endingcamera.mat_View = Matrix.CreateLookAt(endingcamera.pos, endingcamera.lookat, Vector3.Up);

					cnt_flametime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
					cnt_Phase1Time += (float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000;

					// The counter is in milliseconds, so this fires once 33.3 ms have built up,
					// which is about 30 frames a second. Resetting to 0 drops any excess, and a
					// full 15-frame explosion lasts about half a second.
					if ((cnt_flametime / 1000) >= 1.0f / 30)
					{
						cnt_flametime = 0;

						// 爆発の位置の決定
						if (cnt_explosionSprite == 0)
						{
							builboardPos.X = rnd.Next(-300, 300);
							builboardPos.Y = rnd.Next(0, 300);
							builboardPos.Z = 500;
							// The sound emitter takes the explosion's X and Y, but sits at Z 900,
							// near the camera at Z 1000.
							game.emitter.Position = new Vector3(builboardPos.X, builboardPos.Y, 900);


							cue_explosion = game.XACTSB.GetCue("bom32");
							cue_explosion.Apply3D(game.listener, game.emitter);
							cue_explosion.Play();
						}


						// The billboard faces the shaken camera position, so it stays turned
						// toward the viewer while the camera jitters.
						matBuilboard = Matrix.CreateScale(1) * Matrix.CreateBillboard(builboardPos, endingcamera.pos, Vector3.Up, Vector3.Forward);




						cnt_explosionSprite++;

						// Wraps after frame 14, so the index Draw uses stays within the 15 loaded
						// textures.
						if (cnt_explosionSprite > 14)
						{
							cnt_explosionSprite = 0;
						}
					}

					if (cnt_Phase1Time >= 15)
					{
						Phase = 2;
					}

					break;
				case 2:
					// At 0.0055 per update, the alpha reaches 1 after 182 updates (1 / 0.0055 ≈
					// 181.8), so the fade's length depends on the number of updates, not on
					// elapsed time.
					cnt_FadeAlpha = cnt_FadeAlpha + 0.0055f;

					if (cnt_FadeAlpha >= 1)
					{
						// フェードが最大値を迎えたら次のフェーズへ
						game.emitter.Position = Vector3.Zero;
						cue_explosion = game.XACTSB.GetCue("bom33");
						cue_explosion.Apply3D(game.listener, game.emitter);
						cue_explosion.Play();

						cnt_FadeAlpha = 0;

						Phase = 3;
					}

					break;
				case 3:

					cnt_FadeAlpha = cnt_FadeAlpha + 0.0055f;

					if (cnt_FadeAlpha >= 1)
					{
						// フェードが最大値を迎えたら次のフェーズへ
						Phase = 4;
					}
					break;

				case 4:

					// Moves entries 0 to 13 up one pixel per update; entry 14 is the phase 5
					// message and does not move.
					for (int i = 0; i <= 13; i++)
					{
						str_staffroll[i].pos.Y = str_staffroll[i].pos.Y - 1;


					}
			
					// Staff13の名前（AND YOU）が 画面左上から-30になったら 次のフェーズへ
					if (str_staffroll[13].pos.Y < -30)
					{
						// Entry 13 starts at Y 2450, so it passes -30 after 2481 updates (2450 -
						// 2481 = -31).
						Phase = 5;
					}
					break;
				case 5:
					cnt_Phase5Time += (float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000;


					// Holds the closing message for 5 seconds of game time before the title screen
					// is added.
					if (cnt_Phase5Time >= 5)
					{
						// タイトル画面を呼ぶ
						CallTitleScreen();

					}

					break;
			}
			base.Update(gameTime);
		}

		/// <summary>
		/// Only phases 1 and 2 draw the 3D scene, and phases 2 to 5 draw sprites in their own
		/// SpriteBatch blocks. Alpha blending is enabled first so that the semi-transparent
		/// explosion quad blends with the scene behind it.
		/// </summary>
		public override void Draw(GameTime gameTime)
		{
			// クリア
			game.Graphics.GraphicsDevice.Clear(Color.Black);

			// ステート設定
			game.Graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;


			game.Graphics.GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
			game.Graphics.GraphicsDevice.RenderState.AlphaTestEnable = true;
			game.Graphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;
			game.Graphics.GraphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;

			// The 3D scene stays visible beneath the white overlay while phase 2 fades in.
			if (Phase == 1 || Phase == 2)
			{

				// レベルのモデルをメッシュに分割して描画　別々に頂点シェーダでマテリアルとか設定できるかららしい（半透明表示したいので）
				if (map != null)
				{
					foreach (ModelMesh mesh in map.Meshes)
					{
						foreach (BasicEffect effect in mesh.Effects)
						{
							effect.EnableDefaultLighting();
							effect.PreferPerPixelLighting = true;

							// ビュー行列、射影行列の設定
							effect.World = matMap;
							effect.View = endingcamera.mat_View;
							effect.Projection = endingcamera.mat_proj;
						}
						mesh.Draw();
					}
				}
				// 敵描画
				if (boss != null)
				{
					foreach (ModelMesh mesh in boss.Meshes)
					{
						foreach (BasicEffect effect in mesh.Effects)
						{
							effect.EnableDefaultLighting();
							effect.PreferPerPixelLighting = true;

							// ビュー行列、射影行列の設定
							effect.World = matBoss;
							effect.View = endingcamera.mat_View;
							effect.Projection = endingcamera.mat_proj;
						}
						mesh.Draw();
					}
				}
				if (builboard != null)
				{
					foreach (ModelMesh mesh in builboard.Meshes)
					{
						foreach (BasicEffect effect in mesh.Effects)
						{
							effect.EnableDefaultLighting();
							effect.PreferPerPixelLighting = true;

							// ビルボード関連の設定
							effect.TextureEnabled = true;
							// The texture is chosen by the same frame index that Update advances,
							// and Alpha 0.6 lets the scene show through the smoke.
							effect.Texture = explosion[cnt_explosionSprite];

							// ビュー行列、射影行列の設定
							effect.Alpha = 0.6f;
							effect.World = matBuilboard;
							effect.View = endingcamera.mat_View;
							effect.Projection = endingcamera.mat_proj;
						}
						mesh.Draw();
					}
				}

			}
			if (Phase == 2)
			{
				// フェード用のカウンターで白くする

				sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

				sb.Draw(tex_FadeMask_White, new Vector2(0, 0), new Color(1, 1, 1, cnt_FadeAlpha));

				sb.End();
			}
			if (Phase == 3)
			{
				sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

				// A solid white layer is drawn first, then black over it with rising alpha, so the
				// screen goes from white to black during phase 3.
				sb.Draw(tex_FadeMask_White, new Vector2(0, 0), new Color(1f, 1f, 1f, 1f));
				//スプライトの描画
				sb.Draw(tex_FadeMask_Black, new Vector2(0, 0), new Color(1, 1, 1, cnt_FadeAlpha));


				sb.End();
			}


			if (Phase == 4)
			{
				sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
				// スタッフロールを表示
				for (int i = 0; i <= 13; i++)
				{
					sb.DrawString(font_24, str_staffroll[i].str_ENG, str_staffroll[i].pos, Color.White, 0, str_staffroll[i].origin, 1, SpriteEffects.None, 0);
				}
				sb.End();
			}
			if (Phase == 5)
			{
				sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
				// スタッフロールを表示
				sb.DrawString(font_24, str_staffroll[14].str_ENG, str_staffroll[14].pos, Color.White, 0, str_staffroll[14].origin, 1, SpriteEffects.None, 0);
				sb.End();

			}


			// Blending and alpha test are switched off again here, so whatever draws next starts
			// with those states off.
			game.Graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
			game.Graphics.GraphicsDevice.RenderState.AlphaBlendEnable = false;
			game.Graphics.GraphicsDevice.RenderState.AlphaTestEnable = false;
			game.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;

			base.Draw(gameTime);
		}

		private void InitStaffRoll()
		{
			str_staffroll = new StaffRoll[15];

			str_staffroll[0].str_ENG = "DESTRUCTION TANK Create by".ToString(System.Globalization.CultureInfo.InvariantCulture);
			str_staffroll[1].str_ENG = "Sample Developer".ToString(System.Globalization.CultureInfo.InvariantCulture);
			str_staffroll[2].str_ENG = "Map design and Tank design".ToString(System.Globalization.CultureInfo.InvariantCulture);
			str_staffroll[3].str_ENG = "Sample Developer".ToString(System.Globalization.CultureInfo.InvariantCulture);
			str_staffroll[4].str_ENG = "Texture Material".ToString(System.Globalization.CultureInfo.InvariantCulture);
			str_staffroll[5].str_ENG = "TurboSquid.com Free Materials".ToString(System.Globalization.CultureInfo.InvariantCulture);
			str_staffroll[6].str_ENG = "and Procedural Texture by MapZone".ToString(System.Globalization.CultureInfo.InvariantCulture);
			str_staffroll[7].str_ENG = "SE Sound Materials".ToString(System.Globalization.CultureInfo.InvariantCulture);
			str_staffroll[8].str_ENG = "Free Material Sounds".ToString(System.Globalization.CultureInfo.InvariantCulture);
			str_staffroll[9].str_ENG = "TestPlay Cooperation".ToString(System.Globalization.CultureInfo.InvariantCulture);
			str_staffroll[10].str_ENG = "The friends of high school days".ToString(System.Globalization.CultureInfo.InvariantCulture);
			str_staffroll[11].str_ENG = "Special Thanks".ToString(System.Globalization.CultureInfo.InvariantCulture);
			str_staffroll[12].str_ENG = "Mr.Helper".ToString(System.Globalization.CultureInfo.InvariantCulture);
			str_staffroll[13].str_ENG = "AND YOU".ToString(System.Globalization.CultureInfo.InvariantCulture);
			str_staffroll[14].str_ENG = "Mission complete".ToString(System.Globalization.CultureInfo.InvariantCulture);

			for (int i = 0; i <= 14; i++)
			{
				// Half the measured string size, so DrawString centres each line on its pos both
				// horizontally and vertically.
				str_staffroll[i].origin = font_24.MeasureString(str_staffroll[i].str_ENG) / 2;

			}

			// Lines in a group are 50 apart, with 200 between groups. Traced through, entries 0 to
			// 13 sit at 600, 650, 850, 900, 1100, 1150, 1200, 1400, 1450, 1650, 1700, 1900, 1950
			// and 2450.
			int y = 600;

			// Staff所属
			str_staffroll[0].pos = new Vector2(512, y);

			y += 50;

			// Staff名前
			str_staffroll[1].pos = new Vector2(512, y);

			y += 200;

			// 字幕２
			str_staffroll[2].pos = new Vector2(512, y);

			y += 50;

			// Staff２名前
			str_staffroll[3].pos = new Vector2(512, y);

			y += 200;

			// 字幕3
			str_staffroll[4].pos = new Vector2(512, y);

			y += 50;

			// 字幕4
			str_staffroll[5].pos = new Vector2(512, y);

			y += 50;

			// 字幕5
			str_staffroll[6].pos = new Vector2(512, y);

			y += 200;

			// 字幕6
			str_staffroll[7].pos = new Vector2(512, y);

			y += 50;

			// Staff（謎） 名前
			str_staffroll[8].pos = new Vector2(512, y);

			y += 200;

			// 字幕7
			str_staffroll[9].pos = new Vector2(512, y);

			y += 50;

			// 字幕8
			str_staffroll[10].pos = new Vector2(512, y);

			y += 200;

			// 字幕9
			str_staffroll[11].pos = new Vector2(512, y);

			y += 50;

			// 字幕10
			str_staffroll[12].pos = new Vector2(512, y);

			// The larger gap of 500 holds the last line back, well behind the rest of the credits.
			y += 500;

			// 字幕11
			str_staffroll[13].pos = new Vector2(512, y);

			// 字幕12
			str_staffroll[14].pos = new Vector2(512, 300);


		}
		/// <summary>
		/// Reuses the title screen held in Game1's static field, creates one only when that field
		/// is null, and then adds it to the game's components.
		/// </summary>
		private void CallTitleScreen()
		{
			if (Game1.titlescreen_main == null)
			{
				Game1.titlescreen_main = new SOLLETRO_TitleScreen_main(game);
			}

			game.Components.Add(Game1.titlescreen_main);
		}
	}
}
