// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in and the
// marketplace), which MonoGame does not have. It sells nothing and signs nobody in: the game
// always runs as the unpaid trial; only a test's own call may set SimulateTrialMode.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public class SignedInGamer
    {
    }

    public class GamerPrivilegeException : Exception
    {
    }

    public static class Guide
    {
        /// <summary>As in XNA, the answer IsTrialMode gives; unpaid unless a test sets it.</summary>
        public static bool SimulateTrialMode = true;
        /// <summary>How many times the marketplace was asked for (nothing is ever bought).</summary>
        public static int MarketplaceRequests;

        public static bool IsTrialMode { get { return SimulateTrialMode; } }
        public static bool IsVisible { get { return false; } }

        public static void ShowMarketplace(PlayerIndex player) { MarketplaceRequests++; }
        public static void ShowSignIn(int paneCount, bool onlineOnly) { }
    }
}
