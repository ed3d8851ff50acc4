using System;
using System.Collections.Generic;

namespace ActivationCodeLibrary
{
    /// <summary>
    ///     XML Serialisierbare Repräsentation einer Software-Lizenz
    /// </summary>
    [Serializable]
    public class License
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<LicenseComponent> _Components;

        public License() => Components = new List<LicenseComponent>();

        public List<LicenseComponent> Components
        {
            get => _Components;
            set => _Components = value;
        }

        /// <summary>
        ///     Liefert den Aktivierungs-Code, der in die jeweilige Software eingegeben werden kann.
        /// </summary>
        public string GetActivationCode()
        {
            // GetType() makes the code depend on the runtime type, so a derived class serializes
            // and hashes differently; component order and every value also change the code.
            var Serializer = new System.Xml.Serialization.XmlSerializer(GetType());
            using (var Stream = new System.IO.MemoryStream())
            {
                // Serialisiert diese Class im MemoryStream
                Serializer.Serialize(Stream, this);

                // Gibt die CalculateHashFromStream-Rückgabe zurück
                return CalculateHashFromStream(Stream);
            }
        }

        /// <summary>
        ///     Erstellt einen SHA1-HASH aus einem Stream
        /// </summary>
        private string CalculateHashFromStream(System.IO.MemoryStream stream)
        {
            // SHA1 zur Berechnung des Hashs
            var sha1 = System.Security.Cryptography.SHA1.Create();

            // Setzt den Index im Stream auf den Beginn
            stream.Flush();
            // Serialize leaves the position at the end; without the reset the hash covers no bytes
            // and every license gets the same code.
            stream.Position = 0L;

            // Berechnet einen neuen Hash
            var Hash = sha1.ComputeHash(stream);

            // Gibt den Hash als Hex-String in einer Zeile zurück
            return BitConverter.ToString(Hash).Replace("-", "");
        }
    }
}
