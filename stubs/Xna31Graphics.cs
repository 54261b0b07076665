// Stand-ins for XNA 3.1 graphics members that MonoGame (XNA 4 API) lacks: SpriteBlendMode,
// SaveStateMode, SpriteBatch.Begin(blend, sort, save), GraphicsDevice.RenderState and
// MultiSampleType. Each hands on to MonoGame's state objects.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Translates XNA 3.1 sprite and render-state calls into MonoGame state objects: RenderState
    /// keeps one instance per device, and each blend write rebuilds device.BlendState from a
    /// BlendState cached per source and destination pair.
    /// </summary>
    public enum SpriteBlendMode { None, AlphaBlend, Additive }

    public enum SaveStateMode { None, SaveState }

    public enum MultiSampleType { None = 0, TwoSamples = 2, FourSamples = 4, EightSamples = 8 }

    /// <summary>XNA 3.1's render state block: each write sets MonoGame's depth or blend state.</summary>
    public class RenderState
    {
        static readonly Dictionary<GraphicsDevice, RenderState> states = new Dictionary<GraphicsDevice, RenderState>();
        static readonly Dictionary<(Blend, Blend), BlendState> blends = new Dictionary<(Blend, Blend), BlendState>();
        readonly GraphicsDevice device;
        bool alphaBlendEnable;
        Blend sourceBlend = Blend.One, destinationBlend = Blend.Zero;

        RenderState(GraphicsDevice device) { this.device = device; }

        internal static RenderState Of(GraphicsDevice device)
        {
            RenderState state;
            if (!states.TryGetValue(device, out state)) states[device] = state = new RenderState(device);
            return state;
        }

        public bool DepthBufferEnable
        {
            get { return device.DepthStencilState.DepthBufferEnable; }
            set { device.DepthStencilState = value ? DepthStencilState.Default : DepthStencilState.None; }
        }

        /// <summary>Alpha testing is not in MonoGame's fixed states; BasicEffect never used it here.</summary>
        public bool AlphaTestEnable { get; set; }

        public bool AlphaBlendEnable { get { return alphaBlendEnable; } set { alphaBlendEnable = value; Apply(); } }
        public Blend SourceBlend { get { return sourceBlend; } set { sourceBlend = value; Apply(); } }
        public Blend DestinationBlend { get { return destinationBlend; } set { destinationBlend = value; Apply(); } }

        void Apply()
        {
            if (!alphaBlendEnable) { device.BlendState = BlendState.Opaque; return; }
            BlendState blend;
            if (!blends.TryGetValue((sourceBlend, destinationBlend), out blend))
            {
                blend = new BlendState
                {
                    ColorSourceBlend = sourceBlend, AlphaSourceBlend = sourceBlend,
                    ColorDestinationBlend = destinationBlend, AlphaDestinationBlend = destinationBlend,
                };
                blends[(sourceBlend, destinationBlend)] = blend;
            }
            device.BlendState = blend;
        }
    }

    public static class Xna31GraphicsExtensions
    {
        extension(SpriteBatch spriteBatch)
        {
            /// <summary>XNA 3.1's Begin: AlphaBlend was non-premultiplied alpha blending.</summary>
            public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
            {
                BlendState blend = blendMode == SpriteBlendMode.AlphaBlend ? BlendState.NonPremultiplied
                    : blendMode == SpriteBlendMode.Additive ? BlendState.Additive : BlendState.Opaque;
                // The stateMode argument is ignored here, whereas XNA 3.1's
                // SaveStateMode.SaveState restored the device state after End.
                spriteBatch.Begin(sortMode, blend);
            }
        }

        extension(GraphicsDevice device)
        {
            public RenderState RenderState { get { return RenderState.Of(device); } }
        }

        extension(PresentationParameters parameters)
        {
            public MultiSampleType MultiSampleType
            {
                get { return (MultiSampleType)parameters.MultiSampleCount; }
                set { parameters.MultiSampleCount = (int)value; }
            }

            /// <summary>MonoGame has no quality level; the sample count alone is used.</summary>
            public int MultiSampleQuality { get { return 0; } set { } }
        }
    }
}
