namespace FlareTic.API
{
    /// <summary>
    /// typed envelope for string value
    /// </summary>
    public class StringPersistData
    {
        private string value;
        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }
    }


    /// <summary>
    /// typed envelope for a array of strings
    /// </summary>
    public class StringArrayPersistData
    {
        private string[] values;
        public string[] Values
        {
            get { return this.values; }
            // Keeps the caller's array reference without copying, so later edits to that array
            // show through; null is also kept.
            set { this.values = value; }
        }
    }
}
