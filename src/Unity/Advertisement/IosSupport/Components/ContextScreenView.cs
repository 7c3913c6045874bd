/*
 * MonoBehaviour whose tracking request only logs a warning that the platform is not iOS.
 * AuthorizationTrackingReceived logs a received status and forwards it to any
 * sentTrackingAuthorizationRequest subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Unity.Advertisement.IosSupport.Components
{
    public sealed class ContextScreenView : MonoBehaviour
    {
        public event Action<int> sentTrackingAuthorizationRequest;

        public void RequestAuthorizationTracking()
        {
            Debug.LogWarning("Unity iOS Support: Tried to request iOS App Tracking Transparency native dialog, but the current platform is not iOS.");
        }

        private void AuthorizationTrackingReceived(int status)
        {
            Debug.LogFormat("Tracking status received: {0}", status);

            // The null-conditional call skips raising the event when nobody has subscribed.
            sentTrackingAuthorizationRequest?.Invoke(status);
        }
    }
}
