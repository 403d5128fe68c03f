// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices (Xbox Live sign-in, the Guide and
// the marketplace), which MonoGame does not have. Live is not rebuilt: nobody is ever signed in,
// the Guide never shows, and the game stays an unpaid trial. Storage device selection is real
// (see Storage.cs).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>
        /// The game is unpaid. Only a test's own call may change this.
        /// </summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        /// <summary>
        /// The Guide overlay never opens here.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// No sign-in service: nobody is signed in afterwards.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        /// <summary>
        /// No marketplace: nothing opens and nothing is bought.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// This machine has one storage device, so the selector answers at once.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            IAsyncResult result = new SelectorResult(new StorageDevice(), state);
            if (callback != null)
                callback(result);
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((SelectorResult)result).Device;
        }

        class SelectorResult : IAsyncResult
        {
            public SelectorResult(StorageDevice device, object state)
            {
                Device = device;
                AsyncState = state;
            }

            public StorageDevice Device { get; private set; }
            public object AsyncState { get; private set; }
            public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; internal set; }
    }

    public abstract class Gamer
    {
        static readonly ReadOnlyCollection<SignedInGamer> signedInGamers =
            new ReadOnlyCollection<SignedInGamer>(new List<SignedInGamer>());

        /// <summary>
        /// Nobody signs in here, so this is always empty.
        /// </summary>
        public static ReadOnlyCollection<SignedInGamer> SignedInGamers
        {
            get { return signedInGamers; }
        }

        public string Gamertag { get; internal set; }
    }

    public class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex { get; internal set; }
        public bool IsSignedInToLive { get; internal set; }
        public GamerPrivileges Privileges { get; internal set; }
    }
}
