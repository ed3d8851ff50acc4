/*
 * Models earning/deduction codes and answers whether a given code is paid by hours by searching a
 * collection of such records.
 */
using System.Collections.Generic;
using System.Linq;

namespace Model
{
    public static class EarnDedModelExtensions
    {
        public static bool IsHourly(this IEnumerable<EarnDedModel> earndeds, string earningCode)
        {
            var earning = earndeds.FirstOrDefault(e => e.Code == earningCode);
            // With duplicate codes only the first match counts, and a code not found gives false,
            // so callers treat it as non-hourly.
            return earning?.IsHourly ?? false;
        }
    }

    public class EarnDedModel
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public string ShortDescription { get; set; }
        public bool IsHourly { get; set; }
    }
}
