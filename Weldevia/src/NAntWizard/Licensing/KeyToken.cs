/*
 * Holds one key/value pair of a license key and renders it as "Key=Value" text or as UTF-8 bytes,
 * the form fed into signature checking.
 */
using System.Text;

namespace Weldevia.NAntWizard.Licensing
{
    public class KeyToken
    {
        private string key;
        private string value;

        public KeyToken(string key, string value)
        {
            Contract.CheckNotNullNorEmpty(key);
            Contract.CheckNotNull(value);

            this.key = key;
            this.value = value;
        }

        public string Key
        {
            get { return key; }
        }

        public string Value
        {
            get { return value; }
        }

        /// <summary>
        /// No separator is appended, so concatenated tokens end up back to back.
        /// </summary>
        public byte[] ToBytes()
        {
            return Encoding.UTF8.GetBytes(ToString());
        }

        public override string ToString()
        {
            return key + "=" + (value != null ? value : "");
        }
    }
}
