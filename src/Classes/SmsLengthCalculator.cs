namespace QualaRix.Classes
{
    /// <summary>
    /// Counts a text as the GSM 7-bit alphabet does and tells how many SMS parts it takes.
    /// </summary>
    public class SmsLengthCalculator
    {
        // Characters of the GSM extension table; each needs an escape and so counts 2.
        private const string extensionCharacters = "^{}\\[]~|\u20ac";

        private readonly int length;

        public SmsLengthCalculator(string text)
        {
            foreach (var c in text ?? "")
            {
                length += extensionCharacters.IndexOf(c) >= 0 ? 2 : 1;
            }
        }

        public int getLength
        {
            get { return length; }
        }

        /// <summary>
        /// One SMS holds 160 characters; the parts of a longer message carry a header and hold 153
        /// each.
        /// </summary>
        public int getParts
        {
            get { return length <= 160 ? 1 : (length + 152) / 153; }
        }
    }
}
