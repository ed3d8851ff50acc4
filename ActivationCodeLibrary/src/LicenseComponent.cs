/*
 * Holds one key/value pair of license information with surrounding whitespace trimmed; License
 * keeps a list of these and serializes them to XML to hash into the activation code.
 */
using System;
using Microsoft.VisualBasic;

namespace ActivationCodeLibrary
{
    /// <summary>
    ///     Key-Value-Pair Repräsentation einer einzelnen Lizenz-Information.
    /// </summary>
    [Serializable]
    public class LicenseComponent
    {
        private string _Key;
        private string _Value;
        public string Key
        {
            get => _Key;
            // Trimming makes padded input give the same XML and activation code.
            set => _Key = Strings.Trim(value);
        }
        public string Value
        {
            get => _Value;
            set => _Value = Strings.Trim(value);
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances.
        /// </summary>
        public LicenseComponent()
        {

        }

        public LicenseComponent(string Key, string Value)
        {
            this.Key = Key;
            this.Value = Value;
        }
    }
}
