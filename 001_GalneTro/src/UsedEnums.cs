/*
 * Declares UsedEnums, an internal class with no members at all.
 */
namespace GalneTro
{
    class UsedEnums 
    {
    }
}
