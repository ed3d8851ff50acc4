/*
 * Two ways of choosing employees; the Description attribute gives SelectionList the display text
 * "Selection List".
 */
using System;
using System.ComponentModel;
namespace Fast_Timecard_Entry.Model
{
	public enum EmployeeSelectionTypeEnum
	{
		Range,
		[Description("Selection List")]
		SelectionList
	}
}
