// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices, which MonoGame does not have.
// It is not the sign-in, guide or store service: one local profile is signed in on pad One,
// there is no system guide, the store is never opened and the game stays a trial (unpaid).
// Only the members the game calls are here.
using System;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The component the game adds for the gamer services; there is no service to pump.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }
    }

    public abstract class Gamer
    {
        private static readonly SignedInGamerCollection signedIn = new SignedInGamerCollection();

        public string Gamertag { get; protected set; }

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedIn; }
        }
    }

    /// <summary>
    /// The local profile, named after the machine's user.
    /// </summary>
    public class SignedInGamer : Gamer
    {
        internal SignedInGamer(string gamertag)
        {
            Gamertag = gamertag;
        }

        public bool IsSignedInToLive
        {
            get { return true; }
        }
    }

    /// <summary>
    /// The profiles signed in, by pad: only pad One has one.
    /// </summary>
    public class SignedInGamerCollection
    {
        private readonly SignedInGamer local = new SignedInGamer(Environment.UserName);

        public int Count
        {
            get { return 1; }
        }

        public SignedInGamer this[PlayerIndex index]
        {
            get { return index == PlayerIndex.One ? local : null; }
        }
    }

    public static class Guide
    {
        /// <summary>
        /// Whether the game runs as a trial. Nothing but a test's own call sets it false.
        /// </summary>
        public static bool SimulateTrialMode = true;

        /// <summary>
        /// There is no system guide to show over the game.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        /// <summary>
        /// No store is opened: the request is told on the console and the game stays a trial.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Marketplace asked for by " + player + ": no store here, the game stays a trial.");
        }

        /// <summary>
        /// Picks the one local storage device at once and calls back.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            IAsyncResult result = new SelectorResult(state);
            if (callback != null)
                callback(result);
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return new StorageDevice();
        }

        private class SelectorResult : IAsyncResult
        {
            private readonly object state;

            public SelectorResult(object state)
            {
                this.state = state;
            }

            public object AsyncState { get { return state; } }
            public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }
}
