/*
 * An employee record whose Pay list of earning/deduction codes starts empty rather than null.
 */
using System.Collections.Generic;

namespace Model
{
    public class EmployeeModel
    {
        public string Code { get; set; }
        public string FullName { get; set; }
        public List<EarnDedModel> Pay { get; set; } = new List<EarnDedModel>();
    }
}
