/*
 * Choices for handling imported data that collides with existing values. Add is 0, so an unset
 * value means Add.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Import
{
    public enum CollisionResolution
    {
        Add,
        Replace,
        Skip,
        None
    }
}
