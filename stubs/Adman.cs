// Stand-in for the audio-ad SDK: the types that its interface names; nothing calls them.
namespace Adman
{
    public class AdmanData
    {
    }

    public class AdmanId
    {
    }

    public class UserId
    {
    }
}
