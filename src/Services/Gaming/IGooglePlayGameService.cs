/*
 * Extends the gaming service with sharing, silent authentication and named byte snapshots, plus
 * events for load success carrying bytes and load failure.
 */
using System;

namespace Services.Gaming
{
    public interface IGooglePlayGameService : IGamingService
    {
        event EventHandler<Events.EventArgs<string>> GPlusSharingCompleted;

        event EventHandler<Events.EventArgs<byte[]>> LoadSnapshotSucceeded;

        event EventHandler LoadSnapshotFailed;

        /// <summary>
        /// Both arguments are optional and default to null.
        /// </summary>
        void GPlusShare(string prefillText = null, string urlToShare = null);

        void AttemptSilentAuthentication();

        void LoadSnapshot(string name);

        void SaveSnapshot(string name, byte[] data);
    }
}
