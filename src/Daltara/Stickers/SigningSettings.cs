/*
 * Serializable settings for signing: a flag for automatic signing and two strings that identify
 * the provisioning profile, editable in the Unity inspector.
 */
using System;
using UnityEngine;

namespace Daltara.Stickers
{
    [Serializable]
    public class SigningSettings
    {
        public SigningSettings()
        {

        }

        public bool AutomaticSigning;

        [Tooltip("The UUID of the provisioning profile")]
        public string ProvisioningProfile;

        [Tooltip("The name of the provisioning profile")]
        public string ProvisioningProfileSpecifier;
    }
}
