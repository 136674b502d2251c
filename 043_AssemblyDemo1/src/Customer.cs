/*
 * Declares an empty internal Customer class with no members or behavior.
 */
namespace AssemblyDemo1
{
    class Customer
    {
    }
}
