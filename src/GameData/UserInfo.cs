/*
 * Holds one EncryptedPlayerPrefs instance, created with a fixed key, for storing values.
 */
namespace GameData  {
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class UserInfo
    {
        public EncryptedPlayerPrefs mEncryptPlayPrefs = new EncryptedPlayerPrefs("ENCRYPTION_KEY_PLACEHOLDER");
    }
}
