using System;

namespace Accpac.Payroll
{
    /// <summary>
    /// Type of Payroll CAnada or US
    /// </summary>
    public enum PayrollTypeEnum
    {
        /// <summary>
        /// US is 0, so a default or unset value reads as US rather than None.
        /// </summary>
        US = 0,
        Canada,
        None
    }
}
