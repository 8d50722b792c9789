namespace it.swing.indico.client.Model
{
    /// <summary>
    /// One row of a check's result: the value entered for an attribute beside the value expected.
    /// </summary>
    public class ResultInfo
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string ExpectedValue { get; set; }
        public bool IsPassed { get; set; }
    }
}
