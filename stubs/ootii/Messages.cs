// Stand-in for ootii Messages (namespace com.ootii.Messages): a plain stand-in. src only imports
// the namespace and calls nothing in it, so the dispatcher has no members.
namespace com.ootii.Messages
{
    public static class MessageDispatcher { }
}
