/*
 * Holds one code with its decimal amount for a template; Clone makes a new object carrying the
 * same two values.
 */
using System;

namespace Fast_Timecard_Entry.Model
{
    [Serializable]
    public class AutoGenerationEarnDed
    {
        public string Code { get; set; }

        public decimal Value { get; set; }

        public AutoGenerationEarnDed Clone()
        {
            return new AutoGenerationEarnDed
            {
                Code = this.Code,
                Value = this.Value
            };
        }
    }
}
