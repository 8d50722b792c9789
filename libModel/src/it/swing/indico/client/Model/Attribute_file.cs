/*
 * Holds a mutable name/value pair plus an IsNew flag, with no validation.
 */
namespace it.swing.indico.client.Model
{
    public class Attribute_file
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public bool IsNew { get; set; }
    }
}
