/*
 * Describes a reusable template made of an employee selection (a code range or a selection list
 * code), a timecard number and description, and a list of code and value detail rows. Clone builds
 * a new template, and AssignFrom overwrites this one from another. Both copy every detail row
 * through AutoGenerationEarnDed.Clone, so the two templates never share row objects. Selected is
 * left out of XML serialization and out of both copy methods.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Fast_Timecard_Entry.Model
{
    [Serializable]
    public class AutoGenerationTemplate
    {
        public AutoGenerationTemplate()
        {

        }
        /// <summary>
        /// Neither Clone nor AssignFrom copies this flag, so a clone starts unselected and
        /// AssignFrom keeps the target's current value.
        /// </summary>
        [XmlIgnore]
        public bool Selected { get; set; }

        public string Code { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        public EmployeeSelectionTypeEnum EmployeeSelectionType { get; set; }

        public string EmployeeCodeFrom { get; set; } = string.Empty;
        
        public string EmployeeCodeTo { get; set; } = "ZZZZZZZZZZZZ";

        public string EmployeeSelectionListCode { get; set; } = string.Empty;

        public string TimecardNo { get; set; } = string.Empty;

        public string TimecardDescription { get; set; } = string.Empty;

        public List<AutoGenerationEarnDed> Details { get; set; } = new List<AutoGenerationEarnDed>();

        public AutoGenerationTemplate Clone()
        {
            AutoGenerationTemplate lclCopy = new AutoGenerationTemplate
            {
                Code = this.Code,
                Description = this.Description,
                EmployeeSelectionType = this.EmployeeSelectionType,
                EmployeeCodeFrom = this.EmployeeCodeFrom,
                EmployeeCodeTo = this.EmployeeCodeTo,
                EmployeeSelectionListCode = this.EmployeeSelectionListCode,
                TimecardNo = this.TimecardNo,
                TimecardDescription = this.TimecardDescription
            };
            foreach (AutoGenerationEarnDed currentItem in this.Details)
            {
                lclCopy.Details.Add(currentItem.Clone());
            }

            return lclCopy;
        }

        public void AssignFrom(AutoGenerationTemplate source)
        {
            this.Code = source.Code;
            this.Description = source.Description;
            this.EmployeeSelectionType = source.EmployeeSelectionType;
            this.EmployeeCodeFrom = source.EmployeeCodeFrom;
            this.EmployeeCodeTo = source.EmployeeCodeTo;
            this.EmployeeSelectionListCode = source.EmployeeSelectionListCode;
            this.TimecardNo = source.TimecardNo;
            this.TimecardDescription = source.TimecardDescription;
            // Details gets a new list instead of being cleared, so any list reference taken
            // earlier from this template still holds its old rows.
            this.Details = new List<AutoGenerationEarnDed>();
            foreach (AutoGenerationEarnDed currentItem in source.Details)
            {
                this.Details.Add(currentItem.Clone());
            }            
        }
    }
}
