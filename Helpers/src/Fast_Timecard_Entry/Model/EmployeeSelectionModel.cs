/*
 * Names an employee selection by code and description and holds its employee codes, starting with
 * an empty list.
 */
using System.Collections.Generic;

namespace Fast_Timecard_Entry.Model
{
    public class EmployeeSelectionModel
    {
        public string Code { get; set; }

        public string Description { get; set; }
        
        public List<string> EmployeeCodes { get; set; } = new List<string>();
    }
}
