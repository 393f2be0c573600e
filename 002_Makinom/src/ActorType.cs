/*
 * Declares the four actor kinds: machine object, starting object, game object and player.
 */
namespace Makinom
{
    public enum ActorType
    {
        MachineObject,
        StartingObject,
        GameObject,
        Player
    }
}
