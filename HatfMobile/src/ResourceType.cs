/*
 * Kinds of app resource: image drawables and strings.
 */
namespace HatfMobile
{
    public enum ResourceType
    {
        Drawable,
        String
    }
}
