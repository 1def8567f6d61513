/*
 * Lets callers set a named integer tag on the push service.
 */
namespace Services.Push
{
    public interface IPushService
    {
        void SetTag(string name, int value);
    }
}
