// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (Xbox Live sign-in, marketplace and
// the Guide overlay), which MonoGame does not have. Nothing is bought and nobody signs in here:
// the game stays in trial mode unless a test itself sets SimulateTrialMode to false.
using System;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>Does nothing beyond being a component.</summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        static bool simulateTrialMode = true;

        public static bool SimulateTrialMode
        {
            get { return simulateTrialMode; }
            set { simulateTrialMode = value; }
        }

        /// <summary>No licence is ever bought here, so only SimulateTrialMode can say otherwise.</summary>
        public static bool IsTrialMode
        {
            get { return simulateTrialMode; }
        }

        /// <summary>No Guide overlay ever opens.</summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>Nobody can sign in or buy here.</summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            throw new InvalidOperationException("No Xbox Live marketplace is reachable.");
        }

        /// <summary>The one storage device is chosen at once: the result is already complete.</summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            IAsyncResult result = Task.FromResult(new StorageDevice());
            if (callback != null) { callback(result); }
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }
    }

    /// <summary>Nobody signs in here, so SignedIn and SignedOut are never raised.</summary>
    public class SignedInGamer
    {
        public PlayerIndex PlayerIndex { get; set; }

        public static event EventHandler<SignedInEventArgs> SignedIn;
        public static event EventHandler<SignedOutEventArgs> SignedOut;
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; set; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; set; }
    }
}
