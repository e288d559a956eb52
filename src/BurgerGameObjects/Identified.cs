/*
 * Lets an object report its integer id through GetId.
 */
namespace BurgerGameObjects
{
    public interface Identified
    {
        int GetId();
    }
}
