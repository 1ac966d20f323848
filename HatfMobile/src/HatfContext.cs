/*
 * Wraps an untyped platform context object so it can be passed around.
 */
namespace HatfMobile
{
    public class HatfContext
    {
        public object Context { get; set; }

        public HatfContext(object context)
        {
            Context = context;
        }
    }
}
