namespace Helpers
{
    /// <summary>
    /// One entry of a list control filled from an enum: Name is displayed, Value is selected.
    /// </summary>
    public class NameAndValue
    {
        public string Name { get; set; }
        public object Value { get; set; }

        public NameAndValue(string name, object value)
        {
            Name = name;
            Value = value;
        }
    }
}
