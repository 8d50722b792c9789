/*
 * Pairs a Metadata instance with a boolean outcome and a message; callers set all three, and
 * nothing here computes them.
 */
namespace libModel
{
    public class ResultChecker
    {
        /// <summary>
        /// Keeps the reference it is given, not a copy, so later changes to that Metadata show
        /// through here.
        /// </summary>
        private Metadata _Metadata;
        /// <summary>
        /// Starts as false until assigned.
        /// </summary>
        private bool _Result;
        private string _Message;

        public Metadata Metadata
        {
            get { return _Metadata; }
            set { _Metadata = value; }
        }
        public bool Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        public string Message
        {
            get { return _Message; }
            set { _Message = value; }
        }
    }
}
