/*
 * Maps no and yes to the integer flag values 0 and 1.
 */
namespace Accpac
{
    public enum SageYesNo { No = 0, Yes = 1 };
}
