/*
 * Stores a name, an actual value and an expected value as plain strings behind explicit backing
 * fields; no comparison happens here.
 */
namespace libModel
{
    public class Metadata
    {
        private string _Name;
        private string _Value;
        private string _ExpectedValue;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
        /// <summary>
        /// Starts as null until set, like the other two fields.
        /// </summary>
        public string ExpectedValue
        {
            get { return _ExpectedValue; }
            set { _ExpectedValue = value; }
        }
    }
}
