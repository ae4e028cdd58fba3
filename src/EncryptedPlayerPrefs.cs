/*
 * Wraps Unity PlayerPrefs so that every value is stored as text encrypted by the Crypt helper. The
 * numeric setters turn the number into text, SetString encrypts it, writes it and saves. The
 * getters read the text back, decrypt it and parse it. A missing key, an empty stored value or an
 * empty decryption result all fall back to the caller's default. HasKey and DeleteKey go straight
 * to PlayerPrefs and do not use the cipher.
 */
using UnityEngine;
using System;

public class EncryptedPlayerPrefs
{
    /// <summary>
    /// All reads and writes go through this one Crypt instance, which is created in the
    /// constructor.
    /// </summary>
    private Crypt crypt;

    public EncryptedPlayerPrefs(string key)
    {
        this.crypt = new Crypt("YOUR_32_CHARACTER_AES_KEY_HERE__");
    }

    // Delete all keys
    public void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    // Set an int key
    public void SetInt(string key, int value)
    {
        // An int is stored as its decimal text, so -5 becomes the encrypted form of "-5". GetInt
        // parses it back with Convert.ToInt32.
        this.SetString(key, value.ToString());
        PlayerPrefs.Save();
    }

    // Set a float key
    public void SetFloat(string key, float value)
    {
        // Both value.ToString() here and Convert.ToSingle in GetFloat use the current culture. A
        // stored float therefore reads back as written only while the culture stays the same.
        this.SetString(key, value.ToString());
        PlayerPrefs.Save();
    }

    // Set a string
    public void SetString(string key, string value)
    {
        // Only the encrypted text reaches PlayerPrefs, so the raw entry never holds the plain
        // value.
        string encryptedValue = this.crypt.AESEncrypt256(value);

        // Store the encrypted string
        PlayerPrefs.SetString(key, encryptedValue);
        PlayerPrefs.Save();
    }

    // Get an integer
    public int GetInt(string key)
    {
        return this.GetInt(key, 0);
    }

    // Get a float
    public float GetFloat(string key)
    {
        return this.GetFloat(key, 0f);
    }

    // Get a string
    public string GetString(string key)
    {
        return this.GetString(key, string.Empty);
    }

    // Get an integer
    public int GetInt(string key, int defaultValue)
    {
        // Passing null as the default lets a missing or undecryptable entry be caught here and
        // replaced by defaultValue.
        string value = this.GetString(key, null);
        if (string.IsNullOrEmpty(value)) { return defaultValue; }

        // Convert.ToInt32 throws FormatException on non-numeric text and OverflowException outside
        // the int range. Nothing here catches either exception.
        int intValue = Convert.ToInt32(value);
        return intValue;
    }

    // Get a float
    public float GetFloat(string key, float defaultValue)
    {
        string value = this.GetString(key, null);
        if (string.IsNullOrEmpty(value)) { return defaultValue; }

        float floatValue = Convert.ToSingle(value);
        return floatValue;
    }

    // Get a string
    public string GetString(string key, string defaultValue)
    {
        // PlayerPrefs.GetString returns an empty string for a key that does not exist, and the
        // check below treats that as missing.
        string value = PlayerPrefs.GetString(key);

        if (string.IsNullOrEmpty(value))
        {
            return defaultValue;
        }

        // Return the decrypted value
        string decryptedValue = this.crypt.AESDecrypt256(value);

        // A value that decrypts to nothing is treated the same as a missing key.
        if (string.IsNullOrEmpty(decryptedValue))
        {
            return defaultValue;
        }

        return decryptedValue;
    }

    // Check whether a key exists
    public bool HasKey(string key)
    {
        // This checks only that the raw key exists. It can return true while GetString still
        // returns the default because decryption came back empty.
        return PlayerPrefs.HasKey(key);
    }

    public void DeleteKey(string key)
    {
        // No Save is called here. The deletion reaches disk on the next PlayerPrefs.Save, such as
        // the one made by any setter in this class.
        PlayerPrefs.DeleteKey(key);
    }
}
